/*
 * Stores a record with a required Mandant reference, an optional Parent of its own type, two
 * strings and seven more optional references: four Sachkonto, two Kostenstelle and one
 * Steuerschluessel. It tracks edits through the inherited Changed flag and PropertyChanged events.
 * Each reference is held twice, as the object field and as a long id, so the record can carry a
 * key while the object itself is null. The public reference setter writes the object and then
 * pushes its Id into the matching Id property. The Id setter drops a held object whose Id no
 * longer matches and clears its Loaded flag, the SetX methods fill both halves without marking the
 * record changed, and BaseObjectEquals compares two records field by field, using ids for
 * references.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia;

namespace DrariRia {
	[Serializable]
	public class FakturaArtikelgruppeBase : BaseObject {
		/// <summary>
		/// Object halves of the reference pairs; null means either no reference or one known only
		/// by its id in the matching long field below.
		/// </summary>
		private Mandant _mandant;
		private FakturaArtikelgruppeBase _parent;
		private string _nummer;
		private string _bezeichnung;
		private Vallalia.Rechnungswesen.Sachkonto _erloeskontoInland;
		private Vallalia.Rechnungswesen.Sachkonto _erloeskontoEG;
		private Vallalia.Rechnungswesen.Sachkonto _erloeskontoAusland;
		private Vallalia.Rechnungswesen.Sachkonto _erloeskontoDreizehnB;
		private Vallalia.Rechnungswesen.Kostenstelle _kostenstelle;
		private Vallalia.Rechnungswesen.Kostenstelle _kostentraeger;
		private Vallalia.Rechnungswesen.Steuerschluessel _steuerschluessel;
		/// <summary>
		/// Each Loaded flag and id pair belongs to one reference above; an id of 0 stands for "no
		/// reference", as every setter here writes 0 when given null.
		/// </summary>
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _parentLoaded;
		private long _parentId;
		private bool _erloeskontoInlandLoaded;
		private long _erloeskontoInlandId;
		private bool _erloeskontoEGLoaded;
		private long _erloeskontoEGId;
		private bool _erloeskontoAuslandLoaded;
		private long _erloeskontoAuslandId;
		private bool _erloeskontoDreizehnBLoaded;
		private long _erloeskontoDreizehnBId;
		private bool _kostenstelleLoaded;
		private long _kostenstelleId;
		private bool _kostentraegerLoaded;
		private long _kostentraegerId;
		private bool _steuerschluesselLoaded;
		private long _steuerschluesselId;

		public FakturaArtikelgruppeBase() {
		}

		/// <summary>
		/// Required and DefaultValue(null) are read by the property infrastructure, not by this
		/// class. The Cascade tag on Mandant differs from the SetNull tag on the account, cost and
		/// tax references.
		/// </summary>
		[Required(true)]
		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Mandant Mandant {
			get {
				return _mandant; 
			}
			set {
				// Only a different instance counts as a change; assigning another object with the
				// same Id still replaces the field and raises events.
				if (!ReferenceEquals(_mandant, value)) {
					_mandant = value;
					Changed = true;
					// The object field must be written before MandantId is set: the Id setter
					// compares the new id against _mandant.Id, and with the old object still in
					// place it would see a mismatch and clear the reference again.
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual FakturaArtikelgruppeBase Parent {
			get {
				return _parent; 
			}
			set {
				if (!ReferenceEquals(_parent, value)) {
					_parent = value;
					Changed = true;
					ParentId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
				}
			}
		}

		public virtual string Nummer {
			get {
				return _nummer; 
			}
			set {
				// The C# string operator compares by content, so assigning an equal string raises
				// no event and leaves Changed untouched; null and empty count as different.
				if (_nummer != value) {
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		public virtual string Bezeichnung {
			get {
				return _bezeichnung; 
			}
			set {
				if (_bezeichnung != value) {
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		/// <summary>
		/// These four account references share one pattern; clearing one with null writes 0 into
		/// its Id property.
		/// </summary>
		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Vallalia.Rechnungswesen.Sachkonto ErloeskontoInland {
			get {
				return _erloeskontoInland; 
			}
			set {
				if (!ReferenceEquals(_erloeskontoInland, value)) {
					_erloeskontoInland = value;
					Changed = true;
					ErloeskontoInlandId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoInland"));
				}
			}
		}

		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Vallalia.Rechnungswesen.Sachkonto ErloeskontoEG {
			get {
				return _erloeskontoEG; 
			}
			set {
				if (!ReferenceEquals(_erloeskontoEG, value)) {
					_erloeskontoEG = value;
					Changed = true;
					ErloeskontoEGId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoEG"));
				}
			}
		}

		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Vallalia.Rechnungswesen.Sachkonto ErloeskontoAusland {
			get {
				return _erloeskontoAusland; 
			}
			set {
				if (!ReferenceEquals(_erloeskontoAusland, value)) {
					_erloeskontoAusland = value;
					Changed = true;
					ErloeskontoAuslandId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoAusland"));
				}
			}
		}

		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Vallalia.Rechnungswesen.Sachkonto ErloeskontoDreizehnB {
			get {
				return _erloeskontoDreizehnB; 
			}
			set {
				if (!ReferenceEquals(_erloeskontoDreizehnB, value)) {
					_erloeskontoDreizehnB = value;
					Changed = true;
					ErloeskontoDreizehnBId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoDreizehnB"));
				}
			}
		}

		/// <summary>
		/// Kostenstelle and Kostentraeger both hold a Kostenstelle, each with its own id and Loaded
		/// flag.
		/// </summary>
		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Vallalia.Rechnungswesen.Kostenstelle Kostenstelle {
			get {
				return _kostenstelle; 
			}
			set {
				if (!ReferenceEquals(_kostenstelle, value)) {
					_kostenstelle = value;
					Changed = true;
					KostenstelleId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
				}
			}
		}

		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Vallalia.Rechnungswesen.Kostenstelle Kostentraeger {
			get {
				return _kostentraeger; 
			}
			set {
				if (!ReferenceEquals(_kostentraeger, value)) {
					_kostentraeger = value;
					Changed = true;
					KostentraegerId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger"));
				}
			}
		}

		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual Vallalia.Rechnungswesen.Steuerschluessel Steuerschluessel {
			get {
				return _steuerschluessel; 
			}
			set {
				if (!ReferenceEquals(_steuerschluessel, value)) {
					_steuerschluessel = value;
					Changed = true;
					SteuerschluesselId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
				}
			}
		}


		/// <summary>
		/// Browsable(false) hides the flag from property grids. This class only ever resets it to
		/// false, inside MandantId; setting it true happens from outside.
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded {
			get {
				return _mandantLoaded; 
			}
			set {
				 _mandantLoaded = value;
			}
		}

		public virtual long MandantId {
			get {
				// A held object wins over the stored id, so if the object's Id changes after
				// assignment, MandantId reports the new value without any write here.
				return ((Mandant == null) ? _mandantId:Mandant.Id); 
			}
			set {
 				// Returning on an equal id also stops the recursion that starts when clearing
 				// Mandant sets MandantId to 0 a second time.
 				if (_mandantId == value) {
					return;
				}
				_mandantId = value;
				// The id event fires before Changed is set, so a handler reading Changed during it
				// may still see the old value.
				OnPropertyChanged("MandantId");
				Changed = true;
				// Worked case: _mandant has Id 5 and MandantId is set to 7. _mandantId becomes 7.
				// Then Mandant = null runs the reference setter, which sets MandantId to 0, so
				// _mandantId becomes 0 and "Mandant" is raised. Control returns here, where
				// _mandantLoaded becomes false and _mandantId goes back to 7.
				if ((_mandant != null) && (_mandant.Id != value)) {
					Mandant = null;
					_mandantLoaded = false;
					// Restores the requested id, because clearing Mandant just above overwrote
					// _mandantId with 0.
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Writes the object and id fields directly, skipping both the Changed flag and the Id
		/// setter, so the record is not marked edited. The Loaded flag is not touched, and the
		/// "Mandant" event fires only when asked for.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged) {
			_mandant = value;
			if (value == null) {
				_mandantId = 0;
			} else {
				_mandantId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Mandant");
			}
		}
		
		[Browsable(false)]
		public bool ParentLoaded {
			get {
				return _parentLoaded; 
			}
			set {
				 _parentLoaded = value;
			}
		}

		/// <summary>
		/// Same pairing as MandantId: returns Parent.Id while a parent object is held, and when
		/// given a different id it drops the parent and resets ParentLoaded.
		/// </summary>
		public virtual long ParentId {
			get {
				return ((Parent == null) ? _parentId:Parent.Id); 
			}
			set {
 				if (_parentId == value) {
					return;
				}
				_parentId = value;
				OnPropertyChanged("ParentId");
				Changed = true;
				if ((_parent != null) && (_parent.Id != value)) {
					Parent = null;
					_parentLoaded = false;
					_parentId = value;
					OnPropertyChanged("ParentId");
				}
			}
		}

		/// <summary>
		/// Like SetMandant: fills both halves of the Parent pair without marking the record changed
		/// or touching ParentLoaded.
		/// </summary>
		protected internal void SetParent(FakturaArtikelgruppeBase value, bool raisePropertyChanged) {
			_parent = value;
			if (value == null) {
				_parentId = 0;
			} else {
				_parentId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Parent");
			}
		}
		
		[Browsable(false)]
		public bool ErloeskontoInlandLoaded {
			get {
				return _erloeskontoInlandLoaded; 
			}
			set {
				 _erloeskontoInlandLoaded = value;
			}
		}

		/// <summary>
		/// Same id-versus-object rule as MandantId. Setting an id that differs from the held
		/// account's Id nulls ErloeskontoInland and keeps the new id.
		/// </summary>
		public virtual long ErloeskontoInlandId {
			get {
				return ((ErloeskontoInland == null) ? _erloeskontoInlandId:ErloeskontoInland.Id); 
			}
			set {
 				if (_erloeskontoInlandId == value) {
					return;
				}
				_erloeskontoInlandId = value;
				OnPropertyChanged("ErloeskontoInlandId");
				Changed = true;
				if ((_erloeskontoInland != null) && (_erloeskontoInland.Id != value)) {
					ErloeskontoInland = null;
					_erloeskontoInlandLoaded = false;
					_erloeskontoInlandId = value;
					OnPropertyChanged("ErloeskontoInlandId");
				}
			}
		}

		/// <summary>
		/// The SetX method for each of the four accounts, the two cost references and the tax key
		/// works as SetMandant does, with 0 stored for null.
		/// </summary>
		protected internal void SetErloeskontoInland(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged) {
			_erloeskontoInland = value;
			if (value == null) {
				_erloeskontoInlandId = 0;
			} else {
				_erloeskontoInlandId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("ErloeskontoInland");
			}
		}
		
		[Browsable(false)]
		public bool ErloeskontoEGLoaded {
			get {
				return _erloeskontoEGLoaded; 
			}
			set {
				 _erloeskontoEGLoaded = value;
			}
		}

		public virtual long ErloeskontoEGId {
			get {
				return ((ErloeskontoEG == null) ? _erloeskontoEGId:ErloeskontoEG.Id); 
			}
			set {
 				if (_erloeskontoEGId == value) {
					return;
				}
				_erloeskontoEGId = value;
				OnPropertyChanged("ErloeskontoEGId");
				Changed = true;
				if ((_erloeskontoEG != null) && (_erloeskontoEG.Id != value)) {
					ErloeskontoEG = null;
					_erloeskontoEGLoaded = false;
					_erloeskontoEGId = value;
					OnPropertyChanged("ErloeskontoEGId");
				}
			}
		}

		protected internal void SetErloeskontoEG(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged) {
			_erloeskontoEG = value;
			if (value == null) {
				_erloeskontoEGId = 0;
			} else {
				_erloeskontoEGId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("ErloeskontoEG");
			}
		}
		
		[Browsable(false)]
		public bool ErloeskontoAuslandLoaded {
			get {
				return _erloeskontoAuslandLoaded; 
			}
			set {
				 _erloeskontoAuslandLoaded = value;
			}
		}

		public virtual long ErloeskontoAuslandId {
			get {
				return ((ErloeskontoAusland == null) ? _erloeskontoAuslandId:ErloeskontoAusland.Id); 
			}
			set {
 				if (_erloeskontoAuslandId == value) {
					return;
				}
				_erloeskontoAuslandId = value;
				OnPropertyChanged("ErloeskontoAuslandId");
				Changed = true;
				if ((_erloeskontoAusland != null) && (_erloeskontoAusland.Id != value)) {
					ErloeskontoAusland = null;
					_erloeskontoAuslandLoaded = false;
					_erloeskontoAuslandId = value;
					OnPropertyChanged("ErloeskontoAuslandId");
				}
			}
		}

		protected internal void SetErloeskontoAusland(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged) {
			_erloeskontoAusland = value;
			if (value == null) {
				_erloeskontoAuslandId = 0;
			} else {
				_erloeskontoAuslandId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("ErloeskontoAusland");
			}
		}
		
		[Browsable(false)]
		public bool ErloeskontoDreizehnBLoaded {
			get {
				return _erloeskontoDreizehnBLoaded; 
			}
			set {
				 _erloeskontoDreizehnBLoaded = value;
			}
		}

		public virtual long ErloeskontoDreizehnBId {
			get {
				return ((ErloeskontoDreizehnB == null) ? _erloeskontoDreizehnBId:ErloeskontoDreizehnB.Id); 
			}
			set {
 				if (_erloeskontoDreizehnBId == value) {
					return;
				}
				_erloeskontoDreizehnBId = value;
				OnPropertyChanged("ErloeskontoDreizehnBId");
				Changed = true;
				if ((_erloeskontoDreizehnB != null) && (_erloeskontoDreizehnB.Id != value)) {
					ErloeskontoDreizehnB = null;
					_erloeskontoDreizehnBLoaded = false;
					_erloeskontoDreizehnBId = value;
					OnPropertyChanged("ErloeskontoDreizehnBId");
				}
			}
		}

		protected internal void SetErloeskontoDreizehnB(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged) {
			_erloeskontoDreizehnB = value;
			if (value == null) {
				_erloeskontoDreizehnBId = 0;
			} else {
				_erloeskontoDreizehnBId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("ErloeskontoDreizehnB");
			}
		}
		
		[Browsable(false)]
		public bool KostenstelleLoaded {
			get {
				return _kostenstelleLoaded; 
			}
			set {
				 _kostenstelleLoaded = value;
			}
		}

		public virtual long KostenstelleId {
			get {
				return ((Kostenstelle == null) ? _kostenstelleId:Kostenstelle.Id); 
			}
			set {
 				if (_kostenstelleId == value) {
					return;
				}
				_kostenstelleId = value;
				OnPropertyChanged("KostenstelleId");
				Changed = true;
				if ((_kostenstelle != null) && (_kostenstelle.Id != value)) {
					Kostenstelle = null;
					_kostenstelleLoaded = false;
					_kostenstelleId = value;
					OnPropertyChanged("KostenstelleId");
				}
			}
		}

		protected internal void SetKostenstelle(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged) {
			_kostenstelle = value;
			if (value == null) {
				_kostenstelleId = 0;
			} else {
				_kostenstelleId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Kostenstelle");
			}
		}
		
		[Browsable(false)]
		public bool KostentraegerLoaded {
			get {
				return _kostentraegerLoaded; 
			}
			set {
				 _kostentraegerLoaded = value;
			}
		}

		public virtual long KostentraegerId {
			get {
				return ((Kostentraeger == null) ? _kostentraegerId:Kostentraeger.Id); 
			}
			set {
 				if (_kostentraegerId == value) {
					return;
				}
				_kostentraegerId = value;
				OnPropertyChanged("KostentraegerId");
				Changed = true;
				if ((_kostentraeger != null) && (_kostentraeger.Id != value)) {
					Kostentraeger = null;
					_kostentraegerLoaded = false;
					_kostentraegerId = value;
					OnPropertyChanged("KostentraegerId");
				}
			}
		}

		protected internal void SetKostentraeger(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged) {
			_kostentraeger = value;
			if (value == null) {
				_kostentraegerId = 0;
			} else {
				_kostentraegerId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Kostentraeger");
			}
		}
		
		[Browsable(false)]
		public bool SteuerschluesselLoaded {
			get {
				return _steuerschluesselLoaded; 
			}
			set {
				 _steuerschluesselLoaded = value;
			}
		}

		/// <summary>
		/// Last of the seven optional id properties; a mismatch between the new id and the held tax
		/// key clears the object and SteuerschluesselLoaded.
		/// </summary>
		public virtual long SteuerschluesselId {
			get {
				return ((Steuerschluessel == null) ? _steuerschluesselId:Steuerschluessel.Id); 
			}
			set {
 				if (_steuerschluesselId == value) {
					return;
				}
				_steuerschluesselId = value;
				OnPropertyChanged("SteuerschluesselId");
				Changed = true;
				if ((_steuerschluessel != null) && (_steuerschluessel.Id != value)) {
					Steuerschluessel = null;
					_steuerschluesselLoaded = false;
					_steuerschluesselId = value;
					OnPropertyChanged("SteuerschluesselId");
				}
			}
		}

		protected internal void SetSteuerschluessel(Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged) {
			_steuerschluessel = value;
			if (value == null) {
				_steuerschluesselId = 0;
			} else {
				_steuerschluesselId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Steuerschluessel");
			}
		}

		/// <summary>
		/// Shortcut with treatNullAndEmptyArrayAsEqual set to true and no property ignored.
		/// </summary>
		public static bool BaseObjectEquals( FakturaArtikelgruppeBase x, FakturaArtikelgruppeBase y) {
			return BaseObjectEquals(x,y,true,null);
		}

		/// <summary>
		/// Two distinct instances are equal when all eleven compared values match: nine ids and
		/// keys read through the Id getters, plus Nummer and Bezeichnung. References are compared
		/// by Id, so different objects with equal ids count as equal, and the Loaded flags are not
		/// compared.
		/// </summary>
		public static bool BaseObjectEquals(FakturaArtikelgruppeBase x, FakturaArtikelgruppeBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if(ReferenceEquals(x,y)) {
				return true;
			}
			// Reached only when the two are not the same reference, so exactly one null or two
			// different objects remain; a single null gives false.
			if((x==null)||(y==null)) {
				return false;
			}
			// Each term is true when ignoreProperty names that property or the values match, and
			// && stops at the first false term. For example, with n => n == "Bezeichnung", two
			// groups that differ only in Bezeichnung compare equal.
			if((((ignoreProperty!=null)&&ignoreProperty("MandantId"))||((x.MandantId==y.MandantId)))&&(((ignoreProperty!=null)&&ignoreProperty("ParentId"))||((x.ParentId==y.ParentId)))&&(((ignoreProperty!=null)&&ignoreProperty("Nummer"))||((x.Nummer==y.Nummer)))&&(((ignoreProperty!=null)&&ignoreProperty("Bezeichnung"))||((x.Bezeichnung==y.Bezeichnung)))&&(((ignoreProperty!=null)&&ignoreProperty("ErloeskontoInlandId"))||((x.ErloeskontoInlandId==y.ErloeskontoInlandId)))&&(((ignoreProperty!=null)&&ignoreProperty("ErloeskontoEGId"))||((x.ErloeskontoEGId==y.ErloeskontoEGId)))&&(((ignoreProperty!=null)&&ignoreProperty("ErloeskontoAuslandId"))||((x.ErloeskontoAuslandId==y.ErloeskontoAuslandId)))&&(((ignoreProperty!=null)&&ignoreProperty("ErloeskontoDreizehnBId"))||((x.ErloeskontoDreizehnBId==y.ErloeskontoDreizehnBId)))&&(((ignoreProperty!=null)&&ignoreProperty("KostenstelleId"))||((x.KostenstelleId==y.KostenstelleId)))&&(((ignoreProperty!=null)&&ignoreProperty("KostentraegerId"))||((x.KostentraegerId==y.KostentraegerId)))&&(((ignoreProperty!=null)&&ignoreProperty("SteuerschluesselId"))||((x.SteuerschluesselId==y.SteuerschluesselId)))) {
				return true;
			}
			return false;
		}
	}
}
