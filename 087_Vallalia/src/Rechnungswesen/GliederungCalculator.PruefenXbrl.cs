/*
 * Four static checks on how a Gliederung is mapped to XBRL positions. Each returns true when it
 * finds nothing and hands its findings back through an out parameter. They look for accounts
 * assigned to more than one XBRL position, XBRL positions whose sub-positions also carry accounts,
 * switch accounts (Wechselkonten) whose target position is broken, and positions whose XBRL key is
 * unknown in the current version. The first three look only at XBRL positions with accounts in the
 * balance sheet, income statement, LAKontoAlt category, tax-profit areas or XML_UF_Info section.
 * They drop elements that XbrlValuesManager.ValidElement rejects and, when a legal form is given,
 * positions IsVisible reports as hidden on the values' reporting date.
 */
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.Models;
using Vallalia.Rechnungswesen.Xbrl;
using DrariRia;
using SpreadsheetGear;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    public partial class GliederungCalculator : IDisposable
    {
        /// <summary>
        /// Finds Sachkonten that end up under more than one XBRL position. With simpleDoppelt every
        /// aggregation rule and every way of taking a value counts, and no pair or LAKontoAlt
        /// filtering is done. Otherwise positions without an aggregation rule and manual-checkbox
        /// positions are ignored, and intended pairs are removed before counting. The laufwerk
        /// argument is only checked for being non-empty here.
        /// </summary>
        public static bool PruefenXbrlDoppelteKontenzuordnung(string laufwerk, XbrlPositionen positionen, XbrlValues values, MandantRechtsform rechtsform,
            Kontenplan kontenplan, bool simpleDoppelt, bool onlyWithValue,
            out List<Sachkonto> doppeltZugeordnet)
        {
            if (string.IsNullOrEmpty(laufwerk))
            { throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk)); }
            if (positionen == null) { throw new ArgumentNullException(nameof(positionen)); }
            if (values == null) { throw new ArgumentNullException(nameof(values)); }
            if (kontenplan == null) { throw new ArgumentNullException(nameof(kontenplan)); }

            // Caches per account id either the Sachkonto or null when the account is not a
            // Sachkonto or has no number in this chart of accounts. Each account is thus
            // classified once, however many positions carry it.
            Dictionary<long, Sachkonto> allKonten = new Dictionary<long, Sachkonto>();
            // Maps a Sachkonto id to the XBRL positions it is assigned under. An XBRL position is
            // added at most once per account, because posKonten below holds each account only
            // once.
            Dictionary<long, List<XbrlPosition>> konten = new Dictionary<long, List<XbrlPosition>>();
            Dictionary<XbrlPosition, List<GliederungPosition>> positionbewwertet = new Dictionary<XbrlPosition, List<GliederungPosition>>();
            Dictionary<long, int> wechselkontenPositionen;
            foreach (XbrlPosition xbrlpos in positionen)
            {
                if (!(xbrlpos.Xbrl.IsBereichBilanz || xbrlpos.Xbrl.IsBereichGuv
                    || xbrlpos.Xbrl.CategoryType == Xbrl.XBRLCategoryTypes.LAKontoAlt
                    || xbrlpos.Xbrl.IsBereichSteuerlicheGewinne_OneOf
                    || xbrlpos.Xbrl.SectionType == XBRLSections.XML_UF_Info))
                {
                    continue;
                }
                if (xbrlpos.KontenAll.Count == 0)
                {
                    continue;
                }

                //Aggregationsregel prüfen
                if (!(simpleDoppelt || xbrlpos.Xbrl.AggregationRule != XBRLAggregationRules.None))
                {
                    continue;
                }
                // Prüfung findet auch auf XML bezug über die xbrlKeys statt
                if (!XbrlValuesManager.ValidElement(values, xbrlpos.Xbrl))
                {
                    continue;
                }
                Dictionary<long, Konto> posKonten = new Dictionary<long, Konto>();
                List<GliederungPosition> tbewPos = new List<GliederungPosition>();
                // Only Gliederung positions that pass all filters contribute accounts. IsVisible
                // can give null; only an explicit false hides a position, so null counts as
                // visible.
                foreach (GliederungPosition gliederungPosition in xbrlpos.Positionen)
                {
                    //Ausnahmen
                    if (!(simpleDoppelt || gliederungPosition.CurrentDaten.WertUebernahme != GliederungWertUebernahme.CheckboxManuell))
                    {
                        continue;
                    }
                    if (!gliederungPosition.CurrentDaten.Kontenzuordnung)
                    {
                        continue;
                    }
                    //die im gesetzten Zeitpunkt nicht sichtbaren Positionen nicht mit einrechnen
                    if (rechtsform != null && IsVisible(gliederungPosition, rechtsform, values.Stichtag, values.XbrlNames.Version) == false) { continue; }

                    foreach (Konto konto in gliederungPosition.CurrentDaten.Konten)
                    {
                        if (konto == null)
                        {
                            continue;
                        }
                        // Two Gliederung positions under the same XBRL position that carry the
                        // same account add it once, so that case alone is never a double
                        // assignment. Null entries are skipped.
                        if (!posKonten.ContainsKey(konto.Id))
                        {
                            posKonten.Add(konto.Id, konto);
                        }
                    }
                    tbewPos.Add(gliederungPosition);
                }
                positionbewwertet.Add(xbrlpos, tbewPos);
                // The entry in positionbewwertet is made even when nothing qualifies; only
                // positions with at least one qualifying account and Gliederung position go on.
                if ((tbewPos.Count == 0) || posKonten.Count == 0)
                { continue; }
                // With onlyWithValue an XBRL position without a first value, or with an empty
                // Wert, adds no accounts.
                if (onlyWithValue)
                {
                    XbrlValues.XbrlValue xbrlvalue = XbrlValuesManager.GetFirstValue(values, xbrlpos.Xbrl);
                    if (xbrlvalue == null) { continue; }
                    if (string.IsNullOrEmpty(xbrlvalue.Wert)) { continue; }
                }
                foreach (Konto konto in posKonten.Values)
                {
                    Sachkonto sachkonto = null;
                    if (konto != null)
                    {
                        if (!allKonten.TryGetValue(konto.Id, out sachkonto))
                        {
                            sachkonto = konto as Sachkonto;
                            if (sachkonto != null)
                            {
                                // An account without a number in this chart is cached as null and
                                // is never listed in konten, so it can't be reported.
                                if (string.IsNullOrEmpty(sachkonto.GetKontonummer(kontenplan.Nummer)))
                                {
                                    sachkonto = null;
                                }
                            }
                            allKonten.Add(konto.Id, sachkonto);
                        }
                    }
                    if (sachkonto != null)
                    {
                        List<XbrlPosition> kontoPositionen;
                        if (!konten.TryGetValue(sachkonto.Id, out kontoPositionen))
                        {
                            kontoPositionen = new List<XbrlPosition>();
                            konten.Add(sachkonto.Id, kontoPositionen);
                        }
                        kontoPositionen.Add(xbrlpos);
                    }
                }
            }
            // Second phase: per account, remove positions whose overlap is intended, then decide
            // whether what is left is a double assignment.
            wechselkontenPositionen = new Dictionary<long, int>();
            doppeltZugeordnet = new List<Sachkonto>();
            // Only the lists held as values are changed inside this loop, never the dictionary's
            // entries, so enumerating Keys stays valid.
            foreach (long kontoId in konten.Keys)
            {
                List<XbrlPosition> kpos = konten[kontoId];
                if (!simpleDoppelt)
                {
                    Dictionary<XBRLSections, List<XbrlPosition>> xboPos = kpos.Where(x => x.Xbrl.CategoryType == Xbrl.XBRLCategoryTypes.LAKontoAlt)
                        .GroupBy(x => x.Xbrl.SectionType).ToDictionary(x => x.Key, x => x.ToList());
                    // When the account sits under LAKontoAlt positions in more than one section, a
                    // section holding exactly one of them drops that one. Example: one position in
                    // section S1 and one in S2 → both removed; a section with two positions keeps
                    // both.
                    if (xboPos.Count > 1)
                    {
                        //Dritthöchste Hierarchieebene: Auswertungen zur Bilanz, Positionen sollen als sich gegenseitig ausschließend gelten
                        //also wird so oder sie in einer niedrigeren Ebene abgestellt
                        //also wird die Doppelbelegung ignoriert
                        foreach (XBRLSections key in xboPos.Keys)
                        {
                            if (xboPos[key].Count == 1) { kpos.Remove(xboPos[key][0]); }
                        }
                    }

                    //Filterung auf Wechselkonten
                    for (int posIndex = (kpos.Count - 1); posIndex >= 0; posIndex--)
                    {
                        // Walks kpos from the end so removals don't shift entries still to visit.
                        // For each Gliederung position it follows the account's switch target. If
                        // the target's assignment of the same account switches on to yet another
                        // valid, visible position, both those XBRL positions are removed as one
                        // intended pair.
                        foreach (GliederungPosition kobPos in kpos[posIndex].Positionen)
                        {
                            GliederungKonto gv = kobPos.CurrentDaten.FindKontenzuordnung(kontoId, true);
                            if (gv == null)
                            { continue; }
                            if ((!gv.Wechselkonto) || gv.WechselkontoPos == null)
                            { continue; }
                            XbrlPosition wEintrag = positionen.FindPosition(gv.WechselkontoPos);
                            if (wEintrag == null)
                            { continue; }
                            //die im gesetzten Zeitpunkt nicht sichtbaren Positionen nicht mit einrechnen
                            if (rechtsform != null && IsVisible(gv.WechselkontoPos, rechtsform, values.Stichtag, values.XbrlNames.Version) == false) { continue; }

                            GliederungKonto wgv = gv.WechselkontoPos.CurrentDaten.FindKontenzuordnung(kontoId, true);
                            if (wgv == null)
                            { continue; }
                            if ((!wgv.Wechselkonto) || (wgv.WechselkontoPos == null))
                            { continue; }
                            // A target whose own switch position is that same target object is not
                            // counted as a pair.
                            if (ReferenceEquals(wgv.WechselkontoPos, gv.WechselkontoPos))
                            { continue; }
                            XbrlPosition wwEintrag = positionen.FindPosition(wgv.WechselkontoPos);
                            if (wwEintrag == null)
                            { continue; }

                            //die im gesetzten Zeitpunkt nicht sichtbaren Positionen nicht mit einrechnen
                            if (rechtsform != null && IsVisible(wgv.WechselkontoPos, rechtsform, values.Stichtag, values.XbrlNames.Version) == false) { continue; }

                            // List.Remove removes only the first occurrence and does nothing when
                            // the entry was already removed.
                            kpos.Remove(wEintrag);
                            kpos.Remove(wwEintrag);
                            if (!wechselkontenPositionen.TryGetValue(kontoId, out var posCount))
                            {
                                wechselkontenPositionen.Add(kontoId, 1);
                            }
                            else
                            {
                                wechselkontenPositionen[kontoId] = (posCount += 1);
                            }
                            // A second pair for the same account ends the scan of this XBRL
                            // position's Gliederung positions. The pair count alone then makes the
                            // account a finding.
                            if (posCount > 1)
                            {
                                // Keeps posIndex within the shortened list for the loop's next
                                // decrement. Example: 3 entries, posIndex 2, two removed → Count
                                // 1, posIndex set to 1, next iteration uses 0.
                                if (posIndex > kpos.Count) { posIndex = kpos.Count; }
                                break;
                            }

                            if (posIndex > kpos.Count) { posIndex = kpos.Count; }
                        }
                    }
                }
                // Outcomes: more than one position left → reported. Otherwise reported only when
                // it had two or more pairs, or one pair and one position left. Example: A switches
                // to B and B back to A → both removed, one pair, nothing left → not reported; with
                // a third position C still present → reported.
                if (kpos.Count <= 1)
                {
                    if (wechselkontenPositionen.TryGetValue(kontoId, out var posCount))
                    {
                        if (posCount > 1 || (kpos.Count == 1 && posCount > 0))
                        { doppeltZugeordnet.Add(allKonten[kontoId]); }
                    }
                }
                else { doppeltZugeordnet.Add(allKonten[kontoId]); }
            }
            // The out list is filled in both modes; true means no account was found.
            return doppeltZugeordnet.Count == 0;
        }

        /// <summary>
        /// Reports, per qualifying XBRL position, the positions from its GetFlatChildList that
        /// themselves carry accounts, have an aggregation rule, are valid elements and are visible.
        /// Such nested positions are the failures returned.
        /// </summary>
        public static bool PruefenXbrlOberpositionKontenzuordnung(string laufwerk, MandantRechtsform rechtsform,
            XbrlPositionen positionen, XbrlValues values, bool onlyWithValue,
            out Dictionary<XbrlPosition, List<XbrlPosition>> oberpositionenFailed)
        {
            if (string.IsNullOrEmpty(laufwerk))
            { throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk)); }
            if (positionen == null) { throw new ArgumentNullException(nameof(positionen)); }
            if (values == null) { throw new ArgumentNullException(nameof(values)); }

            Dictionary<XbrlPosition, bool> xPosHgbVisibility = new Dictionary<XbrlPosition, bool>();
            // A position counts as visible when no legal form is given, or when at least one of
            // its Gliederung positions has IsVisible true or null. A position with no Gliederung
            // positions counts as hidden. Results are cached per position for this call, since a
            // position can be asked about as parent and as child.
            bool isHgbVisible(XbrlPosition xpos)
            {
                if (rechtsform == null) { return true; }
                if (xPosHgbVisibility.TryGetValue(xpos, out var v)) { return v; }
                bool vg = true;
                foreach (GliederungPosition child in xpos.Positionen)
                {
                    bool? isVisible = IsVisible(child, rechtsform, values.Stichtag, values.XbrlNames.Version);
                    if (!isVisible.HasValue || isVisible.Value)
                    {
                        vg = false;
                        break;
                    }
                }
                v = !vg;
                xPosHgbVisibility.Add(xpos, v);
                return v;
            }

            oberpositionenFailed = new Dictionary<XbrlPosition, List<XbrlPosition>>();
            foreach (XbrlPosition xbrlpos in positionen)
            {
                if (!(xbrlpos.Xbrl.IsBereichBilanz || xbrlpos.Xbrl.IsBereichGuv
                    || xbrlpos.Xbrl.CategoryType == Xbrl.XBRLCategoryTypes.LAKontoAlt
                    || xbrlpos.Xbrl.IsBereichSteuerlicheGewinne_OneOf
                    || xbrlpos.Xbrl.SectionType == XBRLSections.XML_UF_Info))
                {
                    continue;
                }
                if (xbrlpos.KontenAll.Count == 0)
                {
                    continue;
                }

                if (!XbrlValuesManager.ValidElement(values, xbrlpos.Xbrl))
                { continue; }
                if (!isHgbVisible(xbrlpos))
                { continue; }
                // Die Child-Elemente prüfen (GetFlatChildList):
                foreach (XbrlPosition xpos in xbrlpos.GetFlatChildList())
                {
                    //Aggregationsregel prüfen
                    if (xpos.Xbrl.AggregationRule == XBRLAggregationRules.None)
                    { continue; }
                    if (xpos.KontenAll.Count == 0)
                    { continue; }
                    // Prüfung findet auch auf XML bezug über die xbrlKeys statt
                    if (!XbrlValuesManager.ValidElement(values, xpos.Xbrl))
                    { continue; }
                    if (!isHgbVisible(xpos))
                    { continue; }
                    // onlyWithValue applies to the child only; the parent's own value is not
                    // checked.
                    if (onlyWithValue)
                    {
                        XbrlValues.XbrlValue value = XbrlValuesManager.GetFirstValue(values, xpos.Xbrl);
                        if (value == null) { continue; }
                        if (string.IsNullOrEmpty(value.Wert)) { continue; }
                    }

                    // Findings are grouped under the parent position. A child listed under several
                    // parents is recorded under each of them.
                    if (!oberpositionenFailed.TryGetValue(xbrlpos, out var failed))
                    {
                        failed = new List<XbrlPosition>();
                        oberpositionenFailed.Add(xbrlpos, failed);
                    }
                    failed.Add(xpos);
                }
            }

            // true only when no parent collected any child.
            return oberpositionenFailed.Count == 0;
        }

        /// <summary>
        /// Das Wechselkonto muss auf eine korrekte und existierende Position verweisen.
        /// </summary>
        public static bool PruefenXbrlFehlerhafteWechselkonten(string laufwerk, XbrlPositionen positionen, XbrlValues values, MandantRechtsform rechtsform,
            Kontenplan kontenplan, bool onlyWithValue,
            out List<(GliederungKonto, string)> fehlerhafteWKs)
        {
            if (string.IsNullOrEmpty(laufwerk))
            { throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk)); }
            if (positionen == null) { throw new ArgumentNullException(nameof(positionen)); }
            if (values == null) { throw new ArgumentNullException(nameof(values)); }
            if (kontenplan == null) { throw new ArgumentNullException(nameof(kontenplan)); }

            fehlerhafteWKs = new List<(GliederungKonto, string)>();
            // Each switch-account assignment yields at most one message. The first two problems
            // end its checks with continue, and the last check is the final step.
            foreach (XbrlPosition xbrlpos in positionen)
            {
                if (xbrlpos.Xbrl.IsBereichBilanz || xbrlpos.Xbrl.IsBereichGuv
                    || xbrlpos.Xbrl.CategoryType == Xbrl.XBRLCategoryTypes.LAKontoAlt
                    || xbrlpos.Xbrl.IsBereichSteuerlicheGewinne_OneOf
                    || xbrlpos.Xbrl.SectionType == XBRLSections.XML_UF_Info)
                {
                    if (xbrlpos.KontenAll.Count != 0)
                    {
                        if (XbrlValuesManager.ValidElement(values, xbrlpos.Xbrl))
                        {
                            if (onlyWithValue)
                            {
                                XbrlValues.XbrlValue value = XbrlValuesManager.GetFirstValue(values, xbrlpos.Xbrl);
                                // This continue leaves the current XBRL position, skipping all its
                                // Gliederung positions.
                                if (value == null) { continue; }
                                if (string.IsNullOrEmpty(value.Wert)) { continue; }
                            }

                            foreach (GliederungPosition gliederungPosition in xbrlpos.Positionen)
                            {
                                if (!gliederungPosition.CurrentDaten.Kontenzuordnung)
                                { continue; }
                                //die im gesetzten Zeitpunkt nicht sichtbaren Positionen nicht mit einrechnen
                                if (rechtsform != null && IsVisible(gliederungPosition, rechtsform, values.Stichtag, values.XbrlNames.Version) == false) { continue; }

                                foreach (GliederungKonto konto in gliederungPosition.CurrentDaten.Kontenzuordnungen)
                                {
                                    if (!konto.Wechselkonto)
                                    { continue; }
                                    // Sachkonten without a number in this chart are skipped.
                                    // Accounts of other kinds are always checked.
                                    if (konto.Konto is Sachkonto sachkonto)
                                    {
                                        if (string.IsNullOrEmpty(sachkonto.GetKontonummer(kontenplan.Nummer)))
                                        { continue; }
                                    }
                                    if (!(konto.WechselkontoPos is GliederungPosition wkPos))
                                    {
                                        fehlerhafteWKs.Add((konto, "Beim Wechselkonto ist keine zu wechselnde Position angegeben."));
                                        continue;
                                    }
                                    XbrlPosition wkEintrag = positionen.FindPosition(konto.WechselkontoPos);
                                    // The target must map to an XBRL position that ValidElement
                                    // accepts for these values.
                                    if (wkEintrag == null || !XbrlValuesManager.ValidElement(values, wkEintrag.Xbrl))
                                    {
                                        fehlerhafteWKs.Add((konto, $"Die hinterlegte Wechselposition {konto.WechselkontoPos.Nummer} ist keiner gültigen XBRL-Position zugewiesen oder ist laut Einstellungen (Rechtsform etc) nicht gültig."));
                                        continue;
                                    }

                                    // The target is looked up again by its number in the
                                    // assignment's own Gliederung. A missing position, or null
                                    // CurrentDaten or Kontenzuordnungen, make the comparison
                                    // differ from true and so count as the account not being
                                    // listed.
                                    GliederungPosition runWkPos = konto.Gliederung.FindPosition(konto.WechselkontoPos.Nummer);
                                    if (runWkPos == null || runWkPos.CurrentDaten?.Kontenzuordnungen?.Any(y => y.KontoId == konto.KontoId) != true)
                                    {
                                        fehlerhafteWKs.Add((konto, $"Bei der hinterlegten Wechselposition {konto.WechselkontoPos.Nummer} ist das zu wechselnde Konto nicht angegeben."));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return fehlerhafteWKs.Count == 0;
        }

        /// <summary>
        /// Lists Gliederung positions whose XBRL key for the current version is not found among the
        /// version's XBRL names. Only positions that would deliver a value count: ones with
        /// assigned accounts, or ones with the JahresabschlussErsatzbilanzwertUeFormel formula.
        /// Unlike the other checks, laufwerk is used here, to load the names of earlier versions.
        /// </summary>
        public static bool PruefenXbrlnvalidKeys(string laufwerk, XbrlPositionen positionen, XbrlValues values, bool invalidIfPreviousVersRf,
            MandantRechtsform rechtsform, Kontenplan kontenplan,
            out List<GliederungPosition> invalidPos)
        {
            if (string.IsNullOrEmpty(laufwerk))
            { throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk)); }
            if (positionen == null) { throw new ArgumentNullException(nameof(positionen)); }
            if (values == null) { throw new ArgumentNullException(nameof(values)); }

            // At version modernize no earlier version is searched.
            if (invalidIfPreviousVersRf && positionen.Version == EBilanzVersionen.modernize)
            { invalidIfPreviousVersRf = false; }

            invalidPos = new List<GliederungPosition>();
            // Earlier versions' names are loaded at most once per call, however many positions
            // need them.
            Dictionary<EBilanzVersionen, XBRLNames> redefinitionCachedNames = new Dictionary<EBilanzVersionen, XBRLNames>();
            foreach (GliederungPosition pos in positionen.Gliederung.GetPositionen())
            {
                // The key is the one stored for the version of the given positions; positions
                // without a key are not checked.
                string key = pos.CurrentDaten.XbrlKeys[positionen.Version];
                if (!string.IsNullOrEmpty(key))
                {
                    if (!positionen.Xbrls.TryGetXbrl(key, out XBRLName gefXBRLName))
                    {
                        //Prüfungen
                        //Kontenzuordnung erwartet
                        if ((pos.CurrentDaten.Kontenzuordnung && pos.CurrentDaten.Konten.Count != 0)
                            || (pos.CurrentDaten.FormelErlauben && pos.CurrentDaten.FormelWertuebernahme == GliederungWertuebernahmeFormel.JahresabschlussErsatzbilanzwertUeFormel))
                        {
                            //die im gesetzten Zeitpunkt nicht sichtbaren Positionen nicht mit einrechnen
                            if (rechtsform != null && IsVisible(pos, rechtsform, values.Stichtag, positionen.Version) == false) { continue; }
                            // For the account case the position counts only when at least one
                            // Sachkonto has a number in this chart; anyKonto stays true when none
                            // has. Formula positions, and calls without a chart, skip this test.
                            // Visibility above is judged by positionen.Version, not by
                            // values.XbrlNames.Version.
                            if (kontenplan != null && pos.CurrentDaten.Kontenzuordnung) //beim Formelwert kein Passus
                            {
                                //Passenden Kontentyp gefunden?
                                bool anyKonto = true;
                                foreach (Konto konto in pos.CurrentDaten.Konten)
                                {
                                    if (konto is Sachkonto sachkonto)
                                    {
                                        if (!string.IsNullOrEmpty(sachkonto.GetKontonummer(kontenplan.Nummer)))
                                        {
                                            anyKonto = false;
                                            break;
                                        }
                                    }
                                }
                                if (anyKonto) { continue; }
                            }
                            //Vorgänger-Versions-Key der selben XBRLName-Gruppe und dort ungültigten gefunden?
                            if (invalidIfPreviousVersRf)
                            {
                                bool ignoreAnyway = false;
                                EBilanzVersionen previousVersion = positionen.Version;
                                // Steps the version down by one until a version knows the key,
                                // stopping at modernize. If that version's element is valid for
                                // these values, the position is still reported. If it is not, the
                                // position is ignored. If no earlier version knows the key, it is
                                // reported. Example: current version lacks K, the one before also
                                // lacks it, the one before that has K but it is not valid → not
                                // reported.
                                while (previousVersion != EBilanzVersionen.modernize)
                                {
                                    previousVersion -= 1;
                                    if (!redefinitionCachedNames.TryGetValue(previousVersion, out var prevVrsName))
                                    {
                                        prevVrsName = XBRLNames.GetXbrlNames(laufwerk, previousVersion);
                                        redefinitionCachedNames.Add(previousVersion, prevVrsName);
                                    }
                                    if (prevVrsName.TryGetXbrl(key, out var prevXBRLName))
                                    {
                                        if (XbrlValuesManager.ValidElement(values, prevXBRLName))
                                        { break; }
                                        ignoreAnyway = true;
                                        break;
                                    }
                                }
                                if (ignoreAnyway)
                                { continue; }
                            }
                            //Anpassung hinzufügen
                            invalidPos.Add(pos);
                        }
                    }
                }
            }
            // true only when no position was collected.
            return invalidPos.Count == 0;
        }
    }
}
