/*
 * Builds and drives the general-information row of an inspection record screen: it inflates
 * row_generalinfo, binds its views, and fills system area, zone area, system position and
 * inspection progress from the record held by the supplied BaseController. Which controls appear
 * depends on the controller's type: surface prep, coat apply and final inspection get an editable
 * progress field, coat dry gets a read-only one, and CCS or AFP non-spec positions get an editable
 * system area that recomputes the zone area. Edits are written straight back into
 * sM_IR_InspectionRecords on the controller. A header button either shows a popup of last dry-dock
 * data or saves the site spec PDF to app storage and opens it in an external viewer. The
 * isResumeCalled flag, set in OnResume and cleared in OnPause, gates progress validation.
 */
namespace Sitemaster.Droid.UI.Row
{
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Android.Text;
    using Android.Util;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using AndroidX.Core.App;
    using AndroidX.Core.Content;
    using AndroidX.RecyclerView.Widget;
    using Java.IO;
    using Sitemaster.Controllers;
    using Sitemaster.DataBase;
    using Sitemaster.Droid.UI.Adaptors;
    using Sitemaster.Droid.UI.Fragments;
    using Sitemaster.Droid.UI.Views;
    using Sitemaster.Interfaces;
    using Sitemaster.Models;
    using Sitemaster.Models.BusinessModel;
    using Sitemaster.Models.DBModels;
    using Sitemaster.Utility;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    [Activity(Label = "RowGeneral")]
    public class RowGeneral : BaseRow, IUpdateScreen
    {
        /// <summary>
        /// Host activity passed to the constructor; used for inflating, string lookups, permissions
        /// and starting the viewer. It is also cast to SequentialInspectionProcess.
        /// </summary>
        private Activity activity;
        private BaseController baseController;
        /// <summary>
        /// Local handle on the controller's record. It is refreshed in OnCreateView, and most edits
        /// go to this object, so it and baseController.sM_IR_InspectionRecords are expected to be
        /// the same instance.
        /// </summary>
        private InspectionRecordBO sM_IR_InspectionRecords;
        private HLV_LLVController hLV_LLVController;
        private SystemPositionsBO systemPositions;
        private IRCommonController iRCommonController;
        private SiteSpecController siteSpecController;
        private IRCommonDL iRCommonDL;
        /// <summary>
        /// Upper bound for the progress a user may enter, read from IRCommonDL.GetPendingMax in
        /// FindViews. It is also shown in the hint and in the rejection message.
        /// </summary>
        private decimal pendingMax;
        private View view, edtTextView, edtView, view_IRP;
        private TextView MandatotySymbol;
        private Button btnPDFDownload;
        private ImageButton btnDDInfo;
        private EditText txtsystemArea;
        private TextView txtZoneArea, txtSystemPosition, txtviewSystemHeader, txtviewZoneAreaHeader, moduloText, edtInspectionProgress;
        private EditText _SPACedtInspectionProgress;
        private LinearLayout surfacePrepHeaderLayout, _SPACHeaderLayout, systemZoneAreaLayout, rowGeneral;
        private TextView txtMandatory;
        private TextView txtSystemNameHeader;
        /// <summary>
        /// Folder chosen in DownloadPDF for the external PDF copy. IsFileExists scans this same
        /// folder, so DownloadPDF must set it first.
        /// </summary>
        public string fileStorePath;

        /// <summary>
        /// PDF bytes and file name prepared by BtnPDFDownload_Click. DownloadIRPDF reads only these
        /// two fields, so they must be set before it runs.
        /// </summary>
        private string fileName;
        private byte[] pdfBytes;
        /// <summary>
        /// Rework mode copied from the activity at construction. In rework mode the progress is
        /// shown read-only instead of as an editable field.
        /// </summary>
        private bool _mIsRework;        
        /// <summary>
        /// True only between OnResume and OnPause. EdtInspectionProgress_TextChanged ignores text
        /// changes while it is false.
        /// </summary>
        private bool isResumeCalled;
        private decimal areas;

        /// <summary>
        /// Leaves the activity, controller and sub-controllers unset. With no controller,
        /// OnCreateView skips building and returns a null view.
        /// </summary>
        public RowGeneral()
        {

        }

        public RowGeneral(Activity _activity, BaseController _baseController)
        {
            this.activity = _activity;
            // The cast gives null when the host is another activity type. In that case rework mode
            // stays false.
            this.sequentialInspection = this.activity as SequentialInspectionProcess;
            this.baseController = _baseController;
            if (this.baseController != null)
            {
                this.sM_IR_InspectionRecords = this.baseController.sM_IR_InspectionRecords;
            }

            // Each sub-controller is handed this row as its IUpdateScreen.
            this.iRCommonController = new IRCommonController(this);
            this.hLV_LLVController = new HLV_LLVController(this);
            this.siteSpecController = new SiteSpecController(this);
            this.iRCommonDL = new IRCommonDL();

            if (this.sequentialInspection != null)
                this._mIsRework = this.sequentialInspection._mIsRework;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                if (this.baseController != null)
                {
                    // The controller's changed flag is read before any view is filled and restored
                    // after setup. Text assigned while building the row therefore leaves the flag
                    // as it was before the view was built.
                    bool hasChanged = this.baseController.GetHasChangedFromBaseController();
                    if (this.activity != null)
                    {
                        // Inflated without a parent, so the layout is not attached here. The
                        // inflated view is exposed later through CurrentView.
                        this.view = this.activity.LayoutInflater.Inflate(Resource.Layout.row_generalinfo, null);
                    }

                    // The record is read again here, so a record swapped on the controller after
                    // construction is picked up.
                    sM_IR_InspectionRecords = this.baseController.sM_IR_InspectionRecords;
                    this.FindViews();
                    SetSystemNameHeader();
                    // Published records are shown read-only.
                    if (sM_IR_InspectionRecords != null && sM_IR_InspectionRecords.IsPublished)
                    {
                        DisableAllFields();
                    }
                    this.baseController.UpdateHasChanged(hasChanged);
                    this.CurrentView = this.view;
                }
                return this.view;
            }
            catch (Exception)
            {
                // Any failure during setup is swallowed. The caller gets whatever view was
                // inflated so far, which may be null.
                return this.view;
            }
        }

