using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// BusinessObject für EMVerknuepfungKostenposition
	/// </summary>
	[Serializable]
	public class EMVerknuepfungKostenposition : BaseObject
	{
		#region Private Fields

		/// <summary>
		/// Holds an EMVerknuepfung even though the property is named Einheitverknuepfung. Its id is
		/// kept in _einheitverknuepfungId.
		/// </summary>
		private EMVerknuepfung _einheitverknuepfung;
		private Kostenposition _kostenposition;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initialisiert ein neues Objekt des Typs EMVerknuepfungKostenposition.
		/// </summary> 
		public EMVerknuepfungKostenposition()
		{
		}

		#endregion Constructors

		#region Public Properties

		/// <summary> 
		/// Verweis auf Einheitverknuepfung.
		/// </summary> 
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual EMVerknuepfung Einheitverknuepfung
		{
			get
			{
				return _einheitverknuepfung;
			}
			set
			{
				if (!ReferenceEquals(_einheitverknuepfung, value))
				{
					// Assigned before the id so the id setter finds a matching Id and keeps this
					// reference.
					_einheitverknuepfung = value;
					Changed = true;
					// Null stores id 0. The id notification is raised before the one for
					// Einheitverknuepfung.
					EinheitverknuepfungId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Einheitverknuepfung"));
				}
			}
		}

		/// <summary> 
		/// Verweis auf Kostenposition.
		/// </summary> 
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Kostenposition Kostenposition
		{
			get
			{
				return _kostenposition;
			}
			set
			{
				if (!ReferenceEquals(_kostenposition, value))
				{
					_kostenposition = value;
					Changed = true;
					KostenpositionId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenposition"));
				}
			}
		}

		#endregion Public Properties

		#region Einheitverknuepfung

		private bool _einheitverknuepfungLoaded;
		private long _einheitverknuepfungId;

		/// <summary>
		/// Signalisiert ob das referenzierte <see cref="EMVerknuepfung" />-Objekt bereits geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool EinheitverknuepfungLoaded
		{
			get { return _einheitverknuepfungLoaded; }
			set { _einheitverknuepfungLoaded = value; }
		}

		/// <summary>
		/// Gibt die Objekt-Id des referenzierten <see cref="EMVerknuepfung" />-Objektes an.
		/// </summary>
		public virtual long EinheitverknuepfungId
		{
			get
			{
				// A present reference wins. The stored id is only used while nothing is attached.
				return Einheitverknuepfung != null ? Einheitverknuepfung.Id : _einheitverknuepfungId;
			}
			set
			{
				if (_einheitverknuepfungId != value)
				{
					_einheitverknuepfungId = value;
					OnPropertyChanged("EinheitverknuepfungId");
					Changed = true;
					// A different id detaches the current link object and marks it not loaded.
					if (_einheitverknuepfung != null && _einheitverknuepfung.Id != value)
					{
						// Re-enters the reference setter, which resets _einheitverknuepfungId to
						// 0.
						Einheitverknuepfung = null;
						_einheitverknuepfungLoaded = false;
						// Restores the requested id after that reset. Without it the id would end
						// up 0.
						_einheitverknuepfungId = value;
						OnPropertyChanged("EinheitverknuepfungId");
					}
				}
			}
		}

		/// <summary>
		/// Setzt die Referenz auf ein <see cref = "EMVerknuepfung" />-Objekt ohne diesen Wert als "Changed" zu erkennen.
		/// </summary>
		/// <param name="value">Wert der über Referenz als Value gespeichert wird.</param>
		/// <param name="raisePropertyChanged">Gibt an ob das PropertyChanged-Ereignis gefeuert werden soll.</param>
		protected internal void SetEinheitverknuepfung(EMVerknuepfung value, bool raisePropertyChanged)
		{
			_einheitverknuepfung = value;
			if (value == null)
			{
				_einheitverknuepfungId = 0;
			}
			else
			{
				_einheitverknuepfungId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Einheitverknuepfung");
			}
		}

		#endregion Einheitverknuepfung

		#region Kostenposition

		private bool _kostenpositionLoaded;
		private long _kostenpositionId;

		/// <summary>
		/// Signalisiert ob das referenzierte <see cref="Kostenposition" />-Objekt bereits geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool KostenpositionLoaded
		{
			get { return _kostenpositionLoaded; }
			set { _kostenpositionLoaded = value; }
		}

		/// <summary>
		/// Gibt die Objekt-Id des referenzierten <see cref="Kostenposition" />-Objektes an.
		/// </summary>
		public virtual long KostenpositionId
		{
			get
			{
				return Kostenposition != null ? Kostenposition.Id : _kostenpositionId;
			}
			set
			{
				if (_kostenpositionId != value)
				{
					_kostenpositionId = value;
					OnPropertyChanged("KostenpositionId");
					Changed = true;
					// A different id detaches the attached Kostenposition and clears
					// KostenpositionLoaded.
					if (_kostenposition != null && _kostenposition.Id != value)
					{
						Kostenposition = null;
						_kostenpositionLoaded = false;
						// The nested Kostenposition setter set the id to 0, so the requested value
						// is written again.
						_kostenpositionId = value;
						OnPropertyChanged("KostenpositionId");
					}
				}
			}
		}

		/// <summary>
		/// Setzt die Referenz auf ein <see cref = "Kostenposition" />-Objekt ohne diesen Wert als "Changed" zu erkennen.
		/// </summary>
		/// <param name="value">Wert der über Referenz als Value gespeichert wird.</param>
		/// <param name="raisePropertyChanged">Gibt an ob das PropertyChanged-Ereignis gefeuert werden soll.</param>
		protected internal void SetKostenposition(Kostenposition value, bool raisePropertyChanged)
		{
			_kostenposition = value;
			if (value == null)
			{
				_kostenpositionId = 0;
			}
			else
			{
				_kostenpositionId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kostenposition");
			}
		}

		#endregion Kostenposition

		#region Other

		public static bool BaseObjectEquals(EMVerknuepfungKostenposition x, EMVerknuepfungKostenposition y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(EMVerknuepfungKostenposition x, EMVerknuepfungKostenposition y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			// Equal when both ids match. A reference and a bare id are equal when the numbers
			// agree.
			return (ignoreProperty != null && ignoreProperty("EinheitverknuepfungId") || x.EinheitverknuepfungId == y.EinheitverknuepfungId) && (ignoreProperty != null && ignoreProperty("KostenpositionId") || x.KostenpositionId == y.KostenpositionId);
		}

		#endregion Other
	}
}
