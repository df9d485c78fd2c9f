/*
 * Lists the support team members of a region, loaded once in the constructor through
 * DashBoardController, and lets the user email, phone or start a Skype for Business call to each
 * of them. Each row's buttons carry the member's list index in Tag, and the shared click handlers
 * use that index to find the member in _mSupportTeamMemberDatas. The phone and Skype paths store
 * an Intent in the intent field, and StartCallIntent later starts whatever was stored last. A
 * phone dial starts at once when CALL_PHONE is granted, while a Skype call also waits for OK in a
 * confirmation dialog, which arrives through OnButtonClicked; if the permission is not granted, it
 * is requested with code 10.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using Sitemaster.Controllers;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using Android.Net;

namespace Sitemaster.Droid.UI.Fragments
{
    public class SupportFragment : BaseFragment, Interfaces.IUpdateScreen, Views.IDialogUpdate
    {

        /// <summary>
        /// Container for the member rows; it is cleared and refilled on each population.
        /// </summary>
        private LinearLayout _mSupportLayout;

        private long _mRegionId;

        /// <summary>
        /// Filled by the constructor; with the parameterless constructor it stays null and no rows
        /// are shown.
        /// </summary>
        private List<SupportTeamMemberDataBO> _mSupportTeamMemberDatas;


        DashBoardController dashBoardController;
        /// <summary>
        /// Intent staged by MakingVoiceCall or MakeSkypeForBusinessCall and started by
        /// StartCallIntent; a later build overwrites an earlier one.
        /// </summary>
        Intent intent;
        Android.App.Activity _mActivity;
        SupportActivity _mSupportActivity;

        public SupportFragment()
        {
        }

        /// <summary>
        /// Loads the member list at construction time, before any view exists, so OnCreateView only
        /// renders data already fetched.
        /// </summary>
        public SupportFragment(long regionId, Android.App.Activity activity)
        {
            this._mRegionId = regionId;
            dashBoardController = new DashBoardController(this);
            this._mActivity = activity;
            _mSupportTeamMemberDatas = dashBoardController.GetSupportTeamMemberByRegionId(_mRegionId);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.SupportFragment, container, false);

            _mSupportLayout = view.FindViewById<LinearLayout>(Resource.Id.layoutSupport);

            _mSupportActivity = _mActivity as SupportActivity;

            PopulateSupportData(inflater);

            return view;
        }

        private void PopulateSupportData(LayoutInflater inflater)
        {
            // Removes earlier rows so repeated population does not duplicate members.
            _mSupportLayout.RemoveAllViews();

            if (_mSupportTeamMemberDatas != null)
            {
                for (int i = 0; i < _mSupportTeamMemberDatas.Count; i++)
                {
                    View view = inflater.Inflate(Resource.Layout.SupportItems, null);

                    TextView countryCode = view.FindViewById<TextView>(Resource.Id.txtCountry);
                    TextView userName = view.FindViewById<TextView>(Resource.Id.txtUserName);
                    ImageButton mailButton = view.FindViewById<ImageButton>(Resource.Id.imgMail);
                    ImageButton callButton = view.FindViewById<ImageButton>(Resource.Id.imgCallButton);
                    ImageButton skypeCallButton = view.FindViewById<ImageButton>(Resource.Id.imgSkype);

                    countryCode.Text = _mSupportTeamMemberDatas[i].CountryName;
                    userName.Text = _mSupportTeamMemberDatas[i].FullName;

                    if (!string.IsNullOrEmpty(_mSupportTeamMemberDatas[i].SkypeName))
                    {
                        skypeCallButton.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        // Invisible rather than Gone keeps the button's space, so rows with and
                        // without a Skype name keep the same layout.
                        skypeCallButton.Visibility = ViewStates.Invisible;
                    }


                    // The row index links each button to its member; the third row's buttons carry
                    // 2, and the handlers cast Tag back to int to index the list.
                    mailButton.Tag = i;
                    callButton.Tag = i;
                    skypeCallButton.Tag = i;

                    mailButton.Click += SendAMail;
                    callButton.Click += MakePhoneCall;
                    skypeCallButton.Click += MakeSkypeCall;

                    _mSupportLayout.AddView(view);
                }
            }
        }

        void MakePhoneCall(object sender, EventArgs e)
        {
            ImageButton callBtn = sender as ImageButton;
            // The index stays valid only while the list is unchanged since the rows were built.
            string phoneNo = _mSupportTeamMemberDatas[(int)callBtn.Tag].PhoneNumber;

            if (!string.IsNullOrEmpty(phoneNo))
            {
                MakingVoiceCall("tel:" + phoneNo);
            }
            else
            {
                Views.DialogViews dialogViews = new Views.DialogViews(_mActivity);
                // With no number stored, a localized error dialog is shown instead of dialing.
                dialogViews.ShowError(Utility.GetLocalizedString(_mActivity, "NoContactNumberFound"), false);
            }
        }

        void SendAMail(object sender, EventArgs e)
        {
            ImageButton mailBtn = sender as ImageButton;
            string emailId = _mSupportTeamMemberDatas[(Int32)mailBtn.Tag].Email;
            SendingAnEmail(emailId);
        }


        void MakeSkypeCall(object sender, EventArgs e)
        {
            ImageButton skypeBtn = sender as ImageButton;
            string skypeName = _mSupportTeamMemberDatas[(Int32)skypeBtn.Tag].SkypeName;

            // Empty or null Skype names are ignored inside MakeSkypeForBusinessCall.
            MakeSkypeForBusinessCall(skypeName);
        }

        void MakingVoiceCall(string telNo)
        {
            // Spaces and hyphens are stripped so the tel URI holds digits only, for example
            // "tel:12 34-56" becomes "tel:123456".
            telNo = telNo.Replace(" ", "");
            telNo = telNo.Replace("-", "");

            Android.Net.Uri uri = Android.Net.Uri.Parse(telNo);
            // ActionDial opens the dialer with the number filled in, but the start is still gated
            // on the CALL_PHONE permission below.
            intent = new Intent(Intent.ActionDial);
            intent.SetData(uri);
            if (_mActivity.CheckSelfPermission(Android.Manifest.Permission.CallPhone) == (int)Android.Content.PM.Permission.Granted)
            {
                StartCallIntent();
            }
            else
            {
                // Only the permission is requested here; the staged intent is not started, and the
                // result arrives with request code 10.
                _mActivity.RequestPermissions(new String[] { Android.Manifest.Permission.CallPhone }, 10);

            }
        }
        /// <summary>
        /// Public so the dialog OK path and outside callers can start the staged intent.
        /// </summary>
        public void StartCallIntent()
        {
            _mActivity.StartActivity(intent);
        }

        void SendingAnEmail(string emailId)
        {
            // SENDTO with a mailto URI restricts matching apps to email clients; the recipient
            // travels in ExtraEmail.
            Intent emailIntent = new Intent(Intent.ActionSendto);
            emailIntent.SetData(Android.Net.Uri.Parse("mailto:"));
            emailIntent.PutExtra(Intent.ExtraEmail, new string[] { emailId });

            if (ISEmailOrCallClientInstalled(_mActivity, emailIntent))
            {
                _mActivity.StartActivity(emailIntent);
            }
            else
            {
                Views.DialogViews dialogViews = new Views.DialogViews(_mActivity);
                dialogViews.ShowError(_mActivity.GetString(Resource.String.msgEmailClientNotInstalled), false);
            }
        }

        /// <summary>
        /// Returns true when at least one activity can handle the intent and false when none can.
        /// </summary>
        public bool ISEmailOrCallClientInstalled(Android.App.Activity myContext, Intent intent)
        {
            List<Android.Content.PM.ResolveInfo> resolveInfos = myContext.PackageManager.QueryIntentActivities(intent, 0).ToList();

            if (resolveInfos.Count == 0)
            {
                return false;
            }
            return true;
        }

        void MakingSkypeCall(string skypeName)

        {
            Intent skypeIntent = new Intent(Intent.ActionView);
            skypeIntent.SetData(Android.Net.Uri.Parse("skype:" + skypeName));
            skypeIntent.SetComponent(new Android.Content.ComponentName("com.skype.raider", "com.skype.raider.Main"));
            _mActivity.StartActivity(skypeIntent);


        }

        /// <summary>
        /// GetPackageInfo throws NameNotFoundException when the package is absent, and this method
        /// turns that into false.
        /// </summary>
        public bool IsSkypeClientInstalled(Android.App.Activity myContext)
        {
            Android.Content.PM.PackageManager pm = myContext.PackageManager;
            try
            {
                pm.GetPackageInfo("com.microsoft.office.lync15", Android.Content.PM.PackageInfoFlags.Activities);
            }
            catch (Android.Content.PM.PackageManager.NameNotFoundException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null or empty names do nothing. Spaces are removed and a fixed domain suffix is appended
        /// unless it is already present in any letter case, so "A B" becomes "AB" plus the suffix
        /// before it goes into the call URI.
        /// </summary>
        void MakeSkypeForBusinessCall(string loginName)
        {
            if (!string.IsNullOrEmpty(loginName))
            {
                string _accountName = loginName.Replace(" ", "");
                if (!_accountName.ToLower().EndsWith("@valdalor.example"))
                {
                    _accountName = _accountName + "@valdalor.example";
                }


                intent = new Intent(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse("ms-sfb://call?id=" + _accountName));
                if (IsSkypeClientInstalled(_mActivity))
                {
                    // With the client installed and permission granted, a confirmation dialog is
                    // shown with this fragment as its listener; the call starts only from
                    // OnButtonClicked.
                    if (_mActivity.CheckSelfPermission(Android.Manifest.Permission.CallPhone) == (int)Android.Content.PM.Permission.Granted)
                    {
                        Views.DialogViews dialogViews = new Views.DialogViews(_mActivity);
                        dialogViews.AddButtonClick(this);
                        dialogViews.ShowCDIProccedSkypeCall(_mActivity.GetString(Resource.String.msgSupportCallStart));
                    }
                    else
                    {
                        _mActivity.RequestPermissions(new string[] { Android.Manifest.Permission.CallPhone }, 10);
                    }
                }
                else
                {
                    Views.DialogViews dialogViews = new Views.DialogViews(_mActivity);
                    dialogViews.ShowError(_mActivity.GetString(Resource.String.msgSkypeClientNotInstalled), false);
                }
            }
        }

        public override void OnScreenVisible()
        {
        }

        public override void DeletePhoto()
        {
        }

        public override void OnBackBtnClick()
        {
        }

        /// <summary>
        /// These dialog and update callbacks have no effect on this screen.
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

        /// <summary>
        /// Only an OK result starts the staged intent; any other button leaves the call unstarted.
        /// </summary>
        public void OnButtonClicked(int type)
        {
            if (type.Equals(Views.DialogViews.OK_CLICKED))
            {
                StartCallIntent();
            }
        }
    }
}
