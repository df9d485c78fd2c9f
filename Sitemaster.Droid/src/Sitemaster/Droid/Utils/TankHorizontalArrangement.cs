/*
 * Builds a grid of tank pictures inside a given LinearLayout, with one horizontal row per row
 * sequence and one cell per column sequence, and styles each cell by zone state. The constructor
 * records the tank list and its highest row and column. SetupHull then takes the target layout and
 * a hex colour and runs CreateTanks. CreateTanks sizes rows from the screen height, caches one
 * decoded image per column for sizing placeholders, and fills each cell with a scaled tank image
 * or a placeholder. ApplyMultiColor chooses a fill, an outline or grey, either from a zone list
 * passed in or, without one, from DataFlowClass's edit mode and the static InspectionRecordId.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Sitemaster.DataBase;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using static Android.Graphics.BitmapFactory;

using View = Android.Views.View;

using Color = Android.Graphics.Color;
using Orientation = Android.Widget.Orientation;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.Utils
{
    public class TankHorizontalArrangement
    {
        Activity context;
        List<BELRANIXTankLLVBO> tank;
        LinearLayout contentView;
        /// <summary>
        /// Highest ZoneRowSequence and ZoneColumnSequence, found by ParseHullResponse. The grid
        /// loops run from 0 up to these inclusive, so a tank at row 2, column 4 gives at least 3
        /// rows of 5 cells.
        /// </summary>
        int maxCol, maxRow;
        /// <summary>
        /// Multiplies every scale in ResizeAndRotate and ResizeEmptyView. Left at its default of 0,
        /// the scale becomes 0, so set it before SetupHull.
        /// </summary>
        public float scaleFactor { get; set; }
        /// <summary>
        /// Keys for SetTag on each tank cell and its image view, holding the row and column as
        /// strings.
        /// </summary>
        int UNIQUE_TAG_ROW = 0x10000001;
        int UNIQUE_TAG_COL = 0x10000002;
        int UNIQUE_TAG_TANK_ID = 0x10000003;
        public string pictoColor;

        /// <summary>
        /// Maps a column number to the first tank image found in that column (the lowest row),
        /// decoded at full size. AddEmptyView reads its width and height. Entries are only ever
        /// added, so a later SetupHull call keeps the first ones.
        /// </summary>
        Dictionary<int, Android.Graphics.Bitmap> intMap = new Dictionary<int, Android.Graphics.Bitmap>();
        /// <summary>
        /// Static, so it is shared by every instance. The MZoneEdit branch of ApplyMultiColor loads
        /// zones for this record, so it must be set before SetupHull in that mode.
        /// </summary>
        public static long InspectionRecordId;
        public TankHorizontalArrangement(Activity context, List<BELRANIXTankLLVBO> _tank)
        {
            this.context = context;
            tank = _tank;
            // Must run here, before any CreateTanks call, because the grid bounds come from it.
            ParseHullResponse();
        }

        public void SetupHull(LinearLayout contentView, string colorCode, List<MultizoneBO> multiZoneBOs = null, bool isCreateInspection = false)
        {
            this.contentView = contentView;
            // Stored as hex digits without '#'. ApplyMultiColor prefixes '#' before parsing, so
            // "FF0000" gives red.
            pictoColor = colorCode;
            CreateTanks(multiZoneBOs, isCreateInspection);
        }

        protected void CreateTanks(List<MultizoneBO> multiZoneBOs, bool isCreateInspection = false)
        {

            // Row height is the screen height, less status and action bars, divided by
            // GetNumberOfRows, the rows the loop below draws. With 2000 px, 200 px of bars and a
            // highest row sequence of 5, each cell is 300 px tall.
            float cHeight = (context.Resources.DisplayMetrics.HeightPixels - getStatusBarHeight()) / GetNumberOfRows();
            // Fills intMap before any cell is drawn, so AddEmptyView can size a placeholder even
            // when the empty cell comes before its column's tank.
            GetwidthHeightOfRow(cHeight);
            var verticalLayout = new LinearLayout(context);
            verticalLayout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
            verticalLayout.Orientation = Orientation.Vertical;
            contentView.AddView(verticalLayout);
            // Every row and column pair up to the maxima gets a cell, so gaps in the sequences
            // become placeholders and the grid stays rectangular.
            for (int row = 0; row <= maxRow; row++)
            {

                LinearLayout rowLayout = new LinearLayout(context);
                rowLayout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                rowLayout.Orientation = Orientation.Horizontal;
                verticalLayout.AddView(rowLayout);


                for (byte col = 0; col <= maxCol; col++)
                {

                    var containerView = (RelativeLayout)context.LayoutInflater.Inflate(Resource.Layout.TankViewLayout, null);
                    var layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                    containerView.LayoutParameters = layoutParams;
                    ImageView imageView = (ImageView)containerView.FindViewById(Resource.Id.tankImageView);
                    var tankObj = GetTankObjectForRowColumn(row, col);
                    if (tankObj == null)
                    {
                        AddEmptyView(cHeight, containerView, col);
                    }
                    else
                    {

                        // A null result, from bytes that do not decode, leaves the image view
                        // empty, but zone styling and tags are still applied.
                        Bitmap bitmap = ResizeAndRotate(tankObj, cHeight);
                        if (bitmap != null)
                        {
                            imageView.SetImageBitmap(bitmap);
                        }
                        ApplyMultiColor(tankObj, cHeight, containerView, multiZoneBOs, bitmap);
                        // Only cells holding a tank get row and column tags; placeholder cells
                        // have none.
                        imageView.SetTag(UNIQUE_TAG_ROW, row.ToString() ?? "");
                        imageView.SetTag(UNIQUE_TAG_COL, col.ToString() ?? "");
                        containerView.SetTag(UNIQUE_TAG_ROW, row.ToString() ?? "");
                        containerView.SetTag(UNIQUE_TAG_COL, col.ToString() ?? "");


                       
                    }
                    rowLayout.AddView(containerView);
                }
            }
        }
        /// <summary>
        /// Gives a cell one of three looks: a pictoColor background for an active or edited zone, a
        /// StrokeView outline for an inactive or saved zone, or light grey. When pictoColor is null
        /// the fill step does nothing, and the background stays as it was.
        /// </summary>
        private void ApplyMultiColor(BELRANIXTankLLVBO obj, float height, RelativeLayout containerView, List<MultizoneBO> multiZoneBOs, Android.Graphics.Bitmap bitmap1)
        {
            if (multiZoneBOs != null)
            {
                // The first item whose ZoneId equals the tank's HullMapId decides the look and
                // ends the loop; every non-matching item before it sets grey. With zones [5
                // inactive, 7 active], tank 7 gets grey and then the colour, tank 5 gets only the
                // outline, and tank 9 stays grey. An empty list sets nothing.
                foreach (MultizoneBO item in multiZoneBOs)
                {
                    if (obj.HullMapId == item.ZoneId && item.Active)
                    {
                        if (pictoColor != null)
                        {
                            Android.Graphics.Color ZoneColors = Android.Graphics.Color.ParseColor("#" + pictoColor);
                            containerView.SetBackgroundColor(ZoneColors);
                        }
                        break;


                    }
                    else if (obj.HullMapId == item.ZoneId && item.Active == false)
                    {
                        var border1 = new StrokeView(context, bitmap1, pictoColor);
                        // Index 0 puts the outline under the inflated children, so the tank image
                        // draws on top of it.
                        containerView.AddView(border1, 0);

                        break;

                    }
                    else
                    {
                        containerView.SetBackgroundColor(Android.Graphics.Color.LightGray);
                    }

                }
            }
            else if (DataFlowClass.TypeOfEdit == "Edit")
            {

                if (DataFlowClass.HullMapId == obj.HullMapId)
                {
                    if (pictoColor != null)
                    {
                        Android.Graphics.Color ZoneColors = Android.Graphics.Color.ParseColor("#" + pictoColor);
                        containerView.SetBackgroundColor(ZoneColors);
                    }
                }
                else
                    containerView.SetBackgroundColor(Android.Graphics.Color.LightGray);
            }
            else if (DataFlowClass.TypeOfEdit == "MZoneEdit")
            {
                // Reads the saved zones on every call, which means once per tank cell.
                var MZonesBOs = IRCommonDL.GetMultiZoneData(InspectionRecordId, true);

                if (MZonesBOs == null)
                {
                    // With no saved zones, the cell gets no background at all.
                    return;
                }

                // If the tank's zone is saved and is also the one being edited, it gets the fill.
                // If it is saved but not being edited, it gets the outline. If it is not saved, it
                // gets grey.
                if (MZonesBOs.Any(items => items.ZoneId == obj.HullMapId && items.ZoneId == DataFlowClass.HullMapId))
                {
                    if (pictoColor != null)
                    {
                        Android.Graphics.Color ZoneColors = Android.Graphics.Color.ParseColor("#" + pictoColor);
                        containerView.SetBackgroundColor(ZoneColors);
                    }

                }
                else if (MZonesBOs.Any(items => items.ZoneId == obj.HullMapId))
                {

                    var border1 = new StrokeView(context, bitmap1, pictoColor);
                    containerView.AddView(border1, 0);

                }
                else
                {
                    containerView.SetBackgroundColor(Android.Graphics.Color.LightGray);

                }




            }

        }

        public void ParseHullResponse()
        {
            // Starts from the fields' current values, which are 0 on a new instance, so negative
            // sequences never lower the bounds.
            foreach (BELRANIXTankLLVBO obj in tank)
            {
                maxRow = maxRow > obj.ZoneRowSequence ? maxRow : obj.ZoneRowSequence;
                maxCol = maxCol > obj.ZoneColumnSequence ? maxCol : obj.ZoneColumnSequence;
            }
        }

        private BELRANIXTankLLVBO GetTankObjectForRowColumn(int row, int col)
        {
            // A linear scan for each cell. When two tanks share a position, the first one in the
            // list wins and the other is never drawn.
            foreach (BELRANIXTankLLVBO obj in tank)
            {
                if (obj.ZoneColumnSequence == col && obj.ZoneRowSequence == row)
                {
                    return obj;
                }
            }
            return null;
        }
        #region Bitmap
        private float getStatusBarHeight()
        {
            float result = 0;
            // Looks up the platform's status bar dimension. If the id is not found, the status bar
            // counts as 0.
            int resourceId = context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = context.Resources.GetDimensionPixelSize(resourceId);
            };

            TypedArray styledAttributes = context.Theme.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.ActionBarSize });
            int actionbarheight = (int)styledAttributes.GetDimension(0, 0);
            // The styled attribute array must be recycled once it has been read.
            styledAttributes.Recycle();
            // The sum of the status bar and action bar heights in pixels, which CreateTanks
            // subtracts from the screen height.
            return result + actionbarheight;
        }

        private Android.Graphics.Bitmap ResizeAndRotate(BELRANIXTankLLVBO tankBO, float contentHeight)
        {
            // The using block disposes the decoded full-size bitmap once the scaled copy has been
            // made.
            using (var bitmap = DecodeByteArray(tankBO.ImageInBytes, 0, tankBO.ImageInBytes.Length))
            {
                if (bitmap != null)
                {
                    Matrix matrix = new Matrix();
                    float pw = ((float)contentHeight) / bitmap.Width;
                    // True when the image is wider than it is tall, so pw always ends up as
                    // contentHeight divided by the shorter side. With contentHeight 300 and
                    // scaleFactor 1, a 200x100 image gets pw 3 and becomes 600x300, and a 100x200
                    // image becomes 300x600.
                    var isHeight = ((float)contentHeight / (float)bitmap.Height) > ((float)contentHeight / (float)bitmap.Width);
                    if (isHeight)
                    {
                        pw = ((float)contentHeight / (float)bitmap.Height);
                    }
                    // The matrix holds only a uniform scale.
                    matrix.PreScale(pw * scaleFactor, pw * scaleFactor);
                    return BitmapHelpers.CreateScaledCopy(bitmap, matrix);
                }
                return null;
            }
        }

        #endregion
        private int GetNumberOfRows()
        {
            int i = 0;
            int[] intArray = new int[tank.Count];
            foreach (BELRANIXTankLLVBO obj in tank)
            {
                intArray[i++] = obj.ZoneRowSequence;
            }
            // Row sequences start at zero, so the highest plus one. The Distinct call does not
            // change the result. With no tanks this returns 0.
            if (intArray.Distinct().ToArray().Count() > 0)
            {
                return intArray.Distinct().ToArray().Max() + 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Rows are the outer loop, so each column keeps the image of its lowest-row tank. Every
        /// tank is decoded here, and decoded again in ResizeAndRotate.
        /// </summary>
        private void GetwidthHeightOfRow(float contentHeight)
        {
            for (int row = 0; row <= maxRow; row++)
            {
                for (byte col = 0; col <= maxCol; col++)
                {
                    var tankObj = GetTankObjectForRowColumn(row, col);
                    if (tankObj != null)
                    {
                        Bitmap bitmap = BitmapFactory.DecodeByteArray(tankObj.ImageInBytes, 0, tankObj.ImageInBytes.Length);
                        if (!intMap.ContainsKey(col))
                        {
                            intMap.Add(col, bitmap);
                        }
                    }
                }
            }
        }

        private void AddEmptyView(float contentHeight, RelativeLayout containerView, int col)
        {
            int bWidth = 0, bHeight = 0;

            // The loop acts as a lookup of this column's entry. Without one, both sizes stay 0.
            foreach (KeyValuePair<int, Android.Graphics.Bitmap> item in intMap)
            {
                if (col == item.Key)
                {
                    var decodeBitmap = item.Value;
                    bWidth = decodeBitmap.Width;
                    bHeight = decodeBitmap.Height;
                }
            }

            Bitmap bitmap = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.emptyflagimage);
            Bitmap resizedBitmap = ResizeEmptyView(bitmap, contentHeight, bHeight, bWidth);

            BitmapDrawable ob = new BitmapDrawable(context.Resources, resizedBitmap);
            // The placeholder is set as the container's background, and the image view gets no
            // bitmap.
            containerView.SetBackgroundDrawable(ob);
        }

        private Android.Graphics.Bitmap ResizeEmptyView(Android.Graphics.Bitmap bitmap, float contentHeight, int bHeight, int bWidth)
        {
            // Disposes the decoded placeholder once the scaled copy has been made.
            using (bitmap)
            {
                Matrix matrix = new Matrix();
                // The placeholder is scaled by the column tank's height, not its own. The crop
                // uses that tank's width and height, so the placeholder image must be at least
                // that large. A column with no tank passes a height of 0 and a width of 0 here,
                // and the placeholder's own size is used instead.
                if (bHeight == 0 || bWidth == 0)
                {
                    bHeight = bitmap.Height;
                    bWidth = bitmap.Width;
                }
                // Example: a column tank of 150x200 with contentHeight 300 and scaleFactor 1 gives
                // pw 1.5, so the 150x200 crop becomes 225x300, as tall as the row.
                float pw = ((float)contentHeight) / bHeight;
                matrix.PreScale(pw * scaleFactor, pw * scaleFactor);
                return Bitmap.CreateBitmap(bitmap, 0, 0, bWidth, bHeight, matrix, true);
            }
        }
    }
}
