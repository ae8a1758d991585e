/*
 * Holds the editable data attached to a GliederungPosBase through Position, as a serializable
 * BaseObject with one backing field per value. Each value is exposed through a virtual property
 * whose setter stores a new value only when it differs from the old one, sets Changed and raises a
 * property-changed notification. Three object references (Position, Gliederungswechsel, Prueffeld)
 * are each kept together with a numeric Id. Their reference setters, Id setters and Set methods
 * work together so that the Id follows the attached object, and an Id that conflicts with the
 * object drops it. ToString shows the text value. BaseObjectEquals compares two instances value by
 * value, using the Ids in place of the referenced objects and letting a predicate skip properties
 * by name.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Every setter follows one pattern: compare with the stored value, store it, set Changed to
    /// true, then notify with the property name as a string literal. Renaming a property therefore
    /// also means updating that literal and the matching literal in BaseObjectEquals, where
    /// ignoreProperty receives the same strings. Serializable marks the type for runtime
    /// serialization of its fields, which include the Ids and the three Loaded flags.
    /// EditorBrowsable(Never) hides the type from editor member lists.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GliederungPosDatenBase : BaseObject
    {
        /// <summary>
        /// Leaves every field at its default: strings and references null, numbers and Ids 0, flags
        /// false, and GueltigAb at DateTime.MinValue. Changed is not touched here.
        /// </summary>
        public GliederungPosDatenBase()
        {
        }

        /// <summary>
        /// Backing field for Position, read directly by the PositionId setter, which bypasses the
        /// virtual getter. After any write through Position or SetPosition, _positionId holds this
        /// object's Id at that moment, or 0 for null.
        /// </summary>
        private GliederungPosBase _position;
        /// <summary>
        /// Declares Cascade as the deletion action toward the referred GliederungPosBase and marks
        /// the value Required. Gliederungswechsel and Prueffeld instead declare SetNull and carry
        /// no Required attribute. DefaultValue(null) matches the state after construction.
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null), Vallalia.ComponentModel.Required(true)]
        public virtual GliederungPosBase Position
        {
            get
            {
                return _position;
            }
            set
            {
                // This is a reference comparison. Assigning another instance that carries the same
                // Id still counts as a change and fires the notifications, while assigning the
                // same instance again does nothing.
                if (!object.ReferenceEquals(_position, value))
                {
                    // The field has to be written before PositionId is assigned. The PositionId
                    // setter then finds _position.Id equal to the incoming Id and leaves the
                    // reference alone. If the old object were still in place with a different Id,
                    // that setter would run its reset branch.
                    _position = value;
                    this.Changed = true;
                    // Assigns through the property, so the Id setter raises its own PositionId
                    // notification and sets Changed again; null yields Id 0. Example: the old
                    // object has Id 7 and the new one Id 42. The Id setter stores 42 and notifies
                    // PositionId before the Position notification below. If the new object also
                    // has Id 7, the Id setter does nothing and no PositionId notification is
                    // raised.
                    PositionId = value != null ? value.Id : 0;
                    // Raised last, after the Id is already in sync, so a listener reacting to
                    // Position reads a matching PositionId.
                    OnPropertyChanged(new PropertyChangedEventArgs("Position"));
                }
            }
        }

        /// <summary>
        /// Stays at DateTime.MinValue until assigned. DateTime equality compares ticks only, so a
        /// value that differs only in its DateTimeKind is treated as unchanged by the setter and as
        /// equal in BaseObjectEquals.
        /// </summary>
        private DateTime _gueltigAb;
        /// <summary>
        /// The converter and the dd.MM.yyyy format string are attributes only; the stored value
        /// keeps any time-of-day part. The setter and BaseObjectEquals compare the full value, so 1
        /// March at 00:00 and 1 March at 12:00 look alike in that format yet count as different.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter)), Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GueltigAb
        {
            get
            {
                return _gueltigAb;
            }
            set
            {
                if (_gueltigAb != value)
                {
                    this._gueltigAb = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
                }
            }
        }

        /// <summary>
        /// Plain flag compared by value, like the other bool properties here. Setting it to its
        /// current value raises no notification and leaves Changed as it was. No setter in this
        /// class ever sets Changed back to false.
        /// </summary>
        private bool _userEdit;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool UserEdit
        {
            get
            {
                return _userEdit;
            }
            set
            {
                if (_userEdit != value)
                {
                    this._userEdit = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UserEdit"));
                }
            }
        }

        /// <summary>
        /// Also supplies the ToString result, and is marked Required. String != compares contents
        /// ordinally and case-sensitively, so a new string instance with equal text is no change.
        /// Null and the empty string are different values: replacing null with "" sets Changed and
        /// fires the notification.
        /// </summary>
        private string _gliederungstext;
        [Vallalia.ComponentModel.Required(true)]
        public virtual string Gliederungstext
        {
            get
            {
                return _gliederungstext;
            }
            set
            {
                if (_gliederungstext != value)
                {
                    this._gliederungstext = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gliederungstext"));
                }
            }
        }

        /// <summary>
        /// Compared with whatever == and != mean for GliederungNumerierung, both in this setter and
        /// in BaseObjectEquals. The same applies to every property below typed with one of the
        /// Gliederung types or BooleanDefaultable.
        /// </summary>
        private GliederungNumerierung _numerierung;
        public virtual GliederungNumerierung Numerierung
        {
            get
            {
                return _numerierung;
            }
            set
            {
                if (_numerierung != value)
                {
                    this._numerierung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Numerierung"));
                }
            }
        }

        /// <summary>
        /// JaNeinConverter is attached to every bool property in this class except the three Loaded
        /// flags. It is a TypeConverter and takes no part in the setter logic or in
        /// BaseObjectEquals.
        /// </summary>
        private bool _numerierungAnzeigen;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool NumerierungAnzeigen
        {
            get
            {
                return _numerierungAnzeigen;
            }
            set
            {
                if (_numerierungAnzeigen != value)
                {
                    this._numerierungAnzeigen = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("NumerierungAnzeigen"));
                }
            }
        }

        /// <summary>
        /// Independent of Numerierung and NumerierungAnzeigen: none of the three setters reads or
        /// adjusts the others, so any combination of values can be stored.
        /// </summary>
        private bool _numerierungNeubeginnen;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool NumerierungNeubeginnen
        {
            get
            {
                return _numerierungNeubeginnen;
            }
            set
            {
                if (_numerierungNeubeginnen != value)
                {
                    this._numerierungNeubeginnen = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("NumerierungNeubeginnen"));
                }
            }
        }

        /// <summary>
        /// Changing it resets no other value in this class; the setter only stores the value, marks
        /// Changed and notifies.
        /// </summary>
        private GliederungPositionstyp _positionstyp;
        public virtual GliederungPositionstyp Positionstyp
        {
            get
            {
                return _positionstyp;
            }
            set
            {
                if (_positionstyp != value)
                {
                    this._positionstyp = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Positionstyp"));
                }
            }
        }

        /// <summary>
        /// Stored flag only; nothing in this class checks other values against it when it is true.
        /// </summary>
        private bool _zwingend;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Zwingend
        {
            get
            {
                return _zwingend;
            }
            set
            {
                if (_zwingend != value)
                {
                    this._zwingend = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zwingend"));
                }
            }
        }

        /// <summary>
        /// The type is GliederungsArt while the property is named Positionsart. The notification
        /// string and the ignoreProperty key both use the property name, not the type name.
        /// </summary>
        private GliederungsArt _positionsart;
        public virtual GliederungsArt Positionsart
        {
            get
            {
                return _positionsart;
            }
            set
            {
                if (_positionsart != value)
                {
                    this._positionsart = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Positionsart"));
                }
            }
        }

        /// <summary>
        /// Uses the same compare, store, Changed, notify sequence as the other typed values; no
        /// other property depends on it here.
        /// </summary>
        private GliederungPositionsdruck _positionsdruck;
        public virtual GliederungPositionsdruck Positionsdruck
        {
            get
            {
                return _positionsdruck;
            }
            set
            {
                if (_positionsdruck != value)
                {
                    this._positionsdruck = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Positionsdruck"));
                }
            }
        }

        /// <summary>
        /// A plain int with no range check, so any value, negatives included, is stored as given.
        /// DisplayFormat("0.") is a format attribute and leaves the stored number unchanged.
        /// </summary>
        private int _fontStyle;
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int FontStyle
        {
            get
            {
                return _fontStyle;
            }
            set
            {
                if (_fontStyle != value)
                {
                    this._fontStyle = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FontStyle"));
                }
            }
        }

        /// <summary>
        /// Compared as a double with !=, so 12 and 12.0 are the same value. double.NaN never equals
        /// itself: assigning NaN over NaN marks Changed and notifies each time, and
        /// BaseObjectEquals treats two NaN sizes as different unless FontSize is ignored.
        /// </summary>
        private double _fontSize;
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                if (_fontSize != value)
                {
                    this._fontSize = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FontSize"));
                }
            }
        }

        /// <summary>
        /// Text stored without trimming or validation. The ordinal comparison makes "Name" and
        /// "name", or "Name" and "Name ", different values that set Changed.
        /// </summary>
        private string _fontName;
        public virtual string FontName
        {
            get
            {
                return _fontName;
            }
            set
            {
                if (_fontName != value)
                {
                    this._fontName = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FontName"));
                }
            }
        }

        /// <summary>
        /// DavonPosition, EBundesanzeiger and EBilanz share the GliederungJahresansicht type, but
        /// each has its own field, notification name and step in BaseObjectEquals. Setting one
        /// never changes the others.
        /// </summary>
        private GliederungJahresansicht _davonPosition;
        public virtual GliederungJahresansicht DavonPosition
        {
            get
            {
                return _davonPosition;
            }
            set
            {
                if (_davonPosition != value)
                {
                    this._davonPosition = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DavonPosition"));
                }
            }
        }

        /// <summary>
        /// Separate from DavonPosition and EBilanz even though the type is the same; its
        /// ignoreProperty key is "EBundesanzeiger".
        /// </summary>
        private GliederungJahresansicht _eBundesanzeiger;
        public virtual GliederungJahresansicht EBundesanzeiger
        {
            get
            {
                return _eBundesanzeiger;
            }
            set
            {
                if (_eBundesanzeiger != value)
                {
                    this._eBundesanzeiger = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EBundesanzeiger"));
                }
            }
        }

        /// <summary>
        /// Last of the three GliederungJahresansicht values, compared right after EBundesanzeiger
        /// in BaseObjectEquals.
        /// </summary>
        private GliederungJahresansicht _eBilanz;
        public virtual GliederungJahresansicht EBilanz
        {
            get
            {
                return _eBilanz;
            }
            set
            {
                if (_eBilanz != value)
                {
                    this._eBilanz = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EBilanz"));
                }
            }
        }

        /// <summary>
        /// Stored as raw text. Nothing here parses or checks it, and FormelErlauben is not
        /// consulted, so a formula can be stored while FormelErlauben is false.
        /// </summary>
        private string _formel;
        public virtual string Formel
        {
            get
            {
                return _formel;
            }
            set
            {
                if (_formel != value)
                {
                    this._formel = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Formel"));
                }
            }
        }

        /// <summary>
        /// A flag stored next to Formel. Neither setter reads the other, so turning it off leaves
        /// any stored Formel text as it is.
        /// </summary>
        private bool _formelErlauben;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool FormelErlauben
        {
            get
            {
                return _formelErlauben;
            }
            set
            {
                if (_formelErlauben != value)
                {
                    this._formelErlauben = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FormelErlauben"));
                }
            }
        }

        /// <summary>
        /// Its type is GliederungWertuebernahmeFormel, which differs from WertUebernahme's type
        /// below; the two are stored and compared independently.
        /// </summary>
        private GliederungWertuebernahmeFormel _formelWertuebernahme;
        public virtual GliederungWertuebernahmeFormel FormelWertuebernahme
        {
            get
            {
                return _formelWertuebernahme;
            }
            set
            {
                if (_formelWertuebernahme != value)
                {
                    this._formelWertuebernahme = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FormelWertuebernahme"));
                }
            }
        }

        /// <summary>
        /// The type is BooleanDefaultable rather than bool, so it is compared with that type's
        /// operators and has no JaNeinConverter.
        /// </summary>
        private BooleanDefaultable _formelAnzeigenWieSum;
        public virtual BooleanDefaultable FormelAnzeigenWieSum
        {
            get
            {
                return _formelAnzeigenWieSum;
            }
            set
            {
                if (_formelAnzeigenWieSum != value)
                {
                    this._formelAnzeigenWieSum = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FormelAnzeigenWieSum"));
                }
            }
        }

        /// <summary>
        /// WertUebernahmeKonten and WertUebernahme are separate values of different types. Changing
        /// one leaves the other alone, and each has its own ignoreProperty key.
        /// </summary>
        private GliederungWertUebernahmeKonten _wertUebernahmeKonten;
        public virtual GliederungWertUebernahmeKonten WertUebernahmeKonten
        {
            get
            {
                return _wertUebernahmeKonten;
            }
            set
            {
                if (_wertUebernahmeKonten != value)
                {
                    this._wertUebernahmeKonten = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("WertUebernahmeKonten"));
                }
            }
        }

        /// <summary>
        /// Compared right after WertUebernahmeKonten and just before GliederungswechselId in
        /// BaseObjectEquals.
        /// </summary>
        private GliederungWertUebernahme _wertUebernahme;
        public virtual GliederungWertUebernahme WertUebernahme
        {
            get
            {
                return _wertUebernahme;
            }
            set
            {
                if (_wertUebernahme != value)
                {
                    this._wertUebernahme = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("WertUebernahme"));
                }
            }
        }

        /// <summary>
        /// Second GliederungPosBase reference, paired with _gliederungswechselId under the same
        /// rules as Position. It may stay null, and it declares SetNull instead of Cascade for
        /// deletion of the referred object.
        /// </summary>
        private GliederungPosBase _gliederungswechsel;
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual GliederungPosBase Gliederungswechsel
        {
            get
            {
                return _gliederungswechsel;
            }
            set
            {
                // Reference comparison, as for Position: another instance with the same Id still
                // counts as a change.
                if (!object.ReferenceEquals(_gliederungswechsel, value))
                {
                    _gliederungswechsel = value;
                    this.Changed = true;
                    // Same order as in Position: the field already holds the new object, so the
                    // GliederungswechselId setter keeps it; null yields 0.
                    GliederungswechselId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gliederungswechsel"));
                }
            }
        }

        /// <summary>
        /// Not tied to Gliederungswechsel: clearing or replacing the reference leaves this text
        /// unchanged, and setting the text does not touch the reference.
        /// </summary>
        private string _gliederungswechselWenn;
        public virtual string GliederungswechselWenn
        {
            get
            {
                return _gliederungswechselWenn;
            }
            set
            {
                if (_gliederungswechselWenn != value)
                {
                    this._gliederungswechselWenn = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GliederungswechselWenn"));
                }
            }
        }

        /// <summary>
        /// Stored and compared like the other typed values; no property in this class is derived
        /// from it.
        /// </summary>
        private GliederungKapitalgroesse _kapitalgroesse;
        public virtual GliederungKapitalgroesse Kapitalgroesse
        {
            get
            {
                return _kapitalgroesse;
            }
            set
            {
                if (_kapitalgroesse != value)
                {
                    this._kapitalgroesse = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kapitalgroesse"));
                }
            }
        }

        /// <summary>
        /// Kontenbereich is not checked against this flag, so a range text can be stored while the
        /// flag is false, and the reverse.
        /// </summary>
        private bool _kontenzuordnung;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Kontenzuordnung
        {
            get
            {
                return _kontenzuordnung;
            }
            set
            {
                if (_kontenzuordnung != value)
                {
                    this._kontenzuordnung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kontenzuordnung"));
                }
            }
        }

        /// <summary>
        /// Stored flag with no side effects beyond Changed and the notification.
        /// </summary>
        private bool _dokZwang;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool DokZwang
        {
            get
            {
                return _dokZwang;
            }
            set
            {
                if (_dokZwang != value)
                {
                    this._dokZwang = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DokZwang"));
                }
            }
        }

        /// <summary>
        /// Raw text; no format is checked, so any string, including null and "", is accepted and
        /// counts as its own value.
        /// </summary>
        private string _kontenbereich;
        public virtual string Kontenbereich
        {
            get
            {
                return _kontenbereich;
            }
            set
            {
                if (_kontenbereich != value)
                {
                    this._kontenbereich = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kontenbereich"));
                }
            }
        }

        /// <summary>
        /// BMTabellen and PruefBMTabellen are separate strings with separate keys; setting one
        /// never copies into the other.
        /// </summary>
        private string _bMTabellen;
        public virtual string BMTabellen
        {
            get
            {
                return _bMTabellen;
            }
            set
            {
                if (_bMTabellen != value)
                {
                    this._bMTabellen = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BMTabellen"));
                }
            }
        }

        /// <summary>
        /// Flag compared with the other bools in BaseObjectEquals, between BMTabellen and
        /// SeitenwechselNachPos.
        /// </summary>
        private bool _inhaltsverzeichnis;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Inhaltsverzeichnis
        {
            get
            {
                return _inhaltsverzeichnis;
            }
            set
            {
                if (_inhaltsverzeichnis != value)
                {
                    this._inhaltsverzeichnis = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Inhaltsverzeichnis"));
                }
            }
        }

        /// <summary>
        /// Stored flag only; nothing in this class acts on it.
        /// </summary>
        private bool _seitenwechselNachPos;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool SeitenwechselNachPos
        {
            get
            {
                return _seitenwechselNachPos;
            }
            set
            {
                if (_seitenwechselNachPos != value)
                {
                    this._seitenwechselNachPos = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SeitenwechselNachPos"));
                }
            }
        }

        /// <summary>
        /// Stored flag only; it suppresses no other property or notification in this class.
        /// </summary>
        private bool _keinBericht;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool KeinBericht
        {
            get
            {
                return _keinBericht;
            }
            set
            {
                if (_keinBericht != value)
                {
                    this._keinBericht = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KeinBericht"));
                }
            }
        }

        /// <summary>
        /// The only reference to a type of the Vallalia.Kanzlei namespace. It is paired with
        /// _prueffeldId under the same rules as Position, may stay null, and declares SetNull for
        /// deletion.
        /// </summary>
        private Vallalia.Kanzlei.PrueffeldBase _prueffeld;
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.PrueffeldBase Prueffeld
        {
            get
            {
                return _prueffeld;
            }
            set
            {
                // Reference comparison: an equal Id on a different instance still replaces the
                // object and fires the notifications.
                if (!object.ReferenceEquals(_prueffeld, value))
                {
                    _prueffeld = value;
                    this.Changed = true;
                    // The field is already the new object, so the PrueffeldId setter finds
                    // matching Ids and keeps it; null yields 0.
                    PrueffeldId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Prueffeld"));
                }
            }
        }

        private string _pruefBMTabellen;
        public virtual string PruefBMTabellen
        {
            get
            {
                return _pruefBMTabellen;
            }
            set
            {
                if (_pruefBMTabellen != value)
                {
                    this._pruefBMTabellen = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PruefBMTabellen"));
                }
            }
        }

        /// <summary>
        /// Text compared ordinally; a key that differs only in letter case is a different value.
        /// </summary>
        private string _xbrlKey;
        public virtual string XbrlKey
        {
            get
            {
                return _xbrlKey;
            }
            set
            {
                if (_xbrlKey != value)
                {
                    this._xbrlKey = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("XbrlKey"));
                }
            }
        }

        /// <summary>
        /// A string, while RfBranchenSichtbarkeit below is a long; the two are stored and compared
        /// independently.
        /// </summary>
        private string _rfSichtbarkeit;
        public virtual string RfSichtbarkeit
        {
            get
            {
                return _rfSichtbarkeit;
            }
            set
            {
                if (_rfSichtbarkeit != value)
                {
                    this._rfSichtbarkeit = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RfSichtbarkeit"));
                }
            }
        }

        /// <summary>
        /// Stored flag only; nothing in this class changes the sign of any value.
        /// </summary>
        private bool _vorzeichenwechsel;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Vorzeichenwechsel
        {
            get
            {
                return _vorzeichenwechsel;
            }
            set
            {
                if (_vorzeichenwechsel != value)
                {
                    this._vorzeichenwechsel = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vorzeichenwechsel"));
                }
            }
        }

        /// <summary>
        /// Typed value compared with its type's operators; no other property reads it here.
        /// </summary>
        private GliederungZusatzauswertung _zusatzauswertung;
        public virtual GliederungZusatzauswertung Zusatzauswertung
        {
            get
            {
                return _zusatzauswertung;
            }
            set
            {
                if (_zusatzauswertung != value)
                {
                    this._zusatzauswertung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zusatzauswertung"));
                }
            }
        }

        /// <summary>
        /// Flag stored next to the other bools; setting it does not affect any numeric value here.
        /// </summary>
        private bool _kz100Proz;
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Kz100Proz
        {
            get
            {
                return _kz100Proz;
            }
            set
            {
                if (_kz100Proz != value)
                {
                    this._kz100Proz = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kz100Proz"));
                }
            }
        }

        /// <summary>
        /// A long with no range check; DisplayFormat("0.") is a format attribute only and does not
        /// change what is stored.
        /// </summary>
        private long _rfBranchenSichtbarkeit;
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual long RfBranchenSichtbarkeit
        {
            get
            {
                return _rfBranchenSichtbarkeit;
            }
            set
            {
                if (_rfBranchenSichtbarkeit != value)
                {
                    this._rfBranchenSichtbarkeit = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RfBranchenSichtbarkeit"));
                }
            }
        }

        /// <summary>
        /// Free text; null and "" are distinct values here and in BaseObjectEquals.
        /// </summary>
        private string _infotext;
        public virtual string Infotext
        {
            get
            {
                return _infotext;
            }
            set
            {
                if (_infotext != value)
                {
                    this._infotext = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Infotext"));
                }
            }
        }

        /// <summary>
        /// Int that starts at 0 and accepts any value; no uniqueness or range is enforced.
        /// </summary>
        private int _bMELKennziffer;
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int BMELKennziffer
        {
            get
            {
                return _bMELKennziffer;
            }
            set
            {
                if (_bMELKennziffer != value)
                {
                    this._bMELKennziffer = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BMELKennziffer"));
                }
            }
        }

        /// <summary>
        /// An ordinary stored long: no member of this class reads it to decide anything about other
        /// properties, and it is compared like any other number.
        /// </summary>
        private long _disconnectedProperties;
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual long DisconnectedProperties
        {
            get
            {
                return _disconnectedProperties;
            }
            set
            {
                if (_disconnectedProperties != value)
                {
                    this._disconnectedProperties = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DisconnectedProperties"));
                }
            }
        }

        /// <summary>
        /// Leerzeilen and Linien are strings, not numbers, so values such as "1" and "01" differ.
        /// </summary>
        private string _leerzeilen;
        public virtual string Leerzeilen
        {
            get
            {
                return _leerzeilen;
            }
            set
            {
                if (_leerzeilen != value)
                {
                    this._leerzeilen = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Leerzeilen"));
                }
            }
        }

        /// <summary>
        /// Raw text compared ordinally; no parsing happens in the setter.
        /// </summary>
        private string _linien;
        public virtual string Linien
        {
            get
            {
                return _linien;
            }
            set
            {
                if (_linien != value)
                {
                    this._linien = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Linien"));
                }
            }
        }

        /// <summary>
        /// BooleanDefaultable value, like FormelAnzeigenWieSum, compared with its type's operators.
        /// </summary>
        private BooleanDefaultable _bundesanzeigerDavonPos;
        public virtual BooleanDefaultable BundesanzeigerDavonPos
        {
            get
            {
                return _bundesanzeigerDavonPos;
            }
            set
            {
                if (_bundesanzeigerDavonPos != value)
                {
                    this._bundesanzeigerDavonPos = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BundesanzeigerDavonPos"));
                }
            }
        }

        /// <summary>
        /// Last value in the comparison chain of BaseObjectEquals.
        /// </summary>
        private string _positionsSichtbarkeit;
        public virtual string PositionsSichtbarkeit
        {
            get
            {
                return _positionsSichtbarkeit;
            }
            set
            {
                if (_positionsSichtbarkeit != value)
                {
                    this._positionsSichtbarkeit = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PositionsSichtbarkeit"));
                }
            }
        }

        /// <summary>
        /// Only written by callers, and cleared by the PositionId setter when the Id no longer
        /// matches the loaded object; nothing here sets it to true. Writes set no Changed flag and
        /// raise no notification, and it is not compared in BaseObjectEquals. Browsable(false)
        /// hides it from property browsers.
        /// </summary>
        private bool _positionLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool PositionLoaded
        {
            get
            {
                return _positionLoaded;
            }
            set
            {
                this._positionLoaded = value;
            }
        }

        /// <summary>
        /// Holds the Id when no object is attached. While Position is non-null, the getter ignores
        /// this field and reports Position.Id, so an Id the attached object receives after
        /// assignment shows through at once.
        /// </summary>
        private long _positionId;
        public virtual long PositionId
        {
            get
            {
                // Reads through the virtual Position getter, so an override of Position also
                // decides the Id reported here.
                return (Position != null ? Position.Id : _positionId);
            }
            set
            {
                // Compares against the field, not the getter. If the attached object's Id changed
                // after assignment, the two differ, and assigning that new Id stores and notifies
                // even though the getter already returned it.
                if (_positionId != value)
                {
                    this._positionId = value;
                    // The notification and Changed come before the reset branch, so listeners
                    // first see PositionId with the new value and only then Position being
                    // cleared.
                    OnPropertyChanged("PositionId");

                    this.Changed = true;
                    // Reset branch for an Id that differs from the attached object's Id. Trace
                    // with an attached Id of 5 and a new value of 7: the field becomes 7. Position
                    // = null then runs the Position setter, which assigns PositionId = 0; that
                    // stores 0 and notifies again. Setting 0 while an object is attached likewise
                    // detaches it.
                    if (_position != null && _position.Id != value)
                    {
                        Position = null;
                        _positionLoaded = false;

                        // Required because the nested Position = null call left the field at 0.
                        // Without it, PositionId would read 0 instead of 7, and this notification
                        // follows the intermediate 0. The final state is Position null, PositionId
                        // 7, PositionLoaded false.
                        _positionId = value;
                        OnPropertyChanged("PositionId");
                    }
                }
            }
        }

        /// <summary>
        /// Attaches an object without the Position setter. There is no reference comparison, no
        /// Changed flag, no PositionId notification and no change to PositionLoaded. The Id field
        /// is synced, with 0 for null. Only when raisePropertyChanged is true is a Position
        /// notification raised, even if the same object was already set. Being protected internal,
        /// it is reachable from derived types and from code in the same assembly.
        /// </summary>
        protected internal void SetPosition(Vallalia.Rechnungswesen.GliederungPosBase value, bool raisePropertyChanged)
        {
            this._position = value;
            if (value == null)
            {
                this._positionId = 0;
            }
            else
            {
                this._positionId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Position");
            }
        }

        /// <summary>
        /// Counterpart of PositionLoaded for Gliederungswechsel: a plain flag with no notification,
        /// cleared only by the GliederungswechselId reset branch.
        /// </summary>
        private bool _gliederungswechselLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool GliederungswechselLoaded
        {
            get
            {
                return _gliederungswechselLoaded;
            }
            set
            {
                this._gliederungswechselLoaded = value;
            }
        }

        /// <summary>
        /// Holds the Id while no Gliederungswechsel object is attached; the getter prefers the
        /// attached object's Id.
        /// </summary>
        private long _gliederungswechselId;
        public virtual long GliederungswechselId
        {
            get
            {
                // Goes through the virtual Gliederungswechsel getter, as PositionId does through
                // Position.
                return (Gliederungswechsel != null ? Gliederungswechsel.Id : _gliederungswechselId);
            }
            set
            {
                // Compared against the field; equal values do nothing, not even raise a
                // notification.
                if (_gliederungswechselId != value)
                {
                    this._gliederungswechselId = value;
                    OnPropertyChanged("GliederungswechselId");

                    this.Changed = true;
                    // Same reset as for PositionId. An Id differing from the attached object's Id
                    // nulls the reference, whose setter drives the Id to 0 on the way, and then
                    // the requested Id is restored.
                    if (_gliederungswechsel != null && _gliederungswechsel.Id != value)
                    {
                        Gliederungswechsel = null;
                        _gliederungswechselLoaded = false;

                        // Restores the requested value after the nested setter wrote 0, then
                        // notifies again so listeners end on the requested Id.
                        _gliederungswechselId = value;
                        OnPropertyChanged("GliederungswechselId");
                    }
                }
            }
        }

        /// <summary>
        /// Like SetPosition: syncs the field and Id without Changed or an Id notification, leaves
        /// GliederungswechselLoaded as it is, and notifies only on request.
        /// </summary>
        protected internal void SetGliederungswechsel(Vallalia.Rechnungswesen.GliederungPosBase value, bool raisePropertyChanged)
        {
            this._gliederungswechsel = value;
            if (value == null)
            {
                this._gliederungswechselId = 0;
            }
            else
            {
                this._gliederungswechselId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Gliederungswechsel");
            }
        }

        /// <summary>
        /// Counterpart of PositionLoaded for Prueffeld; nothing in this class sets it to true.
        /// </summary>
        private bool _prueffeldLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool PrueffeldLoaded
        {
            get
            {
                return _prueffeldLoaded;
            }
            set
            {
                this._prueffeldLoaded = value;
            }
        }

        /// <summary>
        /// Holds the Id while no Prueffeld object is attached; 0 stands for none after a null
        /// assignment.
        /// </summary>
        private long _prueffeldId;
        public virtual long PrueffeldId
        {
            get
            {
                // Reports Prueffeld.Id while an object is attached, otherwise the stored field.
                return (Prueffeld != null ? Prueffeld.Id : _prueffeldId);
            }
            set
            {
                // No action when the value equals the stored field, including repeated assignments
                // of 0.
                if (_prueffeldId != value)
                {
                    this._prueffeldId = value;
                    OnPropertyChanged("PrueffeldId");

                    this.Changed = true;
                    // An Id that differs from the attached object's Id detaches it through the
                    // Prueffeld setter, which passes through 0 before the requested value is
                    // written back below.
                    if (_prueffeld != null && _prueffeld.Id != value)
                    {
                        Prueffeld = null;
                        _prueffeldLoaded = false;

                        // Written back because the nested Prueffeld = null call reset the field to
                        // 0; the final notification reports the requested Id.
                        _prueffeldId = value;
                        OnPropertyChanged("PrueffeldId");
                    }
                }
            }
        }

        /// <summary>
        /// Syncs field and Id with no comparison, no Changed flag and no PrueffeldId notification;
        /// the Prueffeld notification is raised only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetPrueffeld(Vallalia.Kanzlei.PrueffeldBase value, bool raisePropertyChanged)
        {
            this._prueffeld = value;
            if (value == null)
            {
                this._prueffeldId = 0;
            }
            else
            {
                this._prueffeldId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Prueffeld");
            }
        }

        /// <summary>
        /// Returns Gliederungstext through its virtual getter, or the empty string when that is
        /// null, so the result is never null.
        /// </summary>
        public override string ToString()
        {
            return Gliederungstext ?? string.Empty;
        }

        /// <summary>
        /// Shortcut that passes treatNullAndEmptyArrayAsEqual as true and no predicate, so every
        /// property in the chain is compared.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.GliederungPosDatenBase x, Vallalia.Rechnungswesen.GliederungPosDatenBase y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Value equality, not identity. The same instance or two nulls give true, exactly one null
        /// gives false, and otherwise each listed property must match unless ignoreProperty returns
        /// true for its name. References are compared only through PositionId, GliederungswechselId
        /// and PrueffeldId, so two instances pointing at different objects with equal Ids are
        /// equal. The Loaded flags and Changed are not compared.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.GliederungPosDatenBase x, Vallalia.Rechnungswesen.GliederungPosDatenBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Covers both the same instance and x and y both null.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Each level first asks the predicate, then compares, and the chain stops at the first
            // mismatch. The predicate is therefore called only for names up to that point.
            // Example: with n => n == "FontName", objects differing only in FontName are equal. A
            // GueltigAb difference returns false after the predicate saw only PositionId and
            // GueltigAb.
            if ((ignoreProperty != null && ignoreProperty("PositionId")) || x.PositionId == y.PositionId)
            {
                if ((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb)
                {
                    if ((ignoreProperty != null && ignoreProperty("UserEdit")) || x.UserEdit == y.UserEdit)
                    {
                        // String == is ordinal and case-sensitive, so null and "" differ unless
                        // the property is ignored.
                        if ((ignoreProperty != null && ignoreProperty("Gliederungstext")) || x.Gliederungstext == y.Gliederungstext)
                        {
                            if ((ignoreProperty != null && ignoreProperty("Numerierung")) || x.Numerierung == y.Numerierung)
                            {
                                if ((ignoreProperty != null && ignoreProperty("NumerierungAnzeigen")) || x.NumerierungAnzeigen == y.NumerierungAnzeigen)
                                {
                                    if ((ignoreProperty != null && ignoreProperty("NumerierungNeubeginnen")) || x.NumerierungNeubeginnen == y.NumerierungNeubeginnen)
                                    {
                                        if ((ignoreProperty != null && ignoreProperty("Positionstyp")) || x.Positionstyp == y.Positionstyp)
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("Zwingend")) || x.Zwingend == y.Zwingend)
                                            {
                                                if ((ignoreProperty != null && ignoreProperty("Positionsart")) || x.Positionsart == y.Positionsart)
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("Positionsdruck")) || x.Positionsdruck == y.Positionsdruck)
                                                    {
                                                        if ((ignoreProperty != null && ignoreProperty("FontStyle")) || x.FontStyle == y.FontStyle)
                                                        {
                                                            // A NaN on either side fails this comparison, even
                                                            // when both sides are NaN.
                                                            if ((ignoreProperty != null && ignoreProperty("FontSize")) || x.FontSize == y.FontSize)
                                                            {
                                                                if ((ignoreProperty != null && ignoreProperty("FontName")) || x.FontName == y.FontName)
                                                                {
                                                                    if ((ignoreProperty != null && ignoreProperty("DavonPosition")) || x.DavonPosition == y.DavonPosition)
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("EBundesanzeiger")) || x.EBundesanzeiger == y.EBundesanzeiger)
                                                                        {
                                                                            if ((ignoreProperty != null && ignoreProperty("EBilanz")) || x.EBilanz == y.EBilanz)
                                                                            {
                                                                                if ((ignoreProperty != null && ignoreProperty("Formel")) || x.Formel == y.Formel)
                                                                                {
                                                                                    if ((ignoreProperty != null && ignoreProperty("FormelErlauben")) || x.FormelErlauben == y.FormelErlauben)
                                                                                    {
                                                                                        if ((ignoreProperty != null && ignoreProperty("FormelWertuebernahme")) || x.FormelWertuebernahme == y.FormelWertuebernahme)
                                                                                        {
                                                                                            if ((ignoreProperty != null && ignoreProperty("FormelAnzeigenWieSum")) || x.FormelAnzeigenWieSum == y.FormelAnzeigenWieSum)
                                                                                            {
                                                                                                if ((ignoreProperty != null && ignoreProperty("WertUebernahmeKonten")) || x.WertUebernahmeKonten == y.WertUebernahmeKonten)
                                                                                                {
                                                                                                    if ((ignoreProperty != null && ignoreProperty("WertUebernahme")) || x.WertUebernahme == y.WertUebernahme)
                                                                                                    {
                                                                                                        // Uses the Id getter, so an attached object's
                                                                                                        // current Id is what gets compared.
                                                                                                        if ((ignoreProperty != null && ignoreProperty("GliederungswechselId")) || x.GliederungswechselId == y.GliederungswechselId)
                                                                                                        {
                                                                                                            if ((ignoreProperty != null && ignoreProperty("GliederungswechselWenn")) || x.GliederungswechselWenn == y.GliederungswechselWenn)
                                                                                                            {
                                                                                                                if ((ignoreProperty != null && ignoreProperty("Kapitalgroesse")) || x.Kapitalgroesse == y.Kapitalgroesse)
                                                                                                                {
                                                                                                                    if ((ignoreProperty != null && ignoreProperty("Kontenzuordnung")) || x.Kontenzuordnung == y.Kontenzuordnung)
                                                                                                                    {
                                                                                                                        if ((ignoreProperty != null && ignoreProperty("DokZwang")) || x.DokZwang == y.DokZwang)
                                                                                                                        {
                                                                                                                            if ((ignoreProperty != null && ignoreProperty("Kontenbereich")) || x.Kontenbereich == y.Kontenbereich)
                                                                                                                            {
                                                                                                                                if ((ignoreProperty != null && ignoreProperty("BMTabellen")) || x.BMTabellen == y.BMTabellen)
                                                                                                                                {
                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("Inhaltsverzeichnis")) || x.Inhaltsverzeichnis == y.Inhaltsverzeichnis)
                                                                                                                                    {
                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("SeitenwechselNachPos")) || x.SeitenwechselNachPos == y.SeitenwechselNachPos)
                                                                                                                                        {
                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("KeinBericht")) || x.KeinBericht == y.KeinBericht)
                                                                                                                                            {
                                                                                                                                                // Compared by Id alone; two different Prueffeld
                                                                                                                                                // instances with the same Id pass this level.
                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("PrueffeldId")) || x.PrueffeldId == y.PrueffeldId)
                                                                                                                                                {
                                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("PruefBMTabellen")) || x.PruefBMTabellen == y.PruefBMTabellen)
                                                                                                                                                    {
                                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("XbrlKey")) || x.XbrlKey == y.XbrlKey)
                                                                                                                                                        {
                                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("RfSichtbarkeit")) || x.RfSichtbarkeit == y.RfSichtbarkeit)
                                                                                                                                                            {
                                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("Vorzeichenwechsel")) || x.Vorzeichenwechsel == y.Vorzeichenwechsel)
                                                                                                                                                                {
                                                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("Zusatzauswertung")) || x.Zusatzauswertung == y.Zusatzauswertung)
                                                                                                                                                                    {
                                                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("Kz100Proz")) || x.Kz100Proz == y.Kz100Proz)
                                                                                                                                                                        {
                                                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("RfBranchenSichtbarkeit")) || x.RfBranchenSichtbarkeit == y.RfBranchenSichtbarkeit)
                                                                                                                                                                            {
                                                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("Infotext")) || x.Infotext == y.Infotext)
                                                                                                                                                                                {
                                                                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("BMELKennziffer")) || x.BMELKennziffer == y.BMELKennziffer)
                                                                                                                                                                                    {
                                                                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("DisconnectedProperties")) || x.DisconnectedProperties == y.DisconnectedProperties)
                                                                                                                                                                                        {
                                                                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("Leerzeilen")) || x.Leerzeilen == y.Leerzeilen)
                                                                                                                                                                                            {
                                                                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("Linien")) || x.Linien == y.Linien)
                                                                                                                                                                                                {
                                                                                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("BundesanzeigerDavonPos")) || x.BundesanzeigerDavonPos == y.BundesanzeigerDavonPos)
                                                                                                                                                                                                    {
                                                                                                                                                                                                        // A property added to the class is compared only if
                                                                                                                                                                                                        // a level with its name is added to this chain.
                                                                                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("PositionsSichtbarkeit")) || x.PositionsSichtbarkeit == y.PositionsSichtbarkeit)
                                                                                                                                                                                                        {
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

            // Reached from any level whose comparison failed and was not skipped by
            // ignoreProperty.
            return false;
        }
    }
}
