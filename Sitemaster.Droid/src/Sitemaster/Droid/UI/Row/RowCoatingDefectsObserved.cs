/*
 * Builds an inspection-form row with one checkbox per coating-defect reference code, and keeps the
 * record's CoatingDefectsInfo collection and NotificationComment in step with the ticks. The
 * constructor loads the coating-defect list and a filtered list for an "other defect" spinner. It
 * also caches the ids of two codes that open extra inputs: ticking the "CDC16" checkbox shows the
 * spinner, and picking the "VDI18" spinner entry shows a free-text box whose text is copied into
 * the matching record entry. When the record has two or more multi-position entries, a button
 * opens a dialog for choosing defects per position. Saving that dialog copies the active
 * position's list back into CoatingDefectsInfo, then rebuilds the comment and each position's
 * Note. Change handlers on the defect objects and collections set the controller's changed flag.
 */
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using Newtonsoft.Json;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// The parameterless constructor sets no fields, but every view method below needs the activity
    /// and baseController that only the two-argument constructor supplies.
    /// </summary>
    [Activity(Label = "RowCoatingDefectsObserved")]
    public class RowCoatingDefectsObserved : BaseRow
    {
        Activity activity;
        Controllers.BaseController baseController;
        View view;

        /// <summary>
        /// Index i in this list matches the checkbox tagged i and child i of coatingDefectView,
        /// because PopulateCheckBox builds them in this order.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> coatingDefectdata;
        /// <summary>
        /// Spinner items: index 0 is the inserted placeholder with id -1, so a spinner position is
        /// always a direct index into this list.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> otherDefectData;
        InspectionRecordBO sM_IR_InspectionRecords;

        List<string> NotesDescription;
        Button cancelbutton;
        LinearLayout layoutMultiPosDefect;
        Button btnCoatingDefectMultiZonepopup;
        /// <summary>
        /// Public and static, so one reference is shared by all instances of this row; it is
        /// replaced each time the multi-zone dialog is built.
        /// </summary>
        public static Button multiPosCoatingDefectSaveButton;
        private MultiZoneCoatingDefectsAdapter multiZoneCoatingDefectsAdapter;

        LinearLayout coatingDefectView;
        Spinner SpinnerOthers;
        LinearLayout spinnerOtherLayout;
        /// <summary>
        /// Id of the "VDI18" spinner entry: null if the list could not be loaded, 0 if the list has
        /// no such code.
        /// </summary>
        long? _OtherFreeTextId;
        /// <summary>
        /// Id of the "CDC16" coating code, or 0 when absent; a DefectId equal to this marks the
        /// entry that carries the spinner choice and free text.
        /// </summary>
        long OtherscodeId;
        EditText othersedittext;
        LinearLayout layoutOthersFreeText;
        DCIRDL dCIRDL;
        /// <summary>
        /// The multi-zone dialog currently built; each time the button is pressed this is replaced
        /// with a new dialog.
        /// </summary>
        AlertDialog alert = null;

        public RowCoatingDefectsObserved() { }
        /// <summary>
        /// Reference data is loaded here, before any view exists; the record is read again in
        /// OnCreateView so the view binds to whatever record the controller holds then.
        /// </summary>
        public RowCoatingDefectsObserved(Activity _activity, Controllers.BaseController _baseController)
        {
            activity = _activity;
            baseController = _baseController;
            dCIRDL = new DCIRDL();
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            FetchRequiredData();
        }

        void FetchRequiredData()
        {
            // Any exception is logged and swallowed, so the lists and ids can be left null, partly
            // filled or at their defaults.
            try
            {
                coatingDefectdata = new List<SM_SYS_ReferenceCodes>();
                coatingDefectdata = Sitemaster.DataBase.RCDL.GetReferenceList(Sitemaster.DataBase.RCDL.COATING_DEFECTS);

                otherDefectData = new List<SM_SYS_ReferenceCodes>();
                if (dCIRDL == null)
                {
                    dCIRDL = new DataBase.DCIRDL();
                }
                otherDefectData = dCIRDL?.GetReferenceList();
                if (otherDefectData != null)
                {
                    // Decrementing j after RemoveAt makes the loop re-check slot j, which now
                    // holds the next item; without it, two adjacent matching codes would leave the
                    // second one in place.
                    for (int j = 0; j < otherDefectData.Count; j++)
                    {
                        if (otherDefectData[j].ReferenceCode == "VDI14" || otherDefectData[j].ReferenceCode == "SFCN7" ||
                            otherDefectData[j].ReferenceCode == "VDAS7" || otherDefectData[j].ReferenceCode == "SFCN1" ||
                            otherDefectData[j].ReferenceCode == "SFCN2" || otherDefectData[j].ReferenceCode == "SFCN6" ||
                            otherDefectData[j].ReferenceCode == "VDAS8" || otherDefectData[j].ReferenceCode == "DNVD8" ||
                            otherDefectData[j].ReferenceCode == "SFCN8")
                        {
                            otherDefectData.RemoveAt(j);
                            j--;
                        }
                    }
                    // The placeholder is inserted after filtering, so it always sits at index 0;
                    // the ItemSelected handler turns position 0 into a null OtherCoatingDefectId.
                    otherDefectData.Insert(0, new SM_SYS_ReferenceCodes { Value = activity.GetString(Resource.String.select), ReferenceCodeId = -1 });

                    _OtherFreeTextId = otherDefectData.Where(referenceData => referenceData.ReferenceCode == "VDI18").Select(referenceData => referenceData.ReferenceCodeId).FirstOrDefault();
                }
                if (coatingDefectdata != null)
                {
                    OtherscodeId = coatingDefectdata.Where(a => a.ReferenceCode == "CDC16").Select(a => a.ReferenceCodeId).FirstOrDefault();
                }
            }
            catch
            (Exception ex)
            {
                DBHelper.TraceErrorLog(ex);
            }
        }
        /// <summary>
        /// The change flag is read before the setup and restored after it, so creating an empty
        /// collection and wiring views is not recorded as a user edit.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = activity.LayoutInflater.Inflate(Resource.Layout.RowCoatingDefectsObserved, null);
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            bool setChangeFlag = baseController.GetHasChangedFromBaseController();
            // The checkbox handler adds to this collection without a null check, so it must exist
            // before any box can be clicked.
            if (sM_IR_InspectionRecords.CoatingDefectsInfo == null)
            {
                sM_IR_InspectionRecords.CoatingDefectsInfo = new System.Collections.ObjectModel.ObservableCollection<CoatingDefectsBO>();
            }
            if (NotesDescription == null)
            {
                NotesDescription = new List<string>();
            }
            FindViews();
            baseController.UpdateHasChanged(setChangeFlag);
            CurrentView = view;
            return view;
        }
        /// <summary>
        /// Checkboxes are rebuilt first because the multi-position block below walks
        /// coatingDefectView's children by index.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            PopulateCheckBox();
            // Only the "CDC16" entry gets this handler, so edits to its spinner choice or free
            // text mark the controller as changed.
            foreach (CoatingDefectsBO Currentinfo in sM_IR_InspectionRecords.CoatingDefectsInfo)
            {
                if (OtherscodeId == Currentinfo.DefectId)
                {
                    Currentinfo.PropertyChanged += Item_PropertyChanged;
                }
            }
            SetSpinnerListener();

            // With no positions, ticks come only from PopulateCheckBox and SetSpinnerListener.
            if (sM_IR_InspectionRecords.MultiPositionList != null && sM_IR_InspectionRecords.MultiPositionList.Count > 0)
            {
                for (int i = 0; i < coatingDefectView.ChildCount; i++)
                {
                    // Child i pairs with coatingDefectdata[i]; Select(ir => true).FirstOrDefault()
                    // yields false when no entry has that DefectId, so boxes are only ever set,
                    // never cleared, here.
                    CheckBox currentView = (CheckBox)coatingDefectView.GetChildAt(i);

                    if (sM_IR_InspectionRecords.CoatingDefectsInfo.Where(ir => ir.DefectId == coatingDefectdata[i].ReferenceCodeId).Select(ir => true).FirstOrDefault())
                    {
                        currentView.Checked = true;
                    }
                }
                // Each entry's OtherCoatingDefectId is looked up in the spinner list; when several
                // entries match, the last one decides the selection.
                for (int j = 0; j < sM_IR_InspectionRecords.CoatingDefectsInfo.Count; j++)
                {
                    for (int k = 0; k < otherDefectData.Count; k++)
                    {
                        if (otherDefectData[k].ReferenceCodeId == sM_IR_InspectionRecords.CoatingDefectsInfo[j].OtherCoatingDefectId)
                        {
                            SpinnerOthers.SetSelection(k);
                            break;
                        }
                    }
                }
                // Index of the last spinner entry; the free-text box is filled from the first
                // record entry whose OtherCoatingDefectId equals that entry's id.
                int otherDefectDataCount = otherDefectData.Count - 1;
                foreach (MultiPositionBO item in sM_IR_InspectionRecords.MultiPositionList)
                {
                    if (item.CoatingDefects != null)
                    {
                        // Every position's list and each of its defects are watched, so adding,
                        // removing or editing a defect in any position marks the controller as
                        // changed.
                        item.CoatingDefects.CollectionChanged += CoatingDefects_CollectionChanged;
                        foreach (CoatingDefectsBO coating in item.CoatingDefects)
                        {
                            coating.PropertyChanged += CoatingDefectInfo_PropertyChanged;
                        }
                    }
                }

                foreach (CoatingDefectsBO info in sM_IR_InspectionRecords.CoatingDefectsInfo)
                {
                    if (info.OtherCoatingDefectId == otherDefectData[otherDefectDataCount].ReferenceCodeId)
                    {
                        othersedittext.Text = info.OthersFreeText;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Whenever the row becomes visible after its view exists, the checkboxes are redrawn from
        /// the current CoatingDefectsInfo.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if (menuVisible)
            {
                if (view != null)
                {
                    PopulateCheckBox();
                }
            }
        }

        /// <summary>
        /// The flag is set only when the controller is a CoatDryController; with any other
        /// controller type this handler has no effect.
        /// </summary>
        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Controllers.CoatDryController CheckPreviousInspController = baseController as Controllers.CoatDryController;
            if(CheckPreviousInspController != null)
            {
                CheckPreviousInspController.hasChanged = true;
            }
        }
        void CoatingDefectInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Added Controller reference to set the changed flag. For every change in multizone list.
            baseController.UpdateHasChanged(true);

        }
        /// <summary>
        /// Fires on any add, remove or replace in a watched position's CoatingDefects collection.
        /// </summary>
        private void CoatingDefects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            baseController.UpdateHasChanged(true);

        }

        /// <summary>
        /// Runs on every text change, including ones made in code. The text is stored only in the
        /// first entry whose OtherCoatingDefectId equals the free-text id; with no such entry,
        /// nothing is saved.
        /// </summary>
        private void SetFreeTextListener()
        {
            var coatingDefectsBO = sM_IR_InspectionRecords.CoatingDefectsInfo.Where(x => x.OtherCoatingDefectId == _OtherFreeTextId).FirstOrDefault();
            if (coatingDefectsBO != null)
            {
                int position = sM_IR_InspectionRecords.CoatingDefectsInfo.IndexOf(coatingDefectsBO);
                sM_IR_InspectionRecords.CoatingDefectsInfo[position].OthersFreeText = othersedittext.Text;
            }
        }

        /// <summary>
        /// The layout must contain every id looked up here; the later methods use these fields
        /// without null checks.
        /// </summary>
        void FindViews()
        {
            spinnerOtherLayout = view.FindViewById<LinearLayout>(Resource.Id.layoutOthers);
            SpinnerOthers = view.FindViewById<Spinner>(Resource.Id.SpinnerOthers);
            coatingDefectView = view.FindViewById<LinearLayout>(Resource.Id.coatingChecklistLinLayout);
            btnCoatingDefectMultiZonepopup = view.FindViewById<Button>(Resource.Id.btnCoatingDefectMultiZonepopup);
            othersedittext = view.FindViewById<EditText>(Resource.Id.othersedittext);
            layoutOthersFreeText = view.FindViewById<LinearLayout>(Resource.Id.layoutOthersFreeText);
            othersedittext.SetRawInputType(Android.Text.InputTypes.ClassText);
            othersedittext.TextChanged += (sender, e) => { SetFreeTextListener(); };
            coatingDefectView.Click += CoatingDefectView_Click;
            // The multi-zone button appears only for two or more positions; with zero or one
            // position it stays hidden and gets no click handler.
            if (sM_IR_InspectionRecords.MultiPositionList == null || sM_IR_InspectionRecords.MultiPositionList.Count <= 1)
            {
                btnCoatingDefectMultiZonepopup.Visibility = ViewStates.Gone;
            }
            else
            {
                btnCoatingDefectMultiZonepopup.Visibility = ViewStates.Visible;
                btnCoatingDefectMultiZonepopup.Click += (a, b) =>
                {
                    // Turning Clickable off blocks a second dialog; save, cancel and dismiss all
                    // turn it back on.
                    btnCoatingDefectMultiZonepopup.Clickable = false;
                    SelectMultiZoneCoatingDefects();
                };
            }

        }

        /// <summary>
        /// A tap on the checklist area takes focus from the free-text box and hides the keyboard.
        /// When nothing has focus, the decor root view's window token is used instead.
        /// </summary>
        private void CoatingDefectView_Click(object sender, EventArgs e)
        {
            othersedittext.ClearFocus();
            if (activity != null && activity.CurrentFocus != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                if (inputMethodManager != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
            else if (activity != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                if (inputMethodManager != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
        }

        /// <summary>
        /// Expects one position to be active: with none, IndexOf(null) returns -1 and the indexer
        /// throws.
        /// </summary>
        private void SelectMultiZoneCoatingDefects()
        {
            var currentmultiPositionBO = sM_IR_InspectionRecords.MultiPositionList.Where(x => x.IsActive).FirstOrDefault();
            int positionNumber = sM_IR_InspectionRecords.MultiPositionList.IndexOf(currentmultiPositionBO);
            // This assigns a reference, so the active position and the record then share one
            // collection object, and dialog edits to that position land directly in
            // CoatingDefectsInfo.
            sM_IR_InspectionRecords.MultiPositionList[positionNumber].CoatingDefects = sM_IR_InspectionRecords.CoatingDefectsInfo;

            // Every position gets a collection, because setNotificationComment later calls Count()
            // and foreach on each position's CoatingDefects without null checks.
            for (int i = 0; i < sM_IR_InspectionRecords.MultiPositionList.Count; i++)
            {
                if (sM_IR_InspectionRecords.MultiPositionList[i].CoatingDefects == null)
                {
                    sM_IR_InspectionRecords.MultiPositionList[i].CoatingDefects = new System.Collections.ObjectModel.ObservableCollection<CoatingDefectsBO>();
                }
            }
            View layoutView = LayoutInflater.From(activity).Inflate(Resource.Layout.MultiZoneCoatingDefect, null);
            AlertDialog.Builder builder = new AlertDialog.Builder(activity);

            builder.SetView(layoutView);
            alert = builder.Create();
            alert.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);
            layoutMultiPosDefect = (LinearLayout)layoutView.FindViewById(Resource.Id.layoutMultiPosDefect);
            cancelbutton = (Button)layoutView.FindViewById(Resource.Id.btn_notificationsCancel);
            multiPosCoatingDefectSaveButton = (Button)layoutView.FindViewById(Resource.Id.multiPosCoatingDefectSaveButton);
            CheckBox multiZoneCoatingDefectsCheckBox = layoutView.FindViewById<CheckBox>(Resource.Id.coatingDefectsCheckBox);
            multiZoneCoatingDefectsAdapter = new MultiZoneCoatingDefectsAdapter(activity, baseController.sM_IR_InspectionRecords.MultiPositionList, multiZoneCoatingDefectsCheckBox);
            multiZoneCoatingDefectsAdapter.PrepareMultiPosDefectView(layoutMultiPosDefect);

            // The button handlers are attached before Show, so the dialog never appears without
            // them.
            PerformMultiPosOperation();
            alert.Show();
            // Clearing these window flags after Show lets edit fields inside the dialog bring up
            // the soft keyboard.
            alert.Window.ClearFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.AltFocusableIm);
            layoutMultiPosDefect.Click += LayoutMultiPosDefect_Click;

        }

        /// <summary>
        /// A tap on the dialog's list area clears focus from the focused child and hides the
        /// keyboard, falling back to the activity's root window token.
        /// </summary>
        private void LayoutMultiPosDefect_Click(object sender, EventArgs e)
        {
            var focusedView = layoutMultiPosDefect.FocusedChild;
            if(focusedView != null)
            {
                focusedView.ClearFocus();
            }
            InputMethodManager inputMethodManager = (InputMethodManager)alert.Context.GetSystemService(Context.InputMethodService);
            if (inputMethodManager != null)
            {
                if (alert.CurrentFocus != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(alert.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                else
                {
                    inputMethodManager.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
        }

        /// <summary>
        /// The save button starts disabled on every new dialog. On save, the adapter runs first,
        /// and CoatingDefectsInfo is then reset to the active position's list. PopulateCheckBox and
        /// setNotificationComment follow, in that order, so both read the new list.
        /// </summary>
        private void PerformMultiPosOperation()
        {
            multiPosCoatingDefectSaveButton.Enabled = false;
            multiPosCoatingDefectSaveButton.Click += (sender, e) =>
            {
                multiZoneCoatingDefectsAdapter.OnSaveClick();
                sM_IR_InspectionRecords.CoatingDefectsInfo = sM_IR_InspectionRecords.MultiPositionList.Where(x => x.IsActive).Select(x => x.CoatingDefects).FirstOrDefault();
                PopulateCheckBox();
                setNotificationComment();
                // Save, cancel and dismiss all restore the button and clear the shared
                // isOthersSelected list. Because save and cancel also dismiss, the DismissEvent
                // reset runs after them and finds the list already empty.
                btnCoatingDefectMultiZonepopup.Clickable = true;
                if (RowMultiZoneCoatingDefectObserved.isOthersSelected != null && RowMultiZoneCoatingDefectObserved.isOthersSelected.Count > 0)
                {
                    RowMultiZoneCoatingDefectObserved.isOthersSelected.Clear();
                }
                DismissAlert(alert);
            };

            cancelbutton.Click += (sender, e) =>
            {
                btnCoatingDefectMultiZonepopup.Clickable = true;
                if (RowMultiZoneCoatingDefectObserved.isOthersSelected != null && RowMultiZoneCoatingDefectObserved.isOthersSelected.Count > 0)
                {
                    RowMultiZoneCoatingDefectObserved.isOthersSelected.Clear();
                }
                DismissAlert(alert);
            };
            alert.DismissEvent += (a, b) =>
            {
                btnCoatingDefectMultiZonepopup.Clickable = true;
                if (RowMultiZoneCoatingDefectObserved.isOthersSelected != null && RowMultiZoneCoatingDefectObserved.isOthersSelected.Count > 0)
                {
                    RowMultiZoneCoatingDefectObserved.isOthersSelected.Clear();
                }
            };
        }


        /// <summary>
        /// Dismiss is called only while the dialog is showing, so calling this on a dialog that is
        /// already closed does nothing.
        /// </summary>
        private void DismissAlert(AlertDialog alert)
        {
            if (alert != null && alert.IsShowing)
            {
                alert.Dismiss();
            }
        }
        /// <summary>
        /// Each call rebuilds every checkbox and hides the spinner and free-text box.
        /// SetCheckBoxValue shows them again only when the "CDC16" entry is ticked.
        /// </summary>
        void PopulateCheckBox()
        {
            coatingDefectView.RemoveAllViews();
            spinnerOtherLayout.Visibility = ViewStates.Gone;
            layoutOthersFreeText.Visibility = ViewStates.Gone;
            SpinnerOthers.SetSelection(0);

            for (int i = 0; i < coatingDefectdata.Count; i++)
            {
                var cachedData = LayoutInflater.From(activity).Inflate(Resource.Layout.coating_industory_textview, null);
                var typeBtn = (CheckBox)cachedData;
                var param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                // SetMargins takes pixels, so the 20 gap between boxes is not scaled for screen
                // density.
                param.SetMargins(0, 20, 0, 0);
                typeBtn.LayoutParameters = param;
                typeBtn.Tag = i;
                typeBtn.Text = coatingDefectdata[i].Value;
                SetCheckBoxValue(typeBtn);
                SetCheckBoxListener(typeBtn);
                coatingDefectView.AddView(cachedData);
            }
        }

        /// <summary>
        /// With an empty or null collection, the box keeps the checked state from its layout.
        /// Otherwise it is ticked exactly when an entry has the DefectId for its Tag index.
        /// </summary>
        void SetCheckBoxValue(CheckBox checkBox)
        {
            if (sM_IR_InspectionRecords.CoatingDefectsInfo != null && sM_IR_InspectionRecords.CoatingDefectsInfo.Count > 0)
            {
                var currentinfo = sM_IR_InspectionRecords.CoatingDefectsInfo.Where(x => x.DefectId == coatingDefectdata[(int)checkBox.Tag].ReferenceCodeId).FirstOrDefault();

                if (currentinfo != null)
                {
                    checkBox.Checked = true;
                    if (currentinfo.DefectId == OtherscodeId)
                    {
                        spinnerOtherLayout.Visibility = ViewStates.Visible;
                        SetOtherCheckBoxValue(currentinfo);
                    }
                }
                else
                {
                    checkBox.Checked = false;
                }
            }
        }

        /// <summary>
        /// Click fires after the box toggles, so Checked is the new state. Ticking adds an entry
        /// and appends "description; " to NotificationComment, so a code described as "Runs" adds
        /// "Runs; ".
        /// </summary>
        void SetCheckBoxListener(CheckBox checkBox)
        {
            checkBox.Click += (sender, e) =>
            {
                if (checkBox.Checked)
                {
                    sM_IR_InspectionRecords.CoatingDefectsInfo.Add(new CoatingDefectsBO { DefectId = coatingDefectdata[(int)checkBox.Tag].ReferenceCodeId, InspectionRecordId = sM_IR_InspectionRecords.InspectionRecordsID, IsDeleted = false });
                    if (OtherscodeId == coatingDefectdata[(int)checkBox.Tag].ReferenceCodeId)
                    {
                        spinnerOtherLayout.Visibility = ViewStates.Visible;
                    }

                    if (!string.IsNullOrEmpty(coatingDefectdata[(int)checkBox.Tag].Description))
                    {
                        sM_IR_InspectionRecords.NotificationComment += coatingDefectdata[(int)checkBox.Tag].Description + "; ";
                    }

                }
                else
                {
                    // SingleOrDefault expects at most one entry per DefectId and throws if there
                    // are two.
                    var currentinfo = sM_IR_InspectionRecords.CoatingDefectsInfo.SingleOrDefault(r => r.DefectId == coatingDefectdata[(int)checkBox.Tag].ReferenceCodeId);
                    var currentdesc = "";

                    if (!string.IsNullOrEmpty(coatingDefectdata[(int)checkBox.Tag].Description))
                    {
                        currentdesc = coatingDefectdata[(int)checkBox.Tag].Description + "; ";
                    }
                    if (sM_IR_InspectionRecords.NotificationComment != null)
                    {
                        // Only the first occurrence is removed. With an empty description,
                        // currentdesc is "", IndexOf returns 0 and Remove(0, 0) leaves the comment
                        // unchanged.
                        int index = sM_IR_InspectionRecords.NotificationComment.IndexOf(currentdesc, StringComparison.Ordinal);
                        sM_IR_InspectionRecords.NotificationComment = index < 0 ? sM_IR_InspectionRecords.NotificationComment : sM_IR_InspectionRecords.NotificationComment.Remove(index, currentdesc.Length);
                    }
                    sM_IR_InspectionRecords.CoatingDefectsInfo.Remove(currentinfo);

                    // Unticking the "CDC16" box hides the spinner and free-text box and resets
                    // them to empty, so no stale choice remains visible.
                    if (OtherscodeId == coatingDefectdata[(int)checkBox.Tag].ReferenceCodeId)
                    {
                        spinnerOtherLayout.Visibility = ViewStates.Gone;
                        layoutOthersFreeText.Visibility = ViewStates.Gone;
                        othersedittext.Text = "";
                        SpinnerOthers.SetSelection(0);
                    }
                }
            };
        }


        /// <summary>
        /// A null OtherCoatingDefectId leaves the spinner where PopulateCheckBox put it, at the
        /// placeholder.
        /// </summary>
        void SetOtherCheckBoxValue(CoatingDefectsBO OtherCoatingDefect)
        {
            if (OtherCoatingDefect.OtherCoatingDefectId != null)
            {
                var currentinfo = otherDefectData.Where(x => x.ReferenceCodeId == OtherCoatingDefect.OtherCoatingDefectId).FirstOrDefault();
                int position = otherDefectData.IndexOf(currentinfo);
                SpinnerOthers.SetSelection(position);
                if (OtherCoatingDefect.OtherCoatingDefectId == _OtherFreeTextId)
                {
                    layoutOthersFreeText.Visibility = ViewStates.Visible;
                    othersedittext.Text = OtherCoatingDefect.OthersFreeText;
                }

            }
        }

        /// <summary>
        /// A new adapter is built on every resume. The preselect loop checks every entry, so when
        /// several entries match, the last one sets the selection.
        /// </summary>
        void SetSpinnerListener()
        {
            SpinnerAdaptor spinnerAdaptor = new SpinnerAdaptor(otherDefectData, activity);
            SpinnerOthers.Adapter = spinnerAdaptor;
            if (otherDefectData != null && sM_IR_InspectionRecords.CoatingDefectsInfo.Count > 0)
            {
                for (int i = 0; i < sM_IR_InspectionRecords.CoatingDefectsInfo.Count; i++)
                {
                    for (int j = 0; j < otherDefectData.Count; j++)
                    {
                        if (otherDefectData[j].ReferenceCodeId == sM_IR_InspectionRecords.CoatingDefectsInfo[i].OtherCoatingDefectId)
                        {
                            SpinnerOthers.SetSelection(j);
                            break;
                        }
                    }
                }
            }
            SpinnerOthers.ItemSelected += (sender1, e1) =>
            {
                // Nothing is stored when the other defect is not in the list. The spinner can
                // also fire on its initial selection.
                var currentinfo = sM_IR_InspectionRecords.CoatingDefectsInfo.Where(x => x.DefectId == OtherscodeId).FirstOrDefault();
                int position = sM_IR_InspectionRecords.CoatingDefectsInfo.IndexOf(currentinfo);
                if (position < 0)
                {
                    return;
                }
                // Position 0 is the placeholder, so choosing it clears the stored choice. Choosing
                // index 3, for example, stores otherDefectData[3].ReferenceCodeId.
                if (e1.Position == 0)
                {
                    sM_IR_InspectionRecords.CoatingDefectsInfo[position].OtherCoatingDefectId = null;
                }
                else
                {
                    sM_IR_InspectionRecords.CoatingDefectsInfo[position].OtherCoatingDefectId = otherDefectData[e1.Position].ReferenceCodeId;
                }
                // Only the "VDI18" entry keeps the free-text box; choosing any other entry, the
                // placeholder included, hides it and clears both the stored text and the edit box.
                if (otherDefectData[e1.Position].ReferenceCodeId == _OtherFreeTextId)
                {
                    layoutOthersFreeText.Visibility = ViewStates.Visible;
                }
                else
                {
                    layoutOthersFreeText.Visibility = ViewStates.Gone;
                    sM_IR_InspectionRecords.CoatingDefectsInfo[position].OthersFreeText = null;
                    othersedittext.Text = "";
                }
            };
        }

        /// <summary>
        /// Returns null until OnCreateView has run.
        /// </summary>
        public override Android.Views.View GetView()
        {
            return view;
        }

        /// <summary>
        /// This row has nothing to do for delete, back, screen-visible or photo-delete events, so
        /// these overrides are empty.
        /// </summary>
        public override void DeleteRowData()
        {

        }
        public override void OnBackBtnClick()
        {

        }
        public override void OnScreenVisible()
        {

        }
        public override void DeletePhoto()
        {

        }

        /// <summary>
        /// For the active position, this rebuilds the record's NotificationComment from
        /// CoatingDefectsInfo; for every other position, it rebuilds that position's Note from its
        /// own CoatingDefects.
        /// </summary>
        void setNotificationComment()
        {
            if (sM_IR_InspectionRecords.MultiPositionList != null)
            {
                foreach (MultiPositionBO item in sM_IR_InspectionRecords.MultiPositionList)
                {
                    if (item.IsActive)
                    {
                        // A null comment or an empty defect list clears both the comment and the
                        // active position's Note, and descriptions are then appended from scratch.
                        if (sM_IR_InspectionRecords.NotificationComment != null && sM_IR_InspectionRecords.CoatingDefectsInfo != null && sM_IR_InspectionRecords.CoatingDefectsInfo.Count() > 0)
                        {
                            // For each ticked defect, this removes the "description; " of every
                            // other code except "CDC16". With A and B ticked, the pass for A
                            // removes B's text and the pass for B removes A's, so both are gone
                            // before the loop below adds them back.
                            foreach (CoatingDefectsBO coatingDefects in sM_IR_InspectionRecords.CoatingDefectsInfo)
                            {
                                foreach (SM_SYS_ReferenceCodes defectCode in coatingDefectdata)
                                {
                                    if (defectCode.ReferenceCodeId != coatingDefects.DefectId && defectCode.ReferenceCode != "CDC16")
                                    {
                                        var currentdesc = defectCode.Description + "; ";
                                        sM_IR_InspectionRecords.NotificationComment = sM_IR_InspectionRecords.NotificationComment.Replace(currentdesc, string.Empty);
                                    }
                                }
                            }
                        }
                        else
                        {
                            sM_IR_InspectionRecords.NotificationComment = string.Empty;
                            item.Note = string.Empty;
                        }
                        if (item.Note == null)
                        {
                            item.Note = string.Empty;
                        }
                        foreach (CoatingDefectsBO coatingDefects in sM_IR_InspectionRecords.CoatingDefectsInfo)
                        {
                            // Each DefectId must exist in coatingDefectdata; otherwise
                            // FirstOrDefault returns null and reading Description throws.
                            string desc = coatingDefectdata.Where(x => x.ReferenceCodeId == coatingDefects.DefectId).FirstOrDefault().Description;
                            var currentdesc = "";
                            if (!string.IsNullOrEmpty(desc))
                            {
                                currentdesc = desc + "; ";
                            }
                            // A description is appended only when it is not already present, so
                            // running this twice does not duplicate text.
                            if (sM_IR_InspectionRecords.NotificationComment.IndexOf(currentdesc, StringComparison.Ordinal) == -1)
                            {
                                sM_IR_InspectionRecords.NotificationComment += currentdesc;
                            }
                        }
                    }
                    else
                    {
                        // Inactive positions follow the same strip-then-append steps on their own
                        // Note; an empty or null Note, or a position with no defects, starts again
                        // from an empty string.
                        if (item.Note != "" && item.Note != null && item.CoatingDefects.Count() > 0)
                        {
                            foreach (CoatingDefectsBO coatingDefects in item.CoatingDefects)
                            {
                                foreach (SM_SYS_ReferenceCodes defectCode in coatingDefectdata)
                                {
                                    if (defectCode.ReferenceCodeId != coatingDefects.DefectId && defectCode.ReferenceCode != "CDC16")
                                    {
                                        var currentdesc = defectCode.Description + "; ";
                                        item.Note = item.Note.Replace(currentdesc, string.Empty);
                                    }
                                }
                            }
                        }
                        else
                        {
                            item.Note = string.Empty;
                        }
                        foreach (CoatingDefectsBO coatingDefects in item.CoatingDefects)
                        {

                            string desc = coatingDefectdata.Where(x => x.ReferenceCodeId == coatingDefects.DefectId).FirstOrDefault().Description;
                            var currentdesc = "";
                            if (!string.IsNullOrEmpty(desc))
                            {
                                currentdesc = desc + "; ";
                            }
                            // Note is never null here, since every path above either keeps a
                            // non-empty Note or sets it to the empty string.
                            if (item.Note.IndexOf(currentdesc, StringComparison.Ordinal) == -1)
                            {
                                item.Note += currentdesc;
                            }
                        }

                    }

                }
            }
        }

    }


}
