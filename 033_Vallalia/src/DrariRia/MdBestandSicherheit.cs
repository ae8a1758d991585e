/*
 * Holds one security record attached to a MdBestandBase: its kind, validity dates, an optional
 * guarantor Person, property record or fixed-deposit bank account, and an amount. Each setter
 * stores a value only when it differs, sets Changed and raises a change notification. Each
 * reference is kept twice, as a loaded object and as a long id. The object setter writes the id
 * through the id setter, and the id setter drops a loaded object whose Id no longer matches, while
 * the Set... methods assign object and id directly. BaseObjectEquals compares the stored ids and
 * values, and GetColumnError validates the two dates.
 */
using System;
using Vallalia;

namespace DrariRia {
	[Serializable()]
	public class MdBestandSicherheit : BaseObject {
		private MdBestandBase _bestandBase;
		private MdBestandArtSicherheit _art;
		private System.DateTime _datumAb;
		private System.DateTime _datumBis;
		private Person _buergschaftPerson;
		private MdBestandGrundstueck _grundstueck;
		private Bankverbindung _festgeldBankverbindung;
		private decimal _betrag;
		/// <summary>
		/// The ...Loaded flags change only through their public properties and in the id setters,
		/// which reset a flag to false when they drop a mismatching object.
		/// </summary>
		private bool _bestandBaseLoaded;
		private long _bestandBaseId;
		private bool _buergschaftPersonLoaded;
		private long _buergschaftPersonId;
		private bool _grundstueckLoaded;
		private long _grundstueckId;
		private bool _festgeldBankverbindungLoaded;
		private long _festgeldBankverbindungId;
		
		public MdBestandSicherheit() {
		}
		
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual MdBestandBase BestandBase {
			get {
				return _bestandBase;
			}
			set {
				// The field is assigned before the id is written, so the BestandBaseId setter
				// finds an object whose Id matches and keeps it; a null value writes id 0.
				if ((_bestandBase != value)) {
					_bestandBase = value;
					Changed = true;
					this.BestandBaseId = ((value == null) 
								? 0L
								: value.Id);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BestandBase"));
				}
			}
		}
		
		[Vallalia.ComponentModel.Required(true)]
		public virtual MdBestandArtSicherheit Art {
			get {
				return _art;
			}
			set {
				if ((_art != value)) {
					_art = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Art"));
				}
			}
		}
		
		[Vallalia.ComponentModel.Required(true)]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime DatumAb {
			get {
				return _datumAb;
			}
			set {
				if ((_datumAb != value)) {
					_datumAb = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DatumAb"));
				}
			}
		}
		
