/*
 * Builds a grid of tank views inside a placeholder layout from tank records drawn sideways: each
 * record's ZoneRowSequence becomes a screen column and its ZoneColumnSequence a stacked row, so a
 * decoded bitmap's width sizes a row and its height sizes a column. The constructor runs
 * ProcessData, which groups records by cell, finds zone rows that must share one merged column,
 * measures row heights and column widths, and fits the grid into the container. It then calls
 * LayoutViews, which rebuilds the view tree from the shared columnData, widths, heights and scale.
 * LayoutViews records every TankView it creates in tanks. Changing ScaleFactor redoes the scale
 * and layout, and the checkbox methods act only on the views from the latest layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using Android.App;

namespace Sitemaster.Droid
{
    public class TankHorizontalDesigner
    {
        private Activity context;
        private View container;
        private RelativeLayout placeHolder;
        /// <summary>
        /// Taken from the activity and handed to every TankView so tank events reach the activity.
        /// </summary>
        private TankEvents handler;
        private List<BELRANIXTankLLVBO> tankData;

        /// <summary>
        /// Column widths, keyed like columnData (a plain zone-row index or a composite merged-row
        /// key). Each holds the widest summed bitmap height found across that column's rows.
        /// </summary>
        private Dictionary<int, double> widths = new Dictionary<int, double>();
        /// <summary>
        /// Zone rows spanned by any cell that holds more than one tank. All of them are drawn
        /// together in one screen column.
        /// </summary>
        private HashSet<int> rowsToBeMerged = new HashSet<int>();
        /// <summary>
        /// Filled by CreateTankView and cleared at the start of each layout, so the checkbox
        /// methods below only see the current views.
        /// </summary>
        private List<TankView> tanks = new List<TankView>();

        /// <summary>
        /// maxRows holds the largest ZoneColumnSequence and maxCols the largest ZoneRowSequence,
        /// because zone columns become screen rows here.
        /// </summary>
        private int maxRows, maxCols;
        private double calcHeight, calcWidth, aspectRatio;
        private float scale;
        private bool IsAPT;

        /// <summary>
        /// Row height per zone column, indexed 0..maxRows, taken as the widest bitmap found in that
        /// zone column.
        /// </summary>
        private double[] heights;
        private bool isZoomedOut;
        /// <summary>
        /// Maps a column key to the cell lists drawn in that screen column. A composite key holds
        /// the cells of every merged zone row.
        /// </summary>
        private Dictionary<int, List<List<BELRANIXTankLLVBO>>> columnData;

        /// <summary>
        /// 0.3 is the zoomed-out level: the setter treats exactly 0.3f as zoomed out and any other
        /// value as zoomed in.
        /// </summary>
        float scaleFactor = (float)0.3;
        public float ScaleFactor {
            get { return scaleFactor; }
            set
            {
                scaleFactor = value;
                // Skipped until ProcessData has built columnData, since the relayout needs it.
                if (columnData != null)
                {
                    CalculateScale();
                    LayoutViews(this.columnData);
                    // LayoutViews has already built the new TankViews with the old flag, so the
                    // ShowHideTankViewExtras call below is what brings them in line with the new
                    // value.
                    if (scaleFactor.Equals(0.3f))
                    {
                        isZoomedOut = true;
                    }
                    else
                    {
                        isZoomedOut = false;
                    }
                    ShowHideTankViewExtras();
                }
            }
        }
       
        public TankHorizontalDesigner(Activity activity, List<BELRANIXTankLLVBO> tankData, View container, RelativeLayout placeHolder,bool isZoomedOut,bool isAPT)
        {
            // The activity must implement TankEvents, otherwise this cast throws
            // InvalidCastException.
            handler = (TankEvents)activity;
            context = activity;
            this.tankData = tankData;
            this.placeHolder = placeHolder;
            this.container = container;
            this.isZoomedOut = isZoomedOut;
            this.IsAPT = isAPT;
            // ProcessData reads container.Width and Height, so the container needs its measured
            // size when the constructor runs.
            ProcessData();
        }

        private void UpdateMaxColsAndRows()
        {
            foreach (var tank in tankData)
            {
                // The axes are swapped on purpose: the largest zone column index is stored as
                // maxRows and the largest zone row index as maxCols.
                maxRows = Math.Max(tank.ZoneColumnSequence, maxRows);
                maxCols = Math.Max(tank.ZoneRowSequence, maxCols);
            }
        }

        void ProcessData()
        {
            UpdateMaxColsAndRows();

            // One slot per zone column 0..maxRows, so every ZoneColumnSequence index fits.
            heights = new double[maxRows + 1];
            Dictionary<String, List<BELRANIXTankLLVBO>> lstTankData = new Dictionary<String, List<BELRANIXTankLLVBO>>();
            foreach (var data in tankData)
            {
                // Every image is decoded here only to read its width for the row heights.
                var bmp = BitmapFactory.DecodeByteArray(data.ImageInBytes, 0, data.ImageInBytes.Length);

                List<BELRANIXTankLLVBO> lst = new List<BELRANIXTankLLVBO>(new BELRANIXTankLLVBO[] { data });
                // Cells are keyed by joining the row and column numbers as text, e.g. row 2 column
                // 5 gives "25". A second record for the same cell is appended to the existing
                // list.
                if (lstTankData.ContainsKey(data.ZoneRowSequence.ToString() + data.ZoneColumnSequence.ToString()))
                {
                    lst = lstTankData[data.ZoneRowSequence.ToString() + data.ZoneColumnSequence.ToString()];
                    lst.Add(data);
                }
                else
                {
                    lstTankData.Add(data.ZoneRowSequence.ToString() + data.ZoneColumnSequence.ToString(), lst);
                }
                // For APT layouts the record at cell (0,0) is left out of the row heights. All
                // other records count.
                if (!IsAPT)
                {
                    heights[data.ZoneColumnSequence] = Math.Max(heights[data.ZoneColumnSequence], bmp.Width);
                }
                else if(!(data.ZoneColumnSequence==0 && data.ZoneRowSequence==0))
                {
                    heights[data.ZoneColumnSequence] = Math.Max(heights[data.ZoneColumnSequence], bmp.Width);
                }
            }

            // A cell with N records spans N consecutive zone rows starting at its own row. For
            // example, 3 tanks in row 2 mark rows 2, 3 and 4 as merged.
            var rowData = lstTankData.Values.Where(list => list.Count > 1).ToList();
            foreach (var list in rowData)
            {
                var idx = list[0].ZoneRowSequence + list.Count;
                for (int i = list[0].ZoneRowSequence; i < idx; i++)
                {
                    rowsToBeMerged.Add(i);
                }
            }

            columnData = new Dictionary<int, List<List<BELRANIXTankLLVBO>>>();

            int key = 0;

            // Each merged row number becomes one decimal digit, with the first enumerated row in
            // the ones place. Rows enumerated as 2, 3, 4 give 2 + 30 + 400 = 432. With no merged
            // rows the key stays 0.
            for (int i = 0; i < rowsToBeMerged.Count; i++)
            {
                key = (key + (rowsToBeMerged.ElementAt(i) * (int)Math.Pow(10, i)));
            }

            // Every merged zone row pours its cells into the single composite-key entry; each
            // other row gets its own entry keyed by its index.
            for (int i = 0; i <= maxCols; i++)
            {

                if (rowsToBeMerged.Contains(i))
                {
                    if (columnData.ContainsKey(key))
                    {
                        columnData[key].AddRange(lstTankData.Values.Where(temp => temp[0].ZoneRowSequence == i).ToList());
                    }
                    else
                    {
                        columnData.Add(key, lstTankData.Values.Where(list => list[0].ZoneRowSequence == i).ToList());
                    }
                }
                else
                {
                    columnData.Add(i, lstTankData.Values.Where(list => list[0].ZoneRowSequence == i).ToList());
                }
            }

            foreach (var item in columnData)
            {
                key = item.Key;
                List<List<BELRANIXTankLLVBO>> currList = item.Value;

                // A key of more than one digit is composite, and its digits are decoded back into
                // the merged row numbers below.
                if (key.ToString().ToCharArray().Length > 1)
                {
                    for (int i = 0; i <= maxRows; i++)
                    {
                        var list = currList.Where(list => list[0].ZoneColumnSequence == i).ToList();

                        foreach (var chr in key.ToString().ToCharArray())
                        {
                            int currRow = (int)char.GetNumericValue(chr);
                            var itemList = list.Where(list => list[0].ZoneRowSequence == currRow).ToList();
                            // Tanks sharing one cell are later placed side by side in one inner
                            // row, so their bitmap heights are summed to get the width they need.
                            if (itemList != null && itemList.Count > 0 && itemList[0].Count > 1)
                            {
                                Console.WriteLine(itemList[0][0].ZoneRowSequence.ToString() + "_" + itemList[0][0].ZoneColumnSequence.ToString());
                                double w = 0;
                                foreach (var list1 in itemList[0])
                                {
                                    Bitmap bmp = BitmapFactory.DecodeByteArray(list1.ImageInBytes, 0, list1.ImageInBytes.Length);
                                    w = w + bmp.Height;
                                }

                                if (widths.ContainsKey(key))
                                {
                                    widths[key] = Math.Max(widths[key], w);
                                }
                                else
                                {
                                    widths.Add(key, w);
                                }
                            }
                            else if (itemList != null && itemList.Count > 0 && itemList[0].Count == 1)
                            {
                                Console.WriteLine(itemList[0][0].ZoneRowSequence.ToString() + "_" + itemList[0][0].ZoneColumnSequence.ToString());
                                Bitmap bmp = BitmapFactory.DecodeByteArray(itemList[0][0].ImageInBytes, 0, itemList[0][0].ImageInBytes.Length);
                                if (widths.ContainsKey(key))
                                {
                                    widths[key] = Math.Max(widths[key], bmp.Height);
                                }
                                else
                                {
                                    widths.Add(key, bmp.Height);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For a plain column only the first record of each cell counts, matching
                    // LayoutViews, which draws only that record.
                    for (int i = 0; i <= maxRows; i++)
                    {
                        var list = currList.Where(list => list[0].ZoneColumnSequence == i).ToList();
                        if (list != null && list.Count > 0)
                        {
                            Console.WriteLine(list[0][0].ZoneRowSequence.ToString() + "_" + list[0][0].ZoneColumnSequence.ToString());
                            Bitmap bmp = BitmapFactory.DecodeByteArray(list[0][0].ImageInBytes, 0, list[0][0].ImageInBytes.Length);
                            if (widths.ContainsKey(key))
                            {
                                widths[key] = Math.Max(widths[key], bmp.Height);
                            }
                            else
                            {
                                widths.Add(key, bmp.Height);
                            }
                        }
                    }

                }
            }

            // Example: heights summing to 1600 and widths to 2000 give aspectRatio 0.8.
            var iHeight = heights.Sum();
            var iWidth = widths.Values.Sum();

            aspectRatio = iHeight / iWidth;

            // 20 pixels are kept as margin on each axis.
            var tWidth = container.Width - 20;
            var tHeight = container.Height - 20;

            var heightAtFullWidth = tWidth * aspectRatio;


            // Example: a 1020x620 container gives 1000x600. At full width the height would be 1000
            // * 0.8 = 800 > 600, so the fit is limited by height: calcHeight 600, calcWidth 600 /
            // 0.8 = 750.
            if (heightAtFullWidth > tHeight)
            {
                calcWidth = tHeight / aspectRatio;
                calcHeight = tHeight;
            }
            else
            {
                calcWidth = tWidth;
                calcHeight = heightAtFullWidth;
            }

            CalculateScale();

            LayoutViews(this.columnData);
        }

        private void CalculateScale()
        {
            var totalHeight = heights.Sum();
            // Pixels per bitmap pixel, shrunk by ScaleFactor. For example, calcHeight 600 over
            // total height 2000 is 0.3, and times 0.3 this gives a scale of 0.09.
            scale = (float)(calcHeight / totalHeight) * this.ScaleFactor;
        }

        /// <summary>
        /// Rebuilds the views from the stored columnData with the current scale and widths.
        /// </summary>
        public void LayoutViews()
        {
            LayoutViews(this.columnData);
        }
        void LayoutViews(Dictionary<int, List<List<BELRANIXTankLLVBO>>> columnData)
        {
            tanks.Clear();
            var list = widths.Keys.ToList();
            // Columns are ordered by the last digit of their key. A composite key sorts at its
            // first-enumerated merged row: keys 0, 1, 432, 5 sort by 0, 1, 2, 5.
            list.Sort((c1, c2) => (c1 % 10).CompareTo(c2 % 10));

            var rel = this.placeHolder;
            // Any earlier layout is removed so a rebuild does not stack a second grid.
            if (rel.ChildCount > 0)
            {
                rel.RemoveAllViews();
            }

            // One horizontal strip holds every screen column and is centred in the placeholder.
            var tankView = new LinearLayout(this.context) { Orientation = Orientation.Horizontal };

            var relParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            relParams.AddRule(LayoutRules.CenterHorizontal);
            relParams.AddRule(LayoutRules.CenterVertical);
            rel.AddView(tankView, relParams);


            // This walks the sorted width keys. Rows that hold no tank have no width key and are
            // not laid out.
            for (int i = 0; i < list.Count; i++)
            {
                int key = list[i];
                List<List<BELRANIXTankLLVBO>> tankDatas = columnData[key];
                var colView = CreateColumnView();
                tankView.AddView(colView);


                // Composite keys are at least 10, while plain row indexes here are single digits.
                if (key > 9)
                {
                    for (int colIdx = 0; colIdx <= maxRows; colIdx++)
                    {
                        var innerRow = CreateInnerRow();
                        // Each new row is inserted at index 0, so zone column 0 ends up at the
                        // bottom of the column.
                        colView.AddView(innerRow, 0);

                        var innerTankDatas = tankDatas.Where(obj => obj[0].ZoneColumnSequence == colIdx).ToList();
                        // Visits the merged rows in set order and fills this zone column's inner
                        // row from their cells.
                        foreach (var t in rowsToBeMerged)
                        {
                            int currRow = t;
                            var currTankDatas = innerTankDatas.Where(obj => obj[0].ZoneRowSequence == currRow).ToList();

                            // A multi-tank cell takes over the whole inner row: whatever earlier
                            // merged rows added is removed, and the break stops later rows from
                            // adding more.
                            if (currTankDatas != null && currTankDatas.Count > 0 && currTankDatas[0].Count > 1)
                            {
                                if (innerRow.ChildCount > 0)
                                {
                                    innerRow.RemoveAllViews();
                                }

                                foreach (var item in currTankDatas[0])
                                {
                                    Console.WriteLine("MERGED : " + currRow.ToString() + " _ " + colIdx.ToString() + " _ " + heights[colIdx].ToString() + ":" + widths[key].ToString());
                                    var innnerView = CreateTankView(item);
                                    
                                    // Inserting at index 0 places the tanks in reverse of their
                                    // list order.
                                    innerRow.AddView(innnerView, 0);
                                }
                                // A CellAlign of "bottom" pushes the row's tanks to the right; any
                                // other value pushes them to the left.
                                if (currTankDatas[0][0].CellAlign == "bottom")
                                {
                                    innerRow.SetGravity(GravityFlags.Right);
                                }
                                else
                                {
                                    innerRow.SetGravity(GravityFlags.Left);
                                }
                                break;
                            }
                            else if (currTankDatas != null && currTankDatas.Count > 0 && currTankDatas[0].Count == 1)
                            {
                                Console.WriteLine("M_SINGLE : " + currRow.ToString() + " _ " + colIdx.ToString() + " _ " + heights[colIdx].ToString() + ":" + widths[key].ToString());
                                var innnerView = CreateTankView(currTankDatas[0][0]);
                                
                                // Single-tank cells from different merged rows are appended, so
                                // they line up left to right in set order.
                                innerRow.AddView(innnerView);
                            }
                            else
                            {
                                Console.WriteLine("M_EMPTY : " + key.ToString() + " _ " + colIdx.ToString() + " _ " + heights[colIdx].ToString() + ":" + widths[key].ToString());

                                var itemsBelowCurrItem = innerTankDatas.Where(obj => obj[0].ZoneRowSequence == (currRow + 1)).ToList();
                                var itemsAboveCurrItem = innerTankDatas.Where(obj => obj[0].ZoneRowSequence == (currRow - 1)).ToList();
                                
                                // A spacer of the row's height is added only when the rows just
                                // below and above are empty in this zone column too.
                                if((itemsBelowCurrItem == null || itemsBelowCurrItem.Count <= 0 || itemsBelowCurrItem[0].Count <= 0)
                                && (itemsAboveCurrItem == null || itemsAboveCurrItem.Count <= 0 || itemsAboveCurrItem[0].Count <= 0))
                                {
                                    var spaceHolder = CreateSpaceHolder(heights[colIdx]);
                                    innerRow.AddView(spaceHolder);
                                }
                                
                            }
                        }

                    }
                }
                else
                {
                    for (int colIdx = 0; colIdx <= maxRows; colIdx++)
                    {
                        var innerRow = CreateInnerRow();
                        colView.AddView(innerRow, 0);

                        // Only the first cell's first record is drawn for a plain column.
                        var currTankData = tankDatas.Where(obj => obj[0].ZoneColumnSequence == colIdx).ToList();
                        if (currTankData != null && currTankData.Count > 0)
                        {
                            Console.WriteLine("SINGLE : " + key.ToString() + " _ " + colIdx.ToString() + " _ " + heights[colIdx].ToString() + ":" + widths[key].ToString());
                            var innnerView = CreateTankView(currTankData[0][0]);                            
                            innerRow.AddView(innnerView, 0);
                            if (currTankData[0][0].CellAlign == "bottom")
                            {
                                innerRow.SetGravity(GravityFlags.Right);
                            }
                            else
                            {
                                innerRow.SetGravity(GravityFlags.Left);
                            }
                        }
                        else
                        {
                            Console.WriteLine("EMPTY : " + key.ToString() + " _ " + colIdx.ToString() + " _ " + heights[colIdx].ToString() + ":" + widths[key].ToString());
                            // In APT layouts the first three rows of column key 0 get zero-height
                            // spacers instead of the row height.
                            if (IsAPT && key == 0 && colIdx < 3)
                            {
                                var spaceHolder = CreateSpaceHolder(0);
                                innerRow.AddView(spaceHolder, 0);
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
        /// Wraps a TankView in a centring layout and registers it in tanks so the checkbox and zoom
        /// methods can reach it.
        /// </summary>
        LinearLayout CreateTankView(BELRANIXTankLLVBO data)
        {
            var outerRow_params = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            outerRow_params.Gravity = GravityFlags.Fill;

            var innerView = new LinearLayout(this.context) { LayoutParameters = outerRow_params, Orientation = Orientation.Horizontal };
            innerView.SetGravity(GravityFlags.Center);
            // The view takes the scale and zoom flag current at creation time.
            var tankView = new TankView(this.context, data, scale, isZoomedOut, this.handler, false);
            innerView.AddView(tankView);
            tanks.Add(tankView);
            return innerView;
            
        }

        LinearLayout CreateColumnView()
        {
            var outerRow_params = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            outerRow_params.Gravity = GravityFlags.Center;

            var colView = new LinearLayout(this.context) { LayoutParameters = outerRow_params, Orientation = Orientation.Vertical };
            return colView;
        }

        LinearLayout CreateInnerRow()
        {
            // Spans the column's width and defaults to right gravity. LayoutViews overrides this
            // with left gravity for tanks whose CellAlign is not "bottom".
            var outerRow_params = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            outerRow_params.Gravity = GravityFlags.Center;
            var innerRow = new LinearLayout(this.context) { LayoutParameters = outerRow_params, Orientation = Orientation.Horizontal };
            innerRow.SetGravity(GravityFlags.Right);
            return innerRow;
        }

        LinearLayout CreateSpaceHolder(double height)
        {
            // The height is scaled like the tanks. For example, a row height of 400 at scale 0.09
            // gives a 36-pixel spacer.
            var innerRow = new LinearLayout(this.context) { LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)(height * this.scale)), Orientation = Orientation.Horizontal };
            innerRow.SetGravity(GravityFlags.Top);
            return innerRow;
        }

        private Bitmap ResizeAndRotate(BELRANIXTankLLVBO data)
        {
            // The decoded bitmap is disposed when the block ends; only the scaled copy is
            // returned.
            using (var bitmap = BitmapFactory.DecodeByteArray(data.ImageInBytes, 0, data.ImageInBytes.Length))
            {
                var matrix = new Matrix();
                // The matrix carries only the uniform scale.
                matrix.PreScale(scale, scale);
                return BitmapHelpers.CreateScaledCopy(bitmap, matrix);
            }
        }

        public void ShowHideTankViewExtras()
        {
            // Pushes the current zoom flag to every tank view of the latest layout.
            foreach (var tank in tanks)
            {
                tank.ShowHideTankExtras(this.isZoomedOut);
            }
        }

        public void SelectOrDeselectCheckbox(bool isChecked)
        {
            foreach (var tank in tanks)
            {
                tank.SelectOrDeselectCheckBox(isChecked);
            }
        }

        public void EnableOrDisableCheckbox(List<BELRANIXTankLLVBO> objs)
        {
            foreach (var obj in objs)
            {
                // The tank is matched by HullMapId, and its record is replaced with the incoming
                // one before its checkbox state is re-evaluated.
                var tank = tanks.Where(temp => temp.obj.HullMapId == obj.HullMapId).FirstOrDefault();
                tank.obj = obj;
                tank.EnableCheckboxIfApply();
            }
        }

        public void EnableDisableCheckboxes(BELRANIXTankLLVBO tankLLVBO, List<BELRANIXTankLLVBO> lstTankllvBo)
        {
            foreach (var tank in tanks)
            {
                // With a tank given, only the tank with the same HullMapId is enabled. Without
                // one, each tank is enabled or disabled by its CssClassCode in the supplied list.
                if (tankLLVBO != null)
                {
                    if (tank.obj.HullMapId == tankLLVBO.HullMapId)
                        tank.EnableDisableCheckboxes(true);
                    else
                        tank.EnableDisableCheckboxes(false);
                }
                else
                {
                    var hullId = tank.obj.HullMapId;
                    // The code is upper-cased before the comparison, so "c3c3c3" also disables the
                    // checkbox.
                    var CssClassCode = lstTankllvBo.Where(x => x.HullMapId == hullId).Select(x => x.CssClassCode).FirstOrDefault().ToUpper();
                    if (CssClassCode == "C3C3C3")
                        tank.EnableDisableCheckboxes(false);
                    else
                        tank.EnableDisableCheckboxes(true);


                }
            }
        }

        /// <summary>
        /// True when every enabled checkbox is checked. Disabled unchecked boxes do not count, and
        /// an empty tanks list gives true.
        /// </summary>
        public bool isAllTanksSelected()
        {
            foreach (var tank in tanks)
            {
                var chk = tank.GetCurrentCheckBox();
                if (!chk.Checked && chk.Enabled)
                    return false;
            }
            return true;
        }

        public void  SelectOrDeselectCheckbox(BELRANIXTankLLVBO obj,bool isChecked)
        {
            // Acts only on the first tank whose HullMapId matches.
            tanks.Where(temp => temp.obj.HullMapId == obj.HullMapId).FirstOrDefault().SelectOrDeselectCheckBox(isChecked);
        }
    }
}
