using System;
using Vallalia.Rechnungswesen;
using System.ComponentModel;
using Vallalia;

namespace DrariRia {
	/// <summary>
	/// Each reference (parent, revenue accounts, cost centre, cost unit, tax key) is held both as
	/// an object and as a bare ID, so the ID can be known before the object is loaded.
	/// </summary>
	[Serializable()]
	public class FakturaArtikelgruppe : BaseObject {
	#region Felder

		/// <summary>Parent der Artikelgruppe.</summary>
		private FakturaArtikelgruppe _parent;
		/// <summary>Nummer der Artikelgruppe.</summary>
		private string _nummer;
		/// <summary>Bezeichnung der Artikelgruppe.</summary>
		private string _bezeichnung;
		/// <summary>Erlöskonto für Inlandsumsätze.</summary>
		private Sachkonto _erloeskontoInland;
		/// <summary>Erlöskonto für EU-Umsätze.</summary>
		private Sachkonto _erloeskontoEG;
		/// <summary>Erlöskonto für Umsätze außerhalb der EU.</summary>
		private Sachkonto _erloeskontoAusland;
		/// <summary>Kostenstelle für Umsätze aus dieser Artikelgruppe.</summary>
		private Kostenstelle _kostenstelle;
		/// <summary>Kostenträger für Umsätze aus dieser Artikelgruppe.</summary>
		private Kostenstelle _kostentraeger;
		/// <summary>Steuerschlüssel.</summary>
		private Steuerschluessel _steuerschluessel;

		/// <summary>Lokales Merkfeld für eagarloading.</summary>
		private bool _parentLoaded;
		/// <summary>Lokales Merkmal für eagarloading: ID des Parent.</summary>
		private long _parentId;
		/// <summary>Lokales Merkfeld für eagarloading.</summary>
		private bool _erloeskontoInlandLoaded;
		/// <summary>Lokales Merkmal für eagarloading: ID des ErloeskontoInland.</summary>
		private long _erloeskontoInlandId;
		/// <summary>Lokales Merkfeld für eagarloading.</summary>
		private bool _erloeskontoEGLoaded;
		/// <summary>Lokales Merkmal für eagarloading: ID des ErloeskontoEG.</summary>
		private long _erloeskontoEGId;
		/// <summary>Lokales Merkfeld für eagarloading.</summary>
		private bool _erloeskontoAuslandLoaded;
		/// <summary>Lokales Merkmal für eagarloading: ID des ErloeskontoAusland.</summary>
		private long _erloeskontoAuslandId;
		/// <summary>Lokales Merkfeld für eagarloading.</summary>
		private bool _kostenstelleLoaded;
		/// <summary>Lokales Merkmal für eagarloading: ID des Kostenstelle.</summary>
		private long _kostenstelleId;
		/// <summary>Lokales Merkfeld für eagarloading.</summary>
		private bool _kostentraegerLoaded;
		/// <summary>Lokales Merkmal für eagarloading: ID des Kostentraeger.</summary>
		private long _kostentraegerId;
		/// <summary>Lokales Merkfeld für eagarloading.</summary>
		private bool _steuerschluesselLoaded;
		/// <summary>Lokales Merkmal für eagarloading: ID des Steuerschluessel.</summary>
		private long _steuerschluesselId;
		#endregion Felder

		#region Konstruktoren

		public FakturaArtikelgruppe() : base() {
		}
		#endregion Konstruktoren

		#region Eigenschaften