        /// <summary>
        /// Restores the shown progress after pending edits are dropped. Matching is by exact
        /// controller type, so subclasses of these controllers are not matched.
        /// </summary>
        public void UpdateViewsAfterDiscardingChanges()
        {
            if (this.sM_IR_InspectionRecords != null)
            {
                if (this.edtInspectionProgress != null)
                {
                    if (this.baseController.GetType() == typeof(CoatDryController) || this.baseController.GetType() == typeof(SurfacePrepController) || this.baseController.GetType() == typeof(CoatApplyController) || this.baseController.GetType() == typeof(FinalInspectionController))
                    {
                        this.edtInspectionProgress.Text = this.sM_IR_InspectionRecords.InspectionProgress.ToString() + " %";
                    }
                }
            }
        }

        public override void OnResume()
        {
            // As in OnCreateView, the changed flag is saved first and restored at the end, so the
            // progress text written during resume leaves it unchanged.
            bool hasChanged = this.baseController.GetHasChangedFromBaseController();
            base.OnResume();
            // The flag is set before SetinspectionProgress. Where the TextChanged handler is
            // attached, the text it writes therefore runs through the normal validation in
            // EdtInspectionProgress_TextChanged.
            this.isResumeCalled = true;
            this.SetinspectionProgress();
            // Tapping the row background takes focus off the progress field and hides the
            // keyboard. The window token comes from the focused view, or from the window's root
            // view when nothing has focus.
            this.rowGeneral.Click += delegate
            {
                this._SPACedtInspectionProgress.ClearFocus();
                if (this.activity != null)
                {
                    if (this.activity.CurrentFocus != null)
                    {
                        var inputMethodManager = (InputMethodManager)this.activity.GetSystemService(Context.InputMethodService);
                        if (inputMethodManager != null)
                            inputMethodManager.HideSoftInputFromWindow(this.activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                    else
                    {
                        var inputMethodManager = (InputMethodManager)this.activity.GetSystemService(Context.InputMethodService);
                        if (inputMethodManager != null)
                            inputMethodManager.HideSoftInputFromWindow(this.activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
            };
            this.baseController.UpdateHasChanged(hasChanged);
        }

        /// <summary>
        /// Binds every view and sets up the header button, the progress area and the system area
        /// according to the controller type. It ends by filling the area and position fields
        /// through DisplaySystemZoneArea.
        /// </summary>
        private void FindViews()
        {
            this.btnPDFDownload = this.view.FindViewById<Button>(Resource.Id.btn_IR_PDF_Info);
            this.btnDDInfo = this.view.FindViewById<ImageButton>(Resource.Id.btn_IRP_DD_Info);
            if (this.btnPDFDownload != null)
            {
                var siteSpecPDF = this.siteSpecController.GetSiteSpecPDFBySiteSpecID(Convert.ToInt32(this.baseController.sM_IR_InspectionRecords.SSISystemPositionId), this.baseController.sM_IR_InspectionRecords.ProjectId);
                
                if (siteSpecPDF != null)
                {
                    var pdfBytes = siteSpecPDF.SiteSpecPdfByteContent;
                }

                // A null system position id is passed as 0.
                bool IsImmersionPosition = FIIRDL.GetImmersionPosition(this.sM_IR_InspectionRecords.SSISystemPositionId ?? 0);

                // Button choice: AFP, or CCS at an immersion position, shows the dry-dock info
                // button. CCS at a non-immersion position whose NonSpecCCSFlag holds any value,
                // true or false, shows neither button. Every other case shows the PDF button.
                if (this.baseController is AFPController)
                {
                    this.btnDDInfo.Visibility = ViewStates.Visible;
                    this.btnDDInfo.Click += this.PopUpButtonClick;
                    this.btnPDFDownload.Visibility = ViewStates.Gone;
                }
                else if (this.baseController is CCSController && IsImmersionPosition)
                {
                    this.btnDDInfo.Visibility = ViewStates.Visible;
                    this.btnDDInfo.Click += this.PopUpButtonClick;
                    this.btnPDFDownload.Visibility = ViewStates.Gone;
                }
                else if (this.baseController is CCSController && !IsImmersionPosition && this.baseController.sM_IR_InspectionRecords.NonSpecCCSFlag != null)
                {
                    this.btnDDInfo.Visibility = ViewStates.Gone;
                    this.btnPDFDownload.Visibility = ViewStates.Gone;
                }
                else
                {
                    this.btnDDInfo.Visibility = ViewStates.Gone;
                    this.btnPDFDownload.Visibility = ViewStates.Visible;
                    this.btnPDFDownload.Click += this.BtnPDFDownload_Click;
                }
            }

            this.txtsystemArea = this.view.FindViewById<EditText>(Resource.Id.txt_IRP_System_Area);
            this.txtZoneArea = this.view.FindViewById<TextView>(Resource.Id.txt_IRP_Zone_Area);
            this.MandatotySymbol = this.view.FindViewById<TextView>(Resource.Id.mandatorySysArea);
            this.txtSystemPosition = this.view.FindViewById<TextView>(Resource.Id.txt_IRP_System_Position);
            this._SPACHeaderLayout = this.view.FindViewById<LinearLayout>(Resource.Id.inspectionProgressLayout);
            this.surfacePrepHeaderLayout = this.view.FindViewById<LinearLayout>(Resource.Id.surfacePrepHeaderLayout);
            this.systemZoneAreaLayout = this.view.FindViewById<LinearLayout>(Resource.Id.systemZoneAreaLayout);
            this.rowGeneral = this.view.FindViewById<LinearLayout>(Resource.Id.rowGeneral);
            this.edtInspectionProgress = this.view.FindViewById<TextView>(Resource.Id.SPACedtInspectionProgress);
            this.moduloText = this.view.FindViewById<TextView>(Resource.Id.modulo_symbol);
            this.edtTextView = this.view.FindViewById<View>(Resource.Id.SPACedtTextView);
            this._SPACedtInspectionProgress = this.view.FindViewById<EditText>(Resource.Id.SPACedtInspectionProgress);
            this.edtView = this.view.FindViewById<View>(Resource.Id.SysAreaEditTextView);
            this.view_IRP = this.view.FindViewById<View>(Resource.Id.IRPEditView);
            this.txtMandatory = this.view.FindViewById<TextView>(Resource.Id.txt_IRP_Mandatory);            
            this.txtSystemNameHeader = this.view.FindViewById<TextView>(Resource.Id.txt_IRP_SystemNameHeader);
            this.txtviewSystemHeader = this.view.FindViewById<TextView>(Resource.Id.lbl_row1_system);
            this.txtviewZoneAreaHeader = this.view.FindViewById<TextView>(Resource.Id.txt_IRP_Zone_AreaHeader);
            // The system area starts read-only. InititalizeSystemArea makes it editable again only
            // for non-spec CCS or AFP records.
            this.txtsystemArea.Focusable = false;
            this.txtsystemArea.FocusableInTouchMode = false;
            this.txtsystemArea.Clickable = false;            
            // Exact type checks, so the progress header appears only for these three controller
            // classes themselves and not for subclasses.
            if (this.baseController.GetType() == typeof(SurfacePrepController) || this.baseController.GetType() == typeof(CoatApplyController) || this.baseController.GetType() == typeof(FinalInspectionController))
            {
                this.pendingMax = this.iRCommonDL.GetPendingMax(this.baseController.sM_IR_InspectionRecords);
                this._SPACHeaderLayout.Visibility = ViewStates.Visible;

                // In rework mode the progress is not editable. The stored value (0 when null) is
                // shown as text followed by " %", and the edit field and mandatory marker are
                // hidden.
                if (this._mIsRework)
                {
                    this._SPACedtInspectionProgress.Visibility = ViewStates.Gone;
                    this.moduloText.Text = this.baseController.sM_IR_InspectionRecords.InspectionProgress.GetValueOrDefault().ToString() + " %";
                    this.moduloText.Visibility = ViewStates.Visible;
                    this.view_IRP.Visibility = ViewStates.Gone;
                    this.txtMandatory.Visibility = ViewStates.Gone;
                }
                else
                {
                    // Outside rework, input is validated on each change and the percent marker is
                    // moved on focus changes. The hint tells the user the allowed maximum, for
                    // example "… 40%" when pendingMax is 40.
                    this._SPACedtInspectionProgress.TextChanged += this.EdtInspectionProgress_TextChanged;
                    this._SPACedtInspectionProgress.FocusChange += this.EdtInspectionProgress_FocusChanged;
                    this._SPACedtInspectionProgress.SetRawInputType(InputTypes.ClassNumber);
                    this.surfacePrepHeaderLayout.Visibility = ViewStates.Gone;
                    this.pendingMax = this.iRCommonDL.GetPendingMax(this.baseController.sM_IR_InspectionRecords);
                    this._SPACedtInspectionProgress.Hint = this.Activity.GetString(Resource.String.IrProgress) + " " + this.pendingMax.ToString() + "%";
                    this._SPACedtInspectionProgress.SetTypeface(null, TypefaceStyle.Italic);
                }
            }
            else if (this.baseController.GetType() == typeof(CoatDryController))
            {
                // Coat dry shows progress as plain read-only text with the stored value and " %".
                // Unlike the other three controllers it attaches no edit handlers.
                this.systemZoneAreaLayout.Visibility = ViewStates.Visible;
                this.surfacePrepHeaderLayout.Visibility = ViewStates.Visible;
                this.edtInspectionProgress.Focusable = false;
                this.edtInspectionProgress.FocusableInTouchMode = false;
                this.edtInspectionProgress.Clickable = false;
                this.edtInspectionProgress.Typeface = Typeface.Default;
                this.edtInspectionProgress.Text = this.sM_IR_InspectionRecords.InspectionProgress.ToString() + " %";
                this.edtTextView.Visibility = ViewStates.Gone;
            }
            this.DisplaySystemZoneArea();

        }


        /// <summary>
        /// Builds and shows the dry-dock info popup from the project's CDI data and the coat system
        /// history for this record's system position. It is anchored below btnDDInfo and closed
        /// with its OK button.
        /// </summary>
        private void PopUpButtonClick(object sender, EventArgs e)
        {
            View popupView = LayoutInflater.From(this.activity).Inflate(Resource.Layout.ddaf_info, null);
            Button btnOk = popupView.FindViewById<Button>(Resource.Id.btnOk);
            RecyclerView rView = popupView.FindViewById<RecyclerView>(Resource.Id.rDDInfoCoatSystem);
            TextView lblTittle = popupView.FindViewById<TextView>(Resource.Id.lblTittle);
            TextView lblManufacturer = popupView.FindViewById<TextView>(Resource.Id.lblManufacturer);
            TextView lblDockingDf = popupView.FindViewById<TextView>(Resource.Id.lblDockingInterval);
            TextView lblAFLife = popupView.FindViewById<TextView>(Resource.Id.lblAFLife);
            TextView lblNoHistoryData = popupView.FindViewById<TextView>(Resource.Id.lblNoHistoryData);
            RecyclerView.LayoutManager layoutManager = new LinearLayoutManager(this.activity);
            rView.SetLayoutManager(layoutManager);

            var cdiData = CDIDL.FetchCDIDetails(this.baseController.sM_IR_InspectionRecords.ProjectId);
            // The title includes the last application year only when both that year and the last
            // dry-dock file link are non-empty. Otherwise it shows just the system position text.
            var LastDDDate = cdiData.CDIHistoryOfLastAFApplicationBOData.TSFinishActualYear;
            var LastDDLink = cdiData.ProjectData.LastDDFileLink;
            var lastDDApp = txtSystemPosition.Text.ToString();
            if (!string.IsNullOrEmpty(LastDDDate) && !string.IsNullOrEmpty(LastDDLink))
                lblTittle.Text = "Last SM DD Info (" + LastDDDate + ") : " + lastDDApp;
            else
                lblTittle.Text = "Last SM DD Info: " + lastDDApp;

            // Null AF life and docking interval are shown as "NA". Other values are shown with "
            // months" appended.
            var specifiedAFLife = cdiData.CDIHistoryOfLastAFApplicationBOData.SpecifiedAFLife;
            if (specifiedAFLife == null)
                lblAFLife.Text = "NA";
            else
                lblAFLife.Text = specifiedAFLife + " months";


            var actualDCKInterval = cdiData.CDIHistoryOfLastAFApplicationBOData.ActualDockingInterval;
            if (actualDCKInterval == null)
                lblDockingDf.Text = "NA";
            else
                lblDockingDf.Text = actualDCKInterval + " months";

            lblManufacturer.Text = "";
            // Without a manufacturer id the supplier type is looked up instead, when one is set.
            if (cdiData.CDIHistoryOfLastAFApplicationBOData.LastAFManufacturerId != null)
            {
                var compname = CDIDL.GetCompetitorName(cdiData.CDIHistoryOfLastAFApplicationBOData.LastAFManufacturerId);
                lblManufacturer.Text = "Last AF Applied - Manufacturer: " + compname;
            }
            else if (cdiData.CDIHistoryOfLastAFApplicationBOData.LastAFSupplierType != null)
            {
                // The supplier type is cast to long to look up its reference code. The code's
                // Value is shown as the manufacturer.
                var suplr = RCDL.GetReferenceCodeObject((long)cdiData.CDIHistoryOfLastAFApplicationBOData.LastAFSupplierType);
                lblManufacturer.Text = "Last AF Applied - Manufacturer: " + suplr.Value;
            }


            // History rows are read for the record's project and system position, with 0 used when
            // the position id is null.
            List<LastDDSiteSpecMobBO> coatSystem =
                DBHelper.GetDBHelper().GetCoatSystemData(this.sM_IR_InspectionRecords.ProjectId, this.sM_IR_InspectionRecords.SSISystemPositionId ?? 0);

            System.Console.WriteLine( "------" + coatSystem);             
            // With rows, a copy of the list is handed to DDInfoCoatSystemAdapter. With no rows,
            // the no-history label is shown and the adapter is removed.
            if (coatSystem != null && coatSystem.Count() > 0)
            {
                lblNoHistoryData.Visibility = ViewStates.Gone;
                rView.Visibility = ViewStates.Visible;
                List<LastDDSiteSpecMobBO> filter = new List<LastDDSiteSpecMobBO>();
                filter.AddRange(coatSystem);
                var rAdaptor = new DDInfoCoatSystemAdapter(filter);
                rView.SetAdapter(rAdaptor);


            }
            else
            {
                lblNoHistoryData.Visibility = ViewStates.Visible;
                rView.Visibility = ViewStates.Gone;
                rView.SetAdapter(null);
            }


            // The values -1 and -2 are Android's MATCH_PARENT and WRAP_CONTENT, so the popup spans
            // the width and wraps its height. Focusable and outside-touchable let a tap outside
            // dismiss it.
            var window = new PopupWindow(popupView, -1, -2, true);
            window.Focusable = true;
            window.OutsideTouchable = true;


            btnOk.Click += (a, b) => { window.Dismiss(); };
            window.ShowAsDropDown(this.btnDDInfo);
        }


        /// <summary>
        /// Only non-spec CCS inspections change the system name header. Every other case keeps the
        /// layout's text.
        /// </summary>
        private void SetSystemNameHeader()
        {
            if (this.sequentialInspection.IsNonSpecCCS)
            {
                this.txtSystemNameHeader.Text = this.activity.GetString(Resource.String.IR_SysAreaPen);
            }
        }

        /// <summary>
        /// Fills the editable progress field from the record. It is called from OnResume, after the
        /// field's handlers are attached in FindViews.
        /// </summary>
        private void SetinspectionProgress()
        {
            // Final inspection across more than one position locks the field. Progress is fixed to
            // pendingMax, the field is disabled, and the other branches are skipped.
            if (this.baseController is FinalInspectionController)
            {
                if (this.sM_IR_InspectionRecords.MultiPositionList?.Count > 1)
                {
                    this._SPACedtInspectionProgress.Text = this.pendingMax.ToString();
                    this._SPACedtInspectionProgress.Enabled = false;
                    if (!this._SPACedtInspectionProgress.HasFocus)
                    {
                        this.moduloText.Visibility = ViewStates.Visible;
                        this._SPACedtInspectionProgress.SetTypeface(null, TypefaceStyle.Normal);
                        this.SetModuloText();
                    }
                    return;
                }
            }

            // A stored value that is null or 0 counts as no progress. The field is then emptied
            // and shows the italic hint with pendingMax, and the percent marker is hidden.
            if (this.baseController.sM_IR_InspectionRecords.InspectionProgress != null && sM_IR_InspectionRecords.InspectionProgress != 0)
            {
                this._SPACedtInspectionProgress.Text = this.baseController.sM_IR_InspectionRecords.InspectionProgress.ToString();
                this.moduloText.Visibility = ViewStates.Visible;
                this._SPACedtInspectionProgress.SetTypeface(null, TypefaceStyle.Normal);
                this.SetModuloText();
            }
            else
            {
                this._SPACedtInspectionProgress.Text = "";
                this.moduloText.Visibility = ViewStates.Gone;
                this._SPACedtInspectionProgress.Hint = this.Activity.GetString(Resource.String.IrProgress) + " " + this.pendingMax.ToString() + "%";
                this._SPACedtInspectionProgress.SetTypeface(null, TypefaceStyle.Italic);
            }
        }

        /// <summary>
        /// Fills the system area, zone area and system position text. Non-spec CCS records use
        /// estimated positional data; all other records use the stored system area lookup.
        /// </summary>
        private void DisplaySystemZoneArea()
        {
            // Chooses the hull map id when it is above 0, otherwise the tank id or 0. For example,
            // HullMapId 7 gives 7, while a null HullMapId makes the comparison false and falls
            // back to TankID.
            var screenID = this.baseController.sM_IR_InspectionRecords.HullMapId > 0 ? this.baseController.sM_IR_InspectionRecords.HullMapId ?? 0L : this.baseController.sM_IR_InspectionRecords.TankID ?? 0L;
            var isCCSNonSpec = this.baseController.sM_IR_InspectionRecords.NonSpecCCSFlag ?? false;

            if (isCCSNonSpec)
            {
                // For non-spec CCS records the estimated area is loaded only while the system area
                // field is still empty, so a value already in the field is not replaced.
                this.systemPositions = this.baseController.GetSystemPositionData(this.baseController.sM_IR_InspectionRecords.ProjectId, this.baseController.sM_IR_InspectionRecords.SSISystemPositionId ?? 0, BaseFragment.isHull, BaseFragment.isTank, this.baseController.sM_IR_InspectionRecords.InspectionRecordsID);

                if (this.systemPositions != null && this.txtsystemArea.Text == string.Empty)
                {
                    this.txtsystemArea.Text = this.systemPositions.SysPosEstArea.ToString();
                    decimal? zoneArea = 0;
                    // The zoneCount guard avoids dividing by zero. For example, an estimated area
                    // of 300 over 4 zones shows 75, and with no zones the full 300 is shown as the
                    // zone area.
                    if (this.baseController.zoneCount > 0)
                    {
                        zoneArea = this.systemPositions.SysPosEstArea / this.baseController.zoneCount;
                        this.txtZoneArea.Text = zoneArea.ToString();
                        this.sM_IR_InspectionRecords.NonSpecEstTotalArea = this.systemPositions.SysPosEstArea;
                    }
                    else
                    {
                        this.txtZoneArea.Text = this.systemPositions.SysPosEstArea.ToString();
                        this.sM_IR_InspectionRecords.NonSpecEstTotalArea = this.systemPositions.SysPosEstArea;
                    }
                }
            }
            else
            {
                // For spec records both areas come from the stored lookup, and the zone area is
                // also saved on the record.
                var systemAreaObj = this.iRCommonController.GetSystemArea(this.baseController.sM_IR_InspectionRecords.ProjectId, screenID, this.baseController.sM_IR_InspectionRecords.SSISystemPositionId ?? 0);
                this.txtsystemArea.Text = systemAreaObj.SystemArea.ToString();
                this.txtZoneArea.Text = systemAreaObj.ZoneArea.ToString();
                this.sM_IR_InspectionRecords.ZoneArea = systemAreaObj.ZoneArea;
                this.systemPositions = this.hLV_LLVController.GetSystemPositionDetails(this.baseController.sM_IR_InspectionRecords.ProjectId, this.baseController.sM_IR_InspectionRecords.SSISystemPositionId ?? 0);
            }

            // Editability is decided only after the text is filled. The TextChanged handler is
            // attached inside InititalizeSystemArea, so the assignments above do not trigger it.
            this.InititalizeSystemArea();
            
            // Below Code is Calculating Zone Area. Only if Is Non SPEC CCS System
            if ((this.baseController.sM_IR_InspectionRecords.NonSpecCCSFlag ?? false) && this.systemPositions != null)
            {
                if (!BaseFragment.isOtherPositions)
                {
                    // When the record is not for other positions, the zone area shown above is
                    // replaced by the controller's CalculateZoneArea result. For other positions
                    // the whole estimated area is rounded with decimal's default banker's
                    // rounding, so 12.5 becomes 12.
                    this.areas = this.baseController.CalculateZoneArea(this.systemPositions.SysPosEstArea.Value, DataFlowClass.HullMapId ?? 0, BaseFragment.isHull, BaseFragment.isTank, this.baseController.zoneCount);
                    this.txtZoneArea.Text = this.areas.ToString();
                }
                else
                {
                    var zoneArea = Math.Round(this.systemPositions.SysPosEstArea.Value);
                    this.txtZoneArea.Text = zoneArea.ToString();
                }
            }

            // The position label is read from the static
            // SequentialInspectionProcess.systemPositions, not from this row's systemPositions
            // field. Hull positions show "group > position"; other positions show just the system
            // name. Both branches return before the overrides and the notes below.
            if (BaseFragment.isHull && !BaseFragment.isOtherPositions)
            {
                this.txtSystemPosition.Text = this.hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.PositionalGroup).Value.ToString() + " > " + this.hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.Position).Value.ToString();
                return;
            }
            else if (BaseFragment.isOtherPositions)
            {
                this.txtSystemPosition.Text = SequentialInspectionProcess.systemPositions.SystemName;
                return;
            }
            else
            {
                // Tank and remaining cases show "group > position" followed by the tank name. The
                // non-spec override below can still replace that text for non-tank records.
                this.txtSystemPosition.Text = this.hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.PositionalGroup).Value.ToString() + " > " + this.hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.Position).Value.ToString() + " " + SequentialInspectionProcess.TankName;
            }

            if (BaseFragment.isNonSpecCCS && !BaseFragment.isTank)
            {
                this.txtSystemPosition.Text = this.hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.PositionalGroup).Value + " > " + SequentialInspectionProcess.systemPositions.PositionName;
            }

            // Non-empty notes are appended in parentheses with no space before them. This is
            // reached only in the tank and remaining case.
            if (!string.IsNullOrEmpty(SequentialInspectionProcess.systemPositions.Notes))
            {
                this.txtSystemPosition.Text += "(" + SequentialInspectionProcess.systemPositions.Notes + ")";
            }
        }

