// Stand-in for the sign-in page MSAL would show: it signs in the user named by the setting
// SITEMASTER_SIGNIN_USER, or, with the setting unset, refuses as a user cancelling the page would.
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensibility;

namespace SignIn
{
    internal class SignInWebUi : ICustomWebUi
    {
        public const string UserSetting = "SITEMASTER_SIGNIN_USER";

        public Task<Uri> AcquireAuthorizationCodeAsync(Uri authorizationUri, Uri redirectUri, CancellationToken cancellationToken)
        {
            string user = Environment.GetEnvironmentVariable(UserSetting);
            if (string.IsNullOrEmpty(user))
            {
                throw new MsalClientException(MsalError.AuthenticationCanceledError, "User canceled authentication.");
            }
            // The authorization code carries the user; the token endpoint turns it into tokens.
            string state = HttpUtility.ParseQueryString(authorizationUri.Query)["state"];
            string code = SignInToken.Encode(Encoding.UTF8.GetBytes(user));
            return Task.FromResult(new Uri(redirectUri + "?code=" + Uri.EscapeDataString(code) + "&state=" + Uri.EscapeDataString(state ?? string.Empty)));
        }
    }
}
