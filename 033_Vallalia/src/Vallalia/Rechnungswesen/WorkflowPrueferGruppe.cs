/*
 * Holds one reviewer group of a client as a change-tracked record. It keeps four plain values and
 * three references: the client, a follow-up group and a start group. The follow-up and start
 * references point back to this same type, so groups can chain to one another. Every reference is
 * kept twice, as an object and as a long Id, and the setters keep the two in step. Each change
 * sets Changed and raises PropertyChanged. BaseObjectEquals compares two groups by their values
 * and Ids, not by the referenced objects.
 */
using System;
using System.Diagnostics;

using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen {
	/// <summary>Prüfer-Gruppe für einen Mandanten</summary>
	[Serializable]
	[DebuggerDisplay("{Name} Anz:{Anzahl} Betr:{Grenzbetrag} Wü:{WahlprueferWuerfeln}")]
	public class WorkflowPrueferGruppe : BaseObject {

		#region private member variables

		/// <summary>
		/// Backing fields for the plain properties; a setter writes here only when the new value
		/// differs from the stored one.
		/// </summary>
		private string _name;
		private int _anzahl;
		private decimal _grenzbetrag;
		private bool _wahlprueferWuerfeln;
		/// <summary>
		/// The client object; when it is null, _mandantId alone carries the key.
		/// </summary>
		private DrariRia.Mandant _mandant;
		/// <summary>
		/// Both group references use this class's own type, so a group can name itself or any other
		/// group here.
		/// </summary>
		private WorkflowPrueferGruppe _folgePrueferGruppe;
		private WorkflowPrueferGruppe _startPrueferGruppe;
		/// <summary>
		/// Each reference has a Loaded flag and an Id field; an Id of 0 means no reference is set.
		/// </summary>
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _folgePrueferGruppeLoaded;
		private long _folgePrueferGruppeId;
		private bool _startPrueferGruppeLoaded;
		private long _startPrueferGruppeId;

		#endregion private member variables

		public WorkflowPrueferGruppe() { }

		#region propetry implementation

		/// <summary>Name der Gruppe</summary>
		public virtual string Name {
			get {
				return _name;
			}
			set {
				// Assigning the current value again raises no event and leaves Changed as it was;
				// the other setters follow the same pattern.
				if( _name != value ) {
					_name = value;
					this.Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Name"));

				}
			}
		}

		/// <summary>Anzahl Prüfer der Gruppe</summary>
		[DisplayFormat("0.")]
		public virtual int Anzahl {
			get {
				return _anzahl;
			}
			set {
				if( _anzahl != value ) {
					_anzahl = value;
					this.Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Anzahl"));

				}
			}
		}

		/// <summary>Grenzbetrag für die Gruppe</summary>
		[DisplayFormat("0.00")]
		public virtual decimal Grenzbetrag {
			get {
				return _grenzbetrag;
			}
			set {
				// Decimal equality ignores scale, so changing 1.0m to 1.00m counts as no change
				// and raises nothing.
				if( _grenzbetrag != value ) {
					_grenzbetrag = value;
					this.Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Grenzbetrag"));

				}
			}
		}

		/// <summary>Optionaler Prüfer soll per Wuerfel bestimmt werden</summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool WahlprueferWuerfeln {
			get {
				return _wahlprueferWuerfeln;
			}
			set {
				if( _wahlprueferWuerfeln != value ) {
					_wahlprueferWuerfeln = value;
					this.Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("WahlprueferWuerfeln"));

				}
			}
		}

		/// <summary>Mandant</summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant {
			get {
				return _mandant;
			}
			set {
				if( _mandant != value ) {
					_mandant = value;
					this.Changed = true;
					// The field is assigned before MandantId is set. When MandantId then compares
					// _mandant.Id with the new Id, they match and the reference is kept. Example:
					// a client with Id 7 gives _mandant = that client, then MandantId = 7, and no
					// clearing takes place.
					this.MandantId = (value == null) ? 0 : value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));

				}
			}
		}

		/// <summary>Folgegruppe.&lt;br /&gt;Name . 'F'</summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual WorkflowPrueferGruppe FolgePrueferGruppe {
			get {
				return _folgePrueferGruppe;
			}
			set {
				if( _folgePrueferGruppe != value ) {
					_folgePrueferGruppe = value;
					this.Changed = true;
					// A null group stores Id 0; a group that has not yet been saved passes on
					// whatever Id it currently has.
					this.FolgePrueferGruppeId = (value == null) ? 0 : value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("FolgePrueferGruppe"));

				}
			}
		}

		/// <summary>Start-Gruppe.&lt;br /&gt;Name . 'S'</summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual WorkflowPrueferGruppe StartPrueferGruppe {
			get {
				return _startPrueferGruppe;
			}
			set {
				if( _startPrueferGruppe != value ) {
					_startPrueferGruppe = value;
					this.Changed = true;
					this.StartPrueferGruppeId = (value == null) ? 0 : value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("StartPrueferGruppe"));

				}
			}
		}

		#endregion propetry implementation

		#region references [_mandant, _folgePrueferGruppe, _startPrueferGruppe]

		/// <summary>
		/// Set by outside code; inside this class it is only reset to false, when MandantId drops a
		/// client whose Id no longer matches.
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

		/// <summary>Id of referenced foreign key</summary>
		public virtual long MandantId {
			get {
				// A held client object wins over the stored field, so the getter reflects that
				// client's current Id.
				return (Mandant == null) ? _mandantId : Mandant.Id;
			}
			set {
				if( _mandantId == value ) return;
				_mandantId = value;
				this.OnPropertyChanged("MandantId");
				this.Changed = true;
				// Setting an Id that differs from the held client drops the client. Setting
				// Mandant to null calls back into this setter with 0, which overwrites _mandantId.
				if( (_mandant != null) && (_mandant.Id != value) ) {
					this.Mandant = null;
					_mandantLoaded = false;
					// Puts back the requested Id after the nested call reset it. Example: a client
					// with Id 7 is held and MandantId is set to 9. The field becomes 9, Mandant =
					// null sets it to 0, and this line restores 9.
					_mandantId = value;
					this.OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>Only to be used in deserialization methods</summary>
		protected internal void SetMandant( DrariRia.Mandant value, bool raisePropertyChanged ) {
			// Writes the reference and Id directly. It leaves Changed and the Loaded flag alone
			// and raises no MandantId event. It raises "Mandant" only when asked to.
			_mandant = value;
			if( value == null ) {
				_mandantId = 0;
			} else {
				_mandantId = value.Id;
			}
			if( raisePropertyChanged ) {
				OnPropertyChanged( "Mandant" );
			}
		}

		[Browsable(false)]
		public bool FolgePrueferGruppeLoaded {
			get {
				return _folgePrueferGruppeLoaded;
			}
			set {
				_folgePrueferGruppeLoaded = value;
			}
		}

		/// <summary>Id of referenced foreign key</summary>
		public virtual long FolgePrueferGruppeId {
			get {
				return (FolgePrueferGruppe == null) ? _folgePrueferGruppeId : FolgePrueferGruppe.Id;
			}
			set {
				if( _folgePrueferGruppeId == value ) return;
				_folgePrueferGruppeId = value;
				this.OnPropertyChanged("FolgePrueferGruppeId");
				this.Changed = true;
				// The same drop-and-restore sequence as for the client. Clearing the follow-up
				// group sets its Id to 0, and the next lines put the requested Id back.
				if( (_folgePrueferGruppe != null) && (_folgePrueferGruppe.Id != value) ) {
					this.FolgePrueferGruppe = null;
					_folgePrueferGruppeLoaded = false;
					_folgePrueferGruppeId = value;
					this.OnPropertyChanged("FolgePrueferGruppeId");
				}
			}
		}

		/// <summary>Only to be used in deserialization methods</summary>
		protected internal void SetFolgePrueferGruppe( WorkflowPrueferGruppe value, bool raisePropertyChanged ) {
			_folgePrueferGruppe = value;
			if( value == null ) {
				_folgePrueferGruppeId = 0;
			} else {
				_folgePrueferGruppeId = value.Id;
			}
			if( raisePropertyChanged ) {
				OnPropertyChanged( "FolgePrueferGruppe" );
			}
		}

		[Browsable(false)]
		public bool StartPrueferGruppeLoaded {
			get {
				return _startPrueferGruppeLoaded;
			}
			set {
				_startPrueferGruppeLoaded = value;
			}
		}

		/// <summary>Id of referenced foreign key</summary>
		public virtual long StartPrueferGruppeId {
			get {
				return (StartPrueferGruppe == null) ? _startPrueferGruppeId : StartPrueferGruppe.Id;
			}
			set {
				if( _startPrueferGruppeId == value ) return;
				_startPrueferGruppeId = value;
				this.OnPropertyChanged("StartPrueferGruppeId");
				this.Changed = true;
				if( (_startPrueferGruppe != null) && (_startPrueferGruppe.Id != value) ) {
					this.StartPrueferGruppe = null;
					_startPrueferGruppeLoaded = false;
					_startPrueferGruppeId = value;
					this.OnPropertyChanged("StartPrueferGruppeId");
				}
			}
		}

		/// <summary>Only to be used in deserialization methods</summary>
		protected internal void SetStartPrueferGruppe( WorkflowPrueferGruppe value, bool raisePropertyChanged ) {
			_startPrueferGruppe = value;
			if( value == null ) {
				_startPrueferGruppeId = 0;
			} else {
				_startPrueferGruppeId = value.Id;
			}
			if( raisePropertyChanged ) {
				OnPropertyChanged( "StartPrueferGruppe" );
			}
		}
		#endregion references [_mandant, _folgePrueferGruppe, _startPrueferGruppe]

        /// <summary>
        /// Passes true for the flag and no predicate, so all seven properties are compared.
        /// </summary>
        public static Boolean BaseObjectEquals(WorkflowPrueferGruppe x, WorkflowPrueferGruppe y) {
            return BaseObjectEquals(x, y, true);
        }

        public static Boolean BaseObjectEquals(WorkflowPrueferGruppe x, WorkflowPrueferGruppe y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Covers the case where both arguments are null as well as the same instance.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // References are compared through their Ids, so two groups pointing to different
            // objects with the same Id are equal. The chain stops at the first property that is
            // neither ignored nor equal. Name is compared with ordinal string equality.
            if ((((ignoreProperty != null && ignoreProperty("Name")) || (x.Name == y.Name))
                        && ((ignoreProperty != null && ignoreProperty("Anzahl")) || (x.Anzahl == y.Anzahl))
                        && ((ignoreProperty != null && ignoreProperty("Grenzbetrag")) || (x.Grenzbetrag == y.Grenzbetrag))
                        && ((ignoreProperty != null && ignoreProperty("WahlprueferWuerfeln")) || (x.WahlprueferWuerfeln == y.WahlprueferWuerfeln))
                        && ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId))
                        && ((ignoreProperty != null && ignoreProperty("FolgePrueferGruppeId")) || (x.FolgePrueferGruppeId == y.FolgePrueferGruppeId))
                        && ((ignoreProperty != null && ignoreProperty("StartPrueferGruppeId")) || (x.StartPrueferGruppeId == y.StartPrueferGruppeId))))
            {
                return true;
            }


            return false;
        }
	}
}
