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
    /// The ballast tank map of the open position for adding photos (TANK_NAME, IsAPT), drawn with TankDesigner; a tap on a
    /// zone opens the photos of its record.
    /// </summary>
    [Activity(Label = "PhotoLLVBallastTankActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Landscape)]
    public class PhotoLLVBallastTankActivity : PhotoLLVTankActivity
    {
        protected override void ShowTanks(List<BELRANIXTankLLVBO> tanks)
        {
            RelativeLayout placeHolder = FindViewById<RelativeLayout>(Resource.Id.photoLLVPlaceHolder);
            placeHolder.RemoveAllViews();
            new TankDesigner(this, tanks, FindViewById<ScrollView>(Resource.Id.photoLLVScrollView), placeHolder, FindViewById<RelativeLayout>(Resource.Id.photoLLVThumbnail), false, Intent.GetBooleanExtra(GetString(Resource.String.is_apt), false), true);
        }
    }
}
