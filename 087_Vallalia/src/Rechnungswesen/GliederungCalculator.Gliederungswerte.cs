/*
 * Holds the computed values of a Gliederungswerte, which is either an HGB or an XBRL value list
 * (IsXbrl decides which), and answers lookups by position, id, numbers and account through lookup
 * dictionaries that are built together on the first lookup and discarded whenever a position is
 * added. Get43SonstigeKonten walks the flat HGB positions and gathers qualifying account values
 * into a new Positionwert43Sonstige with per-period totals. Per-object boolean flags of WertBase
 * values, such as FromVerbund and VisibleAlways, are kept in one dictionary on the owning
 * Gliederungswerte rather than on the objects. Each CalcZeitraum is mapped to a CalcZeitraumKey
 * object, and value dictionaries are keyed by those keys. Positionwert derives its displayed
 * numbering by counting visible preceding siblings that share its numbering scheme.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vallalia;

namespace Vallalia.Rechnungswesen
{
    public partial class GliederungCalculator : IDisposable
    {
        #region Data classes
        public sealed partial class Gliederungswerte : IGliederungswerte
        {
            /// <summary>
            /// Returns null when the XBRL position has no value; the lookup goes through the cached
            /// dictionary, so it sees every position added so far.
            /// </summary>
            public XbrlPositionwert FindPositionswert(XbrlPosition position)
            {
                if (position == null)
                    throw new ArgumentNullException(nameof(position));

                CheckDictionaries();
                cacheDictXbrlPos.TryGetValue(position, out XbrlPositionwert overwert);
                return overwert;
            }

            /// <summary>
            /// Two-level lookup, first by Gliederung.Nummer and then by the position Nummer;
            /// returns null if either level misses. Where several positions share both numbers, the
            /// first one in GetFlatPositions order is the one found.
            /// </summary>
            public Positionwert FindPositionswert(int gliederungsNr, int positionNr)
            {
                CheckDictionaries();
                if (cacheDictGliedPos.TryGetValue(gliederungsNr, out var value)
                    && value.TryGetValue(positionNr, out var posValue))
                {
                    return posValue;
                }
                return null;
            }

            /// <summary>
            /// Keyed by Position.Id; for duplicate ids the first flat position wins, and null is
            /// returned for an unknown id.
            /// </summary>
            public Positionwert FindPositionswert(long positionId)
            {
                CheckDictionaries();
                cacheDictPosId.TryGetValue(positionId, out var value);
                return value;
            }

            /// <summary>
            /// Never returns null: an unknown account id yields an empty read-only collection. A
            /// known id yields every Positionkontenwert of that account across all positions, in
            /// flat position order.
            /// </summary>
            public ReadOnlyCollection<Positionkontenwert> FindPositionkontenwerte(long kontoId)
            {
                CheckDictionaries();
                cacheDictKtoId.TryGetValue(kontoId, out var value);
                // AsReadOnly wraps the cached list itself. Because ClearDictionaries drops the
                // lists instead of emptying them, a collection returned earlier keeps the content
                // it had when the cache was built.
                return (value ?? new List<Positionkontenwert>()).AsReadOnly();
            }

            /// <summary>
            /// Only allowed on an HGB list; an XBRL list throws before the null check runs.
            /// </summary>
            internal void AddPosition(Positionwert position)
            {
                if (IsXbrl)
                    throw new InvalidOperationException("Bei einer XBRL Werteauflistung kann keine HGB Position gehalten werden");

                if (position == null)
                    throw new ArgumentNullException(nameof(position));

                // Adding a position makes the read-only view and every lookup dictionary stale, so
                // both are reset and rebuilt on the next access.
                positionen.Add(position);
                this.positionenReadOnly = null;
                ClearDictionaries();
            }

            /// <summary>
            /// Mirror of the HGB overload: only allowed when IsXbrl is true, and it invalidates the
            /// XBRL view and all lookup caches.
            /// </summary>
            internal void AddPosition(XbrlPositionwert position)
            {
                if (!IsXbrl)
                    throw new InvalidOperationException("Bei einer HGB Werteauflistung kann keine XBRL Position gehalten werden");

                if (position == null)
                    throw new ArgumentNullException(nameof(position));


                xbrlPositionen.Add(position);
                this.xbrlPositionenReadOnly = null;
                ClearDictionaries();
            }

            /// <summary>
            /// Rebuilds all five dictionaries in one pass when any one of them is null, so they are
            /// always consistent with each other. ClearDictionaries nulls them all, and every Find
            /// method calls this first.
            /// </summary>
            private void CheckDictionaries()
            {
                if (cacheDictGliedPos == null
                    || cacheDictPosId == null
                    || cacheDictPos == null
                    || cacheDictKtoId == null
                    || cacheDictXbrlPos == null)
                {
                    cacheDictPosId = new Dictionary<long, Positionwert>();
                    cacheDictPos = new Dictionary<GliederungPosition, Positionwert>();
                    cacheDictGliedPos = new Dictionary<int, Dictionary<int, Positionwert>>();
                    cacheDictKtoId = new Dictionary<long, List<Positionkontenwert>>();

                    cacheDictXbrlPos = new Dictionary<XbrlPosition, XbrlPositionwert>();

                    foreach (var pos in GetFlatPositions())
                    {
                        // ContainsKey guards make the first occurrence win and skip later
                        // duplicates, where a plain Dictionary.Add would throw.
                        if (!cacheDictPosId.ContainsKey(pos.Position.Id))
                            cacheDictPosId.Add(pos.Position.Id, pos);

                        if (!cacheDictPos.ContainsKey(pos.Position))
                            cacheDictPos.Add(pos.Position, pos);


                        // The inner dictionary for a Gliederung number is created the first time
                        // that number is met and then reused for its other positions.
                        if (!cacheDictGliedPos.TryGetValue(pos.Position.Gliederung.Nummer, out Dictionary<int, Positionwert> subValue))
                        {
                            subValue = new Dictionary<int, Positionwert>();
                            cacheDictGliedPos.Add(pos.Position.Gliederung.Nummer, subValue);
                        }
                        if (!subValue.ContainsKey(pos.Position.Nummer))
                            subValue.Add(pos.Position.Nummer, pos);


                        // Account values without a Konto are left out of the account index;
                        // several positions may share one account, so each id maps to a list.
                        foreach (var kto in pos.Konten)
                        {
                            if (kto.Konto != null)
                            {
                                if (!cacheDictKtoId.TryGetValue(kto.Konto.Id, out List<Positionkontenwert> kontoList))
                                {
                                    kontoList = new List<Positionkontenwert>();
                                    cacheDictKtoId.Add(kto.Konto.Id, kontoList);
                                }
                                kontoList.Add(kto);
                            }
                        }
                    }

                    // XBRL values whose XbrlPosition is null cannot be indexed and are skipped.
                    foreach (var pos in GetFlatXbrlPositions())
                    {
                        if (pos.XbrlPosition != null && !cacheDictXbrlPos.ContainsKey(pos.XbrlPosition))
                            cacheDictXbrlPos.Add(pos.XbrlPosition, pos);
                    }
                }
            }

            /// <summary>
            /// Invalidation only; nothing is rebuilt until the next lookup calls CheckDictionaries.
            /// </summary>
            internal void ClearDictionaries()
            {
                cacheDictPosId = null;
                cacheDictPos = null;
                cacheDictGliedPos = null;
                cacheDictKtoId = null;
                cacheDictXbrlPos = null;
            }

            /// <summary>
            /// Every requested period starts at zero, and duplicate periods make Dictionary.Add
            /// throw. For an XBRL list the result has no accounts and all totals stay zero.
            /// </summary>
            public Positionwert43Sonstige Get43SonstigeKonten(IEnumerable<CalcZeitraum> zeitraeume)
            {
                if (zeitraeume == null)
                    throw new ArgumentNullException(nameof(zeitraeume));

                var werte = new Dictionary<CalcZeitraum, decimal>();
                foreach (var zr in zeitraeume)
                {
                    werte.Add(zr, decimal.Zero);
                }

                var pos = new Positionwert43Sonstige(this, werte);

                if (IsXbrl)
                    return pos;

                // Remembers, for each Wechselkonto, the per-period values of its first entry so
                // that later occurrences can be merged into it.
                var already = new Dictionary<Konto, Dictionary<CalcZeitraum, decimal>>();
                foreach (var p in this.GetFlatPositions())
                {
                    // Two kinds of positions qualify: every Aktiva or Passiva position, and
                    // Bilanz, GuV or Eigenkapital positions whose account transfer mode is
                    // UebernahmeBelassen_Aufrunden.
                    var zuSumme = p.Position.Bereich == GliederungBereich.Aktiva || p.Position.Bereich == GliederungBereich.Passiva;
                    var zuSummeUebernahmeKonten = p.Position.CurrentDaten.WertUebernahmeKonten == GliederungWertUebernahmeKonten.UebernahmeBelassen_Aufrunden
                                                    && (p.Position.Bereich == GliederungBereich.Bilanz || p.Position.Bereich == GliederungBereich.Gewinn_und_Verlust || p.Position.Bereich == GliederungBereich.Eigenkapital);

                    // Verbund positions and positions without accounts never contribute. Transfer
                    // positions ignore IsVisibleBy but are excluded when Visible is explicitly
                    // false.
                    if (!p.FromVerbund &&
                        (zuSumme || zuSummeUebernahmeKonten)
                        && p.Konten.Count != 0
                        && (zuSummeUebernahmeKonten || p.IsVisibleBy(zeitraeume, null))
                        && !(zuSummeUebernahmeKonten && p.Visible == false))
                    {
                        var alleStatistik = p.IsSummeStatistikKontenBewegt(zeitraeume);
                        var alleEbVortrag = p.IsSummeEbVortragKontenBewegt(zeitraeume);

                        // A normal position whose accounts are all statistics accounts and all EB
                        // carry-forward accounts skips this test and goes straight to collecting
                        // its accounts.
                        if (zuSummeUebernahmeKonten || !alleStatistik || !alleEbVortrag)
                        {
                            // The flag named add stays true, and the position is skipped, unless
                            // some account disqualifies the skip. For a normal position that is a
                            // visible account that is not a lone statistics or EB carry-forward
                            // account; for a transfer position it is any account with a nonzero EB
                            // in a requested period.
                            var add = true;
                            foreach (var ktoWert in p.Konten)
                            {
                                if (!zuSummeUebernahmeKonten)
                                {
                                    if ((alleStatistik || !ktoWert.IsStatistikKonto) && (alleEbVortrag || !ktoWert.IsEbVortragKonto) && ktoWert.IsVisibleBy(zeitraeume, null))
                                        add = false;
                                }
                                else if (zuSummeUebernahmeKonten)
                                {
                                    foreach (var zr in zeitraeume)
                                    {
                                        if (ktoWert.OrgWerte.TryGetValue(zr, out var values) && values.EB != decimal.Zero)
                                        {
                                            add = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (add)
                                continue;
                        }
                        // Normal positions contribute only visible accounts; transfer positions
                        // contribute only accounts that have a nonzero EB in at least one
                        // requested period.
                        foreach (var ktoWert in p.Konten)
                        {
                            if (zuSummeUebernahmeKonten || ktoWert.IsVisibleBy(zeitraeume, null))
                            {
                                if (zuSummeUebernahmeKonten)
                                {
                                    bool hasWert = false;
                                    foreach (var zr in zeitraeume)
                                    {
                                        if (ktoWert.OrgWerte.TryGetValue(zr, out var values) && values.EB != decimal.Zero)
                                        {
                                            hasWert = true;
                                            break;
                                        }
                                    }
                                    if (!hasWert)
                                        continue;
                                }

                                var konteWerte = new Dictionary<CalcZeitraum, decimal>();
                                foreach (var zr in zeitraeume)
                                {
                                    // Normal accounts use their computed period value, negated
                                    // when Vorzeichenwechsel is set; for example 150 becomes -150.
                                    // Transfer accounts use the EB of OrgWerte, and a missing
                                    // period stays at zero.
                                    decimal wert = default(decimal);
                                    if (!zuSummeUebernahmeKonten)
                                    {
                                        wert = ktoWert.GetWert(zr);

                                        if (ktoWert.Vorzeichenwechsel)
                                            wert = wert * decimal.MinusOne;
                                    }
                                    else
                                    {
                                        if (zuSummeUebernahmeKonten && ktoWert.OrgWerte.TryGetValue(zr, out var values))
                                            wert = values.EB;
                                    }

                                    konteWerte.Add(zr, wert);
                                    // The total grows for every account occurrence, including
                                    // Wechselkonto repeats that are merged below instead of being
                                    // listed again.
                                    werte[zr] += wert;
                                }
                                var ktoWertSonst = new Positionkontenwert43Sonstige(this, ktoWert.Konto, konteWerte, pos);
                                // Accounts without a Konto or not marked Wechselkonto are always
                                // listed. A Wechselkonto is listed once; for normal positions its
                                // later occurrences are summed into the first entry's stored
                                // values, and for transfer positions they are dropped.
                                if (ktoWert.Konto == null || !ktoWert.Wechselkonto)
                                {
                                    pos.Konten.Add(ktoWertSonst);
                                }
                                else
                                {
                                    if (already.TryGetValue(ktoWert.Konto, out var other))
                                    {
                                        if (!zuSummeUebernahmeKonten)
                                        {
                                            foreach (var zr in konteWerte.Keys)
                                            {
                                                // Both dictionaries were filled from the same
                                                // zeitraeume, so every key exists in both.
                                                other[zr] = other[zr] + konteWerte[zr];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        pos.Konten.Add(ktoWertSonst);
                                        already.Add(ktoWert.Konto, konteWerte);
                                    }
                                }
                            }
                        }
                    }
                }
                // Sorting happens only when Kontenplan is positive. Numeric account numbers
                // compare as numbers and come before non-numeric ones, and two non-numeric ones
                // compare as strings. For example 900 sorts before 1000, although as strings 1000
                // would come first.
                if (this.Kontenplan > 0 && pos.Konten.Count > 0)
                {
                    pos.Konten.Sort((x2, y2) =>
                    {
                        string sortX = string.Concat(x2.Kontonummer);
                        string sortY = y2.Kontonummer;

                        if (long.TryParse(sortX, out long longX) && long.TryParse(sortY, out long longY))
                            return longX.CompareTo(longY);
                        if (long.TryParse(sortX, out longX))
                            return -1;
                        if (long.TryParse(sortY, out longY))
                            return 1;

                        return sortX.CompareTo(sortY);
                    });
                }

                return pos;
            }

            /// <summary>
            /// Returns HGB or XBRL flat positions according to IsXbrl, so callers of the interface
            /// need not know the list type.
            /// </summary>
            IEnumerable<IPositionwert> IGliederungswerte.GetFlatPositions()
            {
                if (!this.IsXbrl)
                    return this.GetFlatPositions();

                return this.GetFlatXbrlPositions();
            }

            /// <summary>
            /// Builds a new list on every access; callers get a snapshot rather than a live view.
            /// </summary>
            ReadOnlyCollection<IPositionwert> IGliederungswerte.Positionen
            {
                get
                {
                    if (!this.IsXbrl)
                        return this.Positionen.OfType<IPositionwert>().ToList().AsReadOnly();

                    return this.XbrlPositionen.OfType<IPositionwert>().ToList().AsReadOnly();
                }
            }

            /// <summary>
            /// XBRL values are resolved through their XbrlPosition and WertBase values through
            /// their GliederungPosition. Anything else, or a value without a position, yields null.
            /// </summary>
            IPositionwert IGliederungswerte.FindPositionswert(IWertBase wert)
            {
                if (wert == null)
                    throw new ArgumentNullException(nameof(wert));

                if (wert is IWertBaseXbrl xbrlWert && xbrlWert.XbrlPosition != null)
                    return this.FindPositionswert(xbrlWert.XbrlPosition);

                if (wert is WertBase baseWert && baseWert.Position != null)
                    return this.FindPositionswert(baseWert.Position);

                return null; 
            }

            /// <summary>
            /// An HGB value uses its own position and an XBRL value uses the first
            /// GliederungPosition of its XbrlPosition. With no position, all outputs fall back to
            /// false, false and BooleanDefaultable.Default; otherwise the answer comes from
            /// Gliederung.IsPositionFormelUebernahmeInSumme.
            /// </summary>
            public static void IsFormelUebernahmeInSumme(IPositionwert pos, out bool hasFormel, out bool formelUebernahmeInSumme, out BooleanDefaultable formelAnzeigenWieSum)
            {
                GliederungPosition posGlied = null;
                if (pos != null)
                {
                    if (pos is Positionwert hgbWert)
                        posGlied = hgbWert.Position;
                    else if (pos is XbrlPositionwert xbrlWert)
                        posGlied = xbrlWert.XbrlPosition?.Positionen?.FirstOrDefault();
                }

                if (posGlied == null)
                {
                    hasFormel = false;
                    formelUebernahmeInSumme = false;
                    formelAnzeigenWieSum = BooleanDefaultable.Default;
                }
                else
                {
                    Gliederung.IsPositionFormelUebernahmeInSumme(posGlied, out hasFormel, out formelUebernahmeInSumme, out formelAnzeigenWieSum);
                }
            }

            /// <summary>
            /// Flags are bits of one enum value per object. Setting ORs the bit in; clearing ANDs
            /// it out and removes the entry once no bit is left, so the dictionary holds only
            /// objects with at least one flag set. Passing None is rejected because it would change
            /// nothing.
            /// </summary>
            internal void SetBooleanProperty(WertBase objekt, GliedCalcWerteBooleanProperties property, bool value)
            {
                if (objekt == null)
                    throw new ArgumentNullException(nameof(objekt));

                if (property == GliedCalcWerteBooleanProperties.None)
                    throw new ArgumentException("Keinen bool Eigenschaft angegeben", nameof(property));

                if (value)
                {
                    if (!this.booleanProperties.ContainsKey(objekt))
                        this.booleanProperties.Add(objekt, property);
                    else
                        this.booleanProperties[objekt] |= property;
                }
                else
                {
                    if (!this.booleanProperties.ContainsKey(objekt))
                        return;

                    this.booleanProperties[objekt] &= ~property;
                    if (this.booleanProperties[objekt] == GliedCalcWerteBooleanProperties.None)
                        this.booleanProperties.Remove(objekt);
                }
            }

            internal bool GetBooleanProperty(WertBase objekt, GliedCalcWerteBooleanProperties property)
            {
                if (objekt == null)
                    throw new ArgumentNullException(nameof(objekt));

                if (property == GliedCalcWerteBooleanProperties.None)
                    throw new ArgumentException("Keinen bool Eigenschaft angegeben", nameof(property));

                // An object without an entry reports false for every flag.
                return this.booleanProperties.TryGetValue(objekt, out GliedCalcWerteBooleanProperties value) ? (value & property) != GliedCalcWerteBooleanProperties.None : false;
            }

            /// <summary>
            /// Creates one key object per distinct CalcZeitraum on first use and records the
            /// reverse mapping as well, so both dictionaries always grow together and the same
            /// period always gets the same key in this list.
            /// </summary>
            internal CalcZeitraumKey GetZeitraumKey(CalcZeitraum cz)
            {
                if (!this.calcZeitraumKeys.TryGetValue(cz, out var key))
                {
                    this.calcZeitraumKeys.Add(cz, key = new CalcZeitraumKey());
                    this.calcZeitraumKeysReverse.Add(key, cz);
                }

                return key;
            }

            /// <summary>
            /// A null or unknown key yields the default CalcZeitraum instead of throwing.
            /// </summary>
            internal CalcZeitraum GetZeitraum(CalcZeitraumKey czk)
            {
                if (czk == null)
                    return default(CalcZeitraum);

                if (this.calcZeitraumKeysReverse.TryGetValue(czk, out var key))
                    return key;

                return default(CalcZeitraum);
            }
        }

        public abstract partial class WertBase : IWertBase
        {
            private readonly Gliederungswerte werteListe;
            private readonly GliederungPosition position;

            /// <summary>
            /// The period values are rekeyed through the owning list's CalcZeitraumKey objects, so
            /// werteListe must already be set. FromVerbund is written into the owner's flag
            /// dictionary; false adds no entry.
            /// </summary>
            protected WertBase(Gliederungswerte werteListe, GliederungPosition position, Dictionary<CalcZeitraum, decimal> werte, bool fromVerbund)
            {
                this.werteListe = werteListe;
                this.position = position;

                this.Werte = werte.ToDictionary(x => this.werteListe.GetZeitraumKey(x.Key), x => x.Value);

                this.FromVerbund = fromVerbund;
            }

            public abstract bool IsVisible { get; }

            public abstract string Numerierung { get; }

            public abstract bool NumerierungAnzeigen { get; }

            public abstract string Bezeichnung { get; }

            public virtual Gliederungswerte WerteListe => this.werteListe;

            IGliederungswerte IWertBase.WerteListe => this.WerteListe;

            public virtual GliederungPosition Position => this.position;

            public virtual bool HasPosition => this.position != null;

            /// <summary>
            /// Keyed by CalcZeitraumKey; only the periods passed to the constructor are present.
            /// </summary>
            internal Dictionary<CalcZeitraumKey, decimal> Werte { get; }

            /// <summary>
            /// Not backed by a field; the value lives in the owning Gliederungswerte's flag
            /// dictionary, keyed by this object.
            /// </summary>
            public bool FromVerbund
            {
                get => this.WerteListe.GetBooleanProperty(this, GliedCalcWerteBooleanProperties.FromVerbund);
                private set => this.WerteListe.SetBooleanProperty(this, GliedCalcWerteBooleanProperties.FromVerbund, value);
            }

            /// <summary>
            /// Passes null periods to the abstract overload, leaving the period selection to the
            /// implementation.
            /// </summary>
            public bool IsVisibleBy(IEnumerable<KontenwertArt> wertArten) => IsVisibleBy(null, wertArten);

            public abstract bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten);

            /// <summary>
            /// Throws KeyNotFoundException for a period that was not part of the values given at
            /// construction.
            /// </summary>
            public decimal GetWert(CalcZeitraum zeitraum) => this.Werte[this.WerteListe.GetZeitraumKey(zeitraum)];

            public override string ToString() => this.Bezeichnung;

            public abstract string NumerierungBy(IEnumerable<KontenwertArt> wertArten);

            public abstract bool CanDisplayValue { get; }
        }

        public sealed partial class Positionwert : WertBase, IPositionwert
        {
            /// <summary>
            /// Child positions; a child's numbering is computed among these siblings.
            /// </summary>
            private readonly List<Positionwert> positionen;
            private ReadOnlyCollection<Positionwert> positionenReadOnly;

            /// <summary>
            /// The statistics and EB carry-forward dictionaries start empty and are keyed by
            /// CalcZeitraumKey like Werte.
            /// </summary>
            private readonly Dictionary<CalcZeitraumKey, decimal?> statistikWerte;
            private readonly Dictionary<CalcZeitraumKey, decimal?> ebVortragWerte;
            private readonly Dictionary<CalcZeitraumKey, bool?> isVisibleWhen;

            private readonly bool? visible;

            private string gliederungstext;

            internal Positionwert(Gliederungswerte gliederungswerte, GliederungPosition position, Dictionary<CalcZeitraum, decimal> werte, bool fromVerbund, string gliederungstext, bool? visible, Kapitalfehlbetrag kapitalfehlbetrag, Dictionary<CalcZeitraum, bool?> isVisibleWhen) : base(gliederungswerte, position, werte, fromVerbund)
            {
                this.Konten = new List<Positionkontenwert>();
                this.positionen = new List<Positionwert>();
                this.statistikWerte = new Dictionary<CalcZeitraumKey, decimal?>();
                this.ebVortragWerte = new Dictionary<CalcZeitraumKey, decimal?>();

                // Per-period visibility is rekeyed the same way as the values, so it must not be
                // null.
                this.isVisibleWhen = isVisibleWhen.ToDictionary(x => gliederungswerte.GetZeitraumKey(x.Key), x => x.Value);

                this.gliederungstext = gliederungstext;
                this.visible = visible;
                this.Kapitalfehlbetrag = kapitalfehlbetrag;
            }

            /// <summary>
            /// Stored as a flag in the owning list's dictionary, like FromVerbund.
            /// </summary>
            internal bool VisibleAlways { get => WerteListe.GetBooleanProperty(this, GliedCalcWerteBooleanProperties.VisibleAlways); set => WerteListe.SetBooleanProperty(this, GliedCalcWerteBooleanProperties.VisibleAlways, value); }

            internal bool? Visible => this.visible;

            public override string Numerierung => NumerierungBy(WerteListe.ZeitraumListKontenwertarten);

            /// <summary>
            /// When numbering is shown, a preceding sibling counts only if it has a value in this
            /// list that is visible for the given value kinds; the count is then formatted by
            /// Gliederung.GetNummerierung. Otherwise the result is an empty string.
            /// </summary>
            public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
            {
                if (this.Position.CurrentDaten.NumerierungAnzeigen)
                {
                    var number = GetIndexNumerierung(item =>
                    {
                        var pos = this.WerteListe.FindPositionswert(item);

                        if (pos != null && pos.IsVisibleBy(wertArten))
                            return true;

                        return false;
                    });

                    return Gliederung.GetNummerierung(this.Position.CurrentDaten.Numerierung, number);
                }

                return string.Empty;
            }

            /// <summary>
            /// Walks backwards from this position's index among its siblings, which are the
            /// parent's children or the top-level positions. Each visible predecessor with the same
            /// numbering scheme adds one, and others are passed over. The walk stops at the first
            /// visible one where either position restarts numbering; if this position itself
            /// restarts, the net result is 0. With visible siblings A, B, C and no restarts, C gets
            /// 2; if B restarts, C gets 1. A position not in the list gets 0, because IndexOf
            /// returns -1.
            /// </summary>
            public int GetIndexNumerierung(GliederungPositionVisibleCallback positionVisibleCallback)
            {
                var list = this.Parent?.Positionen ?? this.WerteListe.Positionen;
                int number = 0;
                bool found = false;

                for (int i = list.IndexOf(this); i >= 0; i--)
                {
                    if (i > 0)
                    {
                        var last = list[i - 1];

                        if (last.Position?.CurrentDaten != null)
                        {
                            if (this.Position?.CurrentDaten != null
                                && last.Position.CurrentDaten.Numerierung == this.Position.CurrentDaten.Numerierung)
                            {
                                var pos = last.Position;

                                var visible = positionVisibleCallback == null || positionVisibleCallback(pos);

                                if (visible)
                                {
                                    if (this.Position.CurrentDaten.NumerierungNeubeginnen || last.Position.CurrentDaten.NumerierungNeubeginnen)
                                    {
                                        found = true;
                                        if (this.Position.CurrentDaten.NumerierungNeubeginnen)
                                            number--;
                                    }
                                    number++;
                                }
                            }
                        }

                        if (found)
                            break;
                    }
                }

                return number;
            }

            public override bool NumerierungAnzeigen => this.Position.CurrentDaten.NumerierungAnzeigen;

            public override string Bezeichnung => this.gliederungstext;

            public override bool IsVisible => IsVisibleBy(WerteListe.ZeitraumListKontenwertarten);

            /// <summary>
            /// Delegates with false as the third argument to the three-argument overload.
            /// </summary>
            public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
            {
                return IsVisibleBy(zeitraeume, wertArten, false);
            }

        }
        #endregion
    }
}
