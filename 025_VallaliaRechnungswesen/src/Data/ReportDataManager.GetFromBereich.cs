/*
 * Resolves range expressions such as "1000-1999;2400" into sets of accounts, AfA asset-group
 * accounts, tax keys and cost centres. It also evaluates spreadsheet formulas through a private
 * SpreadsheetGear workbook and measures text in millimetres to cut or size report cells. The range
 * methods share one parser pattern: split on ';', trim, then split each entry on '-'. One part
 * means a single number; two numeric parts mean an inclusive range, where an upper bound of 0
 * leaves the range open. Master data reaches them through the CheckLoad methods, which cache each
 * mandant's data in dictionaries on the instance so later calls reuse it. The text methods all go
 * through GetLetterSize, which caches each measured character per font, so CheckCuttingText,
 * GetTextHeight and GetTextWidth sum cached per-letter widths instead of measuring whole strings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Vallalia.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.C1Zip;
using Vallalia.Common;
using Vallalia.Competence;
using Vallalia.Connector.Service;
using Vallalia.Korrespondenz;
using Vallalia.Korrespondenz.Bausteine;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Data;
using SpreadsheetGear;
using SpreadsheetGear.Formulas;
using DrariRia;

namespace Vallalia.Rechnungswesen.Data
{
    /// <summary>
    /// Verwaltet die Auswertungsdaten. Lädt sie aus der Datenbank und erzeugt auf Basis der Vorlage eine Auswertungstabelle.
    /// </summary>
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        /// <summary>
        /// Holt den Wert der Formel.
        /// </summary>        
        /// <param name="formel">Die Formel</param>
        /// <param name="valueDisplay">Holt den anzeigewert der Formel.</param>
        /// <param name="valueOriginal">Holt den Rohwert der Formel.</param>
        /// <returns></returns>
        protected bool GetFormulaValue(string formel, out string valueDisplay, out object valueOriginal)
        {
            // Rejects a null or empty formula before touching the workbook; every other failure
            // below is reported by returning false with both out values null, not by throwing.
            if (string.IsNullOrEmpty(formel))
            {
                throw new ArgumentException("Keine Formel angegeben.", nameof(formel));
            }

            // The workbook is created on first use and kept in a field, so all calls share it.
            // Background and automatic calculation are turned off so that values are computed only
            // by the explicit Calculate call below.
            if (this.workbook == null)
            {
                this.workbook = Factory.GetWorkbook(CultureInfo.CurrentCulture);
                this.workbook.WorkbookSet.BackgroundCalculation = false;
                this.workbook.WorkbookSet.Calculation = Calculation.Manual;
            }
            // Only cell A1 of the first sheet is used as scratch space; each call overwrites the
            // formula left there by the previous call.
            IRange cell = this.workbook.Worksheets[0].Cells[0, 0];
            // Clearing the value first means nothing from the earlier formula is left in the
            // scratch cell if the new formula cannot be assigned.
            cell.Value = null;
            try
            {
                // A leading '=' is added only when missing: "1+2" becomes "=1+2", while "=1+2" is
                // kept as is.
                cell.Formula = (formel.StartsWith("=") ? string.Empty : "=") + formel;

                // Recalculates the whole workbook set; with manual calculation this call is what
                // fills cell.Value.
                this.workbook.WorkbookSet.Calculate();
                object value = cell.Value;
                // Spreadsheet errors such as a division by zero come back as a ValueError value,
                // not as an exception. They are traced in upper case together with the formula and
                // count as failure.
                if (cell.Value is SpreadsheetGear.ValueError)
                {
                    Trace.TraceInformation("Formelfehler: " + ((SpreadsheetGear.ValueError)cell.Value).ToString().ToUpper() + " (Formel: " + formel + ")");
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                // Numeric results arrive as double and are returned as a decimal plus a text
                // formatted with toStringFormatN2. A double outside the decimal range makes
                // Convert.ToDecimal throw, which the catch below turns into false.
                if (cell.Value is double)
                {
                    decimal originalValue = Convert.ToDecimal(cell.Value);
                    valueDisplay = originalValue.ToString(toStringFormatN2);
                    valueOriginal = originalValue;
                    return true;
                }
                else if (cell.Value is string)
                {
                    // Text results are returned unchanged as both the display value and the raw
                    // value.
                    valueDisplay = (string) cell.Value;
                    valueOriginal = valueDisplay;
                    return true;
                }
                else if (cell.Value != null)
                {
                    // Any other non-null type, for example a bool result, is only traced and then
                    // falls through to the failure return below.
                    Trace.TraceInformation("Formel Wert: " + cell.Value + " (" + cell.Value.GetType().Name + ") unbekannt." + " (Formel: " + formel + ")");
                }

                // A null result is not traced and also yields false.
                valueDisplay = null;
                valueOriginal = null;
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions from assigning the formula, calculating or converting are traced with
                // their message and the formula and never leave the method.
                Trace.TraceInformation("Formel Exception: " + ex.Message + " (Formel: " + formel + ")");
                valueDisplay = null;
                valueOriginal = null;
                return false;
            }
        }

        /// <summary>
        /// Läd die entsprechenden Konten, Debitoren oder Kreditoren aufgrund der ReportTable und des Kontentyps und sortiert diese.
        /// </summary>
        /// <param name="tableList"></param>
        /// <param name="kontentyp"></param>
        /// <returns></returns>
        protected List<IKontoSimple> LoadKontenSorted(ReportTableList tableList, KontenTypen kontentyp)
        {
            // Returns Debitoren or Kreditoren sorted by their display number, or Sachkonten sorted
            // by account class and then by number. Any other KontenTypen value yields an empty
            // list.
            if (tableList == null)
            {
                throw new ArgumentNullException(nameof(tableList));
            }

            List<IKontoSimple> lRet = new List<IKontoSimple>();

            if (kontentyp == KontenTypen.Debitor || kontentyp == KontenTypen.Kreditor)
            {
                // Nicht Konten Typ
                if (kontentyp ==KontenTypen.Debitor)
                {
                    // Debitoren come from the per-mandant cache filled by CheckLoadDebitoren; the
                    // Stichtag only matters if this is the first load for the mandant.
                    foreach (PersonenkontoSimple konto in CheckLoadDebitoren(tableList.Mandant.Id, tableList.Stichtag))
                    {
                        lRet.Add(konto);
                    }
                }
                else
                {
                    // Kreditoren come from CheckLoadKreditoren in the same way as the Debitoren
                    // above.
                    foreach (PersonenkontoSimple konto in CheckLoadKreditoren(tableList.Mandant.Id, tableList.Stichtag))
                    {
                        lRet.Add(konto);
                    }
                }

                // Sort keys are built once per account and memoised here, because List.Sort calls
                // the comparison many times for the same element.
                Dictionary<IKontoSimple, IComparable> sortValues = new Dictionary<IKontoSimple, IComparable>();
                lRet.Sort(delegate(IKontoSimple x, IKontoSimple y)
                {
                    IComparable valx;
                    if (!sortValues.TryGetValue(x, out valx))
                    {
                        // The key is a TextNumberComparable built from DisplayNummer, or from
                        // Kontonummer for a SachkontoSimple element.
                        valx = new TextNumberComparable(x is SachkontoSimple ? ((SachkontoSimple) x).Kontonummer : x.DisplayNummer, true);
                        sortValues.Add(x, valx);
                    }

                    IComparable valy;
                    if (!sortValues.TryGetValue(y, out valy))
                    {
                        valy = new TextNumberComparable(y is SachkontoSimple ? ((SachkontoSimple)y).Kontonummer : y.DisplayNummer, true);
                        sortValues.Add(y, valy);
                    }

                    return valx.CompareTo(valy);
                });
            }
            else if (kontentyp == KontenTypen.Sachkonto)
            {
                // Two memo dictionaries keep the account class and the number key per Sachkonto,
                // so GetKontoKontenklasse and GetKontoNr each run at most once per account during
                // the sort.
                Dictionary<Sachkonto, long> checkedKlasse = new Dictionary<Sachkonto, long>();
                Dictionary<Sachkonto, IComparable> sortValues = new Dictionary<Sachkonto, IComparable>();
                // Copied into a new list so that sorting does not reorder the cached Sachkonten
                // collection.
                List<Sachkonto> konten = new List<Sachkonto>(CheckLoadSachkonten(tableList.Mandant.Id, tableList.Stichtag));
                konten.Sort(delegate(Sachkonto x, Sachkonto y)
                {
                    long klassex;
                    if (!checkedKlasse.TryGetValue(x, out klassex))
                    {
                        klassex = GetKontoKontenklasse(tableList, x);
                        checkedKlasse.Add(x, klassex);
                    }

                    long klassey;
                    if (!checkedKlasse.TryGetValue(y, out klassey))
                    {
                        klassey = GetKontoKontenklasse(tableList, y);
                        checkedKlasse.Add(y, klassey);
                    }

                    // Accounts whose class is not -1 are ordered by class first; for example,
                    // class 2 sorts before class 4 regardless of the account numbers.
                    if (klassex != -1 && klassey != -1)
                    {
                        int c = klassex.CompareTo(klassey);
                        if (c != 0)
                        {
                            return c;
                        }
                    }
                    else
                    {
                        // If exactly one side has -1, the account with a real class comes first:
                        // klassex 3 and klassey -1 returns -1. When both are -1, or both classes
                        // are equal, the comparison falls through to the number key.
                        if (klassex != -1)
                        {
                            return -1;
                        }
                        else if (klassey != -1)
                        {
                            return 1;
                        }
                    }

                    IComparable valx;
                    if (!sortValues.TryGetValue(x, out valx))
                    {
                        // The number from GetKontoNr(..., true) is wrapped in a
                        // TextNumberComparable whose second argument is true only when the fiscal
                        // year's chart of accounts is of type SKR03.
                        valx = new TextNumberComparable(GetKontoNr(tableList, x, true), tableList.Wirtschaftsjahr.Kontenplan != null && tableList.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.SKR03);
                        sortValues.Add(x, valx);
                    }

                    IComparable valy;
                    if (!sortValues.TryGetValue(y, out valy))
                    {
                        valy = new TextNumberComparable(GetKontoNr(tableList, y, true), tableList.Wirtschaftsjahr.Kontenplan != null && tableList.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.SKR03);
                        sortValues.Add(y, valy);
                    }

                    return valx.CompareTo(valy);
                });

                // The sorted Sachkonten are converted to SachkontoSimple objects for the fiscal
                // year's chart number, or for 0 when there is no fiscal year or no chart. lRet
                // keeps the sorted order.
                foreach (Sachkonto konto in konten)
                {
                    lRet.Add(SachkontoSimple.CreateSimple(konto, (tableList.Wirtschaftsjahr?.Kontenplan?.Nummer) ?? 0));
                }
            }          

            return lRet;
        }

         /// <summary>
        /// Lädt Konten aufgrund der einstellungen vom von Bis der jeweiligen Kontenbereiche aus dem mitgelieferten Konto.
        /// </summary>
        /// <param name="tableList"></param>
        /// <param name="kontentypen"></param>
        /// <param name="kontenbereich"></param>
        /// <returns></returns>
        protected Dictionary<long, IKontoSimple> GetFromBereichKonten(ReportTableList tableList, IEnumerable<KontenTypen> kontentypen, string kontenbereich)
        {
            // Builds a lookup of every candidate account by its number text, applies the
            // ';'-separated range expression to it and returns the chosen accounts keyed by id.
            if (tableList == null)
            {
                throw new ArgumentNullException(nameof(tableList));
            }

            if (kontentypen == null)
            {
                throw new ArgumentNullException(nameof(kontentypen));
            }

            if (string.IsNullOrEmpty(kontenbereich))
            {
                throw new ArgumentException("Keinen Kontenbreich angegeben.", nameof(kontenbereich));
            }

            // An empty kontentypen sequence selects all three kinds: Sachkonten, Debitoren and
            // Kreditoren.
            List<KontenTypen> konttypen = new List<KontenTypen>(kontentypen);
            Dictionary<long, IKontoSimple> konten = new Dictionary<long, IKontoSimple>();
            // Maps number text to account id. Kinds are added in the order Sachkonto, Debitor,
            // Kreditor, and the first account with a given number wins, so a Debitor whose number
            // equals a Sachkonto number cannot be selected here.
            Dictionary<string, long> kontenNummer = new Dictionary<string, long>();

            if (konttypen.Count == 0 || konttypen.Contains(KontenTypen.Sachkonto))
            {
                // Sachkonten are included only when the fiscal year has a chart of accounts,
                // because their number is read per chart number. Accounts with no number in that
                // chart are left out.
                if (tableList.Wirtschaftsjahr.Kontenplan != null)
                {
                    foreach (Sachkonto konto in CheckLoadSachkonten(tableList.Mandant.Id, tableList.Stichtag))
                    {
                        string nr = konto.GetKontonummer(tableList.Wirtschaftsjahr.Kontenplan.Nummer);
                        if (!string.IsNullOrEmpty(nr) && !kontenNummer.ContainsKey(nr))
                        {
                            kontenNummer.Add(nr, konto.Id);
                            konten.Add(konto.Id, SachkontoSimple.CreateSimple(konto, tableList.Wirtschaftsjahr.Kontenplan.Nummer));
                        }
                    }
                }
            }

            if (konttypen.Count == 0 || konttypen.Contains(KontenTypen.Debitor))
            {
                // Debitoren and Kreditoren without a Nummer are skipped, as are numbers already
                // taken by an earlier account.
                foreach (PersonenkontoSimple konto in CheckLoadDebitoren(tableList.Mandant.Id, tableList.Stichtag))
                {
                    if (!string.IsNullOrEmpty(konto.Nummer) && !kontenNummer.ContainsKey(konto.Nummer))
                    {
                        kontenNummer.Add(konto.Nummer, konto.Id);
                        konten.Add(konto.Id, konto);
                    }
                }
            }

            if (konttypen.Count == 0 || konttypen.Contains(KontenTypen.Kreditor))
            {
                foreach (PersonenkontoSimple konto in CheckLoadKreditoren(tableList.Mandant.Id, tableList.Stichtag))
                {
                    if (!string.IsNullOrEmpty(konto.Nummer ) && !kontenNummer.ContainsKey(konto.Nummer))
                    {
                        kontenNummer.Add(konto.Nummer, konto.Id);
                        konten.Add(konto.Id, konto);
                    }
                }
            }            

            Dictionary<long, IKontoSimple> sel = new Dictionary<long, IKontoSimple>();            
            // Entries are separated by ';'. Empty entries are dropped by the split, and
            // whitespace-only entries by the check below.
            foreach (string sk in kontenbereich.Split(new string[] {";"}, StringSplitOptions.RemoveEmptyEntries))
            {
                string t = sk.Trim();
                if (string.IsNullOrEmpty(t))
                {
                    continue;
                }

                // einzelnes Interval, Datum von Bis oder einzelnes Konto
                string[] iv = t.Split(new string[] { "-" }, StringSplitOptions.None);
                // Any entry that does not split into exactly two parts is treated as a single
                // account number. With several dashes, as in "100-200-300", only the text before
                // the first dash, "100", is used.
                if (iv.Length != 2)
                {
                    if (iv.Length == 0)
                    {
                        continue;       // kann eigentlich nicht auftreten, da ; und leere Strings entfernt werden
                    }

                    // einzelne Nr
                    long kontonr;
                    // Single numbers must match the stored number text exactly after trimming, so
                    // "0100" does not find an account numbered "100". Non-numeric account numbers
                    // can only be picked this way.
                    if (kontenNummer.TryGetValue(iv[0].Trim(), out kontonr) && !sel.ContainsKey(kontonr))
                    {
                        sel.Add(kontonr, konten[kontonr]);
                    }
                    continue;
                }

                long vi;
                // Both bounds must parse as long, otherwise the whole entry is ignored. "4000-"
                // therefore selects nothing, and a leading minus as in "-5" gives an empty first
                // part and is skipped as well.
                if (!long.TryParse(iv[0].Trim(), out vi))
                {
                    continue;
                }
                long bi;
                if (!long.TryParse(iv[1].Trim(), out bi))
                {
                    continue;
                }

                // Ranges compare numerically and include both bounds: "4000-4999" picks 4000, 4500
                // and 4999 but not 5000. Accounts whose number text is not a valid long are never
                // matched by a range.
                foreach (string kontoNummer in kontenNummer.Keys)
                {
                    long nrLong;
                    if (!long.TryParse(kontoNummer, out nrLong))
                    {
                        continue;
                    }
                    if (nrLong < vi)
                    {
                        continue;
                    }

                    // keine bis nummer dann nicht prüfen oder wenn bis Nr < prpüfen
                    if (bi != 0 && nrLong > bi)
                    {
                        continue;
                    }                    

                    long kontonr = kontenNummer[kontoNummer];
                    // An account reached by several entries or by overlapping ranges is added only
                    // once.
                    if (!sel.ContainsKey(kontonr))
                    {
                        sel.Add(kontonr, konten[kontonr]);
                    }
                }
            } 

            return sel;
        }

        /// <summary>
        /// Lädt Konten aufgrund der einstellungen vom von Bis der jeweiligen Kontenbereiche aus dem mitgelieferten Konto.
        /// </summary>
        /// <param name="sachkontenMandant"></param>
        /// <param name="posCollection"></param>
        /// <param name="kontenbereich"></param>
        /// <param name="useVerdichtungskonto"></param>
        /// <param name="planNr"></param>
        /// <returns></returns>
        protected List<AfaWgKonto> GetFromBereichKonten(Sachkonten sachkontenMandant, AfaWgPositionCollection posCollection, string kontenbereich, bool useVerdichtungskonto, long planNr)
        {
            // Selects AfaWgKonto entries of posCollection by a range expression and returns them
            // as a list without repeats. Optionally it also selects them through the condensing
            // accounts (Verdichtungskonten) among the mandant's Sachkonten for chart planNr.
            if (sachkontenMandant == null)
            {
                throw new ArgumentNullException(nameof(sachkontenMandant));
            }

            if (posCollection == null)
            {
                throw new ArgumentNullException(nameof(posCollection));
            }

            if (string.IsNullOrEmpty(kontenbereich))
            {
                throw new ArgumentException("Keinen Kontenbreich angegeben.", nameof(kontenbereich));
            }

            // Maps each account number to the first AfaWgKonto with that number; further entries
            // sharing the number are reached through checkAdd.
            Dictionary<string, AfaWgKonto> kontenNummer = new Dictionary<string, AfaWgKonto>();
            foreach (AfaWgKonto konto in posCollection.Konten)
            {
                if (!string.IsNullOrEmpty(konto.KontoNummer) && !kontenNummer.ContainsKey(konto.KontoNummer))
                {
                    kontenNummer.Add(konto.KontoNummer, konto);
                }
            }

            List<AfaWgKonto> lRet = new List<AfaWgKonto>();
            // Caches, per account number, the other AfaWgKonto entries with that same number, so
            // posCollection.Konten is scanned only once per number.
            Dictionary<string, List<AfaWgKonto>> dictCacheCheck = new Dictionary<string, List<AfaWgKonto>>();
            // Resolves one single-number entry, and a direct match is added. Otherwise, when
            // condensing is enabled, the number is looked up as a Sachkonto in chart planNr. Every
            // Sachkonto whose current condensing account is that account then contributes its
            // AfaWgKonto by number, as does any account pointing to its archive account when
            // ArchivKontoId is above 0.
            void CheckAddVerd(string kontoNummer)
            {
                AfaWgKonto konto;
                if (kontenNummer.TryGetValue(kontoNummer, out konto))
                {
                    checkAdd(konto);
                }
                else if (useVerdichtungskonto)      // Wenn Verdichtungskonto selbst nicht baugleich zugeordnet dann über das Verdichtungskonto zuordnen:
                {
                    Sachkonto verd = sachkontenMandant.FindKontoByPlan(planNr, kontoNummer);
                    if (verd != null)
                    {
                        foreach (Sachkonto kontoVerd in sachkontenMandant.Where(x => x.CurrentDaten.VerdichtungskontoId == verd.Id || verd.ArchivKontoId > 0 && x.CurrentDaten.VerdichtungskontoId == verd.ArchivKontoId))
                        {
                            if (kontenNummer.TryGetValue(kontoVerd.GetKontonummer(planNr), out konto))
                            {
                                checkAdd(konto);
                            }
                        }
                    }
                }
            }
            // Adds an account together with all other AfaWgKonto entries that have the same
            // KontoNummer. An account already in lRet returns at once, which also prevents repeats
            // across entries.
            void checkAdd(AfaWgKonto konto)
            {
                if (lRet.Contains(konto))
                {
                    return;
                }

                string kontoNummer = konto.KontoNummer;
                List<AfaWgKonto> cacheCheck;
                if (!dictCacheCheck.TryGetValue(kontoNummer, out cacheCheck))
                {
                    cacheCheck = new List<AfaWgKonto>();
                    dictCacheCheck.Add(kontoNummer, cacheCheck);

                    foreach (AfaWgKonto konto2 in posCollection.Konten)
                    {
                        // Reference equality excludes the account itself, so only different
                        // entries with the identical number text are collected.
                        if (konto2 == konto || konto2.KontoNummer != kontoNummer)
                        {
                            continue;
                        }
                        cacheCheck.Add(konto2);
                    }
                }

                lRet.Add(konto);
                // The entries sharing the number are placed directly after the account in lRet,
                // each at most once.
                foreach (AfaWgKonto konto2 in cacheCheck)
                {
                    if (konto2 == konto || lRet.Contains(konto2))
                    {
                        continue;
                    }
                    lRet.Add(konto2);
                }
            }

            foreach (string sk in kontenbereich.Split(new string[] {";"}, StringSplitOptions.RemoveEmptyEntries))
            {
                string t = sk.Trim();
                if (string.IsNullOrEmpty(t))
                {
                    continue;
                }

                // einzelnes Interval, Datum von Bis oder einzelnes Konto
                string[] iv = t.Split(new string[] { "-" }, StringSplitOptions.None);
                // As in the other range parsers, one part or more than two parts means a single
                // number. Here that number is resolved through CheckAddVerd, including its
                // condensing fallback.
                if (iv.Length != 2)
                {
                    if (iv.Length == 0)
                    {
                        continue;       // kann eigentlich nicht auftreten, da ; und leere Strings entfernt werden
                    }

                    // einzelne Nr
                    CheckAddVerd(iv[0].Trim());

                    continue;
                }

                long von;
                // An unparsable bound drops the whole entry, including the condensing step below.
                if (!long.TryParse(iv[0].Trim(), out von))
                {
                    continue;
                }
                long bis;
                if (!long.TryParse(iv[1].Trim(), out bis))
                {
                    continue;
                }

                // Direct range matches use the numeric value of each distinct number. An upper
                // bound of 0 leaves the range open, so "4000-0" takes every numeric number from
                // 4000 upward.
                foreach (string konto in kontenNummer.Keys)
                {
                    long nrLong;
                    if (!long.TryParse(konto, out nrLong))
                    {
                        continue;
                    }
                    if (nrLong < von)
                    {
                        continue;
                    }

                    // keine bis nummer dann nicht prüfen oder wenn bis Nr < prpüfen
                    if (bis != 0 && nrLong > bis)
                    {
                        continue;
                    }

                    AfaWgKonto konto2 = kontenNummer[konto];
                    checkAdd(konto2);
                }

                // Verdichtungskonten
                if (useVerdichtungskonto)
                {
                    // In the range case the condensing step runs even when direct matches were
                    // found. Each condensing Sachkonto whose planNr number lies in the range adds
                    // the AfaWgKonto entries of the accounts condensed into it. Example: for
                    // "4000-4999", if 4900 condenses 4910 and 4920, the entries numbered 4910 and
                    // 4920 are added even when no entry is numbered 4900.
                    foreach (Sachkonto verd in sachkontenMandant.Where(x => sachkontenMandant.Any(y => y.CurrentDaten != null && y.CurrentDaten.VerdichtungskontoId == x.Id) /* a condensing account: others name it as theirs */ && long.TryParse(x.GetKontonummer(planNr), out long verdNr) && verdNr >= von && (bis == 0 || verdNr <= bis)))
                    {
                        // Accounts that point to the archive account of the condensing account
                        // count as well, but only when ArchivKontoId is greater than 0.
                        foreach (Sachkonto kontoVerd in sachkontenMandant.Where(x => x.CurrentDaten.VerdichtungskontoId == verd.Id || verd.ArchivKontoId > 0 && x.CurrentDaten.VerdichtungskontoId == verd.ArchivKontoId))
                        {
                            AfaWgKonto konto;
                            if (kontenNummer.TryGetValue(kontoVerd.GetKontonummer(planNr), out konto))
                            {
                                checkAdd(konto);
                            }
                        }
                    }
                }
            } 

            // The list keeps insertion order, that is, the order in which entries and matches were
            // processed.
            return lRet;
        }

        /// <summary>
        /// Lädt Steuerschlüssel aufgrund der einstellungen vom von Bis der jeweiligen Steuerschlüsselbereiche aus dem mitgelieferten Steuerschlüssel.
        /// </summary>
        /// <param name="tableList"></param>
        /// <param name="steuerschluesselbereich"></param>
        /// <returns></returns>
        protected Dictionary<long, Steuerschluessel> GetFromBereichSteuerschluessel(ReportTableList tableList, string steuerschluesselbereich)
        {
            // tableList is only checked for null. The tax keys come from
            // CheckLoadSteuerschluessel, which takes no mandant, and are selected by their Nummer.
            if (tableList == null)
            {
                throw new ArgumentNullException(nameof(tableList));
            }

            if (string.IsNullOrEmpty(steuerschluesselbereich))
            {
                throw new ArgumentException("Keinen Steuerschlüsselbereich angegeben.", nameof(steuerschluesselbereich));
            }

            Dictionary<long, Steuerschluessel> stsquessel = CheckLoadSteuerschluessel();
            Dictionary<long, Steuerschluessel> sel = new Dictionary<long, Steuerschluessel>();
            foreach (string sk in steuerschluesselbereich.Split(new string[] {";"}, StringSplitOptions.RemoveEmptyEntries))
            {
                string t = sk.Trim();
                if (string.IsNullOrEmpty(t))
                {
                    continue;
                }

                // einzelnes Interval oder von Bis Intervalle
                string[] iv = t.Split(new string[] { "-" }, StringSplitOptions.None);
                if (iv.Length != 2)
                {
                    if (iv.Length == 0)
                    {
                        continue;       // kann eigentlich nicht auftreten, da ; und leere Strings entfernt werden
                    }

                    // einzelne Nr
                    long nr;
                    // A single entry must be numeric and adds every tax key with that Nummer, so
                    // several keys sharing one number are all selected.
                    if (!long.TryParse(iv[0].Trim(), out nr))
                    {
                        continue;
                    }

                    foreach (Steuerschluessel stskl in stsquessel.Values)
                    {
                        if (stskl.Nummer != nr)
                        {
                            continue;
                        }

                        if (!sel.ContainsKey(stskl.Id))
                        {
                            sel.Add(stskl.Id, stskl);
                        }
                    }

                    continue;
                }

                long vi;
                if (!long.TryParse(iv[0].Trim(), out vi))
                {
                    continue;
                }
                long bi;
                if (!long.TryParse(iv[1].Trim(), out bi))
                {
                    continue;
                }

                // Ranges include both ends; bi of 0 means no upper limit, so "5-0" takes all keys
                // numbered 5 or higher.
                foreach (Steuerschluessel stskl in stsquessel.Values)
                {                    
                    if (stskl.Nummer < vi)
                    {
                        continue;
                    }

                    // keine bis nummer dann nicht prüfen oder wenn bis Nr < prpüfen
                    if (bi != 0 && stskl.Nummer > bi)
                    {
                        continue;
                    }

                    // Keys are identified by Id, so overlapping entries add each key only once.
                    if (!sel.ContainsKey(stskl.Id))
                    {
                        sel.Add(stskl.Id, stskl);
                    }
                }
            }

            return sel;
        }

        /// <summary>
        /// Lädt Kostenstelle aufgrund der einstellungen vom von Bis der jeweiligen Kostenstelle aus dem mitgelieferten Kostenstelle.
        /// </summary>
        /// <param name="tableList"></param>
        /// <param name="kostenstellenbereich"></param>
        /// <returns></returns>
        protected Dictionary<long, Kostenstelle> GetFromBereichKostenstelle(ReportTableList tableList, string kostenstellenbereich)
        {
            // Uses the same parsing as GetFromBereichSteuerschluessel, applied to the mandant's
            // cost centres from CheckLoadKostenstellen.
            if (tableList == null)
            {
                throw new ArgumentNullException(nameof(tableList));
            }

            if (string.IsNullOrEmpty(kostenstellenbereich))
            {
                throw new ArgumentException("Keinen Kostenstellenbereich angegeben.", nameof(kostenstellenbereich));
            }

            Dictionary<long, Kostenstelle> solmerex = CheckLoadKostenstellen(tableList.Mandant.Id);
            Dictionary<long, Kostenstelle> sel = new Dictionary<long, Kostenstelle>();
            foreach (string sk in kostenstellenbereich.Split(new string[] {";"}, StringSplitOptions.RemoveEmptyEntries))
            {
                string t = sk.Trim();
                if (string.IsNullOrEmpty(t))
                {
                    continue;
                }

                // einzelnes Interval oder von Bis Intervalle
                string[] iv = t.Split(new string[] { "-" }, StringSplitOptions.None);
                if (iv.Length != 2)
                {
                    if (iv.Length == 0)
                    {
                        continue;       // kann eigentlich nicht auftreten, da ; und leere Strings entfernt werden
                    }

                    // einzelne Nr
                    long nr;
                    if (!long.TryParse(iv[0].Trim(), out nr))
                    {
                        continue;
                    }

                    // Unlike the tax-key variant, a single number adds at most one cost centre.
                    // The loop stops at the first entry with that Nummer in the dictionary's
                    // enumeration, whether or not it was already selected.
                    foreach (Kostenstelle kstelle in solmerex.Values)
                    {
                        if (kstelle.Nummer != nr)
                        {
                            continue;
                        }

                        if (sel.ContainsKey(kstelle.Id))
                        {
                            break;
                        }

                        sel.Add(kstelle.Id, kstelle);
                        break;
                    }

                    continue;
                }

                long vi;
                if (!long.TryParse(iv[0].Trim(), out vi))
                {
                    continue;
                }
                long bi;
                if (!long.TryParse(iv[1].Trim(), out bi))
                {
                    continue;
                }

                // Ranges add every cost centre within the bounds, including several that share one
                // Nummer; bi of 0 leaves the upper end open.
                foreach (Kostenstelle kstelle in solmerex.Values)
                {                    
                    if (kstelle.Nummer < vi)
                    {
                        continue;
                    }

                    // keine bis nummer dann nicht prüfen oder wenn bis Nr < prpüfen
                    if (bi != 0 && kstelle.Nummer > bi)
                    {
                        continue;
                    }

                    if (!sel.ContainsKey(kstelle.Id))
                    {
                        sel.Add(kstelle.Id, kstelle);
                    }
                }
            }

            return sel;
        }

        /// <summary>
        /// Lädt Kostenstelle aufgrund der einstellungen vom von Bis der jeweiligen Kostenträger aus mitgelieferten Kostenträger.
        /// </summary>
        /// <param name="kostentraegerbereich"></param>
        /// <returns></returns>
        protected Dictionary<long, Kostenstelle> GetFromBereichKostentraeger(long mandantId, string kostentraegerbereich)
        {
            // Takes the mandant id directly instead of a ReportTableList and reads its entries
            // from CheckLoadKostentraeger. The parsing and selection rules match
            // GetFromBereichKostenstelle.
            if (string.IsNullOrEmpty(kostentraegerbereich))
            {
                throw new ArgumentException("Keinen Kostenstellenbereich angegeben.", nameof(kostentraegerbereich));
            }

            Dictionary<long, Kostenstelle> solmerex = this.CheckLoadKostentraeger(mandantId);
            Dictionary<long, Kostenstelle> sel = new Dictionary<long, Kostenstelle>();
            foreach (string sk in kostentraegerbereich.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string t = sk.Trim();
                if (string.IsNullOrEmpty(t))
                {
                    continue;
                }

                // einzelnes Interval oder von Bis Intervalle
                string[] iv = t.Split(new string[] { "-" }, StringSplitOptions.None);
                if (iv.Length != 2)
                {
                    if (iv.Length == 0)
                    {
                        continue;       // kann eigentlich nicht auftreten, da ; und leere Strings entfernt werden
                    }

                    // einzelne Nr
                    long nr;
                    if (!long.TryParse(iv[0].Trim(), out nr))
                    {
                        continue;
                    }

                    // A single number again adds only the first matching entry.
                    foreach (Kostenstelle kstelle in solmerex.Values)
                    {
                        if (kstelle.Nummer != nr)
                        {
                            continue;
                        }

                        if (sel.ContainsKey(kstelle.Id))
                        {
                            break;
                        }

                        sel.Add(kstelle.Id, kstelle);
                        break;
                    }

                    continue;
                }

                long vi;
                if (!long.TryParse(iv[0].Trim(), out vi))
                {
                    continue;
                }
                long bi;
                if (!long.TryParse(iv[1].Trim(), out bi))
                {
                    continue;
                }

                // Ranges add every entry whose Nummer lies within the inclusive bounds, with 0 as
                // the upper bound meaning open-ended.
                foreach (Kostenstelle kstelle in solmerex.Values)
                {
                    if (kstelle.Nummer < vi)
                    {
                        continue;
                    }

                    // keine bis nummer dann nicht prüfen oder wenn bis Nr < prpüfen
                    if (bi != 0 && kstelle.Nummer > bi)
                    {
                        continue;
                    }

                    if (!sel.ContainsKey(kstelle.Id))
                    {
                        sel.Add(kstelle.Id, kstelle);
                    }
                }
            }

            return sel;
        }

        /// <summary>        
        /// Holt die Breite eines Zeichens.
        /// </summary>
        /// <param name="fontName">Der Name der Schrift.</param>
        /// <param name="fontSize">Die Größe der Schrift.</param>
        /// <param name="fontStyle">Der Stil der Schrift.</param>
        /// <param name="letter">Der Buchstabe.</param>
        /// <returns></returns>
        public SizeF GetLetterSize(string fontName, float fontSize, FontStyle fontStyle, char letter)
        {
            // Measures one character in millimetres and caches the result per font name, size,
            // style and character, so each combination is measured with GDI+ only once per
            // instance.
            if (string.IsNullOrEmpty(fontName))
            {
                throw new ArgumentException("Keine Schriftart angegeben.", nameof(fontName));
            }

            // Sizes of zero or less are rejected up front, before the cache lookup.
            if (fontSize <= 0)
            {
                throw new ArgumentException("Keine oder negative Schriftgröße angegeben.", nameof(fontSize));
            }

            SizeF result;
            FontKey key = new FontKey(fontName, fontSize, fontStyle, letter);
            if (!this.letterSizes.TryGetValue(key, out result))
            {
                // 0.1 mm is added to both the measured width and the measured height;
                // CheckCuttingText takes the 0.1 off each letter width again.
                const float leftBorder = 0.1f;
                const float topBorder = 0.1f;

                // One 200x200 bitmap at the Dpi resolution is created lazily and kept in a field;
                // it serves only as the surface for measuring.
                if (this.imageLetterSize == null)
                {
                    this.imageLetterSize = new Bitmap(200, 200);
                    this.imageLetterSize.SetResolution(Dpi, Dpi);
                }
                using (Graphics g = Graphics.FromImage(this.imageLetterSize))
                {
                    using (Font font = new Font(fontName, fontSize, fontStyle))
                    {
                        // Millimetre page units make the returned sizes millimetres, independent
                        // of the bitmap's pixel size.
                        g.PageUnit = GraphicsUnit.Millimeter;
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                        using (StringFormat fmt = StringFormat.GenericTypographic)
                        {
                            // GenericTypographic measures without the extra padding of the default
                            // format. MeasureTrailingSpaces makes a space measure its real width
                            // instead of zero.
                            fmt.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                            result = g.MeasureString(letter.ToString(), font, int.MaxValue, fmt);
                        }
                        // Rounded to two decimals with midpoints away from zero: a measured width
                        // of 1.234 becomes 1.334 and then 1.33.
                        result = new SizeF(((float)Math.Round(result.Width + leftBorder, 2, MidpointRounding.AwayFromZero)), ((float)Math.Round(result.Height + topBorder, 2, MidpointRounding.AwayFromZero)));
                    }
                }
                this.letterSizes.Add(key, result);
            }

            return result;
        }

        /// <summary>
        /// Prüft den Text der Zelle, ob er abgeschnitten werden kann und liefert den ggf. gekürzten Text.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public string CheckCuttingText(ReportTableCell cell, string text)
        {
            // Truncates each line of the text to the width available in the cell's columns,
            // measuring letter by letter. It never wraps; it drops the characters that do not fit.
            if (cell == null)
            {
                throw new ArgumentNullException(nameof(cell));
            }

            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Header caption rows are never cut.
            if (cell.Row.IsHeaderCaption)
            {
                return text;
            }

            // A value set on the cell overrides the column: CutText false on the cell keeps the
            // text. When the cell has no value, the column's CutText decides.
            if (cell.CutText.HasValue && !cell.CutText.Value || !cell.CutText.HasValue && !cell.Column.CutText)
            {
                return text;
            }   

            // Available width is the column width minus 4, minus another 2 when the font size
            // exceeds 10, plus the widths of the next ColSpan columns that exist. Example: width
            // 30, font size 12, ColSpan 1 and a next column of 20 give 30 - 4 - 2 + 20 = 44.
            uint actWidth = cell.Column.Width - 4 - (uint) (cell.FontSize > 10 ? 2 : 0);
            for (int i = 0; i < cell.ColSpan; i++)
            {
                // Columns past the end of the table are ignored, so a span reaching beyond the
                // last column adds nothing further.
                if (cell.Column.Index + i + 1 < cell.Table.Columns.Count)
                {
                    actWidth += cell.Table.Columns[cell.Column.Index + i + 1].Width;
                }
            }

            bool bFirstRow = true;
            string sRet = string.Empty;
            // StringReader splits on \r\n, \n or \r. A trailing line break produces no extra line,
            // so it does not appear in the result.
            using (StringReader reader = new StringReader(text))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    float lineBreite = 0;
                    string lineDarstellung = string.Empty;
                    int length = line.Length;
                    for (int ii = 0; ii < length; ii++)
                    {
                        SizeF curBreite = GetLetterSize(cell.FontName, cell.FontSize, cell.FontStyle, line[ii]);
                        // The 0.1 mm border added by GetLetterSize is taken off again, so letters
                        // are summed at their measured width.
                        float letterWidth = curBreite.Width - 0.1f;
                        // Cutting stops at the first letter that would overflow. Example: with 26
                        // available and letters of 1.33 (1.23 after the deduction), 21 letters
                        // reach 25.83 and the 22nd would make 27.06, so 21 letters remain.
                        if (lineBreite + letterWidth > actWidth)
                        {
                            break;
                        }

                        lineBreite += letterWidth;
                        lineDarstellung += line[ii];
                    }

                    // Lines are joined again with Environment.NewLine, so the original line-break
                    // characters are normalised.
                    sRet += (bFirstRow ? string.Empty : Environment.NewLine) + lineDarstellung;
                    bFirstRow = false;
                }
            }

            return sRet;
        }

        /// <summary>
        /// Holt die Höhe (Anzahl der Zeilen * HöheDerZeile) des Textes der Zelle.
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        public float GetTextHeight(ReportTableCell cell)
        {
            // Estimates the rendered height by counting lines, including extra lines from
            // wrapping, and multiplying by the height of 'X' in the cell's font.
            if (cell == null)
            {
                throw new ArgumentNullException(nameof(cell));
            }

            SizeF letterSize = GetLetterSize(cell.FontName, cell.FontSize, cell.FontStyle, 'X');
            // An empty value still takes up one line height.
            if (string.IsNullOrEmpty(cell.Value))
            {
                return letterSize.Height;
            }

            // Unlike CheckCuttingText, the width here is the full column width without the 4 or 2
            // deduction, plus the next ColSpan columns that exist.
            uint actWidth = cell.Column.Width;
            for (int i = 0; i < cell.ColSpan; i++)
            {
                if (cell.Column.Index + i + 1 < cell.Table.Columns.Count)
                {
                    actWidth += cell.Table.Columns[ cell.Column.Index + i + 1 ].Width;
                }
            }

            // True when text cutting is active for the cell, with the same precedence of cell over
            // column as in CheckCuttingText; each letter then counts 0.1 less.
            bool bCutText = cell.CutText.HasValue && cell.CutText.Value || !cell.CutText.HasValue && cell.Column.CutText;

            float height = 0;
            using (StringReader reader = new StringReader(cell.Value))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Each source line counts as one line, even when it is empty.
                    height += letterSize.Height;
                    float lineBreite = 0;
                    int length = line.Length;
                    for (int ii = 0; ii < length; ii++)
                    {
                        SizeF curBreite = GetLetterSize(cell.FontName, cell.FontSize, cell.FontStyle, line[ii]);
                        float letterWidth = curBreite.Width;
                        lineBreite += letterWidth;
                        if (bCutText)
                        {
                            lineBreite -= 0.1f;
                        }

                        // Wrapping is counted per character, not at word boundaries. When the
                        // running width reaches the available width, one more line is added and
                        // the running width restarts with the current letter. Example: width 10
                        // and letters 3 wide give 3, 6, 9, then 12 at the fourth letter, so one
                        // extra line starts at width 3.
                        if (lineBreite >= actWidth)
                        {
                            height += letterSize.Height;
                            lineBreite = letterWidth;
                        }
                    }
                }
            }

            return height;
        }

        /// <summary>
        /// Holt die Textbreite der Zeichenkette bei Berücksichtigung aller Schriftarten.
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        public float GetTextWidth(ReportTableCell cell)
        {
            // Delegates to the string overload with the cell's value and font settings.
            if (cell == null)
            {
                throw new ArgumentNullException(nameof(cell));
            }

            return GetTextWidth(cell.Value, cell.FontName, cell.FontSize, cell.FontStyle);
        }

        /// <summary>
        /// Holt die Textbreite der Zeichenkette bei Berücksichtigung aller Schriftarten.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fontName">Der Name der Schrift.</param>
        /// <param name="fontSize">Die Größe der Schrift.</param>
        /// <param name="fontStyle">Der Stil der Schrift.</param>        
        /// <returns></returns>
        public float GetTextWidth(string text, string fontName, float fontSize, FontStyle fontStyle)
        {
            // Measuring 'X' first also validates the font arguments, since GetLetterSize throws
            // for an empty name or a non-positive size.
            SizeF letterSize = GetLetterSize(fontName, fontSize, fontStyle, 'X');
            if (string.IsNullOrEmpty(text))
            {
                // Empty text returns the width of one 'X', without the extra 1 added at the end.
                return letterSize.Width;
            }

            float width = 0;
            using (StringReader reader = new StringReader(text))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    float lineBreite = 0;
                    int length = line.Length;
                    for (int ii = 0; ii < length; ii++)
                    {
                        SizeF curBreite = GetLetterSize(fontName, fontSize, fontStyle, line[ii]);
                        float letterWidth = curBreite.Width;
                        lineBreite += letterWidth;
                    }

                    // Only the widest line counts toward the result.
                    if (width < lineBreite)
                    {
                        width = lineBreite;
                    }
                }
            }

            // 1 is added to the widest line's sum; for example, lines summing to 12.5 and 20.25
            // give 21.25.
            return width + 1;
        }
        /// <summary>
        /// Lädt den Mandant, falls nicht schon vorhanden.
        /// </summary>
        /// <param name="mandantid">Die Id des Mandanten.</param>
        /// <returns></returns>
        protected Mandant CheckLoadMandant(long mandantid)
        {
            // Returns a cached mandant, or loads it once through LoadMandant. It then completes
            // the mandant's fiscal years, legal form, companies and, when fiscal years exist,
            // their charts of accounts.
            Mandant m;
            if (this.loadedMandanten.TryGetValue(mandantid, out m))
            {
                return m;
            }

            m = LoadMandant(mandantid);
            // The result is cached before the null check, so an id that loaded as null is not
            // looked up again. The entry is also stored before the follow-up loads run, so if one
            // of them throws, the mandant stays cached in that state.
            this.loadedMandanten.Add(mandantid, m);
            if (m == null)
            {
                return m;
            }
            // Each part is loaded only when the mandant does not already report it as loaded, so
            // parts filled by an overriding LoadMandant are not loaded twice.
            if (!m.WirtschaftsjahreLoaded)
            {
                this.Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(m);
            }
            if (!m.MandantRechtsformLoaded)
            {
                this.Pool.GetManager<MandantManager>().LoadRechtsform(m);
            }
            if (!m.FirmenLoaded)
            {
                this.Pool.GetManager<MandantManager>().LoadFirmen(m);
            }
            if (m.Wirtschaftsjahre.Count > 0)
            {
                // Charts of accounts are loaded for all fiscal years in one call, and only when
                // there is at least one fiscal year.
                this.Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(m.Wirtschaftsjahre, false);
            }
            return m;
        }
        /// <summary>
        /// Lädt die Mandant.
        /// </summary>
        /// <param name="mandantid">Id des zu ladenden Mandant.</param>
        [Obsolete("CheckLoadMandant zum anfordern des Mandanten verwenden, Methode für Ableitungen vom DataManager gedacht, falls andere Porgramme selbst schon geladen haben")]
        protected virtual Mandant LoadMandant(long mandantid)
        {
            Mandant mt;
            // Loads a one-element dictionary; if the id is missing, TryGetValue leaves mt null and
            // null is returned. The method is virtual, so a derived manager can supply a mandant
            // it already has.
            this.Pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new long[] { mandantid }).TryGetValue(mandantid, out mt);
            return mt;
        }

        /// <summary>
        /// Lädt die Sachkonten einer Mandant, falls nicht schon vorhanden.
        /// </summary>
        /// <param name="mandantid">Die Id der Mandant.</param>
        /// <param name="stichtag">Der Stichtag, zu dem die Sachkonten geladen werden sollen.</param>
        /// <returns></returns>
        protected Sachkonten CheckLoadSachkonten(long mandantid, DateTime stichtag)
        {
            Sachkonten konten;
            // Cached by mandant id only, so the stichtag takes effect on the first load for a
            // mandant. Later calls with another date get the same collection.
            if (!this.loadedSachkonten.TryGetValue(mandantid, out konten))
            {
                konten = LoadSachkonten(mandantid, stichtag);
                // Assignments and account-data positions are loaded only for a non-empty
                // collection; an empty collection is cached as well.
                if (konten.Count > 0)
                {
                    this.Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(konten, false);
                    this.Pool.GetManager<SachkontenManager>().LoadSachkontodatenDavonPositionen(konten, false);
                }
                this.loadedSachkonten.Add(mandantid, konten);
            }
            return konten;
        }

        /// <summary>
        /// Lädt die Sachkonten einer Mandant.
        /// </summary>
        /// <param name="mandantid">Die Id der Mandant.</param>
        /// <param name="stichtag">Der Stichtag, zu dem die Sachkonten geladen werden sollen.</param>
        [Obsolete("CheckLoadSachkonten zum anfordern der Sachkonten verwenden, Methode für Ableitungen vom DataManager gedacht, falls andere Porgramme selbst schon geladen haben")]
        protected virtual Sachkonten LoadSachkonten(long mandantid, DateTime stichtag)
        {
            // Loads all Sachkonten of the mandant and sets the collection's evaluation date to
            // stichtag.
            Sachkonten konten = this.Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantid);
            konten.Auswertungsdatum = stichtag;
            return konten;
        }
        /// <summary>
        /// Lädt die Debitoren einer Mandant, falls nicht schon vorhanden.
        /// </summary>
        /// <param name="mandantid">Die Mandant .</param>
        /// <param name="stichtag">Der Stichtag, zu dem die Debitoren geladen werden sollen.</param>
        /// <returns></returns>
        protected PersonenkontoSimpleList CheckLoadDebitoren(long mandantid, DateTime stichtag)
        {
            PersonenkontoSimpleList kred;
            // Uses the same caching as CheckLoadSachkonten: keyed by mandant id alone, so the
            // stichtag of the first call for a mandant applies to all later calls.
            if (!this.loadedDebitoren.TryGetValue(mandantid, out kred))
            {
                kred = LoadDebitoren(mandantid, stichtag);
                this.loadedDebitoren.Add(mandantid, kred);
            }
            return kred;
        }
    }
}
