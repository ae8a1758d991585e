/*
 * Fills the row grid of an IAB table one asset at a time. Each call appends its rows to the shared
 * column→row→cell map spaltenBetraege, records the row indices in zeilen, marks bold or underlined
 * rows by their index string and adds the asset's amounts to the running AfaIabSummen.
 * AddAfaWirtschaftsgut handles assets linked to IAB records through IabXwgCollection and, unless
 * verdichtet is set, writes one detail row per linked IAB below the asset row.
 * AddOldAfaWirtschaftsgut writes a single row from IAB figures held on the asset itself. Both
 * advance the caller's zCounter by ref, so calls must come in the order the rows should appear,
 * and addedIabs must be kept across calls so an IAB shared by several assets is totalled only
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Korrespondenz.Bausteine;
using C1.C1Zip;
using Vallalia.COM.Interop.Word;
using Vallalia.BusinessObjects;
using Vallalia.Korrespondenz.DataProvider;
using Vallalia.Korrespondenz.DataProvider.Enums;
using Vallalia.Interfaces.Korrespondenz;
using Vallalia.BusinessObjects.Korrespondenz;
using Vallalia.DALC;
using Vallalia.Beratung.Tabellarisch.DataProvider.Enums;
using Vallalia.Interfaces.Korrespondenz.Bausteine;
using Vallalia.Korrespondenz.Bausteine.Manager;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Interfaces.Korrespondenz.Texte;
using Vallalia.Anlag.Lib;
using Vallalia.Korrespondenz.Controls.Bausteine.Tabellarisch;
using SpreadsheetGear;
using Vallalia.Interfaces.Korrespondenz.Manager;
using Vallalia.BusinessObject.DataProvider;
using Vallalia.Rechnungswesen;


namespace Vallalia.Beratung
{
    /// <summary>
    /// Baustein Tabelle
    /// </summary>
    partial class BausteinKuerzelAfaNet : BausteinKuerzelBase
    {
        /// <summary>
        /// Appends one asset row at zCounter+1 and, unless verdichtet, one row per linked IAB
        /// directly after it. A cell may show values from start up to DateTime.MaxValue, while the
        /// totals in summen only take start to ende. wgIab is used only to reach its asset; every
        /// IAB linked to that asset is processed, not just wgIab.
        /// </summary>
        private void AddAfaWirtschaftsgut( AfaAfaWirtschaftsgutAfaIab wgIab, bool hinzurechnungaktJahr, DateTime beginnAktZr, DateTime endeAktZr, Dictionary<long, int> addedIabs, ref int zCounter, TabelleAfaNetIabs tabellenDefinition, Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltenBetraege, DateTime start, DateTime ende, AfaIabSummen summen, List<long> zeilen,
            bool verdichtet, Dictionary<string, object> fetteZeilen, Dictionary<string, object> unterstricheneZeilen)
        {
            AfaWirtschaftsgut wg = wgIab.AfaWirtschaftsgut;

            // Holds the addedIabs count of the IAB being processed. A value above 1 means an
            // earlier asset in this table already carried that IAB, so its amounts are shown in
            // parentheses and left out of the totals. It starts at 0 and is overwritten in each
            // column's per-IAB loop, so later columns see the count left by the previous pass.
            int anzahlWgViaIAB = 0;

            // When only the current year's add-backs are shown, an asset with no IAB add-back
            // booking between beginnAktZr and endeAktZr gets no row and changes no total.
            if (hinzurechnungaktJahr)
            {
                if (wg.IabXwgCollection.GetAllBuchungenPerBuchungsartImZeitraum(AfaIabBuchungsart.IabHinzurechnung, beginnAktZr, endeAktZr).Count == 0)
                    return;
            }

            // Counts how many assets processed so far are linked to each IAB, this one included.
            // Example: IAB 17 is linked to assets A and B; after A its count is 1 and A's amounts
            // are summed, after B it is 2 and B's are shown in parentheses. The order in which
            // assets are passed therefore decides which one carries a shared IAB in the totals.
            foreach (AfaAfaWirtschaftsgutAfaIab xWgIab in wg.IabXwgCollection)
            {
                if (!addedIabs.ContainsKey(xWgIab.IabId))
                {
                    addedIabs.Add(xWgIab.IabId, 1);
                }
                else
                {
                    addedIabs[xWgIab.IabId]++;
                }
            }

            // Index of the asset row; the detail rows for the linked IABs use the indices directly
            // after it.
            zCounter += 1;
            // Each column is filled completely, including its per-IAB detail cells, before the
            // next column begins, so the detail row indices are recomputed from zCounter for every
            // column.
            foreach (SpaltenDefinition spalte in tabellenDefinition.Spalten)
            {
                // The per-column map is created on first use, so the caller may pass an empty
                // dictionary.
                if (!spaltenBetraege.ContainsKey(spalte))
                {
                    spaltenBetraege.Add(spalte, new Dictionary<long, Zellenwert>());
                }

                if (spalte.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(((Wirtschaftsgut)wg).Nummer.ToString());
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(((Wirtschaftsgut)wg).Bezeichnung);
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                {
                    // A missing acquisition date (DateTime.MinValue) is shown as a single space,
                    // not as an empty string.
                    DateTime datum = DateTime.MinValue;
                    datum = ((Wirtschaftsgut)wg).Anschaffungsdatum;
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(datum != DateTime.MinValue ? datum.ToString("dd.MM.yyyy") : " ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                {
                    // The cell shows all AHK from start onward with no upper bound, while the
                    // total takes only those up to ende, so a row can show more than it adds to
                    // Summeahk.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IabXwgCollection.GetSummeAhkImZeitraum(start, DateTime.MaxValue).ToString("N2"));
                    summen.Summeahk += wg.IabXwgCollection.GetSummeAhkImZeitraum(start, ende);
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                {

                    // Same split as the AHK column: an open-ended value in the cell and a
                    // start-to-ende value in the total.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IabXwgCollection.GetSummeIabGeminderteAhkImZeitraum(start, DateTime.MaxValue).ToString("N2"));
                    summen.SummeGeminderteAHK += wg.IabXwgCollection.GetSummeIabGeminderteAhkImZeitraum(start, ende);
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                {
                    // The add-back column is filled from the Minderungsbetrag sum, with the same
                    // open-ended cell value and bounded total as the columns above.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IabXwgCollection.GetSummeMinderungssbetragImZeitraum(start, DateTime.MaxValue).ToString("N2"));
                    summen.SummeHinzurechnung += wg.IabXwgCollection.GetSummeMinderungssbetragImZeitraum(start, ende);
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                {
                    // Shown only; the planned AHK total is built per IAB further down, so that
                    // shared IABs are not counted twice.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IabXwgCollection.GetSummeGeplanteAhkImZeitraum(start, ende).ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IabXwgCollection.GetSummeBetragVorRgmImZeitraum(start, ende).ToString("N2"));
                    // anzahlWgViaIAB is 0 when this is the first column; otherwise it holds the
                    // count left by an earlier column's IAB loop. Whether this amount is totalled
                    // therefore depends on the column order and on the last linked IAB.
                    if (!(anzahlWgViaIAB > 1))
                        summen.SummeBetragVorRgm += wg.IabXwgCollection.GetSummeBetragVorRgmImZeitraum(start, ende);
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                {
                    // Shown only; the Rgm total is built per IAB in the detail loop, which runs
                    // only when verdichtet is false.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IabXwgCollection.GetSummeBetragDerRgmImZeitraum(start, ende).ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                {
                    // Unlike the columns above, both the cell and the total use start to ende, and
                    // the total is added whether or not the IAB is shared.
                    decimal minderungssatz = wg.IabXwgCollection.GetSummeMinderungssbetragImZeitraum(start, ende);
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(minderungssatz.ToString("N2"));
                    summen.SummeMinderungsbetrag += minderungssatz;
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                {
                    // Shown only; the deduction total is added per unshared IAB in one of the two
                    // loops below.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IabXwgCollection.GetSummeAbzusgsbetragImZeitraum(start, ende).ToString("N2"));
                }

                // With exactly one linked IAB, its number and name also appear on the asset row,
                // in addition to the detail row written below when not verdichtet.
                if (wg.IabXwgCollection.Count == 1)
                {
                    AfaAfaWirtschaftsgutAfaIab xwgIab = wg.IabXwgCollection.FirstWgxIab;
                    if (xwgIab != null)
                    {
                        if (spalte.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                        {
                            spaltenBetraege[spalte][zCounter] = new Zellenwert(xwgIab.Nummer.ToString());
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                        {
                            spaltenBetraege[spalte][zCounter] = new Zellenwert(xwgIab.Bezeichnung);
                        }
                    }
                }
                // The row is registered while handling the first column; later columns find it in
                // zeilen, which also keeps fetteZeilen.Add from throwing on a duplicate key. The
                // full view bolds the asset row, and the compact view underlines it instead
                // because no detail rows follow.
                if (!zeilen.Contains(zCounter))
                {
                    zeilen.Add(zCounter);

                    if (!verdichtet)
                        fetteZeilen.Add(zCounter.ToString(), null);
                    else
                    {
                        if (!unterstricheneZeilen.ContainsKey(zCounter.ToString()))
                            unterstricheneZeilen.Add(zCounter.ToString(), null);
                    }
                }
                if (!verdichtet)
                {
                    // zCount restarts at the asset row for every column, so in each column the
                    // n-th linked IAB lands on row zCounter+n.
                    int zCount = zCounter;
                    int count = wg.IabXwgCollection.Count;
                    foreach (AfaAfaWirtschaftsgutAfaIab wg_iab in wg.IabXwgCollection)
                    {
                        // TryGetValue would give 0 for an absent key, but each IAB of this asset
                        // was counted above, so the value here is at least 1.
                        addedIabs.TryGetValue(wg_iab.IabId, out anzahlWgViaIAB);

                        zCount += 1;
                        if (spalte.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                        {
                            spaltenBetraege[spalte][zCount] = new Zellenwert(wg_iab.Nummer.ToString());
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                        {
                            spaltenBetraege[spalte][zCount] = new Zellenwert(wg_iab.Bezeichnung);
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                        {
                            // Only the first asset linked to this IAB adds its planned AHK to the
                            // total; later assets show the same figure in parentheses.
                            if (!(anzahlWgViaIAB > 1))
                            {
                                spaltenBetraege[spalte][zCount] = new Zellenwert(wg_iab.GetSummeGeplanteAhkImZeitraum(start, ende).ToString("N2"));
                                summen.SummeGeplanteAhk += wg_iab.GetSummeGeplanteAhkImZeitraum(start, ende);
                            }
                            else
                            {
                                spaltenBetraege[spalte][zCount] = new Zellenwert("(" + wg_iab.GetSummeGeplanteAhkImZeitraum(start, ende).ToString("N2") + ")");
                            }
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                        {
                            // Year in which the formation period of the IAB ends, or an empty cell
                            // when no such period is set.
                            spaltenBetraege[spalte][zCount] = new Zellenwert(wg_iab.AfaIab.GebildetInZeitraum != null ? wg_iab.AfaIab.GebildetInZeitraum.Ende.Year.ToString() : string.Empty);
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                        {
                            // Cumulative percentage for this IAB up to ende, with no lower bound.
                            spaltenBetraege[spalte][zCount] = new Zellenwert(wg_iab.GetSummeProzenteBis(ende).ToString("N2"));
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                        {
                            if (!(anzahlWgViaIAB > 1))
                            {
                                spaltenBetraege[spalte][zCount] = new Zellenwert(wg_iab.GetAbzugsbetragImZeitraum(start, ende).ToString("N2"));
                                summen.SummeAbzugsbetrag += wg_iab.GetAbzugsbetragImZeitraum(start, ende);
                            }
                            else
                            {
                                spaltenBetraege[spalte][zCount] = new Zellenwert("(" + wg_iab.GetAbzugsbetragImZeitraum(start, ende).ToString("N2") + ")");
                            }
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                        {
                            // Year in which the last formation period of the IAB ends; the lookup
                            // is called twice, once for the null check and once for the value.
                            spaltenBetraege[spalte][zCount] = new Zellenwert(wg_iab.AfaIab.GetLetztenIabZeitraumBildung() != null ? wg_iab.AfaIab.GetLetztenIabZeitraumBildung().Ende.Year.ToString() : string.Empty);
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                        {
                            // Asset-level columns stay blank on the detail rows.
                            spaltenBetraege[spalte][zCount] = new Zellenwert(" ");
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                        {
                            spaltenBetraege[spalte][zCount] = new Zellenwert(" ");
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                        {
                            // Add-back for this IAB up to DateTime.MaxValue, bounded by neither
                            // start nor ende, and not added to any total.
                            spaltenBetraege[spalte][zCount] = new Zellenwert(wg_iab.GetHinzurechnungsbetragBis(DateTime.MaxValue, false).ToString("N2"));
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                        {
                            spaltenBetraege[spalte][zCount] = new Zellenwert(" ");
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                        {
                            spaltenBetraege[spalte][zCount] = new Zellenwert(wg_iab.AfaIab.GebildetInZeitraum != null ? wg_iab.AfaIab.GebildetInZeitraum.Ende.Year.ToString() : string.Empty);
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm)
                        {
                            spaltenBetraege[spalte][zCount] = new Zellenwert(" ");
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                        {
                            // The collection sum filtered by IabId gives this IAB's share for this
                            // asset; the total for this column is handled on the asset row only.
                            if (!(anzahlWgViaIAB > 1))
                            {
                                spaltenBetraege[spalte][zCount] = new Zellenwert(wg.IabXwgCollection.GetSummeBetragVorRgmImZeitraum(start, ende, wg_iab.IabId).ToString("N2"));
                            }
                            else
                            {
                                spaltenBetraege[spalte][zCount] = new Zellenwert("(" + wg.IabXwgCollection.GetSummeBetragVorRgmImZeitraum(start, ende, wg_iab.IabId).ToString("N2") + ")");
                            }
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                        {
                            // The Rgm total is built only here, so in the compact view
                            // SummeBetragDerRGM stays unchanged for these assets.
                            if (!(anzahlWgViaIAB > 1))
                            {
                                decimal betrag = wg.IabXwgCollection.GetSummeBetragDerRgmImZeitraum(start, ende, wg_iab.IabId);
                                spaltenBetraege[spalte][zCount] = new Zellenwert(betrag.ToString("N2"));
                                summen.SummeBetragDerRGM += betrag;
                            }
                            else
                            {
                                spaltenBetraege[spalte][zCount] = new Zellenwert("(" + wg.IabXwgCollection.GetSummeBetragDerRgmImZeitraum(start, ende, wg_iab.IabId).ToString("N2") + ")");
                            }
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                        {
                            // The cell shows the reduction over all time, while the total was
                            // already taken on the asset row for start to ende.
                            decimal betrag = wg_iab.GetMinderungsbetragImZeitraum(DateTime.MinValue, DateTime.MaxValue);
                            spaltenBetraege[spalte][zCount] = new Zellenwert(betrag.ToString("N2"));
                        }

                        // Detail rows are registered once, and later columns find them already in
                        // zeilen. None of them is bold, and only the last one is underlined.
                        if (!zeilen.Contains(zCount))
                            zeilen.Add(zCount);

                        count--;

                        // Example: with three linked IABs, count goes 3→2→1→0, so the third detail
                        // row is underlined and closes the asset's block.
                        if (count == 0)
                        {
                            if (!unterstricheneZeilen.ContainsKey(zCount.ToString()))
                                unterstricheneZeilen.Add(zCount.ToString(), null);
                        }
                    }
                }
                else
                {
                    // The compact view writes no detail cells but still adds planned AHK and
                    // deduction per unshared IAB, so these two totals match the full view.
                    foreach (AfaAfaWirtschaftsgutAfaIab wg_iab in wg.IabXwgCollection)
                    {
                        addedIabs.TryGetValue(wg_iab.IabId, out anzahlWgViaIAB);

                        if (spalte.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                        {
                            if (!(anzahlWgViaIAB > 1))
                                summen.SummeGeplanteAhk += wg_iab.GetSummeGeplanteAhkImZeitraum(start, ende);
                        }
                        else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                        {
                            if (!(anzahlWgViaIAB > 1))
                                summen.SummeAbzugsbetrag += wg_iab.GetAbzugsbetragImZeitraum(start, ende);
                        }
                    }
                }
            }
            // Moves zCounter to the last registered row so the next call starts below the detail
            // rows. Example: if zeilen holds rows 0 to 4 and this asset adds row 5 plus detail
            // rows 6 and 7, the count is 8 and zCounter becomes 7.
            zCounter = zeilen.Count - 1;
        }

        /// <summary>
        /// Writes one row for an asset whose IAB figures are stored on the asset itself, with no
        /// detail rows and no check for shared IABs. Unlike AddAfaWirtschaftsgut, it leaves
        /// zCounter on the row it wrote.
        /// </summary>
        private void AddOldAfaWirtschaftsgut(AfaWirtschaftsgut wg, AfaWgPositionCollection positionen, bool verdichtet,  ref int zCounter, Dictionary<string, object> fetteZeilen, Dictionary<string, object> unterstrichenZeilen,
            TabelleAfaNetIabs tabellenDefinition, Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltenBetraege, Dictionary<string, object> unterstricheneZeilen, List<long> zeilen, AfaIabSummen summen, DateTime beginnAktZr, DateTime endeAktZr,
            bool gesamtansicht, bool nurAktWirtschaftsjahr, bool nurHinzurechnungAktJahr, bool bisaktuellesWj)
        {

            decimal? ahk = null;
            // The filters apply only outside the overall view. For current-year add-backs, the
            // acquisition date must lie between beginnAktZr and endeAktZr. Otherwise, with
            // bisaktuellesWj, assets whose IAB year is later than the year of endeAktZr are
            // skipped. A skipped asset uses no row number.
            if (!gesamtansicht)
            {
                if (nurHinzurechnungAktJahr)
                {
                    if (((Wirtschaftsgut)wg).Anschaffungsdatum < beginnAktZr || ((Wirtschaftsgut)wg).Anschaffungsdatum > endeAktZr)
                        return;
                }
                else
                {
                    if (bisaktuellesWj)
                    {
                        if (wg.IABDatumJahr > endeAktZr.Year)
                            return;
                    }
                }
            }

            zCounter += 1;

            // Assets acquired after endeAktZr get 0 for all three amounts, so they show zero or a
            // blank cell and add nothing to the totals.
            ahk = ((Wirtschaftsgut)wg).Anschaffungsdatum <= endeAktZr ? GetTatsaechlicheAHK(wg, beginnAktZr, endeAktZr, bisaktuellesWj) : 0;
            var hinzurechnung = ((Wirtschaftsgut)wg).Anschaffungsdatum <= endeAktZr ? GetHinzurechnungOldIab(wg, beginnAktZr, endeAktZr, bisaktuellesWj) : 0;
            var geminderteAhk = ((Wirtschaftsgut)wg).Anschaffungsdatum <= endeAktZr ? GetGeminderteAhkOldIab(wg, beginnAktZr, endeAktZr, bisaktuellesWj) : 0;

            foreach (SpaltenDefinition spalte in tabellenDefinition.Spalten)
            {
                if (!spaltenBetraege.ContainsKey(spalte))
                {
                    spaltenBetraege.Add(spalte, new Dictionary<long, Zellenwert>());
                }

                if (spalte.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(((Wirtschaftsgut)wg).Nummer.ToString());
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(((Wirtschaftsgut)wg).Bezeichnung);
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                {
                    DateTime datum = DateTime.MinValue;
                    datum = ((Wirtschaftsgut)wg).Anschaffungsdatum;
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(datum != DateTime.MinValue ? datum.ToString("dd.MM.yyyy") : " ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)

                {
                    // A null AHK is shown as a single space and adds 0.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(ahk.HasValue ? ahk.Value.ToString("N2") : " ");
                    summen.Summeahk += ahk.HasValue ? ahk.Value : 0;
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                {
                    // The cell is blank for zero or negative values, but the total takes the value
                    // as it is, so a negative amount still lowers SummeGeminderteAHK.
                    decimal _geminderteAhk = geminderteAhk != 0 && ((Wirtschaftsgut)wg).Anschaffungsdatum <= endeAktZr ? geminderteAhk : 0;
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(_geminderteAhk > 0 ? _geminderteAhk.ToString("N2") : " ");
                    summen.SummeGeminderteAHK += _geminderteAhk;
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                {
                    // Same rule as the column above: the cell is blank unless the value is
                    // positive, and the raw value goes into SummeHinzurechnung.
                    decimal _hinzurechnung = hinzurechnung != 0 && ((Wirtschaftsgut)wg).Anschaffungsdatum <= endeAktZr ? hinzurechnung : 0;
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(_hinzurechnung > 0 ? _hinzurechnung.ToString("N2") : " ");
                    summen.SummeHinzurechnung += _hinzurechnung;
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(((Wirtschaftsgut)wg).IABBetrag.ToString("N2"));
                    summen.SummeGeplanteAhk += ((Wirtschaftsgut)wg).IABBetrag;
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                {
                    // The deduction, taken from the manual field when IsIabAbzugsbetragManuell is
                    // set, minus the add-back. Example: 10,000 minus 4,000 gives 6,000. With an
                    // add-back of 12,000 the result is −2,000, which shows as blank but still
                    // reduces SummeBetragVorRgm by 2,000.
                    decimal vorRGM = (wg.IsIabAbzugsbetragManuell ? ((Wirtschaftsgut)wg).IABAbzugsBetragManuell : wg.IabAbzugsbetrag) - hinzurechnung;
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(vorRGM > 0 ? vorRGM.ToString("N2") : " ");
                    summen.SummeBetragVorRgm += vorRGM;
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                {
                    decimal betrag = ((Wirtschaftsgut)wg).IABMinderungsbetragManuell;
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(betrag > 0 ? betrag.ToString("N2") : " ");
                    summen.SummeMinderungsbetrag += betrag;
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                {
                    // The Teil amount takes precedence; only when it is exactly 0 is the Voll
                    // amount used.
                    decimal betragrgm = ((Wirtschaftsgut)wg).IABBetragTeilRGM;
                    if (betragrgm == 0)
                    {
                        betragrgm = ((Wirtschaftsgut)wg).IABBetragVollRGM;
                    }
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(betragrgm.ToString("N2"));
                    summen.SummeBetragDerRGM += betragrgm;
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                {
                    decimal abzugsbetrag = wg.IsIabAbzugsbetragManuell ? ((Wirtschaftsgut)wg).IABAbzugsBetragManuell : wg.IabAbzugsbetrag;
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(abzugsbetrag.ToString("N2"));
                    summen.SummeAbzugsbetrag += abzugsbetrag;
                }
                // Each asset of this kind is a single row, so it is always underlined as its own
                // block and is bolded only in the full view.
                if (!zeilen.Contains(zCounter))
                {
                    zeilen.Add(zCounter);

                    if (!verdichtet)
                        fetteZeilen.Add(zCounter.ToString(), null);

                    if (!unterstricheneZeilen.ContainsKey(zCounter.ToString()))
                        unterstricheneZeilen.Add(zCounter.ToString(), null);
                }
            }
        }
    }
}
