/*
 * Builds the table rows for one AfaAfaWirtschaftsgutAfaIab entry in an IAB report. It first uses
 * the filter flags to decide whether the entry is shown at all. It then computes the entry's
 * amounts into the caller's ref variables and writes text cells into spaltenBetraege, which holds
 * one dictionary per column keyed by row number. A head row sits at zCounter, and detail rows
 * follow at consecutive numbers: in the compressed view one row per further Wirtschaftsgut,
 * otherwise Bildung, Aufstockung FJ 1 and FJ 2 rows plus per-Wirtschaftsgut rows. The caller's
 * zeilen, fetteZeilen, unterstrichenZeilen, summen and zCounter are shared across calls, and
 * zCounter is left at zeilen.Count - 1 so the next call's head row follows directly.
 */
using System;
using System.Collections.Generic;
using Vallalia.Anlag.Lib;
using Vallalia.Beratung.Filter;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Rechnungswesen;
using Vallalia.Business;
using Vallalia.Business.Abfrage;
using Vallalia.Business.Auftrag;
using Vallalia.Business.DataAdapter;
using Vallalia.Anlag.Lib.DataAdapter;

namespace Vallalia.Beratung
{
    partial class BausteinKuerzelAfaNet : BausteinKuerzelBase
    {
        /// <summary>
        /// All output goes through the passed collections and ref parameters. The ref summe* values
        /// are overwritten with this entry's amounts, not accumulated, while summen is added to.
        /// zCounter comes in as the last used row number and leaves as zeilen.Count - 1. An entry
        /// rejected by any check before zCounter is incremented leaves every argument untouched.
        /// beginnAktZr is only read in the nurAktWirtschaftsjahr amount branch, while endeAktZr
        /// drives the financial-year lookup, the gates and most date cut-offs.
        /// </summary>
        private void AddAfaAfaWirtschaftsgutAfaIab(AfaAfaWirtschaftsgutAfaIab afawgiab, DateTime beginnAktZr, DateTime endeAktZr, BausteinFilterAfaNet filter,
                                                    AfaWgPositionCollection posCollection, Baustein baustein, TabelleAfaNetIabs tabellenDefinition,
                                                    Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltenBetraege, List<long> zeilen,
                                                    Dictionary<string, object> fetteZeilen, Dictionary<string, object> unterstrichenZeilen,
                                                    AfaIabSummen summen, Dictionary<long, int> addedWgs, bool nurAktWirtschaftsjahr,
                                                    ref decimal summeAbzugsbetrag, ref decimal summeGeplanteAhk, ref decimal summeAhk, ref decimal summeHinzurechnung,
                                                    ref decimal summeGeminderteAHK, ref decimal summeBetragVorRgm, ref decimal summeBetragRgm,
                                                    ref decimal summeBetragMinderung, ref int zCounter)
        {
            // A null entry adds no row, no totals and no underline, and zCounter keeps its value.
            if (afawgiab != null)
            {
                // Debug.WriteLine is conditional on the DEBUG symbol, so release builds drop this
                // call and the one in the column loop.
                System.Diagnostics.Debug.WriteLine(string.Format("BausteineKuerzelAfaNet afawgiab Nr {0}", afawgiab.Nummer));

                // dbgWgCount is the count stored in addedWgs for this entry's WirtschaftsgutId;
                // TryGetValue leaves 0 when the id is missing. It decides further down whether the
                // AHK, geminderte AHK and RGM amounts of this entry enter summen.
                int dbgWgCount = 0;
                addedWgs.TryGetValue(afawgiab.WirtschaftsgutId, out dbgWgCount);

                // The five mode flags are copied once; the rest of the method reads only these
                // locals, plus filter.FilterEnabled and filter.IabIds.
                bool bVerdichtetIab = filter.VerdichtetIab;
                bool bGesamtansichtIab = filter.GesamtansichtIab;
                bool bHinzurechnungAktWj = filter.HinzurechnungAktWj;
                bool bGeplanteInvestitionenAktWj = filter.GeplanteInvestitionenAktWj;
                bool bRgmImAktWj = filter.RgmImAktWj;

                // bAlleIabWjs is the default multi-year view: true only when neither the
                // Gesamtansicht, nurAktWirtschaftsjahr nor any of the three current-year modes is
                // set. VerdichtetIab does not affect it; with only VerdichtetIab set, bAlleIabWjs
                // is true.
                bool bAlleIabWjs = !bGesamtansichtIab && !nurAktWirtschaftsjahr && !bHinzurechnungAktWj && !bGeplanteInvestitionenAktWj && !bRgmImAktWj;

                AfaWirtschaftsgutCollection wgCollection = null;

                AfaWirtschaftsgut firstWirtschaftsgut = null;

                AfaZeitraum wj = null;

                // wj is the period that GetWirtschaftsjahrByDate returns for endeAktZr from the
                // IAB's own IabZeitraumCollection; many later checks compare against wj.Beginn and
                // wj.Ende.
                wj = afawgiab.AfaIab.IabZeitraumCollection.GetWirtschaftsjahrByDate(endeAktZr);

                // Without such a period the entry is dropped before zCounter moves, even in the
                // Gesamtansicht.
                if (wj == null)
                    return;

                // Outside the Gesamtansicht exactly one gate applies, in this priority:
                // Hinzurechnung, geplante Investitionen, nurAktWirtschaftsjahr, RGM, and otherwise
                // the formation check. With several flags set, only the first matching one is
                // tested; Hinzurechnung and RGM together only test for a Hinzurechnung booking.
                // The Gesamtansicht skips all gates.
                if (!bGesamtansichtIab)
                {
                    if (bHinzurechnungAktWj)
                    {
                        // Keeps the entry only if FindPerBuchungsartImZeitraum finds a
                        // Hinzurechnung booking between wj.Beginn and wj.Ende.
                        if (afawgiab.IabBuchungen.FindPerBuchungsartImZeitraum(AfaIabBuchungsart.Hinzurechnung, wj.Beginn, wj.Ende) == null)
                            return;
                    }
                    else if (bGeplanteInvestitionenAktWj)
                    {
                        // Keeps the entry only if the amount before RGM over all time exceeds
                        // SummeBetragRgm. Example: 1,000.00 before RGM and 1,000.00 RGM gives 0
                        // and drops the entry; 1,000.00 and 400.00 gives 600.00 and keeps it.
                        if (afawgiab.GetBetragVorRgmBis(DateTime.MaxValue) - afawgiab.SummeBetragRgm <= 0)
                            return;
                    }
                    else if (nurAktWirtschaftsjahr)
                    {
                        // Keeps the entry only if ExistinBuchungInWirtschaftsjahr reports a
                        // booking in wj.
                        if (!afawgiab.ExistinBuchungInWirtschaftsjahr(wj))
                            return;
                    }
                    else if (bRgmImAktWj)
                    {
                        // Keeps the entry only if it has an RgmZeitraum whose end date lies within
                        // wj.
                        if (afawgiab.RgmZeitraum == null || afawgiab.RgmZeitraum != null && !AfaZeitraum.IsDatuminZeitraum(wj, afawgiab.RgmZeitraum.Ende))
                            return;
                    }
                    else
                    {
                        // Default gate: an IAB formed in a period ending after endeAktZr is not
                        // shown.
                        if (afawgiab.AfaIab.GebildetInZeitraum.Ende > endeAktZr)
                            return;
                    }
                }

                // wgCollection holds the Wirtschaftsgüter linked to this IAB id. Its order
                // matters, since position 0 feeds the head row and the later positions are handed
                // out to the FJ rows and the per-Wirtschaftsgut rows.
                wgCollection = posCollection.IabCollection.GetIabWgs(afawgiab.IabId);

                // The IAB id filter only restricts when it is enabled and its list is non-empty;
                // an empty list lets every IAB through.
                if (filter.FilterEnabled && filter.IabIds.Count > 0 && !filter.IabIds.Contains(afawgiab.IabId))
                    return;

                // Row number of the head row. It is taken only after all checks have passed, so
                // dropped entries leave no gap in the numbering.
                zCounter++;

                // The amount branches use their own priority: nurAktWirtschaftsjahr, then geplante
                // Investitionen, then bAlleIabWjs. The Hinzurechnung and RGM modes fall to the
                // last branch. Only the nurAktWirtschaftsjahr branch starts its sums at
                // beginnAktZr; the others sum from DateTime.MinValue.
                if (!bGesamtansichtIab)
                {
                    if (nurAktWirtschaftsjahr)
                    {
                        // Planned AHK, Abzugsbetrag, Hinzurechnung and geminderte AHK are limited
                        // to beginnAktZr through endeAktZr, while AHK and the amount before RGM
                        // run cumulatively up to endeAktZr. Several of these are blanked in the
                        // head row in this mode but still go into summen.
                        summeGeplanteAhk = afawgiab.GetSummeGeplanteAhkImZeitraum(beginnAktZr, endeAktZr);
                        summeAbzugsbetrag = afawgiab.GetSummeAbzugsbetragImZeitraum(beginnAktZr, endeAktZr);
                        summeAhk = afawgiab.GetTatsaechlicheAhkBis(endeAktZr);
                        summeHinzurechnung = afawgiab.GetHinzurechnungsbetragImZeitraum(beginnAktZr, endeAktZr);
                        summeGeminderteAHK = afawgiab.GetGeminderteAhkImZeitraum(beginnAktZr, endeAktZr);
                        summeBetragVorRgm = afawgiab.GetBetragVorRgmBis(endeAktZr);
                        summeBetragRgm = afawgiab.SummeBetragRgm;
                        summeBetragMinderung = afawgiab.SummeMinderungsbetragManuell;
                    }
                    else if (bGeplanteInvestitionenAktWj)
                    {
                        // These values match those of the final branch; this mode differs only in
                        // its gate above and in which cells and detail rows are shown.
                        summeGeplanteAhk = afawgiab.GetSummeGeplanteAhkImZeitraum(DateTime.MinValue, endeAktZr);
                        summeAbzugsbetrag = afawgiab.GetSummeAbzugsbetragImZeitraum(DateTime.MinValue, endeAktZr);
                        summeAhk = afawgiab.GetTatsaechlicheAhkBis(endeAktZr);
                        summeHinzurechnung = afawgiab.GetHinzurechnungsbetragBis(endeAktZr, true);
                        summeGeminderteAHK = afawgiab.GetGeminderteAhkImZeitraum(DateTime.MinValue, endeAktZr);
                        summeBetragVorRgm = afawgiab.GetBetragVorRgmBis(endeAktZr);
                        summeBetragRgm = afawgiab.SummeBetragRgm;
                        summeBetragMinderung = afawgiab.SummeMinderungsbetragManuell;
                    }
                    else if (bAlleIabWjs)
                    {
                        // The multi-year view reads AHK, geminderte AHK and Minderungsbetrag from
                        // posCollection.IabCollection for the whole IAB id. It takes Hinzurechnung
                        // and the stored BetragVorRgm without a date limit, while planned AHK and
                        // Abzugsbetrag still stop at endeAktZr.
                        summeGeplanteAhk = afawgiab.GetSummeGeplanteAhkImZeitraum(DateTime.MinValue, endeAktZr);
                        summeAbzugsbetrag = afawgiab.GetSummeAbzugsbetragImZeitraum(DateTime.MinValue, endeAktZr);
                        summeAhk = posCollection.IabCollection.GetSummeIabAhk(afawgiab.IabId);
                        summeHinzurechnung = afawgiab.GetHinzurechnungsbetragBis(DateTime.MaxValue, true);
                        summeGeminderteAHK = posCollection.IabCollection.GetSummeIabGeminderteAhk(afawgiab.IabId);
                        summeBetragVorRgm = afawgiab.BetragVorRgm;
                        summeBetragRgm = afawgiab.SummeBetragRgm;
                        summeBetragMinderung = posCollection.IabCollection.GetSummeMinderungsbetragImZeitraum(afawgiab.IabId, DateTime.MinValue, DateTime.MaxValue);
                    }
                    else
                    {
                        // Default, Hinzurechnung and RGM modes: every computed amount is cut off
                        // at endeAktZr, and SummeBetragRgm and SummeMinderungsbetragManuell are
                        // taken as stored totals.
                        summeGeplanteAhk = afawgiab.GetSummeGeplanteAhkImZeitraum(DateTime.MinValue, endeAktZr);
                        summeAbzugsbetrag = afawgiab.GetSummeAbzugsbetragImZeitraum(DateTime.MinValue, endeAktZr);
                        summeAhk = afawgiab.GetTatsaechlicheAhkBis(endeAktZr);
                        summeHinzurechnung = afawgiab.GetHinzurechnungsbetragBis(endeAktZr, true);
                        summeGeminderteAHK = afawgiab.GetGeminderteAhkImZeitraum(DateTime.MinValue, endeAktZr);
                        summeBetragVorRgm = afawgiab.GetBetragVorRgmBis(endeAktZr);
                        summeBetragRgm = afawgiab.SummeBetragRgm;
                        summeBetragMinderung = afawgiab.SummeMinderungsbetragManuell;
                    }
                }
                else
                {
                    // The Gesamtansicht uses the stored SummeAhk and SummeAbzugsbetragManuell for
                    // planned AHK and Abzugsbetrag. For the other amounts it uses the same
                    // IAB-wide figures as the multi-year view, all without a date limit.
                    summeGeplanteAhk = afawgiab.SummeAhk;
                    summeAbzugsbetrag = afawgiab.SummeAbzugsbetragManuell;
                    summeAhk = posCollection.IabCollection.GetSummeIabAhk(afawgiab.IabId);
                    summeHinzurechnung = afawgiab.GetHinzurechnungsbetragBis(DateTime.MaxValue, true);
                    summeGeminderteAHK = posCollection.IabCollection.GetSummeIabGeminderteAhk(afawgiab.IabId);
                    summeBetragVorRgm = afawgiab.BetragVorRgm;
                    summeBetragRgm = afawgiab.SummeBetragRgm;
                    summeBetragMinderung = posCollection.IabCollection.GetSummeMinderungsbetragImZeitraum(afawgiab.IabId, DateTime.MinValue, DateTime.MaxValue);
                }

                // Every column reruns the full row logic and fills its own cell in the head row
                // and in each detail row. Detail row numbers are recomputed per column starting
                // from lcCounter = zCounter. None of the conditions that decide how many rows
                // appear depend on sd, so all columns end up with the same row numbers; a
                // condition that depended on the column would shift columns against each other.
                foreach (SpaltenDefinition sd in tabellenDefinition.Spalten)
                {
                    System.Diagnostics.Debug.WriteLine(string.Format("Spaltendefinition {0}", sd.Typ.Bezeichnung));

                    // Re-read for each column because the branches below overwrite
                    // firstWirtschaftsgut with other list entries.
                    firstWirtschaftsgut = wgCollection.GetWirtschaftsgutAtIndex(0);

                    // In the compressed view with geplante Investitionen, a first Wirtschaftsgut
                    // acquired after endeAktZr is hidden from the head row.
                    if (bVerdichtetIab && bGeplanteInvestitionenAktWj && firstWirtschaftsgut != null && firstWirtschaftsgut.Anschaffungsdatum > endeAktZr)
                        firstWirtschaftsgut = null;

                    // The per-column row dictionary is created on first use, so callers can pass
                    // an empty spaltenBetraege.
                    if (!spaltenBetraege.ContainsKey(sd))
                        spaltenBetraege.Add(sd, new Dictionary<long, Zellenwert>());

                    // Amounts use the "N2" format: two decimals with the current culture's
                    // separators, so 1234.5 becomes "1,234.50" under en-US and "1.234,50" under
                    // de-DE. A single space marks an empty cell, and a column type matched by no
                    // branch gets no cell in the row.
                    if (sd.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(afawgiab.AfaIab.Nummer.ToString());
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(afawgiab.AfaIab.Bezeichnung);
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                    {
                        // In the nurAktWirtschaftsjahr view the head row leaves planned AHK empty,
                        // and several other head cells below are blanked the same way.
                        spaltenBetraege[sd][zCounter] = new Zellenwert(!nurAktWirtschaftsjahr ? summeGeplanteAhk.ToString("N2") : " ");
                    }
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(nurAktWirtschaftsjahr ? " " : afawgiab.AfaIab.GebildetInZeitraum.Ende.Year.ToString());
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                    {
                        // The percentage is the sum up to wj.Ende outside the Gesamtansicht and
                        // the stored SummeProzent within it; nurAktWirtschaftsjahr blanks it in
                        // both cases.
                        if (!bGesamtansichtIab)
                        {
                            if (!nurAktWirtschaftsjahr)
                                spaltenBetraege[sd][zCounter] = new Zellenwert(afawgiab.GetSummeProzenteBis(wj.Ende).ToString("N2"));
                            else
                                spaltenBetraege[sd][zCounter] = new Zellenwert(" ");
                        }
                        else
                            spaltenBetraege[sd][zCounter] = new Zellenwert(!nurAktWirtschaftsjahr ? afawgiab.SummeProzent.ToString("N2") : " ");
                    }
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(!nurAktWirtschaftsjahr ? summeAbzugsbetrag.ToString("N2") : " ");
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(afawgiab.AfaIab.GetLetztenIabZeitraumBildung() == null ? " " : afawgiab.AfaIab.GetLetztenIabZeitraumBildung().Ende.Year.ToString());
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                    {
                        // Only the compressed view shows a Wirtschaftsgut number and name in the
                        // head row. The non-compressed view lists Wirtschaftsgüter in detail rows
                        // instead.
                        spaltenBetraege[sd][zCounter] = new Zellenwert(bVerdichtetIab && firstWirtschaftsgut != null ? firstWirtschaftsgut.Nummer.ToString() : " ");
                    }
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(bVerdichtetIab && firstWirtschaftsgut != null ? firstWirtschaftsgut.Bezeichnung : " ");
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                    {
                        // The date stays DateTime.MinValue, which prints as a blank, unless the
                        // entry has an AfaWirtschaftsgut, geplante Investitionen is set, and
                        // Anschaffungsdatum is on or before wj.Ende. The multi-year view and the
                        // Gesamtansicht then reset it, so Gesamtansicht plus geplante
                        // Investitionen shows nothing.
                        DateTime anschaffung = DateTime.MinValue;
                        if (afawgiab.AfaWirtschaftsgut != null)
                        {
                            if (bGeplanteInvestitionenAktWj && afawgiab.Anschaffungsdatum <= wj.Ende)
                                anschaffung = afawgiab.AfaWirtschaftsgut.Anschaffungsdatum;

                            if (bAlleIabWjs || bGesamtansichtIab)
                                anschaffung = DateTime.MinValue;
                        }

                        // Uses a fixed dd.MM.yyyy pattern, while the detail rows use the culture's
                        // short date format.
                        spaltenBetraege[sd][zCounter] = new Zellenwert(anschaffung != DateTime.MinValue ? anschaffung.ToString("dd.MM.yyyy") : " ");
                    }
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(" ");
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(summeHinzurechnung > 0 ? summeHinzurechnung.ToString("N2") : " ");
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(" ");
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(nurAktWirtschaftsjahr ? " " : afawgiab.AfaIab.GebildetInZeitraum == null ? " " : afawgiab.AfaIab.GebildetInZeitraum.Ende.Year.ToString());
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(!nurAktWirtschaftsjahr ? afawgiab.RgmZeitraumEnde : " ");
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(summeBetragVorRgm.ToString("N2"));
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(summeBetragRgm.ToString("N2"));
                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                        spaltenBetraege[sd][zCounter] = new Zellenwert(summeBetragMinderung > 0 ? summeBetragMinderung.ToString("N2") : " ");

                    // The head row is registered once, on the first column, because later columns
                    // find zCounter already in zeilen. The same guard makes the bold flag and the
                    // additions to summen happen once per entry rather than once per column.
                    if (!zeilen.Contains(zCounter))
                    {
                        zeilen.Add(zCounter);

                        // Only the non-compressed view marks the head row bold.
                        if (!bVerdichtetIab)
                            fetteZeilen.Add(zCounter.ToString(), null);

                        // AHK, geminderte AHK and RGM amount are added only when dbgWgCount is 0
                        // or 1. Example: a count of 2 still adds the entry's Hinzurechnung and
                        // Abzugsbetrag but not its AHK.
                        if (dbgWgCount <= 1)
                        {
                            summen.Summeahk += summeAhk;
                            summen.SummeGeminderteAHK += summeGeminderteAHK;
                            summen.SummeBetragDerRGM += summeBetragRgm;
                        }

                        // These five totals are added for every shown entry, whatever the count in
                        // addedWgs.
                        summen.SummeHinzurechnung += summeHinzurechnung;
                        summen.SummeAbzugsbetrag += summeAbzugsbetrag;
                        summen.SummeBetragVorRgm += summeBetragVorRgm;
                        summen.SummeGeplanteAhk += summeGeplanteAhk;
                        summen.SummeMinderungsbetrag += summeBetragMinderung;
                    }

                    // Detail rows are numbered by pre-incrementing lcCounter, so the first one
                    // lands at zCounter + 1.
                    int lcCounter = zCounter;

                    // Compressed view: the first eligible Wirtschaftsgut appears in the head row,
                    // and each further one gets a row showing only its number, name and
                    // acquisition date.
                    if (bVerdichtetIab)
                    {
                        int indexWg = 0;
                        foreach (AfaWirtschaftsgut wg in wgCollection)
                        {
                            // Outside the Gesamtansicht, Wirtschaftsgüter acquired after endeAktZr
                            // get no row and do not count toward indexWg.
                            if (!bGesamtansichtIab && wg.Anschaffungsdatum > endeAktZr)
                                continue;

                            indexWg++;

                            // indexWg counts only Wirtschaftsgüter that passed the date check, so
                            // the first eligible one is skipped, not necessarily position 0.
                            // Example: A acquired after endeAktZr, then B and C, outside the
                            // Gesamtansicht, gives a row for C only.
                            if (indexWg == 1)
                                continue;

                            lcCounter++;
                            // Every column except Wirtschaftsgut number, name and acquisition date
                            // stays blank in these rows.
                            if (sd.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(wg.Nummer.ToString());
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(wg.Bezeichnung.ToString());
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(wg.Anschaffungsdatum.ToShortDateString());
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                            else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                                spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");

                            // Each row number enters zeilen once, on the first column that reaches
                            // it.
                            if (!zeilen.Contains(lcCounter))
                                zeilen.Add(lcCounter);

                            // The key is the head row zCounter, not the detail row. It is added
                            // once, and only when at least one further Wirtschaftsgut produced a
                            // row.
                            if (!unterstrichenZeilen.ContainsKey(zCounter.ToString()))
                                unterstrichenZeilen.Add(zCounter.ToString(), null);
                        }
                    }
                    else
                    {
                        // Non-compressed view; the two flags report whether the entry has
                        // Aufstockung data for FJ 1 and FJ 2.
                        bool hasFJ1 = afawgiab.HasAufstockungFolgejahr1;
                        bool hasFJ2 = afawgiab.HasAufstockungFolgejahr2;

                        // Equivalent to hasFJ1 || hasFJ2 || nurAktWirtschaftsjahr. The Bildung/FJ
                        // layout applies when any Aufstockung exists or the view is limited to the
                        // current year; otherwise the else branch lists one row per
                        // Wirtschaftsgut.
                        if (hasFJ1 || hasFJ2 || nurAktWirtschaftsjahr && !hasFJ1 && !hasFJ2)
                        {
                            // i counts the Bildung and FJ rows written so far and is also the list
                            // position of the Wirtschaftsgut shown in the next FJ row; the final
                            // loop starts at i. Example: with Bildung and FJ 1 both written, i =
                            // 2, FJ 1 showed position 1, and the loop lists position 2 onward. If
                            // Bildung is skipped, FJ 1 shows position 0.
                            int i = 0;

                            // wgAnzahl starts at 1, but TryGetValue sets it to 0 for an id missing
                            // from addedWgs. Any value other than 1 puts the AHK cell in
                            // parentheses, so a count of 2 or 0 yields, for example, "(1,500.00)".
                            int wgAnzahl = 1;
                            #region WG Bildung
                            // Equivalent to !nurAktWirtschaftsjahr || CompareZeitraeume(wj,
                            // GebildetInZeitraum): in the current-year view the Bildung row
                            // appears only when wj is the formation period.
                            if (!nurAktWirtschaftsjahr || nurAktWirtschaftsjahr && AfaZeitraum.CompareZeitraeume(wj, afawgiab.AfaIab.GebildetInZeitraum))
                            {
                                lcCounter += 1;
                                firstWirtschaftsgut = wgCollection.GetWirtschaftsgutAtIndex(0);

                                AfaAfaWirtschaftsgutAfaIab afawg = posCollection.IabCollection.FindPerWirtschaftsgut(firstWirtschaftsgut);

                                // The first Wirtschaftsgut is hidden when acquired after
                                // endeAktZr, but only in the nurAktWirtschaftsjahr, Hinzurechnung
                                // and RGM modes; the Gesamtansicht, multi-year and geplante
                                // Investitionen views keep it.
                                if (!bGesamtansichtIab && !bAlleIabWjs && !bGeplanteInvestitionenAktWj && firstWirtschaftsgut != null && firstWirtschaftsgut.Anschaffungsdatum > endeAktZr)
                                    firstWirtschaftsgut = null;

                                // The Bildung row shows formation-period values:
                                // VorraussichtlicheAhk, Prozent, the Abzugsbetrag inside
                                // GebildetInZeitraum, and the entry's own AfaWirtschaftsgut for
                                // number, name and date.
                                if (sd.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert("- Bildung");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.VorraussichtlicheAhk.ToString("N2"));
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.AfaIab.GebildetInZeitraum.Ende.Year.ToString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.Prozent.ToString("N2"));
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.GetAbzugsbetragImZeitraum(afawgiab.AfaIab.GebildetInZeitraum.Beginn, afawgiab.AfaIab.GebildetInZeitraum.Ende).ToString("N2"));
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.AfaIab.GetLetztenIabZeitraumBildung() == null ? string.Empty : afawgiab.AfaIab.GetLetztenIabZeitraumBildung().Ende.Year.ToString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab != null && afawgiab.AfaWirtschaftsgut != null ? afawgiab.AfaWirtschaftsgut.Nummer.ToString() : " ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab != null && afawgiab.AfaWirtschaftsgut != null ? afawgiab.AfaWirtschaftsgut.Bezeichnung : " ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab == null || afawgiab.AfaWirtschaftsgut == null ? " " : afawgiab.AfaWirtschaftsgut.Anschaffungsdatum.ToShortDateString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                                {
                                    // With a first Wirtschaftsgut, the cell is its single actual
                                    // AHK without a date limit, in parentheses when wgAnzahl is
                                    // not 1; without one, the cell is a blank.
                                    string wertAhk = string.Empty;

                                    if (firstWirtschaftsgut == null)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(firstWirtschaftsgut != null ? wertAhk : " ");
                                    else
                                    {
                                        // Replaces wgAnzahl with this Wirtschaftsgut's count from
                                        // addedWgs; the FJ rows load their own value again.
                                        addedWgs.TryGetValue(firstWirtschaftsgut.Id, out wgAnzahl);
                                        if (wgAnzahl == 1)
                                            wertAhk = afawgiab.GetTatsaechlicheAhkImAktuellenWjSingleWirtschaftsgut(DateTime.MaxValue, firstWirtschaftsgut.Id).ToString("N2");
                                        else
                                            wertAhk = string.Format("({0})", afawgiab.GetTatsaechlicheAhkImAktuellenWjSingleWirtschaftsgut(DateTime.MaxValue, firstWirtschaftsgut.Id).ToString("N2"));
                                    }

                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(firstWirtschaftsgut != null ? wertAhk : " ");
                                }
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                                {
                                    // Hinzurechnung of the first Wirtschaftsgut within this IAB
                                    // id; zero, or no Wirtschaftsgut, shows a blank.
                                    decimal hr = 0;

                                    if (firstWirtschaftsgut == null)
                                        hr = 0;
                                    else
                                    {
                                        if (afawgiab == null)
                                            hr = 0;
                                        else
                                            hr = afawgiab.GetHinzurechnungSingleWirtschaftsgut(DateTime.MaxValue, firstWirtschaftsgut.Id, afawgiab.IabId);
                                    }

                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(hr != 0 ? hr.ToString("N2") : " ");
                                }
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.AfaIab.GebildetInZeitraum == null ? string.Empty : afawgiab.AfaIab.GebildetInZeitraum.Ende.Year.ToString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                                {
                                    // Without a Wirtschaftsgut, the amount is computed over the
                                    // formation period by GetBetragVorRgmWjBildung; with one, the
                                    // stored BetragVorRgmWjBildung is shown.
                                    if (firstWirtschaftsgut == null)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.GetBetragVorRgmWjBildung(afawgiab.AfaIab.GebildetInZeitraum.Beginn, afawgiab.AfaIab.GebildetInZeitraum.Ende).ToString("N2"));
                                    else
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.BetragVorRgmWjBildung.ToString("N2"));
                                }
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.BetragRgmWjBildung.ToString("N2"));
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                                {
                                    // Minderungsbetrag of the first Wirtschaftsgut over all time
                                    // within this IAB id; zero or a missing Wirtschaftsgut shows a
                                    // blank.
                                    decimal minderungWjBildung = 0;

                                    if (firstWirtschaftsgut == null)
                                        minderungWjBildung = 0;
                                    else
                                    {
                                        if (afawgiab == null)
                                            minderungWjBildung = 0;
                                        else
                                            minderungWjBildung = afawgiab.GetMinderungsbetragSingeWgImZeitraum(DateTime.MinValue, DateTime.MaxValue, firstWirtschaftsgut.Id, afawgiab.IabId);
                                    }

                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(minderungWjBildung != 0 ? minderungWjBildung.ToString("N2") : " ");
                                }

                                // Registers the Bildung row once, on the first column that reaches
                                // it.
                                if (!zeilen.Contains(lcCounter))
                                    zeilen.Add(lcCounter);

                                // Counts the Bildung row so the FJ rows and the final loop take
                                // the next list positions.
                                i += 1;
                            }
                            #endregion

                            // FJ 1 row, for the period returned by GetFolgeZeitraum(1), labelled
                            // "- Aufstockung FJ 1".
                            if (hasFJ1)
                            {
                                AfaZeitraum pruefungZr = afawgiab.AfaIab.GetFolgeZeitraum(1);

                                // All three conditions must hold. In the current-year view, wj
                                // must equal the FJ 1 period; in the geplante Investitionen and
                                // multi-year views, the FJ 1 period must end by endeAktZr.
                                // Example: an FJ 1 period ending a year after endeAktZr omits the
                                // row in the multi-year view and leaves i unchanged, while the
                                // Gesamtansicht still shows it.
                                if ((!nurAktWirtschaftsjahr || nurAktWirtschaftsjahr && AfaZeitraum.CompareZeitraeume(wj, pruefungZr)) &&
                                    (!bGeplanteInvestitionenAktWj || bGeplanteInvestitionenAktWj && pruefungZr.Ende <= endeAktZr) &&
                                    (!bAlleIabWjs || bAlleIabWjs && pruefungZr.Ende <= endeAktZr))
                                {
                                    decimal lcAhk = 0;

                                    lcCounter += 1;
                                    // The Wirtschaftsgut at position i is shown against this FJ
                                    // row. If the lookup yields null, wgAnzahl is set to 1 and the
                                    // cells that depend on it stay blank.
                                    firstWirtschaftsgut = wgCollection.GetWirtschaftsgutAtIndex(i);

                                    if (firstWirtschaftsgut != null)
                                        addedWgs.TryGetValue(firstWirtschaftsgut.Id, out wgAnzahl);
                                    else
                                        wgAnzahl = 1;

                                    // afawg2 is the assignment found for this Wirtschaftsgut;
                                    // whether it exists decides if the Wirtschaftsgut number,
                                    // name, date and amounts are filled.
                                    AfaAfaWirtschaftsgutAfaIab afawg2 = posCollection.IabCollection.FindPerWirtschaftsgut(firstWirtschaftsgut);

                                    // anlZgZr only feeds the EndeBegZeitraum column of this row.
                                    AfaZeitraum anlZgZr = afawgiab.AfaIab.GetLetztenIabZeitraumAufstockung1(afawgiab.HasAufstockungFolgejahr1, afawgiab.HasAufstockungFolgejahr2);

                                    if (sd.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(string.Empty);
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert("- Aufstockung FJ 1");
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.AufstockungAhkFolgejahr1.ToString("N2"));
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(pruefungZr == null ? string.Empty : pruefungZr.Ende.Year.ToString());
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.AufstockungProzFolgejahr1.ToString("N2"));
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(pruefungZr != null ? afawgiab.GetAbzugsbetragImZeitraum(pruefungZr.Beginn, pruefungZr.Ende).ToString("N2") : string.Empty);
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(anlZgZr == null ? string.Empty : anlZgZr.Ende.Year.ToString());
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawg2 != null ? afawg2.AfaWirtschaftsgut.Nummer.ToString() : " ");
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawg2 != null ? afawg2.AfaWirtschaftsgut.Bezeichnung.ToString() : " ");
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawg2 == null ? " " : afawg2.AfaWirtschaftsgut.Anschaffungsdatum.ToShortDateString());
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                                    {
                                        string wertAhk = string.Empty;

                                        if (firstWirtschaftsgut == null)
                                            spaltenBetraege[sd][lcCounter] = new Zellenwert(firstWirtschaftsgut != null ? wertAhk : " ");

                                        // Without afawg2 the cell gets the literal text "0.00"
                                        // rather than N2 output. With it, the cell shows the
                                        // single actual AHK without a date limit, bracketed when
                                        // wgAnzahl is not 1.
                                        if (afawg2 == null)
                                            wertAhk = "0.00";
                                        else
                                        {
                                            wertAhk = string.Empty;
                                            if (wgAnzahl == 1)
                                                wertAhk = afawgiab.GetTatsaechlicheAhkImAktuellenWjSingleWirtschaftsgut(DateTime.MaxValue, firstWirtschaftsgut.Id).ToString("N2");
                                            else
                                                wertAhk = string.Format("({0})", afawgiab.GetTatsaechlicheAhkImAktuellenWjSingleWirtschaftsgut(DateTime.MaxValue, firstWirtschaftsgut.Id).ToString("N2"));
                                        }

                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(firstWirtschaftsgut != null ? wertAhk : " ");
                                    }
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                                    {
                                        // Hinzurechnung of this Wirtschaftsgut within the IAB id;
                                        // it is blank when zero or when no assignment or
                                        // Wirtschaftsgut exists.
                                        if (afawg2 == null)
                                            lcAhk = 0;
                                        else
                                            lcAhk = firstWirtschaftsgut != null ? afawgiab.GetHinzurechnungSingleWirtschaftsgut(DateTime.MaxValue, firstWirtschaftsgut.Id, afawgiab.IabId) : 0;

                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(lcAhk != 0 ? lcAhk.ToString("N2") : " ");
                                    }
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                                    {
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                    }
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(pruefungZr == null ? string.Empty : pruefungZr.Ende.Year.ToString());
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                                    {
                                        // && binds tighter than ||. The amount computed over the
                                        // FJ 1 period is used when there is no Wirtschaftsgut and
                                        // the list is empty, or in the geplante Investitionen view
                                        // when the entry's Anschaffungsdatum is after wj.Ende;
                                        // otherwise the stored BetragVorRgmFolgejahr1 is used.
                                        if (firstWirtschaftsgut == null && wgCollection.Count == 0 || bGeplanteInvestitionenAktWj && afawgiab.Anschaffungsdatum > wj.Ende)
                                            spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.GetBetragVorRgmWjBildung(pruefungZr.Beginn, pruefungZr.Ende).ToString("N2"));
                                        else
                                            spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.BetragVorRgmFolgejahr1.ToString("N2"));
                                    }
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.BetragRgmFolgejahr1.ToString("N2"));
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                                    {
                                        // Minderungsbetrag of this Wirtschaftsgut over all time
                                        // within the IAB id; it is blank when zero or when no
                                        // Wirtschaftsgut or assignment exists.
                                        decimal sdGeminderteAHK = 0;

                                        if (firstWirtschaftsgut == null)
                                            sdGeminderteAHK = 0;
                                        else
                                        {
                                            if (afawg2 == null)
                                                sdGeminderteAHK = 0;
                                            else
                                                sdGeminderteAHK = afawgiab.GetMinderungsbetragSingeWgImZeitraum(DateTime.MinValue, DateTime.MaxValue, firstWirtschaftsgut.Id, afawgiab.IabId);
                                        }

                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(sdGeminderteAHK != 0 ? sdGeminderteAHK.ToString("N2") : " ");
                                    }

                                    if (!zeilen.Contains(lcCounter))
                                        zeilen.Add(lcCounter);

                                    // Advances i so that FJ 2 and the final loop take the next
                                    // Wirtschaftsgut.
                                    i += 1;
                                }
                            }

                            // FJ 2 row, built like the FJ 1 row but for GetFolgeZeitraum(2) and
                            // the FJ 2 Aufstockung values.
                            if (hasFJ2)
                            {
                                AfaZeitraum pruefungZr = afawgiab.AfaIab.GetFolgeZeitraum(2);

                                // Same three conditions as for FJ 1, applied to the FJ 2 period.
                                if ((!nurAktWirtschaftsjahr || nurAktWirtschaftsjahr && AfaZeitraum.CompareZeitraeume(wj, pruefungZr)) &&
                                    (!bGeplanteInvestitionenAktWj || bGeplanteInvestitionenAktWj && pruefungZr.Ende <= endeAktZr) &&
                                    (!bAlleIabWjs || bAlleIabWjs && pruefungZr.Ende <= endeAktZr))
                                {
                                    decimal lcMinderungsbetrag = 0;
                                    decimal lcAhk = 0;

                                    // Position i is 2 after both Bildung and FJ 1, 1 after only
                                    // one of them, and 0 after neither.
                                    firstWirtschaftsgut = wgCollection.GetWirtschaftsgutAtIndex(i);
                                    if (firstWirtschaftsgut != null)
                                        addedWgs.TryGetValue(firstWirtschaftsgut.Id, out wgAnzahl);
                                    else
                                        wgAnzahl = 1;
                                    AfaAfaWirtschaftsgutAfaIab afawg3 = posCollection.IabCollection.FindPerWirtschaftsgut(firstWirtschaftsgut);

                                    lcCounter += 1;
                                    // anlZgZr only feeds the EndeBegZeitraum column of this row.
                                    AfaZeitraum anlZgZr = afawgiab.AfaIab.GetLetztenIabZeitraumAufstockung2(afawgiab.HasAufstockungFolgejahr1, afawgiab.HasAufstockungFolgejahr2);

                                    if (sd.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(string.Empty);
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert("- Aufstockung FJ 2");
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.AufstockungAhkFolgejahr2.ToString("N2"));
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(pruefungZr == null ? string.Empty : pruefungZr.Ende.Year.ToString());
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.AufstockungProzFolgejahr2.ToString("N2"));
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(pruefungZr != null ? afawgiab.GetAbzugsbetragImZeitraum(pruefungZr.Beginn, pruefungZr.Ende).ToString("N2") : string.Empty);
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(anlZgZr == null ? string.Empty : anlZgZr.Ende.Year.ToString());
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawg3 != null ? afawg3.AfaWirtschaftsgut.Nummer.ToString() : " ");
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawg3 != null ? afawg3.AfaWirtschaftsgut.Bezeichnung.ToString() : " ");
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawg3 == null ? " " : afawg3.AfaWirtschaftsgut.Anschaffungsdatum.ToShortDateString());
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                                    {
                                        string wertAhk = string.Empty;

                                        if (firstWirtschaftsgut == null)
                                            spaltenBetraege[sd][lcCounter] = new Zellenwert(firstWirtschaftsgut != null ? wertAhk : " ");

                                        // As in the FJ 1 row: the literal "0.00" without an
                                        // assignment, otherwise the single AHK, bracketed when
                                        // wgAnzahl is not 1.
                                        if (afawg3 == null)
                                            wertAhk = "0.00";
                                        else
                                        {
                                            wertAhk = string.Empty;
                                            if (wgAnzahl == 1)
                                                wertAhk = afawgiab.GetTatsaechlicheAhkImAktuellenWjSingleWirtschaftsgut(DateTime.MaxValue, firstWirtschaftsgut.Id).ToString("N2");
                                            else
                                                wertAhk = string.Format("({0})", afawgiab.GetTatsaechlicheAhkImAktuellenWjSingleWirtschaftsgut(DateTime.MaxValue, firstWirtschaftsgut.Id).ToString("N2"));
                                        }

                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(firstWirtschaftsgut != null ? wertAhk : " ");
                                    }
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                                    {
                                        if (afawg3 == null)
                                            lcAhk = 0;
                                        else
                                            lcAhk = firstWirtschaftsgut != null ? afawgiab.GetHinzurechnungSingleWirtschaftsgut(DateTime.MaxValue, firstWirtschaftsgut.Id, afawgiab.IabId) : 0;

                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(lcAhk != 0 ? lcAhk.ToString("N2") : " ");
                                    }
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                                    {
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                    }
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(pruefungZr == null ? string.Empty : pruefungZr.Ende.Year.ToString());
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                                    {
                                        // Unlike the FJ 1 row, only the case of no Wirtschaftsgut
                                        // with an empty list falls back to the amount computed
                                        // over the FJ 2 period; the geplante Investitionen view
                                        // takes no separate path here.
                                        if (firstWirtschaftsgut == null && wgCollection.Count == 0)
                                            spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.GetBetragVorRgmWjBildung(pruefungZr.Beginn, pruefungZr.Ende).ToString("N2"));
                                        else
                                            spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.BetragVorRgmFolgejahr2.ToString("N2"));
                                    }
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(afawgiab.BetragRgmFolgejahr2.ToString("N2"));
                                    else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                                    {
                                        // Minderungsbetrag of this Wirtschaftsgut within the IAB
                                        // id; it is blank when zero or missing.
                                        if (firstWirtschaftsgut == null)
                                            lcMinderungsbetrag = 0;
                                        else
                                        {
                                            if (afawg3 == null)
                                                lcMinderungsbetrag = 0;
                                            else
                                                lcMinderungsbetrag = afawgiab.GetMinderungsbetragSingeWgImZeitraum(DateTime.MinValue, DateTime.MaxValue, firstWirtschaftsgut.Id, afawgiab.IabId);
                                        }

                                        spaltenBetraege[sd][lcCounter] = new Zellenwert(lcMinderungsbetrag != 0 ? lcMinderungsbetrag.ToString("N2") : " ");
                                    }

                                    if (!zeilen.Contains(lcCounter))
                                        zeilen.Add(lcCounter);

                                    // Advances i so the final loop starts after the Wirtschaftsgut
                                    // shown in FJ 2.
                                    i += 1;
                                }
                            }

                            // Lists every Wirtschaftsgut from position i on that no Bildung or FJ
                            // row showed, with no acquisition date check. These rows fill only
                            // number, name, date, AHK, Hinzurechnung and Minderungsbetrag.
                            // Example: five Wirtschaftsgüter with i = 3 give rows for positions 3
                            // and 4.
                            for (int ii = i; ii < wgCollection.Count; ii++)
                            {
                                AfaWirtschaftsgut wg = wgCollection.GetWirtschaftsgutAtIndex(ii);

                                // AHK and Hinzurechnung come from the assignment found for this
                                // Wirtschaftsgut; the Minderungsbetrag comes from afawgiab.
                                AfaAfaWirtschaftsgutAfaIab afawg = posCollection.IabCollection.FindPerWirtschaftsgut(wg);

                                decimal ahk = 0;

                                // Each remaining Wirtschaftsgut takes the next row number after
                                // the Bildung and FJ rows.
                                lcCounter += 1;
                                if (sd.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(wg.Nummer.ToString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(wg.Bezeichnung.ToString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(wg.Anschaffungsdatum.ToShortDateString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                                {
                                    if (afawg == null)
                                        ahk = 0;
                                    else
                                    {
                                        // In the Gesamtansicht and the geplante Investitionen view
                                        // the AHK is the full total; otherwise it is only what
                                        // accrued up to wj.Ende. Zero shows as a blank.
                                        if (bGesamtansichtIab || bGeplanteInvestitionenAktWj)
                                            ahk = afawg.GetTatsaechlicheAhkGesamt();
                                        else
                                        {
                                            ahk = afawg.GetTatsaechlicheAhkBis(wj.Ende);
                                        }
                                    }
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(ahk != 0 ? ahk.ToString("N2") : " ");
                                }
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                                {
                                    if (afawg == null)
                                        ahk = 0;
                                    else
                                    {
                                        // Hinzurechnung without a date limit from this
                                        // Wirtschaftsgut's own assignment, passing false where the
                                        // head row's amount passes true.
                                        ahk = afawg.GetHinzurechnungsbetragBis(DateTime.MaxValue, false);
                                    }
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(ahk != 0 ? ahk.ToString("N2") : " ");
                                }
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                                {
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                }
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                                {
                                    // Minderungsbetrag of this Wirtschaftsgut within the entry's
                                    // IAB id over all time, read through afawgiab; it is blank
                                    // when zero.
                                    ahk = 0;

                                    if (wg == null)
                                        ahk = 0;
                                    else
                                    {
                                        if (afawgiab == null)
                                            ahk = 0;
                                        else
                                            ahk = afawgiab.GetMinderungsbetragSingeWgImZeitraum(DateTime.MinValue, DateTime.MaxValue, wg.Id, afawgiab.IabId);
                                    }

                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(ahk != 0 ? ahk.ToString("N2") : " ");
                                }

                                // Registers the row once, on the first column that reaches it.
                                if (!zeilen.Contains(lcCounter))
                                    zeilen.Add(lcCounter);

                                afawg = null;
                            }
                        }
                        else
                        {
                            // No Aufstockung and not the current-year view: one row per
                            // Wirtschaftsgut, with no Bildung or FJ rows.
                            foreach (AfaWirtschaftsgut wg in wgCollection)
                            {
                                // Wirtschaftsgüter acquired after endeAktZr are skipped except in
                                // the Gesamtansicht and the multi-year view, so the check is
                                // active here for the geplante Investitionen, Hinzurechnung and
                                // RGM modes.
                                if (!bGesamtansichtIab && !bAlleIabWjs && wg.Anschaffungsdatum > endeAktZr)
                                    continue;

                                // The assignment is looked up for this Wirtschaftsgut within this
                                // IAB id, and every amount in the row comes from it.
                                AfaAfaWirtschaftsgutAfaIab afawg = posCollection.IabCollection.FindPerWirtschaftsgutXiab(wg, afawgiab.IabId);

                                // Skipped Wirtschaftsgüter consume no row number because the
                                // increment comes after the date check.
                                lcCounter++;
                                if (sd.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(wg.Nummer.ToString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(wg.Bezeichnung.ToString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(wg.Anschaffungsdatum.ToShortDateString());
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                                {
                                    // The AHK and Hinzurechnung cells print N2 whenever afawg
                                    // exists, so a zero shows as "0.00" here, while the other row
                                    // kinds blank zeros. Without afawg they are blank.
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawg != null ? afawg.GetTatsaechlicheAhkImAktuellenWjSingleWirtschaftsgut(DateTime.MaxValue, wg.Id).ToString("N2") : " ");
                                }
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                                {
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(afawg != null ? afawg.GetHinzurechnungSingleWirtschaftsgut(DateTime.MaxValue, wg.Id, afawg.IabId).ToString("N2") : " ");
                                }
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                                {
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                }
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(" ");
                                else if (sd.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                                {
                                    // Minderungsbetrag over all time for this Wirtschaftsgut
                                    // within the assignment's IAB id; it is blank when zero or
                                    // when there is no assignment.
                                    decimal sdGeminderteAHK = 0;

                                    if (wg == null)
                                        sdGeminderteAHK = 0;
                                    else
                                    {
                                        if (afawg == null)
                                            sdGeminderteAHK = 0;
                                        else
                                            sdGeminderteAHK = afawg.GetMinderungsbetragSingeWgImZeitraum(DateTime.MinValue, DateTime.MaxValue, wg.Id, afawg.IabId);
                                    }

                                    spaltenBetraege[sd][lcCounter] = new Zellenwert(sdGeminderteAHK != 0 ? sdGeminderteAHK.ToString("N2") : " ");
                                }

                                // Registers the row once, on the first column that reaches it.
                                if (!zeilen.Contains(lcCounter))
                                    zeilen.Add(lcCounter);

                                afawg = null;
                            }
                        }
                    }
                }

                // Leaves zCounter at the last row number, assuming zeilen holds consecutive
                // numbers from 0, so the next call's increment lands right after this entry's
                // detail rows. Example: with rows 0 to 5 already in zeilen, a head row at 6 and
                // three detail rows 7 to 9, Count becomes 10 and zCounter 9, so the next head row
                // is 10.
                zCounter = zeilen.Count - 1;

                // Underlines the last row of this entry's block. The ContainsKey check skips a key
                // that is already present, since Dictionary.Add throws on a duplicate key.
                if (!unterstrichenZeilen.ContainsKey(zCounter.ToString()))
                    unterstrichenZeilen.Add(zCounter.ToString(), null);
            }
        }
    }
}
