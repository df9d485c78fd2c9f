/*
 * Base Android activity that other screens extend to share a header toolbar with a navigation
 * drawer, a camera button and photo import from the gallery. OnCreate prepares font scale,
 * controllers and the gallery picker launcher, and InitializeToolBar then wires the header views,
 * the drawer and the camera button, in that order. A camera shot goes from TakeAPicture through
 * the permission checks in CapaturePhoto to ShowCamera, which points the static _file at a new
 * JPEG. The result handlers read that file back, save it as an unlinked image and, when
 * DataContainer.isComingFromIR is set, attach it to the current inspection record's media mapping
 * list. Gallery picks go from RequestGalleryPermission to the system picker, then through a
 * background task that copies, compresses and saves each image, while the fouling helpers map
 * extent and dispersion values to a drawable name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Database;
using Android.Provider;
using Android.Graphics;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Runtime;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.AppCompat.App;
using Android.Content.PM;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using Environment = Android.OS.Environment;
using Google.Android.Material.Navigation;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Portrait-only activity. Subclasses inherit the toolbar, drawer, camera and import behaviour,
    /// and the class itself is the IActivityResultCallback for the gallery picker registered in
    /// OnCreate.
    /// </summary>
    [Android.App.Activity(Label = "BaseActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BaseActivity : AppCompatActivity, IUpdateScreen, IActivityResultCallback
    {



        private NavigationView _mNavigationView;
        /// <summary>
        /// Set by InitializeToolBar. OnBackPressed checks it for null, but HamburgerMenu_Click,
        /// OpenHamburgerMenu, CloseHamburgerMenu and CloseWorkstepProgress do not, so they need
        /// InitializeToolBar to have run on a layout that contains mainDrawer.
        /// </summary>
        public DrawerLayout _mMenuDrawer;

        /// <summary>
        /// Static, so every BaseActivity instance shares it. ShowCamera points it at the file the
        /// camera app will write, and whichever activity receives the result reads the photo back
        /// from it.
        /// </summary>
        public static Java.IO.File _file { get; set; }
        /// <summary>
        /// Media folder in the app-specific external files directory, set by
        /// CreateDirectoryForPictures. ShowCamera and both import routines create their files
        /// inside it, so InitializeCamera must have run first.
        /// </summary>
        public static Java.IO.File _dir { get; set; }
        public static bool notesClick { get; set; }
        /// <summary>
        /// Extent part of the fouling drawable name, with its first dot turned into an underscore.
        /// Null means no extent, which makes checkexdisp show the unspecified image.
        /// </summary>
        string extent1;
        /// <summary>
        /// Dispersion code (GEN, GENS, SCA, SPO or SPOG) that checkexdisp combines with extent1 to
        /// build the drawable name.
        /// </summary>
        string disp;
        Int32 drawableResourceId;

        private HLV_LLVController hLV_LLVController;
        private LoginController loginController;
        /// <summary>
        /// When true, TakeAPicture counts and limits rework photos and new mappings are tagged
        /// Rework = true. UpdatePhotosHeader also shows the rework count instead of the normal one.
        /// </summary>
        public bool _mIsRework;
        /// <summary>
        /// Photos that the count limit in TakeAPicture looks at. It is reset and rebuilt on each
        /// call.
        /// </summary>
        private ObservableCollection<TaskMediaMappingBO> _mListTaskMediaImages;
        public HamburgerMenuUtility hamburgerMenuUtility;
        private ProgressDialogViews progressDialogViews;

        /// <summary>
        /// Long-press capture mode. It skips the no-survey and no-photo checks in TakeAPicture, and
        /// it makes the result handlers save the record through AddPhotoController and clear
        /// DataContainer.isComingFromIR.
        /// </summary>
        public bool isLongPress;
        /// <summary>
        /// Marks that the camera was opened after a camera permission grant during a long press.
        /// Both result handlers clear it.
        /// </summary>
        public bool isPermissionLongPress;
        private Button menuButton;
        /// <summary>
        /// Image being built by a result handler or by SaveUnlinkedImportedImages. Each of them
        /// sets it back to null once the image has been handed to the controller.
        /// </summary>
        private ShipPartImageBO sm_ml_shippartimages;
        private MediaLibraryController mediaControler;
        /// <summary>
        /// One-time setup of fonts, controllers and the gallery picker. The header and camera are
        /// wired later, when a subclass calls InitializeToolBar.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {

            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());

            FontScale();
            mediaControler = new MediaLibraryController(this);
            // Project documents for DataFlowClass.ProjectId, loaded before base.OnCreate runs.
            sDocumentsList = mediaControler.GetProjectDocuments(DataFlowClass.ProjectId);

            base.OnCreate(savedInstanceState);
            hLV_LLVController = new HLV_LLVController(this);

            // When arriving from an inspection record, the controller already in
            // DataContainer.baseController is kept, so its sM_IR_InspectionRecords stays available
            // to TakeAPicture and the photo handlers. Otherwise a fresh LoginController takes its
            // place.
            if (!DataContainer.isComingFromIR)
            {
                loginController = new LoginController(this);
                DataContainer.baseController = loginController;
            }
            progressDialogViews = new ProgressDialogViews(this);
            Console.WriteLine("Creating page : " + this.GetType().Name);

            // Registered here because AndroidX activity result launchers must be registered before
            // the activity is started. The picker allows up to 30 images and delivers them to
            // OnActivityResult(Java.Lang.Object).
            pickMultipleMedia = RegisterForActivityResult(new ActivityResultContracts.PickMultipleVisualMedia(30), this);

        }

        /// <summary>
        /// Pins the font scale to 1.0 and the locale to English, and makes ScaledDensity equal
        /// Density so sp units size like dp. For example, with Density 2.0 the scaled density
        /// becomes 1.0 × 2.0 = 2.0, whatever the system font setting is.
        /// </summary>
        private void FontScale()
        {
            var locale = new Java.Util.Locale("EN");
            var configuration = this.Resources.Configuration;
            configuration.FontScale = 1.0f;
            configuration.Locale = locale;
            var metrics = new Android.Util.DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(metrics);
            metrics.ScaledDensity = configuration.FontScale * metrics.Density;
            BaseContext.Resources.UpdateConfiguration(configuration, metrics);
        }

        /// <summary>
        /// Back action used by the header back button and by OnBackPressed when the drawer is
        /// closed. Subclasses override it to change navigation; the default just finishes the
        /// activity.
        /// </summary>
        public virtual void OnBackPress()
        {
            this.Finish();
        }

        /// <summary>
        /// Rewrites the header text after setup. With no subheader, the single title goes into the
        /// subheader view and the header view is hidden; with both, each title goes to its own
        /// view.
        /// </summary>
        public void UpdateHeader(string Headertitle, string subHeaderTitle = null)
        {
            TextView headerTV = FindViewById<TextView>(Resource.Id.headertitle);
            TextView subHeaderTV = FindViewById<TextView>(Resource.Id.subheadertitle);
            if (subHeaderTitle == null)
            {
                subHeaderTV.Text = Headertitle;
                headerTV.Visibility = ViewStates.Gone;
            }
            else
            {
                subHeaderTV.Text = subHeaderTitle;
                subHeaderTV.Visibility = ViewStates.Visible;
                headerTV.Text = Headertitle;
                headerTV.Visibility = ViewStates.Visible;
            }

            // In an inspection record for hull, tank or other positions, a record with more than
            // one position gets " + other positions" appended. For example, "Hull" becomes "Hull +
            // other positions" when MultiPositionList has 2 entries.
            if (DataContainer.isComingFromIR && DataContainer.baseController != null && DataContainer.baseController.sM_IR_InspectionRecords != null) //Change_machineryspace
            {
                if (BaseFragment.isHull || BaseFragment.isTank || BaseFragment.isOtherPositions)
                {
                    if (DataContainer.baseController.sM_IR_InspectionRecords.MultiPositionList != null && DataContainer.baseController.sM_IR_InspectionRecords.MultiPositionList.Count > 1)
                        headerTV.Text = headerTV.Text.TrimEnd() + " + other positions";
                }

            }
        }
        /// <summary>
        /// Subclasses call this after setting their layout. Order matters: SetTitle assigns
        /// cameraButton and menuButton, and InitializeCamera at the end attaches the click handler
        /// to that same button.
        /// </summary>
        public void InitializeToolBar(string Headertitle = null, string subHeaderTitle = null, bool hideHamburgerMenu = false)
        {

            SetTitle(Headertitle, subHeaderTitle);
            _mNavigationView = FindViewById<NavigationView>(Resource.Id.navigation_drawer_left);

            _mMenuDrawer = FindViewById<DrawerLayout>(Resource.Id.mainDrawer);

            // Locked closed stops the drawer from opening by swipe. Code can still open it, as
            // HamburgerMenu_Click and OpenHamburgerMenu do.
            _mMenuDrawer?.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);

            Button hamburgerButton = FindViewById<Button>(Resource.Id.imbHamburger);
            if (hideHamburgerMenu)
            {
                // Invisible rather than Gone, so the button keeps its space in the header layout.
                hamburgerButton.Visibility = ViewStates.Invisible;
            }
            else
            {
                hamburgerButton.Click += HamburgerMenu_Click;

            }

            // used this code to get this object every time to get the  Reminder and Conflict count.
            hamburgerMenuUtility = new HamburgerMenuUtility(this, true);

            // The toggle listens to drawer events, and SyncState aligns it with the drawer's
            // current state.
            var toggle = new MyActionBarDrawerToggle(this, _mMenuDrawer, 5, 5);
            _mMenuDrawer.AddDrawerListener(toggle);
            toggle.SyncState();
            InitializeCamera();

        }

        /// <summary>
        /// Does nothing when the layout has no subheadertitle view. Otherwise it first wires the
        /// camera long click and the back button, then fills the titles. Headertitle goes into the
        /// subheader view, and subHeaderTitle into the header view, which is shown only when
        /// subHeaderTitle is given.
        /// </summary>
        private void SetTitle(string Headertitle = null, string subHeaderTitle = null)
        {
            var headerTV = FindViewById<TextView>(Resource.Id.headertitle);
            var subHeaderTV = FindViewById<TextView>(Resource.Id.subheadertitle);
            if (subHeaderTV != null)
            {
                cameraButton = FindViewById<Button>(Resource.Id.camera_button);
                cameraButton.LongClick += CameraButton_LongClick;
                menuButton = FindViewById<Button>(Resource.Id.menu);
                var parent = FindViewById<RelativeLayout>(Resource.Id.backButtonLayout);
                // The handler sits on the whole backButtonLayout, so a tap anywhere in it goes
                // through the overridable OnBackPress.
                parent.Click += BackButton_Click;


                // Only a subheader was given: it is shown and the header view is hidden.
                if (Headertitle == null)
                {
                    subHeaderTV.Text = subHeaderTitle;
                    headerTV.Visibility = ViewStates.Gone;
                }
                else
                {
                    if (subHeaderTitle == null)
                    {
                        headerTV.Text = subHeaderTitle;
                        subHeaderTV.Text = Headertitle;
                        subHeaderTV.Visibility = ViewStates.Visible;
                        headerTV.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        headerTV.Text = subHeaderTitle;
                        subHeaderTV.Text = Headertitle;
                        subHeaderTV.Visibility = ViewStates.Visible;
                        headerTV.Visibility = ViewStates.Visible;
                    }
                }

            }
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            this.OnBackPress();

        }

        /// <summary>
        /// Delegates to HamburgerMenuUtility, so hamburgerMenuUtility must already have been
        /// created by InitializeToolBar.
        /// </summary>
        public void StartActivityBasedOnMenuItemClicked()
        {

            hamburgerMenuUtility.StatActivityOnDiscardChanges();


        }
        internal bool DisableCameraLongClick = false;
        /// <summary>
        /// A long press sets one of the static Utility flags by comparing the running activity's
        /// Java simple class name against fixed lists. It then opens CameraMenuActivity unless the
        /// screen was reached from an inspection record. This method only ever sets the flags to
        /// true; it never clears them.
        /// </summary>
        public virtual void CameraButton_LongClick(object sender, View.LongClickEventArgs e)
        {

            if (this.Class.SimpleName.Equals("SequentialInspectionProcess") || this.Class.SimpleName.Equals("AddPhotoIRActivity") || this.Class.SimpleName.Equals("AddSecSysPhotoIRActivty"))
            {
                Utility.IsIR = true;
            }
            else if (this.Class.SimpleName.Equals("InspectionRecordsActivity") || this.Class.SimpleName.Equals("LLVFlatBottomActivity") ||
                this.Class.SimpleName.Equals("LLVFlatBottomTankActivity") || this.Class.SimpleName.Equals("LLVBallastTankActivity") || this.Class.SimpleName.Equals("SecondarySystemLLVActivity"))
            {
                Utility.IsIRLog = true;
            }



            if (this.Class.SimpleName.Equals("MediaActivity") || this.Class.SimpleName.Equals("UnlinkedImagesActivity"))
            {
                Utility.IsMedia = true;
            }


            // From an inspection record the long press only sets flags, and CameraMenuActivity is
            // not started.
            if (!DataContainer.isComingFromIR)
            {
                this.StartActivity(typeof(CameraMenuActivity));
            }
        }

        /// <summary>
        /// Opens the left (start) drawer. On every screen except index, incomplete sync, reminder
        /// and support, the core info button is closed first.
        /// </summary>
        public virtual void HamburgerMenu_Click(object sender, EventArgs e)
        {
            BaseActivity activity = this;
            if (!(activity is IndexActivity) && !(activity is IncompleteSyncActivity) && !(activity is ReminderActivity) && !(activity is SupportActivity))
            {
                hamburgerMenuUtility.CloseCoreInfo_Button();
            }
            _mMenuDrawer.OpenDrawer(GravityCompat.Start);
        }

        /// <summary>
        /// Opens the terms and conditions document through PDFViewer.
        /// </summary>
        private void Txt_TermsAndConditionsClick(object sender, EventArgs e)
        {
            var pdfViewer = new PDFViewer(this);
            pdfViewer.OpenTermsConditions();
            
        }

        /// <summary>
        /// Opens the self-help document through PDFViewer.
        /// </summary>
        private void TxtSelfHelp_Click(object sender, EventArgs e)
        {

            var pdfViewer = new PDFViewer(this);
            pdfViewer.OpenSelfHelp();

        }

        /// <summary>
        /// Reads the reminder count and shows the badge only when it is above zero. At 0 the badge
        /// is Gone, but its text is still set to "0".
        /// </summary>
        public void InitializeReminderCount()
        {
            var reminderController = new RemindersController();
            TextView reminderCountTV = FindViewById<TextView>(Resource.Id.reminderCount);
            int reminderCount = reminderController.GetReminderCount();
            reminderCountTV.Text = reminderCount.ToString();
            if (reminderCount > 0)
                reminderCountTV.Visibility = ViewStates.Visible;
            else
                reminderCountTV.Visibility = ViewStates.Gone;

        }

        /// <summary>
        /// Same badge rule as the reminder count, using the number of incomplete sync logs.
        /// </summary>
        public void InitializeCoflictCount()
        {
            var incSyncLogController = new IncompleteSyncLogController(this);
            TextView conflictCountTV = FindViewById<TextView>(Resource.Id.conflictCount);
            int conflictCount = incSyncLogController.GetIncompleteSyncLogs().Count;
            conflictCountTV.Text = conflictCount.ToString();
            if (conflictCount > 0)
                conflictCountTV.Visibility = ViewStates.Visible;
            else
                conflictCountTV.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Empty hook that subclasses may override.
        /// </summary>
        public virtual void OnDraggingDrawerLayout()
        {

        }

        /// <summary>
        /// Hardware back first closes the left drawer if it is open. Only when that drawer is
        /// closed does the overridable OnBackPress run; the end-side drawer is not checked here.
        /// </summary>
        public override void OnBackPressed()
        {

            if (_mMenuDrawer != null && _mMenuDrawer.IsDrawerOpen(GravityCompat.Start))
            {
                _mMenuDrawer.CloseDrawers();
            }
            else
            {
                this.OnBackPress();
            }

        }



        /// <summary>
        /// Assigned in SetTitle. OnResume, DisableCamera, EnableCamera and InvisibleCamera all use
        /// it, so they need the toolbar set up first.
        /// </summary>
        public Button cameraButton;
        /// <summary>
        /// Set when the gallery picker is launched. The picker callback uses it to tell a gallery
        /// result from a camera result, and the request-code OnActivityResult requires it before
        /// importing.
        /// </summary>
        private bool openGallery;
        List<DocumentsBO> sDocumentsList = new List<DocumentsBO>();
        List<ImageView> images = new List<ImageView>();
        /// <summary>
        /// Prepares the media folders and the camera click handler, but only if some app can handle
        /// the image capture intent. Otherwise _dir is not set here and the button gets no click
        /// handler.
        /// </summary>
        public void InitializeCamera()
        {

            if (IsThereAnAppToTakePictures())
            {

                CreateDirectoryForPictures();
                if (cameraButton != null)
                {
                    cameraButton.Click += OnClickOfCameraButton;
                }
            }
        }

        /// <summary>
        /// Overridable tap handler; the default runs the photo-limit checks in TakeAPicture.
        /// </summary>
        public virtual void OnClickOfCameraButton(object sender, EventArgs e)
        {
            TakeAPicture();
        }


        private ActivityResultLauncher pickMultipleMedia;
        /// <summary>
        /// Launches the system photo picker limited to images, with results arriving in
        /// OnActivityResult(Java.Lang.Object). openGallery is set after Launch, which returns
        /// before the picker delivers anything.
        /// </summary>
        private void NavigateToGallery()
        {
            PickVisualMediaRequest pickMediaRequest = new PickVisualMediaRequest.Builder()
             .SetMediaType(ActivityResultContracts.PickVisualMedia.ImageOnly.Instance)
             .Build();
            pickMultipleMedia.Launch(pickMediaRequest);
            openGallery = true;
        }

        /// <summary>
        /// Chooses how to reach the picker by API level. From 33 the picker is opened directly.
        /// From 23 to 32 write storage must already be granted; if it is not, both storage
        /// permissions are requested with code 13, and OnRequestPermissionsResult opens the picker
        /// once they are granted. Below 23 the picker is opened directly.
        /// </summary>
        public void RequestGalleryPermission()
        {
            if ((int)Build.VERSION.SdkInt >= 33) //>=33
            {
                NavigateToGallery();
            }
            else if ((int)Build.VERSION.SdkInt >= 23)
            {
                //Check write permission
                if ((int)CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == 0)
                {
                    NavigateToGallery();
                }
                else
                {
                    //Read Write Permission for open Gallery
                    RequestPermissions(new String[] { Android.Manifest.Permission.WriteExternalStorage,
                                           Android.Manifest.Permission.ReadExternalStorage }, 13);

                }

            }
            else
            {
                NavigateToGallery();
            }
        }

        /// <summary>
        /// Dims the camera button to half opacity. Only Alpha changes, so the button stays
        /// clickable.
        /// </summary>
        public virtual void DisableCamera()
        {
            cameraButton.Alpha = 0.5f;
        }

        /// <summary>
        /// Hides the camera and menu buttons; both fields come from SetTitle.
        /// </summary>
        public virtual void InvisibleCamera()
        {
            cameraButton.Visibility = ViewStates.Invisible;
            menuButton.Visibility = ViewStates.Invisible;
        }

        public virtual void EnableCamera()
        {
            cameraButton.Alpha = 1f;
        }

        //Take a picture from IR Screen
        public void TakeAPicture()
        {
            // Outside an inspection record every tap goes straight to CapaturePhoto. Inside one,
            // the limit depends on the position type: at most 3 photos for hull, tank, other and
            // non-spec positions, counted per rework state when TaskTypeCode is 2210, and at most
            // 6 otherwise. A long press skips the no-survey and no-photo checks.
            if (DataContainer.isComingFromIR)
            {
                // Reset so that a list left over from an earlier capture is not used.
                _mListTaskMediaImages = null;
                if (DataContainer.baseController != null && DataContainer.baseController.sM_IR_InspectionRecords != null && DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping != null)
                {
                    if (BaseFragment.isHull || BaseFragment.isOtherPositions || BaseFragment.isTank || BaseFragment.isNonSpecCCS) //for sub positions
                    {
                        #region
                        // For task type 2210 only photos of the current mode count. For example, 2
                        // normal and 3 rework mappings give a count of 2 outside rework, so a
                        // third normal photo is allowed. In rework mode the count is 3, which
                        // shows the three-photo error.
                        if (DataContainer.baseController.sM_IR_InspectionRecords.TaskTypeCode == 2210)
                        {
                            if (!_mIsRework)
                            {
                                _mListTaskMediaImages = new System.Collections.ObjectModel.ObservableCollection<TaskMediaMappingBO>(DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Where(media => media.Rework.HasValue == false || media.Rework == false).ToList());
                            }
                            else
                            {
                                _mListTaskMediaImages = new System.Collections.ObjectModel.ObservableCollection<TaskMediaMappingBO>(DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Where(media => media.Rework.HasValue == true && media.Rework == true).ToList());
                            }
                        }
                        else
                        {
                            _mListTaskMediaImages = DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping;
                        }

                        // Count < 3 allows a capture only while 0, 1 or 2 photos are present.
                        if (_mListTaskMediaImages != null && _mListTaskMediaImages.Count < 3)
                        {
                            if (isLongPress)
                            {
                                CapaturePhoto();
                                return;
                            }
                            else if (DataContainer.baseController.sM_IR_InspectionRecords.NoSurvey == true || DataContainer.baseController.sM_IR_InspectionRecords.NoPhotoAvailable == true)
                            {
                               if(!_mIsRework)
                                    return;

                            }
                            else if (DataContainer.baseController.sM_IR_InspectionRecords.NoPhotoAvailable != null)
                            {
                                if (DataContainer.baseController.sM_IR_InspectionRecords.NoPhotoAvailable == true && !DataContainer.isNotObserved_Ckd_Unckd)
                                {
                                    if (!_mIsRework)
                                    {
                                        return;
                                    }
                                }
                            }

                            if (_mIsRework)
                            {
                                if (DataContainer.baseController.sM_IR_InspectionRecords.ReworkNoPhotoAvailable != null && DataContainer.baseController.sM_IR_InspectionRecords.ReworkNoPhotoAvailable == true)
                                {
                                    return;
                                }
                            }

                            CapaturePhoto();
                        }
                        else
                        {
                            // A fourth photo is refused with an error dialog instead of opening
                            // the camera.
                            new DialogViews(this).ShowError(base.GetString(Resource.String.only_three_photos_allowed), false);
                        }
                        #endregion
                    }
                    else
                    {
                        // Other position types use the whole mapping list and allow up to 5
                        // existing photos, so the sixth can still be taken.
                        _mListTaskMediaImages = DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping;
                        if (_mListTaskMediaImages.Count < 6)
                        {
                            if (isLongPress)
                            {
                                CapaturePhoto();
                            }
                            else if (DataContainer.baseController.sM_IR_InspectionRecords.NoPhotoAvailable == true)
                            {
                                return;
                            }
                            else
                            {
                                CapaturePhoto();
                            }

                        }
                        else
                        {
                            new DialogViews(this).ShowError(base.GetString(Resource.String.six_photos_allowed), false);
                        }
                    }

                }
                else
                {
                    // With no mapping list on the record, only the no-survey and no-photo flags
                    // decide; there is no count limit.
                    if (DataContainer.baseController.sM_IR_InspectionRecords.NoSurvey == true || DataContainer.baseController.sM_IR_InspectionRecords.NoPhotoAvailable == true)
                    {
                        return;
                    }
                    else
                    {
                        CapaturePhoto();
                    }
                }
            }
            else
            {
                CapaturePhoto();
            }
        }


        /// <summary>
        /// Opens the camera once the camera permission is held. Otherwise it requests the camera
        /// permission with code 12, adding both storage permissions when write storage is not
        /// granted. OnRequestPermissionsResult then opens the camera on grant, and Camera stays
        /// first in both arrays because that handler looks only at the first entry.
        /// </summary>
        public void CapaturePhoto()
        {
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                //Check Camera Permisson
                if ((int)CheckSelfPermission(Android.Manifest.Permission.Camera) == 0)
                {
                    ShowCamera();
                }
                else
                {
                    if (((int)CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage)) == 0)
                    {
                        RequestPermissions(new String[] { Android.Manifest.Permission.Camera }, 12);
                    }
                    else
                    {
                        RequestPermissions(new string[] { Android.Manifest.Permission.Camera,
                                                          Android.Manifest.Permission.WriteExternalStorage,
                                                          Android.Manifest.Permission.ReadExternalStorage }, 12);
                    }
                }
            }
            else
            {
                ShowCamera();
            }
        }

        /// <summary>
        /// Creates a new GUID-named JPEG path in _dir, exposes it through FileProvider and asks the
        /// camera app to write the full-size photo there, granting it read access to the URI. The
        /// authority string must match a provider declared in the manifest, or GetUriForFile
        /// throws. OnActivityResult matches request code 102.
        /// </summary>
        public void ShowCamera()
        {
            var intent = new Intent(MediaStore.ActionImageCapture);
            // Stored in the static _file so the result handler can find the photo. A second
            // capture started before the first returns replaces it.
            _file = new Java.IO.File(_dir, string.Format("myPhoto_{0}.jpg", System.Guid.NewGuid()));
            Android.Net.Uri photoURI = FileProvider.GetUriForFile(Android.App.Application.Context,
                                                                  Android.App.Application.Context.ApplicationContext.PackageName + ".my.package.name.provider",
                                                                  _file);
            intent.PutExtra(MediaStore.ExtraOutput, photoURI);
            intent.PutExtra("return-data", true);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            StartActivityForResult(intent, 102);
        }

        /// <summary>
        /// Re-enables the camera button each time the screen comes back to the foreground, for
        /// example after the camera app closes.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (cameraButton != null)
            {
                cameraButton.Enabled = true;
            }
        }

        /// <summary>
        /// Touches that no child view consumed hide the soft keyboard, using the subheader view's
        /// window token. The event is then handled as usual.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            TextView subHeaderTV = FindViewById<TextView>(Resource.Id.subheadertitle);
            HideKeyboard(subHeaderTV);
            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Does nothing when the view or the input method service is null.
        /// </summary>
        public void HideKeyboard(View view)
        {
            if (view != null)
            {
                var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)GetSystemService(InputMethodService);
                if (inputMethodManager != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(view.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                }
            }
        }

        /// <summary>
        /// Handles results of StartActivityForResult. Request 102 with Ok processes the photo in
        /// _file. Any other Ok result that has data is imported as gallery images, but only while
        /// openGallery is set.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Clears the long-press permission marker on every result, whichever request it
            // belongs to.
            if (this.isPermissionLongPress)
            {
                this.isPermissionLongPress = false;
            }

            if (requestCode == 102 && resultCode == Result.Ok)
            {
                //If OK than Capture Images
                Intent mediaScanIntent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
                var ContToHistory = new CameraMediaController(this);

                Android.Net.Uri contentUri = Android.Net.Uri.FromFile(_file);
                mediaScanIntent.SetData(contentUri);
                SendBroadcast(mediaScanIntent);
                // Nothing is saved unless BitmapHelpers.saveScaledPhotoToFile returns true for the
                // file. A false result skips the save and shows no error.
                if (BitmapHelpers.saveScaledPhotoToFile(_file.Path, 0))
                {
                    sm_ml_shippartimages = new ShipPartImageBO();
                    if (File.Exists(_file.Path))
                    {
                        // The stored name is a new GUID rather than the file's own name, and the
                        // same GUID becomes the editable label. ImageData holds the whole file and
                        // Size its byte length.
                        sm_ml_shippartimages.CreateDate = DateTime.Now;
                        sm_ml_shippartimages.CreateId = DataContainer.baseController.GetUser().EmployeeId;
                        sm_ml_shippartimages.ImageLocalPath = _file.Path;
                        sm_ml_shippartimages.ImageData = System.IO.File.ReadAllBytes(_file.Path);
                        sm_ml_shippartimages.Size = sm_ml_shippartimages.ImageData.Length;
                        sm_ml_shippartimages.ImageType = "*.jpg";
                        sm_ml_shippartimages.FileName = System.Guid.NewGuid().ToString();
                        sm_ml_shippartimages.IsDeleted = false;
                        sm_ml_shippartimages.IsVisible = true;
                        sm_ml_shippartimages.IsCoverPhoto = false;
                        sm_ml_shippartimages.IsReprPhoto = false;
                        sm_ml_shippartimages.IsAppendixForDDR = false;
                        sm_ml_shippartimages.EditableLabel = sm_ml_shippartimages.FileName;

                        if (DataContainer.baseController != null)
                        {
                            // From an inspection record, the photo is saved as an unlinked image
                            // in folder 1. A TaskMediaMapping pointing at the saved media id is
                            // then added to the record, with Rework set in rework mode.
                            if (DataContainer.isComingFromIR)
                            {
                                sm_ml_shippartimages.IsLinked = false;
                                var record = DataContainer.baseController.sM_IR_InspectionRecords;
                                sm_ml_shippartimages.FolderId = 1;

                                // A new mapping collection is created only when the record has
                                // none, before the photo is added to it.
                                if (DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping == null)
                                {
                                    DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping = new ObservableCollection<TaskMediaMappingBO>();
                                }
                                TaskMediaMappingBO taskMediaMapping = new TaskMediaMappingBO();
                                // SaveUnlinkedImages returns the media library id. Both the
                                // mapping and the MediaLibraryBO store it, and GetMediaImageId
                                // uses it to look up the image id.
                                long medialibraryID = ContToHistory.SaveUnlinkedImages(sm_ml_shippartimages, DataFlowClass.ProjectId);
                                taskMediaMapping.MediaObjectId = medialibraryID;
                                if (_mIsRework)
                                {
                                    taskMediaMapping.Rework = true;
                                }
                                // Subscribed before Add, so the Add raises the controller's
                                // handler for this photo.
                                DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.CollectionChanged += DataContainer.baseController.TaskMediaMapping_CollectionChanged;
                                MediaLibraryBO mediaLibrary = new MediaLibraryBO();
                                mediaLibrary.MediaType = "Photos";
                                mediaLibrary.IsDeleted = false;
                                mediaLibrary.ProjectId = DataFlowClass.ProjectId;
                                mediaLibrary.CreateDate = DateTime.Now;
                                mediaLibrary.CreateId = DataContainer.baseController.GetUser().EmployeeId;
                                mediaLibrary.MediaObjectId = medialibraryID;
                                sm_ml_shippartimages.ImageId= DataContainer.baseController.GetMediaImageId(medialibraryID);
                                mediaLibrary.ImageId = sm_ml_shippartimages.ImageId;
                                taskMediaMapping.MediaLibrary = mediaLibrary;
                                taskMediaMapping.MediaLibrary.ShipPartImage = sm_ml_shippartimages;
                                DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Add(taskMediaMapping);

                                // update_count
                                UpdatePhotosHeader();

                                // A long-press capture saves the record at once through
                                // AddPhotoController, so the controller in DataContainer must be
                                // of that type. isComingFromIR is then cleared, so later camera
                                // results are saved without a mapping.
                                if (isLongPress)
                                {
                                    ((AddPhotoController)DataContainer.baseController).SaveAddPhotosDetails(DataContainer.baseController.sM_IR_InspectionRecords);
                                    DataContainer.isComingFromIR = false;
                                }
                            }
                            else
                            {
                                // Outside an inspection record the photo is only saved as an
                                // unlinked image in folder 1.
                                sm_ml_shippartimages.IsLinked = false;
                                sm_ml_shippartimages.FolderId = 1;
                                ContToHistory.SaveUnlinkedImages(sm_ml_shippartimages, DataFlowClass.ProjectId);
                            }
                        }
                    }
                    else
                    {
                        DialogViews newdialog = new DialogViews(this);
                        newdialog.ShowError(GetString(Resource.String.unable_save_image), false);
                    }
                    // Cleared so the next capture or import starts with a new object.
                    sm_ml_shippartimages = null;
                }
            }
            else if (resultCode == Result.Ok && data != null && openGallery)
            {
                //For import Images
                progressDialogViews.ShowProgress();
                await ImportUnlinkedImages(data);
            }

        }

        /// <summary>
        /// Runs the import on a worker thread. A single pick (Data) is copied to a temp file by
        /// GetPathToImage and gets imageID 8, while multiple picks (ClipData) take their file path
        /// from GetImagePath and their index as imageID. All images are compressed in parallel into
        /// _dir, then saved one by one in imageID order, and the method returns true once this
        /// completes.
        /// </summary>
        async Task<bool> ImportUnlinkedImages(Intent data)
        {
            #region Import Images >1  
            await Task.Run(() =>
            {
                //getImagesName  
                List<Android.Net.Uri> mArrayUri = new List<Android.Net.Uri>();
                List<ImportImageData> ImageList = new List<ImportImageData>();
                List<ImportImageData> ImageCompressedPath = new List<ImportImageData>();

                if (data.ClipData != null)
                {
                    _ = data.ClipData;
                    var count = data.ClipData.ItemCount;
                    for (int i = 0; i < count; i++)
                    {
                        var uri = data.ClipData.GetItemAt(i).Uri;
                        mArrayUri.Add(uri);
                    }
                }
                else
                {
                    Android.Net.Uri uri = data.Data;
                    if (uri != null)
                    {
                        var imgName = GetImageName(uri);
                        var imgPath = GetPathToImage(uri);
                        // Keeps the name without its extension: everything before the first dot,
                        // so "photo.v2.jpg" gives "photo" and an empty name stays empty.
                        var without = imgName.Split('.').FirstOrDefault();
                        ImageList.Add(new ImportImageData()
                        {
                            imageID = 8,
                            imagePath = imgPath,
                            imageName = without
                        });
                    }
                }

                //For Loop to save image path
                for (int i = 0; i < mArrayUri.Count; i++)
                {
                    var imgName = GetImageName(mArrayUri[i]);
                    var imgPath = GetImagePath(mArrayUri[i]);
                    var without = imgName.Split('.').FirstOrDefault();
                    ImageList.Add(new ImportImageData()
                    {
                        imageID = i,
                        imagePath = imgPath,
                        imageName = without
                    });
                }

                var imageCompressedList = new List<string>();
                var pOption = new ParallelOptions
                {
                    MaxDegreeOfParallelism = 10
                };
                // Compresses up to 10 images at a time. The local _file here shadows the static
                // field, so a capture in progress is not affected.
                Parallel.ForEach(ImageList, pOption, image =>
                {
                    Java.IO.File _file = new Java.IO.File(_dir, string.Format("ImageImport_{0}.jpg", Guid.NewGuid()));
                    BitmapHelpers.CompressImportImages(_file.Path, image.imagePath , 0);
                    // List<T> is not thread-safe, so the lock serializes additions from the
                    // parallel workers. Entries arrive in completion order, which the OrderBy
                    // below undoes.
                    lock (ImageCompressedPath)
                    {
                        ImageCompressedPath.Add(new ImportImageData()
                        {
                            imageID = image.imageID,
                            imagePath = _file.Path,
                            imageName = image.imageName
                        });
                    }
                    
                });

                // Saving is sequential and in imageID order. Picks at index 0, 1 and 2 are saved
                // as 0, 1, 2, whatever order compression finished in.
                foreach (var image in ImageCompressedPath.OrderBy(x => x.imageID))
                {
                    SaveUnlinkedImportedImages(image.imagePath, image.imageName);
                }

                // close Progress
                RunOnUiThread(() =>
                {
                    // The dialog and Finish must run on the UI thread because this code runs
                    // inside Task.Run. Only CameraMenuActivity closes itself after an import.
                    progressDialogViews.Dismiss();
                    if (this.Class.SimpleName.Equals("CameraMenuActivity"))
                    {
                        this.Finish();
                    }
                });
            }).ConfigureAwait(false);

            #endregion  
            return true;
        }

        /// <summary>
        /// Callback of the picker launcher registered in OnCreate. When openGallery is false, the
        /// result is treated as a camera photo and goes through the same steps as request 102 in
        /// the other OnActivityResult; otherwise it is imported as picked images. A null result
        /// ends the method before isPermissionLongPress is cleared.
        /// </summary>
        public async void OnActivityResult(Java.Lang.Object result)
        {
            if (result == null)
            {
                return;
            }

            this.isPermissionLongPress = false;

            if (!openGallery)
            {
                Intent mediaScanIntent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
                var ContToHistory = new CameraMediaController(this);

                Android.Net.Uri contentUri = Android.Net.Uri.FromFile(_file);
                mediaScanIntent.SetData(contentUri);
                SendBroadcast(mediaScanIntent);
                if (BitmapHelpers.saveScaledPhotoToFile(_file.Path, 0))
                {
                    sm_ml_shippartimages = new ShipPartImageBO();
                    if (File.Exists(_file.Path))
                    {
                        sm_ml_shippartimages.CreateDate = DateTime.Now;
                        sm_ml_shippartimages.CreateId = DataContainer.baseController.GetUser().EmployeeId;
                        sm_ml_shippartimages.ImageLocalPath = _file.Path;
                        sm_ml_shippartimages.ImageData = System.IO.File.ReadAllBytes(_file.Path);
                        sm_ml_shippartimages.Size = sm_ml_shippartimages.ImageData.Length;
                        sm_ml_shippartimages.ImageType = "*.jpg";
                        sm_ml_shippartimages.FileName = System.Guid.NewGuid().ToString();
                        sm_ml_shippartimages.IsDeleted = false;
                        sm_ml_shippartimages.IsVisible = true;
                        sm_ml_shippartimages.IsCoverPhoto = false;
                        sm_ml_shippartimages.IsReprPhoto = false;
                        sm_ml_shippartimages.IsAppendixForDDR = false;
                        sm_ml_shippartimages.EditableLabel = sm_ml_shippartimages.FileName;

                        if (DataContainer.baseController != null)
                        {
                            if (DataContainer.isComingFromIR)
                            {
                                sm_ml_shippartimages.IsLinked = false;
                                var record = DataContainer.baseController.sM_IR_InspectionRecords;
                                sm_ml_shippartimages.FolderId = 1;

                                if (_mListTaskMediaImages == null)
                                {
                                    DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping = new ObservableCollection<TaskMediaMappingBO>();
                                }
                                TaskMediaMappingBO taskMediaMapping = new TaskMediaMappingBO();
                                long medialibraryID = ContToHistory.SaveUnlinkedImages(sm_ml_shippartimages, DataFlowClass.ProjectId);
                                taskMediaMapping.MediaObjectId = medialibraryID;
                                if (_mIsRework)
                                {
                                    taskMediaMapping.Rework = true;
                                }
                                DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.CollectionChanged += DataContainer.baseController.TaskMediaMapping_CollectionChanged;
                                MediaLibraryBO mediaLibrary = new MediaLibraryBO();
                                mediaLibrary.MediaType = "Photos";
                                mediaLibrary.IsDeleted = false;
                                mediaLibrary.ProjectId = DataFlowClass.ProjectId;
                                mediaLibrary.CreateDate = DateTime.Now;
                                mediaLibrary.CreateId = DataContainer.baseController.GetUser().EmployeeId;
                                mediaLibrary.MediaObjectId = medialibraryID;
                                sm_ml_shippartimages.ImageId = DataContainer.baseController.GetMediaImageId(medialibraryID);
                                mediaLibrary.ImageId = sm_ml_shippartimages.ImageId;
                                taskMediaMapping.MediaLibrary = mediaLibrary;
                                taskMediaMapping.MediaLibrary.ShipPartImage = sm_ml_shippartimages;
                                DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Add(taskMediaMapping);

                                // update_count
                                UpdatePhotosHeader();

                                // Same long-press rule as in the request-102 path: the record is
                                // saved through AddPhotoController and isComingFromIR is cleared.
                                if (isLongPress)
                                {
                                    ((AddPhotoController)DataContainer.baseController).SaveAddPhotosDetails(DataContainer.baseController.sM_IR_InspectionRecords);
                                    DataContainer.isComingFromIR = false;
                                }
                            }
                            else
                            {
                                sm_ml_shippartimages.IsLinked = false;
                                sm_ml_shippartimages.FolderId = 1;
                                ContToHistory.SaveUnlinkedImages(sm_ml_shippartimages, DataFlowClass.ProjectId);
                            }
                        }
                    }
                    else
                    {
                        DialogViews newdialog = new DialogViews(this);
                        newdialog.ShowError(GetString(Resource.String.unable_save_image), false);
                    }
                    sm_ml_shippartimages = null;
                }
            }
            else
            {
                progressDialogViews.ShowProgress();
                await ImportUnlinkedImagesGallery(result);
            }
        }
        /// <summary>
        /// Turns the picker result into a URI list on a worker thread. A Java list result is cast
        /// element by element to Android.Net.Uri, and each URI's path is read from the MediaStore
        /// Data column.
        /// </summary>
        async Task<bool> ImportUnlinkedImagesGallery(Java.Lang.Object result)
        {
            #region Import Images

            var uriList = new List<Android.Net.Uri>();


            await Task.Run(() =>
            {
                //getImagesName  
                var ImageList = new List<ImportImageData>();
                var ImageCompressedPath = new List<ImportImageData>();

                if (result != null)
                {
                    switch (result)
                    {
                        case Android.Net.Uri _:
                            Android.Net.Uri uri = (Android.Net.Uri)result;

                            break;
                        case Android.Runtime.JavaList _:
                            Java.Lang.Object uris = (Java.Lang.Object)result;
                            var uriJavadList = uris as Android.Runtime.JavaList;

                            uriList = uriJavadList?.Cast<Android.Net.Uri>().ToList();
                            break;
                    }   
                }
               

                //For Loop to save image path
                for (var i = 0; i < uriList.Count; i++)
                {
                    var imgName = GetImageName(uriList[i]);
                    var imgPath = GetImagePath(uriList[i]);
                    var without = imgName.Split('.').FirstOrDefault();
                    // Every entry gets imageID 1. LINQ OrderBy is stable, so the later sort keeps
                    // the order in which parallel compression finished rather than the pick order.
                    ImageList.Add(new ImportImageData()
                    {
                        imageID = 1,
                        imagePath = imgPath,
                        imageName = without
                    });
                }


                var imageCompressedList = new List<string>();
                var pOption = new ParallelOptions
                {
                    MaxDegreeOfParallelism = 10
                };

                // Same parallel compress-then-save flow as ImportUnlinkedImages, up to 10 images
                // at a time into _dir.
                Parallel.ForEach(ImageList, pOption, image =>
                {
                    Java.IO.File _file = new Java.IO.File(_dir, string.Format("ImageImport_{0}.jpg", Guid.NewGuid()));
                    BitmapHelpers.CompressImportImages(_file.Path, image.imagePath , 0);
                    lock (ImageCompressedPath)
                    {
                        ImageCompressedPath.Add(new ImportImageData()
                        {
                            imageID = image.imageID,
                            imagePath = _file.Path,
                            imageName = image.imageName
                        });
                    }
                });

                foreach (var image in ImageCompressedPath.OrderBy(x => x.imageID))
                {
                    SaveUnlinkedImportedImages(image.imagePath, image.imageName);
                }

                // close Progress
                RunOnUiThread(() =>
                {
                    progressDialogViews.Dismiss();
                    if (this.Class.SimpleName.Equals("CameraMenuActivity"))
                    {
                        this.Finish();
                    }
                });
            }).ConfigureAwait(false);
            #endregion
            return true;
        }

        /// <summary>
        /// Saves one compressed import as an unlinked image in folder 1, labelled with its name
        /// without extension. It needs DataContainer.baseController for the creator's employee id
        /// and skips the save when that is null; a missing file only logs "Error". It returns true
        /// whether or not anything was saved.
        /// </summary>
        private bool SaveUnlinkedImportedImages(string imagePath, string imageName)
        {
            CameraMediaController ContToHistory = new CameraMediaController(this);
            // Uses the shared sm_ml_shippartimages field. The import routines call this method one
            // image at a time from their worker thread.
            sm_ml_shippartimages = new ShipPartImageBO();
            if (System.IO.File.Exists(imagePath))
            {
                if (DataContainer.baseController != null)
                {
                    FileInfo fi = new FileInfo(imagePath);
                    long fileSize = fi.Length;
                    sm_ml_shippartimages.CreateDate = DateTime.Now;
                    sm_ml_shippartimages.CreateId = DataContainer.baseController.GetUser().EmployeeId;
                    sm_ml_shippartimages.ImageLocalPath = imagePath;
                    sm_ml_shippartimages.ImageData = System.IO.File.ReadAllBytes(imagePath);
                    sm_ml_shippartimages.Size = (int)fileSize;
                    sm_ml_shippartimages.ImageType = "*.jpg";
                    sm_ml_shippartimages.FileName = imageName;
                    sm_ml_shippartimages.IsDeleted = false;
                    sm_ml_shippartimages.IsVisible = true;
                    sm_ml_shippartimages.IsCoverPhoto = false;
                    sm_ml_shippartimages.IsReprPhoto = false;
                    sm_ml_shippartimages.IsAppendixForDDR = false;
                    sm_ml_shippartimages.EditableLabel = imageName;
                    sm_ml_shippartimages.IsLinked = false;
                    sm_ml_shippartimages.FolderId = 1;
                    ContToHistory.SaveUnlinkedImages(sm_ml_shippartimages, DataFlowClass.ProjectId);
                    sm_ml_shippartimages = null;

                }
            }
            else
            {
                Console.WriteLine("Error");
            }
            return true;
        }

        /// <summary>
        /// Refreshes the photo count on the current fragment. When photos exist, photoDaggerView is
        /// hidden and "(n)" is shown in photoNotesCountView. Otherwise photoDaggerView shows,
        /// unless the relevant no-photo flag is set, in which case both views are hidden. Nothing
        /// happens unless both BaseFragment views exist.
        /// </summary>
        private void UpdatePhotosHeader()
        {
            if (BaseFragment.photoDaggerView != null && BaseFragment.photoNotesCountView != null)
            {
                // Final inspection counts normal and rework photos separately. With 3 mappings of
                // which 1 is rework, normal mode shows "(2)" and rework mode shows "(1)".
                if (DataContainer.baseController.GetType() == typeof(FinalInspectionController))
                {
                    if (!_mIsRework)
                    {
                        if (DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping != null)
                        {
                            if (DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework != true).Count() > 0)
                            {
                                BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                                BaseFragment.photoNotesCountView.Visibility = ViewStates.Visible;
                                BaseFragment.photoNotesCountView.Text = "(" + DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework != true).Count().ToString() + ")";
                                return;
                            }
                        }
                        //change to viewStates.Visible, while Back
                        if (DataContainer.baseController.sM_IR_InspectionRecords.NoPhotoAvailable == true)
                        {
                            BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                            BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            BaseFragment.photoDaggerView.Visibility = ViewStates.Visible;
                            BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        //change to viewStates.Visible, while Back
                        if (DataContainer.baseController.sM_IR_InspectionRecords.ReworkNoPhotoAvailable != null)
                        {
                            if (DataContainer.baseController.sM_IR_InspectionRecords.ReworkNoPhotoAvailable == true)
                            {
                                BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                                BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                                return;
                            }
                        }

                        if (DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping != null)
                        {
                            if (DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework == true).Count() > 0)
                            {
                                BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                                BaseFragment.photoNotesCountView.Visibility = ViewStates.Visible;
                                BaseFragment.photoNotesCountView.Text = "(" + DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework == true).Count().ToString() + ")";
                                return;
                            }
                        }

                        BaseFragment.photoDaggerView.Visibility = ViewStates.Visible;
                        BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // Other controllers count every mapping, whatever its Rework value.
                    if (DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping != null && DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                    {
                        BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                        BaseFragment.photoNotesCountView.Visibility = ViewStates.Visible;
                        BaseFragment.photoNotesCountView.Text = "(" + DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Count.ToString() + ")";
                    }
                    else
                    {
                        //change to viewStates.Visible, while Back
                        if (DataContainer.baseController.sM_IR_InspectionRecords.NoPhotoAvailable == true)
                        {
                            BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                            BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            BaseFragment.photoDaggerView.Visibility = ViewStates.Visible;
                            BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                        }
                    }
                }

            }
        }


        /// <summary>
        /// Queries the display name column. It returns an empty string when the cursor is null or
        /// has no row.
        /// </summary>
        private string GetImageName(Android.Net.Uri uri)
        {
            string path = string.Empty;
            string[] projection = new[] { MediaStore.MediaColumns.DisplayName };
            using (ICursor cursor = this.ContentResolver.Query(uri, projection, null, null, null))
            {
                if (cursor != null && cursor.MoveToFirst())
                {
                    int columnIndex = cursor.GetColumnIndexOrThrow(MediaStore.MediaColumns.DisplayName);
                    path = cursor.GetString(columnIndex);
                }
            }
            return path;
        }

        /// <summary>
        /// Queries the MediaStore Data column for a file-system path. It returns an empty string
        /// when the cursor is null or has no row.
        /// </summary>
        private string GetImagePath(Android.Net.Uri uri)
        {

            string path = string.Empty;
            string[] projection = new[] { MediaStore.MediaColumns.Data };
            using (ICursor cursor = this.ContentResolver.Query(uri, projection, null, null, null))
            {
                if (cursor != null && cursor.MoveToFirst())
                {
                    int columnIndex = cursor.GetColumnIndexOrThrow(MediaStore.MediaColumns.Data);
                    path = cursor.GetString(columnIndex);
                }
            }
            return path;
        }

        /// <summary>
        /// Only the first requested permission and the first grant result are examined. Code 12
        /// with Camera first opens the camera, marking a long-press flow when isLongPress is set.
        /// Code 13 with write storage first opens the picker. Denials do nothing here, and the base
        /// class is called afterwards in every case.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (permissions.Count() > 0)
            {
                if (permissions[0] == Android.Manifest.Permission.Camera)
                {
                    if (requestCode == 12 && grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        if (isLongPress)
                        {
                            isPermissionLongPress = true;
                        }
                        ShowCamera();
                    }
                }
                else if (permissions[0] == Android.Manifest.Permission.WriteExternalStorage)
                {
                    if (requestCode == 13 && grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        NavigateToGallery();
                    }
                }
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

        }

        /// <summary>
        /// True when at least one activity handles the image capture intent in the default
        /// category.
        /// </summary>
        public bool IsThereAnAppToTakePictures()
        {
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            IList<Android.Content.PM.ResolveInfo> availableActivities =
                this.PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// Sets _dir to the Media folder in the app-specific external files directory and publishes
        /// its path in DataFlowClass.AndroidFilePath. It creates that folder and its Thumbnails
        /// subfolder when missing; Mkdirs also creates any missing parents.
        /// </summary>
        public void CreateDirectoryForPictures()
        {

            _dir = new Java.IO.File(
                Android.App.Application.Context.GetExternalFilesDir(null), "Media");
            DataFlowClass.AndroidFilePath = _dir.AbsolutePath;
            if (!_dir.Exists())
            {
                _dir.Mkdirs();
            }

            var _thumbnailfilesDir = new Java.IO.File(
                Android.App.Application.Context.GetExternalFilesDir(null), "Media/Thumbnails");
            if (!_thumbnailfilesDir.Exists())
            {
                _thumbnailfilesDir.Mkdirs();
            }
        }

        /// <summary>
        /// Copies the content of an image URI into a new temp file named temp_image with a .jpg
        /// suffix and returns its path. Non-image MIME types and Java IO errors return null.
        /// </summary>
        private string GetPathToImage(Android.Net.Uri uri)
        {
            var contentResolver = this.ContentResolver;
            if (contentResolver.GetType(uri).StartsWith("image/"))
            {
                Java.IO.File tempFile = Java.IO.File.CreateTempFile("temp_image", ".jpg");

                try
                {
                    using (var inputStream = contentResolver.OpenInputStream(uri))
                    {
                        using (var outputStream = new FileStream(tempFile.Path, FileMode.Create))
                        {
                            inputStream.CopyTo(outputStream);
                        }
                    }
                    return tempFile.Path;
                }
                catch (Java.IO.IOException)
                {
                }
            }
            return null;
        }

        #region IUpdateScreen Implementation

        /// <summary>
        /// These IUpdateScreen members have empty bodies, so calls to them do nothing in this
        /// class.
        /// </summary>
        public void PopulateData(object obj)
        {

        }

        public void ShowError(object obj)
        {

        }
        public void ShowDialog(object obj)
        {

        }

        public void ShowSuccess(object obj)
        {

        }

        public void NavigateToScreen()
        {

        }

        /// <summary>
        /// Encodes the bitmap as JPEG at quality 30 out of 100 and returns the bytes; the bitmap
        /// itself is not changed.
        /// </summary>
        public byte[] UpdateImage(Bitmap bitmap)
        {
            byte[] bitmapData;

            using (var stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 30, stream);
                bitmapData = stream.ToArray();
            }
            return bitmapData;
        }

        /// <summary>
        /// Replaces only the first dot with an underscore, so "2.5" becomes "2_5", then refreshes
        /// the fouling image.
        /// </summary>
        public void extdisp(string extent, ImageView imgCurrentFoulingCondition)
        {
            Regex regex = new Regex(Regex.Escape("."));

            extent1 = regex.Replace(extent, "_", 1);
            checkexdisp(imgCurrentFoulingCondition);
        }

        /// <summary>
        /// A null extent clears extent1, which makes checkexdisp show the unspecified image.
        /// </summary>
        public void CheckExtent(string extent, ImageView imgCurrentFoulingCondition)
        {
            if (extent == null)
            {
                extent1 = null;
                checkexdisp(imgCurrentFoulingCondition);
            }
            else
            {
                extdisp(extent, imgCurrentFoulingCondition);
            }
        }

        /// <summary>
        /// Maps the dispersion label to its short code. An unknown label leaves disp unchanged,
        /// unlike CheckDispersion, which clears it.
        /// </summary>
        public void extdisp1(string dispersion, ImageView imgCurrentFoulingCondition)
        {
            if (dispersion == "General")
            {
                disp = "GEN";
            }
            else if (dispersion == "General-Scattered")
            {
                disp = "GENS";
            }
            else if (dispersion == "Scattered")
            {
                disp = "SCA";
            }
            else if (dispersion == "Spot")
            {
                disp = "SPO";
            }
            else if (dispersion == "Spot-General")
            {
                disp = "SPOG";
            }

            checkexdisp(imgCurrentFoulingCondition);
        }

        /// <summary>
        /// Shows the matching drawable when both parts are known. For example, extent "2_5" with
        /// disp "GEN" gives "Ext2_5DispGEN", looked up lowercased as ext2_5dispgen among the
        /// drawables. If either part is null, unspecified_square_transparent is shown instead.
        /// GetIdentifier returns 0 when no drawable has that name.
        /// </summary>
        public void checkexdisp(ImageView imgCurrentFoulingCondition)
        {
            if (extent1 != null && disp != null)
            {
                imgCurrentFoulingCondition.Visibility = ViewStates.Visible;
                var drawableName = "Ext" + extent1 + "Disp" + disp;
                Android.Util.Log.Debug("CCSAddCommonDefects", drawableName.ToString() + " :: Name");
                drawableResourceId = Resources.GetIdentifier(drawableName.ToLower(), "drawable", PackageName);
                imgCurrentFoulingCondition.SetImageResource(drawableResourceId);
            }
            else
            {
                imgCurrentFoulingCondition.SetImageResource(Resource.Drawable.unspecified_square_transparent);
            }
            Android.Util.Log.Debug("CCSAddCommonDefects", " ;; NAme");

        }

        /// <summary>
        /// Same mapping as extdisp1, except that any other value, including null, sets disp to null
        /// so the unspecified image is shown.
        /// </summary>
        public void CheckDispersion(string dispersion, ImageView imgCurrentFoulingCondition)
        {
            if (dispersion == "General")
            {
                disp = "GEN";
            }
            else if (dispersion == "General-Scattered")
            {
                disp = "GENS";
            }
            else if (dispersion == "Scattered")
            {
                disp = "SCA";
            }
            else if (dispersion == "Spot")
            {
                disp = "SPO";
            }
            else if (dispersion == "Spot-General")
            {
                disp = "SPOG";
            }
            else
            {
                disp = null;
            }

            checkexdisp(imgCurrentFoulingCondition);
        }

        /// <summary>
        /// Draws random non-negative ints until one is not already used as an InspectionFindingsID
        /// in the current record, and returns it. SingleOrDefault throws if two existing findings
        /// share the drawn id.
        /// </summary>
        public long GenerateTempInspectionFindingId()
        { 
            long randomNumber;
            Random newrandomNumber = new Random();
            while (true)
            { 
                InspectionFindingsBO assetAlreadyExist = null;
                randomNumber = newrandomNumber.Next(); 
                assetAlreadyExist = DataContainer.baseController.sM_IR_InspectionRecords.InspectionFindings.SingleOrDefault(fouling => fouling.InspectionFindingsID == randomNumber);
                if (assetAlreadyExist == null)
                    break;
            }
            return randomNumber;

        }
        #endregion

        #region HamburgerMenu

        /// <summary>
        /// Opens the end-side drawer, unlike HamburgerMenu_Click, which opens the start side.
        /// </summary>
        public void OpenHamburgerMenu()
        {
            //To open hamburger menu from right hand side 
            _mMenuDrawer.OpenDrawer(GravityCompat.End);
        }

        /// <summary>
        /// Closes the start drawer at once, without the slide animation.
        /// </summary>
        public void CloseHamburgerMenu()
        {
            _mMenuDrawer.CloseDrawer(GravityCompat.Start, false);
        }
        #endregion

        #region CloseWorkstepProgress

        /// <summary>
        /// Closes the end-side drawer, with the slide animation.
        /// </summary>
        public void CloseWorkstepProgress()
        {
            _mMenuDrawer.CloseDrawer(GravityCompat.End);
        }
        #endregion

    }
}
