/*
 * Builds the data for the asset depreciation list (AfA-Wirtschaftsgüterliste). Calculate collects
 * the assets and their per-column postings for the current Mandant. In consolidated single display
 * it also does this for every consolidation Mandant, then sorts the list, optionally drops assets
 * without values and fills the report tables. CalculateGetWirtschaftsgueter loads the position
 * collection, either from the ESt report or from Sachkonten and AfA data. It then fills the shared
 * column/asset dictionary for each column with a valid time range.
 * GetWirtschaftsgueterAnalyzeSumHelper pairs each asset with a SumHelper group (ESt area, cost
 * center or account) and collects the distinct time ranges of the columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Controls;
using Vallalia.DALC;
using Vallalia.OutputControls;
using Vallalia.OutputControls.Lib;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Lib;
using DrariRia;
using DrariRia.Lib;
using Vallalia.Telecash;
using Vallalia.Utils;
using Hyperion.Controls;
using Hyperion.DataProvider;

namespace Vallalia.Rechnungswesen.Data
{
    /// <summary>
    /// Die Basis-Klasse für spezielle 'Datenlader'.<br/>
    /// Solch eine Klasse sollte immer dann angelegt werden, wenn innerhalb einer Sicht die Daten von Tabelle A
    /// abhängig von den Daten der Tabellen B, C, ... sind.
    /// Vallalia.Rechnungswesen.Data.ReportDataManager ist eine spezielle ReportData-Klasse, die hauptsächlich 
    /// zum Laden der Berichtsdaten verwendet wird.
    /// </summary>
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        public sealed partial class AfAWgListe : ExtendedDataManager
        {
            /// <summary>
            /// Order matters here: assets are sorted before the empty-value filter, and the filter
            /// must run before Assign, so removed assets never reach a table.
            /// </summary>
            internal void Calculate()
            {
                // Outer key is the report column, inner key the asset. The same instance is passed
                // to every CalculateGetWirtschaftsgueter call, so postings of all Mandanten end up
                // in the same per-column dictionaries.
                var columnValues = new Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn, Dictionary<Vallalia.Anlag.Lib.AfaWirtschaftsgut, AfaBerichtsbuchung>>();
                // A list of pairs rather than a dictionary keeps the sort order and lets many
                // assets share one SumHelper group.
                var wirtschaftsgueter = new List<KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>>();
                if (!IsKonsolidiertEinzelausweis)
                {
                    // Normal case: only the report's own Mandant is loaded, and status messages
                    // carry no Mandant prefix.
                    wirtschaftsgueter.AddRange(CalculateGetWirtschaftsgueter(TableList.Mandant.Id, columnValues, false));
                    SortWirtschaftsgueter(wirtschaftsgueter);
                }
                else
                {
                    // Consolidated single display: the own Mandant comes first, then each
                    // consolidation Mandant valid at the fiscal year end. Their assets are
                    // appended to one list and sorted together afterwards.
                    wirtschaftsgueter.AddRange(CalculateGetWirtschaftsgueter(TableList.Mandant.Id, columnValues, true));
                    foreach (var id in GliederungCalculator.LoadKonsolidierungsMandantenIds(DataManager.Pool, TableList.Mandant.Id, TableList.Wirtschaftsjahr.Endedatum))
                    {
                        wirtschaftsgueter.AddRange(CalculateGetWirtschaftsgueter(id, columnValues, true));
                    }
                    SortWirtschaftsgueter(wirtschaftsgueter);
                }

                // Without assets or column values no table is created, so the existing tables of
                // the TableList stay as they are.
                if (wirtschaftsgueter.Count == 0)
                {
                    return;
                }

                if (columnValues.Count == 0)
                {
                    return;
                }

                // ist keiner der ergebenen Werte ungleich null, dann >Wirtschaftsgut nicht berücksichtigen. [F33436]
                if (settingsAfA.ListeWg.WgsOhneWerteAusblenden)
                {
                    // Iterates backwards so RemoveAt only shifts entries already visited; with
                    // three assets, removing index 2 and then index 1 still leaves index 0 valid.
                    for (int i = wirtschaftsgueter.Count - 1; i >= 0; i--)
                    {
                        var remove = true;
                        foreach (var rc in reportAfA.Columns)
                        {
                            // Only sum columns count, except the historical AHK column, and only
                            // columns that actually received postings (columns with an invalid
                            // range are missing from columnValues).
                            if (rc.Type.IsSumCol && rc.Type != Vallalia.Rechnungswesen.Design.ReportColumnType.AfaAHKHist && columnValues.ContainsKey(rc))
                            {
                                // The asset is kept as soon as one such column has a posting that
                                // is not temporarily null, yields a value and that value is a
                                // non-zero decimal. A non-decimal value never keeps it.
                                if (columnValues[rc].TryGetValue(wirtschaftsgueter[i].Key, out AfaBerichtsbuchung wgBuchung) &&
                                    wgBuchung.IsTemporaryNull == false &&
                                    DataManager.GetAfaBerichtBuchungValue(TableList,
                                        wgBuchung, rc.Type, false, reportAfA.WgSource, out string outText, out object outValue) &&
                                    outValue is decimal dValue && dValue != default(decimal))
                                {
                                    remove = false;
                                    break;
                                }
                            }
                        }

                        if (remove)
                        {
                            wirtschaftsgueter.RemoveAt(i);
                        }
                    }
                }

                // The -3 passed with every status message of this class is the same value at each
                // phase.
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));

                // First pass with the flag set to true; the comment below explains why a second
                // table is built afterwards.
                var rt = CreateTable();
                Assign(rt, wirtschaftsgueter, columnValues, true);

                //für die Berechnung der summen muss die Spaltenbreite immer angepasst sein,
                //daher eine zweite Tabelle anlegen - am Ende Spalteninhalte löschen
                rt = CreateTable();
                // Tables are collected first and removed after the loop, because the
                // TableList.Tables collection is being enumerated at this point.
                var removeReportTables = new List<ReportTable>();
                foreach (ReportTable current in TableList.Tables)
                {
                    if (current != rt)
                    {
                        removeReportTables.Add(current);
                    }
                }
                TableList.RemoveTables(removeReportTables);
                // Only the second table remains and is filled again with the flag false before
                // DoRaster lays it out.
                Assign(rt, wirtschaftsgueter, columnValues, false);
                DoRaster(false);
            }

            /// <summary>
            /// Returns the assets of one Mandant and, as a side effect, adds that Mandant's
            /// postings to columnValues. If the Mandant cannot be loaded, it returns an empty list
            /// and adds nothing.
            /// </summary>
            private List<KeyValuePair<AfaWirtschaftsgut, SumHelper>> CalculateGetWirtschaftsgueter(long mandantId,
                Dictionary<Vallalia.Rechnungswesen.Design.ReportColumn,
                Dictionary<AfaWirtschaftsgut, AfaBerichtsbuchung>> columnValues,
                bool showMandInStatus)
            {
                // The report's own Mandant is reused; any other id goes through CheckLoadMandant,
                // which may yield null.
                var loadMandant = mandantId == TableList.Mandant.Id
                    ? TableList.Mandant
                    : DataManager.CheckLoadMandant(mandantId);
                if (loadMandant == null)
                {
                    return new List<KeyValuePair<AfaWirtschaftsgut, SumHelper>>();
                }

                // In consolidated runs the status text is prefixed with the Mandant number, so the
                // user sees which Mandant is being loaded.
                var label = showMandInStatus ? string.Format("M:{0} - ", loadMandant.Nummer) : string.Empty;

                AfaWgPositionCollection posCollection;
                // With valid ESt settings the positions come from the ESt report for the
                // configured tax type and year, and no Sachkonten are loaded here.
                if (settingsAfA.ESt.IsValid)
                {
                    DataManager.OnStatusChanged(new StatusChangedEventArgs(label + "AfA wird geladen...", -3));
                    //Wert aus ESt Bericht
                    posCollection = DataManager.CheckLoadAfAESt(mandantId, settingsAfA.ESt.Steuerart, settingsAfA.ESt.Jahr);
                }
                else
                {
                    DataManager.OnStatusChanged(new StatusChangedEventArgs(label + "Sachkonten werden geladen...", -3));
                    // The result is not kept here; the call only makes sure the accounts are
                    // loaded before the AfA values for the same Stichtag.
                    DataManager.CheckLoadSachkonten(mandantId, TableList.Stichtag);

                    DataManager.OnStatusChanged(new StatusChangedEventArgs(label + "AfA-Werte werden geladen...", -3));
                    // Consolidated loading is requested only when the setting is on and the report
                    // is not a consolidated single display.
                    posCollection = DataManager.CheckLoadAfA(mandantId, settingsAfA.ListeWg.Konsolidiert && !IsKonsolidiertEinzelausweis, TableList.Stichtag);
                }

                DataManager.OnStatusChanged(new StatusChangedEventArgs(label + "Wirtschaftsgüter werden ermittelt...", -3));
                var wirtschaftsgueter = this.GetWirtschaftsgueter(loadMandant, posCollection);
                // Without assets the loop below is skipped, so no column entries are created for
                // this Mandant.
                if (wirtschaftsgueter.Count == 0)
                {
                    return wirtschaftsgueter;
                }

                DataManager.OnStatusChanged(new StatusChangedEventArgs(label + "Werte werden ermittelt...", -3));
                foreach (var column in reportAfA.Columns)
                {
                    // Period columns take their range from GetZeitraum. If a column is not a
                    // period column, or GetZeitraum fails, IAB and Förderer columns fall back to
                    // fiscal year begin through Stichtag. All other columns keep the empty range
                    // and are skipped.
                    var range = TimeRange.Empty;
                    if (!(reportAfA.IsZeitraumColumn(column.Type) && DataManager.GetZeitraum(TableList,
                        column, out range)))
                    {
                        if (reportAfA.IsIABColumn(column.Type) || reportAfA.IsFoerdererolumn(column.Type))
                        {
                            range = new TimeRange(TableList.Wirtschaftsjahr.Beginndatum, TableList.Stichtag);
                        }
                    }

                    // Wenn Spalten in der repAfa Tabelle existieren, dann sind alle Columns validated und die Range immer richtig.
                    if (range.IsValid)
                    {
                        // The inner dictionary is created only the first time a column is seen;
                        // later Mandanten add to the same one.
                        if (!columnValues.TryGetValue(column, out var columnValueList))
                        {
                            columnValues.Add(column, columnValueList = new Dictionary<AfaWirtschaftsgut, AfaBerichtsbuchung>());
                        }

                        foreach (var kvp in wirtschaftsgueter)
                        {
                            // A null result means the asset has no posting for this range, so it
                            // is simply absent from this column.
                            var add = DataManager.CheckLoadAfaBuchung(TableList.Wirtschaftsjahr, posCollection, kvp.Key,
                                settingsAfA.WertHerkunft, range, settingsAfA.ListeWg.VerdichtetGWG,
                                settingsAfA.ListeWg.VerdichtetGWGPool, reportAfA.FuerAuswertung);
                            if (add != null)
                            {
                                columnValueList.Add(kvp.Key, add);
                            }
                        }
                    }
                }

                return wirtschaftsgueter;
            }

            /// <summary>
            /// Both outputs are created fresh. timeRanges is used as a set: only its keys matter
            /// and every value is null.
            /// </summary>
            private void GetWirtschaftsgueterAnalyzeSumHelper(DrariRia.Mandant mandant, AfaWgPositionCollection posCollection,
                out List<KeyValuePair<AfaWirtschaftsgut, SumHelper>> wirtschaftsgueter, out Dictionary<TimeRange, object> timeRanges)
            {
                timeRanges = new Dictionary<TimeRange, object>();
                wirtschaftsgueter = new List<KeyValuePair<AfaWirtschaftsgut, SumHelper>>();
                if (settingsAfA.ESt.IsValid)
                {
                    // In ESt mode the only range is the calendar year of the Stichtag, whatever
                    // the report columns are.
                    timeRanges.Add(new TimeRange(new DateTime(TableList.Stichtag.Year, 1, 1), new DateTime(TableList.Stichtag.Year, 12, 31)), null);
                    foreach (AfaWgEstBereich bereich in posCollection.AfaWgEstBereiche)
                    {
                        // Only areas matching the configured ESt position are used, and all assets
                        // of one area share a single SumHelper.
                        if (bereich.EStPosGuid == settingsAfA.ESt.EStGuid)
                        {
                            var helper = new SumHelper(bereich, (Vallalia.Anlag.Lib.Anlagen)settingsAfA.ESt.AfaAnlage);
                            foreach (var wg in bereich.GetWirtschaftsgueter(settingsAfA.ESt.Steuerart))
                            {
                                wirtschaftsgueter.Add(new KeyValuePair<AfaWirtschaftsgut, SumHelper>(wg, helper));
                            }
                        }
                    }
                }
                else
                {
                    var sachkonten = DataManager.CheckLoadSachkonten(mandant.Id, TableList.Stichtag);
                    // When the fiscal year has no Kontenplan, plan number 0 is used for all
                    // account lookups below.
                    var kontenplanNr = TableList.Wirtschaftsjahr.Kontenplan?.Nummer ?? 0;
                    foreach (var column in reportAfA.Columns)
                    {
                        // Same range rule as in CalculateGetWirtschaftsgueter; ContainsKey keeps
                        // each range only once even when several columns share it.
                        if (reportAfA.IsZeitraumColumn(column.Type) && DataManager.GetZeitraum(TableList, column, out var range))
                        {
                            if (!timeRanges.ContainsKey(range))
                            {
                                timeRanges.Add(range, null);
                            }
                        }
                        else if (reportAfA.IsIABColumn(column.Type) || reportAfA.IsFoerdererolumn(column.Type))
                        {
                            range = new TimeRange(TableList.Wirtschaftsjahr.Beginndatum, TableList.Stichtag);
                            if (!timeRanges.ContainsKey(range))
                            {
                                timeRanges.Add(range, null);
                            }
                        }
                    }

                    var muxKonten = new List<AfaWgKonto>();
                    // With an account filter, the accounts come from GetFromBereichKonten, limited
                    // to those that hold at least one asset.
                    if (!string.IsNullOrEmpty(settingsAfA.ListeWg.Konto))
                    {
                        muxKonten = DataManager.GetFromBereichKonten(
                                sachkonten, posCollection, settingsAfA.ListeWg.Konto, settingsAfA.ListeWg.UseVerdichtungskonto, kontenplanNr)
                            .Where(x => x.CountWirtschaftsgueter > 0).ToList();
                    }
                    else
                    {
                        // Without a filter, every account with assets is taken once. datakonten
                        // groups the accounts by number to catch repeated instances, while
                        // muxKonten keeps the order of first appearance.
                        var datakonten = new Dictionary<string, List<AfaWgKonto>>();
                        foreach (var konto in posCollection.Konten)
                        {
                            if (konto.CountWirtschaftsgueter != 0)
                            {
                                if (!datakonten.TryGetValue(konto.KontoNummer, out var muxKontenList))
                                {
                                    datakonten.Add(konto.KontoNummer, muxKontenList = new List<AfaWgKonto> { konto });
                                    muxKonten.Add(konto);
                                }
                                else if (!muxKontenList.Contains(konto))
                                {
                                    muxKontenList.Add(konto);
                                    muxKonten.Add(konto);
                                }
                            }
                        }
                    }

                    // In consolidated single display each group carries the Mandant number;
                    // otherwise 0 is passed.
                    var anlage = this.IsKonsolidiertEinzelausweis ? mandant.Nummer : 0;

                    // Cost center grouping: one SumHelper per cost center number across all
                    // selected accounts.
                    if (settingsAfA.ListeWg.Gruppierung == ReportSettingsAfA.WgListeGruppierung.NurKostenstellen ||
                        settingsAfA.ListeWg.Gruppierung ==
                        ReportSettingsAfA.WgListeGruppierung.WgMitKostellenstellensummen)
                    {
                        // zuerst die Wirtschaftsgueter aufbereiten

                        var kostenstellen = DataManager.CheckLoadKostenstellen(mandant.Id);

                        // Lookup by cost center number; if two cost centers share a number, the
                        // first one found wins.
                        var accountsWithKostenstellenNumbers = new Dictionary<long, Kostenstelle>();
                        foreach (var kostenstelle in kostenstellen.Values)
                        {
                            if (!accountsWithKostenstellenNumbers.ContainsKey(kostenstelle.Nummer))
                            {
                                accountsWithKostenstellenNumbers.Add(kostenstelle.Nummer, kostenstelle);
                            }
                        }

                        var helpers = new Dictionary<long, SumHelper>();
                        foreach (var wg in muxKonten.SelectMany(x => x.Wirtschaftsgueter))
                        {
                            SumHelper helper = null;
                            // The cost center id is tried first, and the helper is keyed by the
                            // cost center's number, not its id.
                            if (wg.KostenstelleId > 0 && kostenstellen.TryGetValue(wg.KostenstelleId, out var kostenstelle))
                            {
                                if (!helpers.TryGetValue(kostenstelle.Nummer, out helper))
                                {
                                    helpers.Add(kostenstelle.Nummer,
                                        helper = new SumHelper((kostenstelle.Nummer, kostenstelle.Bezeichnung, kostenstelle.BezeichnungFremd), anlage));
                                }
                            }
                            else if (wg.VbKostenstellenNr > 0 && !helpers.TryGetValue(wg.VbKostenstellenNr, out helper))
                            {
                                if (accountsWithKostenstellenNumbers.TryGetValue(wg.VbKostenstellenNr, out kostenstelle))
                                {
                                    helpers.Add(kostenstelle.Nummer,
                                        helper = new SumHelper((kostenstelle.Nummer, kostenstelle.Bezeichnung, kostenstelle.BezeichnungFremd), anlage));
                                }
                                else
                                {
                                    // An unknown number still gets its own group, shown with empty
                                    // names.
                                    helpers.Add(wg.VbKostenstellenNr,
                                        helper = new SumHelper((wg.VbKostenstellenNr, string.Empty, string.Empty), anlage));
                                }
                            }

                            if (helper != null)
                            {
                                wirtschaftsgueter.Add(new KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>(wg, helper));
                            }
                        }
                    }
                    else
                    {
                        // Account grouping, with optional merging into Verdichtungskonten.
                        var helpers = new Dictionary<long, SumHelper>();
                        foreach (var wgKonto in muxKonten)
                        {
                            SumHelper helper = null;
                            // The Sachkonto is taken from the position or looked up by plan and
                            // account number. Its Verdichtungskonto is resolved by id, then by
                            // archive id, and all accounts condensed into it share one helper
                            // keyed by its Sachkonto id.
                            if (settingsAfA.ListeWg.UseVerdichtungskonto)
                            {
                                Sachkonto sachkonto = wgKonto.PgSachkonto ??
                                                      (wgKonto.Kontonummer != 0
                                                          ? sachkonten.FindKontoByPlan(kontenplanNr, wgKonto.Kontonummer.ToString())
                                                          : null);
                                if (sachkonto != null && sachkonto.CurrentDaten.VerdichtungskontoId > 0)
                                {
                                    sachkonto = sachkonten.FindKontoById(sachkonto.CurrentDaten.VerdichtungskontoId) ??
                                                sachkonten.FindKontoByArchivId(sachkonto.CurrentDaten.VerdichtungskontoId);
                                    if (sachkonto != null && !helpers.TryGetValue(sachkonto.Id, out helper))
                                    {
                                        helpers.Add(sachkonto.Id, helper = new SumHelper(sachkonto, anlage, kontenplanNr));
                                    }
                                }
                            }

                            // Without a Verdichtungskonto each account gets its own helper, even
                            // when another account has the same number.
                            if (helper == null)
                            {
                                helper = new SumHelper(wgKonto, anlage, kontenplanNr);
                            }
                            // helper is declared inside the loop, so each lambda captures that
                            // iteration's helper. AddRange evaluates the Select right away.
                            wirtschaftsgueter.AddRange(wgKonto.Wirtschaftsgueter.Select((x) => new KeyValuePair<Vallalia.Anlag.Lib.AfaWirtschaftsgut, SumHelper>(x, helper)));
                        }
                    }

                    // The number range applies only outside ESt mode. A bound of 0 means open, so
                    // NummerVon 100 with NummerBis 0 removes numbers below 100 and keeps
                    // everything above.
                    wirtschaftsgueter.RemoveAll((x) =>
                        (settingsAfA.ListeWg.NummerVon > 0 && x.Key.Nummer < settingsAfA.ListeWg.NummerVon) ||
                        (settingsAfA.ListeWg.NummerBis > 0 && x.Key.Nummer > settingsAfA.ListeWg.NummerBis));
                }
            }

        }
    }
}
