/*
 * Shows the tank map of the current project and system and lets the user pick a zone to add photos
 * to. The map is read from the controller on every resume and drawn by the overridable ShowTanks,
 * with this screen as the map's tap listener. A tapped or checked zone stores its map id and task
 * type in DataFlowClass, then opens AddPhotoIRActivity for that zone with the tank flags and this
 * screen's tank name.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The cargo hold or tank map of the open position for adding photos (TANK_NAME): a tap on a
    /// zone opens the photos of its record.
    /// </summary>
    [Activity(Label = "PhotoLLVTankActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Landscape)]
    public class PhotoLLVTankActivity : BaseActivity, TankEvents
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.photo_llv_layout);
            InitializeToolBar(GetString(Resource.String.add_photos), Intent.GetStringExtra(BELRANIXConstants.TANK_NAME));
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The map is read again on each resume, so returning from the photo screen redraws it.
            // DataFlowClass.ProjectId and SystemId must already be set.
            ShowTanks(new HLV_LLVController(this).GetTankMapForLLV(DataFlowClass.ProjectId, DataFlowClass.SystemId));
        }

        /// <summary>Draws the tank map; the ballast tank screen draws it with TankDesigner.</summary>
        protected virtual void ShowTanks(List<BELRANIXTankLLVBO> tanks)
        {
            LinearLayout photoLLVLayout = FindViewById<LinearLayout>(Resource.Id.photoLLVLayout);
            // The layout is cleared first because each resume adds a new arrangement to the same
            // layout.
            photoLLVLayout.RemoveAllViews();
            var tankArrangement = new TankArrangement(this, tanks, this, true);
            tankArrangement.isHLV = false;
            tankArrangement.scaleFactor = 1.0f;
            tankArrangement.SetupHull(photoLLVLayout, tankArrangement.pictoColor);
        }

        public void OnTankTapped(BELRANIXTankLLVBO obj, View holder)
        {
            // The map id and task type are passed through DataFlowClass, not the intent, so they
            // are set before StartActivity.
            DataFlowClass.HullMapId = obj.HullMapId;
            DataFlowClass.TaskTypeCode = obj.taskTypeCode;
            var intent = new Intent(this, typeof(AddPhotoIRActivity));
            intent.PutExtra(AddPhotoIRActivity.SELECTED_ZONE, obj.ZoneName);
            // The tank name is passed on from this screen's own intent and is null if that extra
            // was missing.
            intent.PutExtra(BELRANIXConstants.TANK_NAME, Intent.GetStringExtra(BELRANIXConstants.TANK_NAME));
            intent.PutExtra(BELRANIXConstants.IS_HULL, false);
            intent.PutExtra(BELRANIXConstants.IS_TANK, true);
            intent.PutExtra(BELRANIXConstants.IS_LongPress, true);
            StartActivity(intent);
        }

        public void OnTankDoubleTapped(int[] fromCoord, bool isNormalImage, GestureDetector.DoubleTapEventArgs e)
        {
        }

        public void OnCheckBoxTap(BELRANIXTankLLVBO obj, bool isChecked)
        {
            // Unticking a zone does nothing. Only a tick opens its photos, and no view is passed
            // as the holder.
            if (isChecked)
            {
                OnTankTapped(obj, null);
            }
        }
    }
}
