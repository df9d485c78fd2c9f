/*
 * Builds one contact row for a single project member and turns taps on its telephone and email
 * fields into dial and mail intents. The two call methods store their intent in the shared intent
 * field and register this adapter with the host CDILiveActivity through SetContactsReference. Each
 * then starts the call at once, shows a confirm dialog, or requests CallPhone with request code
 * 10. StartCallIntent launches whichever intent was stored last, so it only has meaning after one
 * of those call methods has run. OnButtonClicked is the dialog callback that leads to it.
 */
using System;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using AndroidX.RecyclerView.Widget;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Constants;
using System.Linq;
using Sitemaster.Droid.UI.Views;

namespace Sitemaster.Droid
{
    [Activity(Label = "CDIContactsListAdapter")]
    public class CDIContactsListAdapter : IDialogUpdate
    {
        /// <summary>
        /// Holds the most recent dial or ms-sfb view intent, written by MakeVoiceCall and
        /// MakeSkypeForBusinessCall and read by StartCallIntent, so a newer call attempt replaces
        /// one still pending.
        /// </summary>
        private Intent intent;
        CDILiveActivity _mcDILiveActivity;
        readonly SMMobProjectMembersBO _mSMMobProjectMembersBOs;
        private Activity _mActivity = null;
        private readonly string companyRole;

        public CDIContactsListAdapter(SMMobProjectMembersBO sMMobProjectMembersBOs, Activity activity, string companyRoleGroup)
        {
            _mSMMobProjectMembersBOs = sMMobProjectMembersBOs;
            _mActivity = activity;
            companyRole = companyRoleGroup;
            // The host must be a CDILiveActivity for calls to work: the as-cast yields null
            // otherwise, and both call paths dereference this field.
            _mcDILiveActivity = _mActivity as CDILiveActivity;
        }

        /// <summary>
        /// Content comes from the single member passed to the constructor, not from position.
        /// </summary>
        public View GetView(int position, View convertView)
        {

            string _mLoginName = string.Empty;

            // Fields are filled and click handlers attached only when a new view is inflated. A
            // non-null convertView is returned unchanged, so handlers are never attached twice to
            // one view.
            if (convertView == null)
            {
            
                convertView = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.CDIListAdapterCustomContact, null);
                var Name = convertView.FindViewById<TextView>(Resource.Id.lbl_CompanyName);
                var PersonRole = convertView.FindViewById<TextView>(Resource.Id.lbl_contactPersonRole);
                var PhoneNo = convertView.FindViewById<TextView>(Resource.Id.lbl_contactType);
                var NameContact = convertView.FindViewById<TextView>(Resource.Id.lbl_contactName);
                var Telephonenumber = convertView.FindViewById<TextView>(Resource.Id.txt_telephone);
                var Mobilenumber = convertView.FindViewById<TextView>(Resource.Id.lbl_Second_num);
                var Address = convertView.FindViewById<TextView>(Resource.Id.lbl_address);
                var Email = convertView.FindViewById<TextView>(Resource.Id.txt_email);
                var skypeContactButton = convertView.FindViewById<ImageButton>(Resource.Id.btn_SkypeContactButton);
                var companyName = convertView.FindViewById<TextView>(Resource.Id.lbl_Companyname);

                PersonRole.Text = _mSMMobProjectMembersBOs.PersonRole;
                Mobilenumber.Text = _mSMMobProjectMembersBOs.Name;
                Telephonenumber.Text = _mSMMobProjectMembersBOs.Telephone;
                Email.Text = _mSMMobProjectMembersBOs.Email;
                _mLoginName = _mSMMobProjectMembersBOs.LoginName;

                // The company name label appears only for this exact role group string, compared
                // case-sensitively.
                if (companyRole == "Other Customer Attending Docking")
                {
                    companyName.Text = _mSMMobProjectMembersBOs.CompanyName;
                    companyName.Visibility = ViewStates.Visible;
                }               
             
                if (!string.IsNullOrEmpty(_mLoginName) && _mLoginName.ToLower() != ResourceConstants.SkypeOtherName.ToLower())
                {
                    skypeContactButton.Visibility = ViewStates.Gone;
                }
                else
                {
                    skypeContactButton.Visibility = ViewStates.Gone;
                }

                // The text is read at click time, so a field showing 0123 dials the URI tel:0123.
                Telephonenumber.Click += delegate
                {
                    MakeVoiceCall("tel:" + Telephonenumber.Text);
                };


                skypeContactButton.Click += delegate
                {
                    // The closure captures the local _mLoginName, so the login name set above is
                    // still used when the button is tapped later.
                    MakeSkypeForBusinessCall(_mLoginName);
                };
               
                Email.Click += (object sender, EventArgs e) =>
                {
                    SendAnEmail(Email);
                };

            }

