/*
 * Holds one serializable record of decimal, integer, date, text, flag and reference values on top
 * of BaseObject; no value is computed from another except the reference ids. Every value setter
 * follows one pattern: compare with the backing field, store, set the inherited Changed flag, then
 * pass the property name to OnPropertyChanged. Each of the four entity references is mirrored by a
 * long id property: the reference setter pushes the new Id into the id property, and the id setter
 * drops a cached object whose Id no longer matches. Protected internal Set methods fill a
 * reference and its id without setting Changed. The static BaseObjectEquals compares two records
 * property by property, compares references by id only, and lets callers skip properties by name.
 */
using System;
using System.ComponentModel;
using Vallalia.BaseInterfaces;
using Vallalia.BaseLib;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.Interfaces.Localization;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Marked Serializable, and none of the fields declared here is excluded from serialization. A
    /// serialized record therefore carries the referenced objects and the Loaded flags along with
    /// the plain values. Every public data property except the four Loaded flags is virtual, so a
    /// subclass can replace any accessor.
    /// </summary>
    [Serializable]
    public class AfaBuchung : BaseObject
    {
        /// <summary>
        /// Sets nothing, so each field keeps its language default: decimals and ints 0, DateTime
        /// fields DateTime.MinValue, Buchungstext null, bools false and all four references null
        /// with ids 0. Changed is not touched here, so its starting value is whatever BaseObject
        /// gives it.
        /// </summary>
        public AfaBuchung()
        {
        }


        /// <summary>
        /// Stays at DateTime.MinValue until a value is assigned. Callers that test for an unset
        /// date must test for MinValue, because a non-nullable DateTime cannot be null.
        /// </summary>
        private DateTime _buchungsdatum;
        /// <summary>
        /// ComponentModel-based tools such as property grids and data binding ask this converter to
        /// turn the value into text and back. The DisplayFormat attribute beside it belongs to the
        /// project's own ComponentModel namespace.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Buchungsdatum
        {
            get
            {
                return _buchungsdatum;
            }

            set
            {
                // The change test comes first in every setter in this class. Assigning the value
                // already held does nothing: Changed is not set and no event is raised. Repeated
                // writes of the same value therefore never mark the record as modified.
                if (_buchungsdatum != value)
                {
                    _buchungsdatum = value;
                    // Changed is set before the event is raised, so a PropertyChanged listener
                    // that reads Changed already sees true.
                    Changed = true;
                    // The property name is passed as a literal string. Anyone who renames a
                    // property must also update this string and the matching string in
                    // BaseObjectEquals, or listeners and ignoreProperty predicates will receive
                    // the old name.
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungsdatum"));
                }
            }
        }

        /// <summary>
        /// What kind of type this is cannot be told from here. The setter compares it with !=, so
        /// the change test uses whatever equality that type defines.
        /// </summary>
        private AfaWgBuchungsart _afaBuchungsart;
        public virtual AfaWgBuchungsart AfaBuchungsart
        {
            get
            {
                return _afaBuchungsart;
            }

            set
            {
                if (_afaBuchungsart != value)
                {
                    _afaBuchungsart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaBuchungsart"));
                }
            }
        }

        /// <summary>
        /// Kept independent of AHK and AHKAlternativ. No setter in this class copies or adjusts one
        /// of these values when another changes.
        /// </summary>
        private decimal _aHKUrspruenglich;
        [DisplayFormat("0.00")]
        public virtual decimal AHKUrspruenglich
        {
            get
            {
                return _aHKUrspruenglich;
            }

            set
            {
                // Decimal != compares numeric value and ignores scale. If 1.0m is stored and 1.00m
                // is assigned, the two count as equal: nothing is stored, no event fires, and the
                // field keeps 1.0m.
                if (_aHKUrspruenglich != value)
                {
                    _aHKUrspruenglich = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHKUrspruenglich"));
                }
            }
        }

        /// <summary>
        /// Like every decimal setter here, this one takes any value without range or sign checks,
        /// so negative amounts are stored as given.
        /// </summary>
        private decimal _aHK;
        [DisplayFormat("0.00")]
        public virtual decimal AHK
        {
            get
            {
                return _aHK;
            }

            set
            {
                if (_aHK != value)
                {
                    _aHK = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHK"));
                }
            }
        }

        private decimal _aHKAbzugsbetrag;
        /// <summary>
        /// This amount carries the "0." display format, unlike the "0.00" used on most other
        /// amounts. The setter still stores the full decimal, fractional digits included.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual decimal AHKAbzugsbetrag
        {
            get
            {
                return _aHKAbzugsbetrag;
            }

            set
            {
                if (_aHKAbzugsbetrag != value)
                {
                    _aHKAbzugsbetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHKAbzugsbetrag"));
                }
            }
        }

        private decimal _aHKAlternativ;
        [DisplayFormat("0.")]
        public virtual decimal AHKAlternativ
        {
            get
            {
                return _aHKAlternativ;
            }

            set
            {
                if (_aHKAlternativ != value)
                {
                    _aHKAlternativ = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AHKAlternativ"));
                }
            }
        }

        /// <summary>
        /// Stored exactly as assigned. Nothing in this class checks it against RestbuchwertEndeW,
        /// Zugang, Abgang or the AfA amounts.
        /// </summary>
        private decimal _restbuchwertBeginnWj;
        [DisplayFormat("0.00")]
        public virtual decimal RestbuchwertBeginnWj
        {
            get
            {
                return _restbuchwertBeginnWj;
            }

            // This setter is like the others: no rounding happens here, whatever the display
            // format shows.
            set
            {
                if (_restbuchwertBeginnWj != value)
                {
                    _restbuchwertBeginnWj = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RestbuchwertBeginnWj"));
                }
            }
        }

        /// <summary>
        /// Plain stored amount. Assigning it does not change any other property.
        /// </summary>
        private decimal _zugang;
        [DisplayFormat("0.00")]
        public virtual decimal Zugang
        {
            get
            {
                return _zugang;
            }

            set
            {
                if (_zugang != value)
                {
                    _zugang = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zugang"));
                }
            }
        }

        /// <summary>
        /// Separate from AbgangRestbuchwert and AfaAbgaengeWj; each of the three has its own field
        /// and its own change notification.
        /// </summary>
        private decimal _abgang;
        [DisplayFormat("0.00")]
        public virtual decimal Abgang
        {
            get
            {
                return _abgang;
            }

            set
            {
                if (_abgang != value)
                {
                    _abgang = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Abgang"));
                }
            }
        }

        /// <summary>
        /// The current amount is held independently of AfaKum; no setter adds one into the other.
        /// </summary>
        private decimal _afaLaufend;
        [DisplayFormat("0.00")]
        public virtual decimal AfaLaufend
        {
            get
            {
                return _afaLaufend;
            }

            set
            {
                if (_afaLaufend != value)
                {
                    _afaLaufend = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaLaufend"));
                }
            }
        }

        /// <summary>
        /// A cumulative value that the caller must maintain itself, since nothing in this class
        /// recalculates it from AfaLaufend.
        /// </summary>
        private decimal _afaKum;
        [DisplayFormat("0.00")]
        public virtual decimal AfaKum
        {
            get
            {
                return _afaKum;
            }

            set
            {
                if (_afaKum != value)
                {
                    _afaKum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaKum"));
                }
            }
        }

        private decimal _zuschreibungenWj;
        [DisplayFormat("0.00")]
        public virtual decimal ZuschreibungenWj
        {
            get
            {
                return _zuschreibungenWj;
            }

            set
            {
                if (_zuschreibungenWj != value)
                {
                    _zuschreibungenWj = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZuschreibungenWj"));
                }
            }
        }

        private decimal _afaAbgaengeWj;
        [DisplayFormat("0.00")]
        public virtual decimal AfaAbgaengeWj
        {
            get
            {
                return _afaAbgaengeWj;
            }

            set
            {
                if (_afaAbgaengeWj != value)
                {
                    _afaAbgaengeWj = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaAbgaengeWj"));
                }
            }
        }

        /// <summary>
        /// Its event name matches the property name RestbuchwertEndeW exactly, so listeners must
        /// use that same spelling.
        /// </summary>
        private decimal _restbuchwertEndeW;
        [DisplayFormat("0.00")]
        public virtual decimal RestbuchwertEndeW
        {
            get
            {
                return _restbuchwertEndeW;
            }

            set
            {
                if (_restbuchwertEndeW != value)
                {
                    _restbuchwertEndeW = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RestbuchwertEndeW"));
                }
            }
        }

        /// <summary>
        /// One of the five int properties in this class. Integer equality in the setter means that
        /// any different whole number, 0 included, counts as a change.
        /// </summary>
        private int _monateRestnutzung;
        [DisplayFormat("0.")]
        public virtual int MonateRestnutzung
        {
            get
            {
                return _monateRestnutzung;
            }

            set
            {
                // No lower bound is enforced, so negative month counts are stored as given.
                if (_monateRestnutzung != value)
                {
                    _monateRestnutzung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MonateRestnutzung"));
                }
            }
        }

        /// <summary>
        /// This value and AendBetriebsprueferRN are set independently; changing one does not reset
        /// the other.
        /// </summary>
        private decimal _aendBetriebsprueferAHK;
        [DisplayFormat("0.00")]
        public virtual decimal AendBetriebsprueferAHK
        {
            get
            {
                return _aendBetriebsprueferAHK;
            }

            set
            {
                if (_aendBetriebsprueferAHK != value)
                {
                    _aendBetriebsprueferAHK = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AendBetriebsprueferAHK"));
                }
            }
        }

        /// <summary>
        /// An int counterpart to the decimal AendBetriebsprueferAHK, formatted with "0." and
        /// compared with integer equality.
        /// </summary>
        private int _aendBetriebsprueferRN;
        [DisplayFormat("0.")]
        public virtual int AendBetriebsprueferRN
        {
            get
            {
                return _aendBetriebsprueferRN;
            }

            set
            {
                if (_aendBetriebsprueferRN != value)
                {
                    _aendBetriebsprueferRN = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AendBetriebsprueferRN"));
                }
            }
        }

        /// <summary>
        /// SonderafaGesamt, SonderafaGebucht and SonderafaRest are three separate fields. No code
        /// here keeps the total equal to booked plus rest, so callers must write all three
        /// consistently.
        /// </summary>
        private decimal _sonderafaGesamt;
        [DisplayFormat("0.00")]
        public virtual decimal SonderafaGesamt
        {
            get
            {
                return _sonderafaGesamt;
            }

            set
            {
                if (_sonderafaGesamt != value)
                {
                    _sonderafaGesamt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaGesamt"));
                }
            }
        }

        private decimal _sonderafaGebucht;
        [DisplayFormat("0.00")]
        public virtual decimal SonderafaGebucht
        {
            get
            {
                return _sonderafaGebucht;
            }

            set
            {
                if (_sonderafaGebucht != value)
                {
                    _sonderafaGebucht = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaGebucht"));
                }
            }
        }

        private decimal _sonderafaRest;
        [DisplayFormat("0.00")]
        public virtual decimal SonderafaRest
        {
            get
            {
                return _sonderafaRest;
            }

            set
            {
                if (_sonderafaRest != value)
                {
                    _sonderafaRest = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaRest"));
                }
            }
        }

        /// <summary>
        /// Another non-nullable date: it holds DateTime.MinValue until set, and the setter's
        /// DateTime != compares ticks only, so two values with the same ticks but different Kind
        /// count as equal.
        /// </summary>
        private DateTime _sonderafaStichtag;
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime SonderafaStichtag
        {
            get
            {
                return _sonderafaStichtag;
            }

            set
            {
                // If the stored value and the assigned value differ only in DateTimeKind, this
                // test is false and the assignment is dropped, so the old Kind stays.
                if (_sonderafaStichtag != value)
                {
                    _sonderafaStichtag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderafaStichtag"));
                }
            }
        }

        private decimal _sonderAfaZuschreibung;
        [DisplayFormat("0.")]
        public virtual decimal SonderAfaZuschreibung
        {
            get
            {
                return _sonderAfaZuschreibung;
            }

            set
            {
                if (_sonderAfaZuschreibung != value)
                {
                    _sonderAfaZuschreibung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderAfaZuschreibung"));
                }
            }
        }

        private decimal _sonderAfaBMG;
        [DisplayFormat("0.")]
        public virtual decimal SonderAfaBMG
        {
            get
            {
                return _sonderAfaBMG;
            }

            set
            {
                if (_sonderAfaBMG != value)
                {
                    _sonderAfaBMG = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SonderAfaBMG"));
                }
            }
        }

        /// <summary>
        /// Holds the amount itself. The record a rebooking points to is held separately in
        /// UmbuchungId.
        /// </summary>
        private decimal _umbuchung;
        [DisplayFormat("0.00")]
        public virtual decimal Umbuchung
        {
            get
            {
                return _umbuchung;
            }

            set
            {
                if (_umbuchung != value)
                {
                    _umbuchung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Umbuchung"));
                }
            }
        }

        /// <summary>
        /// The start and end values of the period are stored separately; AfaEndeWj is not derived
        /// from this value.
        /// </summary>
        private decimal _afaBeginnWj;
        [DisplayFormat("0.00")]
        public virtual decimal AfaBeginnWj
        {
            get
            {
                return _afaBeginnWj;
            }

            set
            {
                if (_afaBeginnWj != value)
                {
                    _afaBeginnWj = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaBeginnWj"));
                }
            }
        }

        private decimal _afaEndeWj;
        [DisplayFormat("0.00")]
        public virtual decimal AfaEndeWj
        {
            get
            {
                return _afaEndeWj;
            }

            set
            {
                if (_afaEndeWj != value)
                {
                    _afaEndeWj = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaEndeWj"));
                }
            }
        }

        /// <summary>
        /// Carries Required(true), but the setter still accepts 0 or any other int. Whatever
        /// enforcement that attribute brings must happen outside this class.
        /// </summary>
        private int _erfassungsnummer;
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int Erfassungsnummer
        {
            get
            {
                return _erfassungsnummer;
            }

            set
            {
                if (_erfassungsnummer != value)
                {
                    _erfassungsnummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Erfassungsnummer"));
                }
            }
        }

        /// <summary>
        /// Also Required(true) and unchecked by the setter. An unassigned record holds 0 here.
        /// </summary>
        private int _zeitraumNummer;
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int ZeitraumNummer
        {
            get
            {
                return _zeitraumNummer;
            }

            set
            {
                if (_zeitraumNummer != value)
                {
                    _zeitraumNummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumNummer"));
                }
            }
        }

        /// <summary>
        /// Required(true) is only metadata here. A fresh instance holds the type's default value
        /// until something assigns it.
        /// </summary>
        private Buchungsarten _buchungsherkunft;
        [Required(true)]
        public virtual Buchungsarten Buchungsherkunft
        {
            get
            {
                return _buchungsherkunft;
            }

            set
            {
                if (_buchungsherkunft != value)
                {
                    _buchungsherkunft = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungsherkunft"));
                }
            }
        }

        /// <summary>
        /// Caches the referenced entity. Its id is stored separately in _wirtschaftsgutId, and the
        /// setter together with WirtschaftsgutId keeps the two consistent.
        /// </summary>
        private Wirtschaftsgut _wirtschaftsgut;
        /// <summary>
        /// Required(true) is metadata only; assigning null through the setter is accepted and also
        /// zeroes WirtschaftsgutId. DefaultValue(null) only describes a default to designers and
        /// serializers and does not initialise the field.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Wirtschaftsgut Wirtschaftsgut
        {
            get
            {
                return _wirtschaftsgut;
            }

            set
            {
                // The test is by reference identity, not by Id. Assigning a different instance
                // that carries the same Id still counts as a change, sets Changed and raises
                // events.
                if (!ReferenceEquals(_wirtschaftsgut, value))
                {
                    _wirtschaftsgut = value;
                    Changed = true;
                    // This goes through the WirtschaftsgutId property, not the field. For example,
                    // with the stored id 5 and a new object with Id 7: the id setter stores 7,
                    // raises "WirtschaftsgutId", and finds the cached object's Id equal to 7, so
                    // it keeps the object. Assigning null writes 0 the same way.
                    WirtschaftsgutId = value != null ? value.Id : 0;
                    // Raised last, so listeners receive "WirtschaftsgutId" before
                    // "Wirtschaftsgut". By then the getter of each property already returns the
                    // new value.
                    OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsgut"));
                }
            }
        }

        private decimal _iAB;
        [DisplayFormat("0.00")]
        public virtual decimal IAB
        {
            get
            {
                return _iAB;
            }

            set
            {
                if (_iAB != value)
                {
                    _iAB = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IAB"));
                }
            }
        }

        /// <summary>
        /// Compared with != like the other typed values. Its companion amount IABBetragRGM is a
        /// separate decimal with no link to it in code.
        /// </summary>
        private AfaIABGrundRGM _iABGrundRGM;
        public virtual AfaIABGrundRGM IABGrundRGM
        {
            get
            {
                return _iABGrundRGM;
            }

            set
            {
                if (_iABGrundRGM != value)
                {
                    _iABGrundRGM = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IABGrundRGM"));
                }
            }
        }

        private decimal _iABBetragRGM;
        [DisplayFormat("0.")]
        public virtual decimal IABBetragRGM
        {
            get
            {
                return _iABBetragRGM;
            }

            set
            {
                if (_iABBetragRGM != value)
                {
                    _iABBetragRGM = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IABBetragRGM"));
                }
            }
        }

        /// <summary>
        /// An int count, stored as assigned. Nothing here increments it when other values change.
        /// </summary>
        private int _anzahlKorrektur;
        [DisplayFormat("0.")]
        public virtual int AnzahlKorrektur
        {
            get
            {
                return _anzahlKorrektur;
            }

            set
            {
                if (_anzahlKorrektur != value)
                {
                    _anzahlKorrektur = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnzahlKorrektur"));
                }
            }
        }

        /// <summary>
        /// Stored independently of DegAbschreibungsSatz. Choosing a kind here does not clear or
        /// check the rate.
        /// </summary>
        private ArtenAfa _abschreibungsart;
        public virtual ArtenAfa Abschreibungsart
        {
            get
            {
                return _abschreibungsart;
            }

            set
            {
                if (_abschreibungsart != value)
                {
                    _abschreibungsart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Abschreibungsart"));
                }
            }
        }

        private decimal _degAbschreibungsSatz;
        [DisplayFormat("0.00")]
        public virtual decimal DegAbschreibungsSatz
        {
            get
            {
                return _degAbschreibungsSatz;
            }

            set
            {
                if (_degAbschreibungsSatz != value)
                {
                    _degAbschreibungsSatz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DegAbschreibungsSatz"));
                }
            }
        }

        private decimal _abgangRestbuchwert;
        [DisplayFormat("0.")]
        public virtual decimal AbgangRestbuchwert
        {
            get
            {
                return _abgangRestbuchwert;
            }

            set
            {
                if (_abgangRestbuchwert != value)
                {
                    _abgangRestbuchwert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbgangRestbuchwert"));
                }
            }
        }

        /// <summary>
        /// The only string property. String != compares by value, so null and the empty string
        /// count as different: changing one to the other sets Changed and raises the event.
        /// </summary>
        private string _buchungstext;
        public virtual string Buchungstext
        {
            get
            {
                return _buchungstext;
            }

            set
            {
                if (_buchungstext != value)
                {
                    _buchungstext = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungstext"));
                }
            }
        }

        private decimal _buchwertAktuell;
        [DisplayFormat("0.")]
        public virtual decimal BuchwertAktuell
        {
            get
            {
                return _buchwertAktuell;
            }

            set
            {
                if (_buchwertAktuell != value)
                {
                    _buchwertAktuell = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BuchwertAktuell"));
                }
            }
        }

        /// <summary>
        /// The converter named in the attribute handles conversion to and from text for
        /// ComponentModel-based tools. The stored value is an ordinary bool, default false.
        /// </summary>
        private bool _teilwertAktMonat;
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool TeilwertAktMonat
        {
            get
            {
                return _teilwertAktMonat;
            }

            set
            {
                if (_teilwertAktMonat != value)
                {
                    _teilwertAktMonat = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TeilwertAktMonat"));
                }
            }
        }

        /// <summary>
        /// Jahresleistung, Gesamtleistung and Restleistung are three independent fields. No code
        /// here keeps the remaining value equal to the total minus what has been used.
        /// </summary>
        private decimal _jahresleistung;
        [DisplayFormat("0.")]
        public virtual decimal Jahresleistung
        {
            get
            {
                return _jahresleistung;
            }

            set
            {
                if (_jahresleistung != value)
                {
                    _jahresleistung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahresleistung"));
                }
            }
        }

        private decimal _gesamtleistung;
        [DisplayFormat("0.")]
        public virtual decimal Gesamtleistung
        {
            get
            {
                return _gesamtleistung;
            }

            set
            {
                if (_gesamtleistung != value)
                {
                    _gesamtleistung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gesamtleistung"));
                }
            }
        }

        private decimal _restleistung;
        [DisplayFormat("0.")]
        public virtual decimal Restleistung
        {
            get
            {
                return _restleistung;
            }

            set
            {
                if (_restleistung != value)
                {
                    _restleistung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Restleistung"));
                }
            }
        }

        /// <summary>
        /// SAfaLfd and SAfaKum are separate from AfaLaufend and AfaKum. Each of these fields has
        /// its own backing field and its own event.
        /// </summary>
        private decimal _sAfaLfd;
        [DisplayFormat("0.")]
        public virtual decimal SAfaLfd
        {
            get
            {
                return _sAfaLfd;
            }

            set
            {
                if (_sAfaLfd != value)
                {
                    _sAfaLfd = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SAfaLfd"));
                }
            }
        }

        private decimal _sAfaKum;
        [DisplayFormat("0.")]
        public virtual decimal SAfaKum
        {
            get
            {
                return _sAfaKum;
            }

            set
            {
                if (_sAfaKum != value)
                {
                    _sAfaKum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SAfaKum"));
                }
            }
        }

        private decimal _korrekturBilMoG;
        [DisplayFormat("0.")]
        public virtual decimal KorrekturBilMoG
        {
            get
            {
                return _korrekturBilMoG;
            }

            set
            {
                if (_korrekturBilMoG != value)
                {
                    _korrekturBilMoG = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorrekturBilMoG"));
                }
            }
        }

        private decimal _ausserPlanAfA;
        [DisplayFormat("0.")]
        public virtual decimal AusserPlanAfA
        {
            get
            {
                return _ausserPlanAfA;
            }

            set
            {
                if (_ausserPlanAfA != value)
                {
                    _ausserPlanAfA = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AusserPlanAfA"));
                }
            }
        }

        private decimal _aufwandErtrag;
        [DisplayFormat("0.")]
        public virtual decimal AufwandErtrag
        {
            get
            {
                return _aufwandErtrag;
            }

            set
            {
                if (_aufwandErtrag != value)
                {
                    _aufwandErtrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AufwandErtrag"));
                }
            }
        }

        /// <summary>
        /// Stored as assigned and compared by numeric value like the other decimals.
        /// </summary>
        private decimal _afaGebucht;
        [DisplayFormat("0.")]
        public virtual decimal AfaGebucht
        {
            get
            {
                return _afaGebucht;
            }

            set
            {
                if (_afaGebucht != value)
                {
                    _afaGebucht = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaGebucht"));
                }
            }
        }

        /// <summary>
        /// Second cached reference; its id is kept in _wirtschaftsgutChangeId. Unlike
        /// Wirtschaftsgut it carries no Required attribute, so null with id 0 is an ordinary state.
        /// </summary>
        private WirtschaftsgutChanges _wirtschaftsgutChange;
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual WirtschaftsgutChanges WirtschaftsgutChange
        {
            get
            {
                return _wirtschaftsgutChange;
            }

            set
            {
                // Also compared by identity. Re-assigning the same instance does nothing, while a
                // new instance with an equal Id is treated as a change.
                if (!ReferenceEquals(_wirtschaftsgutChange, value))
                {
                    _wirtschaftsgutChange = value;
                    Changed = true;
                    // Runs the WirtschaftsgutChangeId setter. That setter raises its own event and
                    // sets Changed only if the id actually differs from the stored one.
                    WirtschaftsgutChangeId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("WirtschaftsgutChange"));
                }
            }
        }

        /// <summary>
        /// A reference to another AfaBuchung, kept in a field of the class's own type. It can point
        /// to any instance, this one included. BaseObjectEquals compares only UmbuchungIdId and
        /// never follows this reference, so such links cannot make the comparison recurse.
        /// </summary>
        private AfaBuchung _umbuchungId;
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual AfaBuchung UmbuchungId
        {
            get
            {
                return _umbuchungId;
            }

            set
            {
                // The same identity test as the other references: a different instance with the
                // same Id still counts as a change here.
                if (!ReferenceEquals(_umbuchungId, value))
                {
                    _umbuchungId = value;
                    Changed = true;
                    // The id setter raises "UmbuchungIdId" before this setter raises
                    // "UmbuchungId", as in the other reference pairs.
                    UmbuchungIdId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("UmbuchungId"));
                }
            }
        }

        /// <summary>
        /// Fourth cached reference, paired with _bilanzBuchungId. Its declared type is
        /// BuchungBilanzBase, so any subtype of it can be assigned.
        /// </summary>
        private BuchungBilanzBase _bilanzBuchung;
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase BilanzBuchung
        {
            get
            {
                return _bilanzBuchung;
            }

            set
            {
                if (!ReferenceEquals(_bilanzBuchung, value))
                {
                    _bilanzBuchung = value;
                    Changed = true;
                    // A null assignment writes 0 through BilanzBuchungId. If the stored id was
                    // already 0, that setter does nothing, and only "BilanzBuchung" is raised.
                    BilanzBuchungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("BilanzBuchung"));
                }
            }
        }

        /// <summary>
        /// Stored independently of AHKAbzugsbetrag; setting one neither requires nor clears the
        /// other.
        /// </summary>
        private AfaGrundAhkAbzug _grundAhkAbzug;
        public virtual AfaGrundAhkAbzug GrundAhkAbzug
        {
            get
            {
                return _grundAhkAbzug;
            }

            set
            {
                if (_grundAhkAbzug != value)
                {
                    _grundAhkAbzug = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GrundAhkAbzug"));
                }
            }
        }

        /// <summary>
        /// Its own decimal field, separate from AfaKum and Umbuchung, and compared last in
        /// BaseObjectEquals.
        /// </summary>
        private decimal _afaKumUmbuchung;
        [DisplayFormat("0.00")]
        public virtual decimal AfaKumUmbuchung
        {
            get
            {
                return _afaKumUmbuchung;
            }

            set
            {
                if (_afaKumUmbuchung != value)
                {
                    _afaKumUmbuchung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaKumUmbuchung"));
                }
            }
        }

        /// <summary>
        /// Hidden from property browsers by Browsable(false). In this class the only write to it is
        /// the reset to false in WirtschaftsgutId's setter, when a mismatched object is dropped.
        /// Setting it to true is left to other code.
        /// </summary>
        private bool _wirtschaftsgutLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool WirtschaftsgutLoaded
        {
            get
            {
                return _wirtschaftsgutLoaded;
            }
            set
            {
                // A plain assignment: no change test, no Changed flag and no event, so it is not
                // part of the record's tracked state.
                _wirtschaftsgutLoaded = value;
            }
        }

        /// <summary>
        /// Holds the id for when no object is cached. Writes of 0 for null in the reference setter
        /// and in SetWirtschaftsgut make 0 the marker for no reference.
        /// </summary>
        private long _wirtschaftsgutId;
        public virtual long WirtschaftsgutId
        {
            get
            {
                // make sure child object reflects FK 
                if (Wirtschaftsgut != null)
                {
                    // The cached object's current Id takes priority over the field. If the two
                    // ever differ, for example field 0 and object Id 12, this getter returns 12.
                    // BaseObjectEquals reads ids through this getter. The call goes through the
                    // virtual Wirtschaftsgut getter, so an override of that property also changes
                    // this result.
                    return Wirtschaftsgut.Id;
                }

                // Reached only when no object is cached, so the result is whatever was last
                // written to the field, 0 by default.
                return _wirtschaftsgutId;
            }
            set
            {
                // only do the work if we've really changed value
                if (_wirtschaftsgutId != value)
                {
                    // The change test compares against the field, not the getter. With field 0, a
                    // cached object with Id 12, and 12 assigned, the test passes, stores 12,
                    // raises and keeps the object. Assigning 0 in that same state does nothing,
                    // and the getter still returns 12.
                    _wirtschaftsgutId = value;
                    // The event is raised before Changed is set, the reverse of the order in the
                    // value setters, so a listener here can still see the old Changed value.
                    OnPropertyChanged("WirtschaftsgutId");
                    Changed = true;

                    // With no cached object there is nothing to reconcile, and only the id
                    // changes.
                    if (_wirtschaftsgut != null)
                    {
                        // is the new id different to that of the current object ?
                        if (_wirtschaftsgut.Id != value)
                        {
                            // need to reset object as it is mismatched with FK
                            Wirtschaftsgut = null;
                            // Assigning null through the property runs the reference setter, which
                            // writes 0 through WirtschaftsgutId. With object Id 5 and 9 assigned,
                            // the events go WirtschaftsgutId (9), WirtschaftsgutId (0),
                            // Wirtschaftsgut, and the field is left at 0. The Loaded flag is
                            // cleared so the missing object can be told apart from a deliberately
                            // loaded one.
                            _wirtschaftsgutLoaded = false;

                            // restore the FK we just changed
                            _wirtschaftsgutId = value;
                            // A second notification for the same property, now with the value
                            // restored to 9. Listeners that react to the intermediate 0 therefore
                            // see the final id last.
                            OnPropertyChanged("WirtschaftsgutId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets <see cref="Wirtschaftsgut"/> and its id without marking the object as changed.
        /// </summary>
        protected internal void SetWirtschaftsgut(Wirtschaftsgut value, bool raisePropertyChanged)
        {
            // Writes the fields directly and skips both virtual setters. It leaves Changed and
            // WirtschaftsgutLoaded alone, raises no "WirtschaftsgutId" event and does not compare
            // with the old object.
            this._wirtschaftsgut = value;

            if (value == null)
            {
                this._wirtschaftsgutId = 0;
            }
            else
            {
                // The id is copied once, when the method runs. Later reads of WirtschaftsgutId
                // still prefer the object's live Id, because the getter checks the object first.
                this._wirtschaftsgutId = value.Id;
            }

            // When raisePropertyChanged is true, only "Wirtschaftsgut" is raised, even though the
            // id field may also have changed.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Wirtschaftsgut");
            }
        }

        /// <summary>
        /// Same role as WirtschaftsgutLoaded, for WirtschaftsgutChange. It is written only by its
        /// own setter and by the mismatch path of WirtschaftsgutChangeId.
        /// </summary>
        private bool _wirtschaftsgutChangeLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool WirtschaftsgutChangeLoaded
        {
            get
            {
                return _wirtschaftsgutChangeLoaded;
            }
            set
            {
                // Changing this flag is not tracked: Changed stays as it was and no event fires.
                _wirtschaftsgutChangeLoaded = value;
            }
        }

        /// <summary>
        /// 0 here together with a null WirtschaftsgutChange means no reference is set. That is the
        /// state of a fresh instance.
        /// </summary>
        private long _wirtschaftsgutChangeId;
        public virtual long WirtschaftsgutChangeId
        {
            get
            {
                // make sure child object reflects FK 
                if (WirtschaftsgutChange != null)
                {
                    // Reads through the virtual WirtschaftsgutChange getter, so the cached
                    // object's Id is returned even when this field holds an older value.
                    return WirtschaftsgutChange.Id;
                }

                // This fallback applies when no WirtschaftsgutChange object is cached.
                return _wirtschaftsgutChangeId;
            }
            set
            {
                // only do the work if we've really changed value
                if (_wirtschaftsgutChangeId != value)
                {
                    // If the stored id is 3 with no cached object and 4 is assigned, the field
                    // becomes 4, the event fires and Changed is set. Nothing else happens, because
                    // there is no object to compare.
                    _wirtschaftsgutChangeId = value;
                    OnPropertyChanged("WirtschaftsgutChangeId");
                    Changed = true;

                    if (_wirtschaftsgutChange != null)
                    {
                        // is the new id different to that of the current object ?
                        if (_wirtschaftsgutChange.Id != value)
                        {
                            // need to reset object as it is mismatched with FK
                            WirtschaftsgutChange = null;
                            // Clearing the object first writes 0 through this setter. The restore
                            // below puts the assigned id back afterwards.
                            _wirtschaftsgutChangeLoaded = false;

                            // restore the FK we just changed
                            _wirtschaftsgutChangeId = value;
                            // After this, the field holds the assigned id with no cached object,
                            // and the getter therefore reports the stored field.
                            OnPropertyChanged("WirtschaftsgutChangeId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets <see cref="WirtschaftsgutChange"/> and its id without marking the object as changed.
        /// </summary>
        protected internal void SetWirtschaftsgutChange(WirtschaftsgutChanges value, bool raisePropertyChanged)
        {
            // Fills the pair quietly, without setting Changed and without going through the
            // virtual setters. WirtschaftsgutChangeLoaded is left unchanged.
            this._wirtschaftsgutChange = value;

            if (value == null)
            {
                this._wirtschaftsgutChangeId = 0;
            }
            else
            {
                // For a null value the id becomes 0; otherwise it takes the value's Id as it is at
                // this moment.
                this._wirtschaftsgutChangeId = value.Id;
            }

            if (raisePropertyChanged)
            {
                // Only the reference name is raised; no "WirtschaftsgutChangeId" event is sent by
                // this method.
                OnPropertyChanged("WirtschaftsgutChange");
            }
        }

        /// <summary>
        /// Load flag for the UmbuchungId reference. In this class its only write besides its own
        /// setter is the reset to false in UmbuchungIdId.
        /// </summary>
        private bool _umbuchungIdLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool UmbuchungIdLoaded
        {
            get
            {
                return _umbuchungIdLoaded;
            }
            set
            {
                _umbuchungIdLoaded = value;
            }
        }

        /// <summary>
        /// Id of the referenced AfaBuchung. The property name UmbuchungIdId appends "Id" to the
        /// reference property name UmbuchungId.
        /// </summary>
        private long _umbuchungIdId;
        public virtual long UmbuchungIdId
        {
            get
            {
                // make sure child object reflects FK 
                if (UmbuchungId != null)
                {
                    // When the reference points to this same instance, this returns the record's
                    // own Id. That is the only case where this record's Id takes part in
                    // BaseObjectEquals.
                    return UmbuchungId.Id;
                }

                return _umbuchungIdId;
            }
            set
            {
                // only do the work if we've really changed value
                if (_umbuchungIdId != value)
                {
                    // Assigning the id of a record other than the cached one drops the cached
                    // reference through the mismatch path below. Assigning the same id keeps it.
                    _umbuchungIdId = value;
                    OnPropertyChanged("UmbuchungIdId");
                    Changed = true;

                    if (_umbuchungId != null)
                    {
                        // is the new id different to that of the current object ?
                        if (_umbuchungId.Id != value)
                        {
                            // need to reset object as it is mismatched with FK
                            UmbuchungId = null;
                            // Nulling UmbuchungId goes through its setter and writes 0 into this
                            // id first. The assignment below restores the requested id.
                            _umbuchungIdLoaded = false;

                            // restore the FK we just changed
                            _umbuchungIdId = value;
                            // Listeners receive "UmbuchungIdId" three times in this path: the new
                            // id, 0, and the new id again, with "UmbuchungId" raised between the
                            // second and third.
                            OnPropertyChanged("UmbuchungIdId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets <see cref="UmbuchungId"/> and its id without marking the object as changed.
        /// </summary>
        protected internal void SetUmbuchungId(AfaBuchung value, bool raisePropertyChanged)
        {
            // The field is set directly, so no identity check and no change tracking take place,
            // and UmbuchungIdLoaded keeps its value.
            this._umbuchungId = value;

            if (value == null)
            {
                this._umbuchungIdId = 0;
            }
            else
            {
                // Copies value.Id now, so for a self-reference this takes the record's current Id.
                this._umbuchungIdId = value.Id;
            }

            if (raisePropertyChanged)
            {
                // Event only on request, and only under the name "UmbuchungId".
                OnPropertyChanged("UmbuchungId");
            }
        }

        /// <summary>
        /// Load flag for BilanzBuchung. Only the mismatch path of BilanzBuchungId resets it here.
        /// </summary>
        private bool _bilanzBuchungLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool BilanzBuchungLoaded
        {
            get
            {
                return _bilanzBuchungLoaded;
            }
            set
            {
                _bilanzBuchungLoaded = value;
            }
        }

        /// <summary>
        /// Stored id for BilanzBuchung, read only when no object is cached.
        /// </summary>
        private long _bilanzBuchungId;
        public virtual long BilanzBuchungId
        {
            get
            {
                // make sure child object reflects FK 
                if (BilanzBuchung != null)
                {
                    // The object's live Id wins over the field here too, so BaseObjectEquals
                    // compares this value, not _bilanzBuchungId.
                    return BilanzBuchung.Id;
                }

                return _bilanzBuchungId;
            }
            set
            {
                // only do the work if we've really changed value
                if (_bilanzBuchungId != value)
                {
                    // With a cached object with Id 8 and 8 assigned while the field holds 0, the
                    // field becomes 8, Changed is set and the object is kept.
                    _bilanzBuchungId = value;
                    OnPropertyChanged("BilanzBuchungId");
                    Changed = true;

                    if (_bilanzBuchung != null)
                    {
                        // is the new id different to that of the current object ?
                        if (_bilanzBuchung.Id != value)
                        {
                            // need to reset object as it is mismatched with FK
                            BilanzBuchung = null;
                            // This path runs only when the cached object's Id differs from the new
                            // value. The flag is cleared just as in the other id setters.
                            _bilanzBuchungLoaded = false;

                            // restore the FK we just changed
                            _bilanzBuchungId = value;
                            // Restores the requested id, so the field, not 0, is what the getter
                            // now reports.
                            OnPropertyChanged("BilanzBuchungId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets <see cref="BilanzBuchung"/> and its id without marking the object as changed.
        /// </summary>
        protected internal void SetBilanzBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
        {
            // Direct write, bypassing the virtual BilanzBuchung setter and its call into
            // BilanzBuchungId. Changed and BilanzBuchungLoaded stay as they were.
            this._bilanzBuchung = value;

            if (value == null)
            {
                this._bilanzBuchungId = 0;
            }
            else
            {
                // Takes the Id the value has at the moment of the call.
                this._bilanzBuchungId = value.Id;
            }

            if (raisePropertyChanged)
            {
                // Raised only when requested, under the reference name alone.
                OnPropertyChanged("BilanzBuchung");
            }
        }

        /// <summary>
        /// Passes true for treatNullAndEmptyArrayAsEqual and no ignoreProperty, so every compared
        /// property takes part.
        /// </summary>
        public static bool BaseObjectEquals(AfaBuchung x, AfaBuchung y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Walks the properties in declaration order and returns false at the first mismatch that
        /// is not skipped. References are compared only by their id properties, never by their own
        /// contents, and the record's own Id, Changed and the Loaded flags are not compared.
        /// Passing a predicate that returns true for a name skips that property.
        /// </summary>
        public static bool BaseObjectEquals(AfaBuchung x, AfaBuchung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // Two nulls count as equal here, as does an instance compared with itself.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Exactly one of the two arguments is null, since the case of both was handled above.
            if (x == null || y == null)
            {
                return false;
            }

            // && binds tighter than ||, so each test reads as (ignoreProperty != null &&
            // ignoreProperty(name)) || values equal. The predicate is called before the values are
            // compared, and it stops being called once a mismatch ends the walk. A predicate that
            // returns true for "Buchungsdatum" lets two records with different dates still compare
            // equal.
            if ((ignoreProperty != null && ignoreProperty("Buchungsdatum") || x.Buchungsdatum == y.Buchungsdatum))
            {
                if ((ignoreProperty != null && ignoreProperty("AfaBuchungsart") || x.AfaBuchungsart == y.AfaBuchungsart))
                {
                    // Decimal == ignores scale, so 100.0m and 100.00m compare equal in this and
                    // every other decimal test.
                    if ((ignoreProperty != null && ignoreProperty("AHKUrspruenglich") || x.AHKUrspruenglich == y.AHKUrspruenglich))
                    {
                        if ((ignoreProperty != null && ignoreProperty("AHK") || x.AHK == y.AHK))
                        {
                            if ((ignoreProperty != null && ignoreProperty("AHKAbzugsbetrag") || x.AHKAbzugsbetrag == y.AHKAbzugsbetrag))
                            {
                                if ((ignoreProperty != null && ignoreProperty("AHKAlternativ") || x.AHKAlternativ == y.AHKAlternativ))
                                {
                                    if ((ignoreProperty != null && ignoreProperty("RestbuchwertBeginnWj") || x.RestbuchwertBeginnWj == y.RestbuchwertBeginnWj))
                                    {
                                        if ((ignoreProperty != null && ignoreProperty("Zugang") || x.Zugang == y.Zugang))
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("Abgang") || x.Abgang == y.Abgang))
                                            {
                                                if ((ignoreProperty != null && ignoreProperty("AfaLaufend") || x.AfaLaufend == y.AfaLaufend))
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("AfaKum") || x.AfaKum == y.AfaKum))
                                                    {
                                                        if ((ignoreProperty != null && ignoreProperty("ZuschreibungenWj") || x.ZuschreibungenWj == y.ZuschreibungenWj))
                                                        {
                                                            if ((ignoreProperty != null && ignoreProperty("AfaAbgaengeWj") || x.AfaAbgaengeWj == y.AfaAbgaengeWj))
                                                            {
                                                                if ((ignoreProperty != null && ignoreProperty("RestbuchwertEndeW") || x.RestbuchwertEndeW == y.RestbuchwertEndeW))
                                                                {
                                                                    if ((ignoreProperty != null && ignoreProperty("MonateRestnutzung") || x.MonateRestnutzung == y.MonateRestnutzung))
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("AendBetriebsprueferAHK") || x.AendBetriebsprueferAHK == y.AendBetriebsprueferAHK))
                                                                        {
                                                                            if ((ignoreProperty != null && ignoreProperty("AendBetriebsprueferRN") || x.AendBetriebsprueferRN == y.AendBetriebsprueferRN))
                                                                            {
                                                                                if ((ignoreProperty != null && ignoreProperty("SonderafaGesamt") || x.SonderafaGesamt == y.SonderafaGesamt))
                                                                                {
                                                                                    if ((ignoreProperty != null && ignoreProperty("SonderafaGebucht") || x.SonderafaGebucht == y.SonderafaGebucht))
                                                                                    {
                                                                                        if ((ignoreProperty != null && ignoreProperty("SonderafaRest") || x.SonderafaRest == y.SonderafaRest))
                                                                                        {
                                                                                            // DateTime == compares ticks only, so two dates that
                                                                                            // differ only in Kind compare equal.
                                                                                            if ((ignoreProperty != null && ignoreProperty("SonderafaStichtag") || x.SonderafaStichtag == y.SonderafaStichtag))
                                                                                            {
                                                                                                if ((ignoreProperty != null && ignoreProperty("SonderAfaZuschreibung") || x.SonderAfaZuschreibung == y.SonderAfaZuschreibung))
                                                                                                {
                                                                                                    if ((ignoreProperty != null && ignoreProperty("SonderAfaBMG") || x.SonderAfaBMG == y.SonderAfaBMG))
                                                                                                    {
                                                                                                        if ((ignoreProperty != null && ignoreProperty("Umbuchung") || x.Umbuchung == y.Umbuchung))
                                                                                                        {
                                                                                                            if ((ignoreProperty != null && ignoreProperty("AfaBeginnWj") || x.AfaBeginnWj == y.AfaBeginnWj))
                                                                                                            {
                                                                                                                if ((ignoreProperty != null && ignoreProperty("AfaEndeWj") || x.AfaEndeWj == y.AfaEndeWj))
                                                                                                                {
                                                                                                                    if ((ignoreProperty != null && ignoreProperty("Erfassungsnummer") || x.Erfassungsnummer == y.Erfassungsnummer))
                                                                                                                    {
                                                                                                                        if ((ignoreProperty != null && ignoreProperty("ZeitraumNummer") || x.ZeitraumNummer == y.ZeitraumNummer))
                                                                                                                        {
                                                                                                                            if ((ignoreProperty != null && ignoreProperty("Buchungsherkunft") || x.Buchungsherkunft == y.Buchungsherkunft))
                                                                                                                            {
                                                                                                                                // Uses the WirtschaftsgutId getter, which prefers
                                                                                                                                // the cached object's Id. Two records whose
                                                                                                                                // references are different instances with the same
                                                                                                                                // Id compare equal, and a record with only the id
                                                                                                                                // set matches one with a loaded object of that Id.
                                                                                                                                if ((ignoreProperty != null && ignoreProperty("WirtschaftsgutId") || x.WirtschaftsgutId == y.WirtschaftsgutId))
                                                                                                                                {
                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("IAB") || x.IAB == y.IAB))
                                                                                                                                    {
                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("IABGrundRGM") || x.IABGrundRGM == y.IABGrundRGM))
                                                                                                                                        {
                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("IABBetragRGM") || x.IABBetragRGM == y.IABBetragRGM))
                                                                                                                                            {
                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("AnzahlKorrektur") || x.AnzahlKorrektur == y.AnzahlKorrektur))
                                                                                                                                                {
                                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("Abschreibungsart") || x.Abschreibungsart == y.Abschreibungsart))
                                                                                                                                                    {
                                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("DegAbschreibungsSatz") || x.DegAbschreibungsSatz == y.DegAbschreibungsSatz))
                                                                                                                                                        {
                                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("AbgangRestbuchwert") || x.AbgangRestbuchwert == y.AbgangRestbuchwert))
                                                                                                                                                            {
                                                                                                                                                                // String == compares by value with ordinal rules, so
                                                                                                                                                                // a null Buchungstext does not equal an empty one.
                                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("Buchungstext") || x.Buchungstext == y.Buchungstext))
                                                                                                                                                                {
                                                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("BuchwertAktuell") || x.BuchwertAktuell == y.BuchwertAktuell))
                                                                                                                                                                    {
                                                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("TeilwertAktMonat") || x.TeilwertAktMonat == y.TeilwertAktMonat))
                                                                                                                                                                        {
                                                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("Jahresleistung") || x.Jahresleistung == y.Jahresleistung))
                                                                                                                                                                            {
                                                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("Gesamtleistung") || x.Gesamtleistung == y.Gesamtleistung))
                                                                                                                                                                                {
                                                                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("Restleistung") || x.Restleistung == y.Restleistung))
                                                                                                                                                                                    {
                                                                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("SAfaLfd") || x.SAfaLfd == y.SAfaLfd))
                                                                                                                                                                                        {
                                                                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("SAfaKum") || x.SAfaKum == y.SAfaKum))
                                                                                                                                                                                            {
                                                                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("KorrekturBilMoG") || x.KorrekturBilMoG == y.KorrekturBilMoG))
                                                                                                                                                                                                {
                                                                                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("AusserPlanAfA") || x.AusserPlanAfA == y.AusserPlanAfA))
                                                                                                                                                                                                    {
                                                                                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("AufwandErtrag") || x.AufwandErtrag == y.AufwandErtrag))
                                                                                                                                                                                                        {
                                                                                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("AfaGebucht") || x.AfaGebucht == y.AfaGebucht))
                                                                                                                                                                                                            {
                                                                                                                                                                                                                // As with WirtschaftsgutId, only the id takes part;
                                                                                                                                                                                                                // a WirtschaftsgutChange object with other differing
                                                                                                                                                                                                                // contents does not affect the result.
                                                                                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("WirtschaftsgutChangeId") || x.WirtschaftsgutChangeId == y.WirtschaftsgutChangeId))
                                                                                                                                                                                                                {
                                                                                                                                                                                                                    // Comparing only the id here keeps the walk from
                                                                                                                                                                                                                    // following the AfaBuchung reference, even when two
                                                                                                                                                                                                                    // records point at each other or at themselves.
                                                                                                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("UmbuchungIdId") || x.UmbuchungIdId == y.UmbuchungIdId))
                                                                                                                                                                                                                    {
                                                                                                                                                                                                                        // BilanzBuchung is compared through its id getter,
                                                                                                                                                                                                                        // with the same preference for a cached object's
                                                                                                                                                                                                                        // live Id.
                                                                                                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("BilanzBuchungId") || x.BilanzBuchungId == y.BilanzBuchungId))
                                                                                                                                                                                                                        {
                                                                                                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("GrundAhkAbzug") || x.GrundAhkAbzug == y.GrundAhkAbzug))
                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("AfaKumUmbuchung") || x.AfaKumUmbuchung == y.AfaKumUmbuchung))
                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                    // Reached only when every property was either equal
                                                                                                                                                                                                                                    // or skipped by the predicate.
                                                                                                                                                                                                                                    return true;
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
                                }
                            }
                        }
                    }
                }
            }

            // Reached as soon as any compared property differs. Which property failed is not
            // reported.
            return false;
        }
    }
}