        //Sets system area initialization
        private void InititalizeSystemArea()
        {
            if (this.baseController is CCSController || this.baseController is AFPController)
            {
                if (this.baseController.sM_IR_InspectionRecords.NonSpecCCSFlag.GetValueOrDefault() || this.baseController.sM_IR_InspectionRecords.NonSpecAFPPosition.GetValueOrDefault())
                {
                    this.edtView.Visibility = ViewStates.Visible;
                    this.txtsystemArea.Focusable = true;
                    this.txtsystemArea.FocusableInTouchMode = true;
                    this.txtsystemArea.Clickable = true;
                    this.txtsystemArea.TextChanged += this.TxtsystemArea_TextChanged;
                    this.MandatotySymbol.Visibility = ViewStates.Visible;
                }
                else
                {
                    this.edtView.Visibility = ViewStates.Gone;
                    this.MandatotySymbol.Visibility = ViewStates.Gone;
                    this.DisableSystemArea();
                }
            }
            else
            {
                this.edtView.Visibility = ViewStates.Gone;
                this.MandatotySymbol.Visibility = ViewStates.Gone;
                this.DisableSystemArea();
            }
        }

        //Disable System Area control
        private void DisableSystemArea()
        {
            this.txtsystemArea.SetBackgroundColor(Color.White);
            this.txtsystemArea.Focusable = false;
            this.txtsystemArea.FocusableInTouchMode = false;
            this.txtsystemArea.Clickable = false;
        }

