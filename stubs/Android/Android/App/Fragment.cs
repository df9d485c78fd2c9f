// Stand-in for the framework's android.app DialogFragment and FragmentManager (the app uses them only to show a
// dialog fragment over an activity). The framework Fragment between them is left out: no code names it, and beside
// the global using of Android.App it would make AndroidX's Fragment ambiguous.
using Android.OS;

namespace Android.App
{
    public class DialogFragment : Java.Lang.Object
    {
        public Activity Activity { get; private set; }

        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            Dialog = OnCreateDialog(null);
            Dialog.Show();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity)
        {
            Activity = activity;
        }

        internal Activity Activity { get; }
    }
}