		/// <summary>Parent der Artikelgruppe.</summary>
		[DefaultValue(null)]
		public virtual FakturaArtikelgruppe Parent {
			get { return _parent; }
			set {
				// Compares references, not values, so assigning a different instance with the same
				// Id still counts as a change and marks the object changed.
				if (!object.ReferenceEquals(_parent, value)) {
					_parent = value;
					Changed = true;
					// Keeps the ID field in step with the object; null maps to 0, which the rest
					// of the class treats as "no parent".
					ParentId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Parent"));
				}
			}
		}
		/// <summary>Nummer der Artikelgruppe.</summary>
		public virtual string Nummer {
			get { return this._nummer; }
			set {
				if (this._nummer != value) {
					this._nummer = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Nummer"));
				}
			}
		}
		/// <summary>Bezeichnung der Artikelgruppe.</summary>
		public virtual string Bezeichnung {
			get { return this._bezeichnung; }
			set {
				if (this._bezeichnung != value) {
					this._bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
		/// <summary>Erlöskonto für Inlandsumsätze.</summary>
		[DefaultValue(null)]
		public virtual Sachkonto ErloeskontoInland {
			get { return _erloeskontoInland; }
			set {
				if (!object.ReferenceEquals(_erloeskontoInland, value)) {
					_erloeskontoInland = value;
					Changed = true;
					ErloeskontoInlandId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoInland"));
				}
			}
		}
		/// <summary>Erlöskonto für EU-Umsätze.</summary>
		[DefaultValue(null)]
		public virtual Sachkonto ErloeskontoEG {
			get { return _erloeskontoEG; }
			set {
				if (!object.ReferenceEquals(_erloeskontoEG, value)) {
					_erloeskontoEG = value;
					Changed = true;
					ErloeskontoEGId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoEG"));
				}
			}
		}
		/// <summary>Erlöskonto für Umsätze außerhalb der EU.</summary>
		[DefaultValue(null)]
		public virtual Sachkonto ErloeskontoAusland {
			get { return _erloeskontoAusland; }
			set {
				if (!object.ReferenceEquals(_erloeskontoAusland, value)) {
					_erloeskontoAusland = value;
					Changed = true;
					ErloeskontoAuslandId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoAusland"));
				}
			}
		}
		/// <summary>Kostenstelle für Umsätze aus dieser Artikelgruppe.</summary>
		[DefaultValue(null)]
		public virtual Kostenstelle Kostenstelle {
			get { return _kostenstelle; }
			set {
				if (!object.ReferenceEquals(_kostenstelle, value)) {
					_kostenstelle = value;
					Changed = true;
					KostenstelleId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostenstelle"));
				}
			}
		}
		/// <summary>Kostenträger für Umsätze aus dieser Artikelgruppe.</summary>
		[DefaultValue(null)]
		public virtual Kostenstelle Kostentraeger {
			get { return _kostentraeger; }
			set {
				if (!object.ReferenceEquals(_kostentraeger, value)) {
					_kostentraeger = value;
					Changed = true;
					KostentraegerId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostentraeger"));
				}
			}
		}
		/// <summary>Steuerschlüssel.</summary>
		[DefaultValue(null)]
		public virtual Steuerschluessel Steuerschluessel {
			get { return _steuerschluessel; }
			set {
				if (!object.ReferenceEquals(_steuerschluessel, value)) {
					_steuerschluessel = value;
					Changed = true;
					SteuerschluesselId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuerschluessel"));
				}
			}
		}

		/// <summary>Liefert oder setzt einen Wert, der anzeigt, ob der Parent des Objektes geladen ist.</summary>
		[Browsable(false)]
		public bool ParentLoaded {
			get { return _parentLoaded; }
			protected internal set { _parentLoaded = value; }
		}
		/// <summary>Liefert oder setzt die ID des Parent.</summary>
		public long ParentId {
			// Once the object is loaded its Id wins over the stored field, so the two can never
			// disagree when read.
			get {
				if (this.Parent == null)
					return this._parentId;
				else
					return this.Parent.Id;
			}
			set {
				if (this._parentId != value) {
					_parentId = value;
					Changed = true;
					// Setting an ID that no longer matches the loaded object drops that object and
					// clears the loaded flag, so it is fetched again for the new ID.
					if (_parent != null && _parent.Id != value) {
						Parent = null;
						_parentLoaded = false;
						// Parent = null above routes through the Parent setter, which writes
						// ParentId back to 0; this line restores the requested ID afterwards.
						_parentId = value;
					}
				}
			}
		}
		/// <summary>Setzt den Parent des Objektes und optional auch das Flag ParentLoaded.</summary>
		/// <param name="value">Der neue Wert des Parent.</param>
		/// <param name="raisePropertyChanged">Falls true, wird das PropertyChanged-Ereignis ausgelöst.</param>
		protected internal void SetParent(FakturaArtikelgruppe value, bool raisePropertyChanged) {
			_parent = value;
			if (value == null) {
				_parentId = 0;
			}
			else {
				_parentId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
			}
		}
		/// <summary>Liefert oder setzt einen Wert, der anzeigt, ob der ErloeskontoInland des Objektes geladen ist.</summary>
		[Browsable(false)]
		public bool ErloeskontoInlandLoaded {
			get { return _erloeskontoInlandLoaded; }
			protected internal set { _erloeskontoInlandLoaded = value; }
		}
		/// <summary>Liefert oder setzt die ID des ErloeskontoInland.</summary>
		public long ErloeskontoInlandId {
			get {
				if (this.ErloeskontoInland == null)
					return this._erloeskontoInlandId;
				else
					return this.ErloeskontoInland.Id;
			}
			set {
				if (this._erloeskontoInlandId != value) {
					_erloeskontoInlandId = value;
					Changed = true;
					// Same pattern as ParentId: a mismatching loaded account is dropped and the ID
					// restored after the setter has reset it to 0.
					if (_erloeskontoInland != null && _erloeskontoInland.Id != value) {
						ErloeskontoInland = null;
						_erloeskontoInlandLoaded = false;
						_erloeskontoInlandId = value;
					}
				}
			}
		}
		/// <summary>Setzt den ErloeskontoInland des Objektes und optional auch das Flag ErloeskontoInlandLoaded.</summary>
		/// <param name="value">Der neue Wert des ErloeskontoInland.</param>
		/// <param name="raisePropertyChanged">Falls true, wird das PropertyChanged-Ereignis ausgelöst.</param>
		protected internal void SetErloeskontoInland(Sachkonto value, bool raisePropertyChanged) {
			_erloeskontoInland = value;
			if (value == null) {
				_erloeskontoInlandId = 0;
			}
			else {
				_erloeskontoInlandId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoInland"));
			}
		}
		/// <summary>Liefert oder setzt einen Wert, der anzeigt, ob der ErloeskontoEG des Objektes geladen ist.</summary>
		[Browsable(false)]
		public bool ErloeskontoEGLoaded {
			get { return _erloeskontoEGLoaded; }
			protected internal set { _erloeskontoEGLoaded = value; }
		}
		/// <summary>Liefert oder setzt die ID des ErloeskontoEG.</summary>
		public long ErloeskontoEGId {
			get {
				if (this.ErloeskontoEG == null)
					return this._erloeskontoEGId;
				else
					return this.ErloeskontoEG.Id;
			}
			set {
				if (this._erloeskontoEGId != value) {
					_erloeskontoEGId = value;
					Changed = true;
					// Same pattern as ParentId: a mismatching loaded account is dropped and the ID
					// restored after the setter has reset it to 0.
					if (_erloeskontoEG != null && _erloeskontoEG.Id != value) {
						ErloeskontoEG = null;
						_erloeskontoEGLoaded = false;
						_erloeskontoEGId = value;
					}
				}
			}
		}
		/// <summary>Setzt den ErloeskontoEG des Objektes und optional auch das Flag ErloeskontoEGLoaded.</summary>
		/// <param name="value">Der neue Wert des ErloeskontoEG.</param>
		/// <param name="raisePropertyChanged">Falls true, wird das PropertyChanged-Ereignis ausgelöst.</param>
		protected internal void SetErloeskontoEG(Sachkonto value, bool raisePropertyChanged) {
			_erloeskontoEG = value;
			if (value == null) {
				_erloeskontoEGId = 0;
			}
			else {
				_erloeskontoEGId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoEG"));
			}
		}
		/// <summary>Liefert oder setzt einen Wert, der anzeigt, ob der ErloeskontoAusland des Objektes geladen ist.</summary>
		[Browsable(false)]
		public bool ErloeskontoAuslandLoaded {
			get { return _erloeskontoAuslandLoaded; }
			protected internal set { _erloeskontoAuslandLoaded = value; }
		}
		/// <summary>Liefert oder setzt die ID des ErloeskontoAusland.</summary>
		public long ErloeskontoAuslandId {
			get {
				if (this.ErloeskontoAusland == null)
					return this._erloeskontoAuslandId;
				else
					return this.ErloeskontoAusland.Id;
			}
			set {
				if (this._erloeskontoAuslandId != value) {
					_erloeskontoAuslandId = value;
					Changed = true;
					// Same pattern as ParentId: a mismatching loaded account is dropped and the ID
					// restored after the setter has reset it to 0.
					if (_erloeskontoAusland != null && _erloeskontoAusland.Id != value) {
						ErloeskontoAusland = null;
						_erloeskontoAuslandLoaded = false;
						_erloeskontoAuslandId = value;
					}
				}
			}
		}
		/// <summary>Setzt den ErloeskontoAusland des Objektes und optional auch das Flag ErloeskontoAuslandLoaded.</summary>
		/// <param name="value">Der neue Wert des ErloeskontoAusland.</param>
		/// <param name="raisePropertyChanged">Falls true, wird das PropertyChanged-Ereignis ausgelöst.</param>
		protected internal void SetErloeskontoAusland(Sachkonto value, bool raisePropertyChanged) {
			_erloeskontoAusland = value;
			if (value == null) {
				_erloeskontoAuslandId = 0;
			}
			else {
				_erloeskontoAuslandId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoAusland"));
			}
		}
		/// <summary>Liefert oder setzt einen Wert, der anzeigt, ob der Kostenstelle des Objektes geladen ist.</summary>
		[Browsable(false)]
		public bool KostenstelleLoaded {
			get { return _kostenstelleLoaded; }
			protected internal set { _kostenstelleLoaded = value; }
		}
		/// <summary>Liefert oder setzt die ID des Kostenstelle.</summary>
		public long KostenstelleId {
			get {
				if (this.Kostenstelle == null)
					return this._kostenstelleId;
				else
					return this.Kostenstelle.Id;
			}
			set {
				if (this._kostenstelleId != value) {
					_kostenstelleId = value;
					Changed = true;
					// Same pattern as ParentId: a mismatching loaded cost centre is dropped and
					// the ID restored after the setter has reset it to 0.
					if (_kostenstelle != null && _kostenstelle.Id != value) {
						Kostenstelle = null;
						_kostenstelleLoaded = false;
						_kostenstelleId = value;
					}
				}
			}
		}
		/// <summary>Setzt den Kostenstelle des Objektes und optional auch das Flag KostenstelleLoaded.</summary>
		/// <param name="value">Der neue Wert des Kostenstelle.</param>
		/// <param name="raisePropertyChanged">Falls true, wird das PropertyChanged-Ereignis ausgelöst.</param>
		protected internal void SetKostenstelle(Kostenstelle value, bool raisePropertyChanged) {
			_kostenstelle = value;
			if (value == null) {
				_kostenstelleId = 0;
			}
			else {
				_kostenstelleId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
			}
		}
		/// <summary>Liefert oder setzt einen Wert, der anzeigt, ob der Kostentraeger des Objektes geladen ist.</summary>
		[Browsable(false)]
		public bool KostentraegerLoaded {
			get { return _kostentraegerLoaded; }
			protected internal set { _kostentraegerLoaded = value; }
		}
		/// <summary>Liefert oder setzt die ID des Kostentraeger.</summary>
		public long KostentraegerId {
			get {
				if (this.Kostentraeger == null)
					return this._kostentraegerId;
				else
					return this.Kostentraeger.Id;
			}
			set {
				if (this._kostentraegerId != value) {
					_kostentraegerId = value;
					Changed = true;
					// Same pattern as ParentId: a mismatching loaded cost unit is dropped and the
					// ID restored after the setter has reset it to 0.
					if (_kostentraeger != null && _kostentraeger.Id != value) {
						Kostentraeger = null;
						_kostentraegerLoaded = false;
						_kostentraegerId = value;
					}
				}
			}
		}
		/// <summary>Setzt den Kostentraeger des Objektes und optional auch das Flag KostentraegerLoaded.</summary>
		/// <param name="value">Der neue Wert des Kostentraeger.</param>
		/// <param name="raisePropertyChanged">Falls true, wird das PropertyChanged-Ereignis ausgelöst.</param>
		protected internal void SetKostentraeger(Kostenstelle value, bool raisePropertyChanged) {
			_kostentraeger = value;
			if (value == null) {
				_kostentraegerId = 0;
			}
			else {
				_kostentraegerId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger"));
			}
		}
		/// <summary>Liefert oder setzt einen Wert, der anzeigt, ob der Steuerschluessel des Objektes geladen ist.</summary>
		[Browsable(false)]
		public bool SteuerschluesselLoaded {
			get { return _steuerschluesselLoaded; }
			protected internal set { _steuerschluesselLoaded = value; }
		}
		/// <summary>Liefert oder setzt die ID des Steuerschluessel.</summary>
		public long SteuerschluesselId {
			get {
				if (this.Steuerschluessel == null)
					return this._steuerschluesselId;
				else
					return this.Steuerschluessel.Id;
			}
			set {
				if (this._steuerschluesselId != value) {
					_steuerschluesselId = value;
					Changed = true;
					// Same pattern as ParentId: a mismatching loaded tax key is dropped and the ID
					// restored after the setter has reset it to 0.
					if (_steuerschluessel != null && _steuerschluessel.Id != value) {
						Steuerschluessel = null;
						_steuerschluesselLoaded = false;
						_steuerschluesselId = value;
					}
				}
			}
		}
		/// <summary>Setzt den Steuerschluessel des Objektes und optional auch das Flag SteuerschluesselLoaded.</summary>
		/// <param name="value">Der neue Wert des Steuerschluessel.</param>
		/// <param name="raisePropertyChanged">Falls true, wird das PropertyChanged-Ereignis ausgelöst.</param>
		protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged) {
			_steuerschluessel = value;
			if (value == null) {
				_steuerschluesselId = 0;
			}
			else {
				_steuerschluesselId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
			}
		}
#endregion Eigenschaften
		/// <summary>
		/// Compares content by IDs rather than loaded objects, so two groups match even if only one
		/// has its references loaded; the group's own Id is not compared. Null arguments throw.
		/// </summary>
		public static bool BaseObjectEquals(FakturaArtikelgruppe x, FakturaArtikelgruppe y) {
			if (x == null) {
				throw new ArgumentNullException("x");
			}
			if (y == null) {
				throw new ArgumentNullException("y");
			}
			return (x.ParentId == y.ParentId)
				&& (x.Nummer == y.Nummer)
				&& (x.Bezeichnung == y.Bezeichnung)
				&& (x.ErloeskontoInlandId == y.ErloeskontoInlandId)
				&& (x.ErloeskontoEGId == y.ErloeskontoEGId)
				&& (x.ErloeskontoAuslandId == y.ErloeskontoAuslandId)
				&& (x.KostenstelleId == y.KostenstelleId)
				&& (x.KostentraegerId == y.KostentraegerId)
				&& (x.SteuerschluesselId == y.SteuerschluesselId)
				;
		}
	}	//class
}	//namespace
