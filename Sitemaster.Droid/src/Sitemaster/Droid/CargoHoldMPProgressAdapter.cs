using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The work-step progress grid of a map's progress drawer: one box per task type with its
    /// colour, name and progress. The progress is computed by the data layer; the grid fills
    /// when that task ends.
    /// </summary>
    public class CargoHoldMPProgressAdapter : RecyclerView.Adapter
    {
        private List<BELRANIXProgressBO> progress = new List<BELRANIXProgressBO>();

        /// <summary>
        /// Screens make the adapter on the UI thread or on a worker; the grid is filled on the UI
        /// thread once the progress has been worked out. Progress that could not be worked out
        /// leaves the grid empty.
        /// </summary>
        public CargoHoldMPProgressAdapter(Task<List<BELRANIXProgressBO>> workStepProgress)
        {
            workStepProgress.ContinueWith(task => new Handler(Looper.MainLooper).Post(() =>
            {
                progress = task.Result ?? progress;
                NotifyDataSetChanged();
            }), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public override int ItemCount
        {
            get { return progress.Count; }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.activity_showlistitenour_ippdetaildecksinner, parent, false);
            return new CargoHoldMPProgressHolder(view);
        }

        /// <summary>
        /// A cancelled or deleted step shows its cancel mark; a finished one the green mark; any
        /// other progress above 0 shows its percentage.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var progressHolder = holder as CargoHoldMPProgressHolder;
            var step = progress[position];
            progressHolder.name.Text = step.TaskTypeName;
            progressHolder.percentage.Visibility = ViewStates.Gone;
            progressHolder.mark.Visibility = ViewStates.Gone;
            if (step.IsDeleted || step.IsCancelled)
            {
                progressHolder.mark.Visibility = ViewStates.Visible;
                progressHolder.mark.SetBackgroundResource(step.IsDeleted ? Resource.Drawable.whitecancel : Resource.Drawable.whitebackcancel);
            }
            else if (step.InspectionProgress == 100)
            {
                progressHolder.mark.Visibility = ViewStates.Visible;
                progressHolder.mark.SetBackgroundResource(Resource.Drawable.insyncgreen);
            }
            else if (step.InspectionProgress > 0)
            {
                progressHolder.percentage.Visibility = ViewStates.Visible;
                progressHolder.percentage.Text = Convert.ToString(step.InspectionProgress) + "%";
            }
            if (!string.IsNullOrEmpty(step.CssClassCode))
            {
                progressHolder.colour.SetBackgroundColor(Color.ParseColor("#" + step.CssClassCode));
            }
        }
    }

    public class CargoHoldMPProgressHolder : RecyclerView.ViewHolder
    {
        public RelativeLayout colour { get; set; }
        public ImageView mark { get; set; }
        public TextView name { get; set; }
        public TextView percentage { get; set; }

        public CargoHoldMPProgressHolder(View itemView) : base(itemView)
        {
            colour = itemView.FindViewById<RelativeLayout>(Resource.Id.idrlworkstepcolor);
            mark = itemView.FindViewById<ImageView>(Resource.Id.imgvredcancel);
            name = itemView.FindViewById<TextView>(Resource.Id.txtWorkstepName);
            percentage = itemView.FindViewById<TextView>(Resource.Id.txtworkstepprogress);
        }
    }
}
