// The device's account store for the app's sign-in: puts the sign-in stand-in (SignIn.SignInClient) in place as the
// app's MSAL client before the launcher starts, and keeps its token cache in the app's data folder ($HOME), as MSAL
// keeps it in the app's storage on a phone, so a signed-in account outlives a restart of the app.
using System;
using System.IO;
using Microsoft.Identity.Client;

namespace AndroidHost
{
    public static class DeviceAccounts
    {
        public static void PutSignInInPlace()
        {
            var client = new SignIn.SignInClient();
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "msal.cache");
            client.UserTokenCache.SetBeforeAccess(args =>
            {
                args.TokenCache.DeserializeMsalV3(File.Exists(file) ? File.ReadAllBytes(file) : null);
            });
            client.UserTokenCache.SetAfterAccess(args =>
            {
                if (args.HasStateChanged)
                {
                    File.WriteAllBytes(file, args.TokenCache.SerializeMsalV3());
                }
            });
            Sitemaster.MsalAuthentication.Authentication.PublicClientApp = client;
        }
    }
}
