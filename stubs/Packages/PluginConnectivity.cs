// Stand-in for the Plugin.Connectivity package (not served by any registry). It reports the device's
// network switch (the device stand-in turns it off and on; on at start), and IsRemoteReachable really
// opens a TCP connection to the host it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        Cellular,
        WiFi,
        Desktop,
        Wimax,
        Other,
        Bluetooth
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
        IEnumerable<ulong> Bandwidths { get; }
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }
}

namespace Plugin.Connectivity
{
    public class ConnectivityImplementation : IConnectivity
    {
        /// <summary>The device's network switch.</summary>
        public bool IsConnected { get; set; } = true;

        public IEnumerable<ConnectionType> ConnectionTypes
        {
            // Reports WiFi whenever the switch is on and no types when it is off, whatever the
            // host's network; the real plugin reports the device's actual connection types.
            get { return IsConnected ? new[] { ConnectionType.WiFi } : Enumerable.Empty<ConnectionType>(); }
        }

        public IEnumerable<ulong> Bandwidths
        {
            get { return Enumerable.Empty<ulong>(); }
        }

        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (!IsConnected)
            {
                return false;
            }
            var uri = Uri.TryCreate(host, UriKind.Absolute, out var parsed) ? parsed : null;
            var hostName = uri != null ? uri.Host : host;
            if (uri != null && !uri.IsDefaultPort)
            {
                port = uri.Port;
            }
            try
            {
                using (var client = new TcpClient())
                {
                    var connect = client.ConnectAsync(hostName, port);
                    var done = await Task.WhenAny(connect, Task.Delay(msTimeout));
                    return done == connect && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }
}
