/*
 * Two static lists of text fragments drawn from network exception messages and exception type
 * names. One covers failed or dropped connections, the other the absence of any network. The lists
 * carry no matching logic of their own.
 */
using System.Collections.Generic;

namespace Sitemaster.Models
{
	public class NetworkMessages
	{
        /// <summary>
        /// Fragments for timeouts, cancellations, socket and SSL errors, and reset, refused or
        /// closed connections. Note that static readonly fixes only the reference: the List itself
        /// stays mutable, so an Add or Remove by any caller changes it for every caller.
        /// </summary>
        public static readonly List<string> PossibleNetworkErrors = new List<string>{
            "Unable to read data from the transport connection",
            "The operation has timed out",
            "TaskCanceledException",
            "Unable to read data from the transport connection",
            "SocketException",
            "The socked is not connected",
            "socket has been shut down",
            "The descriptor is not a socket",
            "socket closed",
            "WebException",
            "NameResolutionFailure",
            "Connection reset by peer",
            "Connection refused",
            "Connection timed out",
            "Connection closed by peer",
            "closed connection",
            "Software caused connection abort",
            "isConnected failed",
            "Failed to connect",
            "isConnected failed",
            "The operation was canceled",
            "SSL_ERROR_WANT_READ",
            "SSL_ERROR_WANT_WRITE",
            "Read error: ssl",
            "SSL handshake aborted: ssl",
            "The request timed out"
        };

        /// <summary>
        /// Fragments meaning there is no route or connection at all, such as an unreachable network
        /// or an unknown host.
        /// </summary>
        public static readonly List<string> ZeroNetwork = new List<string>
		{
            "ConnectFailure",
            "Network is unreachable",
            "No route to host",
            "No such host is known",
            "No address associated with hostname",
            "Network Subsystem is down",
            "Connection Not present",
            "Internet connection appears to be offline",
            "The network connection was lost",
            "Connection Not present",
            "Connection lost"
		};
    }
}
