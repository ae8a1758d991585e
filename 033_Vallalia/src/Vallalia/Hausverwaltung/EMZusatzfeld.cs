using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// BusinessObject für EMZusatzfeld
	/// </summary>
	[Serializable]
	public class EMZusatzfeld : BaseObject
	{
		#region Private Fields

		private EM _eM;
		private Zusatzfeld _zusatzfeld;
		private string _data;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initialisiert ein neues Objekt des Typs EMZusatzfeld.
		/// </summary> 
		public EMZusatzfeld()
		{
		}

		#endregion Constructors

		#region Public Properties

		/// <summary> 
		/// Verweis auf EM.
		/// </summary> 
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual EM EM
		{
			get
			{
				return _eM;
			}
			set
			{
				// Compared by reference, so another instance with the same Id still marks the
				// record changed.
				if (!ReferenceEquals(_eM, value))
				{
					// Assigned before EMId so the id setter does not clear the new reference.
					_eM = value;
					Changed = true;
					EMId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("EM"));
				}
			}
		}

		/// <summary> 
		/// Verweis auf Zusatzfeld.
		/// </summary> 
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Zusatzfeld Zusatzfeld
		{
			get
			{
				return _zusatzfeld;
			}
			set
			{
				if (!ReferenceEquals(_zusatzfeld, value))
				{
					_zusatzfeld = value;
					Changed = true;
					ZusatzfeldId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Zusatzfeld"));
				}
			}
		}

		/// <summary> 
		/// Data.
		/// </summary> 
		public virtual string Data
		{
			get
			{
				return _data;
			}
			set
			{
				// Ordinal string comparison. Null and an empty string count as different values.
				if (_data != value)
				{
					_data = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Data"));
				}
			}
		}

		#endregion Public Properties

		#region EM

		private bool _eMLoaded;
		private long _eMId;

		/// <summary>
		/// Signalisiert ob das referenzierte <see cref="EM" />-Objekt bereits geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool EMLoaded
		{
			get { return _eMLoaded; }
			set { _eMLoaded = value; }
		}

		/// <summary>
		/// Gibt die Objekt-Id des referenzierten <see cref="EM" />-Objektes an.
		/// </summary>
		public virtual long EMId
		{
			get
			{
				// The attached EM's Id wins over the stored _eMId.
				return EM != null ? EM.Id : _eMId;
			}
			set
			{
				if (_eMId != value)
				{
					_eMId = value;
					OnPropertyChanged("EMId");
					Changed = true;
					// A mismatching id detaches EM. The nested setter zeroes _eMId, which the next
					// lines restore.
					if (_eM != null && _eM.Id != value)
					{
						EM = null;
						_eMLoaded = false;
						_eMId = value;
						OnPropertyChanged("EMId");
					}
				}
			}
		}

		/// <summary>
		/// Setzt die Referenz auf ein <see cref = "EM" />-Objekt ohne diesen Wert als "Changed" zu erkennen.
		/// </summary>
		/// <param name="value">Wert der über Referenz als Value gespeichert wird.</param>
		/// <param name="raisePropertyChanged">Gibt an ob das PropertyChanged-Ereignis gefeuert werden soll.</param>
		protected internal void SetEM(EM value, bool raisePropertyChanged)
		{
			_eM = value;
			if (value == null)
			{
				_eMId = 0;
			}
			else
			{
				_eMId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("EM");
			}
		}

		#endregion EM

		#region Zusatzfeld

		private bool _zusatzfeldLoaded;
		private long _zusatzfeldId;

		/// <summary>
		/// Signalisiert ob das referenzierte <see cref="Zusatzfeld" />-Objekt bereits geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool ZusatzfeldLoaded
		{
			get { return _zusatzfeldLoaded; }
			set { _zusatzfeldLoaded = value; }
		}

		/// <summary>
		/// Gibt die Objekt-Id des referenzierten <see cref="Zusatzfeld" />-Objektes an.
		/// </summary>
		public virtual long ZusatzfeldId
		{
			get
			{
				return Zusatzfeld != null ? Zusatzfeld.Id : _zusatzfeldId;
			}
			set
			{
				if (_zusatzfeldId != value)
				{
					_zusatzfeldId = value;
					OnPropertyChanged("ZusatzfeldId");
					Changed = true;
					// A mismatching id detaches the Zusatzfeld and clears ZusatzfeldLoaded.
					if (_zusatzfeld != null && _zusatzfeld.Id != value)
					{
						// Re-enters the Zusatzfeld setter, which sets _zusatzfeldId to 0.
						Zusatzfeld = null;
						_zusatzfeldLoaded = false;
						// Writes the requested id back after the reset to 0.
						_zusatzfeldId = value;
						OnPropertyChanged("ZusatzfeldId");
					}
				}
			}
		}

		/// <summary>
		/// Setzt die Referenz auf ein <see cref = "Zusatzfeld" />-Objekt ohne diesen Wert als "Changed" zu erkennen.
		/// </summary>
		/// <param name="value">Wert der über Referenz als Value gespeichert wird.</param>
		/// <param name="raisePropertyChanged">Gibt an ob das PropertyChanged-Ereignis gefeuert werden soll.</param>
		protected internal void SetZusatzfeld(Zusatzfeld value, bool raisePropertyChanged)
		{
			_zusatzfeld = value;
			if (value == null)
			{
				_zusatzfeldId = 0;
			}
			else
			{
				_zusatzfeldId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Zusatzfeld");
			}
		}

		#endregion Zusatzfeld

		#region Other

		public static bool BaseObjectEquals(EMZusatzfeld x, EMZusatzfeld y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(EMZusatzfeld x, EMZusatzfeld y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			// Data compares ordinally, so null and an empty string make the records unequal unless
			// "Data" is ignored.
			return (ignoreProperty != null && ignoreProperty("EMId") || x.EMId == y.EMId) && (ignoreProperty != null && ignoreProperty("ZusatzfeldId") || x.ZusatzfeldId == y.ZusatzfeldId) && (ignoreProperty != null && ignoreProperty("Data") || x.Data == y.Data);
		}

		#endregion Other
	}
}
