using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Text;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Selection rules: a long click on a row that is not published selects it, but only when
    /// nothing is selected yet. A single click on the selected row clears the selection.
    /// </summary>
    public class NSPCCSAdapter : RecyclerView.Adapter
    {
        #region Private Variables
        private int clickedPos;
        private NSPCCS _nSPCCS { get; set; }
        public List<MiscCCSListBO> _miscCCSListBOs;
        public IndexActivity.ItemClickListener itemClickListener;
        public RecyclerView recyclerView;
        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        private int selectedIndex = -1;

        private NSPCCSViewHolder _nSPCCSViewHolder;
        #endregion

        public NSPCCSAdapter(NSPCCS _nSP, List<MiscCCSListBO> _miscCCSList, IndexActivity.ItemClickListener itemClickListener, RecyclerView recyclerView)
        {
            _nSPCCS = _nSP;
            _miscCCSListBOs = _miscCCSList;
            this.recyclerView = recyclerView;
            this.itemClickListener = itemClickListener;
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
                if (_miscCCSListBOs == null)
                {
                    return 0;
                }

                return _miscCCSListBOs.Count;
            }
        }
        /// <summary>
        /// Gets the items position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public MiscCCSListBO GetItems(int position)
        {
            return _miscCCSListBOs[position];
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
        /// <summary>
        /// Called when [bind view holder].
        /// </summary>
        /// <param name="holder">The holder.</param>
        /// <param name="position">The position.</param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            _nSPCCSViewHolder = holder as NSPCCSViewHolder;
            // Handlers are removed before being attached on every bind, so a recycled row view
            // holds each handler only once.
            _nSPCCSViewHolder.ItemView.Click -= Mainview_Click;
            _nSPCCSViewHolder.ItemView.Click += Mainview_Click;
            _nSPCCSViewHolder.ItemView.LongClick -= ConvertView_LongClick;
            _nSPCCSViewHolder.ItemView.Click -= OnSingleClick;
            _nSPCCSViewHolder.indexPageLayout.SetBackgroundResource(Resource.Color.appTextColor);
            _nSPCCSViewHolder.nspccsShipTitle1.Text = _miscCCSListBOs[position].TaskName + "/" + _nSPCCS.GetString(Resource.String.nsp_ccs_displayname);
            _nSPCCSViewHolder.nspccsShipTitle2.Text = _miscCCSListBOs[position].Position;
            _nSPCCSViewHolder.NspccsStatus.Text = _miscCCSListBOs[position].CompleteStatus;
            // The status is compared case-insensitively, so "published" and "PUBLISHED" also get
            // no selection handlers. A null CompleteStatus throws.
            if (_miscCCSListBOs[position].CompleteStatus.ToUpper() != "Published".Trim().ToUpper())
            {
                _nSPCCSViewHolder.ItemView.LongClick += ConvertView_LongClick;
                _nSPCCSViewHolder.ItemView.Click += OnSingleClick;
            }
            // The highlight follows the activity's selectedMiscIndex, not this adapter's
            // selectedIndex.
            if (_nSPCCS.selectedMiscIndex != -1 && _nSPCCS.selectedMiscIndex == position)
            {
                _nSPCCSViewHolder.indexPageLayout.SetBackgroundResource(Resource.Drawable.selection_listitems);
            }


        }
        /// <summary>
        /// Called when [create view holder].
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="viewType">Type of the view.</param>
        /// <returns></returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new NSPCCSViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.nspccs_list_item, parent, false));
        }
        /// <summary>
        /// Called when [click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Mainview_Click(object sender, EventArgs e)
        {
                _nSPCCS.hasClicked = true;
                // The position is read at click time. It is -1 (NoPosition) when the view is not
                // currently bound.
                clickedPos = recyclerView.GetChildAdapterPosition((View)sender);
                itemClickListener.onRecyclerviewItemClick((View)sender, clickedPos);
        }
        /// <summary>
        /// Gets the clicked position.
        /// </summary>
        /// <returns></returns>
        internal int GetClickedPosition()
        {
            return clickedPos;
        }
        /// <summary>
        /// Ons the single click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSingleClick(object sender, EventArgs e)
        {
            var selectedData = sender as View;
            // Tag must hold a boxed int written elsewhere; any other type throws
            // InvalidCastException.
            if (((int)selectedData.Tag) == selectedIndex)
            {
                selectedIndex = -1;
                _nSPCCS.SelectedData(selectedIndex, selectedData);
                selectedData.SetBackgroundResource(Resource.Color.appTextColor);
            }
        }
        /// <summary>
        /// Finalizes an instance of the <see cref="NSPCCSAdapter"/> class.
        /// </summary>
        ~NSPCCSAdapter()
        {
            _nSPCCSViewHolder = null;
            // The finalizer drops the holder reference and disposes the Java peer with disposing
            // set to false.
            base.Dispose(false);
        }

        /// <summary>
        /// Convert View_Long Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConvertView_LongClick(object sender, View.LongClickEventArgs e)
        {

            var selectedData = (View)sender;
            // Only the first long click selects a row; the current selection must be cleared
            // before another row can be selected.
            if (_nSPCCS.selectedMiscIndex == -1)
            {
                selectedIndex = recyclerView.GetChildAdapterPosition((View)sender);
                _nSPCCS.SelectedData(selectedIndex, selectedData);
                selectedData.SetBackgroundResource(Resource.Drawable.selection_listitems);
            }
        }
    }
}
