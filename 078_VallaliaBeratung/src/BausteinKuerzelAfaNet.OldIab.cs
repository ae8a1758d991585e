/*
 * Fills a column-keyed cell map with one row per old-style IAB asset plus a totals row, and caches
 * the position collections, IAB values and per-asset bookings loaded for an address or period.
 * AddOldAfaIab filters an asset by the view flags, then derives its actual cost through
 * GetTatsaechlicheAHK, its addition through GetHinzurechnungOldIab and its reduced cost through
 * GetGeminderteAhkOldIab. It writes one formatted Zellenwert per column and adds into the shared
 * AfaIabSummen. AddSummenZeile later writes those totals into the row after the last asset row.
 * The row counter, the zeilen list and the bold and underline marks are shared state that callers
 * pass through both methods in that order.
 */
namespace Vallalia.Beratung
{
    using Vallalia.Anlag.Lib;
    using Vallalia.Beratung.Chart;
    using Vallalia.Beratung.Filter;
    using Vallalia.Beratung.Tabellarisch;
    using Vallalia.Beratung.Tabellarisch.Bausteine;
    using Vallalia.BusinessObjects;
    using Vallalia.Connector;
    using Vallalia.Construction.CustomDialog;
    using Vallalia.Construction.rtfrechnungswesen;
    using Vallalia.DALC;
    using Vallalia.Korrespondenz.Controls;
    using Vallalia.Rechnungswesen;
    using Vallalia.Rechnungswesen.Buchen;
    using Vallalia.Rechnungswesen.Lib.Scripting;
    using Vallalia.Repositories.SQL;
    using Vallalia.StammdatenLib;
    using KorrespondenzLib.Helper;
    using Steuern.ValueObjects;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Windows.Forms;
    using TXTextControl;
    using TXTextControl.DocumentServer;

