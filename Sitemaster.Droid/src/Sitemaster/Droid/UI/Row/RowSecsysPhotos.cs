/*
 * Shows the photos attached to an inspection record in a six-slot grid, lets the user add, select
 * and delete them, and keeps a "no photos" checkbox in step with the record. OnCreateView inflates
 * the layout and wires the views. OnResume then syncs the checkbox from the record, rebuilds the
 * grid through ReloadLayout and LoadImagesToIR, and refreshes the photo-count header. A long click
 * starts a selection mode in which taps toggle tick marks, and each change is reported to the
 * hosting SequentialInspectionProcess through DeletePhotoFromIR; DeleteRowData then moves the
 * selected mappings to the static deleteTaskMedia list. Around setup and resume the controller's
 * change flags are saved and restored, so loading the screen does not count as an edit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.IO;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// Keeps three parallel six-element view arrays (slot layout, image, tick mark) indexed by
    /// slot; each index lines up with the same position in _mLstTaskMediaMappings and bmp.
    /// </summary>
    public class RowSecsysPhotos : BaseRow
    {
        private Activity activity;
        private View view;
        public BaseController baseController;
        private CheckBox? checkboxNoPhotosAFP;
        private Button? addphotos;

        /// <summary>
        /// True while selection mode is active. The first long click sets it; it is cleared when a
        /// tap leaves selectedImages empty, by OnBackBtnClick and by DeleteRowData.
        /// </summary>
        private bool isSelected = false;
        /// <summary>
        /// Image path per slot, filled by SetBitmapValue with the thumbnail path, or the full image
        /// path when no thumbnail file exists yet. CheckChangedEvent sets it to null for slots it
        /// clears.
        /// </summary>
        public string[] bmp = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        private RelativeLayout[] relativesLayouts = new RelativeLayout[6];
        private RelativeLayout? relativeLayout1, relativeLayout2, relativeLayout3, relativeLayout4, relativeLayout5, relativeLayout6;
        private ImageView?[] images = new ImageView[6];
        private ImageView img1, img2, img3, img4, img5, img6;
        private ImageView[] selectedTickImages = new ImageView[6];
        private ImageView imgSelected1, imgSelected2, imgSelected3, imgSelected4, imgSelected5, imgSelected6;
        /// <summary>
        /// MediaObjectIds of the selected photos. It is created on the first long click, so it
        /// stays null until then.
        /// </summary>
        public List<long?> selectedImages;
        /// <summary>
        /// After ReloadLayout this is either null (no photos) or the very same collection instance
        /// as the record's TaskMediaMapping, so removals here also change the record.
        /// </summary>
        private ObservableCollection<TaskMediaMappingBO> _mLstTaskMediaMappings;

        public InspectionRecordBO sM_IR_InspectionRecords;
        /// <summary>
        /// Chooses which record flag EditModeCheckBoxMethod copies into the checkbox.
        /// </summary>
        private bool _mIsRework = false;
        private ImageView representationalPhoto1;
        /// <summary>
        /// Gate for CheckChangedEvent. OnPause clears it and the end of OnResume sets it.
        /// </summary>
        private bool isResumeCalled = false;

        /// <summary>
        /// Shared by all instances. DeleteRowData creates it on first use and appends each mapping
        /// it removes.
        /// </summary>
        public static List<TaskMediaMappingBO> deleteTaskMedia;

        public RowSecsysPhotos()
        { }
        /// <summary>
        /// sequentialInspection is null when the activity is not a SequentialInspectionProcess;
        /// OnResume checks for that before calling it.
        /// </summary>
        public RowSecsysPhotos(Activity _activity, BaseController _baseController)
        {
            activity = _activity;
            baseController = _baseController;
            _mLstTaskMediaMappings = new ObservableCollection<TaskMediaMappingBO>();
            sequentialInspection = activity as SequentialInspectionProcess;
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
        }

        /// <summary>
        /// Saves the controller's has-changed flag before wiring the views and restores it
        /// afterwards, so setup does not mark the record as edited. The record is re-read from the
        /// controller so the view binds to its current record.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            bool currentState = baseController.GetHasChangedFromBaseController();
            view = inflater.Inflate(Resource.Layout.layout_secsys_photos, null);
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            FindAllViewID();
            OnClickOfAddPhotoBtn();
            DataContainer.baseController = baseController;
            baseController.UpdateHasChanged(currentState);
            return view;
        }

        /// <summary>
        /// Looks up every view and copies the numbered fields into the three slot arrays, where
        /// index 0 is slot 1. Click and long-click handlers are attached only when the record is
        /// not published, so a published record's photos react to no touches. The checkbox handler
        /// is attached in every case.
        /// </summary>
        public void FindAllViewID()
        {
            addphotos = view.FindViewById<Button>(Resource.Id.btnaddPhotos);
            checkboxNoPhotosAFP = view.FindViewById<CheckBox>(Resource.Id.chk_nophotos);

            relativeLayout1 = view.FindViewById<RelativeLayout>(Resource.Id.rL1);
            relativeLayout2 = view.FindViewById<RelativeLayout>(Resource.Id.rL2);
            relativeLayout3 = view.FindViewById<RelativeLayout>(Resource.Id.rL3);
            relativeLayout4 = view.FindViewById<RelativeLayout>(Resource.Id.rL4);
            relativeLayout5 = view.FindViewById<RelativeLayout>(Resource.Id.rL5);
            relativeLayout6 = view.FindViewById<RelativeLayout>(Resource.Id.rL6);
            imgSelected1 = view.FindViewById<ImageView>(Resource.Id.img_slcted_icon1);
            imgSelected2 = view.FindViewById<ImageView>(Resource.Id.img_slcted_icon2);
            imgSelected3 = view.FindViewById<ImageView>(Resource.Id.img_slcted_icon3);
            imgSelected4 = view.FindViewById<ImageView>(Resource.Id.img_slcted_icon4);
            imgSelected5 = view.FindViewById<ImageView>(Resource.Id.img_slcted_icon5);
            imgSelected6 = view.FindViewById<ImageView>(Resource.Id.img_slcted_icon6);

            img1 = view.FindViewById<ImageView>(Resource.Id.imgview1);
            img2 = view.FindViewById<ImageView>(Resource.Id.imgview2);
            img3 = view.FindViewById<ImageView>(Resource.Id.imgview3);
            img4 = view.FindViewById<ImageView>(Resource.Id.imgview4);
            img5 = view.FindViewById<ImageView>(Resource.Id.imgview5);
            img6 = view.FindViewById<ImageView>(Resource.Id.imgview6);
            representationalPhoto1 = view.FindViewById<ImageView>(Resource.Id.imgreprphoto);

            relativesLayouts[0] = relativeLayout1; relativesLayouts[1] = relativeLayout2; relativesLayouts[2] = relativeLayout3; relativesLayouts[3] = relativeLayout4; relativesLayouts[4] = relativeLayout5; relativesLayouts[5] = relativeLayout6;
            images[0] = img1; images[1] = img2; images[2] = img3; images[3] = img4; images[4] = img5; images[5] = img6;
            selectedTickImages[0] = imgSelected1; selectedTickImages[1] = imgSelected2; selectedTickImages[2] = imgSelected3; selectedTickImages[3] = imgSelected4; selectedTickImages[4] = imgSelected5; selectedTickImages[5] = imgSelected6;

            if (!sM_IR_InspectionRecords.IsPublished)
            {
                for (int i = 0; i < 6; i++)
                {
                    OnLongClickOfPhotos(i);
                    OnClickOfPhotos(i);
                }
            }
            checkboxNoPhotosAFP.CheckedChange += CheckChangedEvent;
        }

        public override View GetView()
        {
            return view;
        }

        /// <summary>
        /// Order matters: the checkbox is synced from the record before ReloadLayout, because
        /// LoadImagesToIR reads checkboxNoPhotosAFP.Checked to decide whether adding is allowed.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            var currentState = baseController.GetHasChangedFromBaseController();
            bool photoDaggerClickedState = baseController.hasMediaChanged;
            EditModeCheckBoxMethod();
            ReloadLayout();

            // The image views are not yet measured at this point, so the square sizing runs 100 ms
            // later. Each filled slot's height is set to its measured width; for example, 240 px
            // wide gives 240 px high.
            Handler handler = new Handler();
            Action runnerable = () =>
            {
                if (_mLstTaskMediaMappings != null)
                    for (int i = 0; i < _mLstTaskMediaMappings.Count; i++)
                    {
                        var width = images[i].MeasuredWidth;
                        images[i].LayoutParameters.Height = width;
                        images[i].RequestLayout();
                    }
            };
            handler.PostDelayed(runnerable, 100);
            // Published records are read-only: the add button and checkbox are turned off after
            // the grid has been built.
            if (sM_IR_InspectionRecords.IsPublished)
            {
                DisableAllFields();
            }
            // Drops any selection left over from before the pause.
            OnBackBtnClick();
            //For Multiple photo Delete in First Edit
            if (sequentialInspection != null)
            {
                // Reports a selection count of zero to the activity.
                sequentialInspection.DeletePhotoFromIR(this, 0);
            }
            UpdatePhotosHeader();
            // Restoring both flags undoes the change that ReloadLayout caused through
            // LoadImagesToIR, whose AddedOrRemovedPhotos sets hasMediaChanged.
            baseController.UpdateHasChanged(currentState);
            baseController.hasMediaChanged = photoDaggerClickedState;
            // Set last, so that CheckChangedEvent ignores the checkbox updates made above from the
            // record's flags.
            isResumeCalled = true;
        }

        /// <summary>
        /// Three header states are checked in order. With photos it shows the count, for example
        /// three mappings give "(3)". With no photos but the no-photos flag set, it hides both
        /// views. Otherwise it shows the dagger marker. It does nothing when either header view is
        /// missing.
        /// </summary>
        private void UpdatePhotosHeader()
        {
            if (photoDaggerView != null && photoNotesCountView != null)
            {
                if (sM_IR_InspectionRecords.TaskMediaMapping != null && sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                {
                    photoDaggerView.Visibility = ViewStates.Gone;
                    photoNotesCountView.Visibility = ViewStates.Visible;
                    photoNotesCountView.Text = "(" + sM_IR_InspectionRecords.TaskMediaMapping.Count.ToString() + ")";
                }
                else if (sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault())
                {
                    photoDaggerView.Visibility = ViewStates.Gone;
                    photoNotesCountView.Visibility = ViewStates.Gone;
                }
                else
                {
                    photoDaggerView.Visibility = ViewStates.Visible;
                    photoNotesCountView.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Hides all six slots and the representative-photo marker and drops the local list, then
        /// rebuilds from the record. With photos, the record's list is replaced by a copy sorted so
        /// representative photos come first (OrderByDescending puts true before false, and LINQ
        /// ordering is stable), and the local list points to that same copy. Without photos and
        /// without the no-photos flag, adding is re-enabled, and the camera is turned on only while
        /// the row is visible to the user.
        /// </summary>
        private void ReloadLayout()
        {
            if (addphotos != null)
            {
                // Undoes the Clickable = false that the add-photo handler sets when it is tapped.
                addphotos.Clickable = true;
            }
            if (relativesLayouts[0] != null)
            {
                relativesLayouts[0].Visibility = ViewStates.Gone;
            }
            if (relativesLayouts[1] != null)
            {
                relativesLayouts[1].Visibility = ViewStates.Gone;
            }
            if (relativesLayouts[2] != null)
            {
                relativesLayouts[2].Visibility = ViewStates.Gone;
            }
            if (relativesLayouts[3] != null)
            {
                relativesLayouts[3].Visibility = ViewStates.Gone;
            }
            if (relativesLayouts[4] != null)
            {
                relativesLayouts[4].Visibility = ViewStates.Gone;
            }
            if (relativesLayouts[5] != null)
            {
                relativesLayouts[5].Visibility = ViewStates.Gone;
            }
            representationalPhoto1.Visibility = ViewStates.Gone;
            _mLstTaskMediaMappings = null;

            if (sM_IR_InspectionRecords.TaskMediaMapping != null && sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
            {
                sM_IR_InspectionRecords.TaskMediaMapping = new ObservableCollection<TaskMediaMappingBO>(sM_IR_InspectionRecords.TaskMediaMapping.OrderByDescending(x => x.MediaLibrary != null && x.MediaLibrary.ShipPartImage.IsReprPhoto.GetValueOrDefault()).ToList());
                _mLstTaskMediaMappings = sM_IR_InspectionRecords.TaskMediaMapping;


                LoadImagesToIR();
            }
            else
            {
                if (!sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault())
                {
                    addphotos.Enabled = true;

                    if (UserVisibleHint)
                    {
                        sequentialInspection.EnableCamera();
                    }
                }
            }
        }

        private void SetBitmapValue(int index)
        {
            if (_mLstTaskMediaMappings[index].MediaLibrary != null)
            {
                if (bmp[index] == null)
                {
                    var shipPartImageBO = _mLstTaskMediaMappings[index].MediaLibrary.ShipPartImage;
                    String fileName = System.IO.Path.GetFileName(shipPartImageBO.ImageLocalPath);
                    string FilePath = System.IO.Path.GetDirectoryName(shipPartImageBO.ImageLocalPath) + "/Thumbnails/" + fileName;
                    if (!System.IO.File.Exists(FilePath))
                    {
                        BitmapHelpers.createthumbnails(shipPartImageBO.ImageLocalPath);
                        FilePath = shipPartImageBO.ImageLocalPath;
                    }
                    bmp[index] = FilePath;
                }
                else
                {
                    var shipPartImageBO = _mLstTaskMediaMappings[index].MediaLibrary.ShipPartImage;
                    String fileName = System.IO.Path.GetFileName(shipPartImageBO.ImageLocalPath);
                    string FilePath = System.IO.Path.GetDirectoryName(shipPartImageBO.ImageLocalPath) + "/Thumbnails/" + fileName;
                    if (!System.IO.File.Exists(FilePath))
                    {
                        BitmapHelpers.createthumbnails(shipPartImageBO.ImageLocalPath);
                        FilePath = shipPartImageBO.ImageLocalPath;
                    }
                    bmp[index] = FilePath;
                }
            }
        }

        /// <summary>
        /// Tap handler for slot i. In selection mode it toggles the tapped photo's tick and its
        /// MediaObjectId in selectedImages, then reports the new count to the activity. Otherwise
        /// it opens LinkedImagesActivity with the slot index as "ImageRes" plus the BaseFragment
        /// position flags. The slot index comes from the view's Tag, which LoadImagesToIR sets.
        /// </summary>
        private void OnClickOfPhotos(int i)
        {
            images[i].Click += (object sender, EventArgs e) =>
            {
                ImageView imageView = (ImageView)sender;
                if (isSelected && selectedImages.Count > 0)
                {
                    if (selectedImages.Contains(_mLstTaskMediaMappings[(int)imageView.Tag].MediaObjectId))
                    {
                        selectedTickImages[(int)imageView.Tag].Visibility = ViewStates.Gone;
                        selectedImages.Remove(_mLstTaskMediaMappings[(int)imageView.Tag].MediaObjectId);
                        sequentialInspection.DeletePhotoFromIR(this, selectedImages.Count);
                    }
                    else
                    {
                        selectedTickImages[(int)imageView.Tag].Visibility = ViewStates.Visible;
                        selectedImages.Add(_mLstTaskMediaMappings[(int)imageView.Tag].MediaObjectId);

                        // To multiple photo delete in Edit case
                        sequentialInspection.DeletePhotoFromIR(this, selectedImages.Count);
                    }
                }
                else
                {
                    DataContainer.baseController = baseController;
                    var fragmentId = GetString(Resource.String.LINKED_IMAGES_PROCESS_PHOTOS);
                    var intent = new Intent(activity, typeof(LinkedImagesActivity));
                    intent.PutExtra("FragmentId", fragmentId);
                    intent.PutExtra("ImageRes", i);
                    intent.PutExtra("ISHULL", BaseFragment.isHull);
                    intent.PutExtra("ISTANK", BaseFragment.isTank);
                    intent.PutExtra("ISOTHERPOSItions", BaseFragment.isOtherPositions);
                    intent.PutExtra(GetString(Resource.String.IS_NON_SPEC_CCS), BaseFragment.isNonSpecCCS);
                    activity.StartActivity(intent);
                }
                // Leaving selection mode once the last tick is removed makes the next tap open the
                // photo instead of selecting it.
                if (selectedImages == null || selectedImages.Count == 0)
                {
                    isSelected = false;
                }
            };
        }

        /// <summary>
        /// A long click only starts selection mode: it ticks the pressed photo and records it.
        /// Later long clicks during selection are ignored, and further photos are added by tapping.
        /// </summary>
        private void OnLongClickOfPhotos(int i)
        {
            images[i].LongClick += (object sender, View.LongClickEventArgs e) =>
            {
                ImageView imageView = (ImageView)sender;
                if (selectedImages == null)
                {
                    selectedImages = new List<long?>();
                }

                if (!isSelected)
                {
                    isSelected = true;
                    selectedTickImages[(int)imageView.Tag].Visibility = ViewStates.Visible;
                    selectedImages.Add(_mLstTaskMediaMappings[(int)imageView.Tag].MediaObjectId);

                    // To multiple photo delete in Edit case
                    sequentialInspection.DeletePhotoFromIR(this, selectedImages.Count);
                }
            };
        }

        /// <summary>
        /// Checking no-photos notifies the activity, hides every filled slot, flags each photo's
        /// MediaLibrary as deleted, and empties the list, which is also the record's list. It then
        /// disables adding and sets NoPhotoAvailable. Unchecking only re-enables adding and clears
        /// the flag; the removed photos do not come back.
        /// </summary>
        private void CheckChangedEvent(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (isResumeCalled)
            {
                if (checkboxNoPhotosAFP.Checked)
                {
                    sequentialInspection.noPhotosclicked();
                    if (_mLstTaskMediaMappings != null)
                    {
                        for (int i = 0; i < _mLstTaskMediaMappings.Count; i++)
                        {
                            relativesLayouts[i].Visibility = ViewStates.Gone;
                            bmp[i] = null;
                            if (_mLstTaskMediaMappings[i].MediaLibrary != null)
                                _mLstTaskMediaMappings[i].MediaLibrary.IsDeleted = true;
                        }
                        _mLstTaskMediaMappings.Clear();
                    }
                    addphotos.Enabled = false;

                    if (UserVisibleHint)
                    {
                        sequentialInspection.DisableCamera();
                    }
                    sM_IR_InspectionRecords.NoPhotoAvailable = true;
                }
                else
                {
                    addphotos.Enabled = true;
                    if (UserVisibleHint)
                    {
                        sequentialInspection.EnableCamera();
                    }
                    sM_IR_InspectionRecords.NoPhotoAvailable = false;
                }
                UpdatePhotosHeader();
                DataContainer.isNotObserved_Ckd_Unckd = false;
                DataContainer.baseController = baseController;
            }
        }

        /// <summary>
        /// Fills slot i with mapping i, tags the view with i for the click handlers, and tracks
        /// whether any mapping is flagged as representative. It expects _mLstTaskMediaMappings to
        /// be non-null and to hold at most six items, since the view arrays have six slots.
        /// </summary>
        public void LoadImagesToIR()
        {
            bool isReprPhoto = false;

            for (int i = 0; i < _mLstTaskMediaMappings.Count; i++)
            {
                SetBitmapValue(i);
                if (_mLstTaskMediaMappings[i].MediaLibrary != null)
                {
                    if (_mLstTaskMediaMappings[i].MediaLibrary.ShipPartImage.IsReprPhoto.GetValueOrDefault())
                    {
                        representationalPhoto1.Visibility = ViewStates.Visible;
                        isReprPhoto = true;
                    }
                }
                images[i].SetImageURI(Android.Net.Uri.Parse(bmp[i]));
                images[i].Tag = i;
                relativesLayouts[i].Visibility = ViewStates.Visible;
                images[i].SetScaleType(ImageView.ScaleType.CenterCrop);
            }
            // Adding stays allowed up to five photos. With 6 mappings (Count > 5), or with
            // no-photos checked, the button and camera are disabled.
            if (_mLstTaskMediaMappings.Count > 5 || checkboxNoPhotosAFP.Checked)
            {
                addphotos.Enabled = false;
                if (UserVisibleHint)
                {
                    sequentialInspection.DisableCamera();
                }
            }
            else
            {
                addphotos.Enabled = true;
                if (UserVisibleHint)
                {
                    sequentialInspection.EnableCamera();
                }
            }
            AddedOrRemovedPhotos();
            // If no photo is flagged representative, the first one becomes so. The marker is shown
            // even when that mapping has no MediaLibrary to flag.
            if (!isReprPhoto)
            {
                if (_mLstTaskMediaMappings.Count > 0)
                {
                    if (_mLstTaskMediaMappings[0].MediaLibrary != null)
                    {
                        _mLstTaskMediaMappings[0].MediaLibrary.ShipPartImage.IsReprPhoto = true;
                    }
                    representationalPhoto1.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Makes the button unclickable at once. It then either shows the maximum-photos error when
        /// six photos are present, or opens UnlinkedImagesActivity with every position flag false
        /// and DataContainer.isComingFromIR set. ReloadLayout restores clickability.
        /// </summary>
        private void OnClickOfAddPhotoBtn()
        {
            addphotos.Click += (object sender, EventArgs e) =>
            {

                addphotos.Clickable = false;
                DataContainer.baseController = baseController;
                if (_mLstTaskMediaMappings != null && _mLstTaskMediaMappings.Count >= 6)
                {
                    DialogViews dialogViews = new DialogViews(activity);
                    dialogViews.ShowError(activity.GetString(Resource.String.INPROCESS_MAX_PHOTO_VALIDATION), false);
                }
                else
                {
                    DataContainer.isComingFromIR = true;
                    var intent = new Intent(activity, typeof(UnlinkedImagesActivity));
                    intent.PutExtra("ISHULL", false);
                    intent.PutExtra("ISTANK", false);
                    intent.PutExtra("ISOTHERPOSItions", false);
                    intent.PutExtra(GetString(Resource.String.IS_NON_SPEC_CCS), false);
                    StartActivity(intent);
                }
            };
        }

        /// <summary>
        /// Copies ReworkNoPhotoAvailable when _mIsRework is set, otherwise NoPhotoAvailable; a null
        /// flag counts as unchecked. The add button's enabled state follows the checkbox.
        /// </summary>
        private void EditModeCheckBoxMethod()
        {
            if (_mIsRework)
            {
                checkboxNoPhotosAFP.Checked = sM_IR_InspectionRecords.ReworkNoPhotoAvailable.GetValueOrDefault();
            }
            else
            {
                checkboxNoPhotosAFP.Checked = sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault();
            }
            if (checkboxNoPhotosAFP.Checked)
            {
                addphotos.Enabled = false;
            }
            else
            {
                addphotos.Enabled = true;
            }
        }

        /// <summary>
        /// Deletes the selected photos. Each selected MediaObjectId is looked up; its mapping is
        /// queued in deleteTaskMedia, its MediaLibrary is flagged as deleted, and it is removed
        /// from the list shared with the record. The loop always consumes selectedImages[0], so ids
        /// with no matching mapping are dropped too. For example, selecting 7 and 9 out of 7, 8, 9
        /// leaves 8 in slot 0 after the rebuild. It expects selectedImages and the local list to be
        /// non-null, as they are after a long click.
        /// </summary>
        public override void DeleteRowData()
        {
            // Clears the per-slot paths; ReloadLayout fills them again only for the photos that
            // remain.
            bmp[0] = string.Empty;
            bmp[1] = string.Empty;
            bmp[2] = string.Empty;
            bmp[3] = string.Empty;
            bmp[4] = string.Empty;
            bmp[5] = string.Empty;
            if (deleteTaskMedia == null)
            {
                deleteTaskMedia = new List<TaskMediaMappingBO>();
            }
            while (selectedImages.Count > 0)
            {
                var _taskMediaMappingBO = _mLstTaskMediaMappings.FirstOrDefault(r => r.MediaObjectId == selectedImages[0]);
                if (_taskMediaMappingBO != null)
                {
                    deleteTaskMedia.Add(_taskMediaMappingBO);
                    if (_taskMediaMappingBO.MediaLibrary != null)
                        _taskMediaMappingBO.MediaLibrary.IsDeleted = true;
                    _mLstTaskMediaMappings.Remove(_taskMediaMappingBO);
                }
                selectedImages.RemoveAt(0);
            }
            // Ticks are hidden and selection mode ends before the grid is rebuilt, since slot
            // positions shift after removals.
            selectedTickImages[0].Visibility = ViewStates.Gone;
            selectedTickImages[1].Visibility = ViewStates.Gone;
            selectedTickImages[2].Visibility = ViewStates.Gone;
            selectedTickImages[3].Visibility = ViewStates.Gone;
            selectedTickImages[4].Visibility = ViewStates.Gone;
            selectedTickImages[5].Visibility = ViewStates.Gone;
            isSelected = false;
            UpdatePhotosHeader();
            ReloadLayout();
            AddedOrRemovedPhotos();
        }

        /// <summary>
        /// Cancels selection mode without deleting anything: it empties the selection and hides all
        /// six ticks.
        /// </summary>
        public override void OnBackBtnClick()
        {
            if (selectedImages != null)
            {
                selectedImages.Clear();
            }
            selectedTickImages[0].Visibility = ViewStates.Gone;
            selectedTickImages[1].Visibility = ViewStates.Gone;
            selectedTickImages[2].Visibility = ViewStates.Gone;
            selectedTickImages[3].Visibility = ViewStates.Gone;
            selectedTickImages[4].Visibility = ViewStates.Gone;
            selectedTickImages[5].Visibility = ViewStates.Gone;
            isSelected = false;
        }

        private void DisableAllFields()
        {
            addphotos.Enabled = false;
            checkboxNoPhotosAFP.Enabled = false;
        }
        /// <summary>
        /// Stops CheckChangedEvent from acting until the next OnResume has finished.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            isResumeCalled = false;
        }
        /// <summary>
        /// Sets hasMediaChanged only when the controller is a SecondarySystem_SP_AController or a
        /// SecondarySystem_FI_Controller; for any other controller the flag is left as it is.
        /// </summary>
        private void AddedOrRemovedPhotos()
        {
            SecondarySystem_SP_AController h = baseController as SecondarySystem_SP_AController;
            if (h != null)
            {
                baseController.hasMediaChanged = true;
            }
            else
            {
                SecondarySystem_FI_Controller f = baseController as SecondarySystem_FI_Controller;
                if (f != null)
                {
                    baseController.hasMediaChanged = true;
                }
            }
        }

        /// <summary>
        /// Empty override: nothing happens when the row becomes visible.
        /// </summary>
        public override void OnScreenVisible()
        {
        }

        /// <summary>
        /// Empty override; this row removes photos in DeleteRowData.
        /// </summary>
        public override void DeletePhoto()
        {
        }
    }
}
