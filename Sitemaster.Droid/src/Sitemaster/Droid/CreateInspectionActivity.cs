using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Sitemaster.Constants;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Creates an inspection record for the zones selected on a map: lists the task types that
    /// may follow on all of them (DataFlowClass.SelectedZones, set by the map) and opens the
    /// record editor with the chosen one. The map's extras (hull, tank, other position, tank
    /// name) go on to the editor.
    /// </summary>
    [Activity(Label = "CreateInspectionActivity", Theme = "@style/PopMenuTheme", MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateInspectionActivity : BaseActivity, IUpdateScreen
    {
        /// <summary>
        /// Intent extra with the names of the selected zones, e.g. "Zone FB1, Zone FB2".
        /// </summary>
        public const string SELECTED_ZONE = "SELECTED_ZONE";
        List<SM_SYS_ReferenceCodes> taskTypes;
        string selectedZone;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_create_inspection);
            selectedZone = Intent.GetStringExtra(SELECTED_ZONE);
            FindViewById<TextView>(Resource.Id.txtSelectedZones).Text = selectedZone;
            taskTypes = DataFlowClass.SelectedZones ?? new List<SM_SYS_ReferenceCodes>();
            var taskTypeList = FindViewById<ListView>(Resource.Id.lvTaskTypes);
            taskTypeList.Adapter = new PopulateStringAdapter(taskTypes.Select(x => x.Value).ToList());
            taskTypeList.ItemClick += TaskTypeList_ItemClick;
            InitializeToolBar(selectedZone, GetString(Resource.String.text_InspectionRecords));
        }

        /// <summary>
        /// A new record is not an edit: no record key and no edit mode go to the editor.
        /// </summary>
        void TaskTypeList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            DataFlowClass.TaskTypeCode = taskTypes[e.Position].ReferenceCodeId;
            DataFlowClass.TypeOfEdit = string.Empty;
            BaseFragment.isHull = Intent.GetBooleanExtra(BELRANIXConstants.IS_HULL, false);
            BaseFragment.isTank = Intent.GetBooleanExtra(BELRANIXConstants.IS_TANK, false);
            BaseFragment.isOtherPositions = Intent.GetBooleanExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
            BaseFragment.isNonSpecCCS = false;
            var editorIntent = new Intent(this, typeof(SequentialInspectionProcess));
            editorIntent.PutExtras(Intent.Extras);
            editorIntent.PutExtra("ZoneName", selectedZone);
            StartActivity(editorIntent);
            // The editor returns to the map, not to this list.
            Finish();
        }
    }
}
