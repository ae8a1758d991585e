/*
 * Holds one account record for a required DrariRia.SbBase: Username, Password as raw bytes, a
 * RememberPassword flag, AnchorCount and LastAnchorTime. Only Sachbearbeiter follows the
 * object-plus-Id pattern. Its setter feeds SachbearbeiterId, which drops a mismatching attached
 * object and clears SachbearbeiterLoaded. Every scalar setter sets Changed and raises
 * PropertyChanged only when the value differs. BaseObjectEquals compares all six values.
 */
using System;
using System.ComponentModel;

using Vallalia;
using Vallalia.BaseObjectAttributes;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using DrariRia;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class KalSkySyncAccount : BaseObject
	{
		private DrariRia.SbBase _sachbearbeiter;
		private long _anchorCount;
		private DateTime _lastAnchorTime;
		private string _username;
		/// <summary>
		/// Kept as raw bytes; this class does no encoding or decoding of its own.
		/// </summary>
		private byte[] _password;
		private bool _rememberPassword;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;
	
		public KalSkySyncAccount()
		{
		}
		
		[Required(true)]
		[DefaultValue(null)]
		public virtual DrariRia.SbBase Sachbearbeiter
		{
			get
			{
				return _sachbearbeiter;
			}
			set
			{
				if ((_sachbearbeiter != value))
				{
					_sachbearbeiter = value;
					Changed = true;
					// The field is assigned first, so the Id setter sees a matching object and
					// keeps it; null gives Id 0.
					SachbearbeiterId = (value == null) ? 0 : ((DrariRia.SbBase)value).Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual long AnchorCount
		{
			get
			{
				return _anchorCount;
			}
			set
			{
				if ((_anchorCount != value))
				{
					_anchorCount = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AnchorCount"));
				}
			}
		}
		
		public virtual DateTime LastAnchorTime
		{
			get
			{
				return _lastAnchorTime;
			}
			set
			{
				// DateTime != compares ticks only, so a change of Kind alone with equal ticks is
				// not recorded.
				if ((_lastAnchorTime != value))
				{
					_lastAnchorTime = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LastAnchorTime"));
				}
			}
		}
		
		[Required(true)]
		public virtual string Username
		{
			get
			{
				return _username;
			}
			set
			{
				// Strings compare by value, so assigning an equal string marks nothing.
				if ((_username != value))
				{
					_username = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Username"));
				}
			}
		}
		
		[Required(true)]
		public virtual byte[] Password
		{
			get
			{
				return _password;
			}
			set
			{
				// For byte arrays != compares references: a new array with the same bytes still
				// marks Changed, while editing the stored array in place does not.
				if ((_password != value))
				{
					_password = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Password"));
				}
			}
		}
		
		[Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool RememberPassword
		{
			get
			{
				return _rememberPassword;
			}
			set
			{
				if ((_rememberPassword != value))
				{
					_rememberPassword = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("RememberPassword"));
				}
			}
		}
		
		[Browsable(false)]
		public bool SachbearbeiterLoaded
		{
			get
			{
				return _sachbearbeiterLoaded;
			}
			protected internal set
			{
				_sachbearbeiterLoaded = value;
			}
		}
		
		public long SachbearbeiterId
		{
			get
			{
				if (Sachbearbeiter == null)
				return _sachbearbeiterId;
				else
				return Sachbearbeiter.Id;
			}
			set
			{
				if ((_sachbearbeiterId != value))
				{
					_sachbearbeiterId = value;
					Changed = true;
					// Example: an object with Id 2 is attached and the value is 6. The object is
					// cleared, re-entry stores 0, SachbearbeiterLoaded becomes false, and 6 is
					// written back.
					if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
					{
						Sachbearbeiter = null;
						SachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
					}
				}
			}
		}
			
		/// <summary>
		/// Attaches without setting Changed or touching SachbearbeiterLoaded.
		/// </summary>
		protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
		{
			_sachbearbeiter = value;
			if (value == null)
			_sachbearbeiterId = 0;
			else
			_sachbearbeiterId = value.Id;
			if (raisePropertyChanged)
			OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
		}
			
		public static bool BaseObjectEquals(KalSkySyncAccount x, KalSkySyncAccount y)
		{
			if (x == null)
			throw new ArgumentNullException("x");
			if (y == null)
			throw new ArgumentNullException("y");
			// Username is compared by value, Password by array reference and LastAnchorTime by
			// ticks.
			return x.SachbearbeiterId == y.SachbearbeiterId && x.AnchorCount == y.AnchorCount && x.LastAnchorTime == y.LastAnchorTime && x.Username == y.Username && x.Password == y.Password && x.RememberPassword == y.RememberPassword;
		}
	}
}