    internal partial class BausteinKuerzelAfaNet : BausteinKuerzelBase
    {
        /// <summary>
        /// Adds at most one row for the asset. The row number comes from the ref counter, cells go
        /// into spaltenBetraege under that number, and each row that gets cells adds once into
        /// summen.
        /// </summary>
        private void AddOldAfaIab(bool showNumber, AfaWirtschaftsgut wg, AfaWgPositionCollection positionen, bool verdichtet, ref int zCounter, Dictionary<string, object> fetteZeilen, Dictionary<string, object> unterstrichenZeilen, TabelleAfaNetIabs tabellenDefinition, Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltenBetraege, List<long> zeilen, AfaIabSummen summen, DateTime beginnAktZr, DateTime endeAktZr, bool gesamtansicht, bool nurAktWirtschaftsjahr, bool nurHinzurechnungAktJahr, bool geplanteInvestitionen, bool bisaktuellesWj, bool rgmAktWj)
        {
            decimal? ahk = null;
            string nummer = string.Empty;
            string bezeichnung = string.Empty;
            // Addition and reduced cost are only computed for assets acquired by the end of the
            // current period; later acquisitions count as zero. Both are computed before the
            // filter below, so they are evaluated even for assets that end up skipped.
            decimal hinzurechnung = (wg.Anschaffungsdatum <= endeAktZr) ? this.GetHinzurechnungOldIab(wg, beginnAktZr, endeAktZr, bisaktuellesWj) : decimal.Zero;
            decimal geminderteAhk = (wg.Anschaffungsdatum <= endeAktZr) ? this.GetGeminderteAhkOldIab(wg, beginnAktZr, endeAktZr, bisaktuellesWj) : decimal.Zero;

            // In the overall view every asset is shown. Otherwise only the first set flag in this
            // chain decides, in the order written, so combining flags has no further effect.
            if (!gesamtansicht)
            {
                if (nurHinzurechnungAktJahr)
                {
                    // Keeps only assets acquired inside the current period, both bounds inclusive.
                    if (wg.Anschaffungsdatum < beginnAktZr || wg.Anschaffungsdatum > endeAktZr)
                    {
                        return;
                    }
                }
                else if (geplanteInvestitionen)
                {
                    // For planned investments, an asset is skipped if its deduction was formed
                    // after the period's year. It is also skipped if BetragVorRgm is zero or less,
                    // or if the deduction is fully reversed. Otherwise it is kept only while
                    // something is left after the partial reversal: BetragVorRgm 1000 with
                    // IABBetragTeilRGM 1000 is skipped, while 1000 with 400 is shown.
                    if (wg.IABDatumJahr > endeAktZr.Year)
                    {
                        return;
                    }
                    else if (!(wg.BetragVorRgm <= decimal.Zero) && !wg.IsVollstaendigRgmIab)
                    {
                        if ((wg.BetragVorRgm - wg.IABBetragTeilRGM) == decimal.Zero)
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else if (nurAktWirtschaftsjahr)
                {
                    // Keeps only deductions formed in the same year as the period end.
                    if (!(wg.IABDatumJahr == endeAktZr.Year))
                    {
                        return;
                    }
                }
                else if (rgmAktWj)
                {
                    // Keeps assets whose full or partial reversal falls in the period-end year.
                    if(wg.IABJahrVollRGM  != endeAktZr.Year && !(wg.IABJahrTeilwRGM == endeAktZr.Year))
                    {
                        return;
                    }
                }
                else
                {
                    // Default view: hides deductions formed after the period-end year.
                    if(wg.IABDatumJahr > endeAktZr.Year)
                    {
                        return;
                    }
                }
            }

            // The counter moves only after the filter passes, so skipped assets use no row number;
            // because it is passed by ref, the caller keeps numbering from here.
            zCounter++;
            // Assets acquired after the period end get zero here, not null; GetTatsaechlicheAHK
            // itself may still return null when no cost is found.
            ahk = wg.Anschaffungsdatum <= endeAktZr ? this.GetTatsaechlicheAHK(wg, beginnAktZr, endeAktZr, bisaktuellesWj) : 0;

            foreach (SpaltenDefinition spalte in tabellenDefinition.Spalten)
            {
                // The per-column row map is created on first use, which AddSummenZeile later
                // relies on when it indexes spaltenBetraege directly.
                if (!spaltenBetraege.ContainsKey(spalte))
                    spaltenBetraege.Add(spalte, new Dictionary<long, Zellenwert>());
                if (spalte.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                {
                    if (wg.IsTemporaeresWg)
                    {
                        // A temporary asset shows its own number. Any other asset shows the number
                        // of the entry in ZugewieseneAlteIab matching its IABId. The cell is blank
                        // when numbers are hidden or no entry is found.
                        nummer = !showNumber ? " " : wg.Nummer.ToString();
                    }
                    else
                    {
                        var wgn = positionen.ZugewieseneAlteIab.Find(wg.IABId);

                        if (!showNumber)
                        {
                            nummer = " ";
                        }
                        else
                        {
                            nummer = wgn != null ? wgn.Nummer.ToString() : " ";
                        }
                        
                    }
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(nummer);
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                {
                    // Name works like the number column but ignores showNumber; a missing entry
                    // gives a blank.
                    if (wg.IsTemporaeresWg)
                    {
                        bezeichnung = wg.Bezeichnung;

                    }
                    else
                    {
                        var wgn = positionen.ZugewieseneAlteIab.Find(wg.IABId);
                        
                        bezeichnung = wgn != null ? wgn.Bezeichnung : " ";
                    }
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(bezeichnung);
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IABBetrag.ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IABDatumJahr.ToString());
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IAPProzent.ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                {
                    // The manual deduction amount replaces the computed one whenever the manual
                    // flag is set; the same choice is repeated for the amount before reversal and
                    // the totals below.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IsIabAbzugsbetragManuell ? wg.IABAbzugsBetragManuell.ToString("N2") : wg.IabAbzugsbetrag.ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IabEndeBeguenstigungszeitraum.ToString());
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                {
                    // Asset number and name are shown only for non-temporary assets already
                    // acquired by the period end.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(!wg.IsTemporaeresWg && wg.Anschaffungsdatum <= endeAktZr ? wg.Nummer.ToString() : " ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(!wg.IsTemporaeresWg && wg.Anschaffungsdatum <= endeAktZr ? wg.Bezeichnung : " ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                {
                    // DateTime.MinValue marks "no date" and prints as a blank. Temporary assets
                    // never show a date, and in the planned-investment view a date after the
                    // period end is hidden too.
                    DateTime datumAnschaffung = DateTime.MinValue;

                    if (!wg.IsTemporaeresWg)
                    {
                        if (geplanteInvestitionen)
                        {
                            if (wg.Anschaffungsdatum <= endeAktZr)
                                datumAnschaffung = wg.Anschaffungsdatum;
                        }
                        else
                        {
                            datumAnschaffung = wg.Anschaffungsdatum;
                        }
                    }

                    spaltenBetraege[spalte][zCounter] = new Zellenwert(datumAnschaffung != DateTime.MinValue ? datumAnschaffung.ToString("dd.MM.yyyy") : " ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                {
                    // A null or zero cost prints as a blank rather than 0,00.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(ahk.HasValue && ahk.Value != decimal.Zero && wg.Anschaffungsdatum <= endeAktZr ? ahk.Value.ToString("N2") : " ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(hinzurechnung != decimal.Zero && wg.Anschaffungsdatum <= endeAktZr ? hinzurechnung.ToString("N2") : " ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(geminderteAhk != decimal.Zero && wg.Anschaffungsdatum <= endeAktZr ? geminderteAhk.ToString("N2") : " ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                {
                    // Only the manual reduction amount is read here, and only positive values are
                    // printed.
                    decimal minderungsbetrag = wg.IABMinderungsbetragManuell;
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(minderungsbetrag > decimal.Zero ? minderungsbetrag.ToString("N2") : " ");
                    // This total is added inside the column branch rather than in the once-per-row
                    // block below, so it only grows when the table defines this column.
                    summen.SummeMinderungsbetrag += minderungsbetrag;
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IABDatumJahr.ToString());
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                {
                    // Amount before reversal is the effective deduction minus the addition: a
                    // deduction of 4000 with an addition of 3000 prints 1,000.00 in the current
                    // culture's N2 format.
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(wg.IsIabAbzugsbetragManuell ? (wg.IABAbzugsBetragManuell - hinzurechnung).ToString("N2") : (wg.IabAbzugsbetrag - hinzurechnung).ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                {
                    // The partial reversal amount is preferred, and the full reversal amount is
                    // used only when the partial one is zero.
                    decimal betrag = wg.IABBetragTeilRGM;
                    if (betrag == decimal.Zero)
                        betrag = wg.IABBetragVollRGM;
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(betrag.ToString("N2"));
                }
                // Runs on the first column of the row only, because zCounter is in zeilen
                // afterwards; that keeps the totals from being added once per column. With no
                // columns defined, the row gets no cells, no totals and no entry in zeilen.
                if (!zeilen.Contains(zCounter))
                {
                    zeilen.Add(zCounter);
                    // Asset rows are bold only in the non-condensed layout.
                    if (!verdichtet)
                        fetteZeilen.Add(zCounter.ToString(), null);
                    summen.Summeahk += ahk.HasValue ? ahk.Value : 0;
                    summen.SummeAbzugsbetrag += wg.IsIabAbzugsbetragManuell ? wg.IABAbzugsBetragManuell : wg.IabAbzugsbetrag;
                    summen.SummeBetragVorRgm += (wg.IsIabAbzugsbetragManuell ? wg.IABAbzugsBetragManuell : wg.IabAbzugsbetrag) - hinzurechnung;
                    summen.SummeGeminderteAHK += geminderteAhk;
                    summen.SummeGeplanteAhk += wg.IABBetrag;
                    summen.SummeHinzurechnung += hinzurechnung;
                    // The reversal total picks full or partial like the column above, by whether
                    // the partial amount is zero.
                    summen.SummeBetragDerRGM += wg.IABBetragTeilRGM != decimal.Zero ? wg.IABBetragTeilRGM : wg.IABBetragVollRGM;
                }
            }
            // Every shown row is marked for underlining. Dictionary.Add throws if the same row
            // number was already marked.
            unterstrichenZeilen.Add(zCounter.ToString(), null);
        }

        /// <summary>
        /// Returns the asset's cost from its condensed tax-balance booking for the period. If no
        /// such booking or acquisition period is found, it falls back to the tax-balance
        /// acquisition booking. It returns null when the asset is acquired after the period end and
        /// bisAktuelleWj is set, or when no booking exists at all.
        /// </summary>
        private decimal? GetTatsaechlicheAHK(AfaWirtschaftsgut wirtschaftsgut, DateTime beginnAktZr, DateTime endeAktZr, bool bisAktuelleWj)
        {
            if ((bisAktuelleWj && wirtschaftsgut.Anschaffungsdatum > endeAktZr))
            {
                return null;
            }

            AfaBerichtsBuchung buchung = null;

            if(wirtschaftsgut != null)
            {
                buchung = wirtschaftsgut.GetVerdichteteBuchung(beginnAktZr, endeAktZr, BetrachtungBilanz.Steuerbilanz); // IAB cost is a tax value
            }
            
            if (buchung != null)
            {
                if (wirtschaftsgut.Anschaffungszeitraum != null)
                {
                    // The acquisition-year cost is used only for assets entered here, not carried
                    // over as old stock, and only when the period begins inside their acquisition
                    // period. All other assets use the booking's general cost.
                    if (!wirtschaftsgut.AusVorprogramm && !wirtschaftsgut.Altbestand && AfaZeitraum.IsDatuminZeitraum(wirtschaftsgut.Anschaffungszeitraum, beginnAktZr))
                    {
                        return buchung.AhkImAnschaffungsjahr;
                    }
                    else
                    {
                        return buchung.AHK;
                    }
                }
            }

            // Reached when there is no condensed booking or the asset has no acquisition period.
            if (wirtschaftsgut.AnschaffungsbuchungSb != null)
            {
                return wirtschaftsgut.AnschaffungsbuchungSb.AHK;
            }

            return null;
        }

        /// <summary>
        /// When the actual cost exceeds the planned IAB amount, the whole effective deduction
        /// counts as addition, unrounded. Otherwise the addition is the smaller of the deduction
        /// and 40 percent of the actual cost, rounded to two places. Example: cost 8000, planned
        /// 10000 and deduction 4000 give min(4000, 3200) = 3200. A missing cost counts as 0, so a
        /// positive deduction then gives 0.
        /// </summary>
        private decimal GetHinzurechnungOldIab(AfaWirtschaftsgut wg, DateTime beginnAktZr, DateTime endeAktZr, bool bisAktuelleWj)
        {
            decimal? ahk = this.GetTatsaechlicheAHK(wg, beginnAktZr, endeAktZr, bisAktuelleWj);
            decimal ahkNeu = 0; ;

            if (ahk.HasValue)
            {
                ahkNeu = ahk.Value;
            }

            if (ahkNeu > wg.IABBetrag)
            {
                return wg.IsIabAbzugsbetragManuell ? wg.IABAbzugsBetragManuell : wg.IabAbzugsbetrag;
            }
            else 
            {
                if (wg.IsIabAbzugsbetragManuell)
                {
                    // The comparison is strict, so a deduction exactly equal to 40 percent takes
                    // the second branch, which yields the same value.
                    if (wg.IABAbzugsBetragManuell < (ahkNeu / 100) * 40)
                    {
                        return Math.Round(wg.IABAbzugsBetragManuell, 2);
                    }
                    else
                    {
                        return Math.Round((ahkNeu / 100) * 40, 2);
                    }
                }
                else
                {
                    if (wg.IabAbzugsbetrag < (ahkNeu / 100) * 40)
                    {
                        return Math.Round(wg.IabAbzugsbetrag, 2);
                    }
                    else
                    {
                        return Math.Round((ahkNeu / 100) * 40, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Reduced cost is the actual cost minus the sum of AHKAbzugsbetrag over all IAB cost
        /// reductions. Example: cost 10000 with reductions 3000 and 1000 gives 6000. An empty list
        /// leaves the cost unchanged, no floor at zero is applied, and a missing cost returns 0.
        /// </summary>
        private decimal GetGeminderteAhkOldIab(AfaWirtschaftsgut wg, DateTime beginnAktZr, DateTime endeAktZr, bool bisAktuelleWj)
        {
            decimal? ahk = this.GetTatsaechlicheAHK(wg, beginnAktZr, endeAktZr, bisAktuelleWj);
            decimal ahkNeu = 0;
            decimal minderungsbetrag = 0;

            if (!ahk.HasValue)
            {
                return 0;
            }
            else
            {
                ahkNeu = ahk.Value;

                foreach (AfaBuchungEStG iabMinderung in wg.AHKMinderungenIAB)
                {
                    minderungsbetrag += iabMinderung.AHKAbzugsbetrag;
                }
                
                return (ahkNeu - minderungsbetrag);
            }
        }

        /// <summary>
        /// Adds every IAB asset of the collection into summen without any view filter, onto
        /// whatever summen already holds. Unlike AddOldAfaIab it takes the amount before reversal
        /// from BetragVorRgm directly, and it leaves the addition, reduced-cost, reversal and
        /// reduction totals untouched.
        /// </summary>
        private void GetIabOldSummen(AfaWgPositionCollection positionCollection, AfaIabSummen summen, DateTime beginnaktZr, DateTime endeAktZr,bool bisAktuelleWj)
        {
            foreach (AfaWirtschaftsgut wg in positionCollection.IabWirtschaftsgueter)
            {
                decimal? ahk;

                summen.SummeAbzugsbetrag += wg.IsIabAbzugsbetragManuell ? wg.IABAbzugsBetragManuell : wg.IabAbzugsbetrag;
                summen.SummeGeplanteAhk += wg.IABBetrag;
                summen.SummeBetragVorRgm += wg.BetragVorRgm;

                ahk = this.GetTatsaechlicheAHK(wg, beginnaktZr, endeAktZr, bisAktuelleWj);
                summen.Summeahk += ahk.HasValue ? ahk.Value : 0;
            }
        }

        /// <summary>
        /// Writes the totals one row past the given counter. zCounter is passed by value here, so
        /// the caller's counter does not move. Indexing spaltenBetraege directly assumes the column
        /// maps already exist, as AddOldAfaIab creates them, and columns without a branch get no
        /// cell in this row.
        /// </summary>
        private void AddSummenZeile(AfaWgPositionCollection positionCollection, int zCounter, Dictionary<string, object> fetteZeilen, TabelleAfaNetIabs tabellenDefinition, Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltenBetraege, List<long> zeilen, AfaIabSummen summen, DateTime beginnAktZr, DateTime endeAktZr)
        {
            zCounter++;
            foreach (SpaltenDefinition spalte in tabellenDefinition.Spalten)
            {
                if (spalte.Typ == TabelleAfaNetIabs.SpalteIabNummer)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBezeichnung)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabVorraussichtlicheAhk)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(summen.SummeGeplanteAhk.ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabGebildetInWj)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabProzente)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAbzugsbetrag)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(summen.SummeAbzugsbetrag.ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabEndeBegZeitraum)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabWgNr)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBezeichnungWg)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabDatumAnschaffung)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabAhkWg)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabHinzurechnung)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(summen.SummeHinzurechnung.ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabGeminderteAhk)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabWjJahrRgm)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabDatumBuchungRgm)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(" ");
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragVorRgm)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(summen.SummeBetragVorRgm.ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragRgm)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(summen.SummeBetragDerRGM.ToString("N2"));
                }
                else if (spalte.Typ == TabelleAfaNetIabs.SpalteIabBetragMinderung)
                {
                    spaltenBetraege[spalte][zCounter] = new Zellenwert(summen.SummeMinderungsbetrag.ToString("N2"));
                }
                if (!zeilen.Contains(zCounter))
                {
                    zeilen.Add(zCounter);
                    // The totals row is always bold, whatever the condensing setting.
                    fetteZeilen.Add(zCounter.ToString(), null);
                }
            }
        }

