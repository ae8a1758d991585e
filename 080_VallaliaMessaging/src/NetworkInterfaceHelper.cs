using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using Vallalia.Security.Diagnostics;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Ermittelt die Netzwerkschnittstelle, an die die interne Kommunikation einer Installation gebunden wird.
    /// </summary>
    internal static class NetworkInterfaceHelper
    {
        /// <summary>
        /// Sucht die IPv4-Adresse des lokalen Netzwerks, über die der Rechner mit dem Datenverzeichnis der Installation
        /// auf <paramref name="laufwerk"/> erreicht wird; liegen die Daten lokal, die erste aktive LAN-Adresse.
        /// </summary>
        /// <returns><c>false</c>, wenn keine passende Adresse gefunden wurde (dann wird an alle Adressen gebunden).</returns>
        internal static bool FindLANIPv4Address(string laufwerk, out IPAddress address)
        {
            address = null;
            IPAddress server = null;
            try
            {
                var dataDir = VallaliaCfg.GetDataDir(laufwerk);
                var unc = dataDir.StartsWith(@"\\") ? dataDir : Vallalia.IO.Path.GetUNCName(dataDir);
                if (!string.IsNullOrEmpty(unc) && unc.StartsWith(@"\\"))
                {
                    var host = unc.Substring(2).Split('\\')[0];
                    foreach (var ip in Dns.GetHostAddresses(host))
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetwork) { server = ip; break; }
                    }
                }
            }
            catch (Exception e)
            {
                Tracer.TraceWarning("Server des Laufwerks {0} nicht ermittelt: {1}", laufwerk, e.Message);
            }

            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up) continue;
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback || nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel) continue;
                    foreach (var info in nic.GetIPProperties().UnicastAddresses)
                    {
                        if (info.Address.AddressFamily != AddressFamily.InterNetwork) continue;
                        if (server == null || IPAddress.IsLoopback(server) || server.Equals(info.Address) || SameSubnet(info.Address, server, info.IPv4Mask))
                        {
                            address = info.Address;
                            return true;
                        }
                    }
                }
            }
            catch (NetworkInformationException e)
            {
                Tracer.TraceWarning("Netzwerkschnittstellen nicht lesbar: {0}", e.Message);
            }
            catch (NotImplementedException)
            {
            }
            return false;
        }

        private static bool SameSubnet(IPAddress local, IPAddress other, IPAddress mask)
        {
            if (mask == null) return false;
            var a = local.GetAddressBytes();
            var b = other.GetAddressBytes();
            var m = mask.GetAddressBytes();
            if (m.Length != a.Length) return false;
            for (int i = 0; i < a.Length; i++)
            {
                if ((a[i] & m[i]) != (b[i] & m[i])) return false;
            }
            return true;
        }
    }
}
