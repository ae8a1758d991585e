using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Security.Principal;

using Vallalia.Security.Diagnostics;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Entscheidet, welche Rechner sich mit dem Remoting-Kanal der internen Kommunikation verbinden dürfen:
    /// dieser Rechner und die Rechner der lokalen Netze, an denen er hängt.
    /// </summary>
    internal sealed class RemoteAuthorizationManager : IAuthorizeRemotingConnection
    {
        internal static readonly RemoteAuthorizationManager Default = new RemoteAuthorizationManager();

        private RemoteAuthorizationManager()
        {
        }

        public bool IsConnectingEndPointAuthorized(EndPoint endPoint)
        {
            var ipEndPoint = endPoint as IPEndPoint;
            if (ipEndPoint == null) return false;
            var address = ipEndPoint.Address;
            if (address.IsIPv4MappedToIPv6) address = address.MapToIPv4();
            if (IPAddress.IsLoopback(address) || IsInLocalNetwork(address)) return true;
            Tracer.TraceWarning("Verbindung von {0} abgelehnt: nicht im lokalen Netz.", endPoint);
            return false;
        }

        public bool IsConnectingIdentityAuthorized(IIdentity identity)
        {
            // Der Kanal ist ungesichert; eine Identität wird nicht übermittelt.
            return true;
        }

        private static bool IsInLocalNetwork(IPAddress address)
        {
            if (address.AddressFamily != AddressFamily.InterNetwork) return false;
            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up) continue;
                    foreach (var info in nic.GetIPProperties().UnicastAddresses)
                    {
                        if (info.Address.AddressFamily != AddressFamily.InterNetwork || info.IPv4Mask == null) continue;
                        var a = info.Address.GetAddressBytes();
                        var b = address.GetAddressBytes();
                        var m = info.IPv4Mask.GetAddressBytes();
                        var same = true;
                        for (int i = 0; i < 4 && same; i++) same = (a[i] & m[i]) == (b[i] & m[i]);
                        if (same) return true;
                    }
                }
            }
            catch (NetworkInformationException e)
            {
                Tracer.TraceWarning("Netzwerkschnittstellen nicht lesbar: {0}", e.Message);
            }
            return false;
        }
    }
}
