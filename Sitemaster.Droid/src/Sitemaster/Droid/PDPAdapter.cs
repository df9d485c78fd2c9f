/*
 * Binds PDP drawing records to list rows and handles two taps per row. Tapping the row opens the
 * drawing's PDF content, or shows an error when there is none. Tapping the info area opens a popup
 * listing the drawing's position details. Each bind queries the controller for those details to
 * decide whether the info area is active. Recycled rows are rebound with new lambdas that capture
 * the position, so SetClickHandler records the handler attached to each view and detaches the
 * previous one first.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Plugin.CurrentActivity;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;

namespace Sitemaster.Droid
{
    public class PDPAdapter : RecyclerView.Adapter
    {
        #region Private Variables
        private List<PDPDataBO> pDPDataBOs;
        /// <summary>
        /// Container in the latest popup that receives one row per position detail.
        /// </summary>
        private LinearLayout? lvPdpData;
        private MiscTasksController? miscTaskController;
        private List<PDPPositionDetailsBO> pDPPositionDetailsBO = new List<PDPPositionDetailsBO>();
        private PDPHolder? pDPHolder;
        /// <summary>
        /// Records the single click handler attached to each view; a new lambda instance cannot
        /// remove an earlier one with -= unless that earlier instance is kept.
        /// </summary>
        private readonly Dictionary<View, EventHandler> clickHandlers = new Dictionary<View, EventHandler>();
        Activity _mActivity;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PDPAdapter"/> class.
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <param name="_pDPDataBOs">The p DP data b os.</param>
        /// <param name="_miscTasksController">The misc tasks controller.</param>
        public PDPAdapter(Activity activity, List<PDPDataBO> _pDPDataBOs, MiscTasksController _miscTasksController)
        {
            _mActivity = activity;
            pDPDataBOs = _pDPDataBOs;
            miscTaskController = _miscTasksController;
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
                // Counts the list passed in, the same object the activity loaded.
                return pDPDataBOs.Count;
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
        /// <summary>
        /// Called when [bind view holder].
        /// </summary>
        /// <param name="holder">The holder.</param>
        /// <param name="position">The position.</param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            pDPHolder = holder as PDPHolder;
            // The title is the localized drawing label, a space and the number; for PDPNumber 12
            // the title ends with a space and 12.
            pDPHolder.pdptitle.Text = _mActivity.Resources.GetString((Resource.String.nsp_ccs_drawing)) + " " + pDPDataBOs[position].PDPNumber;
            // PDPMasterId.Value throws if the id is null.
            pDPPositionDetailsBO = miscTaskController.GetPDPPositionDetails(DataFlowClass.ProjectId, pDPDataBOs[position].PDPMasterId.Value);
            if (pDPPositionDetailsBO == null || pDPPositionDetailsBO.Count == 0)
            {
                // With no details, the icon is disabled and any earlier info handler is removed,
                // so a recycled row does not keep a stale popup.
                pDPHolder.btnImgIcon.Enabled = false;
                SetClickHandler(pDPHolder.blue_info, null);
            }
            else
            {
                pDPHolder.btnImgIcon.Enabled = true;
                SetClickHandler(pDPHolder.blue_info, (sender, e) =>
                {
                    RelativeLayout imageView = (RelativeLayout)sender;
                    // Details are fetched again at tap time, so the popup reflects the data at the
                    // click rather than at the bind.
                    pDPPositionDetailsBO = miscTaskController.GetPDPPositionDetails(DataFlowClass.ProjectId, pDPDataBOs[position].PDPMasterId.Value);
                    PopUpButtonClick(imageView, pDPPositionDetailsBO);
                });
            }
            SetClickHandler(pDPHolder.container, (sender, e) =>
            {
                // Null content shows the localized NoFileDownload error instead of opening a
                // viewer.
                if (pDPDataBOs[position].ByteContent != null)
                {
                    PDFViewer pdfViewer = new PDFViewer(_mActivity);
                    // The file name is the row title with .pdf appended.
                    pdfViewer.OpenPDF(pDPDataBOs[position].ByteContent, _mActivity.Resources.GetString(Resource.String.nsp_ccs_drawing) + " " + pDPDataBOs[position].PDPNumber + ".pdf");
                }
                else
                {
                    DialogViews dialogViews = new DialogViews(_mActivity);
                    dialogViews.ShowError(Utility.GetLocalizedString(_mActivity, "NoFileDownload"), false);
                }
            });
        }
        /// <summary>
        /// Called when [create view holder].
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="viewType">Type of the view.</param>
        /// <returns></returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new PDPHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.custom_rowview_pdp, parent, false));
        }
        /// <summary>
        /// Pops up button click.
        /// </summary>
        /// <param name="imageView">The image view.</param>
        /// <param name="mpDPPositionDetailsBO">The mp DP position details bo.</param>
        private void PopUpButtonClick(RelativeLayout imageView, List<PDPPositionDetailsBO> mpDPPositionDetailsBO)
        {

            // Inflated without a parent because the view is hosted by a PopupWindow, not attached
            // to the list.
            var listView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.custom_rowview_pdp_popup, null);
            var Btn_Cancel = listView.FindViewById<Button>(Resource.Id.Btn_cancel);
            lvPdpData = listView.FindViewById<LinearLayout>(Resource.Id.lvPDP);
            // The popup is full width and as tall as its content; Focusable together with
            // OutsideTouchable lets a tap outside dismiss it.
            var window = new PopupWindow(listView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, true)
            {
                Focusable = true,
                OutsideTouchable = true
            };
            // Clearing first keeps rows from a previous popup out of this one.
            lvPdpData.RemoveAllViews();
            foreach (PDPPositionDetailsBO data in mpDPPositionDetailsBO)
            {
                var pdppopUp = new PdpPopUpMessageAdapter(_mActivity, data);
                lvPdpData.AddView(pdppopUp.GetView());
            }
            Btn_Cancel.Click += (a, b) =>
            {
                window.Dismiss();
            };
            // Shows the popup anchored below the tapped info area.
            window.ShowAsDropDown(imageView);
        }

        private void SetClickHandler(View view, EventHandler? handler)
        {
            // Detaches and forgets the view's previous handler, if any; a null handler leaves the
            // view with none.
            if (clickHandlers.TryGetValue(view, out EventHandler? old))
            {
                view.Click -= old;
                clickHandlers.Remove(view);
            }
            if (handler != null)
            {
                view.Click += handler;
                clickHandlers[view] = handler;
            }
        }
    }
}
