using Android.OS;
using Android.Views;
using Sitemaster.Controllers;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// The notes and audio tab of every inspection record: the record's notes, and the name of
    /// each of its audio notes.
    /// </summary>
    public class RowNotesAudio : BaseRow
    {
        private Activity activity;
        private BaseController baseController;

        public RowNotesAudio()
        {
        }

        public RowNotesAudio(Activity activity, BaseController baseController)
        {
            this.activity = activity;
            this.baseController = baseController;
            sequentialInspection = activity as SequentialInspectionProcess;
        }

        /// <summary>
        /// The record is read from the controller here, so a record set back by a discard shows
        /// when the tab is rebuilt. Filling the fields does not count as an edit.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            bool hasChanged = baseController.GetHasChangedFromBaseController();
            InspectionRecordBO inspectionRecord = baseController.sM_IR_InspectionRecords;
            View view = activity.LayoutInflater.Inflate(Resource.Layout.row_notes_audio, null);
            CurrentView = view;

            EditText notesEditText = view.FindViewById<EditText>(Resource.Id.notescontentEditText);
            notesEditText.Text = inspectionRecord.NotificationComment;
            notesEditText.TextChanged += (sender, e) => inspectionRecord.NotificationComment = notesEditText.Text;

            LinearLayout audiosLayout = view.FindViewById<LinearLayout>(Resource.Id.llAudios);
            if (inspectionRecord.Audios != null)
            {
                foreach (InspectionAudioBO audio in inspectionRecord.Audios)
                {
                    View audioView = activity.LayoutInflater.Inflate(Resource.Layout.InspectionAddTaskAudio, null);
                    EditText audioName = audioView.FindViewById<EditText>(Resource.Id.txtAudioName);
                    audioName.Text = audio.AudioName;
                    audioName.TextChanged += (sender, e) => audio.AudioName = audioName.Text;
                    audiosLayout.AddView(audioView);
                }
            }
            baseController.UpdateHasChanged(hasChanged);
            return view;
        }

        /// <summary>
        /// The view is built in OnCreateView; this always returns null.
        /// </summary>
        public override View GetView()
        {
            return null;
        }

        public override void DeleteRowData()
        {
        }

        public override void OnScreenVisible()
        {
        }

        public override void DeletePhoto()
        {
        }

        public override void OnBackBtnClick()
        {
        }
    }
}
