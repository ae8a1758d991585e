/*
 * Returns the physical address of the network interface with the highest reported speed, as a hex
 * string of at least 12 characters. When speeds are equal the first interface wins, and if none
 * qualifies the result is an empty string.
 */
using System.Net.NetworkInformation;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    public static class Statistics
    {
        public static string GetMacAddress()
        {
            string macAddress = string.Empty;
            long maxSpeed = -1;
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string tempMac = nic.GetPhysicalAddress().ToString();
                if (nic.Speed > maxSpeed &&
                    !string.IsNullOrEmpty(tempMac) &&
                    tempMac.Length >= 12)
                {
                    maxSpeed = nic.Speed;
                    macAddress = tempMac;
                }
            }
            return macAddress;
        }
    }
}
