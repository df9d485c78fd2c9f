using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.CurrentActivity;
using static Sitemaster.Utility.DataFlowClass;
using Permission = Android.Content.PM.Permission;
using File = Java.IO.File;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;

namespace Sitemaster.Droid.UI.Row
{
    public class RowSSFIGeneral : BaseRow, IUpdateScreen
    {

        #region View Declaration
        View _mView;

        TextView txt_SSPosition;
        TextView txt_SSDateTime;
        Switch ssSwitch;
        Button btn_SelectDate;
        Spinner spn_coreAssesment;
        ImageButton _mDownloadPDF;
        ImageView _mTxtMandatoryDate;
        public string fileStorePath;
        #endregion

        #region variable Declaration
        public static ICoreAssessment isetCoreAssessment { get; set; }
        string _mZoneName;
        Activity _mActivity;
        BaseController _mBaseController;
        InspectionRecordBO _mInspectionRecord;
        SiteSpecController siteSpecController;
        SpinnerAdapterNotObserved scaleAdapter;
        List<SM_SYS_ReferenceCodes> coreAssessment;
        SecondarySystem_FI_Controller secondarySystem_FI_Controller;
        public bool isResumedCalled = false;
        byte[] pdfData;
        string file;
        const int StoragePermissionRequestCode = 512;
        #endregion

        #region Method Declaration
        /// <summary>
        /// Constructor
        /// </summary>
        public RowSSFIGeneral()
        {
          
        }
        public RowSSFIGeneral(Activity _activity, BaseController baseController, string zoneName)
        {
            _mActivity = _activity;
            _mBaseController = baseController;
            _mInspectionRecord = _mBaseController.sM_IR_InspectionRecords;
            _mZoneName = zoneName;
            secondarySystem_FI_Controller = new SecondarySystem_FI_Controller(this);
            siteSpecController = new SiteSpecController(this);
        }

        /// <summary>
        /// OnCreate method create all view base Characteristics Controllers.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// OnCreateView create all view base Characteristics Controller.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The change flag is read before the views are built and restored at the end, so the
            // initial switch, date and spinner binding is not counted as a user edit.
            var hasChanged = _mBaseController.GetHasChangedFromBaseController();
            _mView = inflater.Inflate(Resource.Layout.RowFIGeneral, null);
            FindAllCommonView();
            // Date, switch and core assessment exist only for the FI controller; for every other
            // controller that block is hidden and those view fields stay null.
            if (_mBaseController.GetType() == typeof(SecondarySystem_FI_Controller))
            {
                FindAllView();
                PopulateIRDate();
                PopulateCoreAssessmentList();
            }
            else
            {
                _mView.FindViewById<LinearLayout>(Resource.Id.Lnl_DateTimeCoreAssessment).Visibility = ViewStates.Gone;
            }
            CurrentView = _mView;
            // With the SP_A controller, the shared core assessment listener is told to refresh
            // once this view exists.
            if (isetCoreAssessment != null && _mBaseController is SecondarySystem_SP_AController)
            {
                isetCoreAssessment.SetCoreAssessmentOnSwitchChange();
            }

