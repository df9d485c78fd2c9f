/*
 * Shows the inspection notes layout as a dialog over this portrait activity, without ever setting
 * the activity's own content view. OnCreate builds and shows the dialog before wiring its buttons,
 * so the button fields must be set by InitialiseView before AddListeners runs.
 */
namespace Sitemaster.Droid
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Support.V7.App;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using Models.BusinessModel;
    using Plugin.CurrentActivity;

    /// <summary>
    ///  CreateNotesActivity Activity
    /// </summary>
    [Activity(Label = "CreateNotesActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CreateNotesActivity : Activity
    {
        /// <summary>
        /// These views belong to the inflated notes layout, not to the activity, and stay null
        /// until InitialiseView runs.
        /// </summary>
        LinearLayout AddAudioView;
        Button Save;
        Button Close;
        Button RecordAudio;
        View notesView;
       

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            InitialiseView();
            AddListeners();
        }

        private void AddListeners()
        {
            // Tapping record swaps the button background and reveals the audio panel; nothing is
            // recorded in this handler.
            RecordAudio.Click += (a, b) => 
            { 
                RecordAudio.SetBackgroundResource(Resource.Mipmap.patch_img_bg);
                AddAudioView.Visibility = ViewStates.Visible;
            };

            // Close and Save both only finish the activity; no notes are stored here.
            Close.Click += (a, b) => { Finish(); };
            Save.Click += (a, b) => { Finish(); };
        }

        private void InitialiseView()
        {
            var inflater = LayoutInflater.From(this);
            // Inflated with no parent; the layout is attached only once it is set as the dialog's
            // view below.
            notesView = LayoutInflater.Inflate(Resource.Layout.activity_inspection_notes, null);

            var alert = new Android.Support.V7.App.AlertDialog.Builder(this);
            
            AddAudioView = notesView.FindViewById<LinearLayout>(Resource.Id.AddAudioView);
            Save = notesView.FindViewById<Button>(Resource.Id.btnSave);
            Close = notesView.FindViewById<Button>(Resource.Id.btnClose);
            RecordAudio = notesView.FindViewById<Button>(Resource.Id.btnRecordAudio);

            alert.SetView(notesView);
            var dialog = alert.Create();
            // Replaces the dialog window's default background with the transparent drawable.
            dialog.Window.SetBackgroundDrawableResource(Resource.Drawable.transparent);
            dialog.Show();

        }
    }

}
