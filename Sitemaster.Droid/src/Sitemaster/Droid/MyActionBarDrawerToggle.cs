/*
 * Extends the AppCompat drawer toggle so that the owning BaseActivity's OnDraggingDrawerLayout is
 * called when the drawer finishes opening after the user dragged it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;

namespace Sitemaster.Droid
{
    internal class MyActionBarDrawerToggle : AndroidX.AppCompat.App.ActionBarDrawerToggle
    {
        BaseActivity owner;
        DrawerLayout _mlayout;
        bool isopened;
        public MyActionBarDrawerToggle(BaseActivity activity, DrawerLayout layout, int openRes, int closeRes) : base(activity, layout, openRes, closeRes)
        {
            owner = activity;
            _mlayout = layout;
        }

        public override void OnDrawerStateChanged(int newState)
        {
            base.OnDrawerStateChanged(newState);
            // State 1 is DrawerLayout's dragging state. An open started by the toggle button only
            // settles and never drags, so it leaves isopened false and the owner is not notified.
            if (newState == 1)
            { 
                isopened = true;
            }
        }

        public override void OnDrawerOpened(Android.Views.View drawerView)
        {
            base.OnDrawerOpened(drawerView);
            if (isopened)
            {
                owner.OnDraggingDrawerLayout();
            }
        }

        public override void OnDrawerClosed(Android.Views.View drawerView)
        {
            base.OnDrawerClosed(drawerView);
            // Cleared only when the drawer closes, so an open that follows a close needs a new
            // drag before the owner is notified again.
            isopened = false;
        }

    }
}
