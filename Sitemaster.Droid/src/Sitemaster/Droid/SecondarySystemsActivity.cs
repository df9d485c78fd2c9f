/*
 * Lists either the work-step progress of the other positions in one positional group or the
 * project's secondary positions, chosen by the IsOtherMainPosition extra. OnCreate reads the group
 * id, the flag and the sub-header title from the intent. Each resume reads the list again and
 * builds a SecondarySystemDataAdapter, passing those same values on.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The other positions of a positional group, or the project's secondary systems, each with
    /// its work-step progress. Tapping one opens its map (SecondarySystemLLVActivity).
    /// </summary>
    [Activity(Label = "SecondarySystemsActivity", Theme = "@style/PopMenuTheme", MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SecondarySystemsActivity : BaseActivity, IUpdateScreen
    {
        /// <summary>
        /// This is the intent key for the title. It is a settable static, so every screen that
        /// builds this intent must read the current value.
        /// </summary>
        public static string SUB_HEADER_TITLE { get; set; } = "SUB_HEADER_TITLE";
        HLV_LLVController hLV_LLVController;
        RecyclerView secondarySystemsView;
        long positionalGroupId;
        bool isOtherMainPosition;
        string subHeaderTitle;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_secondary_systems);
            hLV_LLVController = new HLV_LLVController(this);
            // The group id is read as a long under the "PositionalGroupName" key and defaults to 0
            // when absent.
            positionalGroupId = Intent.GetLongExtra("PositionalGroupName", 0);
            isOtherMainPosition = Intent.GetBooleanExtra("IsOtherMainPosition", false);
            subHeaderTitle = Intent.GetStringExtra(SUB_HEADER_TITLE);
            secondarySystemsView = FindViewById<RecyclerView>(Resource.Id.rvSecondarySystems);
            secondarySystemsView.SetLayoutManager(new LinearLayoutManager(this));
            InitializeToolBar(subHeaderTitle, GetString(Resource.String.position));
        }

        /// <summary>
        /// Loaded on every resume, so progress changed by new records shows on return.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // A new adapter replaces the old one on every resume instead of updating it in place.
            List<SystemWorkstepProgressBoxesBO> positions = isOtherMainPosition
                ? hLV_LLVController.GetSystemWorksteps(DataFlowClass.ProjectId, positionalGroupId)
                : hLV_LLVController.GetSecondaryPositions(DataFlowClass.ProjectId);
            secondarySystemsView.SetAdapter(new SecondarySystemDataAdapter(positions, this, positionalGroupId, subHeaderTitle, isOtherMainPosition));
            InitializeReminderCount();
        }
    }
}
