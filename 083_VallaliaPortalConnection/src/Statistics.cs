/*
 * Picks the MAC address of the fastest adapter whose address has at least 12 characters; on equal
 * speeds the first one found wins, and with none an empty string is returned.
 */
using System.Net.NetworkInformation;

namespace Vallalia.Portal.Connection
{
    using Vallalia.Net;
    using Vallalia.Portal.Proxy;

    public static class Statistics
	{
		public static string GetMacAddress()
		{
			var bestAdapterMac = string.Empty;
			long lastspeed = -1;
			
			foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				var mac = adapter.GetPhysicalAddress().ToString();
				if (adapter.Speed <= lastspeed || string.IsNullOrEmpty(mac) || mac.Length < 12) continue;
				lastspeed = adapter.Speed;
				bestAdapterMac = mac;
			}

			return bestAdapterMac;
		}
  }
}
