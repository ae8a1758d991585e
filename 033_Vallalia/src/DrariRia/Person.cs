using Vallalia.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

using HmdsCommon = Vallalia.Common;
using Kanzlei = Vallalia.Kanzlei;
using Steuern = Vallalia.Steuern;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Basiskalsse für Mandant (KReditor) und Person (Debitor).
    /// </summary>
    [Serializable]
    [DokumentActivatorAttribute("Vallalia.ComponentModel.PersonDokumentActivator, DrariRia.Design, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    public abstract class Person : BaseObject
    {
        #region contructor & backstore

        /// <summary>
        /// All dated holders and collections are created here and the fields are readonly, so the
        /// getters never return null and subclasses can rely on them.
        /// </summary>
        protected Person()
        {
            _anschriftPostfach = new StichtagZuordnung<PostfachAnschrift>();
            _anschriftLieferung = new StichtagZuordnung<StrassenAnschrift>();
            _anschriftAbholung = new StichtagZuordnung<StrassenAnschrift>();
            _anschriftZustelllung = new StichtagZuordnung<Anschrift>();
            _anschriftRechnung = new StichtagZuordnung<Anschrift>();
            _bankverbindungen = new StichtagZuordnungCollection<Bankverbindung>();
            _steuerpflichten = new StichtagZuordnungCollection<Steuern.Steuerpflicht>();
            _kontakte = new StichtagZuordnungCollection<Kontakt>();
            _gesetzlicheVertreter = new StichtagZuordnungCollection<Person>();
            _standardbanken = new StichtagZuordnungCollection<Standardbank>();
            _beziehungen = new StichtagZuordnungCollection<Beziehung>();
        }

        private readonly StichtagZuordnung<PostfachAnschrift> _anschriftPostfach;
        private readonly StichtagZuordnung<StrassenAnschrift> _anschriftLieferung;
        private readonly StichtagZuordnung<StrassenAnschrift> _anschriftAbholung;
        private readonly StichtagZuordnung<Anschrift> _anschriftZustelllung;
        private readonly StichtagZuordnung<Anschrift> _anschriftRechnung;
        private readonly StichtagZuordnungCollection<Bankverbindung> _bankverbindungen;
        private readonly StichtagZuordnungCollection<Steuern.Steuerpflicht> _steuerpflichten;
        private readonly StichtagZuordnungCollection<Kontakt> _kontakte;
        private readonly StichtagZuordnungCollection<Person> _gesetzlicheVertreter;
        private readonly StichtagZuordnungCollection<Standardbank> _standardbanken;
        private readonly StichtagZuordnungCollection<Beziehung> _beziehungen;
        private string _zusatztext;
        private int _kundennummer;
        private DateTime _beginn;
        private DateTime _ende;
        private string _briefanrede;
        private string _briefanrede2;
        private PersonArt _art;
        private Mandant _ownerMandant;
        private int _debitorennummer;
        private int _kreditorennummer;
        private Kanzlei.DokBase _vollmachtsdatenbank;
        private DateTime _vollmachtsdatenbankDatum;
        private DateTime _vMUebermitteltAm;
        private bool _isFoerderer;
        private bool _keineWerbebriefeVersenden;
        private bool _dsgvo;
        private Int64[] _kontaktgruppenIds;
        private bool _anschriftPostfachLoaded;
        private bool _anschriftLieferungLoaded;
        private bool _anschriftAbholungLoaded;
        private bool _anschriftZustelllungLoaded;
        private bool _anschriftRechnungLoaded;
        private bool _bankverbindungenLoaded;
        private bool _steuerpflichtenLoaded;
        private bool _kontakteLoaded;
        private bool _gesetzlicheVertreterLoaded;
        private bool _standardbankenLoaded;
        private bool _beziehungenLoaded;
        #endregion

        /// <summary>
        /// Ruft die Adressen für den Postkasten der Person ab.
        /// </summary>
        [Category("2.  Anschriften")]
        [DisplayName("Postfachanschrift")]
        [ListBrowsable(false)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnung<PostfachAnschrift> AnschriftPostfach
        {
            get { return _anschriftPostfach; }
        }

        /// <summary>
        /// Ruft die Anschriften für die Lieferung der Person ab.
        /// </summary>
        [Category("2.  Anschriften")]
        [DisplayName("Lieferanschrift")]
        [ListBrowsable(false)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnung<StrassenAnschrift> AnschriftLieferung
        {
            get { return _anschriftLieferung; }
        }

        /// <summary>
        /// Ruft die Anschriften für die Abholung der Person ab.
        /// </summary>
        [DisplayName("Abholanschrift")]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnung<StrassenAnschrift> AnschriftAbholung
        {
            get { return _anschriftAbholung; }
        }

        /// <summary>
        /// Ruft die Anschriften für die Zustellung der Person ab.
        /// </summary>
        [Category("2.  Anschriften")]
        [DisplayName("Zustellanschrift")]
        [ListBrowsable(false)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnung<Anschrift> AnschriftZustelllung
        {
            get { return _anschriftZustelllung; }
        }

        /// <summary>
        /// Ruft die Anschriften für die Rechnung der Person ab.
        /// </summary>
        [Category("2.  Anschriften")]
        [DisplayName("Rechnungsanschrift")]
        [ListBrowsable(false)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnung<Anschrift> AnschriftRechnung
        {
            get { return _anschriftRechnung; }
        }

        /// <summary>
        /// Ruft die Bankverbindungen der Person ab.
        /// </summary>
        [Category("4.  Bankverbindungen")]
        [Description("Die Bankkontonummer der Person.")]
        [ListBrowsable(false)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnungCollection<Bankverbindung> Bankverbindungen
        {
            get { return _bankverbindungen; }
        }

        /// <summary>
        /// Ruft die Steuerpflcht der Person ab.
        /// </summary>
        [Category("6.  Steuerliche Erfassung")]
        [ListBrowsable(false)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnungCollection<Steuern.Steuerpflicht> Steuerpflichten
        {
            get { return _steuerpflichten; }
        }

        /// <summary>
        /// Ruft weitere Telefon- und Faxnummer, E-Mailadressen und andere Kontaktmöglichkeiten ab.
        /// </summary>
        [Category("3.  Kommunikationsverbindungen")]
        [DisplayName("Kommunikationsverbindungen")]
        [Description("Weitere Telefon- und Faxnummer, E-Mailadressen und andere Kontaktmöglichkeiten.")]
        [ListBrowsable(false)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnungCollection<Kontakt> Kontakte
        {
            get { return _kontakte; }
        }

        /// <summary>
        /// Ruft die gesetzliche Vertreter dieser Person.
        /// </summary>
        [Category("5.  Beziehungen")]
        [DisplayName("Gesetzliche Vertreter")]
        [Description("Die gesetzliche Vertreter dieser Person.")]
        [ListBrowsable(false)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnungCollection<Person> GesetzlicheVertreter
        {
            get { return _gesetzlicheVertreter; }
        }

        /// <summary>
        /// Die Standardbankverbindungen für verschiedene Verwendungen.
        /// </summary>
        [Category("4.  Bankverbindungen")]
        [Description("Die Standardbankverbindungen für verschiedene Verwendungen.")]
        [ListBrowsable(false)]
        public virtual StichtagZuordnungCollection<Standardbank> Standardbanken
        {
            get { return _standardbanken; }
        }

        /// <summary>
        /// Ruft die gesellschaftliche und geschäftliche Beziehungen dieser Person ab.
        /// </summary>
        [Category("5.  Beziehungen")]
        [DisplayName("Beziehungen")]
        [Description("Gesellschaftliche und geschäftliche Beziehungen dieser Person.")]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnungCollection<Beziehung> Beziehungen
        {
            get { return _beziehungen; }
        }


        /// <summary>
        /// Ruft allgemeine personenbezogene Informationen ab, die als Text formatiert sind.
        /// </summary>
        public virtual string Zusatztext
        {
            get { return _zusatztext; }
            set
            {
                // Setters compare before they assign, so Changed and PropertyChanged happen only
                // on a real change; the same pattern holds for the scalar properties below.
                if (_zusatztext != value)
                {
                    _zusatztext = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Zusatztext"));
                }
            }
        }

        /// <summary>
        /// Ruft die eindeutige Nummer eines Debitor oder Kreditor ab.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int Kundennummer
        {
            get { return _kundennummer; }
            set
            {
                if (_kundennummer != value)
                {
                    _kundennummer = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Kundennummer"));
                }
            }
        }

        /// <summary>
        /// Ruft den Beginn des Vertragsverhältnisses ab.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Beginn
        {
            get { return _beginn; }
            set
            {
                if (_beginn != value)
                {
                    _beginn = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Beginn"));
                }
            }
        }

        /// <summary>
        /// Ruft das Ende des Vertragsverhältnisses ab.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Ende
        {
            get { return _ende; }
            set
            {
                if (_ende != value)
                {
                    _ende = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Ende"));
                }
            }
        }

        /// <summary>
        /// Ruft den Titel dieser Person ab.
        /// </summary>
        public virtual String Briefanrede
        {
            get { return _briefanrede; }
            set
            {
                if (_briefanrede != value)
                {
                    _briefanrede = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Briefanrede"));
                }
            }
        }

        /// <summary>
        /// Ruft die Kurzbezeichnung der Person.
        /// </summary>
        public virtual String Briefanrede2
        {
            get { return _briefanrede2; }
            set
            {
                if (_briefanrede2 != value)
                {
                    _briefanrede2 = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Briefanrede2"));
                }
            }
        }

        /// <summary>
        /// Wird nicht explizt verwendet.
        /// </summary>
        public virtual PersonArt Art
        {
            get { return _art; }
            set
            {
                if (_art != value)
                {
                    _art = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Art"));
                }
            }
        }

        /// <summary>
        /// Ruft den versorgenden Mandanten dieses Debitors ab oder legt diese fest.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]

        public virtual Mandant OwnerMandant
        {
            get
            {
                return _ownerMandant;
            }
            set
            {
                // Reference comparison, so a different instance with the same Id still counts as a
                // change and raises the events.
                if (!ReferenceEquals(_ownerMandant, value))
                {
                    _ownerMandant = value;
                    Changed = true;
                    // Keeps the stored foreign key in step with the object; null maps to key 0.
                    OwnerMandantId = (value != null) ? value.Id : 0;

                    OnPropertyChanged(new PropertyChangedEventArgs("OwnerMandant"));
                }
            }
        }

        /// <summary>
        /// Ruft die eindeutige Nummer des Debitors ab oder legt diese fest.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int Debitorennummer
        {
            get { return _debitorennummer; }
            set
            {
                if (_debitorennummer != value)
                {
                    _debitorennummer = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Debitorennummer"));
                }
            }
        }

        /// <summary>
        /// Ruft die eindeutige Nummer des Kreditors ab oder legt diese fest.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int Kreditorennummer
        {
            get { return _kreditorennummer; }
            set
            {
                if (_kreditorennummer != value)
                {
                    _kreditorennummer = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Kreditorennummer"));
                }
            }
        }

        /// <summary>
        /// Ruft das Dokument ab, in dem dieser Mandant seine Ermächtigung für die Vollmachtsdatenbank erklärt.
        /// </summary>
        [FullDisplayName("Ermächtigung Vollmachtsdatenbank")]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.DokBase Vollmachtsdatenbank
        {
            get { return _vollmachtsdatenbank; }
            set
            {
                if (!ReferenceEquals(_vollmachtsdatenbank, value))
                {
                    _vollmachtsdatenbank = value;
                    Changed = true;
                    // Keeps the stored foreign key in step with the document; null maps to key 0.
                    VollmachtsdatenbankId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vollmachtsdatenbank"));
                }
            }
        }

        /// <summary>
        /// Ruft das Datum ab, an dem der Mandant seine Ermächtigung für die Vollmachtsdatenbank erklärte.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime VollmachtsdatenbankDatum
        {
            get { return _vollmachtsdatenbankDatum; }
            set
            {
                if (_vollmachtsdatenbankDatum != value)
                {
                    _vollmachtsdatenbankDatum = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("VollmachtsdatenbankDatum"));
                }
            }
        }

        /// <summary>
        /// Ruft das Datum ab, wann Steuerdaten an die Steuerverwaltung übertragen wurden ab.
        /// </summary>
        public virtual DateTime VMUebermitteltAm
        {
            get { return _vMUebermitteltAm; }
            set
            {
                if (_vMUebermitteltAm != value)
                {
                    _vMUebermitteltAm = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("VMUebermitteltAm"));
                }
            }
        }

        /// <summary>
        /// Ruft ab oder legt fest, ob dieser Mandant ein Förderer ist.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]

        public virtual bool IsFoerderer
        {
            get { return _isFoerderer; }
            set
            {
                if (_isFoerderer != value)
                {
                    _isFoerderer = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("IsFoerderer"));
                }
            }
        }

        /// <summary>
        /// Ruft ab oder legt fest, ob dem Mandanten keine Briefpost gesendet werden darf.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]

        public virtual bool KeineWerbebriefeVersenden
        {
            get { return _keineWerbebriefeVersenden; }
            set
            {
                if (_keineWerbebriefeVersenden != value)
                {
                    _keineWerbebriefeVersenden = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("KeineWerbebriefeVersenden"));
                }
            }
        }

        /// <summary>
        /// Ruft ab oder legt fest, ob bei der Person eine Einverständniserklärung bezüglich der DSGVO vorliegt.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]

        public virtual bool Dsgvo
        {
            get { return _dsgvo; }
            set
            {
                if (_dsgvo != value)
                {
                    _dsgvo = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("Dsgvo"));
                }
            }
        }

        /// <summary>
        /// Ruft die Kontaktgruppen-Id, in der sich diese Person befindet ab.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Int64[] KontaktgruppenIds
        {
            get { return _kontaktgruppenIds; }
            set
            {
                // Reference comparison on the array: setting a new array with the same contents
                // still counts as a change, while changing elements of the current array in place
                // raises nothing.
                if (_kontaktgruppenIds != value)
                {
                    _kontaktgruppenIds = value;
                    Changed = true;

                    OnPropertyChanged(new PropertyChangedEventArgs("KontaktgruppenIds"));
                }
            }
        }

        #region Skipped Loader Properties
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool AnschriftPostfachLoaded { get => _anschriftPostfachLoaded; set => _anschriftPostfachLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool AnschriftLieferungLoaded { get => _anschriftLieferungLoaded; set => _anschriftLieferungLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool AnschriftAbholungLoaded { get => _anschriftAbholungLoaded; set => _anschriftAbholungLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool AnschriftZustelllungLoaded { get => _anschriftZustelllungLoaded; set => _anschriftZustelllungLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool AnschriftRechnungLoaded { get => _anschriftRechnungLoaded; set => _anschriftRechnungLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool BankverbindungenLoaded { get => _bankverbindungenLoaded; set => _bankverbindungenLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool SteuerpflichtenLoaded { get => _steuerpflichtenLoaded; set => _steuerpflichtenLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool KontakteLoaded { get => _kontakteLoaded; set => _kontakteLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool GesetzlicheVertreterLoaded { get => _gesetzlicheVertreterLoaded; set => _gesetzlicheVertreterLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool StandardbankenLoaded { get => _standardbankenLoaded; set => _standardbankenLoaded = value; }
        
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool BeziehungenLoaded { get => _beziehungenLoaded; set => _beziehungenLoaded = value; }
        #endregion
        #region Referenz zu OwnerMandant (Mandant)
        private bool _ownerMandantLoaded;
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool OwnerMandantLoaded
        {
            get { return _ownerMandantLoaded; }
            set { _ownerMandantLoaded = value; }
        }

        private long _ownerMandantId;
        /// <summary>
        /// Ruft die OwnerMandantId ab oder legt sie fest.
        /// </summary>
        public virtual Int64 OwnerMandantId
        {
            get
            {
                // A loaded OwnerMandant takes precedence over the stored key, so after
                // SetOwnerMandant or the OwnerMandant setter the id always reflects the object.
                return (OwnerMandant != null) ? OwnerMandant.Id : _ownerMandantId;
            }
            set
            {
                // The comparison is against the stored key, not the getter, so it can differ from
                // what OwnerMandantId returns while an object is loaded.
                if (_ownerMandantId == value)
                {
                    return;
                }

                _ownerMandantId = value;
                OnPropertyChanged("OwnerMandantId");
                Changed = true;

                // When the new key no longer matches the loaded object, the object is dropped and
                // marked as not loaded so it gets fetched again. Setting OwnerMandant to null
                // writes 0 into the key through its setter, so the key has to be restored
                // afterwards.
                if (_ownerMandant != null && _ownerMandant.Id != value)
                {
                    // Fremdschlüssel wurde geändert Fremdobjekt zurücksetzen.
                    OwnerMandant = null;
                    _ownerMandantLoaded = false;
                    // Restores the key that the null assignment just overwrote with 0.
                    _ownerMandantId = value;

                    OnPropertyChanged("OwnerMandantId");
                }
            }
        }

        /// <summary>
        /// Setzt das Fremdobjekt im sogenannten Lazy Loading. Also ohne den PropertyChanged auszulösen noch 
        /// die eigentliche Fremdschlüsselid zu ignorieren. Nicht für den Programmierer.
        /// </summary>
        protected internal void SetOwnerMandant(Mandant value, bool raisePropertyChanged)
        {
            // Unlike the OwnerMandant setter, this sets neither Changed nor OwnerMandantId through
            // its setter, so loading a reference does not mark the record as edited.
            _ownerMandant = value;
            if (value == null)
            {
                _ownerMandantId = 0L;
            }
            else
            {
                _ownerMandantId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("OwnerMandant");
            }
        }
        #endregion region
        #region Referenz zu Vollmachtsdatenbank (Kanzlei.DokBase)
        private bool _vollmachtsdatenbankLoaded;
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob das Objekt während der laufenden Edit-Session geladen wurde, oder legt diesen fest.
        /// (Siehe <see cref="BaseObject.IsEditing"/> für Informationen, welche EDit-Session gemeint ist.)
        /// </summary>
        [Browsable(false)]
        public bool VollmachtsdatenbankLoaded
        {
            get { return _vollmachtsdatenbankLoaded; }
            set { _vollmachtsdatenbankLoaded = value; }
        }

        private long _vollmachtsdatenbankId;
        /// <summary>
        /// Ruft die VollmachtsdatenbankId ab oder legt sie fest.
        /// </summary>
        public virtual Int64 VollmachtsdatenbankId
        {
            get
            {
                // A loaded document takes precedence over the stored key, the same way
                // OwnerMandantId works.
                return (Vollmachtsdatenbank != null) ? Vollmachtsdatenbank.Id : _vollmachtsdatenbankId;
            }
            set
            {
                if (_vollmachtsdatenbankId == value)
                {
                    return;
                }

                _vollmachtsdatenbankId = value;
                OnPropertyChanged("VollmachtsdatenbankId");
                Changed = true;

                // When the key no longer matches the loaded document, the document is dropped and
                // marked as not loaded. The null assignment writes 0 into the key through the
                // Vollmachtsdatenbank setter, so the key is set again right after it.
                if (_vollmachtsdatenbank != null && _vollmachtsdatenbank.Id != value)
                {
                    // Fremdschlüssel wurde geändert Fremdobjekt zurücksetzen.
                    Vollmachtsdatenbank = null;
                    _vollmachtsdatenbankLoaded = false;
                    // Restores the key that the null assignment just overwrote with 0.
                    _vollmachtsdatenbankId = value;

                    OnPropertyChanged("VollmachtsdatenbankId");
                }
            }
        }

        /// <summary>
        /// Setzt das Fremdobjekt im sogenannten Lazy Loading. Also ohne den PropertyChanged auszulösen noch 
        /// die eigentliche Fremdschlüsselid zu ignorieren. Nicht für den Programmierer.
        /// </summary>
        protected internal void SetVollmachtsdatenbank(Kanzlei.DokBase value, bool raisePropertyChanged)
        {
            // Sets the back field and key directly, without Changed, so loading does not count as
            // an edit.
            _vollmachtsdatenbank = value;
            if (value == null)
            {
                _vollmachtsdatenbankId = 0L;
            }
            else
            {
                _vollmachtsdatenbankId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Vollmachtsdatenbank");
            }
        }
        #endregion region
        #region Member AnschriftPostfach

        /// <summary>
        /// Fügt der Anschriften für das Postkfach dieser Person eine Adresse hinzu.
        /// </summary>
        /// <param name="item">Ein PostfachAnschrift-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public void SetAnschriftPostfach(PostfachAnschrift item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // The single holder object is reused and overwritten field by field; no new assignment
            // is added, so whoever already holds AnschriftPostfach sees the new values.
            _anschriftPostfach.Eigenschaft = item;
            _anschriftPostfach.GueltigAb = gueltigAb;
            _anschriftPostfach.GueltigBis = gueltigBis;
        }

        #endregion Member AnschriftPostfach
        #region Member AnschriftLieferung

        /// <summary>
        /// Fügt der Anschriften für die Lieferung dieser Person eine Adresse hinzu.
        /// </summary>
        /// <param name="item">Ein StrassenAnschrift-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public void SetAnschriftLieferung(StrassenAnschrift item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // The existing holder is overwritten, the same way the postbox address is set.
            _anschriftLieferung.Eigenschaft = item;
            _anschriftLieferung.GueltigAb = gueltigAb;
            _anschriftLieferung.GueltigBis = gueltigBis;
        }

        #endregion Member AnschriftLieferung
        #region Member AnschriftAbholung

        /// <summary>
        /// Fügt der Anschriften für die Abholung dieser Person eine Adresse hinzu.
        /// </summary>
        /// <param name="item">Ein StrassenAnschrift-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public void SetAnschriftAbholung(StrassenAnschrift item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // The existing holder is overwritten, the same way the postbox address is set.
            _anschriftAbholung.Eigenschaft = item;
            _anschriftAbholung.GueltigAb = gueltigAb;
            _anschriftAbholung.GueltigBis = gueltigBis;
        }

        #endregion Member AnschriftAbholung
        #region Member AnschriftZustelllung

        /// <summary>
        /// Fügt der Anschriften für die Zustellung dieser Person eine Adresse hinzu.
        /// </summary>
        /// <param name="item">Ein Anschrift-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public void SetAnschriftZustelllung(Anschrift item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // The existing holder is overwritten, the same way the postbox address is set.
            _anschriftZustelllung.Eigenschaft = item;
            _anschriftZustelllung.GueltigAb = gueltigAb;
            _anschriftZustelllung.GueltigBis = gueltigBis;
        }

        #endregion Member AnschriftZustelllung
        #region Member AnschriftRechnung

        /// <summary>
        /// Fügt der Anschriften für die Rechnung dieser Person eine Adresse hinzu.
        /// </summary>
        /// <param name="item">Ein Anschrift-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public void SetAnschriftRechnung(Anschrift item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // The existing holder is overwritten, the same way the postbox address is set.
            _anschriftRechnung.Eigenschaft = item;
            _anschriftRechnung.GueltigAb = gueltigAb;
            _anschriftRechnung.GueltigBis = gueltigBis;
        }

        #endregion Member AnschriftRechnung
        #region Member Bankverbindungen

        /// <summary>
        /// Fügt diesem Objekt eine Bankverbindung hinzu.
        /// </summary>
        /// <param name="item">Ein Bankverbindung-Objekt.</param>
        protected internal void AddBankverbindungen(StichtagZuordnung<Bankverbindung> item)
        {
            _bankverbindungen.Add(item);
        }

        /// <summary>
        /// Fügt diesem Objekt eine Bankverbindung hinzu.
        /// </summary>
        /// <param name="item">Ein Bankverbindung-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public StichtagZuordnung<Bankverbindung> AddBankverbindungen(Bankverbindung item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Wraps the item with its validity range and returns the wrapper, so the caller can
            // change the range afterwards.
            var a = new StichtagZuordnung<Bankverbindung>(item, gueltigAb, gueltigBis);
            AddBankverbindungen(a);

            return a;
        }
        #endregion Member Bankverbindungen
        #region Member Steuerpflichten

        /// <summary>
        /// Fügt diesem Objekt eine Steuerpflicht hinzu.
        /// </summary>
        /// <param name="item">Ein Steuerpflicht-Objekt.</param>
        protected internal void AddSteuerpflichten(StichtagZuordnung<Steuern.Steuerpflicht> item)
        {
            _steuerpflichten.Add(item);
        }

        /// <summary>
        /// Fügt diesem Objekt eine Steuerpflicht hinzu.
        /// </summary>
        /// <param name="item">Ein Steuerpflicht-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public StichtagZuordnung<Steuern.Steuerpflicht> AddSteuerpflichten(Steuern.Steuerpflicht item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Returns the new assignment; duplicates are not checked here.
            var a = new StichtagZuordnung<Steuern.Steuerpflicht>(item, gueltigAb, gueltigBis);
            AddSteuerpflichten(a);

            return a;
        }

        #endregion Member Steuerpflichten
        #region Member Kontakte

        /// <summary>
        /// Fügt diesem Objekt eine Kommunikationsverbindungen hinzu.
        /// </summary>
        /// <param name="item">Ein Kontakt-Objekt.</param>
        protected internal void AddKontakte(StichtagZuordnung<Kontakt> item)
        {
            _kontakte.Add(item);
        }

        /// <summary>
        /// Fügt diesem Objekt eine Kommunikationsverbindung hinzu.
        /// </summary>
        /// <param name="item">Ein Kontakt-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public StichtagZuordnung<Kontakt> AddKontakte(Kontakt item, DateTime gueltigAb, DateTime gueltigBis)
        {
            var a = new StichtagZuordnung<Kontakt>(item, gueltigAb, gueltigBis);
            AddKontakte(a);

            return a;
        }
        #endregion Member Kontakte
        #region Member GesetzlicheVertreter

        /// <summary>
        /// Fügt diesem Objekt eine Person hinzu.
        /// </summary>
        /// <param name="item">Ein Person-Objekt.</param>
        protected internal void AddGesetzlicheVertreter(StichtagZuordnung<Person> item)
        {
            _gesetzlicheVertreter.Add(item);
        }

        /// <summary>
        /// Fügt diesem Objekt eine Person hinzu.
        /// </summary>
        /// <param name="item">Ein Person-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public StichtagZuordnung<Person> AddGesetzlicheVertreter(Person item, DateTime gueltigAb, DateTime gueltigBis)
        {
            var a = new StichtagZuordnung<Person>(item, gueltigAb, gueltigBis);
            AddGesetzlicheVertreter(a);

            return a;
        }

        #endregion Member GesetzlicheVertreter
        #region Member Standardbanken

        /// <summary>
        /// Fügt dieser Details eine Standardbankverbindung hinzu.
        /// </summary>
        /// <param name="item">Ein Standardbank-Objekt.</param>
        protected internal void AddStandardbanken(StichtagZuordnung<Standardbank> item)
        {
            _standardbanken.Add(item);
        }

        /// <summary>
        /// Fügt dieser Details eine Standardbankverbindung hinzu.
        /// </summary>
        /// <param name="item">Ein Standardbank-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public StichtagZuordnung<Standardbank> AddStandardbanken(Standardbank item, DateTime gueltigAb, DateTime gueltigBis)
        {
            var a = new StichtagZuordnung<Standardbank>(item, gueltigAb, gueltigBis);
            AddStandardbanken(a);

            return a;
        }

        #endregion Member Standardbanken
        #region Member Beziehungen

        /// <summary>
        /// Fügt diesem Objekt eine Beziehung hinzu.
        /// </summary>
        /// <param name="item">Ein Beziehung-Objekt.</param>
        protected internal void AddBeziehungen(StichtagZuordnung<Beziehung> item)
        {
            _beziehungen.Add(item);
        }

        /// <summary>
        /// Fügt diesem Objekt eine Beziehung hinzu.
        /// </summary>
        /// <param name="item">Ein Beziehung-Objekt.</param>
        /// <param name="gueltigAb">Datum, an dem die Zuordnung beginnen soll.</param>
        /// <param name="gueltigBis">Datum, an dem die Zuordnung enden soll.</param>
        public StichtagZuordnung<Beziehung> AddBeziehungen(Beziehung item, DateTime gueltigAb, DateTime gueltigBis)
        {
            var a = new StichtagZuordnung<Beziehung>(item, gueltigAb, gueltigBis);
            AddBeziehungen(a);

            return a;
        }
        #endregion Member Beziehungen

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void BeginInitialize()
        {
            // Each dated holder and collection enters init mode before the base class does.
            this._anschriftPostfach.BeginInit();
            this._anschriftLieferung.BeginInit();
            this._anschriftAbholung.BeginInit();
            this._anschriftZustelllung.BeginInit();
            this._anschriftRechnung.BeginInit();
            this._bankverbindungen.BeginInit();
            this._steuerpflichten.BeginInit();
            this._kontakte.BeginInit();
            this._gesetzlicheVertreter.BeginInit();
            this._standardbanken.BeginInit();
            this._beziehungen.BeginInit();

            base.BeginInitialize();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void EndInitialize()
        {
            // The holders and collections leave init mode before the base class finishes
            // initialization, the reverse of BeginInitialize.
            this._anschriftPostfach.EndInit();
            this._anschriftLieferung.EndInit();
            this._anschriftAbholung.EndInit();
            this._anschriftZustelllung.EndInit();
            this._anschriftRechnung.EndInit();
            this._bankverbindungen.EndInit();
            this._steuerpflichten.EndInit();
            this._kontakte.EndInit();
            this._gesetzlicheVertreter.EndInit();
            this._standardbanken.EndInit();
            this._beziehungen.EndInit();

            base.EndInitialize();
        }

        /// <summary>
        /// Gibt eine Person zurück, die Id mit 0 hat.
        /// </summary>
        /// <returns>Eine ungültige Person.</returns>
        public static Person GetInvalid()
        {
            return new InvalidPerson();
        }

        /// <summary>
        /// Prüft auf Datengleichheit der Eigenschaften der Basisklasse <paramref name="x"/>
        /// und <paramref name="y"/>.
        /// </summary>
        /// <param name="x">Erstes zu prüfendes Objekt</param>
        /// <param name="y">Zweites zu prüfendes Objekt</param>
        /// <returns>w<see langword="true"/> wenn beide gleich sind sonst <see langword="false"/>.</returns>
        public static bool BaseObjectEquals(Person x, Person y)
        {
            // Default comparison: a null and an empty KontaktgruppenIds count as equal and no
            // property is ignored.
            return BaseObjectEquals(x, y, true, null); // default.
        }

        /// <summary>
        /// Prüft auf Datengleichheit der Eigenschaften der Basisklasse <paramref name="x"/>
        /// und <paramref name="y"/>.
        /// </summary>
        /// <param name="x">Erstes zu prüfendes Objekt</param>
        /// <param name="y">Zweites zu prüfendes Objekt</param>
        /// <param name="treatNullAndEmptyArrayAsEqual"><see langword="true"/>, wenn
        /// leere Listeneigenschaften und null gleich sein sollen, addresse <see langword="false"/> für 
        /// den Vergleichstest, ob die Liste identisch ist.</param>
        /// <returns>w<see langword="true"/> wenn beide gleich sind sonst <see langword="false"/>.</returns>
        public static bool BaseObjectEquals(Person x, Person y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both null, counts as equal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Fields are compared in a fixed chain and the first difference returns false. A field
            // whose name ignoreProperty accepts is skipped; the names passed are the property
            // names as strings, so renaming a property needs the string here changed too.
            if ((ignoreProperty != null && ignoreProperty("Zusatztext")) || x.Zusatztext == y.Zusatztext)
            {
                if ((ignoreProperty != null && ignoreProperty("Kundennummer")) || x.Kundennummer == y.Kundennummer)
                {
                    if ((ignoreProperty != null && ignoreProperty("Beginn")) || x.Beginn == y.Beginn)
                    {
                        if ((ignoreProperty != null && ignoreProperty("Ende")) || x.Ende == y.Ende)
                        {
                            if ((ignoreProperty != null && ignoreProperty("Briefanrede")) || x.Briefanrede == y.Briefanrede)
                            {
                                if ((ignoreProperty != null && ignoreProperty("Briefanrede2")) || x.Briefanrede2 == y.Briefanrede2)
                                {
                                    if ((ignoreProperty != null && ignoreProperty("Art")) || x.Art == y.Art)
                                    {
                                        // References are compared by their ids, not by the loaded
                                        // objects, so two records pointing to the same Mandant are
                                        // equal even if only one has it loaded.
                                        if ((ignoreProperty != null && ignoreProperty("OwnerMandantId")) || x.OwnerMandantId == y.OwnerMandantId)
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("Debitorennummer")) || x.Debitorennummer == y.Debitorennummer)
                                            {
                                                if ((ignoreProperty != null && ignoreProperty("Kreditorennummer")) || x.Kreditorennummer == y.Kreditorennummer)
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("VollmachtsdatenbankId")) || x.VollmachtsdatenbankId == y.VollmachtsdatenbankId)
                                                    {
                                                        if ((ignoreProperty != null && ignoreProperty("VollmachtsdatenbankDatum")) || x.VollmachtsdatenbankDatum == y.VollmachtsdatenbankDatum)
                                                        {
                                                            if ((ignoreProperty != null && ignoreProperty("VMUebermitteltAm")) || x.VMUebermitteltAm == y.VMUebermitteltAm)
                                                            {
                                                                if ((ignoreProperty != null && ignoreProperty("IsFoerderer")) || x.IsFoerderer == y.IsFoerderer)
                                                                {
                                                                    if ((ignoreProperty != null && ignoreProperty("KeineWerbebriefeVersenden")) || x.KeineWerbebriefeVersenden == y.KeineWerbebriefeVersenden)
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("Dsgvo")) || x.Dsgvo == y.Dsgvo)
                                                                        {
                                                                            // Only here does treatNullAndEmptyArrayAsEqual
                                                                            // matter. The dated collections, Firmen, Mandanten
                                                                            // and ImportInformation are not part of this
                                                                            // comparison.
                                                                            return (ignoreProperty != null && ignoreProperty("KontaktgruppenIds")) || HmdsCommon.ArrayHelper.Equals(x.KontaktgruppenIds, y.KontaktgruppenIds, treatNullAndEmptyArrayAsEqual);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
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

        /// <summary>
        /// Klasse für den invaliden Datensatz.
        /// </summary>
        [Serializable]
        private class InvalidPerson : Person
        {
            internal InvalidPerson()
            {
                // Marks the object as the invalid record so callers can tell it apart from a real
                // Person.
                IsInvalid = true;
            }

            public override string ToString()
            {
                // Reports the type and Id of the record that was not found.
                return GetType() + " Id " + Id + " nicht gefunden.";
            }
        }
        #region Firmen
        private FirmaDatenCollection<PersonFirmen> firmen;
        /// <summary>
        /// Ruft die Liste der freigebenen Firmen, mit denen der/die Prozess-Bevollmächtigte Schriftwechsel aufnehmen darf ab.
        /// </summary>
        public FirmaDatenCollection<PersonFirmen> Firmen
        {
            get
            {
                // The collection is created on first access and never replaced, so the ListChanged
                // handler is attached exactly once.
                if (firmen == null)
                {
                    firmen = new FirmaDatenCollection<PersonFirmen>();
                    firmen.ListChanged += OnFirmenChanged;
                }

                return firmen;
            }
        }

        private bool firmenLoaded;
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob die Liste der freigebenen Firmen geladen wurde oder legt diesen fest.
        /// <para>
        /// Wird beim ersten Zugriff auf die freigebenen Firmen auf <c>true</c> gesetzt.
        /// </para>
        /// <para>
        /// <strong>Setze dieses Property nur auf <c>false</c>, wenn  der/die Prozess-Bevollmächtigte-Liste
        /// erneut neu aus der Datenbank aus geladen werden soll.</strong>
        /// </para>
        /// </summary>
        public virtual bool FirmenLoaded
        {
            get { return firmenLoaded; }
            protected internal set
            {
                // An event is raised only on an actual change. Changed is not set, because this
                // flag records loading state rather than data.
                if (firmenLoaded != value)
                {
                    firmenLoaded = value;
                    OnPropertyChanged("FirmenLoaded");
                }
            }
        }

        /// <summary>
        /// Ruft die Liste der Firmennummern der freigegebene Firmen ab.
        /// </summary>
        [Description("Die Nummer der freigegebenen Firmen.")]
        [DisplayName("Firmen")]
        public virtual string FirmaNrClip
        {
            get
            {
                string val = string.Empty;

                // Reading this property does not create the list; before Firmen is first accessed
                // the result is an empty string.
                if (firmen != null)
                {
                    val = firmen.FirmaNrClip;
                }

                return val;
            }
        }

        private void OnFirmenChanged(object sender, ListChangedEventArgs e)
        {
            // An empty property name reports a change to all properties, which covers FirmaNrClip,
            // since it is derived from this list.
            OnPropertyChanged(string.Empty);
        }
        #endregion
        #region Mandanten
        private List<Mandant> mandanten;
        /// <summary>
        /// Ruft die Liste der Mandanten ab oder legt sie fest.
        /// </summary>
        public IEnumerable<Mandant> Mandanten
        {
            // Iterator getter: enumerates the current list lazily and yields nothing while no list
            // is set. Changing the list through the setter during an enumeration throws when the
            // enumeration continues.
            get
            {
                if (mandanten != null)
                {
                    foreach (var item in mandanten)
                    {
                        yield return item;
                    }
                }
            }
            protected internal set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // The list instance is reused once it exists, so callers that kept an enumerator
                // see the replaced contents.
                if (mandanten == null)
                {
                    // The incoming sequence is copied, so later changes to the caller's collection
                    // do not carry over.
                    mandanten = new List<Mandant>(value);
                }
                else
                {
                    var items = new List<Mandant>(value);
                    mandanten.Clear();
                    mandanten.AddRange(items);
                }

                OnPropertyChanged("Mandanten");
            }
        }

        private bool mandantenLoaded;
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob die Mandanten geladen wurden, oder legt diesen fest.
        /// </summary>
        [Browsable(false)]
        public bool MandantenLoaded
        {
            get
            {
                return mandantenLoaded;
            }
            protected internal set
            {
                mandantenLoaded = value;
            }
        }
        #endregion
        #region Import-Informationen
        private AdresseToPerson atp;
        /// <summary>
        /// Ruft Informationen zum Person-Import ab oder legt sie fest.
        /// </summary>
        public AdresseToPerson ImportInformation
        {
            get
            {
                return atp;
            }
            set
            {
                // The same instance is ignored. Unlike the other setters, a change here does not
                // set Changed.
                if (ReferenceEquals(atp, value))
                {
                    return;
                }
                atp = value;
                OnPropertyChanged("ImportInformation");
            }
        }

        private bool atpLoaded;
        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob die Informationen geladen wurden.
        /// </summary>
        public bool ImportInformationLoaded
        {
            get
            {
                return atpLoaded;
            }
            internal set
            {
                // An event is raised only on an actual change.
                if (atpLoaded == value)
                {
                    return;
                }
                atpLoaded = value;
                OnPropertyChanged("ImportInformationLoaded");
            }
        }
        #endregion

        /// <summary>
        /// Fügt die Kontaktgruppe mit der Id hinzu.
        /// <strong>Die Property OwnerMandant bleibt unberührt!!!</strong>
        /// </summary>
        /// <param name="kontaktgruppeId">Die Kontaktgruppeid die hinzugefügt werden soll.</param>
        /// <returns>wahr, wenn die Kontaktgruppe hinzugefügt wurde sonst falsch.</returns>
        public bool AddKontaktgruppeId(long kontaktgruppeId)
        {
            // Ids of 0 or less are refused with an exception instead of being added.
            if (kontaktgruppeId <= 0)
            {
                throw new ArgumentException("kontaktgruppeId darf nicht <= 0 sein.", nameof(kontaktgruppeId));
            }

            // A new array is built instead of editing the existing one, so the KontaktgruppenIds
            // setter sees a different reference and raises PropertyChanged. A null array is
            // treated as empty.
            var k = new List<long>();
            if (this.KontaktgruppenIds != null)
            {
                k.AddRange(this.KontaktgruppenIds);
            }
            // A duplicate id leaves the array unchanged and returns false.
            if (!k.Contains(kontaktgruppeId))
            {
                k.Add(kontaktgruppeId);
                KontaktgruppenIds = k.ToArray();
                // The setter has already set Changed, so this line only repeats it.
                Changed = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gibt die Anschrift der angegebenen Art zurück oder null, wenn die Person keine solche hat.
        /// </summary>
        public virtual Anschrift GetAnschrift(AnschriftTypes typ)
        {
            switch (typ)
            {
                case AnschriftTypes.Postfachanschrift: return AnschriftPostfach?.Eigenschaft;
                case AnschriftTypes.Lieferanschrift: return AnschriftLieferung?.Eigenschaft;
                case AnschriftTypes.Abholanschrift: return AnschriftAbholung?.Eigenschaft;
                case AnschriftTypes.Korrespondenzanschrift: return AnschriftZustelllung?.Eigenschaft;
                case AnschriftTypes.Rechnungsanschrift: return AnschriftRechnung?.Eigenschaft;
                default: return null;
            }
        }

        /// <summary>
        /// Gibt die erste vorhandene Anschrift in der Reihenfolge Korrespondenz-, Unternehmens-, Wohn-, Rechnungs-,
        /// Postfach-, Liefer- und Abholanschrift zurück.
        /// </summary>
        public Anschrift GetBestAnschrift()
        {
            foreach (AnschriftTypes typ in new[] { AnschriftTypes.Korrespondenzanschrift, AnschriftTypes.Unternehmensanschrift, AnschriftTypes.Wohnanschrift,
                AnschriftTypes.Rechnungsanschrift, AnschriftTypes.Postfachanschrift, AnschriftTypes.Lieferanschrift, AnschriftTypes.Abholanschrift })
            {
                Anschrift anschrift = GetAnschrift(typ);
                if (anschrift != null)
                    return anschrift;
            }
            return null;
        }

        /// <summary>
        /// Gibt den Beruf (natürliche Person) bzw. die Branche (juristische Person) zurück.
        /// </summary>
        public virtual string GetBrancheBeruf()
        {
            return string.Empty;
        }

        /// <summary>
        /// Ruft den Namen ab.
        /// </summary>
        public virtual string GetFullName()
        {
            // Subclasses control the full name through ToString unless they override this method.
            return this.ToString();
        }

        /// <summary>
        /// Findet die einzige, passende gültige Steuerart anhand der Priorität wieter die <paramref name="arten"/> eingetragen sind.
        /// </summary>
        /// <param name="arten">Die Steuerpflichten, die geprüft werden sollen.</param>
        /// <returns>Die passende Steuerpflicht sonst null.</returns>
        public Steuern.Steuerpflicht FindSteuerpflicht(params Steuerarten[] arten)
        {
            // Uses today, checks deleted entries out, and keeps the priority order of arten.
            return FindSteuerpflicht(true, DateTime.Today, arten);
        }

        /// <summary>
        /// Findet die einzige, passende gültige Steuerart anhand der Priorität wieter die <paramref name="arten"/> eingetragen sind.
        /// </summary>
        /// <param name="arten">Die Steuerpflichten, die geprüft werden sollen.</param>
        /// <param name="ignoreDeleted">Lasse geloeschte Steuerpflichten unbeachtet.</param>
        /// <param name="stichtag">Der Datum punkt an dem die Pflicht gültig sein soll.</param>
        /// <returns>Die passende Steuerpflicht sonst null.</returns>
        public Steuern.Steuerpflicht FindSteuerpflicht(bool ignoreDeleted, DateTime stichtag, params Steuerarten[] arten)
        {
            if (arten == null)
                throw new ArgumentNullException(nameof(arten));
            // An empty list returns null without touching Steuerpflichten, while a null array
            // throws.
            if (arten.Length == 0)
                return null;

            // Only assignments whose Eigenschaft is set and whose range contains the date part of
            // stichtag count; both bounds are inclusive, so an assignment from 01.01. to 31.12.
            // matches on 31.12. When ignoreDeleted is true, an entry is skipped if either the
            // assignment or the tax duty itself is marked deleted.
            IEnumerable<Steuern.Steuerpflicht> pflichten = ((IEnumerable<StichtagZuordnung<Steuern.Steuerpflicht>>)Steuerpflichten).
                Where(x => x.Eigenschaft != null && (!ignoreDeleted || (!x.Geloescht && !x.Eigenschaft.Geloescht)) && (x.GueltigAb <= stichtag.Date && x.GueltigBis >= stichtag.Date)).
                Select(x => x.Eigenschaft);
            // The filter is materialized once when several arten are passed, because the outer
            // loop walks the sequence once per art; with a single art the lazy query is enumerated
            // only once anyway.
            IEnumerable<Steuern.Steuerpflicht> multiplePflichten = (arten.Length > 1) ? pflichten.ToList() : pflichten;
            // The order of arten is the priority: every matching duty for the first art is looked
            // at before any for the second art is tried, so for arten (A, B) a valid A wins even
            // if a valid B comes earlier in the collection.
            foreach (Steuerarten art in arten)
            {
                foreach (Steuern.Steuerpflicht pflicht in multiplePflichten)
                {
                    // The first match in collection order is returned; further valid duties of the
                    // same art are not looked at.
                    if (pflicht.Steuerart == art)
                        return pflicht;
                }
            }

            return null;
        }
    }
}
