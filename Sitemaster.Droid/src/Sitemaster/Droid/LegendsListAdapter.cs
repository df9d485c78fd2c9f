/*
 * Lists tank legend zones in a RecyclerView, one row per TankLegendBO showing its zone number,
 * note and area. OnCreateViewHolder inflates LegendsListItem into a LegendsListAdapterHolder, and
 * OnBindViewHolder copies the entry at the given position into its three text views.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;
namespace Sitemaster.Droid
{
    [Activity(Label = "LegendsListAdapter")]
    public class LegendsListAdapter : RecyclerView.Adapter
    {

        Activity _mActivity;
        private List<TankLegendBO> tankLegendData;
        /// <summary>
        /// Holds only the most recently bound holder; each bind overwrites it.
        /// </summary>
        private LegendsListAdapterHolder legendsListAdapterHolder;

        /// <summary>
        /// Leaves tankLegendData unset, so ItemCount and binding depend on the two-argument
        /// constructor supplying the list.
        /// </summary>
        public LegendsListAdapter()
        {

        }

        public LegendsListAdapter(Activity _activity, List<TankLegendBO> _tankLegendData)
        {
            _mActivity = _activity;
            tankLegendData = _tankLegendData;

        }

        public override int ItemCount
        {
            get
            {
                return tankLegendData.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            legendsListAdapterHolder = holder as LegendsListAdapterHolder;
              // The numeric zone number is shown as text through ToString.
              legendsListAdapterHolder.ZoneName.Text = tankLegendData[position].zoneNo.ToString();
                legendsListAdapterHolder.Zonedata.Text = tankLegendData[position].zoneNote;
              legendsListAdapterHolder.ZoneArea.Text = tankLegendData[position].zoneArea;

        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.LegendsListItem, parent, false);
            return new LegendsListAdapterHolder(itemView);
        }
    }

    public class LegendsListAdapterHolder : RecyclerView.ViewHolder
    {

        public View container { get; set; }
        public TextView ZoneName { get; set; }
        public TextView Zonedata { get; set; }
        public TextView ZoneArea { get; set; }
        /// <summary>
        /// Keeps the whole row view in container and looks up the three text views once; the
        /// null-conditional calls leave them null when convertView is null.
        /// </summary>
        public LegendsListAdapterHolder(View convertView) : base(convertView)
        {
            this.container = convertView;
            ZoneName = convertView?.FindViewById<TextView>(Resource.Id.ZoneName);
            Zonedata = convertView?.FindViewById<TextView>(Resource.Id.Zonedata);
            ZoneArea = convertView?.FindViewById<TextView>(Resource.Id.ZoneArea);
        }

    }
}
