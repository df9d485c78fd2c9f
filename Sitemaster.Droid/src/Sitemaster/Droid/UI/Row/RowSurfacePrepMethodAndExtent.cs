/*
 * Builds an Android screen row that lists the surface preparation steps of an inspection record,
 * one inflated row per step, and keeps each row's actual standard quality and extents in the
 * record's StepExtentInfo list. The constructor and OnCreateView load step specification data
 * through SPDL into the static surfacePrepGridList. OnResume rebuilds every row by left-joining
 * that data with StepExtentInfo on SurfacePrepStepId into finalMEDataList. Each row reaches its
 * own StepExtentInfo entry by step id through StepExtentOf, after AddMEDataToIR has appended an
 * entry if one is missing, and the row's spinner, text and click handlers read and write that
 * entry. Edits set the controller's changed flag. The extent text views open
 * SurfacePrepMethodExtentActivity with the entry's index and hand over the controller through
 * DataContainer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Adaptors;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowSurfacePrepMethodAndExtent")]
    public class RowSurfacePrepMethodAndExtent : BaseRow
    {
        private Activity activity;
        public BaseController baseController;
        /// <summary>
        /// Extent reference codes, loaded once in the constructor. Code that maps between a stored
        /// ReferenceCodeId and its displayed Value searches this list one item at a time.
        /// </summary>
        private List<SM_SYS_ReferenceCodes> lstextent;
        private List<TextView> txtInspectedAreaList = new List<TextView>();
        private List<TextView> txtActualExtentList = new List<TextView>();
        private List<TextView> txtRecommExtentList = new List<TextView>();
        private List<EditText> txtActualStandardQuality = new List<EditText>();
        private InspectionRecordBO sM_IR_InspectionRecords;
        /// <summary>
        /// Static, so every instance shares it. The constructor, OnCreateView and SetSPMELayout
        /// each overwrite it, and PopupInfo reads whichever list was loaded last.
        /// </summary>
        public static List<StepExtentBO> surfacePrepGridList;
        public long refCode = RCDL.GetReferenceCodeId("RFREE");
        private SPDL sPDL;
        public List<ErrorMessage> exceptionlist = new List<ErrorMessage>();
        private InputMethodManager inputManager;
        /// <summary>
        /// Static and shared by every spinner of every row. MyTouchListener sets it on a touch, and
        /// the ItemSelected handler acts only while it is set and then clears it. A selection made
        /// in code by SetSelection, with no touch before it, therefore writes nothing to the
        /// record.
        /// </summary>
        private static bool isTouch = false;
        /// <summary>
        /// Rows in display order, rebuilt by SetSPMELayout. A row's index into this list is the tag
        /// its views carry and the pos its handlers capture. When StepExtentInfo is empty, this is
        /// the same list object as surfacePrepGridList.
        /// </summary>
        private List<StepExtentBO> finalMEDataList;
        private List<Spinner> spinnerActualStdQualityList;
        private List<LinearLayout> linearLayoutEditActualQualityList;
        /// <summary>
        /// Root view inflated in OnCreateView and returned by GetView; it is null until
        /// OnCreateView runs.
        /// </summary>
        private View view;
        /// <summary>
        /// Nothing in the shown code changes this, so the actual-extent click sends FROMACTUAL as
        /// true.
        /// </summary>
        private bool fromActualExtent = true;
        private bool fromRecommExtent = true;
        /// <summary>
        /// Set by OnResume. Until then, SpinnerActualStdQuality_ItemSelected leaves the
        /// controller's changed flag alone.
        /// </summary>
        private bool isResumeCalled = false;
        public RecyclerView recyclerView;
        public RecyclerView.LayoutManager mLayoutManager;
        LinearLayout layoutInfoMessage;
        LinearLayout layoutMethodExtentView;
        Handler handler = new Handler();
        /// <summary>
        /// Returning false leaves the touch unconsumed, so the spinner still opens as usual. The
        /// listener only records that the user touched some spinner.
        /// </summary>
        public class MyTouchListener : Java.Lang.Object, View.IOnTouchListener
        {
            public bool OnTouch(View v, MotionEvent e)
            {
                isTouch = true;
                return false;
            }
        }
        public RowSurfacePrepMethodAndExtent() { }

        /// <summary>
        /// Loads the extent reference list and the specification steps. When the record has no
        /// StepExtentInfo yet, it builds that list from the data SPDL returns for this record,
        /// merged with the specification steps.
        /// </summary>
        public RowSurfacePrepMethodAndExtent(Activity _activity, BaseController _baseController)
        {
            activity = _activity;
            this.baseController = _baseController;
            this.lstextent = RCDL.GetReferenceList(RCDL.IR_EXTENT_PECENTAGE);
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            spinnerActualStdQualityList = new List<Spinner>();
            linearLayoutEditActualQualityList = new List<LinearLayout>();
            txtActualStandardQuality = new List<EditText>();
            sPDL = new SPDL();
            // The third argument is 0 here, while SetSPMELayout passes the record's
            // InspectionRecordsID. This list is the outer side of the join below.
            surfacePrepGridList = sPDL.GetSiteSpecDataForSurfacePrep(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.SSISystemPositionId.Value, 0, false);
            if (sM_IR_InspectionRecords.StepExtentInfo == null)
            {
                sM_IR_InspectionRecords.StepExtentInfo = new List<StepExtentBO>();
                sM_IR_InspectionRecords.StepExtentInfo = surfacePrepGridList;
                // Only the result of this call is kept. A null or empty result is left in place
                // without the join, and OnCreateView later replaces null with an empty list.
                sM_IR_InspectionRecords.StepExtentInfo = sPDL.GetSiteSpecDataForSurfacePrep(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.SSISystemPositionId.Value, sM_IR_InspectionRecords.InspectionRecordsID, false);
                if (sM_IR_InspectionRecords.StepExtentInfo != null && sM_IR_InspectionRecords.StepExtentInfo.Count > 0)
                {
                    // Left join on SurfacePrepStepId. Each specification step yields one entry per
                    // matching record entry, or one entry with StepId 0, null extents and an empty
                    // ActualStandartQuality when nothing matches. Method, standard quality, extent
                    // and notes always come from the specification step. For example, steps A and
                    // B with only A recorded give two entries, and B's has StepId 0.
                    sM_IR_InspectionRecords.StepExtentInfo = surfacePrepGridList.GroupJoin((sM_IR_InspectionRecords.StepExtentInfo), SSSEO => SSSEO.SurfacePrepStepId, _SEO => _SEO.SurfacePrepStepId,
                            (SSSEO, SEOBO) => new { SSSEO, SEOBO })
                        .SelectMany(a => a.SEOBO.DefaultIfEmpty(), (a, SEO) => new StepExtentBO
                        {
                            StepId = SEO?.StepId ?? 0,
                            OptionalRequirements = a.SSSEO.OptionalFreeText,
                            Notes = a.SSSEO.Notes,
                            StandardQuality = a.SSSEO.StandardQuality,
                            Extent = a.SSSEO.Extent,
                            ActualExtent = SEO?.ActualExtent,
                            ActualStandartQuality = SEO != null ? SEO.ActualStandartQuality : string.Empty,
                            RecommExtent = SEO?.RecommExtent,
                            ReferenceCode = SEO?.ReferenceCode,
                            OtherRecommExtent = SEO?.OtherRecommExtent,
                            OtherExtent = SEO?.OtherExtent,
                            SpecifiedExtent = a.SSSEO.SpecifiedExtent,
                            OtherSSExtent = a.SSSEO.OtherSSExtent,
                            Method = a.SSSEO.Method,
                            SurfacePrepStepId = a.SSSEO.SurfacePrepStepId,
                        }).ToList();
                    // Ordering by StepId puts steps that have no recorded entry (StepId 0) first.
                    sM_IR_InspectionRecords.StepExtentInfo = sM_IR_InspectionRecords.StepExtentInfo.OrderBy(a => a.StepId).ToList();
                }
            }
        }

        private void FindMEViews()
        {
            layoutMethodExtentView = view.FindViewById<LinearLayout>(Resource.Id.layoutMethodExtentViewForSPMethodExtent);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The changed flag is read before setup and written back at the end, so building the
            // view leaves the flag as it was.
            bool hasUpdated = baseController.GetHasChangedFromBaseController();
            // Inflated without a parent view. The result is kept in the view field for FindMEViews
            // and GetView.
            view = activity.LayoutInflater.Inflate(Resource.Layout.LayoutSurfacePrepMethodExtent, null);
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            sPDL = new SPDL();
            surfacePrepGridList = sPDL.GetSiteSpecDataForSurfacePrep(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.SSISystemPositionId.Value, 0, false);
            // SetSPMELayout reads StepExtentInfo.Count on resume, so a missing list is replaced
            // with an empty one here.
            if (sM_IR_InspectionRecords.StepExtentInfo == null)
            {
                sM_IR_InspectionRecords.StepExtentInfo = new List<StepExtentBO>();
            }

            FindMEViews();
            baseController.UpdateHasChanged(hasUpdated);
            CurrentView = view;
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            isResumeCalled = true;
            var ephasChange = baseController.GetHasChangedFromBaseController();
            inputManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            // Rows are built here and not in OnCreateView. The whole row set is rebuilt from
            // StepExtentInfo every time the screen resumes, including when
            // SurfacePrepMethodExtentActivity closes.
            this.SetSPMELayout();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        private void SetSPMELayout()
        {
            (layoutMethodExtentView).RemoveAllViews();
            // Reloads the specification data with the record id, so the join below and later
            // PopupInfo clicks use the data loaded here.
            surfacePrepGridList = sPDL.GetSiteSpecDataForSurfacePrep(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.SSISystemPositionId.Value, sM_IR_InspectionRecords.InspectionRecordsID, false);
            txtInspectedAreaList.Clear();
            txtActualExtentList.Clear();
            txtRecommExtentList.Clear();
            txtActualStandardQuality.Clear();
            spinnerActualStdQualityList.Clear();
            linearLayoutEditActualQualityList.Clear();
            finalMEDataList = new List<StepExtentBO>();
            // When recorded entries exist, rows come from the left join of specification steps
            // with StepExtentInfo. Otherwise the specification list is used directly, and
            // AddMEDataToIR later appends an empty entry for each step.
            if (sM_IR_InspectionRecords.StepExtentInfo.Count > 0)
            {
                try
                {
                    // Same left join as in the constructor, but it also carries RefStdValues, the
                    // spinner choices for each step, which addLayoutDynamically reads. Two
                    // StepExtentInfo entries with the same SurfacePrepStepId would produce two
                    // rows for one step.
                    this.finalMEDataList = new System.Collections.Generic.List<Sitemaster.Models.BusinessModel.StepExtentBO>(
               System.Linq.Enumerable.SelectMany(
               System.Linq.Enumerable.GroupJoin(
               surfacePrepGridList,
               baseController.sM_IR_InspectionRecords.StepExtentInfo,
               SSSEO => SSSEO.SurfacePrepStepId,
               _SEO => _SEO.SurfacePrepStepId,
               (SSSEO, SEOBO) => new { SSSEO, SEOBO }),
               a => a.SEOBO.DefaultIfEmpty(),
               (a, SEO) => new Sitemaster.Models.BusinessModel.StepExtentBO
               {
                   StepId = (SEO != null ? SEO.StepId : 0),
                   ActualExtent = SEO != null ? SEO.ActualExtent : default(long?),
                   OptionalRequirements = a.SSSEO.OptionalFreeText,
                   Notes = a.SSSEO.Notes,
                   StandardQuality = a.SSSEO.StandardQuality,
                   Extent = a.SSSEO.Extent,
                   OtherSSExtent = a.SSSEO.OtherSSExtent,
                   RecommExtent = SEO != null ? SEO.RecommExtent : default(long?),
                   OtherRecommExtent = SEO != null ? SEO.OtherRecommExtent : default(decimal?),
                   ActualStandartQuality = SEO != null ? SEO.ActualStandartQuality : string.Empty,
                   ReferenceCode = SEO != null ? SEO.ReferenceCode : default(long?),
                   OtherExtent = SEO != null ? SEO.OtherExtent : default(decimal?),
                   SpecifiedExtent = a.SSSEO.SpecifiedExtent,
                   RefStdValues = a.SSSEO.RefStdValues,
                   Method = a.SSSEO.Method,
                   SurfacePrepStepId = a.SSSEO.SurfacePrepStepId,
               }
               )
               );
                    // Sorting by StepId puts unsaved steps (StepId 0) first. Each rendered row
                    // reads and writes the StepExtentInfo entry of the step it shows, wherever
                    // that entry stands in the list.
                    this.finalMEDataList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(finalMEDataList, a => a.StepId));
              
                }
                catch (System.Exception)
                {

                }
            }
            else
            {
                // This shares the list object, so until the next rebuild, surfacePrepGridList and
                // finalMEDataList are the same list.
                finalMEDataList = surfacePrepGridList;
            }
            addLayoutDynamically();
        }

        private void addLayoutDynamically()
        {
            // Inflates and wires one row per finalMEDataList entry, numbered from #1 in list
            // order, and appends each row to layoutMethodExtentView.
            for (int i = 0; i < finalMEDataList.Count; i++)
            {
                View layout = LayoutInflater.From(activity).Inflate(Resource.Layout.LayoutSPMethodExtentRowData, null);
                // A for-loop variable is one variable across all iterations. Each handler
                // therefore captures this per-iteration copy to keep its own row index.
                int pos = i;

                var txtSMENumbers = layout.FindViewById<TextView>(Resource.Id.txtSMENumbersForSPMethodExtent);
                var txtSMEMethod = layout.FindViewById<TextView>(Resource.Id.txtSMEMethodForSPMethodExtent);
                var txtSMEStandardQuality = layout.FindViewById<TextView>(Resource.Id.txtSMEStandardQualityForSPMethodExtent);
                var txtActualMethodExtent = layout.FindViewById<TextView>(Resource.Id.txtActualMethodExtentForSPMethodExtent);
                var txtStandardExtent = layout.FindViewById<TextView>(Resource.Id.txtSMEStandardExtentForSPMethodExtent);
                var txtRecommExtent = layout.FindViewById<TextView>(Resource.Id.txtRecommExtentForSPMethodExtent);
                var txtInspectedAreaForSP = layout.FindViewById<TextView>(Resource.Id.txtInspectedAreaForSPMethodExtent);
                var edtActualQuality = layout.FindViewById<EditText>(Resource.Id.edtActualQualityForSPMethodExtent);
                var methodandExtentInfobtn = layout.FindViewById<ImageButton>(Resource.Id.methodandExtentInfobtn);
                var mspinnerActualStdQuality = layout.FindViewById<Spinner>(Resource.Id.mActualStandardQualityForSPMethodExtent);
                var layoutActualStdQuality = layout.FindViewById<LinearLayout>(Resource.Id.layoutActualStandardQualityForSPMethodExtent);
                var txtNoteLabel = layout.FindViewById<TextView>(Resource.Id.txtNoteLabelForSPMethodExtent);

                // Each view carries its row index, which handlers use to reach the StepExtentInfo
                // entry of the row's step.
                edtActualQuality.Tag = pos;
                txtInspectedAreaForSP.Tag = pos;
                txtActualMethodExtent.Tag = pos;
                txtRecommExtent.Tag = pos;
                mspinnerActualStdQuality.Tag = pos;

                // The step's RefStdValues fill the actual-standard-quality spinner. The same list
                // goes to the handlers, so they can map a selected position back to its item.
                List<RefStdBO> items = new List<RefStdBO>();
                items = finalMEDataList[pos].RefStdValues;
                ActualQualityAdapterData(mspinnerActualStdQuality, items, (int)mspinnerActualStdQuality.Tag, (int)edtActualQuality.Tag);
                mspinnerActualStdQuality.SetOnTouchListener(new MyTouchListener());
                // The ItemSelected handler is attached before PopulateActualQualityData calls
                // SetSelection. Because isTouch is not set, that programmatic selection writes
                // nothing.
                OnActualQualitySpinnerClick(edtActualQuality, layoutActualStdQuality, mspinnerActualStdQuality, items, (int)mspinnerActualStdQuality.Tag, (int)edtActualQuality.Tag);
                // Runs before the row's entry is first read, so the row's step has one.
                AddMEDataToIR((int)edtActualQuality.Tag);
                // ReferenceCode is cast to long, so the entry must hold a code at this point. New
                // entries from AddMEDataToIR hold 0.
                PopulateActualQualityData(mspinnerActualStdQuality, layoutActualStdQuality, edtActualQuality,
                    (long)StepExtentOf(pos).ReferenceCode, items, (int)mspinnerActualStdQuality.Tag, StepExtentOf(pos).ActualStandartQuality);
                // The TextChanged handler is attached after PopulateActualQualityData may have set
                // the field's text. The handler also ignores any change made while the field lacks
                // focus.
                SaveActualReferenceQuality(edtActualQuality, pos);
                PopupInfo(methodandExtentInfobtn, (int)edtActualQuality.Tag);

                txtSMENumbers.Text = "#" + (pos + 1).ToString();
                txtSMEMethod.Text = finalMEDataList[pos].Method;
                txtSMEStandardQuality.Text = finalMEDataList[pos].StandardQuality;
                // Fills the standard and recommended extent texts, and may write SpecifiedExtent
                // and the recommended extent fields to the step's entry.
                WhenExtentValuesAreNull(txtStandardExtent, txtRecommExtent, pos);

                // Every row shows the same inspected area, computed from the record.
                UpdateInspectedArea(txtInspectedAreaForSP);
                UpdateActualExtent(pos, txtActualMethodExtent);
                UpdateRecommExtent(txtRecommExtent, pos);
                // Registered after UpdateRecommExtent has set the initial text, so filling the row
                // does not run the save handler.
                SaveRecommExtent(txtRecommExtent);
                    (layoutMethodExtentView).AddView(layout);
                // Subscribed after the row's initial values have been written. Any later property
                // change on the entry sets the controller's changed flag through
                // Handle_PropertyChanged.
                StepExtentOf(pos).PropertyChanged += Handle_PropertyChanged;
                // The actual and recommended extent screens receive the index of the row's step's
                // entry in StepExtentInfo as a string and get the controller through the static
                // DataContainer, which the new activity reads. Only the actual-extent launch passes
                // the FROMACTUAL flag.
                txtActualMethodExtent.Click += (a, b) =>
                {
                    DataContainer.baseController = baseController;
                    Intent intent = new Intent(activity, typeof(SurfacePrepMethodExtentActivity));
                    // EXTENTVALUE carries the text the row currently shows, which may be a
                    // reference Value or a free number.
                    intent.PutExtra(SurfacePrepMethodExtentActivity.EXTENTVALUE, txtActualMethodExtent.Text);
                    intent.PutExtra(SurfacePrepMethodExtentActivity.INDEXVALUE, sM_IR_InspectionRecords.StepExtentInfo.IndexOf(StepExtentOf(pos)).ToString());
                    intent.PutExtra("FROMACTUAL", fromActualExtent);
                    activity.StartActivity(intent);
                };
                txtRecommExtent.Click += (a, b) =>
                {
                    DataContainer.baseController = baseController;
                    Intent intent = new Intent(activity, typeof(SurfacePrepMethodExtentActivity));
                    intent.PutExtra(SurfacePrepMethodExtentActivity.EXTENTVALUE, txtRecommExtent.Text);
                    intent.PutExtra(SurfacePrepMethodExtentActivity.INDEXVALUE, sM_IR_InspectionRecords.StepExtentInfo.IndexOf(StepExtentOf(pos)).ToString());
                    activity.StartActivity(intent);
                };

            }
        }
        private void Handle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a SurfacePrepController gets hasChanged set; with any other controller type the
            // change is ignored.
            SurfacePrepController surfacePrepController = baseController as SurfacePrepController;
            if (surfacePrepController != null)
            {
                surfacePrepController.hasChanged = true;
            }
        }
        private void WhenExtentValuesAreNull(TextView txtStandardExtent, TextView txtRecommExtent, int position)
        {
            // When the entry has no SpecifiedExtent, the specification Extent decides the display.
            // "Other: Free text" shows the numeric OtherSSExtent and stores it as SpecifiedExtent.
            // "As Needed" is shown but not stored. Any other value is shown and stored unchanged.
            if (StepExtentOf(position).SpecifiedExtent == null)
            {
                string Extent = finalMEDataList[position].Extent;
                decimal? otherExtentValue = finalMEDataList[position].OtherSSExtent;
                if (Extent != "Other: Free text")
                {
                    txtStandardExtent.Text = Extent;
                    if (Extent != "As Needed")
                    {
                        
                            StepExtentOf(position).SpecifiedExtent = Extent;
                    }
                    
                }
                else
                {
                    // A null OtherSSExtent turns into an empty string here, and that empty string
                    // is also what gets stored.
                    txtStandardExtent.Text = otherExtentValue.ToString();
                    StepExtentOf(position).SpecifiedExtent = otherExtentValue.ToString();
                }


            }
            else
            {
                // The shown value comes from finalMEDataList, whose SpecifiedExtent is the
                // specification step's, not the entry's.
                string SpecifiedExtent = finalMEDataList[position].SpecifiedExtent;
                // A SpecifiedExtent equal to this literal is shown as "As Needed"; any other value
                // is shown unchanged.
                if (string.Equals(SpecifiedExtent, "按需要"))
                {
                    txtStandardExtent.Text = "As Needed";
                }
                else
                {
                    txtStandardExtent.Text = SpecifiedExtent;
                }
            }

            // ToString of a null long? is empty, so this block runs only when a recommended code
            // exists. A code found in lstextent is shown by its Value and written back, and
            // OtherRecommExtent is cleared.
            long? recommExtent = finalMEDataList[position].RecommExtent;
            if (!string.IsNullOrEmpty(recommExtent.ToString()))
            {
                for (int i = 0; i < lstextent.Count; i++)
                {
                    if (lstextent[i].ReferenceCodeId == recommExtent)
                    {
                        txtRecommExtent.Text = lstextent[i].Value;
                        StepExtentOf(position).RecommExtent = lstextent[i].ReferenceCodeId;
                        StepExtentOf(position).OtherRecommExtent = null;
                        break;
                    }
                }
            }

            // A free recommended value wins. It overrides any text set above and clears
            // RecommExtent, so the entry keeps at most one of the two.
            if (finalMEDataList[position].OtherRecommExtent != null)
            {
                txtRecommExtent.Text = finalMEDataList[position].OtherRecommExtent.ToString();
                StepExtentOf(position).RecommExtent = null;
                StepExtentOf(position).OtherRecommExtent = finalMEDataList[position].OtherRecommExtent;
            }
        }

        public void ActualQualityAdapterData(Spinner mspinnerActualStdQuality, List<RefStdBO> items, int index, int editTextIndex)
        {
            // Only the spinner and the items are used here. The adapter lists the step's
            // RefStdValues in their given order.
            SpinnerRefStdDropDownDetailsAdapter dataAdapter = new SpinnerRefStdDropDownDetailsAdapter(items, activity);
            mspinnerActualStdQuality.Adapter = dataAdapter;
        }

        private void PopulateActualQualityData(Spinner mspinnerActualStdQuality,
            LinearLayout layoutActualStdQuality, EditText edtActualQuality, long referenceCode, List<RefStdBO> items, int index, string actualQuality)
        {
            long freeText = RCDL.GetReferenceCodeId("RFREE");
            // The loop has no break, so if several items share the code, the last one ends up
            // selected. With no match, the spinner keeps its default position.
            for (int i = 0; i < items.Count; i++)
            {
                if (referenceCode == items[i].ReferenceCodeID)
                {
                    mspinnerActualStdQuality.SetSelection(i);
                }
            }
            // Only the RFREE code reveals the free-text layout and restores the saved text. For
            // any other code, the layout's visibility stays as inflated.
            if (referenceCode == freeText)
            {
                layoutActualStdQuality.Visibility = ViewStates.Visible;
                edtActualQuality.Text = actualQuality;
            }


        }

        public void OnActualQualitySpinnerClick(EditText edtActualQuality, LinearLayout layoutActualStdQuality,
            Spinner mspinnerActualStdQuality, List<RefStdBO> items, int index, int editTextIndex)
        {
            // Only selections that follow a touch reach SpinnerActualStdQuality_ItemSelected.
            // Clearing isTouch afterwards makes the next programmatic selection be ignored again.
            mspinnerActualStdQuality.ItemSelected += (sender, args) =>
            {
                if (isTouch)
                {
                    SpinnerActualStdQuality_ItemSelected(sender, args, items, index, edtActualQuality, layoutActualStdQuality);
                    isTouch = false;
                }
            };
        }

        private void SaveActualReferenceQuality(EditText edtActualQuality, int index)
        {

            edtActualQuality.TextChanged += (sender, e) =>
            {
                /* Because addtext changed will fire on not unly user update but on value reset also from server extract
                 We need to the determine if the user is updating control and not just values changed event*/
                if (edtActualQuality.HasFocus)
                {
                    // The changed flag is set only when the text differs from the stored value.
                    // Every focused change is stored either way.
                    if (edtActualQuality.Text != StepExtentOf(index).ActualStandartQuality)
                    {
                        if (baseController != null)
                        {
                            var surfacePrepController = baseController as SurfacePrepController;
                            if (surfacePrepController != null)
                            {
                                if (surfacePrepController != null)
                                {
                                    surfacePrepController.hasChanged = true;
                                }
                            }
                        }
                    }
                    StepExtentOf(index).ActualStandartQuality = edtActualQuality.Text;
                }

            };
        }
        private void AddMEDataToIR(int index)
        {
            // Appends an empty extent, with the list's "Select" entry (code 0), for this row's step
            // when StepExtentInfo has none for it yet.
            if (!sM_IR_InspectionRecords.StepExtentInfo.Any(s => s.SurfacePrepStepId == finalMEDataList[index].SurfacePrepStepId))
            {
                StepExtentBO stepExtentInfo = new StepExtentBO
                {
                    SurfacePrepStepId = finalMEDataList[index].SurfacePrepStepId,
                    ReferenceCode = 0,
                    IsDeleted = false
                };
                sM_IR_InspectionRecords.StepExtentInfo.Add(stepExtentInfo);

            }
        }

        /// <summary>
        /// The StepExtentInfo entry of the step that row pos shows.
        /// </summary>
        private StepExtentBO StepExtentOf(int pos)
        {
            // First throws InvalidOperationException when no entry has the row's step id, which is
            // why AddMEDataToIR runs before the row reads its entry. If several entries match, the
            // earliest in StepExtentInfo is used.
            return sM_IR_InspectionRecords.StepExtentInfo.First(s => s.SurfacePrepStepId == finalMEDataList[pos].SurfacePrepStepId);
        }

        private void PopupInfo(ImageButton methodandExtentInfobtn, int indexTag)
        {
            // Converts the row index into the step's index in surfacePrepGridList, because
            // finalMEDataList is sorted by StepId and its order can differ. The click handler uses
            // the converted index.
            var stepId = finalMEDataList[indexTag].SurfacePrepStepId;
            indexTag = surfacePrepGridList.FindIndex(s => s.SurfacePrepStepId == stepId);
            methodandExtentInfobtn.Click += (sender, e) =>
            {
                var context = this.activity;
                // Each click inflates a new popup view and points layoutInfoMessage at it.
                // DisplayOtherMessages appends to that field, so it has to run after this
                // assignment.
                View view = LayoutInflater.From(activity).Inflate(Resource.Layout.PopupMethodExtentMessage, null);
                layoutInfoMessage = view.FindViewById<LinearLayout>(Resource.Id.layoutInfoMessageForPhotoMethodExtent);

                TextView textView = (TextView)LayoutInflater.From(activity).Inflate(Resource.Layout.LayoutOtherInfoMessage, null);
                bool isOptionalRequirementPresent = false;
                // Messages are appended in this order: notes, optional free text, optional
                // requirements, then recommended free text.
                textView.Text = surfacePrepGridList[indexTag].Notes;
                layoutInfoMessage.AddView(textView);

                if (surfacePrepGridList[indexTag].OptionalFreeText != null && surfacePrepGridList[indexTag].OptionalFreeText.Count > 0)
                {
                    List<string> messages = surfacePrepGridList[indexTag].OptionalFreeText;
                    DisplayOtherMessages(messages);
                }
                if (surfacePrepGridList[indexTag].OptionalRequirements != null && surfacePrepGridList[indexTag].OptionalRequirements.Count > 0)
                {
                    isOptionalRequirementPresent = true;
                    // In every item, each occurrence of the first item's text is replaced by the
                    // RecommendedText string followed by that text, which prefixes the first item.
                    // For example, ["X","Y"] becomes [RecommendedText+"X","Y"].
                    List<string> messages = surfacePrepGridList[indexTag].OptionalRequirements
                                .Select(s => s.Replace(surfacePrepGridList[indexTag].OptionalRequirements[0], this.activity.GetString(Resource.String.RecommendedText) + surfacePrepGridList[indexTag].OptionalRequirements[0]))
                                .ToList();
                    DisplayOtherMessages(messages);
                }
                if (surfacePrepGridList[indexTag].RecomFreeText != null && surfacePrepGridList[indexTag].RecomFreeText.Count > 0)
                {
                    List<string> messages;

                    // The prefix appears only once. Recommended free text gets it only when no
                    // optional requirements were shown.
                    if (isOptionalRequirementPresent)
                    {
                        messages = surfacePrepGridList[indexTag].RecomFreeText;
                    }
                    else
                    {
                        messages = surfacePrepGridList[indexTag].RecomFreeText
                                .Select(s => s.Replace(surfacePrepGridList[indexTag].RecomFreeText[0], this.activity.GetString(Resource.String.RecommendedText) + surfacePrepGridList[indexTag].RecomFreeText[0]))
                                .ToList();
                    }
                    DisplayOtherMessages(messages);
                }

                // Created focusable, with an empty BitmapDrawable background and outside touches
                // enabled, so a touch outside the popup can dismiss it. The OK button dismisses it
                // as well.
                PopupWindow window = new PopupWindow(view, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, true);
                window.SetBackgroundDrawable(new BitmapDrawable());
                window.Focusable = true;
                window.OutsideTouchable = true;

                Button btokayInfo = view.FindViewById<Button>(Resource.Id.btnOkayInfoSP);
                btokayInfo.Click += (a, b) =>
                {
                    window.Dismiss();
                };

                int[] location = new int[2];
                methodandExtentInfobtn.GetLocationOnScreen(location);
                int x = location[0];
                int y = location[1];
                // Shown full width from the screen's left edge, with its top at the button's
                // on-screen y coordinate.
                window.ShowAtLocation(methodandExtentInfobtn, GravityFlags.NoGravity, 0, y);
            };
        }
        public void DisplayOtherMessages(List<string> messages)
        {
            // Appends one inflated text view per message to the popup that PopupInfo built most
            // recently. An empty list adds nothing.
            for (int i = 0; i < messages.Count; i++)
            {
                TextView textView = (TextView)LayoutInflater.From(activity).Inflate(Resource.Layout.LayoutOtherInfoMessage, null);
                textView.Text = (messages[i]);
                layoutInfoMessage.AddView(textView);
            }
        }

        private void UpdateInspectedArea(TextView txtInspectedAreaForSP)
        {
            if (sM_IR_InspectionRecords.InspectionProgress != null)
            {
                // The inspected area is ZoneArea times InspectionProgress, divided by 100 and
                // rounded up. For example, ZoneArea 250 with progress 33 gives 8250 / 100 = 82.5,
                // shown as 83 m2. With no progress, the text stays as inflated.
                txtInspectedAreaForSP.Text = activity.GetString(Resource.String.zone_area) + "(" + (Java.Lang.Math.Ceil(System.Convert.ToDouble((sM_IR_InspectionRecords.ZoneArea * sM_IR_InspectionRecords.InspectionProgress)) / 100d).ToString()) + " m2)";
            }
        }

        private void UpdateActualExtent(int pos, TextView txtActualMethodExtent)
        {
            // A reference code takes precedence over OtherExtent. A code missing from lstextent
            // leaves the text unchanged, and with neither value the text is cleared.
            if (StepExtentOf(pos).ActualExtent != null)
            {
                for (int i = 0; i < lstextent.Count; i++)
                {
                    if (lstextent[i].ReferenceCodeId == StepExtentOf(pos).ActualExtent)
                    {
                        txtActualMethodExtent.Text = lstextent[i].Value;
                        break;
                    }
                }

            }
            else if (StepExtentOf(pos).OtherExtent != null)
            {
                txtActualMethodExtent.Text = StepExtentOf(pos).OtherExtent.ToString();
            }
            else
            {
                txtActualMethodExtent.Text = string.Empty;
            }

        }

        private void UpdateRecommExtent(TextView txtRecommExtent, int pos)
        {
            // Same precedence as the actual extent: a code missing from lstextent leaves the text
            // as it was, and with neither value the text is cleared.
            if (StepExtentOf(pos).RecommExtent != null)
            {
                for (int i = 0; i < lstextent.Count; i++)
                {
                    if (lstextent[i].ReferenceCodeId == StepExtentOf(pos).RecommExtent)
                    {
                        txtRecommExtent.Text = lstextent[i].Value;
                        break;
                    }
                }
            }
            else if (StepExtentOf(pos).OtherRecommExtent != null)
            {
                txtRecommExtent.Text = StepExtentOf(pos).OtherRecommExtent.ToString();
            }
            else
            {
                txtRecommExtent.Text = string.Empty;
            }
        }

        private void SaveRecommExtent(TextView txtRecommExtent)
        {
            txtRecommExtent.TextChanged += (sender, e) =>
            {
                // The shown text is compared with the stored code's string form. A null code gives
                // an empty string, so any non-empty text then sets the changed flag.
                if (txtRecommExtent.Text != StepExtentOf((int)txtRecommExtent.Tag).RecommExtent.ToString())
                {
                    if (baseController != null)
                    {
                        var surfacePrepController = baseController as SurfacePrepController;
                        if (surfacePrepController != null)
                        {
                            if (surfacePrepController != null)
                            {
                                surfacePrepController.hasChanged = true;
                            }
                        }
                    }
                }
                bool isRefIdPresent = false;
                // Text that matches a reference Value after trimming stores that code and clears
                // OtherRecommExtent. Any other non-empty text is parsed by Convert.ToDecimal under
                // the current culture into OtherRecommExtent, so it has to be numeric. Empty text
                // clears both.
                if (txtRecommExtent.Text.Length > 0)
                {
                    for (int i = 0; i < lstextent.Count; i++)
                    {
                        if (lstextent[i].Value == txtRecommExtent.Text.Trim())
                        {
                            isRefIdPresent = true;
                            StepExtentOf((int)txtRecommExtent.Tag).RecommExtent = (lstextent[i].ReferenceCodeId);
                            StepExtentOf((int)txtRecommExtent.Tag).OtherRecommExtent = null;
                            break;
                        }
                    }
                    if (!isRefIdPresent)
                    {
                        StepExtentOf((int)txtRecommExtent.Tag).RecommExtent = null;
                        StepExtentOf((int)txtRecommExtent.Tag).OtherRecommExtent = System.Convert.ToDecimal(txtRecommExtent.Text);
                    }
                }
                else
                {
                    StepExtentOf((int)txtRecommExtent.Tag).RecommExtent = null;
                    StepExtentOf((int)txtRecommExtent.Tag).OtherRecommExtent = null;
                }

            };
        }

        public void SpinnerActualStdQuality_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e, List<RefStdBO> items, int index, EditText edtActualQuality, LinearLayout layoutActualStdQuality)
        {
            bool hasUpdated = false;
            // The changed flag is touched only after OnResume has run. The value read here is
            // overwritten further down, so every handled selection reports a change.
            if (isResumeCalled)
            {
                hasUpdated = baseController.GetHasChangedFromBaseController();
            }
            ((SpinnerRefStdDropDownDetailsAdapter)((Spinner)sender).Adapter).selectedPosition = e.Position;
            long freeText = RCDL.GetReferenceCodeId("RFREE");
            // A fixed choice stores its RefValue and code, hides the free-text layout and clears
            // the field. Clearing the field stores nothing through SaveActualReferenceQuality
            // unless the field has focus.
            if (items[e.Position].ReferenceCode != "RFREE")
            {
                StepExtentOf(index).ActualStandartQuality = items[e.Position].RefValue;
                StepExtentOf(index).ReferenceCode = items[e.Position].ReferenceCodeID;
                layoutActualStdQuality.Visibility = ViewStates.Gone;
                edtActualQuality.Text = string.Empty;
            }
            // Choosing RFREE shows the field. The entry's text comes back only when the entry
            // already held the free-text code; otherwise the field and the stored text are both
            // cleared, so no fixed value from an earlier choice remains.
            if (items[e.Position].ReferenceCode == "RFREE")
            {
                layoutActualStdQuality.Visibility = ViewStates.Visible;
                if (StepExtentOf(index).ReferenceCode == freeText)
                {
                    edtActualQuality.Text = StepExtentOf(index).ActualStandartQuality;
                }
                else
                {
                    edtActualQuality.Text = string.Empty;
                    StepExtentOf(index).ActualStandartQuality = string.Empty;
                }
                StepExtentOf(index).ReferenceCode = items[e.Position].ReferenceCodeID;
            }
            hasUpdated = true;
            if (isResumeCalled)
            {
                baseController.UpdateHasChanged(hasUpdated);
            }
        }
        private void MAdapter_ItemClick(object sender, int e)
        {

        }

        private void SetDataInDropDown(long referenceCode, List<RefStdBO> items, Spinner mspinnerActualStdQuality, int index)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (referenceCode == items[i].ReferenceCodeID)
                {
                    mspinnerActualStdQuality.SetSelection(i);
                    break;
                }
            }
            if (referenceCode == 100000019)
            {
                linearLayoutEditActualQualityList[index].Visibility = ViewStates.Visible;
                txtActualStandardQuality[index].Text = StepExtentOf(index).ActualStandartQuality;
            }
        }
        public override View GetView()
        {
            // Returns the view inflated by OnCreateView, or null if that has not run yet.
            return view;
        }

        public override void DeleteRowData()
        {

        }

        public override void OnBackBtnClick()
        {

        }

        public override void OnScreenVisible()
        {

        }

        public override void DeletePhoto() { }

    }
}