            _mBaseController.UpdateHasChanged(hasChanged);
            return _mView;
        }
        /// <summary>
        /// OnResume is an predefined method. It will call when activity call OnResume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            var hasChanged = _mBaseController.GetHasChangedFromBaseController();
            // Spinner selections are written to the record only while this flag is set, so
            // selection events raised during setup before OnResume leave the stored value
            // untouched.
            isResumedCalled = true;
            if (_mBaseController is SecondarySystem_FI_Controller)
            {
                // The selection is restored here rather than in OnCreateView so that it happens
                // after isResumedCalled is set and reaches the record.
                PopulateCoreAssessmentData();
            }
            _mBaseController.UpdateHasChanged(hasChanged);
        }
        /// <summary>
        /// OnPause is an predefined method. It will call when activity call OnPause.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            isResumedCalled = false;
        }

        /// <summary>
        /// Method is used to populate date
        /// </summary>
        private void PopulateIRDate()
        {
            if (_mInspectionRecord.InspectionDate != null)
                txt_SSDateTime.Text = Convert.ToDateTime(_mInspectionRecord.InspectionDate).ToString(ResourceConstants.DateFormat);
            else
                txt_SSDateTime.Text = string.Empty;
        }

        /// <summary>
        /// This method to find the items in general layout.
        /// </summary>
        void FindAllCommonView()
        {
            txt_SSPosition = _mView.FindViewById<TextView>(Resource.Id.txt_CAZonePosition);
            _mDownloadPDF = _mView.FindViewById<ImageButton>(Resource.Id.btn_DownLoadPDF);
            txt_SSPosition.Text = _mZoneName;
            _mDownloadPDF.Click += DownLoadPDF;
        }

        /// <summary>
        /// This method to find the items in general layout.
        /// </summary>
        void FindAllView()
        {
            txt_SSDateTime = _mView.FindViewById<TextView>(Resource.Id.txt_SSDateTime);
            ssSwitch = _mView.FindViewById<Switch>(Resource.Id.switchObsByBjotun_btn);
            btn_SelectDate = _mView.FindViewById<Button>(Resource.Id.btn_SelectDate);
            spn_coreAssesment = _mView.FindViewById<Spinner>(Resource.Id.spn_CoreAssesment);
            _mTxtMandatoryDate = _mView.FindViewById<ImageView>(Resource.Id.txt_DateMandatory);

            ssSwitch.Checked = _mInspectionRecord.ObserveredByValdalor;
            if (ssSwitch.Checked)
            {
                _mTxtMandatoryDate.Visibility = ViewStates.Visible;
            }
            btn_SelectDate.Click += Btn_SelectDate_Click;
            ssSwitch.CheckedChange += _mSwitchObserved_CheckedChange;
            spn_coreAssesment.ItemSelected += SelectCoreAssessment;
        }

        /// <summary>
        ///  Method is used to get the selected spinner value.
        /// </summary>
        private void SelectCoreAssessment(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (isResumedCalled)
            {
                SpinnerAdapterNotObserved _spnAdapter = (SpinnerAdapterNotObserved)spn_coreAssesment.Adapter;
                _spnAdapter.selectedPosition = e.Position;
                // The first entry is the "Select" placeholder inserted by
                // PopulateCoreAssessmentList; choosing it clears the stored assessment instead of
                // saving an id.
                if (coreAssessment[e.Position].Value == "Select")
                {
                    _mInspectionRecord.CoreAssessment = null;
                }
                else
                {
                    _mInspectionRecord.CoreAssessment = coreAssessment[e.Position].ReferenceCodeId;
                }
            }
        }

        /// <summary>
        /// Method is used to show date picker dialog.
        /// </summary>
        private void Btn_SelectDate_Click(object sender, EventArgs e)
        {
            DatePickerFragment _mDatePickerFragment = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                txt_SSDateTime.Text = time.ToString(ResourceConstants.DateFormat);
                _mInspectionRecord.InspectionDateDDMMYYYY = txt_SSDateTime.Text;
                // Only the date part of the picked value is stored, as the text above shows it.
                _mInspectionRecord.InspectionDate = time.Date;
            });
            _mDatePickerFragment.UpdateSelectedDate(DateTime.Now);
            // An existing date opens the picker on that date, otherwise on today; today is also
            // the latest date that can be picked.
            if (txt_SSDateTime.Text.Length > 0)
                _mDatePickerFragment.UpdateSelectedDate(Convert.ToDateTime(txt_SSDateTime.Text));
            _mDatePickerFragment.SetMaximumDate(DateTime.Now);
            _mDatePickerFragment.Show(_mActivity.FragmentManager, DatePickerFragment.TAG);
        }


        /// <summary>
        /// Method is used to perform logic if switch is changed.
        /// </summary>
        private void _mSwitchObserved_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            _mInspectionRecord.ObserveredByValdalor = ssSwitch.Checked;
            PopulateCoreAssessmentList();
            // A count of 2 means the placeholder plus one real option, and that only option is
            // selected automatically.
            if (coreAssessment?.Count == 2)
                DefaultPopulate();
            if (e.IsChecked)
            {
                _mTxtMandatoryDate.Visibility = ViewStates.Visible;
                // Turning the switch on makes the date mandatory, so a missing date is filled with
                // today; turning it off keeps any date already set.
                if (_mInspectionRecord.InspectionDate == null)
                {
                    txt_SSDateTime.Text = DateTime.Now.ToString(ResourceConstants.DateFormat);
                    _mInspectionRecord.InspectionDateDDMMYYYY = txt_SSDateTime.Text;
                    _mInspectionRecord.InspectionDate = DateTime.Today;
                }
            }
            else
            {
                _mTxtMandatoryDate.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Method is used to set bind with spinner adapter for Core Assessment.
        /// </summary>
        private void PopulateCoreAssessmentList()
        {
            // The options depend on the observed flag, so the list is fetched again each time the
            // switch changes.
            coreAssessment = secondarySystem_FI_Controller.GetCoreAssessmentData(DataFlowClass.TaskTypeCode.Value, DataFlowClass.ProjectId, DataFlowClass.SystemId, _mInspectionRecord.ObserveredByValdalor);
            // The placeholder always sits at index 0, which shifts every real option one place
            // down from the fetched list.
            coreAssessment.Insert(0, new SM_SYS_ReferenceCodes() { Value = "Select" });
            if (scaleAdapter == null)
            {
                scaleAdapter = new SpinnerAdapterNotObserved(coreAssessment);
            }
            else
            {
                // The existing adapter is reused and given the new list, so selection state held
                // in the adapter survives a reload.
                scaleAdapter.sM_SYS_RefeerenceCodesNot = coreAssessment;
                scaleAdapter.NotifyDataSetChanged();
            }
            spn_coreAssesment.Adapter = scaleAdapter;
        }

        /// <summary>
        /// Method is used to default populate values.
        /// </summary>
        private void DefaultPopulate()
        {
            spn_coreAssesment.SetSelection(1);
        }

        /// <summary>
        /// Method is used to set value for spinner Core Assessment.
        /// </summary>
        private void PopulateCoreAssessmentData()
        {
            // With a single real option it is selected by default; otherwise the stored id is
            // looked up, and nothing is selected when no entry matches.
            if (coreAssessment.Count == 2)
            {
                DefaultPopulate();
            }
            else if (_mInspectionRecord.CoreAssessment != null)
            {
                for (int i = 0; i < coreAssessment.Count; i++)
                {
                    if (coreAssessment[i].ReferenceCodeId == _mInspectionRecord.CoreAssessment)
                    {
                        spn_coreAssesment.SetSelection(i);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Method is used to set inspection date.
        /// </summary>
        private void SetInspectionDate()
        {
            // A missing date is stored as the current date and time, including the time of day,
            // unlike the picker and switch paths, which store only the day.
            DateTime serverDateTime = DateTime.Now;
            if (_mInspectionRecord.InspectionDate != null)
            {
                serverDateTime = _mInspectionRecord.InspectionDate.Value;
            }
            else
            {
                _mInspectionRecord.InspectionDate = serverDateTime;
            }
            txt_SSDateTime.Text = serverDateTime.ToString(ResourceConstants.DateFormat);
        }

        private void DownLoadPDF(object sender, EventArgs e)
        {
            string fileName = string.Empty;
            byte[] bytesPDF;
            SM_SS_SiteSpecMenu sM_SS_SiteSpecMenu = siteSpecController.GetSiteSpecPDFBySiteSpecID(Convert.ToInt32(_mBaseController.sM_IR_InspectionRecords.SSISystemPositionId), _mBaseController.sM_IR_InspectionRecords.ProjectId);
            bytesPDF = sM_SS_SiteSpecMenu?.SiteSpecPdfByteContent;
            if (bytesPDF != null)
            {
                if (string.IsNullOrEmpty(bytesPDF.ToString()))
                {
                    ShowError(_mActivity.GetLocalizedString("NoFileDownload"));
                    // The byte array's ToString returns its type name and is never empty, so in
                    // practice only the length check below can reject an empty download.
                    return;
                }
                else if (bytesPDF.Length == 0)
                {
                    ShowError(_mActivity.GetLocalizedString("NoFileDownload"));
                    return;
                }
                fileName = $"{sM_SS_SiteSpecMenu.DownloadSiteSpecFileName}{".pdf"}";
                // Kept in fields so OnRequestPermissionsResult can retry the save with the same
                // bytes and name once the user answers the permission prompt.
                pdfData = bytesPDF;
                file = fileName;
                // Saves and opens the file once, or asks once through this fragment, whose
                // OnRequestPermissionsResult saves it after the answer.
                CheckStoragePermission(bytesPDF, fileName);
            }
            else
            {
                ShowError(_mActivity.GetLocalizedString("Errordownload"));
            }
        }
        private void CheckStoragePermission(byte[] bytesPDF, string filename)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (ContextCompat.CheckSelfPermission(_mActivity, Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                {
                    DownloadPDF(bytesPDF, filename);
                }
                else
                {
                    RequestPermissions(new string[] { Android.Manifest.Permission.WriteExternalStorage }, StoragePermissionRequestCode);
                }
            }
            else
            {
                DownloadPDF(bytesPDF, filename);
            }
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // The retry runs whenever the first permission is the storage one and the code
            // matches, whether or not grantResults reports it as granted; a denial then ends in
            // the catch inside DownloadPDF.
            if (permissions.Count() > 0 && permissions[0] == Android.Manifest.Permission.WriteExternalStorage && requestCode == StoragePermissionRequestCode)
            {
                DownloadPDF(this.pdfData, this.file);
            }
        }

        public void DownloadPDF(byte[] bytesPDF, string fileName)
        {
            // The file is written first to the app's home folder and read back, so the copy saved
            // to external storage below carries the same bytes as this copy.
            string fileToSaveInDocumentsfolder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), fileName);

            System.IO.File.WriteAllBytes(fileToSaveInDocumentsfolder, bytesPDF);

            var pdf = System.IO.File.ReadAllBytes(fileToSaveInDocumentsfolder);

            string application = string.Empty;
            string pdfExtn = System.IO.Path.GetExtension(fileToSaveInDocumentsfolder);
            application = siteSpecController.GetFileExtension(pdfExtn);

            try
            {
                // Above Android 10 the file goes into a Media subfolder of the app's external
                // files directory, created on first use; on older versions it goes straight into
                // that directory.
                if (Build.VERSION.SdkInt > BuildVersionCodes.Q)
                {
                    var Media = new File(Android.App.Application.Context.GetExternalFilesDir(null) + "/Media");
                    if (!Media.Exists())
                    {
                        Media.Mkdir();
                    }
                    fileStorePath = Media.Path;
                }
                else
                {
                    // When no external directory is available the path falls back to an empty
                    // string, so the combined path becomes just the file name.
                    fileStorePath = _mActivity.GetExternalFilesDir(null)?.ToString() ?? "";
                }

                string externalPath = System.IO.Path.Combine(fileStorePath, fileName);

                // If an identical file is already stored, IsFileExists opens that copy itself;
                // otherwise the file is written and opened here.
                if (!IsFileExists(pdf, application, externalPath))
                {
                    System.IO.File.WriteAllBytes(externalPath, pdf);
                    ReadSelectedPDFFile(externalPath, application);
                }
            }
            catch (Exception)
            {
                // Any failure while saving or opening is reported as a storage permission problem,
                // whatever its real cause.
                ShowError(_mActivity.GetLocalizedString("StoragePermission"));
            }
        }

        /// <summary>
        /// Methods is used to check whether file is already saved or not.
        /// </summary>
        private bool IsFileExists(byte[] bytesPDF, string application, string externalPath)
        {
            // Getting path where file is saved
            string path = fileStorePath;
            // Checking whether folder exists or not
            if (System.IO.Directory.Exists(path))
            {
                //Checking user already downlaoded or not
                string[] filePaths = System.IO.Directory.GetFiles(path);
                // Every file in the folder is read in full and compared byte for byte, so the cost
                // grows with the number and size of earlier downloads; a match under another name
                // still counts as already saved.
                foreach (var file in filePaths)
                {
                    //Getting file name fro file paths 
                    string fileName = System.IO.Path.GetFileName(file);

                    // Getting file path for specific file name
                    string filePath = System.IO.Path.Combine(fileStorePath, fileName);
                    // Getting file from the path
                    var existingFile = System.IO.File.ReadAllBytes(filePath);
                    //Compare both file bytes. It will return without downloading.
                    if (existingFile.SequenceEqual(bytesPDF))
                    {
                        ReadSelectedPDFFile(filePath, application);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Method to read the selected file from external storage.
        /// </summary>
        private void ReadSelectedPDFFile(string externalPath, string application)
        {
            try
            {
                File file = new File(externalPath);
                file.SetReadable(true);
                Context context = Application.Context;

                Intent intent = null;
                Android.Net.Uri uri;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    // From Android 7 the viewer gets a content URI from the FileProvider; the
                    // authority must match the provider declared in the manifest, or GetUriForFile
                    // throws and the outer catch only logs it.
                    uri = FileProvider.GetUriForFile(_mActivity, context.PackageName + ".my.package.name.provider", file);

                    intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(uri, application);
                    // GrantReadUriPermission lets the viewer app read the content URI without
                    // storage permission of its own.
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission);

                    try
                    {

                        _mActivity.StartActivity(intent);
                    }
                    catch (Exception ex)
                    {
                        DialogViews dialogViews = new DialogViews(_mActivity);
                        dialogViews.ShowError(_mActivity.GetLocalizedString("SomethingWrong"), false);
                    }
                }
                else
                {
                    // Before Android 7 a plain file URI is passed; it is started from the
                    // application context, so NewTask is required.
                    uri = Android.Net.Uri.FromFile(file);

                    intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(uri, application);
                    intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearWhenTaskReset);
                    try
                    {

                        context.StartActivity(intent);
                    }
                    catch (Exception ex)
                    {
                        DialogViews dialogViews = new DialogViews(_mActivity);
                        dialogViews.ShowError(_mActivity.GetLocalizedString("SomethingWrong"), false);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message ?? "");
            }
        }

        /// <summary>
        /// Method is called when Zone is visible from parent class
        /// </summary>
        public override void OnScreenVisible()
        {
        }
        /// <summary>
        /// Method is used to delete the view.
        /// </summary>
        public override void DeletePhoto() { }

        /// <summary>
        /// Method is used to delete row data.
        /// </summary>
        public override void DeleteRowData() { }
        /// <summary>
        /// Method is used to get viewItem
        /// </summary>
        public override View GetView()
        {
            return null;
        }
        /// <summary>
        /// Method is for back event.
        /// </summary>
        public override void OnBackBtnClick()
        { }
        #endregion
    }
}
