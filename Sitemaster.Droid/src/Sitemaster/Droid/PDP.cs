/*
 * Screen that lists the project's PDP drawings. OnCreate builds the controller, loads the drawing
 * records for the current project id, and hands that list to PDPAdapter, which renders the rows
 * and handles taps. The list must be loaded before the adapter is created, because the adapter
 * keeps the list reference it is given.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Navigation;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System.Collections.Generic;

namespace Sitemaster.Droid
{
    [Activity(Label = "PDP", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PDP : BaseActivity
    {
        #region Private Variables

        private NavigationView navigationView;
        /// <summary>
        /// Replaced in PreparePositionList by the controller's result.
        /// </summary>
        private List<PDPDataBO> pDPDataBOs = new List<PDPDataBO>();
        private RecyclerView lvPDP;
        private MiscTasksController pDPController;
        private Activity _mActivity;
        private PDPAdapter pdpAdapter;
        #endregion
        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="savedInstanceState">The saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Created before PreparePositionList, which needs it.
            pDPController = new MiscTasksController(this);
            SetContentView(Resource.Layout.activity_pdp);
            _mActivity = this;
            InitializeToolBar(_mActivity.Resources.GetString(Resource.String.miscellaneous_task_pdp_nav));
            lvPDP = FindViewById<RecyclerView>(Resource.Id.lvPDP);
            PreparePositionList();
            pdpAdapter = new PDPAdapter(_mActivity, pDPDataBOs, pDPController);
            lvPDP.SetAdapter(pdpAdapter);
            // Adds a vertical divider between rows.
            lvPDP?.AddItemDecoration(new DividerItemDecoration(this, DividerItemDecoration.Vertical));
        }
        /// <summary>
        /// onBackPress of Toolbar implementation
        /// </summary>
        public override void OnBackPress()
        {
            // Finish closes this activity after the base handling runs.
            base.OnBackPress();
            Finish();
        }
        private void PreparePositionList()
        {
            pDPDataBOs = pDPController.GetPDPMasterData(DataFlowClass.ProjectId);
        }
        /// <summary>
        /// Called when [resume].
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // Runs on every return to the screen, not only on creation.
            InitializeReminderCount();
        }
    }
}
