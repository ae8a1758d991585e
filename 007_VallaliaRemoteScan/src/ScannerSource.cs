/*
 * Serializable description of one scanner. Its identifier, display name and hardware capabilities
 * are fixed at construction, while feeder use, duplex use and brightness stay settable for a scan
 * request.
 */
using System;


namespace Vallalia.RemoteScan
{
	[Serializable]
	public class ScannerSource
	{
		Guid guid;
		string name;
		bool hasFeeder;
		bool hasDuplex;
		bool hasFlatbed;
		/// <summary>
		/// The enabled flags are set independently of the matching has-flags; nothing here checks
		/// them against each other.
		/// </summary>
		bool feederEnabled;
		bool duplexEnabled;
		/// <summary>
		/// Not set by the constructor, so it starts at 0 until assigned.
		/// </summary>
		int brightness;

		public ScannerSource(Guid guid, string name, bool hasFeeder, bool hasDuplex, bool hasFlatbed, bool feederEnabled, bool duplexEnabled)
		{
			this.guid = guid;
			this.name = name;
			this.hasFeeder = hasFeeder;
			this.hasDuplex = hasDuplex;
			this.hasFlatbed = hasFlatbed;
			this.feederEnabled = feederEnabled;
			this.duplexEnabled = duplexEnabled;
		}

		public bool HasFlatbed
		{
			get { return this.hasFlatbed; }
		 
		}

		public bool HasFeeder
		{
			get { return this.hasFeeder; }
		}

		public bool HasDuplex
		{
			get { return this.hasDuplex; }
		}

		public int Brightness
		{
			get { return brightness; }
			set { brightness = value; }
		}

		public bool FeederEnabled
		{
			get { return feederEnabled; }
			set { feederEnabled = value; }
		}

		public bool DuplexEnabled
		{
			get { return duplexEnabled; }
			set { duplexEnabled = value; }
		}

		public string DisplayValue
		{
			get { return name; }
		}

		public Guid ScannerGuid
		{
			get { return guid; }
		}
	}
}
