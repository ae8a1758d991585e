/*
 * Holds the data of one outline position that is valid from the date GueltigAb. This covers layout
 * values, the mutually exclusive formula and account-assignment flags, assigned accounts, report
 * layouts, check tasks, check templates, multilingual texts and XBRL keys. Add, Remove, Move and
 * Sort methods change the account list, then update the id lookup cache and the sorted list
 * caches, and then raise PropertyChanged and KontenChanged. OnPropertyChanged clears the memoized
 * ChangedDatas result and, for every property name except "Changed", the owning position's caches.
 * GetDisconnectedProperty maps property names to flag groups, GetDisconnectedPropertyValue reads a
 * group, and SetDisconnectedPropertyValue writes a group back onto another instance. The nested
 * collections keep texts per legal form and culture, and keys per e-balance version, where a
 * version without its own key falls back to a lower one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

using Vallalia.Common;
using Vallalia.ComponentModel;

using Vallalia.ApplicationServices.Infrastructure;

using Vallalia.Financials;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
	/// Stellt die Datenklasse für eine Gliederungsposition dar.
	/// </summary>
	[Serializable]
	public class GliederungPositionDaten : GliederungPosDatenBase, IComparable<GliederungPositionDaten>
    {

        #region Variablen

        /// <summary>
        /// Every account assignment, including those flagged Geloescht. Saved entries (Id not 0)
        /// stay in the list with the flag set, and RemoveKonten drops unsaved ones.
        /// Kontenzuordnungen and Konten are filtered, sorted views built from this list.
        /// </summary>
        private readonly List<GliederungKonto> konten;

        /// <summary>
        /// Lookup from KontoId to assignment, filled lazily by FindKontenzuordnung and updated by
        /// CheckKontenzuordnungCache. A failed lookup is stored as a null entry. The field is not
        /// serialized, so after deserialization it starts empty and is rebuilt on first use.
        /// </summary>
        [NonSerialized] private Dictionary<long, GliederungKonto> kontenzuordnungCache;
        /// <summary>
        /// Live assignments that have a Konto, sorted by Ordnungszahl. Null means the
        /// Kontenzuordnungen getter rebuilds it on its next read.
        /// </summary>
        [NonSerialized] private ReadOnlyCollection<GliederungKonto> kontenzuordnungenListCache;
        /// <summary>
        /// The Konto objects of Kontenzuordnungen in the same order. ClearKontenListCache can drop
        /// it separately, which UpdateKonto does after swapping a Konto reference.
        /// </summary>
        [NonSerialized] private ReadOnlyCollection<Konto> kontenListCache;

        /// <summary>
        /// Gate for RaiseKontenChanged and OnKontenChanged. The Konten branch of
        /// SetDisconnectedPropertyValue turns it off while merging accounts and raises one
        /// notification at the end. It is set to true in the constructors. As a non-serialized bool
        /// it reads false after deserialization.
        /// </summary>
        [NonSerialized] private bool raiseKontenChangedEvent;

        /// <summary>
        /// Null is read as true by RaisePropertyChangedEvent. Because this is a nullable, the null
        /// it has after deserialization still lets events through, where a plain bool would be
        /// false.
        /// </summary>
        [NonSerialized] private bool? raisePropertyChangedEvent;
        /// <summary>
        /// Memoized result of the scans in ChangedDatas, with null meaning not yet known.
        /// ClearPositionCaches resets it, and OnPropertyChanged calls ClearPositionCaches for every
        /// property change.
        /// </summary>
        [NonSerialized] private bool? cacheChangedDatas;

        #endregion Variablen

        #region Ereignisse

        /// <summary>
        /// Marking the backing field NonSerialized keeps subscribers out of the serialized graph,
        /// so a deserialized instance starts with no KontenChanged handlers.
        /// </summary>
        [field: NonSerialized]
        [Description("Das Ereignis wird ausgelöst wenn Änderungen an den Konten vorgenommen wurden")]
        public event EventHandler KontenChanged;

        #endregion Ereignisse

        #region Konstruktor

        /// <summary>
        /// Interner Konstruktor für Deserialisierung
        /// </summary>
        [Obsolete("Nur für interne Verwendung")]
        public GliederungPositionDaten()
        {
            // Every collection is created here so that no list is null. The position-based
            // constructor chains to this one, so both paths share the same defaults and event
            // subscriptions.
            konten = new List<GliederungKonto>();
            berichte = new Dictionary<GliederungBerichtTypen, GliederungBericht>();

            pruefAufgaben = new List<GliederungPruefAufgabe>();
            pruefVorlagen = new List<GliederungExternVorlage>();

            languages = new MultiLingCollection();
            // Text and key changes are forwarded as PropertyChanged "Languages" and "XbrlKeys".
            // Both pass through OnPropertyChanged, which clears the change memo and the position
            // caches.
            languages.CultureTextChanged += languages_CultureTextChanged;
            xbrlKeys = new XbrlKeyCollection();
            xbrlKeys.KeyChanged += xbrlKeys_KeyChanged;

            // Positionsdruck defaults to Endgueltig and account value transfer defaults to
            // SaldoMitEB. The Kontenzuordnung setter restores SaldoMitEB when the transfer mode is
            // None.
            Positionsdruck = GliederungPositionsdruck.Endgueltig;
            WertUebernahmeKonten = GliederungWertUebernahmeKonten.SaldoMitEB;

            // Writes the sentinel values FontSize 0, FontStyle -1 and an empty FontName. With
            // these, FontStyle, FontSizeDisplay and FontNameDisplay fall back to the outline's
            // defaults.
            UseDefaultFont = true;

            // Changed is cleared only after the defaults above are assigned, so a new instance
            // starts unchanged.
            Changed = false;
            raiseKontenChangedEvent = true;
        }

        /// <summary>
        /// After deserialization xbrlKeys can be null. In that case a collection is created, a
        /// non-empty single XbrlKey is stored as the key for version v5_1, and Changed is cleared
        /// so this conversion does not count as an edit. Finally KeyChanged is subscribed. An
        /// existing collection is left as it is.
        /// </summary>
        [OnDeserialized]
        private void OnDeSerialized(StreamingContext context)
        {
            if (xbrlKeys == null)
            {
                xbrlKeys = new XbrlKeyCollection();
                if (!string.IsNullOrEmpty(XbrlKey))
                {
                    // No handler is attached yet at this point, because the subscription follows
                    // below, so this assignment raises no PropertyChanged.
                    xbrlKeys[EBilanzVersionen.v5_1] = XbrlKey;
                    xbrlKeys.Changed = false;
                }
                xbrlKeys.KeyChanged += xbrlKeys_KeyChanged;
            }
        }

        /// <summary>
        /// Used when creating data for a position from a start date. The date is also the sort key
        /// in CompareTo. A null position throws before any field is set.
        /// </summary>
        internal GliederungPositionDaten(GliederungPosition position, DateTime gueltigAb)
            : this()
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            Position = position;
            GueltigAb = gueltigAb;

            // Changed and the account event gate are reset after Position and GueltigAb are
            // assigned, so the new instance starts unchanged with account events enabled.
            Changed = false;
            raiseKontenChangedEvent = true;
        }

        #endregion Konstruktor

        #region Properties

        /// <summary>
        /// True when this object or anything it owns has unsaved changes. The object's own Changed
        /// and the two check-list flags are tested before the memo, so they are picked up even when
        /// the memo says false.
        /// </summary>
        public bool ChangedDatas
        {
            get
            {
                if (Changed)
                {
                    return true;
                }
                // A deleted instance skips every part check and reports only its own Changed flag.
                // That result is also memoized as false.
                if (!Geloescht)
                {
                    if (ChangedPruefAufgaben)
                    {
                        cacheChangedDatas = true;
                        return true;
                    }
                    if (ChangedPruefVorlagen)
                    {
                        cacheChangedDatas = true;
                        return true;
                    }
                    // From here on the memo short-circuits the scans. A memoized false hides later
                    // changes to parts until ClearPositionCaches runs.
                    if (cacheChangedDatas.HasValue)
                    {
                        return cacheChangedDatas.Value;
                    }
                    if (Languages.Changed)
                    {
                        cacheChangedDatas = true;
                        return true;
                    }
                    if (XbrlKeys.Changed)
                    {
                        cacheChangedDatas = true;
                        return true;
                    }
                    // Scans the raw list, so a deleted assignment whose Changed flag is set also
                    // counts as a change.
                    foreach (GliederungKonto kz in konten)
                    {
                        if (kz.Changed)
                        {
                            cacheChangedDatas = true;
                            return true;
                        }
                    }
                    // BerichteAll includes reports flagged as deleted. A report counts as changed
                    // when either the report entry or its layout is changed.
                    foreach (GliederungBericht b in BerichteAll)
                    {
                        if (b.Changed || (b.Bericht != null && b.Bericht.Changed))
                        {
                            cacheChangedDatas = true;
                            return true;
                        }
                    }
                    foreach (var pa in PruefAufgaben)
                    {
                        if (pa.Changed)
                        {
                            cacheChangedDatas = true;
                            return true;
                        }
                    }
                }
                // Reached when no check found a change, or when the instance is deleted. The false
                // result is memoized too.
                cacheChangedDatas = false;
                return false;
            }
        }

        /// <summary>
        /// Plain flag that is stored only here. Because it is not serialized, it is false after
        /// deserialization.
        /// </summary>
        [NonSerialized] private bool ignoreSave;
        internal bool IgnoreSave
        {
            get { return ignoreSave; }
            set { ignoreSave = value; }
        }

        /// <summary>
        /// When the outline is linked to an archive outline (ArchivGliederungId above 0) with
        /// ArchivabgleichV2, the result depends only on whether any data version of the position
        /// has non-zero DisconnectedProperties, and the base flag is ignored. Otherwise the base
        /// flag decides. If the base flag is false, the result is true only when the outline
        /// reports ChangedForUserEdit and this data reports ChangedDatas. The setter writes only
        /// the base flag.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter)), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override bool UserEdit
        {
            get
            {
                if (Gliederung != null && Position != null && Gliederung.ArchivGliederungId > 0 && Gliederung.ArchivabgleichV2)
                {
                    foreach (var d in Position.DatenAll)
                    {
                        if (d.DisconnectedProperties != 0)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else if (base.UserEdit)
                {
                    return true;
                }

                return Gliederung != null && Gliederung.ChangedForUserEdit && ChangedDatas;
            }
            set
            {
                base.UserEdit = value;
            }
        }

        /// <summary>
        /// Reached through Position, so it needs a position. Many members here depend on it, such
        /// as AddKonten, CreateBericht, the font fallbacks and SetKontenAuswertungsdatum.
        /// </summary>
        public Gliederung Gliederung
        {
            get { return Position.Gliederung; }
        }

        /// <summary>
        /// Position, Prueffeld, Gliederungswechsel and DisconnectedProperties expose base members
        /// under their concrete types by casting in both directions.
        /// </summary>
        public virtual GliederungPosition Position
        {
            get { return (GliederungPosition)base.Position; }
            set { base.Position = value; }
        }

        public virtual Prueffeld Prueffeld
        {
            get { return (Prueffeld)base.Prueffeld; }
            set { base.Prueffeld = value; }
        }

        /// <summary>
        /// The base keeps the flags as a long. This property casts them to the flags enum, and
        /// UserEdit compares the raw value with 0.
        /// </summary>
        public virtual DisconnectedGliederungPositiondatenProperties DisconnectedProperties
        {
            get { return (DisconnectedGliederungPositiondatenProperties)base.DisconnectedProperties; }
            set { base.DisconnectedProperties = (long)value; }
        }

        /// <summary>
        /// A stored SummeGuV is reported as a different type for some positions. If the position
        /// has a non-zero VbId and number 9999800, the getter returns SummeGuVFehlbetrag. For
        /// number 9999900 it returns SummeGuVUeberschuss. Every other combination returns the
        /// stored value. The setter stores what it is given, so reading back can return the mapped
        /// type instead.
        /// </summary>
        public override GliederungPositionstyp Positionstyp
        {
            get
            {
                if (base.Positionstyp == GliederungPositionstyp.SummeGuV)
                {
                    if (Position != null && Position.VbId != 0)
                    {
                        // Example: stored SummeGuV with VbId 5 and number 9999800 reads as
                        // SummeGuVFehlbetrag. With VbId 0 the same position reads as SummeGuV.
                        // IsText, RfSichtbarkeitEditable and the other type checks all see the
                        // mapped value.
                        if (Position.Nummer == 9999800)
                        {
                            return GliederungPositionstyp.SummeGuVFehlbetrag;
                        }
                        if (Position.Nummer == 9999900)
                        {
                            return GliederungPositionstyp.SummeGuVUeberschuss;
                        }
                    }
                }
                return base.Positionstyp;
            }
            set
            {
                base.Positionstyp = value;
            }
        }

        /// <summary>
        /// Set from outside and from SetDisconnectedPropertyValue to suppress KontenChanged during
        /// bulk changes. Callers restore the previous value themselves.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool RaiseKontenChangedEvent
        {
            get
            {
                return raiseKontenChangedEvent;
            }
            set
            {
                raiseKontenChangedEvent = value;
            }
        }

        /// <summary>
        /// When never set, this reads as true. The FormelErlauben and Kontenzuordnung setters
        /// switch it off temporarily. While it is off, OnPropertyChanged still clears caches but
        /// raises nothing.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool RaisePropertyChangedEvent
        {
            get
            {
                return raisePropertyChangedEvent ?? true;
            }
            set
            {
                raisePropertyChangedEvent = value;
            }
        }

        /// <summary>
        /// Reads the mapped Positionstyp, so only Textzeile counts as text.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsText
        {
            get
            {
                return (Positionstyp == GliederungPositionstyp.Textzeile);
            }
        }

        /// <summary>
        /// True for the three heading types and for None; every other type returns false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsEnhancedWerteAllowed
        {
            get
            {
                switch (Positionstyp)
                {
                    case GliederungPositionstyp.UeberschriftHell:
                    case GliederungPositionstyp.UeberschriftDunkel:
                    case GliederungPositionstyp.UeberschriftDunkelFett:
                    case GliederungPositionstyp.None:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only the type None allows a formula. FormelErlaubenInternal combines this with the
        /// stored flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsFormelAllowed
        {
            get
            {
                return Positionstyp == GliederungPositionstyp.None;
            }
        }

        /// <summary>
        /// Accounts are allowed for None and Kontenneutral. None is therefore the only type that
        /// allows both a formula and accounts.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsKontenAllowed
        {
            get
            {
                return Positionstyp == GliederungPositionstyp.None || Positionstyp == GliederungPositionstyp.Kontenneutral;
            }
        }

        /// <summary>
        /// The inverse of KeinBericht. Setting it goes through the KeinBericht setter, which also
        /// raises "IsBerichtsposition".
        /// </summary>
        public bool IsBerichtsposition
        {
            get
            {
                return !KeinBericht;
            }
            set
            {
                KeinBericht = !value;
            }
        }

        public override bool KeinBericht
        {
            get
            {
                return base.KeinBericht;
            }
            set
            {
                base.KeinBericht = value;
                // The inverse property has no backing field of its own, so its change notification
                // is raised here, after the base value is stored.
                OnPropertyChanged(new PropertyChangedEventArgs("IsBerichtsposition"));
            }
        }

        public virtual GliederungPosition Gliederungswechsel
        {
            get { return (GliederungPosition)base.Gliederungswechsel; }
            set { base.Gliederungswechsel = value; }
        }

        /// <summary>
        /// A formula and an account assignment exclude each other. The getter is true only when the
        /// stored flag is set, the type allows formulas, and the account assignment is not
        /// effectively on. Example: type None with both stored flags true makes both FormelErlauben
        /// and Kontenzuordnung read false. Setting true here also switches Kontenzuordnung off, and
        /// setting false leaves it alone.
        /// </summary>
        public override bool FormelErlauben
        {
            get
            {
                return FormelErlaubenInternal && !KontenzuordnungInternal;
            }
            set
            {
                bool raisePropertyChanged = RaisePropertyChangedEvent;
                // Despite its name, this holds whether the stored flag is about to change.
                // FormelErlauben is reported afterwards only in that case.
                bool prevFormelErlauben = base.FormelErlauben != value;
                // The effective account flag before the change. Kontenzuordnung is reported only
                // if it was on and enabling the formula switches it off.
                bool prevKontenzuordnung = Kontenzuordnung;
                // Silences the notifications raised by the base setter and by the nested
                // Kontenzuordnung setter, so each name is reported at most once below.
                RaisePropertyChangedEvent = false;
                try
                {
                    base.FormelErlauben = value;
                    if (value)
                    {
                        Kontenzuordnung = false;
                    }
                }
                finally
                {
                    // Runs even if a setter throws. It restores the caller's setting and only then
                    // raises the deferred notifications, and only if notifications are enabled. An
                    // unset value is written back as true.
                    RaisePropertyChangedEvent = raisePropertyChanged;
                    if (prevFormelErlauben && RaisePropertyChangedEvent)
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs("FormelErlauben"));
                    }
                    if (value && prevKontenzuordnung && RaisePropertyChangedEvent)
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs("Kontenzuordnung"));
                    }
                }
            }
        }

        /// <summary>
        /// The stored formula flag, masked by the type. FormelErlauben and Kontenzuordnung both
        /// read it to resolve the conflict between them.
        /// </summary>
        private bool FormelErlaubenInternal
        {
            get { return base.FormelErlauben && IsFormelAllowed; }
        }

        /// <summary>
        /// Mirrors FormelErlauben. The getter is true only when the stored flag is set, the type
        /// allows accounts (None or Kontenneutral), and no formula is effectively enabled. Example:
        /// type Kontenneutral never allows a formula, so the stored account flag is returned as is.
        /// Enabling switches the formula off.
        /// </summary>
        public override bool Kontenzuordnung
        {
            get
            {
                return KontenzuordnungInternal && !FormelErlaubenInternal;
            }
            set
            {
                bool raisePropertyChanged = RaisePropertyChangedEvent;
                // Holds whether the stored flag changes, not a previous value. Kontenzuordnung is
                // reported only when it does.
                bool prevKontenzuordnung = base.Kontenzuordnung != value;
                // The effective formula flag before the change, used to report FormelErlauben once
                // if it gets switched off.
                bool prevFormelErlauben = FormelErlauben;
                RaisePropertyChangedEvent = false;
                try
                {
                    base.Kontenzuordnung = value;
                    if (value)
                    {
                        FormelErlauben = false;
                        // Outside initialization, and only when a position is set, enabling
                        // accounts with the transfer mode None sets it to SaldoMitEB. During
                        // loading the stored transfer mode is kept unchanged.
                        if (!Initializing && WertUebernahmeKonten == GliederungWertUebernahmeKonten.None && Position != null)
                        {
                            WertUebernahmeKonten = GliederungWertUebernahmeKonten.SaldoMitEB;
                        }
                    }
                }
                finally
                {
                    RaisePropertyChangedEvent = raisePropertyChanged;
                    if (prevKontenzuordnung && RaisePropertyChangedEvent)
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs("Kontenzuordnung"));
                    }
                    if (value && prevFormelErlauben && RaisePropertyChangedEvent)
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs("FormelErlauben"));
                    }
                }
            }
        }

        /// <summary>
        /// The stored account flag, masked by the type. It is used by both FormelErlauben and
        /// Kontenzuordnung.
        /// </summary>
        private bool KontenzuordnungInternal
        {
            get { return base.Kontenzuordnung && IsKontenAllowed; }
        }

        /// <summary>
        /// True only when the stored style is negative, the stored size is not positive and the
        /// name is empty. Example: a stored style of 0 is a real style, so the default font no
        /// longer applies. Setting true writes the sentinels, and setting false changes nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool UseDefaultFont
        {
            get
            {
                if (base.FontStyle >= 0 || base.FontSize > 0)
                {
                    return false;
                }
                return String.IsNullOrEmpty(base.FontName);
            }
            set
            {
                if (value)
                {
                    base.FontSize = 0;
                    base.FontStyle = -1;
                    base.FontName = String.Empty;
                }
            }
        }

        /// <summary>
        /// A negative stored style means the outline's FontStyleDefault applies. Any style assigned
        /// is stored as its integer value and is at least 0, which makes UseDefaultFont read false.
        /// </summary>
        public virtual FontStyle FontStyle
        {
            get
            {
                if (base.FontStyle < 0)
                {
                    return Gliederung.FontStyleDefault;
                }
                return (FontStyle)base.FontStyle;
            }
            set
            {
                base.FontStyle = (int)value;
            }
        }

        /// <summary>
        /// The position's own size is used when it is above 0; otherwise the outline's display size
        /// applies. Example: FontSize 0 returns the outline's size, and 11 returns 11.
        /// </summary>
        public float FontSizeDisplay
        {
            get
            {
                if (FontSize > 0)
                {
                    return (float)FontSize;
                }
                return Gliederung.FontSizeDisplay;
            }
        }

        /// <summary>
        /// An empty or null own name falls back to the outline's display font name.
        /// </summary>
        public string FontNameDisplay
        {
            get
            {
                if (String.IsNullOrEmpty(FontName))
                {
                    return Gliederung.FontNameDisplay;
                }
                return FontName;
            }
        }

        /// <summary>
        /// Comma-separated integer values of Rechtsformen. For types where RfSichtbarkeitEditable
        /// is false, the getter returns an empty string and the setter ignores writes. A write that
        /// changes the value drops the parsed list so that it is rebuilt.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override string RfSichtbarkeit
        {
            get
            {
                if (!RfSichtbarkeitEditable)
                {
                    return String.Empty;
                }
                return base.RfSichtbarkeit;
            }
            set
            {
                if (RfSichtbarkeitEditable && base.RfSichtbarkeit != value)
                {
                    base.RfSichtbarkeit = value;
                    // Forces RfSichtbarkeitList to parse the new string on its next read.
                    rfSichtbarkeitenReadOnly = null;
                }
            }
        }

        /// <summary>
        /// Parsed form of RfSichtbarkeit. Null means it is rebuilt on the next read of
        /// RfSichtbarkeitList.
        /// </summary>
        [NonSerialized] private ReadOnlyCollection<Rechtsformen> rfSichtbarkeitenReadOnly;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ReadOnlyCollection<Rechtsformen> RfSichtbarkeitList
        {
            // Parses the string once and caches a read-only list. An empty or non-editable value
            // gives an empty list.
            get
            {
                if (rfSichtbarkeitenReadOnly == null)
                {
                    List<Rechtsformen> rfs = new List<Rechtsformen>();
                    if (!String.IsNullOrEmpty(RfSichtbarkeit))
                    {
                        // Empty segments are dropped and each remaining segment is trimmed.
                        // Example: " 3, 3,x,,5" yields 3 and 5, provided both are defined members
                        // other than Undefiniert and Custom. The text "x" and the second 3 are
                        // skipped.
                        string[] rfStr = RfSichtbarkeit.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string str in rfStr)
                        {
                            int rf;
                            // Only integers that are defined Rechtsformen values are accepted.
                            // Undefiniert and Custom are then filtered out below, and repeated
                            // values are kept once.
                            if (Int32.TryParse(str.Trim(), out rf) && Enum.IsDefined(typeof(Rechtsformen), rf))
                            {
                                Rechtsformen rechtsform = (Rechtsformen)rf;
                                switch (rechtsform)
                                {
                                    case Rechtsformen.Undefiniert:
                                    case Rechtsformen.Custom:
                                        break;

                                    default:
                                        if (!rfs.Contains(rechtsform))
                                        {
                                            rfs.Add(rechtsform);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    rfSichtbarkeitenReadOnly = rfs.AsReadOnly();
                }
                return rfSichtbarkeitenReadOnly;
            }
        }

        /// <summary>
        /// Converts the legal forms to their integer values and chains them with Strings.AppendText
        /// using a comma. The result is stored through RfSichtbarkeit, which also clears the parsed
        /// list. Null input throws even when the field is not editable. An empty sequence stores an
        /// empty string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRfSichtbarkeit(IEnumerable<Rechtsformen> rechtsformenVisibility)
        {
            if (rechtsformenVisibility == null)
            {
                throw new ArgumentNullException("rechtsformenVisibility");
            }
            // For non-editable types nothing is written, and the call returns quietly without an
            // error.
            if (!RfSichtbarkeitEditable)
            {
                return;
            }
            string rfSichtbarkeit = string.Empty;
            foreach (var rf in rechtsformenVisibility)
            {
                rfSichtbarkeit = Strings.AppendText(rfSichtbarkeit, ",") + (int)rf;
            }
            RfSichtbarkeit = rfSichtbarkeit;
        }

        /// <summary>
        /// False for the heading types, both mapped GuV sum types, SummeBlattSeite, Textzeile and
        /// Kontenneutral. Because it reads the mapped Positionstyp, a stored SummeGuV is editable
        /// unless it maps to Fehlbetrag or Ueberschuss.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool RfSichtbarkeitEditable
        {
            get
            {
                switch (Positionstyp)
                {
                    case GliederungPositionstyp.UeberschriftHell:
                    case GliederungPositionstyp.UeberschriftDunkel:
                    case GliederungPositionstyp.UeberschriftDunkelFett:
                    case GliederungPositionstyp.SummeGuVFehlbetrag:
                    case GliederungPositionstyp.SummeGuVUeberschuss:
                    case GliederungPositionstyp.SummeBlattSeite:
                    case GliederungPositionstyp.Textzeile:
                    case GliederungPositionstyp.Kontenneutral:
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Created in the constructor and never replaced. Texts are changed only through its
        /// indexers, which raise CultureTextChanged.
        /// </summary>
        private readonly MultiLingCollection languages;

        public MultiLingCollection Languages
        {
            get { return languages; }
        }

        /// <summary>
        /// Turns a text change anywhere in the collection into a "Languages" notification.
        /// GetDisconnectedProperty maps that name to RfMultiLing.
        /// </summary>
        private void languages_CultureTextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Languages"));
        }

        /// <summary>
        /// Passes through to the base. After deserialization, OnDeSerialized copies this single key
        /// into XbrlKeys when that collection is missing.
        /// </summary>
        public override string XbrlKey
        {
            get
            {
                return base.XbrlKey;
            }
            set
            {
                base.XbrlKey = value;
            }
        }

        /// <summary>
        /// Not readonly because OnDeSerialized may have to create it after deserialization.
        /// </summary>
        private XbrlKeyCollection xbrlKeys;

        public XbrlKeyCollection XbrlKeys
        {
            get { return xbrlKeys; }
        }

        /// <summary>
        /// Reports key changes as "XbrlKeys", which GetDisconnectedProperty maps to the XbrlKey
        /// flag.
        /// </summary>
        private void xbrlKeys_KeyChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("XbrlKeys"));
        }

        /// <summary>
        /// Parses the BMTabellen definition string on every call; the result is not cached.
        /// </summary>
        public List<GliederungBmTabelle> GetBmTabellenList()
        {
            return GliederungBmTabelle.ParseDefinition(BMTabellen);
        }

        /// <summary>
        /// Same parsing for PruefBMTabellen, also without caching.
        /// </summary>
        public List<GliederungBmTabelle> GetPruefBmTabellenList()
        {
            return GliederungBmTabelle.ParseDefinition(PruefBMTabellen);
        }
        #endregion Properties

        #region geerbte Methoden

        /// <summary>
        /// Cache clearing runs even while notifications are suppressed. For "Changed" only the
        /// ChangedDatas memo is reset. For any other name the owning position's caches are cleared
        /// as well.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            ClearPositionCaches(String.Equals(e.PropertyName, "Changed"));
            if (RaisePropertyChangedEvent)
            {
                base.OnPropertyChanged(e);

                // Derived names are raised only after the original notification and only while
                // notifications are enabled.
                CheckPropertyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// Raises notifications for properties that are computed from the changed one. It calls the
        /// base directly, so these names neither clear caches again nor come back through this
        /// method. Names are compared ignoring case.
        /// </summary>
        private void CheckPropertyChanged(string propertyName)
        {
            // A type change can change IsText, IsFormelAllowed, IsEnhancedWerteAllowed and
            // IsKontenAllowed at the same time, so all four are reported.
            if (String.Equals("Positionstyp", propertyName, StringComparison.OrdinalIgnoreCase))
            {
                base.OnPropertyChanged(new PropertyChangedEventArgs("IsText"));
                base.OnPropertyChanged(new PropertyChangedEventArgs("IsFormelAllowed"));
                base.OnPropertyChanged(new PropertyChangedEventArgs("IsEnhancedWerteAllowed"));
                base.OnPropertyChanged(new PropertyChangedEventArgs("IsKontenAllowed"));
            }
            else if (String.Equals("GliederungZuordnung", propertyName, StringComparison.OrdinalIgnoreCase))
            {
                base.OnPropertyChanged(new PropertyChangedEventArgs("IsGliederungswechselAllowed"));
            }
            else if (String.Equals("FormelErlauben", propertyName, StringComparison.OrdinalIgnoreCase))
            {
                base.OnPropertyChanged(new PropertyChangedEventArgs("IsFormelAllowed"));
            }
            else if (String.Equals("Kontenzuordnung", propertyName, StringComparison.OrdinalIgnoreCase))
            {
                base.OnPropertyChanged(new PropertyChangedEventArgs("IsKontenAllowed"));
            }
        }
        #endregion geerbte Methoden

        #region Konten

        /// <summary>
        /// When the gate is open, raises "Konten" through OnPropertyChanged, which clears the
        /// caches, and then raises KontenChanged. Account changes here end with this call once
        /// their lists are consistent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RaiseKontenChanged()
        {
            if (RaiseKontenChangedEvent)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Konten"));
                OnKontenChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Checks the gate again, so a direct call or an override is also silenced while a bulk
        /// merge is running.
        /// </summary>
        protected virtual void OnKontenChanged(EventArgs e)
        {
            if (RaiseKontenChangedEvent && KontenChanged != null)
            {
                KontenChanged(this, e);
            }
        }
        #endregion Konten

        #region Caches

        /// <summary>
        /// With true, only the ChangedDatas memo is reset. With false, the owning position's caches
        /// are also cleared, except during initialization or without a position. The account list
        /// caches are handled separately by ClearKontenListCache.
        /// </summary>
        internal void ClearPositionCaches(bool onlyCacheChangedDatas)
        {
            if (onlyCacheChangedDatas)
            {
                cacheChangedDatas = null;
                return;
            }

            cacheChangedDatas = null;
            // Skipped while initializing, so bulk loading does not clear the position caches for
            // every property it sets.
            if (!Initializing && Position != null)
            {
                Position.ClearPositionCaches();
            }
        }

        #endregion Caches

        #region Validatoren

        /// <summary>
        /// Reads Linien in the form "before;after". Both outputs start as Keine and are assigned
        /// only after both parts parse. Example: "1;2" gives 1 and 2. "1;2;3", "1;x" and an empty
        /// string all give Keine for both. Parsed values are not checked against the enum.
        /// </summary>
        public void GetLinien(out GliederungPositionsLinien linieVor, out GliederungPositionsLinien linieNach)
        {
            linieVor = GliederungPositionsLinien.Keine;
            linieNach = GliederungPositionsLinien.Keine;
            if (String.IsNullOrEmpty(Linien))
            {
                return;
            }
            // The string must have exactly two parts separated by a semicolon.
            string[] items = Linien.Split(new char[] { ';' });
            if (items.Length != 2)
            {
                return;
            }
            int vor, nach;
            if (!int.TryParse(items[0].Trim(), out vor))
            {
                return;
            }
            if (!int.TryParse(items[1].Trim(), out nach))
            {
                return;
            }

            // Both values are cast only after both parts have parsed, so one bad part never leaves
            // a half-set result.
            linieVor = (GliederungPositionsLinien)vor;
            linieNach = (GliederungPositionsLinien)nach;
        }

        /// <summary>
        /// Writes the integer values in the "before;after" form that GetLinien reads.
        /// </summary>
        public void SetLinien(GliederungPositionsLinien linieVor, GliederungPositionsLinien linieNach)
        {
            Linien = (int)linieVor + ";" + (int)linieNach;
        }

        /// <summary>
        /// Same parsing as GetLinien with 0 as the default for both. Example: "2; 1" gives 2 and 1
        /// because parts are trimmed. Negative numbers are accepted as they are.
        /// </summary>
        public void GetLeerzeilen(out int zeilenVor, out int zeilenNach)
        {
            zeilenVor = 0;
            zeilenNach = 0;
            if (String.IsNullOrEmpty(Leerzeilen))
            {
                return;
            }
            string[] items = Leerzeilen.Split(new char[] { ';' });
            if (items.Length != 2)
            {
                return;
            }
            int vor, nach;
            if (!int.TryParse(items[0].Trim(), out vor))
            {
                return;
            }
            if (!int.TryParse(items[1].Trim(), out nach))
            {
                return;
            }

            zeilenVor = vor;
            zeilenNach = nach;
        }

        /// <summary>
        /// Example: SetLeerzeilen(1, 2) stores "1;2". No range check is applied.
        /// </summary>
        public void SetLeerzeilen(int zeilenVor, int zeilenNach)
        {
            Leerzeilen = zeilenVor + ";" + zeilenNach;
        }

        /// <summary>
        /// Drops the sorted assignment list, the Konto list, or both. The id lookup cache is
        /// maintained separately through CheckKontenzuordnungCache.
        /// </summary>
        private void ClearKontenListCache(bool clearListKontenzuordnungen, bool clearListKonten)
        {
            if (clearListKontenzuordnungen)
            {
                kontenzuordnungenListCache = null;
            }
            if (clearListKonten)
            {
                kontenListCache = null;
            }
        }
        #endregion Validatoren

        #region Konten

        /// <summary>
        /// Replaces the assignments when loading, without raising events and without renumbering
        /// Ordnungszahl. The collection is enumerated twice, once to fill the list and once to fill
        /// the cache. When two entries share a KontoId, the later one ends up in the cache.
        /// </summary>
        [Obsolete("Nur für interne Verwendung")]
        internal void SetKonten(IEnumerable<GliederungKonto> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            konten.Clear();
            konten.AddRange(collection);
            ClearKontenListCache(true, true);

            // Rebuilt from scratch, so null entries left over from earlier failed lookups are
            // gone.
            kontenzuordnungCache = null;
            foreach (GliederungKonto gk in collection)
            {
                CheckKontenzuordnungCache(gk, false);
            }
        }

        /// <summary>
        /// The Konto objects of the live, sorted assignments. Entries added by id only have no
        /// Konto and are not included. After renumbering, an index here equals the assignment's
        /// Ordnungszahl.
        /// </summary>
        public ReadOnlyCollection<Konto> Konten
        {
            get
            {
                if (kontenListCache == null)
                {
                    // This local list shadows the field of the same name. It is built from
                    // Kontenzuordnungen, which has already filtered and sorted the entries.
                    List<Konto> konten = new List<Konto>();
                    foreach (GliederungKonto gk in Kontenzuordnungen)
                    {
                        if (!gk.Geloescht && gk.Konto != null)
                        {
                            konten.Add(gk.Konto);
                        }
                    }
                    kontenListCache = konten.AsReadOnly();
                }
                return kontenListCache;
            }
        }

        /// <summary>
        /// Wraps the live list in a new read-only view on each call. The view includes deleted and
        /// id-only entries in insertion order and reflects later changes to the list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public ReadOnlyCollection<GliederungKonto> KontenzuordnungenAll
        {
            get { return konten.AsReadOnly(); }
        }

        /// <summary>
        /// Keeps only entries that are not deleted and have a Konto, then sorts them by
        /// Ordnungszahl.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public ReadOnlyCollection<GliederungKonto> Kontenzuordnungen
        {
            get
            {
                if (kontenzuordnungenListCache == null)
                {
                    List<GliederungKonto> listGk = konten.FindAll((item) => !item.Geloescht && item.Konto != null);
                    // List.Sort is not stable, so entries with equal ordinals can come out in
                    // either order. The renumbering in RemoveKonten, MoveKonto and SortKonten
                    // keeps the ordinals distinct.
                    listGk.Sort((x, y) => x.Ordnungszahl.CompareTo(y.Ordnungszahl));
                    kontenzuordnungenListCache = listGk.AsReadOnly();
                }
                return kontenzuordnungenListCache;
            }
        }

        /// <summary>
        /// Gibt an ob Wechselkonten bezogen sind.
        /// </summary>
        [Browsable(false)]
        public bool HasWechselkonten
        {
            // Reads the masked Kontenzuordnung, so a position whose type or formula blocks
            // accounts reports false even if its assignments carry switch links.
            get
            {
                if (!Kontenzuordnung)
                {
                    return false;
                }
                foreach (GliederungKonto gk in Kontenzuordnungen)
                {
                    if (gk.Wechselkonto)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Delegates with the account's own Id, so a Konto with Id 0 or less is rejected there.
        /// </summary>
        public bool AddKonto(Konto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            return AddKonto(konto, konto.Id);
        }

        /// <summary>
        /// The Konto may be null, which adds an assignment known only by its id. The id must be
        /// positive and, when a Konto is given, must equal its Id.
        /// </summary>
        public bool AddKonto(Konto konto, long kontoId)
        {
            if (kontoId <= 0)
            {
                throw new ArgumentException("Ungültige Konto-Id.", "kontoId");
            }
            if (konto != null && konto.Id != kontoId)
            {
                throw new ArgumentException("Die angegebene Konten-Id stimmt nicht mit der Id des angegebenen Kontos überein.", "konto");
            }
            // Wraps the single account in a dictionary so that numbering, revival and events all
            // follow the bulk path.
            Dictionary<long, Konto> collection = new Dictionary<long, Konto>() { { kontoId, konto } };
            return AddKonten(collection);
        }

        /// <summary>
        /// Adds accounts keyed by id and returns whether anything changed. All keys are checked
        /// first, so one invalid entry throws before the list is touched. New or revived entries
        /// are numbered consecutively after the highest live ordinal, in the dictionary's
        /// enumeration order. Example: live ordinals 0, 1 and 2 plus two new ids give 3 and 4. An
        /// empty list starts at 0. Entries that are already live are skipped without any change.
        /// </summary>
        public bool AddKonten(Dictionary<long, Konto> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            // A null value is allowed, but a non-null Konto must carry the Id it is keyed under.
            foreach (long tmpId in collection.Keys)
            {
                if (tmpId <= 0)
                {
                    throw new ArgumentException("Ungültige Konto-Id.");
                }
                if (collection[tmpId] != null && collection[tmpId].Id != tmpId)
                {
                    throw new ArgumentException("Die angegebene Konto-Id stimmt nicht mit der Id des angegebenen Kontos überein.");
                }
            }

            // höchstes Ordnungs-Nr. ermitteln
            int ordnungszahl = -1;
            // Only live entries with a Konto count. Id-only entries do not raise the start value.
            foreach (GliederungKonto gk in konten)
            {
                if (!gk.Geloescht && gk.Konto != null)
                {
                    if (ordnungszahl < gk.Ordnungszahl)
                    {
                        ordnungszahl = gk.Ordnungszahl;
                    }
                }
            }
            ordnungszahl++;

            bool bChanged = false;
            foreach (long kontoId in collection.Keys)
            {
                Konto tmpKonto = collection[kontoId];
                // Deleted entries are searched as well, so a saved assignment that was removed
                // earlier is revived instead of being added a second time.
                GliederungKonto gk = FindKontenzuordnung(kontoId, false);
                if (gk == null)
                {
                    // neu
                    gk = new GliederungKonto
                    {
                        Gliederung = Gliederung,
                        PosDaten = this
                    };
                    // Without a Konto only KontoId is set. Such an entry stays out of
                    // Kontenzuordnungen and Konten but is found by FindKontenzuordnung and
                    // ContainsKonto.
                    if (tmpKonto != null)
                    {
                        gk.Konto = tmpKonto;
                    }
                    else
                    {
                        gk.KontoId = kontoId;
                    }
                    konten.Add(gk);
                }
                else
                {
                    // vorhanden
                    if (!gk.Geloescht)
                    {
                        // Already live, so its ordinal and switch link stay as they are and it
                        // does not count as a change.
                        continue;
                    }

                    // A revived entry is treated like a new one below: it moves to the end and
                    // loses any switch link.
                    gk.Geloescht = false;
                }

                // Ordnungszahl auf Ende setzen
                gk.Ordnungszahl = ordnungszahl;
                // Any former switch-account link is cleared. SetDisconnectedPropertyValue sets
                // links again after adding.
                gk.Wechselkonto = false;
                gk.WechselkontoPos = null;
                // Registers the entry under its KontoId, which replaces a null cached by the
                // lookup just above.
                CheckKontenzuordnungCache(gk, false);

                ordnungszahl++;

                bChanged = true;
            }
            if (bChanged)
            {
                ClearKontenListCache(true, true);
                // Stamps the outline's evaluation date on every Sachkonto assigned here before
                // listeners are notified.
                SetKontenAuswertungsdatum();
                RaiseKontenChanged();
            }
            return bChanged;
        }

        /// <summary>
        /// Wraps the single account in an array and reports whether it was live and got removed.
        /// </summary>
        public bool RemoveKonto(Konto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }

            return RemoveKonten(new Konto[] { konto });
        }

        public bool RemoveKonten(IEnumerable<Konto> collection)
        {
            return RemoveKonten(collection, false);
        }

        /// <summary>
        /// Collects the account ids and delegates. The optional flag decides whether partner switch
        /// links are cleared as well.
        /// </summary>
        public bool RemoveKonten(IEnumerable<Konto> collection, bool removeWechselbezug)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            List<long> list = new List<long>();
            foreach (Konto konto in collection)
            {
                list.Add(konto.Id);
            }
            return RemoveKonten(list, removeWechselbezug);
        }

        /// <summary>
        /// Flags each live matching assignment as deleted and removes it from the list if it was
        /// never saved. With removeWechselbezug, the partner entry's switch link is cleared too.
        /// Then the remaining visible entries are renumbered from 0. Example: ordinals 0 to 3 with
        /// the entry at 1 removed leave 0, 1 and 2. Unknown or already deleted ids are ignored.
        /// </summary>
        public bool RemoveKonten(IEnumerable<long> collection, bool removeWechselbezug)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            bool bChanged = false;
            foreach (long kontoId in collection)
            {
                GliederungKonto gk = FindKontenzuordnung(kontoId, false);
                if (gk != null && !gk.Geloescht)
                {
                    // Wechselbezüge löschen
                    gk.Geloescht = true;
                    // The partner is looked up on the switch position's data valid from this
                    // instance's GueltigAb, and only a live partner assignment is unlinked.
                    if (removeWechselbezug && gk.Wechselkonto && gk.WechselkontoPos != null)
                    {
                        GliederungPositionDaten posDaten = gk.WechselkontoPos.FindDaten(GueltigAb);
                        if (posDaten != null)
                        {
                            GliederungKonto gkWechsel = posDaten.FindKontenzuordnung(kontoId, true);
                            if (gkWechsel != null)
                            {
                                gkWechsel.Wechselkonto = false;
                                gkWechsel.WechselkontoPos = null;
                            }
                        }
                    }
                    // Saved entries stay in the list with the deleted flag so the deletion can be
                    // persisted. Unsaved ones leave no trace.
                    if (gk.Id == 0)
                    {
                        konten.Remove(gk);
                    }
                    // Drops the cache entry. The next lookup scans the list again and finds the
                    // flagged entry if it was kept.
                    CheckKontenzuordnungCache(gk, true);
                    bChanged = true;
                }
            }
            if (bChanged)
            {
                // The first clear makes Kontenzuordnungen leave out the removed entries before
                // renumbering. The second clear rebuilds both lists after the ordinals are
                // rewritten.
                ClearKontenListCache(true, true);
                // Only visible entries are renumbered. Id-only entries keep their old ordinal.
                IList<GliederungKonto> gks = Kontenzuordnungen;
                for (int i = 0; i < gks.Count; i++)
                {
                    gks[i].Ordnungszahl = i;
                }
                ClearKontenListCache(true, true);
                RaiseKontenChanged();
            }
            return bChanged;
        }

        /// <summary>
        /// Uses the account's Id, so a Konto with Id 0 or less throws an ArgumentException.
        /// </summary>
        public bool ContainsKonto(Konto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            return ContainsKonto(konto.Id);
        }

        /// <summary>
        /// True for any live assignment, including id-only entries without a Konto. Those entries
        /// are missing from Konten, so IndexOfKonto returns -1 for them.
        /// </summary>
        public bool ContainsKonto(long kontoId)
        {
            if (kontoId <= 0)
            {
                throw new ArgumentException("Kein gültiges Konto angegeben.", "kontoId");
            }
            GliederungKonto gk = FindKontenzuordnung(kontoId, false);
            return (gk != null && !gk.Geloescht);
        }

        /// <summary>
        /// Swaps the account with its neighbour in Kontenzuordnungen and returns false at either
        /// end. The ordinal is used directly as an index, which relies on ordinals running from 0
        /// without gaps as the renumbering keeps them. Example: moving ordinal 2 up makes it 1, and
        /// the previous ordinal 1 becomes 2.
        /// </summary>
        public bool MoveKonto(Konto konto, bool up)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            IList<GliederungKonto> gks = Kontenzuordnungen;
            GliederungKonto gk = FindKontenzuordnung(konto.Id, false);

            // The first entry cannot move up and the last one cannot move down. Either case
            // returns false without raising events.
            if (up && gk.Ordnungszahl - 1 < 0)
            {
                return false;
            }
            if (!up && gk.Ordnungszahl + 1 >= gks.Count)
            {
                return false;
            }

            // The step is -1 for up and +1 for down. The neighbour is read from the sorted list
            // before either ordinal changes.
            int index = up ? -1 : 1;
            GliederungKonto gk2 = gks[gk.Ordnungszahl + index];
            gk.Ordnungszahl += index;
            gk2.Ordnungszahl -= index;

            ClearKontenListCache(true, true);
            RaiseKontenChanged();
            return true;
        }

        /// <summary>
        /// Linear search in Konten. Returns -1 for accounts that are not assigned, deleted, or
        /// assigned by id only.
        /// </summary>
        public int IndexOfKonto(long kontoId)
        {
            if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder negative Konten-Id angegeben.", "kontoId");
            }
            IList<Konto> konten = Konten;
            for (int index = 0; index < konten.Count; index++)
            {
                if (konten[index].Id == kontoId)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Moves the account to the given index among the visible accounts and renumbers all of
        /// them from 0. Valid indices run from 0 to Count, and an index at or beyond the shortened
        /// list appends. Example: with A, B and C, moving A to 2 gives B, C, A, and moving A to 1
        /// gives B, A, C.
        /// </summary>
        public void MoveKonto(Konto konto, int index)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            // The range check comes before the membership check, so an out-of-range index is
            // reported even for an account that is not assigned.
            if (index < 0 || index > Konten.Count)
            {
                throw new IndexOutOfRangeException("Der Index befindet sich außerhalb des gültigen Bereiches.");
            }
            List<Konto> tmpKonten = new List<Konto>(Konten);
            if (IndexOfKonto(konto.Id) < 0)
            {
                throw new ArgumentException("Das angegebene Konto ist in der Gliederung nicht enthalten.");
            }
            int newIndex = index;
            // The account is removed before inserting, so the index refers to the list without it.
            tmpKonten.Remove(konto);

            if (newIndex >= tmpKonten.Count)
            {
                tmpKonten.Add(konto);
            }
            else
            {
                tmpKonten.Insert(newIndex, konto);
            }
            // Starting at -1 makes the pre-increment assign 0 to the first account.
            int i = -1;
            foreach (Konto k in tmpKonten)
            {
                FindKontenzuordnung(k.Id, false).Ordnungszahl = ++i;
            }
            ClearKontenListCache(true, true);
            RaiseKontenChanged();
        }

        /// <summary>
        /// Orders the visible accounts by Nummer and renumbers them from 0. Id-only entries are not
        /// included.
        /// </summary>
        public void SortKonten()
        {
            List<Konto> tmpKonten = new List<Konto>(Konten);

            // Compares Nummer with its own CompareTo, so the order follows that type's comparison.
            tmpKonten.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));

            int i = -1;
            foreach (Konto k in tmpKonten)
            {
                FindKontenzuordnung(k.Id, false).Ordnungszahl = ++i;
            }

            ClearKontenListCache(true, true);
            RaiseKontenChanged();
        }

        /// <summary>
        /// Sorts only the Sachkonten that have a number in the given chart of accounts and leaves
        /// every other account where it is. The sorted accounts are gathered into one block placed
        /// where the first of them in sort order currently stands. Example: X, S3, Y, S1, S2 with
        /// S1 &lt; S2 &lt; S3 becomes X, Y, S1, S2, S3.
        /// </summary>
        public void SortKonten(Kontenplan kontenplan)
        {
            if (kontenplan == null)
            {
                throw new ArgumentNullException(nameof(kontenplan));
            }

            List<Sachkonto> tmpKonten = new List<Sachkonto>();
            foreach (Konto konto in Konten)
            {
                Sachkonto sachkonto = konto as Sachkonto;
                if (sachkonto != null && !String.IsNullOrEmpty(sachkonto.GetKontonummer(kontenplan.Nummer)))
                {
                    tmpKonten.Add(sachkonto);
                }
            }
            // With no matching accounts nothing is renumbered and no event is raised.
            if (tmpKonten.Count == 0)
            {
                return;
            }
            // SachkontoComparer orders by the given chart of accounts. The two false arguments are
            // passed as they are.
            tmpKonten.Sort(new SachkontoComparer(kontenplan, false, false));

            // Each later account in sort order is removed and reinserted right after its
            // predecessor, counted from the current position of the first one.
            List<Konto> konten = new List<Konto>(Konten);
            for (int i = 1; i < tmpKonten.Count; i++)
            {
                konten.Remove(tmpKonten[i]);
                int pos = konten.IndexOf(tmpKonten[0]);
                konten.Insert(pos + i, tmpKonten[i]);
            }

            int j = -1;
            foreach (Konto k in konten)
            {
                FindKontenzuordnung(k.Id, false).Ordnungszahl = ++j;
            }

            ClearKontenListCache(true, true);
            RaiseKontenChanged();
        }

        /// <summary>
        /// Replaces the Konto object on an existing assignment, deleted ones included. Returns
        /// false when there is none. The assignment's Changed flag is restored afterwards, so
        /// refreshing a reference is not counted as an edit. No KontenChanged event is raised.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool UpdateKonto(Konto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            GliederungKonto gk = FindKontenzuordnung(konto.Id, false);
            if (gk != null)
            {
                bool raiseChange = gk.Changed;
                gk.Konto = konto;
                gk.Changed = raiseChange;
                SetKontenAuswertungsdatum();
                // Only the Konto list is dropped. It holds the Konto objects themselves, while
                // Kontenzuordnungen holds the assignment entries.
                ClearKontenListCache(false, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the outline's evaluation date onto every Sachkonto referenced by any assignment,
        /// deleted ones included. Accounts of other types are skipped. Needs a position for the
        /// Gliederung lookup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetKontenAuswertungsdatum()
        {
            DateTime auswertungsDatum = Gliederung.Auswertungsdatum;
            foreach (GliederungKonto gk in KontenzuordnungenAll)
            {
                Sachkonto sk = gk.Konto as Sachkonto;
                if (sk != null)
                {
                    sk.Auswertungsdatum = auswertungsDatum;
                }
            }
        }

        /// <summary>
        /// Id 0 gives null. Negative ids are searched like any other. On a cache miss the first
        /// list entry with that KontoId is taken and the result is cached, even when it is null.
        /// The deleted filter is applied after the cache, so the cache also holds deleted entries.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GliederungKonto FindKontenzuordnung(long kontoId, bool ohneGeloeschte)
        {
            if (kontoId == 0)
            {
                return null;
            }
            if (kontenzuordnungCache == null)
            {
                kontenzuordnungCache = new Dictionary<long, GliederungKonto>();
            }
            GliederungKonto gk;
            if (!kontenzuordnungCache.TryGetValue(kontoId, out gk))
            {
                foreach (GliederungKonto tmpGk in konten)
                {
                    if (tmpGk.KontoId == kontoId)
                    {
                        gk = tmpGk;
                        break;
                    }
                }
                // Cannot collide with an existing key because TryGetValue just missed. A cached
                // null stays until CheckKontenzuordnungCache replaces it.
                kontenzuordnungCache.Add(kontoId, gk);
            }
            // With ohneGeloeschte a deleted entry is reported as missing. Without it, callers such
            // as AddKonten can revive the entry.
            if (gk != null && ohneGeloeschte && gk.Geloescht)
            {
                gk = null;
            }
            return gk;
        }

        /// <summary>
        /// Linear scan without the cache. It matches the Sachkonto's number in the given chart of
        /// accounts with ordinal string equality and returns the first hit. Entries without a Konto
        /// or of another account type are skipped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GliederungKonto FindKontenzuordnung(long kontenplanNr, string kontonummer, bool ohneGeloeschte)
        {
            if (kontenplanNr == 0)
            {
                throw new ArgumentException("Keine Kontenplannummer angegeben.", "kontenplanNr");
            }
            if (String.IsNullOrEmpty(kontonummer))
            {
                throw new ArgumentException("Keine Kontonummer angegeben.", "kontonummer");
            }
            foreach (GliederungKonto gk in konten)
            {
                if (gk.Konto != null && (!ohneGeloeschte || !gk.Geloescht))
                {
                    Sachkonto sk = gk.Konto as Sachkonto;
                    // Example: searching "1200" in chart 2 returns the first assignment whose
                    // Sachkonto reports "1200" for chart 2.
                    if (sk != null && sk.GetKontonummer(kontenplanNr) == kontonummer)
                    {
                        return gk;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the id cache in step with the list. With remove the entry is dropped. Otherwise
        /// the entry is stored under its KontoId, replacing whatever was there, including a cached
        /// null.
        /// </summary>
        private void CheckKontenzuordnungCache(GliederungKonto gk, bool remove)
        {
            if (kontenzuordnungCache == null)
            {
                kontenzuordnungCache = new Dictionary<long, GliederungKonto>();
            }
            if (remove)
            {
                kontenzuordnungCache.Remove(gk.KontoId);
            }
            else
            {
                // Removing before adding avoids the exception Dictionary.Add throws on an existing
                // key.
                if (kontenzuordnungCache.ContainsKey(gk.KontoId))
                {
                    kontenzuordnungCache.Remove(gk.KontoId);
                }
                kontenzuordnungCache.Add(gk.KontoId, gk);
            }
        }

        #endregion Konten

        #region Berichte

        /// <summary>
        /// At most one report per report type. A saved report that is removed stays here flagged as
        /// deleted.
        /// </summary>
        private readonly Dictionary<GliederungBerichtTypen, GliederungBericht> berichte;

        /// <summary>
        /// Reports whose PropertyChanged is currently handled here, kept to avoid subscribing
        /// twice. The field is not serialized, so after deserialization no report is subscribed
        /// until GetBericht or CreateBericht runs.
        /// </summary>
        [NonSerialized] private List<GliederungBericht> berichtePropertyChanged;

        /// <summary>
        /// A new snapshot list on every call that includes deleted reports. Later changes do not
        /// appear in a snapshot already returned.
        /// </summary>
        public ReadOnlyCollection<GliederungBericht> BerichteAll
        {
            get
            {
                return new List<GliederungBericht>(berichte.Values).AsReadOnly();
            }
        }

        /// <summary>
        /// Returns the live report of that type, or null if it is missing or deleted. As a side
        /// effect it subscribes to the report's changes.
        /// </summary>
        public GliederungBericht GetBericht(GliederungBerichtTypen typ)
        {
            GliederungBericht rfBericht;
            if (berichte.TryGetValue(typ, out rfBericht) && !rfBericht.Geloescht)
            {
                // Subscribing on read means that later edits to a fetched report are forwarded as
                // "Bericht".
                PropertyChangedBerichte(rfBericht, true);
                return rfBericht;
            }
            return null;
        }

        /// <summary>
        /// Replaces the reports when loading, without events and without subscriptions.
        /// Dictionary.Add throws if two reports share a type.
        /// </summary>
        [Obsolete("Nur für interne Verwendung")]
        internal void SetBericht(IEnumerable<GliederungBericht> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            berichte.Clear();
            foreach (GliederungBericht bericht in collection)
            {
                berichte.Add(bericht.Typ, bericht);
            }
        }

        /// <summary>
        /// Throws if a live report of that type exists. A deleted entry of the same type is
        /// replaced by the new object. The new layout gets the outline's archive flag and client id
        /// plus a fresh Guid.
        /// </summary>
        public GliederungBericht CreateBericht(GliederungBerichtTypen typ)
        {
            if (GetBericht(typ) != null)
            {
                throw new ArgumentException("Für die Position existiert bereits eine Berichts-Vorlage");
            }

            GliederungBericht bericht = new GliederungBericht(Gliederung, this, typ)
            {
                Bericht = new GliederungBerichtLayout()
                {
                    Archiv = Gliederung.ArchivKz,
                    MandantId = Gliederung.MandantId,
                    LayoutGuid = Guid.NewGuid()
                }
            };
            // The key can already be present with a deleted report, which the else branch
            // overwrites.
            if (!berichte.ContainsKey(typ))
            {
                berichte.Add(typ, bericht);
            }
            else
            {
                berichte[typ] = bericht;
            }
            // Clears the position caches before the report is subscribed and announced.
            ClearPositionCaches(false);

            PropertyChangedBerichte(bericht, true);

            OnPropertyChanged(new PropertyChangedEventArgs("Bericht"));
            return bericht;
        }

        /// <summary>
        /// Does nothing for an unknown type. Otherwise it unsubscribes, then removes an unsaved
        /// report or flags a saved one as deleted, and announces "Bericht".
        /// </summary>
        public void RemoveBericht(GliederungBerichtTypen typ)
        {
            if (berichte.ContainsKey(typ))
            {
                PropertyChangedBerichte(berichte[typ], false);
                // Id 0 marks a report that was never saved, so there is no stored row to delete.
                if (berichte[typ].Id == 0)
                {
                    berichte.Remove(typ); // wieder rausschmeißen
                }
                else
                {
                    berichte[typ].Geloescht = true;
                }
                ClearPositionCaches(false);
                OnPropertyChanged(new PropertyChangedEventArgs("Bericht"));
            }
        }

        /// <summary>
        /// Subscribes or unsubscribes once per report object. Repeated calls with the same flag
        /// have no effect. The report is cast to INotifyPropertyChanged.
        /// </summary>
        private void PropertyChangedBerichte(GliederungBericht bericht, bool addEvent)
        {
            if (bericht == null)
            {
                throw new ArgumentNullException("bericht");
            }
            if (berichtePropertyChanged == null)
            {
                berichtePropertyChanged = new List<GliederungBericht>();
            }
            if (addEvent && !berichtePropertyChanged.Contains(bericht))
            {
                ((INotifyPropertyChanged)bericht).PropertyChanged += Bericht_PropertyChanged;
                berichtePropertyChanged.Add(bericht);
            }
            else if (!addEvent && berichtePropertyChanged.Contains(bericht))
            {
                ((INotifyPropertyChanged)bericht).PropertyChanged -= Bericht_PropertyChanged;
                berichtePropertyChanged.Remove(bericht);
            }
        }

        /// <summary>
        /// A report that only flags itself as changed is not forwarded. Every other report property
        /// change is raised here as "Bericht", which clears the caches.
        /// </summary>
        private void Bericht_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (String.Equals(e.PropertyName, "Changed"))
            {
                return;
            }
            OnPropertyChanged(new PropertyChangedEventArgs("Bericht"));
        }

        #endregion Berichte

        #region Prüffeld

        /// <summary>
        /// Unlike accounts and reports, check tasks are removed outright and carry no deleted flag.
        /// </summary>
        private readonly List<GliederungPruefAufgabe> pruefAufgaben;

        /// <summary>
        /// Read-only wrapper over the live list. It is dropped on every change and recreated on the
        /// next read.
        /// </summary>
        [NonSerialized] private ReadOnlyCollection<GliederungPruefAufgabe> pruefAufgabenReadOnly;

        /// <summary>
        /// Set by add and remove and cleared by SetPruefAufgaben. ChangedDatas tests it before its
        /// memo.
        /// </summary>
        private bool changedPruefAufgaben;

        public ReadOnlyCollection<GliederungPruefAufgabe> PruefAufgaben
        {
            get
            {
                if (pruefAufgabenReadOnly == null)
                {
                    pruefAufgabenReadOnly = new ReadOnlyCollection<GliederungPruefAufgabe>(pruefAufgaben);
                }
                return pruefAufgabenReadOnly;
            }
        }

        internal bool ChangedPruefAufgaben
        {
            get { return changedPruefAufgaben; }
            set { changedPruefAufgaben = value; }
        }

        /// <summary>
        /// Replaces the check tasks when loading and resets the change flag. No event is raised.
        /// </summary>
        [Obsolete("Nur für interne Verwendung")]
        internal void SetPruefAufgaben(IEnumerable<GliederungPruefAufgabe> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            pruefAufgaben.Clear();
            pruefAufgaben.AddRange(collection);
            pruefAufgabenReadOnly = null;

            changedPruefAufgaben = false;
        }

        /// <summary>
        /// The new task gets the next ordinal within its own type. Example: tasks of the same type
        /// with ordinals 1 and 3 lead to 4, and the first task of a type gets 1. Undefiniert is
        /// rejected.
        /// </summary>
        public GliederungPruefAufgabe AddPruefAufgabe(GliederungPruefAufgabeTyp typ)
        {
            if (typ == GliederungPruefAufgabeTyp.Undefiniert)
            {
                throw new ArgumentException("Ungültigen Typen angegeben.", "typ");
            }
            // Starting at 0 makes the first task of a type get ordinal 1.
            int ordnungszahl = 0;
            foreach (GliederungPruefAufgabe pa in pruefAufgaben)
            {
                if (pa.Typ == typ && pa.Ordnungszahl > ordnungszahl)
                {
                    ordnungszahl = pa.Ordnungszahl;
                }
            }

            GliederungPruefAufgabe pruefAufgabe = new GliederungPruefAufgabe(Gliederung, this, typ)
            {
                Ordnungszahl = ordnungszahl + 1
            };
            pruefAufgaben.Add(pruefAufgabe);
            pruefAufgabenReadOnly = null;
            changedPruefAufgaben = true;
            OnPropertyChanged("PruefAufgaben");

            return pruefAufgabe;
        }

        /// <summary>
        /// Removes by list equality and returns false when the task is not in the list. No
        /// renumbering of the remaining ordinals takes place.
        /// </summary>
        public bool RemovePruefAufgabe(GliederungPruefAufgabe pruefAufgabe)
        {
            if (pruefAufgabe == null)
            {
                throw new ArgumentNullException("pruefAufgabe");
            }
            if (pruefAufgaben.Remove(pruefAufgabe))
            {
                pruefAufgabenReadOnly = null;
                changedPruefAufgaben = true;
                OnPropertyChanged("PruefAufgaben");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like the check tasks, templates are removed outright and have their own change flag,
        /// read-only wrapper and reset in SetPruefVorlagen.
        /// </summary>
        private readonly List<GliederungExternVorlage> pruefVorlagen;

        [NonSerialized] private ReadOnlyCollection<GliederungExternVorlage> pruefVorlagenReadOnly;

        private bool changedPruefVorlagen;

        public ReadOnlyCollection<GliederungExternVorlage> PruefVorlagen
        {
            get
            {
                if (pruefVorlagenReadOnly == null)
                {
                    pruefVorlagenReadOnly = new ReadOnlyCollection<GliederungExternVorlage>(pruefVorlagen);
                }
                return pruefVorlagenReadOnly;
            }
        }

        internal bool ChangedPruefVorlagen
        {
            get { return changedPruefVorlagen; }
            set { changedPruefVorlagen = value; }
        }

        [Obsolete("Nur für interne Verwendung")]
        internal void SetPruefVorlagen(IEnumerable<GliederungExternVorlage> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            pruefVorlagen.Clear();
            pruefVorlagen.AddRange(collection);
            pruefVorlagenReadOnly = null;

            changedPruefVorlagen = false;
        }

        /// <summary>
        /// Drive, template and a defined type are required. If a template of the same type already
        /// resolves, through ConvertToFile with the given drive, to the given path (ignoring case),
        /// null is returned instead of a duplicate.
        /// </summary>
        public GliederungExternVorlage AddPruefVorlage(string laufwerk, GliederungExternVorlageTyp typ, string vorlage)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }
            if (String.IsNullOrEmpty(vorlage))
            {
                throw new ArgumentException("Keine Vorlage angegeben.", "vorlage");
            }
            if (typ == GliederungExternVorlageTyp.Undefiniert)
            {
                throw new ArgumentException("Ungültigen Typen angegeben.", "typ");
            }
            // Compares the stored template converted with the given drive against the given path,
            // so the same file counts as a duplicate even if it is written differently.
            GliederungExternVorlage exVorlage = pruefVorlagen.Find((item) => item.Typ == typ && String.Equals(GliederungExternVorlage.ConvertToFile(laufwerk, item.Vorlage), vorlage, StringComparison.OrdinalIgnoreCase));
            if (exVorlage != null)
            {
                return null;
            }

            exVorlage = new GliederungExternVorlage(laufwerk, Gliederung, this, typ, vorlage);
            pruefVorlagen.Add(exVorlage);
            pruefVorlagenReadOnly = null;
            changedPruefVorlagen = true;
            OnPropertyChanged("PruefVorlagen");

            return exVorlage;
        }

        /// <summary>
        /// Removes by list equality, marks the templates as changed and raises "PruefVorlagen".
        /// Returns false if the template is not in the list.
        /// </summary>
        public bool RemovePruefVorlage(GliederungExternVorlage vorlage)
        {
            if (vorlage == null)
            {
                throw new ArgumentNullException("vorlage");
            }
            if (pruefVorlagen.Remove(vorlage))
            {
                pruefVorlagenReadOnly = null;
                changedPruefVorlagen = true;
                OnPropertyChanged("PruefVorlagen");
                return true;
            }
            return false;
        }
        #endregion Prüffeld

        #region Disconnected

        /// <summary>
        /// Maps a property name, as raised in PropertyChanged, to its flag group. Several names
        /// share one group, for example the three numbering names, the three font names, and
        /// XbrlKey with XbrlKeys. Unlisted names, including derived ones such as IsText, give None.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static DisconnectedGliederungPositiondatenProperties GetDisconnectedProperty(string propertyName)
        {
            // The switch is case-sensitive, unlike CheckPropertyChanged. Example: "konten" maps to
            // None, while "Konten", as raised by RaiseKontenChanged, maps to Konten.
            switch (propertyName)
            {
                case "Positionstyp":
                    return DisconnectedGliederungPositiondatenProperties.Positionstyp;

                case "Gliederungstext":
                    return DisconnectedGliederungPositiondatenProperties.Gliederungstext;

                case "Gliederungswechsel":
                case "GliederungswechselWenn":
                    return DisconnectedGliederungPositiondatenProperties.Gliederungswechsel;

                case "Inhaltsverzeichnis":
                    return DisconnectedGliederungPositiondatenProperties.Inhaltsverzeichnis;

                case "SeitenwechselNachPos":
                    return DisconnectedGliederungPositiondatenProperties.SeitenwechselNachPos;

                case "Zwingend":
                    return DisconnectedGliederungPositiondatenProperties.Zwingend;

                case "WertUebernahme":
                    return DisconnectedGliederungPositiondatenProperties.WertUebernahme;

                case "Kapitalgroesse":
                    return DisconnectedGliederungPositiondatenProperties.Kapitalgroesse;

                case "DavonPosition":
                    return DisconnectedGliederungPositiondatenProperties.DavonPositionen;

                case "Kontenzuordnung":
                    return DisconnectedGliederungPositiondatenProperties.Kontenzuordnung;

                case "WertUebernahmeKonten":
                    return DisconnectedGliederungPositiondatenProperties.KontenWertuebernahme;

                case "Konten":
                    return DisconnectedGliederungPositiondatenProperties.Konten;

                case "FormelErlauben":
                    return DisconnectedGliederungPositiondatenProperties.FormelErlauben;

                case "Formel":
                    return DisconnectedGliederungPositiondatenProperties.Formel;

                case "FormelWertuebernahme":
                    return DisconnectedGliederungPositiondatenProperties.FormelWertuebernahme;

                case "KeinBericht":
                    return DisconnectedGliederungPositiondatenProperties.KeinBericht;

                case "Bericht":
                    return DisconnectedGliederungPositiondatenProperties.BerichtLayouts;

                case "Numerierung":
                case "NumerierungNeubeginnen":
                case "NumerierungAnzeigen":
                    return DisconnectedGliederungPositiondatenProperties.Numerierung;

                case "FontName":
                case "FontStyle":
                case "FontSize":
                    return DisconnectedGliederungPositiondatenProperties.Font;

                case "Prueffeld":
                    return DisconnectedGliederungPositiondatenProperties.Prueffeld;

                case "PruefBMTabellen":
                    return DisconnectedGliederungPositiondatenProperties.PrueffeldBMTabellen;

                case "PruefVorlagen":
                    return DisconnectedGliederungPositiondatenProperties.PrueffeldVorlagen;

                case "PruefAufgaben":
                    return DisconnectedGliederungPositiondatenProperties.PrueffeldAufgaben;

                case "XbrlKey":
                case "XbrlKeys":
                    return DisconnectedGliederungPositiondatenProperties.XbrlKey;

                case "RfSichtbarkeit":
                    return DisconnectedGliederungPositiondatenProperties.RfSichtbarkeit;

                case "Languages":
                    return DisconnectedGliederungPositiondatenProperties.RfMultiLing;

                case "Vorzeichenwechsel":
                    return DisconnectedGliederungPositiondatenProperties.Vorzeichenwechsel;

                case "Zusatzauswertung":
                    return DisconnectedGliederungPositiondatenProperties.Zusatzauswertung;

                case "Kz100Proz":
                    return DisconnectedGliederungPositiondatenProperties.Kz100Proz;

                case "RfBranchenSichtbarkeit":
                    return DisconnectedGliederungPositiondatenProperties.RfBranchenSichtbarkeit;

                case "Infotext":
                    return DisconnectedGliederungPositiondatenProperties.Infotext;

                case "BMELKennziffer":
                    return DisconnectedGliederungPositiondatenProperties.BMELKennziffer;

                case "Positionsdruck":
                    return DisconnectedGliederungPositiondatenProperties.Positionsdruck;

                case "EBundesanzeiger":
                    return DisconnectedGliederungPositiondatenProperties.EBundesanzeiger;

                case "EBilanz":
                    return DisconnectedGliederungPositiondatenProperties.EBilanz;

                case "BMTabellen":
                    return DisconnectedGliederungPositiondatenProperties.BMTabellen;

                case "Leerzeilen":
                    return DisconnectedGliederungPositiondatenProperties.Leerzeilen;

                case "Linien":
                    return DisconnectedGliederungPositiondatenProperties.Linien;

                case "FormelAnzeigenWieSum":
                    return DisconnectedGliederungPositiondatenProperties.FormelAnzeigenWieSum;

                case "BundesanzeigerDavonPos":
                    return DisconnectedGliederungPositiondatenProperties.EBundesanzeigerDavonPos;

                case "PositionsSichtbarkeit":
                    return DisconnectedGliederungPositiondatenProperties.PositionsSichtbarkeit;
            }
            return DisconnectedGliederungPositiondatenProperties.None;
        }

        /// <summary>
        /// Without base objects, Gliederungswechsel and Prueffeld are returned as ids.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetDisconnectedPropertyValue(DisconnectedGliederungPositiondatenProperties property, out object value)
        {
            return GetDisconnectedPropertyValue(property, false, out value);
        }

        /// <summary>
        /// Returns the group's value in the shape SetDisconnectedPropertyValue expects, or false
        /// with null for None and any unlisted flag. Grouped values are object arrays in a fixed
        /// order. Collections such as the XBRL keys, texts, assignments, templates and tasks are
        /// returned as the live objects.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetDisconnectedPropertyValue(DisconnectedGliederungPositiondatenProperties property, bool withBaseObjects, out object value)
        {
            switch (property)
            {
                case DisconnectedGliederungPositiondatenProperties.Gliederungstext:
                    value = Gliederungstext;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Positionstyp:
                    value = Positionstyp;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Zusatzauswertung:
                    value = Zusatzauswertung;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Kz100Proz:
                    value = Kz100Proz;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Infotext:
                    value = Infotext;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.BMELKennziffer:
                    value = BMELKennziffer;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.KontenWertuebernahme:
                    value = WertUebernahmeKonten;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.XbrlKey:
                    value = XbrlKeys;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.RfSichtbarkeit:
                    value = RfSichtbarkeit;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.RfMultiLing:
                    value = Languages;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.RfBranchenSichtbarkeit:
                    value = RfBranchenSichtbarkeit;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Vorzeichenwechsel:
                    value = Vorzeichenwechsel;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Zwingend:
                    value = Zwingend;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.DavonPositionen:
                    value = DavonPosition;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Formel:
                    value = Formel;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.FormelErlauben:
                    // FormelErlauben and Kontenzuordnung return the effective, type-masked values,
                    // not the stored flags.
                    value = FormelErlauben;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.FormelWertuebernahme:
                    value = FormelWertuebernahme;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.WertUebernahme:
                    value = WertUebernahme;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Kapitalgroesse:
                    value = Kapitalgroesse;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Kontenzuordnung:
                    value = Kontenzuordnung;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Konten:
                    // Includes deleted and id-only entries. The setter skips the deleted ones when
                    // it merges.
                    value = KontenzuordnungenAll;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Inhaltsverzeichnis:
                    value = Inhaltsverzeichnis;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.SeitenwechselNachPos:
                    value = SeitenwechselNachPos;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.KeinBericht:
                    value = KeinBericht;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Gliederungswechsel:
                    // The position object is returned only when requested and set. Otherwise the
                    // id is returned, and it may be 0.
                    if (withBaseObjects && Gliederungswechsel != null)
                    {
                        value = new object[] { Gliederungswechsel, GliederungswechselWenn };
                    }
                    else
                    {
                        value = new object[] { GliederungswechselId, GliederungswechselWenn };
                    }
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Prueffeld:
                    if (withBaseObjects && Prueffeld != null)
                    {
                        value = Prueffeld;
                    }
                    else
                    {
                        value = PrueffeldId;
                    }
                    return true;

                case DisconnectedGliederungPositiondatenProperties.PrueffeldBMTabellen:
                    value = PruefBMTabellen;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.PrueffeldVorlagen:
                    value = PruefVorlagen;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.PrueffeldAufgaben:
                    value = PruefAufgaben;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Numerierung:
                    value = new object[] { Numerierung, NumerierungAnzeigen, NumerierungNeubeginnen };
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Font:
                    // The order is name, size and style. The style is the resolved one, so a
                    // default style travels as the outline's current default.
                    value = new object[] { FontName, FontSize, FontStyle };
                    return true;

                case DisconnectedGliederungPositiondatenProperties.BerichtLayouts:
                    // Unlike the other collections, this is a new list that leaves out deleted
                    // reports.
                    List<GliederungBericht> berichtList = new List<GliederungBericht>();
                    foreach (GliederungBericht bericht in BerichteAll)
                    {
                        if (!bericht.Geloescht)
                        {
                            berichtList.Add(bericht);
                        }
                    }
                    value = berichtList;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Positionsdruck:
                    value = Positionsdruck;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.EBundesanzeiger:
                    value = EBundesanzeiger;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.EBilanz:
                    value = EBilanz;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.BMTabellen:
                    value = BMTabellen;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Leerzeilen:
                    value = Leerzeilen;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Linien:
                    value = Linien;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.FormelAnzeigenWieSum:
                    value = FormelAnzeigenWieSum;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.EBundesanzeigerDavonPos:
                    value = BundesanzeigerDavonPos;
                    return true;

                case DisconnectedGliederungPositiondatenProperties.PositionsSichtbarkeit:
                    value = PositionsSichtbarkeit;
                    return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Wertet den angegeben Wert aus.
        /// Die Konten werden über die Konto-Id bzw. über die Archiv-Konto-Id abgeglichen.<br></br>
        /// Insofern für eine Wechselkonto der gegenüberliegende Part fehlt wird der gegenüberliegende Part ergänzt.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SetDisconnectedPropertyValue(string laufwerk, DisconnectedGliederungPositiondatenProperties property, Sachkonten sachkonten, object value)
        {
            // Writes one flag group and returns whether it was applied. False comes back for None,
            // unlisted flags and malformed arrays. Sachkonten is needed for the account merge but
            // is checked for null for every flag. Convert.ToString of null gives an empty string,
            // and Convert.ToInt32 of null gives 0.
            if (sachkonten == null)
            {
                throw new ArgumentNullException("sachkonten");
            }
            switch (property)
            {
                case DisconnectedGliederungPositiondatenProperties.Gliederungstext:
                    Gliederungstext = Convert.ToString(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Positionstyp:
                    // Enum values are cast from integers without validation, so an undefined
                    // number is stored as it is.
                    Positionstyp = (GliederungPositionstyp)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Zusatzauswertung:
                    Zusatzauswertung = (GliederungZusatzauswertung)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Kz100Proz:
                    Kz100Proz = Convert.ToBoolean(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Infotext:
                    Infotext = Convert.ToString(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.BMELKennziffer:
                    BMELKennziffer = Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.KontenWertuebernahme:
                    WertUebernahmeKonten = (GliederungWertUebernahmeKonten)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.XbrlKey:
                    // Makes the local keys match the source. Versions that only the local
                    // collection has are cleared first, then every version of the source is
                    // assigned. A value equal to what a lower version already provides is not
                    // stored separately, because the indexer compares against the inherited key.
                    XbrlKeyCollection tmpKeys = (XbrlKeyCollection)value;
                    List<EBilanzVersionen> keyVersions = tmpKeys.GetVersions();
                    // Assigning an empty string removes the local entry for that version.
                    foreach (var v in XbrlKeys.GetVersions())
                    {
                        if (!keyVersions.Contains(v))
                        {
                            XbrlKeys[v] = String.Empty;
                        }
                    }
                    // tmpKeys[v] cannot fall back here because GetVersions lists only versions
                    // with their own non-empty key.
                    foreach (var v in keyVersions)
                    {
                        XbrlKeys[v] = tmpKeys[v];
                    }
                    return true;

                case DisconnectedGliederungPositiondatenProperties.RfSichtbarkeit:
                    RfSichtbarkeit = Convert.ToString(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.RfMultiLing:
                    // Copies the texts for the union of legal forms and cultures from both sides.
                    // A text missing in the source reads as empty and removes the local text.
                    // Example: locally only (form A, "de") and in the source only (form A, "en")
                    // leaves only "en". Reading through either indexer creates empty entries for
                    // missing legal forms.
                    MultiLingCollection tmpMls = (MultiLingCollection)value;
                    List<Rechtsformen> rechtsformen = new List<Rechtsformen>(tmpMls.GetRechtsformen());
                    foreach (var rf in Languages.GetRechtsformen())
                    {
                        if (!rechtsformen.Contains(rf))
                        {
                            rechtsformen.Add(rf);
                        }
                    }

                    // Both key sets are copied into lists first. The indexers below add dictionary
                    // entries, and a live key collection cannot be changed while it is being
                    // enumerated.
                    List<string> cultures = new List<string>(tmpMls.GetCultureNames());
                    foreach (var tmpc in Languages.GetCultureNames())
                    {
                        if (!cultures.Contains(tmpc))
                        {
                            cultures.Add(tmpc);
                        }
                    }

                    foreach (var rf in rechtsformen)
                    {
                        foreach (var c in cultures)
                        {
                            Languages[rf][c] = tmpMls[rf][c];
                        }
                    }
                    return true;

                case DisconnectedGliederungPositiondatenProperties.RfBranchenSichtbarkeit:
                    RfBranchenSichtbarkeit = Convert.ToInt64(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Vorzeichenwechsel:
                    Vorzeichenwechsel = Convert.ToBoolean(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Zwingend:
                    Zwingend = Convert.ToBoolean(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.DavonPositionen:
                    DavonPosition = (GliederungJahresansicht)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Formel:
                    Formel = Convert.ToString(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.FormelErlauben:
                    // Goes through the exclusive setter, so true also switches Kontenzuordnung
                    // off.
                    FormelErlauben = Convert.ToBoolean(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.FormelWertuebernahme:
                    FormelWertuebernahme = (GliederungWertuebernahmeFormel)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.WertUebernahme:
                    WertUebernahme = (GliederungWertUebernahme)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Kapitalgroesse:
                    Kapitalgroesse = (GliederungKapitalgroesse)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Kontenzuordnung:
                    // Goes through the exclusive setter, so true switches the formula off and may
                    // set the transfer mode to SaldoMitEB.
                    Kontenzuordnung = Convert.ToBoolean(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Inhaltsverzeichnis:
                    Inhaltsverzeichnis = Convert.ToBoolean(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.SeitenwechselNachPos:
                    SeitenwechselNachPos = Convert.ToBoolean(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.KeinBericht:
                    KeinBericht = Convert.ToBoolean(value);
                    return true;

                // Expects an array of two: a position or an id, and the condition text. Any other
                // shape falls through to a false result. string.Concat turns a null condition into
                // an empty string.
                case DisconnectedGliederungPositiondatenProperties.Gliederungswechsel:
                    object[] glwValues = value as System.Object[];
                    if (glwValues != null && glwValues.Length == 2)
                    {
                        long gId;
                        GliederungPosition gPos = glwValues[0] as GliederungPosition;
                        gId = gPos != null ? gPos.Id : Convert.ToInt64(glwValues[0]);
                        string gwWann = glwValues[1] as string;
                        // Id 0 clears both the link and its id but still applies the condition
                        // text.
                        if (gId == 0)
                        {
                            Gliederungswechsel = null;
                            GliederungswechselId = 0;
                            GliederungswechselWenn = string.Concat(gwWann);
                        }
                        else
                        {
                            // The id is first treated as an archive id and then as a local id. If
                            // neither is found, the link is set to null.
                            GliederungPosition position = Gliederung.FindPositionByArchiv(gId);
                            if (position == null)
                            {
                                position = Gliederung.FindPosition(gId);
                            }
                            Gliederungswechsel = position;
                            GliederungswechselWenn = string.Concat(gwWann);
                        }
                        return true;
                    }
                    // Leaves the switch with break, so the method returns false.
                    break;

                case DisconnectedGliederungPositiondatenProperties.Prueffeld:
                    // A Prueffeld object is assigned directly. Anything else is converted to an
                    // id, and null gives 0.
                    Prueffeld prueffeld = value as Prueffeld;
                    if (prueffeld != null)
                    {
                        Prueffeld = prueffeld;
                    }
                    else
                    {
                        PrueffeldId = Convert.ToInt64(value);
                    }
                    return true;

                case DisconnectedGliederungPositiondatenProperties.PrueffeldBMTabellen:
                    PruefBMTabellen = Convert.ToString(value);
                    return true;

                // Reconciles by type and template text ignoring case. Local templates not in the
                // source are removed, and source templates not found locally are added.
                // AddPruefVorlage then checks for duplicates again after converting the path with
                // the drive.
                case DisconnectedGliederungPositiondatenProperties.PrueffeldVorlagen:
                    List<GliederungExternVorlage> valueVorlagen = new List<GliederungExternVorlage>((IEnumerable<GliederungExternVorlage>)value);
                    List<GliederungExternVorlage> curVorlagen = new List<GliederungExternVorlage>(PruefVorlagen);
                    foreach (GliederungExternVorlage curVorlage in curVorlagen)
                    {
                        if (!valueVorlagen.Exists((item) => item.Typ == curVorlage.Typ && String.Equals(curVorlage.Vorlage, item.Vorlage, StringComparison.OrdinalIgnoreCase)))
                        {
                            RemovePruefVorlage(curVorlage);
                        }
                    }
                    // Matching uses the raw Vorlage strings, while AddPruefVorlage compares
                    // converted paths and returns null for a duplicate.
                    foreach (GliederungExternVorlage valueVorlage in valueVorlagen)
                    {
                        if (!curVorlagen.Exists((item) => item.Typ == valueVorlage.Typ && String.Equals(valueVorlage.Vorlage, item.Vorlage, StringComparison.OrdinalIgnoreCase)))
                        {
                            AddPruefVorlage(laufwerk, valueVorlage.Typ, valueVorlage.Vorlage);
                        }
                    }
                    return true;

                case DisconnectedGliederungPositiondatenProperties.PrueffeldAufgaben:
                    // Reconciles by type and task text ignoring case. Tasks not in the source are
                    // removed, and missing ones are added with the next ordinal of their type and
                    // the source text.
                    List<GliederungPruefAufgabe> valueAufgaben = new List<GliederungPruefAufgabe>((IEnumerable<GliederungPruefAufgabe>)value);
                    List<GliederungPruefAufgabe> curAufgaben = new List<GliederungPruefAufgabe>(PruefAufgaben);
                    foreach (GliederungPruefAufgabe curAufgabe in curAufgaben)
                    {
                        if (!valueAufgaben.Exists((item) => item.Typ == curAufgabe.Typ && String.Equals(curAufgabe.Aufgabe, item.Aufgabe, StringComparison.OrdinalIgnoreCase)))
                        {
                            RemovePruefAufgabe(curAufgabe);
                        }
                    }
                    GliederungPruefAufgabe curValueAufgabe;
                    foreach (GliederungPruefAufgabe valueAufgabe in valueAufgaben)
                    {
                        curValueAufgabe = curAufgaben.Find((item) => item.Typ == valueAufgabe.Typ && String.Equals(valueAufgabe.Aufgabe, item.Aufgabe, StringComparison.OrdinalIgnoreCase));
                        if (curValueAufgabe == null)
                        {
                            curValueAufgabe = AddPruefAufgabe(valueAufgabe.Typ);
                            curValueAufgabe.Aufgabe = valueAufgabe.Aufgabe;
                        }
                        // Bold and colour are copied for every source task, including tasks that
                        // already matched.
                        curValueAufgabe.Fettdruck = valueAufgabe.Fettdruck;
                        curValueAufgabe.ForeColor = valueAufgabe.ForeColor;
                    }
                    return true;

                // Merges the source assignments into this one. The KontenChanged gate of this
                // instance and of every partner data object touched is recorded and closed. They
                // are reopened in the finally block, and a single notification follows if anything
                // changed.
                case DisconnectedGliederungPositiondatenProperties.Konten:
                    Dictionary<GliederungPositionDaten, bool> gpRaiseKontenEvents = new Dictionary<GliederungPositionDaten, bool>();
                    // This instance is recorded first so its previous gate is restored together
                    // with those of the partners.
                    gpRaiseKontenEvents.Add(this, RaiseKontenChangedEvent);
                    RaiseKontenChangedEvent = false;
                    bool raiseKontenChanged = false;
                    try
                    {
                        // Deleted source entries are ignored. When two source entries share a
                        // KontoId, the first one wins.
                        Dictionary<long, GliederungKonto> valueKz = new Dictionary<long, GliederungKonto>();
                        foreach (GliederungKonto gk in ((IEnumerable<GliederungKonto>)value))
                        {
                            if (!gk.Geloescht && !valueKz.ContainsKey(gk.KontoId))
                            {
                                valueKz.Add(gk.KontoId, gk);
                            }
                        }

                        // A live local assignment is kept if the source holds its KontoId
                        // directly. It is also kept if that id, taken as an archive id, resolves
                        // to a local account whose Id is in the source. Finally it is kept if the
                        // local account with that id appears in the source under its Id or its
                        // ArchivKontoId. All others are removed together with their partner links.
                        List<long> removeKZ = new List<long>();
                        foreach (GliederungKonto gk in KontenzuordnungenAll)
                        {
                            if (!gk.Geloescht)
                            {
                                Sachkonto internKonto = sachkonten.FindKontoByArchivId(gk.KontoId);
                                Sachkonto localkonto = sachkonten.FindKontoById(gk.KontoId);
                                if (!valueKz.ContainsKey(gk.KontoId))
                                {
                                    if (internKonto == null || !valueKz.ContainsKey(internKonto.Id))
                                    {
                                        if (localkonto == null || (!valueKz.ContainsKey(localkonto.Id) && !valueKz.ContainsKey(localkonto.ArchivKontoId)))
                                        {
                                            removeKZ.Add(gk.KontoId);
                                        }
                                    }
                                }
                            }
                        }
                        if (removeKZ.Count > 0)
                        {
                            // Returns true if anything was removed, which makes the single
                            // notification in the finally block happen.
                            raiseKontenChanged = RemoveKonten(removeKZ, true) || raiseKontenChanged;
                        }

                        // Each source KontoId is first tried as an archive id. A hit gives the
                        // local account, and its assignment is searched under the local Id.
                        // Otherwise the raw id is used both to find the account and to search the
                        // assignment.
                        foreach (GliederungKonto valueGk in valueKz.Values)
                        {
                            GliederungKonto curGk = null;
                            // The variable holds the local Sachkonto, found by archive id or by
                            // local id, or null when neither matches.
                            Sachkonto valueConto = sachkonten.FindKontoByArchivId(valueGk.KontoId);
                            if (valueConto != null)
                            {
                                curGk = FindKontenzuordnung(valueConto.Id, true);
                            }
                            else
                            {
                                valueConto = sachkonten.FindKontoById(valueGk.KontoId);
                            }
                            // Falls back to the raw source id when no assignment exists under the
                            // local account Id.
                            if (curGk == null)
                            {
                                curGk = FindKontenzuordnung(valueGk.KontoId, true);
                            }
                            if (curGk == null)
                            {
                                if (valueConto != null)
                                {
                                    raiseKontenChanged = AddKonto(valueConto, valueConto.Id) || raiseKontenChanged;
                                    curGk = FindKontenzuordnung(valueConto.Id, true);
                                }
                                else
                                {
                                    // Without a local account only the id is added, and that
                                    // counts as a change even if AddKonto reported none.
                                    raiseKontenChanged = AddKonto(null, valueGk.KontoId) || raiseKontenChanged;
                                    curGk = FindKontenzuordnung(valueGk.KontoId, true);
                                    raiseKontenChanged = true;
                                }
                            }
                            if (curGk != null)
                            {
                                // A source switch link is rebuilt on both sides. The partner
                                // position is looked up by number in this outline, and its data
                                // valid from the same GueltigAb gets the account if it is missing.
                                // Both assignments are then linked to each other. A source entry
                                // flagged as a switch account without a partner position falls
                                // into neither branch, so the local link is left as is.
                                if (valueGk.Wechselkonto && valueGk.WechselkontoPos != null)
                                {
                                    GliederungPosition pos = Gliederung.FindPosition(valueGk.WechselkontoPos.Nummer);
                                    if (pos != null)
                                    {
                                        GliederungPositionDaten posDaten = pos.FindDaten(GueltigAb);
                                        if (posDaten != null)
                                        {
                                            if (!gpRaiseKontenEvents.ContainsKey(posDaten))
                                            {
                                                gpRaiseKontenEvents.Add(posDaten, posDaten.RaiseKontenChangedEvent);
                                                posDaten.RaiseKontenChangedEvent = false;
                                            }
                                            GliederungKonto posGk = null;

                                            if (valueConto != null)
                                            {
                                                posGk = posDaten.FindKontenzuordnung(valueConto.Id, true);
                                            }
                                            if (posGk == null)
                                            {
                                                posGk = posDaten.FindKontenzuordnung(valueGk.KontoId, true);
                                            }
                                            if (posGk == null)
                                            {
                                                if (valueConto != null)
                                                {
                                                    posDaten.AddKonto(valueConto, valueConto.Id);
                                                    posGk = posDaten.FindKontenzuordnung(valueConto.Id, true);
                                                }
                                                else
                                                {
                                                    posDaten.AddKonto(null, valueGk.KontoId);
                                                    posGk = posDaten.FindKontenzuordnung(valueGk.KontoId, true);
                                                }
                                            }

                                            // Links are written only when either side differs, so
                                            // an unchanged pair does not trigger a notification.
                                            if (posGk != null && (!curGk.Wechselkonto || !posGk.Wechselkonto || curGk.WechselkontoPos != pos || posGk.WechselkontoPos != Position))
                                            {
                                                curGk.Wechselkonto = true;
                                                curGk.WechselkontoPos = pos;
                                                posGk.Wechselkonto = true;
                                                posGk.WechselkontoPos = Position;
                                                raiseKontenChanged = true;
                                            }
                                        }
                                    }
                                }
                                else if (!valueGk.Wechselkonto)
                                {
                                    // Wechselkonto ausschalten
                                    if (curGk.Wechselkonto || curGk.WechselkontoPos != null)
                                    {
                                        curGk.Wechselkonto = false;
                                        curGk.WechselkontoPos = null;
                                        raiseKontenChanged = true;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs even on an exception. Each recorded gate is restored, and if
                        // anything changed, every data object whose gate is now open gets one
                        // KontenChanged.
                        foreach (GliederungPositionDaten posDaten in gpRaiseKontenEvents.Keys)
                        {
                            posDaten.RaiseKontenChangedEvent = gpRaiseKontenEvents[posDaten];
                            if (raiseKontenChanged && posDaten.RaiseKontenChangedEvent)
                            {
                                posDaten.RaiseKontenChanged();
                            }
                        }
                    }
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Numerierung:
                    // Order: numbering type, show flag, restart flag, matching the getter's array.
                    object[] arrNumerierung = value as object[];
                    if (arrNumerierung != null && arrNumerierung.Length == 3)
                    {
                        Numerierung = (GliederungNumerierung)Convert.ToInt32(arrNumerierung[0]);
                        NumerierungAnzeigen = Convert.ToBoolean(arrNumerierung[1]);
                        NumerierungNeubeginnen = Convert.ToBoolean(arrNumerierung[2]);
                        return true;
                    }
                    break;

                case DisconnectedGliederungPositiondatenProperties.Font:
                    // Order: name, size, style. A style assigned here is stored as an integer of
                    // at least 0, so UseDefaultFont reads false afterwards.
                    object[] arrFont = value as object[];
                    if (arrFont != null && arrFont.Length == 3)
                    {
                        FontName = Convert.ToString(arrFont[0]);
                        FontSize = Convert.ToDouble(arrFont[1]);
                        FontStyle = (FontStyle)Convert.ToInt32(arrFont[2]);
                        return true;
                    }
                    break;

                // Reports are matched by type. Dictionary.Add throws if the source has two live
                // reports of one type. Local types missing from the source are removed, and source
                // reports with a layout are applied.
                case DisconnectedGliederungPositiondatenProperties.BerichtLayouts:
                    Dictionary<GliederungBerichtTypen, GliederungBericht> valueBerichte = new Dictionary<GliederungBerichtTypen, GliederungBericht>();
                    foreach (GliederungBericht bericht in ((IEnumerable<GliederungBericht>)value))
                    {
                        if (!bericht.Geloescht)
                        {
                            valueBerichte.Add(bericht.Typ, bericht);
                        }
                    }
                    // A copy is iterated because RemoveBericht may remove keys from the live
                    // dictionary, and changing a dictionary during enumeration throws. The copy
                    // also includes deleted reports, and RemoveBericht flags those again.
                    Dictionary<GliederungBerichtTypen, GliederungBericht> curBerichte = new Dictionary<GliederungBerichtTypen, GliederungBericht>(berichte);
                    foreach (GliederungBerichtTypen rfkey in curBerichte.Keys)
                    {
                        if (!valueBerichte.ContainsKey(rfkey))
                        {
                            RemoveBericht(rfkey);
                        }
                    }
                    foreach (GliederungBericht rfbericht in valueBerichte.Values)
                    {
                        // A source report without a layout keeps the local report of that type but
                        // applies nothing to it.
                        if (rfbericht.Bericht != null)
                        {
                            GliederungBericht tmpBericht = GetBericht(rfbericht.Typ);
                            if (tmpBericht == null)
                            {
                                tmpBericht = CreateBericht(rfbericht.Typ);
                            }
                            // The layout is taken over when the layout ids differ or the source
                            // layout was never saved (BerichtId 0).
                            if (tmpBericht.BerichtId != rfbericht.BerichtId || rfbericht.BerichtId == 0)
                            {
                                tmpBericht.Bericht = rfbericht.Bericht;
                            }
                            // A layout is kept as is if it comes from the Vallalia archive, or
                            // from the Kanzlei archive while this layout belongs to a client or is
                            // itself in the Kanzlei archive. Any other layout becomes a new,
                            // unsaved copy: its ID is reset, it gets a fresh Guid, and it is
                            // assigned this layout's archive and client.
                            if (!(rfbericht.Bericht.Archiv == ArchivKennzeichnen.Vallalia ||
                                (rfbericht.Bericht.Archiv == ArchivKennzeichnen.Kanzlei && (Gliederung.MandantId != 0 || Gliederung.ArchivKz == ArchivKennzeichnen.Kanzlei))))
                            {
                                tmpBericht.Bericht.Id = 0;
                                tmpBericht.Bericht.LayoutGuid = Guid.NewGuid();
                                tmpBericht.Bericht.Archiv = Gliederung.ArchivKz;
                                tmpBericht.Bericht.MandantId = Gliederung.MandantId;
                            }
                        }
                    }
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Positionsdruck:
                    Positionsdruck = (GliederungPositionsdruck)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.EBundesanzeiger:
                    EBundesanzeiger = (GliederungJahresansicht)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.EBilanz:
                    EBilanz = (GliederungJahresansicht)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.BMTabellen:
                    BMTabellen = Convert.ToString(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Leerzeilen:
                    Leerzeilen = Convert.ToString(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.Linien:
                    Linien = Convert.ToString(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.FormelAnzeigenWieSum:
                    // BooleanDefaultable is cast from its integer value, the same way as the other
                    // enum flags here.
                    FormelAnzeigenWieSum = (BooleanDefaultable)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.EBundesanzeigerDavonPos:
                    BundesanzeigerDavonPos = (BooleanDefaultable)Convert.ToInt32(value);
                    return true;

                case DisconnectedGliederungPositiondatenProperties.PositionsSichtbarkeit:
                    PositionsSichtbarkeit = Convert.ToString(value);
                    return true;
            }

            // Reached for None, unlisted flags and the three array cases with a malformed value.
            return false;
        }

        #endregion Disconnected

        #region Komponenten

        #region MultiLing

        /// <summary>
        /// Multilingual texts kept per legal form, each a MultiLing that maps culture names to
        /// texts. Text changes in any form bubble up as CultureTextChanged.
        /// </summary>
        [Serializable]
        public sealed class MultiLingCollection
        {
            private readonly Dictionary<Rechtsformen, MultiLing> rfMultis;

            internal MultiLingCollection()
            {
                rfMultis = new Dictionary<Rechtsformen, MultiLing>();
            }

            /// <summary>
            /// The getter is true if any legal form has changes. The setter writes every form, so
            /// setting true on an empty collection still reads false.
            /// </summary>
            public bool Changed
            {
                get
                {
                    foreach (var rfml in rfMultis.Values)
                    {
                        if (rfml.Changed)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                set
                {
                    foreach (var rfml in rfMultis.Values)
                    {
                        rfml.Changed = value;
                    }
                }
            }

            /// <summary>
            /// Replaces all texts when loading. Handlers are detached from the old entries, the new
            /// texts are written through the indexers, and Changed is cleared at the end. Each
            /// stored text still raises CultureTextChanged while the collection is filled.
            /// </summary>
            [Obsolete("Nur für interne Verwendung")]
            internal void SetLanguages(IEnumerable<GliederungRfMultiLing> collection)
            {
                if (collection == null)
                {
                    throw new ArgumentNullException("collection");
                }
                // Detaching first means the discarded MultiLing objects no longer forward their
                // events here.
                foreach (MultiLing item in rfMultis.Values)
                {
                    item.CultureTextChanged -= multiLing_CultureTextChanged;
                }
                rfMultis.Clear();
                foreach (GliederungRfMultiLing rfml in collection)
                {
                    this[rfml.RF][rfml.CultureName] = rfml.Gliederungstext;
                }

                Changed = false;
            }

            /// <summary>
            /// Reading creates and subscribes a missing legal form. Just reading therefore adds an
            /// empty entry that then shows up in GetRechtsformen and Exists.
            /// </summary>
            public MultiLing this[Rechtsformen rechtsform]
            {
                get
                {
                    MultiLing ml;
                    if (!rfMultis.TryGetValue(rechtsform, out ml))
                    {
                        ml = new MultiLing(rechtsform);
                        ml.CultureTextChanged += multiLing_CultureTextChanged;
                        rfMultis.Add(rechtsform, ml);
                    }
                    return ml;
                }
            }

            public event EventHandler CultureTextChanged;

            /// <summary>
            /// Returns the live key collection. Enumerating it while the indexer adds a form
            /// throws, so callers copy it into a list first.
            /// </summary>
            public IEnumerable<Rechtsformen> GetRechtsformen()
            {
                return rfMultis.Keys;
            }

            /// <summary>
            /// A new list of culture names over all legal forms, each listed once in first-seen
            /// order.
            /// </summary>
            public IEnumerable<string> GetCultureNames()
            {
                List<string> cultures = new List<string>();
                foreach (MultiLing value in rfMultis.Values)
                {
                    foreach (string culture in value.GetCultureNames())
                    {
                        if (!cultures.Contains(culture))
                        {
                            cultures.Add(culture);
                        }
                    }
                }
                return cultures;
            }

            /// <summary>
            /// Also true for a legal form that was only read through the indexer and has no texts.
            /// </summary>
            public bool Exists(Rechtsformen rechtsform)
            {
                return rfMultis.ContainsKey(rechtsform);
            }

            /// <summary>
            /// Looks up without creating, so it does not add entries the way the indexer does.
            /// </summary>
            public bool Exists(Rechtsformen rechtsform, string cultureName)
            {
                MultiLing ml;
                if (!rfMultis.TryGetValue(rechtsform, out ml))
                {
                    return false;
                }
                return ml.Exists(cultureName);
            }

            private void multiLing_CultureTextChanged(object sender, EventArgs e)
            {
                OnCultureTextChanged(e);
            }

            private void OnCultureTextChanged(EventArgs e)
            {
                if (CultureTextChanged != null)
                {
                    CultureTextChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Culture texts for one legal form. An empty text is never stored; such a culture is
        /// simply absent and reads as empty.
        /// </summary>
        [Serializable]
        public sealed class MultiLing
        {
            private readonly Rechtsformen rechtsform;
            private readonly Dictionary<string, string> cultureTexte;
            private bool changed;

            private MultiLing()
            {
                cultureTexte = new Dictionary<string, string>();
            }

            internal MultiLing(Rechtsformen rechtsform)
                : this()
            {
                this.rechtsform = rechtsform;
            }

            public Rechtsformen Rechtsform
            {
                get { return rechtsform; }
            }

            public bool Changed
            {
                get
                {
                    return changed;
                }
                set
                {
                    changed = value;
                }
            }

            /// <summary>
            /// A missing culture reads as empty. A write that changes the value removes the culture
            /// for an empty or null text and otherwise adds or replaces it, then marks Changed and
            /// raises CultureTextChanged. Example: writing "" to a missing culture matches the
            /// current empty value and changes nothing.
            /// </summary>
            public string this[string cultureName]
            {
                get
                {
                    string cultureText;
                    if (cultureTexte.TryGetValue(cultureName, out cultureText))
                    {
                        return cultureText;
                    }
                    return String.Empty;
                }
                set
                {
                    if (value != this[cultureName])
                    {
                        if (String.IsNullOrEmpty(value))
                        {
                            if (cultureTexte.ContainsKey(cultureName))
                            {
                                cultureTexte.Remove(cultureName);
                            }
                        }
                        else if (cultureTexte.ContainsKey(cultureName))
                        {
                            cultureTexte[cultureName] = value;
                        }
                        else
                        {
                            cultureTexte.Add(cultureName, value);
                        }
                        Changed = true;
                        OnCultureTextChanged(EventArgs.Empty);
                    }
                }
            }

            public event EventHandler CultureTextChanged;

            public bool Exists(string cultureName)
            {
                return cultureTexte.ContainsKey(cultureName);
            }

            /// <summary>
            /// Returns the live key collection of stored cultures.
            /// </summary>
            public IEnumerable<string> GetCultureNames()
            {
                return cultureTexte.Keys;
            }


            private void OnCultureTextChanged(EventArgs e)
            {
                if (CultureTextChanged != null)
                {
                    CultureTextChanged(this, e);
                }
            }
        }
        #endregion MultiLing

        #region XBRL Key

        /// <summary>
        /// XBRL keys per e-balance version. A version without its own key reads the nearest lower
        /// version that has one.
        /// </summary>
        [Serializable]
        public sealed class XbrlKeyCollection
        {
            private readonly Dictionary<EBilanzVersionen, string> keys;

            /// <summary>
            /// Not serialized, so it reads false after deserialization.
            /// </summary>
            [NonSerialized] private bool changed;
            /// <summary>
            /// Not serialized, so it is false after deserialization and KeyChanged stays silent
            /// until SetKeys or the constructor has set it.
            /// </summary>
            [NonSerialized] private bool raiseKeyChangedEvent;

            internal XbrlKeyCollection()
            {
                keys = new Dictionary<EBilanzVersionen, string>();
                raiseKeyChangedEvent = true;
            }

            /// <summary>
            /// Replaces all keys without events and clears Changed at the end. Versions are written
            /// from highest to lowest so that a higher version whose key equals a lower one is
            /// still stored. In ascending order the indexer would see the inherited key as equal
            /// and skip it.
            /// </summary>
            [Obsolete("Nur für interne Verwendung")]
            internal void SetKeys(IDictionary<EBilanzVersionen, string> collection)
            {
                if (collection == null)
                {
                    throw new ArgumentNullException("collection");
                }

                raiseKeyChangedEvent = false;
                keys.Clear();
                foreach (EBilanzVersionen v in collection.Keys.OrderByDescending(x => x))
                {
                    this[v] = collection[v];
                }

                Changed = false;
                raiseKeyChangedEvent = true;
            }

            public bool Changed
            {
                get
                {
                    return changed;
                }
                set
                {
                    changed = value;
                }
            }

            /// <summary>
            /// Falls back through lower versions by integer value down to 0. Example: with keys at
            /// values 0 ("A") and 2 ("C"), version 1 reads "A" and version 3 reads "C". A version
            /// with nothing at or below it reads empty.
            /// </summary>
            public string this[EBilanzVersionen version]
            {
                get
                {
                    string xbrlKey;
                    if (keys.TryGetValue(version, out xbrlKey) && !String.IsNullOrEmpty(xbrlKey))
                    {
                        return xbrlKey;
                    }
                    for (int index = (int)version - 1; index >= 0; index--)
                    {
                        EBilanzVersionen v = (EBilanzVersionen)index;
                        if (keys.TryGetValue(v, out xbrlKey) && !String.IsNullOrEmpty(xbrlKey))
                        {
                            return xbrlKey;
                        }
                    }
                    return String.Empty;
                }
                // Compares with the inherited value. Example: with only version 0 holding "A",
                // writing "A" to version 1 stores nothing. Writing "B" stores it, and writing ""
                // afterwards removes it, so version 1 reads "A" again.
                set
                {
                    if (this[version] != value)
                    {
                        if (String.IsNullOrEmpty(value))
                        {
                            keys.Remove(version);
                        }
                        else if (!keys.ContainsKey(version))
                        {
                            keys.Add(version, value);
                        }
                        else
                        {
                            keys[version] = value;
                        }
                        // The event is raised before Changed is set, so handlers still see the
                        // previous Changed value.
                        OnKeyChanged(EventArgs.Empty);
                        Changed = true;
                    }
                }
            }

            /// <summary>
            /// Returns the version whose own key the indexer would return, or the requested version
            /// when none applies. Example: with keys at 0 and 2, version 1 gives 0 and version 3
            /// gives 2.
            /// </summary>
            public EBilanzVersionen KeyFrom(EBilanzVersionen version)
            {
                string xbrlKey;
                if (keys.TryGetValue(version, out xbrlKey) && !String.IsNullOrEmpty(xbrlKey))
                {
                    return version;
                }
                for (int index = (int)version - 1; index >= 0; index--)
                {
                    EBilanzVersionen v = (EBilanzVersionen)index;
                    if (keys.TryGetValue(v, out xbrlKey) && !String.IsNullOrEmpty(xbrlKey))
                    {
                        return v;
                    }
                }
                return version;
            }

            /// <summary>
            /// A copy listing only versions with their own key. Versions that merely inherit a key
            /// are not included.
            /// </summary>
            public List<EBilanzVersionen> GetVersions()
            {
                return new List<EBilanzVersionen>(keys.Keys);
            }

            public event EventHandler KeyChanged;

            /// <summary>
            /// Raised only while the gate is open. SetKeys closes it during loading.
            /// </summary>
            private void OnKeyChanged(EventArgs e)
            {
                if (raiseKeyChangedEvent && KeyChanged != null)
                {
                    KeyChanged(this, e);
                }
            }
        }
        #endregion XBRL Key

        #endregion Komponenten

        #region IComparable Members

        /// <summary>
        /// Orders data versions by GueltigAb alone, so equal dates compare as 0. The other instance
        /// must not be null.
        /// </summary>
        public int CompareTo(GliederungPositionDaten other)
        {
            return GueltigAb.CompareTo(other.GueltigAb);
        }

        #endregion IComparable Members
    }
}
