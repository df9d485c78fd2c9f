/*
 * Shows up to three photos linked to an inspection record in a row, and lets the user add photos,
 * open the linked photos, long-press to pick photos for deletion, or tick a "no photos" box.
 * OnCreateView inflates the layout and wires every handler. OnResume syncs the checkbox, then
 * ReloadLayout rebuilds _mLstTaskMediaMappings from the record's TaskMediaMapping and
 * LoadImagesToIR fills the three slots from it. The shown list, photoPaths, the slot views and
 * each image's Tag share one index, while selectedImages holds the MediaObjectIds picked by
 * long-press and is consumed by DeleteRowData. Header badges live in static views on BaseFragment
 * and are refreshed through UpdatePhotosHeader after each change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using Exception = System.Exception;

namespace Sitemaster.Droid.UI.Row
{
	/// <summary>
	/// A BaseRow whose shown photos depend on the controller type and, for final inspection, on
	/// whether the activity is in rework mode.
	/// </summary>
	public class RowPhotos : BaseRow
    {
		Activity activity;
		View view;
		public BaseController baseController;
		public InspectionRecordBO sM_IR_InspectionRecords;
		CheckBox checkboxNoPhotosAFP;
		Button addphotos;
		bool isSelected;
		RelativeLayout relativeLayout1, relativeLayout2, relativeLayout3;
        ImageView img1, img2, img3;
        ImageView imgSelected1, imgSelected2, imgSelected3;
		/// <summary>
		/// MediaObjectIds of the ticked photos, in the order they were ticked; it stays null until
		/// the first long-press creates it.
		/// </summary>
		public List<long?> selectedImages;

        /// <summary>
        /// Image path per slot, filled by SetBitmapValue; slot i matches entry i of
        /// _mLstTaskMediaMappings.
        /// </summary>
        public string[] photoPaths = new string[3] { string.Empty, string.Empty, string.Empty };
        RelativeLayout[] relativesLayouts = new RelativeLayout[3];
        ImageView[] images = new ImageView[3];
        ImageView[] selectedTickImages = new ImageView[3];
		/// <summary>
		/// Photos shown in the slots; outside final inspection this is the record's own
		/// TaskMediaMapping instance, so changing it changes the record.
		/// </summary>
		ObservableCollection<TaskMediaMappingBO> _mLstTaskMediaMappings;
        ImageView representationalPhoto1;
		/// <summary>
		/// True only from the end of OnResume until OnPause; CheckChangedEvent acts only while it
		/// is true.
		/// </summary>
		bool isResumeCalled;

        BaseFragment parentFragment;

		public RowPhotos()
        {
		}
        public RowPhotos(Activity _activity, BaseController _baseController, BaseFragment parentFragment = null)
        {
			this.parentFragment = parentFragment;
            activity = _activity;
            baseController = _baseController;
            _mLstTaskMediaMappings = new ObservableCollection<TaskMediaMappingBO>();
            sM_IR_InspectionRecords = baseController?.sM_IR_InspectionRecords;
            if (activity != null)
            {
                // Left unset when the activity is of another type; only OnResume checks it for
                // null before use.
                sequentialInspection = activity as SequentialInspectionProcess;
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The HasChanged flag is saved before setup and restored at the end, so wiring the
            // views is not counted as an edit.
            var valueHasChanged = baseController.GetHasChangedFromBaseController();
            view = inflater.Inflate(Resource.Layout.rowphotos, null);
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            FindAllViewID();
            OnClickOfAddPhotoBtn();
            DataContainer.baseController = baseController;
            baseController.UpdateHasChanged(valueHasChanged);
            return view;
        }
        /// <summary>
        /// Binds the slot views into the three index-aligned arrays so the other methods can reach
        /// any slot by index, then attaches the per-slot click handlers and the checkbox handler.
        /// </summary>
        public void FindAllViewID()
        {
            addphotos = view.FindViewById<Button>(Resource.Id.addphotos_secsys);
            checkboxNoPhotosAFP = view.FindViewById<CheckBox>(Resource.Id.checkbox_noPhotos);
            relativeLayout1 = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout1);
            relativeLayout2 = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout2);
            relativeLayout3 = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout3);

            imgSelected1 = view.FindViewById<ImageView>(Resource.Id.img_selected_1);
            imgSelected2 = view.FindViewById<ImageView>(Resource.Id.img_selected_2);
            imgSelected3 = view.FindViewById<ImageView>(Resource.Id.img_selected_3);

            img1 = view.FindViewById<ImageView>(Resource.Id.img_1);
            img2 = view.FindViewById<ImageView>(Resource.Id.img_2);
            img3 = view.FindViewById<ImageView>(Resource.Id.img_3);
            representationalPhoto1 = view.FindViewById<ImageView>(Resource.Id.representationalPhoto1_Apply);

            relativesLayouts[0] = relativeLayout1;
            relativesLayouts[1] = relativeLayout2;
            relativesLayouts[2] = relativeLayout3;

            images[0] = img1;
            images[1] = img2;
            images[2] = img3;

            selectedTickImages[0] = imgSelected1;
            selectedTickImages[1] = imgSelected2;
            selectedTickImages[2] = imgSelected3;

            for (int i = 0; i < 3; i++)
            {
                // Published records get no long-press handler, so they can never enter selection
                // mode; a plain tap still opens the linked photos.
                if (!sM_IR_InspectionRecords.IsPublished) // Remove edit if inspreciord is published already
                {
                    OnLongClickOfPhotos(i);
                }
                OnClickOfPhotos(i);
            }
            checkboxNoPhotosAFP.CheckedChange += CheckChangedEvent;
        }
		public override View GetView()
		{
			return view;
		}
		public override void OnResume()
        {
			base.OnResume();
			// HasChanged and hasMediaChanged are saved here and restored at the end, because
			// ReloadLayout calls LoadImagesToIR, which sets hasMediaChanged even when nothing was
			// added or removed.
			var valueHasChanged = baseController.GetHasChangedFromBaseController();
            var valueMediaHasChanged = baseController.hasMediaChanged;

            // Runs before ReloadLayout so that LoadImagesToIR sees the checkbox state of the
            // current mode when it enables or disables adding.
            EditModeCheckBoxMethod();
			ReloadLayout();
            if (sM_IR_InspectionRecords.IsPublished == true)
            {
                DisableAllFields();
            }
            UpdatePhotosHeader();
            OnBackBtnClick();
            if (sequentialInspection != null)
            {
                // Reports a selection count of zero, matching OnBackBtnClick having just cleared
                // any selection.
                sequentialInspection.DeletePhotoFromIR(this, 0);
            }
            baseController.UpdateHasChanged(valueHasChanged);
            baseController.hasMediaChanged = valueMediaHasChanged;
            // Set last, so that the checkbox changes made above from the record's flags are not
            // taken by CheckChangedEvent as the user's.
            isResumeCalled = true;
        }
        /// <summary>
        /// Chooses which static header views to show: the count badge when the current mode has
        /// photos, nothing when the mode's no-photo flag is set, and otherwise the empty-photo
        /// marker. For example, in final inspection outside rework, with two non-rework mappings
        /// and one rework mapping, the badge reads "(2)".
        /// </summary>
        private void UpdatePhotosHeader()
        {
            // The header views are static on BaseFragment and may not exist yet; in that case
            // nothing is updated.
            if (BaseFragment.photoDaggerView != null && BaseFragment.photoNotesCountView != null)
            {
                if (baseController.GetType() == typeof(FinalInspectionController))
                {
                    // Outside rework, final inspection counts only mappings whose Rework is not
                    // true, so a null Rework counts too.
                    if (!sequentialInspection._mIsRework)
                    {
                        if (sM_IR_InspectionRecords.TaskMediaMapping != null)
                        {
                            var mediaList = sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework != true).Count();
                            if (mediaList > 0)
                            {
                                BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                                BaseFragment.redDot.Visibility = ViewStates.Gone;
                                BaseFragment.photoNotesCountView.Visibility = ViewStates.Visible;
                                BaseFragment.photoNotesCountView.Text = "(" + sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework != true).Count().ToString() + ")";
                            }
                            else
                            {
                                if (sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault())
                                {
                                    BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                                    BaseFragment.redDot.Visibility = ViewStates.Gone;
                                    BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    BaseFragment.photoDaggerView.Visibility = ViewStates.Visible;
                                    BaseFragment.redDot.Visibility = ViewStates.Visible;
                                    BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                                }
                            }

                        }
                        else
                        {
                            if (sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault())
                            {
                                BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                                BaseFragment.redDot.Visibility = ViewStates.Gone;
                                BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                BaseFragment.photoDaggerView.Visibility = ViewStates.Visible;
                                BaseFragment.redDot.Visibility = ViewStates.Visible;
                                BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                            }
                        }
                    }
                    else
                    {

                        // In rework the rework flag is checked before the photos; the red dot
                        // stays hidden on every rework path, even when no photos exist.
                        if (sM_IR_InspectionRecords.ReworkNoPhotoAvailable.HasValue && sM_IR_InspectionRecords.ReworkNoPhotoAvailable.GetValueOrDefault())
                        {
                            BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                            BaseFragment.redDot.Visibility = ViewStates.Gone;
                            BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            if (sM_IR_InspectionRecords.TaskMediaMapping != null)
                            {
                                var mediaList = sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework == true).Count();
                                if (mediaList > 0)
                                {
                                    BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                                    BaseFragment.redDot.Visibility = ViewStates.Gone;
                                    BaseFragment.photoNotesCountView.Visibility = ViewStates.Visible;
                                    BaseFragment.photoNotesCountView.Text = "(" + sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework == true).Count().ToString() + ")";
                                }
                                else
                                {
                                    BaseFragment.photoDaggerView.Visibility = ViewStates.Visible;
                                    BaseFragment.redDot.Visibility = ViewStates.Gone;
                                    BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                                }

                            }
                            else
                            {
                                BaseFragment.photoDaggerView.Visibility = ViewStates.Visible;
                                BaseFragment.redDot.Visibility = ViewStates.Gone;
                                BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                            }
                        }
                    }
                }
                else
                {
                    // Other controllers count every mapping, with no rework split.
                    if (sM_IR_InspectionRecords.TaskMediaMapping != null && sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                    {
                        BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                        BaseFragment.redDot.Visibility = ViewStates.Gone;
                        BaseFragment.photoNotesCountView.Visibility = ViewStates.Visible;
                        BaseFragment.photoNotesCountView.Text = "(" + sM_IR_InspectionRecords.TaskMediaMapping.Count.ToString() + ")";
                    }
                    else
                    {
                        if (sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault())
                        {
                            BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                            BaseFragment.redDot.Visibility = ViewStates.Gone;
                            BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            BaseFragment.photoDaggerView.Visibility = ViewStates.Visible;
                            BaseFragment.redDot.Visibility = ViewStates.Visible;
                            BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Rebuilds the shown list from the record each time: it hides all slots and clears the
        /// list, then refills and redraws them through LoadImagesToIR when the record has photos,
        /// or re-enables adding when it has none. Any exception is written to the console and the
        /// rest of the method is skipped.
        /// </summary>
        void ReloadLayout()
        {
            try
            {

                if (addphotos != null)
                {
                    // Undoes the Clickable = false set by the add button's tap, so the button
                    // works again after returning from the picker.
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
                representationalPhoto1.Visibility = ViewStates.Gone;
                // Stays null when the record has no mappings, which is why CheckChangedEvent and
                // the add button check it for null.
                _mLstTaskMediaMappings = null;
                if (sM_IR_InspectionRecords.TaskMediaMapping != null && sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                {
                    // Ordering by a bool puts true first, so the representative photo moves to the
                    // front and to slot 0. OrderByDescending is stable, so for example [A,
                    // B(repr), C] becomes [B, A, C]. The record's collection is replaced with the
                    // reordered one.
                    sM_IR_InspectionRecords.TaskMediaMapping = new ObservableCollection<TaskMediaMappingBO>(sM_IR_InspectionRecords.TaskMediaMapping.OrderByDescending(x => x.MediaLibrary != null && x.MediaLibrary.ShipPartImage.IsReprPhoto == true).ToList());
                    if (baseController.GetType() != typeof(FinalInspectionController))
                    {
                        // Taken by reference, not copied, so removals from the shown list also
                        // remove from the record.
                        _mLstTaskMediaMappings = sM_IR_InspectionRecords.TaskMediaMapping;
                    }
                    else
                    {
                        // Final inspection shows only non-rework photos outside rework and only
                        // rework photos in rework; each filtered list is a new collection apart
                        // from the record.
                        if (!sequentialInspection._mIsRework)
                        {
                            _mLstTaskMediaMappings = new ObservableCollection<TaskMediaMappingBO>
                                    (
                                    sM_IR_InspectionRecords.TaskMediaMapping.Where(mediaList => mediaList.Rework != true).ToList()
                                    );
                        }
                        else
                        {
                            _mLstTaskMediaMappings = new ObservableCollection<TaskMediaMappingBO>
                                    (
                                    sM_IR_InspectionRecords.TaskMediaMapping.Where(mediaList => mediaList.Rework == true).ToList()
                                    );
                        }
                    }
                    LoadImagesToIR();

                }
                else
                {
                    // With no photos, adding is re-enabled only if the no-photo flag for the
                    // current mode is unset; the camera is enabled only while this row is visible
                    // to the user.
                    if ((sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault() == false && sequentialInspection._mIsRework == false)
                    || (sequentialInspection._mIsRework == true && sM_IR_InspectionRecords.ReworkNoPhotoAvailable.GetValueOrDefault() == false))
                    {
                        addphotos.Enabled = true;
                        if (UserVisibleHint)
                        {
                            sequentialInspection.EnableCamera();
                        }
                    }
                }
                // Runs last, so a NoSurvey record outside rework ends with adding disabled even
                // where the steps above enabled it.
                IsIRNoSurvey();
            }
            catch (Exception e) { System.Console.WriteLine(e.Message + e.StackTrace); }
        }
        /// <summary>
        /// NoSurvey forces "no photos" on, in the record too, and locks the checkbox and adding, but
        /// only outside rework; photos the record already holds stay. Rework always follows its
        /// own flag and leaves the box editable.
        /// </summary>
        void IsIRNoSurvey()
        {
            if (sM_IR_InspectionRecords.NoSurvey == true && !sequentialInspection._mIsRework)
            {
                checkboxNoPhotosAFP.Checked = true;
                checkboxNoPhotosAFP.Enabled = false;
                addphotos.Enabled = false;
                sM_IR_InspectionRecords.NoPhotoAvailable = true;
            }
            else
            {
                if (!sequentialInspection._mIsRework)
                    checkboxNoPhotosAFP.Checked = sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault();
                else
                    checkboxNoPhotosAFP.Checked = sM_IR_InspectionRecords.ReworkNoPhotoAvailable.GetValueOrDefault();
                checkboxNoPhotosAFP.Enabled = true;
            }

        }
        private void SetBitmapValue(int index)
        {
            if (_mLstTaskMediaMappings[index].MediaLibrary != null)
            {
			if (photoPaths[index] == null)
			{
                    var ShipPartImages = _mLstTaskMediaMappings[index].MediaLibrary.ShipPartImage;
                    var fileName = System.IO.Path.GetFileName(ShipPartImages.ImageLocalPath);
					var thumbnailPath = System.IO.Path.GetDirectoryName(ShipPartImages.ImageLocalPath) + "/" + "Thumbnails/" + fileName;

					if (!System.IO.File.Exists(thumbnailPath))
					{
						BitmapHelpers.createthumbnails(ShipPartImages.ImageLocalPath);
						thumbnailPath = ShipPartImages.ImageLocalPath;
					}

					photoPaths[index] = thumbnailPath;

                }
			else
			{
                    var ShipPartImages = _mLstTaskMediaMappings[index].MediaLibrary.ShipPartImage;
					var fileName = System.IO.Path.GetFileName(ShipPartImages.ImageLocalPath);
					var thumbnailPath = System.IO.Path.GetDirectoryName(ShipPartImages.ImageLocalPath) + "/" + "Thumbnails/" + fileName;

					if (!System.IO.File.Exists(thumbnailPath))
					{
						BitmapHelpers.createthumbnails(ShipPartImages.ImageLocalPath);
						thumbnailPath = ShipPartImages.ImageLocalPath;
					}

					photoPaths[index] = thumbnailPath;
				}
            } 

        }

        /// <summary>
        /// Sets hasMediaChanged on the seven controller types listed here; a controller of any
        /// other type is left unchanged.
        /// </summary>
        void AddedOrRemovedPhotos()
        {
			if (baseController is SurfacePrepController spController)
                spController.hasMediaChanged = true;
            else if (baseController is AFPController afpController)
                afpController.hasMediaChanged = true;
            else if (baseController is CCSController ccsController)
                ccsController.hasMediaChanged = true;
            else if (baseController is FWCController fwcController)
                fwcController.hasMediaChanged = true;
            else if (baseController is CoatApplyController coatApplyController)
                coatApplyController.hasMediaChanged = true;
            else if (baseController is CoatDryController coatDryController)
                coatDryController.hasMediaChanged = true;
            else if (baseController is FinalInspectionController finalController)
                finalController.hasMediaChanged = true;
        }
        /// <summary>
        /// A tap toggles the photo while selection mode is on, and otherwise opens
        /// LinkedImagesActivity for slot i. The image's Tag, set in LoadImagesToIR, maps the tapped
        /// view back to its entry in the shown list.
        /// </summary>
        void OnClickOfPhotos(int i)
        {
            images[i].Click += (object sender, EventArgs e) =>
            {
                ImageView img = (ImageView)sender;

                if (isSelected && selectedImages.Count > 0)
                {
                        bool isAlreadySelected = this.selectedImages.Contains(_mLstTaskMediaMappings[(int)img.Tag].MediaObjectId);
                    if (isAlreadySelected)
                    {
                        selectedTickImages[(int)img.Tag].Visibility = ViewStates.Gone;
                            selectedImages.Remove(_mLstTaskMediaMappings[(int)img.Tag].MediaObjectId);
                            // Each toggle passes the new selection count to the activity.
                            sequentialInspection.DeletePhotoFromIR(this, selectedImages.Count);
					}
					else
					{
						selectedTickImages[(int)img.Tag].Visibility = ViewStates.Visible;
                            selectedImages.Add(_mLstTaskMediaMappings[(int)img.Tag].MediaObjectId);
                            sequentialInspection.DeletePhotoFromIR(this, selectedImages.Count);
					}

				}
                else
                {
                    // The controller is shared through the static DataContainer for the activity
                    // that is about to start.
                    DataContainer.baseController = baseController;
                    string fragmentId = "Linked Photos";
                    Intent intent = new Intent(activity, typeof(LinkedImagesActivity));
                    intent.PutExtra("FragmentId", fragmentId);
                    intent.PutExtra("ImageRes", i);
						intent.PutExtra("IsRework", sequentialInspection._mIsRework);
                        intent.PutExtra("ISHULL", BaseFragment.isHull);
                        intent.PutExtra("ISTANK", BaseFragment.isTank);
                        intent.PutExtra("ISOTHERPOSItions", BaseFragment.isOtherPositions);
                        intent.PutExtra(GetString(Resource.String.ISNONSPECCCS), BaseFragment.isNonSpecCCS);
					activity.StartActivity(intent);
                }
                // Leaves selection mode once nothing is left ticked, so the next tap opens the
                // photo instead of selecting it.
                if (selectedImages == null || selectedImages.Count == 0)
                {
                    isSelected = false;
                }
            };
        }
        /// <summary>
        /// A long-press enters selection mode and ticks the pressed photo; further long-presses do
        /// nothing until the selection empties, and taps take over the toggling.
        /// </summary>
        void OnLongClickOfPhotos(int i)
        {
            images[i].LongClick += (object sender, View.LongClickEventArgs e) =>
            {
                ImageView img = (ImageView)sender;

                if (selectedImages == null)
                    selectedImages = new List<long?>();

                if (!isSelected)
                {
                    isSelected = true;
                    selectedTickImages[(int)img.Tag].Visibility = ViewStates.Visible;
                        selectedImages.Add(_mLstTaskMediaMappings[(int)img.Tag].MediaObjectId);
                        sequentialInspection.DeletePhotoFromIR(this, selectedImages.Count);
                }
            };
        }
        /// <summary>
        /// Handles the "no photos" box for the current mode. Changes made while isResumeCalled is
        /// false are ignored, so the box's own syncing in OnResume and IsIRNoSurvey changes
        /// nothing.
        /// </summary>
        void CheckChangedEvent(object sender, CheckBox.CheckedChangeEventArgs e)
        {
            if (!isResumeCalled)
                return;
            if (checkboxNoPhotosAFP.Checked)
            {
                sequentialInspection.noPhotosclicked();
                if (_mLstTaskMediaMappings != null)
                {

                    // Every shown photo is marked deleted and its slot hidden; the loop indexes
                    // the three-slot arrays by list position.
                    for (int i = 0; i < _mLstTaskMediaMappings.Count; i++)
                    {
                        relativesLayouts[i].Visibility = ViewStates.Gone;
                        photoPaths[i] = string.Empty;
                            _mLstTaskMediaMappings[i].MediaLibrary.IsDeleted = true;
                    }
                    if (baseController.GetType() == typeof(FinalInspectionController))
                    {
                        // Final inspection works on a filtered copy, so each mapping has to be
                        // removed from the record explicitly; elsewhere the Clear below empties
                        // the record's list, since it is the same instance.
                        for (int i = 0; i < _mLstTaskMediaMappings.Count; i++)
                        {
                                sM_IR_InspectionRecords.TaskMediaMapping.Remove(_mLstTaskMediaMappings[i]);
                        }
                    }
                    else
                    {
                        sM_IR_InspectionRecords.NoPhotoAvailable = true;
                    }
                    _mLstTaskMediaMappings.Clear();
                }
                addphotos.Enabled = false;
                if (UserVisibleHint)
                {
                    sequentialInspection.DisableCamera();
                }
                // The no-photo flag set is the one for the current mode; the rework flag is
                // changed only in rework.
                if (!sequentialInspection._mIsRework)
                {
                    sM_IR_InspectionRecords.NoPhotoAvailable = true;
                }
                else
                {
                    sM_IR_InspectionRecords.ReworkNoPhotoAvailable = true;
                }
            }
            else
            {
                addphotos.Enabled = true;
                if (UserVisibleHint)
                {
                    sequentialInspection.EnableCamera();
                }
                if (sequentialInspection._mIsRework)
                {
                    sM_IR_InspectionRecords.ReworkNoPhotoAvailable = false;
                }
                else
                {
                    sM_IR_InspectionRecords.NoPhotoAvailable = false;
                }
            }
            UpdatePhotosHeader();
            // The static DataContainer flag is reset after every change to the box, whether ticked
            // or unticked.
            DataContainer.isNotObserved_Ckd_Unckd = false;
            DataContainer.baseController = baseController;
            UpdateHeaderFromParentFragment();
        }
        /// <summary>
        /// Asks the parent fragment to redraw its header. The type must match exactly, so a
        /// subclass of these fragments is not updated, and any exception is ignored.
        /// </summary>
        public void UpdateHeaderFromParentFragment()
        {
            try
            {
				if (parentFragment != null && parentFragment.GetType() == typeof(FinalInspection))
                    (parentFragment as FinalInspection).UpdateCustomHeader();
                else if (parentFragment != null && parentFragment.GetType() == typeof(CoatDry))
                    (parentFragment as CoatDry).UpdateCustomHeader();
                else if (parentFragment != null && parentFragment.GetType() == typeof(CoatApply))
                    (parentFragment as CoatApply).UpdateCustomHeader();
                else if (parentFragment != null && parentFragment.GetType() == typeof(SurfacePrep))
                    (parentFragment as SurfacePrep).UpdateCustomHeader();
                else if (parentFragment != null && parentFragment.GetType() == typeof(CCS))
                    (parentFragment as CCS).UpdateCustomHeader();
                else if (parentFragment != null && parentFragment.GetType() == typeof(FWC))
                    (parentFragment as FWC).UpdateCustomHeader();
                else if (parentFragment != null && parentFragment.GetType() == typeof(AFP))
                    (parentFragment as AFP).UpdateCustomHeader();
            }
            catch(Exception)
            {}
        }
        /// <summary>
        /// Draws each shown mapping into its slot, then sets the add button and camera by photo
        /// count. With three photos (Count &gt; 2) or the box ticked, adding and the camera are
        /// disabled; a published record also disables the camera. It finally makes sure a
        /// representative photo exists.
        /// </summary>
        public void LoadImagesToIR()
        {
            bool reprPhotoFound = false;
            for (var i = 0; i < _mLstTaskMediaMappings.Count; i++)
            {
                SetBitmapValue(i);
                if (_mLstTaskMediaMappings[i].MediaLibrary != null)
                {
                    if (_mLstTaskMediaMappings[i].MediaLibrary.ShipPartImage.IsReprPhoto == true)
                    {
                        representationalPhoto1.Visibility = ViewStates.Visible;
                        reprPhotoFound = true;
                    }
                }
                images[i].SetImageURI(Android.Net.Uri.Parse(photoPaths[i]));
                // Stores the slot index that the tap and long-press handlers read back.
                images[i].Tag = i;
                relativesLayouts[i].Visibility = ViewStates.Visible;
                images[i].SetScaleType(ImageView.ScaleType.CenterCrop);
               
            }
            if (_mLstTaskMediaMappings.Count > 2 || checkboxNoPhotosAFP.Checked == true)
            {
                addphotos.Enabled = false;
            }
            else
            {
                addphotos.Enabled = true;
            }
            if ((_mLstTaskMediaMappings.Count > 2 && UserVisibleHint) || (checkboxNoPhotosAFP.Checked == true && UserVisibleHint) || sM_IR_InspectionRecords.IsPublished == true)
            {
                sequentialInspection.DisableCamera();
            }
            else     // allow for when this dialog fragment is visible & user can make edit to photo
            if (UserVisibleHint)
            {
                sequentialInspection.EnableCamera();
            }
            // Marks media as changed; OnResume restores the earlier value afterward, so a plain
            // reload on resume is not reported.
            AddedOrRemovedPhotos();

            // The list is ordered with the representative photo first, so if none is marked, the
            // first entry is marked representative in the model and the marker view is shown.
            if (!reprPhotoFound && _mLstTaskMediaMappings.Count > 0)
            {
                if (_mLstTaskMediaMappings[0].MediaLibrary != null)
                    _mLstTaskMediaMappings[0].MediaLibrary.ShipPartImage.IsReprPhoto = true;
                representationalPhoto1.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// The add button opens UnlinkedImagesActivity, unless three photos are already shown, in
        /// which case it shows a limit error instead.
        /// </summary>
        void OnClickOfAddPhotoBtn()
        {
            addphotos.Click += (a, b) =>
            {
               
                // Blocks repeat taps; only ReloadLayout restores it, so after the limit error the
                // button stays unclickable until the next reload.
                addphotos.Clickable = false;
                DataContainer.baseController = baseController;
				if (_mLstTaskMediaMappings != null && _mLstTaskMediaMappings.Count >= 3)
				{
                    DialogViews dv = new DialogViews(activity);
                    dv.ShowError(activity.GetString(Resource.String.ADDPHOTOS_PHOTOLIMIT_EXCEEDED), false);
                    return;
				}

                    // This static flag is set before starting the image picker.
                    DataContainer.isComingFromIR = true;

                    Intent newIntent = new Intent(activity, typeof(UnlinkedImagesActivity));
                    newIntent.PutExtra("ISHULL", BaseFragment.isHull);
                    newIntent.PutExtra("ISTANK", BaseFragment.isTank);
                    newIntent.PutExtra(GetString(Resource.String.ISOTHERPOSItions), BaseFragment.isOtherPositions);
                    newIntent.PutExtra(GetString(Resource.String.ISNONSPECCCS), BaseFragment.isNonSpecCCS);
                    if (baseController.GetType() == typeof(FinalInspectionController))
                    {
                        // ISREWORK is sent only for final inspection in rework mode; other cases
                        // send no such extra.
                        if (sequentialInspection._mIsRework)
                        {
                            newIntent.PutExtra("ISREWORK", sequentialInspection._mIsRework);
                        }
                    }
                    StartActivity(newIntent);
                
            };
        }
        /// <summary>
        /// Syncs the checkbox with the no-photo flag for the current mode. This fires
        /// CheckedChange, which OnResume's call ignores, as isResumeCalled is not yet true.
        /// </summary>
        void EditModeCheckBoxMethod()
        {
            if (!sequentialInspection._mIsRework)
                checkboxNoPhotosAFP.Checked = sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault();
            else
                checkboxNoPhotosAFP.Checked = sM_IR_InspectionRecords.ReworkNoPhotoAvailable.GetValueOrDefault();
            if (checkboxNoPhotosAFP.Checked == true)
            {
                addphotos.Enabled = false;
            }
            else
            {
                addphotos.Enabled = true;
            }
        }
        /// <summary>
        /// Deletes the ticked photos: each is marked deleted, removed from the shown list (and from
        /// the record in final inspection), and queued in the static
        /// RowSecsysPhotos.deleteTaskMedia list. The selection is then cleared and the row
        /// reloaded. Any exception stops the method without a message.
        /// </summary>
        public override void DeleteRowData()
        {
            try
            {
                photoPaths[0] = string.Empty;
                photoPaths[1] = string.Empty;
                photoPaths[2] = string.Empty;
                // The delete queue is shared and static, so entries added by other rows stay in
                // it.
                if (RowSecsysPhotos.deleteTaskMedia == null)
                    RowSecsysPhotos.deleteTaskMedia = new List<TaskMediaMappingBO>();

                while (selectedImages?.Count > 0)
                {

                    // Always handles the head of selectedImages; it is removed whether or not its
                    // mapping is still shown (ticking "no photos" clears the shown list).
                    var ImageToDelete = _mLstTaskMediaMappings.FirstOrDefault(r => r?.MediaObjectId == selectedImages[0]);
                    if (ImageToDelete != null)
                    {
                            ImageToDelete.MediaLibrary.IsDeleted = true;

                            if (baseController is FinalInspectionController)
                            {
                                sM_IR_InspectionRecords.TaskMediaMapping.Remove(ImageToDelete);
                            }
                            _mLstTaskMediaMappings.Remove(ImageToDelete);
                        RowSecsysPhotos.deleteTaskMedia.Add(ImageToDelete);
                    }
                    selectedImages.RemoveAt(0);
                }

                // Two or fewer photos left means there is room to add again; ReloadLayout then
                // sets the final state.
                if (_mLstTaskMediaMappings?.Count <= 2)
                {
                    addphotos.Enabled = true;
                }
                selectedTickImages[0].Visibility = ViewStates.Gone;
                selectedTickImages[1].Visibility = ViewStates.Gone;
                selectedTickImages[2].Visibility = ViewStates.Gone;
                isSelected = false;
                UpdatePhotosHeader();
                ReloadLayout();
                AddedOrRemovedPhotos();
            }
            catch(Exception) { }
        }
        /// <summary>
        /// Leaves selection mode: the ticked ids and tick marks are cleared, but no photo is
        /// deleted.
        /// </summary>
        public override void OnBackBtnClick()
        {
            if(selectedImages != null)
            selectedImages.Clear();
            selectedTickImages[0].Visibility = ViewStates.Gone;
            selectedTickImages[1].Visibility = ViewStates.Gone;
            selectedTickImages[2].Visibility = ViewStates.Gone;
            isSelected = false;
        }
        void DisableAllFields()
        {
            addphotos.Enabled = false;
            checkboxNoPhotosAFP.Enabled = false;
        }
        /// <summary>
        /// Clears isResumeCalled so that checkbox changes made before the next OnResume are not
        /// taken as the user's.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            isResumeCalled = false;
        }
        /// <summary>
        /// Each time the row becomes visible, any selection is dropped; only final inspection
        /// reloads here, as its shown photos depend on the rework mode.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if (menuVisible == true)
            {
                if (selectedImages != null)
                {
                    selectedImages.Clear();
                }
                for (int i = 0; i <= 2; i++)
                {
                    if (selectedTickImages[i] != null)
                    {
                        selectedTickImages[i].Visibility = ViewStates.Gone;
                    }
                }
                if (baseController is FinalInspectionController)
                    ReloadLayout();
                isSelected = false;
            }

        }

        public override void OnScreenVisible()
        {
           
        }

        public override void DeletePhoto()
        {
        }
    }
}
