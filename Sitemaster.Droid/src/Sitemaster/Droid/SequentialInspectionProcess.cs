using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The inspection record editor. It shows the record screen of the record's task type with
    /// its tabs. Back saves the record and returns to the screen below; a record that fails
    /// validation stays open, with the errors in the error bar and the first one shown on its
    /// tab.
    /// </summary>
    [Activity(Label = "SequentialInspectionProcess", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SequentialInspectionProcess : BaseActivity, IDialogUpdate
    {
        /// <summary>
        /// The position of the record being edited, and the tank's name for tank positions; the
        /// record screens read both while the editor is open.
        /// </summary>
        public static SystemPositionsBO systemPositions;
        public static string TankName;

        public bool isHull;
        public bool isTank;
        public bool isOtherPosition;
        public bool IsNonSpecCCS;

        /// <summary>
        /// Set when the last save failed validation; the drawer then stays on this screen.
        /// </summary>
        public bool isExceptionCaptured;
        public bool isFromCoatApply;

        /// <summary>
        /// The tab or screen the user last brought to the front (set by BaseFragment.OnResume).
        /// </summary>
        public BaseFragment focusedFragment;
        public ErrorMessageManagement errorMessageManagement;
        public NonSwipeableViewPager sequentialProcessViewerPage;
        public RecordPagerAdapter SQProcessAdapter;

        private ErrorMessage lastErrorMessage;
        private bool isFromDrawerMenu;
        private BaseRow deleteRow;
        private RowGeneral rowGeneral;
        private LinearLayout deleteHeader;
        private TextView txtDeleteCount;
        private TextView txtError;
        private View nextErrorMessage;
        private View previousErrorMessage;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Set before the base runs, so the base keeps the record's controller as the current
            // one and the camera works on the record.
            DataContainer.isComingFromIR = true;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.sequential_inspection_process);

            isHull = Intent.GetBooleanExtra(BELRANIXConstants.IS_HULL, false);
            isTank = Intent.GetBooleanExtra(BELRANIXConstants.IS_TANK, false);
            isOtherPosition = Intent.GetBooleanExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
            IsNonSpecCCS = Intent.GetBooleanExtra(BELRANIXConstants.IS_NONSPECCS, false);
            long inspectionRecordId = Intent.GetLongExtra(BELRANIXConstants.INSPECTION_RECORD_KEY, 0);
            string editType = Intent.GetStringExtra(BELRANIXConstants.IS_EDIT) ?? string.Empty;
            TankName = Intent.GetStringExtra(BELRANIXConstants.TANK_NAME) ?? (isTank ? IRCommonDL.GetTankNameByPos(DataFlowClass.SystemId, DataFlowClass.TankId) : null);
            systemPositions = new HLV_LLVController(this).GetSystemPositionDetails(DataFlowClass.ProjectId, DataFlowClass.SystemId);

            var taskType = RCDL.GetReferenceCodeObject(DataFlowClass.TaskTypeCode.GetValueOrDefault());
            InitializeToolBar(taskType?.Value, Intent.GetStringExtra("ZoneName") ?? systemPositions?.SystemName);
            FindViews();

            sequentialProcessViewerPage = FindViewById<NonSwipeableViewPager>(Resource.Id.sequentialProcessViewerPage);
            SQProcessAdapter = new RecordPagerAdapter(SupportFragmentManager);
            var recordFragment = CreateRecordFragment(taskType?.ReferenceCode, inspectionRecordId, editType);
            if (recordFragment != null)
            {
                SQProcessAdapter.AddFragment(recordFragment);
            }
            sequentialProcessViewerPage.Adapter = SQProcessAdapter;
        }

        /// <summary>
        /// The record screen of the task type: surface preparation, the application or dry check of
        /// a coat, a coating condition or fouling survey, fresh water cleaning, final inspection;
        /// a secondary system has its own final inspection and rework screens.
        /// </summary>
        private BaseFragment CreateRecordFragment(string referenceCode, long inspectionRecordId, string editType)
        {
            if (referenceCode == null)
            {
                return null;
            }
            string taskTypeName = new IRCommonController(this).GetTaskType(DataFlowClass.TaskTypeCode.GetValueOrDefault())?.TaskTypeName;
            bool isFinal = referenceCode == IRUtility.FI || referenceCode == ResourceConstants.FINAL;
            if (IRCommonDL.CheckIfSecondarySystemsByID(DataFlowClass.SystemId))
            {
                return isFinal ? new SecondarySystem_FI(this, inspectionRecordId, editType, Intent.GetStringExtra("ZoneName")) : new SecondarySystem_SP_AC(this, inspectionRecordId, editType, Intent.GetStringExtra("ZoneName"));
            }
            if (referenceCode == IRUtility.CCS)
            {
                return new CCS(this, inspectionRecordId, editType);
            }
            if (referenceCode == IRUtility.AFP)
            {
                return new AFP(this, inspectionRecordId, editType);
            }
            if (referenceCode == IRUtility.FWC)
            {
                return new FWC(this, inspectionRecordId, editType);
            }
            if (isFinal)
            {
                return new FinalInspection(this, inspectionRecordId, editType);
            }
            if (referenceCode == IRUtility.SP)
            {
                return new SurfacePrep(this, inspectionRecordId, editType);
            }
            if (referenceCode.StartsWith("ACSR"))
            {
                return new CoatApply(this, taskTypeName, inspectionRecordId, editType);
            }
            if (referenceCode.StartsWith("DCSR"))
            {
                return new CoatDry(this, taskTypeName, inspectionRecordId, editType);
            }
            return null;
        }

        private void FindViews()
        {
            deleteHeader = FindViewById<LinearLayout>(Resource.Id.deleteHeader);
            txtDeleteCount = FindViewById<TextView>(Resource.Id.txtDeleteCount);
            FindViewById<Button>(Resource.Id.btnDeleteSelected).Click += (sender, e) =>
            {
                deleteRow?.DeleteRowData();
                RemoveDeleteHeader();
            };
            FindViewById<Button>(Resource.Id.btnCancelDelete).Click += (sender, e) =>
            {
                deleteRow?.OnBackBtnClick();
                RemoveDeleteHeader();
            };
            txtError = FindViewById<TextView>(Resource.Id.error_message);
            nextErrorMessage = FindViewById(Resource.Id.next_error);
            previousErrorMessage = FindViewById(Resource.Id.previous_error);
            txtError.Click += (sender, e) => ShowCurrentErrorOnItsTab();
            nextErrorMessage.Click += (sender, e) =>
            {
                lastErrorMessage = errorMessageManagement?.GetCurrentError();
                ErrorMessage errorMessage = errorMessageManagement?.GetNextError();
                if (errorMessage != null)
                {
                    ShowErrorView(errorMessage.Text);
                }
            };
            previousErrorMessage.Click += (sender, e) =>
            {
                lastErrorMessage = errorMessageManagement?.GetCurrentError();
                ErrorMessage errorMessage = errorMessageManagement?.GetPreviousError();
                if (errorMessage != null)
                {
                    ShowErrorView(errorMessage.Text);
                }
            };
        }

        private BaseFragment CurrentRecordFragment
        {
            get
            {
                if (SQProcessAdapter == null || SQProcessAdapter.Count == 0)
                {
                    return null;
                }
                return (BaseFragment)SQProcessAdapter.GetItem(sequentialProcessViewerPage.CurrentItem);
            }
        }

        /// <summary>
        /// Validates and saves the record on screen. A failed validation keeps the errors, shows
        /// the first on its tab and asks whether to leave without saving; a failed save asks the same.
        /// </summary>
        private void ValidateAndSaveRecord()
        {
            isExceptionCaptured = false;
            lastErrorMessage = errorMessageManagement?.GetCurrentError();
            try
            {
                CurrentRecordFragment?.ValidateSave();
                errorMessageManagement = null;
                HideErrorLog();
            }
            catch (Exception exception)
            {
                isExceptionCaptured = true;
                if (exception is IRValidationException validationException)
                {
                    errorMessageManagement = new ErrorMessageManagement(validationException.ErrorMessages);
                    ShowErrorView(errorMessageManagement.GetCurrentError()?.Text);
                }
                var dialogViews = new DialogViews(this);
                dialogViews.AddButtonClick(this);
                dialogViews.ShowAlert(Utility.GetLocalizedString(this, "UnSaved"), -1);
            }
        }

        public override void OnBackPress()
        {
            isFromDrawerMenu = false;
            ValidateAndSaveRecord();
            if (!isExceptionCaptured)
            {
                Finish();
            }
        }

        /// <summary>
        /// A drawer item was tapped: the record is saved before the drawer opens the other screen.
        /// </summary>
        public void OnClickOfHamburgerItems()
        {
            isFromDrawerMenu = true;
            ValidateAndSaveRecord();
        }

        /// <summary>
        /// OK on the unsaved-changes alert: the edits are dropped and the screen closes; when a
        /// drawer item started the save, its screen opens.
        /// </summary>
        public void OnButtonClicked(int type)
        {
            if (type == DialogViews.OK_CLICKED)
            {
                Finish();
                if (isFromDrawerMenu)
                {
                    isFromDrawerMenu = false;
                    StartActivityBasedOnMenuItemClicked();
                }
            }
        }

        public void ShowErrorView(string message)
        {
            txtError.Visibility = ViewStates.Visible;
            txtError.Text = Utility.GetLocalizedString(this, message);
            nextErrorMessage.Visibility = errorMessageManagement != null && errorMessageManagement.IsNextAvaiable ? ViewStates.Visible : ViewStates.Gone;
            previousErrorMessage.Visibility = errorMessageManagement != null && errorMessageManagement.IsPreviousAvaiable ? ViewStates.Visible : ViewStates.Gone;
            ShowCurrentErrorOnItsTab();
        }

        public void HideErrorLog()
        {
            txtError.Visibility = ViewStates.Gone;
            nextErrorMessage.Visibility = ViewStates.Gone;
            previousErrorMessage.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Opens the tab of the current error and marks its field; the field of the error shown
        /// before is set back.
        /// </summary>
        private void ShowCurrentErrorOnItsTab()
        {
            var recordFragment = CurrentRecordFragment;
            if (recordFragment != null && errorMessageManagement != null)
            {
                recordFragment.ExceptionClicked?.Invoke(this, new ErrorMessageEventArgs(errorMessageManagement.GetCurrentError(), lastErrorMessage));
                lastErrorMessage = null;
            }
        }

        /// <summary>
        /// A tab reports how many of its items are selected; with any selected the delete header
        /// shows, and its delete button removes them from that tab.
        /// </summary>
        public void DeletePhotoFromIR(BaseRow row, int count = 0)
        {
            if (count > 0)
            {
                deleteRow = row;
                txtDeleteCount.Text = count.ToString();
                deleteHeader.Visibility = ViewStates.Visible;
            }
            else
            {
                RemoveDeleteHeader();
            }
        }

        public void RemoveDeleteHeader()
        {
            deleteRow = null;
            deleteHeader.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// True while the record can take more photos: three on a position's zones, six
        /// otherwise, as the camera button allows.
        /// </summary>
        public bool EnableOrDisableCamerasBasedOnCount(InspectionRecordBO inspectionRecord, BaseController baseController)
        {
            int photoCount = inspectionRecord.TaskMediaMapping?.Count ?? 0;
            int maxPhotos = BaseFragment.isHull || BaseFragment.isTank || BaseFragment.isOtherPositions || BaseFragment.isNonSpecCCS ? 3 : 6;
            return photoCount < maxPhotos;
        }

        /// <summary>
        /// "No photos" was ticked on the photos tab.
        /// </summary>
        public void noPhotosclicked()
        {
            DisableCamera();
        }

        /// <summary>
        /// The general tab waits for the storage permission before it saves the site spec PDF.
        /// </summary>
        public void SetRowGeneralReference(RowGeneral row)
        {
            rowGeneral = row;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode == 512 && rowGeneral != null && grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                rowGeneral.DownloadIRPDF();
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            DataContainer.isComingFromIR = false;
        }

        /// <summary>
        /// The editor's page: the record screen.
        /// </summary>
        public class RecordPagerAdapter : FragmentStatePagerAdapter
        {
            private readonly List<Fragment> fragments = new List<Fragment>();

            public RecordPagerAdapter(FragmentManager fragmentManager) : base(fragmentManager, BehaviorResumeOnlyCurrentFragment)
            {
            }

            public void AddFragment(Fragment fragment)
            {
                fragments.Add(fragment);
            }

            public override int Count
            {
                get { return fragments.Count; }
            }

            public override Fragment GetItem(int position)
            {
                return fragments[position];
            }
        }
    }
}
