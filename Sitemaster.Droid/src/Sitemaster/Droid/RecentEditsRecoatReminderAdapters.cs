/*
 * Android list adapters for three screens. RecentEditsCustomeAdapter shows at most ten recent
 * edits, newest first, and builds each title from data-layer lookups. A tap on one of its rows
 * fills static DataFlowClass and BaseFragment state, then starts the media, core docking or
 * sequential inspection activity. It also grows its RecyclerView to the summed height of the bound
 * rows. RecoatTimesBOAdaptor serves a fixed three-row list of a "Select" prompt and two
 * temperature texts, and ReminderAdapter with RemainderHolder lists reminders coloured by whether
 * they were seen.
 */
using static AndroidX.RecyclerView.Widget.RecyclerView;
using System.Collections.Generic;
using System.Linq;
using Java.Util;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Models;
using AndroidX.RecyclerView.Widget;
using Android.Views.InputMethods;
using Sitemaster.Constants;

namespace Sitemaster.Droid
{
	public class RecentEditsCustomeAdapter : RecyclerView.Adapter, IUpdateScreen
    {
        /// <summary>
        /// Data-layer helpers made once in the constructor and used for title text and for
        /// secondary-position lookups on tap.
        /// </summary>
        private HLVLLVDL hLVLLVDL;
        private SecondPositionDL secondPosDL;

        Activity context;
        RecyclerView recyclerView;
        List<RecentEditsBO> sM_SYS_RecentEdits;
        /// <summary>
        /// Each tap path sets all three flags before they are copied into intent extras and
        /// BaseFragment statics, so values from an earlier tap never leak into a later one.
        /// </summary>
        public bool isHull;
        public bool isTank;
        public bool isOtherPosition;
        /// <summary>
        /// Running sum of the measured row heights. Each bind adds to it and nothing in this class
        /// lowers it.
        /// </summary>
        private int totalHeight;

        public RecentEditsCustomeAdapter(Activity _context, List<RecentEditsBO> _sM_SYS_RecentEdits, RecyclerView recyclerView)
        {
            // The second sort is OrderByDescending, not ThenBy, so LastUpdate is the key that
            // counts. LINQ sorting is stable, so edits with equal LastUpdate keep the Sync order
            // from the first sort.
            this.sM_SYS_RecentEdits = _sM_SYS_RecentEdits.OrderBy(x => x.Sync).OrderByDescending(x => x.LastUpdate).ToList();
            context = _context;
            this.recyclerView = recyclerView;
            hLVLLVDL = new HLVLLVDL();
            secondPosDL = new SecondPositionDL();
        }
        /// <summary>
        /// Caps the list at ten rows. With 15 edits only indexes 0 to 9, the ten latest, are shown.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (sM_SYS_RecentEdits.Count() > 10)
                {
                    return 10;
                }
                return sM_SYS_RecentEdits.Count();
            }
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// These IUpdateScreen callbacks have empty bodies, so any call made on this adapter as the
        /// screen passed to NSPCCSController in the click handler has no effect.
        /// </summary>
        public void PopulateData(object obj)
        {
        }

        public void ShowError(object obj)
        {
        }

        public void ShowDialog(object obj)
        {
        }

        public void ShowSuccess(object obj)
        {
        }

        public void NavigateToScreen()
        {
        }

        public void setListViewHeight(AndroidX.RecyclerView.Widget.RecyclerView listview, RecentEditsCustomeAdapter listAdapter)
        {
        }

