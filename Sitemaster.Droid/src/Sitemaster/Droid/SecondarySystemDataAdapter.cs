/*
 * Shows one row per secondary system, each with a title and a horizontal strip of coloured work
 * step boxes, and opens SecondarySystemLLVActivity for a row when its title or strip is tapped.
 * OnCreateViewHolder inflates a row, stores the RecyclerView parent that OnBindViewHolder later
 * hands to PopulateDeckData, and registers the row's strip in a shared list. OnBindViewHolder sets
 * the title and rebuilds the strip's boxes from the row's work steps. Scrolling any registered
 * strip scrolls all of them to the same horizontal offset, so the work step columns stay lined up
 * across rows. Binding relies on OnCreateViewHolder having run at least once, because that is
 * where the parent field is set.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using SQLite;
using System;
using System.Collections.Generic;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models;
using Sitemaster.Constants;
using Android.Widget;
using Plugin.CurrentActivity;
using Android.Graphics.Drawables;
using AutoMapper;
using static Android.Content.ClipData;
using Android.Provider;
using Newtonsoft.Json;

namespace Sitemaster.Droid
{
    [Android.App.ActivityAttribute(Label = "SecondarySystemDataAdapter")]
    public class SecondarySystemDataAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Used as the starting context for the detail activity Intent and to start it.
        /// </summary>
        Context context;
        /// <summary>
        /// Backing list; its Count is the item count and each index is one row.
        /// </summary>
        List<SystemWorkstepProgressBoxesBO> data = new List<SystemWorkstepProgressBoxesBO>();
        private List<HorizontalScrollView> horizontalScrollViews = new List<HorizontalScrollView>();
        /// <summary>
        /// Passed through unchanged as the "PositionalGroupID" extra on every navigation.
        /// </summary>
        private long PositionalGroupID;
        private string subHeaderTitle;
        private bool isOtherPosition;

        /// <summary>
        /// Overwritten on every bind with the holder just bound, so it only ever refers to the
        /// latest row.
        /// </summary>
        SecondarySystemDataAdapterHolder secondarySystemDataAdapterHolder;
        /// <summary>
        /// The RecyclerView parent from the most recent OnCreateViewHolder call; PopulateDeckData
        /// inflates work step boxes against its context.
        /// </summary>
        ViewGroup parent;
        public SecondarySystemDataAdapter(List<SystemWorkstepProgressBoxesBO> data, Context context,
            long PositionalGroupID, string subHeaderTitle,bool _isOtherPosition)
        {
            this.data = data;
            this.context = context;
            this.PositionalGroupID = PositionalGroupID;
            this.subHeaderTitle = subHeaderTitle;
            this.isOtherPosition = _isOtherPosition;
        }
        private void LinearLayout_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// One row per entry in data; an empty list shows no rows.
        /// </summary>
        public override int ItemCount
        {
            get { return data.Count; }
        }
        /// <summary>
        /// The id is the position itself, so ids move with the items when the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Picks the title, then rebuilds the row's work step strip, which also makes the strip
        /// clickable again.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            secondarySystemDataAdapterHolder = holder as SecondarySystemDataAdapterHolder;
            var headerTitle = string.Empty;
            // SystemName is used when it has text; if it is null or empty the title falls back to
            // SSSubPosition1Name.
            if (!string.IsNullOrEmpty(data[position].System.SystemName) && data[position].System.SystemName != null)
            {
                headerTitle = data[position].System.SystemName;
            }
            else
            {
                headerTitle = data[position].System.SSSubPosition1Name;
            }
            secondarySystemDataAdapterHolder.txtSStitle.Text = headerTitle;
            // Bind the data about progress 
            PopulateDeckData(secondarySystemDataAdapterHolder.container, parent, position);
        }
        /// <summary>
        /// Inflates the row, wires both tap handlers through the holder's current AdapterPosition
        /// rather than a captured position, so a recycled row navigates for whatever it shows now.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.activity_showlistitenour_ippdetail, parent, false);
            // Kept for OnBindViewHolder, which needs a parent to inflate the boxes.
            this.parent = parent;
            var viewHolder = new SecondarySystemDataAdapterHolder(view);
            viewHolder.txtSStitle.Click += (sender, e) =>
            {
                // NoPosition means the row is being removed or not yet laid out, so the tap is
                // ignored.
                if (viewHolder.AdapterPosition != RecyclerView.NoPosition)
                    NavigateToLLV(viewHolder.AdapterPosition);
            };
            HorizontalScrollView hlvHorizontalScrollView = view.
                FindViewById<HorizontalScrollView>(Resource.Id.hlv_scroll_BELRANIX);
            // Every created strip is registered so that a scroll on any one of them can be mirrored
            // to the others.
            hlvHorizontalScrollView.ScrollChange += HlvHorizontalScrollView_ScrollChange;
            horizontalScrollViews.Add(hlvHorizontalScrollView);
            LinearLayout llrecordsViewData = view.FindViewById<LinearLayout>(Resource.Id.llrecordsViewData);
            llrecordsViewData.Click += delegate (object sender, EventArgs e)
            {
                // Clicks on the strip are turned off on the first tap until the row is bound
                // again, so repeated taps do not open the detail view more than once.
                if (viewHolder.AdapterPosition == RecyclerView.NoPosition) return;
                llrecordsViewData.Clickable = false;
                NavigateToLLV(viewHolder.AdapterPosition);
            };
            return viewHolder;
        }
        /// <summary>
        /// Starts the detail activity for one row, passing the other-position flag, the group id,
        /// the row position, the sub-header title and the row's IrSysPosId as extras.
        /// </summary>
        private void NavigateToLLV(int position)
        {
            Intent intent = new Intent(context, typeof(SecondarySystemLLVActivity));
            intent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, isOtherPosition);
            intent.PutExtra("PositionalGroupID", PositionalGroupID);
            intent.PutExtra("position", position);
            intent.PutExtra("SubHeader", subHeaderTitle);
            intent.PutExtra(BELRANIXConstants.IR_SYS_POS_ID, data[position].System.IrSysPosId);
            context.StartActivity(intent);
        }
        /// <summary>
        /// Clears the strip and adds one inflated box per work step, choosing its icon, weight and
        /// percentage text from the system's state and the step's progress.
        /// </summary>
        private void PopulateDeckData(View convertView, ViewGroup parent, int position)
        {
            var llrecordsViewData = convertView.
                FindViewById<LinearLayout>(Resource.Id.llrecordsViewData);
            // Boxes from the row's previous binding are dropped, so a recycled row never shows
            // another system's steps.
            llrecordsViewData.RemoveAllViews();
            // Undoes the Clickable = false set by the strip's tap handler.
            llrecordsViewData.Clickable = true;
            // Steps are added left to right in list order; an empty list leaves the strip empty.
            for (var index = 0; index < data[position].WorkSteps.Count; index++)
            {
                WorkSteps workStepsBO = data[position].WorkSteps[index];
                // Deleted or cancelled systems do not show work steps without progress
                if (data[position].System.IsDeleted || data[position].System.IsCancelled.GetValueOrDefault())
                {
                    if (workStepsBO.ProgressPercentage == decimal.Zero)
                    {
                        continue;
                    }
                }
                // Inflated without attaching, so the layout params set below are the ones used
                // when the box is added to the strip.
                View resultView = LayoutInflater.From(parent.Context).Inflate(
                    Resource.Layout.activity_showlistitenour_ippdetaildecksinner, parent, false);
                LinearLayout resultItem = (LinearLayout)resultView;
                RelativeLayout resultWorkstepColorview = resultView.FindViewById<RelativeLayout>(Resource.Id.idrlworkstepcolor);
                ImageView resultImageViewRed = resultView.FindViewById<ImageView>(Resource.Id.imgvredcancel);
                TextView resultViewWorkStepName = resultView.FindViewById<TextView>(Resource.Id.txtWorkstepName);
                resultViewWorkStepName.Text = workStepsBO.WorkstepName;
                TextView resultViewWorkStepPercentage = resultView.FindViewById<TextView>(Resource.Id.txtworkstepprogress);
                // A deleted system takes precedence over a cancelled one; both hide the percentage
                // and show a cancel icon, differing only in the drawable.
                if (data[position].System.IsDeleted)
                {
                    resultViewWorkStepName.SetTypeface(null, TypefaceStyle.Normal);
                    resultImageViewRed.Visibility = ViewStates.Visible;
                    resultImageViewRed.SetBackgroundResource(Resource.Drawable.whitecancel);
                    resultViewWorkStepPercentage.Visibility = ViewStates.Gone;
                }
                else if (data[position].System.IsCancelled.GetValueOrDefault())
                {
                    resultViewWorkStepName.SetTypeface(null, TypefaceStyle.Normal);
                    resultImageViewRed.Visibility = ViewStates.Visible;
                    resultImageViewRed.SetBackgroundResource(Resource.Drawable.whitebackcancel);
                    resultViewWorkStepPercentage.Visibility = ViewStates.Gone;
                }
                else
                {
                    // For an active system: 0 shows just the name in normal weight, exactly 100
                    // shows a bold name with the green in-sync icon, and anything else shows a
                    // bold name with the percentage, for example 37.5 becomes "37.5%".
                    if (workStepsBO.ProgressPercentage == decimal.Zero)
                    {
                        resultViewWorkStepName.SetTypeface(null, TypefaceStyle.Normal);
                        resultViewWorkStepName.SetPadding(0, 0, 10, 0);
                        resultImageViewRed.Visibility = ViewStates.Gone;
                        resultViewWorkStepPercentage.Visibility = ViewStates.Gone;
                    }
                    else if (workStepsBO.ProgressPercentage == 100)
                    {
                        resultViewWorkStepName.SetTypeface(null, TypefaceStyle.Bold);
                        resultViewWorkStepName.SetPadding(0, 0, 10, 0);
                        resultImageViewRed.Visibility = ViewStates.Visible;
                        resultImageViewRed.SetBackgroundResource(Resource.Drawable.insyncgreen);
                        resultViewWorkStepPercentage.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        resultViewWorkStepName.SetTypeface(null, TypefaceStyle.Bold);
                        resultImageViewRed.Visibility = ViewStates.Gone;
                        resultViewWorkStepPercentage.Visibility = ViewStates.Visible;
                        resultViewWorkStepPercentage.Text = Convert.ToString(workStepsBO.ProgressPercentage) + "%";
                    }
                }
                // StepColor is taken as a hex colour without the leading "#", so "FF8800" is
                // parsed as "#FF8800"; Color.ParseColor throws on text it cannot read.
                resultWorkstepColorview.SetBackgroundColor(Android.Graphics.Color.ParseColor("#" + workStepsBO.StepColor));
                LinearLayout.LayoutParams llp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                // A 20 pixel right margin separates each box from the next one in the strip.
                llp.SetMargins(0, 0, 20, 0);
                resultItem.LayoutParameters = llp;
                llrecordsViewData.AddView(resultView);
            }
        }
        /// <summary>
        /// Mirrors the sender's horizontal offset to every registered strip, the sender included,
        /// while each strip keeps its own vertical offset.
        /// </summary>
        private void HlvHorizontalScrollView_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            View view = (View)sender;
            int scrollX = view.ScrollX;
            int scrollY = view.ScrollY;
            foreach (HorizontalScrollView hlvHorizontalScrollView in horizontalScrollViews)
            {
                hlvHorizontalScrollView.SmoothScrollTo(scrollX, hlvHorizontalScrollView.ScrollY);
            }
        }
    }
    /// <summary>
    /// Holds the title and the row's whole view; container is the row root, so lookups for the
    /// strip start there.
    /// </summary>
    public class SecondarySystemDataAdapterHolder : RecyclerView.ViewHolder
    {
        public View container { get; set; }
        public TextView txtSStitle { get; set; }
        public TextView txtExclamation { get; set; }
        public ImageView imgvRedDot { get; set; }
        public SecondarySystemDataAdapterHolder(View convertView) : base(convertView)
        {
            container = convertView;
            // The null-conditional lookups leave every view field null when no view is given.
            txtSStitle = convertView?.FindViewById<TextView>(Resource.Id.txtSStitle);
            txtExclamation = convertView?.FindViewById<TextView>(Resource.Id.txtExclamation);
            imgvRedDot = convertView?.FindViewById<ImageView>(Resource.Id.imgvredlayout);
        }
    }
}