        /// <summary>
        /// Cached per consolidation flag, then per address, so each address is loaded once per
        /// flag. Both client kinds load the same way. An address with neither client kind caches an
        /// empty collection, which later calls then return.
        /// </summary>
        private AfaWgPositionCollection CheckLoadAfaPosCollection(Baustein baustein, BausteinAdresse bausteinAdresse, BausteinFilterAfaNet filter)
        {
            AfaWgPositionCollection col;

            if (!this.loadedAfaPosCollections[filter.LoadKonsolidiert].TryGetValue(bausteinAdresse, out col))
            {
                col = new AfaWgPositionCollection();

                if (bausteinAdresse.PgMandant != null)
                {
                    col = baustein.GetAfaCollection(bausteinAdresse, filter.LoadKonsolidiert);
                }
                else if (bausteinAdresse.VbMandant != null)
                {
                    col = baustein.GetAfaCollection(bausteinAdresse, filter.LoadKonsolidiert);
                }

                this.loadedAfaPosCollections[filter.LoadKonsolidiert].Add(bausteinAdresse, col);
            }

            return col;
        }

        /// <summary>
        /// Shares the non-consolidated slot of the same cache with CheckLoadAfaPosCollection. The
        /// key is only the address, so the tax type and assessment year of the first call decide
        /// what every later call for that address receives. Only addresses with a PgMandant load
        /// anything, and the manager is disposed by the using block.
        /// </summary>
        private AfaWgPositionCollection CheckLoadEinkommensteuerAfaPosCollection(Baustein baustein, BausteinAdresse bausteinAdresse, Steuerarten steuerart, int  veranlagungsjahr)
        {
            AfaWgPositionCollection col;

            if (!this.loadedAfaPosCollections[false].TryGetValue(bausteinAdresse, out col))
            {
                col = new AfaWgPositionCollection();

                if (bausteinAdresse.PgMandant != null)
                {
                    using (AfaPositionenManager afaPosMan = new AfaPositionenManager(baustein.GetManagerPool()))
                    {
                        col = afaPosMan.GetEinkommensteuerPositionen(bausteinAdresse.PgMandant.Id, steuerart, veranlagungsjahr);
                    }
                }

                this.loadedAfaPosCollections[false].Add(bausteinAdresse, col);
            }

            return col;
        }

