// Stand-in for MSAL's Android-only AuthenticationContinuationHelper (absent from MSAL's net10.0 build). On a phone it
// hands the browser's answer to a pending interactive sign-in; the sign-in stand-in never opens a browser, so no
// activity result belongs to MSAL.
namespace Microsoft.Identity.Client
{
    public static class AuthenticationContinuationHelper
    {
        public static void SetAuthenticationContinuationEventArgs(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
        }
    }
}
