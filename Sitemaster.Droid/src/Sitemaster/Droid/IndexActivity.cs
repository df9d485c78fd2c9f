/*
 * Lists the user's projects and runs a sync when one is tapped, opening the dashboard only if that
 * sync succeeds. The controller starts the sync, and WatchSync polls the shared DataFlowClass
 * flags every 500 ms until it ends. The sync popup is built lazily once and reused until it is
 * dismissed; its buttons can cancel, restart or leave the sync. syncingProject marks a running
 * sync and restartProjectId keeps its id for the popup's buttons after the sync has ended.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Utility;
using AlertDialog = Android.App.AlertDialog;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The project list: the user's index projects, a tap syncs a project and opens its dashboard
    /// once the sync has completed.
    /// </summary>
    [Activity(Label = "IndexActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class IndexActivity : BaseActivity, IUpdateScreen, ISyncUpdate
    {
        /// <summary>
        /// Set by the list adapters when a project is tapped; cleared when the screen is back.
        /// </summary>
        public bool hasClicked;

        IndexController indexController;
        CancellationTokenSource cancellationTokenSource;
        RecyclerView projectList;
        IndexDataListAdapter indexDataListAdapter;
        /// <summary>
        /// Adapter rows index into this list, and UpdateView replaces its entries in place.
        /// </summary>
        List<SM_Mob_IndexProjects> indexProjects;
        /// <summary>
        /// Non-null only while a sync runs; it blocks further taps and is read by OnSyncEnded.
        /// </summary>
        SM_Mob_IndexProjects syncingProject;
        /// <summary>
        /// Stays set after syncingProject is cleared, so Restart and Go back still know which
        /// project the popup is about.
        /// </summary>
        long restartProjectId;
        /// <summary>
        /// Set by the popup's Cancel button and checked when the sync ends, to show the stopped
        /// message.
        /// </summary>
        bool isSyncCancelled;
        /// <summary>
        /// Runs the WatchSync polls; it is created with the activity, so the polls run on that
        /// activity's thread.
        /// </summary>
        readonly Handler handler = new Handler();

        AlertDialog syncPopup;
        View syncPopupView;

        /// <summary>
        /// NSPCCS also implements this for its own list.
        /// </summary>
        public interface ItemClickListener
        {
            void onRecyclerviewItemClick(View view, int position);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_index);
            base.InitializeToolBar(GetString(Resource.String.index_title));
            // No project is open here, so there is nothing to take photos for.
            InvisibleCamera();

            cancellationTokenSource = new CancellationTokenSource();
            // The token is given to the controller here and not used anywhere else in this class.
            indexController = new IndexController(this, cancellationTokenSource.Token);

            projectList = FindViewById<RecyclerView>(Resource.Id.indexProjectList);
            projectList.SetLayoutManager(new LinearLayoutManager(this));
            // After a login the server's app version is checked and a mismatch is shown.
            LoadIndexProjects(Intent.GetBooleanExtra("AppVersionFlag", false));
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Lets the adapters accept a tap again after another screen has been shown.
            hasClicked = false;
            InitializeReminderCount();
            InitializeCoflictCount();
        }

        async void LoadIndexProjects(bool versionFlag)
        {
            // The adapter is built only after the projects arrive, so taps cannot reach
            // OnProjectClicked before then.
            indexProjects = await indexController.GetIndexProjects(versionFlag);
            indexDataListAdapter = new IndexDataListAdapter(this, indexProjects, new ProjectClickListener(this), projectList);
            projectList.SetAdapter(indexDataListAdapter);
        }

        void OnProjectClicked(int position)
        {
            // A second tap while a sync runs is ignored.
            if (position < 0 || syncingProject != null)
            {
                return;
            }
            SyncProject(indexDataListAdapter.GetItems(position));
        }

        void OpenDashboard(SM_Mob_IndexProjects project)
        {
            DataFlowClass.ProjectId = project.ProjectId;
            StartActivity(new Intent(this, typeof(DashboardActivity)));
        }

        void SyncProject(SM_Mob_IndexProjects project)
        {
            syncingProject = project;
            isSyncCancelled = false;
            // The controller is told whether daylight saving time is in effect right now on this
            // device.
            indexController.SyncVessel(project.ProjectId, TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now));
            WatchSync();
        }

        /// <summary>
        /// The sync runs on its own; it has ended when it is no longer in progress or has
        /// completed, and it succeeded when it completed while still in progress.
        /// </summary>
        void WatchSync()
        {
            // Cancel clears IsSyncProgress, so a cancelled sync ends at the next poll. For
            // example, progress true and complete false keeps polling; progress true and complete
            // true ends as a success; progress false ends as a failure.
            if (!DataFlowClass.IsSyncProgress || DataFlowClass.IsSyncComplete)
            {
                OnSyncEnded(DataFlowClass.IsSyncProgress && DataFlowClass.IsSyncComplete);
                return;
            }
            handler.PostDelayed(WatchSync, 500);
        }

        void OnSyncEnded(bool isSuccess)
        {
            SM_Mob_IndexProjects project = syncingProject;
            // Cleared before any other step, so a tap or a restart from the popup can start a new
            // sync.
            syncingProject = null;
            DataFlowClass.IsSyncProgress = false;
            project.LastSynced = DateTime.Now;
            project.IsSyncCompleted = isSuccess;
            // Once true it stays true; a later failed sync does not undo an earlier success.
            project.IsFirstSyncCompleted = project.IsFirstSyncCompleted || isSuccess;
            // The project is saved and the list row refreshed for both success and failure.
            indexController.UpdateSync(project);
            UpdateView(project);
            InitializeReminderCount();
            InitializeCoflictCount();
            if (isSuccess)
            {
                DismissSyncPopup();
                OpenDashboard(project);
            }
            else if (isSyncCancelled)
            {
                // A failure without a cancel leaves the popup as it is.
                ShowSyncPopup(IncompleteSyncLogController.SetSyncPopupDetails("", "", ResourceConstants.SYNC_STOPPED, false, false, false, true, true));
            }
        }

        public void UpdateView(SM_Mob_IndexProjects sM_Mob_IndexProjects)
        {
            // Matched by ProjectId, not by reference. An id that is not in the list changes
            // nothing.
            int index = indexProjects.FindIndex(p => p.ProjectId == sM_Mob_IndexProjects.ProjectId);
            if (index >= 0)
            {
                indexProjects[index] = sM_Mob_IndexProjects;
                indexDataListAdapter.NotifyDataSetChanged();
            }
        }

        #region Sync popup

        /// <summary>
        /// Shows the sync's progress or its error; the texts are keys of the string resources or
        /// messages of their own. An empty popup ends the progress.
        /// </summary>
        void ShowSyncPopup(SyncPopupBO popup)
        {
            bool isEmpty = string.IsNullOrEmpty(popup.FirstBlackMessage) && string.IsNullOrEmpty(popup.SecondRedMessage)
                && string.IsNullOrEmpty(popup.ThirdBlackMessage) && !popup.CancelButton && !popup.GoToLogButton
                && !popup.RestartSyncButton && !popup.GoBackButton;
            if (isEmpty)
            {
                return;
            }
            // The button handlers are attached only when the view is inflated, so they are not
            // added twice.
            if (syncPopup == null)
            {
                syncPopupView = LayoutInflater.Inflate(Resource.Layout.sync_popup, null);
                syncPopupView.FindViewById<Button>(Resource.Id.btnSyncCancel).Click += (s, e) =>
                {
                    isSyncCancelled = true;
                    // WatchSync sees this flag on its next poll and calls OnSyncEnded(false).
                    DataFlowClass.IsSyncProgress = false;
                };
                syncPopupView.FindViewById<Button>(Resource.Id.btnSyncGoToLog).Click += (s, e) =>
                {
                    DismissSyncPopup();
                    StartActivity(new Intent(this, typeof(IncompleteSyncActivity)));
                };
                syncPopupView.FindViewById<Button>(Resource.Id.btnSyncRestart).Click += (s, e) =>
                {
                    SM_Mob_IndexProjects project = indexProjects.Find(p => p.ProjectId == restartProjectId);
                    // Dismissed first, so the popup shown by the restarted sync is built again
                    // from scratch.
                    DismissSyncPopup();
                    if (project != null)
                    {
                        SyncProject(project);
                    }
                };
                syncPopupView.FindViewById<Button>(Resource.Id.btnSyncGoBack).Click += (s, e) =>
                {
                    // A project whose first sync completed can still be worked on.
                    SM_Mob_IndexProjects project = indexProjects.Find(p => p.ProjectId == restartProjectId);
                    DismissSyncPopup();
                    if (project != null && project.IsFirstSyncCompleted)
                    {
                        OpenDashboard(project);
                    }
                };
                // Back and touches outside the dialog do not close it; only its buttons do.
                syncPopup = new AlertDialog.Builder(this).SetView(syncPopupView).SetCancelable(false).Create();
            }
            if (syncingProject != null)
            {
                // Only recorded while a sync runs, so a popup shown after the sync has ended keeps
                // the earlier id.
                restartProjectId = syncingProject.ProjectId;
            }
            SetSyncText(Resource.Id.syncFirstMessage, popup.FirstBlackMessage);
            SetSyncText(Resource.Id.syncSecondMessage, popup.SecondRedMessage);
            SetSyncText(Resource.Id.syncThirdMessage, popup.ThirdBlackMessage);
            SetSyncButton(Resource.Id.btnSyncCancel, popup.CancelButton);
            SetSyncButton(Resource.Id.btnSyncGoToLog, popup.GoToLogButton);
            SetSyncButton(Resource.Id.btnSyncRestart, popup.RestartSyncButton);
            // An error without buttons can still be closed once the sync has stopped.
            SetSyncButton(Resource.Id.btnSyncGoBack, popup.GoBackButton
                || (!popup.CancelButton && !popup.GoToLogButton && !popup.RestartSyncButton && !DataFlowClass.IsSyncProgress));
            // Calling this again updates the texts and buttons of the dialog already on screen.
            if (!syncPopup.IsShowing)
            {
                syncPopup.Show();
            }
        }

        void SetSyncText(int id, string key)
        {
            TextView text = syncPopupView.FindViewById<TextView>(id);
            text.Text = Utility.GetLocalizedString(this, key);
            // An empty key hides the line, so the dialog leaves out any message that was not
            // given.
            text.Visibility = string.IsNullOrEmpty(key) ? ViewStates.Gone : ViewStates.Visible;
        }

        void SetSyncButton(int id, bool isVisible)
        {
            syncPopupView.FindViewById<Button>(id).Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        void DismissSyncPopup()
        {
            if (syncPopup != null)
            {
                syncPopup.Dismiss();
                // Clearing both fields makes the next ShowSyncPopup inflate a new view.
                syncPopup = null;
                syncPopupView = null;
            }
        }

        #endregion

        #region IUpdateScreen Implementation

        public void PopulateData(object obj)
        {
        }

        public void ShowError(object obj)
        {
            // Marshalled to the UI thread, since this method may be called from any thread.
            RunOnUiThread(() => new DialogViews(this).ShowError(obj.ToString(), false));
        }

        public void ShowDialog(object obj)
        {
            if (obj is SyncPopupBO popup)
            {
                // Only SyncPopupBO values are handled; any other object is ignored.
                RunOnUiThread(() => ShowSyncPopup(popup));
            }
        }

        public void ShowSuccess(object obj)
        {
        }

        public void NavigateToScreen()
        {
        }

        #endregion

        /// <summary>
        /// Passes the adapter's row taps on to OnProjectClicked.
        /// </summary>
        class ProjectClickListener : ItemClickListener
        {
            readonly IndexActivity activity;

            public ProjectClickListener(IndexActivity activity)
            {
                this.activity = activity;
            }

            public void onRecyclerviewItemClick(View view, int position)
            {
                activity.OnProjectClicked(position);
            }
        }
    }
}
