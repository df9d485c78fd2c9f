// Part of the Android stand-in: the Android implementation of MAUI Essentials' Connectivity, which the package's
// net10.0 build lacks (there it throws). It reports the device's network switch (Plugin.Connectivity's stand-in).
// Connectivity.SetCurrent is internal in the package, so it is called through reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Maui.Networking;
using Plugin.Connectivity;

namespace StandIn
{
    public sealed class MauiConnectivity : IConnectivity
    {
        public NetworkAccess NetworkAccess
        {
            get { return CrossConnectivity.Current.IsConnected ? NetworkAccess.Internet : NetworkAccess.None; }
        }

        public IEnumerable<ConnectionProfile> ConnectionProfiles
        {
            get { return CrossConnectivity.Current.IsConnected ? new[] { ConnectionProfile.WiFi } : new ConnectionProfile[0]; }
        }

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public static void Install()
        {
            typeof(Connectivity).GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(null, new object[] { new MauiConnectivity() });
        }
    }
}
