/*
 * Assigns one reviewer to a reviewer group. The reviewer can be given as a clerk, as an ASP user
 * and as a web user. The entry also stores whether the reviewer is mandatory and a
 * specialist-group code. Each of the four references is held both as an object and as a long Id.
 * The object setters write the Id, and the Id setters drop an object whose Id no longer matches.
 * Every change sets Changed and raises PropertyChanged. BaseObjectEquals compares two entries
 * field by field through the Ids, not through the referenced objects.
 */
using System;
using System.Diagnostics;

using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen {
	/// <summary>Zuordnung von SachbearbeiterID zu einer PrueferGruppe innnerhalb eines Mandanten</summary>
	[Serializable]
	[DebuggerDisplay("{PrueferGruppeId} SB: {SachbearbeiterId} WU: {WebAnwenderId}")]
	public class WorkflowPrueferGruppenPruefer : BaseObject {

		#region private member variables

		/// <summary>
		/// The three user references are independent fields. Nothing in this class requires that
		/// only one of them is set, or that they describe the same person.
		/// </summary>
		private DrariRia.SbBase _sachbearbeiter;
		private DrariRia.ASPUserBase _aspAnwender;
		private Vallalia.Web.WebUserBase _webAnwender;
		/// <summary>
		/// Plain value fields; Fachgruppe is stored as a free string, with no check against a list
		/// of codes.
		/// </summary>
		private bool _pflichtPruefer;
		private WorkflowPrueferGruppe _prueferGruppe;
		private string _fachgruppe;
		/// <summary>
		/// Each reference has a Loaded flag and an Id field; Id 0 stands for no reference.
		/// </summary>
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;
		private bool _aspAnwenderLoaded;
		private long _aspAnwenderId;
		private bool _webAnwenderLoaded;
		private long _webAnwenderId;
		private bool _prueferGruppeLoaded;
		private long _prueferGruppeId;

		#endregion private member variables

		public WorkflowPrueferGruppenPruefer() { }

		#region propetry implementation

		/// <summary>Sachbearbeiter, der der PrueferGruppe (des Mandanten) zugeordnet ist</summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.SbBase Sachbearbeiter {
			get {
				return _sachbearbeiter;
			}
			set {
				// The setter only acts when the new reference differs from the current one, so
				// assigning the same clerk again changes nothing.
				if( _sachbearbeiter != value ) {
					_sachbearbeiter = value;
					this.Changed = true;
					// The field is assigned before the Id is written, so the Id setter finds a
					// matching reference and keeps it. Setting null writes Id 0.
					this.SachbearbeiterId = (value == null) ? 0 : value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));

				}
			}
		}

		/// <summary>Anwender, der der PrueferGruppe (des Mandanten) zugeordnet ist</summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.ASPUserBase AspAnwender {
			get {
				return _aspAnwender;
			}
			set {
				if( _aspAnwender != value ) {
					_aspAnwender = value;
					this.Changed = true;
					this.AspAnwenderId = (value == null) ? 0 : value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("AspAnwender"));

				}
			}
		}

		/// <summary>Webuser (ggf Sachbearbeiter), der die zuständige Person repräsentiert</summary>
		[DefaultValue(null)]
		public virtual Vallalia.Web.WebUserBase WebAnwender {
			get {
				return _webAnwender;
			}
			set {
				if( _webAnwender != value ) {
					_webAnwender = value;
					this.Changed = true;
					this.WebAnwenderId = (value == null) ? 0 : value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("WebAnwender"));

				}
			}
		}

		/// <summary>Pflichtprüfer</summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool PflichtPruefer {
			get {
				return _pflichtPruefer;
			}
			set {
				if( _pflichtPruefer != value ) {
					_pflichtPruefer = value;
					this.Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("PflichtPruefer"));

				}
			}
		}

		/// <summary>PrueferGruppe&lt;br /&gt;Die Prüfergruppe wird vom Mandattyp festgelegt</summary>
		[Required(true)]
		[DefaultValue(null)]
		public virtual WorkflowPrueferGruppe PrueferGruppe {
			// The group reference follows the same object-and-Id pattern as the user references.
			get {
				return _prueferGruppe;
			}
			set {
				if( _prueferGruppe != value ) {
					_prueferGruppe = value;
					this.Changed = true;
					this.PrueferGruppeId = (value == null) ? 0 : value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("PrueferGruppe"));

				}
			}
		}

		/// <summary>Fachgruppe des Prüfers&lt;br /&gt;Code der Buchhaltungsgruppe &lt;span class=&quot;esc-lnk&quot;&gt;&lt;a href=&quot;FGRP__Fachgruppe__14_p.htm&quot;  &gt;Fachgruppe&lt;/a&gt;&lt;/span&gt;</summary>
		public virtual string Fachgruppe {
			get {
				return _fachgruppe;
			}
			set {
				if( _fachgruppe != value ) {
					_fachgruppe = value;
					this.Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Fachgruppe"));

				}
			}
		}

		#endregion propetry implementation

		#region references [_sachbearbeiter, _aspAnwender, _webAnwender, _prueferGruppe]

		/// <summary>
		/// Set by outside code; inside this class it is only reset to false, when SachbearbeiterId
		/// drops a clerk whose Id no longer matches.
		/// </summary>
		[Browsable(false)]
		public bool SachbearbeiterLoaded {
			get {
				return _sachbearbeiterLoaded;
			}
			set {
				_sachbearbeiterLoaded = value;
			}
		}

		/// <summary>Id of referenced foreign key</summary>
		public virtual long SachbearbeiterId {
			get {
				// A held clerk object wins over the stored Id, so the getter reflects the clerk's
				// current Id.
				return (Sachbearbeiter == null) ? _sachbearbeiterId : Sachbearbeiter.Id;
			}
			set {
				// Returning early on an equal Id avoids an event and leaves Changed untouched.
				if( _sachbearbeiterId == value ) return;
				_sachbearbeiterId = value;
				this.OnPropertyChanged("SachbearbeiterId");
				this.Changed = true;
				// Dropping the clerk calls Sachbearbeiter = null, which calls back into this
				// setter with 0 and overwrites the field.
				if( (_sachbearbeiter != null) && (_sachbearbeiter.Id != value) ) {
					this.Sachbearbeiter = null;
					_sachbearbeiterLoaded = false;
					// Restores the requested Id. Example: a clerk with Id 3 is held and the Id is
					// set to 8. The field becomes 8, the nested call resets it to 0, and this line
					// writes 8 again. Listeners see SachbearbeiterId raised three times.
					_sachbearbeiterId = value;
					this.OnPropertyChanged("SachbearbeiterId");
				}
			}
		}

		/// <summary>Only to be used in deserialization methods</summary>
		protected internal void SetSachbearbeiter( DrariRia.SbBase value, bool raisePropertyChanged ) {
			// Writes the reference and Id directly, without Changed, Loaded or an Id event. It
			// raises "Sachbearbeiter" only when asked to.
			_sachbearbeiter = value;
			if( value == null ) {
				_sachbearbeiterId = 0;
			} else {
				_sachbearbeiterId = value.Id;
			}
			if( raisePropertyChanged ) {
				OnPropertyChanged( "Sachbearbeiter" );
			}
		}

		[Browsable(false)]
		public bool AspAnwenderLoaded {
			get {
				return _aspAnwenderLoaded;
			}
			set {
				_aspAnwenderLoaded = value;
			}
		}

		/// <summary>Id of referenced foreign key</summary>
		public virtual long AspAnwenderId {
			get {
				return (AspAnwender == null) ? _aspAnwenderId : AspAnwender.Id;
			}
			set {
				if( _aspAnwenderId == value ) return;
				_aspAnwenderId = value;
				this.OnPropertyChanged("AspAnwenderId");
				this.Changed = true;
				if( (_aspAnwender != null) && (_aspAnwender.Id != value) ) {
					this.AspAnwender = null;
					_aspAnwenderLoaded = false;
					_aspAnwenderId = value;
					this.OnPropertyChanged("AspAnwenderId");
				}
			}
		}

		/// <summary>Only to be used in deserialization methods</summary>
		protected internal void SetAspAnwender( DrariRia.ASPUserBase value, bool raisePropertyChanged ) {
			_aspAnwender = value;
			if( value == null ) {
				_aspAnwenderId = 0;
			} else {
				_aspAnwenderId = value.Id;
			}
			if( raisePropertyChanged ) {
				OnPropertyChanged( "AspAnwender" );
			}
		}

		[Browsable(false)]
		public bool WebAnwenderLoaded {
			get {
				return _webAnwenderLoaded;
			}
			set {
				_webAnwenderLoaded = value;
			}
		}

		/// <summary>Id of referenced foreign key</summary>
		public virtual long WebAnwenderId {
			get {
				return (WebAnwender == null) ? _webAnwenderId : WebAnwender.Id;
			}
			set {
				if( _webAnwenderId == value ) return;
				_webAnwenderId = value;
				this.OnPropertyChanged("WebAnwenderId");
				this.Changed = true;
				// The same drop-and-restore sequence as for the clerk, here for the web user.
				if( (_webAnwender != null) && (_webAnwender.Id != value) ) {
					this.WebAnwender = null;
					_webAnwenderLoaded = false;
					_webAnwenderId = value;
					this.OnPropertyChanged("WebAnwenderId");
				}
			}
		}

		/// <summary>Only to be used in deserialization methods</summary>
		protected internal void SetWebAnwender( Vallalia.Web.WebUserBase value, bool raisePropertyChanged ) {
			_webAnwender = value;
			if( value == null ) {
				_webAnwenderId = 0;
			} else {
				_webAnwenderId = value.Id;
			}
			if( raisePropertyChanged ) {
				OnPropertyChanged( "WebAnwender" );
			}
		}

		[Browsable(false)]
		public bool PrueferGruppeLoaded {
			get {
				return _prueferGruppeLoaded;
			}
			set {
				_prueferGruppeLoaded = value;
			}
		}

		/// <summary>Id of referenced foreign key</summary>
		public virtual long PrueferGruppeId {
			get {
				return (PrueferGruppe == null) ? _prueferGruppeId : PrueferGruppe.Id;
			}
			set {
				if( _prueferGruppeId == value ) return;
				_prueferGruppeId = value;
				this.OnPropertyChanged("PrueferGruppeId");
				this.Changed = true;
				// Dropping the group leaves this entry without a group object until a caller loads
				// one for the new Id.
				if( (_prueferGruppe != null) && (_prueferGruppe.Id != value) ) {
					this.PrueferGruppe = null;
					_prueferGruppeLoaded = false;
					_prueferGruppeId = value;
					this.OnPropertyChanged("PrueferGruppeId");
				}
			}
		}

		/// <summary>Only to be used in deserialization methods</summary>
		protected internal void SetPrueferGruppe( WorkflowPrueferGruppe value, bool raisePropertyChanged ) {
			// A null group stores Id 0 here too, even though the property is marked as required.
			_prueferGruppe = value;
			if( value == null ) {
				_prueferGruppeId = 0;
			} else {
				_prueferGruppeId = value.Id;
			}
			if( raisePropertyChanged ) {
				OnPropertyChanged( "PrueferGruppe" );
			}
		}
		#endregion references [_sachbearbeiter, _aspAnwender, _webAnwender, _prueferGruppe]

        /// <summary>
        /// Uses true for the flag and no predicate, so all six properties take part.
        /// </summary>
        public static Boolean BaseObjectEquals(WorkflowPrueferGruppenPruefer x, WorkflowPrueferGruppenPruefer y) {
            return BaseObjectEquals(x, y, true);
        }

        public static Boolean BaseObjectEquals(WorkflowPrueferGruppenPruefer x, WorkflowPrueferGruppenPruefer y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Both null, or the same instance, counts as equal before any field is read.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Each term is skipped when ignoreProperty returns true for its name. Otherwise the
            // values must match, and evaluation stops at the first mismatch. The user and group
            // references take part only through their Ids.
            if ((((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId))
                        && ((ignoreProperty != null && ignoreProperty("AspAnwenderId")) || (x.AspAnwenderId == y.AspAnwenderId))
                        && ((ignoreProperty != null && ignoreProperty("WebAnwenderId")) || (x.WebAnwenderId == y.WebAnwenderId))
                        && ((ignoreProperty != null && ignoreProperty("PflichtPruefer")) || (x.PflichtPruefer == y.PflichtPruefer))
                        && ((ignoreProperty != null && ignoreProperty("PrueferGruppeId")) || (x.PrueferGruppeId == y.PrueferGruppeId))
                        && ((ignoreProperty != null && ignoreProperty("Fachgruppe")) || (x.Fachgruppe == y.Fachgruppe))))
            {
                return true;
            }


            return false;
        }
	}
}