            return convertView;
        }

        /// <summary>
        /// The dialer starts only if CallPhone is already granted. Otherwise the permission is
        /// requested with code 10 and the intent stays stored for a later StartCallIntent.
        /// </summary>
        private void MakeVoiceCall(string telNo)
        {
            _mcDILiveActivity.SetContactsReference(this);
            var uri = Android.Net.Uri.Parse(telNo);
            intent = new Intent(Intent.ActionDial);
            intent.SetData(uri);
            var permission = _mActivity.CheckSelfPermission(Manifest.Permission.CallPhone);
            if (permission == Permission.Granted)
            {
                StartCallIntent();
            }
            else
            {
                _mActivity.RequestPermissions(new string[] { Manifest.Permission.CallPhone}, 10);
            }
        }

        public void StartCallIntent()
        {
            _mActivity.StartActivity(intent);
        }

        /// <summary>
        /// The address goes in as a one-element ExtraEmail array on a bare mailto: URI. If no
        /// activity resolves the intent, an error dialog is shown instead.
        /// </summary>
        private void SendAnEmail(TextView emailId)
        {
            Intent emailClientIntent = new Intent(Intent.ActionSendto);
            emailClientIntent.SetData(Android.Net.Uri.Parse("mailto:"));
            emailClientIntent.PutExtra(Intent.ExtraEmail, new string[] { emailId.Text });
            if (ISEmailClientInstalled(_mActivity, emailClientIntent))
            {
                _mActivity.StartActivity(emailClientIntent);
                return;
            }
            else
            {
                var dh = new DialogViews(_mActivity);
                dh.ShowError(_mActivity.GetString(Resource.String.Emailnotsetup), false);
            }            
        }

        /// <summary>
        /// Returns true when the package manager reports at least one activity that resolves the
        /// intent, queried with flags 0.
        /// </summary>
        public bool ISEmailClientInstalled(Activity myContext, Intent intent)
        {
            if (myContext.PackageManager.QueryIntentActivities(intent, 0).ToList().Count == 0)
            {
                return false;
            }
            return true;
        }

        public bool IsCallingClientInstalled(Activity myContext, Intent intent)
        {
            if (myContext.PackageManager.QueryIntentActivities(intent, 0).ToList().Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null or empty login name does nothing. Otherwise spaces are removed and a fixed domain
        /// suffix is appended unless the lowercased id already ends with it, so "a b" becomes "ab"
        /// plus the suffix.
        /// </summary>
        private void MakeSkypeForBusinessCall(string loginName)
        {
            if (!string.IsNullOrEmpty(loginName))
            {
                _mcDILiveActivity.SetContactsReference(this);
                string skypeId = loginName.Replace(" ", "");
                if (!skypeId.ToLower().EndsWith("@valdalor.com", StringComparison.CurrentCulture))
                {
                    skypeId += "@valdalor.com";
                }
                intent = new Intent(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse("ms-sfb://call?id=" + skypeId));
                // A client must resolve the ms-sfb URI. If CallPhone is granted, a confirm dialog
                // is shown and its result comes back through OnButtonClicked.
                if (IsCallingClientInstalled(_mActivity, intent))
                {
                    var permission = _mActivity.CheckSelfPermission(Manifest.Permission.CallPhone);
                    if (permission == Permission.Granted)
                    {
                        var dh = new DialogViews(_mActivity);
                        dh.AddButtonClick(this);
                        dh.ShowCDIProccedSkypeCall(_mActivity.GetString(Resource.String.skypequery));
                    }
                    else
                    {
                        _mActivity.RequestPermissions(new string[] { Manifest.Permission.CallPhone}, 10);
                    }
                }
                else
                {
                    var dh = new DialogViews(_mActivity);
                    dh.ShowError(_mActivity.GetString(Resource.String.skypeNotFoundErDl), false);
                }
            }
        }

        /// <summary>
        /// Only OK_CLICKED starts the stored intent; any other button type is ignored.
        /// </summary>
        public void OnButtonClicked(int type)
        {
            if(type.Equals(DialogViews.OK_CLICKED))
            {
                StartCallIntent();
            }
        }
    }
}
