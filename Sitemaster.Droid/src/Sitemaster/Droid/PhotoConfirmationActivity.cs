/*
 * Shows a captured photo passed in the intent and lets the user retake it, close the screen, or
 * confirm it into the current inspection record taken from DataContainer.baseController. On
 * confirm, the image is first saved as an unlinked media object. The returned id is then used to
 * fetch the image id and to build the media library and mapping entries. Those entries are
 * appended to the record's TaskMediaMapping collection. The record is read once in OnCreate, and
 * confirm adds its mapping to that object before the activity finishes.
 */
namespace Sitemaster.Droid
{
    using System;
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Widget;
    using Controllers;
    using Models.BusinessModel;
    using Sitemaster.Utility;

    /// <summary>
    /// Photo Confirmation Activity
    /// </summary>
    [Activity(Label = "PhotoConfirmationActivity", Theme = "@style/Base.Theme.DesignDemo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PhotoConfirmationActivity : BaseActivity
    {
        Button btnRetake;
        Button btnConfirm;
        Button btnClose;
        ImageView imgCaptured;
        TextView txtImgCount;
        /// <summary>
        /// Taken from the base controller in OnCreate; confirm appends new mappings to it.
        /// </summary>
        InspectionRecordBO sM_IR_InspectionRecords;
        BaseController baseController;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            baseController = DataContainer.baseController;
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            InitializeUI();
        }

        /// <summary>
        /// Initialize UI Elements
        /// </summary>
        private void InitializeUI()
        {
            this.SetContentView(Resource.Layout.activity_confirmation_page);

            btnRetake = FindViewById<Button>(Resource.Id.btnRetake);
            btnConfirm = FindViewById<Button>(Resource.Id.btnConfirm);
            btnClose = FindViewById<Button>(Resource.Id.btnClose);
            imgCaptured = FindViewById<ImageView>(Resource.Id.imgCaptured);

            // The bitmap arrives as a parcelable extra under "BitmapImage". The same bitmap is
            // later passed to UpdateImage on confirm.
            var image = (Android.Graphics.Bitmap)Intent.GetParcelableExtra("BitmapImage");
            imgCaptured.SetImageBitmap(image);

            txtImgCount = FindViewById<TextView>(Resource.Id.txtImgCount);

            // Shows the current mapping count against three; for example, two mappings give "2/3
            // photos assigned for IR". A null collection uses the resource string instead.
            if(sM_IR_InspectionRecords.TaskMediaMapping != null)
            {
                txtImgCount.Text = sM_IR_InspectionRecords.TaskMediaMapping.Count.ToString() + "/3 photos assigned for IR";
            }
            else
            {
                txtImgCount.SetText(Resource.String.null_photo_count);

            }


            btnRetake.Click += (a, b) =>
            {
                // Retake reopens the camera through the inherited ShowCamera and does not finish
                // this screen.
                ShowCamera();

            };

            btnClose.Click += (a, b) =>
            {
                this.Finish();
            };

            btnConfirm.Click += (a, b) =>
            {
                var shipPart = new ShipPartImageBO();
                // _file is not declared in this class; its Path becomes the image's local path.
                shipPart.ImageLocalPath = _file.Path;
                shipPart.ImageData = UpdateImage(image);
                shipPart.ImageType = "*.jpg";
                // FileName and EditableLabel each get a separate new GUID, so they differ from
                // each other.
                shipPart.FileName = System.Guid.NewGuid().ToString();
                shipPart.EditableLabel = System.Guid.NewGuid().ToString();
                shipPart.IsDeleted = false;
                shipPart.CreateId = DataContainer.baseController.GetUser().EmployeeId;
                shipPart.CreateDate = DateTime.Now;
                shipPart.IsVisible = true;
                shipPart.IsCoverPhoto = false;
                shipPart.IsReprPhoto = false;
                shipPart.IsAppendixForDDR = false;
                // Every confirmed photo goes to folder 1 and starts out unlinked.
                long folderid = 1;
                // Created on first use so that the Add at the end has a collection to append to.
                if (sM_IR_InspectionRecords.TaskMediaMapping == null)
                {
                    sM_IR_InspectionRecords.TaskMediaMapping = new System.Collections.ObjectModel.ObservableCollection<TaskMediaMappingBO>();
                }
               
                var controller = new CameraMediaController(this);
                shipPart.IsLinked = false;
                shipPart.FolderId = folderid;
                var mediaMapping = new TaskMediaMappingBO();
                // The save must come first, because its returned media object id feeds the
                // mapping, the library entry and the image id lookup below.
                long mediaObjId = controller.SaveUnlinkedImages(shipPart, DataFlowClass.ProjectId);
                mediaMapping.MediaObjectId = mediaObjId;

                var mediaLibrary = new MediaLibraryBO();
                mediaLibrary.MediaType = "Photos";
                mediaLibrary.IsDeleted = false;
                mediaLibrary.ProjectId = DataFlowClass.ProjectId;
                mediaLibrary.CreateDate = DateTime.Now;
                mediaLibrary.CreateId = DataContainer.baseController.GetUser().EmployeeId;
                mediaLibrary.MediaObjectId = mediaObjId;
                // The image id is resolved from the saved media object and shared by the ship part
                // and the library entry.
                shipPart.ImageId = DataContainer.baseController.GetMediaImageId(mediaObjId);
                mediaLibrary.ImageId = shipPart.ImageId;
                mediaMapping.MediaLibrary = mediaLibrary;
                // The ship part hangs off the library entry, which in turn hangs off the mapping
                // added to the record.
                mediaMapping.MediaLibrary.ShipPartImage = shipPart;
                sM_IR_InspectionRecords.TaskMediaMapping.Add(mediaMapping);

                this.Finish();
            };
        }

        /// <summary>
        /// Back runs the base handling and then closes this screen without saving the photo.
        /// </summary>
        public override void OnBackPress()
        {
            base.OnBackPress();
            this.Finish();
        }

    }
}
