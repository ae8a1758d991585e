/*
 * Measures network traffic on one wired IPv4 adapter. StartNew records the adapter's sent plus
 * received byte total and starts a stopwatch, and TotalBytes and ElapsedMilliseconds then report
 * the change since start or since the last Reset. The adapter is chosen once and cached in a
 * static field that all instances share; when no adapter qualifies, every byte count reads zero.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.ComponentModel;
namespace Vallalia.Diagnostics {
	/// <summary>
	/// Abfragen der Netwzwerkemissionen.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class Netwatch
	{
		/// <summary>
		/// Stays null while no adapter qualifies, so each new Netwatch searches again until one is
		/// found.
		/// </summary>
		private static NetworkInterface lanAdapter;
		private Stopwatch watch;
		private NetworkInterface adapter;
		private long totalBytesAtStart;
		
		/// <summary>
		/// Erstellt ein neues Objekt und startet die Messungen.
		/// </summary>
		private Netwatch()
		{
			this.adapter = FindLANAdapter();
			System.Diagnostics.Debug.WriteLine("Netzwerk-Adapter gefunden: " + this.adapter);
			this.totalBytesAtStart = GetTotalBytes();
			this.watch = new Stopwatch();
			this.watch.Start();
		}

		/// <summary>
		/// Erstellt ein neues Objekt und startet die Messungen.
		/// </summary>
		public static Netwatch StartNew()
		{
			return new Netwatch();
		}

		public long TotalBytes {
			get {
				// The IPv4 counters are cumulative for the whole interface, so subtracting the
				// start value gives the interface traffic since start or Reset.
				return GetTotalBytes() - totalBytesAtStart;
			}
		}

		public long ElapsedMilliseconds {
			get {
				return watch.ElapsedMilliseconds;
			}
		}

		public void Reset()
		{
			watch.Reset();
			watch.Start();
			totalBytesAtStart = GetTotalBytes();
		}
		
		private long GetTotalBytes()
		{
			if (adapter != null) {
				IPv4InterfaceStatistics stats = adapter.GetIPv4Statistics();
				return stats.BytesSent + stats.BytesReceived;
			} else
				return 0;
		}
		
		private static NetworkInterface FindLANAdapter()
		{
			if (lanAdapter == null) {
				NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
				foreach (NetworkInterface adapter in adapters) {
					// A candidate must be Ethernet, up, able to send and IPv4-capable. Adapters
					// with automatic private addressing, the listed physical address patterns, or
					// "virtual" in their description are skipped, and the first remaining adapter
					// with an IPv4 unicast address is used.
					if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet
					    && adapter.OperationalStatus == OperationalStatus.Up
					    && !adapter.IsReceiveOnly && adapter.Supports(NetworkInterfaceComponent.IPv4)) {
						
						IPInterfaceProperties properties = adapter.GetIPProperties();
						IPv4InterfaceProperties properties4 = properties.GetIPv4Properties();

						if (properties4 == null)
							continue;
						if (properties4.IsAutomaticPrivateAddressingActive)
							continue;
						
						byte[] addr = adapter.GetPhysicalAddress().GetAddressBytes();
						if (addr[0] == 0x44 && addr[1] == 0x45 && addr[2] == 0x53 && addr[3] == 0x54 && addr[4] == 0)
							continue;
						if (addr[0] == 0 && addr[1] == 0 && addr[2] == 0 && addr[3] == 0 && addr[4] == 0 && addr[5] == 0)
							continue;
						
						if (!string.IsNullOrEmpty(adapter.Description) && adapter.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) > -1)
							continue;
						
						// Tatsächlich umgesetzte IP-Adresse gefunden?
						if (properties.UnicastAddresses.Count > 0) {
							foreach (var unicastAddr in properties.UnicastAddresses) {
								if (unicastAddr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
									return lanAdapter = adapter;
								}
							}
						}
					}
				}
			}
			return lanAdapter;
		}
	}
}
