/*
 * Shows a ship's hull zone map for one system position at two scales, a full-width zoomed copy
 * inside a scroll view and a small snapshot used as a scroll indicator, and lets the user pick
 * zones for a new inspection or add photos to one zone. On each resume without a background or
 * camera-menu flag, LoadDataAsync clears both layouts, reloads hull data through
 * HLV_LLVController, rebuilds both hull copies with HullArrangement and refreshes the indicator.
 * Checkbox taps and hull taps both write into the static multizoneBOs list, and the entry flagged
 * Active becomes DataFlowClass.HullMapId when an inspection is created. A tapped zone opens a
 * popup whose photo, gallery, edit and no-photo actions read the inspection record loaded into
 * addPhotoController. The appEnteredBackground, cancelUpdateOnCameraMenuClose and long-press flags
 * decide on resume whether the screen reloads or keeps that popup open.
 */
using AndroidX.DrawerLayout.Widget;
using static Sitemaster.Droid.Utils.HullArrangement;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Navigation;
using Point = System.Drawing.Point;
using Sitemaster.Controllers;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.DataBase;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using static Android.Content.ClipData;
using Point2D = System.Drawing.Point;
using Size = System.Drawing.Size;
using Sitemaster.Constants;
using Sitemaster.Droid.UI.Adaptors;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Droid.UI.Views;
using System.Threading.Tasks;
using Android.Views.Animations;
using Java.Util;
using static System.Net.Mime.MediaTypeNames;
using Android.Runtime;

