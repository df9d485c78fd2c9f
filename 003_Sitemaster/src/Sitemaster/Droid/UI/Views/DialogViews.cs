using Android.App;
using Android.Content;

namespace Sitemaster.Droid.UI.Views
{
    /// <summary>
    /// The app's message dialogs. The button the user taps is reported to the listener set with
    /// AddButtonClick as OK_CLICKED, TRY_AGAIN_CLICKED or OFFLINE_CLICKED.
    /// </summary>
    public class DialogViews
    {
        public const int OK_CLICKED = 1;
        public const int TRY_AGAIN_CLICKED = 2;
        public const int OFFLINE_CLICKED = 3;

        /// <summary>
        /// Shared by every dialog: once cleared, later error dialogs show no close button.
        /// </summary>
        public static bool closeButtonVisible = true;

        private readonly Activity activity;

        private IDialogUpdate dialogUpdate;

        public DialogViews(Activity activity)
        {
            this.activity = activity;
        }

        public void AddButtonClick(IDialogUpdate dialogUpdate)
        {
            this.dialogUpdate = dialogUpdate;
        }

        /// <summary>
        /// Shows the message; with finishActivity the activity closes after OK.
        /// </summary>
        public void ShowError(string message, bool finishActivity)
        {
            var builder = new AlertDialog.Builder(activity).SetMessage(message);
            if (closeButtonVisible)
            {
                builder.SetPositiveButton(activity.GetString(Resource.String.dialog_ok), (sender, e) =>
                {
                    dialogUpdate?.OnButtonClicked(OK_CLICKED);
                    if (finishActivity)
                    {
                        activity.Finish();
                    }
                });
            }
            builder.Show();
        }

        /// <summary>
        /// The key names the message in the string resources; the user can try again or go on
        /// offline.
        /// </summary>
        public void ShowPoorConnection(string messageKey)
        {
            int messageId = activity.Resources.GetIdentifier(messageKey, "string", activity.PackageName);
            new AlertDialog.Builder(activity)
                .SetMessage(messageId != 0 ? activity.GetString(messageId) : messageKey)
                .SetCancelable(false)
                .SetPositiveButton(activity.GetString(Resource.String.dialog_try_again), (sender, e) => dialogUpdate?.OnButtonClicked(TRY_AGAIN_CLICKED))
                .SetNegativeButton(activity.GetString(Resource.String.dialog_work_offline), (sender, e) => dialogUpdate?.OnButtonClicked(OFFLINE_CLICKED))
                .Show();
        }
    }
}
