/*
 * Lists SystemPositionsBO items in a RecyclerView. Each item gets one inflated PositionRow wrapped
 * in a SystemPositionsDataHolder, and every bind writes that item's PositionName into the row's
 * text view.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Adaptors
{
    public class SystemPositionsDataAdapter : RecyclerView.Adapter
    {
        public List<SystemPositionsBO> dataListItem;
        /// <summary>
        /// Holds only the holder from the most recent bind, because each OnBindViewHolder call
        /// overwrites it.
        /// </summary>
        private SystemPositionsDataHolder systemPositionsDataHolder;
        public SystemPositionsDataAdapter(List<SystemPositionsBO> _dataListItem, long groupId)
        {
            this.dataListItem = _dataListItem;
        }

        public override int ItemCount
        {
            get { return dataListItem.Count; }
        }

        /// <summary>
        /// Ids are the positions themselves, so an item's id follows its index in dataListItem.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            systemPositionsDataHolder = holder as SystemPositionsDataHolder;
            systemPositionsDataHolder.txtPosition.Text = dataListItem[position].PositionName;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PositionRow, parent, false);
            return new SystemPositionsDataHolder(itemView);
        }
    }


    public class SystemPositionsDataHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// The whole row view, kept alongside its text view.
        /// </summary>
        public View container { get; set; }
        public TextView txtPosition { get; set; }
        public SystemPositionsDataHolder(View convertView) : base(convertView)
        {
            container = convertView;
            txtPosition = convertView?.FindViewById<TextView>(Resource.Id.txt_position);
        }
    }
}