namespace Sitemaster.Droid
{
    [Activity(Label = "LLVFlatBottomActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape, MainLauncher = false, Icon = "@mipmap/icon", Theme = "@style/PopMenuTheme")]

    public class LLVFlatBottomActivity : BaseActivity, IUpdateScreen, HullEvents, IAddPhoto
    {
        /// <summary>
        /// The navigation view inside the end-side drawer that holds the work-step progress grid
        /// and its close button.
        /// </summary>
        NavigationView hamburgernav_view;
        private CheckBox cbZoneSelectAll;
        private Button surveyProgressButton;
        Button inspectionRecordbtn;
        Button informationbtn;
        Button btnPosition;
        private ImageButton createInspectionbtn;
        private RelativeLayout layoutNPA;
        private ImageView imageViewIndicator;
        /// <summary>
        /// indicatorLayout holds the small hull snapshot, zoomLayout wraps the zoomed scroll view
        /// and _LLVLayout is the root that also feeds the gesture detector.
        /// </summary>
        private RelativeLayout indicatorLayout, zoomLayout, _LLVLayout;
        private LinearLayout normalImageLayout, zoomedImageLayout;
        /// <summary>
        /// Static, so one selection list is shared by every instance of this activity; OnDestroy
        /// sets it to null and FetchHullData creates a fresh empty list on each load.
        /// </summary>
        public static List<MultizoneBO> multizoneBOs { get; set; }
        private View motionIndicator;
        private ScrollView zoomScrollview;
        private LinearLayout layoutSelectAllCB;

        /// <summary>
        /// Set by OnStop when no foreground process lists this package, or by
        /// RetainCurrentViewLongPress while the photo popup is still open; OnResume skips the
        /// reload once and clears it.
        /// </summary>
        private bool appEnteredBackground = false;
        public static List<SM_IR_TaskTypeCodes> taskTypeCodes { get; set; } = new List<SM_IR_TaskTypeCodes>();
        List<HLVLLVHullMapBO> hLVLLVHullMapBOs;
        private HLV_LLVController hLV_LLVController;
        private AddPhotoController addPhotoController;
        private HullArrangement hullArrangement;
        private SystemPositionsBO systemPositions;
        /// <summary>
        /// The progress task for this project and position, handed unawaited to the drawer's
        /// progress adapter.
        /// </summary>
        public Task<List<BELRANIXProgressBO>> workStepProgress;
        /// <summary>
        /// Tracks the drawer so OnBackPress closes it before handling the popup or leaving the
        /// screen.
        /// </summary>
        private bool ismMMenuDrawerOpened;
        private bool isZoomed = false;
        private View Contentview;
        long PositionalGrpId;
        private DrawerLayout mMenuDrawer;
        string ParentActivity;
        string positionalGroupCode;
        private PopupWindow cameraWindow;
        /// <summary>
        /// The shared hull map id picked in the split-case popup; FetchCurrentInspectionrecord and
        /// EditButtonClick use it only when the zone is a split case.
        /// </summary>
        private long selectedSharedHullMapId;
        private long IRsysPosId;
        private View currentLongPressView;
        /// <summary>
        /// True after FetchCurrentInspectionrecord takes its non-split branch;
        /// RetainCurrentViewLongPress uses it to notice a zone that has since become a split case.
        /// </summary>
        private bool isNormalSplitcase;
        private ProgressDialogViews progressDialogView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Cleared before anything else so a flag left set by the camera menu cannot make the
            // first OnResume skip loading the data.
            CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
            base.OnCreate(savedInstanceState);
            Contentview = LayoutInflater.Inflate(Resource.Layout.hull_llv_layout, null);
            SetContentView(Contentview);
            hLV_LLVController = new HLV_LLVController(this);
            addPhotoController = new AddPhotoController();
            // The positional group id, parent activity name and group code are kept so OnBackPress
            // can send them back to HullMPHLVActivity.
            PositionalGrpId = this.Intent.GetLongExtra("PositionalGroup", 0);
            ParentActivity = Intent.GetStringExtra("ParentActivity");
            positionalGroupCode = Intent.GetStringExtra("PositionalGroupCode");
            // Views must be found before Initialize and InitializeNavigationView attach handlers
            // to them, so this call order is required.
            InitializeViews();
            Initialize();
            InitializeNavigationView();
            InitializeToolBar(string.Empty, GetString(Resource.String.text_InspectionRecords), false);
            workStepProgress = Sitemaster.DataBase.HLVLLVDL.CalculateProgressforHullHLVLLV(DataFlowClass.ProjectId, DataFlowClass.PositionId);
            // Registers this activity with CameraMenuActivity, through the IAddPhoto interface,
            // for photo callbacks.
            CameraMenuActivity.addPhoto = this;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs before the reload check because it may set appEnteredBackground when the photo
            // popup is still showing, which makes the check below skip the reload and keep the
            // popup.
            RetainCurrentViewLongPress();
            if (!appEnteredBackground && !CameraMenuActivity.cancelUpdateOnCameraMenuClose)
            {
                LoadDataAsync();
            }
            else
            {
                appEnteredBackground = false;
                CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
            }
        }

        void InitializeViews()
        {
            surveyProgressButton = FindViewById<Button>(Resource.Id.btnSurveyProgress);
            inspectionRecordbtn = FindViewById<Button>(Resource.Id.inspectionRecordbtn);
            createInspectionbtn = FindViewById<ImageButton>(Resource.Id.createInspectionbtn);
            cbZoneSelectAll = FindViewById<CheckBox>(Resource.Id.cbZoneSelectAll);
            zoomScrollview = FindViewById<ScrollView>(Resource.Id.zoomScrollview);
            layoutSelectAllCB = FindViewById<LinearLayout>(Resource.Id.layoutSelectAllCB);
            imageViewIndicator = FindViewById<ImageView>(Resource.Id.imageViewIndicator);
            normalImageLayout = FindViewById<LinearLayout>(Resource.Id.imageLayout);
            zoomedImageLayout = FindViewById<LinearLayout>(Resource.Id.zoomedImageLayout);
            indicatorLayout = FindViewById<RelativeLayout>(Resource.Id.indicatorLayout);
            zoomLayout = FindViewById<RelativeLayout>(Resource.Id.zoomLayout);
            _LLVLayout = FindViewById<RelativeLayout>(Resource.Id.LLVLayout);
            motionIndicator = FindViewById<View>(Resource.Id.motionIndicator);
            hamburgernav_view = FindViewById<NavigationView>(Resource.Id.hamburgernav_view);
            mMenuDrawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            surveyProgressButton.Click += ProgressButtonClick;
            // One detector is shared by the root and both hull layouts, so a gesture is recognised
            // whichever of them receives the touch.
            GestureDetector gestureDetector = new GestureDetector(this, new GestureListener());
            _LLVLayout.Touch += (sender, e) =>
            {
                gestureDetector.OnTouchEvent(e.Event);
            };
            normalImageLayout.Touch += (sender, e) =>
            {
                gestureDetector.OnTouchEvent(e.Event);
            };
            zoomedImageLayout.Touch += (sender, e) =>
            {
                gestureDetector.OnTouchEvent(e.Event);
            };
        }

        /// <summary>
        /// Closes the zone popup and drops every selected zone, including zones ticked by checkbox,
        /// since hull taps and checkboxes share multizoneBOs; then clears the long-press highlight.
        /// </summary>
        private void RemoveLongpressOnclickOutside()
        {
            isNormalSplitcase = false;
            // Requires cameraWindow to be set, which only happens in OnHullTapped.
            cameraWindow.Dismiss();
            if (multizoneBOs != null)
            {
                multizoneBOs.Clear();
            }
            hullArrangement.ResetLongPress(); //to remove longpress effect caused by long press
        }

        private void ProgressButtonClick(object sender, EventArgs e)
        {
            ismMMenuDrawerOpened = true;
            // Opens without animation at the end edge; the flag above lets the back button close
            // it.
            mMenuDrawer.OpenDrawer((int)GravityFlags.End, false);
        }

        private void InitializeNavigationView()
        {
            // Recomputes the progress task so each reload through LoadDataAsync shows current
            // work-step progress.
            workStepProgress = Sitemaster.DataBase.HLVLLVDL.CalculateProgressforHullHLVLLV(DataFlowClass.ProjectId, DataFlowClass.PositionId);

            RecyclerView recyclerView = hamburgernav_view.FindViewById<RecyclerView>(Resource.Id.ProgressWorkstepRecyclerView);
            // Three cells per row in the progress grid.
            GridLayoutManager verticalLayoutManager = new GridLayoutManager(this, 3);
            recyclerView.SetLayoutManager(verticalLayoutManager);
            // The adapter is attached only when a progress task exists; otherwise the grid stays
            // empty.
            if(workStepProgress!=null)
            {
				CargoHoldMPProgressAdapter mainItemAdapter = new CargoHoldMPProgressAdapter(workStepProgress);
				recyclerView.SetAdapter(mainItemAdapter);
			}
            Button closeBtn = hamburgernav_view.FindViewById<Button>(Resource.Id.closebtn);
            closeBtn.Click += (a, b) =>
            {
                ismMMenuDrawerOpened = false;
                mMenuDrawer.CloseDrawer((int)GravityFlags.End);
            };
        }

        void Initialize()
        {
            zoomScrollview.ScrollChange += ZoomScrollview_ScrollChange;
            inspectionRecordbtn.Click += InspectionRecordbtn_Click;
            createInspectionbtn.Click += CreateInspectionbtn_Click;
            cbZoneSelectAll.Click += CbZoneSelectAll_CheckedChange;
            btnPosition = FindViewById<Button>(Resource.Id.position);
            btnPosition.Visibility = ViewStates.Visible;
            // Builds a new dropdown each time the position button is tapped, listing the project's
            // positions and scrolling to the one whose SystemPosId matches the current system
            // position.
            btnPosition.Click += delegate
            {
                View hlvLLV = LayoutInflater.From(this).Inflate(Resource.Layout.positions_dropdown_item, null);
                LinearLayout hlvLLVList = hlvLLV.FindViewById<LinearLayout>(Resource.Id.hlvllvLinearLinearLayout);
                RecyclerView rcvPosition = hlvLLV.FindViewById<RecyclerView>(Resource.Id.rcvPosition);
                hlvLLVList.Visibility = ViewStates.Visible;
                PopupWindow popupWindow = new PopupWindow(hlvLLV, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, true)
                {
                    OutsideTouchable = true,
                    Focusable = true
                };
                var adaptor = new DDLPositionListAdapter(this, hLV_LLVController, PositionalGrpId, systemPositions.IrSysPosId, popupWindow);
                rcvPosition.SetAdapter(adaptor);
                if (rcvPosition != null)
                {
                    rcvPosition.AddItemDecoration(new DividerItemDecoration(this, 1));
                }

                hLV_LLVController.GetPositionsByGroupId(PositionalGrpId, DataFlowClass.ProjectId);
                List<PositionsLLVBO> llvPositions = hLV_LLVController.GetAllPositionsByProjectId(DataFlowClass.ProjectId);
                CustomLinearSmoothScroller scroll = new CustomLinearSmoothScroller(rcvPosition.Context);
                // Every index whose SystemPosId matches starts a smooth scroll on the same
                // scroller, so with duplicates the last match is the target.
                for (int i = 0; i < llvPositions.Count; i++)
                {
                    if (llvPositions[i].SystemPosId == systemPositions.IrSysPosId)
                    {
                        scroll.TargetPosition = i;
                        rcvPosition.GetLayoutManager().StartSmoothScroll(scroll);
                    }
                }
                popupWindow.ShowAsDropDown(btnPosition);
            };
        }
        /// <summary>
        /// Async void, so callers do not wait: everything before the delay runs at once, which
        /// means systemPositions and both hull layouts are ready when LoadDataAsync resumes after
        /// its own 500 ms wait.
        /// </summary>
        private async void FetchHullData()
        {
            if (hLV_LLVController == null)
            {
                hLV_LLVController = new HLV_LLVController(this);
            }
            systemPositions = hLV_LLVController.GetSystemPositionDetails(DataFlowClass.ProjectId, DataFlowClass.SystemId);
            hLVLLVHullMapBOs = hLV_LLVController.GetHullMapDetails(DataFlowClass.ProjectId, DataFlowClass.PositionId);
            SettingHullMap();
            // Starts every load with no zones selected.
            multizoneBOs = new();
            // The snapshot is taken only after this delay, giving the views added by
            // SettingHullMap a chance to lay out.
            await Task.Delay(100);
            SetHullIndicatorImage();
        }

        /// <summary>
        /// One HullArrangement draws the hull twice, at 0.7 scale into the normal layout and at 2
        /// into the zoomed one; the last scaleFactor, 2, is the one the instance keeps.
        /// </summary>
        void SettingHullMap()
        {
            hullArrangement = new HullArrangement(this, hLVLLVHullMapBOs, this, false);
            hullArrangement.isHLV = false;
            hullArrangement.scaleFactor = 0.7f;
            hullArrangement.SetupHull(normalImageLayout);
            hullArrangement.isHLV = false;
            hullArrangement.scaleFactor = 2;
            hullArrangement.SetupHull(zoomedImageLayout);
            ShowZoomView();
        }

        /// <summary>
        /// Sizes the indicator to 40% of the normal hull layout's width and shows a bitmap copy of
        /// that layout in it; for a 1000 px wide layout the indicator becomes 400 px wide.
        /// </summary>
        void SetHullIndicatorImage()
        {
            var layoutParams = (RelativeLayout.LayoutParams)indicatorLayout.LayoutParameters;
            layoutParams.Width = (int)(normalImageLayout.Width * 0.4);
            indicatorLayout.LayoutParameters = layoutParams;
            normalImageLayout.DrawingCacheEnabled = true;
            // Reads the normal layout even though ShowZoomView makes it Invisible; Invisible views
            // keep their size in the layout, unlike Gone ones.
            var originalBmp = normalImageLayout.GetDrawingCache(true);
            if (originalBmp != null)
            {
                using (var bmp = Bitmap.CreateBitmap(originalBmp))
                {
                    if (bmp != null)
                    {
                        imageViewIndicator.SetImageBitmap(bmp);
                    }
                }
            }
            // Asks for a redraw of the whole screen from any thread so the new indicator image
            // appears.
            Contentview.PostInvalidate();
        }

        /// <summary>
        /// Called when a hull zone is tapped; opens a full-screen popup with take-photo, gallery,
        /// edit and no-photo actions for that zone, and stores it in cameraWindow for later
        /// dismissal.
        /// </summary>
        public void OnHullTapped(HLVLLVHullMapBO obj, View holder)
        {
            View hullCutToutView = LayoutInflater.From(this).Inflate(Resource.Layout.hull_cutaway_layout, null);
            RelativeLayout relativeLayout = hullCutToutView.FindViewById<RelativeLayout>(Resource.Id.outsidelayout);
            Button takeApicbtn = hullCutToutView.FindViewById<Button>(Resource.Id.takeApicbtn);
            Button gallerybtn = hullCutToutView.FindViewById<Button>(Resource.Id.gallerybtn);

            RelativeLayout EditPhotosEntries = hullCutToutView.FindViewById<RelativeLayout>(Resource.Id.editPhotosEntries);

            PopupWindow popWindow = new PopupWindow(hullCutToutView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true)
            {
                OutsideTouchable = false,
                Focusable = false
            };

            MultizoneBO multizoneBO = new MultizoneBO();
            multizoneBO.ZoneId = obj.SharedHullMapId;
            multizoneBO.ZoneName = Utility.GetLocalizedString(this, "zoneText") + obj.ZoneName;
            // Appended, not replacing, so a zone tapped while others are checked joins the
            // multi-zone list. EditButtonClick reads the last entry.
            multizoneBOs.Add(multizoneBO);

            // These DataFlowClass values, together with IRsysPosId below, must be set before
            // FetchCurrentInspectionrecord, which reads the task type code and hull map id from
            // them.
            DataFlowClass.HullMapId = multizoneBO.ZoneId;
            DataFlowClass.TankId = 0;
            DataFlowClass.SystemArea = Convert.ToDecimal(obj.SysPosEstArea);
            DataFlowClass.ZoneArea = obj.ZoneArea;
            DataFlowClass.TaskTypeCode = obj.TaskTypeCodeRefId;
            // Sorted so the Active zone comes first; false sorts below true, so descending puts
            // true first.
            DataFlowClass.MultiZoneIds = multizoneBOs.OrderByDescending(x => x.Active).ToList();
            IRsysPosId = (long)obj.IRSysPosId;
            FetchCurrentInspectionrecord();
            // A missing record counts as 3, so photo buttons are disabled both when there is no
            // record and when it already has 3 or more media; with 2 media both stay enabled.
            if ((addPhotoController.sM_IR_InspectionRecords?.TaskMediaMapping.Count ?? 3) >= 3)
            {
                gallerybtn.Enabled = false;
                gallerybtn.Alpha = 0.5f;            
                takeApicbtn.Enabled = false;
                takeApicbtn.Alpha = 0.5f;
            }
            else
            {
                gallerybtn.Enabled = true;
                gallerybtn.Alpha = 1f;
                takeApicbtn.Enabled = true;
                takeApicbtn.Alpha = 1f;
            }

            // Tapping outside the popup's content closes it and clears the selection and
            // long-press effect.
            relativeLayout.Click += (sender, e) =>
            {
                RemoveLongpressOnclickOutside();
            };

            takeApicbtn.Click += (sender, e) =>
            {
                // Marks a photo capture in progress so RetainCurrentViewLongPress refreshes the
                // popup when the activity resumes.
                isLongPress = true;
                isPermissionLongPress = false;
                DataContainer.isComingFromIR = true;
                DataContainer.baseController = addPhotoController;
                TakeAPicture();
            };
            gallerybtn.Click += (sender, e) =>
            {
                DataContainer.isComingFromIR = true;
                DataContainer.baseController = addPhotoController;
                GalleryButtonClcik();
            };
            EditPhotosEntries.Click += (sender, e) =>
            {
                EditButtonClick(obj.TaskTypeCodeRefId);
                cameraWindow.Dismiss();
            };

            var lockIcon = hullCutToutView.FindViewById<ImageView>(Resource.Id.lockImg);
            layoutNPA = hullCutToutView.FindViewById<RelativeLayout>(Resource.Id.layoutNPA);
            EnableDisableNPAButton();
            // Saves the no-photo-available state on the current record, closes the popup and
            // reloads the whole screen so the map shows the change.
            layoutNPA.Click += (sender, e) =>
            {
                addPhotoController.SaveNPAForIR(addPhotoController.sM_IR_InspectionRecords);
                cameraWindow.Dismiss();
                LoadDataAsync();
            };
            if (holder != null)
            {
                currentLongPressView = holder;
            }
            this.cameraWindow = popWindow;
            // Shown at offset 0,0 from cameraButton, which this activity does not declare itself.
            popWindow.ShowAtLocation(cameraButton, GravityFlags.NoGravity, 0, 0);
        }

        /// <summary>
        /// The no-photo action is enabled only for an existing record that is not marked NoSurvey,
        /// not already marked NoPhotoAvailable (null counts as false) and has no media yet.
        /// </summary>
        void EnableDisableNPAButton()
        {
            if (addPhotoController.sM_IR_InspectionRecords == null || addPhotoController.sM_IR_InspectionRecords.NoSurvey || (addPhotoController.sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault() || addPhotoController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0))
            {
                layoutNPA.Enabled = false;
                layoutNPA.Alpha = 0.5f;
            }
            else
            {
                layoutNPA.Enabled = true;
                layoutNPA.Alpha = 1f;
            }
        }


        /// <summary>
        /// Loads the inspection record for the tapped zone into addPhotoController; needs
        /// DataFlowClass.TaskTypeCode to have a value, since .Value throws on null.
        /// </summary>
        private void FetchCurrentInspectionrecord()
        {
            AddPhotosBO addPhotosBO = null;

            // In a split case the record is looked up by the shared hull map id chosen in the
            // split popup and must match both task type and hull map; otherwise the current
            // HullMapId is used and only the task type is matched.
            if (AFPController.CheckIfSplitCaseForPopup(DataFlowClass.ProjectId, IRsysPosId, DataFlowClass.TaskTypeCode.Value))
            {
                this.isNormalSplitcase = false;
                addPhotosBO = addPhotoController.GetAddPhotosDetails(DataFlowClass.ProjectId, this.selectedSharedHullMapId, DataFlowClass.SystemId);
                addPhotoController.sM_IR_InspectionRecords = addPhotosBO != null ?
                    addPhotosBO.Inspectionrecords.Where(A => A.TaskTypeCode == DataFlowClass.TaskTypeCode && A.HullMapId == this.selectedSharedHullMapId).FirstOrDefault() : null;
            }
            else
            {
                this.isNormalSplitcase = true;
                addPhotosBO = addPhotoController.GetAddPhotosDetails(DataFlowClass.ProjectId, (long)DataFlowClass.HullMapId, DataFlowClass.SystemId);
                addPhotoController.sM_IR_InspectionRecords = addPhotosBO != null ?
                    addPhotosBO.Inspectionrecords.Where(A => A.TaskTypeCode == DataFlowClass.TaskTypeCode).FirstOrDefault() : null;
            }
        }

        /// <summary>
        /// Opens the unlinked-images picker marked as a long-press, non-HLV request, then closes
        /// the zone popup.
        /// </summary>
        void GalleryButtonClcik()
        {
            Intent addPhoto = new Intent(this, typeof(UnlinkedImagesActivity));
            addPhoto.PutExtra(GetString(Resource.String.PutExtraUnlink), true);
            addPhoto.PutExtra(GetString(Resource.String.PutExtraHLV), false);
            addPhoto.PutExtra(BELRANIXConstants.IS_LongPress, true);
            StartActivity(addPhoto);
            cameraWindow.Dismiss();
        }

        public void OnSplitCasePopUpTapped(long sharedHullMapId)
        {
            selectedSharedHullMapId = sharedHullMapId;
        }

        /// <summary>
        /// Opens the photo editor for the zone added last to multizoneBOs, which is the tapped one
        /// since OnHullTapped appends it.
        /// </summary>
        void EditButtonClick(long taskTypeCode)
        {
            var addPhoto = new Intent(this, typeof(AddPhotoIRActivity));
            addPhoto.PutExtra(AddPhotoIRActivity.SELECTED_ZONE, multizoneBOs.Last().ZoneName);
            addPhoto.PutExtra(BELRANIXConstants.IS_HULL, true);
            addPhoto.PutExtra(BELRANIXConstants.IS_TANK, false);
            addPhoto.PutExtra(BELRANIXConstants.IS_LongPress, true);
            // For a split case the editor also gets the chosen shared hull map id, and the zone
            // name is replaced by the name followed by the key whose value equals that id in the
            // split detail pairs.
            if (AFPController.CheckIfSplitCaseForPopup(DataFlowClass.ProjectId, IRsysPosId, taskTypeCode))
            {
                addPhoto.PutExtra("SharedHullMapId", this.selectedSharedHullMapId);
                // Maps the last selected shared hull map id back to its plain ZoneId, which the
                // split detail lookup takes.
                long zoneId = hLVLLVHullMapBOs.FirstOrDefault(x => x.SharedHullMapId == multizoneBOs.Last().ZoneId).ZoneId;
                var keyValuePairs = AFPController.GetLSBUSBDetailForAFP(DataFlowClass.ProjectId, IRsysPosId, zoneId);
                addPhoto.PutExtra(AddPhotoIRActivity.SELECTED_ZONE, multizoneBOs.Last().ZoneName + keyValuePairs.FirstOrDefault(x => x.Value == this.selectedSharedHullMapId).Key);
            }
            StartActivity(addPhoto);
        }

        public void OnHullDoubleTapped(View currentView, GestureDetector.DoubleTapEventArgs e)
        {

        }

        /// <summary>
        /// Only zones with a non-empty next-inspection list change the selection; afterwards the
        /// enabled state of every checkbox is recomputed from the current selection.
        /// </summary>
        public void OnCheckBoxTap(HLVLLVHullMapBO obj, bool isChecked)
        {
            if (obj.NextInspectionList != null && obj.NextInspectionList.Count > 0)
            {
                // GetSelectedZoneIndex returns the list's count when no entry matches the id.
                int index = GetSelectedZoneIndex(obj.SharedHullMapId);
                if (isChecked)
                {
                    AddZoneIdInMultiZone(index);
                }
                else
                {
                    int multiZIndex = GetMutliZoneIndex(hLVLLVHullMapBOs[index].SharedHullMapId);
                    RemoveZoneIdfromMultiZone(multiZIndex);
                }
            }
            hLVLLVHullMapBOs = hLV_LLVController.GetCheckBoxEnabledStatus(hLVLLVHullMapBOs, multizoneBOs);
            // Ticking a zone whose next-inspection list is empty shows the site-spec-not-issued
            // error and unticks it; a null list unticks it without a message.
            if (isChecked)
            {
                if (obj.NextInspectionList != null)
                {
                    if (obj.NextInspectionList.Count > 0)
                    {
                        hullArrangement.EnableDisableCheckboxes(hLVLLVHullMapBOs);
                    }
                    else
                    {
                        string siteSpecName = hLV_LLVController.GetSitespecName(systemPositions.SiteSpecId);
                        DialogViews dialogView = new DialogViews(this);
                        string message = string.Format(Utility.GetLocalizedString(this, ResourceConstants.SiteSpecNotIssued), siteSpecName);
                        dialogView.ShowError(message, false);
                        hullArrangement.UncheckCheckBox(hLVLLVHullMapBOs, obj.SharedHullMapId);
                    }
                }
                else
                {
                    hullArrangement.UncheckCheckBox(hLVLLVHullMapBOs, obj.SharedHullMapId);
                }
            }
            else
            {
                if (obj.NextInspectionList != null && obj.NextInspectionList.Count > 0)
                {
                    hullArrangement.EnableDisableCheckboxes(hLVLLVHullMapBOs);
                }
            }
            // Only a cleared select-all box is updated from the hull, so an already ticked box
            // stays ticked here.
            if (!cbZoneSelectAll.Checked)
            {
                cbZoneSelectAll.Checked = hullArrangement.ChangeSelectAllCheckBoxStatus();
            }

            // Any selected zone shows the select-all row and enables create-inspection; an empty
            // selection hides the row, disables the button and refreshes the checkboxes.
            if (multizoneBOs.Count > 0)
            {
                layoutSelectAllCB.Visibility = ViewStates.Visible;
                createInspectionbtn.Alpha = 1;
                createInspectionbtn.Enabled = true;
            }
            else
            {
                layoutSelectAllCB.Visibility = ViewStates.Gone;
                createInspectionbtn.Alpha = 0.5f;
                createInspectionbtn.Enabled = false;
                hullArrangement.EnableDisableCheckboxes(hLVLLVHullMapBOs);
            }
        }

        /// <summary>
        /// Appends the zone at the given hull map index to the selection; the first entry clears
        /// select-all, and checkSelectALL decides whether the new zone becomes the Active one.
        /// </summary>
        private void AddZoneIdInMultiZone(int index)
        {
            MultizoneBO multizoneBO = new MultizoneBO();
            multizoneBO.ZoneId = hLVLLVHullMapBOs[index].SharedHullMapId;
            multizoneBO.ZoneName = Utility.GetLocalizedString(this, "zoneText") + hLVLLVHullMapBOs[index].ZoneName;
            multizoneBOs.Add(multizoneBO);
            if (multizoneBOs.Count() == 1)
            {
                cbZoneSelectAll.Checked = false;
            }
            checkSelectALL(multizoneBO);
        }

        /// <summary>
        /// With select-all cleared the new zone becomes the only Active entry, for example A active
        /// then B added leaves only B active; with select-all ticked it is added as inactive.
        /// </summary>
        private void checkSelectALL(MultizoneBO multizoneBO)
        {
            if (!cbZoneSelectAll.Checked)
            {
                foreach (var effectedMultizone in multizoneBOs)
                {
                    if (effectedMultizone.Active)
                    {
                        effectedMultizone.Active = false;
                    }
                }
                multizoneBO.Active = true;
            }
            else
            {
                multizoneBO.Active = false;
            }
        }

        /// <summary>
        /// Clears every Active flag when select-all is not ticked.
        /// </summary>
        private void checkSelectALL()
        {
            if (!cbZoneSelectAll.Checked)
            {
                foreach (var effectedMultizone in multizoneBOs)
                {
                    if (effectedMultizone.Active)
                    {
                        effectedMultizone.Active = false;
                    }
                }
            }
        }

        /// <summary>
        /// If the removed entry was Active, the last remaining entry takes over: removing active A
        /// from [A, B, C] leaves [B, C] with C active. Select-all is always cleared afterwards.
        /// </summary>
        private void RemoveZoneIdfromMultiZone(int index)
        {
            if (multizoneBOs.Count > 0)
            {
                bool isActive = multizoneBOs[index].Active;
                multizoneBOs.RemoveAt(index);
                if (isActive && multizoneBOs.Count > 0)
                {
                    multizoneBOs[multizoneBOs.Count - 1].Active = isActive;
                }
            }
            cbZoneSelectAll.Checked = false;
        }

        /// <summary>
        /// Linear search by shared hull map id; with no match the loop runs to the end and the
        /// result equals the list's count.
        /// </summary>
        private int GetSelectedZoneIndex(long SharedHullMapId)
        {
            int index = 0;
            foreach (var item in hLVLLVHullMapBOs)
            {
                if (item.SharedHullMapId.Equals(SharedHullMapId))
                {
                    break;
                }
                index++;
            }
            return index;
        }
        /// <summary>
        /// Returns 0 when the selection is null or empty and the list's count when no entry has the
        /// id.
        /// </summary>
        private int GetMutliZoneIndex(long zoneId)
        {
            int index = 0;
            if (multizoneBOs != null && multizoneBOs.Count > 0)
            {
                foreach (var item in multizoneBOs)
                {
                    if (item.ZoneId.Equals(zoneId))
                    {
                        break;
                    }
                    index++;
                }
            }
            return index;
        }

        private void ZoomScrollview_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            zoomVertical();
        }

        /// <summary>
        /// Maps the zoomed view's visible window onto the indicator using height and width ratios:
        /// with indicator height 200 and zoomed height 1000 the ratio is 0.2, so ScrollY 500 puts
        /// the frame's top at 100 and a 300 px tall scroll view gives a 60 px tall frame.
        /// </summary>
        private void zoomVertical()
        {
            float scaleWidthValue = (float)indicatorLayout.Width / (float)zoomedImageLayout.Width;
            float scaleHeightValue = (float)indicatorLayout.Height / (float)zoomedImageLayout.Height;
            float scaleYTop = zoomScrollview.ScrollY * scaleHeightValue;
            float scaleWidth = zoomScrollview.Height * scaleHeightValue;
            float scaleHeight = zoomScrollview.Width * scaleWidthValue;
            // Before layout the zoomed width or height can be 0, making the ratios NaN or
            // infinite, so the frame is moved only when all three values are finite.
            if (HasValue(scaleYTop) && HasValue(scaleWidth) && HasValue(scaleHeight))
            {
                motionIndicator.SetY(scaleYTop);
                RelativeLayout.LayoutParams layoutParamsHor = (RelativeLayout.LayoutParams)motionIndicator.LayoutParameters;
                layoutParamsHor.Height = (int)scaleWidth;
                layoutParamsHor.Width = (int)scaleHeight;

                // Keeps the frame centred horizontally over the indicator, since only vertical
                // scrolling is tracked.
                layoutParamsHor.AddRule(LayoutRules.CenterHorizontal);
                motionIndicator.LayoutParameters = layoutParamsHor;
            }
        }

        public bool HasValue(float value)
        {
            return !float.IsNaN(value) && !float.IsInfinity(value);
        }

        /// <summary>
        /// Blocks creation with an error while the preceding sub-phase is incomplete; otherwise
        /// makes the button non-clickable until EnableButtons runs on the next reload, so repeated
        /// taps do not open several screens.
        /// </summary>
        private void CreateInspectionbtn_Click(object sender, EventArgs e)
        {
            if (!HLV_LLVController.GetInspectionStatus(DataFlowClass.ProjectId))
            {
                string message = Utility.GetLocalizedString(this, "IncompletePreceedingSubPh");
                DialogViews dialogView = new DialogViews(this);
                dialogView.ShowError(message, false);
            }
            else
            {
                createInspectionbtn.Clickable = false;
                CreateInspectionRecord();
            }
        }

        /// <summary>
        /// Copies the Active zone's area and task type into DataFlowClass and opens
        /// CreateInspectionActivity with a comma-separated list of the selected zone names.
        /// </summary>
        void CreateInspectionRecord()
        {
            if (multizoneBOs != null && multizoneBOs.Count > 0)
            {
                string inspectionName = null;
                DataFlowClass.HullMapId = multizoneBOs.Where(x => x.Active).FirstOrDefault().ZoneId;
                DataFlowClass.TankId = 0;
                var systemPosition = hLVLLVHullMapBOs.Find(e => e.SharedHullMapId == DataFlowClass.HullMapId);
                DataFlowClass.SystemArea = Convert.ToDecimal(systemPosition.SysPosEstArea);
                DataFlowClass.ZoneArea = systemPosition.ZoneArea;
                DataFlowClass.TaskTypeCode =  systemPosition.TaskTypeCodeRefId;
                DataFlowClass.MultiZoneIds = multizoneBOs.OrderByDescending(x => x.Active).ToList();

                DataFlowClass.SelectedZones = hLV_LLVController.GetNextInspectionList(hLVLLVHullMapBOs, multizoneBOs);

                // Names follow hull map order, not selection order; selecting zones 5 then 3
                // yields zoneText+3, zoneText+5, and the trailing comma and space are removed
                // below.
                foreach (var effectedhullmapId in hLVLLVHullMapBOs)
                {
                    foreach (var selecetedZone in multizoneBOs)
                    {
                        if (selecetedZone.ZoneId.Equals(effectedhullmapId.SharedHullMapId))
                        {
                            inspectionName = inspectionName + Utility.GetLocalizedString(this, "zoneText") + effectedhullmapId.ZoneName + ", ";
                            break;
                        }
                    }
                }
                inspectionName = inspectionName.Remove(inspectionName.Length - 2);
                Intent selectedZonesIntent = new Intent(this, typeof(CreateInspectionActivity));
                selectedZonesIntent.PutExtra(CreateInspectionActivity.SELECTED_ZONE, inspectionName);
                selectedZonesIntent.PutExtra(BELRANIXConstants.IS_HULL, true);
                selectedZonesIntent.PutExtra(BELRANIXConstants.IS_TANK, false);
                selectedZonesIntent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
                StartActivity(selectedZonesIntent);
            }
            else
            {
                DialogViews dialogView = new DialogViews(this);
                dialogView.ShowError(Utility.GetLocalizedString(this, "NoZone"), false);
            }
        }


        private void InspectionRecordbtn_Click(object sender, EventArgs e)
        {
            // Made non-clickable until EnableButtons runs in the next LoadDataAsync, so a double
            // tap opens the records list only once.
            inspectionRecordbtn.Clickable = false;

            Intent inspectionRecordsIntent = new Intent(this, typeof(InspectionRecordsActivity));
            inspectionRecordsIntent.PutExtra(BELRANIXConstants.IS_HULL, true);
            inspectionRecordsIntent.PutExtra(BELRANIXConstants.IS_TANK, false);
            StartActivity(inspectionRecordsIntent);
        }
        /// <summary>
        /// Bound to Click, so Checked already holds the toggled value and every zone checkbox is
        /// set to match it.
        /// </summary>
        private void CbZoneSelectAll_CheckedChange(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            hullArrangement.ChangeCheckBoxStatus(cb.Checked);
        }

        /// <summary>
        /// Switches to the zoomed hull view and refreshes the indicator; the 500 ms wait lets the
        /// zoomed layout be measured before zoomVertical sizes the frame.
        /// </summary>
        private async void ShowZoomView()
        {
            hullArrangement.scaleFactor = 2;
            indicatorLayout.Visibility = ViewStates.Visible;
            SetHullIndicatorImage();
            zoomLayout.Visibility = ViewStates.Visible;
            // Invisible rather than Gone, so the normal layout keeps the width
            // SetHullIndicatorImage reads and snapshots.
            normalImageLayout.Visibility = ViewStates.Invisible;

            motionIndicator.Visibility = ViewStates.Visible;
            layoutSelectAllCB.Visibility = ViewStates.Gone;
            await Task.Delay(1);
            await Task.Delay(500);
            zoomVertical();
        }

        /// <summary>
        /// Reports foreground only when a running process with Foreground importance lists this
        /// package; a null process list counts as background.
        /// </summary>
        private bool isAppIsInBackground(Context context)
        {
            bool isInBackground = true;
            ActivityManager am = (ActivityManager)context.GetSystemService(Context.ActivityService);
            var runningProcesses = am.RunningAppProcesses;
            if (runningProcesses != null)
            {
                foreach (var processInfo in runningProcesses)
                {
                    if (processInfo.Importance == Android.App.Importance.Foreground)
                    {
                        foreach (string activeProcess in processInfo.PkgList)
                        {
                            if (activeProcess.Equals(context.PackageName))
                            {
                                isInBackground = false;
                            }
                        }
                    }
                }
            }
            return isInBackground;
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Marks a real trip to the background so the next OnResume keeps the current screen
            // instead of reloading.
            if (isAppIsInBackground(ApplicationContext))
            {
                appEnteredBackground = true;
            }
        }

        /// <summary>
        /// Back closes, in order, the progress drawer, then the zone popup, and only then leaves
        /// the screen.
        /// </summary>
        public override void OnBackPress()
        {
            if (ismMMenuDrawerOpened)
            {
                ismMMenuDrawerOpened = false;
                mMenuDrawer.CloseDrawer((int)GravityFlags.End);
            }
            else if (cameraWindow != null && cameraWindow.IsShowing)
            {
                RemoveLongpressOnclickOutside();
            }
            else
            {
                base.OnBackPress();
                // When opened from the position dropdown adapter, returns to HullMPHLVActivity
                // with the group details, clearing activities above it on the back stack.
                if (ParentActivity != null && ParentActivity.Equals("DDLPositionListAdapter"))
                {
                    Intent toMainPosition = new Intent(this, typeof(HullMPHLVActivity));
                    toMainPosition.PutExtra(HullMPHLVActivity.SUB_HEADER_TITLE, "Main Positions");
                    toMainPosition.PutExtra("PositionalGroupName", PositionalGrpId);
                    toMainPosition.PutExtra("PositionalGroupCode", positionalGroupCode);
                    toMainPosition.PutExtra("ParentActivity", ParentActivity);
                    toMainPosition.SetFlags(ActivityFlags.ClearTop);
                    StartActivity(toMainPosition);
                }
                else
                {
                    Finish();
                }
            }
        }

        void EnableButtons()
        {
            createInspectionbtn.Clickable = true;
            inspectionRecordbtn.Clickable = true;
        }

        /// <summary>
        /// Converts a point from fromView's coordinates to toView's using their screen positions:
        /// fromView at (100, 50), toView at (20, 10) and point (5, 5) give (85, 45).
        /// </summary>
        private static Android.Graphics.Point convertPoint(Android.Graphics.Point fromPoint, View fromView, View toView)
        {
            int[] fromLocation = new int[2];
            int[] toLocation = new int[2];
            fromView.GetLocationOnScreen(fromLocation);
            toView.GetLocationOnScreen(toLocation);
            return new Android.Graphics.Point(fromLocation[0] - toLocation[0] + fromPoint.X, fromLocation[1] - toLocation[1] + fromPoint.Y);
        }

        public void OpenAddphotoActivity()
        {
            StartActivity(typeof(PhotoLLVActivity));
        }

        /// <summary>
        /// Releases the loaded data and hull views; since multizoneBOs is static, setting it to
        /// null also clears the selection for any other instance.
        /// </summary>
        protected override void OnDestroy()
        {
            if (progressDialogView != null)
            {
                progressDialogView.Dismiss();
            }
            workStepProgress = null;
            multizoneBOs = null;
            hLVLLVHullMapBOs = null;
            hullArrangement = null;
            this.Dispose(false);
            base.OnDestroy();
        }

        /// <summary>
        /// Runs on resume after a photo capture started from the zone popup and refreshes or closes
        /// that popup based on the updated inspection record.
        /// </summary>
        private void RetainCurrentViewLongPress()
        {
            if (currentLongPressView != null && isLongPress && !isPermissionLongPress)
            {
                isLongPress = false;

                if (isNormalSplitcase)
                {
                    // If the zone has since become a split case the popup is closed without
                    // refreshing, since its record would now come from the split lookup.
                    if (AFPController.CheckIfSplitCaseForPopup(DataFlowClass.ProjectId, IRsysPosId, DataFlowClass.TaskTypeCode.Value))
                    {
                        cameraWindow.Dismiss();
                        appEnteredBackground = false;
                        isNormalSplitcase = false;
                        return;
                    }
                }

                FetchCurrentInspectionrecord();

                // Reloads the hull map so the arrangement sees the new photo counts.
                hLVLLVHullMapBOs = hLV_LLVController.GetHullMapDetails(DataFlowClass.ProjectId, DataFlowClass.PositionId);
                hullArrangement.systemHull = this.hLVLLVHullMapBOs;
                // No record or 3 or more media closes the popup; 1 or 2 media redraws the red
                // markers, the indicator snapshot and the no-photo button. The second branch needs
                // a record, which the first branch guarantees by treating null as 3.
                if ((addPhotoController.sM_IR_InspectionRecords?.TaskMediaMapping.Count ?? 3) >= 3)
                {
                    RemoveLongpressOnclickOutside();
                    appEnteredBackground = false;
                }
                else if (addPhotoController.sM_IR_InspectionRecords.TaskMediaMapping.Count >= 1)
                {
                    hullArrangement.ReloadRedDot();
                    SetHullIndicatorImage();
                    EnableDisableNPAButton();
                }
                DataContainer.isComingFromIR = false;
            }

            // A popup still open makes the following OnResume skip the full reload, which would
            // rebuild the layouts beneath it.
            if (cameraWindow != null && cameraWindow.IsShowing)
            {
                appEnteredBackground = true;
            }
        }

        /// <summary>
        /// Shows a progress dialog, resets buttons and clears both hull layouts, then rebuilds the
        /// drawer and hull data; the header and reminder count are updated after a fixed 500 ms
        /// wait rather than after FetchHullData completes.
        /// </summary>
        private async void LoadDataAsync()
        {
            progressDialogView = new ProgressDialogViews(this);
            progressDialogView.ShowProgress();
            indicatorLayout.Visibility = ViewStates.Visible;
            motionIndicator.Visibility = ViewStates.Gone;
            EnableButtons();
            // Create-inspection starts disabled because every load begins with an empty selection,
            // and OnCheckBoxTap enables it again.
            createInspectionbtn.Alpha = 0.5f;
            createInspectionbtn.Enabled = false;
            normalImageLayout.RemoveAllViews();
            zoomedImageLayout.RemoveAllViews();
            InitializeNavigationView();
            FetchHullData();
            await Task.Delay(500);
            UpdateHeader(systemPositions?.SystemName, GetString(Resource.String.text_InspectionRecords));
            InitializeReminderCount();
            progressDialogView.Dismiss();
        }
    }
}
