/*
 * Gets an Azure AD token for one fixed resource and client through ADAL, first from the token
 * cache and then, where the interactive path is used, by prompting the user. ADLoginAsync tries a
 * silent call and falls back to an interactive sign-in. The ADLogin overload with a timeout runs
 * ADLoginAsync on a worker task and races it against a delay. The parameterless ADLogin tries only
 * the silent call. ClearCache empties the cache that these silent calls read. All methods share
 * the static client id, authority, resource URI and redirect URI declared at the top.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


namespace Sitemaster.Controllers
{
    public class ADLoginController
    {
        public static string clientId = "<client-id>";
        public static string commonAuthority = "https://login.microsoftonline.com/<tenant-id>/"; // Used for common authority

        public const string graphResourceUri = "https://customer.example/<resource-app-id>";

        public static Uri returnUri = new System.Uri("https://customer.example/sitemastermobileapp");

        public static async Task<AuthenticationResult> ADLoginAsync(IPlatformParameters parent, CancellationToken cancellationToken)
        {
            AuthenticationResult authResult = null;
            AuthenticationContext authContext = new AuthenticationContext(commonAuthority);
            try
            {
                // When the cache already holds entries, a new context is built on the authority
                // that the first context resolved.
                if (authContext.TokenCache.Count > 0)
                {
                    authContext = new AuthenticationContext(authContext.Authority);
                }
                // The silent call uses a cached or refreshable token. It throws
                // AdalSilentTokenAcquisitionException when the user has to sign in.
                authResult = await authContext.AcquireTokenSilentAsync(graphResourceUri, clientId);
            }
            catch (AdalSilentTokenAcquisitionException ex)
            {
                Analytics.TrackEvent("Silent Auth failed");
                // The interactive prompt is parented by the caller's platform parameters and comes
                // back through returnUri. An exception thrown here is not handled by the catch
                // below, because catch clauses do not cover exceptions raised inside a sibling
                // catch, so it reaches the caller.
                authResult = await authContext.AcquireTokenAsync(graphResourceUri, clientId, returnUri, parent);
            }
            catch (Exception ex)
            { }

            // This is null when the try block failed with any exception other than the
            // silent-acquisition one.
            return authResult;

        }

        /// <summary>
        /// Without timeOut this is a plain await of ADLoginAsync. With timeOut, the caller stops
        /// waiting once the delay wins and gets a TimeoutException.
        /// </summary>
        public static async Task<AuthenticationResult> ADLogin(IPlatformParameters parent, TimeSpan? timeOut = null)
        {
            Task<AuthenticationResult> taskReq = null;
            using (var cts = new CancellationTokenSource())
            {
                if (timeOut.HasValue)
                {

                    using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(new CancellationToken[] { cts.Token }))
                    {
                        //wrapping it in a task to abort awaiting on timeout but without cancelling the request.
                        var taskMain = Task.Run(async () =>
                        {
                            taskReq = ADLoginAsync(parent, cts.Token);
                            await Task.WhenAny(new[] { taskReq });
                        });

                        //execute task and timer
                        if (await Task.WhenAny(taskMain, Task.Delay(timeOut.Value)) != taskMain)
                        {
                            // Cancelling the linked source does not cancel cts, because linking
                            // only flows from cts to the linked source.
                            linkedTokenSource.Cancel();
                            throw new TimeoutException();
                        }
                    }
                    // taskMain has finished here, and it only finishes after taskReq does.
                    // Task.WhenAny does not throw for a faulted task, so if ADLoginAsync failed,
                    // .Result throws an AggregateException that wraps the fault.
                    return taskReq?.Result;
                }
                else
                {
                    return await ADLoginAsync(parent, cts.Token);
                }
            }
        }

        /// <summary>
        /// Only the silent path is tried, so this returns null whenever no usable cached token
        /// exists, with no prompt shown.
        /// </summary>
        public static async Task<AuthenticationResult> ADLogin()
        {
            AuthenticationResult authResult = null;
            AuthenticationContext authContext = new AuthenticationContext(commonAuthority);
            try
            {
                if (authContext.TokenCache.Count > 0)
                {
                    authContext = new AuthenticationContext(authContext.Authority);
                }
                authResult = await authContext.AcquireTokenSilentAsync(graphResourceUri, clientId);
            }
            catch (AdalSilentTokenAcquisitionException ex)
            {
            }
            catch (Exception ex)
            { }

            return authResult;
        }

        public static void ClearCache()
        {
            // The context is created with authority validation turned off, purely so that its
            // cache can be reached and cleared.
            AuthenticationContext authContext = new AuthenticationContext(commonAuthority, false);
            authContext.TokenCache.Clear();
        }
    }
}
