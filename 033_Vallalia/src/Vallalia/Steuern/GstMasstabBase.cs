using System;
using Vallalia.ComponentModel;
using Vallalia.Steuern;
using Vallalia.Steuern.Buha;

namespace Vallalia.Steuern
{
	/// <summary>
	/// Stellt die Basis für die Geschäftsobjektklasse <c>GstMasstab</c> dar. 
	/// </summary>
	[Serializable]
	public class GstMasstabBase
		: BaseObject
	{
		
		#region Private Member
		
		private GstZerlegungBase _zerlegung;
		
		private GstZerlegungMass _zerlegungsart;
		
		private decimal _betrag;
		
		private decimal _gewichtung;
		
		private int _orderKennung;
		
		private Guid _guid;
		
		private bool _zerlegungLoaded;
		
		private long _zerlegungId;
		
		#endregion
		
		#region Constructors

		/// <summary>
		/// Erzeugt einen neue Instanz von <c>GstMasstabBase</c>.
		/// </summary>
		public GstMasstabBase(){}
		
		#endregion
		
		#region Public Properties

		/// <summary>
		/// Ruft die Eigenschaft <c>Zerlegung</c> des Geschäftsobjektes 
		/// <c>GstMasstab</c> ab oder legt diese fest.
		/// </summary>
		[Required(true)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual GstZerlegungBase Zerlegung
		{
			get {
				return _zerlegung;
			}
			set {
				// Comparison is by reference, so reassigning another instance with the same Id
				// still marks the entry as changed.
				if (!object.ReferenceEquals(_zerlegung, value))
				{
					// The field must be set before ZerlegungId below, otherwise the Id setter
					// would see the old object with a different Id and drop the reference again.
					_zerlegung = value;
					Changed = true;
					// A null reference stores Id 0; with the new object already in place the Id
					// setter sees matching Ids and keeps it.
					ZerlegungId = value != null ? value.Id : 0L;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zerlegung"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>Zerlegungsart</c> des Geschäftsobjektes 
		/// <c>GstMasstab</c> ab oder legt diese fest.
		/// </summary>
		public virtual GstZerlegungMass Zerlegungsart
		{
			get {
				return _zerlegungsart;
			}
			set {
				if (_zerlegungsart != value)
				{
					_zerlegungsart = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zerlegungsart"));
				}
			}
		}

		/// <summary>
		/// Ruft die Eigenschaft <c>Betrag</c> des Geschäftsobjektes 
		/// <c>GstMasstab</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Betrag
		{
			get {
				return _betrag;
			}
			set {
				// Decimal equality ignores scale, so 5.0 over 5.00 raises no event and does not
				// set Changed.
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Betrag"));
				}
			}
		}

		/// <summary>
		/// Ruft die Eigenschaft <c>Gewichtung</c> des Geschäftsobjektes 
		/// <c>GstMasstab</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Gewichtung
		{
			get {
				return _gewichtung;
			}
			set {
				if (_gewichtung != value)
				{
					_gewichtung = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gewichtung"));
				}
			}
		}

		/// <summary>
		/// Ruft die Eigenschaft <c>OrderKennung</c> des Geschäftsobjektes 
		/// <c>GstMasstab</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int OrderKennung
		{
			get {
				return _orderKennung;
			}
			set {
				if (_orderKennung != value)
				{
					_orderKennung = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OrderKennung"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>Guid</c> des Geschäftsobjektes 
		/// <c>GstMasstab</c> ab oder legt diese fest.
		/// </summary>
		public virtual Guid Guid
		{
			get {
				return _guid;
			}
			set {
				if (_guid != value)
				{
					_guid = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Guid"));
				}
			}
		}
		
		#endregion
		
		#region Public Methods
		
		#region "Zerlegung"

		/// <summary>
		/// Ruft ab oder legt fest, ob das zugehörige Objekt <c>GstZerlegung</c> 
		/// bereits geladen wurde.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool ZerlegungLoaded
		{
			get {
				return _zerlegungLoaded;
			}
			// Only code inside the assembly or derived classes may set the loaded flag; the Id
			// setter clears it when the loaded object no longer matches.
			protected internal set {
				_zerlegungLoaded = value;
			}
		}

		/// <summary>
		/// Ruft den Wert des Feldes <c>ZerlegungId</c> 
		/// des Geschäftsobjektes <c>GstMasstab</c> ab oder legt diesen fest.
		/// </summary>
		public long ZerlegungId
		{
			get {
				// The loaded object's Id takes precedence over the stored field whenever a
				// reference is present.
				if (Zerlegung == null)
				{
					return _zerlegungId;
				}
				return Zerlegung.Id;
			}
			set {
				if (_zerlegungId != value)
				{
					_zerlegungId = value;
					Changed = true;
					// A loaded apportionment with a different Id is dropped and marked unloaded,
					// so reference and Id always agree afterwards.
					if (_zerlegung != null && _zerlegung.Id != value)
					{
						// Clearing through the property runs the Zerlegung setter, which sets
						// ZerlegungId to 0 and overwrites the stored value.
						Zerlegung = null;
						_zerlegungLoaded = false;
						// Puts back the wanted Id after the reset to 0. Example: loaded Id 3, set
						// to 8: the field becomes 8, clearing sets it to 0, this line restores 8.
						_zerlegungId = value;
					}
				}
			}
		}
		
		/// <summary>
		/// Weist das zugehörige Objekt <c>GstZerlegung</c> zu.
		/// </summary>
		/// <param name="GstZerlegung">Instanz von <c>GstZerlegung</c>,
		/// die zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True - Event auslösen.<br/>
		/// False - Event nicht auslösen.</param>
		protected internal void SetZerlegung(GstZerlegungBase GstZerlegung, bool raisePropertyChanged)
		{
			// Assigns without a reference check and without setting Changed, so loading code can
			// attach the object without marking the entry as edited.
			_zerlegung = GstZerlegung;
			if (GstZerlegung == null)
			{
				_zerlegungId = 0L;
			}
			else
			{
				_zerlegungId = GstZerlegung.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zerlegung"));
			}
		}
		
		#endregion

		#endregion

		#region Static Methods

		/// <summary>
		/// Vergleich zweier Geschäftsobjekte, um Gleichheit festzustellen Eigenschaften mit dem Datentyp <i>Object</i> und 
		/// Eigenschaften, deren Name auf <i>Guid</i> oder <i>ByteArray</i> enden, werden nicht mit einbezogen.
		/// </summary>
		/// <param name="x">Erstes Geschäftsobjekt mit den zu vergleichenden Werten.</param>
		/// <param name="y">Zweites Geschäftsobjekt mit den zu vergleichenden Werten.</param>
		/// <returns>True - Geschäftsobjekte sind gleich<br/>
		/// False - Geschäftsobjekte sind ungleich</returns>
		public static bool BaseObjectEquals(GstMasstabBase x, GstMasstabBase y)
		{
			if (x == null)
				throw new ArgumentNullException("x");
			if (y == null)
				throw new ArgumentNullException("y");
			bool result = true;
			// The apportionment is compared by Id, so different instances with the same Id count
			// as equal.
			result = result && (x.ZerlegungId == y.ZerlegungId);
			result = result && (x.Zerlegungsart == y.Zerlegungsart);
			result = result && (x.Betrag == y.Betrag);
			result = result && (x.Gewichtung == y.Gewichtung);
			result = result && (x.OrderKennung == y.OrderKennung);
			// The Guid takes part in this comparison, so two entries with otherwise equal values
			// but different Guids are unequal.
			result = result && (x.Guid == y.Guid);
			return result;
		}
		#endregion
	}
	
}
