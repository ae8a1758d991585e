/*
 * Holds one set of central settings: a PC name, last sync time, a busy flag, two interval values,
 * and proxy address, port, switches and credentials. Each setter raises PropertyChanged and sets
 * Changed only when Object.Equals reports a different value. The class refers to no other objects,
 * so BaseObjectEquals compares just these eleven values in declaration order.
 */
namespace Vallalia.Kanzlei
{
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;

[Serializable]
public class KaliCalCentralSetting : Vallalia.BaseObject
{
		#region Member

		private string _pcName;
		private DateTime _lastSync;
		private bool _isBusy;
		private long _intervall;
		private long _autoResetIntervall;
		private string _proxyUrl;
		private bool _useProxy;
		private int _proxyPort;
		private string _proxyPw;
		private string _proxyBenutzername;
		private bool _useProxyCredentials;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public KaliCalCentralSetting()
		{
		}

		#endregion

	#region Public Properties

	/// <summary>
    /// PcName
    /// </summary>
	public virtual string PcName
	{
		get
		{
			return _pcName;
		}
		set
		{
			// Object.Equals treats two nulls as equal and compares strings by value, so assigning
			// the same name neither marks the object changed nor raises the event.
			if (!Object.Equals(_pcName, value))
			{
				_pcName = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("PcName"));
			}
		}
	}

	/// <summary>
    /// LastSync
    /// </summary>
	public virtual DateTime LastSync
	{
		get
		{
			return _lastSync;
		}
		set
		{
			if (!Object.Equals(_lastSync, value))
			{
				_lastSync = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("LastSync"));
			}
		}
	}

	/// <summary>
	/// IsBusy
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
	public virtual bool IsBusy
	{
		get
		{
			return _isBusy;
		}
		set
		{
			// The bool is boxed for Object.Equals, which still compares by value, so setting true
			// twice raises one event.
			if (!Object.Equals(_isBusy, value))
			{
				_isBusy = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("IsBusy"));
			}
		}
	}

	/// <summary>
    /// Intervall
    /// </summary>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual long Intervall
	{
		get
		{
			return _intervall;
		}
		set
		{
			if (!Object.Equals(_intervall, value))
			{
				_intervall = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("Intervall"));
			}
		}
	}

	/// <summary>
    /// AutoResetIntervall
    /// </summary>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual long AutoResetIntervall
	{
		get
		{
			return _autoResetIntervall;
		}
		set
		{
			if (!Object.Equals(_autoResetIntervall, value))
			{
				_autoResetIntervall = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("AutoResetIntervall"));
			}
		}
	}

	/// <summary>
    /// ProxyUrl
    /// </summary>
	public virtual string ProxyUrl
	{
		get
		{
			return _proxyUrl;
		}
		set
		{
			if (!Object.Equals(_proxyUrl, value))
			{
				_proxyUrl = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("ProxyUrl"));
			}
		}
	}

	/// <summary>
	/// UseProxy
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
	public virtual bool UseProxy
	{
		get
		{
			return _useProxy;
		}
		set
		{
			if (!Object.Equals(_useProxy, value))
			{
				_useProxy = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("UseProxy"));
			}
		}
	}

	/// <summary>
    /// ProxyPort
    /// </summary>
	[Vallalia.ComponentModel.DisplayFormat("0.")]	
	public virtual int ProxyPort
	{
		get
		{
			return _proxyPort;
		}
		set
		{
			if (!Object.Equals(_proxyPort, value))
			{
				_proxyPort = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("ProxyPort"));
			}
		}
	}

	/// <summary>
    /// ProxyPw
    /// </summary>
	public virtual string ProxyPw
	{
		get
		{
			return _proxyPw;
		}
		set
		{
			// The password is kept as the given string and compared ordinally like the other text
			// values.
			if (!Object.Equals(_proxyPw, value))
			{
				_proxyPw = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("ProxyPw"));
			}
		}
	}

	/// <summary>
    /// ProxyBenutzername
    /// </summary>
	public virtual string ProxyBenutzername
	{
		get
		{
			return _proxyBenutzername;
		}
		set
		{
			if (!Object.Equals(_proxyBenutzername, value))
			{
				_proxyBenutzername = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("ProxyBenutzername"));
			}
		}
	}

	/// <summary>
	/// UseProxyCredentials
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
	public virtual bool UseProxyCredentials
	{
		get
		{
			return _useProxyCredentials;
		}
		set
		{
			if (!Object.Equals(_useProxyCredentials, value))
			{
				_useProxyCredentials = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("UseProxyCredentials"));
			}
		}
	}
		#endregion
		
#region IObject Implementation

		/// <summary>
		/// Short form: null and empty arrays count as equal and no property is ignored.
		/// </summary>
		public static bool BaseObjectEquals(KaliCalCentralSetting x, KaliCalCentralSetting y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns false at the first differing value; ignoreProperty skips a value by name, e.g. a
		/// predicate true for IsBusy makes two settings that differ only in that flag equal.
		/// </summary>
		public static bool BaseObjectEquals(KaliCalCentralSetting x, KaliCalCentralSetting y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference, including both null, is equal; exactly one null is not.
			if (Object.ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			// Static String.Equals compares ordinally and case-sensitively; two nulls are equal,
			// so "PC1" and "pc1" differ.
			if ((ignoreProperty != null && ignoreProperty("PcName")) || String.Equals(x.PcName, y.PcName))
			{
				if ((ignoreProperty != null && ignoreProperty("LastSync")) || x.LastSync == y.LastSync)
				{
					if ((ignoreProperty != null && ignoreProperty("IsBusy")) || x.IsBusy == y.IsBusy)
					{
						if ((ignoreProperty != null && ignoreProperty("Intervall")) || x.Intervall == y.Intervall)
						{
							if ((ignoreProperty != null && ignoreProperty("AutoResetIntervall")) || x.AutoResetIntervall == y.AutoResetIntervall)
							{
								if ((ignoreProperty != null && ignoreProperty("ProxyUrl")) || String.Equals(x.ProxyUrl, y.ProxyUrl))
								{
									if ((ignoreProperty != null && ignoreProperty("UseProxy")) || x.UseProxy == y.UseProxy)
									{
										if ((ignoreProperty != null && ignoreProperty("ProxyPort")) || x.ProxyPort == y.ProxyPort)
										{
											if ((ignoreProperty != null && ignoreProperty("ProxyPw")) || String.Equals(x.ProxyPw, y.ProxyPw))
											{
												if ((ignoreProperty != null && ignoreProperty("ProxyBenutzername")) || String.Equals(x.ProxyBenutzername, y.ProxyBenutzername))
												{
													if ((ignoreProperty != null && ignoreProperty("UseProxyCredentials")) || x.UseProxyCredentials == y.UseProxyCredentials)
													{
														return true;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Reached as soon as any compared, not ignored value differs.
			return false;
		}

		#endregion IObject Implementation
}
}
