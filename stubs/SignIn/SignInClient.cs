// Stand-in for the sign-in service as the app reaches it through MSAL's IPublicClientApplication.
// MSAL's request builders are sealed and made only by MSAL's own client, so this class wraps a real
// PublicClientApplication whose authority is answered in-process by SignInAuthority and whose
// interactive page is SignInWebUi. Accounts stay in its token cache until RemoveAsync.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensibility;

namespace SignIn
{
    public class SignInClient : IPublicClientApplication
    {
        private readonly IPublicClientApplication client;

        public SignInClient(string clientId = "sitemaster-stand-in-client")
        {
            client = PublicClientApplicationBuilder.Create(clientId)
                .WithAuthority(SignInAuthority.Authority)
                .WithInstanceDiscovery(false)
                .WithRedirectUri("http://localhost")
                .WithHttpClientFactory(new SignInAuthority())
                .Build();
        }

        /// <summary>
        /// Fixed to false in this stub, whereas the real client reports whether the platform's
        /// system browser can be used.
        /// </summary>
        public bool IsSystemWebViewAvailable => false;

        public IAppConfig AppConfig => client.AppConfig;

        public ITokenCache UserTokenCache => client.UserTokenCache;

        public string Authority => client.Authority;

        public AcquireTokenInteractiveParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes)
        {
            // Every interactive request gets SignInWebUi as its custom web UI, so no browser opens
            // and the user comes from SITEMASTER_SIGNIN_USER. The real client opens a browser
            // unless the caller supplies a web UI.
            return client.AcquireTokenInteractive(scopes).WithCustomWebUi(new SignInWebUi());
        }

        public AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account)
        {
            return client.AcquireTokenSilent(scopes, account);
        }

        public AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, string loginHint)
        {
            return client.AcquireTokenSilent(scopes, loginHint);
        }

        public Task<IEnumerable<IAccount>> GetAccountsAsync()
        {
            return client.GetAccountsAsync();
        }

        public Task<IEnumerable<IAccount>> GetAccountsAsync(string userFlow)
        {
            return client.GetAccountsAsync(userFlow);
        }

        public Task<IAccount> GetAccountAsync(string identifier)
        {
            return client.GetAccountAsync(identifier);
        }

        public Task RemoveAsync(IAccount account)
        {
            return client.RemoveAsync(account);
        }

        public AcquireTokenWithDeviceCodeParameterBuilder AcquireTokenWithDeviceCode(IEnumerable<string> scopes, Func<DeviceCodeResult, Task> deviceCodeResultCallback)
        {
            return client.AcquireTokenWithDeviceCode(scopes, deviceCodeResultCallback);
        }

        public AcquireTokenByIntegratedWindowsAuthParameterBuilder AcquireTokenByIntegratedWindowsAuth(IEnumerable<string> scopes)
        {
            return client.AcquireTokenByIntegratedWindowsAuth(scopes);
        }

        public AcquireTokenByUsernamePasswordParameterBuilder AcquireTokenByUsernamePassword(IEnumerable<string> scopes, string username, SecureString password)
        {
            return client.AcquireTokenByUsernamePassword(scopes, username, password);
        }

        public AcquireTokenByUsernamePasswordParameterBuilder AcquireTokenByUsernamePassword(IEnumerable<string> scopes, string username, string password)
        {
            return client.AcquireTokenByUsernamePassword(scopes, username, password);
        }
    }
}
