/*
 * Builds an Android view grid of scaled tank images from a flat list of tank records, each placed
 * by its zone row and column sequence. The constructor stores its inputs and calls ProcessData.
 * ProcessData groups records into cells and measures each column's width and each row band's
 * height from the cropped tank bitmaps. It then fits that total to the container to derive scale
 * and runs the first layout. Rows covered by a cell holding several stacked compartments are
 * folded into one merged band, whose dictionary key encodes those row numbers as decimal digits.
 * LayoutViews rebuilds the placeholder's children from columnData and rowHeights on every call, so
 * changing ScaleFactor after construction lays the grid out again at the new scale.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.Content;
using System.Collections.Generic;
using Sitemaster.Models.BusinessModel;
using Android.Graphics;
using Android.Content.Res;
using System.Linq;

namespace Sitemaster.Droid
{
    public class HorizontalTankDesigner
    {
        Context context;
        /// <summary>
        /// Only its Width and Height are read, each reduced by 20 pixels, to fit the drawing.
        /// </summary>
        Android.Views.View container;
        /// <summary>
        /// Its children are removed and replaced each time LayoutViews runs.
        /// </summary>
        RelativeLayout placeHolder;
        /// <summary>
        /// Replaced in ProcessData by the same records reordered so that each cell's compartments
        /// sit next to each other.
        /// </summary>
        List<BELRANIXTankLLVBO> tankData;
        /// <summary>
        /// Multiplier applied on top of the fitted scale; the constructor's 0.8 makes the grid 80%
        /// of the fitted width.
        /// </summary>
        float scaleFactor;
        /// <summary>
        /// Maps a band key to the cells in that band, each cell being the list of its compartments;
        /// keys are plain row numbers or, for the merged band, the digit-encoded key built in
        /// ProcessData.
        /// </summary>
        Dictionary<int, List<List<BELRANIXTankLLVBO>>> columnData;
        /// <summary>
        /// Highest zone row and column sequence seen; the layout loops run from 0 through these
        /// values inclusive.
        /// </summary>
        int maxRows = 0;
        int maxCols = 0;
        /// <summary>
        /// Fitted width in pixels that the summed column widths are scaled to; it is set once in
        /// ProcessData.
        /// </summary>
        double calcHeight;
        double calcWidth;
        /// <summary>
        /// Height of each band, keyed like columnData: the largest cropped bitmap height among its
        /// cells, where stacked compartments are summed.
        /// </summary>
        Dictionary<int, double> rowHeights = new Dictionary<int, double>();
        /// <summary>
        /// Every row spanned by a multi-compartment cell, from the cell's own row through that row
        /// plus its compartment count minus one.
        /// </summary>
        HashSet<int> rowsToBeMerged = new HashSet<int>();
        /// <summary>
        /// Total height divided by total width of the unscaled grid.
        /// </summary>
        double aspectRatio;
        /// <summary>
        /// Screen pixels per bitmap pixel, passed to every tank view and used for spacer widths.
        /// </summary>
        float scale;
        /// <summary>
        /// When set, cell (0,0) is left out of the column widths, and empty columns 0 to 2 of row 0
        /// get zero-width spacers.
        /// </summary>
        bool IsAPT;
        /// <summary>
        /// Widest cropped bitmap for each column index, sized maxCols + 1.
        /// </summary>
        double[] colWidths;
        /// <summary>
        /// Passed to each new HorizontalTankView; the ScaleFactor setter sets it to true only when
        /// the factor is exactly 1.
        /// </summary>
        bool isZoomedOut;
        string pictoColor;
        List<MultizoneBO> MultiZoneIds;
        /// <summary>
        /// Refilled with the tank views created during each LayoutViews run.
        /// </summary>
        List<HorizontalTankView> tanks = new List<HorizontalTankView>();

        public float ScaleFactor
        {
            get { return scaleFactor; }
            set
            {
                scaleFactor = value;
                // columnData stays null until ProcessData runs, so the constructor's assignment
                // only stores the value; later assignments recompute scale and rebuild every view.
                if (columnData != null)
                {
                    CalculateScale();
                    LayoutViews(columnData);
                    if (scaleFactor == 1)
                        isZoomedOut = true;
                    else
                        isZoomedOut = false;
                }
            }
        }

        public HorizontalTankDesigner(Context activity, List<BELRANIXTankLLVBO> tankData, Android.Views.View container, RelativeLayout placeHolder, bool isZoomedOut, bool isAPT, string pictoColor, List<MultizoneBO> MultiZoneIds)
        {

            // ScaleFactor must be set before ProcessData, because CalculateScale reads it while
            // building the first layout.
            this.ScaleFactor = 0.8f;
            this.context = activity;
            this.tankData = tankData;
            this.placeHolder = placeHolder;
            this.container = container;
            this.isZoomedOut = isZoomedOut;
            this.IsAPT = isAPT;
            this.pictoColor = pictoColor;
            this.MultiZoneIds = MultiZoneIds;
            ProcessData();
        }

        private void UpdateMaxColsAndRows()
        {
            // Both maxima start at 0, so a record with a negative sequence never lowers them.
            foreach (var tankItem in tankData)
            {
                maxRows = Math.Max(tankItem.ZoneRowSequence, maxRows);
                maxCols = Math.Max(tankItem.ZoneColumnSequence, maxCols);
            }
        }

        /// <summary>
        /// Runs once from the constructor and fills colWidths, rowsToBeMerged, columnData and
        /// rowHeights; every later LayoutViews call reuses them.
        /// </summary>
        private void ProcessData()
        {
            UpdateMaxColsAndRows();
            colWidths = new double[maxCols + 1];
            Dictionary<string, List<BELRANIXTankLLVBO>> compartmentData = new Dictionary<string, List<BELRANIXTankLLVBO>>();
            List<BELRANIXTankLLVBO> orderedTankData = new List<BELRANIXTankLLVBO>();

            // The first time a cell is seen, all its records are appended together, in reverse
            // input order when there are several; later records of that cell are skipped because
            // they are already present. Example: input a(1,2), x(0,0), b(1,2) gives b, a, x.
            foreach (var tankItem in tankData)
            {
                if (!orderedTankData.Contains(tankItem))
                {
                    List<BELRANIXTankLLVBO> compartments = tankData.Where(x => x.ZoneRowSequence == tankItem.ZoneRowSequence && x.ZoneColumnSequence == tankItem.ZoneColumnSequence).ToList();

                    if (compartments.Count > 1)
                    {
                        compartments.Reverse();
                    }
                    foreach (BELRANIXTankLLVBO temp in compartments)
                    {
                        orderedTankData.Add(temp);
                    }
                }
            }
            tankData = orderedTankData;

            foreach (var tankItem in tankData)
            {
                var bitmapBytes = tankItem.ImageInBytes;
                // Each image is cropped by one pixel on every side, so a 52x32 bitmap counts as
                // 50x30; the same crop is repeated wherever sizes are measured.
                Bitmap bitmap = BitmapFactory.DecodeByteArray(bitmapBytes, 0, bitmapBytes.Length);
                Bitmap bmp = Bitmap.CreateBitmap(bitmap, 1, 1, bitmap.Width - 2, bitmap.Height - 2);

                List<BELRANIXTankLLVBO> list = new List<BELRANIXTankLLVBO> { tankItem };
                // The key is the row followed by the column, so row 1, column 2 gives "12";
                // records sharing a key collect in one list, in the order just built.
                string compartmentKey = string.Concat($"{tankItem.ZoneRowSequence}", $"{tankItem.ZoneColumnSequence}");
                if (compartmentData.ContainsKey(compartmentKey))
                {
                    list = compartmentData[compartmentKey];
                    list.Add(tankItem);
                }
                else
                {
                    compartmentData.Add(compartmentKey, list);
                }

                // In APT mode, the tank at row 0, column 0 does not widen its column.
                if (!IsAPT || (tankItem.ZoneColumnSequence != 0 || tankItem.ZoneRowSequence != 0))
                {
                    colWidths[tankItem.ZoneColumnSequence] = Math.Max(colWidths[tankItem.ZoneColumnSequence], bmp.Width);
                }
            }

            // A cell with n compartments marks n consecutive rows starting at its own row; for
            // example, three compartments at row 2 mark rows 2, 3 and 4.
            var res = compartmentData.Values.Where(list => list.Count > 1).ToList();
            foreach (var tempList in res)
            {
                for (int startRow = tempList[0].ZoneRowSequence, limit = tempList[0].ZoneRowSequence + tempList.Count; startRow < limit; startRow++)
                {
                    rowsToBeMerged.Add(startRow);
                }
            }

            columnData = new Dictionary<int, List<List<BELRANIXTankLLVBO>>>();
            // Encodes the merged rows as decimal digits: the i-th row in the set's enumeration
            // order is multiplied by 10^i. Rows enumerated as 2, 3, 4 give 2 + 30 + 400 = 432,
            // which is read back digit by digit below.
            int hashKey = 0;
            for (int i = 0; i < rowsToBeMerged.Count; i++)
            {
                hashKey += rowsToBeMerged.ElementAt(i) * (int)(Math.Pow(10, i));
            }

            // The cells of every merged row go into one band under hashKey; every other row gets
            // its own band keyed by its row number, which is empty if the row has no cells.
            for (int rowIdx = 0; rowIdx <= maxRows; rowIdx++)
            {
                if (rowsToBeMerged.Contains(rowIdx))
                {
                    if (columnData.ContainsKey(hashKey))
                    {
                        columnData[hashKey].AddRange(compartmentData.Values.Where(temp => temp[0].ZoneRowSequence == rowIdx).ToList());
                    }
                    else
                    {
                        columnData.Add(hashKey, compartmentData.Values.Where(list => list[0].ZoneRowSequence == rowIdx).ToList());
                    }
                }
                else
                {
                    columnData.Add(rowIdx, compartmentData.Values.Where(list => list[0].ZoneRowSequence == rowIdx).ToList());
                }

            }

            foreach (var tempKy in columnData)
            {
                hashKey = tempKy.Key;
                List<List<BELRANIXTankLLVBO>> tempVal = tempKy.Value;
                if (!rowHeights.ContainsKey(hashKey))
                    rowHeights.Add(hashKey, 0);
                // A key with more than one digit is treated as the merged band, and its digits are
                // read as row numbers; otherwise the key is a single row.
                string canonical_index = hashKey.ToString();
                char[] rowsInCanonical = canonical_index.ToCharArray();
                if (rowsInCanonical.Length > 1)
                {
                    for (int colIdx = 0; colIdx <= maxCols; colIdx++)
                    {
                        // For each column and each encoded row, a stacked cell contributes the sum
                        // of its compartments' heights and a single cell contributes its own
                        // height; the band keeps the largest value.
                        List<List<BELRANIXTankLLVBO>> currCol = tempVal.Where(list => list[0].ZoneColumnSequence == colIdx).ToList();
                        foreach (var strRow in rowsInCanonical)
                        {
                            int currRow = (int)Char.GetNumericValue(strRow);
                            var cmprtmnt = currCol.Where(list => list[0].ZoneRowSequence == currRow).ToList();
                            if (cmprtmnt != null && cmprtmnt.Count > 0 && cmprtmnt[0].Count > 1)
                            {
                                Console.WriteLine(cmprtmnt[0][0].ZoneRowSequence + "_" + cmprtmnt[0][0].ZoneColumnSequence);
                                double comTankY = 0;
                                for (int i = 0; i < cmprtmnt[0].Count; i++)
                                {
                                    var bitmapBytes = cmprtmnt[0][i].ImageInBytes;
                                    Bitmap bitmap = BitmapFactory.DecodeByteArray(bitmapBytes, 0, bitmapBytes.Length);
                                    Bitmap bmp = Bitmap.CreateBitmap(bitmap, 1, 1, bitmap.Width - 2, bitmap.Height - 2);
                                    comTankY += (double)bmp.Height;
                                }
                                if (rowHeights.ContainsKey(hashKey))
                                    rowHeights[hashKey] = Math.Max(rowHeights[hashKey], comTankY);
                                else
                                    rowHeights.Add(hashKey, comTankY);
                            }
                            else if (cmprtmnt != null && cmprtmnt.Count > 0 && cmprtmnt[0].Count == 1)
                            {
                                Console.WriteLine(cmprtmnt[0][0].ZoneRowSequence + "_" + cmprtmnt[0][0].ZoneColumnSequence);

                                var bitmapBytes = cmprtmnt[0][0].ImageInBytes;
                                Bitmap bitmap = BitmapFactory.DecodeByteArray(bitmapBytes, 0, bitmapBytes.Length);
                                Bitmap bmp = Bitmap.CreateBitmap(bitmap, 1, 1, bitmap.Width - 2, bitmap.Height - 2);

                                if (rowHeights.ContainsKey(hashKey))
                                    rowHeights[hashKey] = Math.Max(rowHeights[hashKey], bmp.Height);
                                else
                                    rowHeights.Add(hashKey, (double)bmp.Height);
                            }
                        }
                    }
                }
                else
                {
                    // Single-row band: the band height is the tallest first compartment across its
                    // columns.
                    for (int colIdx = 0; colIdx <= maxCols; colIdx++)
                    {
                        var cmprtmnt = tempVal.Where(list => list[0].ZoneColumnSequence == colIdx).ToList();
                        if (cmprtmnt != null && cmprtmnt.Count > 0)
                        {
                            Console.WriteLine(cmprtmnt[0][0].ZoneRowSequence + "_" + cmprtmnt[0][0].ZoneColumnSequence);

                            var bitmapBytes = cmprtmnt[0][0].ImageInBytes;
                            Bitmap bitmap = BitmapFactory.DecodeByteArray(bitmapBytes, 0, bitmapBytes.Length);
                            Bitmap bmp = Bitmap.CreateBitmap(bitmap, 1, 1, bitmap.Width - 2, bitmap.Height - 2);

                            if (rowHeights.ContainsKey(hashKey))
                                rowHeights[hashKey] = Math.Max(rowHeights[hashKey], bmp.Height);
                            else
                                rowHeights.Add(hashKey, (double)bmp.Height);

                        }
                    }
                }
            }

            double width = colWidths.Sum();
            double height = rowHeights.Values.Sum();

            // Example: a grid 400 wide and 200 high gives aspectRatio 0.5; in a 1000x600
            // container, width1 is 980 and height1 is 580 / 0.5 = 1160.
            aspectRatio = height / width;
            int width1 = container.Width - 20;
            double height1 = (container.Height - 20) / aspectRatio;

            // Each branch sets calcHeight to the fitted width, width1 or height1. CalculateScale
            // divides that by the total column width.
            if (height1 > width1)
            {
                // Continuing the example, 1160 > 980, so the grid is width-bound and calcHeight
                // becomes 980.
                calcWidth = width1 * aspectRatio;
                calcHeight = width1;
            }
            else
            {
                calcWidth = height1;
                calcHeight = height1;
            }

            // CalculateScale needs the calcHeight chosen above; the first layout is then built
            // with the resulting scale.
            CalculateScale();
            LayoutViews(columnData);
        }

        private void CalculateScale()
        {
            double colWidth = colWidths.Sum();
            // Example: calcHeight 980 over a total column width of 400, with ScaleFactor 0.8,
            // gives scale 2.45 × 0.8 = 1.96.
            scale = (float)(calcHeight / colWidth) * ScaleFactor;
        }

        /// <summary>
        /// Public entry point that rebuilds the views from the data ProcessData prepared, using the
        /// current scale.
        /// </summary>
        public void LayoutViews()
        {
            LayoutViews(columnData);
        }
        private void LayoutViews(Dictionary<int, List<List<BELRANIXTankLLVBO>>> columnData)
        {
            tanks.Clear();
            // Bands are ordered by the last digit of their key: the row number for plain rows, and
            // for the merged band the first row in the set's order. Keys 5, 432, 0, 1 have last
            // digits 5, 2, 0, 1, so they sort to 0, 1, 432, 5.
            List<int> keys = rowHeights.Keys.ToList();
            keys.Sort(delegate (int c1, int c2)
            {
                int a = c1 % 10;
                int b = c2 % 10;
                return a.CompareTo(b);
            });
            RelativeLayout parentLayout = placeHolder;
            // Previous children are dropped, so each call replaces the whole drawing with a
            // centred vertical stack of band rows.
            if (parentLayout.ChildCount > 0)
            {
                parentLayout.RemoveAllViews();
            }
            LinearLayout verticalContainerLayout = new LinearLayout(context) { Orientation = Android.Widget.Orientation.Vertical };
            RelativeLayout.LayoutParams linearParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            linearParams.AddRule(LayoutRules.CenterHorizontal);
            linearParams.AddRule(LayoutRules.CenterVertical);
            parentLayout.AddView(verticalContainerLayout, linearParams);
            // Counts over columnData but takes keys from rowHeights; both hold the same band keys,
            // because ProcessData adds a rowHeights entry for every columnData key.
            for (int rowIdx = 0; rowIdx < columnData.Count; rowIdx++)
            {
                int r = keys[rowIdx];
                List<List<BELRANIXTankLLVBO>> row = columnData[r];
                LinearLayout rowView = CreateRowView();
                verticalContainerLayout.AddView(rowView);
                // Keys above 9 mark the merged band; each column becomes one vertical stack,
                // filled by scanning the merged rows.
                if (r > 9)
                {
                    for (int col = 0; col <= maxCols; col++)
                    {
                        LinearLayout innerCol = CreateInnerColumn();
                        rowView.AddView(innerCol);
                        var currCol = row.Where(obj => obj[0].ZoneColumnSequence == col).ToList();

                        // Rows are visited in the set's enumeration order.
                        foreach (var val in rowsToBeMerged)
                        {
                            int currRow = val;
                            var cmprtmnt = currCol.Where(obj => obj[0].ZoneRowSequence == currRow).ToList();
                            // A stacked cell replaces any singles already added to this column and
                            // ends the scan for that column.
                            if (cmprtmnt != null && cmprtmnt.Count > 0 && cmprtmnt[0].Count > 1)
                            {
                                if (innerCol.ChildCount > 0)
                                {
                                    innerCol.RemoveAllViews();
                                }

                                // Each compartment is inserted at index 0, which undoes the
                                // reversal made in ProcessData. Input a, b, c was stored as c, b,
                                // a and is inserted c, then b, then a, so the stack reads a, b, c
                                // from the top.
                                foreach (var comp in cmprtmnt[0])
                                {
                                    Console.WriteLine("MERGED : " + currRow + " _ " + col + " _ " + colWidths[col] + ":" + rowHeights[r]);
                                    LinearLayout tankView = CreateTankView(comp);
                                    innerCol.AddView(tankView, 0);
                                }
                                if (cmprtmnt[0][0].CellAlign == "bottom")
                                    innerCol.SetGravity(GravityFlags.Bottom);
                                else
                                    innerCol.SetGravity(GravityFlags.Top);

                                break;
                            }
                            else if (cmprtmnt != null && cmprtmnt.Count > 0 && cmprtmnt[0].Count == 1)
                            {
                                // A single compartment is appended below anything already in this
                                // column.
                                Console.WriteLine("M_SINGLE : " + currRow + " _ " + col + " _ " + colWidths[col] + ":" + rowHeights[r]);
                                LinearLayout tankView = CreateTankView(cmprtmnt[0][0]);
                                innerCol.AddView(tankView);
                            }
                            else
                            {
                                Console.WriteLine("M_EMPTY : " + r + " _ " + col + " _ " + colWidths[col] + ":" + rowHeights[r]);
                                // The spacer is skipped when the row directly above or below has a
                                // cell in this column.
                                var prevRow = currCol.Where(obj => obj[0].ZoneRowSequence == currRow + 1).ToList();
                                var nextRow = currCol.Where(obj => obj[0].ZoneRowSequence == currRow - 1).ToList();
                                if ((prevRow != null && prevRow.Count > 0 && prevRow[0].Count > 0) || (nextRow != null && nextRow.Count > 0 && nextRow[0].Count > 0))
                                {
                                    continue;
                                }
                                LinearLayout spaceHolder = CreateSpaceHolder(colWidths[col]);
                                innerCol.AddView(spaceHolder);
                            }

                            // Gravity follows the CellAlign of the cell just found: "bottom" pins
                            // the stack to the bottom, and any other value pins it to the top.
                            if (cmprtmnt != null && cmprtmnt.Count > 0)
                            {
                                if (cmprtmnt[0][0].CellAlign == "bottom")
                                    innerCol.SetGravity(GravityFlags.Bottom);
                                else
                                    innerCol.SetGravity(GravityFlags.Top);
                            }

                        }
                    }
                }
                else
                {
                    // Plain row: each column gets its one cell, or a spacer as wide as the scaled
                    // column when the cell is empty.
                    for (int col = 0; col <= maxCols; col++)
                    {
                        var innerCol = CreateInnerColumn();
                        rowView.AddView(innerCol);
                        var currCol = row.Where(obj => obj[0].ZoneColumnSequence == col).ToList();

                        if (currCol != null && currCol.Count > 0)
                        {
                            Console.WriteLine("SINGLE : " + r + " _ " + col + " _ " + colWidths[col] + ":" + rowHeights[r]);
                            var tankView = CreateTankView(currCol[0][0]);
                            innerCol.AddView(tankView, 0);
                            if (currCol[0][0].CellAlign == "bottom")
                                innerCol.SetGravity(GravityFlags.Bottom);
                            else
                                innerCol.SetGravity(GravityFlags.Top);
                        }
                        else
                        {
                            Console.WriteLine("EMPTY : " + r + " _ " + col + " _ " + colWidths[col] + ":" + rowHeights[r]);

                            // In APT mode, empty columns 0 to 2 of row 0 get zero-width spacers;
                            // every other empty cell is padded to its column width.
                            if (IsAPT)
                            {
                                if (r == 0)
                                {
                                    if (col < 3)
                                    {
                                        LinearLayout spaceHolder = CreateSpaceHolder(0);
                                        innerCol.AddView(spaceHolder, 0);
                                    }
                                    else
                                    {
                                        LinearLayout spaceHolder = CreateSpaceHolder(colWidths[col]);
                                        innerCol.AddView(spaceHolder, 0);
                                    }
                                }
                                else
                                {
                                    LinearLayout spaceHolder = CreateSpaceHolder(colWidths[col]);
                                    innerCol.AddView(spaceHolder, 0);
                                }
                            }
                            else
                            {
                                LinearLayout spaceHolder = CreateSpaceHolder(colWidths[col]);
                                innerCol.AddView(spaceHolder, 0);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Wraps one record's HorizontalTankView, built with the current scale and zoom flag, in a
        /// centred vertical layout, and records the view in tanks.
        /// </summary>
        private LinearLayout CreateTankView(BELRANIXTankLLVBO data)
        {
            var layoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layoutParameters.Gravity = GravityFlags.Fill;
            LinearLayout tankWrapper = new LinearLayout(context) { LayoutParameters = layoutParameters, Orientation = Android.Widget.Orientation.Vertical };
            tankWrapper.SetGravity(GravityFlags.Center);
            HorizontalTankView tankView = new HorizontalTankView(context, data, scale, isZoomedOut, pictoColor, MultiZoneIds);
            tankWrapper.AddView(tankView);
            tanks.Add(tankView);
            return tankWrapper;
        }

        private LinearLayout CreateRowView()
        {
            // Wraps its content horizontally and fills the parent's height, with one inner column
            // added per grid column.
            var layoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            layoutParameters.Gravity = GravityFlags.Center;
            return new LinearLayout(context) { LayoutParameters = layoutParameters, Orientation = Android.Widget.Orientation.Horizontal };
        }

        private LinearLayout CreateInnerColumn()
        {
            // Defaults to bottom gravity until a placed cell's CellAlign overrides it; the layout
            // code always adds it, even for columns without tanks.
            var layoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            layoutParameters.Gravity = GravityFlags.Center;
            LinearLayout padding = new LinearLayout(context) { LayoutParameters = layoutParameters, Orientation = Android.Widget.Orientation.Vertical };
            padding.SetGravity(GravityFlags.Bottom);
            return padding;
        }
        private LinearLayout CreateSpaceHolder(double width)
        {
            // The width is the unscaled column width times scale, truncated to whole pixels; a
            // width of 0 gives an empty spacer.
            var layoutParams = new LinearLayout.LayoutParams((int)(width * scale), ViewGroup.LayoutParams.WrapContent);
            LinearLayout spaceHolder = new LinearLayout(context) { LayoutParameters = layoutParams, Orientation = Android.Widget.Orientation.Vertical };
            spaceHolder.SetGravity(GravityFlags.Top);
            return spaceHolder;
        }
    }
}
