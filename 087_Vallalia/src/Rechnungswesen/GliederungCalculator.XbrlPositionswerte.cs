/*
 * Builds hierarchical value trees for a reporting structure in two ways: GetXbrlPositionswerte
 * fills a Gliederungswerte container with XBRL position nodes, and AddPositionswerte fills one
 * with ordinary structure position nodes. Both walk a flat, ordered list of positions, skip those
 * whose visibility is explicitly false, compute one value per period plus an optional capital
 * deficit, and attach account rows. Each node is then nested by comparing its level (Ebene) with
 * the node added just before it and, for shallower levels, walking up that node's parent chain.
 * CancellationToken is checked per position, and AddPositionswerte finishes with GuVCheck once
 * every position has been placed.
 */
using Vallalia.Rechnungswesen.Xbrl;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Vallalia.Anlag.Lib;
using Vallalia.Anlag.Lib.Data;
using Vallalia.Controllering.GmbH;
using Vallalia.Controllering.Vc;
using Vallalia.Languages;
using Vallalia.Rechnungswesen.GmbH;
using Vallalia.Rechnungswesen.Vc;
using DrariRia.Models;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.Rechnungswesen.Model;

namespace Vallalia.Rechnungswesen
{
    public partial class GliederungCalculator : IDisposable
    {
        /// <summary>
        /// Validates the arguments, creates an empty result container and returns it unfilled when
        /// the XBRL category is Standard. Otherwise it builds a list of (structure position, XBRL
        /// position) pairs and turns each visible pair into a node. Without HGB sort the list holds
        /// only XBRL positions in their own order, with Pos null. With HGB sort it follows the base
        /// structure's order, and each entry's XBRL partner comes from FindPosition and may be
        /// null. Nodes are nested by level as in AddPositionswerte.
        /// </summary>
        public GliederungCalculator.Gliederungswerte GetXbrlPositionswerte(
          ManagerPool managerPool,
          XbrlValues xbrlValues,
          List<GliederungCalculator.CalcZeitraum> zeitraeume,
          long kontenplan,
          bool useHgbSort)
        {
            // All three reference arguments are checked before any work starts, so a null argument
            // throws before the container is built.
            if (xbrlValues == null)
                throw new ArgumentNullException(nameof(xbrlValues));
            if (zeitraeume == null)
                throw new ArgumentNullException(nameof(zeitraeume));
            if (managerPool == null)
                throw new ArgumentNullException(nameof(managerPool));

            // This flag is never reassigned in this method, so every node, deficit and account row
            // built below receives false.
            var boolKpForcedInc = false;

            // The position set is built from the XBRL names and the base structure, and Init runs
            // before FindPosition, GetKontenInternal and the deficit lookups query it.
            var xps = new Vallalia.Rechnungswesen.XbrlPositionen(xbrlValues.XbrlNames, xbrlValues.BaseGliederung);
            xps.Init(managerPool);

            // The container is created with the Default list type and AFA loading disabled, and
            // the ledger accounts it receives are loaded for the mandant at the reporting date.
            GliederungCalculator.Gliederungswerte xbrlPositionwerte = new GliederungCalculator.Gliederungswerte(true, mandantPg, CheckLoadSachkontenMandant(managerPool, xbrlValues.MandantId, xbrlValues.Stichtag), kontenplan, gliederung, zeitraeume, xbrlValues.Stichtag, GliederungCalculator.GliederungswerteListenTypen.Default, GliederungCalculator.AfaLoadingStates.Disable, null);
            // For the Standard category the container is returned with no positions at all.
            if (XbrlValuesManager.GetCategory(xbrlValues) == XBRLCategoryTypes.Standard)
                return xbrlPositionwerte;

            var ret = new List<(GliederungPosition Pos, Vallalia.Rechnungswesen.XbrlPosition XbrlPos)>();

            // In the XBRL-ordered path the list is already limited to positions that have a
            // section and a valid element, which the loop checks again for the HGB path.
            if (!useHgbSort)
                ret = xps
                    .Where(x => x.Xbrl.SectionType != XBRLSections.None && XbrlValuesManager.ValidElement(xbrlValues, x.Xbrl)).Select(x => (Pos: (GliederungPosition)null, XbrlPos: x)).ToList();
            else
                ret = xbrlValues.BaseGliederung.GetPositionen()
                    .Where(x =>
                    {
                        // A null visibility counts as visible, so only positions that are
                        // explicitly hidden are dropped from the HGB-ordered list.
                        var v = IsVisible(managerPool, x, xbrlPositionwerte.Stichtag);
                        if (v.HasValue && v.Value == false)
                            return false;
                        return true;
                    })
                    .Select(x => (Pos: x, XbrlPos: xps.FindPosition(x))).ToList();

            // Only the keys of this dictionary are used. They mark the five main balance sheet and
            // profit and loss areas, which decide whether a deeper node may nest under a node from
            // a different area.
            var dicSections = new Dictionary<GliederungBereich, object>()
            {
                { GliederungBereich.Aktiva, null },
                { GliederungBereich.Passiva, null },
                { GliederungBereich.GuVArt, null },
                { GliederungBereich.GuVUko, null },
                { GliederungBereich.GuVtw, null },
            };

            (GliederungCalculator.XbrlPositionwert Parent, GliederungPosition Pos, XbrlPosition XbrlPos)? nullable1 = null;
            // Records the level of every node placed so far, so the upward walk for shallower
            // nodes can compare ancestor levels without going back to their positions.
            Dictionary<GliederungCalculator.XbrlPositionwert, int> dictionary = new Dictionary<GliederungCalculator.XbrlPositionwert, int>();

            for (int index = 0; index < ret.Count; ++index)
            {
                // Cancellation is checked once per list entry, before that entry does any work.
                this.CancellationToken.ThrowIfCancellationRequested();
                var tuple = ret[index];
                GliederungPosition gliederungPosition = tuple.Pos;
                XbrlPosition pos = tuple.XbrlPos;

                if (pos != null)
                {
                    // In the HGB path the FindPosition partners were not filtered, so entries with
                    // no section or an invalid element are skipped here.
                    if (pos.Xbrl.SectionType == XBRLSections.None || !XbrlValuesManager.ValidElement(xbrlValues, pos.Xbrl))
                        continue;
                    // The XBRL position's own visibility is checked separately. A null result lets
                    // the entry through.
                    var sv = IsVisible(pos, xbrlPositionwerte.Stichtag);
                    if (sv.HasValue && !sv.Value)
                        continue;
                }

                if (gliederungPosition != null)
                {
                    // Only HGB-path entries have a structure position, so this check never runs in
                    // the XBRL-ordered path.
                    var v = IsVisible(managerPool, gliederungPosition, xbrlPositionwerte.Stichtag);
                    if (v.HasValue && !v.Value)
                        continue;
                }

                // The node stays null for an HGB entry that has no XBRL partner and can display a
                // value. Such an entry is skipped entirely and does not become the reference for
                // nesting the next node.
                GliederungCalculator.XbrlPositionwert xbrlPositionwert1 = (GliederungCalculator.XbrlPositionwert)null;
                if (pos != null)
                {
                    // Values are suppressed (null instead of GetWert) for a non-sum structure line
                    // whose XBRL position has children but no accounts of its own, unless one of
                    // its positions carries a non-empty formula allowed to create a fill line.
                    bool showZero = true;

                    if (gliederungPosition != null && !Gliederung.IsPositionstypSummenzeile(gliederungPosition.CurrentDaten.Positionstyp) &&
                        pos.ChildList.Count > 0 && GetKontenInternal(xbrlPositionwerte.Stichtag, pos).Count == 0)
                    {
                        if (!pos.Positionen.Any(x => x.CurrentDaten.FormelErlauben && x.CurrentDaten.FormelWertuebernahme == GliederungWertuebernahmeFormel.FuellzeileErzeugen && !String.IsNullOrEmpty(x.CurrentDaten.Formel)))
                        {
                            showZero = false;
                        }
                    }

                    var wdic = new Dictionary<GliederungCalculator.CalcZeitraum, decimal?>();
                    List<GliederungCalculator.Positionkontenwert> positionkontenwertList = new List<GliederungCalculator.Positionkontenwert>();

                    // Holds deficit amounts only for the periods in which this position counts as
                    // a capital deficit position, so it can have fewer entries than wdic.
                    var wdic1 = new Dictionary<GliederungCalculator.CalcZeitraum, decimal?>();

                    var dicCapital = new Dictionary<GliederungCalculator.CalcZeitraum, bool?>();
                    var hasDeficit = false;

                    for (int i = 0; i < xbrlPositionwerte.ZeitraumList.Count; ++i)
                    {
                        // Each period gets its value, or null when showZero is false, together
                        // with a conditional visibility flag for that period.
                        wdic.Add(xbrlPositionwerte.ZeitraumList[i], showZero ? GetWert(xbrlPositionwerte.Stichtag, xbrlPositionwerte.ZeitraumList[i], pos, xbrlValues) : null);
                        dicCapital.Add(xbrlPositionwerte.ZeitraumList[i], IsVisibleWhen(xbrlPositionwerte.Stichtag, xbrlPositionwerte.ZeitraumList[i], pos, xbrlValues));
                        if (IsPositionKapitalfehlbetrag(pos, xbrlPositionwerte.Stichtag, xbrlPositionwerte.ZeitraumList[i]))
                        {
                            decimal? deficit = this.GetKapitalfehlbetrag(xps, xbrlPositionwerte.Stichtag, xbrlPositionwerte.ZeitraumList[i], xbrlValues);

                            // The flag is sticky across periods. With deficits 0 and then -5 it
                            // becomes true on the second period and stays true. Under lifted
                            // comparison a null deficit also counts as "not equal to 0" and sets
                            // it.
                            if (hasDeficit || deficit != 0)
                            {
                                hasDeficit = true;
                            }
                            wdic1.Add(xbrlPositionwerte.ZeitraumList[i], deficit);
                        }

                    }

                    GliederungCalculator.XbrlKapitalfehlbetrag capitalDeficits = null;
                    if (hasDeficit)
                    {
                        // The deficit object is created only when at least one period produced a
                        // non-zero or null deficit. Otherwise the node receives null.
                        capitalDeficits = new GliederungCalculator.XbrlKapitalfehlbetrag(xbrlPositionwerte, pos, Vallalia.Languages.LTexte.GetText(12L, LanguageCulture), wdic1, boolKpForcedInc);
                    }

                    // The caption is the structure position's text in HGB order when one exists,
                    // and the XBRL designation otherwise.
                    xbrlPositionwert1 = new GliederungCalculator.XbrlPositionwert(
                        xbrlPositionwerte,
                        pos,
                        wdic,
                        boolKpForcedInc,
                        useHgbSort && gliederungPosition != null ?
                        gliederungPosition.Gliederungstext : pos.Xbrl.Bezeichnung,
                        IsVisible(pos, xbrlPositionwerte.Stichtag),
                        capitalDeficits,
                        dicCapital,
                        showZero,
                        useHgbSort);

                    // Each account assigned to the XBRL position becomes a child row with
                    // per-period values, a sign-change flag from Vorzeichenwechsel, and a marker
                    // for accounts whose status is Wechselkonto.
                    Dictionary<long, GliederungCalculator.XbrlCalcKonto> kontenInternal = this.GetKontenInternal(xbrlPositionwerte.Stichtag, pos);
                    if (kontenInternal.Count > 0)
                    {
                        foreach (GliederungCalculator.XbrlCalcKonto xbrlCalcKonto in kontenInternal.Values)
                        {
                            // Cancellation is also checked per account, because positions with
                            // many accounts can take long.
                            this.CancellationToken.ThrowIfCancellationRequested();
                            Dictionary<GliederungCalculator.CalcZeitraum, decimal?> wdicValues = new Dictionary<GliederungCalculator.CalcZeitraum, decimal?>();
                            for (int i = 0; i < xbrlPositionwerte.ZeitraumList.Count; ++i)
                            {
                                wdicValues.Add(xbrlPositionwerte.ZeitraumList[i], GetWertKonto(xbrlPositionwerte.Stichtag, xbrlPositionwerte.ZeitraumList[i], xbrlCalcKonto, xbrlValues));
                            }
                            GliederungCalculator.XbrlPositionkontenwert positionkontenwert = new GliederungCalculator.XbrlPositionkontenwert(
                                xbrlPositionwerte,
                                pos,
                                xbrlCalcKonto.Konto,
                                wdicValues,
                                boolKpForcedInc,
                                Vorzeichenwechsel(xbrlPositionwerte.Stichtag, pos, xbrlCalcKonto.Konto.Id),
                                xbrlCalcKonto.WechselKonto == GliederungCalculator.WechselkontoStatus.Wechselkonto);
                            xbrlPositionwert1.Konten.Add(positionkontenwert);
                        }
                    }
                }
                else if (useHgbSort && gliederungPosition != null && !gliederungPosition.CanDisplayValue)
                {
                    // This HGB-only line has no XBRL partner and cannot show a value, so every
                    // period gets a null value and a null visibility flag. Only its section has to
                    // be worked out.
                    Dictionary<CalcZeitraum, decimal?> wdic = xbrlPositionwerte.ZeitraumList.ToDictionary(x => x, x => (decimal?)null);
                    Dictionary<CalcZeitraum, bool?> nullableDictionary = xbrlPositionwerte.ZeitraumList.ToDictionary(x => x, x => (bool?)null);
                    XBRLSections? section = new XBRLSections?();
                    // Aktiva and Passiva markers both map to the balance sheet section. Types not
                    // listed here leave the section null.
                    switch (gliederungPosition.CurrentDaten.Positionstyp)
                    {
                        case GliederungPositionstyp.BeginnAktiva:
                        case GliederungPositionstyp.SummeAktiva:
                        case GliederungPositionstyp.AktivaSaldoAnfang:
                        case GliederungPositionstyp.AktivaSaldoEnde:
                            section = new XBRLSections?(XBRLSections.Bilanz);
                            break;
                        case GliederungPositionstyp.BeginnPassiva:
                        case GliederungPositionstyp.SummePassiva:
                        case GliederungPositionstyp.PassivaSaldoAnfang:
                        case GliederungPositionstyp.PassivaSaldoEnde:
                            section = new XBRLSections?(XBRLSections.Bilanz);
                            break;
                        case GliederungPositionstyp.GuVaAnfang:
                        case GliederungPositionstyp.GuVaEnde:
                        case GliederungPositionstyp.GuVkAnfang:
                        case GliederungPositionstyp.GuVkEnde:
                            section = new XBRLSections?(XBRLSections.GewinnUndVerlustrechnung);
                            break;
                        case GliederungPositionstyp.GuVkGvAnfang:
                            section = new XBRLSections?(XBRLSections.Ergebnisverwendung);
                            break;
                        case GliederungPositionstyp.UeberschussverwendungAnfang:
                            section = new XBRLSections?(XBRLSections.IncomeStatementResultAvailable);
                            break;
                        case GliederungPositionstyp.Manuell:
                        case GliederungPositionstyp.GuVkGvEnde:
                            // Manual lines and the end of the appropriation block take their
                            // section from a neighbour. The first entry uses the next entry, the
                            // last uses the previous one, and middle entries use the next one. A
                            // single-entry list matches no branch and leaves the section null.
                            if (index == 0 && index + 1 < ret.Count)
                            {
                                if (ret[index + 1].XbrlPos != null)
                                    section = new XBRLSections?(ret[index + 1].XbrlPos.Xbrl.SectionType);
                            }
                            else if (index > 0 && index == ret.Count - 1)
                            {
                                if (ret[index - 1].XbrlPos != null)
                                    section = new XBRLSections?(ret[index - 1].XbrlPos.Xbrl.SectionType);
                            }
                            else if (index > 0)
                            {
                                // Here index is above 0 and is not the last index, otherwise an
                                // earlier branch would have been taken, so index + 1 is always in
                                // range.
                                GliederungPosition nextPosition = ret[index + 1].Pos;
                                XbrlPosition pos1 = ret[index + 1].XbrlPos;
                                if (nextPosition != null)
                                {
                                    switch (nextPosition.CurrentDaten.Positionstyp)
                                    {
                                        case Vallalia.GliederungPositionstyp.BeginnAktiva:
                                        case Vallalia.GliederungPositionstyp.SummeAktiva:
                                            section = new XBRLSections?(XBRLSections.Bilanz);
                                            break;
                                        case Vallalia.GliederungPositionstyp.BeginnPassiva:
                                        case Vallalia.GliederungPositionstyp.SummePassiva:
                                            section = new XBRLSections?(XBRLSections.Bilanz);
                                            break;
                                        case Vallalia.GliederungPositionstyp.GuVkAnfang:
                                        case Vallalia.GliederungPositionstyp.GuVkEnde:
                                            section = new XBRLSections?(XBRLSections.GewinnUndVerlustrechnung);
                                            break;
                                        case Vallalia.GliederungPositionstyp.GuVkGvAnfang:
                                            section = new XBRLSections?(XBRLSections.Ergebnisverwendung);
                                            break;
                                        case Vallalia.GliederungPositionstyp.UeberschussverwendungAnfang:
                                            section = new XBRLSections?(XBRLSections.IncomeStatementResultAvailable);
                                            break;
                                    }
                                }
                                // When the next structure position's type gave no section, the
                                // next entry's XBRL section is used if that entry has an XBRL
                                // partner.
                                if (pos1 != null && !section.HasValue)
                                {
                                    section = new XBRLSections?(pos1.Xbrl.SectionType);
                                }
                            }
                            break;
                    }
                    // The simple HGB node carries the structure position itself, so it stands in
                    // the tree without any XBRL position.
                    xbrlPositionwert1 = new XbrlPositionwertSimpleHgb(
                        xbrlPositionwerte, wdic, boolKpForcedInc, gliederungPosition.Gliederungstext, IsVisible(managerPool, gliederungPosition, xbrlPositionwerte.Stichtag), nullableDictionary, section, gliederungPosition);
                }
                if (xbrlPositionwert1 != null)
                {
                    // Level and area come from the XBRL position in XBRL order and from the
                    // structure position in HGB order, with 0 when missing. The parent values
                    // describe the previously placed node, which is not necessarily its parent.
                    int ebene = !useHgbSort ? pos?.Xbrl?.Ebene ?? 0 : gliederungPosition?.Ebene ?? 0;
                    int parentEbene = !useHgbSort ? !nullable1.HasValue ? 0 : nullable1.GetValueOrDefault().XbrlPos?.Xbrl?.Ebene ?? 0 : (!nullable1.HasValue ? 0 : nullable1.GetValueOrDefault().Pos?.Ebene ?? 0);
                    GliederungBereich bereich = !useHgbSort ? pos?.Xbrl?.Bereich ?? 0 : gliederungPosition?.Bereich ?? 0;
                    GliederungBereich parentBereich = !useHgbSort ? !nullable1.HasValue ? 0 : nullable1.GetValueOrDefault().XbrlPos?.Xbrl?.Bereich ?? 0 : !nullable1.HasValue ? 0 : nullable1.GetValueOrDefault().Pos?.Bereich ?? 0;

                    // The first placed node always goes to the root of the container.
                    if (!nullable1.HasValue)
                    {
                        xbrlPositionwerte.AddPosition(xbrlPositionwert1);
                    }
                    else if (parentEbene < ebene)
                    {
                        // A deeper node becomes a child of the previous node. When the two areas
                        // differ and either area is not one of the five main areas, the node goes
                        // to the root instead. For example, Aktiva level 1 followed by Aktiva
                        // level 2 nests, while a jump into an unlisted area starts a new top-level
                        // entry.
                        if (bereich != parentBereich && (!dicSections.ContainsKey(bereich) || !dicSections.ContainsKey(parentBereich)))
                            xbrlPositionwerte.AddPosition(xbrlPositionwert1);
                        else
                            nullable1.Value.Parent.AddPosition(xbrlPositionwert1);
                    }
                    else if (parentEbene >= ebene)
                    {
                        // For a same-level or shallower node the walk starts at the previous
                        // node's parent and climbs while the recorded level is at least the new
                        // node's level. For example, with a chain A(1), B(2), C(3) and a new node
                        // at level 2, the walk starts at B, skips it (2 >= 2) and places the node
                        // under A. If the walk reaches null, the node goes to the root.
                        GliederungCalculator.XbrlPositionwert xbrlPositionwert = nullable1.Value.Parent.Parent;
                        while (xbrlPositionwert != null && dictionary[xbrlPositionwert] >= ebene)
                            xbrlPositionwert = xbrlPositionwert.Parent;
                        if (xbrlPositionwert == null)
                            xbrlPositionwerte.AddPosition(xbrlPositionwert1);
                        else
                            xbrlPositionwert.AddPosition(xbrlPositionwert1);
                    }
                    else
                        xbrlPositionwerte.AddPosition(xbrlPositionwert1);

                    // The new node becomes the reference for placing the next entry, and its level
                    // is recorded for later upward walks.
                    nullable1 = (xbrlPositionwert1, gliederungPosition, pos);
                    dictionary.Add(xbrlPositionwert1, ebene);
                }
            }
            return xbrlPositionwerte;
        }


