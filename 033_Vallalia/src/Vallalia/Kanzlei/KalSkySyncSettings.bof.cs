/*
 * Plain settings record: sync flags, server URL and source, the last sync start, SyncRhythmus,
 * LogLevel, a credentials flag and proxy settings. It holds no object references, so it has no Id
 * fields, Loaded flags or Set methods. Each setter compares with the stored value and, only on a
 * difference, stores it, sets the inherited Changed flag and raises PropertyChanged with the
 * property's name. BaseObjectEquals compares all thirteen values.
 */
using System;
using System.ComponentModel;

using Vallalia;
using Vallalia.BaseObjectAttributes;
using Vallalia.ComponentModel;
using Vallalia.Utility;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class KalSkySyncSettings : BaseObject
	{
		private bool _autoSync;
		private bool _isBeendet;
		private string _syncServerUrl;
		private string _syncServerSource;
		private DateTime _lastSyncStart;
		private long _syncRhythmus;
		private int _logLevel;
		private bool _useCredentials;
		private bool _useProxy;
		private string _proxyUrl;
		private int _proxyPort;
		private string _proxyUsername;
		/// <summary>
		/// Raw bytes; this class neither encodes nor decodes them.
		/// </summary>
		private byte[] _proxyPw;
	
		public KalSkySyncSettings()
		{
		}
		
		/// <summary>
		/// Required here, while IsBeendet below carries only the converter attribute.
		/// </summary>
		[Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool AutoSync
		{
			get
			{
				return _autoSync;
			}
			set
			{
				// Assigning the current value is a no-op: no Changed flag and no event.
				if ((_autoSync != value))
				{
					_autoSync = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AutoSync"));
				}
			}
		}
		
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsBeendet
		{
			get
			{
				return _isBeendet;
			}
			set
			{
				if ((_isBeendet != value))
				{
					_isBeendet = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsBeendet"));
				}
			}
		}
		
		[Required(true)]
		public virtual string SyncServerUrl
		{
			get
			{
				return _syncServerUrl;
			}
			set
			{
				// Strings compare by value, so an equal string counts as no change.
				if ((_syncServerUrl != value))
				{
					_syncServerUrl = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SyncServerUrl"));
				}
			}
		}
		
		public virtual string SyncServerSource
		{
			get
			{
				return _syncServerSource;
			}
			set
			{
				if ((_syncServerSource != value))
				{
					_syncServerSource = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SyncServerSource"));
				}
			}
		}
		
		public virtual DateTime LastSyncStart
		{
			get
			{
				return _lastSyncStart;
			}
			set
			{
				// DateTime != compares ticks only, so a different Kind with equal ticks is not
				// recorded as a change.
				if ((_lastSyncStart != value))
				{
					_lastSyncStart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LastSyncStart"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual long SyncRhythmus
		{
			get
			{
				return _syncRhythmus;
			}
			set
			{
				if ((_syncRhythmus != value))
				{
					_syncRhythmus = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SyncRhythmus"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int LogLevel
		{
			get
			{
				return _logLevel;
			}
			set
			{
				if ((_logLevel != value))
				{
					_logLevel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LogLevel"));
				}
			}
		}
		
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool UseCredentials
		{
			get
			{
				return _useCredentials;
			}
			set
			{
				if ((_useCredentials != value))
				{
					_useCredentials = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UseCredentials"));
				}
			}
		}
		
		/// <summary>
		/// Required, while ProxyUrl, ProxyPort and ProxyUsername are not; this class does not check
		/// them against UseProxy.
		/// </summary>
		[Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool UseProxy
		{
			get
			{
				return _useProxy;
			}
			set
			{
				if ((_useProxy != value))
				{
					_useProxy = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UseProxy"));
				}
			}
		}
		
		public virtual string ProxyUrl
		{
			get
			{
				return _proxyUrl;
			}
			set
			{
				if ((_proxyUrl != value))
				{
					_proxyUrl = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ProxyUrl"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual int ProxyPort
		{
			get
			{
				return _proxyPort;
			}
			set
			{
				if ((_proxyPort != value))
				{
					_proxyPort = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ProxyPort"));
				}
			}
		}
		
		public virtual string ProxyUsername
		{
			get
			{
				return _proxyUsername;
			}
			set
			{
				if ((_proxyUsername != value))
				{
					_proxyUsername = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ProxyUsername"));
				}
			}
		}
		
		public virtual byte[] ProxyPw
		{
			get
			{
				return _proxyPw;
			}
			set
			{
				// For byte arrays != compares references: a new array with equal content still
				// marks Changed, an in-place edit does not.
				if ((_proxyPw != value))
				{
					_proxyPw = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ProxyPw"));
				}
			}
		}
		
		
		public static bool BaseObjectEquals(KalSkySyncSettings x, KalSkySyncSettings y)
		{
			// Both arguments must be non-null, otherwise ArgumentNullException is thrown.
			if (x == null)
			throw new ArgumentNullException("x");
			if (y == null)
			throw new ArgumentNullException("y");
			// Strings compare by value, LastSyncStart by ticks and ProxyPw by array reference; all
			// thirteen values must match.
			return x.AutoSync == y.AutoSync && x.IsBeendet == y.IsBeendet && x.SyncServerUrl == y.SyncServerUrl && x.SyncServerSource == y.SyncServerSource && x.LastSyncStart == y.LastSyncStart && x.SyncRhythmus == y.SyncRhythmus && x.LogLevel == y.LogLevel && x.UseCredentials == y.UseCredentials && x.UseProxy == y.UseProxy && x.ProxyUrl == y.ProxyUrl && x.ProxyPort == y.ProxyPort && x.ProxyUsername == y.ProxyUsername && x.ProxyPw == y.ProxyPw;
		}
		
	}
}
