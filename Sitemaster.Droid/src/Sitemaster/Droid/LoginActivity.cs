/*
 * Launcher screen that signs the user in through MSAL and then opens IndexActivity. OnCreate
 * builds one HttpClient that every LoginController created here shares. InitializeView then shows
 * the login layout, where the Login button is usable only while the terms checkbox is ticked, and
 * asks the controller how the last session ended. From that answer it stays, re-logs in, or warns.
 * Sign-in runs in HandleActionAsync, which is posted one second after the loader layout appears.
 * It stores the MSAL access token and then calls LoginController.Login. The controller is given
 * this activity, whose ShowSuccess, ShowError and ShowDialog members report back on the UI thread.
 */
using System;
using System.Net.Http;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Network;
using Sitemaster.DataBase;
using Microsoft.Maui.Networking;
using Microsoft.Identity.Client;

using Sitemaster.Droid.UI.Views;
using Sitemaster.MsalAuthentication;
using Sitemaster.Constants;
using Android.App;
using Xamarin.Android.Net;
using System.Net;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Main launcher entry, locked to portrait and started with the splash theme.
    /// </summary>
    [Activity(Label = "Sitemaster", MainLauncher = true, Icon = "@mipmap/appidentity"
       , Theme = "@style/Theme.Splash", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LoginActivity : AppCompatActivity, IUpdateScreen, IDialogUpdate
    {
        LoginController loginController;
        LoginRequestModel loginRequestModel;
        /// <summary>
        /// True after a Login button press and false for the automatic re-login from CheckLastType;
        /// HandleActionAsync uses it to choose the ADLogin overload, and Try Again reuses whatever
        /// value it holds.
        /// </summary>
        public bool isFreshLogin;
        /// <summary>
        /// Created with the activity, so delayed posts run on the UI thread's looper.
        /// </summary>
        private readonly Handler Handler = new Handler();
        Button btnLogin;
        CheckBox chkTerms;
        HttpClient client;
        /// <summary>
        /// Built with false and no source, so this token never signals cancellation; each
        /// LoginController receives it.
        /// </summary>
        CancellationToken cancellationToken;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Microsoft.Maui.ApplicationModel.Platform.Init(this, savedInstanceState);

            // Requests go through TimeoutHandler into the Android native handler, with gzip
            // decompression, no automatic redirects and a single connection per server.
            TimeoutHandler httpMessageHandler = new TimeoutHandler()
            {
                InnerHandler = new AndroidClientHandler
                {
                    AutomaticDecompression = DecompressionMethods.GZip,
                    AllowAutoRedirect = false,
                    MaxAutomaticRedirections = 1,
                    MaxConnectionsPerServer = 1
                }
            };

            client = new HttpClient(httpMessageHandler);
            client.BaseAddress = new Uri(APIInterface.webAPIServer);
            // The client-wide timeout is the handler's extended value rather than the HttpClient
            // default.
            client.Timeout = TimeoutHandler.ExtendedTimeout;
            cancellationToken = new CancellationToken(false);

            // When the activity is not the root of its task and was started as a launcher MAIN
            // intent, the app is already running underneath, so this duplicate closes instead of
            // stacking a second login screen.
            if (!IsTaskRoot)
            {
                var action = Intent.Action;
                if (Intent.HasCategory("android.intent.category.LAUNCHER")
                    && !string.IsNullOrEmpty(Intent.Action) && action == "android.intent.action.MAIN")
                {
                    Finish();
                    // Returning here also skips setting the MSAL parent window, so a closed
                    // duplicate never becomes it.
                    return;
                }
                InitializeView();
            }
            else
            {
                InitializeView();
            }

            // MSAL interactive sign-in launches from this activity; OnActivityResult completes it.
            MsalAuthentication.Authentication.ParentWindow = this;
        }

        private void InitializeView()
        {
            SetContentView(Resource.Layout.login);

            SetUIControls();

            // The controller must exist before CheckLastType queries it, and CheckLastType may
            // already switch to the loader layout.
            loginController = new LoginController(this, cancellationToken, client);
            CheckLastType();

            // The saved terms acceptance decides the checkbox state, which in turn enables or
            // disables Login.
            bool isTermsOfUseAccepted = DBHelper.CheckIfTermsOfUseAccepted();
            chkTerms.Checked = isTermsOfUseAccepted;
            EnableDisableLogin();

        }

        /// <summary>
        /// Looks views up in whatever layout is current, so it must run again after every
        /// SetContentView of the login layout; the catch blocks in HandleActionAsync do that.
        /// </summary>
        void SetUIControls()
        {
            btnLogin = FindViewById<Button>(Resource.Id.btn_Login);
            if (btnLogin != null)
            {
                btnLogin.Click += BtnLogin_Click;
            }
            TextView txtTerms = FindViewById<TextView>(Resource.Id.txtTerms);
            if (txtTerms != null)
            {
                txtTerms.Click += onClickTerms;
            }

            chkTerms = FindViewById<CheckBox>(Resource.Id.chkboxTerms);
            if (chkTerms != null)
            {
                // Click rather than a checked-change listener, so only user taps re-evaluate the
                // button.
                chkTerms.Click += (s, e) =>
                {
                    EnableDisableLogin();
                };
            }

        }

        void onClickTerms(object sender, EventArgs e)
        {
            Intent pdfwebview = new Intent(this, typeof(PDFWebViewActivity));
            // Opens the PDF viewer with ISFORTENCENT set to false.
            pdfwebview.PutExtra("ISFORTENCENT", false);
            StartActivity(pdfwebview);
        }

        /// <summary>
        /// Ticked terms enable Login with the blue gradient; unticked disables it with the disabled
        /// background.
        /// </summary>
        void EnableDisableLogin()
        {
            if (chkTerms.Checked)
            {
                btnLogin.Enabled = true;
                btnLogin.SetBackgroundResource(Resource.Drawable.gradient_blue);
            }
            else
            {
                btnLogin.Enabled = false;
                btnLogin.SetBackgroundResource(Resource.Drawable.backgrounddisable);
            }
        }

        void BtnLogin_Click(object sender, EventArgs e)
        {
            // Without internet the user stays on the login layout with an error dialog and nothing
            // is posted.
            if (Microsoft.Maui.Networking.Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                SetContentView(Resource.Layout.loader);
                isFreshLogin = true;
                // The loader layout shows first and sign-in starts one second later.
                Handler.PostDelayed(HandleActionAsync, 1000);
            }
            else
            {
                DialogViews dialogViews = new DialogViews(this);
                dialogViews.ShowError(GetString(Resource.String.dialog_no_internet), false);
            }
        }

        /// <summary>
        /// async void, so any exception escaping these catches would be lost; every failure
        /// therefore ends here in a dialog.
        /// </summary>
        async void HandleActionAsync()
        {
            try
            {
                TimeoutHandler timeoutHandler = new TimeoutHandler();

                AuthenticationResult result;

                // A user-started login awaits ADLogin with no timeout; the automatic path from
                // CheckLastType passes AuthenticationTimeout.
                if (isFreshLogin)
                    result = await Authentication.ADLogin();
                else
                    result = await Authentication.ADLogin(timeoutHandler.AuthenticationTimeout);

                // Only a non-null result saves a token, but Login is called either way.
                if (result != null)
                {
                    var login = new SM_Mob_LoginResponse();
                    login.access_token = result.AccessToken;
                    DBHelper.GetDBHelper().SaveLoginResponse(login);
                }
                loginController?.Login(loginRequestModel);
            }
            catch (TimeoutException timeouteExp)
            {
                // A timeout is logged under the Login API name and reported as a poor connection;
                // the loader layout stays until the dialog's buttons act.
                DBHelper.TraceErrorLog(timeouteExp, 0, ApiNames.Login, IncompleteSyncStatus.InvalidInput, null, string.Empty, string.Empty);
                ShowDialog("PoorServerConnection");
            }

            catch (NullReferenceException)
            {
                // Dialogs and layout changes must run on the UI thread because the await may
                // resume elsewhere.
                RunOnUiThread(() =>
                {
                    DialogViews dialogViews = new DialogViews(this);
                    dialogViews.AddButtonClick(this);
                    if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        dialogViews.ShowError(GetString(Resource.String.dialog_no_internet), false);
                    }
                    else
                    {
                        // With internet present, a null reference during sign-in is reported as
                        // the account not being activated.
                        dialogViews.ShowError(GetString(Resource.String.dialog_not_activated), false);
                    }
                    // Restores the login layout, rebinds its freshly inflated controls and
                    // replaces the controller, so the next attempt starts clean.
                    SetContentView(Resource.Layout.login);
                    SetUIControls();
                    loginController = new LoginController(this, cancellationToken, client);
                });
            }
            catch (Exception e)
            {
                RunOnUiThread(() =>
                {
                    DialogViews dialogViews = new DialogViews(this);
                    dialogViews.AddButtonClick(this);
                    if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        dialogViews.ShowError(GetString(Resource.String.dialog_no_internet), false);
                    }
                    else
                    {
                        // Other failures show the exception's own message when the device is
                        // online.
                        dialogViews.ShowError(e.Message, false);
                    }
                    SetContentView(Resource.Layout.login);
                    SetUIControls();
                    loginController = new LoginController(this, cancellationToken, client);
                });
            }
        }

        /// <summary>
        /// Required by the callback interface; this screen has nothing to populate.
        /// </summary>
        public void PopulateData(object obj)
        {
        }

        public void ShowDialog(object obj)
        {
            // Only the PoorServerConnection key produces a dialog; any other value is ignored.
            if (obj.ToString().Equals("PoorServerConnection"))
            {
                RunOnUiThread(() =>
                {
                    DialogViews dialogViews = new DialogViews(this);
                    dialogViews.AddButtonClick(this);
                    dialogViews.ShowPoorConnection(obj.ToString());
                });

            }

        }

        public void ShowError(object obj)
        {
            RunOnUiThread(() =>
            {

                DialogViews dialogViews = new DialogViews(this);
                dialogViews.AddButtonClick(this);
                // Static flag, so hiding the close button here also affects later DialogViews
                // instances that read it.
                DialogViews.closeButtonVisible = false;
                dialogViews.ShowError(obj.ToString(), false);
            });
        }

        /// <summary>
        /// Marshals to the UI thread because the controller may report success off it; finishing
        /// removes the login screen from the back stack.
        /// </summary>
        public void ShowSuccess(object obj)
        {
            RunOnUiThread(() =>
            {
                Intent index = new Intent(this, typeof(IndexActivity));
                index.PutExtra("AppVersionFlag", true);
                StartActivity(index);
                Finish();

            });
        }

        /// <summary>
        /// Same navigation as ShowSuccess but without marshalling, so callers must already be on
        /// the UI thread.
        /// </summary>
        public void NavigateToScreen()
        {
            Intent index = new Intent(this, typeof(IndexActivity));
            index.PutExtra("AppVersionFlag", true);
            StartActivity(index);
            Finish();
        }

        /// <summary>
        /// Routes by the stored outcome of the previous session before the user touches anything.
        /// </summary>
        public void CheckLastType()
        {
            switch (loginController.CheckLastLogin())
            {
                // An expired session goes straight to LoginController.Login with no request model,
                // skipping MSAL.
                case StatusCodes.SessionTimeOut:
                    SetContentView(Resource.Layout.loader);
                    loginController.Login(null);
                    break;
                // A wiped-out state only shows the no-internet dialog and leaves the login layout
                // in place.
                case StatusCodes.WipedOut:
                    DialogViews dialogViews = new DialogViews(this);
                    dialogViews.ShowError(GetString(Resource.String.dialog_no_internet), false);
                    break;
                // Success keeps the login screen waiting for a button press.
                case StatusCodes.Success:
                    break;
                // Any other status starts the timed, non-fresh ADLogin after the same one-second
                // delay as the button.
                default:
                    SetContentView(Resource.Layout.loader);
                    isFreshLogin = false;
                    Handler.PostDelayed(HandleActionAsync, 1000);
                    break;
            }
        }

        public void OnButtonClicked(int type)
        {
            if (type.Equals(DialogViews.TRY_AGAIN_CLICKED))
            {
                SetContentView(Resource.Layout.loader);
                // Try Again calls HandleActionAsync immediately, keeping the current isFreshLogin
                // value.
                HandleActionAsync();
            }
            else if (type.Equals(DialogViews.OFFLINE_CLICKED))
            {
                SetContentView(Resource.Layout.loader);
                // Offline continues into the index without signing in.
                loginController.LoadIndex(null, false);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Hands the browser sign-in result to MSAL so the awaited ADLogin can finish.
            AuthenticationContinuationHelper.SetAuthenticationContinuationEventArgs(requestCode, resultCode, data);
        }
    }
}
