/*
 * Shows a landscape tank map for one system position. It loads the position details, tank zones,
 * progress steps and legend off the UI thread, then draws the hull twice: a half-scale copy feeds
 * a small overview image, and a full-scale copy scrolls under a rectangle that mirrors the visible
 * area. Checking zones builds the static multizoneBOs selection, which is handed through
 * DataFlowClass to the inspection screen. Tapping a tank opens a camera and gallery popup bound to
 * that zone's inspection record. OnResume reloads everything unless the camera popup is still open
 * or the app came back from the background, as tracked by appEnteredBackground and
 * CameraMenuActivity.cancelUpdateOnCameraMenuClose.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Navigation;
using Plugin.CurrentActivity;
using Sitemaster.Constants;
using Sitemaster.Controllers;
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
	/// Fixed to landscape, so the overview and zoom geometry computed below only has to handle one
	/// orientation.
	/// </summary>
	[Activity(Label = "LLVFlatBottomTankActivity", Icon = "@mipmap/icon", MainLauncher = false, Theme = "@style/PopMenuTheme", ScreenOrientation = ScreenOrientation.Landscape)]
	public class LLVFlatBottomTankActivity : BaseActivity, IUpdateScreen, Sitemaster.Droid.Utils.TankEvents, IAddPhoto
	{

		NavigationView hamburgernav_view;
		CheckBox cbZoneSelectAll;

		/// <summary>
		/// Being static, this selection outlives the instance. FetchLLVTankData resets it to an
		/// empty list on every reload and OnDestroy sets it to null. Entries are added by tank taps
		/// and checkbox taps, and at most one is meant to carry Active = true, marking the primary
		/// zone.
		/// </summary>
		public static List<MultizoneBO> multizoneBOs { get; set; }
		List<BELRANIXTankLLVBO> lLVTankBO;
		HLV_LLVController hLVLLVController;
		AddPhotoController addPhotoController;
		TankArrangement tankArrangement;
		SystemPositionsBO systemPositions;
		ProgressDialogViews progressDialogView;
		public long SystemPositionId;
		/// <summary>
		/// Holds the progress task from the controller, which is passed to the progress adapter
		/// without being awaited here.
		/// </summary>
		public Task<List<BELRANIXProgressBO>> workStepProgress;
		Button surveyProgressButton;
		Button informationbtn;
		Button inspectionRecordbtn;
		ImageButton createInspectionbtn;
		ImageView imageViewIndicator;
		Button btnPosition;
		RelativeLayout indicatorLayout;
		RelativeLayout hullIndicatorLayout;
		RelativeLayout zoomLayout;
		LinearLayout normalImageLayout;
		LinearLayout zoomedImageLayout;
		RelativeLayout layoutNPA;
		View motionIndicator;
		ScrollView zoomScrollview;
		LinearLayout layoutSelectAllCB;
		HorizontalScrollView zoomHorizontalScrollView;
		string TankName;
		/// <summary>
		/// Mirrors the drawer state, so OnBackPress can close the drawer instead of leaving the
		/// screen.
		/// </summary>
		bool ismMMenuDrawerOpened;
		bool isZoomed;
		long positionId;
		long positionalGroup;
		long systemPositionID;
		string positionalGroupCode;
		public List<long?> PositionGroupId = new List<long?>();
		/// <summary>
		/// When true, the next OnResume skips the full reload and clears the flag. It is set by
		/// OnStop when the app is not in the foreground, and by HoldCurrentViewLongPress while the
		/// camera popup stays open.
		/// </summary>
		bool appEnteredBackground;
		List<TankLegendBO> tankLegendData;
		/// <summary>
		/// Back is consumed in priority order: an open drawer closes first, then an open camera
		/// popup, and only then does the screen navigate away.
		/// </summary>
		public override void OnBackPress()
		{
			if (ismMMenuDrawerOpened)
			{
				ismMMenuDrawerOpened = false;
				mMenuDrawer.CloseDrawer((int)GravityFlags.End);
			}
			else
			{
				if (cameraWindow != null && cameraWindow.IsShowing)
				{
					RemoveLongpressOnclickOutside();
				}
				else
				{
					base.OnBackPress();
					// When this screen was opened from the position dropdown, the main-positions
					// list is restarted with ClearTop, and the group id, group code and parent tag
					// are passed back. Any other caller simply finishes.
					if (ParentActivity!=null && ParentActivity.Equals("DDLPositionListAdapter"))
					{
						var intent = new Intent(this, typeof(CargoHoldMPHLVActivity));
						intent.PutExtra(CargoHoldMPHLVActivity.SUB_HEADER_TITLE, "Main positions");
						intent.PutExtra("PositionalGroupName", positionalGroup);
						intent.PutExtra("PositionalGroupCode", positionalGroupCode);
						intent.PutExtra("ParentActivity", ParentActivity);
						intent.SetFlags(ActivityFlags.ClearTop);
						StartActivity(intent);
					}
					else
                    {
						this.Finish();
					}
				}
			}
		}

		DrawerLayout mMenuDrawer;
		string ParentActivity;
		PopupWindow cameraWindow;
		View currentLongPressView;
		View ContentView;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			// Reset before anything else so that a stale value from an earlier camera session
			// cannot make the first OnResume skip loading.
			CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
			base.OnCreate(savedInstanceState);
			ContentView = LayoutInflater.Inflate(Resource.Layout.LLVFlatBottomTankActivity, null);
			SetContentView(ContentView);
			ParentActivity = Intent.GetStringExtra("ParentActivity");
			// The controllers must exist before the click handlers wired in Initialize can run.
			hLVLLVController = new HLV_LLVController(this);
			addPhotoController = new AddPhotoController();
			// InitializeViews must run first because Initialize and InitializeNavigationView
			// attach handlers to the views it looks up.
			InitializeViews();
			Initialize();
			InitializeNavigationView();
			InitializeToolBar(string.Empty, GetString(Resource.String.cargoHolds), false);
			// Registers this screen as the IAddPhoto callback used by the camera menu.
			CameraMenuActivity.addPhoto = this;

		}

		/// <summary>
		/// Runs on resume after the camera was opened from the tank popup (the camera click sets
		/// isLongPress). It rereads the inspection record and the tank map, then decides whether
		/// the popup can stay open.
		/// </summary>
		void HoldCurrentViewLongPress()
		{
			if (currentLongPressView != null && isLongPress==true && isPermissionLongPress==false)
			{
				FetchCurrentInspectionrecord();
				lLVTankBO = hLVLLVController.GetTankMapForLLV(DataFlowClass.ProjectId, DataFlowClass.SystemId);
				tankArrangement.tank = lLVTankBO;
				isLongPress = false;
				// A null record makes the expression 3, so a missing record is handled like a full
				// one. With 3 or more media the popup is closed and appEnteredBackground is
				// cleared, so OnResume reloads. With 1 or 2 media the red dot, overview and NPA
				// button are refreshed and the popup stays.
				if ((addPhotoController.sM_IR_InspectionRecords?.TaskMediaMapping.Count ?? 3) >= 3)
				{
					RemoveLongpressOnclickOutside();
					appEnteredBackground = false;
					return;
				}
				else if (addPhotoController.sM_IR_InspectionRecords.TaskMediaMapping.Count >= 1)
				{
					tankArrangement.ReloadRedDot();
					SetHullIndicatorImage();
					EnableDisableNPAButton();
				}
				DataContainer.isComingFromIR = false;
			}
			// While the popup is still showing, this makes OnResume skip the reload. For example,
			// with 2 media the popup stays, the flag is set, and OnResume only resets it.
			if (cameraWindow != null && cameraWindow.IsShowing)
			{
				appEnteredBackground = true;
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			HoldCurrentViewLongPress();
			if (!appEnteredBackground && !CameraMenuActivity.cancelUpdateOnCameraMenuClose)
			{
				// Both hull layouts are emptied before the reload, because SettingTanks adds fresh
				// views to them.
				normalImageLayout.RemoveAllViewsInLayout();
				zoomedImageLayout.RemoveAllViewsInLayout();
				// FetchLLVTankData is async void, so it returns at its first await and the lines
				// below run before the data arrives. The header text that uses TankName is built
				// only after that await.
				FetchLLVTankData();
				// The create button stays disabled until OnCheckBoxTap finds at least one selected
				// zone.
				createInspectionbtn.Alpha = .5f;
				createInspectionbtn.Enabled = false;
				TankName = Intent.GetStringExtra("TankName");
				EnableButtons();
				indicatorLayout.Visibility = ViewStates.Visible;
				motionIndicator.Visibility = ViewStates.Gone;
				InitializeReminderCount();
			}
            else
            {
				appEnteredBackground = false;
				CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
			}
		}

        /// <summary>
        /// Restores clickability that the two inspection click handlers turn off before starting
        /// another screen.
        /// </summary>
        private void EnableButtons()
		{
			if(createInspectionbtn!=null)
            {
				createInspectionbtn.Clickable = true;
            }
			if(inspectionRecordbtn!=null)
            {
				inspectionRecordbtn.Clickable = true;
            }
		}

        private void InitializeViews()
		{
			surveyProgressButton = FindViewById<Button>(Resource.Id.progressBtn);
			inspectionRecordbtn = FindViewById<Button>(Resource.Id.inspectionRecordBtn);
			createInspectionbtn = FindViewById<ImageButton>(Resource.Id.createInspectionBtn);
			cbZoneSelectAll = FindViewById<CheckBox>(Resource.Id.cbZoneSelect);
			zoomScrollview = FindViewById<ScrollView>(Resource.Id.zoomScrollview);
			layoutSelectAllCB = FindViewById<LinearLayout>(Resource.Id.layoutSelectAllCB);
			imageViewIndicator = FindViewById<ImageView>(Resource.Id.imageViewIndicator);
			normalImageLayout = FindViewById<LinearLayout>(Resource.Id.normalImageLayout);
			zoomedImageLayout = FindViewById<LinearLayout>(Resource.Id.zoomedImageLayout);
			indicatorLayout = FindViewById<RelativeLayout>(Resource.Id.indicatorLayout);
			zoomLayout = FindViewById<RelativeLayout>(Resource.Id.zoomLayout);
			motionIndicator = FindViewById<View>(Resource.Id.motionIndicator);
			hullIndicatorLayout = FindViewById<RelativeLayout>(Resource.Id.hullIndicatorLayout);
			hamburgernav_view = FindViewById<NavigationView>(Resource.Id.hamburgernav_view);
			mMenuDrawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
			zoomHorizontalScrollView = FindViewById<HorizontalScrollView>(Resource.Id.zoomHorizontalScrollView);
			zoomHorizontalScrollView.ScrollChange += ZoomHorizontalScrollView_ScrollChange;
			hullIndicatorLayout.Visibility = ViewStates.Gone;
			indicatorLayout.Visibility = ViewStates.Visible;
			// Touches on both the overview layout and the zoomed layout are fed to the same
			// gesture detector.
			GestureDetector simpleGestureDetector = new GestureDetector(this, new GestureListener());
			normalImageLayout.Touch += (sender, e) => simpleGestureDetector.OnTouchEvent(e.Event);
			zoomedImageLayout.Touch += (sender, e) => simpleGestureDetector.OnTouchEvent(e.Event);
		}
		private void Initialize()
		{
			zoomScrollview.ScrollChange += ZoomScrollview_ScrollChange;
			inspectionRecordbtn.Click += InspectionRecordbtn_Click;
			createInspectionbtn.Click += CreateInspectionbtn_Click;
			// Wired to Click rather than a checked-change event, so only user taps reach the
			// handler, and Checked already holds the new state.
			cbZoneSelectAll.Click += CbZoneSelectAll_CheckedChange;
			informationbtn = FindViewById<Button>(Resource.Id.buttonInformation);
			btnPosition = FindViewById<Button>(Resource.Id.btnPosition);
			btnPosition.Visibility = ViewStates.Visible;
			informationbtn.Click += (object sender, EventArgs e) => {
				ShowLegendData(sender);
			};
			// Builds a dropdown of positions each time it is pressed. It relies on systemPositions
			// having been loaded by PrepareDataAsync.
			btnPosition.Click += (object sender, EventArgs e) =>
			{
				View popupView = LayoutInflater.From(this).Inflate(Resource.Layout.DDLPositions, null);
				LinearLayout llDDLPosition = popupView.FindViewById<LinearLayout>(Resource.Id.llDDLPosition);
				RecyclerView ddlCGPListView = popupView.FindViewById<RecyclerView>(Resource.Id.ddlPositionListView);
				llDDLPosition.Visibility = ViewStates.Visible;
				PopupWindow popupWindow = new PopupWindow(popupView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, true)
				{
					OutsideTouchable = true,
					Focusable = true
				};
				DDLPositionListAdapter dDLGroupListAdapter = new DDLPositionListAdapter(this, hLVLLVController, positionalGroup, systemPositions.IrSysPosId, popupWindow);
				ddlCGPListView.SetAdapter(dDLGroupListAdapter);
				hLVLLVController.GetPositionsByGroupId(positionalGroup, DataFlowClass.ProjectId);
				List<PositionsLLVBO> positionsLLVBOs = hLVLLVController.GetAllPositionsByProjectId(DataFlowClass.ProjectId);
				CustomLinearSmoothScroller customLinearSmoothScroller = new CustomLinearSmoothScroller(ddlCGPListView.Context);
				// The row whose SystemPosId matches the current position becomes the smooth-scroll
				// target. For example, a match at index 4 scrolls the list to row 4. If several
				// rows match, a scroll is started for each one.
				for (int a=0;a< positionsLLVBOs.Count;a++)
				{
                    if (positionsLLVBOs[a].SystemPosId == systemPositions.IrSysPosId)
                    {
						customLinearSmoothScroller.TargetPosition = a;
						ddlCGPListView.GetLayoutManager().StartSmoothScroll(customLinearSmoothScroller);
                    }
                }
				popupWindow.ShowAsDropDown(btnPosition);
			};
		}

        /// <summary>
        /// Lists the tank legend computed in PrepareDataAsync in a popup anchored under the tapped
        /// button. The close button dismisses it.
        /// </summary>
        void ShowLegendData(object sender)
		{
			var button = sender as Button;
			var popupView = LayoutInflater.From(this).Inflate(Resource.Layout.LegendPopup, null);
			LinearLayout llLegends = popupView.FindViewById<LinearLayout>(Resource.Id.llLegends);
			LinearLayout llNoLegendMsg = popupView.FindViewById<LinearLayout>(Resource.Id.linearLayout);
			var rvLegends = popupView.FindViewById<RecyclerView>(Resource.Id.rvLegends);
			Button btnClose = popupView.FindViewById<Button>(Resource.Id.btnClose);
			TextView txtLegendTitle = popupView.FindViewById<TextView>(Resource.Id.txtLegendTitle);

			llLegends.Visibility = ViewStates.Visible;
			llNoLegendMsg.Visibility = ViewStates.Gone;
			txtLegendTitle.Text = GetString(Resource.String.tankTypeCriterias);
			LegendsListAdapter legendsListAdapter = new LegendsListAdapter(this, tankLegendData);
			rvLegends.SetAdapter(legendsListAdapter);

			PopupWindow popupWindow = new PopupWindow(popupView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, true)
			{
				OutsideTouchable = true,
				Focusable = true
			};
			btnClose.Click += (object a, EventArgs b) =>
			{
				popupWindow.Dismiss();
			};
			popupWindow.ShowAsDropDown(button);
		}

		private void InitializeNavigationView()
		{
			// The drawer opens from the end edge without animation, and the flag is set so that
			// back closes it.
			surveyProgressButton.Click += (sender, e) => {
				ismMMenuDrawerOpened = true;

				mMenuDrawer.OpenDrawer((int)GravityFlags.End, false);
			};
            Button closeBtn = hamburgernav_view.FindViewById<Button>(Resource.Id.drawer_close_sp);
			closeBtn.Click += (a, b) =>
			{
				ismMMenuDrawerOpened = false;
				mMenuDrawer.CloseDrawer((int)GravityFlags.End);

			};
		}

		/// <summary>
		/// Shows a progress dialog, loads data on a background thread, draws the tanks, and then
		/// builds the header text.
		/// </summary>
		private async void FetchLLVTankData()
		{
			progressDialogView = new ProgressDialogViews(this);
			progressDialogView.ShowProgress();
			await PrepareDataAsync();
			SettingTanks(lLVTankBO);
			// The zone selection starts empty after each reload, matching the freshly drawn,
			// unchecked tanks.
			multizoneBOs = new List<MultizoneBO>();
			// SetHullIndicatorImage reads normalImageLayout's width and drawing cache. Those are
			// only filled in after the new hull views have been laid out.
			await Task.Delay(500);
			SetHullIndicatorImage();


			// Header example: group "G", hold tank "H", TankName "T" and notes "N" produce "G > H
			// T (N)". Empty parts are skipped.
			var usdt = systemPositions.PositionalGroupName;
			if(!string.IsNullOrEmpty(systemPositions.HoldTankName))
            {
				usdt= string.Format("{0}{1}{2}", usdt, " > ", systemPositions.HoldTankName);
			}
            if(!string.IsNullOrEmpty(TankName))
            { 
				usdt = string.Format("{0} {1} ", usdt, TankName);
            }
			if(!string.IsNullOrEmpty(systemPositions.Notes))
            {
				usdt=string.Format("{0}{1}{2}{3}", usdt, "(", systemPositions.Notes, ")");
            }
			UpdateHeader(usdt, "LLV");
			progressDialogView.Dismiss();
		}

		/// <summary>
		/// Everything runs inside Task.Run, so view changes are posted back with RunOnUiThread. The
		/// intent extras read here fill the ids used later by the navigation buttons.
		/// </summary>
		async Task PrepareDataAsync()
		{
			await Task.Run(() =>
			{
				
				
				systemPositions = hLVLLVController.GetSystemPositionDetails(DataFlowClass.ProjectId, DataFlowClass.SystemId);
				SystemPositionId = Intent.GetLongExtra("SystemPositionID", 0);
				lLVTankBO = hLVLLVController.GetTankMapForLLV(DataFlowClass.ProjectId, DataFlowClass.SystemId);
				// With no tank zones, the progress grid, the position ids and the legend data are
				// not refreshed, and they keep their earlier values.
				if (lLVTankBO == null || lLVTankBO.Count == 0)
				{
					return;
				}
					
					
				var cargoHoldProgressGV = hamburgernav_view.FindViewById<RecyclerView>(Resource.Id.cargoHoldProgressGV);
				var gridLayoutManager = new GridLayoutManager(this, 3);

				RunOnUiThread(() =>
				{
					cargoHoldProgressGV.SetLayoutManager(gridLayoutManager);
				});

				 positionId = Intent.GetLongExtra("PositionID", 0);
				 positionalGroup = Intent.GetLongExtra("PositionGroupID", 0);
				 positionalGroupCode = Intent.GetStringExtra("PositionalGroupCode");
				 systemPositionID = Intent.GetLongExtra("SystemPositionID", 0);

				var positionIds = new List<long?>();
				positionIds.Add(positionId);
				workStepProgress = hLVLLVController.CalculateProgressforTanksHLVLLV(DataFlowClass.ProjectId, positionalGroup, positionIds, systemPositionID);
				if(workStepProgress!=null)
                {
					var cargoHoldMPProgressAdapter = new CargoHoldMPProgressAdapter(workStepProgress);
					RunOnUiThread(() =>
					{
						cargoHoldProgressGV.SetAdapter(cargoHoldMPProgressAdapter);
					});
				}
					
				
				tankLegendData = hLVLLVController.CalculateTankLegend(systemPositionID);
			
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// The same TankArrangement draws twice. isHLV and scaleFactor are switched between the two
		/// SetupHull calls, giving a half-scale copy in normalImageLayout and a full-scale copy in
		/// zoomedImageLayout. Afterwards it is left with isHLV false and scale 1.0.
		/// </summary>
		private void SettingTanks(List<BELRANIXTankLLVBO> _lLVTankBO)
		{
			tankArrangement = new TankArrangement(this, _lLVTankBO, this, false);
			tankArrangement.isHLV = true;
			tankArrangement.scaleFactor = 0.5f;
			tankArrangement.SetupHull(normalImageLayout, tankArrangement.pictoColor);

			tankArrangement.isHLV = false;
			tankArrangement.scaleFactor = 1.0f;
			tankArrangement.SetupHull(zoomedImageLayout, tankArrangement.pictoColor);


			ShowZoomView();

		}


		private async void ShowZoomView()
		{
			informationbtn.Visibility = ViewStates.Visible;
			SetHullIndicatorImage();
			zoomLayout.Visibility = ViewStates.Visible;
			// Invisible rather than Gone keeps the layout's size and drawing, so it can still be
			// captured into the overview image while hidden.
			normalImageLayout.Visibility = ViewStates.Invisible;
			motionIndicator.Visibility = ViewStates.Visible;
			layoutSelectAllCB.Visibility = ViewStates.Gone;
			await Task.Delay(1);
			await Task.Delay(500);
			// After the delays, these place the viewport rectangle for the initial scroll
			// position.
			zoomVertical();
			zoomHorizontal();
		}

		/// <summary>
		/// The overview frame is set to 30% of the half-scale layout's width, for example 300 px
		/// for a 1000 px layout. A bitmap copy of that layout's drawing cache is shown inside it.
		/// </summary>
		private void SetHullIndicatorImage()
		{
			var indicatorLayoutParams = (RelativeLayout.LayoutParams)indicatorLayout.LayoutParameters;
			indicatorLayoutParams.Width = (int)(normalImageLayout.Width * 0.3);
			indicatorLayout.LayoutParameters = indicatorLayoutParams;
			var v2 = normalImageLayout;
			if (v2 != null)
			{
				v2.DrawingCacheEnabled = true;
				var b2 = v2.GetDrawingCache(true);
				if (b2 != null)
				{
					using (var bitmap2 = Android.Graphics.Bitmap.CreateBitmap(b2))
					{
						if (bitmap2 != null)
							imageViewIndicator.SetImageBitmap(bitmap2);
					}
				}
			}
		}

		private void ZoomScrollview_ScrollChange(object sender, View.ScrollChangeEventArgs e)
		{
			zoomVertical();
		}

		private void ZoomHorizontalScrollView_ScrollChange(object sender, View.ScrollChangeEventArgs e)
		{
			zoomHorizontal();
		}

		/// <summary>
		/// Maps the vertical scroll into overview coordinates. With an overview 200 px high and
		/// zoomed content 2000 px high, the rate is 0.1, so ScrollY 500 becomes Y 50 and a 600 px
		/// viewport becomes a 60 px rectangle.
		/// </summary>
		private void zoomVertical()
		{
			var hRate = (float)indicatorLayout.Height / (float)zoomedImageLayout.Height;
			var Y = zoomScrollview.ScrollY * hRate;
			var h = zoomScrollview.Height * hRate;
			// Before layout, a zoomed height of 0 makes the rate infinite or NaN, and the update
			// is skipped.
			if (HasValue(Y) && HasValue(h))
			{
				motionIndicator.SetY(Y);
				var motionLayoutParams = (RelativeLayout.LayoutParams)motionIndicator.LayoutParameters;
				motionLayoutParams.Height = (int)h;
				motionIndicator.LayoutParameters = motionLayoutParams;
			}
		}

		/// <summary>
		/// Same mapping on the horizontal axis. The rectangle's width is scaled from
		/// zoomScrollview's width.
		/// </summary>
		private void zoomHorizontal()
		{
			var wRate = (float)indicatorLayout.Width / (float)zoomedImageLayout.Width;

			var X = zoomHorizontalScrollView.ScrollX * wRate;
			var w = zoomScrollview.Width * wRate;
			if (HasValue(X) && HasValue(w))
			{
				motionIndicator.SetX(X);
				var motionLayoutParams = (RelativeLayout.LayoutParams)motionIndicator.LayoutParameters;
				motionLayoutParams.Width = (int)w;
				motionIndicator.LayoutParameters = motionLayoutParams;
			}
		}

		/// <summary>
		/// Rejects the NaN and infinite results that come from dividing by an unmeasured size of
		/// zero.
		/// </summary>
		public bool HasValue(float value)
		{
			return !float.IsNaN(value) && !float.IsInfinity(value);
		}

		void CreateInspectionbtn_Click(object sender, EventArgs e)
		{
			// Creating a record is blocked with a localized error while the controller reports the
			// project's inspection status as false.
			if (!HLV_LLVController.GetInspectionStatus(DataFlowClass.ProjectId))
			{
				string Message = Utility.GetLocalizedString(this, "IncompletePreceedingSubPh");
				DialogViews dialogViews = new DialogViews(this);
				dialogViews.ShowError(Message, false);
			}
			else
			{
				// Blocks repeated taps until EnableButtons runs on the next resume.
				createInspectionbtn.Clickable = false;
                CreateInspectionRecord();
			}
		}

		private void CreateInspectionRecord()
        {
			if (multizoneBOs != null && multizoneBOs.Count > 0)
			{
				string selectedzone = null;
				// The Active entry becomes the primary zone. Sorting by Active descending puts
				// that entry first in MultiZoneIds.
				DataFlowClass.HullMapId = multizoneBOs.Where(x => x.Active == true).FirstOrDefault().ZoneId;
				var tankBO = lLVTankBO.Find(x => x.HullMapId == DataFlowClass.HullMapId);

				DataFlowClass.MultiZoneIds = multizoneBOs.OrderByDescending(x => x.Active == true).ToList();
				DataFlowClass.ZoneArea = tankBO.ZoneArea;
				DataFlowClass.SelectedZones = hLVLLVController.GetNextInspectionListTanks(lLVTankBO, multizoneBOs);

				// Zone names are collected in the tank-map order, not the order they were
				// selected. For example, "A, B, " is trimmed to "A, B" by removing the last two
				// characters.
				foreach (var llvBo in lLVTankBO)
				{
					foreach (var multizoneBO in multizoneBOs)
					{
						if (multizoneBO.ZoneId.Equals(llvBo.HullMapId))
						{

							selectedzone = selectedzone + llvBo.ZoneName + ", ";
							break;
						}
					}
				}

				selectedzone = selectedzone.Remove(selectedzone.Length - 2);
				var intent = new Intent(this, typeof(CreateInspectionActivity));

				intent.PutExtra(CreateInspectionActivity.SELECTED_ZONE, selectedzone);
				intent.PutExtra(BELRANIXConstants.TANK_NAME, TankName);
				intent.PutExtra(BELRANIXConstants.IS_HULL, false);
				intent.PutExtra(BELRANIXConstants.IS_BALLAST_TANK, false);
				intent.PutExtra(BELRANIXConstants.IS_TANK, true);
				intent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
				StartActivity(intent);

			}
			else
			{
				DialogViews dialogViews = new DialogViews(this);
				dialogViews.ShowError(Utility.GetLocalizedString(this, "NoZone"), false);
			}
		}
		private void InspectionRecordbtn_Click(object sender, EventArgs e)
		{
			// Blocks repeated taps until EnableButtons runs on the next resume.
			inspectionRecordbtn.Clickable = false;
			var intent = new Intent(this, typeof(InspectionRecordsActivity));
			intent.PutExtra(BELRANIXConstants.IS_HULL, false);
			intent.PutExtra(BELRANIXConstants.IS_TANK, true);
			intent.PutExtra(BELRANIXConstants.TANK_NAME, TankName);
			intent.PutExtra("PositionID", positionId);
			intent.PutExtra("SystemPositionID", systemPositionID);
			intent.PutExtra("PositionGroupID", positionalGroup);
			StartActivity(intent);
		}

		private void CbZoneSelectAll_CheckedChange(object sender, EventArgs e)
		{
			CheckBox cb = (CheckBox)sender;
			tankArrangement.ChangeCheckBoxStatus(cb.Checked);
		}

		//Zoomed Image LongPress EventHandler
		public void OnTankTapped(BELRANIXTankLLVBO obj, View holder)
		{
			// A full-screen, non-focusable popup: tapping its background clears the selection
			// through RemoveLongpressOnclickOutside.
			var popupView = LayoutInflater.From(this).Inflate(Resource.Layout.CameraMenuPopup, null);
			Button gallery = popupView.FindViewById<Button>(Resource.Id.btngallery);
			Button camera = popupView.FindViewById<Button>(Resource.Id.btnOpenCamera);
			RelativeLayout mainLayout = popupView.FindViewById<RelativeLayout>(Resource.Id.mainLayout);
			RelativeLayout layoutEditImage = popupView.FindViewById<RelativeLayout>(Resource.Id.layoutEditImage);
			PopupWindow popupWindow = new PopupWindow(popupView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true)
			{
				OutsideTouchable = false,
				Focusable = false,
			};

			// The tapped zone joins the shared selection as the Active entry, and DataFlowClass is
			// pointed at it.
			var multizoneBO = new MultizoneBO();
			multizoneBO.ZoneId = obj.HullMapId;
			multizoneBO.ZoneName = obj.ZoneName;
			multizoneBOs.Add(multizoneBO);
			multizoneBOs.Last().Active = true;

			DataFlowClass.HullMapId = multizoneBOs.Last().ZoneId;
			var tankBO = lLVTankBO.Find(x => x.HullMapId == DataFlowClass.HullMapId);
			DataFlowClass.MultiZoneIds = multizoneBOs;
			DataFlowClass.ZoneArea = tankBO.ZoneArea;
			DataFlowClass.SelectedZones = hLVLLVController.GetNextInspectionListTanks(lLVTankBO, multizoneBOs);
			// TaskTypeCode must be set before FetchCurrentInspectionrecord, which filters the
			// zone's records by it.
			DataFlowClass.TaskTypeCode = obj.taskTypeCode;
			FetchCurrentInspectionrecord();

			// Camera and gallery are enabled only when a record exists and has fewer than 3 media.
			// A null record counts as 3.
			if ((addPhotoController.sM_IR_InspectionRecords?.TaskMediaMapping.Count ?? 3) >= 3)
			{
				gallery.Enabled = false;
				gallery.Alpha = 0.5f;
				camera.Enabled = false;
				camera.Alpha = 0.5f;
			}
			else
			{
				gallery.Enabled = true;
				gallery.Alpha = 1f;
				camera.Enabled = true;
				camera.Alpha = 1f;
			}
			mainLayout.Click += (object sender, EventArgs e) =>
			{
				RemoveLongpressOnclickOutside();
			};

			layoutEditImage.Click += (object sender, EventArgs e) =>
			{
				EditButtonClick();
				cameraWindow.Dismiss();
			};

			gallery.Click += (object sender, EventArgs e) =>
			{
				DataContainer.isComingFromIR = true;
				DataContainer.baseController = addPhotoController;
				GalleryButtonClcik();
			};

			camera.Click += (object sender, EventArgs e) =>
			{
				// Marks the camera as started from this popup, so HoldCurrentViewLongPress handles
				// the next resume.
				isLongPress = true;
				isPermissionLongPress = false;
				DataContainer.isComingFromIR = true;
				DataContainer.baseController = addPhotoController;
				TakeAPicture();
			};

			var imageViewEditImage = popupView.FindViewById<ImageView>(Resource.Id.imgViewEditImage);
			layoutNPA = popupView.FindViewById<RelativeLayout>(Resource.Id.layoutNPA);
			EnableDisableNPAButton();
			// Saves "no photo available" on the current record, closes the popup, and calls
			// OnResume directly to reload the map.
			layoutNPA.Click += (object sender, EventArgs e) =>
			{
				addPhotoController.SaveNPAForIR(addPhotoController.sM_IR_InspectionRecords);
				cameraWindow.Dismiss();
				this.OnResume();
			};
			if (holder != null)
				currentLongPressView = holder;
			cameraWindow = popupWindow;
			// Shown with no gravity at offset 0,0 relative to cameraButton's window.
			cameraWindow.ShowAtLocation(cameraButton, GravityFlags.NoGravity, 0, 0);
		}
		/// <summary>
		/// NPA is offered only for an existing record that is not marked NoSurvey or
		/// NoPhotoAvailable and has no media yet. layoutNPA is assigned in OnTankTapped, so this is
		/// reached only after a popup has been built.
		/// </summary>
		private void EnableDisableNPAButton()
		{
			if (addPhotoController.sM_IR_InspectionRecords == null || addPhotoController.sM_IR_InspectionRecords.NoSurvey || addPhotoController.sM_IR_InspectionRecords.NoPhotoAvailable == true || addPhotoController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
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
		private void FetchCurrentInspectionrecord()
		{
			// Reads HullMapId and TaskTypeCode from DataFlowClass, so callers must set those
			// first.
			var addPhotosBO = addPhotoController.GetAddPhotosDetails(DataFlowClass.ProjectId, (long)DataFlowClass.HullMapId, DataFlowClass.SystemId);
			// The record is the first one for the current task type. If the record is null,
			// callers disable the photo buttons.
			addPhotoController.sM_IR_InspectionRecords = addPhotosBO?.Inspectionrecords.Where(A => A.TaskTypeCode == DataFlowClass.TaskTypeCode).FirstOrDefault();

		}
		void GalleryButtonClcik()
		{
			var galleryIntent = new Intent(this, typeof(UnlinkedImagesActivity));
			galleryIntent.PutExtra(GetString(Resource.String.IS_from_Checklist_Selection), false);
			galleryIntent.PutExtra(GetString(Resource.String.isFromAddPhoto), true);
			galleryIntent.PutExtra(BELRANIXConstants.IS_LongPress, true);
			StartActivity(galleryIntent);
			// The popup is dismissed after the next screen has been started.
			cameraWindow.Dismiss();
		}

		void EditButtonClick()
		{
			var galleryIntent = new Intent(this, typeof(AddPhotoIRActivity));
			galleryIntent.PutExtra(BELRANIXConstants.IS_LongPress, true);
			// The last entry is the zone that was tapped to open the popup.
			galleryIntent.PutExtra(CreateInspectionActivity.SELECTED_ZONE, multizoneBOs.Last().ZoneName);
			galleryIntent.PutExtra(BELRANIXConstants.TANK_NAME, TankName);
			galleryIntent.PutExtra(BELRANIXConstants.IS_HULL, false);
			galleryIntent.PutExtra(BELRANIXConstants.IS_TANK, true);
			galleryIntent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, false);
			StartActivity(galleryIntent);
		}
		/// <summary>
		/// Closing the popup also drops the whole zone selection and resets the long-press state of
		/// the tank drawing.
		/// </summary>
		void RemoveLongpressOnclickOutside()
		{
			cameraWindow.Dismiss();
			if (multizoneBOs != null)
			{
				multizoneBOs.Clear();
			}
			tankArrangement.ResetLongPress();
		}



		/// <summary>
		/// Double taps are received through the TankEvents interface but do nothing on this screen.
		/// </summary>
		public void OnTankDoubleTapped(int[] fromCoord, bool isNormalImage, GestureDetector.DoubleTapEventArgs e)
		{

		}

		public void OnCheckBoxTap(BELRANIXTankLLVBO obj, bool isChecked)
		{


			// Only zones with a non-empty NextInspectionList change the selection. The tank is
			// located by ZoneId, and its selection entry is matched by HullMapId.
			if (obj.NextInspectionList != null && obj.NextInspectionList.Count > 0)
			{
				var index = GetSelectedZoneIndex(obj.ZoneId);

				if (isChecked)
				{
					AddZoneIdInMultiZone(index);
				}
				else
				{
					var multizoneIndex = GetMultiZoneIndex(lLVTankBO[index].HullMapId);
					RemoveZoneIdfromMultiZone(multizoneIndex);
				}
			}




			// Enabled states are recomputed from the updated selection before the checkboxes are
			// redrawn.
			lLVTankBO = hLVLLVController.GetCheckBoxEnabledStatusForTanks(lLVTankBO, multizoneBOs);


			if (isChecked)
			{
				if (obj.NextInspectionList != null)
				{
					if (obj.NextInspectionList.Count > 0)
					{
						tankArrangement.EnableDisableCheckboxes(lLVTankBO);
					}
					else
					{
						string SiteSpecName = hLVLLVController.GetSitespecName(systemPositions.SiteSpecId);
						DialogViews dialogViews = new DialogViews(this);
						string error = string.Format(Utility.GetLocalizedString(this, ResourceConstants.SiteSpecNotIssued), SiteSpecName);
						dialogViews.ShowError(error, false);
						tankArrangement.UncheckCheckBox(lLVTankBO, obj.HullMapId);
					}
				}
				else
				{
					tankArrangement.UncheckCheckBox(lLVTankBO, obj.HullMapId);
				}
			}
			else
			{
				if (obj.NextInspectionList != null)
				{
					if (obj.NextInspectionList.Count > 0)
					{
						tankArrangement.EnableDisableCheckboxes(lLVTankBO);
					}
				}
			}
			// Select-all is only ever turned on here, when every checkbox reports checked. Turning
			// it off happens in AddZoneIdInMultiZone and RemoveZoneIdfromMultiZone.
			if (!cbZoneSelectAll.Checked)
			{
				cbZoneSelectAll.Checked = tankArrangement.checkCheckBoxStatus();
			}



			// The create button and the select-all row follow whether any zone is selected.
			if (multizoneBOs.Count > 0)
			{
				layoutSelectAllCB.Visibility = ViewStates.Visible;
				createInspectionbtn.Alpha = 1f;
				createInspectionbtn.Enabled = true;
			}
			else
			{
				layoutSelectAllCB.Visibility = ViewStates.Gone;
				createInspectionbtn.Alpha = .5f;
				createInspectionbtn.Enabled = false;
				tankArrangement.EnableDisableCheckboxes(lLVTankBO);
			}
		}

		private void AddZoneIdInMultiZone(int index)
		{
			var multizoneBO = new MultizoneBO();
			multizoneBO.ZoneId = lLVTankBO[index].HullMapId;
			multizoneBO.ZoneName = lLVTankBO[index].ZoneName;
			multizoneBOs.Add(multizoneBO);

			// The first selection always starts with select-all unchecked, so checkSelectALL makes
			// it Active.
			if (multizoneBOs.Count() == 1)
			{
				cbZoneSelectAll.Checked = false;
			}
			checkSelectALL(multizoneBO);
		}
		/// <summary>
		/// With select-all unchecked, the newest entry becomes the only Active one. With it
		/// checked, new entries stay inactive and the existing Active entry keeps its role.
		/// </summary>
		private void checkSelectALL(MultizoneBO multizoneBO)
        {
			if(!(cbZoneSelectAll.Checked))
            {
				foreach (var multizonebo in multizoneBOs)
				{
					if (multizonebo.Active)
						multizonebo.Active = false;
				}
				multizoneBO.Active = true;
			}
			else
			{
				multizoneBO.Active = false;
			}
		}

		/// <summary>
		/// If the removed entry was Active, the last remaining entry takes over. For example,
		/// removing the Active A from [A, B, C] leaves [B, C] with C Active.
		/// </summary>
		private void RemoveZoneIdfromMultiZone(int index)
		{
			if (multizoneBOs.Count > 0)
			{
				var duplicateActive = multizoneBOs[index].Active;
				multizoneBOs.RemoveAt(index);
				if (duplicateActive && multizoneBOs.Count > 0)
				{
					multizoneBOs[multizoneBOs.Count - 1].Active = duplicateActive;
				}
			}
			cbZoneSelectAll.Checked = false;
		}

		/// <summary>
		/// Linear search that returns the position of the first match, or the list count when
		/// nothing matches. For zones [5, 7, 9], id 7 gives 1 and id 8 gives 3.
		/// </summary>
		private int GetSelectedZoneIndex(long zoneId)
		{
			int index = 0;
			foreach (var tankIndex in lLVTankBO)
			{
				if (tankIndex.ZoneId.Equals(zoneId))
				{
					break;
				}
				index++;
			}
			return index;
		}

		/// <summary>
		/// Same search over the selection, returning the selection count when nothing matches.
		/// </summary>
		private int GetMultiZoneIndex(long zoneId)
		{
			int index = 0;
			foreach (var multizonebo in multizoneBOs)
			{
				if (multizonebo.ZoneId.Equals(zoneId))
				{
					break;
				}
				index++;
			}
			return index;
		}

		/// <summary>
		/// Opens the photo screen with the same tank and position ids used by the inspection
		/// records button.
		/// </summary>
		public void OpenAddphotoActivity()
		{

			var intent = new Intent(this, typeof(PhotoLLVTankActivity));
			intent.PutExtra(BELRANIXConstants.TANK_NAME, TankName);
			intent.PutExtra("PositionID", positionId);
			intent.PutExtra("SystemPositionID", systemPositionID);
			intent.PutExtra("PositionGroupID", positionalGroup);
			StartActivity(intent);
		}

		protected override void OnStop()
		{
			base.OnStop();
			// A stop while no foreground process lists this package means the app went to the
			// background, so the next OnResume keeps the current state instead of reloading.
			if (isAppIsInBackground(this.ApplicationContext))
			{
				appEnteredBackground = true;
			}
		}
		/// <summary>
		/// Starts from "in background" and clears it if any foreground process lists this package.
		/// A null process list therefore counts as background.
		/// </summary>
		bool isAppIsInBackground(Context context)
		{
			bool isInBackground = true;
			var am = (ActivityManager)context.GetSystemService(ActivityService);
			var runningProcesses = am.RunningAppProcesses;
			if (runningProcesses != null)
			{
				foreach (var processInfo in runningProcesses)
				{
					if (processInfo.Importance == Android.App.Importance.Foreground)
					{
						foreach (var activeProcess in processInfo.PkgList)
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

		protected override void OnDestroy()
		{
			if (progressDialogView != null)
			{
				progressDialogView.Dismiss();
			}
			// Clears the loaded data, including the static selection shared across instances.
			workStepProgress = null;
			lLVTankBO = null;
			tankArrangement = null;
			multizoneBOs = null;
			this.Dispose(false);
			base.OnDestroy();
		}
	}
}