        /// <summary>
        /// Measures the row at the RecyclerView's exact width with an unspecified height, so the
        /// row reports its natural height, which is added to totalHeight before the data is bound.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            RecentViewHolder vh = holder as RecentViewHolder;
            var widthSpec = View.MeasureSpec.MakeMeasureSpec(recyclerView.Width, MeasureSpecMode.Exactly);
            var heightSpec = View.MeasureSpec.MakeMeasureSpec(widthSpec, MeasureSpecMode.Unspecified);
            vh.ItemView.Measure(widthSpec, heightSpec);
            totalHeight += vh.ItemView.MeasuredHeight;
            BindViewImplementation(vh, position);
            // Once the last counted row is bound (index 9 when there are ten or more edits), the
            // RecyclerView's layout height is set to the sum, so all rows show without scrolling
            // inside the list.
            if (position == ItemCount - 1)
            {
                var layoutParams = recyclerView.LayoutParameters;
                layoutParams.Height = totalHeight;
                recyclerView.LayoutParameters = layoutParams;
            }
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView adds the row view to the parent itself.
            return new RecentViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.RecentEdits_CustomeAdapter, parent, false));
        }
        /// <summary>
        /// Title rules: rows with an inspection record get a composed title; rows without one get a
        /// title only for the two named screens. For any other screen name the title text is left
        /// unchanged.
        /// </summary>
        private void BindViewImplementation(RecentViewHolder holder, int position)
        {
            SystemPositionsBO sysPos = new SystemPositionsBO();
            // Date is formatted with the localized format, the localized hour suffix is appended,
            // then the text is trimmed and " UTC" added.
            holder.DateTime.Text = sM_SYS_RecentEdits[position].LastUpdate.ToString(Utility.GetLocalizedString(context, "DateTimeFormat")) + " " + Utility.GetLocalizedString(context, "HourFormat");
            holder.DateTime.Text = string.Format("{0} {1}", holder.DateTime.Text.Trim(), "UTC");
            if (sM_SYS_RecentEdits[position].InspectionRecordId > 0)
            {

                // Secondary-system and misc rows read "zone / secondary task type (progress%)",
                // for example a progress of 40 ends in "(40%)".
                if (sM_SYS_RecentEdits[position].ScreenName.ToString().Contains("SecSys") || sM_SYS_RecentEdits[position].ScreenName.ToString().Contains("Misc"))
                {
                    holder.Title.Text = hLVLLVDL.GetSystemPositionZoneName(sM_SYS_RecentEdits[position].SystemId, sM_SYS_RecentEdits[position].HullMapId, sM_SYS_RecentEdits[position].TaskTypeCode) + " / " + DBHelper.GetDBHelper().GetSecSysTaskType(sM_SYS_RecentEdits[position].TaskTypeCode).TaskTypeName + " (" + sM_SYS_RecentEdits[position].InspectionProgress.ToString() + "%)";

                }
                else
                {
                    string TaskTypeName = string.Empty;
                    // NSP rows use the first seven characters of a localized string as the task
                    // name. A localized string shorter than seven characters makes Substring
                    // throw.
                    if (sM_SYS_RecentEdits[position].ScreenName.ToString().Contains("NSP"))
                    {
                        TaskTypeName = Utility.GetLocalizedString(context, "nspccsStaticString");
                        TaskTypeName = TaskTypeName.Substring(0, 7);
                    }
                    else
                    {
                        TaskTypeName = DBHelper.GetDBHelper().GetTaskType(sM_SYS_RecentEdits[position].TaskTypeCode).TaskTypeName;
                    }
                    // Hull map is checked before tank. A nonzero HullMapId gives "zone / 001 /
                    // task (p%)" even when a TankID is also set.
                    if (sM_SYS_RecentEdits[position].HullMapId != null && sM_SYS_RecentEdits[position].HullMapId != 0)
                    {
                        holder.Title.Text = hLVLLVDL.GetSystemPositionZoneName(sM_SYS_RecentEdits[position].SystemId, sM_SYS_RecentEdits[position].HullMapId, sM_SYS_RecentEdits[position].TaskTypeCode) + " / 001 / " + TaskTypeName + " (" + sM_SYS_RecentEdits[position].InspectionProgress.ToString() + "%)";
                    }
                    else if (sM_SYS_RecentEdits[position].TankID != null && sM_SYS_RecentEdits[position].TankID != 0)
                    {
                        // Tank rows get a title only when LLVImageID is nonzero. Otherwise the
                        // title is not set.
                        if (sM_SYS_RecentEdits[position].LLVImageID != null && sM_SYS_RecentEdits[position].LLVImageID != 0)
                        {
                            holder.Title.Text = HLVLLVDL.GetSystemPositionTanksZoneNames(sM_SYS_RecentEdits[position].SystemId, (long)sM_SYS_RecentEdits[position].LLVImageID) + "  001" + " / " + TaskTypeName + " (" + sM_SYS_RecentEdits[position].InspectionProgress.ToString() + "%)";
                        }
                    }
                    else
                    {
                        // Plain positions: NSP rows read details from NSPCCSDL, others from
                        // HLVLLVDL. A null result gives an empty system name, and null hull map or
                        // image ids are passed as 0 to the log sequence lookup.
                        if (sM_SYS_RecentEdits[position].ScreenName.ToString().Contains("NSP"))
                        {
                            sysPos = NSPCCSDL.GetSystemPositionDetails(sM_SYS_RecentEdits[position].ProjectId, sM_SYS_RecentEdits[position].SystemId);
                        }
                        else
                        {
                            sysPos = HLVLLVDL.GetSystemPositionDetails(sM_SYS_RecentEdits[position].ProjectId, sM_SYS_RecentEdits[position].SystemId);
                        }
                        string sysPosName = string.Empty;
                        if (sysPos != null)
                        {
                            sysPosName = sysPos.SystemName;
                        }
                        holder.Title.Text = sysPosName + " / " + hLVLLVDL.GetLogSequenceNumber(sM_SYS_RecentEdits[position].InspectionRecordId,
                sM_SYS_RecentEdits[position].SystemId, sM_SYS_RecentEdits[position].HullMapId ?? 0, sM_SYS_RecentEdits[position].LLVImageID ?? 0) + " / " + TaskTypeName + " (" + sM_SYS_RecentEdits[position].InspectionProgress.ToString() + "%)";
                    }
                }
            }
            else if (sM_SYS_RecentEdits[position].ScreenName == "Media and Records")
            {
                holder.Title.Text = sM_SYS_RecentEdits[position].ScreenName;
            }
            else if (sM_SYS_RecentEdits[position].ScreenName == "Core Docking Info Live")
            {
                holder.Title.Text = "Core Docking Info Live";
            }

            // Re-enables the row because the tap handler disables it, and a recycled holder would
            // otherwise stay disabled.
            holder.ItemView.Enabled = true;
            // The old handler is removed first so a recycled holder does not also fire for the
            // position it showed before.
            if (holder.ClickHandler != null)
                holder.ItemView.Click -= holder.ClickHandler;
            // The handler captures this bind's position. Disabling the row at once keeps repeated
            // taps from starting more activities before the row is bound again.
            holder.ClickHandler = (a, b) =>
            {
                holder.ItemView.Enabled = false;
                if (sM_SYS_RecentEdits.Count != 0)
                {
                    // Uses Contains where binding tested equality, so any screen name that
                    // includes these words also routes here.
                    if (sM_SYS_RecentEdits[position].ScreenName.Contains("Media and Records"))
                    {
                        Intent newContactActivityIntent1 = new Intent(this.context, typeof(MediaActivity));
                        this.context.StartActivity(newContactActivityIntent1);
                    }
                    else if (sM_SYS_RecentEdits[position].ScreenName.Contains("Core Docking Info Live"))
                    {
                        Intent newContactActivityIntent1 = new Intent(this.context, typeof(CDILiveActivity));
                        newContactActivityIntent1.PutExtra("RecentEdit", sM_SYS_RecentEdits[position].Id);
                        this.context.StartActivity(newContactActivityIntent1);
                    }
                    else
                    {
                        // Sets shared static state. The position details are always read through
                        // HLVLLVDL here, even for NSP rows.
                        DataFlowClass.ProjectId = sM_SYS_RecentEdits[position].ProjectId;
                        Intent myIntent = new Intent(this.context, typeof(SequentialInspectionProcess));
                        sysPos = HLVLLVDL.GetSystemPositionDetails(sM_SYS_RecentEdits[position].ProjectId, sM_SYS_RecentEdits[position].SystemId);
                        // Tank is checked before hull here, the reverse of the title logic. A tank
                        // row passes its LLVImageID on as HullMapId.
                        if (sM_SYS_RecentEdits[position].TankID != null && sM_SYS_RecentEdits[position].TankID != 0)
                        {
                            DataFlowClass.TankId = (long)sM_SYS_RecentEdits[position].TankID;
                            DataFlowClass.HullMapId = sM_SYS_RecentEdits[position].LLVImageID;
                            this.isOtherPosition = false;
                            this.isHull = false;
                            this.isTank = true;
                        }
                        else
                        {
                            if (sM_SYS_RecentEdits[position].HullMapId != null && sM_SYS_RecentEdits[position].HullMapId != 0)
                            {
                                DataFlowClass.HullMapId = sM_SYS_RecentEdits[position].HullMapId;
                                DataFlowClass.TankId = 0;
                                this.isOtherPosition = false;
                                this.isHull = true;
                                this.isTank = false;
                            }
                            else
                            {
                                DataFlowClass.HullMapId = 0;
                                DataFlowClass.TankId = 0;

                                // A position with no main coating system, not flagged as a
                                // non-spec AFP position (null counts as not flagged), and with a
                                // minor coating system is opened as a secondary position. Its
                                // index in the project's secondary-position list is passed as
                                // CurrentPosition. Single throws if zero or several entries share
                                // its IrSysPosId.
                                if (sysPos != null && sysPos.MainCoatingSystemId == null && sysPos.NonSpecAfpPosition != true && sysPos.MinorCoatingSystemId != null)
                                {
                                    var ps = secondPosDL.GetSecondaryPositions(DataFlowClass.ProjectId, 0);
                                    int pos = ps.IndexOf(ps.Single(i => i.IrSysPosId == sysPos.IrSysPosId));
                                    myIntent.PutExtra("CurrentPosition", pos);
                                    this.isOtherPosition = false;
                                }
                                else
                                {
                                    this.isOtherPosition = true;
                                }
                                this.isHull = false;
                                this.isTank = false;
                            }
                        }
                        // Fields shared by every inspection route. A null PositionId becomes 0.
                        DataFlowClass.SystemId = sM_SYS_RecentEdits[position].SystemId;
                        DataFlowClass.PositionId = sM_SYS_RecentEdits[position].PositionId ?? 0;
                        DataFlowClass.TaskTypeCode = sM_SYS_RecentEdits[position].TaskTypeCode;
                        DataFlowClass.TypeOfEdit = "Edit";
                        myIntent.PutExtra(BELRANIXConstants.IS_HULL, isHull);
                        myIntent.PutExtra(BELRANIXConstants.IS_TANK, isTank);
                        myIntent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, isOtherPosition);
                        myIntent.PutExtra(BELRANIXConstants.INSPECTION_RECORD_KEY, sM_SYS_RecentEdits[position].InspectionRecordId);
                        // For NSP rows the matching non-spec CCS record is looked up by inspection
                        // record id. Its status is copied to CCS.NSPCCS_Status only when it equals
                        // "Published", ignoring case.
                        if (sM_SYS_RecentEdits[position].ScreenName.Contains("NSP"))
                        {
                            MiscCCSListBO ccs = new NSPCCSController(this, "").GetNonSpecCCSRecordsByProjectId(DataFlowClass.ProjectId).FirstOrDefault(x => x.InspectionRecordsID == sM_SYS_RecentEdits[position].InspectionRecordId);
                            if (ccs != null)
                            {
                                if (ccs.CompleteStatus.ToUpper() == "Published".Trim().ToUpper())
                                {
                                    CCS.NSPCCS_Status = ccs.CompleteStatus;
                                }
                            }
                            myIntent.PutExtra(BELRANIXConstants.IS_NONSPECCS, true);
                            BaseFragment.isNonSpecCCS = true;
                            BaseFragment.isOtherPositions = isOtherPosition;
                            BaseFragment.isHull = isHull;
                            BaseFragment.isTank = isTank;
                            myIntent.PutExtra(BELRANIXConstants.IS_EDIT, "Edit");
                            context.StartActivity(myIntent);
                        }
                        else
                        {
                            BaseFragment.isOtherPositions = isOtherPosition;
                            BaseFragment.isHull = isHull;
                            BaseFragment.isTank = isTank;
                            myIntent.PutExtra(BELRANIXConstants.IS_EDIT, "Edit");
                            this.context.StartActivity(myIntent);
                        }
                    }
                }
            };
            holder.ItemView.Click += holder.ClickHandler;
        }

        /// <summary>
        /// Keeps the tap handler so the next bind can unsubscribe it before attaching a new one.
        /// </summary>
        public class RecentViewHolder : RecyclerView.ViewHolder
        {
            View container;
            public TextView Title { get; set; }
            public TextView DateTime { get; set; }
            public System.EventHandler ClickHandler { get; set; }

            public RecentViewHolder(View convertView) : base(convertView)
            {
                container = convertView;
                Title = convertView?.FindViewById<TextView>(Resource.Id.TxtTitle);
                DateTime = convertView.FindViewById<TextView>(Resource.Id.TxtDateTime);
            }
        }
    }

    /// <summary>
    /// Three fixed rows: a prompt and the from and to temperatures of one RecoatTimesBO.
    /// </summary>
    public class RecoatTimesBOAdaptor : BaseAdapter
    {

        RecoatTimesBO _mRecoatTimesBO;

        public override int Count
        {
            get { return 3; }
        }

        /// <summary>
        /// Private parameterless constructor, so callers must supply a RecoatTimesBO.
        /// </summary>
        RecoatTimesBOAdaptor() { }
        public RecoatTimesBOAdaptor(RecoatTimesBO recoatTimesBO)
        {
            _mRecoatTimesBO = recoatTimesBO;
        }


        /// <summary>
        /// Always returns 0. The row text comes only from GetView.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return 0;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Reuses convertView when given and keeps the looked-up TextView in the view's Tag, so
        /// FindViewById runs only when a view is inflated.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            ViewHolder viewHolder;

            if (view == null)
            {
                view = Android.Views.LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.SwitchList_RecoatData, parent, false);
                var text = view.FindViewById<TextView>(Resource.Id.recoatDataTextView);
                view.Tag = new ViewHolder { TextValue = text };
            }
            viewHolder = (ViewHolder)view.Tag;
            // Position 0 shows "Select". Positions 1 and 2 show the from and to texts with " °C"
            // appended, for example "10" becomes "10 °C".
            if (position == 0)
            {
                viewHolder.TextValue.Text = "Select";
            }
            if (position == 1)
            {
                viewHolder.TextValue.Text = _mRecoatTimesBO.MinImmersionTimeFromText + " °C";
            }
            if (position == 2)
            {
                viewHolder.TextValue.Text = _mRecoatTimesBO.MinImmersionTimeToText + " °C";
            }
            return view;
        }
    }

    [Activity(Label = "ReminderAdapter")]
    public class ReminderAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        readonly object txtReminderMessage;
        List<RemindersBO> _mRemindersBOs;
        Activity _mActivity;
        /// <summary>
        /// Overwritten on every bind, so it only ever refers to the most recently bound holder.
        /// </summary>
        RemainderHolder remainderHolder;

        public ReminderAdapter(Activity activity, List<RemindersBO> remindersBOs)
        {
            _mRemindersBOs = remindersBOs;
            _mActivity = activity;
        }
        public override int ItemCount
        {
            get
            {
                // A null list gives an empty list instead of an exception.
                if (_mRemindersBOs == null)
                    return 0;
                return _mRemindersBOs.Count;
            }
        }
        public override long GetItemId(int position)
        {
            return position;
        }


        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            remainderHolder = holder as RemainderHolder;
            RemindersBO item = _mRemindersBOs[position];
            remainderHolder.TxtvesselNameRem.Text = item.ProjectName;
            // ReminderText is treated as a key into localized strings, not as the message itself.
            remainderHolder.TxtReminderMessage.Text = Utility.GetLocalizedString(_mActivity, item.ReminderText);
           
            // Hours is shown as elapsed time, for example 5 gives "5 hrs ago".
            remainderHolder.TxtReminderDuration.Text = item.Hours.ToString() + " hrs ago";
            // Both branches set a colour, so a recycled row never keeps the colour of the reminder
            // it showed before: seen reminders are dark gray and unseen ones black.
            if (item.IsSeen)
            {
                Color notSeenColor = new Color((int)_mActivity.Resources.GetColor(Resource.Color.DarkGray3));
                remainderHolder.TxtReminderMessage.SetTextColor(notSeenColor);
            }
            else
            {
                Color notSeenColor = new Color((int)_mActivity.Resources.GetColor(Resource.Color.Black2));
                remainderHolder.TxtReminderMessage.SetTextColor(notSeenColor);
            }
        }



        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Rows are inflated without attaching. RecyclerView adds them to the parent.
            return new RemainderHolder(LayoutInflater.From(parent.Context).
       Inflate(Resource.Layout.Remainder_CustomeAdapter,
         parent, false));
        }
    }
    /// <summary>
    /// Caches the three reminder TextViews of one row so binding does not search the view tree
    /// again.
    /// </summary>
    public class RemainderHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        View container;
        public TextView TxtvesselNameRem { get; set; }
        public TextView TxtReminderDuration { get; set; }
        public TextView TxtReminderMessage { get; set; }
        public RemainderHolder(View convertView) : base(convertView)
        {
            container = convertView;
            TxtvesselNameRem = convertView?.FindViewById<TextView>(Resource.Id.TxttvesselNameRem);
            TxtReminderDuration = convertView?.FindViewById<TextView>(Resource.Id.TxtReminderDuration);
            TxtReminderMessage = convertView?.FindViewById<TextView>(Resource.Id.TxtReminderMessage);
        }
    }
}
