using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Droid.Utils;
using Sitemaster.Models;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The hull map of the open position for adding photos (the map's camera menu opens it): every
    /// zone can be picked, and a picked zone opens the photos of its record.
    /// </summary>
    [Activity(Label = "PhotoLLVActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Landscape)]
    public class PhotoLLVActivity : BaseActivity, HullEvents
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.photo_llv_layout);
            InitializeToolBar(GetString(Resource.String.add_photos));
        }

        /// <summary>
        /// The map is drawn again each time, so zones show their photos' state after a change.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            LinearLayout photoLLVLayout = FindViewById<LinearLayout>(Resource.Id.photoLLVLayout);
            photoLLVLayout.RemoveAllViews();
            var hullMaps = new HLV_LLVController(this).GetHullMapDetails(DataFlowClass.ProjectId, DataFlowClass.PositionId);
            var hullArrangement = new HullArrangement(this, hullMaps, this, true);
            hullArrangement.isHLV = false;
            hullArrangement.scaleFactor = 2;
            hullArrangement.SetupHull(photoLLVLayout);
        }

        public void OnHullTapped(HLVLLVHullMapBO obj, View handler)
        {
            OpenZonePhotos(obj);
        }

        public void OnCheckBoxTap(HLVLLVHullMapBO obj, bool isChecked)
        {
            if (isChecked)
            {
                OpenZonePhotos(obj);
            }
        }

        public void OnHullDoubleTapped(View currentView, GestureDetector.DoubleTapEventArgs e)
        {
        }

        public void OnSplitCasePopUpTapped(long sharedHullMapId)
        {
        }

        void OpenZonePhotos(HLVLLVHullMapBO obj)
        {
            DataFlowClass.HullMapId = obj.SharedHullMapId;
            DataFlowClass.TaskTypeCode = obj.TaskTypeCodeRefId;
            var intent = new Intent(this, typeof(AddPhotoIRActivity));
            intent.PutExtra(AddPhotoIRActivity.SELECTED_ZONE, obj.ZoneName);
            intent.PutExtra(BELRANIXConstants.IS_HULL, true);
            intent.PutExtra(BELRANIXConstants.IS_TANK, false);
            intent.PutExtra(BELRANIXConstants.IS_LongPress, true);
            StartActivity(intent);
        }
    }
}
