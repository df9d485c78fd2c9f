/*
 * Binds a list of batch rows into a RecyclerView, each row with a manufacture-nation field and a
 * batch-number field that offer drop-down suggestions, and writes every user edit back into the
 * matching BatchSummaryBO while flagging the controller as changed. Each bound view carries its
 * row position in its Tag, which the shared text and click handlers use to index batchSummaryBO.
 * The add/delete button opens a popup menu whose choice either changes the product's batch list
 * and refreshes through rowbase, or, on hull, tank or other-position screens outside final
 * inspection, changes the inspection record's batch list and refreshes through baseRow.
 * batchSummaryBO must be assigned before the list is bound, and FetchBatchCodes must run before
 * binding if the batch-number field is to get a suggestion adapter.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

using static Android.Views.ViewGroup;
using static System.Net.Mime.MediaTypeNames;

namespace Sitemaster.Droid
{
    [Activity(Label = "RowBatchNumberInnerAdapter")]

    public class RowBatchNumberInnerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter, IUpdateScreen
    {
        /// <summary>
        /// Fields below are shared across every row. batchHolder is the holder most recently bound,
        /// and selectedPosition is the row whose add/delete button last opened a popup.
        /// </summary>
        private ImageView imgTickIcon;
        int selectedPosition;
        Activity activity;
        public List<BatchSummaryBO> batchSummaryBO;
        BSRController bSRController;
        BaseController baseController;
        Sitemaster.Models.BusinessModel.InspectionRecordBO sM_IR_InspectionRecordBO;
        List<SM_FactorySitesMaster> manufactureNationCode;
        ManufactureNationAdapter _manufactureNationAdapter;
        Sitemaster.Droid.UI.Row.RowBase rowbase;
        BaseRow baseRow;
        BELRANIXProductsInfoBO product;
        List<string> BatchCodes;
        IRCommonDL iRCommonDL;
        long comp_no;
        BatchNumberStringAdapter batchNumberStringAdapter;
        BasExpandableAdapter basExpandableAdapter;
        Random random = new Random();
        BatchHolder batchHolder;
        /// <summary>
        /// Loads the manufacture nations once through BSRController and wraps them in one
        /// ManufactureNationAdapter that every row's nation field shares. This overload keeps a
        /// RowBase, which the add and delete paths in AddNewBatchInProduct and DeleteSelectedBatch
        /// refresh through; baseRow stays null.
        /// </summary>
        public RowBatchNumberInnerAdapter(Activity _activity, BELRANIXProductsInfoBO _product, BaseController _baseController, Sitemaster.Droid.UI.Row.RowBase _rowbase)
        {
            activity = _activity;
            product = _product;
            baseController = _baseController;
            sM_IR_InspectionRecordBO = _baseController.sM_IR_InspectionRecords;
            bSRController = new BSRController(this);
            iRCommonDL = new IRCommonDL();     
            manufactureNationCode = bSRController.GetAllManufactureNation();
            _manufactureNationAdapter = new ManufactureNationAdapter(manufactureNationCode);
            rowbase = _rowbase;
            
        }
        /// <summary>
        /// Same setup as the other constructor, but it keeps a BaseRow for the hull, tank and
        /// other-position add/delete path, which refreshes through baseRow.OnResume; rowbase stays
        /// null.
        /// </summary>
        public RowBatchNumberInnerAdapter(Activity _activity, BELRANIXProductsInfoBO _product, BaseController _baseController, BaseRow _baserow)
        {
            activity = _activity;
            product = _product;
            baseController = _baseController;
            sM_IR_InspectionRecordBO = _baseController.sM_IR_InspectionRecords;
            bSRController = new BSRController(this);
            iRCommonDL = new IRCommonDL();
            manufactureNationCode = bSRController.GetAllManufactureNation();
            _manufactureNationAdapter = new ManufactureNationAdapter(manufactureNationCode);
            baseRow = _baserow;

        }
        public void FetchBatchCodes()
        {

            // Takes Colour and CompNo from the first row, with CompNo falling back to 0 when null,
            // so batchSummaryBO must hold at least one row. Until this runs,
            // batchNumberStringAdapter is null and each bound batch field gets a null adapter.
            BatchCodes = iRCommonDL.GetBatchCodes(product.BrandFamilyDetail, batchSummaryBO[0].Colour, batchSummaryBO[0].CompNo.GetValueOrDefault(), sM_IR_InspectionRecordBO.ProjectId);

            batchNumberStringAdapter = new BatchNumberStringAdapter(BatchCodes);



        }
        public override int ItemCount { get => batchSummaryBO.Count; }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            // The holder goes into the batchHolder field because PopulateViewsInBatches reads the
            // field, not a parameter, so it must be set before that call.
            batchHolder = holder as BatchHolder;
            View view = batchHolder.container;
            if (view != null)
            {
                PopulateViewsInBatches(view, position);
            }
            else
            {
                PopulateViewsInBatches(view, position);
            }
        }
        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
           // attachToRoot is false because the RecyclerView attaches the row view itself.
           View item= LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_serial_no_manu_nation,parent,false);
            return new BatchHolder(item);

            
        }
        void PopulateViewsInBatches(View view, int position)
        {
            batchHolder.edtManufactureNation.Hint = activity.GetString(Resource.String.enter_number);
            batchHolder.imgBtnDropDownACBatchNumber.Visibility = ViewStates.Visible;
            batchHolder.edtManufactureNation.SetTypeface(null, TypefaceStyle.Italic);
            batchHolder.edtBatchNumber.Hint = activity.GetString(Resource.String.batch_number);
            batchHolder.edtBatchNumber.SetTypeface(null, TypefaceStyle.Italic);
            // The position is stored in each control's Tag so the shared handlers can find which
            // BatchSummaryBO to update. It is refreshed on every bind because recycled views move
            // between positions.
            batchHolder.btnAddDeletePopup.Tag = position;
            batchHolder.edtManufactureNation.Tag = position;
            batchHolder.edtBatchNumber.Tag = position;
            batchHolder.edtBatchNumber.SetDropDownBackgroundResource(17301683);

            // Detaching first stops the Text assignments below from firing the handlers, which
            // would otherwise write the displayed values back to the model and mark the screen as
            // changed on every bind.
            batchHolder.edtManufactureNation.TextChanged -= EdtManufactureNation_TextChanged;
            batchHolder.edtBatchNumber.TextChanged -= EdtBatchNumber_TextChanged;
            // Shows the SiteCode of the nation whose SiteId matches the row's SiteId. When no
            // nation matches, FirstOrDefault returns null.
            batchHolder.edtManufactureNation.Text = manufactureNationCode.Where(mfgNat => mfgNat.SiteId == batchSummaryBO[position].SiteId).Select(mfgNat => mfgNat.SiteCode).FirstOrDefault();
            if (batchHolder.edtManufactureNation.Text.Length == 0)
            {
                batchHolder.edtManufactureNation.SetTypeface(null, TypefaceStyle.Italic);
            }
            else
            {
                batchHolder.edtManufactureNation.SetTypeface(null, TypefaceStyle.Normal);

            }
            batchHolder.edtBatchNumber.Text = batchSummaryBO[position].BatchCode;
            if (batchHolder.edtBatchNumber.Text.Length == 0)
            {
                batchHolder.edtBatchNumber.SetTypeface(null, TypefaceStyle.Italic);
            }
            else
            {
                batchHolder.edtBatchNumber.SetTypeface(null, TypefaceStyle.Normal);

            }
            // Handlers are removed before being added on every bind, so a recycled row keeps a
            // single subscription per handler.
            SetAdapterForNationDropDown(batchHolder.edtManufactureNation);
            SetAdapterForBatchNumberDropDown(batchHolder.edtBatchNumber);
            batchHolder.edtManufactureNation.Click -= EdtManufactureNationClickListener;
            batchHolder.edtManufactureNation.Click += EdtManufactureNationClickListener;
            batchHolder.edtManufactureNation.TextChanged += EdtManufactureNation_TextChanged;
            var holder = batchHolder;
            // The anonymous delegate can't be removed with -=, so it is attached only when the
            // button has no listener yet. It opens the dropdown of the holder that was bound when
            // the delegate was attached.
            if (!batchHolder.imgBtnDropDownACBatchNumber.HasOnClickListeners)
            {
                batchHolder.imgBtnDropDownACBatchNumber.Click += delegate
                {
                    holder.edtManufactureNation.ShowDropDown();

                };
            }
            batchHolder.edtBatchNumber.Click -= EdtBatchNumberClickListener;
            batchHolder.edtBatchNumber.Click += EdtBatchNumberClickListener;
            batchHolder.edtBatchNumber.TextChanged += EdtBatchNumber_TextChanged;
            batchHolder.btnAddDeletePopup.Click -= PerformAddDeleteOperation;
            batchHolder.btnAddDeletePopup.Click += PerformAddDeleteOperation;
        }

        /// <summary>
        /// Sets the row's SiteId from the typed text. For example, two characters give 0, an empty
        /// field gives null, and four characters that match a SiteCode after upper-casing give that
        /// site's id. Four characters with no match also give null, because FirstOrDefault on long?
        /// returns null.
        /// </summary>
        private void EdtManufactureNation_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var nationCode = sender as AutoCompleteTextView;



            // Only exactly four characters trigger a lookup, so any other length never resolves to
            // a site.
            if (nationCode.Text.Length == 4)
            {
                long? mfgNationId = manufactureNationCode.Where(manufacture => manufacture.SiteCode == nationCode.Text.ToUpper()).Select(manufacture => manufacture.SiteId).FirstOrDefault();
                // Bind detaches this handler before setting Text, so only user edits reach here.
                batchSummaryBO[(int)nationCode.Tag].SiteId = mfgNationId;

            }
            else
            {
                batchSummaryBO[(int)nationCode.Tag].SiteId = 0;

            }
            if (nationCode.Text.Length > 0)
            {
                nationCode.SetTypeface(null, TypefaceStyle.Normal);

            }
            else
            {

                nationCode.SetTypeface(null, TypefaceStyle.Italic);
                // An empty field overrides the 0 set above, so a cleared field stores null rather
                // than 0.
                batchSummaryBO[(int)nationCode.Tag].SiteId = null;


            }


            // Filter the drop-down data based on user input
            _manufactureNationAdapter.UpdateReferneceData(manufactureNationCode, nationCode.Text);

            // The suggestion list is reopened after every edit so the filtered matches stay
            // visible while the user types.
            nationCode.ShowDropDown();
            // Every user edit marks the controller as changed, even when the value stored in the
            // model is unchanged.
            baseController.UpdateHasChanged(true);
        }
        private void EdtManufactureNationClickListener(object sender, System.EventArgs e)
        {

            var nationCode = sender as AutoCompleteTextView;

            nationCode.ShowDropDown();


        }
        private void SetAdapterForNationDropDown(AutoCompleteTextView autoCompleteText)
        {


            autoCompleteText.Adapter = _manufactureNationAdapter;
        }
        private void SetAdapterForBatchNumberDropDown(AutoCompleteTextView autoCompleteText)
        {


            autoCompleteText.Adapter = batchNumberStringAdapter;


        }
        /// <summary>
        /// Copies the typed batch code into the row at the view's Tag. An empty field is stored as
        /// null, not as an empty string.
        /// </summary>
        private void EdtBatchNumber_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var batchNumber = sender as AutoCompleteTextView;

            if (batchNumber.Text.Length > 0)
            {
                batchSummaryBO[(int)batchNumber.Tag].BatchCode = batchNumber.Text;
                batchNumber.SetTypeface(null, TypefaceStyle.Normal);

            }
            else
            {
                batchSummaryBO[(int)batchNumber.Tag].BatchCode = null;
                batchNumber.SetTypeface(null, TypefaceStyle.Italic);


            }
            batchNumber.ShowDropDown();
            baseController.UpdateHasChanged(true);
        }
        private void EdtBatchNumberClickListener(object sender, System.EventArgs e)
        {

            var batchNumber = sender as AutoCompleteTextView;

            batchNumber.ShowDropDown();


        }
        /// <summary>
        /// Records the tapped row in selectedPosition before the menu opens, because the delete
        /// paths read that field and not the menu event.
        /// </summary>
        void PerformAddDeleteOperation(object sender, System.EventArgs e)
        {

            var img = (ImageButton)sender;
            selectedPosition = (int)img.Tag;
            var menu = new PopupMenu(activity, img);
            // The menu depends on the host activity and the row count.
            // BatchSummaryPaintDetailsActvity always gets the add-only menu. Any other activity
            // gets add and delete when there are two or more rows, and only add when there is a
            // single row.
            if (activity.GetType() == typeof(BatchSummaryPaintDetailsActvity))
            {
                menu.MenuInflater.Inflate(Resource.Menu.addOnlyinBatchPaint_Menu, menu.Menu);
            }
            else
            {
                if (batchSummaryBO.Count > 1)
                {
                    menu.MenuInflater.Inflate(Resource.Menu.addDeleteBatch_Menu, menu.Menu);
                }
                else
                {
                    menu.MenuInflater.Inflate(Resource.Menu.add_Menu, menu.Menu);
                }
            }


            // Each menu title is rewrapped in a SpannableString with a black foreground span
            // covering its full length, which forces black text whatever the popup's style.
            for (int i = 0; i < menu.Menu.Size(); i++)
            {
                var item = menu.Menu.GetItem(i);
                var title = new SpannableString(menu.Menu.GetItem(i).ToString());
                title.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Black), 0, title.Length(), 0);
                item.SetTitle(title);
            }
            // A new PopupMenu is built on each tap, so this subscription belongs only to that
            // popup.
            menu.MenuItemClick += Menu_MenuItemClick;
            menu.Show();

        }

        /// <summary>
        /// Any item other than add or delete falls through to the final branch and shows the
        /// only-one-batch error.
        /// </summary>
        void Menu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            DialogViews dialogViews = new DialogViews(activity);
            if (e.Item.ItemId == Resource.Id.menu_add)
            {
                // On hull, tank or other-position screens that are not reached from final
                // inspection, batches are kept in the inspection record's list rather than the
                // product's list, and the row is refreshed through baseRow.
                if (BaseFragment.isHull || BaseFragment.isTank || BaseFragment.isOtherPositions)
                {
                    if (RowReworkFCSSub.isFromFinalInspection)
                    {
                        AddNewBatchInProduct();
                    }

                    else
                    {
                        // The new batch takes its SiteId from the last row. For example, rows with
                        // SiteIds 5 then null give a new batch with null, and rows with SiteIds
                        // null then 7 give 7. Colour, ProductId and CompNo come from the first
                        // row.
                        var count = batchSummaryBO.Count;
                        long? site_id = 0;
                        if (batchSummaryBO[count - 1].SiteId != null)
                        {
                            site_id = batchSummaryBO[count - 1].SiteId;
                        }
                        else
                        {
                            site_id = null;
                        }
                        // BatchId comes from random.Next(), a non-negative int. It is the key the
                        // delete paths search on.
                        sM_IR_InspectionRecordBO.batchSummaryBOs.Add(new BatchSummaryBO { Colour = batchSummaryBO[0].Colour, ProjectId = sM_IR_InspectionRecordBO.ProjectId, BatchId = random.Next(), UsedInIR = true, IsDeleted = false, ProductId = batchSummaryBO[0].ProductId, CompNo = batchSummaryBO[0].CompNo, UsedInBSR = false, DefaultChecked = false, SiteId = site_id,BrandFamilyDetail=product.BrandFamilyDetail });
                        baseRow.OnResume();
                        baseController.UpdateHasChanged(true);       
                    
                    }
                }
                else
                {
                    AddNewBatchInProduct();
                }


            }
            else if (e.Item.ItemId == Resource.Id.menu_delete)
            {
                if (BaseFragment.isHull || BaseFragment.isTank || BaseFragment.isOtherPositions)
                {
                    if (RowReworkFCSSub.isFromFinalInspection)
                    {
                        DeleteSelectedBatch();
                    }

                    else
                    {
                        // The delete menu only appears when there is more than one row, and this
                        // check keeps at least one batch as well.
                        if (batchSummaryBO.Count > 1)
                        {
                            long batchIdSelected = batchSummaryBO[selectedPosition].BatchId;
                            // The row is removed by its BatchId rather than by index, so only the
                            // first entry in the inspection record's list with that id is removed.
                            sM_IR_InspectionRecordBO.batchSummaryBOs.Remove(sM_IR_InspectionRecordBO.batchSummaryBOs.Where(bSbo => batchIdSelected == bSbo.BatchId).FirstOrDefault());
                            baseRow.OnResume();
                            baseController.UpdateHasChanged(true);                            
                        }
                    }
                }
                else
                {
                    DeleteSelectedBatch();
                }



            }
            else
            {
                dialogViews.ShowError(activity.GetString(Resource.String.you_cannot_delete_batch_as_there_is_only_one_batch_available), false);
            }
        }

        /// <summary>
        /// Uses selectedPosition from the last opened popup to find the BatchId, then removes the
        /// first product batch with that id and refreshes the row through rowbase.
        /// </summary>
        private void DeleteSelectedBatch()
        {
            if (batchSummaryBO.Count > 1)
            {
                long batchIdSelected = batchSummaryBO[selectedPosition].BatchId;
                product.batchSummaryBOs.Remove(product.batchSummaryBOs.Where(bSbo => batchIdSelected == bSbo.BatchId).FirstOrDefault());
                rowbase.UpDateView(basExpandableAdapter);
                baseController.UpdateHasChanged(true);

            }
        }

        /// <summary>
        /// Adds a batch to the product's list, copying Colour, ProductId and CompNo from the first
        /// row and SiteId from the last row, as in the inspection-record branch, then redraws
        /// through rowbase.
        /// </summary>
        private void AddNewBatchInProduct()
        {
            var count = batchSummaryBO.Count;
            long? site_id = 0;

            if (batchSummaryBO[count - 1].SiteId != null)
            {
                site_id = batchSummaryBO[count - 1].SiteId;
            }
            else
            {
                site_id = null;
            }
            product.batchSummaryBOs.Add(new BatchSummaryBO { Colour = batchSummaryBO[0].Colour, ProjectId = sM_IR_InspectionRecordBO.ProjectId, BatchId = random.Next(), UsedInIR = true, IsDeleted = false, ProductId = batchSummaryBO[0].ProductId, CompNo = batchSummaryBO[0].CompNo, UsedInBSR = false, DefaultChecked = false, SiteId = site_id,BrandFamilyDetail=product.BrandFamilyDetail }); ;
            rowbase.UpDateView(basExpandableAdapter);
            baseController.UpdateHasChanged(true);

        }

        public void PopulateData(object obj)
        {
        }
        public void ShowError(object obj)
        {
        }
        public void ShowDialog(object obj)
        {
        }
        public void ShowSuccess(object obj)
        {
        }
        public void NavigateToScreen()
        {
        }
    }
    /// <summary>
    /// Holds the row's two auto-complete fields and two image buttons, looked up once per inflated
    /// view. A null view leaves every field null.
    /// </summary>
    class BatchHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public View container { get; set; }
        public AutoCompleteTextView edtManufactureNation { get; set; }
        public AutoCompleteTextView edtBatchNumber { get; set; }
        public ImageButton btnAddDeletePopup { get; set; }
        public ImageButton imgBtnDropDownACBatchNumber { get; set; }
        public BatchHolder(View convertView) : base(convertView)
        {
            container = convertView;
            edtManufactureNation = convertView?.FindViewById<AutoCompleteTextView>(Resource.Id.edtAcManufacturer);
            edtBatchNumber = convertView?.FindViewById<AutoCompleteTextView>(Resource.Id.edtAcBatchNumber);
            btnAddDeletePopup = convertView?.FindViewById<ImageButton>(Resource.Id.imgbtn_add_delete);
            imgBtnDropDownACBatchNumber = convertView?.FindViewById<ImageButton>(Resource.Id.imgbtnDropDownACBatchNumber);

        }
    }
}