        /// <summary>
        /// Fills gw with one Positionwert per visible position of the structure. Each node gets its
        /// per-period values, a capital deficit where applicable, and account rows, which carry
        /// depreciation (AFA) asset-account pairs when AFA data applies. Nodes are nested by level
        /// with extra rules for Prueffelder and TKonten lists. GuVCheck runs on the finished tree.
        /// mandAfas supplies asset data per mandant id, and fromVerbund is passed on to every node
        /// and account row.
        /// </summary>
        private void AddPositionswerte(
          ManagerPool managerPool,
          Gliederungswerte gw,
          Gliederung gliederung,
          long kontenplan,
          bool fromVerbund,
          Dictionary<long, AfaWgPositionCollection> mandAfas)
        {
            this.CancellationToken.ThrowIfCancellationRequested();

            // Prueffelder and Anlagespiegel lists get their own ordering. Every other list type
            // keeps the structure's own order.
            var list = gliederung.GetPositionen().ToList();
            if (gw.ListenTyp == GliederungCalculator.GliederungswerteListenTypen.Prueffelder)
                list = Vallalia.Rechnungswesen.Gliederung.SortPrueffelder(list).ToList();
            else if (gw.ListenTyp == GliederungCalculator.GliederungswerteListenTypen.Anlagespiegel)
                list = Vallalia.Rechnungswesen.Gliederung.SortZusatzauswertung(list, GliederungZusatzauswertung.Anlagenspiegel).ToList();

            // As in the XBRL path, only the keys matter: they are the five main areas used to
            // allow nesting across an area change.
            var dicSections = new Dictionary<GliederungBereich, object>()
            {
                { GliederungBereich.Aktiva, null },
                { GliederungBereich.Passiva, null },
                { GliederungBereich.GuVArt, null },
                { GliederungBereich.GuVUko, null },
                { GliederungBereich.GuVtw, null },
            };


            // Collects the other mandants whose periods use original consolidation values. For
            // example, periods for mandants 5 (original values), 5 and 7 (without), with gw's
            // mandant 3, yield [5].
            List<long> zrMandantIdsWithOrgValues = gw.ZeitraumList.Where(x => x.KonsoOrgValues && x.MandantId > 0 && x.MandantId != gw.Mandant.Id).Select(x => x.MandantId).Distinct().ToList();
            // Mandants that use original values are left out of the AFA consolidation list, so
            // their asset accounts are not gathered below.
            List<long> mandantIdsForAfaBetr = gw.AfaLoadingKonsoMandantIds.Distinct().Where(x => !zrMandantIdsWithOrgValues.Contains(x)).ToList();

            // Caches, per consolidation mandant id, whether any period has an AFA view.
            // GetAfaBetrachtung then runs once per mandant for the whole structure instead of once
            // per account.
            Dictionary<long, bool> konsMandantenControl = new Dictionary<long, bool>();

            // Holds the previously placed node, which serves as the reference for nesting the next
            // one.
            GliederungCalculator.Positionwert parent = null;
            foreach (GliederungPosition position in list)
            {
                var v = IsVisible(managerPool, position, gw.Stichtag);
                if (v.HasValue && !v.Value)
                    continue;

                var wdic = new Dictionary<GliederungCalculator.CalcZeitraum, decimal>();
                List<GliederungCalculator.Positionkontenwert> positionkontenwertList = new List<GliederungCalculator.Positionkontenwert>();

                var wdic1 = new Dictionary<GliederungCalculator.CalcZeitraum, decimal>();

                var dicCapital = new Dictionary<GliederungCalculator.CalcZeitraum, bool?>();
                var hasDeficit = false;

                for (int i = 0; i < gw.ZeitraumList.Count; ++i)
                {
                    // Unlike the XBRL path, values here are non-nullable, so every visible
                    // position shows a number for each period.
                    wdic.Add(gw.ZeitraumList[i], GetWert(gw.Stichtag, gw.ZeitraumList[i], position));
                    dicCapital.Add(gw.ZeitraumList[i], IsVisibleWhen(gw.Stichtag, gw.ZeitraumList[i], position));

                    // Deficit amounts are computed only for positions of type Kapitalfehlbetrag.
                    // For all other positions wdic1 stays empty and no deficit object is created.
                    if (position.CurrentDaten.Positionstyp == Vallalia.GliederungPositionstyp.Kapitalfehlbetrag)
                    {
                        decimal deficit = this.GetKapitalfehlbetrag(position.Gliederung, gw.Stichtag, gw.ZeitraumList[i]);

                        // The flag stays true once any period has a non-zero deficit.
                        hasDeficit = hasDeficit || deficit != 0;

                        wdic1.Add(gw.ZeitraumList[i], deficit);
                    }


                }

                GliederungCalculator.Kapitalfehlbetrag capitalDeficits = null;
                if (hasDeficit)
                {
                    capitalDeficits = new GliederungCalculator.Kapitalfehlbetrag(gw, position, Vallalia.Languages.LTexte.GetText(12L, LanguageCulture), wdic1, fromVerbund);
                }

                GliederungCalculator.Positionwert positionwert1 = new GliederungCalculator.Positionwert(gw, position,
                    wdic,
                    fromVerbund,
                    GetGliederungstext(managerPool, position, gw.Stichtag),
                    IsVisible(managerPool, position, gw.Stichtag),
                    capitalDeficits,
                    dicCapital);

                // The mandant ids that use original values are passed in, so account selection can
                // treat those mandants differently.
                Dictionary<long, GliederungCalculator.CalcKonto> kontenInternal = this.GetKontenInternal(gw.Stichtag, position, zrMandantIdsWithOrgValues);
                if (kontenInternal.Count > 0)
                {
                    foreach (GliederungCalculator.CalcKonto calcKonto in kontenInternal.Values)
                    {
                        // Collects the distinct (asset account, consolidation mandant id) pairs
                        // for this account. The set stays empty for an account of a consolidation
                        // mandant unless AFA loading is in consolidation mode.
                        var konstoAfaMandantKontoCollections = new HashSet<(AfaWgKonto Konto, long KonsMandantId)>();

                        if (calcKonto.KonsMandantId == 0 || AfaLoadingState == AfaLoadingStates.Konsolidierung)
                        {
                            var relevanteKontoList = new List<Konto>() { calcKonto.Konto };

                            // In consolidation mode an account of the own mandant also pulls in
                            // the matching ledger accounts of each consolidation mandant that does
                            // not use original values.
                            if (AfaLoadingState == AfaLoadingStates.Konsolidierung && calcKonto.Konto.MandantId == this.mandantPgId)
                            {
                                foreach (long konsMandantId in mandantIdsForAfaBetr)
                                {
                                    relevanteKontoList.AddRange(GetSachkontenKonsMandant(konsMandantId, calcKonto.Konto.Id));
                                }
                            }

                            foreach (Konto relKonto in relevanteKontoList)
                            {
                                // Accounts whose mandant has no AFA data in mandAfas contribute no
                                // pairs.
                                if (mandAfas.TryGetValue(relKonto.MandantId, out var konstoAfaAccounts))
                                {

                                    // The own mandant uses the chart number passed in. Other
                                    // mandants look theirs up for the reporting date, which gives
                                    // 0 when none is found.
                                    long kontenplanKonsoAccount = relKonto.MandantId != mandantPgId ? this.FindKontenplan(managerPool, relKonto.MandantId, gw.Stichtag) : kontenplan;

                                    foreach (AfaWgKonto afaWgKonto in FindAfaKonto(konstoAfaAccounts, relKonto, kontenplanKonsoAccount))
                                    {
                                        // The own mandant is recorded as 0, so its pairs and cache
                                        // entry share one key.
                                        long konsMandantId = relKonto.MandantId != this.mandantPgId ? relKonto.MandantId : 0;

                                        if (!konsMandantenControl.TryGetValue(konsMandantId, out var contains))
                                        {
                                            // The cache entry is created on first use and reused
                                            // for every later account of the same mandant.
                                            konsMandantenControl.Add(konsMandantId, contains = gw.ZeitraumList.Any(x => GetAfaBetrachtung(managerPool, gw.Stichtag, x, konsMandantId) != null));
                                        }
                                        if (contains && !konstoAfaMandantKontoCollections.Contains((afaWgKonto, konsMandantId)))
                                            konstoAfaMandantKontoCollections.Add((afaWgKonto, konsMandantId));
                                    }
                                }
                            }

                            // In an asset schedule list, an account with no asset pairs is
                            // dropped. Accounts of a consolidation mandant outside consolidation
                            // mode never reach this check and are always added.
                            if (gw.ListenTyp == GliederungCalculator.GliederungswerteListenTypen.Anlagespiegel && konstoAfaMandantKontoCollections.Count == 0)
                                continue;
                        }

                    positionwert1.Konten.Add(GetPositionskontenwerte(managerPool, gw, position, calcKonto, fromVerbund, konstoAfaMandantKontoCollections));
                    }
                }
                // Placement rules in order: the first node goes to the root. In a Prueffelder
                // list, a node with the same non-zero test-field id as the previous node becomes
                // its sibling. In a TKonten list, an area change starts a new root entry. The
                // remaining cases nest by level.
                if (parent == null)
                    gw.AddPosition(positionwert1);
                else if (gw.ListenTyp == GliederungCalculator.GliederungswerteListenTypen.Prueffelder && position.CurrentDaten.PrueffeldId != 0L && position.CurrentDaten.PrueffeldId == parent.Position.CurrentDaten.PrueffeldId)
                {
                    if (parent.Parent == null)
                        gw.AddPosition(positionwert1);
                    else
                        parent.Parent.AddPosition(positionwert1);
                }
                else if (gw.ListenTyp == GliederungCalculator.GliederungswerteListenTypen.TKonten && positionwert1.Position.Bereich != parent.Position.Bereich)
                    gw.AddPosition(positionwert1);
                else if (parent.Position.Ebene < position.Ebene)
                {
                    // A deeper node normally nests under the previous node. An area change outside
                    // the five main areas sends it to the root, and in a Prueffelder list a
                    // previous node with a test-field id hands it to that node's own parent.
                    if (positionwert1.Position.Bereich != parent.Position.Bereich && (!dicSections.ContainsKey(positionwert1.Position.Bereich) || !dicSections.ContainsKey(parent.Position.Bereich)))
                        gw.AddPosition(positionwert1);
                    else if (gw.ListenTyp == GliederungCalculator.GliederungswerteListenTypen.Prueffelder && parent.Position.CurrentDaten.PrueffeldId != 0L)
                    {
                        if (parent.Parent != null)
                            parent.Parent.AddPosition(positionwert1);
                        else
                            gw.AddPosition(positionwert1);
                    }
                    else
                        parent.AddPosition(positionwert1);
                }
                else if (parent.Position.Ebene >= position.Ebene)
                {
                    // Climbs from the previous node's parent until it reaches an ancestor with a
                    // lower level. For example, with A(1), B(2), C(3) and a new node at level 1,
                    // the walk passes B and A and reaches null, so the node goes to the root.
                    GliederungCalculator.Positionwert positionwert6 = parent.Parent;
                    while (positionwert6 != null && positionwert6.Position.Ebene >= position.Ebene)
                        positionwert6 = positionwert6.Parent;
                    if (positionwert6 == null)
                        gw.AddPosition(positionwert1);
                    else
                        positionwert6.AddPosition(positionwert1);
                }
                else
                    gw.AddPosition(positionwert1);
                parent = positionwert1;
            }

            // The check runs once, after every position has been placed in the tree.
            GuVCheck(gw);
        }
        
        /// <summary>
        /// Returns the chart number of the fiscal year that the mandant's FindWirtschaftsjahr
        /// returns for the reporting date. It returns 0 when no fiscal year is found or that year
        /// has no chart.
        /// </summary>
        private long FindKontenplan(ManagerPool managerPool, long mandantId, DateTime stichtag)
        {
            Wirtschaftsjahr wirtschaftsjahr =
              this.CheckLoadMandant(managerPool, mandantId).FindWirtschaftsjahr(stichtag);

            if (wirtschaftsjahr != null && wirtschaftsjahr.Kontenplan != null)
                return wirtschaftsjahr.Kontenplan.Nummer;
            return 0;
        }
    }
}
