using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Vallalia.Kanzlei;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Business-Objekt, das einen Workflow abbildet.
    /// </summary>
    [Serializable]
    [DokumentActivator("Vallalia.Rechnungswesen.WorkflowDokumentActivator, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    public class WorkflowObjekt : BaseObject
    {
        #region Fields

        // Property-Felder.
        private WorkflowTypen _objektTyp = default(WorkflowTypen);
        private WorkflowStatus _status = default(WorkflowStatus);
        private DokBase _dokument = null;
        private Mandant _mandant = null;
        private Person _absenderPerson = null;
        private SbBase _absenderSachbearbeiter = null;
        private Konto _absenderKonto = null;
        private Guid _empfaengerCockpitProzessGuid = default(Guid);
        private Guid _empfaengerCockpitAufgabenGuid = default(Guid);
        private WorkflowPrueferGruppe _prueferGruppe = null;
        private int _prueferAnzahl = default(int);
        private long _dokumentBereich = default(long);
        private decimal _belegBetrag = default(decimal);
        private bool _belegGutschrift = default(bool);
        private Sachkonto _belegGegenkonto = null;
        private string _belegNummer1 = default(string);
        private string _belegNummer2 = default(string);
        private DateTime _belegDatum = default(DateTime);
        private DateTime _belegFrist = default(DateTime);
        private string _belegText = default(string);
        private Kostenstelle _belegKostenstelle = null;
        private Kostenstelle _belegKostentraeger = null;
        private decimal _belegSkonto1 = default(decimal);
        private decimal _belegSkonto2 = default(decimal);
        private bool _belegWeiterberechnen = default(bool);
        private bool _belegWeiterberechnet = default(bool);
        private long _erfassungsId = default(long);
        private string _erfassungsText = default(string);
        private long _empfaengerProzessId = default(long);
        private decimal _pruefungGrenzbetrag = default(decimal);
        private Steuerschluessel _steuerschluessel = null;
        private BelegPositionenVerwendung _belegPositionenVerwendung = default(BelegPositionenVerwendung);
        private bool _isExported = default(bool);

        // REF: Internes Feld, notwendig für Read-only-Property Dokument.
        private bool _dokumentLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property Dokument.
        private long _dokumentId = default(long);
        // REF: Internes Feld, notwendig für Read-only-Property Mandant.
        private bool _mandantLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property Mandant.
        private long _mandantId = default(long);
        // REF: Internes Feld, notwendig für Read-only-Property AbsenderPerson.
        private bool _absenderPersonLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property AbsenderPerson.
        private long _absenderPersonId = default(long);
        // REF: Internes Feld, notwendig für Read-only-Property AbsenderSachbearbeiter.
        private bool _absenderSachbearbeiterLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property AbsenderSachbearbeiter.
        private long _absenderSachbearbeiterId = default(long);
        // REF: Internes Feld, notwendig für Read-only-Property AbsenderKonto.
        private bool _absenderKontoLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property AbsenderKonto.
        private long _absenderKontoId = default(long);
        // REF: Internes Feld, notwendig für Read-only-Property PrueferGruppe.
        private bool _prueferGruppeLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property PrueferGruppe.
        private long _prueferGruppeId = default(long);
        // REF: Internes Feld, notwendig für Read-only-Property BelegGegenkonto.
        private bool _belegGegenkontoLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property BelegGegenkonto.
        private long _belegGegenkontoId = default(long);
        // REF: Internes Feld, notwendig für Read-only-Property BelegKostenstelle.
        private bool _belegKostenstelleLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property BelegKostenstelle.
        private long _belegKostenstelleId = default(long);
        // REF: Internes Feld, notwendig für Read-only-Property BelegKostentraeger.
        private bool _belegKostentraegerLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property BelegKostentraeger.
        private long _belegKostentraegerId = default(long);
        // REF: Internes Feld, notwendig für Read-only-Property Steuerschluessel.
        private bool _steuerschluesselLoaded = false;
        // REF: Internes Feld, notwendig für Read-only-Property Steuerschluessel.
        private long _steuerschluesselId = default(long);

        #endregion

        #region Constructor
        /// <summary>
        /// Standard-Konstruktor.
        /// </summary>
        public WorkflowObjekt()
        {
        }
        #endregion

        #region Properties
        #region ObjektTyp
        /// <summary>
        /// Der TYP des Workflow-Objekts bestimmt, welche Aktionen mit diesem Workflow-Objekt durchgeführt werden können bzw. wann Aktionen von diesem
        /// Workflow automatisch angestoßen werden.
        /// </summary>
        [DisplayName("Typ")]
        public virtual WorkflowTypen ObjektTyp
        {
            get
            {
                return this._objektTyp;
            }
            set
            {
                if (this._objektTyp != value)
                {
                    // Assigned only on a real change, so repeated equal values neither mark the
                    // object as changed nor notify the interface.
                    this._objektTyp = value;
                    // Changed is set before the event, so handlers already see the object as
                    // modified.
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ObjektTyp"));
                }
            }
        }
        #endregion

        #region Status
        /// <summary>
        /// Workflow-Status.
        /// </summary>
        public virtual WorkflowStatus Status
        {
            get
            {
                return this._status;
            }
            set
            {
                if (this._status != value)
                {
                    this._status = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Status"));
                }
            }
        }
        #endregion

        #region Dokument
        /// <summary>
        /// Zugeordnete Rechnung.
        /// </summary>
        [FullDisplayName("Workflow-Dokument")]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValue(null)]
        public virtual DokBase Dokument
        {
            get
            {
                return this._dokument;
            }
            set
            {
                // The cast to object forces a reference comparison. An equality operator defined
                // on the referenced type is not used, so an equal but distinct instance still
                // counts as a change.
                if ((object) this._dokument != value)
                {
                    this._dokument = value;
                    this.Changed = true;
                    // Runs after _dokument is assigned, so the DokumentId setter sees the new
                    // object with a matching Id and does not clear it again. null stores Id 0.
                    this.DokumentId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
                }
            }
        }
        #endregion

        #region Mandant
        /// <summary>
        /// Der Mandant, für den der Workflow angelegt worden ist.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get
            {
                return this._mandant;
            }
            set
            {
                if ((object) this._mandant != value)
                {
                    this._mandant = value;
                    this.Changed = true;
                    // Runs after the field is assigned, so the MandantId setter keeps the new
                    // Mandant. null stores 0.
                    this.MandantId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        #endregion

        #region AbsenderPerson
        /// <summary>
        /// Person im Mandantenverzeichnis, die den Workflow durch die Erstellung ausgelöst hat.
        /// </summary>
        [DisplayName("Absender")]
        [DefaultValue(null)]
        public virtual Person AbsenderPerson
        {
            get
            {
                return this._absenderPerson;
            }
            set
            {
                if ((object) this._absenderPerson != value)
                {
                    this._absenderPerson = value;
                    this.Changed = true;
                    // Runs after the field is assigned, so the AbsenderPersonId setter keeps the
                    // new reference.
                    this.AbsenderPersonId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AbsenderPerson"));
                }
            }
        }
        #endregion

        #region AbsenderSachbearbeiter
        /// <summary>
        /// Sachbearbeiter, für den der Workflow eine Aufgabe darstellt.
        /// </summary>
        [DefaultValue(null)]
        public virtual SbBase AbsenderSachbearbeiter
        {
            get
            {
                return this._absenderSachbearbeiter;
            }
            set
            {
                if ((object) this._absenderSachbearbeiter != value)
                {
                    this._absenderSachbearbeiter = value;
                    this.Changed = true;
                    this.AbsenderSachbearbeiterId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AbsenderSachbearbeiter"));
                }
            }
        }
        #endregion

        #region AbsenderKonto
        /// <summary>
        /// Referenz auf das Konto im Kontenverzeichnis des Mandanten, für den der Workflow eine Aufavbe darstellt.
        /// </summary>
        [DisplayName("Absenderkonto")]
        [DefaultValue(null)]
        public virtual Konto AbsenderKonto
        {
            get
            {
                return this._absenderKonto;
            }
            set
            {
                if ((object) this._absenderKonto != value)
                {
                    this._absenderKonto = value;
                    this.Changed = true;
                    this.AbsenderKontoId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AbsenderKonto"));
                }
            }
        }
        #endregion

        #region EmpfaengerCockpitProzessGuid
        /// <summary>
        /// REF: Cockpit-Prozess-GUID des Cockpit-Prozesses, für den Cockpit-Aufgabe erstellt worden ist.
        /// Es wird die GUID nicht als Id eines referenzierten Business-Objekts gespeichert, da der referenzierte Cockpit-Prozess
        /// und die zugeordneten Cockpit-Aufgaben u.U. von einem Mandanten-Account in einen anderen Mandanten-Account übertragen
        /// werden.
        /// </summary>
        public virtual Guid EmpfaengerCockpitProzessGuid
        {
            get
            {
                return this._empfaengerCockpitProzessGuid;
            }
            set
            {
                // Guid.Empty is the initial value, so assigning it to a new object raises nothing.
                if (this._empfaengerCockpitProzessGuid != value)
                {
                    this._empfaengerCockpitProzessGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EmpfaengerCockpitProzessGuid"));
                }
            }
        }
        #endregion

        #region EmpfaengerCockpitAufgabenGuid
        /// <summary>
        /// REF: Cockpit-Aufgabe-GUID der Cockpit-Aufgabe, für die ein Workflow angelegt worden ist.
        /// Es wird die GUID nicht als Id eines referenzierten Business-Objekts gespeichert, da die referenzierte Cockpit-Aufgabe
        /// u.U. von einem Mandanten-Account in einen anderen Mandanten-Account übertragen wird.
        /// </summary>
        public virtual Guid EmpfaengerCockpitAufgabenGuid
        {
            get
            {
                return this._empfaengerCockpitAufgabenGuid;
            }
            set
            {
                if (this._empfaengerCockpitAufgabenGuid != value)
                {
                    this._empfaengerCockpitAufgabenGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EmpfaengerCockpitAufgabenGuid"));
                }
            }
        }
        #endregion

        #region PrueferGruppe
        /// <summary>
        /// Prüfergruppe
        /// </summary>
        [DisplayName("Prüfergruppe")]
        [DefaultValue(null)]
        public virtual WorkflowPrueferGruppe PrueferGruppe
        {
            get
            {
                return this._prueferGruppe;
            }
            set
            {
                if ((object) this._prueferGruppe != value)
                {
                    this._prueferGruppe = value;
                    this.Changed = true;
                    // Runs after the field is assigned, so the PrueferGruppeId setter keeps the
                    // new group.
                    this.PrueferGruppeId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("PrueferGruppe"));
                }
            }
        }
        #endregion

        #region PrueferAnzahl
        /// <summary>
        /// Anzahl der benötigten Prüfer.
        /// </summary>
        [DisplayName("Anzahl benötigter Zustimmungen")]
        [DisplayFormat("0.")]
        public virtual int PrueferAnzahl
        {
            get
            {
                return this._prueferAnzahl;
            }
            set
            {
                if (this._prueferAnzahl != value)
                {
                    this._prueferAnzahl = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("PrueferAnzahl"));
                }
            }
        }
        #endregion

        #region DokumentBereich
        /// <summary>
        /// Dokumenten-Bereich, in dem eine Rechnung in der Dokumenten-Organisation einsortiert wird.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual long DokumentBereich
        {
            get
            {
                return this._dokumentBereich;
            }
            set
            {
                if (this._dokumentBereich != value)
                {
                    this._dokumentBereich = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("DokumentBereich"));
                }
            }
        }
        #endregion

        #region BelegBetrag
        /// <summary>
        /// Brutto-Betrag der Rechnung.
        /// </summary>
        [DisplayName("Betrag")]
        [DisplayFormat("0.")]
        public virtual decimal BelegBetrag
        {
            get
            {
                return this._belegBetrag;
            }
            set
            {
                if (this._belegBetrag != value)
                {
                    this._belegBetrag = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegBetrag"));
                }
            }
        }
        #endregion

        #region BelegGutschrift
        /// <summary>
        /// Kennzeichen für das Buchungsmemo bzw. für die Soll/Haben-Kennzeichen der einzelnen Beleg-Positionen.
        /// </summary>
        [DisplayName("Gutschrift")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool BelegGutschrift
        {
            get
            {
                return this._belegGutschrift;
            }
            set
            {
                if (this._belegGutschrift != value)
                {
                    this._belegGutschrift = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegGutschrift"));
                }
            }
        }
        #endregion

        #region BelegGegenkonto
        /// <summary>
        /// Sachkonto, das in der Rechnung angegeben worden ist (StandKonto).
        /// Das StandKonto ist das Sachkonto, aus dem das Kreditorenkonto abgeleitet wird. Über die Kreditorengruppe ergibt sich auch das Aufwandskonto, das
        /// als Sachkonto der ersten Beleg-Position eingetragen werden muss.
        /// </summary>
        [DisplayName("Gegenkonto")]
        [DefaultValue(null)]
        public virtual Sachkonto BelegGegenkonto
        {
            get
            {
                return this._belegGegenkonto;
            }
            set
            {
                if ((object) this._belegGegenkonto != value)
                {
                    this._belegGegenkonto = value;
                    this.Changed = true;
                    // Runs after the field is assigned, so the BelegGegenkontoId setter keeps the
                    // new account.
                    this.BelegGegenkontoId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegGegenkonto"));
                }
            }
        }
        #endregion

        #region BelegNummer1
        /// <summary>
        /// Für die Beleg-Nummer des Workflow-Objekts wird die Rechnungsnummer eingetragen.
        /// </summary>
        [DisplayName("Belegnummer 1")]
        public virtual string BelegNummer1
        {
            get
            {
                return this._belegNummer1;
            }
            set
            {
                // Ordinal string comparison: null and "" count as different values and mark the
                // object as changed.
                if (this._belegNummer1 != value)
                {
                    this._belegNummer1 = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegNummer1"));
                }
            }
        }
        #endregion

        #region BelegNummer2
        /// <summary>
        /// Für die Nummer 2 des Workflow-Objekts wird der Workflow-Pfad, den die Rechnung in der Dokumenten-Organisation bekommen hat, eingetragen.
        /// </summary>
        [DisplayName("Belegnummer 2")]
        public virtual string BelegNummer2
        {
            get
            {
                return this._belegNummer2;
            }
            set
            {
                if (this._belegNummer2 != value)
                {
                    this._belegNummer2 = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegNummer2"));
                }
            }
        }
        #endregion

        #region BelegDatum
        /// <summary>
        /// Datum der Rechnung.
        /// </summary>
        [DisplayName("Datum")]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime BelegDatum
        {
            get
            {
                return this._belegDatum;
            }
            set
            {
                // DateTime comparison ignores Kind, so the same ticks in a different Kind are not
                // a change.
                if (this._belegDatum != value)
                {
                    this._belegDatum = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegDatum"));
                }
            }
        }
        #endregion

        #region BelegFrist
        /// <summary>
        /// Fälligkeitsdatum der Rechnung.
        /// </summary>
        [DisplayName("Frist")]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime BelegFrist
        {
            get
            {
                return this._belegFrist;
            }
            set
            {
                if (this._belegFrist != value)
                {
                    this._belegFrist = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegFrist"));
                }
            }
        }
        #endregion

        #region BelegText
        /// <summary>
        /// Text für die erste Beleg-Position.
        /// </summary>
        [DisplayName("Text")]
        public virtual string BelegText
        {
            get
            {
                return this._belegText;
            }
            set
            {
                if (this._belegText != value)
                {
                    this._belegText = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegText"));
                }
            }
        }
        #endregion

        #region BelegKostenstelle
        /// <summary>
        /// Kostenstelle (Dimension 1).
        /// </summary>
        [DisplayName("Kostenstelle")]
        [DefaultValue(null)]
        public virtual Kostenstelle BelegKostenstelle
        {
            get
            {
                return this._belegKostenstelle;
            }
            set
            {
                if ((object) this._belegKostenstelle != value)
                {
                    this._belegKostenstelle = value;
                    this.Changed = true;
                    // Runs after the field is assigned, so the BelegKostenstelleId setter keeps
                    // the new reference.
                    this.BelegKostenstelleId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegKostenstelle"));
                }
            }
        }
        #endregion

        #region BelegKostentraeger
        /// <summary>
        /// Kostenträger (Dimension 2).
        /// </summary>
        [DisplayName("Kostenträger")]
        [DefaultValue(null)]
        public virtual Kostenstelle BelegKostentraeger
        {
            get
            {
                return this._belegKostentraeger;
            }
            set
            {
                if ((object) this._belegKostentraeger != value)
                {
                    this._belegKostentraeger = value;
                    this.Changed = true;
                    // Runs after the field is assigned, so the BelegKostentraegerId setter keeps
                    // the new reference.
                    this.BelegKostentraegerId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegKostentraeger"));
                }
            }
        }
        #endregion

        #region BelegSkonto1
        /// <summary>
        /// Skonto 1 der Rechnung.
        /// </summary>
        [DisplayName("Skonto 1")]
        [DisplayFormat("0.")]
        public virtual decimal BelegSkonto1
        {
            get
            {
                return this._belegSkonto1;
            }
            set
            {
                if (this._belegSkonto1 != value)
                {
                    this._belegSkonto1 = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegSkonto1"));
                }
            }
        }
        #endregion

        #region BelegSkonto2
        /// <summary>
        /// Skonto 2 der Rechnung.
        /// </summary>
        [DisplayName("Skonto 2")]
        [DisplayFormat("N0")]
        public virtual decimal BelegSkonto2
        {
            get
            {
                return this._belegSkonto2;
            }
            set
            {
                if (this._belegSkonto2 != value)
                {
                    this._belegSkonto2 = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegSkonto2"));
                }
            }
        }
        #endregion

        #region BelegWeiterberechnen
        /// <summary>
        /// Zu der Beleg-Position wird spezifiziert, ob die Aufwendung weiterberechnet werden soll.
        /// </summary>
        [DisplayName("Weiterberechnen")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool BelegWeiterberechnen
        {
            get
            {
                return this._belegWeiterberechnen;
            }
            set
            {
                if (this._belegWeiterberechnen != value)
                {
                    this._belegWeiterberechnen = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegWeiterberechnen"));
                }
            }
        }
        #endregion

        #region BelegWeiterberechnet
        /// <summary>
        /// Ist die Aufwendung weiterberechnet worden, dann kann mit Hilfe dieses Kennzeichens der Erfassungsvorgang als abgeschlossen
        /// dokumentiert werden, sofern ein weitere Prüfungen / Bearbeitungen noch notwendig sind.
        /// </summary>
        [DisplayName("Weiterberechnet")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool BelegWeiterberechnet
        {
            get
            {
                return this._belegWeiterberechnet;
            }
            set
            {
                if (this._belegWeiterberechnet != value)
                {
                    this._belegWeiterberechnet = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegWeiterberechnet"));
                }
            }
        }
        #endregion

        #region ErfassungsId
        /// <summary>
        /// REF: Id im Rechnungseingangsbuch
        /// Eintrag im Rechnungseingangsbuch, durch den die Erfassung der Rechnung im Rechnungseingangsbuch zugeordnet wird.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual long ErfassungsId
        {
            get
            {
                return this._erfassungsId;
            }
            set
            {
                if (this._erfassungsId != value)
                {
                    this._erfassungsId = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ErfassungsId"));
                }
            }
        }
        #endregion

        #region ErfassungsText
        /// <summary>
        /// Text für die Erfassung im Rechnungseingangsbuch
        /// </summary>
        [DisplayName("Erfassungstext")]
        public virtual string ErfassungsText
        {
            get
            {
                return this._erfassungsText;
            }
            set
            {
                if (this._erfassungsText != value)
                {
                    this._erfassungsText = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ErfassungsText"));
                }
            }
        }
        #endregion

        #region EmpfaengerProzessId
        /// <summary>
        /// REF: Id eines Cockpit-Prozesses im System des Mandanten-Accounts, der den Cockpit-Prozess für den Workflow zugeordnet hat.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual long EmpfaengerProzessId
        {
            get
            {
                return this._empfaengerProzessId;
            }
            set
            {
                if (this._empfaengerProzessId != value)
                {
                    this._empfaengerProzessId = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EmpfaengerProzessId"));
                }
            }
        }
        #endregion

        #region PruefungGrenzbetrag
        /// <summary>
        /// Wert, ab dem die Prüfung der zuordnungen ausgeführt werden soll.
        /// </summary>
        [DisplayName("Grenzbetrag Prüfergruppe")]
        [DisplayFormat("0.")]
        public virtual decimal PruefungGrenzbetrag
        {
            get
            {
                return this._pruefungGrenzbetrag;
            }
            set
            {
                if (this._pruefungGrenzbetrag != value)
                {
                    this._pruefungGrenzbetrag = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("PruefungGrenzbetrag"));
                }
            }
        }
        #endregion

        #region Steuerschluessel
        /// <summary>
        /// Der Steuerschlüssel wird in der Rechnung angegeben. Der Standard-Schlüssel des Gegenkontos wird ersetzt.
        /// </summary>
        [DisplayName("Steuerschlüssel")]
        [DefaultValue(null)]
        public virtual Steuerschluessel Steuerschluessel
        {
            get
            {
                return this._steuerschluessel;
            }
            set
            {
                if ((object) this._steuerschluessel != value)
                {
                    this._steuerschluessel = value;
                    this.Changed = true;
                    // Runs after the field is assigned, so the SteuerschluesselId setter keeps the
                    // new tax key.
                    this.SteuerschluesselId = (value != null ? value.Id : 0L);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
                }
            }
        }
        #endregion

        #region BelegPositionenVerwendung
        /// <summary>
        /// Zuordnung des Beleg-Betrags zum Sachkonto oder zur Kostenstelle.
        /// </summary>
        [DisplayName("Buchungsmodus")]
        public virtual BelegPositionenVerwendung BelegPositionenVerwendung
        {
            get
            {
                return this._belegPositionenVerwendung;
            }
            set
            {
                if (this._belegPositionenVerwendung != value)
                {
                    this._belegPositionenVerwendung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegPositionenVerwendung"));
                }
            }
        }
        #endregion

        #region IsExported
        /// <summary>
        /// Ist die Rechnung exportiert worden?
        /// </summary>
        [DisplayName("Exportiert")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsExported
        {
            get
            {
                return this._isExported;
            }
            set
            {
                if (this._isExported != value)
                {
                    this._isExported = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsExported"));
                }
            }
        }
        #endregion

        //------------------------------- Read_-_only_-_Properties -------------------------------

        #region DokumentLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "Dokument" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool DokumentLoaded
        {
            get
            {
                return this._dokumentLoaded;
            }
            // Only stores the flag: no change tracking and no notification.
            set
            {
                this._dokumentLoaded = value;
            }
        }
        #endregion
        #region DokumentId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "Dokument", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long DokumentId
        {
            get
            {
                // A loaded object wins over the stored Id, so an Id the object gets later, for
                // example when it is saved, shows up here without the field being updated.
                if (this.Dokument != null)
                {
                    return this.Dokument.Id;
                }
                else
                {
                    return this._dokumentId;
                }

            }
            set
            {
                // Compares against the stored field, not the getter. While Dokument is loaded the
                // getter returns Dokument.Id, which can differ from the field.
                if (this._dokumentId == value)
                {
                    return;
                }
                this._dokumentId = value;
                this.OnPropertyChanged("DokumentId");
                this.Changed = true;
                // The loaded reference is dropped only when it points at a different Id; an Id
                // that matches the loaded object leaves it in place. Example: with Dokument loaded
                // at Id 5, setting DokumentId to 7 raises "DokumentId" (7), then clearing Dokument
                // runs its setter, which writes DokumentId = 0 and raises "DokumentId" (0) and
                // "Dokument", before this block restores 7.
                if (this._dokument != null && this._dokument.Id != value)
                {
                    // Going through the Dokument setter rather than the field marks the object as
                    // changed and notifies "Dokument". As a side effect, that setter resets the Id
                    // to 0.
                    this.Dokument = null;
                    // Cleared so that the reference for the new Id is loaded again instead of the
                    // stale object being taken as current.
                    this._dokumentLoaded = false;
                    // Must come after clearing Dokument, whose setter has just overwritten the Id
                    // with 0. Without this line the requested Id would be lost.
                    this._dokumentId = value;
                    // Second notification so listeners end on the final Id rather than the
                    // intermediate 0.
                    this.OnPropertyChanged("DokumentId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.DokumentId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "Dokument" ausgelöst wird.</param>
        protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
        {
            // Writes the fields directly: Changed is not set, the Loaded flag is left as it is,
            // and no "DokumentId" notification is raised, even when the Id changes.
            this._dokument = value;
            if (value == null)
            {
                // A null reference stores Id 0, the same value the Dokument setter uses for "no
                // reference".
                this._dokumentId = 0;
            }
            else
            {
                this._dokumentId = value.Id;
            }
            // "Dokument" is raised only on request; the same event fires even when the reference
            // did not change.
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Dokument");
            }
        }

        #endregion
        #region MandantLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "Mandant" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get
            {
                return this._mandantLoaded;
            }
            // Only stores the flag: no change tracking and no notification.
            set
            {
                this._mandantLoaded = value;
            }
        }
        #endregion
        #region MandantId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "Mandant", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long MandantId
        {
            get
            {
                if (this.Mandant != null)
                {
                    return this.Mandant.Id;
                }
                else
                {
                    return this._mandantId;
                }

            }
            set
            {
                if (this._mandantId == value)
                {
                    return;
                }
                this._mandantId = value;
                this.OnPropertyChanged("MandantId");
                this.Changed = true;
                // Same pattern as DokumentId: a different Id drops the loaded Mandant through its
                // setter, which resets the Id to 0; the Id is then restored and notified again.
                // Listeners see value, 0, value.
                if (this._mandant != null && this._mandant.Id != value)
                {
                    this.Mandant = null;
                    this._mandantLoaded = false;
                    // Restores the requested Id after the Mandant setter has written 0.
                    this._mandantId = value;
                    this.OnPropertyChanged("MandantId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.MandantId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "Mandant" ausgelöst wird.</param>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            // Sets the reference without marking the object as changed and without a "MandantId"
            // notification; MandantLoaded stays untouched.
            this._mandant = value;
            if (value == null)
            {
                this._mandantId = 0;
            }
            else
            {
                this._mandantId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Mandant");
            }
        }

        #endregion
        #region AbsenderPersonLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "AbsenderPerson" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool AbsenderPersonLoaded
        {
            get
            {
                return this._absenderPersonLoaded;
            }
            set
            {
                this._absenderPersonLoaded = value;
            }
        }
        #endregion
        #region AbsenderPersonId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "AbsenderPerson", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long AbsenderPersonId
        {
            get
            {
                if (this.AbsenderPerson != null)
                {
                    return this.AbsenderPerson.Id;
                }
                else
                {
                    return this._absenderPersonId;
                }

            }
            set
            {
                if (this._absenderPersonId == value)
                {
                    return;
                }
                this._absenderPersonId = value;
                this.OnPropertyChanged("AbsenderPersonId");
                this.Changed = true;
                // A different Id clears the loaded AbsenderPerson through its setter; the
                // intermediate Id 0 written there is overwritten on the next lines.
                if (this._absenderPerson != null && this._absenderPerson.Id != value)
                {
                    this.AbsenderPerson = null;
                    this._absenderPersonLoaded = false;
                    // Restores the requested Id after the AbsenderPerson setter has reset it to 0.
                    this._absenderPersonId = value;
                    this.OnPropertyChanged("AbsenderPersonId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.AbsenderPersonId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "AbsenderPerson" ausgelöst wird.</param>
        protected internal void SetAbsenderPerson(Person value, bool raisePropertyChanged)
        {
            // Not change-tracked; only "AbsenderPerson" is raised, and only when
            // raisePropertyChanged is true.
            this._absenderPerson = value;
            if (value == null)
            {
                this._absenderPersonId = 0;
            }
            else
            {
                this._absenderPersonId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("AbsenderPerson");
            }
        }

        #endregion
        #region AbsenderSachbearbeiterLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "AbsenderSachbearbeiter" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool AbsenderSachbearbeiterLoaded
        {
            get
            {
                return this._absenderSachbearbeiterLoaded;
            }
            set
            {
                this._absenderSachbearbeiterLoaded = value;
            }
        }
        #endregion
        #region AbsenderSachbearbeiterId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "AbsenderSachbearbeiter", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long AbsenderSachbearbeiterId
        {
            get
            {
                if (this.AbsenderSachbearbeiter != null)
                {
                    return this.AbsenderSachbearbeiter.Id;
                }
                else
                {
                    return this._absenderSachbearbeiterId;
                }

            }
            set
            {
                if (this._absenderSachbearbeiterId == value)
                {
                    return;
                }
                this._absenderSachbearbeiterId = value;
                this.OnPropertyChanged("AbsenderSachbearbeiterId");
                this.Changed = true;
                // A different Id clears the loaded AbsenderSachbearbeiter through its setter; that
                // setter's reset to 0 is undone below.
                if (this._absenderSachbearbeiter != null && this._absenderSachbearbeiter.Id != value)
                {
                    this.AbsenderSachbearbeiter = null;
                    this._absenderSachbearbeiterLoaded = false;
                    // Restores the requested Id after the setter has written 0.
                    this._absenderSachbearbeiterId = value;
                    this.OnPropertyChanged("AbsenderSachbearbeiterId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.AbsenderSachbearbeiterId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "AbsenderSachbearbeiter" ausgelöst wird.</param>
        protected internal void SetAbsenderSachbearbeiter(SbBase value, bool raisePropertyChanged)
        {
            // Not change-tracked; no "AbsenderSachbearbeiterId" notification, the Loaded flag
            // stays as it is.
            this._absenderSachbearbeiter = value;
            if (value == null)
            {
                this._absenderSachbearbeiterId = 0;
            }
            else
            {
                this._absenderSachbearbeiterId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("AbsenderSachbearbeiter");
            }
        }

        #endregion
        #region AbsenderKontoLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "AbsenderKonto" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool AbsenderKontoLoaded
        {
            get
            {
                return this._absenderKontoLoaded;
            }
            set
            {
                this._absenderKontoLoaded = value;
            }
        }
        #endregion
        #region AbsenderKontoId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "AbsenderKonto", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long AbsenderKontoId
        {
            get
            {
                if (this.AbsenderKonto != null)
                {
                    return this.AbsenderKonto.Id;
                }
                else
                {
                    return this._absenderKontoId;
                }

            }
            set
            {
                if (this._absenderKontoId == value)
                {
                    return;
                }
                this._absenderKontoId = value;
                this.OnPropertyChanged("AbsenderKontoId");
                this.Changed = true;
                // A different Id clears the loaded AbsenderKonto through its setter; the Id is
                // then restored and notified a second time.
                if (this._absenderKonto != null && this._absenderKonto.Id != value)
                {
                    this.AbsenderKonto = null;
                    this._absenderKontoLoaded = false;
                    // Restores the requested Id after the AbsenderKonto setter has reset it to 0.
                    this._absenderKontoId = value;
                    this.OnPropertyChanged("AbsenderKontoId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.AbsenderKontoId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "AbsenderKonto" ausgelöst wird.</param>
        protected internal void SetAbsenderKonto(Konto value, bool raisePropertyChanged)
        {
            // Not change-tracked; null stores Id 0.
            this._absenderKonto = value;
            if (value == null)
            {
                this._absenderKontoId = 0;
            }
            else
            {
                this._absenderKontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("AbsenderKonto");
            }
        }

        #endregion
        #region PrueferGruppeLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "PrueferGruppe" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool PrueferGruppeLoaded
        {
            get
            {
                return this._prueferGruppeLoaded;
            }
            set
            {
                this._prueferGruppeLoaded = value;
            }
        }
        #endregion
        #region PrueferGruppeId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "PrueferGruppe", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long PrueferGruppeId
        {
            get
            {
                if (this.PrueferGruppe != null)
                {
                    return this.PrueferGruppe.Id;
                }
                else
                {
                    return this._prueferGruppeId;
                }

            }
            set
            {
                if (this._prueferGruppeId == value)
                {
                    return;
                }
                this._prueferGruppeId = value;
                this.OnPropertyChanged("PrueferGruppeId");
                this.Changed = true;
                // A different Id clears the loaded PrueferGruppe through its setter; the
                // intermediate Id 0 is overwritten below.
                if (this._prueferGruppe != null && this._prueferGruppe.Id != value)
                {
                    this.PrueferGruppe = null;
                    this._prueferGruppeLoaded = false;
                    // Restores the requested Id after the PrueferGruppe setter has written 0.
                    this._prueferGruppeId = value;
                    this.OnPropertyChanged("PrueferGruppeId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.PrueferGruppeId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "PrueferGruppe" ausgelöst wird.</param>
        protected internal void SetPrueferGruppe(WorkflowPrueferGruppe value, bool raisePropertyChanged)
        {
            // Not change-tracked; only "PrueferGruppe" is raised on request.
            this._prueferGruppe = value;
            if (value == null)
            {
                this._prueferGruppeId = 0;
            }
            else
            {
                this._prueferGruppeId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("PrueferGruppe");
            }
        }

        #endregion
        #region BelegGegenkontoLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "BelegGegenkonto" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool BelegGegenkontoLoaded
        {
            get
            {
                return this._belegGegenkontoLoaded;
            }
            set
            {
                this._belegGegenkontoLoaded = value;
            }
        }
        #endregion
        #region BelegGegenkontoId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "BelegGegenkonto", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long BelegGegenkontoId
        {
            get
            {
                if (this.BelegGegenkonto != null)
                {
                    return this.BelegGegenkonto.Id;
                }
                else
                {
                    return this._belegGegenkontoId;
                }

            }
            set
            {
                if (this._belegGegenkontoId == value)
                {
                    return;
                }
                this._belegGegenkontoId = value;
                this.OnPropertyChanged("BelegGegenkontoId");
                this.Changed = true;
                // A different Id clears the loaded BelegGegenkonto through its setter; the Id is
                // restored and notified again.
                if (this._belegGegenkonto != null && this._belegGegenkonto.Id != value)
                {
                    this.BelegGegenkonto = null;
                    this._belegGegenkontoLoaded = false;
                    // Restores the requested Id after the BelegGegenkonto setter has reset it to
                    // 0.
                    this._belegGegenkontoId = value;
                    this.OnPropertyChanged("BelegGegenkontoId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.BelegGegenkontoId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "BelegGegenkonto" ausgelöst wird.</param>
        protected internal void SetBelegGegenkonto(Sachkonto value, bool raisePropertyChanged)
        {
            // Not change-tracked; the Loaded flag is not touched.
            this._belegGegenkonto = value;
            if (value == null)
            {
                this._belegGegenkontoId = 0;
            }
            else
            {
                this._belegGegenkontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("BelegGegenkonto");
            }
        }

        #endregion
        #region BelegKostenstelleLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "BelegKostenstelle" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool BelegKostenstelleLoaded
        {
            get
            {
                return this._belegKostenstelleLoaded;
            }
            set
            {
                this._belegKostenstelleLoaded = value;
            }
        }
        #endregion
        #region BelegKostenstelleId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "BelegKostenstelle", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long BelegKostenstelleId
        {
            get
            {
                if (this.BelegKostenstelle != null)
                {
                    return this.BelegKostenstelle.Id;
                }
                else
                {
                    return this._belegKostenstelleId;
                }

            }
            set
            {
                if (this._belegKostenstelleId == value)
                {
                    return;
                }
                this._belegKostenstelleId = value;
                this.OnPropertyChanged("BelegKostenstelleId");
                this.Changed = true;
                // A different Id clears the loaded BelegKostenstelle through its setter; that
                // setter's reset to 0 is undone below.
                if (this._belegKostenstelle != null && this._belegKostenstelle.Id != value)
                {
                    this.BelegKostenstelle = null;
                    this._belegKostenstelleLoaded = false;
                    // Restores the requested Id after the setter has written 0.
                    this._belegKostenstelleId = value;
                    this.OnPropertyChanged("BelegKostenstelleId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.BelegKostenstelleId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "BelegKostenstelle" ausgelöst wird.</param>
        protected internal void SetBelegKostenstelle(Kostenstelle value, bool raisePropertyChanged)
        {
            // Not change-tracked; null stores Id 0.
            this._belegKostenstelle = value;
            if (value == null)
            {
                this._belegKostenstelleId = 0;
            }
            else
            {
                this._belegKostenstelleId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("BelegKostenstelle");
            }
        }

        #endregion
        #region BelegKostentraegerLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "BelegKostentraeger" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool BelegKostentraegerLoaded
        {
            get
            {
                return this._belegKostentraegerLoaded;
            }
            set
            {
                this._belegKostentraegerLoaded = value;
            }
        }
        #endregion
        #region BelegKostentraegerId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "BelegKostentraeger", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long BelegKostentraegerId
        {
            get
            {
                if (this.BelegKostentraeger != null)
                {
                    return this.BelegKostentraeger.Id;
                }
                else
                {
                    return this._belegKostentraegerId;
                }

            }
            set
            {
                if (this._belegKostentraegerId == value)
                {
                    return;
                }
                this._belegKostentraegerId = value;
                this.OnPropertyChanged("BelegKostentraegerId");
                this.Changed = true;
                // A different Id clears the loaded BelegKostentraeger through its setter; the Id
                // is restored and notified again.
                if (this._belegKostentraeger != null && this._belegKostentraeger.Id != value)
                {
                    this.BelegKostentraeger = null;
                    this._belegKostentraegerLoaded = false;
                    // Restores the requested Id after the BelegKostentraeger setter has reset it
                    // to 0.
                    this._belegKostentraegerId = value;
                    this.OnPropertyChanged("BelegKostentraegerId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.BelegKostentraegerId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "BelegKostentraeger" ausgelöst wird.</param>
        protected internal void SetBelegKostentraeger(Kostenstelle value, bool raisePropertyChanged)
        {
            // Not change-tracked; only "BelegKostentraeger" is raised on request.
            this._belegKostentraeger = value;
            if (value == null)
            {
                this._belegKostentraegerId = 0;
            }
            else
            {
                this._belegKostentraegerId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("BelegKostentraeger");
            }
        }

        #endregion
        #region SteuerschluesselLoaded
        /// <summary>
        /// HINWEIS: Dieses Property existiert aus technischen Gründen und ist nicht für die Verwendung durch Endanwender vorgesehen!
        /// Gibt an, ob die read-only property "Steuerschluessel" bereits initialisiert wurde oder nicht.
        /// </summary>
        [Browsable(false)]
        public bool SteuerschluesselLoaded
        {
            get
            {
                return this._steuerschluesselLoaded;
            }
            set
            {
                this._steuerschluesselLoaded = value;
            }
        }
        #endregion
        #region SteuerschluesselId
        /// <summary>
        /// Die Id des Objekts aus der Read-only-Property "Steuerschluessel", sofern diese Property geladen wurde.
        /// </summary>
        public virtual long SteuerschluesselId
        {
            get
            {
                if (this.Steuerschluessel != null)
                {
                    return this.Steuerschluessel.Id;
                }
                else
                {
                    return this._steuerschluesselId;
                }

            }
            set
            {
                if (this._steuerschluesselId == value)
                {
                    return;
                }
                this._steuerschluesselId = value;
                this.OnPropertyChanged("SteuerschluesselId");
                this.Changed = true;
                // A different Id clears the loaded Steuerschluessel through its setter; the
                // intermediate Id 0 is overwritten below.
                if (this._steuerschluessel != null && this._steuerschluessel.Id != value)
                {
                    this.Steuerschluessel = null;
                    this._steuerschluesselLoaded = false;
                    // Restores the requested Id after the Steuerschluessel setter has written 0.
                    this._steuerschluesselId = value;
                    this.OnPropertyChanged("SteuerschluesselId");
                }
            }
        }

        /// <summary>
        /// Setzt den Verweis auf das mit WorkflowObjekt.SteuerschluesselId verknüpfte Objekt, ohne das WorkflowObjekt als geändert zu markieren.
        /// </summary>
        /// <param name="value">Das neue Objekt, welches das bestehende im WorkflowObjekt ersetzen soll.</param>
        /// <param name="raisePropertyChanged">Gibt an, ob eine Änderungsbenachrichtigung für "Steuerschluessel" ausgelöst wird.</param>
        protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged)
        {
            // Not change-tracked; no "SteuerschluesselId" notification.
            this._steuerschluessel = value;
            if (value == null)
            {
                this._steuerschluesselId = 0;
            }
            else
            {
                this._steuerschluesselId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Steuerschluessel");
            }
        }

        #endregion
      #endregion

        #region Static Methods
        /// <summary>
        /// Vergleicht zwei Objekte der Klasse WorkflowObjekt hinsichtlich der Gleichheit ihrer Eigenschaften.
        /// </summary>
        public static bool BaseObjectEquals(WorkflowObjekt x, WorkflowObjekt y)
        {
            // Compares every property; nothing is ignored.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Vergleicht zwei Objekte der Klasse WorkflowObjekt hinsichtlich der Gleichheit ihrer Eigenschaften.
        /// Optionale Parameter ignoreProperty ist ein Prädikat, das für die Eigenschaften erfüllt sein muss, die ignoriert werden sollen.
        /// </summary>
        public static bool BaseObjectEquals(WorkflowObjekt x, WorkflowObjekt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Covers the same instance and two nulls; the next check then guarantees both sides
            // are non-null.
            if ((object)x == (object)y)
            {
                return true;
            }
            if ((x == null) || (y == null))
            {
                return false;
            }
            // References are compared by Id, not by instance, so a loaded and an unloaded side
            // with the same Id are equal. Strings use ordinal ==, so null and "" differ. DateTime
            // == compares ticks only and ignores Kind. Decimal == treats 1.0 and 1.00 as equal.
            // Each name passed to ignoreProperty must match the property name exactly.
            if (((ignoreProperty != null && ignoreProperty("ObjektTyp")) || x.ObjektTyp == y.ObjektTyp) &&
                ((ignoreProperty != null && ignoreProperty("Status")) || x.Status == y.Status) &&
                ((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId) &&
                ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId) &&
                ((ignoreProperty != null && ignoreProperty("AbsenderPersonId")) || x.AbsenderPersonId == y.AbsenderPersonId) &&
                ((ignoreProperty != null && ignoreProperty("AbsenderSachbearbeiterId")) || x.AbsenderSachbearbeiterId == y.AbsenderSachbearbeiterId) &&
                ((ignoreProperty != null && ignoreProperty("AbsenderKontoId")) || x.AbsenderKontoId == y.AbsenderKontoId) &&
                ((ignoreProperty != null && ignoreProperty("EmpfaengerCockpitProzessGuid")) || x.EmpfaengerCockpitProzessGuid == y.EmpfaengerCockpitProzessGuid) &&
                ((ignoreProperty != null && ignoreProperty("EmpfaengerCockpitAufgabenGuid")) || x.EmpfaengerCockpitAufgabenGuid == y.EmpfaengerCockpitAufgabenGuid) &&
                ((ignoreProperty != null && ignoreProperty("PrueferGruppeId")) || x.PrueferGruppeId == y.PrueferGruppeId) &&
                ((ignoreProperty != null && ignoreProperty("PrueferAnzahl")) || x.PrueferAnzahl == y.PrueferAnzahl) &&
                ((ignoreProperty != null && ignoreProperty("DokumentBereich")) || x.DokumentBereich == y.DokumentBereich) &&
                ((ignoreProperty != null && ignoreProperty("BelegBetrag")) || x.BelegBetrag == y.BelegBetrag) &&
                ((ignoreProperty != null && ignoreProperty("BelegGutschrift")) || x.BelegGutschrift == y.BelegGutschrift) &&
                ((ignoreProperty != null && ignoreProperty("BelegGegenkontoId")) || x.BelegGegenkontoId == y.BelegGegenkontoId) &&
                ((ignoreProperty != null && ignoreProperty("BelegNummer1")) || x.BelegNummer1 == y.BelegNummer1) &&
                ((ignoreProperty != null && ignoreProperty("BelegNummer2")) || x.BelegNummer2 == y.BelegNummer2) &&
                ((ignoreProperty != null && ignoreProperty("BelegDatum")) || x.BelegDatum == y.BelegDatum) &&
                ((ignoreProperty != null && ignoreProperty("BelegFrist")) || x.BelegFrist == y.BelegFrist) &&
                ((ignoreProperty != null && ignoreProperty("BelegText")) || x.BelegText == y.BelegText) &&
                ((ignoreProperty != null && ignoreProperty("BelegKostenstelleId")) || x.BelegKostenstelleId == y.BelegKostenstelleId) &&
                ((ignoreProperty != null && ignoreProperty("BelegKostentraegerId")) || x.BelegKostentraegerId == y.BelegKostentraegerId) &&
                ((ignoreProperty != null && ignoreProperty("BelegSkonto1")) || x.BelegSkonto1 == y.BelegSkonto1) &&
                ((ignoreProperty != null && ignoreProperty("BelegSkonto2")) || x.BelegSkonto2 == y.BelegSkonto2) &&
                ((ignoreProperty != null && ignoreProperty("BelegWeiterberechnen")) || x.BelegWeiterberechnen == y.BelegWeiterberechnen) &&
                ((ignoreProperty != null && ignoreProperty("BelegWeiterberechnet")) || x.BelegWeiterberechnet == y.BelegWeiterberechnet) &&
                ((ignoreProperty != null && ignoreProperty("ErfassungsId")) || x.ErfassungsId == y.ErfassungsId) &&
                ((ignoreProperty != null && ignoreProperty("ErfassungsText")) || x.ErfassungsText == y.ErfassungsText) &&
                ((ignoreProperty != null && ignoreProperty("EmpfaengerProzessId")) || x.EmpfaengerProzessId == y.EmpfaengerProzessId) &&
                ((ignoreProperty != null && ignoreProperty("PruefungGrenzbetrag")) || x.PruefungGrenzbetrag == y.PruefungGrenzbetrag) &&
                ((ignoreProperty != null && ignoreProperty("SteuerschluesselId")) || x.SteuerschluesselId == y.SteuerschluesselId) &&
                ((ignoreProperty != null && ignoreProperty("BelegPositionenVerwendung")) || x.BelegPositionenVerwendung == y.BelegPositionenVerwendung) &&
                ((ignoreProperty != null && ignoreProperty("IsExported")) || x.IsExported == y.IsExported))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