		[Vallalia.ComponentModel.Required(true)]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime DatumBis {
			get {
				return _datumBis;
			}
			set {
				if ((_datumBis != value)) {
					_datumBis = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DatumBis"));
				}
			}
		}
		
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Person BuergschaftPerson {
			get {
				return _buergschaftPerson;
			}
			set {
				if ((_buergschaftPerson != value)) {
					_buergschaftPerson = value;
					Changed = true;
					this.BuergschaftPersonId = ((value == null) 
								? 0L
								: value.Id);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BuergschaftPerson"));
				}
			}
		}
		
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual MdBestandGrundstueck Grundstueck {
			get {
				return _grundstueck;
			}
			set {
				if ((_grundstueck != value)) {
					_grundstueck = value;
					Changed = true;
					this.GrundstueckId = ((value == null) 
								? 0L
								: value.Id);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Grundstueck"));
				}
			}
		}
		
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Bankverbindung FestgeldBankverbindung {
			get {
				return _festgeldBankverbindung;
			}
			set {
				if ((_festgeldBankverbindung != value)) {
					_festgeldBankverbindung = value;
					Changed = true;
					this.FestgeldBankverbindungId = ((value == null) 
								? 0L
								: value.Id);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FestgeldBankverbindung"));
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Betrag {
			get {
				return _betrag;
			}
			set {
				if ((_betrag != value)) {
					_betrag = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Betrag"));
				}
			}
		}
		
		#region ZR Methoden und Eigenschaften
		
		[System.ComponentModel.Browsable(false)]
		public bool BestandBaseLoaded {
			get {
				return _bestandBaseLoaded;
			}
			set {
				_bestandBaseLoaded = value;
			}
		}
		
		/// <summary>
		/// Gibt die Id der referierten <see cref="BestandBase" />-Entität zurück.
		/// </summary>
		public virtual long BestandBaseId {
			get {
				// Prefers the loaded object's Id and falls back to the stored id only when no
				// object is loaded.
				return this.BestandBase?.Id ?? _bestandBaseId;
			}
			set {
				// The check is against the stored field, not the getter's result; an equal id
				// returns without a notification and without setting Changed.
				if ((_bestandBaseId == value)) {
					return;
				}
				// Zuerst die Id setzen
				_bestandBaseId = value;
				OnPropertyChanged("BestandBaseId");
				Changed = true;
				// Wenn Id nicht mehr zum Objekt passt, dann Objekt löschen
				if ((_bestandBase != null) && (_bestandBase.Id != value)) {
					// Setter benutzen, um ggf. abgeleitete Funktionalität auszulösen
					this.BestandBase = null;
					// Und Ladezustand aktualisieren
					_bestandBaseLoaded = false;
					// Wir müssen hier nochmal die Id setzen, da der alte Wert eben noch
					// die alte Id war, oder ?
					_bestandBaseId = value;
					// Traced with a loaded object of Id 5 and value 7: the field becomes 7, then
					// BestandBase = null runs the object setter, which writes id 0 back through
					// this setter. The field must therefore be set to 7 again here and the change
					// raised once more. The getter then returns 7 because no object is loaded.
					OnPropertyChanged("BestandBaseId");
				}
			}
		}
		
		/// <summary>
		/// Assigns object and id together without setting Changed or raising BestandBaseId, and
		/// leaves BestandBaseLoaded as it is; only the BestandBase notification is optional.
		/// </summary>
		protected internal void SetBestandBase(MdBestandBase value, bool raisePropertyChanged) {
			_bestandBase = value;
			if ((value == null)) {
				_bestandBaseId = 0L;
			}
			else {
				_bestandBaseId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("BestandBase");
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public bool BuergschaftPersonLoaded {
			get {
				return _buergschaftPersonLoaded;
			}
			set {
				_buergschaftPersonLoaded = value;
			}
		}
		
		/// <summary>
		/// Gibt die Id der referierten <see cref="BuergschaftPerson" />-Entität zurück.
		/// </summary>
		public virtual long BuergschaftPersonId {
			get {
				return this.BuergschaftPerson?.Id ?? _buergschaftPersonId;
			}
			set {
				if ((_buergschaftPersonId == value)) {
					return;
				}
				// Zuerst die Id setzen
				_buergschaftPersonId = value;
				OnPropertyChanged("BuergschaftPersonId");
				Changed = true;
				// Wenn Id nicht mehr zum Objekt passt, dann Objekt löschen
				if ((_buergschaftPerson != null) && (_buergschaftPerson.Id != value)) {
					// Setter benutzen, um ggf. abgeleitete Funktionalität auszulösen
					this.BuergschaftPerson = null;
					// Und Ladezustand aktualisieren
					_buergschaftPersonLoaded = false;
					// Wir müssen hier nochmal die Id setzen, da der alte Wert eben noch
					// die alte Id war, oder ?
					_buergschaftPersonId = value;
					// Same sequence as for BestandBaseId: clearing the mismatching Person briefly
					// wrote 0 through this setter, so the requested id is restored here.
					OnPropertyChanged("BuergschaftPersonId");
				}
			}
		}
		
		/// <summary>
		/// Direct assignment for the guarantor, with id 0 for null and no Changed flag.
		/// </summary>
		protected internal void SetBuergschaftPerson(Person value, bool raisePropertyChanged) {
			_buergschaftPerson = value;
			if ((value == null)) {
				_buergschaftPersonId = 0L;
			}
			else {
				_buergschaftPersonId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("BuergschaftPerson");
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public bool GrundstueckLoaded {
			get {
				return _grundstueckLoaded;
			}
			set {
				_grundstueckLoaded = value;
			}
		}
		
		/// <summary>
		/// Gibt die Id der referierten <see cref="Grundstueck" />-Entität zurück.
		/// </summary>
		public virtual long GrundstueckId {
			get {
				return this.Grundstueck?.Id ?? _grundstueckId;
			}
			set {
				if ((_grundstueckId == value)) {
					return;
				}
				// Zuerst die Id setzen
				_grundstueckId = value;
				OnPropertyChanged("GrundstueckId");
				Changed = true;
				// Wenn Id nicht mehr zum Objekt passt, dann Objekt löschen
				if ((_grundstueck != null) && (_grundstueck.Id != value)) {
					// Setter benutzen, um ggf. abgeleitete Funktionalität auszulösen
					this.Grundstueck = null;
					// Und Ladezustand aktualisieren
					_grundstueckLoaded = false;
					// Wir müssen hier nochmal die Id setzen, da der alte Wert eben noch
					// die alte Id war, oder ?
					_grundstueckId = value;
					// Restores the requested id after clearing the property object through its
					// setter wrote 0.
					OnPropertyChanged("GrundstueckId");
				}
			}
		}
		
		/// <summary>
		/// Direct assignment for the property record, with id 0 for null.
		/// </summary>
		protected internal void SetGrundstueck(MdBestandGrundstueck value, bool raisePropertyChanged) {
			_grundstueck = value;
			if ((value == null)) {
				_grundstueckId = 0L;
			}
			else {
				_grundstueckId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Grundstueck");
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public bool FestgeldBankverbindungLoaded {
			get {
				return _festgeldBankverbindungLoaded;
			}
			set {
				_festgeldBankverbindungLoaded = value;
			}
		}
		
		/// <summary>
		/// Gibt die Id der referierten <see cref="FestgeldBankverbindung" />-Entität zurück.
		/// </summary>
		public virtual long FestgeldBankverbindungId {
			get {
				return this.FestgeldBankverbindung?.Id ?? _festgeldBankverbindungId;
			}
			set {
				if ((_festgeldBankverbindungId == value)) {
					return;
				}
				// Zuerst die Id setzen
				_festgeldBankverbindungId = value;
				OnPropertyChanged("FestgeldBankverbindungId");
				Changed = true;
				// Wenn Id nicht mehr zum Objekt passt, dann Objekt löschen
				if ((_festgeldBankverbindung != null) && (_festgeldBankverbindung.Id != value)) {
					// Setter benutzen, um ggf. abgeleitete Funktionalität auszulösen
					this.FestgeldBankverbindung = null;
					// Und Ladezustand aktualisieren
					_festgeldBankverbindungLoaded = false;
					// Wir müssen hier nochmal die Id setzen, da der alte Wert eben noch
					// die alte Id war, oder ?
					_festgeldBankverbindungId = value;
					// Restores the requested id after clearing the bank account object through its
					// setter wrote 0.
					OnPropertyChanged("FestgeldBankverbindungId");
				}
			}
		}
		
		/// <summary>
		/// Direct assignment for the bank account, with id 0 for null and no Changed flag.
		/// </summary>
		protected internal void SetFestgeldBankverbindung(Bankverbindung value, bool raisePropertyChanged) {
			_festgeldBankverbindung = value;
			if ((value == null)) {
				_festgeldBankverbindungId = 0L;
			}
			else {
				_festgeldBankverbindungId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("FestgeldBankverbindung");
			}
		}

		/// <summary>
		/// Shorthand that compares every listed property, with no ignore predicate.
		/// </summary>
		public static bool BaseObjectEquals(MdBestandSicherheit x, MdBestandSicherheit y) {
			return BaseObjectEquals(x: x, y: y, treatNullAndEmptyArrayAsEqual: true, ignoreProperty: null);
		}
		
		/// <summary>
		/// If x == y holds, the result is true at once; otherwise a null on either side gives
		/// false. The properties are then checked in order, and the first mismatch not named by
		/// ignoreProperty gives false. References are compared through their ids, so records
		/// pointing at different instances with the same Id are equal, and a reference held only as
		/// an id counts like a loaded one. Betrag compares decimal values, so 100.0 equals 100.00.
		/// </summary>
		public static bool BaseObjectEquals(MdBestandSicherheit x, MdBestandSicherheit y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if ((x == y)) {
				return true;
			}
			else if (((x == null) 
						|| (y == null))) {
				return false;
			}
			if ((((ignoreProperty != null) 
							&& ignoreProperty("BestandBaseId")) 
						|| (x.BestandBaseId == y.BestandBaseId))) {
				if ((((ignoreProperty != null) 
								&& ignoreProperty("Art")) 
							|| (x.Art == y.Art))) {
					if ((((ignoreProperty != null) 
									&& ignoreProperty("DatumAb")) 
								|| (x.DatumAb == y.DatumAb))) {
						if ((((ignoreProperty != null) 
										&& ignoreProperty("DatumBis")) 
									|| (x.DatumBis == y.DatumBis))) {
							if ((((ignoreProperty != null) 
											&& ignoreProperty("BuergschaftPersonId")) 
										|| (x.BuergschaftPersonId == y.BuergschaftPersonId))) {
								if ((((ignoreProperty != null) 
												&& ignoreProperty("GrundstueckId")) 
											|| (x.GrundstueckId == y.GrundstueckId))) {
									if ((((ignoreProperty != null) 
													&& ignoreProperty("FestgeldBankverbindungId")) 
												|| (x.FestgeldBankverbindungId == y.FestgeldBankverbindungId))) {
										if ((((ignoreProperty != null) 
														&& ignoreProperty("Betrag")) 
													|| (x.Betrag == y.Betrag))) {
											return true;
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
		
		#endregion
		
		/// <summary>
		/// Joins the messages for DatumAb and DatumBis, each on its own line, read through the
		/// IDataErrorInfo indexer. The final Trim drops the last line break, so an object with no
		/// problems yields an empty string.
		/// </summary>
		public override string Error {
			get {
				System.Text.StringBuilder error = new System.Text.StringBuilder();
				foreach (string name in new string[] {
					"DatumAb",
					"DatumBis"}) {
					string msg = ((System.ComponentModel.IDataErrorInfo)this)[name];
					if ((!string.IsNullOrEmpty(msg))) {
						error.AppendLine(msg);
					}
				}
				return error.ToString().Trim();
			}
		}

		/// <summary>
		/// Any other column name, and any date that passes, yields an empty string.
		/// </summary>
		protected override string GetColumnError(string columnName) {
			switch (columnName) {
				case "DatumAb":
					// MinValue, the default of an unset DateTime, and MaxValue both count as
					// missing here.
					if (this.DatumAb == DateTime.MinValue || this.DatumAb == DateTime.MaxValue)
					{
						return "Angabe \"Datum Ab\" fehlt.";
					}
					// Reached only once DatumAb is set. If DatumBis is still unset (MinValue), any
					// set DatumAb is larger, so DatumAb reports this message while DatumBis
					// reports its own missing message. Equal dates pass.
					if (DatumAb >DatumBis)
					{
						return "\"Datum Ab\" kann nicht größer als \"Datum Bis\" sein.";
					}
					break;

				case "DatumBis":
					// Only MinValue counts as missing for DatumBis; MaxValue is accepted and then
					// never trips the DatumAb ordering check.
					if (this.DatumBis == DateTime.MinValue)
					{
						return "Angabe \"Datum Bis\" fehlt.";
					}
					break;
 			}

			return string.Empty;
		}
	}
}
