/*
 * Shows a tank map for an LLV ballast position and lets the user pick zones for a new inspection
 * record, or tap one tank to attach photos to its current inspection record. OnCreate wires up
 * views, buttons and the progress drawer. Each normal OnResume reloads the tank data on a worker
 * thread, builds a new TankDesigner on the UI thread, and redraws the header. A thumbnail with a
 * moving frame follows the scroll position of the large map. Selected zones are kept in the static
 * multizoneBOs list, and the current choice is passed to later screens through the static
 * DataFlowClass and DataContainer fields. The appEnteredBackground and
 * CameraMenuActivity.cancelUpdateOnCameraMenuClose flags let one resume skip the reload so that an
 * open photo popover survives.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Navigation;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Adaptors;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Sitemaster.Droid
{
    /// <summary>
    /// Not a launcher entry and fixed to landscape; the thumbnail and zoom maths below assume this
    /// layout.
    /// </summary>
    [Activity(Label = "LLVBallastTankActivity", MainLauncher = false, Icon = "@mipmap/icon", Theme = "@style/PopMenuTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
    public class LLVBallastTankActivity : BaseActivity, IUpdateScreen, TankEvents, IAddPhoto
    {
        NavigationView hamburgernav_view;
        CheckBox cbZoneSelectAll;
        Button surveyProgressButton, inspectionRecordbtn;
        ImageButton createInspectionbtn;
        ImageView imageViewIndicator;
        RelativeLayout indicatorLayout, placeHolder, placeHolderThumbnail;
        ScrollView containerScrollView;
        HorizontalScrollView hScrollView;
        GestureDetector gestureDetector;
        Button informationbtn, btnPosition;
        LinearLayout layoutSelectAllCB;
        View motionIndicator, ContentView;
        RelativeLayout LLVLayout;
        PopupWindow cameraWindow;
        RelativeLayout layoutNPA;
        /// <summary>
        /// Static, so it is shared by every instance of this activity. Each completed load replaces
        /// it with an empty list. Entries come from checkbox selection or a single tap, and an
        /// entry's ZoneId holds the tank's HullMapId. The entry marked Active decides
        /// DataFlowClass.HullMapId.
        /// </summary>
        public static List<MultizoneBO> multizoneBOs { get; set; }
        /// <summary>
        /// Filled by PrepareDataAsync and RetainCurrentViewLongPress. OnCheckBoxTap replaces it
        /// with the controller's copy that carries each tank's checkbox state. Set to null in
        /// OnDestroy.
        /// </summary>
        List<BELRANIXTankLLVBO> lLVTankBO = null;
        HLV_LLVController hLVLLVController;
        AddPhotoController addPhotoController;
        public List<long?> PositionGroupId = new List<long?>();
        SystemPositionsBO systemPositions = null;
        /// <summary>
        /// current hullmap ID is stored in SystemPositionsBO model since hullmap id column missing in sm_belranix_project_itr_hullmap
        /// </summary>
        public long SystemPositionId = 0;
        /// <summary>
        /// Handed as a Task to CargoHoldMPProgressAdapter, which fills the drawer's progress grid.
        /// </summary>
        public Task<List<BELRANIXProgressBO>> workStepProgress = null;
        string TankName;
        public bool IsAPT;
        /// <summary>
        /// positionId, positionalGroup and systemPositionID are read from the intent in
        /// InitializeNavigationView, so they are set only after OnCreate has reached that call.
        /// </summary>
        long positionId = 0;
        string positionalGroupCode = null;
        long positionalGroup = 0;
        long systemPositionID = 0;
        /// <summary>
        /// Lets OnBackPress close the drawer first instead of leaving the screen.
        /// </summary>
        bool ismMMenuDrawerOpened = false;
        /// <summary>
        /// Set in OnStop when the whole app leaves the foreground, or in RetainCurrentViewLongPress
        /// while the photo popover is still showing. The next OnResume skips the reload once and
        /// then clears it.
        /// </summary>
        bool appEnteredBackground = false;
        bool isZoomed = false;
        /// <summary>
        /// Built only when null in PrepareDataAsync. OnResume sets it to null first, so every full
        /// reload creates a new designer over the new data.
        /// </summary>
        TankDesigner td = null;
        List<TankLegendBO> tankLegendData = null;
        DrawerLayout mMenuDrawer;
        /// <summary>
        /// The value "DDLPositionListAdapter" makes OnBackPress open the HLV screen again instead
        /// of just finishing.
        /// </summary>
        string ParentActivity = null;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Cleared before anything else, so that a stale flag from an earlier camera menu
            // cannot suppress the first load.
            CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
            base.OnCreate(savedInstanceState);
            ContentView = LayoutInflater.Inflate(Resource.Layout.LLVBallastTankMapAndroid, null);
            SetContentView(ContentView);
            ParentActivity = Intent.GetStringExtra("ParentActivity");
            // The controller must exist before InitializeNavigationView, which uses it directly to
            // compute progress.
            hLVLLVController = new HLV_LLVController(this);
          addPhotoController = new AddPhotoController(); InitializeViews();
            Initialize();
            InitializeNavigationView();

            InitializeToolBar(string.Empty, GetString(Resource.String.lbl_Hull_Inspection), false);
           // Registers this instance with the camera menu through the static addPhoto field.
           CameraMenuActivity.addPhoto = this;
        }



        protected override void OnResume()
        {
            base.OnResume();
            // Runs first because it can set appEnteredBackground, which decides whether the reload
            // below happens.
            RetainCurrentViewLongPress();
            if (!appEnteredBackground && !CameraMenuActivity.cancelUpdateOnCameraMenuClose)
            {
                // Without this reset, PrepareDataAsync would keep the old designer and ignore the
                // new tank data.
                td = null;
                EnableButtons();
                // The create button stays dimmed and disabled until OnCheckBoxTap sees at least
                // one selected zone.
                createInspectionbtn.Alpha = 0.5f;
                createInspectionbtn.Enabled = false;
                TankName = Intent.GetStringExtra("TankName");
                positionalGroupCode = Intent.GetStringExtra("PositionalGroupCode");
                // IsAPT must be read before FetchLLVTankData, because the TankDesigner constructor
                // takes it.
                IsAPT = Intent.GetBooleanExtra("IsAPT", false);
                // FetchLLVTankData is async void and is not awaited, so the lines below run while
                // the data is still loading.
                FetchLLVTankData();
                ShowZoomView();
                InitializeNavigationView();
                // Header example: group "G", hold "H", tank "T", notes "N" gives "G > H T (N)".
                // Read here as well: the load above may not have read it yet.
                systemPositions = hLVLLVController.GetSystemPositionDetails(DataFlowClass.ProjectId, DataFlowClass.SystemId);
                var additionalText = systemPositions.PositionalGroupName;
                if (!string.IsNullOrEmpty(systemPositions.HoldTankName))
                {
                    additionalText = $"{additionalText}{" > "}{systemPositions.HoldTankName}";
                }
                if (!string.IsNullOrEmpty(TankName))
                {
                    additionalText = $"{additionalText} {TankName} ";
                }
                if (!string.IsNullOrEmpty(systemPositions.Notes))
                {
                    additionalText = $"{additionalText}{"("}{systemPositions.Notes}{")"}";
                }
                UpdateHeader(additionalText, "LLV");
                // Shown again here in case ShowZoomView ran before the layout was ready.
                indicatorLayout.Visibility = ViewStates.Visible;
                InitializeReminderCount();
            }
            else
            {
                // This branch swallows exactly one resume: both flags are cleared, so the next
                // resume reloads normally.
                appEnteredBackground = false;
                CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
            }
         
        }

        /// <summary>
        /// Only waits 500 ms and changes no state.
        /// </summary>
        async void ReloadThumbnail()
        {
            await Task.Delay(500);
        }
        protected override void OnRestart()
        {
            base.OnRestart();
        }
        /// <summary>
        /// The click handlers clear Clickable on these buttons when they open another screen, and
        /// this restores it when the user comes back.
        /// </summary>
        void EnableButtons()
        {
            createInspectionbtn.Clickable = true;
            inspectionRecordbtn.Clickable = true;
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Initializing Views
        /// </summary>
        void InitializeViews()
        {
            surveyProgressButton = FindViewById<Button>(Resource.Id.hamburgernav_button);
            inspectionRecordbtn = FindViewById<Button>(Resource.Id.btnInspectionRecordBELRANIX);
            createInspectionbtn = FindViewById<ImageButton>(Resource.Id.btnCreateInspectionBELRANIX);
            cbZoneSelectAll = FindViewById<CheckBox>(Resource.Id.cbZoneSelectAll);
            layoutSelectAllCB = FindViewById<LinearLayout>(Resource.Id.layoutSelectAllCB);
            placeHolder = FindViewById<RelativeLayout>(Resource.Id.hull_image);
            placeHolderThumbnail = FindViewById<RelativeLayout>(Resource.Id.container_hull_image);
            containerScrollView = FindViewById<ScrollView>(Resource.Id.container_hull_imageScrollView);
            hScrollView = FindViewById<HorizontalScrollView>(Resource.Id.container_hull_imagehScrollView);
            // Either scroll direction moves the frame in the thumbnail through zoomVertical or
            // zoomHorizontal.
            containerScrollView.ScrollChange += ZoomScrollview_ScrollChange;
            hScrollView.ScrollChange += ZoomHorizontalScrollView_ScrollChange;
            imageViewIndicator = FindViewById<ImageView>(Resource.Id.hullImageView);
            indicatorLayout = FindViewById<RelativeLayout>(Resource.Id.hull_image_indicator);
            motionIndicator = FindViewById<View>(Resource.Id.motion);
            hamburgernav_view = FindViewById<NavigationView>(Resource.Id.hamburgernav_view);
            mMenuDrawer = FindViewById<DrawerLayout>(Resource.Id.drawer);
            LLVLayout = FindViewById<RelativeLayout>(Resource.Id.HLVLayout);
            gestureDetector = new GestureDetector(this, new GestureListener());
            // Raw touches on the map are forwarded to a GestureDetector, so gestures are
            // recognised by GestureListener and not by the view itself.
            placeHolder.Touch += (sender, e) =>
            {
                gestureDetector.OnTouchEvent(e.Event);
            };
            informationbtn = FindViewById<Button>(Resource.Id.btninformation);
            informationbtn.Click += (sender, e) =>
            {
                ShowLegendData(sender);
            };
        }

        /// <summary>
        /// show Legend popover window
        /// </summary>
        private void ShowLegendData(object sender)
        {
            // The popup is anchored to the button that raised the click.
            Button _btnInformation = sender as Button;

            View popupView = LayoutInflater.From(this).Inflate(Resource.Layout.HullLegendPopover, null);
            var llLegendsVal = popupView.FindViewById<LinearLayout>(Resource.Id.llLegendsVal);
            var llLegendMsg = popupView.FindViewById<LinearLayout>(Resource.Id.llLegendMsg);
            RecyclerView rclLegendsValue = popupView.FindViewById<RecyclerView>(Resource.Id.rclLegendsValue);
            Button closeLegends = popupView.FindViewById<Button>(Resource.Id.closeLegends);
            TextView lblLegends = popupView.FindViewById<TextView>(Resource.Id.lblLegends);
            llLegendsVal.Visibility = ViewStates.Visible;
            llLegendMsg.Visibility = ViewStates.Gone;
            lblLegends.Text = GetString(Resource.String.lbl_Legends);
            // The legend is computed again on every open from the controller, for the current
            // systemPositionID.
            tankLegendData = hLVLLVController.CalculateTankLegend(systemPositionID);

            LegendsListAdapter legendsList = new LegendsListAdapter(this, tankLegendData);
            rclLegendsValue.SetAdapter(legendsList);

            // -1 and -2 are the platform's MATCH_PARENT width and WRAP_CONTENT height. Being
            // focusable and outside-touchable, the popup is dismissed by a tap outside it.
            PopupWindow window = new PopupWindow(popupView, -1, -2, true)
            {
                OutsideTouchable = true,
                Focusable = true
            };
            closeLegends.Click += ((a, b) =>
            {
                window.Dismiss();
            });

            window.ShowAsDropDown(_btnInformation);
        }

        /// <summary>
        /// Initial Setup
        /// </summary>
        void Initialize()
        {
            inspectionRecordbtn.Click += InspectionRecordbtn_Click;
            createInspectionbtn.Click += CreateInspectionbtn_Click;
            // Bound to Click rather than CheckedChange, so only user taps reach the handler and
            // setting Checked in code does not.
            cbZoneSelectAll.Click += CbZoneSelectAll_CheckedChange;
            btnPosition = FindViewById<Button>(Resource.Id.btnDDL);
            btnPosition.Visibility = ViewStates.Visible;
            btnPosition.Click += delegate
            {
                View popupView = LayoutInflater.From(this).Inflate(Resource.Layout.PopOverDropDown, null);
                LinearLayout _ddlLayout = popupView.FindViewById<LinearLayout>(Resource.Id.ddllayout);
                RecyclerView rvPositionList = popupView.FindViewById<RecyclerView>(Resource.Id.rvPositionList);
                _ddlLayout.Visibility = ViewStates.Visible;
                PopupWindow window = new PopupWindow(popupView, -1, -2, true)
                {
                    OutsideTouchable = true,
                    Focusable = true
                };
                // The adapter receives the window so that choosing a position can dismiss the
                // dropdown.
                DDLPositionListAdapter adapter = new DDLPositionListAdapter(this, hLVLLVController, positionalGroup, systemPositionID, window);
                rvPositionList.SetAdapter(adapter);

                hLVLLVController.GetPositionsByGroupId(positionalGroup, DataFlowClass.ProjectId);
                // The scroll target is found in the project-wide position list. If no entry
                // matches systemPositionID, the list is not scrolled.
                var DropDownlist = hLVLLVController.GetAllPositionsByProjectId(DataFlowClass.ProjectId);
                var customSmoothScroller = new CustomLinearSmoothScroller(rvPositionList.Context);

                for (int i = 0; i < DropDownlist.Count; i++)

                {
                    if (DropDownlist[i].SystemPosId == systemPositionID)
                    {
                        // Each match starts a smooth scroll to its index, e.g. a match at index 7
                        // scrolls row 7 into view before the popup is shown.
                        customSmoothScroller.TargetPosition = i;
                        rvPositionList.GetLayoutManager().StartSmoothScroll(customSmoothScroller);
                    }
                }
                window.ShowAsDropDown(btnPosition);
            };
        }
        /// <summary>
        /// Code to initalize NavigationView
        /// </summary>
        void InitializeNavigationView()
        {
            // The drawer opens from the end edge without animation and is flagged so that back
            // closes it.
            surveyProgressButton.Click += (sender, e) =>
            {
                ismMMenuDrawerOpened = true;
                mMenuDrawer.OpenDrawer((int)GravityFlags.End, false);
            };
            RecyclerView hillTypeProgress = hamburgernav_view.FindViewById<RecyclerView>(Resource.Id.hilltypeprogress);
            // Three columns of progress tiles.
            GridLayoutManager layoutManagerIncomingInspection = new GridLayoutManager(this, 3);
            hillTypeProgress.SetLayoutManager(layoutManagerIncomingInspection);
            // These intent extras are the only source of the position ids used by the progress
            // calculation, the dropdown, the legend and the record screens.
            positionId = Intent.GetLongExtra("PositionID", 0);
            positionalGroup = Intent.GetLongExtra("PositionGroupID", 0);
            systemPositionID = Intent.GetLongExtra("SystemPositionID", 0);
            List<long?> positionIDs = new List<long?>();
            positionIDs.Add(positionId);
            // Progress is computed for a single position: the list holds only positionId.
            workStepProgress = hLVLLVController.CalculateProgressforTanksHLVLLV(DataFlowClass.ProjectId, positionalGroup, positionIDs, systemPositionID);
            if (workStepProgress != null)
            {
                 CargoHoldMPProgressAdapter _adapter = new CargoHoldMPProgressAdapter(workStepProgress);
                hillTypeProgress.SetAdapter(_adapter);
            }
            Button btnclose = ((View)hamburgernav_view).FindViewById<Button>(Resource.Id.btn_close);
            btnclose.Click += (object a, EventArgs b) =>
            {
                ismMMenuDrawerOpened = false;
                mMenuDrawer.CloseDrawer((int)GravityFlags.End);
            };
        }

        /// <summary>
        /// Getting the LLV tank data
        /// </summary>
        private async void FetchLLVTankData()
        {
            // A progress dialog covers the whole load. Awaiting PrepareDataAsync without
            // ConfigureAwait resumes on the UI thread, so Dismiss runs there.
            ProgressDialogViews progressDialogView = new ProgressDialogViews(this);
            progressDialogView.ShowProgress();
            await PrepareDataAsync();
            // The extra 500 ms outlasts the 250 ms indicator action that PrepareDataAsync posts,
            // if the UI thread has already run the posted block.
            await Task.Delay(500);
            progressDialogView.Dismiss();
            // The reset comes after loading, so any zone selection made before a reload is
            // discarded.
            multizoneBOs = new List<MultizoneBO>();
        }

        private async Task PrepareDataAsync()
        {
            // The database reads run on a thread-pool thread. Only the view work is sent back with
            // RunOnUiThread.
            await Task.Run(() =>
            {
                systemPositions = hLVLLVController.GetSystemPositionDetails(DataFlowClass.ProjectId, DataFlowClass.SystemId);
                SystemPositionId = Intent.GetLongExtra("SystemPositionID", 0);
                lLVTankBO = hLVLLVController.GetTankMapForLLV(DataFlowClass.ProjectId, DataFlowClass.SystemId);
                // With no tank data, nothing is posted, td stays null and no map is drawn.
                if (lLVTankBO == null || lLVTankBO.Count == 0)
                    return;


                RunOnUiThread(() =>
                {
                    // Code to be executed on the main UI thread
                    var handler = new Handler();
                    Action showIndicatorAction = () =>
                    {
                        SetHullIndicatorImage();
                        // Toggles the designer's scale: 1 becomes 2, and any other value becomes
                        // 1.
                        td.ScaleFactor = td.ScaleFactor == 1 ? 2 : 1;
                    };

                    ViewTreeObserver observer = containerScrollView.ViewTreeObserver;

                    if (td == null)
                    {
                        td = new TankDesigner(this, lLVTankBO, containerScrollView, placeHolder, placeHolderThumbnail, true, IsAPT);
                        // The 250 ms delay gives the new designer time to lay out the thumbnail
                        // before it is captured.
                        handler.PostDelayed(showIndicatorAction, 250);

                    }
                });
            }).ConfigureAwait(false);
        }

        private async void ShowZoomView()
        {
            informationbtn.Visibility = ViewStates.Visible;
            indicatorLayout.Visibility = ViewStates.Visible;
            motionIndicator.Visibility = ViewStates.Visible;
            layoutSelectAllCB.Visibility = ViewStates.Gone;
            // Invisible rather than Gone keeps the thumbnail measured, so its Width and drawing
            // cache stay usable for SetHullIndicatorImage.
            placeHolderThumbnail.Visibility = ViewStates.Invisible;

            await Task.Delay(1);
        }

        /// <summary>
        /// Set indicator image for thumbnail
        /// </summary>
        private void SetHullIndicatorImage()
        {
            var layoutParams = (RelativeLayout.LayoutParams)indicatorLayout.LayoutParameters;
            // The indicator is a quarter of the thumbnail's width, e.g. 800 px gives 200 px.
            layoutParams.Width = (int)(placeHolderThumbnail.Width * 0.25);
            indicatorLayout.LayoutParameters = layoutParams;
            View v = placeHolderThumbnail;
            if (v != null)
            {
                // Captures the rendered thumbnail container as a bitmap and shows a copy of it in
                // the indicator image.
                v.DrawingCacheEnabled = true;
                Bitmap b = v.GetDrawingCache(true);
                if (b != null)
                {
                    using (Bitmap resized = Bitmap.CreateBitmap(b))
                    {
                        if (resized != null)
                        {
                            imageViewIndicator.SetImageBitmap(resized);
                        }
                    }
                }
            }
        }

        private void ZoomScrollview_ScrollChange(object sender, View.ScrollChangeEventArgs e)
            => zoomVertical();
        private void ZoomHorizontalScrollView_ScrollChange(object sender, View.ScrollChangeEventArgs e)
            => zoomHorizontal();

        private void zoomVertical()
        {
            // The frame in the thumbnail is the visible viewport scaled by indicator size over map
            // size. For example, with an indicator of 200×100 and a map of 2000×1000 the scale is
            // 0.1, so ScrollY 300 puts the frame at Y 30, and a viewport height of 600 makes it 60
            // high.
            var scaleWidth = (float)indicatorLayout.Width / placeHolder.Width;
            var scaleHeight = (float)indicatorLayout.Height / placeHolder.Height;
            var verticalScrollBar = containerScrollView.ScrollY * scaleHeight;
            var height = containerScrollView.Height * scaleHeight;
            var width = hScrollView.Width * scaleWidth;
            // Before layout the map size can be 0, and the divisions above then give NaN or
            // Infinity. This check skips the update in that case.
            if (HasValue(verticalScrollBar) && HasValue(height))
            {
                motionIndicator.SetY(verticalScrollBar);
                var layoutParams = (RelativeLayout.LayoutParams)motionIndicator.LayoutParameters;
                layoutParams.Height = (int)height;
                layoutParams.Width = (int)width;
                motionIndicator.LayoutParameters = layoutParams;
            }
        }
        private void zoomHorizontal()
        {
            var scaleHeight = (float)indicatorLayout.Height / placeHolder.Height;
            var scaleWidth = (float)indicatorLayout.Width / placeHolder.Width; ;
            // Same scaling as zoomVertical but along X; both methods also reset the frame's width
            // and height.
            var horizontalScrollBar = hScrollView.ScrollX * scaleWidth;
            var height = containerScrollView.Height * scaleHeight;
            var width = hScrollView.Width * scaleWidth;
            if (HasValue(horizontalScrollBar) && HasValue(width))
            {
                motionIndicator.SetX(horizontalScrollBar);
                var layoutParams = (RelativeLayout.LayoutParams)motionIndicator.LayoutParameters;
                layoutParams.Height = (int)height;
                layoutParams.Width = (int)width;
                motionIndicator.LayoutParameters = layoutParams;
            }
        }
        public bool HasValue(float value)
        {
            // False for NaN and for positive or negative infinity, so only finite results move or
            // resize the frame.
            return !float.IsNaN(value) && !float.IsInfinity(value);
        }
        /// <summary>
        /// Handle Create Insepction Button Click
        /// </summary>
        void CreateInspectionbtn_Click(object sender, EventArgs e)
        {
            // A static check on the project decides whether inspections may be created at all.
            if (!HLV_LLVController.GetInspectionStatus(DataFlowClass.ProjectId))
            {
                //Dialog pop up stating precedent sub phases not completed
                string errorString = Utility.GetLocalizedString(this, "IncompletePreceedingSubPh");
                DialogViews dialogViews = new DialogViews(this);
                dialogViews.ShowError(errorString, false);
            }
            else
            {
                // The button is made unclickable before the next screen starts. EnableButtons
                // restores it on resume.
                createInspectionbtn.Clickable = false;
                CreateInspectionRecord();
            }

        }

        /// <summary>
        /// Create an inspection record for the selected zones
        /// </summary>
        void CreateInspectionRecord()
        {

            // Needs at least one selected zone, otherwise the NoZone error is shown.
            if (multizoneBOs != null && multizoneBOs.Count > 0)
            {
                string selectedZone = null;
                // The ZoneId of the first Active entry is read directly, so at least one entry
                // must be Active.
                DataFlowClass.HullMapId = multizoneBOs.Where(x => x.Active == true).FirstOrDefault().ZoneId;
                var hullMap = lLVTankBO.Find(x => x.HullMapId == DataFlowClass.HullMapId);
                // Sorting by Active in descending order puts the active zone first in the list
                // handed on.
                DataFlowClass.MultiZoneIds = multizoneBOs.OrderByDescending(x => x.Active).ToList();
                DataFlowClass.ZoneArea = hullMap.ZoneArea;
                DataFlowClass.SelectedZones = hLVLLVController.GetNextInspectionListTanks(lLVTankBO, multizoneBOs);
                foreach (var tankBO in lLVTankBO)
                {
                    foreach (var zone in multizoneBOs)
                    {
                        // MultizoneBO.ZoneId holds a HullMapId, so it is compared with HullMapId
                        // here. Names follow the order of lLVTankBO, not the order of selection.
                        if (zone.ZoneId.Equals(tankBO.HullMapId))
                        {
                            selectedZone = selectedZone + tankBO.ZoneName + ", ";
                            break;
                        }
                    }
                }
                // Drops the final ", ", e.g. "A, B, " becomes "A, B".
                selectedZone = selectedZone.Remove(selectedZone.Length - 2);
                var intent = new Intent(this, typeof(CreateInspectionActivity));
                intent.PutExtra(CreateInspectionActivity.SELECTED_ZONE, selectedZone);
                intent.PutExtra(BELRANIXConstants.TANK_NAME, TankName);
                // These flags tell CreateInspectionActivity the record belongs to a ballast tank
                // rather than the hull or another position.
                intent.PutExtra(BELRANIXConstants.IS_HULL, false);
                intent.PutExtra(BELRANIXConstants.IS_BALLAST_TANK, true);
                intent.PutExtra(BELRANIXConstants.IS_TANK, true);
                intent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
                intent.PutExtra(GetString(Resource.String.is_apt), IsAPT);
                StartActivity(intent);
            }
            else
            {

                DialogViews dialogViews = new DialogViews(this);
                dialogViews.ShowError(Utility.GetLocalizedString(this, "NoZone"), false);
            }
        }

        /// <summary>
        /// Handle Inspection Record Button Click
        /// </summary>
        void InspectionRecordbtn_Click(object sender, EventArgs e)
        {
            inspectionRecordbtn.Clickable = false;
            Intent intent = new Intent(this, typeof(InspectionRecordsActivity));
            intent.PutExtra(BELRANIXConstants.IS_HULL, false);
            intent.PutExtra(BELRANIXConstants.IS_TANK, true);
            intent.PutExtra(BELRANIXConstants.TANK_NAME, TankName);
            // Passes on the ids read in InitializeNavigationView, so the record list opens for the
            // same position.
            intent.PutExtra("PositionID", positionId);
            intent.PutExtra("SystemPositionID", systemPositionID);
            intent.PutExtra("PositionGroupID", positionalGroup);
            intent.PutExtra("BallastTank", true);
            intent.PutExtra(GetString(Resource.String.is_apt), IsAPT);
            StartActivity(intent);
        }


        void CbZoneSelectAll_CheckedChange(object sender, EventArgs e)
        {
            var cb = (CheckBox)sender;
            // Checked already holds the new state when Click fires.
            td.SelectOrDeselectCheckbox(cb.Checked);
        }



        /// <summary>
        /// On single Tap on tank
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="holder"></param>
        public void OnTankTapped(BELRANIXTankLLVBO obj, View holder)
        {
            // A blocked tank shows its error dialog inside DisableAddphotos, and nothing else
            // happens.
            if (DisableAddphotos(obj))
                return;
            td.DisplayIndicator(obj);
            View popupView = LayoutInflater.From(this).Inflate(Resource.Layout.PopoverAddPhoto, null);
            Button cameraButton = popupView.FindViewById<Button>(Resource.Id.cameraButton);
            Button galleryButton = popupView.FindViewById<Button>(Resource.Id.galleryButton);
            RelativeLayout rlPopOver = popupView.FindViewById<RelativeLayout>(Resource.Id.rlPopOver);
            RelativeLayout layoutEditCancel = popupView.FindViewById<RelativeLayout>(Resource.Id.layoutEdit);
            PopupWindow window = new PopupWindow(popupView, -1, -1, true)
            {
                OutsideTouchable = false,
                Focusable = false
            };
            // The tapped zone is added and marked Active without clearing Active on earlier
            // entries. EditButtonClick later relies on it being the last entry.
            MultizoneBO multizoneBO = new MultizoneBO();
            multizoneBO.ZoneId = obj.HullMapId;
            multizoneBO.ZoneName = obj.ZoneName;
            multizoneBOs.Add(multizoneBO);
            multizoneBOs.Last().Active = true;
            // These DataFlowClass fields must be set before FetchCurrentInspectionrecord, which
            // reads HullMapId and TaskTypeCode.
            DataFlowClass.HullMapId = multizoneBOs.Last().ZoneId;

            var hullMap = lLVTankBO.Find(x => x.HullMapId == DataFlowClass.HullMapId);
            DataFlowClass.MultiZoneIds = multizoneBOs;
            DataFlowClass.ZoneArea = hullMap.ZoneArea;
            DataFlowClass.SelectedZones = hLVLLVController.GetNextInspectionListTanks(lLVTankBO, multizoneBOs);
            DataFlowClass.TaskTypeCode = obj.taskTypeCode;
            FetchCurrentInspectionrecord();
            // A missing record counts as full through "?? 3". For example, 2 media leaves the
            // buttons enabled, while 3, or no record at all, disables both.
            if ((addPhotoController.sM_IR_InspectionRecords?.TaskMediaMapping.Count ?? 3) >= 3)
            {
                cameraButton.Enabled = false;
                cameraButton.Alpha = 0.5f;
                galleryButton.Enabled = false;
                galleryButton.Alpha = 0.5f;
            }
            else
            {
                cameraButton.Enabled = true;
                cameraButton.Alpha = 1;
                galleryButton.Enabled = true;
                galleryButton.Alpha = 1;
            }
            // A tap on the popover background dismisses it and drops the tapped selection.
            rlPopOver.Click += (sender, e) =>
            {
                RemoveLongpressOnclickOutside();
            };
            layoutEditCancel.Click += (sender,e) =>
            {
                EditButtonClick();
                cameraWindow.Dismiss();
            };

            galleryButton.Click += (sender,e) =>
            {
                DataContainer.isComingFromIR = true;
                DataContainer.baseController = addPhotoController;
                GalleryButtonClcik();
            };
            cameraButton.Click += (sender, e) =>
            {
                // isLongPress makes the next RetainCurrentViewLongPress refresh the record and the
                // map after the camera returns.
                isLongPress = true;
                isPermissionLongPress = false;
                DataContainer.isComingFromIR = true;
                DataContainer.baseController = addPhotoController;
                TakeAPicture();
            };

            ImageView imgVwNpa = popupView.FindViewById<ImageView>(Resource.Id.img_nopicavail);
            layoutNPA = popupView.FindViewById<RelativeLayout>(Resource.Id.layout_nopicavail);
            EnableDisableNPAButton();
            layoutNPA.Click += (sender, e) =>
            {
                addPhotoController.SaveNPAForIR(addPhotoController.sM_IR_InspectionRecords);
                cameraWindow.Dismiss();
                // Calls OnResume directly so the map reloads with the new no-photo state.
                OnResume();
            };
            // Stored before showing, because the click handlers above dismiss the window through
            // this field.
            cameraWindow = window;
            window.ShowAtLocation(cameraButton, GravityFlags.NoGravity, 0, 0);
        }

        private void EnableDisableNPAButton()
        {
            // The no-photo option is offered only for an existing record that has no media and is
            // neither NoSurvey nor already marked NoPhotoAvailable.
            if(addPhotoController.sM_IR_InspectionRecords == null || addPhotoController.sM_IR_InspectionRecords.NoSurvey || addPhotoController.sM_IR_InspectionRecords.NoPhotoAvailable == true || addPhotoController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
            {
                layoutNPA.Enabled = false;
                layoutNPA.Alpha = 0.5f;
            }
            else
            {
                layoutNPA.Enabled = true;
                layoutNPA.Alpha = 1;
            }
        }

        private void FetchCurrentInspectionrecord()
        {
            // HullMapId is nullable, and Value requires it to have been set first, as OnTankTapped
            // does.
            var data = addPhotoController.GetAddPhotosDetails(DataFlowClass.ProjectId, DataFlowClass.HullMapId.Value,
                  DataFlowClass.SystemId);
            // Picks the record whose task type matches the tapped zone. It is null if none
            // matches, and callers then disable the photo buttons.
            addPhotoController.sM_IR_InspectionRecords = data == null ? null : data.Inspectionrecords.Where(A => A.TaskTypeCode == DataFlowClass.TaskTypeCode).FirstOrDefault();

        }
        void GalleryButtonClcik()
        {
            var intent = new Intent(this, typeof(UnlinkedImagesActivity));
            intent.PutExtra(GetString(Resource.String.isprepSurvey), false);
            intent.PutExtra(GetString(Resource.String.isComingFromAddphotos), true);
            intent.PutExtra(BELRANIXConstants.IS_LongPress, true);
            StartActivity(intent);
            // The popover is dismissed after the gallery screen is started.
            cameraWindow.Dismiss();
        }

        /// <summary>
        /// Checks whether adding photos is disabled for the tank.
        /// </summary>
        private bool DisableAddphotos(BELRANIXTankLLVBO obj)
        {
            string updateFailureMessage = GetString(Resource.String.lbl_notUpdated);
            string conclusionFailureMessage = GetString(Resource.String.lbl_notInspected);

            // Each of the four checks shows the same error pair and returns true. A tank passes
            // only if it is active, not excluded, not styled C3C3C3, not locked for editing, and
            // its first inspection record is not NoSurvey.
            if (obj.IsCancelledStatus || obj.IsDeletedStatus || obj.ExcludeTankTop == true)
            {
                DialogViews errorDialogViews = new DialogViews(this);
                errorDialogViews.ShowLongPressError(Utility.GetLocalizedString(this, updateFailureMessage), conclusionFailureMessage);
                return true;
            }
            // The comparison ignores case, since the code is upper-cased first.
            if (obj.CssClassCode != null && obj.CssClassCode.ToUpper() == "C3C3C3")
            {
                DialogViews errorDialogViews = new DialogViews(this);
                errorDialogViews.ShowLongPressError(Utility.GetLocalizedString(this, updateFailureMessage), conclusionFailureMessage);
                return true;
            }
            if (IRCommonDL.GetWorkStepEditStatus(DataFlowClass.ProjectId, obj.taskTypeCode, DataFlowClass.SystemId))
            {
                DialogViews errorDialogViews = new DialogViews(this);
                errorDialogViews.ShowLongPressError(Utility.GetLocalizedString(this, updateFailureMessage), conclusionFailureMessage);
                return true;
            }
            // Uses a fresh controller, so the shared addPhotoController's current record is not
            // changed. Only the first record is checked.
            if (new AddPhotoController().GetAddPhotosDetails(DataFlowClass.ProjectId, obj.HullMapId,
                  DataFlowClass.SystemId).Inspectionrecords[0].NoSurvey)
            {
                DialogViews errorDialogViews = new DialogViews(this);
                errorDialogViews.ShowLongPressError(Utility.GetLocalizedString(this, updateFailureMessage), conclusionFailureMessage);
                return true;
            }
            return false;
        }

        private void EditButtonClick()
        {
            var intent = new Intent(this, typeof(AddPhotoIRActivity));
            // This uses the last zone in the list, which after a single tap is the tapped zone.
            intent.PutExtra(CreateInspectionActivity.SELECTED_ZONE, multizoneBOs.Last().ZoneName);
            intent.PutExtra(BELRANIXConstants.TANK_NAME, TankName);
            intent.PutExtra(BELRANIXConstants.IS_HULL, false);
            intent.PutExtra(BELRANIXConstants.IS_TANK, true);
            intent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
            intent.PutExtra(GetString(Resource.String.is_apt), IsAPT);
            intent.PutExtra(BELRANIXConstants.IS_LongPress, true);
            StartActivity(intent);
        }
        private void RemoveLongpressOnclickOutside()
        {
            // Order matters: the popover is closed, the static selection is emptied, and then the
            // designer's tap highlight is cleared.
            cameraWindow.Dismiss();
            multizoneBOs?.Clear();
            td.ResetLongPress();
        }
        /// <summary>
        /// On double Tap on tank
        /// </summary>
        /// <param name="fromCoord"></param>
        /// <param name="isNormalImage"></param>
        /// <param name="e"></param>
        public void OnTankDoubleTapped(int[] fromCoord, bool isNormalImage, GestureDetector.DoubleTapEventArgs e)
        {

        }

        /// <summary>
        /// On single Tap on tank check box
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="isChecked"></param>
        public void OnCheckBoxTap(BELRANIXTankLLVBO obj, bool isChecked)
        {
            // Only tanks with a non-empty NextInspectionList change the selection; other taps just
            // fall through to the checks below.
            if (obj.NextInspectionList != null && obj.NextInspectionList.Count > 0)
            {
                int zoneIndex = GetSelectedZoneIndex(obj.ZoneId);
                if (isChecked)
                {
                    AddZoneIdInMultiZone(zoneIndex);
                }
                else
                {
                    // The multizone entry is found by HullMapId, because that is what
                    // AddZoneIdInMultiZone stored in ZoneId.
                    int multiZoneIndex = GetMultiZoneIndex(lLVTankBO[zoneIndex].HullMapId);
                    RemoveZoneIdfromMultiZone(multiZoneIndex);
                }
            }
            // The controller recomputes which checkboxes may be enabled, given the current
            // selection.
            lLVTankBO = hLVLLVController.GetCheckBoxEnabledStatusForTanks(lLVTankBO, multizoneBOs);
            if (isChecked)
            {
                if (obj.NextInspectionList != null)
                {
                    if (obj.NextInspectionList.Count > 0)
                    {
                        td.EnableOrDisableCheckbox(lLVTankBO);
                    }
                    else
                    {
                        // A checked tank with an empty next-inspection list gets a site-spec error
                        // naming the spec, and is unchecked. A null list is unchecked without a
                        // message.
                        var specId = hLVLLVController.GetSitespecName(systemPositions.SiteSpecId);
                        DialogViews errorDialogViews = new DialogViews(this);
                        var message = string.Format(Utility.GetLocalizedString(this, Sitemaster.Constants.ResourceConstants.SiteSpecNotIssued), specId);
                        errorDialogViews.ShowError(message, false);
                        td.SelectOrDeselectCheckbox(obj, false);
                    }
                }
                else
                {
                    td.SelectOrDeselectCheckbox(obj, false);
                }
            }
            else
            {
                if (obj.NextInspectionList != null && obj.NextInspectionList.Count > 0)
                    td.EnableOrDisableCheckbox(lLVTankBO);
            }

            // Select-all is only switched on here, when every tank is selected. Turning it off is
            // left to RemoveZoneIdfromMultiZone and AddZoneIdInMultiZone.
            if (!cbZoneSelectAll.Checked)
            {
                cbZoneSelectAll.Checked = td.isAllTanksSelected();
            }
            // The select-all row and the create button are available only while at least one zone
            // is selected.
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
                td.EnableOrDisableCheckbox(lLVTankBO);
            }
        }

        private void AddZoneIdInMultiZone(int index)
        {
            MultizoneBO multizoneBO = new MultizoneBO();
            multizoneBO.ZoneId = lLVTankBO[index].HullMapId;
            multizoneBO.ZoneName = lLVTankBO[index].ZoneName;
            multizoneBOs.Add(multizoneBO);

            // The first zone of a new selection always starts with select-all off.
            if (multizoneBOs.Count() == 1)
                cbZoneSelectAll.Checked = false;
            checkSelectALL(multizoneBO);
        }

        private void checkSelectALL(MultizoneBO multizoneBO)
        {
            // With select-all off, the new zone becomes the only Active one, e.g. [A*] plus B
            // gives [A, B*]. With select-all on, it is added as inactive.
            if (!cbZoneSelectAll.Checked)
            {
                foreach (var singleMultiZoneBO in multizoneBOs)
                {
                    if (singleMultiZoneBO.Active)
                    {
                        singleMultiZoneBO.Active = false;
                    }
                }
                
                multizoneBO.Active = true;
            }
            else
            {
                multizoneBO.Active = false;
            }
        }

        private void RemoveZoneIdfromMultiZone(int index)
        {
            if (multizoneBOs.Count > 0)
            {
                // If the removed entry was Active, the last remaining entry takes over, e.g.
                // removing A from [A*, B, C] gives [B, C*].
                var activeStatus = multizoneBOs[index].Active;
                multizoneBOs.RemoveAt(index);
                if (activeStatus && multizoneBOs.Count > 0)
                {
                    multizoneBOs[multizoneBOs.Count - 1].Active = activeStatus;
                }
            }
            // Any removal turns select-all off.
            cbZoneSelectAll.Checked = false;

        }

        private int GetSelectedZoneIndex(long zoneId)
        {
            // Returns the position of the first tank with that ZoneId, or the list's count when
            // none matches, e.g. 3 for three tanks.
            int index = 0;
            foreach (var item in lLVTankBO)
            {
                if (item.ZoneId.Equals(zoneId))
                    break;
                index++;
            }
            return index;
        }

        private int GetMultiZoneIndex(long zoneId)
        {
            // Same search over multizoneBOs: the first match, or Count when no entry has that
            // ZoneId.
            int index = 0;
            foreach (var item in multizoneBOs)
            {
                if (item.ZoneId.Equals(zoneId))
                    break;
                index++;
            }
            return index;
        }
        public override void OnBackPress()
        {
            // Back first closes the drawer, then an open photo popover, and only then leaves the
            // screen.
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
                // When reached from the position dropdown, the HLV screen is opened again with
                // ClearTop instead of simply finishing.
                if (ParentActivity != null && ParentActivity.Equals("DDLPositionListAdapter"))
                {
                    Intent hlvIntent = new Intent(this, typeof(CargoHoldMPHLVActivity));
                    var positions = hLVLLVController.GetBallestTankSubPositon(DataFlowClass.ProjectId);
                    // First looks for a ballast sub-position whose APT or FPT id equals
                    // positionId, and passes its values on.
                    var position = positions.Where(x => x.APTPositionId == positionId || x.FPTPositionId == positionId).FirstOrDefault();
                    if (position != null)
                    {
                        hlvIntent.PutExtra("PositionId", position.Position);
                        hlvIntent.PutExtra("isAFT", position.IsAPT);
                        hlvIntent.PutExtra("APTPositionId", position.APTPositionId);
                        hlvIntent.PutExtra("isFPT", position.IsFPT);
                        hlvIntent.PutExtra("FPTPositionId", position.FPTPositionId);
                        hlvIntent.PutExtra(CargoHoldMPHLVActivity.SUB_HEADER_TITLE, position.PositionalName);
                        hlvIntent.PutExtra("ReferenceCode", position.ReferenceCode);
                    }
                    else
                    {
                        hlvIntent.PutExtra("PositionId", positionId);
                        // Otherwise falls back to the sub-position whose Position equals
                        // positionId. The APT and FPT extras are added only when it is one of
                        // those, and the title and reference are null when nothing matches.
                        var posn = positions.Where(x => x.Position == positionId).FirstOrDefault();
                        if (posn != null)
                        {
                            if (posn.IsAPT || posn.IsFPT)
                            {
                                hlvIntent.PutExtra("isAFT", posn.IsAPT);
                                hlvIntent.PutExtra("APTPositionId", posn.APTPositionId);
                                hlvIntent.PutExtra("isFPT", posn.IsFPT);
                                hlvIntent.PutExtra("FPTPositionId", posn.FPTPositionId);
                            }
                        }
                        hlvIntent.PutExtra(CargoHoldMPHLVActivity.SUB_HEADER_TITLE, posn?.PositionalName);
                        hlvIntent.PutExtra("ReferenceCode", posn?.ReferenceCode);
                    }
                    hlvIntent.PutExtra("ParentActivity", ParentActivity);
                    hlvIntent.PutExtra("PositionalGroupCode", positionalGroupCode);
                    hlvIntent.PutExtra("PositionalGroupName", positionalGroup);
                    hlvIntent.SetFlags(ActivityFlags.ClearTop);
                    StartActivity(hlvIntent);
                }
                else
                    this.Finish();
            }
        }

        private bool isAppIsInBackground(Context context)
        {
            // Returns true unless some foreground process lists this package, and also true when
            // the process list is null.
            bool isInBackground = true;
            // "activity" is the service name the platform uses for ActivityManager.
            IList<ActivityManager.RunningAppProcessInfo> runningProcesses = ((ActivityManager)context.GetSystemService("activity")).RunningAppProcesses;
            if (runningProcesses != null)
            {
                foreach (var processInfo in runningProcesses)
                {
                    if (processInfo.Importance == Importance.Foreground)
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

            // Moving to another screen of this app leaves the flag false, so coming back reloads.
            // Leaving the app sets it, so the next resume keeps the current view.
            if (isAppIsInBackground(ApplicationContext))
            {
                //call this flag only when navigating outside the app
                appEnteredBackground = true;
            }
        }

        private static Android.Graphics.Point convertPoint(Android.Graphics.Point fromPoint, int[] fromCoord, View toView)
        {
            int[] toCoord = new int[2];
            toView.GetLocationOnScreen(toCoord);
            // Turns a point given relative to screen origin fromCoord into toView's coordinates.
            // For example, fromCoord (100, 50), toView at (40, 20) and point (10, 5) give (70,
            // 35).
            return new Android.Graphics.Point(fromCoord[0] - toCoord[0] + fromPoint.X, fromCoord[1] - toCoord[1] + fromPoint.Y);
        }

        public void OpenAddphotoActivity()
        {
            // Opens the photo screen for the same tank and position ids used by the record
            // screens.
            Intent intentPhotoIR = new Intent(this, typeof(PhotoLLVBallastTankActivity));
            intentPhotoIR.PutExtra(BELRANIXConstants.TANK_NAME, TankName);
            intentPhotoIR.PutExtra("PositionID", positionId);
            intentPhotoIR.PutExtra("SystemPositionID", systemPositionID);
            intentPhotoIR.PutExtra("PositionGroupID", positionalGroup);
            intentPhotoIR.PutExtra(GetString(Resource.String.is_apt), IsAPT);
            StartActivity(intentPhotoIR);
        }

        protected override void OnDestroy()
        {
            workStepProgress = null;
            lLVTankBO = null;
            // References are dropped and Dispose(false) runs before the base teardown.
            Dispose(false);
            base.OnDestroy();
        }

        private void RetainCurrentViewLongPress()
        {
            // Applies only when returning from a camera capture started in OnTankTapped
            // (isLongPress set, isPermissionLongPress clear).
            if (isLongPress && !isPermissionLongPress)
            {
                FetchCurrentInspectionrecord();
                lLVTankBO = hLVLLVController.GetTankMapForLLV(DataFlowClass.ProjectId, DataFlowClass.SystemId);
                // The designer is given the new tank list so that its markers reflect the new
                // photo state.
                td.tankData = lLVTankBO;
                isLongPress = false;
                // At the 3-photo limit, or with no record, the popover is closed and the selection
                // cleared. Clearing appEnteredBackground lets OnResume do a full reload.
                if ((addPhotoController.sM_IR_InspectionRecords?.TaskMediaMapping.Count ?? 3) >= 3)
                {
                    RemoveLongpressOnclickOutside();
                    appEnteredBackground = false;
                    return;
                }
                // With at least one photo, the tank gets a red dot, the thumbnail is captured
                // again and the no-photo option is disabled.
                if (addPhotoController.sM_IR_InspectionRecords.TaskMediaMapping.Count >= 1)
                {
                    td.DisplayRedDot();
                    SetHullIndicatorImage();
                    EnableDisableNPAButton();
                }
                DataContainer.isComingFromIR = false;
            }
            try {
                // A popover still showing marks this resume as one to skip, so OnResume does not
                // reload and keep it behind a new map. Any exception from this check is ignored.
                if (cameraWindow != null && cameraWindow.IsShowing)
                {
                    appEnteredBackground = true;
                }
}
            catch(Exception)
            {

            }
        }
    }
}
