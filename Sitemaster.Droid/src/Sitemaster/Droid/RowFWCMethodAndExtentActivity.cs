/*
 * Shows the FWCMethodAndExtent layout, then opens a dialog built from PopExtentMethod. The
 * dialog's select button starts SequentialInspectionProcess.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.App; 

namespace Sitemaster.Droid
{
    [Activity(Label = "RowFWCMethodAndExtentActivity",Theme = "@style/Theme.AppCompat.Light.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RowFWCMethodAndExtentActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.FWCMethodAndExtent);

            LayoutInflater inflater = LayoutInflater.From(this);
            //Get the Dialog View
            View view = inflater.Inflate(Resource.Layout.PopExtentMethod, null);

            Android.Support.V7.App.AlertDialog.Builder b = new Android.Support.V7.App.AlertDialog.Builder(this);
            b.SetView(view);
            Android.Support.V7.App.AlertDialog d = b.Create();
            // SetLayout takes pixels, so the dialog is 900 by 900 pixels whatever the screen
            // density.
            d.Window.SetLayout(900, 900);
            d.Show();

           // Found on the dialog's inflated view, not the activity, because the button belongs to
           // PopExtentMethod.
           Button btnselect = view.FindViewById<Button>(Resource.Id.btn_select);
  
            btnselect.Click  += (sender, e) => {
                StartActivity(typeof(SequentialInspectionProcess));
            };


        }
    }
}
