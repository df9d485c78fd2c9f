using Android.Content.PM;
using Android.OS;
using Android.Views;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Picks the actual (FROMACTUAL) or the recommended extent of one surface preparation step
    /// of the record being edited: a listed percentage, or a value of its own. The step is the
    /// one at INDEXVALUE in the current controller's record; the method and extent tab shows
    /// the new value when it comes back to the front.
    /// </summary>
    [Activity(Label = "SurfacePrepMethodExtentActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SurfacePrepMethodExtentActivity : Activity
    {
        public const string EXTENTVALUE = "ExtentValue";
        public const string INDEXVALUE = "IndexValue";

        private StepExtentBO step;
        private bool fromActualExtent;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.surface_prep_method_extent);
            step = DataContainer.baseController.sM_IR_InspectionRecords.StepExtentInfo[int.Parse(Intent.GetStringExtra(INDEXVALUE))];
            fromActualExtent = Intent.GetBooleanExtra("FROMACTUAL", false);

            List<SM_SYS_ReferenceCodes> extents = RCDL.GetReferenceList(RCDL.IR_EXTENT_PECENTAGE);
            LinearLayout extentValues = FindViewById<LinearLayout>(Resource.Id.llExtentValues);
            foreach (SM_SYS_ReferenceCodes extent in extents)
            {
                var extentView = new TextView(this) { Text = extent.Value };
                extentView.Click += (sender, e) => SaveExtent(extent.ReferenceCodeId, null);
                extentValues.AddView(extentView);
            }

            EditText otherExtent = FindViewById<EditText>(Resource.Id.edtOtherExtent);
            string currentExtent = Intent.GetStringExtra(EXTENTVALUE);
            if (!extents.Any(extent => extent.Value == currentExtent))
            {
                otherExtent.Text = currentExtent;
            }
            FindViewById<Button>(Resource.Id.btnExtentDone).Click += (sender, e) =>
            {
                if (decimal.TryParse(otherExtent.Text, out decimal value))
                {
                    SaveExtent(null, value);
                }
                else
                {
                    Finish();
                }
            };
        }

        /// <summary>
        /// A step's extent is either a listed value or a value of its own, never both.
        /// </summary>
        private void SaveExtent(long? extentId, decimal? otherExtent)
        {
            if (fromActualExtent)
            {
                step.ActualExtent = extentId;
                step.OtherExtent = otherExtent;
            }
            else
            {
                step.RecommExtent = extentId;
                step.OtherRecommExtent = otherExtent;
            }
            if (DataContainer.baseController is BaseIRController recordController)
            {
                recordController.hasChanged = true;
            }
            Finish();
        }
    }
}
