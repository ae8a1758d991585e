/*
 * Records one review step of a workflow object. It stores who is to review (clerk, ASP user and
 * web user references), whether the review is mandatory, the review status, the reviewer's display
 * name, a documentation date and a specialist-group code. As in the related group classes, every
 * reference is kept as an object plus a long Id. The object setters fill the Id, and the Id
 * setters drop an object whose Id differs. Each change sets Changed and raises PropertyChanged.
 * BaseObjectEquals compares two steps across nine properties, using the Ids for the references.
 */
using System;

using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen {
	/// <summary>
	/// Serializable record of a single review step.
	/// </summary>
	[Serializable]
	public class WorkflowPruefung : BaseObject {

		#region private member variables

		/// <summary>
		/// The owning workflow object. The three user references that follow are independent, and
		/// any of them may stay null.
		/// </summary>
		private WorkflowObjekt _workflowObjekt;
		private DrariRia.SbBase _sachbearbeiter;
		private DrariRia.ASPUserBase _aspAnwender;
		private Vallalia.Web.WebUserBase _webAnwender;
		private bool _pflichtPruefer;
		/// <summary>
		/// Status value of the step. Its enum is compared with != in the setter and with == in
		/// BaseObjectEquals.
		/// </summary>
		private WorkflowPruefStatus _pruefStatus;
		/// <summary>
		/// PrueferName is a plain stored string and is never rebuilt from the user references in
		/// this class.
		/// </summary>
		private string _prueferName;
		/// <summary>
		/// Until it is assigned, the date keeps the DateTime default, DateTime.MinValue.
		/// </summary>
		private DateTime _dokumentationsDatum;
		private string _fachgruppe;
		private bool _workflowObjektLoaded;
		private long _workflowObjektId;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;
		private bool _aspAnwenderLoaded;
		private long _aspAnwenderId;
		private bool _webAnwenderLoaded;
		private long _webAnwenderId;

		#endregion private member variables

		public WorkflowPruefung() { }

		#region propetry implementation

		/// <summary>Workflow am Objekt</summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual WorkflowObjekt WorkflowObjekt {
			get {
				return _workflowObjekt;
			}
			set {
				// Only a different workflow object is applied; assigning the current one again
				// does nothing.
				if( _workflowObjekt != value ) {
					_workflowObjekt = value;
					this.Changed = true;
					// The field is set first so that the Id setter sees a matching reference and
					// does not drop it. A null workflow object stores Id 0.
					this.WorkflowObjektId = (value == null) ? 0 : value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("WorkflowObjekt"));

				}
			}
		}

		/// <summary>Sachbearbeiter für diese Buchhaltung</summary>
		[DefaultValue(null)]
		public virtual DrariRia.SbBase Sachbearbeiter {
			get {
				return _sachbearbeiter;
			}
			set {
				if( _sachbearbeiter != value ) {
					_sachbearbeiter = value;
					this.Changed = true;
					this.SachbearbeiterId = (value == null) ? 0 : value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));

				}
			}
		}

		/// <summary>Optional: Anwender für diese Buchhaltung</summary>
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

		/// <summary>Prüfstatus, entsprechend der Art des Workflows</summary>
		public virtual Vallalia.WorkflowPruefStatus PruefStatus {
			get {
				return _pruefStatus;
			}
			set {
				if( _pruefStatus != value ) {
					_pruefStatus = value;
					this.Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("PruefStatus"));

				}
			}
		}

		/// <summary>Name des Prüfers, der die Prüfung durchführen soll: User.FirstName + ' ' + User.LastName&lt;br /&gt;Wird im Prüfdialog angezeigt</summary>
		public virtual string PrueferName {
			get {
				return _prueferName;
			}
			set {
				if( _prueferName != value ) {
					_prueferName = value;
					this.Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("PrueferName"));

				}
			}
		}

		public virtual DateTime DokumentationsDatum {
			get {
				return _dokumentationsDatum;
			}
			set {
				// DateTime inequality compares ticks only. Two values with the same ticks but a
				// different Kind count as unchanged and raise no event.
				if( _dokumentationsDatum != value ) {
					_dokumentationsDatum = value;
					this.Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("DokumentationsDatum"));

				}
			}
		}

		/// <summary>Fachgruppe des Prüfers&lt;br /&gt;Code der Buchhaltungsgruppe</summary>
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

		#region references [_workflowObjekt, _sachbearbeiter, _aspAnwender, _webAnwender]

		/// <summary>
		/// Set by outside code; inside this class it is only reset to false, when WorkflowObjektId
		/// drops an object whose Id no longer matches.
		/// </summary>
		[Browsable(false)]
		public bool WorkflowObjektLoaded {
			get {
				return _workflowObjektLoaded;
			}
			set {
				_workflowObjektLoaded = value;
			}
		}

		/// <summary>Id of referenced foreign key</summary>
		public virtual long WorkflowObjektId {
			get {
				// A held workflow object supplies the Id. Without one, the stored field is
				// returned.
				return (WorkflowObjekt == null) ? _workflowObjektId : WorkflowObjekt.Id;
			}
			set {
				if( _workflowObjektId == value ) return;
				_workflowObjektId = value;
				this.OnPropertyChanged("WorkflowObjektId");
				this.Changed = true;
				// A held object with a different Id is dropped. WorkflowObjekt = null calls back
				// into this setter with 0 and overwrites the field.
				if( (_workflowObjekt != null) && (_workflowObjekt.Id != value) ) {
					this.WorkflowObjekt = null;
					_workflowObjektLoaded = false;
					// Restores the requested Id after the nested reset. Example: the object held
					// has Id 4 and the Id is set to 6. The field goes 6, then 0, then 6 again
					// here.
					_workflowObjektId = value;
					this.OnPropertyChanged("WorkflowObjektId");
				}
			}
		}

		/// <summary>Only to be used in deserialization methods</summary>
		protected internal void SetWorkflowObjekt( WorkflowObjekt value, bool raisePropertyChanged ) {
			// Writes the workflow reference and Id directly. Changed, the Loaded flag and the Id
			// event are left alone. "WorkflowObjekt" is raised only when asked to.
			_workflowObjekt = value;
			if( value == null ) {
				_workflowObjektId = 0;
			} else {
				_workflowObjektId = value.Id;
			}
			if( raisePropertyChanged ) {
				OnPropertyChanged( "WorkflowObjekt" );
			}
		}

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
				return (Sachbearbeiter == null) ? _sachbearbeiterId : Sachbearbeiter.Id;
			}
			set {
				if( _sachbearbeiterId == value ) return;
				_sachbearbeiterId = value;
				this.OnPropertyChanged("SachbearbeiterId");
				this.Changed = true;
				// The same drop-and-restore sequence as for the workflow object, here for the
				// clerk reference.
				if( (_sachbearbeiter != null) && (_sachbearbeiter.Id != value) ) {
					this.Sachbearbeiter = null;
					_sachbearbeiterLoaded = false;
					_sachbearbeiterId = value;
					this.OnPropertyChanged("SachbearbeiterId");
				}
			}
		}

		/// <summary>Only to be used in deserialization methods</summary>
		protected internal void SetSachbearbeiter( DrariRia.SbBase value, bool raisePropertyChanged ) {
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
				// The same drop-and-restore sequence, for the ASP user reference.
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
				// The same drop-and-restore sequence, for the web user reference.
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
		#endregion references [_workflowObjekt, _sachbearbeiter, _aspAnwender, _webAnwender]

        /// <summary>
        /// Passes true for the flag and no predicate, so all nine properties are compared.
        /// </summary>
        public static Boolean BaseObjectEquals(WorkflowPruefung x, WorkflowPruefung y) {
            return BaseObjectEquals(x, y, true);
        }

        public static Boolean BaseObjectEquals(WorkflowPruefung x, WorkflowPruefung y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Covers both arguments being null as well as the same instance.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            // Exactly one null argument makes the steps unequal.
            if (x == null || y == null)
            {
                return false;
            }

            // Each property can be skipped by name through ignoreProperty. The rest must match,
            // and evaluation stops at the first difference. DokumentationsDatum is compared by
            // ticks, and PrueferName and Fachgruppe by ordinal string equality.
            if ((((ignoreProperty != null && ignoreProperty("WorkflowObjektId")) || (x.WorkflowObjektId == y.WorkflowObjektId))
                        && ((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId))
                        && ((ignoreProperty != null && ignoreProperty("AspAnwenderId")) || (x.AspAnwenderId == y.AspAnwenderId))
                        && ((ignoreProperty != null && ignoreProperty("WebAnwenderId")) || (x.WebAnwenderId == y.WebAnwenderId))
                        && ((ignoreProperty != null && ignoreProperty("PflichtPruefer")) || (x.PflichtPruefer == y.PflichtPruefer))
                        && ((ignoreProperty != null && ignoreProperty("PruefStatus")) || (x.PruefStatus == y.PruefStatus))
                        && ((ignoreProperty != null && ignoreProperty("PrueferName")) || (x.PrueferName == y.PrueferName))
                        && ((ignoreProperty != null && ignoreProperty("DokumentationsDatum")) || (x.DokumentationsDatum == y.DokumentationsDatum))
                        && ((ignoreProperty != null && ignoreProperty("Fachgruppe")) || (x.Fachgruppe == y.Fachgruppe))))
            {
                return true;
            }


            return false;
        }
	}
}
