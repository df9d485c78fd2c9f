// Stand-in for android.app.AlertDialog: a dialog with a title, a message, a custom view and up to three buttons
// (ids android:button1..3, positive, negative, neutral); a button runs its handler and closes the dialog.
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        readonly StandIn.AlertContent content = new StandIn.AlertContent();

        protected internal AlertDialog(Context context) : base(context)
        {
        }

        internal StandIn.AlertContent Content
        {
            get { return content; }
        }

        public Button GetButton(int whichButton)
        {
            return content.GetButton(whichButton);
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

    public class DatePickerDialog : AlertDialog
    {
        readonly IOnDateSetListener listener;

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            this.listener = listener;
            DatePicker = new DatePicker(context) { Id = StandIn.AlertContent.DatePickerId };
            DatePicker.UpdateDate(year, month, dayOfMonth);
            Content.View = DatePicker;
            // Button labels are fixed English text here, while Android takes them from its
            // localized resources.
            Content.SetButton(-1, "OK", (s, e) =>
                listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
            Content.SetButton(-2, "Cancel", null);
        }

        public DatePicker DatePicker { get; }

        public interface IOnDateSetListener : IDisposable
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }
}
