/*
 * Models one position of an order as a change-tracked entity: amounts, quantities, invoice and
 * delivery-note numbers, status, and links to other entities. Each link is kept three ways: an
 * object field, an Id field and a Loaded flag. The public object setter, the public Id setter and
 * the loader-facing Set* method keep those three in step. Only the first two mark the object as
 * Changed. Other positions of the same type hang below a position in the Zusatzleistungen list,
 * and the total properties add up this position plus its direct children. BaseObjectEquals
 * compares two positions value by value, comparing links by Id only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;

namespace Vallalia.Warenwirtschaft
{
    /// <summary>
    /// Serializable, so every field below, including the lazily created lists and the loaded object
    /// references, becomes part of the serialized graph. Derives from BaseObject, which provides
    /// Changed, Id and the OnPropertyChanged overloads used throughout.
    /// </summary>
    [Serializable()]
    public class WaKriAuftrDaten : BaseObject
    {
        #region Backing Fields
        /// <summary>
        /// Flag exposed through ZusatzleistungenLoaded; nothing in this class reads it to decide
        /// whether to fill the list.
        /// </summary>
        private bool _zusatzleistungenLoaded;
        /// <summary>
        /// Created on first access of Zusatzleistungen, so it stays null until something reads that
        /// property.
        /// </summary>
        private BindingListView<WaKriAuftrDaten> _zusatzleistungen;
        /// <summary>
        /// Holds the commission only while Rechnungsnummer is 0 or less; once a positive invoice
        /// number exists, Provision reads and writes Provisionsbetrag instead.
        /// </summary>
        private Decimal _provision;

        /// <summary>
        /// Flag exposed through SachbearbeiterLoaded; the list itself is filled elsewhere.
        /// </summary>
        private Boolean _sachbearbeiterLoaded;
        /// <summary>
        /// Created on first access of Sachbearbeiter, like _zusatzleistungen.
        /// </summary>
        private List<WaKriSbAuftragsposition> _sachbearbeiter;

        /// <summary>
        /// Loaded object for the Auftrag link; its Id wins over _auftragId whenever it is non-null.
        /// </summary>
        private WaKriAuftrBasis _auftrag;
        /// <summary>
        /// Parent position of the same type, used when this position is itself a sub-position.
        /// </summary>
        private WaKriAuftrDaten _auftragspositionParent;
        private String _positionsnummer;
        private String _referenznummer;
        private Int32 _rechnungsnummer;
        private DateTime _rechnungsdatum;
        private WaKriAuftrDok _rechnungsdokument;
        private Int32 _lieferscheinnummer;
        private DateTime _lieferscheindatum;
        private WaKriAuftrDok _lieferscheindokument;
        private Int32 _gutschriftnummer;
        private ArtikelBase _artikel;
        private String _beschreibung;
        private Decimal _betrag;
        private String _zusatztext;
        private DokBase _bild;
        private Decimal _menge;
        private Decimal _wert;
        private ArtikelWertanteil _wertanteil;
        private Decimal _breite;
        private Decimal _laenge;
        private Decimal _einzelpreis;
        private String _zusatzleistung;
        private Decimal _zusatzleistungPreis;
        private Decimal _rabattbetrag;
        private Decimal _provisionsbetrag;
        private bool _provisionAbgerechnet;
        private WaKriAuftrDok _provisionsdokument;
        private WaKriStatus _status;
        private WaKriStatusZusatzinformation _statusZusatzinformation;
        private ArtikelBestand _bestandsbuchung;
        private Boolean _fibuTransferred;
        private Int32 _fibuErfassungsnummer;
        private Int32 _rabattFibuErfassungsnummer;
        private DateTime _fibuTransferredDatum;

        /// <summary>
        /// From here on, each link has a Loaded flag and a stored Id. The stored Id is what
        /// AuftragId and the other Id getters return while the matching object field is null.
        /// </summary>
        private Boolean _auftragLoaded;
        private Int64 _auftragId;
        private Boolean _auftragspositionParentLoaded;
        private Int64 _auftragspositionParentId;
        private Boolean _rechnungsdokumentLoaded;
        private Int64 _rechnungsdokumentId;
        private Boolean _lieferscheindokumentLoaded;
        private Int64 _lieferscheindokumentId;
        private Boolean _artikelLoaded;
        private Int64 _artikelId;
        private Boolean _bildLoaded;
        private Int64 _bildId;
        private Boolean _provisionsdokumentLoaded;
        private Int64 _provisionsdokumentId;
        private Boolean _statusZusatzinformationLoaded;
        private Int64 _statusZusatzinformationId;
        private Boolean _bestandsbuchungLoaded;
        private Int64 _bestandsbuchungId;
        #endregion

        /// <summary>
        /// Area from the two dimensions, computed on each read and never stored. Decimal keeps the
        /// scales, so Laenge 2.5 and Breite 1.2 give 3.00.
        /// </summary>
        public decimal LaengeXBreite
        {
            get
            {
                return Laenge * Breite;
            }
        }

        #region Gesamtpreis
        /// <summary>
        /// Adds Betrag of each direct child position, without discount; the children's own children
        /// are not visited. An empty list gives 0. Reading this creates the list if it does not
        /// exist yet.
        /// </summary>
        public decimal GesamtBetragZusatzleistungen
        {
            get
            {
                var gesamtBetrag = new decimal(0);
                foreach (var zusatzleistung in Zusatzleistungen)
                {
                    gesamtBetrag += zusatzleistung.Betrag;
                }
                return gesamtBetrag;
            }
        }

        /// <summary>
        /// The second argument true makes every reference to this property a compile error, so
        /// callers must use one of the other total properties below.
        /// </summary>
        [ObsoleteAttribute("FALSCH", true)]
        public decimal GesamtBetrag
        {
            get
            {
                return GesamtBetragZusatzleistungen + Betrag;
            }
        }

        /// <summary>
        /// Discount is subtracted as an absolute amount, not a percentage. Betrag 100 and
        /// Rabattbetrag 10 give 90; a discount larger than Betrag gives a negative result.
        /// </summary>
        public decimal BetragInklRabatt
        {
            get
            {
                return Betrag - Rabattbetrag;
            }
        }

        /// <summary>
        /// Own net amount plus each direct child's net amount. With Betrag 100, Rabattbetrag 10 and
        /// one child with Betrag 20, Rabattbetrag 5, the result is 90 + 15 = 105.
        /// </summary>
        public decimal BetragInklZusatzleistungenUndRabatt
        {
            get
            {
                var betrag = BetragInklRabatt;
                foreach (var zusatzleistung in Zusatzleistungen)
                {
                    betrag += zusatzleistung.BetragInklRabatt;
                }
                return betrag;
            }
        }

        /// <summary>
        /// Same walk as above but ignores all discounts: the example from
        /// BetragInklZusatzleistungenUndRabatt gives 100 + 20 = 120.
        /// </summary>
        public decimal BetragInklZusatzleistungenOhneRabatt
        {
            get
            {
                var betrag = Betrag;
                foreach (var zusatzleistung in Zusatzleistungen)
                {
                    betrag += zusatzleistung.Betrag;
                }
                return betrag;
            }
        }
        #endregion

        #region Provision
        /// <summary>
        /// One logical commission value with two stores, chosen by whether the position has a
        /// positive invoice number.
        /// </summary>
        public decimal Provision
        {
            get
            {
                // Rechnungsnummer 0 or negative reads the local _provision; any positive number
                // reads the stored Provisionsbetrag. Changing Rechnungsnummer therefore changes
                // what Provision returns without any write to Provision.
                return Rechnungsnummer > 0 ? Provisionsbetrag : _provision;
            }
            set
            {
                // The branch is decided by the invoice number at the moment of writing, so a value
                // written before an invoice number is set stays in _provision and is not moved
                // into Provisionsbetrag later.
                if (Rechnungsnummer > 0)
                {
                    if (Provisionsbetrag != value)
                    {
                        // Goes through the Provisionsbetrag setter, which sets Changed and raises
                        // its own notification, so listeners see both "Provisionsbetrag" and
                        // "Provision".
                        Provisionsbetrag = value;
                        OnPropertyChanged("Provision");
                    }
                }
                else
                {
                    // This branch writes only the local field: it does not set Changed and raises
                    // only "Provision".
                    if (_provision != value)
                    {
                        _provision = value;
                        OnPropertyChanged("Provision");
                    }
                }
            }
        }
        #endregion

        #region 1:n Beziehung von Unterpositionen

        /// <summary>
        /// Unlike the other Loaded flags in this class, this one raises PropertyChanged when it
        /// changes.
        /// </summary>
        public virtual bool ZusatzleistungenLoaded
        {
            get
            {
                return _zusatzleistungenLoaded;
            }
            set
            {
                  if (_zusatzleistungenLoaded != value)
                  {
                      _zusatzleistungenLoaded = value;
                      OnPropertyChanged("ZusatzleistungenLoaded");
                  }
            }
        }
        
        /// <summary>
        /// Lazily creates the child list and hooks its ListChanged event on creation. Each add,
        /// remove or item change in the list then surfaces as a "Zusatzleistungen" property change
        /// on this position.
        /// </summary>
        public BindingListView<WaKriAuftrDaten> Zusatzleistungen
        {
            get
            {
                if (_zusatzleistungen == null)
                {
                    _zusatzleistungen = new BindingListView<WaKriAuftrDaten>();
                    // The subscription happens only here, so a list that got into
                    // _zusatzleistungen by any other path, such as deserialization, is not hooked
                    // until the field is null again.
                    _zusatzleistungen.ListChanged += OnZusatzleistungenChanged;
                }
                return _zusatzleistungen;
            }
        }

        /// <summary>
        /// Plain flag with change notification; this class does not read it anywhere.
        /// </summary>
        public virtual bool SachbearbeiterLoaded
        {
            get
            {
                return _sachbearbeiterLoaded;
            }
            set
            {
                if (_sachbearbeiterLoaded != value)
                {
                    _sachbearbeiterLoaded = value;
                    OnPropertyChanged("SachbearbeiterLoaded");
                }
            }
        }
        
        /// <summary>
        /// Lazily created list with no change event wiring, so edits to it raise no notification on
        /// this position.
        /// </summary>
        public List<WaKriSbAuftragsposition> Sachbearbeiter
        {
            get
            {
                if (_sachbearbeiter == null)
                {
                    _sachbearbeiter = new List<WaKriSbAuftragsposition>();         
                }
                return _sachbearbeiter;
            }
        }

        /// <summary>
        /// Builds a comma-separated text of the SBNummer values of entries that are not deleted and
        /// have a Sachbearbeiter object. Two such entries with numbers 12 and 7 give "12, 7"; an
        /// empty list or only deleted entries give an empty string.
        /// </summary>
        public string GueltigeSachbearbeiter
        {
            get
            {
                string sachbearbeiter = String.Empty;
                foreach (var item in Sachbearbeiter)
                {
                    // Deleted entries and entries whose Sachbearbeiter object is null are left out
                    // silently.
                    if (!item.Geloescht && item.Sachbearbeiter != null)
                    {
                        // Every kept entry appends its number followed by ", ", so the text always
                        // ends with a separator before trimming.
                        sachbearbeiter += String.Concat(item.Sachbearbeiter.SBNummer, ", ");
                    }
                }
                // The length test skips trimming when nothing was appended, which keeps Substring
                // from being called on an empty string.
                if (sachbearbeiter.Length > 2)
                {
                    // Cuts the final ", " so "12, 7, " becomes "12, 7".
                    sachbearbeiter = sachbearbeiter.Substring(0, sachbearbeiter.Length - 2);
                }
                return sachbearbeiter;
            }
        }

        /// <summary>
        /// Forwards any list change as a generic property change; the ListChangedEventArgs details
        /// are dropped.
        /// </summary>
        private void OnZusatzleistungenChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged("Zusatzleistungen");
        }
        #endregion

        #region Default-Ctor
        /// <summary>
        /// Sets nothing; all collections are created lazily by their getters and all links start
        /// null with Id 0.
        /// </summary>
        public WaKriAuftrDaten()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Public setter for the owning order: stores the object, sets Changed, copies its Id into
        /// AuftragId and raises "Auftrag".
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual WaKriAuftrBasis Auftrag
        {
            get
            {
                return _auftrag;
            }
            set
            {
                // Reference comparison, so assigning a different instance that represents the same
                // record still counts as a change.
                if (!ReferenceEquals(_auftrag, value))
                {
                    // The field must be assigned before AuftragId is set. The Id setter compares
                    // the new Id with _auftrag.Id, and with the new object already in place that
                    // comparison matches, so the Id setter does not clear the object again.
                    _auftrag = value;
                    Changed = true;
                    // Null stores Id 0. An object that is not yet saved passes its current Id,
                    // which the getter then keeps reading from the object until it is set.
                    AuftragId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Auftrag"));
                }
            }
        }

        /// <summary>
        /// Link to a parent position of the same type. The setter follows the same order as
        /// Auftrag: field first, then the Id, then the notification.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual WaKriAuftrDaten AuftragspositionParent
        {
            get
            {
                return _auftragspositionParent;
            }
            set
            {
                if (!ReferenceEquals(_auftragspositionParent, value))
                {
                    _auftragspositionParent = value;
                    Changed = true;
                    AuftragspositionParentId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AuftragspositionParent"));
                }
            }
        }

        /// <summary>
        /// String comparison by value, so assigning an equal string raises nothing and leaves
        /// Changed untouched.
        /// </summary>
        public virtual String Positionsnummer
        {
            get
            {
                return _positionsnummer;
            }
            set
            {
                if (_positionsnummer != value)
                {
                    _positionsnummer = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Positionsnummer"));
                }
            }
        }

        public virtual String Referenznummer
        {
            get
            {
                return _referenznummer;
            }
            set
            {
                if (_referenznummer != value)
                {
                    _referenznummer = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Referenznummer"));
                }
            }
        }

        /// <summary>
        /// Besides being stored, a value above 0 switches the Provision property over to
        /// Provisionsbetrag.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Int32 Rechnungsnummer
        {
            get
            {
                return _rechnungsnummer;
            }
            set
            {
                if (_rechnungsnummer != value)
                {
                    _rechnungsnummer = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechnungsnummer"));
                }
            }
        }

        /// <summary>
        /// DateTime equality compares ticks only, so a value that differs only in DateTimeKind does
        /// not count as a change.
        /// </summary>
        public virtual DateTime Rechnungsdatum
        {
            get
            {
                return _rechnungsdatum;
            }
            set
            {
                if (_rechnungsdatum != value)
                {
                    _rechnungsdatum = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechnungsdatum"));
                }
            }
        }

        /// <summary>
        /// Link to the invoice document; same field-then-Id pattern as Auftrag.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual WaKriAuftrDok Rechnungsdokument
        {
            get
            {
                return _rechnungsdokument;
            }
            set
            {
                if (!ReferenceEquals(_rechnungsdokument, value))
                {
                    _rechnungsdokument = value;
                    Changed = true;
                    RechnungsdokumentId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rechnungsdokument"));
                }
            }
        }

        /// <summary>
        /// Plain tracked number; like every scalar setter here it sets Changed only when the value
        /// actually differs.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Int32 Lieferscheinnummer
        {
            get
            {
                return _lieferscheinnummer;
            }
            set
            {
                if (_lieferscheinnummer != value)
                {
                    _lieferscheinnummer = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Lieferscheinnummer"));
                }
            }
        }

        /// <summary>
        /// Uses DateConverter and a day-month-year display format; the stored value is still a full
        /// DateTime.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Lieferscheindatum
        {
            get
            {
                return _lieferscheindatum;
            }
            set
            {
                if (_lieferscheindatum != value)
                {
                    _lieferscheindatum = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Lieferscheindatum"));
                }
            }
        }

        /// <summary>
        /// Link to the delivery-note document; same field-then-Id pattern as Auftrag.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual WaKriAuftrDok Lieferscheindokument
        {
            get
            {
                return _lieferscheindokument;
            }
            set
            {
                if (!ReferenceEquals(_lieferscheindokument, value))
                {
                    _lieferscheindokument = value;
                    Changed = true;
                    LieferscheindokumentId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Lieferscheindokument"));
                }
            }
        }

        /// <summary>
        /// Plain tracked number; BaseObjectEquals compares it like the others.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Int32 Gutschriftnummer
        {
            get
            {
                return _gutschriftnummer;
            }
            set
            {
                if (_gutschriftnummer != value)
                {
                    _gutschriftnummer = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gutschriftnummer"));
                }
            }
        }

        /// <summary>
        /// Link to the article; same field-then-Id pattern as Auftrag.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual ArtikelBase Artikel
        {
            get
            {
                return _artikel;
            }
            set
            {
                if (!ReferenceEquals(_artikel, value))
                {
                    _artikel = value;
                    Changed = true;
                    ArtikelId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Artikel"));
                }
            }
        }

        public virtual String Beschreibung
        {
            get
            {
                return _beschreibung;
            }
            set
            {
                if (_beschreibung != value)
                {
                    _beschreibung = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beschreibung"));
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so writing 10.00 over 10.0 is not treated as a change
        /// and keeps the old representation.
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual Decimal Betrag
        {
            get
            {
                return _betrag;
            }
            set
            {
                if (_betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        public virtual String Zusatztext
        {
            get
            {
                return _zusatztext;
            }
            set
            {
                if (_zusatztext != value)
                {
                    _zusatztext = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zusatztext"));
                }
            }
        }

        /// <summary>
        /// Link to an image document; same field-then-Id pattern as Auftrag.
        /// </summary>
        [FullDisplayName("Warenwirtschaft Foto zu einem Auftrag")]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual DokBase Bild
        {
            get
            {
                return _bild;
            }
            set
            {
                if (!ReferenceEquals(_bild, value))
                {
                    _bild = value;
                    Changed = true;
                    BildId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bild"));
                }
            }
        }

        /// <summary>
        /// Decimal despite the whole-number display format, so fractional quantities are stored as
        /// given.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Decimal Menge
        {
            get
            {
                return _menge;
            }
            set
            {
                if (_menge != value)
                {
                    _menge = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Menge"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal Wert
        {
            get
            {
                return _wert;
            }
            set
            {
                if (_wert != value)
                {
                    _wert = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wert"));
                }
            }
        }

        /// <summary>
        /// Compared with != before storing, so the meaning of equality comes from the
        /// ArtikelWertanteil type.
        /// </summary>
        public virtual ArtikelWertanteil Wertanteil
        {
            get
            {
                return _wertanteil;
            }
            set
            {
                if (_wertanteil != value)
                {
                    _wertanteil = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wertanteil"));
                }
            }
        }

        /// <summary>
        /// Used with Laenge by LaengeXBreite; stored with full decimal precision whatever the
        /// four-place display format shows.
        /// </summary>
        [DisplayFormat("0.0000")]
        public virtual Decimal Breite
        {
            get
            {
                return _breite;
            }
            set
            {
                if (_breite != value)
                {
                    _breite = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Breite"));
                }
            }
        }

        [DisplayFormat("0.0000")]
        public virtual Decimal Laenge
        {
            get
            {
                return _laenge;
            }
            set
            {
                if (_laenge != value)
                {
                    _laenge = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Laenge"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal Einzelpreis
        {
            get
            {
                return _einzelpreis;
            }
            set
            {
                if (_einzelpreis != value)
                {
                    _einzelpreis = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einzelpreis"));
                }
            }
        }

        public virtual String Zusatzleistung
        {
            get
            {
                return _zusatzleistung;
            }
            set
            {
                if (_zusatzleistung != value)
                {
                    _zusatzleistung = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zusatzleistung"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal ZusatzleistungPreis
        {
            get
            {
                return _zusatzleistungPreis;
            }
            set
            {
                if (_zusatzleistungPreis != value)
                {
                    _zusatzleistungPreis = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZusatzleistungPreis"));
                }
            }
        }

        /// <summary>
        /// Absolute discount amount subtracted by BetragInklRabatt and the discount-including
        /// total.
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual Decimal Rabattbetrag
        {
            get
            {
                return _rabattbetrag;
            }
            set
            {
                if (_rabattbetrag != value)
                {
                    _rabattbetrag = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rabattbetrag"));
                }
            }
        }

        /// <summary>
        /// Also the store behind Provision once Rechnungsnummer is positive, so writing here
        /// changes what Provision returns in that state.
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual Decimal Provisionsbetrag
        {
            get
            {
                return _provisionsbetrag;
            }
            set
            {
                if (_provisionsbetrag != value)
                {
                    _provisionsbetrag = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Provisionsbetrag"));
                }
            }
        }

        /// <summary>
        /// JaNeinConverter controls how the flag is converted for display; the stored value is a
        /// plain bool.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ProvisionAbgerechnet
        {
            get
            {
                return _provisionAbgerechnet;
            }
            set
            {
                if (_provisionAbgerechnet != value)
                {
                    _provisionAbgerechnet = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProvisionAbgerechnet"));
                }
            }
        }

        /// <summary>
        /// Link to the commission document; same field-then-Id pattern as Auftrag.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public virtual WaKriAuftrDok Provisionsdokument
        {
            get
            {
                return _provisionsdokument;
            }
            set
            {
                if (!ReferenceEquals(_provisionsdokument, value))
                {
                    _provisionsdokument = value;
                    Changed = true;
                    ProvisionsdokumentId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Provisionsdokument"));
                }
            }
        }

        /// <summary>
        /// Compared with != before storing, so the meaning of equality comes from the WaKriStatus
        /// type.
        /// </summary>
        public virtual WaKriStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Status"));
                }
            }
        }

        /// <summary>
        /// Link to extra status information; same field-then-Id pattern as Auftrag.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual WaKriStatusZusatzinformation StatusZusatzinformation
        {
            get
            {
                return _statusZusatzinformation;
            }
            set
            {
                if (!ReferenceEquals(_statusZusatzinformation, value))
                {
                    _statusZusatzinformation = value;
                    Changed = true;
                    StatusZusatzinformationId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StatusZusatzinformation"));
                }
            }
        }

        /// <summary>
        /// Link to the stock booking; same field-then-Id pattern as Auftrag.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual ArtikelBestand Bestandsbuchung
        {
            get
            {
                return _bestandsbuchung;
            }
            set
            {
                if (!ReferenceEquals(_bestandsbuchung, value))
                {
                    _bestandsbuchung = value;
                    Changed = true;
                    BestandsbuchungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bestandsbuchung"));
                }
            }
        }

        /// <summary>
        /// Tracked flag shown through JaNeinConverter.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual Boolean FibuTransferred
        {
            get
            {
                return _fibuTransferred;
            }
            set
            {
                if (_fibuTransferred != value)
                {
                    _fibuTransferred = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FibuTransferred"));
                }
            }
        }

        /// <summary>
        /// Tracked number; kept apart from RabattFibuErfassungsnummer, so the amount and the
        /// discount each have their own number.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Int32 FibuErfassungsnummer
        {
            get
            {
                return _fibuErfassungsnummer;
            }
            set
            {
                if (_fibuErfassungsnummer != value)
                {
                    _fibuErfassungsnummer = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FibuErfassungsnummer"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual Int32 RabattFibuErfassungsnummer
        {
            get
            {
                return _rabattFibuErfassungsnummer;
            }
            set
            {
                if (_rabattFibuErfassungsnummer != value)
                {
                    _rabattFibuErfassungsnummer = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RabattFibuErfassungsnummer"));
                }
            }
        }

        /// <summary>
        /// Uses DateConverter and a day-month-year display format like Lieferscheindatum.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime FibuTransferredDatum
        {
            get
            {
                return _fibuTransferredDatum;
            }
            set
            {
                if (_fibuTransferredDatum != value)
                {
                    _fibuTransferredDatum = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FibuTransferredDatum"));
                }
            }
        }


        /// <summary>
        /// Hidden from property grids by Browsable(false); plain get and set with no notification
        /// and no Changed flag.
        /// </summary>
        [Browsable(false)]
        public bool AuftragLoaded
        {
            get { return _auftragLoaded; }
            set { _auftragLoaded = value; }
        }

        /// <summary>
        /// Id of the owning order as seen from outside: the loaded object's Id if there is one,
        /// otherwise the stored _auftragId.
        /// </summary>
        public virtual Int64 AuftragId
        {
            get
            {
                // Reading through the object means an object assigned with Id 0 and saved later
                // reports its new Id here without any write to this property.
                return Auftrag != null ? Auftrag.Id : _auftragId;
			}
            set
            {
                // Only the stored field is compared, so writing the Id an already loaded object
                // has, while the field still differs, just stores it.
                if (_auftragId != value)
                {
                    this._auftragId = value;
                    // Handlers of this first notification run before Changed is set on the next
                    // step.
                    OnPropertyChanged("AuftragId");

                    // Mark current object as changed
                    Changed = true;

                    // In case we replace a already loaded referred object with a seemingly new one we rest _auftrag so that
                    // its values get loaded in the next GET. This way we can avoid replacing it with a wrong object.
                    if (this._auftrag != null && this._auftrag.Id != value)
                    {
                        // Clearing goes through the public Auftrag setter. That setter sets
                        // AuftragId to 0, which re-enters this setter and overwrites _auftragId
                        // with 0. With a loaded order of Id 3 and a new value of 5, the stored Id
                        // is 0 right after this line.
                        Auftrag = null;
                        // Marks the link as not loaded, so the object field is null and the flag
                        // is false at the same time.
                        this._auftragLoaded = false;
                        // Restores the requested Id that the nested call just reset to 0; without
                        // this line the example above would end with AuftragId 0 instead of 5.
                        this._auftragId = value;
                        // Raised again so listeners that saw the intermediate 0 get the final
                        // value.
                        OnPropertyChanged("AuftragId");
                    }
                }
            }
        }
        
		/// <summary>
        /// For internal use by LoadFactory. This method will make sure that the object gets loaded by DAO-Layer.
        /// <para><see langword="External users" />Dont're use this method, always use normal Get-method.</para>
 		/// </summary>
        protected internal void SetAuftrag(WaKriAuftrBasis value, bool raisePropertyChanged)
        {
            // Sets the object and the Id directly without going through the public setters. It
            // therefore does not set Changed and does not touch AuftragLoaded, so a freshly loaded
            // position is not marked as modified.
            this._auftrag = value;

			// A null object resets the stored Id to 0, so AuftragId reads 0 afterwards.
			if (value == null)
			{
				this._auftragId = 0;
			}
			else
			{
				this._auftragId = value.Id;
			}

            // The caller chooses whether bound listeners hear about the load; only "Auftrag" is
            // raised, never "AuftragId".
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Auftrag");
            }
        }

        /// <summary>
        /// Same plain flag pattern as AuftragLoaded.
        /// </summary>
        [Browsable(false)]
        public bool AuftragspositionParentLoaded
        {
            get { return _auftragspositionParentLoaded; }
            set { _auftragspositionParentLoaded = value; }
        }

        /// <summary>
        /// Same two-source getter and clearing logic as AuftragId, applied to the parent position.
        /// </summary>
        public virtual Int64 AuftragspositionParentId
        {
            get
            {
                return AuftragspositionParent != null ? AuftragspositionParent.Id : _auftragspositionParentId;
			}
            set
            {
                if (_auftragspositionParentId != value)
                {
                    this._auftragspositionParentId = value;
                    OnPropertyChanged("AuftragspositionParentId");

                    // Mark current object as changed
                    Changed = true;

                    // In case we replace a already loaded referred object with a seemingly new one we rest _auftragspositionParent so that
                    // its values get loaded in the next GET. This way we can avoid replacing it with a wrong object.
                    if (this._auftragspositionParent != null && this._auftragspositionParent.Id != value)
                    {
                        // The nested setter call resets the stored Id to 0, which the next two
                        // lines undo by marking the link not loaded and restoring the requested
                        // Id.
                        AuftragspositionParent = null;
                        this._auftragspositionParentLoaded = false;
                        this._auftragspositionParentId = value;
                        OnPropertyChanged("AuftragspositionParentId");
                    }
                }
            }
        }
        
		/// <summary>
        /// For internal use by LoadFactory. This method will make sure that the object gets loaded by DAO-Layer.
        /// <para><see langword="External users" />Dont're use this method, always use normal Get-method.</para>
 		/// </summary>
        protected internal void SetAuftragspositionParent(WaKriAuftrDaten value, bool raisePropertyChanged)
        {
            // Loader path for the parent link, with no Changed flag and no Loaded flag change, as
            // in SetAuftrag.
            this._auftragspositionParent = value;

			if (value == null)
			{
				this._auftragspositionParentId = 0;
			}
			else
			{
				this._auftragspositionParentId = value.Id;
			}

            if (raisePropertyChanged)
            {
                OnPropertyChanged("AuftragspositionParent");
            }
        }

        /// <summary>
        /// Same plain flag pattern as AuftragLoaded.
        /// </summary>
        [Browsable(false)]
        public bool RechnungsdokumentLoaded
        {
            get { return _rechnungsdokumentLoaded; }
            set { _rechnungsdokumentLoaded = value; }
        }

        /// <summary>
        /// Same two-source getter and clearing logic as AuftragId, for the invoice document.
        /// </summary>
        public virtual Int64 RechnungsdokumentId
        {
            get
            {
                return Rechnungsdokument != null ? Rechnungsdokument.Id : _rechnungsdokumentId;
			}
            set
            {
                if (_rechnungsdokumentId != value)
                {
                    this._rechnungsdokumentId = value;
                    OnPropertyChanged("RechnungsdokumentId");

                    // Mark current object as changed
                    Changed = true;

                    // In case we replace a already loaded referred object with a seemingly new one we rest _rechnungsdokument so that
                    // its values get loaded in the next GET. This way we can avoid replacing it with a wrong object.
                    if (this._rechnungsdokument != null && this._rechnungsdokument.Id != value)
                    {
                        // As in AuftragId, clearing resets the Id to 0 through the nested setter
                        // before the next lines restore it.
                        Rechnungsdokument = null;
                        this._rechnungsdokumentLoaded = false;
                        this._rechnungsdokumentId = value;
                        OnPropertyChanged("RechnungsdokumentId");
                    }
                }
            }
        }
        
		/// <summary>
        /// For internal use by LoadFactory. This method will make sure that the object gets loaded by DAO-Layer.
        /// <para><see langword="External users" />Dont're use this method, always use normal Get-method.</para>
 		/// </summary>
        protected internal void SetRechnungsdokument(WaKriAuftrDok value, bool raisePropertyChanged)
        {
            // Loader path for the invoice document, with no Changed flag, as in SetAuftrag.
            this._rechnungsdokument = value;

			if (value == null)
			{
				this._rechnungsdokumentId = 0;
			}
			else
			{
				this._rechnungsdokumentId = value.Id;
			}

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Rechnungsdokument");
            }
        }

        /// <summary>
        /// Same plain flag pattern as AuftragLoaded.
        /// </summary>
        [Browsable(false)]
        public bool LieferscheindokumentLoaded
        {
            get { return _lieferscheindokumentLoaded; }
            set { _lieferscheindokumentLoaded = value; }
        }

        /// <summary>
        /// Same two-source getter and clearing logic as AuftragId, for the delivery-note document.
        /// </summary>
        public virtual Int64 LieferscheindokumentId
        {
            get
            {
                return Lieferscheindokument != null ? Lieferscheindokument.Id : _lieferscheindokumentId;
			}
            set
            {
                if (_lieferscheindokumentId != value)
                {
                    this._lieferscheindokumentId = value;
                    OnPropertyChanged("LieferscheindokumentId");

                    // Mark current object as changed
                    Changed = true;

                    // In case we replace a already loaded referred object with a seemingly new one we rest _lieferscheindokument so that
                    // its values get loaded in the next GET. This way we can avoid replacing it with a wrong object.
                    if (this._lieferscheindokument != null && this._lieferscheindokument.Id != value)
                    {
                        // Same clear, unload and restore sequence as in AuftragId.
                        Lieferscheindokument = null;
                        this._lieferscheindokumentLoaded = false;
                        this._lieferscheindokumentId = value;
                        OnPropertyChanged("LieferscheindokumentId");
                    }
                }
            }
        }
        
		/// <summary>
        /// For internal use by LoadFactory. This method will make sure that the object gets loaded by DAO-Layer.
        /// <para><see langword="External users" />Dont're use this method, always use normal Get-method.</para>
 		/// </summary>
        protected internal void SetLieferscheindokument(WaKriAuftrDok value, bool raisePropertyChanged)
        {
            // Loader path for the delivery-note document, with no Changed flag.
            this._lieferscheindokument = value;

			if (value == null)
			{
				this._lieferscheindokumentId = 0;
			}
			else
			{
				this._lieferscheindokumentId = value.Id;
			}

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Lieferscheindokument");
            }
        }

        /// <summary>
        /// Same plain flag pattern as AuftragLoaded.
        /// </summary>
        [Browsable(false)]
        public bool ArtikelLoaded
        {
            get { return _artikelLoaded; }
            set { _artikelLoaded = value; }
        }

        /// <summary>
        /// Same two-source getter and clearing logic as AuftragId, for the article.
        /// </summary>
        public virtual Int64 ArtikelId
        {
            get
            {
                return Artikel != null ? Artikel.Id : _artikelId;
			}
            set
            {
                if (_artikelId != value)
                {
                    this._artikelId = value;
                    OnPropertyChanged("ArtikelId");

                    // Mark current object as changed
                    Changed = true;

                    // In case we replace a already loaded referred object with a seemingly new one we rest _artikel so that
                    // its values get loaded in the next GET. This way we can avoid replacing it with a wrong object.
                    if (this._artikel != null && this._artikel.Id != value)
                    {
                        // Same clear, unload and restore sequence as in AuftragId.
                        Artikel = null;
                        this._artikelLoaded = false;
                        this._artikelId = value;
                        OnPropertyChanged("ArtikelId");
                    }
                }
            }
        }
        
		/// <summary>
        /// For internal use by LoadFactory. This method will make sure that the object gets loaded by DAO-Layer.
        /// <para><see langword="External users" />Dont're use this method, always use normal Get-method.</para>
 		/// </summary>
        protected internal void SetArtikel(ArtikelBase value, bool raisePropertyChanged)
        {
            // Loader path for the article, with no Changed flag.
            this._artikel = value;

			if (value == null)
			{
				this._artikelId = 0;
			}
			else
			{
				this._artikelId = value.Id;
			}

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Artikel");
            }
        }

        /// <summary>
        /// Same plain flag pattern as AuftragLoaded.
        /// </summary>
        [Browsable(false)]
        public bool BildLoaded
        {
            get { return _bildLoaded; }
            set { _bildLoaded = value; }
        }

        /// <summary>
        /// Same two-source getter and clearing logic as AuftragId, for the image.
        /// </summary>
        public virtual Int64 BildId
        {
            get
            {
                return Bild != null ? Bild.Id : _bildId;
			}
            set
            {
                if (_bildId != value)
                {
                    this._bildId = value;
                    OnPropertyChanged("BildId");

                    // Mark current object as changed
                    Changed = true;

                    // In case we replace a already loaded referred object with a seemingly new one we rest _bild so that
                    // its values get loaded in the next GET. This way we can avoid replacing it with a wrong object.
                    if (this._bild != null && this._bild.Id != value)
                    {
                        // Same clear, unload and restore sequence as in AuftragId.
                        Bild = null;
                        this._bildLoaded = false;
                        this._bildId = value;
                        OnPropertyChanged("BildId");
                    }
                }
            }
        }
        
		/// <summary>
        /// For internal use by LoadFactory. This method will make sure that the object gets loaded by DAO-Layer.
        /// <para><see langword="External users" />Dont're use this method, always use normal Get-method.</para>
 		/// </summary>
        protected internal void SetBild(DokBase value, bool raisePropertyChanged)
        {
            // Loader path for the image, with no Changed flag.
            this._bild = value;

			if (value == null)
			{
				this._bildId = 0;
			}
			else
			{
				this._bildId = value.Id;
			}

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Bild");
            }
        }

        /// <summary>
        /// Same plain flag pattern as AuftragLoaded.
        /// </summary>
        [Browsable(false)]
        public bool ProvisionsdokumentLoaded
        {
            get { return _provisionsdokumentLoaded; }
            set { _provisionsdokumentLoaded = value; }
        }

        /// <summary>
        /// Same two-source getter and clearing logic as AuftragId, for the commission document.
        /// </summary>
        public virtual Int64 ProvisionsdokumentId
        {
            get
            {
                return Provisionsdokument != null ? Provisionsdokument.Id : _provisionsdokumentId;
			}
            set
            {
                if (_provisionsdokumentId != value)
                {
                    this._provisionsdokumentId = value;
                    OnPropertyChanged("ProvisionsdokumentId");

                    // Mark current object as changed
                    Changed = true;

                    // In case we replace a already loaded referred object with a seemingly new one we rest _provisionsdokument so that
                    // its values get loaded in the next GET. This way we can avoid replacing it with a wrong object.
                    if (this._provisionsdokument != null && this._provisionsdokument.Id != value)
                    {
                        // Same clear, unload and restore sequence as in AuftragId.
                        Provisionsdokument = null;
                        this._provisionsdokumentLoaded = false;
                        this._provisionsdokumentId = value;
                        OnPropertyChanged("ProvisionsdokumentId");
                    }
                }
            }
        }
        
		/// <summary>
        /// For internal use by LoadFactory. This method will make sure that the object gets loaded by DAO-Layer.
        /// <para><see langword="External users" />Dont're use this method, always use normal Get-method.</para>
 		/// </summary>
        protected internal void SetProvisionsdokument(WaKriAuftrDok value, bool raisePropertyChanged)
        {
            // Loader path for the commission document, with no Changed flag.
            this._provisionsdokument = value;

			if (value == null)
			{
				this._provisionsdokumentId = 0;
			}
			else
			{
				this._provisionsdokumentId = value.Id;
			}

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Provisionsdokument");
            }
        }

        /// <summary>
        /// Same plain flag pattern as AuftragLoaded.
        /// </summary>
        [Browsable(false)]
        public bool StatusZusatzinformationLoaded
        {
            get { return _statusZusatzinformationLoaded; }
            set { _statusZusatzinformationLoaded = value; }
        }

        /// <summary>
        /// Same two-source getter and clearing logic as AuftragId, for the status information.
        /// </summary>
        public virtual Int64 StatusZusatzinformationId
        {
            get
            {
                return StatusZusatzinformation != null ? StatusZusatzinformation.Id : _statusZusatzinformationId;
			}
            set
            {
                if (_statusZusatzinformationId != value)
                {
                    this._statusZusatzinformationId = value;
                    OnPropertyChanged("StatusZusatzinformationId");

                    // Mark current object as changed
                    Changed = true;

                    // In case we replace a already loaded referred object with a seemingly new one we rest _statusZusatzinformation so that
                    // its values get loaded in the next GET. This way we can avoid replacing it with a wrong object.
                    if (this._statusZusatzinformation != null && this._statusZusatzinformation.Id != value)
                    {
                        // Same clear, unload and restore sequence as in AuftragId.
                        StatusZusatzinformation = null;
                        this._statusZusatzinformationLoaded = false;
                        this._statusZusatzinformationId = value;
                        OnPropertyChanged("StatusZusatzinformationId");
                    }
                }
            }
        }
        
		/// <summary>
        /// For internal use by LoadFactory. This method will make sure that the object gets loaded by DAO-Layer.
        /// <para><see langword="External users" />Dont're use this method, always use normal Get-method.</para>
 		/// </summary>
        protected internal void SetStatusZusatzinformation(WaKriStatusZusatzinformation value, bool raisePropertyChanged)
        {
            // Loader path for the status information, with no Changed flag.
            this._statusZusatzinformation = value;

			if (value == null)
			{
				this._statusZusatzinformationId = 0;
			}
			else
			{
				this._statusZusatzinformationId = value.Id;
			}

            if (raisePropertyChanged)
            {
                OnPropertyChanged("StatusZusatzinformation");
            }
        }

        /// <summary>
        /// Same plain flag pattern as AuftragLoaded.
        /// </summary>
        [Browsable(false)]
        public bool BestandsbuchungLoaded
        {
            get { return _bestandsbuchungLoaded; }
            set { _bestandsbuchungLoaded = value; }
        }

        /// <summary>
        /// Same two-source getter and clearing logic as AuftragId, for the stock booking.
        /// </summary>
        public virtual Int64 BestandsbuchungId
        {
            get
            {
                return Bestandsbuchung != null ? Bestandsbuchung.Id : _bestandsbuchungId;
			}
            set
            {
                if (_bestandsbuchungId != value)
                {
                    this._bestandsbuchungId = value;
                    OnPropertyChanged("BestandsbuchungId");

                    // Mark current object as changed
                    Changed = true;

                    // In case we replace a already loaded referred object with a seemingly new one we rest _bestandsbuchung so that
                    // its values get loaded in the next GET. This way we can avoid replacing it with a wrong object.
                    if (this._bestandsbuchung != null && this._bestandsbuchung.Id != value)
                    {
                        // Same clear, unload and restore sequence as in AuftragId.
                        Bestandsbuchung = null;
                        this._bestandsbuchungLoaded = false;
                        this._bestandsbuchungId = value;
                        OnPropertyChanged("BestandsbuchungId");
                    }
                }
            }
        }
        
		/// <summary>
        /// For internal use by LoadFactory. This method will make sure that the object gets loaded by DAO-Layer.
        /// <para><see langword="External users" />Dont're use this method, always use normal Get-method.</para>
 		/// </summary>
        protected internal void SetBestandsbuchung(ArtikelBestand value, bool raisePropertyChanged)
        {
            // Loader path for the stock booking, with no Changed flag.
            this._bestandsbuchung = value;

			if (value == null)
			{
				this._bestandsbuchungId = 0;
			}
			else
			{
				this._bestandsbuchungId = value.Id;
			}

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Bestandsbuchung");
            }
        }
        #endregion

        #region Conversion
        /// <summary>
        /// Shows the position number only; a null Positionsnummer gives an empty string rather than
        /// null.
        /// </summary>
        public override string ToString()
        {
            return String.Concat(this.Positionsnummer);
        }
        #endregion


        /// <summary>
        /// Hides the base class member of the same name through new. It compares all listed
        /// properties with no ignore predicate by calling the four-argument overload below.
        /// </summary>
        public static new bool BaseObjectEquals(WaKriAuftrDaten x, WaKriAuftrDaten y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Value comparison of two positions. Links count as equal when their Ids match, whether or
        /// not the objects are loaded. The child positions, the Sachbearbeiter list and the local
        /// _provision are not compared.
        /// </summary>
        public static bool BaseObjectEquals(WaKriAuftrDaten x, WaKriAuftrDaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, are equal without looking at any property.
            if (ReferenceEquals(x,y))
            {
                return true;
            }
            // Exactly one null argument means not equal.
            if (x == null || y == null)
            {
                return false;
            }


            // Each test reads as (predicate given and it ignores this name) or (values equal),
            // because && binds tighter than ||. The nested ifs reach return true only if every
            // test passes, and they stop at the first mismatch. Example: with ignoreProperty set
            // to name == "Status", two positions that differ only in Status compare equal. The Id
            // tests go through the Id getters, so loaded objects' Ids are used.
            if (ignoreProperty != null && ignoreProperty("AuftragId") || x.AuftragId == y.AuftragId)
      if (ignoreProperty != null && ignoreProperty("AuftragspositionParentId") || x.AuftragspositionParentId == y.AuftragspositionParentId)
      if (ignoreProperty != null && ignoreProperty("Positionsnummer") || x.Positionsnummer == y.Positionsnummer)
      if (ignoreProperty != null && ignoreProperty("Referenznummer") || x.Referenznummer == y.Referenznummer)
      if (ignoreProperty != null && ignoreProperty("Rechnungsnummer") || x.Rechnungsnummer == y.Rechnungsnummer)
      if (ignoreProperty != null && ignoreProperty("Rechnungsdatum") || x.Rechnungsdatum == y.Rechnungsdatum)
      if (ignoreProperty != null && ignoreProperty("RechnungsdokumentId") || x.RechnungsdokumentId == y.RechnungsdokumentId)
      if (ignoreProperty != null && ignoreProperty("Lieferscheinnummer") || x.Lieferscheinnummer == y.Lieferscheinnummer)
      if (ignoreProperty != null && ignoreProperty("Lieferscheindatum") || x.Lieferscheindatum == y.Lieferscheindatum)
      if (ignoreProperty != null && ignoreProperty("LieferscheindokumentId") || x.LieferscheindokumentId == y.LieferscheindokumentId)
      if (ignoreProperty != null && ignoreProperty("Gutschriftnummer") || x.Gutschriftnummer == y.Gutschriftnummer)
      if (ignoreProperty != null && ignoreProperty("ArtikelId") || x.ArtikelId == y.ArtikelId)
      if (ignoreProperty != null && ignoreProperty("Beschreibung") || x.Beschreibung == y.Beschreibung)
      if (ignoreProperty != null && ignoreProperty("Betrag") || x.Betrag == y.Betrag)
      if (ignoreProperty != null && ignoreProperty("Zusatztext") || x.Zusatztext == y.Zusatztext)
      if (ignoreProperty != null && ignoreProperty("BildId") || x.BildId == y.BildId)
      if (ignoreProperty != null && ignoreProperty("Menge") || x.Menge == y.Menge)
      if (ignoreProperty != null && ignoreProperty("Wert") || x.Wert == y.Wert)
      if (ignoreProperty != null && ignoreProperty("Wertanteil") || x.Wertanteil == y.Wertanteil)
      if (ignoreProperty != null && ignoreProperty("Breite") || x.Breite == y.Breite)
      if (ignoreProperty != null && ignoreProperty("Laenge") || x.Laenge == y.Laenge)
      if (ignoreProperty != null && ignoreProperty("Einzelpreis") || x.Einzelpreis == y.Einzelpreis)
      if (ignoreProperty != null && ignoreProperty("Zusatzleistung") || x.Zusatzleistung == y.Zusatzleistung)
      if (ignoreProperty != null && ignoreProperty("ZusatzleistungPreis") || x.ZusatzleistungPreis == y.ZusatzleistungPreis)
      if (ignoreProperty != null && ignoreProperty("Rabattbetrag") || x.Rabattbetrag == y.Rabattbetrag)
      if (ignoreProperty != null && ignoreProperty("Provisionsbetrag") || x.Provisionsbetrag == y.Provisionsbetrag)
      if (ignoreProperty != null && ignoreProperty("ProvisionAbgerechnet") || x.ProvisionAbgerechnet == y.ProvisionAbgerechnet)
      if (ignoreProperty != null && ignoreProperty("ProvisionsdokumentId") || x.ProvisionsdokumentId == y.ProvisionsdokumentId)
      if (ignoreProperty != null && ignoreProperty("Status") || x.Status == y.Status)
      if (ignoreProperty != null && ignoreProperty("StatusZusatzinformationId") || x.StatusZusatzinformationId == y.StatusZusatzinformationId)
      if (ignoreProperty != null && ignoreProperty("BestandsbuchungId") || x.BestandsbuchungId == y.BestandsbuchungId)
      if (ignoreProperty != null && ignoreProperty("FibuTransferred") || x.FibuTransferred == y.FibuTransferred)
      if (ignoreProperty != null && ignoreProperty("FibuErfassungsnummer") || x.FibuErfassungsnummer == y.FibuErfassungsnummer)
      if (ignoreProperty != null && ignoreProperty("RabattFibuErfassungsnummer") || x.RabattFibuErfassungsnummer == y.RabattFibuErfassungsnummer)
      if (ignoreProperty != null && ignoreProperty("FibuTransferredDatum") || x.FibuTransferredDatum == y.FibuTransferredDatum)
            {
	        	// Reached only when every listed property either matched or was ignored by the
	        	// predicate.
	        	return true;
	        }
	        // At least one compared property differed.
	        return false;
        }
    }
}
