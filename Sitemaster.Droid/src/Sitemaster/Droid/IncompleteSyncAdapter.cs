/*
 * Shows a RecyclerView list of incomplete sync log entries, each row displaying a project name, a
 * timestamp and a message chosen from the entry's conflict flag and error type. OnCreateViewHolder
 * inflates the IncompleteSyncEntry layout into a ViewHolderIncomplete, which looks up its child
 * views once. OnBindViewHolder then fills those views and shows or hides them for each row.
 * Sync-error and corrupt-image rows show a mail icon. Tapping it opens an email app with a support
 * message built from the same entry, which is found through the position stored in the icon's Tag.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.DrawerLayout.Widget;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Plugin.Connectivity;
using Sitemaster.Constants;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using DataTable = System.Data.DataTable;

namespace Sitemaster.Droid
{
    [Activity(Label = "IncompleteSyncAdapter")]
    public class IncompleteSyncAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Backing list read by both binding and the mail click handler, indexed by RecyclerView
        /// positions.
        /// </summary>
        List<IncompleteSyncLogBO> _mIncompleteSyncLogBO;
        Activity _mActivity;

        public IncompleteSyncAdapter(Activity _Activity, List<IncompleteSyncLogBO> incompleteSyncLogBOs)
        {
            _mActivity = _Activity;
            _mIncompleteSyncLogBO = incompleteSyncLogBOs;
        }

        public override int ItemCount
        {
            get
            {
                return _mIncompleteSyncLogBO.Count;
            }
        }
        /// <summary>
        /// The position serves as the id, so ids follow list order rather than the identity of an
        /// entry.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ViewHolderIncomplete holders = holder as ViewHolderIncomplete;
            // Holders are recycled, so the optional mail icon, its hint text and the reference
            // text are reset to their defaults before the branch for this row decides what to
            // show.
            holders.mailIconICS.Visibility = ViewStates.Gone;
            holders.txtInformGSDICS.Visibility = ViewStates.Gone;
            holders.txtICSReferenceID.Visibility = ViewStates.Visible;
            // The click handler reads this Tag to find which entry to email about, so it is
            // refreshed on every bind.
            holders.mailIconICS.Tag = position;
            IncompleteSyncLogBO row = _mIncompleteSyncLogBO[position];

            holders.txtvesselNameICS.Text = row.ProjectName;
            // The localized hour-format string is appended after the formatted date, separated by
            // a space.
            holders.txtICSDate.Text = String.Concat(row.DisplayDateTime.ToString(Utility.GetLocalizedString(_mActivity, "DateTimeFormat")) + " " + Utility.GetLocalizedString(_mActivity, "HourFormat"));

            if (row.IsConflict)
            {
                holders.txtICSErrorMsg.Text = Utility.GetLocalizedString(_mActivity, "CONFLICT_TITLE");

                if (row.ConflictText != null)
                {
                    // ConflictText is used as a resource key and localized before display.
                    holders.txtCoflictMsg.Text = Utility.GetLocalizedString(_mActivity, row.ConflictText);
                    holders.txtCoflictMsg.Visibility = ViewStates.Visible;
                }
                else
                {
                    holders.txtCoflictMsg.Visibility = ViewStates.Gone;
                }

                // Joins the conflict entries with a blank line between them and none after the
                // last; for ["A", "B", "C"] the result is "A\n\nB\n\nC".
                string result = "";
                int index = 0;

                foreach (string x in row.DataConflictList)
                {
                    if (index.Equals(row.DataConflictList.Count - 1))
                    {
                        result += x;
                    }
                    else
                    {
                        result += x + "\n\n";
                    }
                    index++;
                }
                holders.txtICSReferenceID.Text = result;
            }
            else if (row.ErrorType.Equals(Utility.GetLocalizedString(_mActivity, ResourceConstants.SYNC_ERROR)))
            {
                holders.txtICSErrorMsg.Text = Utility.GetLocalizedString(_mActivity, ResourceConstants.SYNC_ERROR);

                string sy = string.Format(ResourceConstants.SyncErrorRefId, row.ErrorText);
                holders.txtICSReferenceID.Text = sy;
                holders.mailIconICS.Visibility = ViewStates.Visible;
                holders.txtInformGSDICS.Visibility = ViewStates.Visible;
                // Removing the handler before adding it keeps a recycled holder from starting the
                // email intent more than once per tap.
                holders.mailIconICS.Click -= MailIconICS_Click;
                holders.mailIconICS.Click += MailIconICS_Click;
                holders.txtCoflictMsg.Visibility = ViewStates.Gone;
            }

            else if (row.ErrorType.Equals(ResourceConstants.Corrupt_Image))
            {
                holders.txtICSErrorMsg.Text = ResourceConstants.Corrupt_Image;
                string sy = row.ErrorText;
                holders.txtICSReferenceID.Text = sy;
                holders.mailIconICS.Visibility = ViewStates.Visible;
                holders.txtInformGSDICS.Visibility = ViewStates.Visible;
                // Unlike the sync-error row, a corrupt-image row also shows an explanatory
                // localized message in the conflict text view.
                holders.txtCoflictMsg.Text = Utility.GetLocalizedString(_mActivity, ResourceConstants.ImageCorruptError);
                holders.txtCoflictMsg.Visibility = ViewStates.Visible;
                holders.mailIconICS.Click -= MailIconICS_Click;
                holders.mailIconICS.Click += MailIconICS_Click;
            }
            else
            {
                // Rows that are neither conflicts, sync errors nor corrupt images show no
                // reference text, only a stopped or connection-lost message.
                holders.txtICSReferenceID.Visibility = ViewStates.Gone;
                if (row.ErrorType.Equals(ResourceConstants.SYNC_STOPPED))
                {
                    holders.txtICSErrorMsg.Text = Utility.GetLocalizedString(_mActivity, ResourceConstants.SYNC_STOPPED);
                }
                else
                {
                    holders.txtICSErrorMsg.Text = Utility.GetLocalizedString(_mActivity, ResourceConstants.CONNECTION_LOST_ISL);
                }

                holders.txtCoflictMsg.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// The row is inflated without attaching it to the parent, since RecyclerView attaches it
        /// itself.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.IncompleteSyncEntry, parent, false);

            return new ViewHolderIncomplete(itemView);
        }

        /// <summary>
        /// Builds a send intent for the entry whose position was stored in the clicked icon's Tag.
        /// The subject template receives the project name and formatted date. The body template
        /// receives two empty strings for its first two slots, then the project name, date and
        /// error text. The message/rfc822 type steers the chooser toward email apps.
        /// </summary>
        void MailIconICS_Click(object sender, EventArgs e)
        {
            var position = (int)(sender as ImageView).Tag;
            var email = new Intent(Android.Content.Intent.ActionSend);
            email.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { _mIncompleteSyncLogBO[position].SupportEmailIdTo });
            email.PutExtra(Android.Content.Intent.ExtraCc, new string[] { _mIncompleteSyncLogBO[position].SupportEmailIdCC });
            email.PutExtra(Android.Content.Intent.ExtraSubject, string.Format(Utility.GetLocalizedString(
              _mActivity, _mIncompleteSyncLogBO[position].SupportEmailSubject), _mIncompleteSyncLogBO[position].ProjectName, _mIncompleteSyncLogBO[position].DisplayDateTime.ToString(Utility.GetLocalizedString(_mActivity, "DateTimeFormat"))));
            email.PutExtra(Android.Content.Intent.ExtraText, string.Format(Utility.GetLocalizedString(
              _mActivity, _mIncompleteSyncLogBO[position].SupportEmailBody), "", "", _mIncompleteSyncLogBO[position].ProjectName, _mIncompleteSyncLogBO[position].DisplayDateTime.ToString(Utility.GetLocalizedString(_mActivity, "DateTimeFormat")), _mIncompleteSyncLogBO[position].ErrorText));
            email.SetType("message/rfc822");
            _mActivity.StartActivity(email);
        }
    }
    /// <summary>
    /// Caches the row's child views from the IncompleteSyncEntry layout so binding does not repeat
    /// FindViewById lookups.
    /// </summary>
    public class ViewHolderIncomplete : RecyclerView.ViewHolder
    {

        public TextView txtvesselNameICS { get; set; }
        public TextView txtICSDate { get; set; }
        public TextView txtICSErrorMsg { get; set; }
        public TextView txtCoflictMsg { get; set; }
        public TextView txtICSReferenceID { get; set; }
        public TextView txtInformGSDICS { get; set; }
        public ImageView mailIconICS { get; set; }

        public ViewHolderIncomplete(View convertView) : base(convertView)
        {
            txtvesselNameICS = convertView.FindViewById<TextView>(Resource.Id.txtvesselNameICS);
            txtICSDate = convertView.FindViewById<TextView>(Resource.Id.txtICSDate);
            txtICSErrorMsg = convertView.FindViewById<TextView>(Resource.Id.txtICSErrorMsg);
            txtCoflictMsg = convertView.FindViewById<TextView>(Resource.Id.txtCoflictMsg);
            txtICSReferenceID = convertView.FindViewById<TextView>(Resource.Id.txtICSReferenceID);
            mailIconICS = convertView.FindViewById<ImageView>(Resource.Id.mailIconICS);
            txtInformGSDICS = convertView.FindViewById<TextView>(Resource.Id.txtInformGSDICS);
        }

    }


}
