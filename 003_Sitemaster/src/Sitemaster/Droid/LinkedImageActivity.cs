using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Provider;
using Android.Views;
using Android.Widget;
using Sitemaster.Utility;
using Sitemaster.Models;

namespace Sitemaster.Droid
{
    [Activity(Label = "LinkedImageActivity",ScreenOrientation = ScreenOrientation.Portrait)]
    public class LinkedImageActivity : Activity
    {
        /// <summary>
        /// No content view is set, so only the theme's empty window shows.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
    }
    
}
