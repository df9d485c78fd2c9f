// Stand-in for androidx.appcompat.app AppCompatDialog and AlertDialog (the same behaviour as the framework's).
using Android.Content;
using Android.OS;

namespace AndroidX.AppCompat.App
{
    public class AppCompatDialog : Android.App.Dialog
    {
        public AppCompatDialog(Context context) : base(context)
        {
        }
    }

    public class AlertDialog : AppCompatDialog
    {
        readonly StandIn.AlertContent content = new StandIn.AlertContent();

        protected AlertDialog(Context context) : base(context)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            content.Build(this);
        }

        public class Builder : StandIn.AlertBuilder<Builder, AlertDialog>
        {
            public Builder(Context context) : base(context)
            {
            }

            protected override AlertDialog NewDialog(Context context)
            {
                return new AlertDialog(context);
            }

            internal override StandIn.AlertContent ContentOf(AlertDialog dialog)
            {
                return dialog.content;
            }
        }
    }
}
