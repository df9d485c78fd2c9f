// Stand-in for androidx.fragment.app.FragmentActivity: an activity whose fragments follow its lifecycle.
using Android.OS;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        FragmentManager fragments;

        public FragmentManager SupportFragmentManager
        {
            get { return fragments ?? (fragments = new FragmentManager(this)); }
        }

        internal override void PerformCreate(Bundle state)
        {
            base.PerformCreate(state);
            // Fragments reach view-created right after the activity's OnCreate here, while
            // AndroidX moves them to that point only in onStart.
            SupportFragmentManager.Dispatch(2);
        }

        internal override void PerformStart()
        {
            base.PerformStart();
            SupportFragmentManager.ExecutePendingTransactions();
            SupportFragmentManager.Dispatch(3);
        }

        internal override void PerformResume()
        {
            base.PerformResume();
            SupportFragmentManager.ExecutePendingTransactions();
            SupportFragmentManager.Dispatch(4);
        }

        internal override void PerformPause()
        {
            if (State == "resumed")
            {
                SupportFragmentManager.Dispatch(3);
            }
            base.PerformPause();
        }

        internal override void PerformStop()
        {
            PerformPause();
            if (State == "paused")
            {
                SupportFragmentManager.Dispatch(2);
            }
            base.PerformStop();
        }

        internal override void PerformDestroy()
        {
            base.PerformDestroy();
            SupportFragmentManager.Dispatch(0);
        }
    }
}