        /// <summary>
        /// Looks up cached values by the dates of the period, with time of day dropped, by scanning
        /// all cached keys. Address and position collection are not part of the key. A VbMandant is
        /// preferred over a PgMandant, and if neither is set, null is cached for that period.
        /// </summary>
        private AfaIabWerte CheckLoadIabWerte(Baustein baustein, BausteinAdresse bausteinAdresse, DateTime beginn, DateTime ende, AfaWgPositionCollection posCollection)
        {
            AfaIabWerte col;

            foreach (KeyValuePair<DateTime, DateTime> dates in this.loadedIabWerte.Keys)
            {
                if (beginn.Date == dates.Key && ende.Date == dates.Value)
                    return this.loadedIabWerte[dates];
            }

            col = null;

            if (bausteinAdresse.VbMandant != null)
            {
                col = AfaIabWerteManager.GetIabWerte(baustein.GetManagerPool(), beginn, ende, bausteinAdresse.VbMandant, posCollection);
            }
            else if (bausteinAdresse.PgMandant != null)
            {
                col = AfaIabWerteManager.GetIabWerte(baustein.GetManagerPool(), beginn, ende, bausteinAdresse.PgMandant, posCollection);
            }

            this.loadedIabWerte.Add(new KeyValuePair<DateTime, DateTime>(beginn.Date, ende.Date), col);
            return col;
        }

