/*
 * HTTP message handler that races each request against a timer and sometimes a connectivity
 * watcher, throwing TimeoutException if the request doesn't finish first. SendAsync picks the
 * timeout from the URL, runs the inner send on a worker task and awaits whichever finishes first.
 * CheckConnection polls APIClient.CheckIfConnected about once a second until cancelled or the
 * connection drops. DefaultTimeout and toExecute are instance fields rewritten by every call.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Plugin.Connectivity;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.Network
{
    public class TimeoutHandler : DelegatingHandler
    {
        public TimeSpan DefaultTimeout = TimeSpan.FromSeconds(20);
        public static TimeSpan NormalTimeout = TimeSpan.FromSeconds(20);
        public static TimeSpan ExtendedTimeout = TimeSpan.FromSeconds(20);

        public TimeSpan AuthenticationTimeout = TimeSpan.FromSeconds(180);

        public List<string> ExtendedTimeOutAPIs = new List<string>
        {
            "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject",
            "SMMobile/BELRANIXMobile/SynIndexDetails_ByProjectSecondarySystems",
            "SMMobile/SizeMobile/GetSizebyApi",
            "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails"
        };

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Case-sensitive substring match on the full URL, checked before the app version path;
            // e.g. .../SMMobile/SizeMobile/GetSizebyApi?id=5 gets ExtendedTimeout.
            if (ExtendedTimeOutAPIs.Any(x => request.RequestUri.AbsoluteUri.Contains(x)))
                DefaultTimeout = ExtendedTimeout;
            else if (request.RequestUri.AbsoluteUri.Contains("SMMobile/BELRANIXMobile/SyncIndexDetails_Mobile_Appversion"))
                DefaultTimeout = TimeSpan.FromSeconds(20);
            else
                DefaultTimeout = NormalTimeout;
            Task<HttpResponseMessage> taskReq = null;
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                toExecute = true;
                var taskMain = Task.Run(async () => {
                    // Receives the caller's token, not the linked one, so cancelling
                    // linkedTokenSource stops only CheckConnection, not this send.
                    taskReq = base.SendAsync(request, cancellationToken);
                    // WhenAny doesn't rethrow, so taskMain completes even when the send faults;
                    // the fault surfaces later through taskReq.Result.
                    await Task.WhenAny(taskReq).ConfigureAwait(false);
                });
                var delayCancellationToken = new CancellationToken(false);
                Task completedTask;

                // Compares values: with NormalTimeout and ExtendedTimeout both 20 seconds, this is
                // true for every URL unless those static fields change.
                if (DefaultTimeout == ExtendedTimeout)
                    completedTask = await Task.WhenAny(taskMain, Task.Delay(DefaultTimeout, delayCancellationToken), CheckConnection(linkedTokenSource.Token)).ConfigureAwait(false);
                else
                    completedTask = await Task.WhenAny(taskMain, Task.Delay(DefaultTimeout)).ConfigureAwait(false);

                // A faulted CheckConnection also ends the race; its exception goes unobserved and
                // a TimeoutException is thrown instead.
                if (completedTask != taskMain)
                {
                    DBHelper.TraceErrorLog(new Exception("Defined Timeout exceeded, cancelling task"), 0, request.RequestUri.AbsoluteUri, IncompleteSyncStatus.OtherError, null, "", "");
                    linkedTokenSource.Cancel();
                    toExecute = false;
                    throw new TimeoutException();
                }

                if (completedTask == taskMain)
                {
                    using (var cts = CancellationTokenSource.CreateLinkedTokenSource(delayCancellationToken))
                    {
                        linkedTokenSource.Cancel();
                    }
                    toExecute = false;
                }
                toExecute = false;
            }
            cancellationToken = new CancellationToken(false);
            // taskReq has finished, so Result doesn't block; a failed send throws
            // AggregateException here. If base.SendAsync threw before returning a task, taskReq is
            // null and null is returned.
            return taskReq?.Result;
        }

        /// <summary>
        /// Cleared after each race; each CheckConnection loop exits once its own token is cancelled.
        /// </summary>
        public bool toExecute = true;

        public async Task<bool> CheckConnection(CancellationToken cancellationToken)
        {
            var isNetworkReachable = true;
            // If the device already reports no connection, the body never runs and true returns at
            // once, which normally wins the race in SendAsync and ends in TimeoutException.
            while (CrossConnectivity.Current.IsConnected && isNetworkReachable && !cancellationToken.IsCancellationRequested)
            {
                isNetworkReachable = await APIClient.CheckIfConnected();
                if (!CrossConnectivity.Current.IsConnected || (CrossConnectivity.Current.IsConnected && isNetworkReachable == false))
                {
                    using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        cts.Cancel();
                    }
                    DBHelper.TraceErrorLog(new Exception("Connection Not present"), 0, "CheckConnection", IncompleteSyncStatus.ConnectionLost, null, "", "");
                    throw new TimeoutException();
                }
                // No token on the delay, so a cancelled loop exits at the next condition check, up
                // to about a second later.
                await Task.Delay(1000);
            }
            return true;
        }
    }
}
