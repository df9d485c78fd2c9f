/*
 * Lays out hull zone images as a grid inside a given LinearLayout, with one horizontal row for
 * each distinct ZoneRowSequence. Each row holds cells for column sequences from 1 up to the
 * largest ZoneColumnSequence. The constructor works out the row list and the column bound once, so
 * construction must come before SetupHull, which builds the grid. Each cell that has a hull entry
 * decodes its image bytes, scales them to a share of the screen height, and tags its views with
 * the row and column. The cell is then tinted from its matching multizone entry, either with a
 * solid background or with a striped StrokeView under the image. The file also holds a runnable
 * that calls a fragment's completion callback.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

using Android.Views;
using Android.Widget;

using System.Collections.Generic;

using System.Linq;

using Sitemaster.Models;

using Orientation = Android.Widget.Orientation;
using String = System.String;

using Color = Android.Graphics.Color;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.Utils
{

    public class HullHorizontalArrangement
    {
        private Activity context;
        private LinearLayout contentView;
        /// <summary>
        /// Setting bit 28 gives both keys a top byte of 0x10, which is inside the range
        /// View.setTag(int, Object) accepts for keys; the two keys differ only in the low bit.
        /// </summary>
        readonly int UNIQUE_TAG_ROW = 1 << 28 | 1;
        readonly int UNIQUE_TAG_COL = 1 << 28 | 2;
        /// <summary>
        /// Largest ZoneColumnSequence seen. Columns are walked from 1 to this value, so an empty
        /// hull list leaves it at 0 and produces no cells.
        /// </summary>
        private int maxCol = 0;
        /// <summary>
        /// Despite the name, this holds the distinct row sequences in ascending order; for example,
        /// sequences 3, 1, 3, 2 give [1, 2, 3].
        /// </summary>
        private List<int> maxRow = new List<int>();
        private List<HLVLLVHullMapBO> systemHull;
        public string pictoColor = null;
        readonly Paint mPaint = new Paint();
        readonly Canvas mCanvas = new Canvas();

        public float scaleFactor { get; set; }
        public static long InspectionRecordId = 0;

        public HullHorizontalArrangement(Activity context, List<HLVLLVHullMapBO> systemHull)
        {
            this.context = context;
            this.systemHull = systemHull;
            // Row and column bounds are fixed here. Later changes to systemHull are not reflected
            // until ParseHullResponse runs again.
            ParseHullResponse();
        }
        /// <summary>
        /// Stores the target layout and the colour before building, because CreateHullMap and
        /// ApplyMultiColor read both fields. colorCode is hex without a leading '#', which
        /// ApplyMultiColor adds before parsing.
        /// </summary>
        public void SetupHull(LinearLayout contentView,  string colorCode, List<MultizoneBO> multiZoneBOs = null, string editType = " ", bool isCreateInspection = false)
        {
            this.contentView = contentView;
            pictoColor = colorCode;
            CreateHullMap(multiZoneBOs, editType, isCreateInspection);
        }
        public void CreateHullMap(List<MultizoneBO> multiZoneBOs, string editType, bool isCreateInspection = false)
        {
            LinearLayout mainLayout = new LinearLayout(context);
            mainLayout.LayoutParameters = new LinearLayout.LayoutParams(
            ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            mainLayout.Orientation = Orientation.Vertical;
            // A new vertical container is appended on every call, so building twice puts a second
            // grid under the first rather than replacing it.
            contentView.AddView(mainLayout);
            for (int rowIndex = 0; rowIndex < maxRow.Count; rowIndex++)
            {
                LinearLayout rowLayout = new LinearLayout(context);
                rowLayout.LayoutParameters = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                rowLayout.Orientation = Orientation.Horizontal;
                mainLayout.AddView(rowLayout);
                mainLayout.SetGravity(GravityFlags.Center);
                // Columns are 1-based. Grid positions with no hull entry are inflated but never
                // added, so a row shows only its present cells, side by side with no placeholders.
                for (byte i = 1; i <= maxCol; i++)
                {
                    RelativeLayout flatMapLayout = (RelativeLayout)context.LayoutInflater.Inflate(Resource.Layout.plannedUnits, null);
                    LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    layoutParams.SetMargins(0, 3, 5, 3);
                    flatMapLayout.LayoutParameters = layoutParams;
                    ImageView imageView = (ImageView)flatMapLayout.FindViewById(Resource.Id.baseImage);
                    HLVLLVHullMapBO obj = GetHullObjectForRowColumn(maxRow[rowIndex], i);
                    if (obj != null)
                    {
                        // Screen height minus status and action bars, divided by GetNumberOfRows.
                        // For example, 1920 px minus 200 px of bars, with 4 as the divisor, gives
                        // 430.
                        float height = (((context.Resources.DisplayMetrics.HeightPixels) - getStatusBarHeight()) / GetNumberOfRows());
                        Bitmap bitmap1 = ResizeAndRotate(obj, height);

                        if (bitmap1 != null)
                        {
                            imageView.SetImageBitmap(bitmap1);
                        }
                        // Row and column are stored as strings on both the image and its container
                        // under the two tag keys, so either view can be read back for its grid
                        // position.
                        imageView.SetTag(UNIQUE_TAG_ROW, (maxRow[rowIndex].ToString()));
                        imageView.SetTag(UNIQUE_TAG_COL, (i.ToString()));
                        flatMapLayout.SetTag(UNIQUE_TAG_ROW, (maxRow[rowIndex].ToString()));
                        flatMapLayout.SetTag(UNIQUE_TAG_COL, (i.ToString()));

                        // Called only after the bitmap is set, because an inactive zone's overlay
                        // takes its size from bitmap1.
                        ApplyMultiColor(obj, height, flatMapLayout, multiZoneBOs, bitmap1, editType);
                        rowLayout.AddView(flatMapLayout);
                    }
                }
            }
        }
        /// <summary>
        /// Walks the zones until the first one whose ZoneId equals the cell's SharedHullMapId. If
        /// that zone is active, the cell's background becomes pictoColor. If it is inactive, a
        /// striped StrokeView is inserted. Each non-matching zone passed on the way paints the
        /// background light gray. A null list leaves the cell untouched.
        /// </summary>
        private void ApplyMultiColor(HLVLLVHullMapBO obj, float height, RelativeLayout _containerView, List<MultizoneBO> multiZoneBOs, Bitmap bitmap1, string editType)
        {

            if (multiZoneBOs != null)
            {
                foreach (var item in multiZoneBOs)
                {
                    if (obj.SharedHullMapId == item.ZoneId && item.Active)
                    {
                        // An active match with no colour set stops the walk and keeps any gray
                        // painted by earlier non-matching zones.
                        if (pictoColor == null)
                            break;

                        Android.Graphics.Color color = Android.Graphics.Color.ParseColor("#" + pictoColor);

                        _containerView.SetBackgroundColor(color);
                        break;
                    }

                    else if (obj.SharedHullMapId == item.ZoneId && item.Active == false)
                    {
                        if (bitmap1 != null)
                        {
                            StrokeView rect = new StrokeView(context, bitmap1, this.pictoColor);

                            // Index 0 places the striped view before the base image in the
                            // RelativeLayout's child order, so it is drawn underneath the image.
                            _containerView.AddView(rect, 0);
                        }
                        break;
                    }
                    else
                    {
                        // Because this runs for every non-matching zone, a cell whose id matches
                        // none of the zones in a non-empty list ends up light gray.
                        _containerView.SetBackgroundColor(Android.Graphics.Color.LightGray);
                    }
                }
            }
        }
        /// <summary>
        /// Fills maxRow with the distinct row sequences and maxCol with the largest column
        /// sequence. For entries at (1,2), (1,4) and (2,1), this gives rows [1, 2] and maxCol 4.
        /// </summary>
        public void ParseHullResponse()
        {
            foreach (var item in systemHull)
            {
                // Recomputed from the whole list on every iteration; each pass gives the same
                // result.
                maxRow = systemHull.Select(value => value.ZoneRowSequence).Distinct().OrderBy(value => value).ToList();
                maxCol = maxCol > item.ZoneColumnSequence ? maxCol : item.ZoneColumnSequence;
            }
        }
        /// <summary>
        /// Linear scan that returns the first entry at that row and column. Later duplicates are
        /// ignored, and null marks an empty cell.
        /// </summary>
        private HLVLLVHullMapBO GetHullObjectForRowColumn(int row, byte col)
        {
            foreach (var item in systemHull)
            {
                if (item.ZoneRowSequence == row && item.ZoneColumnSequence == col)
                {
                    return item;
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the status bar height plus the theme's action bar size in pixels. If the status
        /// bar dimension cannot be found, its share is 0.
        /// </summary>
        private float getStatusBarHeight()
        {
            var result = 0f;
            var resourceId = context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
  
            {
                result = context.Resources.GetDimensionPixelSize(resourceId);
            }
            TypedArray styledAttributes = context.Theme.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.ActionBarSize });
            int mActionBarSize = (int)styledAttributes.GetDimension(0, 0);
            // A TypedArray from ObtainStyledAttributes must be recycled after reading.
            styledAttributes.Recycle();
            return result + mActionBarSize;
        }
        /// <summary>
        /// Only scales; nothing is rotated. The factor is half of _height divided by the image
        /// width, applied to both axes. For example, _height 430 and a 500 x 300 image give a
        /// factor of 0.43 and a result of about 215 x 129. Returns null when the bytes do not
        /// decode.
        /// </summary>
        private Bitmap ResizeAndRotate(HLVLLVHullMapBO hLVLLVHullMapBO, float _height)
        {

            // The decoded original is disposed when the block ends, after the scaled bitmap has
            // been built from it.
            using (Bitmap originalImage = BitmapFactory.DecodeByteArray(hLVLLVHullMapBO.ImageInBytes, 0, hLVLLVHullMapBO.ImageInBytes.Length))
            {
                if (originalImage != null)
                {
                    ////resizing bitmap
                    Matrix matrix = new Matrix();
                    float scaleHeight = _height / originalImage.Width;
                    matrix.PreScale(scaleHeight * 0.5F, scaleHeight * 0.5F);
                    return Bitmap.CreateBitmap(originalImage, 0, 0, originalImage.Width, originalImage.Height, matrix, true);
                }
                return null;
            }
        }
        /// <summary>
        /// Returns the largest ZoneColumnSequence, not a row count; Distinct does not change the
        /// maximum. On an empty hull list, Max throws InvalidOperationException.
        /// </summary>
        private int GetNumberOfRows()
        {
            int count = 0;
            int[] rowlength = new int[systemHull.Count];
            foreach (var item in systemHull)
            {
                rowlength[count++] = item.ZoneColumnSequence;
            }
            return rowlength.Distinct().ToArray().Max();
        }
    }



    /// <summary>
    /// Java runnable that calls the fragment's TransactionCompleted callback when run. The callback
    /// is read at run time, so it can be assigned after the runnable is posted.
    /// </summary>
    public class RunnableAnonymousInnerClassHelper : Java.Lang.Object, Java.Lang.IRunnable
    {
        private UI.Fragments.BaseFragment _baseFragment;

        public RunnableAnonymousInnerClassHelper(UI.Fragments.BaseFragment baseFragment)
        {
            this._baseFragment = baseFragment;
        }

        public void Run()
        {
            if (_baseFragment.TransactionCompleted != null)
            {
                _baseFragment.TransactionCompleted();
            }
        }
    }

    /// <summary>
    /// Bitmap-sized view that paints diagonal stripes of white and the given hex colour; the hull
    /// grid places it under an inactive zone's image.
    /// </summary>
    public class StrokeView : View
    {
        Bitmap bitmap;
        string colorCode;

        // constructor
        public StrokeView(Context context, Bitmap _bitmap, string picto) :
               base(context)
        {
            colorCode = picto;
            bitmap = _bitmap;
            // The view's size is fixed to the bitmap's pixel size, so the stripes cover exactly
            // the image area.
            this.LayoutParameters = new ViewGroup.LayoutParams(bitmap.Width, bitmap.Height);
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);

            Paint paint = new Paint();
            // With a null or empty code the colour stays at its zero value, fully transparent, so
            // only white stripes show.
            Android.Graphics.Color currentColor = default(Android.Graphics.Color);
            if(!String.IsNullOrEmpty(colorCode))
            {
                currentColor = Android.Graphics.Color.ParseColor("#" + colorCode);
            }

            // The gradient runs from (0,10) to (10,0), about 14.1 px long. Both stops at 0.5 give
            // a hard edge, so each half is about 7 px wide. Repeat tiling turns this into
            // alternating diagonal bands across the whole rectangle.
            Shader shader = new LinearGradient(0.0f, 10.0f, 10.0f, 0.0f, new int[] { (int)Color.White, (int)currentColor}, new float[] { 0.5f, .5f }, Shader.TileMode.Repeat);
            paint.SetShader(shader);

            canvas.DrawRect(0, 0, bitmap.Width, bitmap.Height , paint);
        }

    }
}
