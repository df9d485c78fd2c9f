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
        /// Shows the message (or the text a message key names); with finishActivity the activity
        /// closes after OK.
        /// </summary>
        public void ShowError(string message, bool finishActivity)
        {
            var builder = new AlertDialog.Builder(activity).SetMessage(Utility.GetLocalizedString(activity, message));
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
            new AlertDialog.Builder(activity)
                .SetMessage(Utility.GetLocalizedString(activity, messageKey))
                .SetCancelable(false)
                .SetPositiveButton(activity.GetString(Resource.String.dialog_try_again), (sender, e) => dialogUpdate?.OnButtonClicked(TRY_AGAIN_CLICKED))
                .SetNegativeButton(activity.GetString(Resource.String.dialog_work_offline), (sender, e) => dialogUpdate?.OnButtonClicked(OFFLINE_CLICKED))
                .Show();
        }

        /// <summary>
        /// Asks whether to leave without saving: OK reports OK_CLICKED, Cancel keeps the screen.
        /// A title resource id above zero gives the dialog a title.
        /// </summary>
        public void ShowAlert(string message, int titleId)
        {
            var builder = new AlertDialog.Builder(activity).SetMessage(message);
            if (titleId > 0)
            {
                builder.SetTitle(activity.GetString(titleId));
            }
            ShowWithCancel(builder);
        }

        /// <summary>
        /// Tells the user that the project's LOA or draught has changed; OK reports OK_CLICKED.
        /// </summary>
        public void ShowLoaDraughtAlert(long projectId)
        {
            var dashBoardController = new DashBoardController(null);
            dashBoardController.GetProjectData(projectId);
            string projectName = dashBoardController.sM_Mob_IndexProjects?.ProjectName;
            new AlertDialog.Builder(activity)
                .SetMessage(string.Format(activity.GetString(Resource.String.loa_draught_changed), projectName))
                .SetCancelable(false)
                .SetPositiveButton(activity.GetString(Resource.String.dialog_ok), (sender, e) => dialogUpdate?.OnButtonClicked(OK_CLICKED))
                .Show();
        }

        /// <summary>
        /// An information message with an OK button.
        /// </summary>
        public void ShowCDIInfoPopup(string message)
        {
            ShowMessage(null, message);
        }

        /// <summary>
        /// Asks before a call is started: OK reports OK_CLICKED, Cancel does nothing.
        /// </summary>
        public void ShowCDIProccedSkypeCall(string message)
        {
            ShowWithCancel(new AlertDialog.Builder(activity).SetMessage(message));
        }

        /// <summary>
        /// Why a long press on a zone can't go on: a title and a message with an OK button.
        /// </summary>
        public void ShowLongPressError(string title, string message)
        {
            ShowMessage(title, message);
        }

        /// <summary>
        /// A document could not be had: the message with an OK button.
        /// </summary>
        public void ShowPdfDownloadError(string message)
        {
            ShowMessage(null, message);
        }

        private void ShowMessage(string title, string message)
        {
            var builder = new AlertDialog.Builder(activity).SetMessage(message);
            if (title != null)
            {
                builder.SetTitle(title);
            }
            builder.SetPositiveButton(activity.GetString(Resource.String.dialog_ok), (sender, e) => dialogUpdate?.OnButtonClicked(OK_CLICKED))
                .Show();
        }

        private void ShowWithCancel(AlertDialog.Builder builder)
        {
            builder.SetPositiveButton(activity.GetString(Resource.String.dialog_ok), (sender, e) => dialogUpdate?.OnButtonClicked(OK_CLICKED))
                .SetNegativeButton(activity.GetString(Resource.String.dialog_cancel), (sender, e) => { })
                .Show();
        }
    }
}
