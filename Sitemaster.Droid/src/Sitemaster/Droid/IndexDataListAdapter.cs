/*
 * Fills a RecyclerView of project rows for IndexActivity. Each row shows the project name and a
 * sync status, and its text colour and background are chosen from LastSynced, IsSyncCompleted,
 * IsFirstSyncCompleted and Role. Rows are inflated from the ListItem layout, and a nested holder
 * keeps their views. A click sets the activity's hasClicked flag, records the row's adapter
 * position and passes the view and position to the listener given at construction.
 * GetClickedPosition returns the last recorded position.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models;
using Sitemaster.Constants;
using DataTable = System.Data.DataTable;
using System;
using AndroidX.DrawerLayout.Widget;
using System.Net.Http;
using System.Net.Http.Headers;
using Plugin.Connectivity;
using Plugin.CurrentActivity;
using Newtonsoft.Json;
using Android.Runtime;
using Color = Android.Graphics.Color;

namespace Sitemaster.Droid
{
    [Activity(Label = "DataListAdapter")]
    public class IndexDataListAdapter : RecyclerView.Adapter
    {
        public IndexActivity _indexActivity;
        public List<SM_Mob_IndexProjects> dataListItem;
        public List<IndexActivity> indexActivities;
        /// <summary>
        /// Supplies the localized date and hour formats while binding, and receives the hasClicked
        /// flag on each click.
        /// </summary>
        IndexActivity context;
        IndexActivity.ItemClickListener itemClickListener;
        RecyclerView recyclerView;
        /// <summary>
        /// Holds the position from the most recent click, and is 0 until the first click.
        /// </summary>
        int clickedPos;
        /// <summary>
        /// The RecyclerView is kept so a clicked view can be turned back into its adapter position.
        /// </summary>
        public IndexDataListAdapter(IndexActivity context, List<SM_Mob_IndexProjects> data, IndexActivity.ItemClickListener itemClickListener, RecyclerView recyclerView)
        {
            this.recyclerView = recyclerView;
            this.context = context;
            this.itemClickListener = itemClickListener;
            this.dataListItem = data;
        }

        public override int ItemCount
        {
            get
            {
                // A null list counts as zero rows, so the list can be shown before data arrives.
                if (dataListItem != null)
                {
                    return dataListItem.Count();
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The position is not checked, so anything outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public SM_Mob_IndexProjects GetItems(int position)
        {
            return dataListItem[position];
        }

        /// <summary>
        /// Ids are plain positions, so they do not follow an item when the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Views are recycled, so each status branch below sets the text, the colour and the
        /// background; a value left unset would keep whatever the row's previous item had.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ViewHolderIndexData holders = holder as ViewHolderIndexData;

            holders.ShipName.Text = dataListItem[position].ProjectName;

            // Year 1 means LastSynced still holds DateTime's default value, which is read as never
            // synced.
            if(dataListItem[position].LastSynced.Year == 1)
            {
                holders.Status.Text = "Not synced";
                holders.indexPageLayout.SetBackgroundResource(Resource.Drawable.error_text_color);
                holders.Status.SetTextColor(Color.Rgb(181, 27, 0));
            }
            else if (dataListItem[position].IsSyncCompleted)
            {
                holders.indexPageLayout.SetBackgroundResource(Resource.Drawable.list_item_backgroundnew);
                // The text is "Last synced ", then LastSynced formatted with the localized
                // DateTimeFormat, a space, and the localized HourFormat text.
                holders.Status.Text = "Last synced " + dataListItem[position].LastSynced.ToString(Utility.GetLocalizedString(context, "DateTimeFormat")) + " "
                    + Utility.GetLocalizedString(context, "HourFormat");
                holders.Status.SetTextColor(Color.Rgb(51, 51, 51));
            }
            else
            {
                holders.Status.Text = "Incomplete Sync";
                holders.Status.SetTextColor(Color.Rgb(181, 27, 0));

                // An incomplete sync keeps the normal background once a first sync has finished;
                // otherwise the row gets the error background.
                if (dataListItem[position].IsFirstSyncCompleted)
                {
                    holders.indexPageLayout.SetBackgroundResource(Resource.Drawable.list_item_backgroundnew);
                }
                else
                {
                    holders.indexPageLayout.SetBackgroundResource(Resource.Drawable.error_text_color);
                }
            }

            // An empty Role overrides the background and text colour chosen above, so this check
            // has to run last.
            if (dataListItem[position].Role.Length == 0)
            {
                holders.indexPageLayout.SetBackgroundResource(Resource.Drawable.color_list_bg);
                holders.Status.SetTextColor(Color.Rgb(51, 51, 51));
            }
            // TimeModified is hidden on every bind, so no row ever shows it.
            holders.TimeModified.Visibility = ViewStates.Gone;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView adds the row to its parent itself.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListItem, parent, false);
            // The click handler is attached once per created view, not on each bind, so recycled
            // rows never stack handlers.
            itemView.Click += ItemView_Click;
            return new ViewHolderIndexData(itemView);
        }

        void ItemView_Click(object sender, EventArgs e)
        {
            // The flag is set before the listener runs, so the listener already sees it as true.
            context.hasClicked = true;
            // The position is read from the RecyclerView when clicked, which stays right after
            // items move; it is kept for GetClickedPosition.
            clickedPos = recyclerView.GetChildAdapterPosition(sender as View);
            // GetChildAdapterPosition returns -1 (NoPosition) when the view has no adapter
            // position, and that value is stored and passed on unchanged.
            itemClickListener.onRecyclerviewItemClick(sender as View, clickedPos);
        }

        internal int GetClickedPosition()
        {
            return clickedPos;
        }

        ~IndexDataListAdapter()
        {
            // Runs when the finalizer collects the adapter and releases it through the
            // Java.Lang.Object dispose path with disposing set to false.
            Dispose(false);
        }

        /// <summary>
        /// Looks up the row's four views once per inflated row, so each bind reads the stored
        /// references without calling FindViewById again.
        /// </summary>
        public class ViewHolderIndexData : RecyclerView.ViewHolder
        {
            public TextView ShipName { get; set; }
            public TextView Status { get; set; }
            public TextView TimeModified { get; set; }
            public LinearLayout indexPageLayout { get; set; }

            public ViewHolderIndexData(View convertView) : base(convertView)
            {
                ShipName = convertView.FindViewById<TextView>(Resource.Id.ShipName);
                Status = convertView.FindViewById<TextView>(Resource.Id.Status);
                TimeModified = convertView.FindViewById<TextView>(Resource.Id.TimeModified);
                indexPageLayout = convertView.FindViewById<LinearLayout>(Resource.Id.indexPageLayout);
            }
        }
    }
}