        //Calculates Zone Area after enter system area in non SPEC System
        private void TxtsystemArea_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText editText = sender as EditText;
            // Empty text or a lone "." goes to the else branch. That branch clears the dot,
            // empties the zone area and sets NonSpecEstTotalArea to null.
            if (editText.Text.Length > 0 && editText.Text != ".")
            {
                var systemAreaValue = Convert.ToDecimal(editText.Text);
                if (systemAreaValue < 100000)
                {
                    // More than two decimal places are cut back. For example, typing "12.345"
                    // leaves three digits after the dot, so the text is shortened and the handler
                    // runs again on the shorter text.
                    if (editText.Text.Contains(".") && editText.Text.Substring(editText.Text.IndexOf(".", StringComparison.CurrentCulture) + 1).Length > 2)
                    {
                        editText.Text = editText.Text.Substring(0, e.Text.ToString().Length - 1);
                        editText.SetSelection(e.Text.ToString().Length - 1);
                    }
                    else
                    {
                        // Accepted values are recomputed the same way as in DisplaySystemZoneArea.
                        // The value entered, not the zone share, is stored as NonSpecEstTotalArea.
                        if (!BaseFragment.isOtherPositions)
                        {
                            this.areas = this.baseController.CalculateZoneArea(systemAreaValue, DataFlowClass.HullMapId ?? 0, BaseFragment.isHull, BaseFragment.isTank, this.baseController.zoneCount);
                            this.txtZoneArea.Text = this.areas.ToString();
                            this.baseController.sM_IR_InspectionRecords.NonSpecEstTotalArea = systemAreaValue;
                        }
                        else
                        {
                            var zoneArea = Math.Round(systemAreaValue);
                            this.txtZoneArea.Text = zoneArea.ToString();
                            this.baseController.sM_IR_InspectionRecords.NonSpecEstTotalArea = systemAreaValue;
                        }
                    }
                }
                else
                {                    
                    // Values of 100000 or more are cut to the first five characters of the changed
                    // text, and the cursor is moved near the end.
                    editText.Text = e.Text.ToString().Substring(0, 5);
                    editText.SetSelection((e.Text.ToString().Length) - 1);
                }
            }
            else
            {
                if (editText.Text == ".")
                {
                    editText.Text = "";
                }
                this.txtZoneArea.Text = "";
                this.baseController.sM_IR_InspectionRecords.NonSpecEstTotalArea = null;
            }
        }

        /// <summary>
        /// Loads the site spec PDF for this record's position and project. It shows an error when
        /// there is none, otherwise it checks storage permission and saves and opens the file.
        /// </summary>
        void BtnPDFDownload_Click(object sender, EventArgs e)
        {
            this.fileName = string.Empty;
            var siteSpecPDF = this.siteSpecController.GetSiteSpecPDFBySiteSpecID(Convert.ToInt32(this.baseController.sM_IR_InspectionRecords.SSISystemPositionId), this.baseController.sM_IR_InspectionRecords.ProjectId);
            this.pdfBytes = siteSpecPDF?.SiteSpecPdfByteContent;

            var projectName = DBHelper.GetProjectDetails(this.baseController.sM_IR_InspectionRecords.ProjectId).ProjectName;
            // With no PDF, pdfBytes is null and ?.ToString() gives null, so the first error branch
            // runs. A present but zero-length array is caught by the length check below.
            if (string.IsNullOrEmpty(this.pdfBytes?.ToString()))
            {
                this.ShowError(Utility.GetLocalizedString(this.activity, "NoFileDownload"));
            }
            else
            {
                if (this.pdfBytes.Length == 0)
                {
                    this.ShowError(Utility.GetLocalizedString(this.activity, "NoFileDownload"));
                }
                else
                {
                    // The stored download name gets ".pdf" appended.
                    this.fileName = string.Format("{0}{1}", siteSpecPDF.DownloadSiteSpecFileName, ".pdf");
                    // The activity receives this row before any permission request, made here with
                    // request code 512.
                    this.sequentialInspection.SetRowGeneralReference(this);
                    // Runtime permission checks apply from API level 23. Lower levels write
                    // directly.
                    if ((int)Build.VERSION.SdkInt >= 23)
                    {
                        if (ContextCompat.CheckSelfPermission(this.activity, Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                        {
                            this.DownloadIRPDF();
                        }
                        else
                        {
                            this.activity.RequestPermissions(new string[] { Android.Manifest.Permission.WriteExternalStorage }, 512);
                        }
                    }
                    else
                    {
                        this.DownloadIRPDF();
                    }
                }
            }
        }

        public void DownloadIRPDF()
        {
            this.DownloadPDF(this.pdfBytes, this.fileName);
        }

        /// <summary>
        /// Writes the bytes to the user profile folder and reads them back. It then stores the file
        /// in the app's external files area, reusing a byte-identical file if one exists, and opens
        /// it.
        /// </summary>
        public void DownloadPDF(byte[] bytesPDF, string fileName)
        {
            string internalPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), fileName);
            System.IO.File.WriteAllBytes(internalPath, bytesPDF);
            byte[] bytes = System.IO.File.ReadAllBytes(internalPath);

            string applicationType = string.Empty;
            string fileExtension = System.IO.Path.GetExtension(internalPath);
            // The type returned for the extension becomes the data type of the viewer intent.
            applicationType = this.siteSpecController.GetFileExtension(fileExtension);

            try
            {
                // Above API level 29 a "Media" subfolder of the app's external files directory is
                // used and created if missing. Otherwise the directory itself is used, or "" when
                // it is unavailable.
                if ((int)Build.VERSION.SdkInt > 29)
                {
                    var root = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(null)?.ToString() + "/" + "Media");
                    if (!root.Exists())
                    {
                        root.Mkdir();
                    }
                    this.fileStorePath = root.Path;
                }
                else
                {
                   this.fileStorePath = this.activity.GetExternalFilesDir(null)?.ToString() ?? "";
                }
                // The external path uses the fileName field set by BtnPDFDownload_Click, while the
                // internal copy above uses the parameter.
                var externalPath = System.IO.Path.Combine(this.fileStorePath, this.fileName);
                // If any file in the folder already has the same bytes, that copy is opened and no
                // second copy is written; otherwise the file is written and opened here.
                if (!this.IsFileExists(bytes, applicationType, externalPath))
                {
                    System.IO.File.WriteAllBytes(externalPath, bytes);
                    this.ReadSelectedPDFFile(externalPath, applicationType);
                }
            }
            catch (Exception)
            {
                // Any failure while choosing, checking or writing the folder is reported as a
                // storage permission message.
                this.ShowError(Utility.GetLocalizedString(this.activity, "StoragePermission"));
            }
        }

        /// <summary>
        /// Compares every file in fileStorePath byte by byte with the PDF. It opens the first match
        /// and returns true; it returns false when the folder is missing or nothing matches, so a
        /// matching file under any name counts as existing.
        /// </summary>
        private bool IsFileExists(byte[] bytesPDF, string application, string externalPath)
        {
            var pathTopdfbytes = this.fileStorePath;
            if (System.IO.Directory.Exists(pathTopdfbytes))
            {
                foreach (string filename in System.IO.Directory.GetFiles(pathTopdfbytes))
                {
                    var newFileName = System.IO.Path.GetFileName(filename);
                    string path_file = System.IO.Path.Combine(this.fileStorePath, newFileName);
                    if (System.IO.File.ReadAllBytes(path_file).SequenceEqual(bytesPDF))
                    {
                        this.ReadSelectedPDFFile(path_file, application);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the file in an external app through an ACTION_VIEW intent of the given type.
        /// Failures to start the viewer show a dialog; other errors are only written to the
        /// console.
        /// </summary>
        private void ReadSelectedPDFFile(string externalPath, string application)
        {
            try
            {
                Java.IO.File _file = new Java.IO.File(externalPath);
                _file.SetReadable(true);
                Context context = Android.App.Application.Context;
                Android.Content.Intent intent = null;
                // From SDK 24 the file is shared through the FileProvider with a read grant;
                // older levels pass a file Uri directly.
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    // The provider authority is the package name plus a fixed suffix. It must
                    // match the FileProvider declared for the app, or GetUriForFile throws and the
                    // outer catch only logs.
                    var photoURI = FileProvider.GetUriForFile(this.activity, context.PackageName + ".my.package.name.provider", _file);
                    intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                    intent.SetDataAndType(photoURI, application);
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.ClearTop);
                    try
                    {
                        this.activity.StartActivity(intent);
                    }
                    catch (Exception)
                    {
                        var popup = new DialogViews(this.activity);
                        popup.ShowError(Utility.GetLocalizedString(this.activity, "SomethingWrong"), false);
                    }
                }
                else
                {
                    // Below API level 24 a file Uri is passed directly. The activity is started
                    // from the application context, which is why NewTask is set.
                    global::Android.Net.Uri uri = global::Android.Net.Uri.FromFile(_file);
                    intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                    intent.SetDataAndType(uri, application);
                    intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.NewDocument);
                    try
                    {
                        context.StartActivity(intent);
                    }
                    catch (Exception)
                    {
                        var popup = new DialogViews(this.activity);
                        popup.ShowError(Utility.GetLocalizedString(this.activity, "SomethingWrong"), false);
                    }
                }

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message ?? "");
            }
        }

        /// <summary>
        /// While the field has focus the percent marker is hidden. When focus leaves, the keyboard
        /// is closed and the marker is shown again beside any non-empty text.
        /// </summary>
        private void EdtInspectionProgress_FocusChanged(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                this.moduloText.Visibility = ViewStates.Gone;
            }
            else
            {
                var inputMethodManager = (InputMethodManager)this.activity.GetSystemService(Context.InputMethodService);
                if (inputMethodManager != null)
                    inputMethodManager.HideSoftInputFromWindow(this.view?.WindowToken, HideSoftInputFlags.NotAlways);

                if (this._SPACedtInspectionProgress.Text.Length > 0)
                {
                    this.moduloText.Visibility = ViewStates.Visible;
                    this.SetModuloText();
                }
            }
        }

        /// <summary>
        /// Places the percent marker just after the typed digits. It measures the text with the
        /// marker's paint and adds a 15 pixel left margin; for example, text 40 pixels wide puts
        /// the marker at 55.
        /// </summary>
        private void SetModuloText()
        {
            var rect = new Android.Graphics.Rect();
            this.moduloText.Paint.GetTextBounds(this._SPACedtInspectionProgress.Text, 0, this._SPACedtInspectionProgress.Text.Length, rect);
            var width = rect.Width() + 15;
            // New RelativeLayout parameters replace the marker's layout, so any earlier margins
            // are reset.
            var param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            param.SetMargins(width, 0, 0, 0);
            this.moduloText.LayoutParameters = param;
        }

        void EdtInspectionProgress_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Validates and stores the typed progress only while the row is resumed.
            if (this.isResumeCalled)
            {
                //Allowed only Numeric Values
                var Progress = string.Join("", this._SPACedtInspectionProgress.Text.ToString().Where(c => c == '.' || char.IsDigit(c)));

                // A lone "." is cleared. Otherwise the value is checked against the limits below.
                if (Progress.Length > 0)
                {
                    if (Progress.Length == 1 && Progress.StartsWith(".", StringComparison.CurrentCulture))
                    {
                        this._SPACedtInspectionProgress.Text = "";
                    }
                    else if ((decimal.Parse(Progress) <= this.pendingMax)
                   && (this.baseController.sM_IR_InspectionRecords.WorkstepProgressed || this.baseController.sM_IR_InspectionRecords.InspectionRecordsID == 0)
                   || (!this.baseController.sM_IR_InspectionRecords.WorkstepProgressed && this.baseController.sM_IR_InspectionRecords.InspectionRecordsID != 0 && decimal.Parse(Progress) <= 100))
                    {
                        if (decimal.Parse(Progress) >= 0)
                        {
                            // Zero is not stored. The field is cleared back to its italic hint,
                            // and InspectionProgress keeps its previous value.
                            if (decimal.Parse(Progress) != 0)
                            {
                                // A changed progress value invalidates the recorded volume, so the
                                // first non-"SC" product's ActualVolume is cleared before the new
                                // progress is stored; when every product is "SC" nothing is
                                // cleared.
                                if (decimal.Parse(Progress) != this.baseController.sM_IR_InspectionRecords.InspectionProgress && sM_IR_InspectionRecords.ProductInfo != null && sM_IR_InspectionRecords.ProductInfo.Count > 0 && sM_IR_InspectionRecords.ProductInfo.Any(x => x.CoatType != "SC"))
                                {
                                    this.sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != "SC").FirstOrDefault().ActualVolume = null;
                                    this.ClearMultiZoneActualVolume();
                                }
                                this.baseController.sM_IR_InspectionRecords.InspectionProgress = decimal.Parse(Progress);
                                this._SPACedtInspectionProgress.SetTypeface(null, TypefaceStyle.Normal);
                            }
                            else
                            {
                                this._SPACedtInspectionProgress.Text = "";
                                this._SPACedtInspectionProgress.SetTypeface(null, TypefaceStyle.Italic);
                            }
                        }
                    }
                    else
                    {
                        // Rejected values show the permitted maximum, clear the field and leave
                        // InspectionProgress unchanged.
                        this.ShowError(Utility.GetLocalizedString(this.activity, "InspectionProgressPermitted") + this.pendingMax.ToString());
                        this._SPACedtInspectionProgress.Text = "";
                        this._SPACedtInspectionProgress.SetTypeface(null, TypefaceStyle.Italic);
                    }
                }
                else
                {
                    // Clearing the field sets progress to null. If progress was set before, it
                    // also clears the first non-"SC" product's ActualVolume and the zone volumes.
                    if (this.baseController.sM_IR_InspectionRecords.InspectionProgress != null && sM_IR_InspectionRecords.ProductInfo != null && sM_IR_InspectionRecords.ProductInfo.Count > 0 && sM_IR_InspectionRecords.ProductInfo.Any(x => x.CoatType != "SC"))
                    {
                        this.sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != "SC").FirstOrDefault().ActualVolume = null;
                        this.ClearMultiZoneActualVolume();
                    }
                    this.baseController.sM_IR_InspectionRecords.InspectionProgress = null;
                    this._SPACedtInspectionProgress.SetTypeface(null, TypefaceStyle.Italic);
                }
            }
        }

        /// <summary>
        /// Used only after a caller has confirmed a non-"SC" product exists. With more than one
        /// zone, that product's zone list is set to the record's MultizoneList and every zone's
        /// ActualVolume is set to null; with one zone or none, nothing changes here.
        /// </summary>
        private void ClearMultiZoneActualVolume()
        {
            if (this.baseController.sM_IR_InspectionRecords.MultizoneList != null && this.baseController.sM_IR_InspectionRecords.MultizoneList.Count > 1)
            {
                var list = this.sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != "SC").FirstOrDefault();
                list.MultiZonelist = this.baseController.sM_IR_InspectionRecords.MultizoneList;

                // After a progress change, clear the actual volume of every zone
                foreach (MultizoneBO multiVol in list.MultiZonelist)
                {
                    multiVol.ActualVolume = null;
                }
            }
        }

        /// <summary>
        /// Read-only look for published records: the system area is disabled and the labels turn
        /// black. The PDF button stays enabled so the spec can still be opened.
        /// </summary>
        private void DisableAllFields()
        {
            this.txtsystemArea.Enabled = false;
            this.txtsystemArea.Clickable = false;
            this.txtsystemArea.SetTextColor(ContextCompat.GetColorStateList(this.activity, Resource.Color.black));
            this.btnPDFDownload.Enabled = true;
            this.txtSystemNameHeader.SetTextColor(ContextCompat.GetColorStateList(this.activity, Resource.Color.black));
            this.txtSystemPosition.SetTextColor(ContextCompat.GetColorStateList(this.activity, Resource.Color.black));
            this.txtviewSystemHeader.SetTextColor(ContextCompat.GetColorStateList(this.activity, Resource.Color.black));
            this.txtZoneArea.SetTextColor(ContextCompat.GetColorStateList(this.activity, Resource.Color.black));
            this.txtviewZoneAreaHeader.SetTextColor(ContextCompat.GetColorStateList(this.activity, Resource.Color.black));
        }

        public override void OnPause()
        {
            base.OnPause();
            // Clearing the flag makes EdtInspectionProgress_TextChanged ignore text changes until
            // the next OnResume.
            this.isResumeCalled = false;
        }

        public override void DeletePhoto()
        {

        }

        public override void DeleteRowData()
        {

        }

        /// <summary>
        /// Returns null; the built view is exposed through CurrentView, which is set in
        /// OnCreateView.
        /// </summary>
        public override View GetView()
        {
            return null;
        }

        public override void OnBackBtnClick()
        {

        }

        public override void OnScreenVisible()
        {

        }
    }
}
