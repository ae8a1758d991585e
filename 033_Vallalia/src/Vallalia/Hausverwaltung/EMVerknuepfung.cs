using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// BusinessObject für EMVerknuepfung
	/// </summary>
	[Serializable]
	public class EMVerknuepfung : BaseObject
	{
		#region Private Fields

		private EM _eM;
		private Einheit _einheit;
		private Objekt _objekt;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initialisiert ein neues Objekt des Typs EMVerknuepfung.
		/// </summary> 
		public EMVerknuepfung()
		{
		}

		#endregion Constructors

		#region Public Properties

		/// <summary> 
		/// Verweis auf EM.
		/// </summary> 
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
				// Compared by reference, so replacing the EM with another instance of the same Id
				// still sets Changed.
				if (!ReferenceEquals(_eM, value))
				{
					// Assigned before EMId so the id setter sees a matching Id and does not clear
					// the new reference.
					_eM = value;
					Changed = true;
					// Null stores id 0. All three references are optional here, so 0 is a legal
					// stored id.
					EMId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("EM"));
				}
			}
		}

		/// <summary> 
		/// Verweis auf Einheit.
		/// </summary> 
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Einheit Einheit
		{
			get
			{
				return _einheit;
			}
			set
			{
				if (!ReferenceEquals(_einheit, value))
				{
					_einheit = value;
					Changed = true;
					EinheitId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Einheit"));
				}
			}
		}

		/// <summary> 
		/// Verweis auf Objekt.
		/// </summary> 
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Objekt Objekt
		{
			get
			{
				return _objekt;
			}
			set
			{
				if (!ReferenceEquals(_objekt, value))
				{
					_objekt = value;
					Changed = true;
					ObjektId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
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
				// The loaded object's Id takes precedence over the stored _eMId.
				return EM != null ? EM.Id : _eMId;
			}
			set
			{
				if (_eMId != value)
				{
					_eMId = value;
					OnPropertyChanged("EMId");
					Changed = true;
					// A new id that disagrees with the attached EM drops the object and marks it
					// not loaded.
					if (_eM != null && _eM.Id != value)
					{
						// Setting EM to null runs the EM setter, which writes 0 into _eMId through
						// EMId.
						EM = null;
						_eMLoaded = false;
						// Restores the requested id after the EM setter reset it to 0.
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

		#region Einheit

		private bool _einheitLoaded;
		private long _einheitId;

		/// <summary>
		/// Signalisiert ob das referenzierte <see cref="Einheit" />-Objekt bereits geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool EinheitLoaded
		{
			get { return _einheitLoaded; }
			set { _einheitLoaded = value; }
		}

		/// <summary>
		/// Gibt die Objekt-Id des referenzierten <see cref="Einheit" />-Objektes an.
		/// </summary>
		public virtual long EinheitId
		{
			get
			{
				// The attached Einheit's Id wins over the stored _einheitId.
				return Einheit != null ? Einheit.Id : _einheitId;
			}
			set
			{
				if (_einheitId != value)
				{
					_einheitId = value;
					OnPropertyChanged("EinheitId");
					Changed = true;
					// An id that disagrees with the attached Einheit detaches it so it is fetched
					// again.
					if (_einheit != null && _einheit.Id != value)
					{
						// The nested Einheit setter resets _einheitId to 0, which the next lines
						// undo.
						Einheit = null;
						_einheitLoaded = false;
						_einheitId = value;
						OnPropertyChanged("EinheitId");
					}
				}
			}
		}

		/// <summary>
		/// Setzt die Referenz auf ein <see cref = "Einheit" />-Objekt ohne diesen Wert als "Changed" zu erkennen.
		/// </summary>
		/// <param name="value">Wert der über Referenz als Value gespeichert wird.</param>
		/// <param name="raisePropertyChanged">Gibt an ob das PropertyChanged-Ereignis gefeuert werden soll.</param>
		protected internal void SetEinheit(Einheit value, bool raisePropertyChanged)
		{
			_einheit = value;
			if (value == null)
			{
				_einheitId = 0;
			}
			else
			{
				_einheitId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Einheit");
			}
		}

		#endregion Einheit

		#region Objekt

		private bool _objektLoaded;
		private long _objektId;

		/// <summary>
		/// Signalisiert ob das referenzierte <see cref="Objekt" />-Objekt bereits geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool ObjektLoaded
		{
			get { return _objektLoaded; }
			set { _objektLoaded = value; }
		}

		/// <summary>
		/// Gibt die Objekt-Id des referenzierten <see cref="Objekt" />-Objektes an.
		/// </summary>
		public virtual long ObjektId
		{
			get
			{
				// The attached Objekt's Id wins over the stored _objektId.
				return Objekt != null ? Objekt.Id : _objektId;
			}
			set
			{
				if (_objektId != value)
				{
					_objektId = value;
					OnPropertyChanged("ObjektId");
					Changed = true;
					// An id that disagrees with the attached Objekt detaches it and clears
					// ObjektLoaded.
					if (_objekt != null && _objekt.Id != value)
					{
						// The nested Objekt setter resets _objektId to 0, so the id is written
						// again right after.
						Objekt = null;
						_objektLoaded = false;
						_objektId = value;
						OnPropertyChanged("ObjektId");
					}
				}
			}
		}

		/// <summary>
		/// Setzt die Referenz auf ein <see cref = "Objekt" />-Objekt ohne diesen Wert als "Changed" zu erkennen.
		/// </summary>
		/// <param name="value">Wert der über Referenz als Value gespeichert wird.</param>
		/// <param name="raisePropertyChanged">Gibt an ob das PropertyChanged-Ereignis gefeuert werden soll.</param>
		protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
		{
			_objekt = value;
			if (value == null)
			{
				_objektId = 0;
			}
			else
			{
				_objektId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Objekt");
			}
		}

		#endregion Objekt

		#region Other

		public static bool BaseObjectEquals(EMVerknuepfung x, EMVerknuepfung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares only the three ids. Unloaded references compare by stored id, and a missing
		/// reference counts as id 0 on both sides.
		/// </summary>
		public static bool BaseObjectEquals(EMVerknuepfung x, EMVerknuepfung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			return (ignoreProperty != null && ignoreProperty("EMId") || x.EMId == y.EMId) && (ignoreProperty != null && ignoreProperty("EinheitId") || x.EinheitId == y.EinheitId) && (ignoreProperty != null && ignoreProperty("ObjektId") || x.ObjektId == y.ObjektId);
		}

		#endregion Other
	}
}
