using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Klasse AllgemeineAngabenBase, Basisklasse für Allgemeine Angaben.
    /// </summary>
    [Serializable]
    public class AllgemeineAngabenBase : BaseObject
    {

#region Members

        /// <summary>
        /// Mitglied _artDesUnternehmens als String vom Typ string.
        /// </summary>
        private string _artDesUnternehmens;    
        /// <summary>
        /// Mitglied _unternehmen als String vom Typ string.
        /// </summary>
        private string _unternehmen;    
        /// <summary>
        /// Mitglied _anschriftZuordnung als Enum vom Typ Vallalia.Steuern.GstAnschrift.
        /// </summary>
        private GstAnschrift _anschriftZuordnung;    
        /// <summary>
        /// Mitglied _abweichendeEmpfang als Boolean vom Typ bool.
        /// </summary>
        private bool _abweichendeEmpfang;    
        /// <summary>
        /// Mitglied _bundeslandAbgabe als String vom Typ string.
        /// </summary>
        private string _bundeslandAbgabe;    
        /// <summary>
        /// Mitglied _mandInKomp als Boolean vom Typ bool.
        /// </summary>
        private bool _mandInKomp;    
        /// <summary>
        /// Mitglied _mandInUebertr als Boolean vom Typ bool.
        /// </summary>
        private bool _mandInUebertr;    
        /// <summary>
        /// Mitglied _rechtsformWechselZuPersG als Boolean vom Typ bool.
        /// </summary>
        private bool _rechtsformWechselZuPersG;    
        /// <summary>
        /// Mitglied _rechtsformWechselZuEU als Boolean vom Typ bool.
        /// </summary>
        private bool _rechtsformWechselZuEU;    
        /// <summary>
        /// Mitglied _rechtsformWechselAm als Datum vom Typ System.DateTime.
        /// </summary>
        private DateTime _rechtsformWechselAm;    
        /// <summary>
        /// Mitglied _unternImSinneP7Satz5 als Boolean vom Typ bool.
        /// </summary>
        private bool _unternImSinneP7Satz5;    
        /// <summary>
        /// Mitglied _persGesellschafterEintritt als Boolean vom Typ bool.
        /// </summary>
        private bool _persGesellschafterEintritt;    
        /// <summary>
        /// Mitglied _persGesellschafterAustritt als Boolean vom Typ bool.
        /// </summary>
        private bool _persGesellschafterAustritt;    
        /// <summary>
        /// Mitglied _persGesellschaftQuoteAend als Boolean vom Typ bool.
        /// </summary>
        private bool _persGesellschaftQuoteAend;    
        /// <summary>
        /// Mitglied _betriebNurReisegewerbe als Boolean vom Typ bool.
        /// </summary>
        private bool _betriebNurReisegewerbe;    
        /// <summary>
        /// Mitglied _unternUeberwHausgewerbe als Boolean vom Typ bool.
        /// </summary>
        private bool _unternUeberwHausgewerbe;    
        /// <summary>
        /// Mitglied _unternP7Absatz11 als Boolean vom Typ bool.
        /// </summary>
        private bool _unternP7Absatz11;    
        /// <summary>
        /// Mitglied _unternP7Absatz11Satz1 als Boolean vom Typ bool.
        /// </summary>
        private bool _unternP7Absatz11Satz1;    
        /// <summary>
        /// Mitglied _endeZweiWirtschaftsjahre als Boolean vom Typ bool.
        /// </summary>
        private bool _endeZweiWirtschaftsjahre;    
        /// <summary>
        /// Mitglied _vollmachtVorname als String vom Typ string.
        /// </summary>
        private string _vollmachtVorname;    
        /// <summary>
        /// Mitglied _vollmachtNachname als String vom Typ string.
        /// </summary>
        private string _vollmachtNachname;    
        /// <summary>
        /// Mitglied _vollmachtTelefon als String vom Typ string.
        /// </summary>
        private string _vollmachtTelefon;    
        /// <summary>
        /// Mitglied _vollmachtEmail als String vom Typ string.
        /// </summary>
        private string _vollmachtEmail;    
        /// <summary>
        /// Mitglied _gesetzlVertreterVorname als String vom Typ string.
        /// </summary>
        private string _gesetzlVertreterVorname;    
        /// <summary>
        /// Mitglied _gesetzlVertreterNachname als String vom Typ string.
        /// </summary>
        private string _gesetzlVertreterNachname;
        /// <summary>
        /// Mitglied _rechtsform als Enum vom Typ Steuerrechtsform.
        /// </summary>
        private SteuerRechtsform _rechtsform;
        /// <summary>
        /// Mitglied _vorschriftGewinnermittlung als Enum vom Typ Vallalia.Steuern.GstGewinnvorschrift.
        /// </summary>
        private GstGewinnvorschrift _vorschriftGewinnermittlung;
        /// <summary>
        /// Mitglied _vollmachtart als Enum vom Typ Vallalia.Steuern.EmpfangsvollmachtArt.
        /// </summary>
        private EmpfangsvollmachtArt _vollmachtart;
        /// <summary>
        /// Mitglied _gewinnermittlungsart als Enum vom Typ Vallalia.Steuern.GstGewinnermittulgsart.
        /// </summary>
        private GstGewinnermittulgsart _gewinnermittlungsart;    
        /// <summary>
        /// Mitglied _bearbeitungUpdateDatum als Boolean vom Typ bool.
        /// </summary>
        private bool _bearbeitungUpdateDatum;    
        /// <summary>
        /// Mitglied _bearbeitungDatum als Datum vom Typ System.DateTime.
        /// </summary>
        private DateTime _bearbeitungDatum;    
        /// <summary>
        /// Mitglied _bearbeitungKz als String vom Typ string.
        /// </summary>
        private string _bearbeitungKz;    
        /// <summary>
        /// Mitglied _bearbeitungOrt als String vom Typ string.
        /// </summary>
        private string _bearbeitungOrt;    
        /// <summary>
        /// Mitglied _firmensitzAusland als Boolean vom Typ bool.
        /// </summary>
        private bool _firmensitzAusland;    
        /// <summary>
        /// Mitglied _registergericht als String vom Typ string.
        /// </summary>
        private string _registergericht;    
        /// <summary>
        /// Mitglied _registernummer als String vom Typ string.
        /// </summary>
        private string _registernummer;    
        /// <summary>
        /// Mitglied _eintragungRegisterAm als Datum vom Typ System.DateTime.
        /// </summary>
        private DateTime _eintragungRegisterAm;    
        /// <summary>
        /// Mitglied _land als String vom Typ string.
        /// </summary>
        private string _land;    
        /// <summary>
        /// Mitglied _gesetzlicherVertreterLand als String vom Typ string.
        /// </summary>
        private string _gesetzlicherVertreterLand;    
        /// <summary>
        /// Mitglied _bsInMehrereGemeinden als Boolean vom Typ bool.
        /// </summary>
        private bool _bsInMehrereGemeinden;    
        /// <summary>
        /// Mitglied _bsUeberMehrereGemeinden als Boolean vom Typ bool.
        /// </summary>
        private bool _bsUeberMehrereGemeinden;    
        /// <summary>
        /// Mitglied _bsVerlegt als Boolean vom Typ bool.
        /// </summary>
        private bool _bsVerlegt;    
        /// <summary>
        /// Mitglied _bsVerlegtAm als Datum vom Typ System.DateTime.
        /// </summary>
        private DateTime _bsVerlegtAm;    
        /// <summary>
        /// Mitglied _bsVerlegtVon als String vom Typ string.
        /// </summary>
        private string _bsVerlegtVon;    
        /// <summary>
        /// Mitglied _bsVerlegtNach als String vom Typ string.
        /// </summary>
        private string _bsVerlegtNach;
        /// <summary>
        /// Mitglied _vollmachtAnschrift als Objektreferenz vom Typ &lt;see cref="DrariRia.StrassenAnschrift"/&gt; .
        /// </summary>
        private DrariRia.StrassenAnschrift _vollmachtAnschrift;
        /// <summary>
        /// Mitglied _gesetzlVertreterAnschrift als Objektreferenz vom Typ &lt;see cref="DrariRia.StrassenAnschrift"/&gt; .
        /// </summary>
        private DrariRia.StrassenAnschrift _gesetzlVertreterAnschrift;
        /// <summary>
        /// Mitglied _telefon als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        private DrariRia.Kontakt _telefon;
        /// <summary>
        /// Mitglied _mobil als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        private DrariRia.Kontakt _mobil;
        /// <summary>
        /// Mitglied _fax als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        private DrariRia.Kontakt _fax;
        /// <summary>
        /// Mitglied _eMail als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        private DrariRia.Kontakt _eMail;
        /// <summary>
        /// Mitglied _website als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        private DrariRia.Kontakt _website;
        /// <summary>
        /// Mitglied _berechnung als Objektreferenz vom Typ &lt;see cref="Vallalia.Steuern.SteuerBerechnung"/&gt; .
        /// </summary>
        private SteuerBerechnung _berechnung;
        /// <summary>
        /// Mitglied _strassenAnschrift als Objektreferenz vom Typ &lt;see cref="DrariRia.StrassenAnschrift"/&gt; .
        /// </summary>
        private DrariRia.StrassenAnschrift _strassenAnschrift;
        /// <summary>
        /// Mitglied _anschriftPostfach als Objektreferenz vom Typ &lt;see cref="DrariRia.PostfachAnschrift"/&gt; .
        /// </summary>
        private DrariRia.PostfachAnschrift _anschriftPostfach;
        /// <summary>
        /// Mitglied _gesetzVertreterTelefon als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        private DrariRia.Kontakt _gesetzVertreterTelefon;
        /// <summary>
        /// Mitglied _gesetzlVertreterEmail als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        private DrariRia.Kontakt _gesetzlVertreterEmail;
        /// <summary>
        /// Mitglied _finanzamt als Objektreferenz vom Typ &lt;see cref="DrariRia.Finanzamt"/&gt; .
        /// </summary>
        private DrariRia.Finanzamt _finanzamt;
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _vollmachtAnschriftLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _vollmachtAnschriftId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _gesetzlVertreterAnschriftLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _gesetzlVertreterAnschriftId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _telefonLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _telefonId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _mobilLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _mobilId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _faxLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _faxId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _eMailLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _eMailId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _websiteLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _websiteId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _berechnungLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _berechnungId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _strassenAnschriftLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _strassenAnschriftId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _anschriftPostfachLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _anschriftPostfachId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _gesetzVertreterTelefonLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _gesetzVertreterTelefonId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _gesetzlVertreterEmailLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _gesetzlVertreterEmailId;    
        /// <summary>
        /// Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        private bool _finanzamtLoaded;
        /// <summary>
        /// Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        private long _finanzamtId;
#endregion

#region Properties

        /// <summary>
        /// Schnittstellendefinition für ArtDesUnternehmens. Die Eigenschaft ArtDesUnternehmens als String vom Typ string.
        /// </summary>
        public virtual string ArtDesUnternehmens 
        {
            get
            {
                return _artDesUnternehmens;
            }
            set
            {
                // The setter only runs on a real change, so reassigning the same text never marks
                // the entity changed or raises an event. The string comparison is ordinal and
                // case-sensitive.
                if (_artDesUnternehmens != value)
                {
                    _artDesUnternehmens = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ArtDesUnternehmens"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Unternehmen. Die Eigenschaft Unternehmen als String vom Typ string.
        /// </summary>
        public virtual string Unternehmen 
        {
            get
            {
                return _unternehmen;
            }
            set
            {
                if (_unternehmen != value)
                {
                    _unternehmen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Unternehmen"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für AnschriftZuordnung. Die Eigenschaft AnschriftZuordnung als Enum vom Typ Vallalia.Steuern.GstAnschrift.
        /// </summary>
        public virtual GstAnschrift AnschriftZuordnung 
        {
            get
            {
                return _anschriftZuordnung;
            }
            set
            {
                if (_anschriftZuordnung != value)
                {
                    _anschriftZuordnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnschriftZuordnung"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für AbweichendeEmpfang. Die Eigenschaft AbweichendeEmpfang als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool AbweichendeEmpfang 
        {
            get
            {
                return _abweichendeEmpfang;
            }
            set
            {
                if (_abweichendeEmpfang != value)
                {
                    _abweichendeEmpfang = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbweichendeEmpfang"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BundeslandAbgabe. Die Eigenschaft BundeslandAbgabe als String vom Typ string.
        /// </summary>
        public virtual string BundeslandAbgabe 
        {
            get
            {
                return _bundeslandAbgabe;
            }
            set
            {
                if (_bundeslandAbgabe != value)
                {
                    _bundeslandAbgabe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BundeslandAbgabe"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für MandInKomp. Die Eigenschaft MandInKomp als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool MandInKomp 
        {
            get
            {
                return _mandInKomp;
            }
            set
            {
                if (_mandInKomp != value)
                {
                    _mandInKomp = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandInKomp"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für MandInUebertr. Die Eigenschaft MandInUebertr als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool MandInUebertr 
        {
            get
            {
                return _mandInUebertr;
            }
            set
            {
                if (_mandInUebertr != value)
                {
                    _mandInUebertr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandInUebertr"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für RechtsformWechselZuPersG. Die Eigenschaft RechtsformWechselZuPersG als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool RechtsformWechselZuPersG 
        {
            get
            {
                return _rechtsformWechselZuPersG;
            }
            set
            {
                if (_rechtsformWechselZuPersG != value)
                {
                    _rechtsformWechselZuPersG = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RechtsformWechselZuPersG"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für RechtsformWechselZuEU. Die Eigenschaft RechtsformWechselZuEU als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool RechtsformWechselZuEU 
        {
            get
            {
                return _rechtsformWechselZuEU;
            }
            set
            {
                if (_rechtsformWechselZuEU != value)
                {
                    _rechtsformWechselZuEU = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RechtsformWechselZuEU"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für RechtsformWechselAm. Die Eigenschaft RechtsformWechselAm als Datum vom Typ System.DateTime.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime RechtsformWechselAm 
        {
            get
            {
                return _rechtsformWechselAm;
            }
            set
            {
                // An unset date stays at DateTime.MinValue, and only a different tick value counts
                // as a change.
                if (_rechtsformWechselAm != value)
                {
                    _rechtsformWechselAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RechtsformWechselAm"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für UnternImSinneP7Satz5. Die Eigenschaft UnternImSinneP7Satz5 als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool UnternImSinneP7Satz5 
        {
            get
            {
                return _unternImSinneP7Satz5;
            }
            set
            {
                if (_unternImSinneP7Satz5 != value)
                {
                    _unternImSinneP7Satz5 = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UnternImSinneP7Satz5"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für PersGesellschafterEintritt. Die Eigenschaft PersGesellschafterEintritt als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool PersGesellschafterEintritt 
        {
            get
            {
                return _persGesellschafterEintritt;
            }
            set
            {
                if (_persGesellschafterEintritt != value)
                {
                    _persGesellschafterEintritt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PersGesellschafterEintritt"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für PersGesellschafterAustritt. Die Eigenschaft PersGesellschafterAustritt als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool PersGesellschafterAustritt 
        {
            get
            {
                return _persGesellschafterAustritt;
            }
            set
            {
                if (_persGesellschafterAustritt != value)
                {
                    _persGesellschafterAustritt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PersGesellschafterAustritt"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für PersGesellschaftQuoteAend. Die Eigenschaft PersGesellschaftQuoteAend als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool PersGesellschaftQuoteAend 
        {
            get
            {
                return _persGesellschaftQuoteAend;
            }
            set
            {
                if (_persGesellschaftQuoteAend != value)
                {
                    _persGesellschaftQuoteAend = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PersGesellschaftQuoteAend"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BetriebNurReisegewerbe. Die Eigenschaft BetriebNurReisegewerbe als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool BetriebNurReisegewerbe 
        {
            get
            {
                return _betriebNurReisegewerbe;
            }
            set
            {
                if (_betriebNurReisegewerbe != value)
                {
                    _betriebNurReisegewerbe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BetriebNurReisegewerbe"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für UnternUeberwHausgewerbe. Die Eigenschaft UnternUeberwHausgewerbe als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool UnternUeberwHausgewerbe 
        {
            get
            {
                return _unternUeberwHausgewerbe;
            }
            set
            {
                if (_unternUeberwHausgewerbe != value)
                {
                    _unternUeberwHausgewerbe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UnternUeberwHausgewerbe"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für UnternP7Absatz11. Die Eigenschaft UnternP7Absatz11 als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool UnternP7Absatz11 
        {
            get
            {
                return _unternP7Absatz11;
            }
            set
            {
                if (_unternP7Absatz11 != value)
                {
                    _unternP7Absatz11 = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UnternP7Absatz11"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für UnternP7Absatz11Satz1. Die Eigenschaft UnternP7Absatz11Satz1 als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool UnternP7Absatz11Satz1 
        {
            get
            {
                return _unternP7Absatz11Satz1;
            }
            set
            {
                if (_unternP7Absatz11Satz1 != value)
                {
                    _unternP7Absatz11Satz1 = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UnternP7Absatz11Satz1"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für EndeZweiWirtschaftsjahre. Die Eigenschaft EndeZweiWirtschaftsjahre als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool EndeZweiWirtschaftsjahre 
        {
            get
            {
                return _endeZweiWirtschaftsjahre;
            }
            set
            {
                if (_endeZweiWirtschaftsjahre != value)
                {
                    _endeZweiWirtschaftsjahre = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EndeZweiWirtschaftsjahre"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für VollmachtVorname. Die Eigenschaft VollmachtVorname als String vom Typ string.
        /// </summary>
        public virtual string VollmachtVorname 
        {
            get
            {
                return _vollmachtVorname;
            }
            set
            {
                if (_vollmachtVorname != value)
                {
                    _vollmachtVorname = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VollmachtVorname"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für VollmachtNachname. Die Eigenschaft VollmachtNachname als String vom Typ string.
        /// </summary>
        public virtual string VollmachtNachname 
        {
            get
            {
                return _vollmachtNachname;
            }
            set
            {
                if (_vollmachtNachname != value)
                {
                    _vollmachtNachname = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VollmachtNachname"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für VollmachtTelefon. Die Eigenschaft VollmachtTelefon als String vom Typ string.
        /// </summary>
        public virtual string VollmachtTelefon 
        {
            get
            {
                return _vollmachtTelefon;
            }
            set
            {
                if (_vollmachtTelefon != value)
                {
                    _vollmachtTelefon = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VollmachtTelefon"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für VollmachtEmail. Die Eigenschaft VollmachtEmail als String vom Typ string.
        /// </summary>
        public virtual string VollmachtEmail 
        {
            get
            {
                return _vollmachtEmail;
            }
            set
            {
                if (_vollmachtEmail != value)
                {
                    _vollmachtEmail = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VollmachtEmail"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für GesetzlVertreterVorname. Die Eigenschaft GesetzlVertreterVorname als String vom Typ string.
        /// </summary>
        public virtual string GesetzlVertreterVorname 
        {
            get
            {
                return _gesetzlVertreterVorname;
            }
            set
            {
                if (_gesetzlVertreterVorname != value)
                {
                    _gesetzlVertreterVorname = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GesetzlVertreterVorname"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für GesetzlVertreterNachname. Die Eigenschaft GesetzlVertreterNachname als String vom Typ string.
        /// </summary>
        public virtual string GesetzlVertreterNachname 
        {
            get
            {
                return _gesetzlVertreterNachname;
            }
            set
            {
                if (_gesetzlVertreterNachname != value)
                {
                    _gesetzlVertreterNachname = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GesetzlVertreterNachname"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Rechtsform. Die Eigenschaft Rechtsform als Enum vom Typ Steuerrechtsform.
        /// </summary>
        public virtual SteuerRechtsform Rechtsform 
        {
            get
            {
                return _rechtsform;
            }
            set
            {
                if (_rechtsform != value)
                {
                    _rechtsform = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechtsform"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für VorschriftGewinnermittlung. Die Eigenschaft VorschriftGewinnermittlung als Enum vom Typ Vallalia.Steuern.GstGewinnvorschrift.
        /// </summary>
        public virtual GstGewinnvorschrift VorschriftGewinnermittlung 
        {
            get
            {
                return _vorschriftGewinnermittlung;
            }
            set
            {
                if (_vorschriftGewinnermittlung != value)
                {
                    _vorschriftGewinnermittlung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VorschriftGewinnermittlung"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Vollmachtart. Die Eigenschaft Vollmachtart als Enum vom Typ Vallalia.Steuern.EmpfangsvollmachtArt.
        /// </summary>
        public virtual EmpfangsvollmachtArt Vollmachtart 
        {
            get
            {
                return _vollmachtart;
            }
            set
            {
                if (_vollmachtart != value)
                {
                    _vollmachtart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vollmachtart"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Gewinnermittlungsart. Die Eigenschaft Gewinnermittlungsart als Enum vom Typ Vallalia.Steuern.GstGewinnermittulgsart.
        /// </summary>
        public virtual GstGewinnermittulgsart Gewinnermittlungsart 
        {
            get
            {
                return _gewinnermittlungsart;
            }
            set
            {
                if (_gewinnermittlungsart != value)
                {
                    _gewinnermittlungsart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gewinnermittlungsart"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BearbeitungUpdateDatum. Die Eigenschaft BearbeitungUpdateDatum als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool BearbeitungUpdateDatum 
        {
            get
            {
                return _bearbeitungUpdateDatum;
            }
            set
            {
                if (_bearbeitungUpdateDatum != value)
                {
                    _bearbeitungUpdateDatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BearbeitungUpdateDatum"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BearbeitungDatum. Die Eigenschaft BearbeitungDatum als Datum vom Typ System.DateTime.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime BearbeitungDatum 
        {
            get
            {
                return _bearbeitungDatum;
            }
            set
            {
                // Same change-only rule as the other dates; an unset value stays at
                // DateTime.MinValue.
                if (_bearbeitungDatum != value)
                {
                    _bearbeitungDatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BearbeitungDatum"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BearbeitungKz. Die Eigenschaft BearbeitungKz als String vom Typ string.
        /// </summary>
        public virtual string BearbeitungKz 
        {
            get
            {
                return _bearbeitungKz;
            }
            set
            {
                if (_bearbeitungKz != value)
                {
                    _bearbeitungKz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BearbeitungKz"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BearbeitungOrt. Die Eigenschaft BearbeitungOrt als String vom Typ string.
        /// </summary>
        public virtual string BearbeitungOrt 
        {
            get
            {
                return _bearbeitungOrt;
            }
            set
            {
                if (_bearbeitungOrt != value)
                {
                    _bearbeitungOrt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BearbeitungOrt"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für FirmensitzAusland. Die Eigenschaft FirmensitzAusland als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool FirmensitzAusland 
        {
            get
            {
                return _firmensitzAusland;
            }
            set
            {
                if (_firmensitzAusland != value)
                {
                    _firmensitzAusland = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FirmensitzAusland"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Registergericht. Die Eigenschaft Registergericht als String vom Typ string.
        /// </summary>
        public virtual string Registergericht 
        {
            get
            {
                return _registergericht;
            }
            set
            {
                if (_registergericht != value)
                {
                    _registergericht = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Registergericht"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Registernummer. Die Eigenschaft Registernummer als String vom Typ string.
        /// </summary>
        public virtual string Registernummer 
        {
            get
            {
                return _registernummer;
            }
            set
            {
                if (_registernummer != value)
                {
                    _registernummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Registernummer"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für EintragungRegisterAm. Die Eigenschaft EintragungRegisterAm als Datum vom Typ System.DateTime.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime EintragungRegisterAm 
        {
            get
            {
                return _eintragungRegisterAm;
            }
            set
            {
                // Same change-only rule as the other dates; an unset value stays at
                // DateTime.MinValue.
                if (_eintragungRegisterAm != value)
                {
                    _eintragungRegisterAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EintragungRegisterAm"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Land. Die Eigenschaft Land als String vom Typ string.
        /// </summary>
        public virtual string Land 
        {
            get
            {
                return _land;
            }
            set
            {
                if (_land != value)
                {
                    _land = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Land"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für GesetzlicherVertreterLand. Die Eigenschaft GesetzlicherVertreterLand als String vom Typ string.
        /// </summary>
        public virtual string GesetzlicherVertreterLand 
        {
            get
            {
                return _gesetzlicherVertreterLand;
            }
            set
            {
                if (_gesetzlicherVertreterLand != value)
                {
                    _gesetzlicherVertreterLand = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GesetzlicherVertreterLand"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BsInMehrereGemeinden. Die Eigenschaft BsInMehrereGemeinden als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool BsInMehrereGemeinden 
        {
            get
            {
                return _bsInMehrereGemeinden;
            }
            set
            {
                if (_bsInMehrereGemeinden != value)
                {
                    _bsInMehrereGemeinden = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BsInMehrereGemeinden"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BsUeberMehrereGemeinden. Die Eigenschaft BsUeberMehrereGemeinden als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool BsUeberMehrereGemeinden 
        {
            get
            {
                return _bsUeberMehrereGemeinden;
            }
            set
            {
                if (_bsUeberMehrereGemeinden != value)
                {
                    _bsUeberMehrereGemeinden = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BsUeberMehrereGemeinden"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BsVerlegt. Die Eigenschaft BsVerlegt als Boolean vom Typ bool.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.JaNeinConverter))]
        public virtual bool BsVerlegt 
        {
            get
            {
                return _bsVerlegt;
            }
            set
            {
                if (_bsVerlegt != value)
                {
                    _bsVerlegt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BsVerlegt"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BsVerlegtAm. Die Eigenschaft BsVerlegtAm als Datum vom Typ System.DateTime.
        /// </summary>
        [TypeConverter(typeof(ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime BsVerlegtAm 
        {
            get
            {
                return _bsVerlegtAm;
            }
            set
            {
                // Same change-only rule as the other dates; an unset value stays at
                // DateTime.MinValue.
                if (_bsVerlegtAm != value)
                {
                    _bsVerlegtAm = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BsVerlegtAm"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BsVerlegtVon. Die Eigenschaft BsVerlegtVon als String vom Typ string.
        /// </summary>
        public virtual string BsVerlegtVon 
        {
            get
            {
                return _bsVerlegtVon;
            }
            set
            {
                if (_bsVerlegtVon != value)
                {
                    _bsVerlegtVon = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BsVerlegtVon"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BsVerlegtNach. Die Eigenschaft BsVerlegtNach als String vom Typ string.
        /// </summary>
        public virtual string BsVerlegtNach 
        {
            get
            {
                return _bsVerlegtNach;
            }
            set
            {
                if (_bsVerlegtNach != value)
                {
                    _bsVerlegtNach = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BsVerlegtNach"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für VollmachtAnschrift. Die Eigenschaft VollmachtAnschrift als Objektreferenz vom Typ &lt;see cref="DrariRia.StrassenAnschrift"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.StrassenAnschrift VollmachtAnschrift 
        {
            get
            {
                return _vollmachtAnschrift;
            }
            set
            {
                // The casts to object force a reference comparison, so any equality operator
                // defined for the address type is bypassed; assigning a different instance with
                // the same Id still counts as a change.
                if ((object)_vollmachtAnschrift != (object)value)
                {
                    // The field must be set before VollmachtAnschriftId below. The Id setter
                    // compares the Id against the object in this field, so here it sees a match
                    // and keeps the new object. If the order were swapped, it would see the old
                    // object's Id, null the reference and undo this assignment.
                    _vollmachtAnschrift = value;
                    Changed = true;
                    // A null reference stores Id 0, so 0 means "no reference" for every Id in this
                    // class.
                    VollmachtAnschriftId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("VollmachtAnschrift"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für GesetzlVertreterAnschrift. Die Eigenschaft GesetzlVertreterAnschrift als Objektreferenz vom Typ &lt;see cref="DrariRia.StrassenAnschrift"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.StrassenAnschrift GesetzlVertreterAnschrift 
        {
            get
            {
                return _gesetzlVertreterAnschrift;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_gesetzlVertreterAnschrift != (object)value)
                {
                    _gesetzlVertreterAnschrift = value;
                    Changed = true;
                    GesetzlVertreterAnschriftId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("GesetzlVertreterAnschrift"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Telefon. Die Eigenschaft Telefon als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.Kontakt Telefon 
        {
            get
            {
                return _telefon;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_telefon != (object)value)
                {
                    _telefon = value;
                    Changed = true;
                    TelefonId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Telefon"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Mobil. Die Eigenschaft Mobil als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.Kontakt Mobil 
        {
            get
            {
                return _mobil;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_mobil != (object)value)
                {
                    _mobil = value;
                    Changed = true;
                    MobilId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mobil"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Fax. Die Eigenschaft Fax als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.Kontakt Fax 
        {
            get
            {
                return _fax;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_fax != (object)value)
                {
                    _fax = value;
                    Changed = true;
                    FaxId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Fax"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für EMail. Die Eigenschaft EMail als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.Kontakt EMail 
        {
            get
            {
                return _eMail;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_eMail != (object)value)
                {
                    _eMail = value;
                    Changed = true;
                    EMailId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("EMail"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Website. Die Eigenschaft Website als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.Kontakt Website 
        {
            get
            {
                return _website;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_website != (object)value)
                {
                    _website = value;
                    Changed = true;
                    WebsiteId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Website"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Berechnung. Die Eigenschaft Berechnung als Objektreferenz vom Typ &lt;see cref="Vallalia.Steuern.SteuerBerechnung"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        [Vallalia.ComponentModel.Required(true)]
        public virtual SteuerBerechnung Berechnung 
        {
            get
            {
                return _berechnung;
            }
            set
            {
                // Same rule as VollmachtAnschrift. Setting null is allowed here even though the
                // property is marked Required, because nothing in this setter enforces that
                // attribute.
                if ((object)_berechnung != (object)value)
                {
                    _berechnung = value;
                    Changed = true;
                    BerechnungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für StrassenAnschrift. Die Eigenschaft StrassenAnschrift als Objektreferenz vom Typ &lt;see cref="DrariRia.StrassenAnschrift"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.StrassenAnschrift StrassenAnschrift 
        {
            get
            {
                return _strassenAnschrift;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_strassenAnschrift != (object)value)
                {
                    _strassenAnschrift = value;
                    Changed = true;
                    StrassenAnschriftId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("StrassenAnschrift"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für AnschriftPostfach. Die Eigenschaft AnschriftPostfach als Objektreferenz vom Typ &lt;see cref="DrariRia.PostfachAnschrift"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.PostfachAnschrift AnschriftPostfach 
        {
            get
            {
                return _anschriftPostfach;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_anschriftPostfach != (object)value)
                {
                    _anschriftPostfach = value;
                    Changed = true;
                    AnschriftPostfachId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnschriftPostfach"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für GesetzVertreterTelefon. Die Eigenschaft GesetzVertreterTelefon als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.Kontakt GesetzVertreterTelefon 
        {
            get
            {
                return _gesetzVertreterTelefon;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_gesetzVertreterTelefon != (object)value)
                {
                    _gesetzVertreterTelefon = value;
                    Changed = true;
                    GesetzVertreterTelefonId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("GesetzVertreterTelefon"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für GesetzlVertreterEmail. Die Eigenschaft GesetzlVertreterEmail als Objektreferenz vom Typ &lt;see cref="DrariRia.Kontakt"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.Kontakt GesetzlVertreterEmail 
        {
            get
            {
                return _gesetzlVertreterEmail;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_gesetzlVertreterEmail != (object)value)
                {
                    _gesetzlVertreterEmail = value;
                    Changed = true;
                    GesetzlVertreterEmailId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("GesetzlVertreterEmail"));     
                }
            }
        }

        /// <summary>
        /// Schnittstellendefinition für Finanzamt. Die Eigenschaft Finanzamt als Objektreferenz vom Typ &lt;see cref="DrariRia.Finanzamt"/&gt; .
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.Finanzamt Finanzamt 
        {
            get
            {
                return _finanzamt;
            }
            set
            {
                // Same rule as VollmachtAnschrift: reference comparison, field first, then Id, so
                // the Id setter does not discard the new object.
                if ((object)_finanzamt != (object)value)
                {
                    _finanzamt = value;
                    Changed = true;
                    FinanzamtId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));     
                }
            }
        }

#region Foreign Objects Properties
        /// <summary>
        /// Schnittstellendefinition für VollmachtAnschriftLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool VollmachtAnschriftLoaded 
        {
            get
            {
                return _vollmachtAnschriftLoaded;
            }
            protected internal set
            {
                // This only records the flag. The Id setters reset it to false when the Id moves
                // away from the loaded object.
                _vollmachtAnschriftLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für VollmachtAnschriftId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long VollmachtAnschriftId 
        {
            // When the object is present, its own Id wins over the cached field. The cached field
            // only answers while the reference is unset or not yet loaded, for example 42 read
            // from storage with the object still null.
            get
            {
                if (VollmachtAnschrift == null)
                {
                    return _vollmachtAnschriftId;
                }
                else
                {
                    return VollmachtAnschrift.Id;
                }
            }
            set
            {
                // Writing the same Id again is a no-op and does not set Changed.
                if (_vollmachtAnschriftId != value)
                {
                    _vollmachtAnschriftId = value;
                    Changed = true;
                    // This only fires when a loaded object disagrees with the new Id. In the
                    // normal path from the VollmachtAnschrift setter, the object already carries
                    // this Id, so nothing is cleared.
                    if (_vollmachtAnschrift != null && _vollmachtAnschrift.Id != value)
                    {
                        // Clearing through the property raises a change notification, but it
                        // re-enters this setter with 0 and overwrites the field. Example: with
                        // object Id 5 and a new value of 7, the field becomes 7, then 0 during
                        // this call.
                        VollmachtAnschrift = null;
                        // Marks the reference as needing a fresh load for the new Id on the next
                        // access.
                        _vollmachtAnschriftLoaded = false;
                        // This restores the requested Id (7 in the example above) after the nested
                        // reset to 0. Removing it would leave the reference pointing at nothing.
                        _vollmachtAnschriftId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.StrassenAnschrift, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetVollmachtAnschrift(DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
        {
            // This sets the object and Id without touching Changed or the Loaded flag, so it suits
            // filling the entity from storage without marking it dirty. Unlike the public setter,
            // it writes the fields even when the same instance is passed.
            _vollmachtAnschrift = value;
            // The null case keeps the "0 means no reference" rule that the public setter also
            // follows.
            if (value == null)
            {
                _vollmachtAnschriftId = 0;
            }
            else
            {
                _vollmachtAnschriftId = value.Id;
            }
            // Pass false during bulk loading to keep bound views quiet. The caller then takes on
            // refreshing them.
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("VollmachtAnschrift"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für GesetzlVertreterAnschriftLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool GesetzlVertreterAnschriftLoaded 
        {
            get
            {
                return _gesetzlVertreterAnschriftLoaded;
            }
            protected internal set
            {
                _gesetzlVertreterAnschriftLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für GesetzlVertreterAnschriftId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long GesetzlVertreterAnschriftId 
        {
            get
            {
                if (GesetzlVertreterAnschrift == null)
                {
                    return _gesetzlVertreterAnschriftId;
                }
                else
                {
                    return GesetzlVertreterAnschrift.Id;
                }
            }
            set
            {
                if (_gesetzlVertreterAnschriftId != value)
                {
                    _gesetzlVertreterAnschriftId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_gesetzlVertreterAnschrift != null && _gesetzlVertreterAnschrift.Id != value)
                    {
                        GesetzlVertreterAnschrift = null;
                        _gesetzlVertreterAnschriftLoaded = false;
                        _gesetzlVertreterAnschriftId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.StrassenAnschrift, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetGesetzlVertreterAnschrift(DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _gesetzlVertreterAnschrift = value;
            if (value == null)
            {
                _gesetzlVertreterAnschriftId = 0;
            }
            else
            {
                _gesetzlVertreterAnschriftId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("GesetzlVertreterAnschrift"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für TelefonLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool TelefonLoaded 
        {
            get
            {
                return _telefonLoaded;
            }
            protected internal set
            {
                _telefonLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für TelefonId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long TelefonId 
        {
            get
            {
                if (Telefon == null)
                {
                    return _telefonId;
                }
                else
                {
                    return Telefon.Id;
                }
            }
            set
            {
                if (_telefonId != value)
                {
                    _telefonId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_telefon != null && _telefon.Id != value)
                    {
                        Telefon = null;
                        _telefonLoaded = false;
                        _telefonId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.Kontakt, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetTelefon(DrariRia.Kontakt value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _telefon = value;
            if (value == null)
            {
                _telefonId = 0;
            }
            else
            {
                _telefonId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Telefon"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für MobilLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool MobilLoaded 
        {
            get
            {
                return _mobilLoaded;
            }
            protected internal set
            {
                _mobilLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für MobilId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long MobilId 
        {
            get
            {
                if (Mobil == null)
                {
                    return _mobilId;
                }
                else
                {
                    return Mobil.Id;
                }
            }
            set
            {
                if (_mobilId != value)
                {
                    _mobilId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_mobil != null && _mobil.Id != value)
                    {
                        Mobil = null;
                        _mobilLoaded = false;
                        _mobilId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.Kontakt, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetMobil(DrariRia.Kontakt value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _mobil = value;
            if (value == null)
            {
                _mobilId = 0;
            }
            else
            {
                _mobilId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Mobil"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für FaxLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool FaxLoaded 
        {
            get
            {
                return _faxLoaded;
            }
            protected internal set
            {
                _faxLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für FaxId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long FaxId 
        {
            get
            {
                if (Fax == null)
                {
                    return _faxId;
                }
                else
                {
                    return Fax.Id;
                }
            }
            set
            {
                if (_faxId != value)
                {
                    _faxId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_fax != null && _fax.Id != value)
                    {
                        Fax = null;
                        _faxLoaded = false;
                        _faxId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.Kontakt, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetFax(DrariRia.Kontakt value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _fax = value;
            if (value == null)
            {
                _faxId = 0;
            }
            else
            {
                _faxId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Fax"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für EMailLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool EMailLoaded 
        {
            get
            {
                return _eMailLoaded;
            }
            protected internal set
            {
                _eMailLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für EMailId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long EMailId 
        {
            get
            {
                if (EMail == null)
                {
                    return _eMailId;
                }
                else
                {
                    return EMail.Id;
                }
            }
            set
            {
                if (_eMailId != value)
                {
                    _eMailId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_eMail != null && _eMail.Id != value)
                    {
                        EMail = null;
                        _eMailLoaded = false;
                        _eMailId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.Kontakt, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetEMail(DrariRia.Kontakt value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _eMail = value;
            if (value == null)
            {
                _eMailId = 0;
            }
            else
            {
                _eMailId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("EMail"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für WebsiteLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool WebsiteLoaded 
        {
            get
            {
                return _websiteLoaded;
            }
            protected internal set
            {
                _websiteLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für WebsiteId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long WebsiteId 
        {
            get
            {
                if (Website == null)
                {
                    return _websiteId;
                }
                else
                {
                    return Website.Id;
                }
            }
            set
            {
                if (_websiteId != value)
                {
                    _websiteId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_website != null && _website.Id != value)
                    {
                        Website = null;
                        _websiteLoaded = false;
                        _websiteId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.Kontakt, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetWebsite(DrariRia.Kontakt value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _website = value;
            if (value == null)
            {
                _websiteId = 0;
            }
            else
            {
                _websiteId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Website"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für BerechnungLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool BerechnungLoaded 
        {
            get
            {
                return _berechnungLoaded;
            }
            protected internal set
            {
                _berechnungLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für BerechnungId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long BerechnungId 
        {
            get
            {
                if (Berechnung == null)
                {
                    return _berechnungId;
                }
                else
                {
                    return Berechnung.Id;
                }
            }
            set
            {
                if (_berechnungId != value)
                {
                    _berechnungId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_berechnung != null && _berechnung.Id != value)
                    {
                        Berechnung = null;
                        _berechnungLoaded = false;
                        _berechnungId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ Vallalia.Steuern.SteuerBerechnung, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetBerechnung(SteuerBerechnung value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _berechnung = value;
            if (value == null)
            {
                _berechnungId = 0;
            }
            else
            {
                _berechnungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für StrassenAnschriftLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool StrassenAnschriftLoaded 
        {
            get
            {
                return _strassenAnschriftLoaded;
            }
            protected internal set
            {
                _strassenAnschriftLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für StrassenAnschriftId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long StrassenAnschriftId 
        {
            get
            {
                if (StrassenAnschrift == null)
                {
                    return _strassenAnschriftId;
                }
                else
                {
                    return StrassenAnschrift.Id;
                }
            }
            set
            {
                if (_strassenAnschriftId != value)
                {
                    _strassenAnschriftId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_strassenAnschrift != null && _strassenAnschrift.Id != value)
                    {
                        StrassenAnschrift = null;
                        _strassenAnschriftLoaded = false;
                        _strassenAnschriftId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.StrassenAnschrift, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetStrassenAnschrift(DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _strassenAnschrift = value;
            if (value == null)
            {
                _strassenAnschriftId = 0;
            }
            else
            {
                _strassenAnschriftId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("StrassenAnschrift"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für AnschriftPostfachLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool AnschriftPostfachLoaded 
        {
            get
            {
                return _anschriftPostfachLoaded;
            }
            protected internal set
            {
                _anschriftPostfachLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für AnschriftPostfachId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long AnschriftPostfachId 
        {
            get
            {
                if (AnschriftPostfach == null)
                {
                    return _anschriftPostfachId;
                }
                else
                {
                    return AnschriftPostfach.Id;
                }
            }
            set
            {
                if (_anschriftPostfachId != value)
                {
                    _anschriftPostfachId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_anschriftPostfach != null && _anschriftPostfach.Id != value)
                    {
                        AnschriftPostfach = null;
                        _anschriftPostfachLoaded = false;
                        _anschriftPostfachId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.PostfachAnschrift, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetAnschriftPostfach(DrariRia.PostfachAnschrift value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _anschriftPostfach = value;
            if (value == null)
            {
                _anschriftPostfachId = 0;
            }
            else
            {
                _anschriftPostfachId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("AnschriftPostfach"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für GesetzVertreterTelefonLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool GesetzVertreterTelefonLoaded 
        {
            get
            {
                return _gesetzVertreterTelefonLoaded;
            }
            protected internal set
            {
                _gesetzVertreterTelefonLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für GesetzVertreterTelefonId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long GesetzVertreterTelefonId 
        {
            get
            {
                if (GesetzVertreterTelefon == null)
                {
                    return _gesetzVertreterTelefonId;
                }
                else
                {
                    return GesetzVertreterTelefon.Id;
                }
            }
            set
            {
                if (_gesetzVertreterTelefonId != value)
                {
                    _gesetzVertreterTelefonId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_gesetzVertreterTelefon != null && _gesetzVertreterTelefon.Id != value)
                    {
                        GesetzVertreterTelefon = null;
                        _gesetzVertreterTelefonLoaded = false;
                        _gesetzVertreterTelefonId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.Kontakt, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetGesetzVertreterTelefon(DrariRia.Kontakt value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _gesetzVertreterTelefon = value;
            if (value == null)
            {
                _gesetzVertreterTelefonId = 0;
            }
            else
            {
                _gesetzVertreterTelefonId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("GesetzVertreterTelefon"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für GesetzlVertreterEmailLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool GesetzlVertreterEmailLoaded 
        {
            get
            {
                return _gesetzlVertreterEmailLoaded;
            }
            protected internal set
            {
                _gesetzlVertreterEmailLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für GesetzlVertreterEmailId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long GesetzlVertreterEmailId 
        {
            get
            {
                if (GesetzlVertreterEmail == null)
                {
                    return _gesetzlVertreterEmailId;
                }
                else
                {
                    return GesetzlVertreterEmail.Id;
                }
            }
            set
            {
                if (_gesetzlVertreterEmailId != value)
                {
                    _gesetzlVertreterEmailId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_gesetzlVertreterEmail != null && _gesetzlVertreterEmail.Id != value)
                    {
                        GesetzlVertreterEmail = null;
                        _gesetzlVertreterEmailLoaded = false;
                        _gesetzlVertreterEmailId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.Kontakt, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetGesetzlVertreterEmail(DrariRia.Kontakt value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _gesetzlVertreterEmail = value;
            if (value == null)
            {
                _gesetzlVertreterEmailId = 0;
            }
            else
            {
                _gesetzlVertreterEmailId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("GesetzlVertreterEmail"));
            }
        }
        /// <summary>
        /// Schnittstellendefinition für FinanzamtLoaded. Gibt an, ob die Objektreferenz ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// Gibt an, ob die Verlinkung zum Objekt ausgetauscht wurde und beim nächsten Zugriff eine Datenbankladeoperation ausgeführt werden muss.
        /// </summary>
        [Browsable(false)]
        public bool FinanzamtLoaded 
        {
            get
            {
                return _finanzamtLoaded;
            }
            protected internal set
            {
                _finanzamtLoaded = value;
            }
        }

        /// <summary>
        /// Schnittstellendefinition für FinanzamtId. Gibt die Schlüsselfeldnummer der Objektreferenz an.
        /// </summary>
        public long FinanzamtId 
        {
            get
            {
                if (Finanzamt == null)
                {
                    return _finanzamtId;
                }
                else
                {
                    return Finanzamt.Id;
                }
            }
            set
            {
                if (_finanzamtId != value)
                {
                    _finanzamtId = value;
                    Changed = true;
                    // A loaded object with another Id is dropped. The nested reset to 0 is then
                    // undone two lines further down, as in VollmachtAnschriftId.
                    if (_finanzamt != null && _finanzamt.Id != value)
                    {
                        Finanzamt = null;
                        _finanzamtLoaded = false;
                        _finanzamtId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode, mit der das Objekt der Objektreferenz gesetzt werden kann.
        /// </summary>
        /// <param name="value">
        /// bestehende Instanz vom Typ DrariRia.Finanzamt, Objektreferenz oder null
        /// </param>
        /// <param name="raisePropertyChanged">
        /// true, um Aktualisierungsergeignisse zu senden; andernfalls false.
        /// </param>
        protected internal void SetFinanzamt(DrariRia.Finanzamt value, bool raisePropertyChanged)
        {
            // This is the loading path without dirty marking, as in SetVollmachtAnschrift.
            _finanzamt = value;
            if (value == null)
            {
                _finanzamtId = 0;
            }
            else
            {
                _finanzamtId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));
            }
        }
#endregion


#endregion

#region Constructors
        /// <summary>
        /// Konstruktor. Initialisiert ein neues Objekt der Klasse AllgemeineAngabenBase.
        /// </summary>
        public AllgemeineAngabenBase() 
        {
        }
#endregion

        /// <summary>
        /// Determines whether the specified AllgemeineAngabenBase are equal.
        /// </summary>
        /// <param name="x">The first type to compare.</param>
        /// <param name="y">The second type to compare.</param>
        /// <returns><value>true</value> if the specified objects are equal; otherwise, <value>false</value>.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="x"/> is <value>null</value>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="y"/> is <value>null</value>.</para>
        /// </exception>
        public static bool BaseObjectEquals(AllgemeineAngabenBase x, AllgemeineAngabenBase y)
        {
            // Null is rejected rather than treated as unequal, so callers must check for null
            // before comparing.
            if (x == null)
                throw new ArgumentNullException("x");
            if (y == null)
                throw new ArgumentNullException("y");
            // References are compared by Id only, so two entities pointing at different instances
            // with equal Ids count as equal. Strings compare ordinally, so null and an empty
            // string differ. DateTime fields compare by ticks regardless of Kind. The entity's own
            // Id and the Changed flag are not part of the comparison.
            return 
                    x.ArtDesUnternehmens == y.ArtDesUnternehmens &&
                    x.Unternehmen == y.Unternehmen &&
                    x.AnschriftZuordnung == y.AnschriftZuordnung &&
                    x.AbweichendeEmpfang == y.AbweichendeEmpfang &&
                    x.BundeslandAbgabe == y.BundeslandAbgabe &&
                    x.MandInKomp == y.MandInKomp &&
                    x.MandInUebertr == y.MandInUebertr &&
                    x.RechtsformWechselZuPersG == y.RechtsformWechselZuPersG &&
                    x.RechtsformWechselZuEU == y.RechtsformWechselZuEU &&
                    x.RechtsformWechselAm == y.RechtsformWechselAm &&
                    x.UnternImSinneP7Satz5 == y.UnternImSinneP7Satz5 &&
                    x.PersGesellschafterEintritt == y.PersGesellschafterEintritt &&
                    x.PersGesellschafterAustritt == y.PersGesellschafterAustritt &&
                    x.PersGesellschaftQuoteAend == y.PersGesellschaftQuoteAend &&
                    x.BetriebNurReisegewerbe == y.BetriebNurReisegewerbe &&
                    x.UnternUeberwHausgewerbe == y.UnternUeberwHausgewerbe &&
                    x.UnternP7Absatz11 == y.UnternP7Absatz11 &&
                    x.UnternP7Absatz11Satz1 == y.UnternP7Absatz11Satz1 &&
                    x.EndeZweiWirtschaftsjahre == y.EndeZweiWirtschaftsjahre &&
                    x.VollmachtVorname == y.VollmachtVorname &&
                    x.VollmachtNachname == y.VollmachtNachname &&
                    x.VollmachtTelefon == y.VollmachtTelefon &&
                    x.VollmachtEmail == y.VollmachtEmail &&
                    x.GesetzlVertreterVorname == y.GesetzlVertreterVorname &&
                    x.GesetzlVertreterNachname == y.GesetzlVertreterNachname &&
                    x.Rechtsform == y.Rechtsform &&
                    x.VorschriftGewinnermittlung == y.VorschriftGewinnermittlung &&
                    x.Vollmachtart == y.Vollmachtart &&
                    x.Gewinnermittlungsart == y.Gewinnermittlungsart &&
                    x.BearbeitungUpdateDatum == y.BearbeitungUpdateDatum &&
                    x.BearbeitungDatum == y.BearbeitungDatum &&
                    x.BearbeitungKz == y.BearbeitungKz &&
                    x.BearbeitungOrt == y.BearbeitungOrt &&
                    x.FirmensitzAusland == y.FirmensitzAusland &&
                    x.Registergericht == y.Registergericht &&
                    x.Registernummer == y.Registernummer &&
                    x.EintragungRegisterAm == y.EintragungRegisterAm &&
                    x.Land == y.Land &&
                    x.GesetzlicherVertreterLand == y.GesetzlicherVertreterLand &&
                    x.BsInMehrereGemeinden == y.BsInMehrereGemeinden &&
                    x.BsUeberMehrereGemeinden == y.BsUeberMehrereGemeinden &&
                    x.BsVerlegt == y.BsVerlegt &&
                    x.BsVerlegtAm == y.BsVerlegtAm &&
                    x.BsVerlegtVon == y.BsVerlegtVon &&
                    x.BsVerlegtNach == y.BsVerlegtNach &&
                    x.VollmachtAnschriftId == y.VollmachtAnschriftId &&
                    x.GesetzlVertreterAnschriftId == y.GesetzlVertreterAnschriftId &&
                    x.TelefonId == y.TelefonId &&
                    x.MobilId == y.MobilId &&
                    x.FaxId == y.FaxId &&
                    x.EMailId == y.EMailId &&
                    x.WebsiteId == y.WebsiteId &&
                    x.BerechnungId == y.BerechnungId &&
                    x.StrassenAnschriftId == y.StrassenAnschriftId &&
                    x.AnschriftPostfachId == y.AnschriftPostfachId &&
                    x.GesetzVertreterTelefonId == y.GesetzVertreterTelefonId &&
                    x.GesetzlVertreterEmailId == y.GesetzlVertreterEmailId &&
                    x.FinanzamtId == y.FinanzamtId;
        }
    }
}
