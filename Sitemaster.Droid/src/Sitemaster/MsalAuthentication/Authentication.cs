using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Sitemaster.Controllers;

namespace Sitemaster.MsalAuthentication
{
    /// <summary>
    /// MSAL sign-in for the login screen: the cached account is used silently, otherwise the user
    /// signs in interactively over ParentWindow.
    /// </summary>
    public static class Authentication
    {
        /// <summary>
        /// The activity the interactive sign-in is shown over.
        /// </summary>
        public static object ParentWindow { get; set; }

        /// <summary>
        /// The MSAL client; built from the app's sign-in settings on first use unless one is put in place.
        /// </summary>
        public static IPublicClientApplication PublicClientApp { get; set; }

        private static readonly string[] Scopes = { ADLoginController.graphResourceUri + "/.default" };

        private static IPublicClientApplication GetClient()
        {
            if (PublicClientApp == null)
            {
                PublicClientApp = PublicClientApplicationBuilder.Create(ADLoginController.clientId)
                    .WithAuthority(ADLoginController.commonAuthority)
                    .WithRedirectUri(ADLoginController.returnUri.ToString())
                    .Build();
            }
            return PublicClientApp;
        }

        /// <summary>
        /// Signs in with the cached account, or interactively when no token can be had silently.
        /// </summary>
        public static async Task<AuthenticationResult> ADLogin()
        {
            IPublicClientApplication client = GetClient();
            IAccount account = (await client.GetAccountsAsync()).FirstOrDefault();
            if (account != null)
            {
                try
                {
                    return await client.AcquireTokenSilent(Scopes, account).ExecuteAsync();
                }
                catch (MsalUiRequiredException)
                {
                }
            }
            return await client.AcquireTokenInteractive(Scopes)
                .WithParentActivityOrWindow(ParentWindow)
                .ExecuteAsync();
        }

        /// <summary>
        /// The same sign-in; throws TimeoutException when it takes longer than timeOut.
        /// </summary>
        public static async Task<AuthenticationResult> ADLogin(TimeSpan timeOut)
        {
            Task<AuthenticationResult> signIn = ADLogin();
            if (await Task.WhenAny(signIn, Task.Delay(timeOut)) != signIn)
            {
                throw new TimeoutException();
            }
            return await signIn;
        }

        /// <summary>
        /// Removes the cached accounts, so the next sign-in is interactive.
        /// </summary>
        public static async void ClearCache()
        {
            IPublicClientApplication client = GetClient();
            foreach (IAccount account in await client.GetAccountsAsync())
            {
                await client.RemoveAsync(account);
            }
        }
    }
}
