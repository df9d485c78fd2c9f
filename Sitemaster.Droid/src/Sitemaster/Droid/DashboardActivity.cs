using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The dashboard of the current project (DataFlowClass.ProjectId): one fragment per phase with
    /// its sub-phases, and the project's recent edits, each of which opens its screen.
    /// </summary>
    [Activity(Label = "DashboardActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DashboardActivity : BaseActivity
    {
        RecyclerView _mRecentEditsView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_dashboard);
            DashBoardController dashBoardController = new DashBoardController(this);
            dashBoardController.GetProjectData(DataFlowClass.ProjectId);
            base.InitializeToolBar(dashBoardController.sM_Mob_IndexProjects?.ProjectName);
            SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.dashboardTSProgress, new DashboardTSProgressFragment())
                .Replace(Resource.Id.dashboardDraft, new DashboardDraftFragment())
                .Replace(Resource.Id.dashboardDraftPublished, new DashboardDraftPublishedFragment())
                .Replace(Resource.Id.dashboardDraftCDI, new DashboardDraftCDIFragment())
                .Replace(Resource.Id.dashboardCDILive, new DashboardCDILiveFragment())
                .Commit();
            _mRecentEditsView = FindViewById<RecyclerView>(Resource.Id.recentEditsRecycler);
        }

        protected override void OnResume()
        {
            base.OnResume();
            InitializeReminderCount();
            // Read on every return, so an edit made on another screen is listed and a row tapped
            // before can be tapped again.
            _mRecentEditsView.SetAdapter(new RecentEditsCustomeAdapter(this, DashBoardDL.GetRecentEdits(DataFlowClass.ProjectId), _mRecentEditsView));
        }
    }
}
