/*
 * Shows ballast tank sub-positions in a RecyclerView and turns a tap on a row into a
 * CargoHoldMPHLVActivity launch. The constructor reorders the caller's list once, moving the first
 * entry whose name contains the fore/aft peak text to index 0. OnBindViewHolder sets each row's
 * name and swaps in a fresh click handler, tracked per holder in clickHandlers, so repeated binds
 * leave one handler on a row. The handler reads the list, groupId and positionalGroupCode at tap
 * time and packs them into intent extras.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using Android.Views;
using static Android.Views.ViewGroup;
using Android.Widget;
using Android.App;

namespace Sitemaster.Droid.UI.Adaptors
{
    /// <summary>
    /// Lists ballast tank sub-positions. Tapping one opens CargoHoldMPHLVActivity with that
    /// position's ids.
    /// </summary>
    public class BallastTankSubpositionsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// This is the caller's own list object, so the caller sees the reorder and ItemCount
        /// follows later changes to it.
        /// </summary>
        public List<PositionalTabsBO> dataListItem;
        private long groupId { get; set; }
        private Context context;
        private string positionalGroupCode;
        
        /// <summary>
        /// Used alone, this leaves groupId at 0 and positionalGroupCode null, and both are still
        /// sent as extras on tap.
        /// </summary>
        public BallastTankSubpositionsAdapter(List<PositionalTabsBO> _dataListItem, Context context)
        {
            dataListItem = _dataListItem;
            // The caller's list is moved in place so the fore/aft peak entry comes first. The loop
            // breaks right after changing the list, because going on would make the enumerator
            // throw.
            foreach (var item in dataListItem)
            {
                // Contains is a substring test, so a name with more text around the phrase also
                // matches.
                if (item.PositionalName.Contains("Fore peak, Aft peak"))
                {
                    var fpaft = item;
                    dataListItem.Remove(item);
                    dataListItem.Insert(0, fpaft);
                    break;
                }
            }
            this.context = context;
        }

        public BallastTankSubpositionsAdapter(List<PositionalTabsBO> _dataListItem, long groupId, string PositionalGroupCode, Context context) : this(_dataListItem, context)
        {
            this.groupId = groupId;
            this.positionalGroupCode = PositionalGroupCode;
        }
        /// <summary>
        /// Holds the most recently bound holder.
        /// </summary>
        BallastTankSubpositionsHolder ballastTankSubpositionsHolder;
        private Dictionary<BallastTankSubpositionsHolder, EventHandler> clickHandlers = new Dictionary<BallastTankSubpositionsHolder, EventHandler>();
        public override int ItemCount => dataListItem.Count;

        /// <summary>
        /// Ids are row indexes, so they shift when the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ballastTankSubpositionsHolder = holder as BallastTankSubpositionsHolder;

            ballastTankSubpositionsHolder.postionText.Text = dataListItem[position].PositionalName;
            
            // The handler from the row's previous bind is removed before the new one is added.
            var boundHolder = ballastTankSubpositionsHolder;
            if (clickHandlers.TryGetValue(boundHolder, out var previousHandler))
            {
                boundHolder.container.Click -= previousHandler;
            }
            // The lambda captures this bind's position and reads the list when tapped. For
            // example, a row bound at 3 opens whatever item is at index 3 at that moment.
            EventHandler onClick = (sender, e) =>
            {
                Intent p = new Intent(context, typeof(CargoHoldMPHLVActivity));
                // An item flagged both IsAPT and IsFPT gets both sets of extras. The APT flag goes
                // under the key isAFT.
                if (dataListItem[position].IsAPT)
                {
                    p.PutExtra("isAFT", true);
                    p.PutExtra("APTPositionId", dataListItem[position].APTPositionId);
                }
                if (dataListItem[position].IsFPT)
                {
                    p.PutExtra("isFPT", true);
                    p.PutExtra("FPTPositionId", dataListItem[position].FPTPositionId);
                }
                p.PutExtra(CargoHoldMPHLVActivity.SUB_HEADER_TITLE, dataListItem[position].PositionalName);
                // The numeric group id travels under the key PositionalGroupName.
                p.PutExtra("PositionalGroupName", groupId);
                p.PutExtra("PositionalGroupCode", positionalGroupCode);
                p.PutExtra("PositionId", dataListItem[position].Position);
                // Position 0 sends an empty reference code instead of the item's own code.
                p.PutExtra("ReferenceCode", (dataListItem[position].Position == 0) ? string.Empty : dataListItem[position].ReferenceCode);
                context.StartActivity(p);
            };
            // Stored so the next bind of this holder can detach it. The dictionary keeps one entry
            // per holder ever bound.
            clickHandlers[boundHolder] = onClick;
            boundHolder.container.Click += onClick;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches the row itself.
            View viewBallastSP = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.BallastTankSplayout, parent, false);
            return new BallastTankSubpositionsHolder(viewBallastSP);
        }
    }
}
