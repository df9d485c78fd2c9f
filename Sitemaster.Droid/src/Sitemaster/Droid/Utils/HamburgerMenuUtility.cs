/*
 * Wires up the slide-out navigation menu of a host BaseActivity. The constructor picks a reduced
 * or a full item set from the host's type, looks up each menu view by resource id, attaches click
 * handlers, and fills the version label and the reminder and incomplete-sync badges. Most
 * navigation handlers first close the menu. When the host is SequentialInspectionProcess or
 * CDILiveActivity, the handler lets the host save or check its data and navigates only if no error
 * flag is left set; any other host navigates directly unless it is already the target screen. The
 * clicked view is kept so StatActivityOnDiscardChanges can replay that navigation later.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.MsalAuthentication;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
namespace Sitemaster.Droid.Utils
{
    public class HamburgerMenuUtility
    {
        /// <summary>
        /// Host activity that every view lookup, intent and navigation goes through, so this
        /// utility is tied to the screen that built it.
        /// </summary>
        BaseActivity _mActivity;
        /// <summary>
        /// Set only by ShowGeneralHamburger, as are txtBatchSummary and addCoreInfoButton. They
        /// stay null on index-type screens and when the constructor gets _Visible false, so the
        /// Core Info open and close helpers need the full menu to have been built.
        /// </summary>
        TextView txtCDILive;
        TextView txtBatchSummary;
        TextView addCoreInfoButton;
        /// <summary>
        /// Set only in the SequentialInspectionProcess and CDILiveActivity branches of the click
        /// handlers, just before the host saves or validates, and read by
        /// StatActivityOnDiscardChanges. It keeps the last such click until another one overwrites
        /// it.
        /// </summary>
        TextView _currentClickedMenuItem;
        /// <summary>
        /// With _Visible false nothing is looked up or wired, leaving the menu inert. The index,
        /// incomplete-sync, reminder and support screens get the common items plus logout. Every
        /// other host gets the common items plus the project name, the Core Info section and the
        /// inspection screens, and has no logout handler.
        /// </summary>
        public HamburgerMenuUtility(BaseActivity _Activity, bool _Visible = true)
        {
            _mActivity = _Activity;
            if (_Visible)
            {
                if (_mActivity is IndexActivity || _mActivity is IncompleteSyncActivity || _mActivity is ReminderActivity || _mActivity is SupportActivity)
                {
                    ShowIndexHamburger();
                }
                else
                {
                    ShowGeneralHamburger();
                }
            }
        }

        /// <summary>
        /// Index-style menu: the common items plus logout, which is wired only here.
        /// </summary>
        void ShowIndexHamburger()
        {
            SetCommonHamburgerItems();

            // Found by id without a null check, so the layouts of these four screens must contain
            // txtlogout or the Click subscription throws.
            var txtlogout = _mActivity.FindViewById<TextView>(Resource.Id.txtlogout);
            txtlogout.Click += TxtLogout_Click;
        }

        /// <summary>
        /// Shared by both menu variants. Every item here except txtversionnumber is dereferenced
        /// without a null check, so each layout using the menu must contain them. The badges are
        /// filled once, when the menu is built, and are not refreshed by this class afterwards.
        /// </summary>
        private void SetCommonHamburgerItems()
        {
            var txtindex = _mActivity.FindViewById<TextView>(Resource.Id.txtindex);
            txtindex.Click += TxtIndex_Click;

            var txtReminder = _mActivity.FindViewById<TextView>(Resource.Id.txtReminders);
            txtReminder.Click += TxtReminders_Click;

            var txtImcompleteSync = _mActivity.FindViewById<TextView>(Resource.Id.txtIncompleteSync);
            txtImcompleteSync.Click += TxtIncompleteSync_Click;

            var txtSelfHelp = _mActivity.FindViewById<TextView>(Resource.Id.txtSelfHelp);
            txtSelfHelp.Click += TxtSelfHelp_Click;

            var supportText = _mActivity.FindViewById<TextView>(Resource.Id.supportText);
            supportText.Click += Supporttext_Click;

            var txtTermsConditions = _mActivity.FindViewById<TextView>(Resource.Id.txtTermsConditions);
            txtTermsConditions.Click += TermConditions_Click;

            var txtversionnumber = _mActivity.FindViewById<TextView>(Resource.Id.txtversionnumber);
            var version = _mActivity.PackageManager.GetPackageInfo(_mActivity.PackageName, 0).VersionName;
            var versioncode = _mActivity.PackageManager.GetPackageInfo(_mActivity.PackageName, 0).VersionCode.ToString();

            if (txtversionnumber != null)
            {
                // Shows the version name and the version code together, e.g. VersionName "2.4"
                // with VersionCode 57 gives "v2.4(57)". Layouts without the label are skipped.
                txtversionnumber.Text = "v" + version + "(" + versioncode + ")";
            }

            // Both badges read their counts from controllers at this moment, so they reflect the
            // data as of menu construction.
            InitializeReminderCount();
            InitializeCoflictCount();
        }

        /// <summary>
        /// Full menu for project screens. None of these views is null-checked, so a layout missing
        /// one throws at its Click subscription. The three Core Info views are kept in fields
        /// because the expand and collapse helpers need them after construction.
        /// </summary>
        private void ShowGeneralHamburger()
        {
            SetCommonHamburgerItems();
            SetProjectName();          

            txtCDILive = _mActivity.FindViewById<TextView>(Resource.Id.txtCDILive);
            txtCDILive.Click += TxtCDILive_Click;

            txtBatchSummary = _mActivity.FindViewById<TextView>(Resource.Id.txtBatchSummary);
            txtBatchSummary.Click += TxtBatchSummary_Click;

            // Looked up as a Button but stored in a TextView field, which works because Button
            // derives from TextView; AddCoreInfoButton_Click reads its sender back as a Button.
            addCoreInfoButton = _mActivity.FindViewById<Button>(Resource.Id.addCoreInfoButton);
            addCoreInfoButton.Click += AddCoreInfoButton_Click;

            // The Core Info label and the button toggle the same two sub-items, but each keeps its
            // own Tag state.
            var txtCoreInfo = _mActivity.FindViewById<TextView>(Resource.Id.txtCoreInfo);
            txtCoreInfo.Click += TxtCoreInfo_Click;          

            var txtDocuments = _mActivity.FindViewById<TextView>(Resource.Id.txtDocuments);
            txtDocuments.Click += TxtDocuments_Click;

            var txtMisc = _mActivity.FindViewById<TextView>(Resource.Id.txtMisc);
            txtMisc.Click += TxtMisc_Click;

            var txtMedia = _mActivity.FindViewById<TextView>(Resource.Id.txtMedia);
            txtMedia.Click += TxtMedia_Click;

            var txtInspectionProgress = _mActivity.FindViewById<TextView>(Resource.Id.txtInspectionProgress);
            txtInspectionProgress.Click += TxtInspectionProgress_Click;

            var txtSpecData = _mActivity.FindViewById<TextView>(Resource.Id.txtSpecData);
            txtSpecData.Click += TxtMenuHamburgerSpec_Click;
        }

        /// <summary>
        /// Spec data item. This handler shows the routing most other navigation items repeat: close
        /// the menu, then choose a branch by the host's type.
        /// </summary>
        private void TxtMenuHamburgerSpec_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                // The inspection process first records the clicked view, then runs
                // OnClickOfHamburgerItems. Navigation follows only if afterwards neither
                // isExceptionCaptured nor isFromCoatApply is set; otherwise the user stays on the
                // host, and the stored view lets StatActivityOnDiscardChanges resume the same
                // navigation.
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartSpecViewActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                // CDI Live validates and saves its own data first; here only isExceptionCaptured
                // blocks navigation.
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartSpecViewActivity();
                }
            }
            else if (!(_mActivity is SpecView))
            {
                // Any other host navigates directly, but nothing happens if it is already
                // SpecView, so a second copy of the current screen is not stacked.
                StartSpecViewActivity();
            }
        }

        /// <summary>
        /// Plain start with no flags, so the host stays below SpecView in the back stack.
        /// </summary>
        private void StartSpecViewActivity()
        {
            var SpecViewAP = new Intent(_mActivity, typeof(SpecView));
            _mActivity.StartActivity(SpecViewAP);
        }

        /// <summary>
        /// Index item, routed the same way as the spec item and skipped when already on
        /// IndexActivity.
        /// </summary>
        private void TxtIndex_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartIndexActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartIndexActivity();
                }
            }
            else if (!(_mActivity is IndexActivity))
            {
                StartIndexActivity();
            }
        }

        private void StartIndexActivity()
        {
            var IndexAP = new Intent(_mActivity, typeof(IndexActivity));
            IndexAP.AddFlags(ActivityFlags.ClearTop);
            // FinishAffinity finishes the host and every activity below it in the task with the
            // same affinity. Combined with ClearTop, the index screen comes up without the earlier
            // screens behind it. The intent is then started from the host after it has been marked
            // to finish.
            ActivityCompat.FinishAffinity(_mActivity);
            _mActivity.StartActivity(IndexAP);
        }

        /// <summary>
        /// Inspection progress item, routed the same way, with HLVActivity as the target and the
        /// "already there" check.
        /// </summary>
        private void TxtInspectionProgress_Click(object sender, EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartInspectionProgressActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartInspectionProgressActivity();
                }
            }
            else if (!(_mActivity is HLVActivity))
            {
                StartInspectionProgressActivity();
            }
        }

        private void StartInspectionProgressActivity()
        {
            var HLVAP = new Intent(_mActivity, typeof(HLVActivity));
            // SetFlags replaces any existing flags. NewTask with MultipleTask launches HLVActivity
            // in a fresh task on every call, even when one already exists.
            HLVAP.SetFlags(ActivityFlags.NewTask | ActivityFlags.MultipleTask);
            _mActivity.StartActivity(HLVAP);
        }

        /// <summary>
        /// Media item, routed the same way and skipped when already on MediaActivity.
        /// </summary>
        private void TxtMedia_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartMediaActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartMediaActivity();
                }
            }
            else if (!(_mActivity is MediaActivity))
            {
                StartMediaActivity();
            }
        }

        private void StartMediaActivity()
        {
            var MediaAt = new Intent(_mActivity, typeof(MediaActivity));
            _mActivity.StartActivity(MediaAt);
        }

        /// <summary>
        /// Miscellaneous task item, routed the same way and skipped when already on
        /// MiscellaneousTask.
        /// </summary>
        private void TxtMisc_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartMiscellaneousTaskActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartMiscellaneousTaskActivity();
                }
            }
            else if (!(_mActivity is MiscellaneousTask))
            {
                StartMiscellaneousTaskActivity();
            }
        }

        private void StartMiscellaneousTaskActivity()
        {
            var MiscellaneousAP = new Intent(_mActivity, typeof(MiscellaneousTask));
            _mActivity.StartActivity(MiscellaneousAP);
        }

        /// <summary>
        /// Documents item, routed the same way. The final step may show an alert instead of opening
        /// the screen; see StartDocumentsActivity.
        /// </summary>
        private void TxtDocuments_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartDocumentsActivity();
                }       
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartDocumentsActivity();
                }
            }
            else if (!(_mActivity is DocumentsActivity))
            {
                StartDocumentsActivity();
            }
        }

        private void StartDocumentsActivity()
        {
            // Queries the documents of the project in DataFlowClass.ProjectId on every call. A
            // null or empty list shows the localized DOCUMENTS_ALERT_MESSAGE error instead of
            // opening an empty screen, e.g. 0 documents gives the dialog and no navigation.
            List<DocumentsBO> documentList = new MediaLibraryController(_mActivity).GetProjectDocuments(DataFlowClass.ProjectId);
            if (documentList != null && documentList.Count > 0)
            {
                var DocumentsAp = new Intent(_mActivity, typeof(DocumentsActivity));
                _mActivity.StartActivity(DocumentsAp);
            }
            else
            {
                DialogViews dv = new DialogViews(_mActivity);
                dv.ShowError(Utility.GetLocalizedString(_mActivity, "DOCUMENTS_ALERT_MESSAGE"), false);
            }
        }

        /// <summary>
        /// Expands or collapses the Core Info sub-items in place without closing the menu. A Tag of
        /// 1001 marks the section as expanded and sets it back to 1000 on collapse; any other
        /// integer expands it. The cast requires the Tag to hold an integer.
        /// </summary>
        private void TxtCoreInfo_Click(object sender, System.EventArgs e)
        {
            TextView txtClick = sender as TextView;
            if ((int)txtClick.Tag == 1001)
            {
                CloseCoreInfo_Button();
                txtClick.Tag = 1000;
            }
            else
            {
                OpenCoreInfo_Button();
                txtClick.Tag = 1001;
            }
        }

        /// <summary>
        /// Hides CDI Live and Batch Summary and restores the button's fully rounded background. It
        /// is public but resets neither Tag, so a view whose Tag is still 1001 collapses again on
        /// its next click rather than expanding.
        /// </summary>
        public void CloseCoreInfo_Button()
        {
            txtCDILive.Visibility = ViewStates.Gone;
            txtBatchSummary.Visibility = ViewStates.Gone;
            addCoreInfoButton.SetBackgroundResource(Resource.Drawable.RoundedBlue);
        }

        /// <summary>
        /// Shows the two sub-items and switches the button to the background whose bottom edge
        /// joins the expanded list.
        /// </summary>
        private void OpenCoreInfo_Button()
        {
            txtCDILive.Visibility = ViewStates.Visible;
            txtBatchSummary.Visibility = ViewStates.Visible;
            addCoreInfoButton.SetBackgroundResource(Resource.Drawable.RoundedBlueExpandBottom);
        }

        /// <summary>
        /// Same toggle as TxtCoreInfo_Click but tracked on the button's own Tag. For example, after
        /// the label has expanded the section (label Tag 1001), a button still at 1000 calls
        /// OpenCoreInfo_Button again and only then moves to 1001.
        /// </summary>
        private void AddCoreInfoButton_Click(object sender, EventArgs e)
        {
            Button buttonSender = sender as Button;
            if ((int)buttonSender.Tag == 1001)
            {
                CloseCoreInfo_Button();
                buttonSender.Tag = 1000;
            }
            else
            {
                OpenCoreInfo_Button();
                buttonSender.Tag = 1001;
            }
        }

        /// <summary>
        /// Batch summary item, routed the same way and skipped when already on
        /// BatchSummaryReportActivity.
        /// </summary>
        private void TxtBatchSummary_Click(object sender, EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartBatchSummaryActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartBatchSummaryActivity();
                }
            }
            else if (!(_mActivity is BatchSummaryReportActivity))
            {
                StartBatchSummaryActivity();
            }
        }

        private void StartBatchSummaryActivity()
        {
            var BatchSummaryReportAt = new Intent(_mActivity, typeof(BatchSummaryReportActivity));
            _mActivity.StartActivity(BatchSummaryReportAt);
        }

        /// <summary>
        /// CDI Live item, routed the same way. When the host is CDILiveActivity, a successful save
        /// is followed by starting CDILiveActivity.
        /// </summary>
        private void TxtCDILive_Click(object sender, EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartCDIActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartCDIActivity();
                }
            }
            else if (!(_mActivity is CDILiveActivity))
            {
                StartCDIActivity();
            }
        }

        private void StartCDIActivity()
        {
            var CDILiveAP = new Intent(_mActivity, typeof(CDILiveActivity));
            _mActivity.StartActivity(CDILiveAP);
        }

        /// <summary>
        /// Loads the current project through a DashBoardController built with a null argument. The
        /// name is shown, and becomes a dashboard link, only when a project record is found;
        /// otherwise the label keeps its layout text and gets no handler. txtprojectname itself is
        /// not null-checked.
        /// </summary>
        private void SetProjectName()
        {
            DashBoardController dashboardContoller = new DashBoardController(null);
            dashboardContoller.GetProjectData(DataFlowClass.ProjectId);
            TextView txtprojectname = _mActivity.FindViewById<TextView>(Resource.Id.txtprojectname);
            if (dashboardContoller.sM_Mob_IndexProjects != null)
            {
                txtprojectname.Text = dashboardContoller.sM_Mob_IndexProjects.ProjectName;
                txtprojectname.Click += TxtProjectName_Click;
            }
        }

        /// <summary>
        /// Project name item, routed the same way, leading to the dashboard and skipped when
        /// already there.
        /// </summary>
        private void TxtProjectName_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartDashboardActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartDashboardActivity();
                }
            }
            else if (!(_mActivity is DashboardActivity))
            {
                StartDashboardActivity();
            }
        }

        private void StartDashboardActivity()
        {
            var DashboardAP = new Intent(_mActivity, typeof(DashboardActivity));
            // ClearTop: if a DashboardActivity is already in the task, the activities above it are
            // removed instead of a further copy being pushed onto the back stack.
            DashboardAP.AddFlags(ActivityFlags.ClearTop);
            _mActivity.StartActivity(DashboardAP);
        }

        /// <summary>
        /// Fills two reminder badges from RemindersController, which is asked for the count up to
        /// three times. txtrem_booadge always gets the count as text. The imgrectangle block is
        /// handled only in layouts that contain it. Example: 3 reminders shows "3" in both badges;
        /// 0 sets "0" but hides them.
        /// </summary>
        private void InitializeReminderCount()
        {
            RemindersController remindersController = new RemindersController();
            LinearLayout imgrectangle = _mActivity.FindViewById<LinearLayout>(Resource.Id.imgrectangle);
            TextView totalRemCount = _mActivity.FindViewById<TextView>(Resource.Id.totalremcount);

            TextView totalcount = _mActivity.FindViewById<TextView>(Resource.Id.txtrem_booadge);
            totalcount.Text = remindersController.GetReminderCount().ToString();

            if (remindersController.GetReminderCount() > 0)
            {
                if (imgrectangle != null)
                {
                    // totalremcount is assumed to exist whenever imgrectangle does, since only the
                    // rectangle is null-checked.
                    totalRemCount.Text = remindersController.GetReminderCount().ToString();
                    imgrectangle.Visibility = ViewStates.Visible;
                }
                totalcount.Visibility = ViewStates.Visible;
            }
            else
            {
                if (imgrectangle != null)
                {
                    imgrectangle.Visibility = ViewStates.Gone;
                }

                totalcount.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Incomplete-sync badge: the number of logs returned by IncompleteSyncLogController. The
        /// text is set either way but shown only when the count is above zero. The returned list is
        /// used directly, so it must not be null.
        /// </summary>
        private void InitializeCoflictCount()
        {
            IncompleteSyncLogController incompleteSyncLogController = new IncompleteSyncLogController(_mActivity);
            TextView totalIncompeleteSync = _mActivity.FindViewById<TextView>(Resource.Id.totalincompletesync);
            int totalcount = incompleteSyncLogController.GetIncompleteSyncLogs().Count;
            totalIncompeleteSync.Text = totalcount.ToString();
            if (totalcount > 0)
            {
                totalIncompeleteSync.Visibility = ViewStates.Visible;
            }
            else
            {
                totalIncompeleteSync.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Terms item: same save routing, but with no "already there" check, so every other host
        /// opens the terms PDF directly.
        /// </summary>
        private void TermConditions_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    OpenTermsConditionPdf();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    OpenTermsConditionPdf();
                }
            }
            else
            {
                OpenTermsConditionPdf();
            }
        }

        /// <summary>
        /// A new PDFViewer bound to the host is created on each call.
        /// </summary>
        private void OpenTermsConditionPdf()
        {
            PDFViewer pdfViewer = new PDFViewer(_mActivity);
            pdfViewer.OpenTermsConditions();
        }

        /// <summary>
        /// Reminders item, routed the same way and skipped when already on ReminderActivity.
        /// </summary>
        private void TxtReminders_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartRemianderActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartRemianderActivity();
                }
            }
            else if (!(_mActivity is ReminderActivity))
            {
                StartRemianderActivity();
            }
        }

        private void StartRemianderActivity()
        {
            var RemimderAP = new Intent(_mActivity, typeof(ReminderActivity));
            _mActivity.StartActivity(RemimderAP);
        }

        /// <summary>
        /// Incomplete sync item, routed the same way and skipped when already on
        /// IncompleteSyncActivity.
        /// </summary>
        private void TxtIncompleteSync_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartIncompleteSyncActivty();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartIncompleteSyncActivty();
                }
            }
            else if (!(_mActivity is IncompleteSyncActivity))
            {
                StartIncompleteSyncActivty();
            }
        }

        private void StartIncompleteSyncActivty()
        {
            var IncompleteSyncAP = new Intent(_mActivity, typeof(IncompleteSyncActivity));
            _mActivity.StartActivity(IncompleteSyncAP);
        }

        /// <summary>
        /// Self help item: same routing as terms, opening the self-help PDF with no "already there"
        /// check.
        /// </summary>
        private void TxtSelfHelp_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    OpenSelfHelpPdf();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    OpenSelfHelpPdf();
                }
            }
            else
            {
                OpenSelfHelpPdf();
            }
        }

        private void OpenSelfHelpPdf()
        {
            PDFViewer pdfViewer = new PDFViewer(_mActivity);
            pdfViewer.OpenSelfHelp();
        }

        /// <summary>
        /// Logout has no save or validation step. It clears all WebView cookies, calls
        /// Authentication.ClearCache, then LoginController.Logout and DeleteAcceptance, before
        /// sending the user to the login screen.
        /// </summary>
        private void TxtLogout_Click(object sender, System.EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();           
            Android.Webkit.CookieManager.Instance.RemoveAllCookie();
            LoginController loginController = new LoginController(_mActivity);
            Authentication.ClearCache();
            bool logout = loginController.Logout();
            loginController.DeleteAcceptance();
            var logInAP = new Intent(_mActivity, typeof(LoginActivity));
            // ClearTask with NewTask removes every activity in the task before LoginActivity
            // starts, so Back cannot return to the signed-in screens; the host is finished as
            // well.
            logInAP.AddFlags( ActivityFlags.ClearTask | ActivityFlags.ClearTop | ActivityFlags.NewTask);
            _mActivity.StartActivity(logInAP);
            _mActivity.Finish();
        }

        /// <summary>
        /// Support item, routed the same way and skipped when already on SupportActivity.
        /// </summary>
        private void Supporttext_Click(object sender, EventArgs e)
        {
            _mActivity.CloseHamburgerMenu();           
            if (_mActivity is SequentialInspectionProcess)
            {
                _currentClickedMenuItem = sender as TextView;
                ((SequentialInspectionProcess)_mActivity).OnClickOfHamburgerItems();
                if (!((SequentialInspectionProcess)_mActivity).isExceptionCaptured && !((SequentialInspectionProcess)_mActivity).isFromCoatApply)
                {
                    StartSupportActivity();
                }
            }
            else if (_mActivity is CDILiveActivity)
            {
                _currentClickedMenuItem = sender as TextView;
                ((CDILiveActivity)_mActivity).ValidateAndSaveCDILiveData();
                if (!((CDILiveActivity)_mActivity).isExceptionCaptured)
                {
                    StartSupportActivity();
                }
            }
            else if (!(_mActivity is SupportActivity))
            {
                StartSupportActivity();
            }
        }

        private void StartSupportActivity()
        {
            var Support = new Intent(_mActivity, typeof(SupportActivity));
            _mActivity.StartActivity(Support);
        }

        /// <summary>
        /// Replays the navigation for the stored clicked view by its id, without the save step or
        /// the "already there" checks. It expects a click to have been stored first, since
        /// _currentClickedMenuItem is dereferenced directly. Ids not listed, such as logout and the
        /// Core Info toggles, do nothing.
        /// </summary>
        public void StatActivityOnDiscardChanges()
        {
            switch (_currentClickedMenuItem.Id)
            {
                case Resource.Id.txtindex:
                    StartIndexActivity();
                    break;
                case Resource.Id.txtReminders:
                    StartRemianderActivity();
                    break;
                case Resource.Id.txtIncompleteSync:
                    StartIncompleteSyncActivty();
                    break;
                case Resource.Id.txtSelfHelp:
                    OpenSelfHelpPdf();
                    break;
                case Resource.Id.txtprojectname:
                    StartDashboardActivity();
                    break;
                case Resource.Id.supportText:
                    StartSupportActivity();
                    break;
                case Resource.Id.txtTermsConditions:
                    OpenTermsConditionPdf();
                    break;
                case Resource.Id.txtCDILive:
                    StartCDIActivity();
                    break;
                case Resource.Id.txtBatchSummary:
                    StartBatchSummaryActivity();
                    break;
                // Goes through the document query again, so it can still end in the alert instead
                // of the screen.
                case Resource.Id.txtDocuments:
                    StartDocumentsActivity();
                    break;
                case Resource.Id.txtMisc:
                    StartMiscellaneousTaskActivity();
                    break;
                case Resource.Id.txtMedia:
                    StartMediaActivity();
                    break;
                case Resource.Id.txtInspectionProgress:
                    StartInspectionProgressActivity();
                    break;
                case Resource.Id.txtSpecData:
                    StartSpecViewActivity();
                    break;
            }
        }

        /// <summary>
        /// Single-method contract matching the CloseHamburgerMenu call that most handlers make on
        /// the host before doing anything else.
        /// </summary>
        public interface ICloseHamburger
        {
            void CloseHamburgerMenu();
        }
    }
}
