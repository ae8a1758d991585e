/*
 * Defines the per-account value rows that sit under a balance-sheet layout position: ordinary and
 * XBRL account rows, fixed-asset rows, personal-account rows and a capital-shortfall row, all
 * built on the shared WertBase. Each row is built with its period values, gets its number and
 * label from the account or asset behind it, and decides for itself whether it appears in a given
 * view of periods and value types. Two flags per row, sign change and switch account, are not kept
 * in fields but in the owning Gliederungswerte store, keyed by the row instance. Account rows also
 * collect child fixed-asset and personal-account rows, and cache per-year and per-period results
 * derived from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Vallalia.WX;
using Vallalia.WX.Help;
using Vallalia.Forms;
using Vallalia.Rechnungswesen.Bilanz;
using Vallalia.Rechnungswesen.Anlag.Text;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.Rechnungswesen.Xbrl.Cache;
using Vallalia.Rechnungswesen.AnlageN;
using Vallalia.Common.OSTools;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Übernimmt die Aufgabe der Berechnungen für Zeilen, Positions, XbrlPosition der einzelnen Bilanzen
    /// </summary>
    public partial class GliederungCalculator : IDisposable
    {
        #region Positionkontenwert
        public sealed partial class Positionkontenwert : WertBase, IPositionkontenwert
        {
            /// <summary>
            /// Builds a row for one account under a layout position. The asset and personal-account
            /// lists start empty and are filled later through the exposed lists. OrgWerte keeps the
            /// account's values split by account type next to the summed period values passed to
            /// the base.
            /// </summary>
            internal Positionkontenwert(Gliederungswerte gliederungswerte, GliederungPosition position, Konto konto, Dictionary<CalcZeitraum, decimal> werte, bool fromVerbund, bool vorzeichenwechsel, bool wechselkonto, Dictionary<CalcZeitraum, KontenwertSumme> orgWerte)
                : base(gliederungswerte, position, werte, fromVerbund)
            {
                this.wirtschaftsgueter = new List<KontenWgWert>();
                this.personenkonten = new List<KontenPersKontoWert>();
                this.KontenVerdichtet = new List<Sachkonto>();
                this.konto = konto;
                this.Vorzeichenwechsel = vorzeichenwechsel;
                this.Wechselkonto = wechselkonto;
                this.isIABLetztesJahr = new Dictionary<int, bool>();
                this.summeWgs = new Dictionary<CalcZeitraumKey, decimal>();
                this.OrgWerte = orgWerte;
            }
            /// <summary>
            /// Accounts merged into this row; starts empty and is filled by callers through the
            /// returned list.
            /// </summary>
            public List<Sachkonto> KontenVerdichtet { get; }
            /// <summary>
            /// Werte des Kontos aufgesplittet nach Sachkontenart
            /// </summary>
            internal Dictionary<CalcZeitraum, KontenwertSumme> OrgWerte { get; }
            /// <summary>
            /// Only the setter rejects null; the constructor stores its konto argument without that
            /// check.
            /// </summary>
            public Konto Konto
            {
                get
                {
                    return this.konto;
                }
                set
                {
                    this.konto = value ?? throw new ArgumentNullException("value");
                }
            }
            /// <summary>
            /// Kennung, dass hier ein Vorzeichenwechsel im Saldo erfasst wurde
            /// </summary>
            public bool Vorzeichenwechsel
            {
                // The flag is stored in the shared WerteListe per instance, so reading and writing
                // go through that store rather than a field.
                get { return this.WerteListe.GetBooleanProperty(this, GliedCalcWerteBooleanProperties.Vorzeichenwechsel); }
                private set { this.WerteListe.SetBooleanProperty(this, GliedCalcWerteBooleanProperties.Vorzeichenwechsel, value);  }
            }
            /// <summary>
            /// Kennung dass es sich um ein Wechselkonto handelt
            /// </summary>
            public bool Wechselkonto
            {
                get { return this.WerteListe.GetBooleanProperty(this, GliederungCalculator.GliedCalcWerteBooleanProperties.Wechselkonto); }
                private set { this.WerteListe.SetBooleanProperty(this, GliedCalcWerteBooleanProperties.Wechselkonto, value); }
            }
            /// <summary>
            /// Kontonummer im Konzernkontenplan bzw wenn nicht vorhanden mit Angabe dass nicht im Konzernkontenplan
            /// </summary>
            public string Kontonummer
            {
                get
                {
                    if ((this.konto is Sachkonto))
                    {
                        // A general-ledger account is looked up in the current Kontenplan; if it
                        // has no number there, its own number is shown in parentheses, e.g. an
                        // account numbered 1200 missing from the plan yields "(1200)". Any other
                        // account kind yields an empty string.
                        string nummer = ((Sachkonto)(this.konto)).GetKontonummer(this.Kontenplan);
                        if (String.IsNullOrEmpty(nummer))
                            nummer = "(" + this.konto.Nummer + ")";
                        return nummer;
                    }
                    return String.Empty;
                }
            }
            /// <summary>
            /// Taken from the owning WerteListe, so every row of one list uses the same plan.
            /// </summary>
            public long Kontenplan
            {
                get { return this.WerteListe.Kontenplan; }
            }

            public override string Numerierung
            {
                get { return this.NumerierungBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            /// <summary>
            /// The value types are not used. A general-ledger account always yields a non-empty
            /// Kontonummer, so the parenthesized fallback below is reached only for other account
            /// kinds.
            /// </summary>
            public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
            {
                string numerierung = this.Kontonummer;
                if (!String.IsNullOrEmpty(numerierung))
                    return "" + numerierung;
                return "(" + this.Konto.Nummer + ")";
            }
            public override bool NumerierungAnzeigen
            {
                get { return true; }
            }
            /// <summary>
            /// General-ledger accounts resolve their label against the current Kontenplan; other
            /// accounts use their own stored label. The three properties below follow the same rule
            /// for foreign and annual-statement labels.
            /// </summary>
            public override string Bezeichnung
            {
                get
                {
                    if ((this.konto is Sachkonto))
                        return ((Sachkonto)(this.konto)).GetKontoBezeichnungFibu(this.Kontenplan, false);
                    else
                        return this.konto.BezeichnungFibu;
                }
            }
            public string BezeichnungFremd
            {
                get
                {
                    if ((this.konto is Sachkonto))
                        return ((Sachkonto)(this.konto)).GetKontoBezeichnungFremd(this.Kontenplan, false);
                    else
                        return this.konto.BezeichnungFremd;
                }
            }
            public string BezeichnungJAB
            {
                get
                {
                    if ((this.konto is Sachkonto))
                        return ((Sachkonto)(this.konto)).GetKontoBezeichnungJAB(this.Kontenplan, false);
                    else
                        return this.konto.BezeichnungJAB;
                }
            }
            public string BezeichnungFremdJAB
            {
                get
                {
                    if ((this.konto is Sachkonto))
                        return ((Sachkonto)(this.konto)).GetKontoBezeichnungFremdJAB(this.Kontenplan, false);
                    else
                        return this.konto.BezeichnungFremdJAB;
                }
            }
            /// <summary>
            /// False for any account that is not a general-ledger account; the same holds for
            /// IsEbVortragKonto below.
            /// </summary>
            public bool IsStatistikKonto
            {
                get
                {
                    return this.konto is Sachkonto && ((Sachkonto)this.konto).IsStatistikKonto;
                }
            }
            public bool IsEbVortragKonto
            {
                get
                {
                    return this.konto is Sachkonto && ((Sachkonto)this.konto).IsEbVortragKonto;
                }
            }
            public override bool IsVisible
            {
                get { return this.IsVisibleBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            /// <summary>
            /// A null or empty filter list means every value type or period is in view. The row is
            /// visible as soon as one valid, in-view period either belongs to a mandatory position
            /// with a real plan number or carries a non-zero value. Failing that, fixed-asset
            /// schedules get a second pass over the assets.
            /// </summary>
            public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
            {
                // Copies the filters into lists so that null can be treated as empty and Contains
                // can be used in the loops.
                List<KontenwertArt> wertartensificht = new List<KontenwertArt>(wertArten ?? Array.Empty<KontenwertArt>());
                List<CalcZeitraum> zrsicht = new List<CalcZeitraum>(zeitraeume ?? Array.Empty<CalcZeitraum>());
                // Periods whose CalcZeitraum is not valid are skipped entirely, even if they hold
                // a value.
                foreach (CalcZeitraumKey key in this.Werte.Keys)
                {
                    CalcZeitraum cz = this.WerteListe.GetZeitraum(key);
                    if (cz.IsValid)
                    {
                        // Wertart in Sicht?
                        if (wertartensificht.Count <= 0 || wertartensificht.Contains(cz.WertArt))
                        {
                            // Zeitraum in Sicht?
                            if (zrsicht.Count <= 0 || zrsicht.Contains(cz))
                            {
                                // A mandatory position forces visibility even at zero, but only
                                // when the account has a plan number other than empty or "0". For
                                // example, a zero balance under a mandatory position with number
                                // "0200" is shown, while the same balance with number "0" falls
                                // through to the value check.
                                if (this.HasPosition && this.Position.CurrentDaten.Zwingend && this.Kontenplan > 0 && 
                                    konto is Sachkonto && !String.IsNullOrEmpty(((Sachkonto)this.konto).GetKontonummer(this.Kontenplan)) && 
                                    ((Sachkonto)this.konto).GetKontonummer(this.Kontenplan) != "0")
                                    return true;
                                // Wert ist nicht im Null-Bereich
                                if (this.Werte[key] != 0)
                                    return true;
                            }
                        }
                    }
                }
                // This second pass runs only for fixed-asset schedule lists that have asset rows,
                // so an all-zero account stays visible while it still holds assets that are valid
                // in an in-view period.
                if (this.wirtschaftsgueter.Count > 0 && this.WerteListe.ListenTyp == GliederungswerteListenTypen.Anlagespiegel)
                {
                    // Asset rows can share an asset account, so duplicates are removed before
                    // checking. The sequence is lazy and is evaluated again on each Any call
                    // below.
                    IEnumerable<Vallalia.Anlag.Lib.AfaWgKonto> wgKonten = this.wirtschaftsgueter.Select(x => x.AfaWgKonto).Distinct();
                    foreach (CalcZeitraumKey key in this.Werte.Keys)
                    {
                        CalcZeitraum cz = this.WerteListe.GetZeitraum(key);
                        if (cz.IsValid)
                        {
                            // Wertart in Sicht?
                            if (wertartensificht.Count <= 0 || wertartensificht.Contains(cz.WertArt))
                            {
                                // Zeitraum in Sicht?
                                if (zrsicht.Count <= 0 || zrsicht.Contains(cz))
                                {
                                    // Visible if any asset account has assets valid between the
                                    // period's start and end under the trade/tax balance view.
                                    if (wgKonten.Any(x => x.HasValidWirtschaftsgueter(cz.Beginn, cz.Ende, Vallalia.Anlag.Lib.BetrachtungBilanz.HandelsSteueBilanz)))
                                        return true;
                                }
                            }
                        }
                    }
                }
                // No in-view period had a value, a mandatory number or a valid asset.
                return false;
            }

            public override bool CanDisplayValue
            {
                get
                {
                    return true;
                }
            }
            /// <summary>
            /// Returns the live list, so callers add asset rows directly; GetWertSummeWgs and the
            /// IAB checks read it.
            /// </summary>
            public List<KontenWgWert> Wirtschaftsgueter
            {
                get
                {
                    return wirtschaftsgueter;
                }
            }
            public List<KontenPersKontoWert> Personenkonten
            {
                get
                {
                    return personenkonten;
                }
            }
            /// <summary>
            /// Computed once on first call from the asset rows and then kept, so assets added
            /// afterwards do not change the result.
            /// </summary>
            public bool IsIAB(DateTime stichtag)
            {
                if (!this.isIAB.HasValue)
                    this.isIAB = Wirtschaftsgueter.Any(x => x.AfaWg.IsTemporaeresWg);
                return this.isIAB.Value;
            }
            /// <summary>
            /// Cached per calendar year of the key date: key dates 30.06 and 31.12 of one year
            /// share one entry. True when any asset row is temporary and is in its last IAB year.
            /// </summary>
            public bool IsIABLetztesJahr(DateTime stichtag)
            {
                bool isLastYear;
                if (!this.isIABLetztesJahr.TryGetValue(stichtag.Year, out isLastYear))
                {
                    isLastYear = Wirtschaftsgueter.Any(x => x.AfaWg.IsTemporaeresWg && x.AfaWg.GetIstLetztesJahrIAB(stichtag.Year));
                    this.isIABLetztesJahr.Add(stichtag.Year, isLastYear);
                }
                return isLastYear;
            }
            /// <summary>
            /// Sums the asset rows' values for one period and caches the total under the period's
            /// key. With two assets worth 100 and 250 the first call stores 350; later calls return
            /// 350 even if assets are added afterwards.
            /// </summary>
            public decimal GetWertSummeWgs(CalcZeitraum zr)
            {
                CalcZeitraumKey key = this.WerteListe.GetZeitraumKey(zr);
                decimal summe;
                if (!summeWgs.TryGetValue(key, out summe))
                {
                    summe = 0.0m;
                    foreach (var wg in Wirtschaftsgueter)
                    {
                        summe += wg.GetWert(zr);
                    }
                    summeWgs.Add(key, summe);
                }
                return summe;
            }

            /// <summary>
            /// Builds a new list on every call; OfType drops null entries, and changes to the
            /// returned list do not reach the row.
            /// </summary>
            List<IKontenPersKontoWert> IPositionkontenwert.Personenkonten => Personenkonten.OfType<IKontenPersKontoWert>().ToList();
        }
        #endregion



        #region XbrlPositionkontenwert
        /// <summary>
        /// XBRL variant of the account row. It is tied to an XBRL position instead of a layout
        /// position, and it keeps nullable values so that a missing value can be told apart from
        /// zero.
        /// </summary>
        public sealed class XbrlPositionkontenwert : WertBase, IWertBaseXbrl, IPositionkontenwert
        {
            // Poskonten so genau wie möglich
            private Konto konto;
            private readonly List<XbrlKontenPersKontoWert> personenkonten;
            private readonly Dictionary<CalcZeitraumKey, decimal?> xbrlWerte;
            /// <summary>
            /// The base gets no layout position and the values with null replaced by zero.
            /// xbrlWerte keeps the original nullable values, re-keyed by period key so they can be
            /// looked up with the base's keys.
            /// </summary>
            internal XbrlPositionkontenwert(Gliederungswerte gliederungswerte, XbrlPosition xbrlPosition, Konto konto, Dictionary<CalcZeitraum, decimal?> werte, bool fromVerbund, bool vorzeichenwechsel, bool wechselkonto)
                : base(gliederungswerte, null, werte.ToDictionary(x => x.Key, x => x.Value ?? decimal.Zero), fromVerbund)
            {
                this.personenkonten = new List<XbrlKontenPersKontoWert>();
                this.XbrlPosition = xbrlPosition;
                this.konto = konto;
                this.Vorzeichenwechsel = vorzeichenwechsel;
                this.Wechselkonto = wechselkonto;
                this.xbrlWerte = werte.ToDictionary(x => gliederungswerte.GetZeitraumKey(x.Key), x => x.Value);
            }
            /// <summary>
            /// Marked obsolete as an error so that any code reading Position through this type
            /// fails to compile; XbrlPosition must be used instead.
            /// </summary>
            [Obsolete("XbrlPosition verwenden.", true)]
            public override GliederungPosition Position => base.Position;
            public XbrlPosition XbrlPosition { get; private set; }
            public bool HasXbrlPosition => this.XbrlPosition != null;
            /// <summary>
            /// Null when there is no XBRL position or that position has no Xbrl data.
            /// </summary>
            public XBRLSections? XbrlSection => this.XbrlPosition?.Xbrl?.SectionType;
            /// <summary>
            /// Callers that go through IWertBase see whether an XBRL position is set, not the
            /// unused layout position.
            /// </summary>
            bool IWertBase.HasPosition => HasXbrlPosition; 
            public Konto Konto
            {
                get
                {
                    return this.konto;
                }
                set
                {
                    this.konto = value ?? throw new ArgumentNullException("value");
                }
            }
            public List<XbrlKontenPersKontoWert> Personenkonten
            {
                get
                {
                    return personenkonten;
                }
            }
            public bool Vorzeichenwechsel
            {
                get { return this.WerteListe.GetBooleanProperty(this, GliedCalcWerteBooleanProperties.Vorzeichenwechsel); }
                private set { this.WerteListe.SetBooleanProperty(this, GliedCalcWerteBooleanProperties.Vorzeichenwechsel, value);  }
            }
            /// <summary>
            /// Kennung dass es sich um ein Wechselkonto handelt
            /// </summary>
            public bool Wechselkonto
            {
                get { return this.WerteListe.GetBooleanProperty(this, GliedCalcWerteBooleanProperties.Wechselkonto); }
                private set { this.WerteListe.SetBooleanProperty(this, GliedCalcWerteBooleanProperties.Wechselkonto, value); }
            }
            /// <summary>
            /// Kontonummer im Konzernkontenplan bzw wenn nicht vorhanden mit Angabe dass nicht im Konzernkontenplan
            /// </summary>
            public string Kontonummer
            {
                get
                {
                    if ((this.konto is Sachkonto))
                    {
                        string nummer = ((Sachkonto)(this.konto)).GetKontonummer(this.Kontenplan);
                        if (String.IsNullOrEmpty(nummer))
                            nummer = "(" + this.konto.Nummer + ")";
                        return nummer;
                    }
                    return String.Empty;
                }
            }
            public long Kontenplan
            {
                get { return this.WerteListe.Kontenplan; }
            }

            public override string Numerierung
            {
                get { return this.NumerierungBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
            {
                string numerierung = this.Kontonummer;
                if (!String.IsNullOrEmpty(numerierung))
                    return "" + numerierung;
                return "(" + this.Konto.Nummer + ")";
            }
            public override bool NumerierungAnzeigen
            {
                get { return true; }
            }
            public override string Bezeichnung
            {
                get
                {
                    if ((this.konto is Sachkonto))
                        return ((Sachkonto)(this.konto)).GetKontoBezeichnungFibu(this.Kontenplan, false);
                    else
                        return this.konto.BezeichnungFibu;
                }
            }
            public string BezeichnungFremd
            {
                get
                {
                    if ((this.konto is Sachkonto))
                        return ((Sachkonto)(this.konto)).GetKontoBezeichnungFremd(this.Kontenplan, false);
                    else
                        return this.konto.BezeichnungFremd;
                }
            }
            public string BezeichnungJAB
            {
                get
                {
                    if ((this.konto is Sachkonto))
                        return ((Sachkonto)(this.konto)).GetKontoBezeichnungJAB(this.Kontenplan, false);
                    else
                        return this.konto.BezeichnungJAB;
                }
            }
            public string BezeichnungFremdJAB
            {
                get
                {
                    if ((this.konto is Sachkonto))
                        return ((Sachkonto)(this.konto)).GetKontoBezeichnungFremdJAB(this.Kontenplan, false);
                    else
                        return this.konto.BezeichnungFremdJAB;
                }
            }
            public bool IsStatistikKonto
            {
                get
                {
                    return this.konto is Sachkonto && ((Sachkonto)this.konto).IsStatistikKonto;
                }
            }
            public bool IsEbVortragKonto
            {
                get
                {
                    return this.konto is Sachkonto && ((Sachkonto)this.konto).IsEbVortragKonto;
                }
            }
            public override bool IsVisible
            {
                get { return this.IsVisibleBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            /// <summary>
            /// Uses the same view filters and mandatory-position rule as the ordinary account row,
            /// but tests whether a value is present rather than non-zero, and it has no asset pass.
            /// </summary>
            public override bool IsVisibleBy(
                IEnumerable<CalcZeitraum> zeitraeume,
                IEnumerable<KontenwertArt> wertArten)
            {
                var wertartensicht = new List<KontenwertArt>(wertArten ?? Array.Empty<KontenwertArt>());
                var zrsicht = new List<CalcZeitraum>(zeitraeume ?? Array.Empty<CalcZeitraum>());

                // The null test on xbrlWerte after the mandatory check makes a stored zero visible
                // while a missing value is not; the base's Werte could not tell these apart
                // because nulls became zero there.
                foreach (var key in this.Werte.Keys)
                {
                    var cz = this.WerteListe.GetZeitraum(key);
                    if (!cz.IsValid) continue;

                    // Wertart in Sicht?
                    if (wertartensicht.Count > 0 && !wertartensicht.Contains(cz.WertArt))
                        continue;

                    // Zeitraum in Sicht?
                    if (zrsicht.Count > 0 && !zrsicht.Contains(cz))
                        continue;

                    // Zwingende Sachkonto-Position
                    if (HasPosition
                      && this.Position.CurrentDaten.Zwingend
                      && Kontenplan > 0
                      && konto is Sachkonto sk
                      && !string.IsNullOrEmpty(sk.GetKontonummer(Kontenplan))
                      && sk.GetKontonummer(Kontenplan) != "0")
                    {
                        return true;
                    }

                    // Wert nicht im "Null"-Bereich?
                    if (xbrlWerte[key] != null)
                        return true;
                }

                // Reached only when every in-view period is invalid, filtered out or without a
                // value.
                return false;
            }

            public override bool CanDisplayValue
            {
                get
                {
                    return true;
                }
            }
            List<IKontenPersKontoWert> IPositionkontenwert.Personenkonten => Personenkonten.OfType<IKontenPersKontoWert>().ToList();

        }
        #endregion
        #region KontenWgWert
        /// <summary>
        /// Row for a single fixed asset under an asset account. It also stores the consolidation
        /// client id it was loaded for.
        /// </summary>
        public sealed class KontenWgWert : WertBase
        {
            internal KontenWgWert(Vallalia.Anlag.Lib.AfaWgKonto afaWgKonto, long afaKonsoMandantId, Gliederungswerte gliederungswerte, GliederungPosition position, Vallalia.Anlag.Lib.AfaWirtschaftsgut afaWg, Dictionary<CalcZeitraum, decimal> werte, bool fromVerbund)
                : base(gliederungswerte, position, werte, fromVerbund)
            {
                this.AfaWgKonto = afaWgKonto;
                this.AfaKonsoMandantId = afaKonsoMandantId;
                this.AfaWg = afaWg;
            }
            public Vallalia.Anlag.Lib.AfaWgKonto AfaWgKonto { get; }
            public long AfaKonsoMandantId { get; }

            public override string Numerierung
            {
                get { return this.NumerierungBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
            {
                // The value types are not used. The asset is cast to Wirtschaftsgut, so an asset
                // of another type raises an InvalidCastException here, as it does in Bezeichnung
                // and WgNummer.
                return "" + ((Wirtschaftsgut)this.AfaWg).Nummer;
            }
            public override bool NumerierungAnzeigen
            {
                get { return true; }
            }
            public override string Bezeichnung
            {
                get
                {
                    return ((Wirtschaftsgut)this.AfaWg).Bezeichnung;
                }
            }
            public override bool IsVisible
            {
                get { return this.IsVisibleBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
            {
                // Asset rows are shown whatever the filters or values; visibility is decided by
                // the parent account row.
                return true;
            }
            public override bool CanDisplayValue
            {
                get
                {
                    return true;
                }
            }
            public long WgNummer { get { return ((Wirtschaftsgut)this.AfaWg).Nummer; } }
            public Vallalia.Anlag.Lib.AfaWirtschaftsgut AfaWg { get; }
        }
        #endregion
        #region KontenPersKontoWert
        /// <summary>
        /// Row for one personal account collected under a control account (Sammelkonto).
        /// </summary>
        public sealed class KontenPersKontoWert : WertBase, IKontenPersKontoWert
        {
            internal KontenPersKontoWert(Gliederungswerte gliederungswerte, GliederungPosition position, Konto sammelkonto, PersonenkontoSimple perskonto, Dictionary<CalcZeitraum, decimal> werte, bool fromVerbund)
                : base(gliederungswerte, position, werte, fromVerbund)
            {
                this.Sammelkonto = sammelkonto;
                this.Personenkonto = perskonto;
            }
            public override string Numerierung
            {
                get { return this.NumerierungBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
            {
                // Number and label both come from the personal account, not from the control
                // account.
                return "" + this.Personenkonto.Nummer;
            }
            public override bool NumerierungAnzeigen
            {
                get { return true; }
            }
            public override string Bezeichnung
            {
                get { return this.Personenkonto.BezeichnungFibu; }
            }
            public override bool IsVisible
            {
                get { return this.IsVisibleBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            /// <summary>
            /// Visible only when some valid, in-view period has a non-zero value; unlike account
            /// rows there is no mandatory-position rule.
            /// </summary>
            public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
            {
                List<KontenwertArt> wertartensicht = new List<KontenwertArt>(wertArten ?? Array.Empty<KontenwertArt>());
                List<CalcZeitraum> zrsicht = new List<CalcZeitraum>(zeitraeume ?? Array.Empty<CalcZeitraum>());
                foreach (CalcZeitraumKey key in this.Werte.Keys)
                {
                    CalcZeitraum cz = this.WerteListe.GetZeitraum(key);
                    if (cz.IsValid)
                    {
                        // Wertart in Sicht?
                        if (wertartensicht.Count <= 0 || wertartensicht.Contains(cz.WertArt))
                        {
                            // Zeitraum in Sicht?
                            if (zrsicht.Count <= 0 || zrsicht.Contains(cz))
                            {
                                // Wert ist nicht im Null-Bereich
                                if (this.Werte[key] != 0)
                                    return true;
                            }
                        }
                    }
                }
                return false;
            }
            public override bool CanDisplayValue
            {
                get
                {
                    return true;
                }
            }
            public string PersNummer { get { return this.Personenkonto.Nummer; } }
            public Konto Sammelkonto { get; }
            public PersonenkontoSimple Personenkonto { get; }
        }
        #endregion
        #region XbrlKontenPersKontoWert
        /// <summary>
        /// XBRL variant of the personal-account row, tied to an XBRL position instead of a layout
        /// position.
        /// </summary>
        public sealed class XbrlKontenPersKontoWert : WertBase, IWertBaseXbrl, IKontenPersKontoWert
        {
            /// <summary>
            /// Nulls become zero before reaching the base, and no nullable copy is kept, so a
            /// missing value and a zero both count as not visible below.
            /// </summary>
            internal XbrlKontenPersKontoWert(Gliederungswerte gliederungswerte, XbrlPosition xbrlPosition, Konto sammelkonto, PersonenkontoSimple perskonto, Dictionary<CalcZeitraum, decimal?> werte, bool fromVerbund)
                : base(gliederungswerte, null, werte.ToDictionary(x => x.Key, x => x.Value ?? decimal.Zero), fromVerbund)
            {
                this.XbrlPosition = xbrlPosition;
                this.Sammelkonto = sammelkonto;
                this.Personenkonto = perskonto;
            }
            /// <summary>
            /// Reading Position through this type is a compile error; XbrlPosition is the one to
            /// use.
            /// </summary>
            [Obsolete("XbrlPosition verwenden.", true)]
            public override GliederungPosition Position => base.Position;
            public XbrlPosition XbrlPosition { get; private set; }
            public bool HasXbrlPosition => this.XbrlPosition != null;
            public XBRLSections? XbrlSection => this.XbrlPosition?.Xbrl?.SectionType;
            bool IWertBase.HasPosition => HasXbrlPosition; 
            public override string Numerierung
            {
                get { return this.NumerierungBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            public override string NumerierungBy(IEnumerable<KontenwertArt> wertArten)
            {
                return "" + this.Personenkonto.Nummer;
            }
            public override bool NumerierungAnzeigen
            {
                get { return true; }
            }
            public override string Bezeichnung
            {
                get { return this.Personenkonto.BezeichnungFibu; }
            }
            public override bool IsVisible
            {
                get { return this.IsVisibleBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
            /// <summary>
            /// Same rule as KontenPersKontoWert: only a non-zero value in a valid, in-view period
            /// makes the row visible.
            /// </summary>
            public override bool IsVisibleBy(IEnumerable<CalcZeitraum> zeitraeume, IEnumerable<KontenwertArt> wertArten)
            {
                List<KontenwertArt> wertartensicht = new List<KontenwertArt>(wertArten ?? Array.Empty<KontenwertArt>());
                List<CalcZeitraum> zrsicht = new List<CalcZeitraum>(zeitraeume ?? Array.Empty<CalcZeitraum>());
                foreach (CalcZeitraumKey key in this.Werte.Keys)
                {
                    CalcZeitraum cz = this.WerteListe.GetZeitraum(key);
                    if (cz.IsValid)
                    {
                        // Wertart in Sicht?
                        if (wertartensicht.Count <= 0 || wertartensicht.Contains(cz.WertArt))
                        {
                            // Zeitraum in Sicht?
                            if (zrsicht.Count <= 0 || zrsicht.Contains(cz))
                            {
                                // Wert ist nicht im Null-Bereich
                                if (this.Werte[key] != 0)
                                    return true;
                            }
                        }
                    }
                }
                return false;
            }
            public override bool CanDisplayValue
            {
                get
                {
                    return true;
                }
            }
            public string PersNummer { get { return this.Personenkonto.Nummer; } }
            public Konto Sammelkonto { get; }
            public PersonenkontoSimple Personenkonto { get; }
        }
        #endregion
        #region Kapitalfehlbetrag
        public sealed partial class Kapitalfehlbetrag : WertBase, IKapitalfehlbetrag
        {
            /// <summary>
            /// Row for the capital shortfall, carrying a label given by the caller instead of one
            /// from an account.
            /// </summary>
            internal Kapitalfehlbetrag(Gliederungswerte gliederungswerte, GliederungPosition position, string bezeichnung, Dictionary<CalcZeitraum, decimal> werte, bool fromVerbund)
                : base(gliederungswerte, position, werte, fromVerbund)
            {
                this.Bezeichnung = bezeichnung;
            }

            public string Nummer
            {
                // Returns the same fixed string for every instance, independent of the row's
                // values.
                get { return "0000"; }
            }
            /// <summary>
            /// Delegates to NumerierungBy with the list's value types; that method is not defined
            /// in this class body.
            /// </summary>
            public override string Numerierung
            {
                get { return this.NumerierungBy(this.WerteListe.ZeitraumListKontenwertarten); }
            }
        }
        #endregion
    }
}
