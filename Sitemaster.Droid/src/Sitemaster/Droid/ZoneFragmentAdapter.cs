/*
 * Binds inspection records to rows that show task type, record id, a status icon, an exclamation
 * marker, a notes button and a zone label. The label's format depends on which mode flag is set:
 * hull, tank, other, or otherwise secondary system. A long press on an unpublished record selects
 * it by storing its position in CurrentIndexPath, highlights it and reports the selection to the
 * host activity. A short click on that same row clears the selection again. The host is stored as
 * either SecondarySystemLLVActivity or InspectionRecordsActivity, and selection callbacks go to
 * whichever one is set. DeletingIR passes the selected position to deleteIR, which must be
 * assigned before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Sitemaster.Droid.Utils;

namespace Sitemaster.Droid
{
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Views;
    using Android.Widget;
    using AndroidX.RecyclerView.Widget;
    using System;
    using System.Collections.Generic;
    using IO = Java.IO;
    using Sitemaster.Models.BusinessModel;
    using System.Linq;
    using Sitemaster.DataBase;

    [Activity(Label = "ZoneFragmentAdapter")]
    public class ZoneFragmentAdapter : RecyclerView.Adapter
    {
        private Context context;
        private Activity _mactivity;
        HLVLLVDL hLVLLVDL;
        List<InspectionRecordBO> SM_IR_InspectionRecords;
        IRLogHolder holder;
        
        public List<InspectionRecordBO> sM_IR_InspectionRecords 
        { 
            get
            {
                return SM_IR_InspectionRecords;
            }
            set
            {
                SM_IR_InspectionRecords = value;
            }
        }
        InspectionRecordsActivity IRactivity;
        public InspectionRecordsActivity iRactivity
        {
            get 
            {
                return IRactivity;
            }
            set
            {
                IRactivity = value;
            }
        }
        SecondarySystemLLVActivity secSysactivity;
        public SecondarySystemLLVActivity SecSysactivity 
        { 
            get
            {
                return secSysactivity;
            }
            set
            {
                secSysactivity = value;
            }
        }
        /// <summary>
        /// Must be assigned before DeletingIR is called, since that method calls it without a null
        /// check.
        /// </summary>
        public DeleteIR_Interface deleteIR { get; set; }

        /// <summary>
        /// The mode flags are tested in the order hull, tank, other. If more than one is true, the
        /// first wins, and with none set the row uses the secondary-system label.
        /// </summary>
        bool _IsHull;
        public bool _isHull
        {
            get 
            {
                return _IsHull;
            }
            set 
            {
                _IsHull = value;
            }
        }

        bool _IsTank;
        public bool _isTank
        {
            get 
            {
                return _IsTank;
            }
            set 
            {
                _IsTank = value;
            }
        }

        bool _IsOther;
        public bool _isOther
        {
            get
            {
                return _IsOther; 
            }
            set 
            {
                _IsOther = value;
            }
        }

        /// <summary>
        /// When either this flag or _isSystemCancelled is true, bind does not attach the row's
        /// click handlers, and every row shows the matching remove or cancel icon.
        /// </summary>
        bool _isSystemDeleted;
        public bool _IsSystemDeleted 
        { 
            get 
            {
                return _isSystemDeleted;
            }
            set
            {
                _isSystemDeleted = value;
            }
        }

        bool _isSystemCancelled;
        public bool _IsSystemCancelled 
        { 
            get
            {
                return _isSystemCancelled;
            }
            set
            {
                _isSystemCancelled = value;
            }
        }

        /// <summary>
        /// -1 means no row is selected. Any other value is the position of the highlighted,
        /// selected row.
        /// </summary>
        int currentIndexPath = -1;
        public int CurrentIndexPath
        {
            get
            {
                return currentIndexPath;
            }
            set
            {
                currentIndexPath = value;
            }
        }


        public ZoneFragmentAdapter()
        {
        }
        public ZoneFragmentAdapter(List<InspectionRecordBO> sM_IR_InspectionRecords, Context context, Activity activity,bool isHull,bool isTank,bool IsSystemDeleted,bool IsSystemCancelled, bool isOther = false)
        {
            this.sM_IR_InspectionRecords = sM_IR_InspectionRecords;
            this._isTank = isTank;
            this._isHull = isHull;
            this._isOther = isOther;
            this._IsSystemDeleted = IsSystemDeleted;
            this._IsSystemCancelled = IsSystemCancelled;
            this.context = context;
            this._mactivity = activity;
            hLVLLVDL = new HLVLLVDL();
            try
            {
                // An exact type match is required, so any other activity type, including a
                // subclass, takes the InspectionRecordsActivity cast.
                if (activity.GetType() == typeof(SecondarySystemLLVActivity))
                {
                    this.SecSysactivity = (SecondarySystemLLVActivity)activity;
                }
                else
                {
                    this.iRactivity = (InspectionRecordsActivity)activity;
                }
            }
            catch
            {
                // A failed cast, or a null activity, leaves both hosts null, so selection changes
                // are reported to nobody.
                this.SecSysactivity = null;
                this.iRactivity = null;
            }

            if (this.sM_IR_InspectionRecords.Count == 0)
            {
                return;
            }
            // Publishes the first record's id through a static member, so it is visible outside
            // this adapter. An empty list leaves that value as it was.
            HullHorizontalArrangement.InspectionRecordId = sM_IR_InspectionRecords[0].InspectionRecordsID;
        }

        /// <summary>
        /// Only swaps the list reference. The caller must notify the adapter for the rows to
        /// change.
        /// </summary>
        public void UpdateIRData(List<InspectionRecordBO> _sM_IR_InspectionRecords)
            
        {
            sM_IR_InspectionRecords = _sM_IR_InspectionRecords;
        }

        #region override members
        public override int ItemCount
        {
            get { return sM_IR_InspectionRecords.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holderView, int position)
        {
            var holder = holderView as IRLogHolder;
            var IR = sM_IR_InspectionRecords[position];

            // Removing before adding keeps a recycled holder from collecting a second copy of the
            // same handler each time it is rebound.
            holder.notebtn.Click -= ShowNotesPopup;
            holder.notebtn.Click += ShowNotesPopup;


            //click will work if both IsSystemCancelled and IsSystemDeleted is false
            if (!_IsSystemDeleted && !_IsSystemCancelled)
            {
                holder.container.LongClick -= OnRecordLongClick;
                holder.container.Click -= OnRecordClick;
                holder.container.LongClick += OnRecordLongClick;
                holder.container.Click += OnRecordClick;
            }
           
            // The click handlers recover the row from these tags: the container carries the
            // holder, and the note button carries its position as a boxed int. The values are
            // fixed at bind time.
            holder.container.Tag = holder;
            holder.position = position;
            holder.notebtn.Tag = position;

            // The note button and its divider appear only when the record has a notification
            // comment to show.
            if (string.IsNullOrEmpty(IR.NotificationComment))
            {
                holder.viewLine.Visibility = ViewStates.Gone;
                holder.notebtn.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.viewLine.Visibility = ViewStates.Visible;
                holder.notebtn.Visibility = ViewStates.Visible;
            }

            // Update Drawable for system Deleted or Cancelled
            holder.tickbutton.Visibility = ViewStates.Visible;
            // Icon priority: deleted system, then cancelled system, then completed record, then
            // hidden when a photo is not obligatory, otherwise red. For example, a completed
            // record in a cancelled system shows the cancel icon.
            if (_IsSystemDeleted)  
            {
                holder.tickbutton.SetBackgroundResource(Resource.Drawable.remove);
            }
            else if (_IsSystemCancelled)
            {
                holder.tickbutton.SetBackgroundResource(Resource.Drawable.Cancel_button);
            }
            else if (IR.CompleteStatus == true)
            {
                holder.tickbutton.SetBackgroundResource(Resource.Drawable.tickbutton);
            }
            else if(IR.PhotoObligatoryStatusMobile == false)
            {
                // This branch hides the icon; it is made visible again before the branches run,
                // so a recycled holder does not keep it hidden.
                holder.tickbutton.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.tickbutton.SetBackgroundResource(Resource.Drawable.redbutton);
            }

            

            // A record saved on the tablet without a warning state (CCS, AFP, FWC, final inspection) has none.
            if (IR.ExclamationStatus == true)
            {
                holder.exclamationTxt.Visibility = ViewStates.Visible;
                // RelativeLayout margins are in pixels, so this moves the marker 50 px in from the
                // right edge when the record needs a photo.
                if (IR.PhotoObligatoryStatusMobile)
                {
                    RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)holder.exclamationTxt.LayoutParameters;
                    lp.RightMargin = 50;
                    holder.exclamationTxt.LayoutParameters = lp;
                }
                    
            }
            else
            {
                holder.exclamationTxt.Visibility = ViewStates.Gone;
            }

            // Every row outside the selection is reset to white, so a recycled view does not keep
            // an old highlight.
            if (CurrentIndexPath != -1 && position == CurrentIndexPath)
            {
                holder.container.SetBackgroundResource(Resource.Drawable.RoundedCornerCustomBlue);
            }
            else
            {
                holder.container.SetBackgroundColor(Color.White);
            }

            holder.txtTaskTypeCode.Text = Convert.ToString(IR.TaskTypeCode);
            holder.txtInspectionRecordId.Text = Convert.ToString(IR.InspectionRecordsID);
            var irId = IR.InspectionRecordsID;
            
            // Groups records that share this one's hull map, LLV image, task type and system
            // position. Null ids count as 0, deleted records are left out, and the group is
            // ordered by inspection time, then by id.
            var duplicateLogsList = sM_IR_InspectionRecords.Where(x => x.HullMapId.GetValueOrDefault() == IR.HullMapId.GetValueOrDefault() && x.IRLLVImageId.GetValueOrDefault() == IR.IRLLVImageId.GetValueOrDefault() && x.TaskTypeCode == IR.TaskTypeCode && x.SSISystemPositionId == IR.SSISystemPositionId && x.IsDeleted == false).OrderBy(x=>x.InspectionTimeForSort).ThenBy(x=>x.InspectionRecordsID).ToList();
            // Counts the other records in the group; a value above 0 means this record has
            // duplicates.
            var irIndex = duplicateLogsList.Count(x => x.InspectionRecordsID != IR.InspectionRecordsID);

            string zoneText = string.Empty;

            if (_isHull)
            {

                // LogSequenceNumber is padded to three digits, so 7 gives "007" while 1234 stays
                // as is. A typical label reads "zone / 007 / task".
                zoneText = hLVLLVDL.GetSystemPositionZoneName(IR.SSISystemPositionId, IR.HullMapId, IR.TaskTypeCode.GetValueOrDefault()) + " / " + Convert.ToString(IR.LogSequenceNumber).PadLeft(3, '0') + 
                           " / " + DBHelper.GetDBHelper().GetTaskType(IR.TaskTypeCode).TaskTypeName;


                if (irIndex > 0)
                {
                    // The first record in the group keeps the plain label; later ones get their
                    // 1-based rank. For example, the third of three records becomes "..._3". A
                    // deleted record is not in the group, so IndexOf returns -1 and no suffix is
                    // added.
                    if (duplicateLogsList.IndexOf(IR) > 0)
                        zoneText = string.Format("{0}_{1}", zoneText, duplicateLogsList.IndexOf(IR) + 1);
                }

                holder.zonetxt.Text = zoneText + " (" + IR.InspectionProgress + "%)";

            }
            else if (_isTank)
            {
                
                // The casts need SSISystemPositionId and IRLLVImageId to have values; a null one
                // throws InvalidOperationException. The zone names run straight into the padded
                // sequence number, with no separator between them.
                zoneText = HLVLLVDL.GetSystemPositionTanksZoneNames((long)IR.SSISystemPositionId, (long)IR.IRLLVImageId) + Convert.ToString(IR.LogSequenceNumber).PadLeft(3, '0') 
                    + " / " + DBHelper.GetDBHelper().GetTaskType(IR.TaskTypeCode).TaskTypeName;

                if (irIndex > 0)
                {
                    if (duplicateLogsList.IndexOf(IR) > 0)
                        zoneText = string.Format("{0}_{1}", zoneText, duplicateLogsList.IndexOf(IR) + 1);
                }



                holder.zonetxt.Text = zoneText + " (" + IR.InspectionProgress + "%)";
            }

            else if (_isOther)
            {
                // Other-position rows are labelled with the position's system name instead of a
                // zone name. They get the same sequence, task and duplicate suffix as the other
                // modes.
                zoneText = HLVLLVDL.GetSystemPositionDetails(IR.ProjectId, (long)IR.SSISystemPositionId).SystemName + " / " +
                    Convert.ToString(IR.LogSequenceNumber).PadLeft(3, '0') + " / " + DBHelper.GetDBHelper().GetTaskType(IR.TaskTypeCode).TaskTypeName;
                if (irIndex > 0)
                {
                    if (duplicateLogsList.IndexOf(IR) > 0)
                        zoneText = string.Format("{0}_{1}", zoneText, duplicateLogsList.IndexOf(IR) + 1);
                }
                holder.zonetxt.Text = zoneText + " (" + IR.InspectionProgress + "%)";
            }
            else
            {
                // Secondary-system rows take their sequence number from a database lookup and
                // their task name from the secondary-system task table, with no duplicate suffix.
                // Without a SecondarySystemLLVActivity host, the label is not set here at all.
                if(!_isOther && SecSysactivity != null)
                    holder.zonetxt.Text = hLVLLVDL.GetSystemPositionZoneName(IR.SSISystemPositionId, IR.HullMapId, IR.TaskTypeCode.GetValueOrDefault()) + " / " + 
                        hLVLLVDL.GetLogSequenceNumber(IR.InspectionRecordsID, IR.SSISystemPositionId.GetValueOrDefault(), IR.HullMapId.GetValueOrDefault(), IR.IRLLVImageId.GetValueOrDefault()) +
                        " / " + DBHelper.GetDBHelper().GetSecSysTaskType(IR.TaskTypeCode).TaskTypeName + " (" + IR.InspectionProgress + "%)";
            }

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.inspectionlinedesign, parent, false);

            IRLogHolder holder = new IRLogHolder(view);

            return holder;
        }

        #endregion

        #region RecordClicks
        /// <summary>
        /// Builds a fresh popup on each tap, titled from the Notifications string. It shows the
        /// comment of the record whose position was stored in the button's tag.
        /// </summary>
        void ShowNotesPopup(object sender, EventArgs e)
        {
            ImageButton btn = sender as ImageButton;

            var alertView = LayoutInflater.From(_mactivity).Inflate(Resource.Layout.alertdialog_popupview, null);
            TextView tv_popuptitle = alertView.FindViewById<TextView>(Resource.Id.alertTitle);
            TextView tv_popupmessage = alertView.FindViewById<TextView>(Resource.Id.alertMessage);
            tv_popupmessage.Visibility = ViewStates.Visible;
            tv_popuptitle.Text = _mactivity.GetString(Resource.String.Notifications);// This code rplace the tittle in notification tab
            tv_popupmessage.Text = sM_IR_InspectionRecords[(int)btn.Tag].NotificationComment;

            // Width -1 and height -2 are MATCH_PARENT and WRAP_CONTENT, so the popup spans the
            // screen width and fits its text. Being focusable, it takes input until dismissed.
            var window = new PopupWindow(alertView, -1, -2, true) { OutsideTouchable = true, Focusable = true };
            Button ok_button = alertView.FindViewById<Button>(Resource.Id.btnok);
            ok_button.Click += (a, b) =>
            {
                window.Dismiss();
            };

            int[] location = new int[2];
            btn.GetLocationOnScreen(location);
            int x = location[0];
            int y = location[1];
            // Only the button's on-screen y is used, so the popup opens at the left edge, level
            // with the tapped button.
            window.ShowAtLocation(btn, GravityFlags.NoGravity, 0, y);

        }

        //Long Press - Select Record
        void OnRecordLongClick(object sender, View.LongClickEventArgs e)
        {
            // The sender is the row container, whose Tag was set to its holder in
            // OnBindViewHolder.
            View view = (View)sender;
            var holder = (IRLogHolder)view.Tag;
            int pos = holder.position;

            if (view != null)
            {

                //Select only if IR is non published 
                if (sM_IR_InspectionRecords[pos].IsPublished == false)
                {
                // The index is set only for a non-published record, which then notifies the activity.
                this.CurrentIndexPath = pos;
                // Rebinding all rows removes the highlight from any row selected before. The
                // pressed view is then highlighted at once, without waiting for that rebind.
                NotifyDataSetChanged();
                view.SetBackgroundResource(Resource.Drawable.RoundedCornerCustomBlue);

                    // Both hosts are checked, but the constructor sets at most one, so only one
                    // callback fires.
                    if (this.iRactivity != null)
                    {
                        this.iRactivity.OnSelectionOfInspectionRecord(true, this);
                    }

                    if (this.SecSysactivity != null)
                    {
                        this.SecSysactivity.OnSelectionOfInspectionRecord(true, this);
                    }
                }
            }
        }

        //Short Click - Plan
        void OnRecordClick(object sender, EventArgs e)
        {
            // A short click only acts on the selected row: it clears the selection and tells the
            // host. Clicks on other rows do nothing.
            View view = (View)sender;
            var holder = (IRLogHolder)view.Tag;
            int pos = holder.position;

            if (pos == CurrentIndexPath)
            {
                // Only this view is repainted; no full rebind is needed because no other row was
                // highlighted.
                view.SetBackgroundColor(Color.White);
                CurrentIndexPath = -1;

                if (this.iRactivity != null)
                {
                    this.iRactivity.OnSelectionOfInspectionRecord(false, this);
                }
                if (this.SecSysactivity != null)
                {
                    this.SecSysactivity.OnSelectionOfInspectionRecord(false, this);
                }
            }
        }

        #endregion

        /// <summary>
        /// Clears the selection and rebinds every row to remove the highlight; the host activity is
        /// not told.
        /// </summary>
        public void onBackBtnClick()
        {
            this.CurrentIndexPath = -1;
            NotifyDataSetChanged();
        }

        public void DeletingIR()
        {
            // Passes -1 when no row is selected.
            deleteIR.Deleted_IR(CurrentIndexPath);
        }

        /// <summary>
        /// Clears and refills the list this adapter already holds, the same list object received in
        /// the constructor or in UpdateIRData. The caller's list therefore changes too.
        /// </summary>
        public void SetDataItem(List<InspectionRecordBO> sM_IR_InspectionRecords)
        {
            this.sM_IR_InspectionRecords.Clear();
            this.sM_IR_InspectionRecords.AddRange(sM_IR_InspectionRecords);

            NotifyDataSetChanged();
        }

        ~ZoneFragmentAdapter()
        {
            holder = null;
            Dispose(false);
            GC.Collect();
        }
    }

    /// <summary>
    /// Holds one row's views plus the position it was last bound to. The click handlers read that
    /// position to find the record.
    /// </summary>
    public class IRLogHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public int position { get; set; }
        public View viewLine { get; set; }
        public ImageButton notebtn { get; set; }
        public TextView zonetxt { get; set; }
        public ImageButton tickbutton { get; set; }

        public TextView txtTaskTypeCode { get; set; }
        public TextView txtInspectionRecordId { get; set; }
        public TextView exclamationTxt { get; set; }
        public View container { get; set; }

        public IRLogHolder(View convertView) : base(convertView)
        {
            // With a null view, every field stays null.
            viewLine = convertView?.FindViewById<View>(Resource.Id.view);
            
            notebtn = convertView?.FindViewById<ImageButton>(Resource.Id.notebtn);
            zonetxt = convertView?.FindViewById<TextView>(Resource.Id.zonetxt);
            tickbutton = convertView?.FindViewById<ImageButton>(Resource.Id.tickbutton);

            txtTaskTypeCode = convertView?.FindViewById<TextView>(Resource.Id.txtTaskTypeCode);
            txtInspectionRecordId = convertView?.FindViewById<TextView>(Resource.Id.txtInspectionRecordId);
            exclamationTxt = convertView?.FindViewById<TextView>(Resource.Id.exclamationTxt);
            // The whole row root serves as the container, so clicks and the selection highlight
            // cover the entire row.
            container = convertView;
        }
    }
}
