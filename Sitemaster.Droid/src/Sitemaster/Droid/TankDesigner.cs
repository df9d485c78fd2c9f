/*
 * Lays out a grid of tank images inside an activity, sizing each cell from the decoded bitmaps so
 * the whole arrangement fits its container, then lets the activity drive checkbox, indicator and
 * red-dot state on the resulting views. ProcessData groups items by zone row and column sequence,
 * pools rows holding stacked items under one composite key, measures per-key widths and per-column
 * heights, and derives the fitted size. CalculateScale and LayoutViews turn that into nested
 * LinearLayouts of TankView objects. Setting ScaleFactor after construction re-runs scale and
 * layout: a factor of 1 builds into the thumbnail placeholder and records obligation images, any
 * other factor builds into the main placeholder and fills tanks, which the later state methods
 * walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Sitemaster.DataBase;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    public class TankDesigner
    {
        Activity context;
        View container;
        RelativeLayout placeHolder;
        RelativeLayout placeHolderThumbnail;
        /// <summary>
        /// Keyed like columnData; each value is the largest cropped bitmap height found in any
        /// column of that key, with stacked items in one cell summed first. LayoutViews lays out
        /// only the keys present here.
        /// </summary>
        Dictionary<int, double> widths = new Dictionary<int, double>();
        /// <summary>
        /// ZoneRowSequence values covered by any cell holding more than one item; all of them are
        /// pooled under one composite columnData key.
        /// </summary>
        HashSet<int> rowsToBeMerged = new HashSet<int>();
        public List<BELRANIXTankLLVBO> tankData;
        /// <summary>
        /// maxRows holds the largest ZoneColumnSequence and maxCols the largest ZoneRowSequence;
        /// both start at 0 and are only ever raised.
        /// </summary>
        int maxRows, maxCols;
        /// <summary>
        /// calcWidth and calcHeight are the fitted size in container pixels; aspectRatio is the
        /// summed heights divided by the summed widths.
        /// </summary>
        double calcHeight = 0, calcWidth = 0, aspectRatio = 0;
        /// <summary>
        /// Multiplier from raw bitmap pixels to on-screen size, applied to tank views and spacer
        /// heights.
        /// </summary>
        float scale = 1;
        TankEvents handler;
        /// <summary>
        /// TankView objects from the latest non-thumbnail layout; every checkbox, indicator and
        /// red-dot method below walks this list.
        /// </summary>
        List<TankView> tanks = new List<TankView>();
        bool IsAPT;
        /// <summary>
        /// Indexed by ZoneColumnSequence; each entry is the widest cropped bitmap width in that
        /// column, used for the fit and as the spacer height for empty cells.
        /// </summary>
        double[] heights;
        bool isZoomedOut;
        bool isPhotoLLV;
        /// <summary>
        /// Each value holds one inner list per occupied cell, and each inner list holds every item
        /// sharing that cell.
        /// </summary>
        Dictionary<int, List<List<BELRANIXTankLLVBO>>> columnData; // rows will be concatenated to form (unique) int keys
        /// <summary>
        /// Obligation images in thumbnail layout order; DisplayRedDot indexes this list with the
        /// position of each entry in tanks.
        /// </summary>
        List<ImageView> ThumbnailObligatoryImages = new List<ImageView>();
        private int scaleFactor;
        public int ScaleFactor
        {
            get
            {
                return scaleFactor;
            }
            set
            {
                scaleFactor = value;
                // Before ProcessData runs, columnData is null, so the constructor's assignment
                // only stores the value without laying anything out.
                if (columnData != null)
                {
                    // Set before LayoutViews because CreateTankView hands isZoomedOut to each new
                    // TankView.
                    isZoomedOut = scaleFactor == 1;
                    CalculateScale();
                    LayoutViews(columnData);

                    if (scaleFactor == 1)
                    {
                        isZoomedOut = true;
                    }
                    else
                    {
                        isZoomedOut = false;

                    }

                    // Reaches only views in tanks, which is empty right after a layout at factor
                    // 1.
                    ShowHideTankViewExtras();
                }
            }
        }
        public TankDesigner(Activity activity, List<BELRANIXTankLLVBO> tankData, View container, RelativeLayout placeHolder, RelativeLayout placeHolderthumbnail, bool isZoomedOut, bool isAPT, bool _isPhotoLLV = false)
        {
            isPhotoLLV = _isPhotoLLV;
            // Stores 1 so that the CalculateScale call inside ProcessData fits the whole grid to
            // the container.
            ScaleFactor = 1;
            this.isZoomedOut = isZoomedOut;
            // Throws InvalidCastException unless the activity implements TankEvents.
            handler = (TankEvents)activity;
            context = activity;
            this.tankData = tankData;
            this.placeHolder = placeHolder;
            this.placeHolderThumbnail = placeHolderthumbnail;
            this.container = container;
            IsAPT = isAPT;
            // ProcessData reads the container's Width and Height, so the container should already
            // have been laid out; before that both are 0 and the fitted size comes out negative.
            ProcessData();
        }

        /// <summary>
        /// Because the maxima are not reset, a repeated call keeps any larger values found earlier.
        /// </summary>
        void UpdateMaxColsAndRows()
        {
            foreach (var item in tankData)
            {
                maxRows = Math.Max(item.ZoneColumnSequence, maxRows);
                maxCols = Math.Max(item.ZoneRowSequence, maxCols);
            }
        }

        /// <summary>
        /// Each stage writes fields read by the next stage and by LayoutViews (heights, mappings,
        /// rowsToBeMerged, columnData, widths, then the fitted size), so the steps must run in this
        /// order.
        /// </summary>
        public void ProcessData()
        {

            UpdateMaxColsAndRows();

            heights = new double[maxRows + 1]; // widths for tank views in each column
            var mappings = new Dictionary<string, List<BELRANIXTankLLVBO>>();
            List<BELRANIXTankLLVBO> newtankData = new List<BELRANIXTankLLVBO>();
            // Gathers items sharing a cell next to each other, reversed. Example: A(1,2), B(0,0),
            // C(1,2) becomes C, A, B; when C is reached it is already contained and skipped.
            foreach (var tankItem in tankData)
            {
                if (!newtankData.Contains(tankItem))
                {
                    var res = tankData.Where(x => x.ZoneRowSequence.Equals(tankItem.ZoneRowSequence)
                                       && x.ZoneColumnSequence.Equals(tankItem.ZoneColumnSequence)).ToList();
                    if (res.Count > 1)
                        res.Reverse();
                    foreach (var item in res)
                    {
                        newtankData.Add(item);
                    }
                }
            }
            tankData = newtankData;
            foreach (var item in tankData)
            {
                // Decoded bitmaps serve only for measuring. Cropping one pixel from each edge
                // makes a 102 by 52 image count as 100 wide and 50 high.
                var bmp = BitmapFactory.DecodeByteArray(item.ImageInBytes, 0, item.ImageInBytes.Length);
                Bitmap cBmp = Bitmap.CreateBitmap(bmp, 1, 1, bmp.Width - 2, bmp.Height - 2); // cropping only for calculation purpose
                var list = new List<BELRANIXTankLLVBO>(new[] { item });
                // The key is the row sequence written directly before the column sequence; items
                // of one cell collect into the same list in the reordered sequence.
                if (mappings.ContainsKey($"{item.ZoneRowSequence}{item.ZoneColumnSequence}"))
                {
                    list = mappings[$"{item.ZoneRowSequence}{item.ZoneColumnSequence}"];
                    list.Add(item);
                }
                else
                {
                    mappings.Add($"{item.ZoneRowSequence}{item.ZoneColumnSequence}", list);
                }
                // In APT mode the item at row 0, column 0 adds nothing to column 0's height.
                if (!IsAPT || item.ZoneColumnSequence != 0 || item.ZoneRowSequence != 0)
                {
                    heights[item.ZoneColumnSequence] = Math.Max(heights[item.ZoneColumnSequence],
                                                                cBmp.Width);
                }

            }

            // identifies the row numbers where some columns need to be merged
            foreach (var list in mappings.Values
                              .Where<List<BELRANIXTankLLVBO>>(list => list.Count > 1).ToList())
            {
                // A cell at row 2 holding three items marks rows 2, 3 and 4 as merged.
                for (int row = list[0].ZoneRowSequence, end = row + list.Count; row < end; row++)
                {
                    rowsToBeMerged.Add(row);
                }
            }

            columnData = new Dictionary<int, List<List<BELRANIXTankLLVBO>>>();
            // key comparer list to arrange in ascending order
            int cKey = 0;
            // Each merged row becomes one decimal digit in HashSet enumeration order. Rows 2 then
            // 3 give 2 + 3*10 = 32, whose digits are later read back as rows 3 and 2.
            for (int i = 0; i < rowsToBeMerged.Count; i++)
            {
                cKey += (rowsToBeMerged.ElementAt(i) * (int)Math.Pow(10, i));
            }

            // sort and group tank data and updating the column data
            for (int idx = 0; idx <= maxCols; idx++)
            {
                // All merged rows share the cKey entry; every other row gets its own entry under
                // its row number, holding an empty list when it has no items.
                if (rowsToBeMerged.Contains(idx))
                {
                    if (columnData.ContainsKey(cKey))
                    {
                        columnData[cKey].AddRange(mappings.Values.Where(temp => temp[0].ZoneRowSequence == idx).ToList());
                    }
                    else
                    {
                        columnData.Add(cKey, mappings.Values.Where(list => list[0].ZoneRowSequence == idx).ToList());
                    }
                }
                else
                {
                    columnData.Add(idx, mappings.Values.Where(list => list[0].ZoneRowSequence == idx).ToList());
                }
            }
            foreach (var item in columnData)
            {
                cKey = item.Key;
                var list = item.Value;
                // A key of more than one digit is the composite merged key; each digit is parsed
                // back into a row number below.
                var key = cKey.ToString().ToCharArray();
                if (key.Length > 1)
                {
                    for (int idx = 0; idx <= maxRows; idx++)
                    {
                        var localList = list.Where(list => list[0].ZoneColumnSequence == idx).ToList();
                        foreach (var temp in key)
                        {
                            int currRow = (int)Char.GetNumericValue(temp);
                            var data = localList.Where(list => list[0].ZoneRowSequence == currRow).ToList();
                            // A stacked cell counts the sum of its items' heights. Items of 40 and
                            // 60 give 100, so widths for the key becomes at least 100 even if
                            // another column holds a single item of 80.
                            if (data != null && data.Count > 0 && data[0].Count > 1)
                            {
                                Console.WriteLine(data[0][0].ZoneRowSequence + "_" + data[0][0].ZoneColumnSequence);
                                double cHeight = 0;
                                foreach (var lst in data[0])
                                {
                                    var bmp = BitmapFactory.DecodeByteArray(lst.ImageInBytes, 0, lst.ImageInBytes.Length);
                                    Bitmap cBmp = Bitmap.CreateBitmap(bmp, 1, 1, bmp.Width - 2, bmp.Height - 2); // cropping only for calculation purpose
                                    cHeight += (cBmp.Height);
                                }
                                if (widths.ContainsKey(cKey))
                                {
                                    widths[cKey] = Math.Max(widths[cKey], cHeight);
                                }
                                else
                                {
                                    widths.Add(cKey, cHeight);
                                }
                            }
                            else if (data != null && data.Count > 0 && data[0].Count == 1)
                            {
                                Console.WriteLine(data[0][0].ZoneRowSequence + "_" + data[0][0].ZoneColumnSequence);
                                var bmp = BitmapFactory.DecodeByteArray(data[0][0].ImageInBytes, 0, data[0][0].ImageInBytes.Length);
                                Bitmap cBmp = Bitmap.CreateBitmap(bmp, 1, 1, bmp.Width - 2, bmp.Height - 2); // cropping only for calculation purpose
                                if (widths.ContainsKey(cKey))
                                {
                                    widths[cKey] = Math.Max(widths[cKey], cBmp.Height);
                                }
                                else
                                {
                                    widths.Add(cKey, cBmp.Height);
                                }
                            }
                        }

                    }
                }
                else
                {
                    // For a plain row key, only the first item of the first cell in each column is
                    // measured.
                    for (int idx = 0; idx <= maxRows; idx++)
                    {
                        var data = list.Where(list => list[0].ZoneColumnSequence == idx).ToList();
                        if (data != null && data.Count > 0)
                        {
                            Console.WriteLine(data[0][0].ZoneRowSequence + "_" + data[0][0].ZoneColumnSequence);
                            var bmp = BitmapFactory.DecodeByteArray(data[0][0].ImageInBytes, 0, data[0][0].ImageInBytes.Length);
                            Bitmap cBmp = Bitmap.CreateBitmap(bmp, 1, 1, bmp.Width - 2, bmp.Height - 2); // cropping only for calculation purpose
                            if (widths.ContainsKey(cKey))
                            {
                                widths[cKey] = Math.Max(widths[cKey], cBmp.Height);
                            }
                            else
                            {
                                widths.Add(cKey, cBmp.Height);
                            }
                        }
                    }
                }

            }

            // Computing the aspect ratio of tank roll
            var totalHeight = heights.Sum();
            var cWidth = widths.Values.Sum();
            // Double division: with no widths the sum is 0 and the ratio is infinity or NaN
            // instead of throwing.
            aspectRatio = totalHeight / cWidth;

            // View Width and Height are in pixels.
            var containerWidth = container.Width - 20;                 // adjusting 20 dp which is for adjusting padding
            var containerHeight = container.Height - 20;                 // adjusting 20 dp which is for adjustiing padding
            var propWidth = containerWidth * aspectRatio;

            // propWidth is the height needed if the grid fills the width. A 1020 by 420 container
            // gives 1000 by 400; with aspectRatio 0.5 the needed 500 exceeds 400, so the fit
            // becomes 800 by 400.
            if (propWidth > containerHeight)
            {
                calcWidth = containerHeight / aspectRatio;
                calcHeight = containerHeight;
            }
            else
            {
                calcWidth = containerWidth;
                calcHeight = propWidth;
            }

            CalculateScale();
            LayoutViews(columnData);
        }

        /// <summary>
        /// With calcHeight 400 and heights summing to 800, scale is 0.5 at ScaleFactor 1 and 1.0 at
        /// ScaleFactor 2, so factor 1 fits the whole grid and higher factors enlarge it.
        /// </summary>
        void CalculateScale()
        {
            var totalHeight = heights.Sum();
            scale = (float)(calcHeight / totalHeight) * ScaleFactor;
        }

        public void LayoutViews()
        {
            LayoutViews(columnData);
        }

        /// <summary>
        /// Rebuilds the whole view tree from scratch in the placeholder chosen by scaleFactor.
        /// </summary>
        private void LayoutViews(Dictionary<int, List<List<BELRANIXTankLLVBO>>> columnData)
        {
            // Emptied on every call but refilled only when scaleFactor is not 1, since
            // CreateTankView sends thumbnail views to ThumbnailObligatoryImages instead.
            tanks.Clear();
            if (scaleFactor == 1)
            {
                ThumbnailObligatoryImages.Clear();
            }

            List<int> keyList = widths.Keys.ToList();
            // Orders keys by their last digit, so the composite key sits where its first-entered
            // row would. Keys 0, 1, 32 and 4 come out as 0, 1, 32, 4.
            keyList.Sort((c1, c2) =>
            {
                int a = c1 % 10;
                int b = c2 % 10;
                return a.CompareTo(b);
            });
            var localReference = scaleFactor == 1 ? placeHolderThumbnail : placeHolder;
            if (localReference.ChildCount > 0)
            {
                localReference.RemoveAllViews();
            }
            // outermost view
            LinearLayout container = new LinearLayout(context)
            {
                Orientation = Orientation.Horizontal
            };
            var layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                               ViewGroup.LayoutParams.WrapContent);
            layoutParams.AddRule(LayoutRules.CenterHorizontal);
            layoutParams.AddRule(LayoutRules.CenterVertical);
            localReference.AddView(container, layoutParams);
            // some keys are product of two or more keys. They will be sorted and laid out next to each other
            for (int i = 0; i < keyList.Count; i++)
            {
                // Only keys that have a width, and so hold tanks, are laid out.
                var key = keyList[i];
                var data = columnData[key];
                var columnView = CreateColumnView();
                container.AddView(columnView);

                // Only the composite merged key exceeds 9; plain keys are single row numbers.
                if (key > 9)
                {
                    for (int colIdx = 0; colIdx <= maxRows; colIdx++)
                    {
                        LinearLayout innerRow = CreateInnerRow();
                        // Inserting each new row at index 0 puts higher ZoneColumnSequence values
                        // above lower ones, so column 0 ends at the bottom.
                        columnView.AddView(innerRow, 0);
                        var localCol = data.Where(obj => obj[0].ZoneColumnSequence == colIdx).ToList();
                        foreach (var idx in rowsToBeMerged)
                        {
                            var cRow = idx;
                            var mergedCol = localCol.Where(obj => obj[0].ZoneRowSequence == cRow).ToList();
                            // A stacked cell takes over the whole inner row: any views added for
                            // earlier merged rows are removed, and break skips the remaining
                            // merged rows for this column.
                            if (mergedCol != null && mergedCol.Count > 0 && mergedCol[0].Count > 1)
                            {
                                if (innerRow.ChildCount > 0)
                                {
                                    innerRow.RemoveAllViews();
                                }
                                // Adding each item at index 0 undoes the reversal made in
                                // ProcessData, so the stack shows left to right in the order the
                                // cell's items had in the incoming tankData.
                                foreach (var item in mergedCol[0])
                                {
                                    Console.WriteLine("MERGED : " + cRow + " _ " + colIdx + " _ " + heights[colIdx] + ":" + widths[key]);
                                    var tankView = CreateTankView(item);
                                    innerRow.AddView(tankView, 0);
                                }
                                break;
                            }
                            else if (mergedCol != null && mergedCol.Count > 0 && mergedCol[0].Count == 1)
                            {
                                Console.WriteLine("M_SINGLE : " + cRow + " _ " + colIdx + " _ " + heights[colIdx] + ":" + widths[key]);
                                var tankView = CreateTankView(mergedCol[0][0]);
                                innerRow.AddView(tankView);
                            }
                            else
                            {
                                Console.WriteLine("M_EMPTY : " + key + " _ " + colIdx + " _ " + heights[colIdx] + ":" + widths[key]);
                                // No spacer is added when the row just above or below holds a cell
                                // in this column, so that neighbour supplies the row's size.
                                var adjustCol = localCol.Where(obj => obj[0].ZoneRowSequence == cRow + 1).ToList();
                                var adjustCol1 = localCol.Where(obj => obj[0].ZoneRowSequence == cRow - 1).ToList();
                                if ((adjustCol != null && adjustCol.Count > 0 && adjustCol[0].Count > 0) || (adjustCol1 != null && adjustCol1.Count > 0 && adjustCol1[0].Count > 0))
                                {
                                    continue;
                                }
                                var spaceHolder = CreateSpaceHolder(heights[colIdx]);
                                innerRow.AddView(spaceHolder);
                            }
                            if (mergedCol != null && mergedCol.Count > 0)
                            {
                                // A CellAlign of "bottom" pushes the row's contents right; any
                                // other value, including null, pushes them left.
                                if (mergedCol[0][0].CellAlign == "bottom")
                                {
                                    innerRow.SetGravity(GravityFlags.Right);
                                }
                                else
                                {
                                    innerRow.SetGravity(GravityFlags.Left);
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int colIdx = 0; colIdx <= maxRows; colIdx++)
                    {
                        LinearLayout innerRow = CreateInnerRow();
                        columnView.AddView(innerRow, 0);
                        var localCol = data.Where(obj => obj[0].ZoneColumnSequence == colIdx).ToList();
                        if (localCol != null && localCol.Count > 0)
                        {
                            Console.WriteLine("SINGLE : " + key + " _ " + colIdx + " _ " + heights[colIdx] + ":" + widths[key]);
                            // Only the cell's first item is shown in a plain row key.
                            var tankView = CreateTankView(localCol[0][0]);
                            innerRow.AddView(tankView, 0);
                            if (localCol[0][0].CellAlign == "bottom")
                            {
                                innerRow.SetGravity(GravityFlags.Right);
                            }
                            else
                            {
                                innerRow.SetGravity(GravityFlags.Left);
                            }
                        }
                        else // if no tank data, use space holder to fill it.
                        {
                            Console.WriteLine("EMPTY : " + key + " _ " + colIdx + " _ " + heights[colIdx] + ":" + widths[key]);
                            // In APT mode the first three columns of key 0 get zero-height spacers
                            // instead of their measured heights.
                            if (IsAPT && key == 0 && colIdx < 3)
                            {
                                var aptSpaceHolder = CreateSpaceHolder(0);
                                innerRow.AddView(aptSpaceHolder, 0);
                            }
                            else
                            {
                                var spaceHolder = CreateSpaceHolder(heights[colIdx]);
                                innerRow.AddView(spaceHolder, 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a TankView in a centred horizontal layout and files the TankView in the list
        /// matching the current scaleFactor.
        /// </summary>
        private LinearLayout CreateTankView(BELRANIXTankLLVBO data)
        {
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.Fill
            };

            LinearLayout mainView = new LinearLayout(context)
            {
                LayoutParameters = layoutParams,
                Orientation = Orientation.Horizontal,
            };
            mainView.SetGravity(GravityFlags.Center);
            TankView tankView = new TankView(context, data, scale, isZoomedOut, handler, isPhotoLLV);
            mainView.AddView(tankView);
            if (scaleFactor == 1)
            {
                // This list is rebuilt with each thumbnail layout, so DisplayRedDot relies on its
                // order lining up with tanks.
                ThumbnailObligatoryImages.Add(tankView.obligation);
            }
            else
            {
                tanks.Add(tankView);
            }

            return mainView;
        }

        LinearLayout CreateColumnView()
        {
            LinearLayout.LayoutParams layoutparams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) { Gravity = GravityFlags.Center };
            return new LinearLayout(context)
            {
                LayoutParameters = layoutparams,
                Orientation = Orientation.Vertical
            };
        }

        LinearLayout CreateInnerRow()
        {
            // MatchParent width lets the row's gravity push its tanks to either side of the
            // column; Right is the default until CellAlign overrides it.
            LinearLayout.LayoutParams layoutparams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) { Gravity = GravityFlags.Center };
            var _innerRow = new LinearLayout(context)
            {
                LayoutParameters = layoutparams,
                Orientation = Orientation.Horizontal,
            };
            _innerRow.SetGravity(GravityFlags.Right);
            return _innerRow;
        }

        LinearLayout CreateSpaceHolder(double height)
        {
            // Height is the raw pixel height times scale, truncated: 100 at scale 0.5 gives 50
            // pixels, and 0 gives an empty row.
            var layoutparams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)(height * scale));
            var spaceHolder = new LinearLayout(context)
            {
                LayoutParameters = layoutparams,
                Orientation = Orientation.Horizontal,
            };
            spaceHolder.SetGravity(GravityFlags.Top);
            return spaceHolder;
        }

        /// <summary>
        /// PreScale places scaling before the 270 degree rotation, so the returned bitmap is scaled
        /// and has width and height swapped. The decoded source is disposed once the new bitmap has
        /// been created.
        /// </summary>
        Bitmap ResizeAndRotate(BELRANIXTankLLVBO data)
        {
            using (var bmp = BitmapFactory.DecodeByteArray(data.ImageInBytes, 0, data.ImageInBytes.Length))
            {
                var matrix = new Matrix();
                matrix.PostRotate(270);
                matrix.PreScale(scale, scale);
                return Bitmap.CreateBitmap(bmp, 0, 0, bmp.Width, bmp.Height, matrix, true);
            }
        }

        public void ShowHideTankViewExtras()
        {
            foreach (var item in tanks)
            {
                item.ShowHideTankExtras(isZoomedOut);
            }
        }

        public void SelectOrDeselectCheckbox(bool isChecked)
        {
            foreach (var tank in tanks)
            {
                tank.SelectOrDeselectCheckBox(isChecked);
            }
        }

        /// <summary>
        /// Replaces each matching tank's item and re-applies its checkbox rule; every item passed
        /// must match a tank in tanks, or FirstOrDefault returns null and the next line throws.
        /// </summary>
        public void EnableOrDisableCheckbox(List<BELRANIXTankLLVBO> objs)
        {

            foreach (var obj in objs)
            {
                TankView tankview = tanks.Where(temp => temp.obj.HullMapId == obj.HullMapId).FirstOrDefault();
                tankview.obj = obj;
                tankview.EnableCheckboxIfApply();
            }
        }

        /// <summary>
        /// Hides every indicator and restores each checkbox to whatever its own item allows.
        /// </summary>
        public void ResetLongPress()
        {
            foreach (var tank in tanks)
            {
                tank.DisplayIndicator(false);
                tank.EnableCheckboxIfApply();
            }
        }

        /// <summary>
        /// Passing null leaves indicators unchanged, yet every checkbox is still cleared and
        /// disabled.
        /// </summary>
        public void DisplayIndicator(BELRANIXTankLLVBO objs)
        {

            foreach (var tank in tanks)
            {
                if (objs != null)
                {
                    if (tank.obj.HullMapId == objs.HullMapId)
                    {
                        tank.DisplayIndicator(true);
                    }
                    else
                    {
                        tank.DisplayIndicator(false);
                    }
                }
                tank.SelectOrDeselectCheckBox(false);
                tank.EnableDisableCheckboxes(false);
            }
        }

        /// <summary>
        /// With tankLLVBO set, only its tank's checkbox is enabled; with null, each tank is decided
        /// from lstTankllvBo, which then must not be null.
        /// </summary>
        public void EnableDisableCheckboxes(BELRANIXTankLLVBO tankLLVBO, List<BELRANIXTankLLVBO> lstTankllvBo)
        {
            foreach (var tank in tanks)
            {
                if (tankLLVBO != null)
                {
                    if (tank.obj.HullMapId == tankLLVBO.HullMapId)
                    {
                        tank.EnableDisableCheckboxes(true);
                    }
                    else
                    {
                        tank.EnableDisableCheckboxes(false);
                    }
                }
                else
                {
                    var hullmapId = tank.obj.HullMapId;
                    foreach (var obj in lstTankllvBo)
                    {
                        // Entries without a CssClassCode are ignored, tanks with no matching entry
                        // keep their current state, and if several entries match, the last one
                        // decides.
                        if (obj.HullMapId == hullmapId && obj.CssClassCode != null)
                        {
                            // The code is compared without regard to case; a match, or a true edit
                            // status from IRCommonDL for the task type, disables the checkbox.
                            if (obj.CssClassCode.ToUpper() == "C3C3C3" ||
                                Sitemaster.DataBase.IRCommonDL.GetWorkStepEditStatus(DataFlowClass.ProjectId, obj.taskTypeCode, DataFlowClass.SystemId))
                            {
                                tank.EnableDisableCheckboxes(false);
                            }
                            else
                            {
                                tank.EnableDisableCheckboxes(true);
                            }
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Disabled checkboxes are ignored, and an empty tanks list counts as all selected.
        /// </summary>
        public bool isAllTanksSelected()
        {
            foreach (var tank in tanks)
            {
                var checkBox = tank.GetCurrentCheckBox();
                if (!checkBox.Checked && checkBox.Enabled)
                    return false;
            }
            return true;
        }

        public void SelectOrDeselectCheckbox(BELRANIXTankLLVBO obj, bool isChecked)
        {
            // Throws when no laid-out tank has the item's HullMapId.
            TankView tankview = tanks.Where(temp => temp.obj.HullMapId == obj.HullMapId).FirstOrDefault();
            tankview.SelectOrDeselectCheckBox(isChecked);
        }

        /// <summary>
        /// Reloads each tank's item from tankData by HullMapId before showing its dot, so tankData
        /// must hold every displayed HullMapId; the counter pairs each tank with the thumbnail
        /// image at the same position.
        /// </summary>
        public void DisplayRedDot()
        {
            int ctr = 0;
            foreach (var tank in tanks)
            {
                tank.obj = tankData.Where(obj => obj.HullMapId == tank.obj.HullMapId).FirstOrDefault();
                tank.DisplayRedDot(tank.obj.PhotoObligatoryStatus, tank.obj.ExclamationStatus);
                if (!tank.obj.PhotoObligatoryStatus)
                {
                    // Resource id 0 removes the thumbnail image's background.
                    ThumbnailObligatoryImages[ctr].SetBackgroundResource(0);
                }

                tank.SelectOrDeselectCheckBox(false);
                tank.EnableDisableCheckboxes(false);
                ctr++;
            }
        }
    }
}
