/*
 * Holds one dated cost entry that links an EM record to a Kostenposition and carries material and
 * labour amounts, each split into full, reduced and tax-free parts, plus a remark, two flags and a
 * share. Every property setter stores its value only when it differs, then sets the inherited
 * Changed flag and raises PropertyChanged. Each of the two references is kept twice, as a loaded
 * object and as a bare id, and the reference and id setters call each other to keep the pair
 * consistent. Loaders can use SetEM and SetKostenposition to attach objects without marking the
 * entry dirty. BaseObjectEquals compares two entries by ids and values, optionally skipping named
 * properties.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// BusinessObject für EMSonderkosten
	/// </summary>
	[Serializable]
	public class EMSonderkosten : BaseObject
	{
		#region Private Fields

		/// <summary>
		/// The loaded EM object, which may be null while only its id in _eMId is known; the EMId
		/// getter prefers this object's Id when it is present.
		/// </summary>
		private EM _eM;
		private Kostenposition _kostenposition;
		private DateTime _datumPer;
		private decimal _materialkosten;
		private decimal _materialkostenVermindert;
		private decimal _materialkostenSteuerfrei;
		private decimal _lohnkosten;
		private decimal _lohnkostenVermindert;
		private decimal _lohnkostenSteuerfrei;
		private string _bemerkung;
		private bool _wiederkehrend;
		private bool _vorgetragen;
		private decimal _anteil;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initialisiert ein neues Objekt des Typs EMSonderkosten.
		/// </summary> 
		public EMSonderkosten()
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
				// The comparison is by reference, so assigning a different instance that carries
				// the same Id still sets Changed and raises events.
				if (!ReferenceEquals(_eM, value))
				{
					_eM = value;
					Changed = true;
					// Routing the id through the EMId setter keeps _eMId in step; the nested reset
					// there does not fire, because _eM already equals value and so its Id matches.
					EMId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("EM"));
				}
			}
		}

		/// <summary> 
		/// Verweis auf Kostenposition.
		/// </summary> 
		[Required(true)]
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
					// Same pairing as for EM: with _kostenposition already assigned, the
					// KostenpositionId setter only records the new id.
					KostenpositionId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenposition"));
				}
			}
		}

		/// <summary> 
		/// Datum Sonderkosten.
		/// </summary> 
		[Required(true)]
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime DatumPer
		{
			get
			{
				return _datumPer;
			}
			set
			{
				// DateTime inequality compares ticks only, so a value that differs only in Kind
				// neither sets Changed nor raises an event.
				if (_datumPer != value)
				{
					_datumPer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumPer"));
				}
			}
		}

		/// <summary> 
		/// Materialkosten.
		/// </summary> 
		[DisplayFormat("0.")]
		public virtual decimal Materialkosten
		{
			get
			{
				return _materialkosten;
			}
			set
			{
				// Decimal comparison is by numeric value, so replacing 1.0m with 1.00m counts as
				// no change and leaves Changed untouched.
				if (_materialkosten != value)
				{
					_materialkosten = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Materialkosten"));
				}
			}
		}

		/// <summary> 
		/// Materialkosten vermindert.
		/// </summary> 
		[DisplayFormat("0.")]
		public virtual decimal MaterialkostenVermindert
		{
			get
			{
				return _materialkostenVermindert;
			}
			set
			{
				if (_materialkostenVermindert != value)
				{
					_materialkostenVermindert = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MaterialkostenVermindert"));
				}
			}
		}

		/// <summary> 
		/// Materialkosten steuerfrei.
		/// </summary> 
		[DisplayFormat("0.")]
		public virtual decimal MaterialkostenSteuerfrei
		{
			get
			{
				return _materialkostenSteuerfrei;
			}
			set
			{
				if (_materialkostenSteuerfrei != value)
				{
					_materialkostenSteuerfrei = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MaterialkostenSteuerfrei"));
				}
			}
		}

		/// <summary> 
		/// Lohnkosten.
		/// </summary> 
		[DisplayFormat("0.")]
		public virtual decimal Lohnkosten
		{
			get
			{
				return _lohnkosten;
			}
			set
			{
				if (_lohnkosten != value)
				{
					_lohnkosten = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Lohnkosten"));
				}
			}
		}

		/// <summary> 
		/// Lohnkosten vermindert.
		/// </summary> 
		[DisplayFormat("0.")]
		public virtual decimal LohnkostenVermindert
		{
			get
			{
				return _lohnkostenVermindert;
			}
			set
			{
				if (_lohnkostenVermindert != value)
				{
					_lohnkostenVermindert = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LohnkostenVermindert"));
				}
			}
		}

		/// <summary> 
		/// Lohnkosten steuerfrei.
		/// </summary> 
		[DisplayFormat("0.")]
		public virtual decimal LohnkostenSteuerfrei
		{
			get
			{
				return _lohnkostenSteuerfrei;
			}
			set
			{
				if (_lohnkostenSteuerfrei != value)
				{
					_lohnkostenSteuerfrei = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LohnkostenSteuerfrei"));
				}
			}
		}

		/// <summary> 
		/// Bemerkung.
		/// </summary> 
		public virtual string Bemerkung
		{
			get
			{
				return _bemerkung;
			}
			set
			{
				// String inequality compares contents, so null and "" count as different and
				// switching between them marks the entry changed.
				if (_bemerkung != value)
				{
					_bemerkung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
				}
			}
		}

		/// <summary> 
		/// Wiederkehrend.
		/// </summary> 
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Wiederkehrend
		{
			get
			{
				return _wiederkehrend;
			}
			set
			{
				if (_wiederkehrend != value)
				{
					_wiederkehrend = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Wiederkehrend"));
				}
			}
		}

		/// <summary> 
		/// Vorgetragen.
		/// </summary> 
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Vorgetragen
		{
			get
			{
				return _vorgetragen;
			}
			set
			{
				if (_vorgetragen != value)
				{
					_vorgetragen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorgetragen"));
				}
			}
		}

		/// <summary> 
		/// Anteil.
		/// </summary> 
		[DisplayFormat("0.")]
		public virtual decimal Anteil
		{
			get
			{
				return _anteil;
			}
			set
			{
				if (_anteil != value)
				{
					// Anteil follows the same numeric-value rule as the cost amounts; no range is
					// enforced here.
					_anteil = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Anteil"));
				}
			}
		}

		#endregion Public Properties

		#region EM

		/// <summary>
		/// Cleared by the EMId setter when it drops a mismatching object; otherwise it changes only
		/// through the public EMLoaded setter, not through SetEM.
		/// </summary>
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
				// While an object is attached, its Id wins over _eMId, so both stay readable after
				// the object's Id has been assigned elsewhere.
				return EM != null ? EM.Id : _eMId;
			}
			set
			{
				if (_eMId != value)
				{
					_eMId = value;
					OnPropertyChanged("EMId");
					Changed = true;
					// Only a directly assigned id that contradicts the attached object reaches
					// here. Example: _eM.Id is 5 and EMId is set to 7, so the object is dropped.
					if (_eM != null && _eM.Id != value)
					{
						// Going through the EM setter raises the "EM" event, but its nested EMId =
						// 0 call resets _eMId to 0, so the id must be written again afterwards.
						EM = null;
						_eMLoaded = false;
						// Restores the requested id (7 in the example) after the nested reset. The
						// result is EM null, EMId 7, EMLoaded false, and a second "EMId" event.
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
			// Changed is not set and _eMLoaded is not altered. Only "EM" is raised, and only on
			// request; no "EMId" event follows even though _eMId changes.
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
					// Mirrors the EMId logic. Kostenposition = null zeroes _kostenpositionId
					// through the nested setter call, which is why the next lines clear the loaded
					// flag and reassign the id.
					if (_kostenposition != null && _kostenposition.Id != value)
					{
						Kostenposition = null;
						_kostenpositionLoaded = false;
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
			// Same contract as SetEM: the reference and id are updated together without setting
			// Changed, and _kostenpositionLoaded is left as it is.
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

		public static bool BaseObjectEquals(EMSonderkosten x, EMSonderkosten y)
		{
			// Uses the parameterless form with the flag set to true and no property filter, so
			// every listed property is compared.
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(EMSonderkosten x, EMSonderkosten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two references to the same instance, or two nulls, are equal.
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			// The && operator binds tighter than ||, so each term reads as "ignored, or equal".
			// Ids are read through the getters, so an attached object's Id is compared rather than
			// the stored id. Example: a filter that returns true for "Bemerkung" lets two entries
			// with different remarks but otherwise equal values compare as equal.
			return (ignoreProperty != null && ignoreProperty("EMId") || x.EMId == y.EMId) && (ignoreProperty != null && ignoreProperty("KostenpositionId") || x.KostenpositionId == y.KostenpositionId) && (ignoreProperty != null && ignoreProperty("DatumPer") || x.DatumPer == y.DatumPer) && (ignoreProperty != null && ignoreProperty("Materialkosten") || x.Materialkosten == y.Materialkosten) && (ignoreProperty != null && ignoreProperty("MaterialkostenVermindert") || x.MaterialkostenVermindert == y.MaterialkostenVermindert) && (ignoreProperty != null && ignoreProperty("MaterialkostenSteuerfrei") || x.MaterialkostenSteuerfrei == y.MaterialkostenSteuerfrei) && (ignoreProperty != null && ignoreProperty("Lohnkosten") || x.Lohnkosten == y.Lohnkosten) && (ignoreProperty != null && ignoreProperty("LohnkostenVermindert") || x.LohnkostenVermindert == y.LohnkostenVermindert) && (ignoreProperty != null && ignoreProperty("LohnkostenSteuerfrei") || x.LohnkostenSteuerfrei == y.LohnkostenSteuerfrei) && (ignoreProperty != null && ignoreProperty("Bemerkung") || x.Bemerkung == y.Bemerkung) && (ignoreProperty != null && ignoreProperty("Wiederkehrend") || x.Wiederkehrend == y.Wiederkehrend) && (ignoreProperty != null && ignoreProperty("Vorgetragen") || x.Vorgetragen == y.Vorgetragen) && (ignoreProperty != null && ignoreProperty("Anteil") || x.Anteil == y.Anteil);
		}

		#endregion Other
	}
}