        /// <summary>
        /// With condensing of low-value assets or their pool switched on, the asset's account leads
        /// to its position, by SachkontoId when it is positive and by account number otherwise. A
        /// position of the matching type returns the condensed position booking instead of the
        /// asset's own.
        /// </summary>
        private AfaBerichtsBuchung CheckLoadWgAfaBerichtsBuchung(DateTime beginn, DateTime ende, AfaWirtschaftsgut wg, BetrachtungBilanz betrachtungBilanz, BausteinFilterAfaNet filter, AfaWgPositionCollection positionen)
        {
            Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung> col;
            AfaBerichtsBuchung buchung;
            AfaBerichtsBuchungKey key;
            if (filter != null)
            {
                if (filter.VerdichteGwg || filter.VerdichteGwgPool)
                {
                    AfaWgKonto konto = positionen.FindWirtschaftsgutKonto(wg.Id);
                    AfaWgPosition pos = null;
                    if (konto.SachkontoId > 0)
                        pos = positionen.FindPositionPerSachkontoId(konto.SachkontoId);
                    else
                        pos = positionen.FindPosition((long)konto.Kontonummer);

                    if (pos != null)
                    {
                        if (filter.VerdichteGwgPool && pos.PositionsTyp == AfaPositionsTyp.GWGPool)
                        {
                         
                            return CheckLoadVerdichtetePosAfaBerichtsBuchung(beginn, ende, pos, betrachtungBilanz, filter.TypMonatlicheAuswertung);
                        }
                        else if (filter.VerdichteGwg && pos.PositionsTyp == AfaPositionsTyp.GWG)
                        {
                          
                            return CheckLoadVerdichtetePosAfaBerichtsBuchung(beginn, ende, pos, betrachtungBilanz, filter.TypMonatlicheAuswertung);
                        }
                    }
                }
            }

            // Per-asset cache: the asset maps to a dictionary of bookings, which is created empty
            // on the asset's first request.
            if (!this.loadedWgAfaBerichtsBuchungen.TryGetValue(wg, out col))
            {
                col = new Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung>();
                this.loadedWgAfaBerichtsBuchungen.Add(wg, col);
            }
            // The key holds the period, the balance view and whether the monthly linear share is
            // requested. Any other monthly mode, as well as a call without filter, shares the same
            // key for a period and view, so the first booking stored under it is returned
            // afterwards.
            key = new AfaBerichtsBuchungKey(beginn, ende, betrachtungBilanz, filter != null && filter.TypMonatlicheAuswertung == AuswertungMonatlichEnum.MitMonatlicherAnteilLinear);

            if (!col.TryGetValue(key, out buchung))
            {
                // Without a filter, the three-argument overload is called; with one, the filter's
                // monthly evaluation mode is passed on.
                buchung = filter != null ? wg.GetVerdichteteBuchung(beginn, ende, betrachtungBilanz, true,filter.TypMonatlicheAuswertung) : wg.GetVerdichteteBuchung(beginn, ende, betrachtungBilanz);
                col.Add(key, buchung);
            }

            return buchung;
        }
    }
}
