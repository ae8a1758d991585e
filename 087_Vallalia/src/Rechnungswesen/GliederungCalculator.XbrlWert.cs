/*
 * Computes values for XBRL positions and works out which accounts feed a Gliederung position.
 * GetKontenInternal collects a position's accounts, including accounts that come in through
 * Gliederungswechsel positions and consolidation sub-accounts, and caches them by Stichtag,
 * position and Mandant set; GetKonten and Vorzeichenwechsel build on that lookup. GetWert picks
 * one source for each position: accounts, XBRL-bound formulas, aggregation over children, or
 * special lookups. It calls itself for children and related positions, then applies zero/null
 * rules, and caches the result per Zeitraum when no XbrlValues are given. Formulas are evaluated
 * in one shared SpreadsheetGear workbook cell, and both caches are used only while CacheInAktiv is
 * false.
 */
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen.Xbrl;
using SpreadsheetGear;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Berechnung von Gliederungen
    /// </summary>
    public partial class GliederungCalculator : IDisposable
    {
        /// <summary>
        /// Gibt an ob das Vorzeichen gewechselt wurde
        /// </summary>
        /// <param name="stichtag">Stichtag für die Kontenabfrage</param>
        /// <param name="position">Gliederungsposition</param>
        /// <param name="kontoId">Id des Kontos</param>
        /// <returns></returns>
        public bool Vorzeichenwechsel(DateTime stichtag, GliederungPosition position, long kontoId)
        {
            if (position == null) throw new ArgumentNullException(nameof(position));
            if (kontoId <= 0) throw new ArgumentException("Ungültige Konto Id angegeben.", nameof(kontoId));
            CalcKonto calcKonto;
            // The account lookup passes no Mandant ids, so only the position's own and
            // Gliederungswechsel accounts are searched; an account not assigned there yields false
            // instead of an exception.
            if (!GetKontenInternal(stichtag, position, null).TryGetValue(kontoId, out calcKonto)) return false;
            return Vorzeichenwechsel(calcKonto);
        }

        /// <summary>
        /// The result starts from the position's own sign-change flag. For a Bilanz-type Gliederung
        /// outside the GuV and SteuernGewinn areas, the flag is inverted, except for accounts that
        /// reached the position through another position's Gliederungswechsel. Example: a Passiv
        /// position with Vorzeichenwechsel false and a directly assigned account returns true; the
        /// same account pulled in from a Gliederungswechsel position, where Position differs from
        /// PositionOriginal, returns false.
        /// </summary>
        private static bool Vorzeichenwechsel(CalcKonto calcKonto)
        {
            if (calcKonto == null) throw new ArgumentNullException(nameof(calcKonto));
            var result = calcKonto.Position.CurrentDaten.Vorzeichenwechsel;
            if (calcKonto.Position.Gliederung.Typ == Gliederungstyp.Bilanz && calcKonto.Position.Bereich != GliederungBereich.GuV && calcKonto.Position.Bereich != GliederungBereich.SteuernGewinn)
            {
                // Position equals PositionOriginal for every account added directly in
                // GetKontenInternal, so only Gliederungswechsel accounts taken from a different
                // position keep the uninverted flag.
                if (calcKonto.WechselKonto != WechselkontoStatus.Gliederungswechsel || calcKonto.Position == calcKonto.PositionOriginal)
                    result = !result;
            }
            return result;
        }

        /// <summary>
        /// Returns a dictionary keyed by account id. When caching is on, the same dictionary
        /// instance is stored and handed back on later calls, so callers that change it also change
        /// the cached entry.
        /// </summary>
        private Dictionary<long, CalcKonto> GetKontenInternal(DateTime stichtag, GliederungPosition position, IEnumerable<long> mandantIds)
        {
            if (position == null) throw new ArgumentNullException(nameof(position));
            var kontenDic = new Dictionary<long, CalcKonto>();
            var visible = IsVisible(position, stichtag);
            // IsVisible is three-valued; only an explicit false hides the position, and null
            // counts as visible.
            if (visible.HasValue && !visible.Value) return kontenDic;
            if (!CacheInAktiv && cachedKontenHgb.TryGetValue(new KontenKey(stichtag, position, mandantIds), out kontenDic)) return kontenDic;
            // A failed TryGetValue leaves kontenDic null, so a fresh dictionary must be created
            // before filling it.
            kontenDic = new Dictionary<long, CalcKonto>();
            if (position.CurrentDaten.Kontenzuordnung)
            {
                // Accounts without their own Wechselkonto flag get Wechselkonto status only when
                // the position has a Gliederungswechsel target but no Wechselkonten of its own;
                // otherwise they get None.
                var wechselkontoStandard = (position.CurrentDaten.Gliederungswechsel != null && !position.CurrentDaten.HasWechselkonten) ? WechselkontoStatus.Wechselkonto : WechselkontoStatus.None;
                foreach (var kontenzuordnung in position.CurrentDaten.Kontenzuordnungen)
                {
                    // The first assignment of an account id wins, so later duplicates in this
                    // position or in Gliederungswechsel positions are ignored.
                    if (!kontenDic.ContainsKey(kontenzuordnung.KontoId))
                    {
                        if (kontenzuordnung.Konto != null)
                        {
                            kontenDic.Add(kontenzuordnung.Konto.Id, new CalcKonto(kontenzuordnung.Konto, position, position, kontenzuordnung.Wechselkonto ? WechselkontoStatus.Wechselkonto : wechselkontoStandard, 0));
                        }
                        // For each consolidation Mandant, sub-accounts mapped to this main account
                        // are added under their own ids, tagged with the Mandant id and the same
                        // Wechselkonto status as the main account.
                        if (mandantIds != null)
                        {
                            foreach (var mid in mandantIds)
                            {
                                foreach (var subKonto in GetSachkontenKonsMandant(mid, kontenzuordnung.KontoId))
                                {
                                    kontenDic.Add(subKonto.Id, new CalcKonto(subKonto, position, position, kontenzuordnung.Wechselkonto ? WechselkontoStatus.Wechselkonto : wechselkontoStandard, mid));
                                }
                            }
                        }
                    }
                }
            }
            // Accounts of linked Gliederungswechsel positions are merged in only when neither this
            // position nor the linked one has its own Wechselkonten, and only if the linked
            // position is not hidden. Such accounts keep this position as Position and the linked
            // one as PositionOriginal, which Vorzeichenwechsel relies on.
            if(!position.CurrentDaten.HasWechselkonten)
            {
                foreach (var gliederungswechsel in position.GliederungswechselList)
                {
                    if (gliederungswechsel.CurrentDaten.Kontenzuordnung && !gliederungswechsel.CurrentDaten.HasWechselkonten)
                    {
                        visible = IsVisible(gliederungswechsel, stichtag);
                        if (visible.HasValue && !visible.Value) continue;
                        foreach (var kontenzuordnung in gliederungswechsel.CurrentDaten.Kontenzuordnungen)
                        {
                            if (!kontenDic.ContainsKey(kontenzuordnung.KontoId))
                            {
                                if (kontenzuordnung.Konto != null)
                                {
                                    kontenDic.Add(kontenzuordnung.Konto.Id, new CalcKonto(kontenzuordnung.Konto, position, gliederungswechsel, WechselkontoStatus.Gliederungswechsel, 0));
                                }
                                if (mandantIds != null)
                                {
                                    foreach (var mid in mandantIds)
                                    {
                                        foreach (var subKonto in GetSachkontenKonsMandant(mid, kontenzuordnung.KontoId))
                                        {
                                            kontenDic.Add(subKonto.Id, new CalcKonto(subKonto, position, gliederungswechsel, WechselkontoStatus.Gliederungswechsel, mid));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // With Verdichtungskonto mode on, Sachkonten that point to a different
            // Verdichtungskonto are dropped, so only accounts that are their own
            // Verdichtungskonto, or have none, remain. The loop walks a copy so entries can be
            // removed from kontenDic while iterating.
            if (UseVerdichtungskonto)
            {
                foreach (var kp in new Dictionary<long, CalcKonto>(kontenDic))
                {
                    if (kp.Value.Konto is Sachkonto sachkonto)
                    {
                        if (sachkonto.CurrentDaten.VerdichtungskontoId != 0 && sachkonto.Id != sachkonto.CurrentDaten.VerdichtungskontoId)
                        {
                            kontenDic.Remove(kp.Key);
                        }
                    }
                }
            }
            // The result is stored or overwritten under a key built from Stichtag, position and
            // Mandant ids, matching the lookup key used at the top of the method.
            if (!CacheInAktiv)
            {
                var key = new KontenKey(stichtag, position, mandantIds);
                if (!cachedKontenHgb.ContainsKey(key)) cachedKontenHgb.Add(key, kontenDic);
                else cachedKontenHgb[key] = kontenDic;
            }
            return kontenDic;
        }

        /// <summary>
        /// Lazy iterator: nothing runs until the caller enumerates it. It yields nothing for a
        /// Mandant id or main account id of zero or less, or when the Mandant or main account has
        /// no entry in sachkontenKonsMandanten.
        /// </summary>
        private IEnumerable<Sachkonto> GetSachkontenKonsMandant(long mandantId, long hauptkontoId)
        {
            if (mandantId > 0)
            {
                if (hauptkontoId <= 0)
                    yield break;

                if (sachkontenKonsMandanten.TryGetValue(mandantId, out var subDic))
                {
                    if (subDic.TryGetValue(hauptkontoId, out var kliste))
                    {
                        foreach (var konsKonto in kliste)
                        {
                            yield return konsKonto;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ruft die Konten ab.
        /// </summary>
        /// <param name="stichtag">Stichtag für die Kontenabfrage.</param>
        /// <param name="position">Gliederungsposition</param>
        /// <returns>Dictionary mit den gefundenen Konten.</returns>
        public Dictionary<long, Konto> GetKonten(DateTime stichtag, GliederungPosition position)
        {
            if (position == null) throw new ArgumentNullException(nameof(position));
            Dictionary<long, Konto> konten = new Dictionary<long, Konto>();
            // A new dictionary is built so callers get plain Konto objects and never the cached
            // CalcKonto dictionary itself.
            foreach (var value in GetKontenInternal(stichtag, position, null).Values)
            {
                konten.Add(value.Konto.Id, value.Konto);
            }
            return konten;
        }

        /// <summary>
        /// Ruft den Wert einer XBRL Position ab
        /// </summary>
        /// <param name="stichtag">Stichtag</param>
        /// <param name="zeitraum">Zeitraum</param>
        /// <param name="position">XBRL Positiom</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Überladung mit XbrlValues verwenden")]
        public decimal? GetWert(DateTime stichtag, CalcZeitraum zeitraum, XbrlPosition position)
        {
            // Passing null XbrlValues means this overload never applies user-edited values and
            // always goes through the per-Zeitraum value cache.
            return GetWert(stichtag, zeitraum, position, null);
        }

        /// <summary>
        /// Ruft den Wert einer XBRL Position ab
        /// </summary>
        /// <param name="stichtag">Stichtag</param>
        /// <param name="zeitraum">Zeitraum</param>
        /// <param name="position">XBRL Positiom</param>
        /// <param name="xbrlValues">XBRL Werte (optional)</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public decimal? GetWert(DateTime stichtag, CalcZeitraum zeitraum, XbrlPosition position, XbrlValues xbrlValues)
        {
            // The Zeitraum must be valid and already loaded before any value can be read.
            // Forecast, abstract and the internal ab3101 positions, and positions hidden at the
            // Stichtag, have no value and return null.
            if (!zeitraum.IsValid) throw new ArgumentException("Ungültigen Zeitraum angegeben.", nameof(zeitraum));
            if (position == null) throw new ArgumentNullException(nameof(position));
            if (!IsLoaded(zeitraum)) throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");
            if (position.Xbrl.CategoryType == XBRLCategoryTypes.Forecast) return null;
            if (position.Xbrl.IsAbstract) return null;
            if (position.Xbrl.VallaliaIntern == XbrlKeyIntern.ab3101) return null;
            var visible = IsVisible(position, stichtag);
            if (visible.HasValue && !visible.Value) return null;
            // posForWert is the position whose data is actually evaluated. It differs from
            // position only for Nachtrag period start/end positions, while the final zero/null
            // rules and the cache key still use position.
            var posForWert = position;
            if (xbrlValues != null)
            {
                // Sonstige Angaben positions in the Aktiv, Passiv, Gewinnverwendung, Ek and
                // PnLStGewOther areas are only filled when the XbrlValues describe a Bilanz for a
                // wirtschaftlicher Geschäftsbetrieb or Betrieb gewerblicher Art.
                if (position.Xbrl.SectionType == XBRLSections.SonstigeAngaben)
                {
                    if (position.Bereich == GliederungBereich.Aktiv
                        || position.Bereich == GliederungBereich.Passiv
                        || position.Bereich == GliederungBereich.Gewinnverwendung
                        || position.Bereich == GliederungBereich.Ek
                        || position.Bereich == GliederungBereich.PnLStGewOther)
                    {
                        if (!XbrlValuesManager.IsBilanzFuerWirtschGeschOderBetriebGewerblArt(xbrlValues))
                        {
                            return null;
                        }
                    }
                }
                else if (position.Xbrl.NamesList.GetXbrlKeyFiscal(position.Xbrl) == XbrlKeyFiscal.NachtraegeZeitraumStart ||
                    position.Xbrl.NamesList.GetXbrlKeyFiscal(position.Xbrl) == XbrlKeyFiscal.NachtraegeZeitraumEnde)
                {
                    // For a JahresabPeriod report, the Nachtrag period start position is evaluated
                    // as Beginn Aktiva and the end position as Beginn Passiva. If that target is
                    // not in the list, the original position is used.
                    var category = XbrlValuesManager.GetCategory(xbrlValues);
                    if (category == XBRLCategoryTypes.JahresabPeriod)
                    {
                        if (position.Xbrl.NamesList.GetXbrlKeyFiscal(position.Xbrl) == XbrlKeyFiscal.NachtraegeZeitraumStart)
                        {
                            posForWert = position.ParentList.FindPosition(position.Xbrl.NamesList.GetBeginnAktiva(category));
                        }
                        else if (position.Xbrl.NamesList.GetXbrlKeyFiscal(position.Xbrl) == XbrlKeyFiscal.NachtraegeZeitraumEnde)
                        {
                            posForWert = position.ParentList.FindPosition(position.Xbrl.NamesList.GetBeginnPassiva(category));
                        }
                        if (posForWert == null) posForWert = position;
                    }
                }
                // A single user-edited value overrides all calculation. It is parsed with
                // decimal.TryParse in the current culture, and text that does not parse yields
                // null, not a calculated value.
                var xbrlValuesForNames = new List<XbrlValues.XbrlValue>(xbrlValues.FindValues(posForWert.Xbrl));
                if (xbrlValuesForNames.Count == 1 && xbrlValuesForNames[0].UserEdit)
                {
                    if (decimal.TryParse(xbrlValuesForNames[0].Wert, out var wert))
                    {
                        return wert;
                    }
                    return null;
                }
            }
            if (position.Xbrl.SectionType == XBRLSections.SonstigeAngaben)
            {
                // Sonstige Angaben need valid section information for their section and area in
                // the position list; otherwise no value is produced.
                if (!position.ParentList.HasValidSectionInformations(position.Xbrl.SectionType, position.Xbrl.Bereich))
                    return null;
            }
            decimal? wert2 = null;
            if (xbrlValues == null)
            {
                // A cached entry is returned even when its value is null, so a position computed
                // as empty is not recomputed. The key includes ignoreFlags, so different flag
                // settings are cached separately.
                if (!CacheInAktiv && cachedWerte[zeitraum].TryGetValue(new CacheKey(position.Xbrl, ignoreFlags), out wert2)) return wert2;
            }

            // Kapitalfehlbetrag positions are computed from the Eigenkapital children in
            // GetKapitalfehlbetrag instead of from their own accounts.
            if (IsPositionKapitalfehlbetrag(posForWert, stichtag, zeitraum))
            {
                wert2 = GetKapitalfehlbetrag(posForWert.ParentList, stichtag, zeitraum, xbrlValues);
            }
            else
            {
                // Only assigned Gliederung positions that allow formulas, transfer them into XBRL
                // and have a non-empty formula are collected. They are used only if the position
                // has no accounts.
                var formelen = new List<GliederungPosition>();
                foreach (var pos in posForWert.Positionen)
                {
                    if (pos.CurrentDaten.FormelErlauben && pos.CurrentDaten.FormelWertuebernahme == GliederungWertuebernahmeFormel.InXbrl 
                        && !string.IsNullOrEmpty(pos.CurrentDaten.Formel)) formelen.Add(pos);
                }
                // Sources are tried in a fixed order: accounts, then formulas, then children or
                // aggregation sources, then the StGew brutto-loss link, then a single assigned
                // Gliederung position. Only the first source that applies is used.
                var konten = GetKontenInternal(stichtag, posForWert);
                if (konten.Count > 0)
                {
                    foreach (var konto in konten.Values)
                    {
                        var wert3 = GetWertKonto(stichtag, zeitraum, konto, xbrlValues);
                        if (wert3.HasValue)
                        {
                            // wert2 stays null until some account has a value, so a position whose
                            // accounts all return null is empty rather than zero. Example:
                            // accounts 120, null and -20 give 100.
                            wert2 = (wert2 ?? decimal.Zero) + wert3.Value;
                        }
                    }
                }
                else if (formelen.Count > 0)
                {
                    foreach (var pos in formelen)
                    {
                        wert2 = (wert2 ?? decimal.Zero) + GetFormelWertXbrl(stichtag, zeitraum, pos, posForWert.ParentList, xbrlValues, pos.CurrentDaten.Formel);
                    }
                    // A formula total of exactly zero is treated as empty. Because
                    // GetFormelWertXbrl returns 0 on errors, failed formulas also end up as null
                    // here.
                    if (wert2.HasValue && wert2.Value == decimal.Zero) wert2 = null;
                }
                else if (posForWert.ChildList.Count > 0 || posForWert.Xbrl.AggregationSources.Count > 0)
                {
                    // Explicit aggregation sources replace the XBRL child list entirely; sources
                    // that cannot be found in the position list are dropped.
                    IEnumerable<XbrlPosition> childList = posForWert.ChildList;
                    if (posForWert.Xbrl.AggregationSources.Count > 0)
                    {
                        childList = posForWert.Xbrl.AggregationSources.Select(x => posForWert.ParentList.FindPosition(x)).Where(x => x != null).ToList();
                    }
                    var processed = new Dictionary<string, object>();
                    foreach (var child in childList)
                    {
                        var rule = GetXbrlAggregationRules(child.Xbrl);
                        // Children with no aggregation rule are skipped, except below Nachtrag
                        // period start/end positions. There they are still evaluated and marked
                        // processed, but only Plus and Minus children change the total.
                        if (rule == XBRLAggregationRules.None) 
                        {
                            // KoEB muss an dieser Stelle eine Ausnahme machen, ansonsten wird die Position Leasing nicht gefunden, 
                            // in der alten Version gab es keine Aggregation, daher muss diese Ausnahme gemacht werden
                            if (posForWert.Xbrl.NamesList.GetXbrlKeyFiscal(posForWert.Xbrl) != XbrlKeyFiscal.NachtraegeZeitraumStart
                                && posForWert.Xbrl.NamesList.GetXbrlKeyFiscal(posForWert.Xbrl) != XbrlKeyFiscal.NachtraegeZeitraumEnde)
                                continue;
                        }
                        // Children are tracked by XBRL path so a child listed twice counts once.
                        // Example: Plus child 500 and Minus child 120 give 380, and a Plus child
                        // with no value leaves the total unchanged.
                        if(!processed.ContainsKey(child.Xbrl.Path))
                        {
                            var aggregationWert = GetWert(stichtag, zeitraum, child, xbrlValues);
                            if (aggregationWert.HasValue)
                            {
                                if (rule == XBRLAggregationRules.Plus)
                                {
                                    wert2 = (wert2 ?? decimal.Zero) + aggregationWert.Value;
                                }
                                else if (rule == XBRLAggregationRules.Minus)
                                {
                                    wert2 = (wert2 ?? decimal.Zero) - aggregationWert.Value;
                                }
                            }
                            processed.Add(child.Xbrl.Path, null);
                        }
                    }
                }
                else if(posForWert.Xbrl.NamesList.IsStGewBruttoVerlustNachNetto(posForWert.Xbrl))
                {
                    // Without XbrlValues the tax-period category is assumed when looking up the
                    // StGew start position whose value is taken over unchanged.
                    var category = xbrlValues != null ? XbrlValuesManager.GetCategory(xbrlValues) : XBRLCategoryTypes.TaxPeriod;
                    var xbrlBeginnStGew = posForWert.Xbrl.NamesList.GetBeginnStGew(category);
                    if (xbrlBeginnStGew != null)
                    {
                        var xbrlPosBeginnStGew = posForWert.ParentList.FindPosition(xbrlBeginnStGew);
                        if (xbrlPosBeginnStGew != null) wert2 = GetWert(stichtag, zeitraum, xbrlPosBeginnStGew, xbrlValues);
                    }
                }
                else if (posForWert.Xbrl.CategoryType == XBRLCategoryTypes.JahresabPeriod && posForWert.Positionen.Count == 1)
                {
                    // A JahresabPeriod position backed by exactly one Gliederung position of a
                    // balance, difference or sum type takes that Gliederung position's value.
                    if (posForWert.Positionen[0].CurrentDaten.Positionstyp == GliederungPositionstyp.SachkontenSaldo ||
                        posForWert.Positionen[0].CurrentDaten.Positionstyp == GliederungPositionstyp.SachkontenSaldoK ||
                        posForWert.Positionen[0].CurrentDaten.Positionstyp == GliederungPositionstyp.Differenz ||
                        posForWert.Positionen[0].CurrentDaten.Positionstyp == GliederungPositionstyp.Summe)
                    {
                        wert2 = GetWert(stichtag, zeitraum, posForWert.Positionen[0]);
                    }
                }
            }

            // A JahresabPeriod Jahresüberschuss/-fehlbetrag that shares its parent with the GuV
            // Jahresüberschuss position and has the same value is cleared. This happens only when
            // no sibling between the two positions has a value of its own.
            if (wert2.HasValue && posForWert.Xbrl.CategoryType == XBRLCategoryTypes.JahresabPeriod && posForWert.Xbrl.Parent != null)
            {
                if (posForWert.Xbrl.NamesList.GetXbrlKeyFiscal(posForWert.Xbrl) == XbrlKeyFiscal.JahresueberschussFehlbetrag)
                {
                    var fehlbetrag = posForWert.Xbrl.NamesList.GetGuVJahresuberschussFehlbetrag(posForWert.Xbrl.CategoryType);
                    if (fehlbetrag != null && posForWert.Xbrl.Parent == fehlbetrag.Parent)
                    {
                        var posFehlbetrag = posForWert.ParentList.FindPosition(fehlbetrag);
                        if(posFehlbetrag != null)
                        {
                            var wert4 = GetWert(stichtag, zeitraum, posFehlbetrag, xbrlValues);
                            if (wert4.HasValue)
                            {
                                // wenn die Werte identisch sind, zwischen den beiden Positionen 
                                // nach Werten suchen, wenn welche da sind keine Nullung ausführen
                                if (wert2.Value == wert4.Value)
                                {
                                    var isValid = true;
                                    // The loop walks siblings backwards from just before this
                                    // position down to just after the GuV position. Example: GuV
                                    // position at index 2 and this one at 6 checks indices 5, 4
                                    // and 3. If this position comes first, the loop body never
                                    // runs and the value is cleared.
                                    for (int i = posForWert.Xbrl.Parent.Childs.IndexOf(fehlbetrag) + 1, x = posForWert.Xbrl.Parent.Childs.IndexOf(posForWert.Xbrl) - 1; x >= i; x--)
                                    {
                                        var posBetween = posForWert.ParentList.FindPosition(posForWert.Xbrl.Parent.Childs[x]);
                                        if (posBetween != null)
                                        {
                                            wert4 = GetWert(stichtag, zeitraum, posBetween, xbrlValues);
                                            if (wert4.HasValue)
                                            {
                                                isValid = false;
                                                break;
                                            }
                                        }
                                    }
                                    if (isValid) wert2 = null;
                                }
                            }
                        }
                    }
                }
            }

            // Wenn kein Wert gefunden wird, bei Beginn Aktiva/Passiva und Jahresüberschuss/-fehlbetrag 0 zurückgeben, sonst null
            if (!wert2.HasValue)
            {
                // The zero fallback checks the requested position, not posForWert, so a Nachtrag
                // position redirected to Beginn Aktiva/Passiva still returns null when empty.
                if (position.Xbrl.NamesList.IsBeginnAktiva(position.Xbrl) ||
                    position.Xbrl.NamesList.IsBeginnPassiva(position.Xbrl) ||
                    position.Xbrl.NamesList.IsGuVJahresuberschussFehlbetrag(position.Xbrl) ||
                    position.Xbrl.NamesList.IsStGewJahresfehlbetrag(position.Xbrl))
                    wert2 = decimal.Zero;
            }

            // wenn wert = 0 ergibt null, stimmt so nicht immer bei den BSpos, daher nur wenn VALLALIA intern
            if (position.Xbrl.VallaliaIntern == XbrlKeyIntern.AlleXBRL_EURO && wert2.HasValue && wert2.Value == decimal.Zero) wert2 = null;

            // For balance-sheet positions from the BilMoG taxonomy on, a dormant company whose
            // preparation opinion includes the accountant-employment choice gets empty
            // Aktiv/Passiv totals instead of zero, and Nachtrag or Körperschaft positions get zero
            // when the Sonstige Angaben without 346a are zero.
            // Every taxonomy version of EBilanzVersionen postdates BilMoG; HGB_54 is the lowest number.
            if(xbrlValues != null && position.Xbrl.IsBereichBilanz && xbrlValues.XbrlNames.Version >= EBilanzVersionen.HGB_54)
            {
                // DGPos-278 / CW-285 / CW-286
                // CW-285: BS/PSposition ist abstrakt und hat Keiner summeFinanzkenn.: FldPosition muss = 0 gesetzt sein 
                // CW-286: BS/PSposition hat child und muss = 0 gesetzt sein
                var xbrlKeyFiscal = position.Xbrl.NamesList.GetXbrlKeyFiscal(position.Xbrl);
                // The condition groups as: an empty Nachtrag or Körperschaft position, or an Aktiv
                // or Passiv total of exactly zero; each case is rewritten in the branches below.
                if (wert2 == null && (xbrlKeyFiscal == XbrlKeyFiscal.Nachtrag ||
                                      xbrlKeyFiscal == XbrlKeyFiscal.UnternehmensKoerperschaft) ||
                    (wert2.HasValue && wert2.Value == decimal.Zero &&
                     (xbrlKeyFiscal == XbrlKeyFiscal.Aktiv || xbrlKeyFiscal == XbrlKeyFiscal.Passiv)))
                {                    
                    var xbrlGcd12 = position.Xbrl.NamesList.GetXbrlKeyGcd(XbrlKeyGcd.DormantCompany);
                    // A missing dormant-company key yields an empty list, and only the first
                    // stored value is compared with "true" or "ja", ignoring case.
                    var values12 = xbrlGcd12 != null ? xbrlValues.FindValues(xbrlGcd12) : Array.Empty<XbrlValues.XbrlValue>();
                    var wert12 = new List<XbrlValues.XbrlValue>(values12);
                    if (xbrlGcd12 != null && wert12.Count > 0)
                    {                       
                        if (string.Equals(wert12[0].Wert, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(wert12[0].Wert, "ja", StringComparison.OrdinalIgnoreCase))
                        {
                            var xbrlGcd7 = position.Xbrl.NamesList.GetXbrlKeyGcd(XbrlKeyGcd.FinancialStatementPreparationOpinion);
                            var xbrlGcd11 = xbrlGcd7 != null ? position.Xbrl.NamesList.GetXbrlKeyGcd(XbrlKeyGcd.AccountantEmployment) : null;
                            var values7 = xbrlGcd7 != null ? xbrlValues.FindValues(xbrlGcd7) : Array.Empty<XbrlValues.XbrlValue>();
                            var wert7 = new List<XbrlValues.XbrlValue>(values7);
                            // The accountant-employment key must appear among the choice entries
                            // of the first preparation-opinion value, compared by its original
                            // name.
                            if (xbrlGcd11 != null && wert7.Count > 0 && wert7[0].GetChoiceEntries().Contains(xbrlGcd11.NameOriginal))
                            {
                                if (xbrlKeyFiscal == XbrlKeyFiscal.Aktiv || xbrlKeyFiscal == XbrlKeyFiscal.Passiv)
                                {
                                    wert2 = null;
                                }
                                else if (xbrlKeyFiscal == XbrlKeyFiscal.Nachtrag || xbrlKeyFiscal == XbrlKeyFiscal.UnternehmensKoerperschaft)
                                {
                                    var xbrl4 = position.Xbrl.NamesList.GetXbrlKeyFiscal(XbrlKeyFiscal.SonstigeAngabenOhne346a, XbrlValuesManager.GetCategory(xbrlValues));
                                    var posXbrl4 = xbrl4 != null ? position.ParentList.FindPosition(xbrl4) : null;
                                    // The Sonstige Angaben without 346a total is read through a
                                    // nested GetWert call with the same XbrlValues. Only an exact
                                    // zero there turns the empty Nachtrag or Körperschaft position
                                    // into zero.
                                    var wert4 = posXbrl4 != null ? GetWert(stichtag, zeitraum, posXbrl4, xbrlValues) : null;
                                    if (wert4 != null && wert4.Value == decimal.Zero)
                                    {
                                        wert2 = decimal.Zero;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Results computed with XbrlValues depend on user input and are never cached. Null
            // results are cached as well and are returned by the lookup at the start of later
            // calls.
            if (xbrlValues == null)
            {
                if (!CacheInAktiv)
                {
                    var key = new CacheKey(position.Xbrl, ignoreFlags);
                    if (!cachedWerte[zeitraum].ContainsKey(key)) cachedWerte[zeitraum].Add(key, wert2);
                    else cachedWerte[zeitraum][key] = wert2;
                }
            }
            return wert2;
        }

        /// <summary>
        /// Ruft die Aggregationsregel für XBRL Positionen ab
        /// </summary>
        /// <param name="xn">XBRL Name</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public XBRLAggregationRules GetXbrlAggregationRules(XBRLName xn)
        {
            if (xn == null) throw new ArgumentNullException(nameof(xn));
            // By default the name's own aggregation rule applies. For Sonstige Angaben in the
            // listed balance areas, the rule of the entry that the names list returns for the same
            // original name is used instead, if one is found.
            var rule = xn.AggregationRule;
            if (xn.SectionType == XBRLSections.SonstigeAngaben)
            {
                if((xn.Bereich == GliederungBereich.Aktiv
                        || xn.Bereich == GliederungBereich.Passiv
                        || xn.Bereich == GliederungBereich.Gewinnverwendung
                        || xn.Bereich == GliederungBereich.Ek
                        || xn.Bereich == GliederungBereich.PnLStGewOther)
                    && xn.NamesList.TryGetXbrl(xn.NameOriginal, out var xbrlBeginn))
                {
                    rule = xbrlBeginn.AggregationRule;
                }
            }
            return rule;
        }

        /// <summary>
        /// The parser turns the formula into a spreadsheet expression using this calculator's
        /// values. Any failure is reported through OnFormelError and gives 0, so callers cannot
        /// tell an error from a real zero.
        /// </summary>
        private decimal GetFormelWertXbrl(DateTime stichtag, CalcZeitraum zeitraum, GliederungPosition position, XbrlPositionen xbrlPositionen, XbrlValues xbrlValues, string formel)
        {
            decimal wert = new decimal();
            var parser = new XbrlFormelParserCalc(xbrlPositionen, position, this, stichtag, zeitraum, xbrlValues, formel);
            formel = parser.ParseFormel();
            if (!string.IsNullOrEmpty(formel))
            {
                CheckCreateWorkbook();
                // Every formula is evaluated in the first cell of the first worksheet of the
                // shared workbook. The cell is cleared first so a value from the previous formula
                // cannot be read back.
                var cell = workbook.Worksheets[0].Cells[0, 0];
                cell.Value = null;
                try
                {
                    cell.Formula = "=" + formel;
                    // The whole workbook set is recalculated before the cell is read, so the cell
                    // reflects the formula just assigned.
                    workbook.WorkbookSet.Calculate();
                    if (cell.Value is ValueError)
                    {
                        // Spreadsheet errors are reported with their text in upper case and the
                        // result stays 0.
                        OnFormelError(new FormelErrorEventArgs(position, cell.Value.ToString().ToUpper()));
                    }
                    else if (cell.Value is double)
                    {
                        // Only numeric results are taken over; text or boolean results leave 0. A
                        // double outside the decimal range makes Convert.ToDecimal throw, which
                        // the catch below turns into a formula error.
                        wert = Convert.ToDecimal(cell.Value);
                    }
                }
                catch (Exception x)
                {
                    OnFormelError(new FormelErrorEventArgs(position, x.Message));
                }
            }
            return wert;
        }

        /// <summary>
        /// Ruft den Kapitalfehlbetrag einer Postion ab
        /// </summary>
        /// <param name="positionen"></param>
        /// <param name="stichtag">Stichtag</param>
        /// <param name="zeitraum">Zeitraum</param>
        /// <param name="xbrlValues">XBRL Werte (optional)</param>
        /// <returns></returns>
        public decimal? GetKapitalfehlbetrag(XbrlPositionen positionen, DateTime stichtag, CalcZeitraum zeitraum, XbrlValues xbrlValues)
        {
            // The summed children are negated at the end, so a deficit held as a negative equity
            // total comes out positive.
            var wertMult = -1;
            var rfLine = default(Stammdaten.MandantRechtsform);
            // For consolidation values of another Mandant, that Mandant's Rechtsform is used;
            // otherwise the main Mandant's. Without a Rechtsform valid at the Stichtag that
            // qualifies for Kapitalfehlbetrag, no value is produced.
            if (zeitraum.KonsoOrgValues && zeitraum.MandantId > 0 && zeitraum.MandantId != mandantPgId)
            {
                if (mandantenPg.TryGetValue(zeitraum.MandantId, out var m))
                {
                    if (m != null)
                    {
                        rfLine = m.FindRechtsform(stichtag);
                    }
                }
            }
            else if (mandantPg != null)
            {
                rfLine = mandantPg.FindRechtsform(stichtag);
            }
            if (rfLine == null || rfLine.Rechtsform == null || !rfLine.Rechtsform.IsRechtsformForKapitalfehlbetrag) return null;
            var posParent = default(XbrlPosition);
            foreach (var posX in positionen)
            {
                // The parent is the first Passiv position backed by exactly one
                // conditional-deficit equity Gliederung position that is not hidden.
                if (posX.Positionen.Count == 1 && posX.Positionen[0].CurrentDaten.Positionstyp == GliederungPositionstyp.EigenkapitalaufstellungKonditionalFehlbetrag && posX.Bereich == GliederungBereich.Passiv)
                {
                    var visible = IsVisible(posX, stichtag);
                    if (!visible.HasValue || visible.Value)
                    {
                        posParent = posX;
                        break;
                    }
                }
            }
            if (posParent == null) return null;
            decimal? wert = default(decimal?);
            foreach (var posChild in posParent.GetFlatChildList())
            {
                if (posChild.Xbrl.AggregationRule != XBRLAggregationRules.None)
                {
                    // Children that are themselves Kapitalfehlbetrag positions are skipped so the
                    // calculation does not include itself.
                    if (!IsPositionKapitalfehlbetrag(posChild, stichtag, zeitraum))
                    {
                        var visible = IsVisible(posChild, stichtag);
                        if (!visible.HasValue || visible.Value)
                        {
                            decimal? aggregationWert = default(decimal?);
                            foreach (var konto in GetKontenInternal(stichtag, posChild).Values)
                            {
                                var wertKonto = GetWertKonto(stichtag, zeitraum, konto, xbrlValues);
                                if (wertKonto.HasValue)
                                {
                                    aggregationWert = (aggregationWert ?? decimal.Zero) + wertKonto.Value;
                                }
                            }
                            // Account totals of zero or with no values are ignored, and Minus
                            // children are subtracted.
                            if (aggregationWert.HasValue && aggregationWert.Value != decimal.Zero)
                            {
                                wert = (wert ?? decimal.Zero) + (aggregationWert.Value * (posChild.Xbrl.AggregationRule == XBRLAggregationRules.Minus ? -1 : 1));
                            }
                        }
                    }
                }
            }
            if (wert.HasValue)
            {
                // Example: Plus children 500 and Minus children 800 sum to -300, giving 300 after
                // negation. With 800 and 500 instead, the sum is 300, which becomes -300 and is
                // returned as null, because there is no deficit.
                wert *= wertMult;
                if (wert < decimal.Zero) wert = null;
            }
            return wert;
        }
    }
}
