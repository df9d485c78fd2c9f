using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The photos of the inspection record of a zone picked on a position map (SELECTED_ZONE), for
    /// the map's current work step: the record's photos, more from the camera or the unlinked
    /// images, and a long press to pick photos to delete. Changes are saved at once.
    /// </summary>
    [Activity(Label = "AddPhotoIRActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddPhotoIRActivity : BaseActivity, UnlinkedImagesHolder.OnItemClickListener, UnlinkedImagesHolder.OnItemLongClickListener
    {
        public const string SELECTED_ZONE = "SELECTED_ZONE";

        AddPhotoController addPhotoController;
        RecyclerView irPhotos;
        TextView txtPhotoCount;
        Button btnAddPhotos;
        Button btnDeletePhotos;
        List<TaskMediaMappingBO> photos;
        UnlinkedImagesAdapter photosAdapter;
        List<TaskMediaMappingBO> selectedPhotos = new List<TaskMediaMappingBO>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_add_photo_ir);
            addPhotoController = new AddPhotoController();
            isLongPress = Intent.GetBooleanExtra(BELRANIXConstants.IS_LongPress, false);
            // The camera's photo limit reads the position kind from the shared record flags.
            BaseFragment.isHull = Intent.GetBooleanExtra(BELRANIXConstants.IS_HULL, false);
            BaseFragment.isTank = Intent.GetBooleanExtra(BELRANIXConstants.IS_TANK, false);
            BaseFragment.isOtherPositions = Intent.GetBooleanExtra(BELRANIXConstants.IS_OTHER_POSITION, false);

            txtPhotoCount = FindViewById<TextView>(Resource.Id.txtPhotoCount);
            irPhotos = FindViewById<RecyclerView>(Resource.Id.irPhotos);
            irPhotos.SetLayoutManager(new GridLayoutManager(this, 3));
            irPhotos.AddItemDecoration(new GridSpacingItemDecoration(3, 20, true));
            btnAddPhotos = FindViewById<Button>(Resource.Id.btnAddPhotos);
            btnDeletePhotos = FindViewById<Button>(Resource.Id.btnDeletePhotos);
            btnAddPhotos.Click += OnClickOfAddPhotos;
            btnDeletePhotos.Click += OnClickOfDeletePhotos;

            InitializeToolBar(Intent.GetStringExtra(SELECTED_ZONE), Intent.GetStringExtra(BELRANIXConstants.TANK_NAME));
        }

        protected override void OnResume()
        {
            base.OnResume();
            LoadRecord();
        }

        /// <summary>
        /// The record is read again each time, so photos added on the other screens show.
        /// </summary>
        void LoadRecord()
        {
            long mapId = Intent.GetLongExtra("SharedHullMapId", DataFlowClass.HullMapId.GetValueOrDefault());
            AddPhotosBO addPhotos = addPhotoController.GetAddPhotosDetails(DataFlowClass.ProjectId, mapId, DataFlowClass.SystemId);
            addPhotoController.sM_IR_InspectionRecords = addPhotos?.Inspectionrecords.FirstOrDefault(x => x.TaskTypeCode == DataFlowClass.TaskTypeCode);
            UseThisRecord();

            photos = addPhotoController.sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.MediaLibrary != null).ToList();
            selectedPhotos.Clear();
            btnDeletePhotos.Visibility = ViewStates.Gone;
            photosAdapter = new UnlinkedImagesAdapter(this, photos.Select(x => x.MediaLibrary.ShipPartImage).ToList());
            photosAdapter.SetOnItemClickListener(this);
            photosAdapter.SetOnItemLongClickListener(this);
            irPhotos.SetAdapter(photosAdapter);

            // Three photos fill a record of a hull, tank or other position.
            txtPhotoCount.Text = photos.Count + "/3 " + GetString(Resource.String.assigned);
            btnAddPhotos.Enabled = photos.Count < 3 && !addPhotoController.sM_IR_InspectionRecords.NoSurvey;
        }

        /// <summary>
        /// The camera and the unlinked images add to the shared record and save it through the add
        /// photo controller; a capture ends that mode, so it is set again before each.
        /// </summary>
        void UseThisRecord()
        {
            DataContainer.isComingFromIR = true;
            DataContainer.baseController = addPhotoController;
        }

        public override void OnClickOfCameraButton(object sender, EventArgs e)
        {
            UseThisRecord();
            base.OnClickOfCameraButton(sender, e);
        }

        void OnClickOfAddPhotos(object sender, EventArgs e)
        {
            UseThisRecord();
            Intent intent = new Intent(this, typeof(UnlinkedImagesActivity));
            intent.PutExtra(BELRANIXConstants.IS_HULL, BaseFragment.isHull);
            intent.PutExtra(BELRANIXConstants.IS_TANK, BaseFragment.isTank);
            intent.PutExtra(GetString(Resource.String.Extra_IsOtherPosition), BaseFragment.isOtherPositions);
            intent.PutExtra(BELRANIXConstants.IS_LongPress, true);
            StartActivity(intent);
        }

        /// <summary>
        /// The picked photos leave the record: they go back to the unlinked images.
        /// </summary>
        void OnClickOfDeletePhotos(object sender, EventArgs e)
        {
            addPhotoController.DeleteImages(selectedPhotos, addPhotoController.sM_IR_InspectionRecords.InspectionRecordsID);
            LoadRecord();
        }

        /// <summary>
        /// After a long press, taps pick and unpick photos; otherwise a tap shows the photo.
        /// </summary>
        public void OnItemClick(int position, UnlinkedImagesAdapter unlinkedImagesAdapter)
        {
            if (selectedPhotos.Count > 0)
            {
                TogglePhoto(position);
                return;
            }
            Intent intent = new Intent(this, typeof(LinkedImagesActivity));
            intent.PutExtra("FragmentId", "Linked Photos");
            intent.PutExtra("ImageRes", addPhotoController.sM_IR_InspectionRecords.TaskMediaMapping.IndexOf(photos[position]));
            StartActivity(intent);
        }

        public void OnItemLongClick(int position, UnlinkedImagesAdapter unlinkedImagesAdapter, UnlinkedImagesHolder holder)
        {
            if (selectedPhotos.Count == 0 && !addPhotoController.sM_IR_InspectionRecords.IsPublished)
            {
                TogglePhoto(position);
            }
        }

        void TogglePhoto(int position)
        {
            if (selectedPhotos.Contains(photos[position]))
            {
                selectedPhotos.Remove(photos[position]);
            }
            else
            {
                selectedPhotos.Add(photos[position]);
            }
            photosAdapter.listBool[position] = selectedPhotos.Contains(photos[position]);
            photosAdapter.NotifyDataSetChanged();
            btnDeletePhotos.Visibility = selectedPhotos.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
