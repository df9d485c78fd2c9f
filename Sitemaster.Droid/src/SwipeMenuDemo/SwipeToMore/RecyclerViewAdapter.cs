/*
 * Binds a list of SM_Mob_IndexProjects to IndexPage rows, showing each project name and a sync
 * status. Status text and colours come from the last sync date and the sync flags, and an empty
 * role overrides the background. A row tap marks the IndexActivity as clicked, stores the row's
 * adapter position for GetClickedPosition and forwards the tap to the activity's
 * ItemClickListener.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models;
using Sitemaster.Droid;
using System;

namespace SwipeMenuDemo.SwipeToMore
{

    public class RecyclerViewAdapter : RecyclerView.Adapter
    {
       
        private IndexActivity context;
        /// <summary>
        /// Receives every row tap together with the tapped row's adapter position.
        /// </summary>
        private IndexActivity.ItemClickListener itemClickListener;
        // To get Item details from the drydock dataset list
        internal List<SM_Mob_IndexProjects> dataListItem;
        /// <summary>
        /// Last tapped adapter position. It is 0 until the first tap and is then kept until the
        /// next one.
        /// </summary>
        int clickedPos;
        View View;
        private RecyclerView recyclerView;
        public RecyclerViewAdapter(IndexActivity context, List<SM_Mob_IndexProjects> data, IndexActivity.ItemClickListener itemClickListener, RecyclerView recyclerView)
        {
            this.recyclerView = recyclerView;
            this.context = context;
            this.itemClickListener = itemClickListener;
            // The list is kept by reference, so the caller must notify the adapter after changing
            // it.
            dataListItem = data;//set value for At Drydock Events Data. Binding data with the recycler view items
        }
        //on create view
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
           
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.IndexPage, parent, false);

            return new RecyclerViewHolder(view);
        }
        private void Mainview_Click(object sender, EventArgs e)
        {
            context.hasClicked = true;
            // Finds the position from the tapped view inside the RecyclerView, not from the bound
            // position. This stays correct after rows are recycled.
            clickedPos = recyclerView.GetChildAdapterPosition((View)sender);
            itemClickListener.onRecyclerviewItemClick((View)sender, clickedPos);
        }
        //on Bind view
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            RecyclerViewHolder view = holder as RecyclerViewHolder;
            // Removing before adding keeps exactly one handler per holder, even when a recycled
            // holder is bound many times.
            view.ItemView.Click -= Mainview_Click;
            view.ItemView.Click += Mainview_Click;
            view.ShipName.Text = dataListItem[position].ProjectName;
            
            // Year 1 is the default DateTime, so this project has never synced. It gets a yellow
            // background and dark red text.
            if (dataListItem[position].LastSynced.Year == 1)
            {
                view.Status.Text = "Not synced";
                view.indexPageLayout.SetBackgroundResource(Resource.Color.app_yellow_background_color);
                view.Status.SetTextColor(Color.Rgb(181, 27, 0));
            }
            else if (dataListItem[position].IsSyncCompleted)
            {
                view.indexPageLayout.SetBackgroundResource(Resource.Color.white);
                // Formats the date with the localized DateTimeFormat and appends the localized
                // HourFormat text after a space.
                view.Status.Text = "Last synced " + dataListItem[position].LastSynced.ToString(Utility.GetLocalizedString(context, "DateTimeFormat")) + " " + Utility.GetLocalizedString(context, "HourFormat");
                view.Status.SetTextColor(Color.Rgb(51, 51, 51));
            }
            else
            {
                // A sync that started but did not complete. The background is white only once a
                // first sync has finished, and yellow otherwise.
                view.Status.Text = "Incomplete Sync";
                view.Status.SetTextColor(Color.Rgb(181, 27, 0));
                if (dataListItem[position].IsFirstSyncCompleted)
                {
                    view.indexPageLayout.SetBackgroundResource(Resource.Color.white);
                }
                else
                {
                    view.indexPageLayout.SetBackgroundResource(Resource.Color.app_yellow_background_color);
                }
               
               
            }
            // Runs after every sync branch, so an empty role always ends with a red background and
            // dark grey text, whatever the sync state.
            if (dataListItem[position].Role.Length == 0)
            {
                view.indexPageLayout.SetBackgroundResource(Resource.Color.app_red_background_color);
                view.Status.SetTextColor(Color.Rgb(51, 51, 51));
            }
            // The modified-time view is hidden on every row.
            view.TimeModified.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Returns the position stored by the most recent tap, which IndexActivity can read after
        /// its listener fires.
        /// </summary>
        internal int GetClickedPosition()
        {
            return clickedPos;
        }
        //item count
        public override int ItemCount
        {
            get
            {
                // A null list reports zero rows rather than throwing.
                if (dataListItem != null)
                    return dataListItem.Count();

                return 0;
            }
        }
        //recyclerview holder
        public class RecyclerViewHolder : RecyclerView.ViewHolder
        {
            private View container;
            public TextView ShipName { get; set; }
            public TextView Status { get; set; }
            public TextView TimeModified { get; set; }
            public LinearLayout indexPageLayout { get; set; }
            /// <summary>
            /// Looks up the four views once per holder, so binding does not search the layout
            /// again.
            /// </summary>
            public RecyclerViewHolder(View view) : base(view)
            {
                container = view;
                ShipName = view.FindViewById<TextView>(Resource.Id.ShipName);
                Status = view.FindViewById<TextView>(Resource.Id.Status);
                TimeModified = view.FindViewById<TextView>(Resource.Id.TimeModified);
                indexPageLayout = view.FindViewById<LinearLayout>(Resource.Id.indexPageLayout);
            }
        }
    }
}
