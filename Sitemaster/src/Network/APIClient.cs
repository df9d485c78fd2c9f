/*
 * Sends the app's sync HTTP requests with a bearer token from the stored login, records each call
 * as an App Center analytics event, and turns failures into retries or user-facing errors.
 * GetResponseResult and GetResponseWithTimeout each wait up to three times for connectivity, send
 * the request, and pass any exception to LogException. LogException writes a trace entry and
 * classifies the failure as connection loss, network issue or other. EvaluateRetry then uses that
 * class and a retry counter either to call GetResponseResult again or to throw CONNECTION_LOST,
 * SYNC_ERROR or the sync-cancel message. The static updateScreen and RandomNumber are shared by
 * every call, and DataFlowClass.IsSyncProgress is read before sending and before each delayed
 * retry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.DeviceInfo;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Network
{

    /// <summary>
    /// Class to Handle the common API requests
    /// </summary>
    public class APIClient
    {
        /// <summary>
        /// Shared by every call. When it is null the retry popup is skipped, but the waits and
        /// retries still happen.
        /// </summary>
        public static IUpdateScreen updateScreen;

        /// <summary>
        /// GET type constant
        /// </summary>
        public static int GET = 1001;

        /// <summary>
        /// POST type constant
        /// </summary>
        public static int POST = 1002;

        /// <summary>
        /// PUT type constant
        /// </summary>
        public static int PUT = 1003;

        /// <summary>
        /// DELETE type constant
        /// </summary>
        public static int DELETE = 1004;

        /// <summary>
        /// Shared across calls and reported in every analytics event. GetResponseResult sets a new
        /// value only for a POST to the size endpoint, while GetResponseWithTimeout sets one on
        /// every call. Other events therefore carry the last value stored, or 0 if none has been
        /// set yet.
        /// </summary>
        public static int RandomNumber = 0;

        /// <summary>
        /// Gets the API response
        /// </summary>
        /// <returns>The response result.</returns>
        /// <param name="apiType">GET/POST/PUT/DELETE API type.</param>
        /// <param name="apiUrl">API URL.</param>
        /// <param name="baseRequest">Request parameters if POST or any request type.</param>
        /// <param name="retryCount">Retry count if failed.</param>
        public static async Task<string> GetResponseResult(int apiType, string apiUrl, string baseRequest, CancellationToken cancellationToken, long projectId = 0, int retryCount = 1, HttpClient _client = null)
        {
            // isConnLoss starts as NoIssue and only LogException changes it. A failure that
            // matches none of its network patterns therefore reaches EvaluateRetry as NoIssue and
            // is retried with no delay.
            var isConnLoss = ConnectionIssueType.NoIssue;
            var baseResponse = default(string);
            try
            {

                // The cancel exception thrown here is caught by this method's own catch, so it is
                // logged and handed to EvaluateRetry. Each retry meets the same check. The cancel
                // message finally leaves through one of EvaluateRetry's IsSyncProgress checks,
                // either before a delayed retry or after the retries run out.
                if (!DataFlowClass.IsSyncProgress)
                {
                    throw new Exception(SyncConstants.SYNC_CANCEL_MESSAGE);
                }

                var connectivityCheckCount = 1;
                // Waits up to three rounds of 3 seconds for the device to report a connection,
                // showing the retry popup each round. Example: if the device stays offline, the
                // count goes 1, 2, 3, each followed by a delay. After about 9 seconds the count is
                // 4, and the check below fails the call.
                while (!CrossConnectivity.Current.IsConnected && connectivityCheckCount <= 3)
                {
                    if (!DataFlowClass.IsSyncProgress)
                    {
                        throw new Exception(SyncConstants.SYNC_CANCEL_MESSAGE);
                    }

                    if (updateScreen != null)
                    {
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(Constants.ResourceConstants.RetrySync, "", "", true, false, false, false, false, null));
                    }
                    connectivityCheckCount++;
                    await Task.Delay(3000);
                }

                // Stays false unless the iOS probe runs. The probe runs only on a retry
                // (retryCount > 1), and only when the platform already reports a connection.
                var checkIfConnected = false;

                //Problem in connection check for iOS while in slower connectivity, hence we are doing a cross verification
                if (Utility.PlaformVersion.Os_Platform == "iOS" && CrossConnectivity.Current.IsConnected && retryCount > 1)
                {
                    checkIfConnected = await CheckIfConnected();
                }

                // Because && binds tighter than ||, this reads as (offline after all three waits)
                // or (an iOS retry whose probe failed). The catch below turns this exception into
                // CONNECTION_LOST with no retry, so this path gets its trace entry here rather
                // than from LogException.
                if (!CrossConnectivity.Current.IsConnected && connectivityCheckCount > 3
                    || (Utility.PlaformVersion.Os_Platform == "iOS" && retryCount > 1 && CrossConnectivity.Current.IsConnected && !checkIfConnected))
                {
                    DBHelper.TraceErrorLog(new Exception("Connection Not present"), projectId, apiUrl, IncompleteSyncStatus.ConnectionLost);
                    throw new Exception("Connection Not present");
                }
                //Timer added to calculate response time
                Stopwatch timer = new Stopwatch();
                // Started after the connectivity waits, so the reported time covers the database
                // reads, header setup and the send, but not the waits.
                timer.Start();

                //The below logic is used to get the last 2 parameters in API Endpoint
                int lastIndexOfSlash = apiUrl.LastIndexOf('/');
                // Example: for .../SMMobile/SizeMobile/GetSizebyApi the two indexes bracket
                // SizeMobile, so api becomes "SizeMobile/GetSizebyApi" and names the analytics
                // event. With no slash, or only one at index 0, the second index is -1 and api is
                // the whole URL.
                int secondLastIndexOfSlash = lastIndexOfSlash > 0 ? apiUrl.LastIndexOf('/', lastIndexOfSlash - 1) : -1;

                string api = apiUrl.Substring(secondLastIndexOfSlash + 1);

                // Redirects are not followed, so a 3xx response counts as a failed attempt. Gzip
                // bodies are decompressed by the handler.
                var timeoutHandler = new TimeoutHandler
                {
                    InnerHandler = new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip, AllowAutoRedirect = false, MaxAutomaticRedirections = 1 }
                };

                // A supplied client is reused; otherwise one is built on the handler above.
                // Storing the result back into _client is what lets EvaluateRetry pass the same
                // client to retries on the standard path.
                _client = _client ?? new HttpClient(timeoutHandler);
                var client = _client;

                var loginResponse = DBHelper.GetDBHelper().GetLoginResponse();
                var userDetails = DBHelper.GetDBHelper().GetUserDetails();
                // Used only in the POST branch's analytics event.
                var tsNationID = CDIDL.GetTSNationDetails(projectId);

                // With no stored login this step sets no Authorization header.
                if (loginResponse != null)
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", loginResponse.access_token);
                }


                // Only POST builds a JSON body. Every other apiType value is sent as a GET with no
                // body.
                if (apiType.Equals(APIClient.POST))
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, apiUrl);

                    var content = new StringContent(baseRequest);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    request.Content = content;

                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/gzip"));
                    client.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));

                    // SendAsync is waited on through .Result. A failure during the send therefore
                    // reaches the catches wrapped in an AggregateException rather than as the
                    // original exception.
                    using (var response = client.SendAsync(request, cancellationToken).Result)
                    {
                        if (apiUrl.Contains("SMMobile/SizeMobile/GetSizebyApi"))
                        {
                            RandomNumber = new Random().Next();
                        }
                        // The event name is the URL tail computed above. Timer is read here,
                        // before timer.Stop below, so it holds the elapsed time up to this point.
                        // All values are strings, and User ID is empty when no user details are
                        // stored.
                        Analytics.TrackEvent(api, new Dictionary<string, string>
                        {
                            { "Timer", timer.ElapsedMilliseconds.ToString() },
                            { "Random Number", RandomNumber.ToString() },
                            { "Project ID", projectId.ToString() },
                            { "TS Nation", tsNationID.ToString() },
                            { "User ID", userDetails != null ? userDetails.EmployeeId.ToString() : string.Empty },
                            { "Device Model", CrossDeviceInfo.Current.Manufacturer.ToString() + " - " + CrossDeviceInfo.Current.Model.ToString() },
                            { "Device OS", CrossDeviceInfo.Current.Platform.ToString() + " - " + CrossDeviceInfo.Current.Version},
                            { "Timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            { "Connection Type", string.Join(",", CrossConnectivity.Current.ConnectionTypes) },
                            { "Connection Bandwidth", string.Join("," ,CrossConnectivity.Current.Bandwidths)}
                        });
                        timer.Stop();
                        // Both body markers are matched exactly and before the status code, so
                        // they win over any status. "Request Being Processed" becomes a plain
                        // failure that goes through LogException and EvaluateRetry like any other.
                        // "Request Errored out" returns an empty string with no retry.
                        if (response != null && response.Content.ReadAsStringAsync().Result.Equals("Request Being Processed"))
                        {
                            throw new Exception("Request to Retry");
                        }
                        else if (response != null && response.Content.ReadAsStringAsync().Result.Equals("Request Errored out"))
                        {
                            return String.Empty;
                        }
                        else if (response == null || response.ToString() == "null" || !response.IsSuccessStatusCode || ((apiUrl.Contains("SMMobile/SizeMobile/GetSizebyApi") && response.Content.ReadAsStringAsync().Result.Contains("Error occured."))))
                        {
                            // An error or redirect status, and for the size endpoint a body
                            // containing "Error occured.", count as a failure and go through the
                            // retry path.
                            throw new Exception("Failed, retrying " + apiUrl);
                        }
                        // This SendAsync overload buffers the body, so each ReadAsStringAsync
                        // above and here returns the same text.
                        return response.Content.ReadAsStringAsync().Result;
                    }
                }
                else
                {

                    // The GET branch awaits the body instead of blocking, and its result leaves
                    // through baseResponse at the end of the method.
                    var httpRequest = new HttpRequestMessage(HttpMethod.Get, apiUrl);
                    using (var response = client.SendAsync(httpRequest, cancellationToken).Result)
                    {
                        Analytics.TrackEvent(api, new Dictionary<string, string>
                        {
                            { "Timer", timer.ElapsedMilliseconds.ToString() },
                            { "Random Number", RandomNumber.ToString() },
                            { "Project ID", projectId.ToString() },
                            { "TS Nation", tsNationID.ToString() },
                            { "User ID", userDetails != null ? userDetails.EmployeeId.ToString() : string.Empty },
                            { "Device Model", CrossDeviceInfo.Current.Manufacturer.ToString() + " - " + CrossDeviceInfo.Current.Model.ToString() },
                            { "Device OS", CrossDeviceInfo.Current.Platform.ToString() + " - " + CrossDeviceInfo.Current.Version},
                            { "Timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            { "Connection Type", string.Join(",", CrossConnectivity.Current.ConnectionTypes) },
                            { "Connection Bandwidth", string.Join("," ,CrossConnectivity.Current.Bandwidths)}
                        });
                        timer.Stop();

                        // Unlike the POST branch, no body markers are checked here: only the
                        // status decides success.
                        if (response == null || response.ToString() == "null" || !response.IsSuccessStatusCode)
                        {
                            throw new Exception("Failed, retrying " + apiUrl);
                        }
                        var apiUrlResponse = await response.Content.ReadAsStringAsync();
                        baseResponse = apiUrlResponse.ToString();
                    }
                }
            }
            catch (AggregateException e)
            {
                if (e.Message.Contains("Connection Not present"))
                {
                    throw new Exception(ResourceConstants.CONNECTION_LOST);
                }

                // Each inner exception gets its own trace entry. isConnLoss ends with the last
                // network class LogException set, because an OtherError match leaves it unchanged.
                foreach (var ex in e.Flatten().InnerExceptions)
                {
                    LogException(ex, projectId, apiUrl, ref isConnLoss);
                }

                // A later attempt's returned string becomes this call's result. The caller sees
                // either a body, an empty string, or one of the exceptions EvaluateRetry throws.
                return await EvaluateRetry(retryCount, isConnLoss, apiType, apiUrl, baseRequest, cancellationToken, projectId, _client);
            }
            catch (Exception ex)
            {
                // The connection check above throws this message inside the try, and it lands
                // here. It is rethrown as CONNECTION_LOST straight away, skipping LogException and
                // the retry counter. An exception thrown from a catch block is not caught by its
                // sibling catches.
                if (ex.Message.Contains("Connection Not present"))
                {
                    throw new Exception(ResourceConstants.CONNECTION_LOST);
                }
                LogException(ex, projectId, apiUrl, ref isConnLoss);
                return await EvaluateRetry(retryCount, isConnLoss, apiType, apiUrl, baseRequest, cancellationToken, projectId, _client);
            }

            // Reached only by the GET branch; the POST branch returns from inside its using block.
            return baseResponse;
        }

        /// <summary>
        /// Decides whether a failed attempt is repeated. retryCount is the number of the attempt
        /// that just failed and is incremented before the check. The standard limit of 3 therefore
        /// allows attempts 1, 2 and 3, and the two index-sync endpoints, with a limit of 5, allow
        /// five. Network and connection failures wait 3 seconds with the retry popup before the
        /// next try; any other failure retries at once.
        /// </summary>
        private static async Task<string> EvaluateRetry(int retryCount, ConnectionIssueType isConnLoss,
            int apiType, string apiUrl, string baseRequest, CancellationToken cancellationToken,
            long projectId = 0, HttpClient _client = null)
        {
            try
            {
                //The below if few API endpoints avails a different retry count than the rest. This is due to the reason where only in these particular
                //Pull methods we more number of internal calls where a cascaded retry was expected to, due to the CPID-CM Server issue.
                if (!apiUrl.Contains("SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject")
                    && !apiUrl.Contains("SMMobile/BELRANIXMobile/SynIndexDetails_ByProjectSecondarySystems"))
                {
                    // Example: the first call fails with retryCount 1, which becomes 2 and
                    // retries. The third attempt fails with 3, which becomes 4, so the call falls
                    // through to the final throws.
                    if (++retryCount <= 3)
                    {
                        if (isConnLoss == ConnectionIssueType.NetworkIssue || isConnLoss == ConnectionIssueType.ConnectionLost)
                        {
                            if (!DataFlowClass.IsSyncProgress)
                            {
                                throw new Exception(SyncConstants.SYNC_CANCEL_MESSAGE);
                            }

                            if (updateScreen != null)
                            {
                                updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(Constants.ResourceConstants.RetrySync, "", "", true, false, false, false, false, null));
                            }
                            await Task.Delay(3000);
                        }
                        // Passing _client means the retry reuses the first attempt's HttpClient.
                        return await GetResponseResult(apiType, apiUrl, baseRequest, cancellationToken, projectId, retryCount, _client);
                    }
                }
                else
                {
                    // Example: attempts 1 to 5 run. The fifth failure makes retryCount 6, and the
                    // call falls through to the final throws.
                    if (++retryCount <= 5)
                    {
                        // For some reason if the pull api exceeds the 10MB limit in the first parse, then wee need to make isRetry as true to avoid GZip error
                        if (retryCount == 2)
                        {
                            SyncInspectionBO expression = JsonConvert.DeserializeObject<SyncInspectionBO>(baseRequest);
                            expression.IsRetry = true;

                            baseRequest = JsonConvert.SerializeObject(expression);
                        }
                        if (isConnLoss == ConnectionIssueType.NetworkIssue || isConnLoss == ConnectionIssueType.ConnectionLost)
                        {
                            // On this path a trace entry is written before the cancel check.
                            // Another is written before every retry below, whatever the failure
                            // class.
                            DBHelper.TraceErrorLog(new Exception("Connection Loss detected, Retrying"), projectId, apiUrl, IncompleteSyncStatus.OtherError);
                            if (!DataFlowClass.IsSyncProgress)
                            {
                                throw new Exception(SyncConstants.SYNC_CANCEL_MESSAGE);
                            }

                            if (updateScreen != null)
                            {
                                updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(Constants.ResourceConstants.RetrySync, "", "", true, false, false, false, false, null));
                            }
                            await Task.Delay(3000);
                        }
                        DBHelper.TraceErrorLog(new Exception("Connection Loss detected, Before Retry"), projectId, apiUrl, IncompleteSyncStatus.OtherError);
                        // This call does not pass _client, so each retry on this path builds its
                        // own HttpClient inside GetResponseResult.
                        return await GetResponseResult(apiType, apiUrl, baseRequest, cancellationToken, projectId, retryCount);
                    }
                }

                // Checked after the limit is reached, so a sync cancelled during retries ends with
                // the cancel message rather than an error message.
                if (!DataFlowClass.IsSyncProgress)
                {
                    throw new Exception(SyncConstants.SYNC_CANCEL_MESSAGE);
                }


                //Once a Network error pops up and we retry for 3 times, which throws "DIDN'T GET A RESPONSE AFTER 3 ATTEMPTS", we increment and store
                //the error in trace log. But, in scenario; if the network issue is due to a failed internet connection, then the error narrator
                //should reflect it as connection lost.
                if (isConnLoss == ConnectionIssueType.ConnectionLost)
                {
                    // Both network classes give the caller the same CONNECTION_LOST message; only
                    // the trace text and its wording differ.
                    DBHelper.TraceErrorLog(new Exception("3 Retry attempts completed for the given API - Connection Lost"), projectId, apiUrl, IncompleteSyncStatus.OtherError);
                    throw new Exception(ResourceConstants.CONNECTION_LOST);
                }
                else if (isConnLoss == ConnectionIssueType.NetworkIssue)
                {
                    DBHelper.TraceErrorLog(new Exception("3 Retry attempts completed for the given API - NetworkIssue "), projectId, apiUrl, IncompleteSyncStatus.OtherError);
                    throw new Exception(ResourceConstants.CONNECTION_LOST);
                }


                // A failure whose class stayed NoIssue ends here, with a SyncError trace entry and
                // SYNC_ERROR for the caller.
                DBHelper.TraceErrorLog(new Exception("3 Retry attempts completed for the given API - Sync Error"), projectId, apiUrl, IncompleteSyncStatus.SyncError);
                throw new Exception(ResourceConstants.SYNC_ERROR);
            }
            catch (AggregateException ex)
            {
                // Both catches rethrow, so every exception raised above, including the cancel
                // message, leaves to the caller of GetResponseResult.
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes one trace entry for ex, or queues it in exceptionList when a list is given, and
        /// reports its class through isConnLoss. The checks run in order and the first match wins:
        /// an offline device or a ZeroNetwork phrase gives ConnectionLost, and explicit timeout and
        /// socket patterns or a PossibleNetworkErrors phrase give NetworkIssue. Anything else is
        /// logged as OtherError and leaves isConnLoss as it was. The entry always records the
        /// original ex.
        /// </summary>
        public static void LogException(Exception ex, long projectId, string apiUrl, ref ConnectionIssueType isConnLoss, List<TracedMediaErrors> exceptionList = null)
        {
            Exception traceEx = ex;
            if (ex.InnerException != null)
            {
                // traceEx is whatever DBHelper.GetInnerException returns for the inner exception.
                // The first and third checks read its message and stack trace; the second reads ex
                // and ex.InnerException directly.
                traceEx = DBHelper.GetDBHelper().GetInnerException(ex.InnerException);
            }

            // Being offline at classification time counts as connection loss whatever the
            // exception says. Any failure while the device reports no connection is therefore
            // retried after a delay and ends as CONNECTION_LOST.
            if (!CrossConnectivity.Current.IsConnected ||
                (!string.IsNullOrEmpty(traceEx.Message) && NetworkMessages.ZeroNetwork.Any(x => traceEx.Message.Contains(x))) ||
                (!string.IsNullOrEmpty(traceEx.StackTrace) && NetworkMessages.ZeroNetwork.Any(x => traceEx.StackTrace.Contains(x))))
            {
                if (exceptionList != null)
                {
                    exceptionList.Add(new TracedMediaErrors(ex, projectId, apiUrl, IncompleteSyncStatus.ConnectionLost));
                }
                else
                {
                    DBHelper.TraceErrorLog(ex, projectId, apiUrl, IncompleteSyncStatus.ConnectionLost);
                }

                isConnLoss = ConnectionIssueType.ConnectionLost;
            }
            else if (ex is TaskCanceledException || ex.Message.ToUpper().Contains("Unable to read data from the transport connection".ToUpper())
                || ex.Message.ToUpper().Contains("The operation has timed out".ToUpper())
                || (ex.InnerException != null && (ex.InnerException.ToString().Contains("ConnectFailure")
                    || ex.InnerException.ToString().Contains("TaskCanceledException")
                    || ex.InnerException.ToString().ToUpper().Contains("Connection reset by peer".ToUpper())
                    || ex.InnerException.ToString().ToUpper().Contains("Unable to read data from the transport connection".ToUpper())
                    || ex.InnerException.ToString().Contains("SocketException")
                    || ex.InnerException.ToString().Contains("WebException")
                    || ex.InnerException.ToString().Contains("NameResolutionFailure")
                    || ex.InnerException.ToString().ToUpper().Contains("Network Subsystem is down".ToUpper())
                    || ex.Message.ToString().ToUpper().Contains("Connection reset by peer".ToUpper())
                    || ex.Message.ToString().ToUpper().Contains("Software caused connection abort".ToUpper())
                    || (ex.InnerException is WebException
                        && (((WebException)ex.InnerException).Status == WebExceptionStatus.ConnectFailure
                            || ((WebException)ex.InnerException).Status == WebExceptionStatus.RequestCanceled
                            || ((WebException)ex.InnerException).Status == WebExceptionStatus.SendFailure
                            || ((WebException)ex.InnerException).Status.ToString().ToUpper().Equals("TIMEOUT"))))))
            {
                // Reached for a TaskCanceledException or one of the explicit transport patterns.
                // Inner exceptions are matched on ToString, which includes their type name, so
                // "SocketException" matches by type even when the message does not mention it.
                // Some phrases are compared upper-cased, others case-sensitively. The two
                // ex.Message phrases at the end sit inside the InnerException != null group, so
                // they count only when ex has an inner exception.
                if (exceptionList != null)
                {
                    exceptionList.Add(new TracedMediaErrors(ex, projectId, apiUrl, IncompleteSyncStatus.NetworkError));
                }
                else
                {
                    DBHelper.TraceErrorLog(ex, projectId, apiUrl, IncompleteSyncStatus.NetworkError);
                }
                isConnLoss = ConnectionIssueType.NetworkIssue;
            }
            else if ((!string.IsNullOrEmpty(traceEx.Message) && NetworkMessages.PossibleNetworkErrors.Any(x => traceEx.Message.Contains(x))) ||
                (!string.IsNullOrEmpty(traceEx.StackTrace) &&
                    NetworkMessages.PossibleNetworkErrors.Any(x => traceEx.StackTrace.Contains(x))))
            {
                // A PossibleNetworkErrors phrase in traceEx is checked only after the explicit
                // patterns above fail, and is treated the same way as them.
                if (exceptionList != null)
                {
                    exceptionList.Add(new TracedMediaErrors(ex, projectId, apiUrl, IncompleteSyncStatus.NetworkError));
                }
                else
                {
                    DBHelper.TraceErrorLog(ex, projectId, apiUrl, IncompleteSyncStatus.NetworkError);
                }
                isConnLoss = ConnectionIssueType.NetworkIssue;
            }
            else
            {
                // Unmatched failures are logged as OtherError and do not reset isConnLoss, so an
                // earlier network class from the same AggregateException still stands.
                if (exceptionList != null)
                {
                    exceptionList.Add(new TracedMediaErrors(ex, projectId, apiUrl, IncompleteSyncStatus.OtherError));
                }
                else
                {
                    DBHelper.TraceErrorLog(ex, projectId, apiUrl, IncompleteSyncStatus.OtherError);
                }
            }
        }


        /// <summary>
        /// Gets the API response with timeout.
        /// </summary>
        /// <returns>The response with timeout.</returns>
        /// <param name="apiType">API type.</param>
        /// <param name="apiUrl">API URL.</param>
        /// <param name="baseRequest">Base request.</param>
        /// <param name="retryCount">Retry count.</param>
        public static async Task<string> GetResponseWithTimeout(int apiType, string apiUrl, string baseRequest, CancellationToken cancellationToken, long projectId = 0, string ModuleName = "", int retryCount = 1, HttpClient _client = null)
        {
            // Follows the POST branch of GetResponseResult, with these differences: it skips the
            // initial IsSyncProgress check, always sends POST whatever apiType is, builds and
            // disposes a fresh HttpClient on every call, refreshes RandomNumber each time, and
            // leaves TS Nation out of the event.
            var isConnLoss = ConnectionIssueType.NoIssue;
            var baseResponse = default(string);
            try
            {
                var connectivityCheckCount = 1;
                while (!CrossConnectivity.Current.IsConnected && connectivityCheckCount <= 3)
                {
                    if (!DataFlowClass.IsSyncProgress)
                    {
                        throw new Exception(SyncConstants.SYNC_CANCEL_MESSAGE);
                    }

                    if (updateScreen != null)
                    {
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(Constants.ResourceConstants.RetrySync, "", "", true, false, false, false, false, null));
                    }
                    connectivityCheckCount++;
                    await Task.Delay(3000);
                }

                var checkIfConnected = false;

                //Problem in connection check for iOS while in slower connectivity, hence we are doing a cross verification
                if (Utility.PlaformVersion.Os_Platform == "iOS" && CrossConnectivity.Current.IsConnected && retryCount > 1)
                {
                    checkIfConnected = await CheckIfConnected();
                }

                // Here a missing connection throws TimeoutException. The first catch logs and
                // rethrows it, so unlike in GetResponseResult it is neither retried nor turned
                // into CONNECTION_LOST.
                if (!CrossConnectivity.Current.IsConnected && connectivityCheckCount > 3
                    || (Utility.PlaformVersion.Os_Platform == "iOS" && retryCount > 1 && CrossConnectivity.Current.IsConnected && !checkIfConnected))
                {
                    DBHelper.TraceErrorLog(new Exception("GetResponseWithTimeout: Connection Not present"), projectId, apiUrl, IncompleteSyncStatus.ConnectionLost);
                    throw new TimeoutException();
                }

                var timeoutHandler = new TimeoutHandler
                {
                    InnerHandler = new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip, AllowAutoRedirect = false, MaxAutomaticRedirections = 1 }
                };
                //Timer added to calculate response time
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                //The below logic is used to get the last 2 parameters in API Endpoint
                int lastIndexOfSlash = apiUrl.LastIndexOf('/');
                int secondLastIndexOfSlash = lastIndexOfSlash > 0 ? apiUrl.LastIndexOf('/', lastIndexOfSlash - 1) : -1;

                string api = apiUrl.Substring(secondLastIndexOfSlash + 1);

                // The send uses this local source's token, which nothing here cancels. The
                // caller's cancellationToken is only handed on to EvaluateRetry.
                using (var cts = new CancellationTokenSource())
                {
                    // Disposed after each call; the _client parameter is not used for the send
                    // here.
                    using (var client = new HttpClient(timeoutHandler))
                    {
                        var loginResponse = DBHelper.GetDBHelper().GetLoginResponse();
                        var userDetails = DBHelper.GetDBHelper().GetUserDetails();

                        if (loginResponse != null)
                        {
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", loginResponse.access_token);
                        }

                        var request = new HttpRequestMessage(HttpMethod.Post, apiUrl);

                        var content = new StringContent(baseRequest);
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        request.Content = content;

                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                        // The send is awaited, so its failures arrive unwrapped at the catch
                        // (Exception) below. Only a blocking .Result body read can raise an
                        // AggregateException in this method.
                        using (var response = await client.SendAsync(request, cts.Token))
                        {
                            RandomNumber = new Random().Next();
                            Analytics.TrackEvent(api, new Dictionary<string, string>
                            {
                                { "Timer", stopwatch.ElapsedMilliseconds.ToString() },
                                { "Random Number", RandomNumber.ToString() },
                                { "Project ID", projectId.ToString() },
                                { "User ID", userDetails != null ? userDetails.EmployeeId.ToString() : string.Empty },
                                { "Device Model", CrossDeviceInfo.Current.Manufacturer.ToString() + " - " + CrossDeviceInfo.Current.Model.ToString() },
                                { "Device OS", CrossDeviceInfo.Current.Platform.ToString() + " - " + CrossDeviceInfo.Current.Version},
                                { "Timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                                { "Connection Type", string.Join(",", CrossConnectivity.Current.ConnectionTypes) },
                                { "Connection Bandwidth", string.Join("," ,CrossConnectivity.Current.Bandwidths)}
                            });
                            stopwatch.Stop();
                            if (response != null && response.Content.ReadAsStringAsync().Result.Equals("Request Being Processed"))
                            {
                                throw new Exception("Request to Retry");
                            }
                            else if (response != null && response.Content.ReadAsStringAsync().Result.Equals("Request Errored out"))
                            {
                                return String.Empty;
                            }
                            else if (response == null || response.ToString() == "null" || !response.IsSuccessStatusCode || (apiUrl.Contains("SMMobile/SizeMobile/GetSizebyApi") && response.Content.ReadAsStringAsync().Result.Contains("Error occured.")))
                            {
                                throw new Exception("Failed, retrying " + apiUrl);
                            }
                            return response.Content.ReadAsStringAsync().Result;
                        }
                    }
                }
            }
            catch (TimeoutException ex)
            {
                // Logged with a prefixed URL and rethrown unchanged, bypassing LogException and
                // the retry counter.
                DBHelper.TraceErrorLog(ex, projectId, "GetResponseWithTimeout: " + apiUrl, IncompleteSyncStatus.OtherError);
                throw ex;
            }
            catch (AggregateException e)
            {
                foreach (var ex in e.Flatten().InnerExceptions)
                {
                    LogException(ex, projectId, apiUrl, ref isConnLoss);
                }
                // Retries go through EvaluateRetry into GetResponseResult, not back into this
                // method. From the second attempt on, the request follows GetResponseResult's
                // rules: the sync-progress check, the POST/GET choice by apiType, and the iOS
                // probe.
                return await EvaluateRetry(retryCount, isConnLoss, apiType, apiUrl, baseRequest, cancellationToken, projectId, _client);
            }
            catch (Exception ex)
            {
                LogException(ex, projectId, apiUrl, ref isConnLoss);
                return await EvaluateRetry(retryCount, isConnLoss, apiType, apiUrl, baseRequest, cancellationToken, projectId, _client);
            }
            return baseResponse;
        }

        /// <summary>
        /// Probes reachability on port 80 with a 3000 ms timeout, trying the second address only
        /// when the first fails. A fully offline device therefore waits about 6 seconds before
        /// getting false. Both request methods call it only on iOS retries, to confirm a connection
        /// the platform reports.
        /// </summary>
        public static async Task<bool> CheckIfConnected()
        {
            bool isLocalReachable = false;
            bool isReachChina = false;
            // With the API address set, the probes go to that server.
            var WebAdd = Environment.GetEnvironmentVariable("SITEMASTER_WEBAPI") != null ? APIInterface.webAPIServer : "http://www.google.com";
            var WebAddChina = Environment.GetEnvironmentVariable("SITEMASTER_WEBAPI") != null ? APIInterface.webAPIServer : "http://www.baidu.com/";
            // Without SITEMASTER_WEBAPI set, the two probes go to two different fixed public
            // hosts; with it set, the fallback probe retries the same server.
            isLocalReachable = await CrossConnectivity.Current.IsRemoteReachable(WebAdd, 80, 3000);
            if (!isLocalReachable)
            {
                isReachChina = await CrossConnectivity.Current.IsRemoteReachable(WebAddChina, 80, 3000);
            }

            if (isLocalReachable || isReachChina)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
