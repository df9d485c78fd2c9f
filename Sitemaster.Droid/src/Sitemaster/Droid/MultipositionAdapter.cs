/*
 * Lists position names from MultiPositionBO entries in a RecyclerView and marks the active ones in
 * bold. OnCreateViewHolder inflates PopupMultiPosition into the nested MultipositionAdapterHolder.
 * OnBindViewHolder sets each row's text and typeface from the entry at that position.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;
using AlertDialog = Android.App.AlertDialog;

namespace Sitemaster.Droid
{
    public class MultipositionAdapter : RecyclerView.Adapter
    {
        public List<string> list;
        private List<MultiPositionBO> multiPositionList;
        /// <summary>
        /// Refers only to the most recently bound holder; each bind replaces it.
        /// </summary>
        private MultipositionAdapterHolder multipositionAdapterHolder;

        public MultipositionAdapter()
        {

        }

        /// <summary>
        /// Keeps a reference to the caller's list, which ItemCount and binding read directly; the
        /// parameterless constructor leaves it unset.
        /// </summary>
        public MultipositionAdapter(List<MultiPositionBO> multiPositionList)
        {
            this.multiPositionList = multiPositionList;
        }

        public override int ItemCount
        {
            get
            {
                return multiPositionList.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            multipositionAdapterHolder = holder as MultipositionAdapterHolder;
            multipositionAdapterHolder.MultipositionNames.Text = multiPositionList[position].PositionName;
            // Both branches set the typeface because holders are recycled; without the Normal
            // branch, a row previously bound to an active entry would stay bold.
            if(multiPositionList[position].IsActive)
            {
                multipositionAdapterHolder.MultipositionNames.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            }
            else
            { 
                multipositionAdapterHolder.MultipositionNames.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
            }
            
        }

     
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PopupMultiPosition, parent, false);
            return new MultipositionAdapterHolder(itemView);
        }

        public class MultipositionAdapterHolder : RecyclerView.ViewHolder
        {

            public View container { get; set; }
            public TextView MultipositionNames { get; set; }

            /// <summary>
            /// Looks up the reasonItems text view once per holder and keeps the whole row in
            /// container.
            /// </summary>
            public MultipositionAdapterHolder(View convertView) : base(convertView)
            {
                container = convertView;
                MultipositionNames = convertView?.FindViewById<TextView>(Resource.Id.reasonItems);
            }

        }



    }
}
