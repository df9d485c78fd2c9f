/*
 * Shows the batches behind one product picked on the batch summary report. OnCreate deserializes
 * the BatchSummaryBO that arrives as JSON in the intent. CreateTableItems then loads that
 * product's batch rows through BSRController and groups them by colour, component and product. The
 * resulting BSRItemGroup list feeds a BatchSummaryReportHeaderAdapter in a vertical RecyclerView,
 * under a toolbar titled with the PaintName extra. tableGroup is rebuilt from scratch on each call
 * to CreateTableItems.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using Sitemaster.Controllers;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.Droid
{
    [Activity(Theme = "@style/AppThemeStyle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class BatchSummaryPaintDetailsActvity : BaseActivity
    {
        private Google.Android.Material.Navigation.NavigationView navigationView;
        RecyclerView paintHeaderListView;
        BSRController bsrController;
        List<BatchSummaryBO> productColorComp;
        List<BatchSummaryBO> productColorCompHaveCommonItem;
        List<BatchSummaryBO> productColorCompHaveDistItem;
        List<BatchSummaryBO> filteredData;
        BatchSummaryBO batchSummary;
        List<BSRItemGroup> tableGroup;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.batchsummary_paintDetails_view);

            string finalised = GetString(Resource.String.finalise);
            string title = Intent.GetStringExtra("PaintName");
            var batchSummaryObject = Intent.GetStringExtra("batchSummaryBO");
            // The report screen serializes the tapped row into this extra, so its ProjectId,
            // ProductId and ProductFlag decide what CreateTableItems loads.
            batchSummary = JsonConvert.DeserializeObject<BatchSummaryBO>(batchSummaryObject);
            paintHeaderListView = FindViewById<RecyclerView>(Resource.Id.listReport);
            InitializeToolBar(title, finalised, false);

            // Must run before SetAdapter, since the adapter is handed the tableGroup list that
            // this call creates.
            CreateTableItems();
            paintHeaderListView.SetLayoutManager(new LinearLayoutManager(this));
            paintHeaderListView?.AddItemDecoration(new DividerItemDecoration((Android.Content.Context)this, DividerItemDecoration.Vertical));
            paintHeaderListView.SetAdapter(new BatchSummaryReportHeaderAdapter(this, tableGroup));
        }

        public override void OnBackPress()
        {
            base.OnBackPress();
            this.Finish();
        }

        protected void CreateTableItems()
        {
            // Starts from an empty list each time, so a null or empty query result leaves no
            // groups and an empty list on screen.
            tableGroup = new List<BSRItemGroup>();
            bsrController = new BSRController(this);
            // ProductId must hold a value here because Value is read directly; a null ProductFlag
            // is passed as its type's default instead.
            productColorComp = bsrController.GetBatchSummaryProductDetails(batchSummary.ProjectId, batchSummary.ProductId.Value, batchSummary.ProductFlag.GetValueOrDefault());
            if (productColorComp != null && productColorComp.Count > 0)
            {
                // Keeps one representative per distinct colour, component and product, taken as
                // the first such row in query order. For example, rows (Red,A), (Blue,A), (Red,A)
                // give representatives (Red,A) then (Blue,A), so groups appear in order of first
                // appearance.
                productColorCompHaveDistItem = productColorComp.GroupBy(item => new { item.Colour, item.ComponentName,item.ProductId })
                                              .Select(s => s.First())
                                              .ToList();

                productColorCompHaveCommonItem = productColorComp.Except(productColorCompHaveDistItem).ToList();

                foreach (var item in productColorCompHaveDistItem)
                {
                    // Rows are matched on the grouping key, so every row sharing colour,
                    // component and product with the representative falls in its group,
                    // whatever its CompNo.
                    filteredData = productColorComp.Where(x => x.Colour == item.Colour && x.ProductId == item.ProductId && item.ComponentName == x.ComponentName).ToList();
                    if (filteredData != null)
                    {
                        // Where keeps query order, so filteredData[0] is the representative row
                        // itself and the headers carry its colour and component.
                        var bsrItemGroup = new BSRItemGroup
                        {
                            ColorHeader = filteredData[0].Colour,
                            ComponentHeader = filteredData[0].ComponentName
                        };

                        foreach (var tableItem in filteredData)
                        {
                            // Each row of the group becomes one table line: SiteCodeText is shown
                            // as MfgNation and BatchCode as BatchNo, while the ids and flags are
                            // carried along for the adapter.
                            bsrItemGroup.Items.Add(
                                new BSRTableItem
                                {
                                    MfgNation = tableItem.SiteCodeText,
                                    BatchNo = tableItem.BatchCode,
                                    productID = tableItem.ProductId,
                                    UsedInIR = tableItem.UsedInIR,
                                    isDefault = tableItem.DefaultChecked,
                                    BatchId = tableItem.BatchId,
                                    ProjectId = tableItem.ProjectId,
                                    UsedInBSR = tableItem.UsedInBSR,
                                    IsDeleted = tableItem.IsDeleted,
                                    SiteId = tableItem.SiteId,
                                    CompNo = tableItem.CompNo,
                                    Colour = tableItem.Colour
                                }
                            );
                        }
                        tableGroup.Add(bsrItemGroup);
                    }
                }
            }
        }

        /// <summary>
        /// The reminder count is refreshed each time the screen returns to the foreground, not only
        /// on creation.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            InitializeReminderCount();
        }

    }
}
