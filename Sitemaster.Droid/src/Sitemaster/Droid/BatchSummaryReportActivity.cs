/*
 * Lists the batch summary products of the current project (DataFlowClass.ProjectId) and opens
 * BatchSummaryPaintDetailsActvity for the tapped row. PreparePositionList loads and orders the
 * rows before OnCreate hands that same list to BatchSummaryReportAdapter. OnItemClick indexes the
 * list by adapter position and sends the row as JSON, together with its display name.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using Sitemaster.Controllers;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace Sitemaster.Droid
{
    [Activity(Theme = "@style/Theme.DesignDemo", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class BatchSummaryReportActivity : BaseActivity, BatchSummaryReportHolder.OnBatchSummaryItemClickListener
    {
        private Google.Android.Material.Navigation.NavigationView navigationView;
        RecyclerView lvBatchSummaryReport;
        BSRController bsrController;
        List<BatchSummaryBO> batchSummary = new List<BatchSummaryBO>();
        Context context;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.batchsummary_reportview);
            context = this;
            bsrController = new BSRController(this);
            InitializeToolBar(GetString(Resource.String.finalise), null, false);
            lvBatchSummaryReport = FindViewById<RecyclerView>(Resource.Id.lvBatchSummaryReport);
            // Must run before the adapter is built, because it replaces batchSummary with a new
            // sorted list; the adapter and OnItemClick both need that final list so that positions
            // line up.
            PreparePositionList();

            var mAdapter = new BatchSummaryReportAdapter(batchSummary, context);
            lvBatchSummaryReport.SetLayoutManager(new LinearLayoutManager(this));
            lvBatchSummaryReport?.AddItemDecoration(new DividerItemDecoration((Android.Content.Context)this, DividerItemDecoration.Vertical));
            mAdapter.SetOnItemClickListener(this);
            lvBatchSummaryReport.SetAdapter(mAdapter);
        }

        public override void OnBackPress()
        {
            base.OnBackPress();
            this.Finish();
        }

        private void PreparePositionList()
        {
            batchSummary = bsrController.GetBatchSummaryProductList(DataFlowClass.ProjectId);
            // Thinner names like "THINNER NO.12" are split at the dot: ThinnerNo becomes 12 and
            // the name becomes "THINNER NO", so thinners sort numerically instead of as text
            // ("NO.10" before "NO.2"). A name with no plain number after the dot keeps its full
            // name.
            batchSummary.Where(a=>a.BrandFamilyDetail.Contains("THINNER NO.")).ToList().ForEach(a=> {
                if (!int.TryParse(a.BrandFamilyDetail.Split('.')[1], out int thinnerNo)) return;
                a.ThinnerNo= thinnerNo;
                a.BrandFamilyDetail= a.BrandFamilyDetail.Split('.')[0];
            });
            
            // Sorting by name and then by ThinnerNo puts the split thinners together under the
            // single name "THINNER NO", in numeric order such as 2, 10, 12.
            batchSummary = batchSummary.
                 OrderBy(item => item.BrandFamilyDetail).
                 ThenBy(row => row.ThinnerNo).
                 ToList();

            // Names split above no longer have the dot, so they are rebuilt for display with a dot
            // and a space: "THINNER NO.12" ends up as "THINNER NO. 12".
            batchSummary.Where(a=>a.BrandFamilyDetail.Contains("THINNER NO") && !a.BrandFamilyDetail.Contains("THINNER NO.")).ToList().ForEach(a=> {
                a.BrandFamilyDetail= a.BrandFamilyDetail+". "+a.ThinnerNo.ToString();
            });

        }

        private void LvBatchSummaryReport_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Intent intent = new Intent(context, typeof(BatchSummaryPaintDetailsActvity));
            intent.PutExtra("PaintName", batchSummary[e.Position].BrandFamilyDetail);
            var json = JsonConvert.SerializeObject(batchSummary[e.Position]);
            intent.PutExtra("batchSummaryBO", json);
            context.StartActivity(intent);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Refreshes the reminder count whenever the screen resumes, including on return from
            // the details screen.
            InitializeReminderCount();

        }

        public void OnItemClick(int position)
        {
            Intent intent = new Intent(context, typeof(BatchSummaryPaintDetailsActvity));
            // PaintName becomes the details screen's toolbar title, and the JSON is deserialized
            // there as its BatchSummaryBO; position must index the same list the adapter was
            // given.
            intent.PutExtra("PaintName", batchSummary[position].BrandFamilyDetail);
            var json = JsonConvert.SerializeObject(batchSummary[position]);
            intent.PutExtra("batchSummaryBO", json);
            context.StartActivity(intent);
        }
    }
}
