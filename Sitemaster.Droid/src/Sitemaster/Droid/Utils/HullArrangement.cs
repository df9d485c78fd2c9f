/*
 * Builds an Android grid of hull zone images from a list of HLVLLVHullMapBO records and routes
 * touches on it to a HullEvents handler. The constructor records the largest ZoneColumnSequence
 * and ZoneRowSequence values. SetupHull then lays out one row for each column sequence, from the
 * largest down to 1, and one cell for each row sequence that has a matching record. Each cell's
 * bitmap is decoded, rotated and scaled to a share of the screen height, and a checkbox,
 * percentages and status markers are placed from the record's stored percentage coordinates.
 * Checkboxes, camera indicators and transparent overlay buttons are kept in parallel lists indexed
 * by the integer Tag given to each interactive cell, and keyed row and column tags let taps and
 * long presses find their record again. Long presses run a chain of status and database checks
 * that end in an error dialog, a split-case choice dialog or a highlighted camera indicator passed
 * to the handler.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidView = Android.Views;

namespace Sitemaster.Droid.Utils
{
    public class HullArrangement : GestureListenerInterface
    {

        #region class variables
        Activity context;
        /// <summary>
        /// Bitmap scale multiplier read by ResizeAndRotate. The exact value 2 also decides whether
        /// checkboxes are shown and react to taps; any other value shows a plain zone-name label
        /// instead. It must be set before SetupHull.
        /// </summary>
        public float scaleFactor { get; set; }
        /// <summary>
        /// Receives double taps, single taps in HLV mode, checkbox changes, long-press results and
        /// split-case choices.
        /// </summary>
        HullEvents handler;
        LinearLayout contentView;
        /// <summary>
        /// Keys for the keyed tags (View.SetTag(int, object)) that store a view's row, column and
        /// SharedHullMapId as strings. These are separate from the plain Tag, which holds the cell
        /// index.
        /// </summary>
        private int UNIQUE_TAG_ROW = 0x10000001;
        private int UNIQUE_TAG_COL = 0x10000002;
        private int UNIQUE_TAG_HULL_MAP_ID = 0x10000003;
        /// <summary>
        /// Running cell index handed out as the Tag of each non-HLV cell; it is reset to 0 when
        /// CreateHullMap finishes.
        /// </summary>
        int _mzoneCount;
        /// <summary>
        /// Largest ZoneColumnSequence and largest ZoneRowSequence seen by ParseHullResponse. Both
        /// start at 0, so negative sequences never raise them.
        /// </summary>
        int maxRow = 0;
        int maxCol = 0;
        public const double MAX_TIME_TO_CLICK = 0.3;
        public const double MIN_TIME_TO_CLICK = 0.05;
        TimeSpan maxDuration = TimeSpan.FromSeconds(MAX_TIME_TO_CLICK);
        TimeSpan minDuration = TimeSpan.FromSeconds(MIN_TIME_TO_CLICK);
        GestureDetector gestureDetector;
        /// <summary>
        /// Selects the read-only layout with narrow margins and no checkboxes or labels; it must be
        /// set before SetupHull.
        /// </summary>
        public bool isHLV { get; set; }
        List<HLVLLVHullMapBO> SystemHull = new List<HLVLLVHullMapBO>();
        /// <summary>
        /// checkBoxes, indicatorImagesList and transparentButtonList are filled together, one entry
        /// per non-HLV cell, so the integer Tag of a cell indexes all three.
        /// </summary>
        List<CheckBox> checkBoxes;
        List<TextView> percentages;
        List<TextView> percentages2;
        List<TextView> exclamatoryImages;
        /// <summary>
        /// Filled for every placed cell in creation order; ReloadRedDot indexes it with its running
        /// count.
        /// </summary>
        List<ImageView> obligatoryImages;
        /// <summary>
        /// Red-dot images of cells drawn with the zone-name label, that is, when scaleFactor is not
        /// 2.
        /// </summary>
        List<ImageView> ThumbnailObligatoryImages = new List<ImageView>();
        List<ImageView> indicatorImagesList;
        /// <summary>
        /// Enabled state of each checkbox as computed at creation, filled only when not in
        /// add-photo mode; ResetLongPress restores checkboxes from it.
        /// </summary>
        List<bool> chkBoxEnableList;
        List<Button> transparentButtonList;
        /// <summary>
        /// Last container touched. It is set before the gesture detector runs so the later tap and
        /// long-press callbacks know which cell they belong to.
        /// </summary>
        View currentView;
        /// <summary>
        /// Static, so the last computed row height is shared by all instances through the height
        /// property.
        /// </summary>
        private static int Height;
        List<SM_SYS_ReferenceCodes> stepList;
        bool _isAddphoto;
        public List<HLVLLVHullMapBO> systemHull
        {
            get
            {
                return SystemHull;
            }
            set
            {
                SystemHull = value;
            }
        }
        public static int height
        {
            get
            {
                return Height;
            }
            set
            {
                Height = value;
            }
        }
        public List<SM_SYS_ReferenceCodes> StepList
        {
            get
            {
                return stepList;
            }
            set
            {
                stepList = value;
            }
        }


        /// <summary>
        /// Watermark bitmap from the last ApplyWaterMarks call.
        /// </summary>
        Bitmap waterMark;
        /// <summary>
        /// Length of the longest trimmed, non-empty ZoneName; shorter names get a left margin. It
        /// stays 0 when the list is null or empty.
        /// </summary>
        int maxZoneNameLength;
        /// <summary>
        /// Overlay button of the cell being built. ResetCheckBox moves this field, so it must be
        /// assigned for the current cell before ResetCheckBox runs.
        /// </summary>
        Button transparentButton;
        #endregion
        #region constructor
        /// <summary>
        /// THE CONSTRUCTOR SETS THE MAX ROW AND MAX COLUMN 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="systemHull"></param>
        /// <param name="handler"></param>
        /// <param name="isAddPhoto"></param>
        public HullArrangement(Activity context, List<HLVLLVHullMapBO> systemHull, HullEvents handler, bool isAddPhoto)
        {
            this.context = context;
            this.handler = handler;
            this.systemHull = systemHull;
            if (systemHull != null && systemHull.Count > 0)
            {
                // Example: names "A1", "B12 " and null give lengths 2 and 3, so the value is 3.
                // DefaultIfEmpty keeps Max from throwing when every name is null or empty.
                maxZoneNameLength = systemHull.Where(x => x.ZoneName != null && x.ZoneName.Length > 0).Select(arg => arg.ZoneName.Trim().Length).DefaultIfEmpty(0).Max();
            }
            _isAddphoto = isAddPhoto;
            // The listener holds this instance only through a WeakReference, so it does not keep
            // it alive. Touches are fed to the detector from ContainerView_Touch.
            gestureDetector = new GestureDetector(context, new TapGestureListener() { gestureReference = new WeakReference<GestureListenerInterface>(this) });
            gestureDetector.DoubleTap += GestureDetector_DoubleTap;
            gestureDetector.SingleTapConfirmed += GestureDetector_SingleTapConfirmed;
            // Runs last so the grid size comes from the list just stored.
            ParseHullResponse();
        }

        #endregion
        #region Methods
        /// <summary>
        /// Call this after scaleFactor and isHLV are set, because CreateHullMap reads both while
        /// building the views. The grid is appended to the given layout.
        /// </summary>
        public void SetupHull(LinearLayout contentView)
        {
            this.contentView = contentView;

            CreateHullMap();
        }

        /// <summary>
        /// Keeps the maximum ZoneColumnSequence in maxRow and the maximum ZoneRowSequence in
        /// maxCol. Example: records with (column, row) sequences (1,1), (2,3) and (2,1) give maxRow
        /// 2 and maxCol 3, a grid of 2 rows by 3 cells. The values are never reset, so calling this
        /// again can only grow them.
        /// </summary>
        public void ParseHullResponse()
        {
            if (systemHull != null)
            {
                foreach (HLVLLVHullMapBO hullMap in systemHull)
                {
                    maxRow = maxRow > hullMap.ZoneColumnSequence ? maxRow : hullMap.ZoneColumnSequence;
                    maxCol = maxCol > hullMap.ZoneRowSequence ? maxCol : hullMap.ZoneRowSequence;
                }
            }
        }

        
        /// <summary>
        /// The left margin is the pixel width of the digit 0 in the checkbox's paint plus 3. The
        /// new wrap-content RelativeLayout params replace whatever the inflated layout set.
        /// </summary>
        private void SetCheckBoxMargin(CheckBox cbxCurrent)
        {
            Rect bounds = new Rect();
            cbxCurrent.Paint.GetTextBounds("0", 0, 1, bounds);
            int marginleft = bounds.Width() + 3;
            RelativeLayout.LayoutParams lp2 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            lp2.SetMargins(marginleft, 0, 0, 0);
            cbxCurrent.LayoutParameters = lp2;
        }

        /// <summary>
        /// Same as SetCheckBoxMargin, but for the zone label and with 2 pixels added instead of 3.
        /// </summary>
        private void SetTextviewMargin(TextView txtCurrent)
        {
            Rect bounds = new Rect();
            txtCurrent.Paint.GetTextBounds("0", 0, 1, bounds);
            int marginleft = bounds.Width() + 2;
            RelativeLayout.LayoutParams lp2 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            lp2.SetMargins(marginleft, 0, 0, 0);
            txtCurrent.LayoutParameters = lp2;
        }

        /// <summary>
        /// CREATE HULL MAP 
        /// </summary>
        void CreateHullMap()
        {
            int COMPLETED_FULL_BATHTUB = 100;
            LinearLayout hullParentView = new LinearLayout(context);
            hullParentView.LayoutParameters = new LinearLayout.LayoutParams(AndroidView.ViewGroup.LayoutParams.WrapContent, AndroidView.ViewGroup.LayoutParams.WrapContent);
            hullParentView.Orientation = Orientation.Vertical;
            contentView.AddView(hullParentView);
            checkBoxes = new List<CheckBox>();
            percentages = new List<TextView>();
            percentages2 = new List<TextView>();
            exclamatoryImages = new List<TextView>();
            obligatoryImages = new List<ImageView>();
            indicatorImagesList = new List<ImageView>();
            chkBoxEnableList = new List<bool>();
            transparentButtonList = new List<Button>();
            // Rows run from maxRow down to 1, so the highest ZoneColumnSequence is added first and
            // appears at the top. Cells run from 1 to maxCol, left to right. Sequence 0 is never
            // visited.
            for (int i = maxRow; i >= 1; i--)
            {
                LinearLayout rowLayout = new LinearLayout(context);
                rowLayout.LayoutParameters = new LinearLayout.LayoutParams(AndroidView.ViewGroup.LayoutParams.WrapContent, AndroidView.ViewGroup.LayoutParams.WrapContent);
                rowLayout.Orientation = Orientation.Horizontal;
                rowLayout.SetClipChildren(false);
                rowLayout.SetClipToPadding(false);
                hullParentView.AddView(rowLayout);
                for (byte j = 1; j <= maxCol; j++)
                {
                    // Inflating with a null parent drops the root's XML layout parameters, which
                    // is why explicit LinearLayout params are set below.
                    RelativeLayout container = (RelativeLayout)context.LayoutInflater.Inflate(Resource.Layout.layout_hull_textview, null);
                    LinearLayout.LayoutParams rowContainerLayoutParams = new LinearLayout.LayoutParams(AndroidView.ViewGroup.LayoutParams.WrapContent, AndroidView.ViewGroup.LayoutParams.WrapContent);
                    // 10 px side margins for HLV, replaced by 50 px otherwise.
                    rowContainerLayoutParams.SetMargins(10, 0, 10, 0);
                    if (!isHLV)
                    {
                        rowContainerLayoutParams.SetMargins(50, 0, 50, 0);
                    }
                    container.LayoutParameters = rowContainerLayoutParams;
                    ImageView imageview = (ImageView)container.FindViewById(Resource.Id.imgMage);
                    CheckBox checkBox = (CheckBox)container.FindViewById(Resource.Id.chkBox);
                    transparentButton = container.FindViewById<Button>(Resource.Id.btnTransparent);
                    TextView txtPercentage = (TextView)container.FindViewById(Resource.Id.txtPercentage);
                    TextView txtPercentage2 = (TextView)container.FindViewById(Resource.Id.txtPrevPercentage);
                    TextView txtExclamation = (TextView)container.FindViewById(Resource.Id.txtExclamatory);
                    ImageView imgObligatory = (ImageView)container.FindViewById(Resource.Id.imgObligatory);
                    ImageView imgCameraIcon = (ImageView)container.FindViewById(Resource.Id.imgCameraIcon);
                    TextView txtZone = (TextView)container.FindViewById(Resource.Id.txtZone);
                    
                    // A grid position with no record adds no container, so later cells in that row
                    // shift left to close the gap.
                    HLVLLVHullMapBO hullmap = GetHullObjectForRowColumn(i, j);
                    if (hullmap != null)
                    {
                        Console.WriteLine(i.ToString() + "," + j.ToString());
                        checkBox.Text = hullmap.ZoneName ?? "";
                        if (hullmap.ExclamationStatus)
                        {
                            txtExclamation.Text = "!";
                            txtExclamation.SetTextColor(Color.Yellow);
                        }
                        if (hullmap.ObligatoryPhotoStatus)
                        {
                            imgObligatory.SetBackgroundResource(Resource.Drawable.Red_Dot);
                        }
                        if (checkBox.Text.Trim().Length < maxZoneNameLength)
                        {
                            SetCheckBoxMargin(checkBox);
                        }
                        
                        // Row height is the screen height less the status and action bars, split
                        // evenly across the rows. Example: a 1920 px screen with a 72 px status
                        // bar and a 168 px action bar over 4 rows gives 420.
                        float _height = context.Resources.DisplayMetrics.HeightPixels - getStatusBarHeight();
                        _height = _height / GetNumberOfRows();

                        // The bitmap's height comes out as this row height times scaleFactor. A
                        // null result (bytes that do not decode) skips all bitmap-based placement.
                        Bitmap resizedBitmap = ResizeAndRotate(hullmap, _height);
                        if (resizedBitmap != null)
                        {
                            // The order matters because ImagePlacement reads the percentage view
                            // positions set by PercentagePlacement.
                            ResetCheckBox(hullmap, imgCameraIcon, resizedBitmap, checkBox, txtZone, true);
                            PercentagePlacement(resizedBitmap, txtPercentage, txtPercentage2, hullmap, false);
                        }
                        ImagePlacement(txtPercentage, txtPercentage2, txtExclamation, checkBox, imgCameraIcon, imgObligatory, hullmap, true);
                        txtZone.Visibility = ViewStates.Gone;
                        checkBox.Visibility = ViewStates.Visible;

                        if (resizedBitmap != null)
                        {
                            imageview.SetImageBitmap(resizedBitmap);
                        }
                        // Inserted at index 0, so it sits behind the cell's other children.
                        if (resizedBitmap != null)
                            ApplyMultiColourOnHullImages(container, hullmap, resizedBitmap);
                        // Overwritten by every placed cell, so the static height ends as this
                        // grid's unscaled row height.
                        height = (int)_height;
                        //The unique key tags will be used to identify the checkboxes when clicked
                        checkBox.SetTag(UNIQUE_TAG_ROW, (i.ToString() ?? ""));
                        checkBox.SetTag(UNIQUE_TAG_COL, (j.ToString() ?? ""));
                        // EnableDisableCheckboxes and UncheckCheckBox use the SharedHullMapId tag
                        // to match checkboxes to records.
                        checkBox.SetTag(UNIQUE_TAG_HULL_MAP_ID, (hullmap.SharedHullMapId.ToString() ?? ""));
                        imageview.SetTag(UNIQUE_TAG_ROW, (i.ToString() ?? ""));
                        imageview.SetTag(UNIQUE_TAG_COL, (j.ToString() ?? ""));
                        container.SetTag(UNIQUE_TAG_ROW, (i.ToString() ?? ""));
                        container.SetTag(UNIQUE_TAG_COL, (j.ToString() ?? ""));
                        // Row and column tags go on the checkbox, image, container and overlay
                        // button, so any of them can be passed to Zone_chkbox_LongPress.
                        transparentButton.SetTag(UNIQUE_TAG_ROW, (i.ToString() ?? ""));
                        transparentButton.SetTag(UNIQUE_TAG_COL, (j.ToString() ?? ""));
                        // Cancelled or deleted positions get a tiled watermark behind the image
                        // and lose their status markers. This runs before the HLV and interactive
                        // branches below, which may hide or change more.
                        if (hullmap.SSSysPosIsCancelled|| hullmap.SSSysPosIsDeleted)
                        {
                            ApplyWaterMarks(hullmap, imageview);
                            checkBox.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
                            txtExclamation.Visibility = ViewStates.Gone;
                            imgObligatory.Visibility = ViewStates.Gone;
                        }
                        // HLV cells register nothing in checkBoxes or the other index lists and
                        // get no Tag, so the public checkbox methods have nothing to act on in
                        // this mode.
                        if (isHLV)
                        {
                            txtZone.Visibility = ViewStates.Gone;
                            checkBox.Visibility = ViewStates.Gone;
                            txtPercentage.Visibility = ViewStates.Gone;
                            txtPercentage2.Visibility = ViewStates.Gone;
                            txtExclamation.Visibility = ViewStates.Gone;
                            imgObligatory.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            //checkbox checkedchange event
                            container.Tag = _mzoneCount++;
                            // The checkbox and overlay button share the container's index Tag,
                            // which later picks the matching entries in checkBoxes,
                            // indicatorImagesList and transparentButtonList.
                            checkBox.Tag = container.Tag;
                            transparentButton.Tag = container.Tag;
                            checkBoxes.Add(checkBox);
                            transparentButton.LongClick += transparentButton_LongClick;
                            indicatorImagesList.Add(imgCameraIcon);
                            transparentButtonList.Add(transparentButton);
                            if (!_isAddphoto)
                            {
                                // Enabled only when there is neither an exclamation nor an
                                // obligatory photo and the record is enabled. Example: IsEnabled
                                // true with ObligatoryPhotoStatus true gives a disabled box.
                                checkBox.Enabled = !(hullmap.ExclamationStatus || hullmap.ObligatoryPhotoStatus) && hullmap.IsEnabled ? true : false;
                                // Hide Checkbox if Zone and all its positions are NonSpec
                                if ((hullmap.NextInspectionList == null || hullmap.NextInspectionList.Count == 0) && hullmap.NonSpecAFPPosition || hullmap.FinalInspComplete)
                                {
                                    // Because && binds tighter than ||, a completed final
                                    // inspection alone clears the drawable and percentages,
                                    // whatever the next-inspection list holds.
                                    checkBox.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
                                    txtPercentage.Visibility = ViewStates.Gone;
                                    txtPercentage2.Visibility = ViewStates.Gone;
                                }
                                // Stored here so ResetLongPress can return to this state after a
                                // long press disables every box.
                                chkBoxEnableList.Add(checkBox.Enabled);
                            }
                            else
                            {
                                // In add-photo mode the enabled state is not stored in
                                // chkBoxEnableList. A class code of C3C3C3, in any letter case,
                                // disables the box.
                                if (hullmap.CssClassCode != null && hullmap.CssClassCode.ToUpper() == "C3C3C3")
                                {
                                    checkBox.Enabled = false;
                                }
                                // A true edit status from the database also clears the drawable
                                // and disables the box.
                                bool isOrange = IRCommonDL.GetWorkStepEditStatus(DataFlowClass.ProjectId, hullmap.TaskTypeCodeRefId, DataFlowClass.SystemId);

                                if (isOrange)
                                {
                                    checkBox.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
                                    checkBox.Enabled = false;
                                }
                            }
                            // CheckedChange reaches the handler only when scaleFactor is exactly
                            // 2; see ChkBox_CheckedChange.
                            checkBox.CheckedChange += ChkBox_CheckedChange;
                            checkBox.LongClick += ChkBox_LongClick;


                            // At any scale other than exactly 2, the cell shows the zone name as a
                            // bold 10 dip label in place of the checkbox and percentages. The
                            // label is positioned with the non-zoomed offsets.
                            if (!scaleFactor.Equals(2.0f))
                            {
                                txtZone.Visibility = ViewStates.Visible;
                                txtZone.Text = hullmap.ZoneName ?? "";
                                txtZone.SetTextSize(Android.Util.ComplexUnitType.Dip, 10f);
                                txtZone.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
                                checkBox.Visibility = ViewStates.Gone;
                                txtPercentage.Visibility = ViewStates.Gone;
                                txtPercentage2.Visibility = ViewStates.Gone;
                                if (resizedBitmap != null)
                                    ResetCheckBox(hullmap, imgCameraIcon, resizedBitmap, checkBox, txtZone, false);
                                ImagePlacement(txtPercentage, txtPercentage2, txtExclamation, checkBox, imgCameraIcon, imgObligatory, hullmap, false);
                                if (txtZone.Text.Trim().Length < maxZoneNameLength)
                                {
                                    SetTextviewMargin(txtZone);
                                }
                                ThumbnailObligatoryImages.Add(imgObligatory);
                            }
                        }

                        // Every placed cell, HLV or not, forwards its touches to the gesture
                        // detector.
                        container.Touch += ContainerView_Touch;

                        // Progress text is set only for values strictly between 0 and 100; for
                        // example, 45 shows "45%", while 0 and 100 leave the text as inflated. The
                        // text is set after placement, which used the views' positions and not
                        // their text.
                        if (hullmap.InspectionProgress != null && hullmap.InspectionProgress > 0 && hullmap.InspectionProgress < Convert.ToDecimal(COMPLETED_FULL_BATHTUB))
                        {
                            txtPercentage.Text = hullmap.InspectionProgress.ToString() + "%";
                        }
                        // Previous progress follows the same 0 < value < 100 rule.
                        if (hullmap.PrevProgress != 0 && hullmap.PrevProgress > 0 && hullmap.PrevProgress < 100)
                        {
                            txtPercentage2.Text = hullmap.PrevProgress.ToString() + "%";
                        }
                        rowLayout.AddView(container);
                        obligatoryImages.Add(imgObligatory);
                        // The overlay gets the very same layout-params object as the checkbox, so
                        // it occupies the same slot.
                        transparentButton.LayoutParameters = checkBox.LayoutParameters;
                        // A disabled checkbox does not receive long clicks. In the interactive
                        // mode at scale 2, a fully transparent overlay is shown over it so the
                        // long press still reaches Zone_chkbox_LongPress.
                        if (scaleFactor.Equals(2f) && checkBox.Enabled == false && !isHLV && !_isAddphoto)
                        {
                            transparentButton.Visibility = ViewStates.Visible;
                            transparentButton.Alpha = 0.0f;
                        }
                    }
                }
            }
            // Reset so the next CreateHullMap numbers cells from 0 again, matching the freshly
            // created lists.
            _mzoneCount = 0;
        }

        /// <summary>
        /// Both long-click handlers pass on the pressed view, whose row and column tags identify
        /// the zone.
        /// </summary>
        private void transparentButton_LongClick(object sender, View.LongClickEventArgs e)
        {
            View v = sender as View;
            Zone_chkbox_LongPress(v);
        }

        private void ChkBox_LongClick(object sender, View.LongClickEventArgs e)
        {
            View v = sender as View;
            Zone_chkbox_LongPress(v);
        }

        /// <summary>
        /// Positions the exclamation mark, red dot and camera indicator relative to views already
        /// placed. Progress other than 0 and 100 anchors them to the first percentage view.
        /// Otherwise they follow the second percentage view when isZoomed is false, or the checkbox
        /// when it is true. Only that last case reaches the camera-indicator step at the end,
        /// because the other two return early.
        /// </summary>
        private void ImagePlacement(TextView percentage1, TextView percentage2, TextView exclamation, CheckBox chkbox, ImageView cameraIndicator, ImageView obligation, HLVLLVHullMapBO obj, bool isZoomed = false)
        {
            int COMPLETED_FULL_BATHTUB = 100;
            // Example: progress 45 puts the exclamation 10 px left of and 10 px below the first
            // percentage. With an exclamation shown, the red dot goes 12 px right of it and 40 px
            // below the percentage.
            if (obj.InspectionProgress != COMPLETED_FULL_BATHTUB && obj.InspectionProgress != 0)
            {
                //half
                exclamation.SetX(percentage1.GetX() - 10);
                exclamation.SetY(percentage1.GetY() + 10);
                if (obj.ExclamationStatus)
                {
                    obligation.SetX(exclamation.GetX() + 12);
                    obligation.SetY(percentage1.GetY() + 40);
                }
                else
                {
                    obligation.SetX(percentage1.GetX() - 10);
                    obligation.SetY(percentage1.GetY() + 10);
                }
                return;
            }
            else
            {
                if (!isZoomed)
                {
                    exclamation.SetX(percentage2.GetX() - 10);
                    exclamation.SetY(percentage2.GetY() - 20);
                    if (obj.ExclamationStatus)
                    {
                        obligation.SetX(exclamation.GetX() + 12);
                        obligation.SetY(percentage2.GetY() - 0);
                    }
                    else
                    {
                        obligation.SetX(percentage2.GetX() - 10);
                        obligation.SetY(percentage2.GetY() - 0);
                    }
                    return;
                }
                else
                {
                    // Uses the checkbox's measured size from ResetCheckBox's Measure call;
                    // MeasuredWidth and MeasuredHeight are 0 on a view that was never measured.
                    exclamation.SetX(chkbox.GetX() + 30);
                    exclamation.SetY(chkbox.GetY() + chkbox.MeasuredHeight);
                    if (obj.ExclamationStatus)
                    {
                        obligation.SetX(chkbox.GetX() + 45);
                        obligation.SetY(chkbox.GetY() + chkbox.MeasuredHeight + 20);
                    }
                    else
                    {
                        obligation.SetX(chkbox.GetX() + chkbox.MeasuredWidth / 2);
                        obligation.SetY(chkbox.GetY() + chkbox.MeasuredHeight + 10);
                    }
                }
            }

            // The camera indicator goes 10 px below the exclamation's text height, or 30 px below
            // the red dot when only an obligatory photo is pending. With neither, it stays where
            // ResetCheckBox put it.
            if (obj.ExclamationStatus)
            {
                Rect excBounds = new Rect();
                exclamation.Paint.GetTextBounds(exclamation.Text, 0, exclamation.Text.Length, excBounds);
                int height = excBounds.Height();
                cameraIndicator.SetY(exclamation.GetY() + height + 10);
            }
            else
            {
                if (obj.ObligatoryPhotoStatus)
                {
                    cameraIndicator.SetY(obligation.GetY() + 30);
                }
            }
        }

        /// <summary>
        /// Cancelled wins over deleted when both are set. The watermark tiles in both directions as
        /// the image view's background, behind its bitmap.
        /// </summary>
        private void ApplyWaterMarks(HLVLLVHullMapBO obj, ImageView hullImageView)
        {
            if (obj.SSSysPosIsCancelled)
            {
                waterMark = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.Red_watermark);  //red watermark
            }
            else if (obj.SSSysPosIsDeleted)
            {
                waterMark = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.Black_watermark);  //black watermark
            }
            var waterMarkDrawable = new BitmapDrawable(context.Resources, waterMark);
            waterMarkDrawable.SetTileModeXY(Shader.TileMode.Repeat, Shader.TileMode.Repeat);
            hullImageView.SetBackgroundDrawable(waterMarkDrawable);
        }

        /// <summary>
        /// Checkbox_Y_Coordinate is read as a percent of the bitmap width from the left, and
        /// Checkbox_X_Coordinate as a percent of its height from the bottom; null coordinates count
        /// as 0. Example: a 300 x 400 bitmap with Y 50 and X 25 gives the point (150, 300). The
        /// first percentage goes to (100, 200), both values divided by 1.5. The second goes to
        /// (150, 375), the vertical value divided by 0.8.
        /// </summary>
        private void PercentagePlacement(Bitmap bitmap, TextView percentage1, TextView percentage2, HLVLLVHullMapBO hlvLlvBO, bool isZoomed = false)
        {
            float initialImageHeight = bitmap.Height;
            float initialImageWidth = bitmap.Width;
            float checkboxYCoordinate = (float)(hlvLlvBO.Checkbox_Y_Coordinate ?? 0m);
            float checkboxYCoordinateInTermsOfWidth = (float)(initialImageWidth * checkboxYCoordinate) / 100f;

            float checkboxXCoordinate = (float)(hlvLlvBO.Checkbox_X_Coordinate ?? 0m); ;
            float checkboxXCoordinateInTermsOfHeight = initialImageHeight - ((initialImageHeight * checkboxXCoordinate) / 100f);
            percentage1.SetX(checkboxYCoordinateInTermsOfWidth / 1.5f);
            percentage1.SetY(checkboxXCoordinateInTermsOfHeight / 1.5f);

            percentage2.SetX(checkboxYCoordinateInTermsOfWidth / 1f);
            percentage2.SetY(checkboxXCoordinateInTermsOfHeight / 0.8f);
        }

        /// <summary>
        /// Computes the same anchor point as PercentagePlacement and puts the zone label 10 px left
        /// of it. The checkbox is then shifted left by half its measured width when zoomed and no
        /// wider than the bitmap, by width / 3.5 when zoomed and wider, and by width / 5 when not
        /// zoomed. Vertically it always moves up by half its height. The camera indicator and the
        /// class-level transparentButton get the same x, with the indicator 10 px below the
        /// checkbox.
        /// </summary>
        private void ResetCheckBox(HLVLLVHullMapBO obj, ImageView cameraIndicator, Bitmap bitmap, CheckBox checkBox, TextView zoneName, bool isZoomed = false)
        {
            float initialImageHeight = bitmap.Height;
            float initialImageWidth = bitmap.Width;
            // Measure(0, 0) passes unspecified specs, so the measured size is the box's natural
            // size before layout.
            checkBox.Measure(0, 0);
            float checkboxYCoordinate = (float)(obj.Checkbox_Y_Coordinate ?? 0m);
            float checkboxYCoordinateInTermsOfWidth = (float)(initialImageWidth * checkboxYCoordinate) / 100f;

            float checkboxXCoordinate = (float)(obj.Checkbox_X_Coordinate ?? 0m) ;
            float checkboxXCoordinateInTermsOfHeight = initialImageHeight - ((initialImageHeight * checkboxXCoordinate) / 100f);

            zoneName.SetX(checkboxYCoordinateInTermsOfWidth - 10);
            zoneName.SetY(checkboxXCoordinateInTermsOfHeight);
            if (isZoomed)
            {
                if (checkBox.MeasuredWidth > initialImageWidth)
                {
                    // Example: anchor x 150 and a 120 px wide box on a 300 px bitmap take the else
                    // branch below, giving x 90.
                    checkboxYCoordinateInTermsOfWidth = checkboxYCoordinateInTermsOfWidth - (checkBox.MeasuredWidth / 3.5f);
                    checkboxXCoordinateInTermsOfHeight = checkboxXCoordinateInTermsOfHeight - (checkBox.MeasuredHeight / 2.0f);
                }
                else
                {
                    checkboxYCoordinateInTermsOfWidth = checkboxYCoordinateInTermsOfWidth - (checkBox.MeasuredWidth / 2.0f);
                    checkboxXCoordinateInTermsOfHeight = checkboxXCoordinateInTermsOfHeight - (checkBox.MeasuredHeight / 2.0f);
                }
            }
            else
            {
                checkboxYCoordinateInTermsOfWidth = checkboxYCoordinateInTermsOfWidth - (checkBox.MeasuredWidth / 5.0f);
                checkboxXCoordinateInTermsOfHeight = checkboxXCoordinateInTermsOfHeight - (checkBox.MeasuredHeight / 2.0f);
            }

            checkBox.SetX(checkboxYCoordinateInTermsOfWidth);
            checkBox.SetY(checkboxXCoordinateInTermsOfHeight);
            cameraIndicator.SetX(checkboxYCoordinateInTermsOfWidth);
            cameraIndicator.SetY(checkboxXCoordinateInTermsOfHeight + checkBox.MeasuredHeight + 10);

            transparentButton.SetX(checkboxYCoordinateInTermsOfWidth);
            transparentButton.SetY(checkboxXCoordinateInTermsOfHeight);
        }

        /// <summary>
        /// Layers a MultiView under the cell with two colours and two stop positions; Gradient1 and
        /// Gradient2 are divided by 100 before conversion. The first colour is CssClassCode with a
        /// # prefix, or gray when blank. The second is PrevTaskColor, falling back to the first
        /// colour rather than gray.
        /// </summary>
        private void ApplyMultiColourOnHullImages(RelativeLayout containerView, HLVLLVHullMapBO hLVLLVHullMapBO, Bitmap bitmap1)
        {
            double gradient1 = Convert.ToDouble(hLVLLVHullMapBO.Gradient1 / 100);
            double gradient2 = Convert.ToDouble(hLVLLVHullMapBO.Gradient2 / 100);
            Color color1 = Color.Gray;
            if (hLVLLVHullMapBO.CssClassCode != null && hLVLLVHullMapBO.CssClassCode.Trim().Length > 0)
            {
                color1 = Color.ParseColor("#" + hLVLLVHullMapBO.CssClassCode);
            }
            Color color2 = Color.Gray;
            if (hLVLLVHullMapBO.PrevTaskColor != null && hLVLLVHullMapBO.PrevTaskColor.Trim().Length > 0)
            {
                color2 = Color.ParseColor("#" + hLVLLVHullMapBO.PrevTaskColor);
            }
            else
            {
                color2 = color1;
            }
            float grad1 = (float)gradient1;
            float grad2 = (float)gradient2;
            float[] positions = new float[] { grad1,grad2 };
            MultiView multivew = new MultiView(context, bitmap1, color1, color2,positions);
            containerView.AddView(multivew, 0);
        }

        /// <summary>
        /// MATCH CRITERIA FOR THE VIEWS, IT WILL MATCH THE RESPECTIVE ROW COLUMN AND RETURn THE HLVLLVHullMapBO OBJECT
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private HLVLLVHullMapBO GetHullObjectForRowColumn(int row, int col)
        {
            foreach (var hullMap in systemHull)
            {
                if (hullMap.ZoneColumnSequence == row && hullMap.ZoneRowSequence == col)
                {
                    return hullMap;
                }
            }
            return null;
        }

        /// <summary>
        /// SPECIAL HELPER METHOD TO EITHER RESIZE OR ROTATE A Bitmap
        /// </summary>
        /// <param name="hLVLLVHullMapBO"></param>
        /// <param name="_height"></param>
        /// <returns></returns>
        private Bitmap ResizeAndRotate(HLVLLVHullMapBO hLVLLVHullMapBO, float _height)
        {
            using (Bitmap tmpBitmap = BitmapFactory.DecodeByteArray(hLVLLVHullMapBO.ImageInBytes, 0, hLVLLVHullMapBO.ImageInBytes.Length))
            {

                if (tmpBitmap != null)
                {
                    Matrix mtx = new Matrix();
                    mtx.PostRotate(270);
                    float _ratio = _height / tmpBitmap.Width;
                    mtx.PreScale(_ratio * scaleFactor, _ratio * scaleFactor);
                    Bitmap bitmap = Bitmap.CreateBitmap(tmpBitmap, 0, 0, tmpBitmap.Width, tmpBitmap.Height, mtx, true);
                    return bitmap;
                }
                return null;
            }
        }

        /// <summary>
        /// THIS METHOD RETURNS THE STATUS BAR HEIGHT AND TOP WINDOW BAR HEIGHT, BOTH ARE CALCULATED.
        /// </summary>
        /// <returns></returns>
        private float getStatusBarHeight()
        {
            float result = 0;
            int resourceId = context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = context.Resources.GetDimensionPixelSize(resourceId);
            }
            TypedArray styledAttributes = context.Theme.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.ActionBarSize });
            int actionBarHeight = (int)styledAttributes.GetDimension(0, 0);
            styledAttributes.Recycle();
            result = result + actionBarHeight;
            return result;
        }

        /// <summary>
        /// THIS METHODS THE RETURNS THE NUMBER OF ROWS AVAIALBE IN HULL MAP. (BASIS THE MAX OF COLUMN SEQUENCE RETURNED)
        /// THIS IS USED TO COMPUTE THE HEIGHT OF THE HULL IMAGE.
        /// </summary>
        /// <returns></returns>
        private int GetNumberOfRows()
        {
            int count = 0;
            int[] columnasIntArray = new int[systemHull.Count];
            foreach (HLVLLVHullMapBO data in systemHull)
            {
                columnasIntArray[count++] = data.ZoneColumnSequence;
            }
            return columnasIntArray.Distinct().ToArray().Max();
        }

        /// <summary>
        /// Exceptions from the detector are swallowed so a failed gesture does not propagate out of
        /// the touch event.
        /// </summary>
        private void ContainerView_Touch(object sender, View.TouchEventArgs e)
        {
            try
            {
                currentView = sender as View;
                gestureDetector.OnTouchEvent(e.Event);
            }
            catch (Exception ex)
            {
                
            }

        }
        /// <summary>
        /// Passes the last touched container, not its record, to the handler.
        /// </summary>
        private void GestureDetector_DoubleTap(object sender, GestureDetector.DoubleTapEventArgs e)
        {
            handler.OnHullDoubleTapped(currentView, e);
        }

        /// <summary>
        /// Fires only after the double-tap timeout and reads the zone from currentView's keyed
        /// tags. In HLV mode the record goes straight to the handler. Otherwise, at scale 2, a
        /// visible and enabled checkbox at the container's Tag index is toggled, which raises
        /// ChkBox_CheckedChange and so OnCheckBoxTap.
        /// </summary>
        private void GestureDetector_SingleTapConfirmed(object sender, GestureDetector.SingleTapConfirmedEventArgs e)
        {
            View view = currentView;
            int row = Convert.ToInt32(Convert.ToString(view.GetTag(UNIQUE_TAG_ROW)));
            int col = Convert.ToInt32(Convert.ToString(view.GetTag(UNIQUE_TAG_COL)));
            HLVLLVHullMapBO hullMapBO = GetHullObjectForRowColumn(row, col);
            if (isHLV)
            {
                handler.OnHullTapped(hullMapBO, null);
            }
            else
            {
                if (scaleFactor.Equals(2.0f))
                {
                    if ((this.checkBoxes[(int)(this.currentView.Tag)].Visibility == ViewStates.Visible) && (this.checkBoxes[(int)currentView.Tag].Enabled == true))
                    {
                        
                        if (this.checkBoxes[(int)currentView.Tag].Checked)
                        {
                            this.checkBoxes[(int)currentView.Tag].Checked = false;
                        }
                        else
                        {
                            this.checkBoxes[(int)currentView.Tag].Checked = true;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Any checked-state change reaches the handler, including ones set in code by
        /// ChangeCheckBoxStatus, UncheckCheckBox or DisplayIndicator_Popup, but only when
        /// scaleFactor is exactly 2.
        /// </summary>
        private void ChkBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (scaleFactor.Equals(2.0f))
            {
                View view = sender as View;
                int row = Convert.ToInt32(Convert.ToString(view.GetTag(UNIQUE_TAG_ROW)));
                int col = Convert.ToInt32(Convert.ToString(view.GetTag(UNIQUE_TAG_COL)));
                HLVLLVHullMapBO hullMapBO = GetHullObjectForRowColumn(row, col);
                handler.OnCheckBoxTap(hullMapBO, e.IsChecked);
            }
        }

        /// <summary>
        /// Disabled checkboxes keep their state.
        /// </summary>
        public void ChangeCheckBoxStatus(bool isAllSelected)
        {
            foreach (var item in checkBoxes)
            {
                if (item.Enabled)
                {
                    item.Checked = isAllSelected;
                }
            }
        }

        /// <summary>
        /// Returns true when every enabled checkbox is checked. This also holds when there are no
        /// checkboxes or all of them are disabled.
        /// </summary>
        public bool ChangeSelectAllCheckBoxStatus()
        {
            foreach (var item in checkBoxes)
            {
                if (item.Enabled && !item.Checked)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Re-applies the creation rule (enabled only without an exclamation or obligatory photo,
        /// then by IsEnabled) using fresh records matched by SharedHullMapId. It then shows a
        /// transparent overlay over each disabled box and hides the overlay over enabled ones. The
        /// overlay is found by comparing Tags, which both took from their container.
        /// </summary>
        public void EnableDisableCheckboxes(List<HLVLLVHullMapBO> hLVLLVHullMapBO)
        {

            foreach (var item in checkBoxes)
            {
                var hullId = Convert.ToInt64(Convert.ToString(item.GetTag(UNIQUE_TAG_HULL_MAP_ID)));
                var hullMap = hLVLLVHullMapBO.Where(x => x.SharedHullMapId == hullId).FirstOrDefault();
                if (!hullMap.ExclamationStatus && !hullMap.ObligatoryPhotoStatus)
                {
                    item.Enabled = hullMap.IsEnabled;
                }
                else
                {
                    item.Enabled = false;
                }
                foreach (var btnItem in transparentButtonList)
                {
                    if (item.Tag == btnItem.Tag)
                    {
                        if (item.Enabled == false)
                        {
                            btnItem.Alpha = 0.0f;
                            btnItem.Visibility = ViewStates.Visible;
                            break;
                        }
                        else
                        {
                            btnItem.Visibility = ViewStates.Gone;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With a record given, only its checkbox is enabled and every other one is disabled. With
        /// null, each checkbox is re-evaluated from the list: disabled for class code C3C3C3 or a
        /// true edit status, enabled otherwise. A checkbox whose record has a null CssClassCode, or
        /// that has no record, keeps its state.
        /// </summary>
        public void EnableDisableCheckboxes(HLVLLVHullMapBO hLVLLVHullMapBO, List<HLVLLVHullMapBO> lsthLVLLVHullMapBO)
        {
            foreach (var item in checkBoxes)
            {
                if (hLVLLVHullMapBO != null)
                {
                    var hullId = Convert.ToInt64(Convert.ToString(item.GetTag(UNIQUE_TAG_HULL_MAP_ID)));
                    if (hLVLLVHullMapBO.SharedHullMapId.Equals(hullId))
                    {
                        item.Enabled = true;
                    }
                    else
                    {
                        item.Enabled = false;
                    }
                }
                else
                {

                    var hullId = Convert.ToInt64(Convert.ToString(item.GetTag(UNIQUE_TAG_HULL_MAP_ID)));
                    foreach (var values in lsthLVLLVHullMapBO)
                    {
                        if (values.SharedHullMapId == hullId && values.CssClassCode != null)
                        {
                            if (values.CssClassCode.ToUpper() == "C3C3C3" ||
                                IRCommonDL.GetWorkStepEditStatus(DataFlowClass.ProjectId, values.TaskTypeCodeRefId, DataFlowClass.SystemId))
                            {
                                item.Enabled = false;
                            }
                            else
                            {
                                item.Enabled = true;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Unchecks the checkbox whose stored SharedHullMapId matches, looking its record up in the
        /// given list first. The change fires CheckedChange like any other.
        /// </summary>
        public void UncheckCheckBox(List<HLVLLVHullMapBO> hLVLLVHullMapBO, long SharedHullMapId)
        {
            foreach (var item in checkBoxes)
            {
                var hullId = Convert.ToInt64(Convert.ToString(item.GetTag(UNIQUE_TAG_HULL_MAP_ID)));
                var hullMap = hLVLLVHullMapBO.Where(x => x.SharedHullMapId == hullId).FirstOrDefault();
                if (hullMap.SharedHullMapId == SharedHullMapId)
                {
                    item.Checked = false;
                }
            }

        }

        /// <summary>
        /// Handles a long press by passing the last touched container to Zone_chkbox_LongPress.
        /// </summary>
        public void didLongPress(WeakReference<TextView> textViewReference)
        {
            View view = currentView;
            Zone_chkbox_LongPress(view);
        }

        /// <summary>
        /// Does nothing in HLV or add-photo mode.
        /// </summary>
        private void Zone_chkbox_LongPress(View holder)
        {
            if (!isHLV && !_isAddphoto)
            {
                int row = Convert.ToInt32(Convert.ToString(holder.GetTag(UNIQUE_TAG_ROW)));
                int col = Convert.ToInt32(Convert.ToString(holder.GetTag(UNIQUE_TAG_COL)));
                HLVLLVHullMapBO hullMapBO = GetHullObjectForRowColumn(row, col);
                CheckLongpressConditions(holder, hullMapBO);
            }
        }

        /// <summary>
        /// Checks run in order, and the first failure shows the error dialog: a cancelled or
        /// deleted position, class code C3C3C3, then a true edit status. Otherwise the inspection
        /// records are loaded. A split case is fully handled by isSplitCaseMergedMap, a first
        /// record marked NoSurvey gives the error, and anything else highlights the camera
        /// indicator.
        /// </summary>
        private void CheckLongpressConditions(View holder, HLVLLVHullMapBO obj)
        {
            if (obj.SSSysPosIsCancelled || obj.SSSysPosIsDeleted)
            {
                //showerror
                DisplayDialogView();
            }
            else if (obj.CssClassCode != null && obj.CssClassCode.ToUpper() == "C3C3C3")
            {
                // showerror
                DisplayDialogView();
            }
            else if (IRCommonDL.GetWorkStepEditStatus(DataFlowClass.ProjectId, obj.TaskTypeCodeRefId, DataFlowClass.SystemId))
            {
                // showerror
                DisplayDialogView();
            }
            else
            {
                var IRlog = new AddPhotoController().GetAddPhotosDetails(DataFlowClass.ProjectId, obj.SharedHullMapId, (long)obj.IRSysPosId).Inspectionrecords;

                if (isSplitCaseMergedMap(holder, obj, IRlog))
                {
                    return;
                }
                else if (IRlog[0].NoSurvey == true)
                {
                    DisplayDialogView();
                }
                else
                {
                    DisplayIndicator_Popup(holder, obj);
                }
            }
        }

        /// <summary>
        /// Shows only the camera indicator whose list index equals holder's integer Tag, so holder
        /// must be a view carrying the cell index. Every checkbox is then unchecked and disabled
        /// before the handler is called. At scale 2, each uncheck that changes state also notifies
        /// the handler through ChkBox_CheckedChange. ResetLongPress undoes this.
        /// </summary>
        private void DisplayIndicator_Popup(View holder, HLVLLVHullMapBO obj)
        {
            for (int i = 0; i < indicatorImagesList.Count; i++)
            {
                if ((int)holder.Tag == i)
                {
                    indicatorImagesList[i].Visibility = ViewStates.Visible;
                }
                else
                {
                    indicatorImagesList[i].Visibility = ViewStates.Gone;
                }
            }

            foreach (var item in checkBoxes)
            {
                item.Checked = false;
                item.Enabled = false;
            }
            handler.OnHullTapped(obj, holder);
        }

        /// <summary>
        /// The title goes through Utility.GetLocalizedString, while the message is used as read.
        /// </summary>
        private void DisplayDialogView()
        {
            string title = context.GetString(Resource.String.IR_Select_Zone_Title_AOW);
            string message = context.GetString(Resource.String.IR_Select_Zone_Message);
            DialogViews builder = new DialogViews(context);
            builder.ShowLongPressError(Utility.GetLocalizedString(context, title), message);
        }

        /// <summary>
        /// Returns true whenever the split-case check passes, whether a choice dialog or the error
        /// was shown, so the caller stops; false lets normal handling continue. With at least one
        /// surveyed record, a dialog that ignores outside touches offers two choices, whose ids are
        /// looked up in hullDetails under " (U)" and " (L)".
        /// </summary>
        private bool isSplitCaseMergedMap(View holder, HLVLLVHullMapBO obj, List<InspectionRecordBO> IRlog)
        {
            if (AFPController.CheckIfSplitCaseForPopup(DataFlowClass.ProjectId, (long)obj.IRSysPosId, obj.TaskTypeCodeRefId))
            {
                var IRlogAvailable = IRlog.Where(x => x.NoSurvey == false).ToList();

                if (IRlogAvailable != null && IRlogAvailable.Count > 0)
                {
                    var hullDetails = AFPController.GetLSBUSBDetailForAFP(DataFlowClass.ProjectId, (obj.IRSysPosId ?? 0), obj.ZoneId);

                    View splitCasePopup = LayoutInflater.From(context).Inflate(Resource.Layout.SplitCasePopup, null);
                    Button btnUpperSurvey = splitCasePopup.FindViewById<Button>(Resource.Id.btnSuperstructure);
                    Button btnLowerSurvey = splitCasePopup.FindViewById<Button>(Resource.Id.btnHull);
                    Button btnCancel = splitCasePopup.FindViewById<Button>(Resource.Id.btnCancel);
                    AlertDialog.Builder _dialogBuilder = new AlertDialog.Builder(context);
                    _dialogBuilder.SetView(splitCasePopup);

                    var alert = _dialogBuilder.Create();
                    alert.SetCanceledOnTouchOutside(false);
                    alert.Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
                    alert.Show();

                    // Each choice finds the record whose HullMapId is the chosen id. A NoSurvey
                    // record gives the error; otherwise the handler gets the id and the indicator
                    // is shown. The dialog is dismissed either way.
                    btnUpperSurvey.Click +=
                       (object s, EventArgs b) =>
                       {
                           if (IRlog.FirstOrDefault(x => x.HullMapId == hullDetails[" (U)"]).NoSurvey == true)
                           {
                               DisplayDialogView();
                               alert.Dismiss();
                           }
                           else
                           {
                               handler.OnSplitCasePopUpTapped(hullDetails[" (U)"]);
                               DisplayIndicator_Popup(holder, obj);
                               alert.Dismiss();
                           }
                       };

                    btnLowerSurvey.Click +=
                       (object s, EventArgs b) =>
                       {
                           if (IRlog.FirstOrDefault(x => x.HullMapId == hullDetails[" (L)"]).NoSurvey == true)
                           {
                               DisplayDialogView();
                               alert.Dismiss();
                           }
                           else
                           {
                               handler.OnSplitCasePopUpTapped(hullDetails[" (L)"]);
                               DisplayIndicator_Popup(holder, obj);
                               alert.Dismiss();
                           }
                       };

                    btnCancel.Click += (object s, EventArgs b) => { alert.Dismiss(); };
                    return true;
                }

                // Show error that both cases are not surveyed
                else
                {
                    DisplayDialogView();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hides every camera indicator and restores each checkbox's Enabled from chkBoxEnableList
        /// by index, undoing DisplayIndicator_Popup.
        /// </summary>
        public void ResetLongPress()
        {
            foreach (var item in indicatorImagesList)
            {
                item.Visibility = ViewStates.Gone;
            }
            for (int i = 0; i < checkBoxes.Count; i++)
            {
                checkBoxes[i].Enabled = chkBoxEnableList[i];

            }

        }

        /// <summary>
        /// Walks rows from maxRow down and columns upward, the same descending-row,
        /// ascending-column order in which CreateHullMap added cells, so count follows the order of
        /// obligatoryImages. For each record without an obligatory photo, the red dot is cleared in
        /// both image lists. If that record also has no exclamation, its stored enabled state
        /// becomes true and its overlay button is hidden.
        /// </summary>
        public void ReloadRedDot()
        {
            int count = 0;
            for (int i = maxRow; i >= 0; i--)
            {
                for (int j = 0; j <= maxCol; j++)
                {
                    HLVLLVHullMapBO hullmap = GetHullObjectForRowColumn(i, j);
                    if (hullmap != null)
                    {
                        if (!hullmap.ObligatoryPhotoStatus)
                        {

                            obligatoryImages[count].SetBackgroundResource(0);
                            ThumbnailObligatoryImages[count].SetBackgroundResource(0);
                            if (!hullmap.ExclamationStatus)
                            {
                                chkBoxEnableList[count] = true;
                                transparentButtonList[count].Visibility = ViewStates.Gone;
                            }
                        }
                        count++;
                    }
                }
            }

        }


        #endregion
    }
}
