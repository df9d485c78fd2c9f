// Stand-in for the old support library's android.support.v7.app.AlertDialog (the same behaviour as the framework's).
using Android.Content;
using Android.OS;

namespace Android.Support.V7.App
{
    public class AlertDialog : Android.App.Dialog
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
