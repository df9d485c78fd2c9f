/*
 * Shows one position group's tanks as a grid map, with optional aft and fore peak tanks beside it,
 * and lets the user zoom into the map or open a tank's detail screen. On each resume that is not a
 * return from the camera menu, the tank map and progress load on a background thread. The grid
 * size is then worked out, every tank is drawn as a two-colour cell, and the normal map is copied
 * into a small indicator image. The grid is drawn again through the global layout listener once
 * layout has given it a real size. Double taps switch between the normal map and a scrollable
 * zoomed copy, whose scroll position moves a rectangle over the indicator. Single taps on a tank,
 * or on the aft or fore peak image, store ids in DataFlowClass and start a tank activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sitemaster.Utility;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Droid.Utils;
using Android.Content;
using Google.Android.Material.Navigation;
using Plugin.Connectivity;
using Android.Util;
using AndroidX.Core.View;
using AndroidX.Core.Widget;
using AndroidX.DrawerLayout.Widget;
using static Sitemaster.Models.TankMapHLVBO;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Portrait-only activity that is not the launcher. Besides its own lifecycle it is the global
    /// layout listener for both grids, and the GestureListenerInterface target that receives long
    /// presses on tank cells.
    /// </summary>
    [Activity(Label = "CargoHoldMPHLVActivity", MainLauncher = false, Theme = "@style/PopMenuTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CargoHoldMPHLVActivity : BaseActivity, ViewTreeObserver.IOnGlobalLayoutListener, GestureListenerInterface
    {
        /// <summary>
        /// Read from the intent in OnCreate. The values SPLSW, SPSDW and SPUSW make
        /// SettingRowColumnCount push row 2 tanks down to row 4 and fill rows 2 and 3 with empty
        /// placeholder cells.
        /// </summary>
        public string ReferenceCode = "";
        private NavigationView hamburgernav_view;
        private HLV_LLVController hLV_LLVController;
        /// <summary>
        /// Raw map rows from the controller, including any aft and fore peak entries. The grid
        /// size, the merged-tank column lookup and the aft/fore selection all read this list, not
        /// the filtered one.
        /// </summary>
        public List<TankMapHLVBO> lstTankMapHLV = new List<TankMapHLVBO>();
        public static string HEADER_TITLE { get; set; } = "HEADER_TITLE";
        public static string SUB_HEADER_TITLE { get; set; } = "SUB_HEADER_TITLE";
        /// <summary>
        /// Both grids are filled by the same SetCargoHoldImage, which reads each grid's current
        /// Width and Height, so each grid has to be laid out before its cells get a size.
        /// </summary>
        private GridLayout normalGridCargoHoldView;
        private GridLayout ZoomedGridCargoHoldView;
        private LinearLayout normalImage;
        private LinearLayout zoomedImage;
        private RelativeLayout cargoHoldLayout;
        /// <summary>
        /// True while the zoomed copy is shown. OnGlobalLayout uses it to pick which grid to
        /// rebuild, and the back button uses it to leave zoom before leaving the screen.
        /// </summary>
        private bool isZoomed;
        /// <summary>
        /// Rows that are actually drawn: entries of lstTankMapHLV with a non-empty TankName, plus
        /// any EMPTY placeholders. Each cell's Tag is an index into this list, so it must not be
        /// reordered or rebuilt while cells exist.
        /// </summary>
        public List<Models.TankMapHLVBO> lstTankMapHLVMain = new List<Models.TankMapHLVBO>();
        /// <summary>
        /// Largest Row and largest Col in the map. Row positions a cell along the grid's columns
        /// and Col along its rows, so rowCount becomes the grid's ColumnCount and colCount becomes
        /// its RowCount.
        /// </summary>
        private int rowCount, colCount;
        /// <summary>
        /// Read as a long from the intent extra "PositionalGroupName" and passed to the controller
        /// as the group filter.
        /// </summary>
        long positionalGroup;
        long positionId;
        string positionalName;
        /// <summary>
        /// Intent flags telling whether the aft and fore peak images take part. Only when one of
        /// them is set are the aft/fore tap handlers attached, and only then does setAftForePeak
        /// draw into that side.
        /// </summary>
        bool isAFT;
        bool isFPT;
        /// <summary>
        /// Position ids of the fore and aft peak tanks. They are added to the controller's position
        /// filter and used to pick those tanks' rows out of lstTankMapHLV.
        /// </summary>
        long FPTPositionId;
        long APTPositionId;
        private RelativeLayout _aftLayout, _fptLayout, _aftZoomLayout, _fptZoomLayout;
        private Button cargoHoldProgressbtn, informationbtn;
        private ImageView aftImage, aftZoomImage, fptImage, fptZoomImage;
        private ScrollView zoomScrollview;
        private TextView aftText, fptText, aftProgPercent, aftPrevPercent, fptProgPercent, fptPrevPercent, aftZoomText, fptZoomText, aftZoomProgPercent, aftZoomPrevPercent, fptZoomProgPercent, fptZoomPrevPercent;
        private GestureDetector detector;
        /// <summary>
        /// Aft or fore peak tank chosen by the last touch on its image. A confirmed single tap
        /// opens it.
        /// </summary>
        private TankMapHLVBO selectedTank;
        /// <summary>
        /// isTapped lets a confirmed single tap on the aft or fore peak image start only one
        /// activity. OnResume clears it again when it refreshes the screen.
        /// </summary>
        private bool ismMMenuDrawerOpened, isTapped;
        /// <summary>
        /// Set by whichever peak image was last touched, so the shared double-tap handler knows
        /// which image to zoom around. The handler clears it afterwards.
        /// </summary>
        private bool isAFTSelected, isFPTSelected;

        //Progress
        public Task<List<BELRANIXProgressBO>> workStepProgress;

        /// <summary>
        /// The plain indicator set is used when the chosen progress value is 0 or 100, the "2" sets
        /// when it is anywhere else. The Zoom variants repeat the same state on the zoomed copy.
        /// </summary>
        private TextView exclamation, exclamationAFT, exclamationZoom, exclamationAFTZoom;
        private ImageView obligation, obligationAFT, obligationZoom, obligationAFTZoom;
        private TextView exclamation2, exclamationAFT2, exclamationZoom2, exclamationAFTZoom2;
        private ImageView obligation2, obligationAFT2, obligationZoom2, obligationAFTZoom2;
        ProgressDialogViews progressView;
        /// <summary>
        /// Last decoded watermark bitmap. ApplyWaterMarks overwrites it for each cancelled or
        /// deleted tank before tiling it.
        /// </summary>
        private Bitmap waterMark;
        DrawerLayout mMenuDrawer;
        private ImageView imageViewIndicator;
        private RelativeLayout indicatorLayout;
        private View motionIndicator;
        /// <summary>
        /// Intent extra naming the screen that opened this one. Only the value
        /// "DDLPositionListAdapter" changes what the back button does.
        /// </summary>
        private string ParentActivity;

        #region Import refresh 
        /// <summary>
        /// Reads every intent extra into fields before any view or gesture code uses them. Data is
        /// not loaded here: OnResume does that, and OnResume always follows OnCreate.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Cleared before anything else, so the first OnResume reloads data instead of taking
            // the camera-menu early exit.
            CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cargoHoldMPHLV);
            //Intent values
            positionalGroup = Intent.GetLongExtra("PositionalGroupName", 0);
            // Group code. SPGCH and SPGCT choose the cargo hold or cargo tank path in loading,
            // titles and navigation. Any other value is handled as a ballast group.
            positionalName = Intent.GetStringExtra("PositionalGroupCode");
            positionId = Intent.GetLongExtra("PositionId", 0);
            ReferenceCode = Intent.GetStringExtra("ReferenceCode");
            isAFT = Intent.GetBooleanExtra("isAFT", false);
            isFPT = Intent.GetBooleanExtra("isFPT", false);
            APTPositionId = Intent.GetLongExtra("APTPositionId", 0);
            FPTPositionId = Intent.GetLongExtra("FPTPositionId", 0);

            // May be null. OnBackPress compares it through a null check.
            ParentActivity = Intent.GetStringExtra("ParentActivity");

            //Initialization
            hLV_LLVController = new HLV_LLVController(this);
            // One progress dialog for the activity's lifetime. LoadDataAsync shows and dismisses
            // it, and OnDestroy dismisses it if it is still up.
            progressView = new ProgressDialogViews(this);

            // Has to run first, because the gesture and click handlers below attach to the views
            // it looks up.
            FindAllViews();
            DoubleTapGesture();
            // The peak image touch handlers exist only for screens that show at least one of the
            // two peaks.
            if (isAFT || isFPT)
            {
                DoubleTapGestureAPTFPT();
            }
            Initialize();
            SetHeaderTitle();
        }

        /// <summary>
        /// Unless the camera menu asked to skip the refresh, resets the screen to the unzoomed map
        /// and reloads everything.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (!CameraMenuActivity.cancelUpdateOnCameraMenuClose)
            {
                normalImage.Visibility = ViewStates.Visible;
                zoomedImage.Visibility = ViewStates.Gone;
                informationbtn.Visibility = ViewStates.Visible;
                indicatorLayout.Visibility = ViewStates.Visible;
                motionIndicator.Visibility = ViewStates.Gone;
                isZoomed = false;
                isTapped = false;
                // Drops old cells before the reload, so the rebuilt map never mixes with the
                // previous one.
                normalGridCargoHoldView.RemoveAllViewsInLayout();
                // Async void call that is not awaited. The listener registration below runs while
                // data is still loading, and the load itself ends by drawing the grid.
                LoadDataAsync();
                // Lets OnGlobalLayout redraw the grid once it has been measured, because cell
                // sizes come from the grid's Width and Height. OnGlobalLayout removes the
                // listener, so it acts once per registration.
                normalGridCargoHoldView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            }
            else
            {
                // Skips this one refresh only. Clearing the flag makes the next resume reload as
                // usual.
                CameraMenuActivity.cancelUpdateOnCameraMenuClose = false;
            }

            // Runs on every resume, whether or not the map was refreshed.
            InitializeReminderCount();
        }

        /// <summary>
        /// Loading sequence, all between showing and dismissing the progress dialog. It fetches
        /// data off the UI thread, returns to the UI thread through the plain await, fills the peak
        /// images, sizes and draws the grid, fills the progress drawer and snapshots the indicator.
        /// It is async void, so an exception is not returned to OnResume.
        /// </summary>
        private async void LoadDataAsync()
        {
            progressView.ShowProgress();
            await PrepareDataAsync();
            if (positionalName != null && (positionalName == "SPGCH" || positionalName == "SPGCT"))
            {
                //In this scenario, for HATCH pipe tunnel, there will not be any fore and aft pipe tunnel, so defaulting it to hide again irrespective of visibility condition
            }
            else
            {
                setAftForePeak();
            }
            // Must come before SetCargoHoldImage, which divides the grid's width and height by
            // rowCount and colCount.
            SettingRowColumnCount();
            // Waits 200 ms before drawing the grid and 300 ms before taking the indicator
            // snapshot, so the snapshot shows the cells just added.
            await Task.Delay(200);
            SetCargoHoldImage(normalGridCargoHoldView);
            NavigationInitialize();
            await Task.Delay(300);
            SetHullIndicatorImage();
            progressView.Dismiss();
        }

        /// <summary>
        /// Runs the database work on a thread-pool thread. ConfigureAwait(false) only affects this
        /// method's own continuation. The caller's await still resumes on the UI thread, where
        /// views may be touched.
        /// </summary>
        private async Task PrepareDataAsync()
        {
            await Task.Run(() =>
            {
                // Cargo holds and cargo tanks pass a null position filter and get the whole group.
                // Other groups ask only for the current position and the two peak positions.
                if (positionalName != null && (positionalName == "SPGCH" || positionalName == "SPGCT"))
                {
                    lstTankMapHLV = hLV_LLVController.GetTankMapHLV(DataFlowClass.ProjectId, positionalGroup, null);
                }
                else
                {
                    lstTankMapHLV = hLV_LLVController.GetTankMapHLV(DataFlowClass.ProjectId, positionalGroup, new List<long?> { positionId, APTPositionId, FPTPositionId });
                }
                // Removes duplicate position ids, keeping first-seen order. For example, [5, 5, 7]
                // becomes [5, 7], so each position's progress is requested once.
                List<long?> posIds = lstTankMapHLV.Select(x => x.PositionId).ToList();
                List<long?> uniquePosIds = new List<long?>();
                if (posIds.Count > 0)
                {
                    foreach (long? id in posIds)
                    {
                        if (!uniquePosIds.Contains(id))
                        {
                            uniquePosIds.Add(id);
                        }
                    }
                }
                // Stores the returned task without awaiting it. NavigationInitialize later passes
                // the task itself to the progress adapter.
                workStepProgress = hLV_LLVController.CalculateProgressforTanksHLVLLV(DataFlowClass.ProjectId, positionalGroup, uniquePosIds);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Coming back from a stopped state relaunches the activity with its own intent, so the
        /// screen is rebuilt from OnCreate and does not keep the old views.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            Finish();
            StartActivity(Intent);
        }

        /// <summary>
        /// Dismisses the dialog so no window stays attached to the finishing activity, then drops
        /// the loaded lists and the progress task.
        /// </summary>
        protected override void OnDestroy()
        {
            if (progressView != null)
            {
                progressView.Dismiss();
            }

            //Clean the temporary data for each session.
            lstTankMapHLV = null;
            workStepProgress = null;
            lstTankMapHLVMain = null;
            Dispose(false);
            base.OnDestroy();
        }

        /// <summary>
        /// Builds the small overview in the indicator panel. It takes the drawing cache of the
        /// normal map, copies that bitmap and shows the copy in imageViewIndicator. If there is no
        /// cache bitmap, the old indicator image stays.
        /// </summary>
        private void SetHullIndicatorImage()
        {
            if (normalImage != null)
            {
                // The drawing cache has to be enabled before GetDrawingCache returns a rendering
                // of the view.
                normalImage.DrawingCacheEnabled = true;
                var viewBitmap = normalImage.GetDrawingCache(true);
                if (viewBitmap != null)
                {
                    using (var viewBitmapCopy = Bitmap.CreateBitmap(viewBitmap))
                    {
                        if (viewBitmapCopy != null)
                        {
                            imageViewIndicator.SetImageBitmap(viewBitmapCopy);
                        }
                    }
                }
            }
        }
        #endregion

        private void SetHeaderTitle()
        {
            string display = "";
            // Picks the toolbar title from the group code: cargo holds and cargo tanks get their
            // own titles, any other code the generic ballast tank title.
            if (positionalName == "SPGCH")
            {
                display = GetString(Resource.String.cargoHolds);
            }
            else if (positionalName == "SPGCT")
            {
                display = GetString(Resource.String.cargoTanks);
            }
            else
            {
                display = GetString(Resource.String.ballastTank);
            }

            // The subtitle comes from the intent extra whose key is the value of SUB_HEADER_TITLE,
            // that is "SUB_HEADER_TITLE".
            string subHeaderTitle = Intent.GetStringExtra(SUB_HEADER_TITLE);
            InitializeToolBar(subHeaderTitle, display);
        }

        /// <summary>
        /// Looks up every view from activity_cargoHoldMPHLV once. It also attaches the scroll
        /// listener that moves the zoom indicator and the button that opens the progress drawer.
        /// </summary>
        private void FindAllViews()
        {
            indicatorLayout = FindViewById<RelativeLayout>(Resource.Id.indicatorLayout);
            imageViewIndicator = FindViewById<ImageView>(Resource.Id.indicatorImageView);
            cargoHoldProgressbtn = FindViewById<Button>(Resource.Id.cargo_hold_btn);
            normalImage = FindViewById<LinearLayout>(Resource.Id.normal_image);
            zoomedImage = FindViewById<LinearLayout>(Resource.Id.zoomed_image);
            cargoHoldLayout = FindViewById<RelativeLayout>(Resource.Id.cargoholdLayout);
            ZoomedGridCargoHoldView = FindViewById<GridLayout>(Resource.Id.gridLayout12);
            normalGridCargoHoldView = FindViewById<GridLayout>(Resource.Id.gridLayout1);
            aftImage = FindViewById<ImageView>(Resource.Id.aft);
            fptImage = FindViewById<ImageView>(Resource.Id.fpt);
            aftZoomImage = FindViewById<ImageView>(Resource.Id.aftzoom);
            fptZoomImage = FindViewById<ImageView>(Resource.Id.fptzoom);
            motionIndicator = FindViewById<View>(Resource.Id.motion_indicator);
            mMenuDrawer = FindViewById<DrawerLayout>(Resource.Id.main_content);
            _aftLayout = FindViewById<RelativeLayout>(Resource.Id.aftlayout);
            _fptLayout = FindViewById<RelativeLayout>(Resource.Id.fptlayout);
            _aftZoomLayout = FindViewById<RelativeLayout>(Resource.Id.aftzoomlayout);
            _fptZoomLayout = FindViewById<RelativeLayout>(Resource.Id.fptzoomlayout);
            aftText = FindViewById<TextView>(Resource.Id.aftText);
            fptText = FindViewById<TextView>(Resource.Id.fptText);
            aftPrevPercent = FindViewById<TextView>(Resource.Id.aftPrevPercent);
            fptPrevPercent = FindViewById<TextView>(Resource.Id.fptPrevPercent);
            aftProgPercent = FindViewById<TextView>(Resource.Id.aftProgPercent);
            fptProgPercent = FindViewById<TextView>(Resource.Id.fptProgPercent);
            aftZoomText = FindViewById<TextView>(Resource.Id.aftzoomText);
            fptZoomText = FindViewById<TextView>(Resource.Id.fptzoomText);
            aftZoomPrevPercent = FindViewById<TextView>(Resource.Id.aftzoomPrevPercent);
            fptZoomPrevPercent = FindViewById<TextView>(Resource.Id.fptzoomPrevPercent);
            aftZoomProgPercent = FindViewById<TextView>(Resource.Id.aftzoomProgPercent);
            fptZoomProgPercent = FindViewById<TextView>(Resource.Id.fptzoomProgPercent);
            exclamation = FindViewById<TextView>(Resource.Id.exclamation);
            obligation = FindViewById<ImageView>(Resource.Id.obligation);
            exclamationAFT = FindViewById<TextView>(Resource.Id.exclamationAFT);
            obligationAFT = FindViewById<ImageView>(Resource.Id.obligationAFT);
            exclamationZoom = FindViewById<TextView>(Resource.Id.exclamationZoom);
            obligationZoom = FindViewById<ImageView>(Resource.Id.obligationZoom);
            exclamationAFTZoom = FindViewById<TextView>(Resource.Id.exclamationAFTZoom);
            obligationAFTZoom = FindViewById<ImageView>(Resource.Id.obligationAFTZoom);
            exclamation2 = FindViewById<TextView>(Resource.Id.exclamation2);
            obligation2 = FindViewById<ImageView>(Resource.Id.obligation2);
            exclamationAFT2 = FindViewById<TextView>(Resource.Id.exclamationAFT2);
            obligationAFT2 = FindViewById<ImageView>(Resource.Id.obligationAFT2);
            exclamationZoom2 = FindViewById<TextView>(Resource.Id.exclamationZoom2);
            obligationZoom2 = FindViewById<ImageView>(Resource.Id.obligationZoom2);
            exclamationAFTZoom2 = FindViewById<TextView>(Resource.Id.exclamationAFTZoom2);
            obligationAFTZoom2 = FindViewById<ImageView>(Resource.Id.obligationAFTZoom2);

            hamburgernav_view = FindViewById<NavigationView>(Resource.Id.hamburgernav_view);
            informationbtn = FindViewById<Button>(Resource.Id.information_btn);
            zoomScrollview = FindViewById<ScrollView>(Resource.Id.zoomScrollview);
            // Every scroll of the zoomed copy moves the indicator rectangle through zoomVertical.
            zoomScrollview.ScrollChange += ZoomScrollview_ScrollChange;
            cargoHoldProgressbtn.Click += OnclickOfProgressButton;
        }

        /// <summary>
        /// Builds lstTankMapHLVMain and the grid size. Nothing changes when the map is empty, so
        /// rowCount and colCount keep their earlier values, which start at zero.
        /// </summary>
        private void SettingRowColumnCount()
        {
            if (lstTankMapHLV.Count > 0)
            {
                lstTankMapHLVMain = new List<TankMapHLVBO>();
                foreach (var item in lstTankMapHLV)
                {
                    // Rows with an empty name are not drawn, but they still count toward the
                    // maximum Row and Col below.
                    if (item.TankName.Length > 0)
                    {
                        lstTankMapHLVMain.Add(item);
                    }
                }
                // Taken over lstTankMapHLV, so the aft and fore peak rows also count toward the
                // grid size.
                rowCount = lstTankMapHLV.Max(row => row.Row);
                colCount = lstTankMapHLV.Max(col => col.Col);
                // For these reference codes, existing row 2 tanks move to row 4, and rows 2 and 3
                // are filled with placeholder cells.
                if (ReferenceCode == "SPLSW" || ReferenceCode == "SPSDW" ||  ReferenceCode == "SPUSW")
                {
                    foreach (TankMapHLVBO tankmap in lstTankMapHLVMain)
                    {
                        if (tankmap.Row == 2)
                        {
                            tankmap.Row = 4;
                        }
                    }
                    // Adds colCount placeholders to row 2 and then colCount to row 3. With
                    // colCount 3 it adds cells at (2,1), (2,2), (2,3). At cnt 3, i becomes 3 and j
                    // resets to 0, then the loop's j++ makes it 1, giving (3,1), (3,2), (3,3).
                    for (int i = 2, j = 1, cnt = 1; cnt <= (colCount * 2); cnt++, j++)
                    {
                        TankMapHLVBO tankMapBO = new TankMapHLVBO();
                        tankMapBO.Row = i;
                        tankMapBO.Col = j;
                        tankMapBO.Rspan = 1;
                        tankMapBO.Cspan = 1;
                        tankMapBO.Hide = false;
                        tankMapBO.TankName = "EMPTY";
                        lstTankMapHLVMain.Add(tankMapBO);
                        if (cnt == colCount)
                        {
                            i++;
                            j = 0;
                        }
                    }
                    // Taken again over lstTankMapHLV. That list holds the same objects that were
                    // moved to row 4, so rowCount grows to cover them. The placeholders live only
                    // in lstTankMapHLVMain.
                    rowCount = lstTankMapHLV.Max(row => row.Row);
                    colCount = lstTankMapHLV.Max(col => col.Col);
                }
            }
        }
        #region Import refresh
        #region Button listeners      
        /// <summary>
        /// Opens the progress drawer from the end edge without animation. The flag makes the back
        /// button close the drawer first.
        /// </summary>
        private void OnclickOfProgressButton(object sender, EventArgs e)
        {
            ismMMenuDrawerOpened = true;
            mMenuDrawer.OpenDrawer(GravityCompat.End, false);
        }

        /// <summary>
        /// Rebuilds one grid with a cell for each entry of lstTankMapHLVMain. Each cell is a
        /// flipped FrameLayout that holds a bordered TextView. The cell's background, text and
        /// enabled state depend on the entry. Each cell also gets a double tap that zooms and a
        /// single tap that opens the tank, and is sized from the grid's current pixel size. When
        /// the map is not zoomed, it refreshes the indicator snapshot afterwards.
        /// </summary>
        private async void SetCargoHoldImage(GridLayout gridLayoutCurrent)
        {
            // With no data the grid is not touched, and only the indicator refresh at the end
            // runs.
            if (lstTankMapHLV != null && lstTankMapHLV.Count > 0)
            {
                gridLayoutCurrent.RemoveAllViewsInLayout();
                // The axes are crossed on purpose to match the layout specs below: the model's Row
                // picks the grid column and the model's Col picks the grid row.
                gridLayoutCurrent.ColumnCount = rowCount;
                gridLayoutCurrent.RowCount = colCount;
                for (int i = 0; i < lstTankMapHLVMain.Count; i++)
                {
                    FrameLayout frameLayout = new FrameLayout(this);
                    FrameLayout.LayoutParams frameLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                    frameLayout.LayoutParameters = frameLayoutParams;
                    // Each cell is turned 180 degrees about its horizontal axis.
                    frameLayout.RotationX = 180;

                    TextView newText = new TextView(this);
                    newText.Gravity = GravityFlags.Center;
                    newText.SetTextColor(Color.Black);
                    newText.TextSize = 14;
                    newText.LayoutParameters = frameLayoutParams;
                    newText.SetBackgroundResource(Resource.Drawable.border);
                    frameLayout.AddView(newText);

                    newText.Tag = i; // Use it to do correlation with original model

                    var width = gridLayoutCurrent.Width;

                    // Placeholder cells are transparent and disabled, so they only take up space.
                    if (lstTankMapHLVMain[(int)newText.Tag].TankName == "EMPTY")
                    {
                        frameLayout.SetBackgroundColor(Color.Transparent);
                        newText.Background = null;
                        newText.Enabled = false;
                    }
                    else if (!lstTankMapHLVMain[(int)newText.Tag].Hide)
                    {
                        newText.Text = lstTankMapHLVMain[(int)newText.Tag].TankName;
                        newText.SetTextColor(Color.Black);
                        // Only tanks with a system position get the two-colour progress background
                        // and white text. Tanks without one get the plain tank drawable and are
                        // disabled.
                        if (lstTankMapHLVMain[(int)newText.Tag].SystemPositionsId != null)
                        {
                            // Measure(0, 0) asks for the text's natural size without limits. Those
                            // measured sizes are passed to ApplyColor.
                            newText.Measure(0, 0);
                            ApplyColor(lstTankMapHLVMain[(int)newText.Tag], newText.MeasuredWidth, newText.MeasuredHeight, frameLayout);
                            // Check if the tank is Deleted or Cancelled and apply water marks
                            if(lstTankMapHLVMain[(int)newText.Tag].SSSysPosIsDeleted|| lstTankMapHLVMain[(int)newText.Tag].SSSysPosIsCancelled)
                                {
                                    // Cancelled or deleted tanks get the tiled watermark on the
                                    // text view, over the colour background of the frame.
                                    ApplyWaterMarks(lstTankMapHLVMain[(int)newText.Tag],null,newText);
                                }

                               
                                newText.Enabled = true;
                                newText.SetTextColor(Color.White);
                        }
                        else
                        {
                            frameLayout.SetBackgroundResource(Resource.Drawable.normalTankColor);
                            newText.Enabled = false;
                            newText.SetTextColor(Color.Black);
                        }
                    }
                    else
                    {
                        // Entries marked Hide still show their name, on plain white, and are
                        // disabled.
                        newText.Text = lstTankMapHLVMain[(int)newText.Tag].TankName;
                        frameLayout.SetBackgroundColor(Color.White);
                        newText.SetTextColor(Color.Black);
                        newText.Enabled = false;
                    }

                    // Grid row for the cell. A merged tank spanning more than one Col takes the
                    // Col of the first id in MergedId.
                    int tankColumn;
                    //Adressing merge for tanks
                    if (lstTankMapHLVMain[i].Merged == true && lstTankMapHLVMain[i].Cspan > 1)
                    {
                        //Get ids as list 
                        var ids = lstTankMapHLVMain[i].MergedId.Split(',').Select(int.Parse).ToList();
                        // MergedId is a comma list of ids, each used minus one as an index into
                        // lstTankMapHLV. For "3,4" the column comes from lstTankMapHLV[2].Col.
                        tankColumn = (int)lstTankMapHLV[ids[0] - 1].Col;
                    }
                    else
                    {
                        tankColumn = (int)lstTankMapHLVMain[(int)newText.Tag].Col;
                    }


                    /* Tank's double tap gesture on normal cargo hold image */
                    TapGestureListener tapGestureListener = new TapGestureListener();
                    // The listener gets weak references to the cell text and to this activity, so
                    // it does not keep either alive by itself.
                    tapGestureListener.textViewReference = new WeakReference<TextView>(newText);
                    tapGestureListener.gestureReference = new WeakReference<GestureListenerInterface>(this);
                    GestureDetector gesture = new GestureDetector(this, tapGestureListener);
                    // A double tap on a tank zooms around that tank. Its coordinates are relative
                    // to the text view, so showOrHideZoom converts them.
                    gesture.DoubleTap += (sender, e) =>
                    {
                        showOrHideZoom(newText, false, e);
                    };
                    // Every touch on the cell is forwarded to that cell's own detector.
                    newText.Touch += (sender, e) =>
                    {
                        gesture.OnTouchEvent(e.Event);
                    };

                    /* Tank's single tap gesture on normal cargo hold image */
                    gesture.SingleTapConfirmed += (sender, e) =>
                    {
                        // A tap does nothing on a tank without a system position.
                        if (lstTankMapHLVMain[(int)newText.Tag].SystemPositionsId != null)
                        {
                            // Loaded before the LLV check but used only after it, to choose the
                            // activity. The cast needs PositionGroupId to be set.
                            var referenceCode = DataContainer.baseController.GetReferenceCodeModel((long)lstTankMapHLVMain[(int)newText.Tag].PositionGroupId);

                            Intent intent;
                            // A tank without an LLV shows a localized error and opens nothing.
                            if (lstTankMapHLVMain[(int)newText.Tag].LLVId == null)
                            {
                                DialogViews dialogViews = new DialogViews(this);
                                string message = Utility.GetLocalizedString(this, "Please assign the LLV for the selected tank in Property Maps Module ");
                                dialogViews.ShowError(message, false);
                                return;
                            }
                            // Ballast group tanks open LLVBallastTankActivity. Every other group
                            // opens LLVFlatBottomTankActivity.
                            if (referenceCode.ReferenceCode.Equals("SPGBT"))
                            {
                                intent = new Intent(this, typeof(LLVBallastTankActivity));
                            }
                            else
                            {
                                intent = new Intent(this, typeof(LLVFlatBottomTankActivity));
                            }
                            intent.PutExtra("PositionID", (long)lstTankMapHLVMain[(int)newText.Tag].PositionId);
                            intent.PutExtra("SystemPositionID", (long)lstTankMapHLVMain[(int)newText.Tag].SystemPositionsId);
                            intent.PutExtra("PositionGroupID", (long)lstTankMapHLVMain[(int)newText.Tag].PositionGroupId);
                            intent.PutExtra("PositionalGroupCode", positionalName);
                            intent.PutExtra("TankName", lstTankMapHLVMain[(int)newText.Tag].TankName);
                            // The same ids also go into the static DataFlowClass fields that later
                            // screens read. The casts need PositionId and SystemPositionsId to be
                            // set.
                            DataFlowClass.PositionId = (long)lstTankMapHLVMain[(int)newText.Tag].PositionId;
                            DataFlowClass.SystemId = (long)lstTankMapHLVMain[(int)newText.Tag].SystemPositionsId;
                            DataFlowClass.TankId = lstTankMapHLVMain[(int)newText.Tag].TankId;
                            StartActivity(intent);
                        }
                    };

                    GridLayout.LayoutParams param = new GridLayout.LayoutParams();
                    param.SetGravity(GravityFlags.Center);
                    // Integer division by the grid's pixel size, then multiplied by the span. A
                    // grid 900 by 600 with rowCount 3 and colCount 4 gives a cell with Rspan 1 and
                    // Cspan 2 a width of 300 and a height of 600 / 4 * 2 = 300. Before layout the
                    // size is 0, which is why OnGlobalLayout draws again.
                    param.Height = gridLayoutCurrent.Height / colCount * lstTankMapHLVMain[i].Cspan;
                    param.Width = gridLayoutCurrent.Width / rowCount * lstTankMapHLVMain[i].Rspan;

                    // Specs are zero-based. A tank at Row 2 with Rspan 1 starts in grid column 1,
                    // and its grid row starts at tankColumn - 1. Both take weight 1.
                    param.ColumnSpec = GridLayout.InvokeSpec((int)lstTankMapHLVMain[(int)newText.Tag].Row - 1, lstTankMapHLVMain[i].Rspan, 1f);
                    param.RowSpec = GridLayout.InvokeSpec(tankColumn - 1, lstTankMapHLVMain[i].Cspan, 1f);
                    frameLayout.LayoutParameters = param;
                    gridLayoutCurrent.AddView(frameLayout);
                }
            }
            // The snapshot is taken only for the normal map, 500 ms after the cells are added, so
            // the new cells appear in it.
            if (!isZoomed)
            {
                await Task.Delay(500);
                SetHullIndicatorImage();
            }
          
        }

        /// <summary>
        /// Paints a square split along its diagonal. The top-left triangle takes CssClassCode and
        /// the bottom-right triangle takes PrevTaskColor, each as a hex colour after "#", with
        /// #c3c3c3 when a code is empty or the tank is null. With a frame it draws into a new 80 by
        /// 80 bitmap that the frame stretches as its background. Without one it draws into
        /// popUpBitmap and puts it on popUpImage.
        /// </summary>
        private void ApplyColor(TankMapHLVBO tankMapHLVBO, int width, int height, FrameLayout frame = null, ImageView popUpImage = null, Bitmap popUpBitmap = null)
        {
            //common backgroung logic
            Bitmap imageBitmap = null;
            // Grey is the default for both halves, so a null tank, as used for an unmatched peak
            // tank, draws as all grey.
            Android.Graphics.Color topTriangleColor = Color.ParseColor("#c3c3c3");
            Android.Graphics.Color bottomTriangleColor = Color.ParseColor("#c3c3c3");
            if (tankMapHLVBO != null)
            {
                if (tankMapHLVBO.CssClassCode != null && tankMapHLVBO.CssClassCode.Trim().Length > 0)
                {
                    // Color.ParseColor throws for text that is not a colour it recognises.
                    topTriangleColor = Color.ParseColor("#" + tankMapHLVBO.CssClassCode.ToString());
                }
                if (tankMapHLVBO.PrevTaskColor != null && tankMapHLVBO.PrevTaskColor.Trim().Length > 0)
                {
                    bottomTriangleColor = Android.Graphics.Color.ParseColor("#" + tankMapHLVBO.PrevTaskColor.ToString());
                }
                else
                {
                    bottomTriangleColor = Android.Graphics.Color.ParseColor("#c3c3c3");
                }
            }

            if (frame != null)
            {
                // RGB_565 has no alpha, so the painted square is fully opaque.
                imageBitmap = Bitmap.CreateBitmap(80, 80, Bitmap.Config.Rgb565);
            }
            else
            {
                imageBitmap = popUpBitmap;
            }
            Canvas tempCanvas = new Canvas(imageBitmap);

            // Declaring LeftTop, LeftBottom, RightTop, RightBottom points of Bitmap  
            Point[] points = new Point[4];
            // Corners of the bitmap in order: top-left, bottom-left, top-right, bottom-right. Both
            // triangles share the diagonal from bottom-left to top-right.
            points[0] = new Point(0, 0);
            points[1] = new Point(0, imageBitmap.Height);
            points[2] = new Point(imageBitmap.Width, 0);
            points[3] = new Point(imageBitmap.Width, imageBitmap.Height);

            Android.Graphics.Paint mpaint = new Android.Graphics.Paint();
            mpaint.Color = topTriangleColor;

            mpaint.SetStyle(Android.Graphics.Paint.Style.Fill);  //top triangle of Bitmap 
            Android.Graphics.Path path1 = new Android.Graphics.Path();
            // Top-left triangle through top-left, bottom-left and top-right.
            path1.MoveTo(points[0].X, points[0].Y);  //Leftbottom  
            path1.LineTo(points[1].X, points[1].Y);
            path1.LineTo(points[2].X, points[2].Y); //Right Top 
            tempCanvas.DrawPath(path1, mpaint);

            Android.Graphics.Paint bpaint = new Android.Graphics.Paint();
            bpaint.Color = bottomTriangleColor;
            bpaint.SetStyle(Android.Graphics.Paint.Style.Fill);  //bottom triangle of Bitmap 
            Android.Graphics.Path path2 = new Android.Graphics.Path();
            // Bottom-right triangle through bottom-left, top-right and bottom-right. Together the
            // two triangles cover the whole bitmap.
            path2.MoveTo(points[1].X, points[1].Y); //Leftbottom  
            path2.LineTo(points[2].X, points[2].Y);  //Right top 
            path2.LineTo(points[3].X, points[3].Y);  //Right Bottom 
            tempCanvas.DrawPath(path2, bpaint);

            Drawable drawable = new BitmapDrawable(Resources, imageBitmap);
            // Exactly one of frame and popUpImage is expected. The frame wins when both are given.
            if (frame != null)
            {
                frame.SetBackgroundDrawable(drawable);
            }
            else
            {
                popUpImage.SetBackgroundDrawable(drawable);
            }
        }

        /* Tank's double tap gesture on normal cargo hold image */
        private void DoubleTapGesture()
        {
            // One detector takes touches from the outer layout and from both the normal and zoomed
            // maps, so a double tap anywhere on them switches zoom. isNormalImage is true, so the
            // tap point is used without conversion.
            GestureDetector gesture = new GestureDetector(this, new GestureListener());
            gesture.DoubleTap += (sender, e) =>
            {
                showOrHideZoom(normalImage, true, e);
            };
            // Only the double tap does something here. The cells have their own detectors for taps
            // on tanks.
            cargoHoldLayout.Touch += (sender, e) =>
            {
                gesture.OnTouchEvent(e.Event);
            };
            normalImage.Touch += (sender, e) =>
            {
                gesture.OnTouchEvent(e.Event);
            };
            zoomedImage.Touch += (sender, e) =>
            {
                gesture.OnTouchEvent(e.Event);
            };
        }
        #endregion

        /// <summary>
        /// One detector serves all four peak images. Each touch handler first records which peak
        /// was touched and then forwards the event, so the handlers below see the right selection.
        /// </summary>
        private void DoubleTapGestureAPTFPT()
        {

            GestureDetector gestureAPT = new GestureDetector(this, new GestureListener());
            gestureAPT.DoubleTap += (sender, e) =>
            {
                // Zooms around the selected peak image and clears the selection. The aft and fore
                // flags are never set together.
                if (isAFTSelected)
                {
                    showOrHideZoom(aftImage, false, e);
                    isAFTSelected = false;

                }
                if (isFPTSelected)
                {
                    showOrHideZoom(fptImage, false, e);
                    isFPTSelected = false;
                }
            };

            // A confirmed single tap opens selectedTank. isTapped lets this happen only once until
            // the next refresh.
            gestureAPT.SingleTapConfirmed += Detector_SingleTapConfirmed;

            // Touching the normal or the zoomed fore peak image selects the first row marked
            // IsFPT. The aft images do the same for IsAPT.
            fptImage.Touch += (sender, e) =>
            {
                FptImage_Touch();
                gestureAPT.OnTouchEvent(e.Event);
            };

            fptZoomImage.Touch += (sender, e) =>
            {
                FptImage_Touch();
                gestureAPT.OnTouchEvent(e.Event);
            };

            aftImage.Touch += (sender, e) =>
            {
                AftImage_Touch();
                gestureAPT.OnTouchEvent(e.Event);
            };

            aftZoomImage.Touch += (sender, e) =>
            {
                AftImage_Touch();
                gestureAPT.OnTouchEvent(e.Event);
            };
        }

        /// <summary>
        /// selectedTank is null when no row is marked IsFPT, and then a tap opens nothing.
        /// </summary>
        private void FptImage_Touch()
        {
            isFPTSelected = true;
            isAFTSelected = false;
            selectedTank = lstTankMapHLV.FirstOrDefault(arg => arg.IsFPT);
        }

        private void AftImage_Touch()
        {
            isAFTSelected = true;
            isFPTSelected = false;
            selectedTank = lstTankMapHLV.FirstOrDefault(arg => arg.IsAPT);
        }

        /// <summary>
        /// Switches zoom. Going in shows the zoomed copy, rebuilds its cells, scrolls so the tapped
        /// height is centred, and then sizes the indicator rectangle. Going out restores the normal
        /// map.
        /// </summary>
        private async void showOrHideZoom(View view, bool isNormalImage, GestureDetector.DoubleTapEventArgs e)
        {
            if (!isZoomed)
            {
                // The snapshot is taken while the normal map is still visible, just before it is
                // hidden.
                SetHullIndicatorImage();
                indicatorLayout.Visibility = ViewStates.Visible;
                // The normal map becomes Invisible, not Gone, so it keeps its size. The tap
                // mapping below divides by its height.
                normalImage.Visibility = ViewStates.Invisible;
                zoomedImage.Visibility = ViewStates.Visible;
                motionIndicator.Visibility = ViewStates.Visible;
                isZoomed = true;
                informationbtn.Visibility = ViewStates.Gone;
                // Cells are drawn now with the current size, and again by OnGlobalLayout once the
                // zoomed grid has been laid out.
                SetCargoHoldImage(ZoomedGridCargoHoldView);
                ZoomedGridCargoHoldView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
                // Yields to the UI loop once before reading sizes, so the visibility changes can
                // take effect.
                await Task.Delay(1);
                var motionEvent = e.Event;
                float x = motionEvent.GetX();
                float y = motionEvent.GetY();
                var point = new Point((int)x, (int)y);
                // Taps on a tank cell or a peak image are relative to that view, so they are
                // converted into the normal map's coordinates first.
                if (!isNormalImage)
                    point = convertPoint(point, view, normalImage);
                y = point.Y;

                // Scales the tap height from the normal map to the zoomed copy. With a normal
                // height of 1000, a zoomed height of 3000 and y of 400, the target is 1200.
                int scrollToPosition = (int)(zoomedImage.Height * y / normalImage.Height);
                // Subtracts half the scroll view's height to centre the target, but never goes
                // below 0. An 800-pixel-high scroll view turns 1200 into 800.
                scrollToPosition = Math.Max(0, scrollToPosition - zoomScrollview.Height / 2);
                zoomScrollview.ScrollY = scrollToPosition;
                await Task.Delay(500);
                // Run after 500 ms so the indicator uses the new scroll position and laid-out
                // sizes.
                zoomVertical();
            }
            else
            {
                // Same return to the normal map as the back button performs.
                informationbtn.Visibility = ViewStates.Visible;
                motionIndicator.Visibility = ViewStates.Gone;
                normalImage.Visibility = ViewStates.Visible;
                zoomedImage.Visibility = ViewStates.Gone;
                isZoomed = false;
            }
        }

        private void ZoomScrollview_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            zoomVertical();
        }

        /// <summary>
        /// Draws the part of the zoomed copy that is visible as a rectangle on the indicator.
        /// Scroll offset and viewport size are scaled by the ratio of the indicator height to the
        /// zoomed height.
        /// </summary>
        private void zoomVertical()
        {
            // Float division, so ratios below 1 are kept. An indicator 300 high over a zoomed copy
            // 3000 high gives 0.1.
            float heightRatio = (float)indicatorLayout.Height / zoomedImage.Height;
            float widthRatio = (float)indicatorLayout.Height / zoomedImage.Width;
            // A ScrollY of 800 with ratio 0.1 puts the rectangle's top 80 pixels down the
            // indicator.
            float temp = zoomScrollview.ScrollY * heightRatio;
            motionIndicator.SetY(temp);
            //Set indicator due to vertical scroll
            float motionIndicatorHeight = zoomScrollview.Height * heightRatio;
            float motionIndicatorWidth = zoomScrollview.Width * widthRatio;
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)motionIndicator.LayoutParameters;
            layoutParams.Height = (int)motionIndicatorHeight;
            layoutParams.Width = (int)motionIndicatorWidth;
            motionIndicator.LayoutParameters = layoutParams;
        }

        #region Navigation
        /// <summary>
        /// Sets up the progress drawer: a three-column grid of progress items and a close button.
        /// It runs at the end of every load.
        /// </summary>
        private void NavigationInitialize()
        {
            RecyclerView recyclerView = hamburgernav_view.FindViewById<RecyclerView>(Resource.Id.progress_recView);
            GridLayoutManager mLayoutManager = new GridLayoutManager(this, 3);
            recyclerView.SetLayoutManager(mLayoutManager);

            Button bt_cancel = hamburgernav_view.FindViewById<Button>(Resource.Id.bt_close);

            // No adapter is set when the progress task is missing.
            if (workStepProgress != null)
            {
                CargoHoldMPProgressAdapter adapter = new CargoHoldMPProgressAdapter(workStepProgress);
                recyclerView.SetAdapter(adapter);
            }

            // Closing the drawer clears the flag, so the back button does not try to close it
            // again.
            bt_cancel.Click += (a, b) =>
            {
                ismMMenuDrawerOpened = false;
                mMenuDrawer.CloseDrawer(GravityCompat.End);
            };

        }
        #endregion
        #endregion

        #region Toolbar buttons

        /// <summary>
        /// The information button opens the HLV_LLV_PopUpMenu menu, with every item title
        /// recoloured white through a span.
        /// </summary>
        private void Initialize()
        {
            informationbtn.Click += (sender, e) =>
            {
                //Creating the instance of PopupMenu    
                PopupMenu popup = new PopupMenu(this, informationbtn);
                //Inflating the Popup using xml file    
                popup.MenuInflater.Inflate(Resource.Menu.HLV_LLV_PopUpMenu, popup.Menu);
                // Each title is wrapped in a SpannableString with a white foreground span over its
                // full length.
                for (int i = 0; i < popup.Menu.Size(); i++)
                {
                    IMenuItem menuItem = popup.Menu.GetItem(i);
                    SpannableString spanString = new SpannableString(popup.Menu.GetItem(i).ToString());
                    spanString.SetSpan(new ForegroundColorSpan(Color.White), 0, spanString.Length(), 0);
                    menuItem.SetTitle(spanString);
                }
                //Showing the pop up    
                popup.Show();
            };
        }
        #endregion

        /// <summary>
        /// Back is handled in layers: an open progress drawer closes first, then zoom is left, and
        /// only then does the screen go back.
        /// </summary>
        public override void OnBackPress()
        {
            // Checked before zoom, so one press closes only the drawer.
            if (ismMMenuDrawerOpened)
            {
                ismMMenuDrawerOpened = false;
                mMenuDrawer.CloseDrawer(GravityCompat.End);
            }
            else if (isZoomed)
            {
                informationbtn.Visibility = ViewStates.Visible;
                motionIndicator.Visibility = ViewStates.Gone;
                normalImage.Visibility = ViewStates.Visible;
                zoomedImage.Visibility = ViewStates.Gone;
                isZoomed = false;
            }
            else
            {
                // The base handling runs first. When this screen came from DDLPositionListAdapter
                // it then opens the matching list screen with ClearTop, otherwise it finishes.
                base.OnBackPress();
                if (ParentActivity != null && ParentActivity.Equals("DDLPositionListAdapter"))
                {
                    if (positionalName == "SPGCH" || positionalName == "SPGCT")
                    {
                        Intent intent = new Intent(this, typeof(HLVActivity));
                        intent.PutExtra("PositionalGroupCode", positionalName);
                        intent.PutExtra("ParentActivity", ParentActivity);
                        // ClearTop makes a list activity that is already in the back stack come to
                        // the top and clears the activities above it.
                        intent.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);
                    }
                    else
                    {
                        Intent intent = new Intent(this, typeof(BallastTankActivity));
                        intent.PutExtra("PositionalGroupCode", positionalName);
                        intent.PutExtra("ParentActivity", ParentActivity);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);
                    }
                }
                else {
                    Finish();
                }
              
            }
           
        }

        /// <summary>
        /// Fills the aft and fore peak images for the screens that show them. A matching row gets
        /// labels, percentages, warning icons, a two-colour layer and, when cancelled or deleted, a
        /// watermark layer. A flag with no matching row still gets the image and an all-grey layer.
        /// </summary>
        private void setAftForePeak()
        {
            List<TankMapHLVBO> list = new List<TankMapHLVBO>();

            if (isAFT)
            {
                // All rows for the aft peak position. Each matching row adds its own layers, so
                // several rows stack up.
                list = lstTankMapHLV?.Where(x => x.PositionId == APTPositionId)?.ToList();
                if (list.Count > 0)
                {
                    aftText.Visibility = ViewStates.Visible;
                    aftZoomText.Visibility = ViewStates.Visible;


                    for (int i = 0; i < list.Count; i++)
                    {
                        // The previous progress is shown only when it is neither 0 nor 100. For
                        // example, 40 shows "40%" and switches on the "2" indicator set, while 0
                        // or 100 shows no text and uses the plain set.
                        if (list[i].PrevProgress != 0 && list[i].PrevProgress != 100)
                        {
                            aftPrevPercent.Text = list[i].PrevProgress + "%";
                            aftZoomPrevPercent.Text = list[i].PrevProgress + "%";

                            /*If the Tank is deleted, do not show exclamation, obligation for the same*/
                            if (!(list[i].SSSysPosIsDeleted || list[i].SSSysPosIsCancelled))
                            {
                                if (list[i].ExclamationStatus)
                                {
                                    exclamationAFT2.Visibility = ViewStates.Visible;
                                    exclamationAFTZoom2.Visibility = ViewStates.Visible;

                                    exclamationAFT2.SetTextColor(Color.Yellow);
                                    exclamationAFTZoom2.SetTextColor(Color.Yellow);
                                }

                                if (list[i].PhotoObligatoryStatus)
                                {
                                    obligationAFT2.Visibility = ViewStates.Visible;
                                    obligationAFTZoom2.Visibility = ViewStates.Visible;
                                }
                            }

                        }
                        else
                        {
                            if (!(list[i].SSSysPosIsDeleted || list[i].SSSysPosIsCancelled))
                            {
                                if (list[i].ExclamationStatus)
                                {
                                    exclamationAFT.Visibility = ViewStates.Visible;
                                    exclamationAFTZoom.Visibility = ViewStates.Visible;

                                    exclamationAFT.SetTextColor(Color.Yellow);
                                    exclamationAFTZoom.SetTextColor(Color.Yellow);
                                }

                                if (list[i].PhotoObligatoryStatus)
                                {
                                    obligationAFT.Visibility = ViewStates.Visible;
                                    obligationAFTZoom.Visibility = ViewStates.Visible;
                                }
                            }

                        }

                        // The inspection percentage follows the same rule: nothing is shown at 0
                        // or 100.
                        if (list[i].InspectionProgress != 0 && list[i].InspectionProgress != 100)
                        {
                            aftProgPercent.Text = list[i].InspectionProgress + "%";
                            aftZoomProgPercent.Text = list[i].InspectionProgress + "%";
                        }

                        // A separate layer is built for the normal image and for the zoomed image,
                        // because a view can have only one parent.
                        FrameLayout frameLayout = new FrameLayout(this);
                        FrameLayout.LayoutParams frameLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                        frameLayout.LayoutParameters = frameLayoutParams;

                        FrameLayout frameZoomLayout = new FrameLayout(this);
                        FrameLayout.LayoutParams frameZoomLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                        frameZoomLayout.LayoutParameters = frameZoomLayoutParams;

                        aftImage.SetBackgroundResource(Resource.Drawable.aft);
                        aftZoomImage.SetBackgroundResource(Resource.Drawable.aft);

                        // Width and height are passed as 0. With a frame, ApplyColor uses its own
                        // 80 by 80 bitmap.
                        ApplyColor(list[i], 0, 0, frameLayout);
                        // Index 0 puts the colour layer behind the layout's existing children.
                        _aftLayout.AddView(frameLayout, 0);

                        ApplyColor(list[i], 0, 0, frameZoomLayout);
                        _aftZoomLayout.AddView(frameZoomLayout, 0);

                        // Check if the tank is Deleted or Cancelled and apply water marks
                        if (list[i].SSSysPosIsDeleted || list[i].SSSysPosIsCancelled)
                        {
                            // The watermark layers go in at index 1, just above the colour layer
                            // and behind the other children.
                            FrameLayout watermarkFrameLayout = new FrameLayout(this);
                            FrameLayout.LayoutParams watermarkFrameLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                            watermarkFrameLayout.LayoutParameters = watermarkFrameLayoutParams;

                            FrameLayout watermarkZoomLayout = new FrameLayout(this);
                            FrameLayout.LayoutParams watermarkZoomLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                            watermarkZoomLayout.LayoutParameters = watermarkZoomLayoutParams;

                            ApplyWaterMarks(list[i],watermarkFrameLayout);
                            ApplyWaterMarks(list[i],watermarkZoomLayout);

                            _aftLayout.AddView(watermarkFrameLayout, 1);
                            _aftZoomLayout.AddView(watermarkZoomLayout, 1);
                        }
                        
                    }
                }
                else
                {
                    // No aft row was returned, so the image gets a grey layer and the labels stay
                    // as laid out.
                    FrameLayout frameLayout = new FrameLayout(this);
                    FrameLayout.LayoutParams frameLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                    frameLayout.LayoutParameters = frameLayoutParams;

                    FrameLayout frameZoomLayout = new FrameLayout(this);
                    FrameLayout.LayoutParams frameZoomLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                    frameZoomLayout.LayoutParameters = frameZoomLayoutParams;

                    aftImage.SetBackgroundResource(Resource.Drawable.aft);
                    aftZoomImage.SetBackgroundResource(Resource.Drawable.aft);

                    // A null tank makes ApplyColor use grey for both halves.
                    ApplyColor(null, 0, 0, frameLayout);
                    _aftLayout.AddView(frameLayout, 0);

                    ApplyColor(null, 0, 0, frameZoomLayout);
                    _aftZoomLayout.AddView(frameZoomLayout, 0);
                }
            }

            // Mirrors the aft branch for FPTPositionId, using the plain exclamation and obligation
            // sets and their "2" forms.
            if (isFPT)
            {
                // Rows for the fore peak position. The same rules as the aft side decide which
                // texts and indicator sets are shown.
                list = lstTankMapHLV?.Where(x => x.PositionId == FPTPositionId)?.ToList();
                if (list.Count > 0)
                {
                    fptText.Visibility = ViewStates.Visible;
                    fptZoomText.Visibility = ViewStates.Visible;

                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].PrevProgress != 0 && list[i].PrevProgress != 100)
                        {
                            fptPrevPercent.Text = list[i].PrevProgress + "%";
                            fptZoomPrevPercent.Text = list[i].PrevProgress + "%";

                            if (!(list[i].SSSysPosIsDeleted || list[i].SSSysPosIsCancelled))
                            {
                                if (list[i].ExclamationStatus)
                                {
                                    exclamation2.Visibility = ViewStates.Visible;
                                    exclamationZoom2.Visibility = ViewStates.Visible;


                                    exclamation2.SetTextColor(Color.Yellow);
                                    exclamationZoom2.SetTextColor(Color.Yellow);
                                }

                                if (list[i].PhotoObligatoryStatus)
                                {
                                    obligation2.Visibility = ViewStates.Visible;
                                    obligationZoom2.Visibility = ViewStates.Visible;
                                }
                            }

                        }
                        else
                        {
                            if (!(list[i].SSSysPosIsDeleted || list[i].SSSysPosIsCancelled))
                            {
                                if (list[i].ExclamationStatus)
                                {
                                    exclamation.Visibility = ViewStates.Visible;
                                    exclamationZoom.Visibility = ViewStates.Visible;

                                    exclamation.SetTextColor(Color.Yellow);
                                    exclamationZoom.SetTextColor(Color.Yellow);
                                }

                                if (list[i].PhotoObligatoryStatus)
                                {
                                    obligation.Visibility = ViewStates.Visible;
                                    obligationZoom.Visibility = ViewStates.Visible;
                                }
                            }
                        }

                        if (list[i].InspectionProgress != 0 && list[i].InspectionProgress != 100)
                        {
                            fptProgPercent.Text = list[i].InspectionProgress + "%";
                            fptZoomProgPercent.Text = list[i].InspectionProgress + "%";
                        }

                        FrameLayout frameLayout = new FrameLayout(this);
                        FrameLayout.LayoutParams frameLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                        frameLayout.LayoutParameters = frameLayoutParams;

                        FrameLayout frameZoomLayout = new FrameLayout(this);
                        FrameLayout.LayoutParams frameZoomLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                        frameZoomLayout.LayoutParameters = frameZoomLayoutParams;

                        fptImage.SetBackgroundResource(Resource.Drawable.fpt);
                        fptZoomImage.SetBackgroundResource(Resource.Drawable.fpt);

                        ApplyColor(list[i], 0, 0, frameLayout);
                        _fptLayout.AddView(frameLayout, 0);

                        ApplyColor(list[i], 0, 0, frameZoomLayout);
                        _fptZoomLayout.AddView(frameZoomLayout, 0);

                        // Check if the tank is Deleted or Cancelled and apply water marks
                        if (list[i].SSSysPosIsDeleted || list[i].SSSysPosIsCancelled)
                        {
                            FrameLayout watermarkFrameLayout = new FrameLayout(this);
                            FrameLayout.LayoutParams watermarkFrameLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                            watermarkFrameLayout.LayoutParameters = watermarkFrameLayoutParams;

                            FrameLayout watermarkZoomLayout = new FrameLayout(this);
                            FrameLayout.LayoutParams watermarkZoomLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                            watermarkZoomLayout.LayoutParameters = watermarkZoomLayoutParams;

                            ApplyWaterMarks(list[i],watermarkFrameLayout);
                            ApplyWaterMarks(list[i],watermarkZoomLayout);

                            _fptLayout.AddView(watermarkFrameLayout, 1);
                            _fptZoomLayout.AddView(watermarkZoomLayout, 1);
                        }
                    }
                }
                else
                {
                    FrameLayout frameLayout = new FrameLayout(this);
                    FrameLayout.LayoutParams frameLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                    frameLayout.LayoutParameters = frameLayoutParams;

                    FrameLayout frameZoomLayout = new FrameLayout(this);
                    FrameLayout.LayoutParams frameZoomLayoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
                    frameZoomLayout.LayoutParameters = frameZoomLayoutParams;

                    fptImage.SetBackgroundResource(Resource.Drawable.fpt);
                    fptZoomImage.SetBackgroundResource(Resource.Drawable.fpt);

                    ApplyColor(null, 0, 0, frameLayout);
                    _fptLayout.AddView(frameLayout, 0);

                    ApplyColor(null, 0, 0, frameZoomLayout);
                    _fptZoomLayout.AddView(frameZoomLayout, 0);
                }
            }
        }

        /// <summary>
        /// A confirmed single tap on a peak image opens the selected tank once.
        /// </summary>
        private void Detector_SingleTapConfirmed(object sender, GestureDetector.SingleTapConfirmedEventArgs e)
        {

            if (!isTapped)
            {
                InvokeBallastTankActivity();
                isTapped = true;
            }
        }

        /// <summary>
        /// Runs after a layout pass of the grid it was registered on, when its real size is known.
        /// It removes itself first, so the grid it rebuilds does not start it again, and then
        /// redraws whichever grid is visible.
        /// </summary>
        public void OnGlobalLayout()
        {
            if (isZoomed)
            {
                ZoomedGridCargoHoldView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
                SetCargoHoldImage(ZoomedGridCargoHoldView);
            }
            else
            {
                normalGridCargoHoldView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
                SetCargoHoldImage(normalGridCargoHoldView);
            }
        }

        /// <summary>
        /// Moves a point from one view's coordinates to another's using their positions on screen.
        /// If fromView is at (100,500), toView at (0,200) and the point is (10,20), the result is
        /// (110,320).
        /// </summary>
        private static Point convertPoint(Point fromPoint, View fromView, View toView)
        {
            int[] fromLocation = new int[2];
            int[] toLocation = new int[2];
            fromView.GetLocationOnScreen(fromLocation);
            toView.GetLocationOnScreen(toLocation);
            return new Point(fromLocation[0] - toLocation[0] + fromPoint.X, fromLocation[1] - toLocation[1] + fromPoint.Y);
        }

        /// <summary>
        /// Interface callback with a weak reference to a tank cell's text view. It opens a popup
        /// over the cell with the tank's name, percentages, warning icons and the two-colour
        /// square.
        /// </summary>
        public void didLongPress(WeakReference<TextView> textViewReference)
        {
            TextView textView = new TextView(this);
            // If the cell has already been collected, nothing is shown.
            if (!textViewReference.TryGetTarget(out textView))
            {
                return;
            }

            LayoutInflater layoutInflater = LayoutInflater.From(this);
            View popupView = layoutInflater.Inflate(Resource.Layout.alertpopup, null);
            ImageView imageIcon = popupView.FindViewById<ImageView>(Resource.Id.imageIcon);
            TextView textViewTankName = popupView.FindViewById<TextView>(Resource.Id.textViewTankName);
            TextView textViewProgPercent = popupView.FindViewById<TextView>(Resource.Id.textViewProgPercent);
            TextView textViewPrevPercent = popupView.FindViewById<TextView>(Resource.Id.textViewPrevPercent);
            TextView textViewPopupExclamation = popupView.FindViewById<TextView>(Resource.Id.textViewPopupExclamation);
            ImageView imagePopupObligation = popupView.FindViewById<ImageView>(Resource.Id.imagePopupObligation);
            TextView textViewPopupExclamation2 = popupView.FindViewById<TextView>(Resource.Id.exclamation2);
            ImageView imagePopupObligation2 = popupView.FindViewById<ImageView>(Resource.Id.obligation2);
            // The Tag holds the cell's index into lstTankMapHLVMain, set in SetCargoHoldImage.
            textViewTankName.Text = lstTankMapHLVMain[(int)textView.Tag].TankName;

            // Here the indicator set depends on the inspection progress, not the previous
            // progress. A value other than 0 or 100 shows its percentage with the plain icons, and
            // 0 or 100 uses the "2" icons.
            if (lstTankMapHLVMain[(int)textView.Tag].InspectionProgress != 0 && lstTankMapHLVMain[(int)textView.Tag].InspectionProgress != 100)
            {
                textViewProgPercent.Text = lstTankMapHLVMain[(int)textView.Tag].InspectionProgress + "%";

                if (lstTankMapHLVMain[(int)textView.Tag].ExclamationStatus)
                {
                    textViewPopupExclamation.Visibility = ViewStates.Visible;
                    textViewPopupExclamation.SetTextColor(Android.Graphics.Color.Yellow);
                }

                if (lstTankMapHLVMain[(int)textView.Tag].PhotoObligatoryStatus)
                {
                    imagePopupObligation.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                if (lstTankMapHLVMain[(int)textView.Tag].ExclamationStatus)
                {
                    textViewPopupExclamation2.Visibility = ViewStates.Visible;
                    textViewPopupExclamation2.SetTextColor(Android.Graphics.Color.Yellow);
                }

                if (lstTankMapHLVMain[(int)textView.Tag].PhotoObligatoryStatus)
                {
                    imagePopupObligation2.Visibility = ViewStates.Visible;
                }
            }

            // The previous percentage is shown under the same rule, but does not affect which
            // icons are used.
            if (lstTankMapHLVMain[(int)textView.Tag].PrevProgress != 0 && lstTankMapHLVMain[(int)textView.Tag].PrevProgress != 100)
            {
                textViewPrevPercent.Text = lstTankMapHLVMain[(int)textView.Tag].PrevProgress + "%";

            }

            //Create PopopWindow
            DisplayMetrics displayMetrics = new DisplayMetrics();
            // 80% of the window width, for example 864 pixels for a 1080-pixel window. The height
            // is a fixed 200 pixels.
            int popupWidth = (int)(Window.DecorView.Width * 0.8f); // the width is 80% of the width of the window
            int popupHeight = 200;
            //PopupWindow class helps to initialize the popup window  
            PopupWindow pp = new PopupWindow(popupView, popupWidth, popupHeight, true);

            // The popup gets a background drawable of its own.
            pp.SetBackgroundDrawable(new BitmapDrawable());

            // If you want to consume the event then you should set the focusable property to true.(false poniter event will propagate down to the views below the pop-up. )
            pp.Focusable = true;
            // A touch outside the popup can close it, because the popup is also focusable and
            // takes the touch stream.
            pp.OutsideTouchable = true;

            // From height and width
            pp.Height = popupHeight;
            pp.Width = popupWidth;
            // A bitmap of the popup's full size is painted by ApplyColor and set as the icon's
            // background.
            Bitmap imageBitmap = Bitmap.CreateBitmap(popupWidth, popupHeight, Bitmap.Config.Rgb565);
            ApplyColor(lstTankMapHLVMain[(int)textView.Tag], 0, 0, null, imageIcon, imageBitmap);

            // Anchored below the tapped tank cell.
            pp.ShowAsDropDown(textView);
        }

        /// <summary>
        /// Opens the tank chosen by a peak image tap in LLVBallastTankActivity. It passes the ids
        /// and the IsAPT flag as extras and sets the same ids in DataFlowClass. Nothing happens
        /// when no tank is selected.
        /// </summary>
        private void InvokeBallastTankActivity()
        {
            if (selectedTank != null)
            {
                var tankMap = selectedTank;
                var referenceCode = DataContainer.baseController.GetReferenceCodeModel((long)tankMap.PositionGroupId);
                Intent intent;
                intent = new Intent(this, typeof(LLVBallastTankActivity));
                // The casts need PositionId, SystemPositionsId and PositionGroupId to be set on
                // the selected row.
                intent.PutExtra("PositionID", (long)tankMap.PositionId);
                intent.PutExtra("SystemPositionID", (long)tankMap.SystemPositionsId);
                intent.PutExtra("PositionGroupID", (long)tankMap.PositionGroupId);
                intent.PutExtra("TankName", tankMap.TankName);
                intent.PutExtra("IsAPT", tankMap.IsAPT);
                intent.PutExtra("PositionalGroupCode", positionalName);
                DataFlowClass.PositionId = (long)tankMap.PositionId;
                DataFlowClass.SystemId = (long)tankMap.SystemPositionsId;
                DataFlowClass.TankId = tankMap.TankId;
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Tiles a watermark across a frame or, when no frame is given, across the text view. Every
        /// caller uses it only for tanks that are cancelled or deleted.
        /// </summary>
        private void ApplyWaterMarks(TankMapHLVBO obj, FrameLayout frame, TextView textView = null)
        {
            // Cancelled is checked first, so a tank that is both cancelled and deleted gets the
            // yellow watermark.
            if (obj.SSSysPosIsCancelled)
            {
                waterMark = BitmapFactory.DecodeResource(Resources, Resource.Drawable.watermark_yellow);
            }
            else if (obj.SSSysPosIsDeleted)
            {
                waterMark = BitmapFactory.DecodeResource(Resources, Resource.Drawable.watermark_red);
            }

            // Repeat tiling in both directions fills the whole view whatever its size, rather than
            // stretching one image.
            var background = new BitmapDrawable(Resources, waterMark);
            background.SetTileModeXY(Android.Graphics.Shader.TileMode.Repeat, Android.Graphics.Shader.TileMode.Repeat);

            // The frame is used when given. Otherwise textView must be supplied, as
            // SetCargoHoldImage does.
            if (frame != null)
            {
                frame.SetBackgroundDrawable(background);
            }
            else
            {
                textView.SetBackgroundDrawable(background);
            }
            
        }
    }
}
