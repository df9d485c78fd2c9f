/*
 * Shows a blocking busy indicator over an activity, either as a transparent AlertDialog or as a
 * full-screen PopupWindow, both built from the customIndicator layout. ShowProgress checks the
 * stored dialog so it does not stack a second dialog while one is visible, and Dismiss closes that
 * dialog. Exceptions raised while showing or dismissing are caught and not passed to the caller.
 */
using System;
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Sitemaster.Utility;

namespace Sitemaster.Droid.UI.Views
{
    public class ProgressDialogViews
    {
        private Android.App.Activity activity;

        AlertDialog alert;

        /// <summary>
        /// Set by ShowWindowProgress; Dismiss does not touch it.
        /// </summary>
        PopupWindow window;

        public ProgressDialogViews(Android.App.Activity activity)
        {
            this.activity = activity;
        }

        public void ShowProgress()
        {
            try
            {
                // A new dialog is built only when none exists or the previous one is no longer
                // showing.
                if (alert == null)
                {
                    ShowAlert();
                }
                else 
                if (alert != null && !alert.IsShowing)
                {
                    ShowAlert();
                }               
            }
            catch (Exception ex)
            {
                // Errors are sent to telemetry instead of being rethrown.
                TelementryService.Instance.TrackEvent("Alert exception:" + ex.Message, "screen_view", "screen_name");
            }
        }

        private void ShowAlert()
        {
            var layout = LayoutInflater.From(activity);

            // On the camera menu screen the background is dimmed and its button row hidden while
            // the indicator shows, and nothing in this class restores them.
            if (this.activity.Class.SimpleName.Equals("CameraMenuActivity"))
            {
                this.activity.Window.DecorView.SetBackgroundColor(Color.ParseColor("#88000000"));
                this.activity.FindViewById<LinearLayout>(Resource.Id.cameramenu_linear_layout_buttons).Visibility = ViewStates.Invisible;
            }

            View view = activity.LayoutInflater.Inflate(Resource.Layout.customIndicator, null);
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(activity);
            dialogBuilder.SetView(view);
            alert = dialogBuilder.Create();
            alert.Window.SetBackgroundDrawableResource(Resource.Color.transparent);
            // Touching outside the dialog does not close it, so it stays until Dismiss.
            alert.SetCanceledOnTouchOutside(false);
            alert.Show();
        }

        public void ShowWindowProgress()
        {
            try
            {
                var layout = LayoutInflater.From(activity);
                View view = activity.LayoutInflater.Inflate(Resource.Layout.customIndicator, null);
                // Because the popup is focusable and fills the screen, it takes input away from
                // the activity beneath.
                window = new PopupWindow(view, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true);
                window.OutsideTouchable = false;
                window.Focusable = true;
                // Anchors to the focused view when there is one, otherwise to the window's decor
                // view.
                window.ShowAtLocation(activity.CurrentFocus ?? activity.Window.DecorView, GravityFlags.Center, 0, 0);
            }
            catch (Exception)
            {

            }
        }

        public void Dismiss()
        {
            try
            {
                // If ShowProgress never created the dialog, alert is null, and the resulting
                // exception is swallowed, so the call does nothing.
                if (alert.IsShowing)
                {
                    alert?.Dismiss();                    
                }
            }
            catch (Exception)
            {

            }
        }

    }
}
