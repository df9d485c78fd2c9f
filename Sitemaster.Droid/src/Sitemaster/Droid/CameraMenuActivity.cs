/*
 * Runs a transparent menu that offers camera, gallery, photo import and close actions. OnCreate
 * reads the position kind and calling screen from intent extras, then enables or dims the camera
 * and gallery buttons. That choice follows the inspection record shared through DataContainer: no
 * survey, no photo available, or media-count limits of 3 or 6. The gallery button goes to
 * UnlinkedImagesActivity, MediaActivity or the static addPhoto callback, depending on
 * Utility.IsIRLog and DataContainer.isComingFromIR. The hasclicked flag and Reset debounce that
 * button for about one second.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Microsoft.Identity.Client;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Utility;
using System;
using System.Threading.Tasks;
using Url = Android.Net.Uri;

namespace Sitemaster.Droid
{
    [Activity(Label = "CameraMenuActivity", Theme = "@style/ThemeTransparent")]
    public class CameraMenuActivity : BaseActivity, IUpdateScreen
    {
        CameraMediaController cameraMediaController;

        Button btnOpenCamera;
        Button btnOpenGallery;
        Button btnCloseCameraMenu;
        Button btnAdviseFromSAR;
        Button btnImportPhoto;

        RelativeLayout relativeLayoutCameraMenu;

        SM_ML_ShipPartImages sm_ml_shippartimages;
        /// <summary>
        /// Static callback used by the gallery button on the IR log path; it must be assigned
        /// before that path runs.
        /// </summary>
        public static IAddPhoto addPhoto { get; set; }
        /// <summary>
        /// Static flag set true in OnPause and false again in OnStop, so it reads true only while
        /// this menu is paused but not yet stopped.
        /// </summary>
        public static bool cancelUpdateOnCameraMenuClose { get; set; }


        /// <summary>
        /// Position kind of the calling screen, read from intent extras; any of the four counts as
        /// a restricted position in the no-survey and media-limit checks.
        /// </summary>
        bool isHull, isTank, isOtherpositions, isNonSpecCCS;
        private string _currentActivity;
        private string _noOfInspectionsRecord;
        /// <summary>
        /// Debounce flag for the gallery button, cleared by Reset about one second after each
        /// click.
        /// </summary>
        private bool hasclicked;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Reset on each creation so that a value left by an earlier menu does not carry over.
            cancelUpdateOnCameraMenuClose = false;
            // Installs a VM policy built with no checks enabled, replacing any VM policy set
            // earlier in the process.
            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());

            base.OnCreate(savedInstanceState);
            SetContentView (Resource.Layout.camera_menu_view);

            cameraMediaController = new CameraMediaController (this);

            sm_ml_shippartimages = new SM_ML_ShipPartImages();

            InitialiseView ();

            isHull = this.Intent.GetBooleanExtra ("ISHULL", false);
            isTank = this.Intent.GetBooleanExtra ("ISTANK", false);
            isOtherpositions = this.Intent.GetBooleanExtra("ISOTHERPOSITIONS", false);
            isNonSpecCCS = this.Intent.GetBooleanExtra(GetString(Resource.String.Extra_IsNonspecCcs), false);
            _currentActivity = this.Intent.GetStringExtra("CurrentActivity");
            _noOfInspectionsRecord = this.Intent.GetStringExtra("InspectionRecordsCount");
            // Applies only when the menu is opened from an inspection record held in
            // DataContainer; otherwise the buttons keep their layout state. The checks run in
            // order and the first match wins.
            if (DataContainer.isComingFromIR && DataContainer.baseController != null)
            {
                // A no-survey record disables both buttons only for the four position kinds; for
                // other records the later checks still apply.
                if (DataContainer.baseController.sM_IR_InspectionRecords.NoSurvey && (isHull || isTank || isOtherpositions || isNonSpecCCS))
                {
                    DisableCameraGallery();
                }
                else if (DataContainer.baseController.sM_IR_InspectionRecords.NoPhotoAvailable == true && DataContainer.isNotObserved_Ckd_Unckd == false)
                {
                    DisableCameraGallery();
                }
                else if (DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping != null)
                {
                    if (isHull || isTank || isOtherpositions || isNonSpecCCS)
                    {
                        // Restricted positions allow 3 media mappings and all others 6; reaching
                        // exactly that count disables both buttons, so a tank record with 3
                        // mappings gets no camera or gallery.
                        if (DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Count == 3)
                            DisableCameraGallery();
                        else
                            EnableCameraGallery();
                    }
                    else
                    {
                        if (DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.Count == 6)
                            DisableCameraGallery();
                        else
                            EnableCameraGallery();
                    }
                }
                else
                    EnableCameraGallery();
            }

            if(CDILiveActivity._mActivity != null)
            {
                if(CDILiveActivity._isAdviceFromSAR)
                {
                    btnAdviseFromSAR.Visibility = ViewStates.Gone;
                }
                else
                {
                    btnAdviseFromSAR.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                btnAdviseFromSAR.Visibility = ViewStates.Gone;
            }
            
            // IsMedia and IsIRLog are one-shot flags: either one hides the gallery for this
            // opening, and both are cleared so the next opening shows it unless a flag is set
            // again.
            if(Utility.IsMedia || Utility.IsIRLog)
            {
                btnOpenGallery.Visibility = ViewStates.Gone;
                if (Utility.IsMedia)
                    Utility.IsMedia = false;
                if (Utility.IsIRLog)
                    Utility.IsIRLog = false;
            }
            else
            {
                btnOpenGallery.Visibility = ViewStates.Visible;
            }

            // Runs after the IR checks and can only disable, so it narrows their result but never
            // undoes it.
            EnableDisableGalleryIconWhenSECSYS();
            AddListeners ();
        }

        protected override void OnPause()
        {
            base.OnPause();
            cancelUpdateOnCameraMenuClose = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            cancelUpdateOnCameraMenuClose = false;
        }

        private void EnableDisableGalleryIconWhenSECSYS()
        {
            // On the SECSYS screen, an inspection record count of zero or less disables the
            // gallery; "0" disables it, while "2" or a missing count leaves it as it was.
            if (!string.IsNullOrEmpty(_currentActivity))
            {
                if (_currentActivity.Equals(GetString(Resource.String.NS_IR_SECSYS)))
                {
                    if (!string.IsNullOrEmpty(_noOfInspectionsRecord) && int.Parse(_noOfInspectionsRecord) <= 0)
                    {
                        DisableGallery();
                    }
                }
            }
        }

        /// <summary>
        /// Disabled buttons are dimmed to half alpha as well as disabled; the enable methods
        /// restore full alpha.
        /// </summary>
        public void DisableCameraGallery()
        {
            DisableCamera();
            DisableGallery();
        }

        public void EnableCameraGallery()
        {
            EnableCamera();
            EnableGallery();
        }

        public void DisableCamera()
        {
            btnOpenCamera.Alpha = 0.5f;
            btnOpenCamera.Enabled = false;
        }
        public void EnableCamera()
        {
            btnOpenCamera.Alpha = 1.0f;
            btnOpenCamera.Enabled = true;
        }
        public void EnableGallery()
        {
            btnOpenGallery.Alpha = 1.0f;
            btnOpenGallery.Enabled = true;
        }

        public void DisableGallery()
        {
            btnOpenGallery.Alpha = 0.5f;
            btnOpenGallery.Enabled = false;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The click handlers set Clickable to false to block repeat taps; restoring it here
            // lets the buttons respond again after returning from the camera or another screen.
            // The Enabled state chosen in OnCreate is left untouched.
            btnOpenGallery.Clickable = true;
            btnOpenCamera.Clickable = true;
        }

        private void InitialiseView()
        {
            btnOpenCamera = FindViewById<Button>(Resource.Id.btnOpenCamera);
            btnOpenGallery = FindViewById<Button>(Resource.Id.btnOpenGallery);
            btnCloseCameraMenu = FindViewById<Button>(Resource.Id.btnCloseCameraMenu);
            btnAdviseFromSAR = FindViewById<Button>(Resource.Id.btnAdviseFromSAR);
            btnImportPhoto = FindViewById<Button>(Resource.Id.btnOpenImportPhoto);
            relativeLayoutCameraMenu = FindViewById<RelativeLayout>(Resource.Id.relativeLayoutCameraMenu);
        }

        private void AddListeners()
        {
            btnOpenGallery.Click += (sender, e) =>
            {
                // A second tap within about a second of the first is ignored until Reset clears
                // the flag.
                if (!hasclicked)
                {
                    btnOpenGallery.Clickable = false;
                    if (!Utility.IsIRLog)
                    {
                        if (DataContainer.isComingFromIR)
                        {
                            // For a no-survey record at a restricted position the handler returns
                            // early: the menu stays open, hasclicked is not set, and Clickable
                            // stays false until OnResume.
                            if (DataContainer.baseController != null && DataContainer.baseController.sM_IR_InspectionRecords.NoSurvey)
                            {
                                if (isHull || isTank || isOtherpositions || isNonSpecCCS)
                                    return;
                            }
                            // The menu finishes before the next screen starts, so pressing back
                            // from UnlinkedImagesActivity skips this menu; the position flags
                            // travel along as extras.
                            this.Finish();

                            Intent intent = new Intent(this, typeof(UnlinkedImagesActivity));
                            intent.PutExtra(GetString(Resource.String.Extra_IsHull), isHull);
                            intent.PutExtra(GetString(Resource.String.Extra_IsTank), isTank);
                            intent.PutExtra(GetString(Resource.String.Extra_IsOtherPosition), isOtherpositions);
                            intent.PutExtra(GetString(Resource.String.Extra_IsNonspecCcs), isNonSpecCCS);
                            this.StartActivity(intent);
                        }
                        else
                        {
                            this.Finish();

                            StartActivity(typeof(MediaActivity));
                        }
                    }
                    else
                    {
                        // The IR log path hands off to the static addPhoto callback instead of
                        // starting an activity, then clears the flag.
                        this.Finish();

                        addPhoto.OpenAddphotoActivity();

                        Utility.IsIRLog = false;
                    }
                    hasclicked = true;
                }
                // Called on every click, including ignored ones, so each tap schedules its own
                // reset.
                Reset();

            };

            relativeLayoutCameraMenu.Click += (sender, e) => 
            {
                this.Finish();
            };

            btnCloseCameraMenu.Click += (object sender, EventArgs e) => 
            {
                this.Finish();
                // Suppresses the exit animation, unlike closing the menu by tapping its
                // background.
                OverridePendingTransition(0, 0);
            };

            // The camera handler is attached only when a picture-taking app is available, after
            // the picture directory is created; otherwise tapping the camera button does nothing.
            if (IsThereAnAppToTakePictures())
            {
                CreateDirectoryForPictures();

                btnOpenCamera.Click += (object sender, EventArgs e) => 
                {
                    btnOpenCamera.Clickable = false;
                    TakeAPicture();
                };
            }

            btnImportPhoto.Click += (object sender, EventArgs e) => 
            {
                RequestGalleryPermission();
            };


            btnAdviseFromSAR.Click += (object sender, EventArgs e) =>
            {
                // Records the click in CDILiveActivity's static flag before the menu closes.
                CDILiveActivity._isClicked = true;
                this.Finish();
            };
        }

        /// <summary>
        /// Being async void, callers do not wait on it; the flag is cleared on a thread-pool thread
        /// about one second after the click.
        /// </summary>
        private async void Reset()
        {
            await Task.Delay(1000);
            await Task.Run(() =>
            {
                hasclicked = false;
            });
        }
    }
}
