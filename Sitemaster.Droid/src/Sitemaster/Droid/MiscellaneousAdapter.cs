/*
 * Shows a list of heading strings as rows and, on tap, opens one of two activities depending on
 * the tapped heading. OnBindViewHolder binds each row and attaches a shared click handler. The
 * handler reads the heading back from the tapped view and compares it with the owning activity's
 * NonSpecCCSString.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;

namespace Sitemaster.Droid
{
    public class MiscellaneousAdapter : RecyclerView.Adapter
    {
        private List<string> _listHeader { get; set; }
        /// <summary>
        /// Holds only the most recently bound holder.
        /// </summary>
        private MiscellaneousHolder miscellaneousHolder { get; set; }
        private MiscellaneousTask _miscellaneousTask { get; set; }
        public MiscellaneousAdapter(MiscellaneousTask _miscellaneousTask, List<string> _listHead)
        {
            this._miscellaneousTask = _miscellaneousTask;
            _listHeader = _listHead;
        }

        /// <summary>
        /// Gets the item count.
        /// </summary>
        /// <value>
        /// The item count.
        /// </value>
        public override int ItemCount
        {
            get
            {
                if (_listHeader == null)
                {
                    return 0;
                }

                return _listHeader.Count;
            }
        }
        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            miscellaneousHolder = holder as MiscellaneousHolder;
           
            string _listHeading = _listHeader[position];
            miscellaneousHolder.textHeader.Text = _listHeading;
            // Removing the handler before adding it keeps a recycled row from firing it twice.
            miscellaneousHolder.container.Click -= ConvertView_Click;
            miscellaneousHolder.container.Click += ConvertView_Click;
        }

        private void ConvertView_Click(object sender, EventArgs e)
        {
            // The sender is the row's container view, so the header text is looked up inside it.
            var _Page = ((sender as View).FindViewById(Resource.Id.miscHeader) as TextView).Text;
            // A heading equal to NonSpecCCSString opens NSPCCS; every other heading opens PDP,
            // with the owning activity as the intent's context.
            var intent = _Page == _miscellaneousTask.NonSpecCCSString ? new Intent(_miscellaneousTask, typeof(NSPCCS)) : new Intent(_miscellaneousTask, typeof(PDP));
            if (intent != null)
                _miscellaneousTask.StartActivity(intent);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflates one row layout per holder; the holder caches the row's views.
            return new MiscellaneousHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.custom_rowview_misctask, parent, false));
        }
    }
}
