/*
 * Builds a report that lists financial-accounting bookings. Calculate loads the bookings for each
 * time range used by the report's value columns, splits bookings that have parts into those parts,
 * and records which rows belong to which column. GetBuchungen then applies the number, user,
 * account, tax key, cost and text filters from settingsFibu.ListeErf and sorts the rows that pass.
 * Assign writes those rows into report tables, with deleted bookings printed in full in a later
 * table. AssignDeletedFoks can then add rows for logged document removals. All steps share
 * settingsFibu.ListeErf, TableList and the class's table helpers, and Calculate runs them in that
 * order before DoRaster.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

using UnRTF;

using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia;
using Vallalia.Rechnungswesen;
using Vallalia.DataExport.Design;
using Vallalia.DataExport;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Data.Crm;

using SAP.MimeCodec;
using SpreadsheetGear;
using C1.C1Preview;
using C1.C1Preview.Util;
using C1.C1Zip;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        public sealed partial class FibuErf : ExtendedDataManager
        {
            /// <summary>
            /// Entry point of the list. It returns early without building any table when nothing
            /// was loaded or when every loaded row was filtered out, so DoRaster is reached only
            /// when at least one row remains.
            /// </summary>
            internal void Calculate()
            {
                //Konten holen
                Dictionary<long, IKontoSimple> konten = null;
                // The Concat plus Trim turns a null or blank account range into an empty string.
                // In that case konten stays null, and the loader below gets null instead of
                // account IDs, so no account restriction applies.
                var gKonto = string.Concat(settingsFibu.ListeErf.Konto).Trim();
                if (!String.IsNullOrEmpty(gKonto))
                {
                    DataManager.OnStatusChanged(new StatusChangedEventArgs("Konten werden geladen...", -3));
                    //Es werden Buchungen in Zeiträumen geholt
                    //z. B. 2 Spalten Beginn Jahr bis Stichtag, macht 2 DB Abfragen
                    //Um die abzusparen, machen wir sie zuerst
                    konten = DataManager.GetFromBereichKonten(this.TableList, new KontenTypen[0], gKonto);
                }

                DataManager.OnStatusChanged(new StatusChangedEventArgs("Erfassungen werden geladen...", -3));
                // Works as a cache keyed by TimeRange. Columns whose ranges compare equal share
                // one database load instead of querying again.
                Dictionary<TimeRange, Dictionary<long, BuchungBilanz>> buchungenPerTimeRange = new Dictionary<TimeRange, Dictionary<long, BuchungBilanz>>();
                //Zunächst holen wir alle Buchungen die überhaupt in Frage kommen
                Dictionary<long, BuchungBilanzBase> buchungenAll = new Dictionary<long, BuchungBilanzBase>();
                // For each value column, holds the IDs of the bookings or parts that fall in that
                // column's time range. Assign reads it to decide whether a cell in that column
                // gets a value.
                Dictionary<ReportColumn, Dictionary<long, BuchungBilanzBase>> columnValues = new Dictionary<ReportColumn, Dictionary<long, BuchungBilanzBase>>();
                using (BuchungBilanzManager manager = new BuchungBilanzManager(DataManager.Pool))
                {
                    // Narrows the manager's query before it runs. A number limit applies only when
                    // it is greater than zero. The text search is passed as a regex pattern built
                    // by ReweRegex, so the text filter is already applied by the query and
                    // GetBuchungen does not check it again.
                    EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs> onBeforeLoad = delegate(object xsender, BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs xargs)
                    {
                        if (settingsFibu.ListeErf.NummerVon > 0)
                            xargs.ListeBuchungStartNr = settingsFibu.ListeErf.NummerVon;
                        if (settingsFibu.ListeErf.NummerBis > 0)
                            xargs.ListeBuchungEndNr = settingsFibu.ListeErf.NummerBis;
                        //Suche nach Erfassungstexten

                        if (!string.IsNullOrEmpty(settingsFibu.ListeErf.SearchInText))
                        {
                            xargs.ListeBuchungSearchText = ReweRegex.GetSearchRegexPattern(this.settingsFibu.ListeErf.SearchInText);
                            xargs.ListeBuchungSearchTextIsRegexPattern = true;
                        }
                    };
                    // The handler is attached only for the column loop and removed in the finally
                    // block, so it affects only the loads made here.
                    manager.BeforeLoadBuchungswerte += onBeforeLoad;
                    try
                    {
                        // Only columns that IsColumnBuchungValue accepts load bookings.
                        // Calculation, fixed-text and other columns are skipped and take their
                        // values later in Assign.
                        foreach (ReportColumn column in this.reportFibu.Columns)
                        {
                            if (!IsColumnBuchungValue(column.Type))
                                continue;
                            TimeRange timeRange;
                            // A column without its own period falls back to the range from the
                            // business year's start date to the report's Stichtag.
                            if (!DataManager.GetZeitraum(this.TableList, column, out timeRange))
                            {
                                timeRange = new TimeRange(this.TableList.Wirtschaftsjahr.Beginndatum, this.TableList.Stichtag);
                            }

                            Dictionary<long, BuchungBilanz> buchungenForTimeRange;
                            // A range is loaded only the first time it is seen. Later columns with
                            // an equal range reuse the same dictionary object.
                            if (!buchungenPerTimeRange.TryGetValue(timeRange, out buchungenForTimeRange))
                            {
                                //Lade von DB bzw. über Cache
                                buchungenForTimeRange = new Dictionary<long, BuchungBilanz>();
                                //Gelöschte Zeilen und Zeilen die nur als Info erscheinen, holen wir 
                                //in einem zweiten Abgang!!!
                                if (settingsFibu.ListeErf.AnzeigeGeloeschte != ReportSettingsFibu.ErfListeAnzeigeGeloeschte.ShowOnly
                                        && settingsFibu.ListeErf.AnzeigeGeloeschte != ReportSettingsFibu.ErfListeAnzeigeGeloeschte.ShowOnlyWithInfo)
                                {
                                    // Regular bookings are skipped entirely in the two
                                    // deleted-only modes (ShowOnly and ShowOnlyWithInfo). The
                                    // account IDs limit the query when an account range was given;
                                    // null means all accounts.
                                    buchungenForTimeRange = manager.LoadBuchungenBilanz(
                                                this.TableList.Mandant.Id, timeRange.Beginn, timeRange.Ende,
                                                BuchungBilanzTypen.Finanzbuchhaltung,
                                                new[] { BuchungswertKennzeichen.JVZ, BuchungswertKennzeichen.TeilGemeinsamMit }, true, false, konten != null ? konten.Keys : null);
                                }

                                //Wenn nicht nur nach Konten gefragt ist würden
                                //die gelöschten Buchungen nach KontoIds gefiltert
                                if (settingsFibu.ListeErf.AnzeigeGeloeschte != ReportSettingsFibu.ErfListeAnzeigeGeloeschte.Hide)
                                {
                                    //Wenn nach Nummer sortiert wird, müssen wir die Buchungen schon hier holen
                                    //Auch wenn nur gelöschte angezeigt werden sollen
                                    if (settingsFibu.ListeErf.SortColumn == ReportColumnType.Erfassungsnummer
                                            || settingsFibu.ListeErf.AnzeigeGeloeschte == ReportSettingsFibu.ErfListeAnzeigeGeloeschte.ShowOnly
                                            || settingsFibu.ListeErf.AnzeigeGeloeschte == ReportSettingsFibu.ErfListeAnzeigeGeloeschte.ShowOnlyWithInfo
                                            )
                                    {
                                        // This runs only when the mode is not Hide and either the
                                        // sort is by Erfassungsnummer or a deleted-only mode is
                                        // active. Each deleted booking is added only if its ID is
                                        // not already present, so a regular booking with the same
                                        // ID keeps its entry.
                                        var buchungenDeleted = manager.LoadDeletedFibuBuchungen<BuchungGeloescht>(this.TableList.Mandant.Id, timeRange.Beginn, timeRange.Ende, false);
                                        foreach (BuchungGeloescht deletedBuchung in buchungenDeleted.Values)
                                        {
                                            if (!buchungenForTimeRange.ContainsKey(deletedBuchung.Id))
                                                buchungenForTimeRange.Add(deletedBuchung.Id, deletedBuchung);
                                        }
                                    }
                                }

                                // The range is cached even when it came back empty, so later
                                // columns with the same range do not query again.
                                buchungenPerTimeRange.Add(timeRange, buchungenForTimeRange);
                            }

                            // A column whose range produced no bookings gets no entry in
                            // columnValues. Assign then leaves that column's value cells blank.
                            if (buchungenForTimeRange.Count > 0)
                            {
                                Dictionary<long, BuchungBilanzBase> colVals = new Dictionary<long, BuchungBilanzBase>();
                                columnValues.Add(column, colVals);
                                foreach (BuchungBilanz buchung in buchungenForTimeRange.Values)
                                {
                                    // A booking without parts is stored under its own ID. A split
                                    // booking contributes only its parts. For example, a booking
                                    // with parts 501 and 502 adds the keys 501 and 502, not the
                                    // parent's ID. The ContainsKey guards keep a row only once
                                    // when several columns cover it.
                                    if (buchung.Teilbuchungen.Count == 0)
                                    {
                                        if (!colVals.ContainsKey(buchung.Id))
                                            colVals.Add(buchung.Id, buchung);
                                        if (!buchungenAll.ContainsKey(buchung.Id))
                                            buchungenAll.Add(buchung.Id, buchung);
                                    }
                                    else
                                    {
                                        foreach (BuchungBilanzTeil teilbuchung in buchung.Teilbuchungen)
                                        {
                                            if (!colVals.ContainsKey(teilbuchung.Id))
                                                colVals.Add(teilbuchung.Id, teilbuchung);
                                            if (!buchungenAll.ContainsKey(teilbuchung.Id))
                                                buchungenAll.Add(teilbuchung.Id, teilbuchung);
                                        }
                                    }
                                }
                            }

                        }
                    }
                    finally
                    {
                        // Runs even if a load throws, so the handler is always detached before the
                        // manager is disposed.
                        manager.BeforeLoadBuchungswerte -= onBeforeLoad;
                    }
                }

                // Nothing was loaded for any column, so no accounts are loaded and no table is
                // built.
                if (buchungenAll.Count == 0)
                    return;

                //Sachkonten, Debitoren und Kreditoren laden wir jetzt
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Sachkonten werden geladen...", -3));
                // These loads for the report's Mandant and Stichtag happen before GetBuchungen and
                // Assign, both of which resolve booking values and accounts through DataManager.
                DataManager.CheckLoadSachkonten(TableList.Mandant.Id, TableList.Stichtag);
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Debitoren werden geladen...", -3));
                DataManager.CheckLoadDebitoren(TableList.Mandant.Id, TableList.Stichtag);
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Kreditoren werden geladen...", -3));
                DataManager.CheckLoadKreditoren(TableList.Mandant.Id, TableList.Stichtag);

                //Jetzt geht es daran die Buchungen addhoc zu filtern über DoSort!
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Buchungen werden geprüft...", -3));
                // Returns the filtered and sorted rows. An empty result ends the report here
                // without tables.
                List<IBuchung> buchungen = GetBuchungen(buchungenAll);

                if (buchungen.Count == 0)
                    return;

                // Starts as an empty dictionary rather than null, so the Count check before
                // AssignDeletedFoks works whether or not the document log was queried.
                Dictionary<long, List<Tuple<BuchungBilanzDokument, string>>> deletedBuchungDoks = new Dictionary<long, List<Tuple<BuchungBilanzDokument, string>>>();
                if (settingsFibu.ListeErf.AnzeigeProtokollGeloeschterDoks)
                {
                    // IDs of the rows that remain after filtering, made distinct, so the log is
                    // queried only for bookings the report actually shows. The query is scoped to
                    // the business year's ID, and the manager is taken from the pool because the
                    // earlier one has been disposed.
                    var buchungsIds = buchungen.Select(x => x.Id).Distinct().ToList();
                    //Protokollierte Dokumente!
                    //Entfernte zusätzliche Dokumente
                    DataManager.OnStatusChanged(new StatusChangedEventArgs("Entfernte Buchungsdokumente werden ermittelt...", -3));
                    BuchungBilanzManager manager = (BuchungBilanzManager)DataManager.Pool.GetManager<BuchungBilanzManager>();
                    deletedBuchungDoks = manager.LoadDeletedFibuBuchungsdokumente(this.TableList.Mandant.Id, this.TableList.Wirtschaftsjahr.Id, true, buchungsIds);
                }

                DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));
                // Assign builds the booking tables first. The removed-document rows are created
                // only afterwards and only when the log returned something.
                Assign(buchungen, columnValues);
                if (deletedBuchungDoks.Count > 0)
                {
                    AssignDeletedFoks(buchungen, deletedBuchungDoks);
                }

                DoRaster(false);
            }

            /// <summary>
            /// Builds one filter per non-empty setting, each left null when its setting is empty. A
            /// row is kept only if it passes every active filter. The list is then sorted. As a
            /// side effect, the selected cost centre and cost object numbers are appended to
            /// TableList.
            /// </summary>
            private List<IBuchung> GetBuchungen(Dictionary<long, BuchungBilanzBase> buchungenAll)
            {
                string s;

                // The account range is resolved again here from the same setting, because
                // Calculate's dictionary is local to that method.
                Dictionary<long, IKontoSimple> konten = null;
                s = string.Concat(settingsFibu.ListeErf.Konto).Trim();
                if (!String.IsNullOrEmpty(s))
                {
                    konten = DataManager.GetFromBereichKonten(this.TableList, new KontenTypen[0], s);
                }

                Dictionary<long, Steuerschluessel> steuerschlussels = null;
                s = string.Concat(settingsFibu.ListeErf.Steuerschluessel).Trim();
                if (!String.IsNullOrEmpty(s))
                {
                    steuerschlussels = DataManager.GetFromBereichSteuerschluessel(this.TableList, s);
                }

                Dictionary<long, Kostenstelle> kostenstellen = null;
                s = string.Concat(settingsFibu.ListeErf.Kostenstelle).Trim();
                if (!String.IsNullOrEmpty(s))
                {
                    //Da kann nur ein positiver Nr. Bereich sein
                    kostenstellen = DataManager.GetFromBereichKostenstelle(this.TableList, s);
                    // The numbers of the selected cost centres are appended to
                    // TableList.KostenstellenNrs. That list lives on TableList, so the values
                    // remain available after this method returns.
                    this.TableList.KostenstellenNrs.AddRange(kostenstellen.Values.Select(x => x.Nummer));
                }

                Dictionary<long, Kostenstelle> kostentraegers = null;
                s = string.Concat(settingsFibu.ListeErf.Kostentraeger).Trim();
                if (!string.IsNullOrEmpty(s))
                {
                    //Da kann nur ein positiver Nr. Bereich sein
                    kostentraegers = DataManager.GetFromBereichKostentraeger(TableList.Mandant.Id, s);
                    TableList.KostentraegerNrs.AddRange(kostentraegers.Values.Select(x => x.Nummer));
                }


                // Both regexes come from ReweRegex.GetSearchRegex. The receipt-number regex is
                // matched against Belegnummer, and the text regex against Zusatztext, because the
                // main entry text was already filtered by the query pattern.
                Regex rxBelegnummer = null;
                if (!string.IsNullOrEmpty(settingsFibu.ListeErf.SearchInBelegNr1))
                {
                    rxBelegnummer = ReweRegex.GetSearchRegex(settingsFibu.ListeErf.SearchInBelegNr1);
                }
                Regex rxText = null;
                if (!string.IsNullOrEmpty(settingsFibu.ListeErf.SearchInText))
                {
                    rxText = ReweRegex.GetSearchRegex(settingsFibu.ListeErf.SearchInText);
                }

                List<IBuchung> results = new List<IBuchung>();
                foreach (BuchungBilanzBase buchung in buchungenAll.Values)
                {
                    IBuchung ibuchung = (IBuchung)buchung;

                    //Bereiche Nummer
                    if (settingsFibu.ListeErf.NummerVon > 0 && (buchung?.HauptBuchung?.Nummer ?? buchung.Nummer) < settingsFibu.ListeErf.NummerVon)
                    {
                        continue;
                    }
                    if (settingsFibu.ListeErf.NummerBis > 0 && (buchung?.HauptBuchung?.Nummer ?? buchung.Nummer) > settingsFibu.ListeErf.NummerBis)
                    {
                        continue;
                    }
                    //Bereich DbUser
                    //Wenn ein Datenbank User ausgew. ist, wird geprüft ob er drin ist.
                    if (!string.IsNullOrEmpty(settingsFibu.ListeErf.UserDbInitialCreated) && (buchung.ErstelltVon != settingsFibu.ListeErf.UserDbInitialCreated))
                        continue;

                    //Bereich Konten
                    if (konten != null && !konten.ContainsKey(ibuchung.GKontoId) && !konten.ContainsKey(ibuchung.KontoId)
                            && !konten.ContainsKey(buchung.SammelGKontoId) && !konten.ContainsKey(buchung.SammelKontoId))
                    {
                        bool isMatch = true;
                        foreach (BuchungBilanzZusatzBetr zusatz in ibuchung.ZusatzBetraege.GetZusaetze())
                        {
                            if (konten.ContainsKey(zusatz.KontoId))
                            {
                                isMatch = false;
                                break;
                            }
                        }
                        if (isMatch)
                            continue;
                    }

                    //Bereich Steuerschlüssel
                    if (steuerschlussels != null && !steuerschlussels.ContainsKey(ibuchung.SteuerschluesselId))
                    {
                        // When the booking's own tax key is not selected, the UmSt7 additional
                        // amount is checked, or the Steuer amount if there is no UmSt7 amount. The
                        // row is kept only if that amount exists and its key is selected. The
                        // empty branch is the keep case.
                        BuchungBilanzZusatzBetr zusatzBetr = ibuchung.ZusatzBetraege[BuchungBilZusatzBetraege.UmSt7]
                            ?? ibuchung.ZusatzBetraege[BuchungBilZusatzBetraege.Steuer];
                        if (zusatzBetr != null
                                && steuerschlussels.ContainsKey(zusatzBetr.SteuerschluesselId))
                        {
                            //Zusatzbetrag
                        }
                        else
                            continue;
                    }

                    //Bereich Kostenstellen
                    if (kostenstellen != null && !kostenstellen.ContainsKey(ibuchung.KostenstelleId))
                    {
                        continue;
                    }

                    //Bereich Kostenträger
                    if (kostentraegers != null && !kostentraegers.ContainsKey(ibuchung.KostentraegerId))
                    {
                        continue;
                    }

                    //Belegnummer
                    if (rxBelegnummer != null && !rxBelegnummer.IsMatch($"{ibuchung.Belegnummer}"))
                    {
                        continue;
                    }

                    //Erfassungstext durch DB Abfrage gefiltert

                    //Zusatztext 
                    if (rxText != null && !rxText.IsMatch($"{ibuchung.Zusatztext}"))
                    {
                        continue;
                    }

                    results.Add(ibuchung);
                }

                ReportColumnType sortColumn = settingsFibu.ListeErf.SortColumn;
                // The switch has only a default branch, so every sort column, including
                // Erfassungsnummer, goes through the same comparison delegate.
                switch (sortColumn)
                {
                    default:
                        // Caches each row's sort key for the length of this sort, so
                        // GetBuchungValue runs at most once per row instead of once per
                        // comparison. A failed lookup, or a value that is not IComparable, is
                        // stored as null.
                        Dictionary<IBuchung, IComparable> sortValues = new Dictionary<IBuchung, IComparable>();
                        results.Sort(delegate (IBuchung x, IBuchung y)
                        {
                            // Descending order is made by swapping the arguments. Because the swap
                            // happens before the null checks, rows without a sort value come last
                            // when ascending and first when descending.
                            if (settingsFibu.ListeErf.SortDesc)
                            {
                                //wir tauschen x/y
                                IBuchung tmp = x;
                                x = y;
                                y = tmp;
                            }

                            BuchungBilanzBase bx = (BuchungBilanzBase)x;
                            BuchungBilanzBase by = (BuchungBilanzBase)y;


                            IComparable valueX, valueY;

                            if (settingsFibu.ListeErf.SortColumn == ReportColumnType.Erfassungsnummer)
                            {
                                // Rows are ordered by the parent's number first, then by their own
                                // number. For example, a single booking 119 and parts 1 and 2 of
                                // booking 120 sort as 119, then 120/1, then 120/2.
                                long nrX = bx.HauptBuchung?.Nummer ?? bx.Nummer;
                                long nrY = by.HauptBuchung?.Nummer ?? by.Nummer;
                                int cmp = nrX.CompareTo(nrY);
                                if (cmp == 0)
                                {
                                    nrX = bx.Nummer;
                                    nrY = by.Nummer;
                                    cmp = nrX.CompareTo(nrY);
                                }
                                return cmp;
                            }
                            else
                            {
                                // If GetBuchungValue returns false, valueX keeps the null that
                                // TryGetValue gave it, and that null is cached.
                                if (!sortValues.TryGetValue(x, out valueX))
                                {
                                    string dummyS;
                                    object valueXO;
                                    if (DataManager.GetBuchungValue(TableList, ReportBuchung.CreateBuchung(x), settingsFibu.ListeErf.SortColumn, false, out dummyS, out valueXO))
                                    {
                                        // Account-number columns compare the display text wrapped
                                        // in TextNumberComparable. The flag passed to it is true
                                        // only when the year's Kontenplan exists and has type NYZ.
                                        if ((settingsFibu.ListeErf.SortColumn == ReportColumnType.KontoNr || settingsFibu.ListeErf.SortColumn == ReportColumnType.GKontoNr))
                                        {
                                            bool useNumber = (TableList.Wirtschaftsjahr.Kontenplan != null && TableList.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.NYZ);
                                            valueX = new TextNumberComparable(dummyS, useNumber);
                                        }
                                        else
                                        {
                                            valueX = valueXO as IComparable;
                                        }
                                    }
                                    sortValues.Add(x, valueX);
                                }

                                if (!sortValues.TryGetValue(y, out valueY))
                                {
                                    string dummyS;
                                    object valueYO;
                                    if (DataManager.GetBuchungValue(TableList, ReportBuchung.CreateBuchung(y), settingsFibu.ListeErf.SortColumn, false, out dummyS, out valueYO))
                                    {
                                        if ((settingsFibu.ListeErf.SortColumn == ReportColumnType.KontoNr || settingsFibu.ListeErf.SortColumn == ReportColumnType.GKontoNr))
                                        {
                                            bool useNumber = (TableList.Wirtschaftsjahr.Kontenplan != null && TableList.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.NYZ);
                                            valueY = new TextNumberComparable(dummyS, useNumber);
                                        }
                                        else
                                        {
                                            valueY = valueYO as IComparable;
                                        }
                                    }
                                    sortValues.Add(y, valueY);
                                }

                                // Two missing values count as equal, and a present value sorts
                                // before a missing one, before the descending swap is taken into
                                // account.
                                if (valueX == null && valueY == null)
                                    return 0;
                                if (valueX != null && valueY == null)
                                    return -1;
                                else if (valueX == null && valueY != null)
                                    return 1;
                                else
                                    return valueX.CompareTo(valueY);
                            }
                        });
                        break;
                }

                return results;
            }

            /// <summary>
            /// Writes the rows in passes. The first pass prints the rows that are not deleted in
            /// full and gives each deleted row a short placeholder. The next pass prints the
            /// deleted rows in full in their own table. For [A, B deleted, C], pass one makes a
            /// table with A, a placeholder for B, and C; A and C are then removed; pass two prints
            /// B in a deleted-only table; B is then removed and the loop ends.
            /// </summary>
            private void Assign(List<IBuchung> buchungen, Dictionary<ReportColumn, Dictionary<long, BuchungBilanzBase>> columnValues)
            {
                // Works on a copy, so the caller's list stays whole for AssignDeletedFoks.
                List<IBuchung> all = new List<IBuchung>(buchungen);

                while (all.Count > 0)
                {
                    // hasNotDeletedRows decides whether deleted rows become placeholders in this
                    // pass. deletedRowsOnly is true only when every remaining row is deleted, and
                    // it is passed to CreateTable for that pass.
                    bool hasNotDeletedRows = all.Exists(x => !((BuchungBilanzBase)x).Geloescht);
                    //Wir geben nur die gelöschten aus nach den nicht gelöschten
                    bool deletedRowsOnly = all.Exists(x => ((BuchungBilanzBase)x).Geloescht) && !hasNotDeletedRows;
                    ReportTable table = CreateTable(deletedRowsOnly, false);

                    foreach (IBuchung buchung in all)
                    {
                        BuchungBilanzBase bbuchung = (BuchungBilanzBase)buchung;
                        // In a placeholder row, the Erfassungsnummer cell shows the number, or
                        // "parent / part" for a part. The Betrag cell shows "gelöscht", and every
                        // other cell is blank.
                        if (bbuchung.Geloescht && hasNotDeletedRows)
                        {
                            //Hier nur als gelöscht markiert, vollständig wird sie nach den ungelöschten Zeilen ausgegeben
                            ReportTableRow deletedRow = table.AddRow();
                            foreach (ReportTableColumn deletedColumn in table.Columns)
                            {
                                ReportTableCell deletedCell = table.GetCell(deletedRow, deletedColumn);
                                if (deletedColumn.ReportColumn.Type == ReportColumnType.Erfassungsnummer)
                                {
                                    string numberOut = bbuchung.Nummer.ToString();
                                    if (bbuchung.HauptBuchung != null)
                                    {
                                        //Teilbuchung
                                        numberOut = $"{bbuchung.HauptBuchung.Nummer} / {bbuchung.Nummer}";
                                    }
                                    deletedCell.Value = DataManager.CheckCuttingText(deletedCell, numberOut);
                                }
                                else if (deletedColumn.ReportColumn.Type == ReportColumnType.Betrag)
                                {
                                    deletedCell.Value = DataManager.CheckCuttingText(deletedCell, "gelöscht");
                                }
                                else
                                {
                                    deletedCell.Value = string.Empty;
                                }
                            }
                            continue;
                        }


                        // CreateBuchungen may turn one booking and its additional amounts into
                        // several output rows, each written as its own table row.
                        foreach (ReportBuchung buchungen1a in new List<ReportBuchung>(ReportBuchung.CreateBuchungen(bbuchung, buchung.ZusatzBetraege)))
                        {
                            //Da die ausgegebenen PDFs so groß werden, dass sie gleich abstürzen
                            //müssen wir die Tabelle hin und wieder umformatieren
                            if (!DataManager.IfPossibleGenerateOneTable && table.Rows.Count > 4000)
                            {
                                AutoSizeColumns();
                                if (IsTableSplitFavorable(table, DefaultRowHeight * 2))
                                    table = CreateTable(deletedRowsOnly, false);
                            }

                            ReportTableRow row = table.AddRow();
                            foreach (ReportTableColumn column in table.Columns)
                            {
                                ReportTableCell cell = table.GetCell(row, column);
                                if (IsColumnBuchungValue(column.ReportColumn.Type))
                                {
                                    //Es gibt evtl. zusätzliche Beträge für eine Buchungszeile (Teilbuchung)
                                    //die aber in der Abfrage rausgefiltert wurden
                                    Dictionary<long, BuchungBilanzBase> colValues;
                                    // A value cell is filled only when this booking's ID is in
                                    // that column's set, so a row that falls outside one column's
                                    // time range shows blank there. The check uses the booking's
                                    // ID, while the value itself comes from the current output
                                    // row.
                                    if (columnValues.TryGetValue(column.ReportColumn, out colValues) && colValues.ContainsKey(bbuchung.Id))
                                    {
                                        string text; object value;
                                        if (DataManager.GetBuchungValue(this.TableList, buchungen1a, column.ReportColumn.Type, this.TableList.InTEuro, out text, out value))
                                        {
                                            cell.Value = DataManager.CheckCuttingText(cell, text);
                                        }
                                        // Account columns also carry the account object in
                                        // Userdata: GetKontoId(false) for the account columns and
                                        // GetKontoId(true) for the contra-account columns.
                                        if (column.ReportColumn.Type == ReportColumnType.KontoNr
                                                || column.ReportColumn.Type == ReportColumnType.KontoBez)
                                        {
                                            cell.Userdata = DataManager.GetKonto(this.TableList, buchungen1a.GetKontoId(false));
                                        }
                                        else if (column.ReportColumn.Type == ReportColumnType.GKontoNr
                                                || column.ReportColumn.Type == ReportColumnType.GKontoBez)
                                        {
                                            cell.Userdata = DataManager.GetKonto(this.TableList, buchungen1a.GetKontoId(true));
                                        }
                                    }
                                }
                                else if (column.ReportColumn.Type == ReportColumnType.Calculation)
                                {
                                    string text; object value;
                                    // Calculation columns are computed by Formula from the current
                                    // output row and the per-column sets.
                                    if (this.Formula(table, column, this.TableList.InTEuro, buchungen1a, columnValues, out text, out value))
                                    {
                                        cell.Value = DataManager.CheckCuttingText(cell, text);
                                    }
                                }
                                else if (column.ReportColumn.Type == ReportColumnType.FixText
                                        && !string.IsNullOrEmpty(column.ReportColumn.FixText.GetText(TableList.LanguageCulture)))
                                {
                                    cell.Value = DataManager.CheckCuttingText(cell, column.ReportColumn.FixText.GetText(TableList.LanguageCulture));
                                }
                            }
                        }

                        if (deletedRowsOnly)
                        {
                            // In the deleted-only pass with ShowWithInfo or ShowOnlyWithInfo, each
                            // BuchungGeloescht row is followed by an info row and then an empty
                            // spacer row. The info row names who deleted it and when, and it
                            // starts in the first column spanning Columns.Count - 1.
                            if (settingsFibu.ListeErf.AnzeigeGeloeschte == ReportSettingsFibu.ErfListeAnzeigeGeloeschte.ShowWithInfo
                                    || settingsFibu.ListeErf.AnzeigeGeloeschte == ReportSettingsFibu.ErfListeAnzeigeGeloeschte.ShowOnlyWithInfo)
                            {
                                // A table without columns has no first column to hold the info
                                // text, so no info row is added.
                                if (table.Columns.Count > 0)
                                {
                                    BuchungGeloescht deletedBuchung;
                                    if ((deletedBuchung = buchung as BuchungGeloescht) != null)
                                    {
                                        ReportTableRow lastRow = table.AddRowEmpty();
                                        ReportTableCell lastCell = table.GetCell(lastRow, table.Columns[0]);
                                        lastCell.Value = string.Format("Gelöscht von {0} am {1}", deletedBuchung.GeloeschtVonPlaintext, deletedBuchung.GeloeschtAm);
                                        lastCell.AlignmentHorz = ReportAlignmentHorz.Left;
                                        lastCell.AlignmentVert = ReportAlignmentVert.Center;
                                        lastCell.ColSpan = table.Columns.Count - 1;
                                        //Etwas Abstand nach Zeile
                                        table.AddRowEmpty();
                                    }
                                }
                            }
                        }

                    }

                    // RemoveAll returns how many non-deleted rows it removed. After a mixed pass
                    // only deleted rows remain for the next pass. A result of zero means the pass
                    // just finished was the deleted-only one, so the deleted rows are removed too
                    // and the loop ends.
                    if (all.RemoveAll(x => !((BuchungBilanzBase)x).Geloescht) == 0)
                    {
                        //Es waren nur gelöschte Buchungen in der Tabelle
                        all.RemoveAll(x => ((BuchungBilanzBase)x).Geloescht);
                    }
                }

                // Column widths are fitted once more after all passes, covering the last table,
                // which the 4000-row check may never have reached.
                AutoSizeColumns();
            }

            /// <summary>
            /// Walks the rows in their sorted order and, for each one with logged document
            /// removals, writes a block into one shared table. That table is created only when the
            /// first such row is found. The number goes into the Erfassungsnummer column, and the
            /// text goes in the next column, spanning to the end of the row.
            /// </summary>
            private void AssignDeletedFoks(List<IBuchung> buchungen, Dictionary<long, List<Tuple<BuchungBilanzDokument, string>>> deletedBuchungDoks)
            {
                ReportTable table = null;
                ReportColumn beginColumn = null;
                int beginColumnNr = 0;

                foreach (IBuchung buchung in buchungen)
                {
                    BuchungBilanzBase bbuchung = (BuchungBilanzBase)buchung;
                    if (deletedBuchungDoks.TryGetValue(buchung.Id, out List<Tuple<BuchungBilanzDokument, string>> deletions))
                    {
                        if (table == null)
                        {
                            // The second argument true marks this as the document table, unlike
                            // the booking tables Assign creates.
                            table = CreateTable(false, true);
                            //Die Dokumente rechts von Beginn Erfassungsnummer ausgeben
                            beginColumn = table.Columns.FirstOrDefault(x => x.ReportColumn.Type == ReportColumnType.Erfassungsnummer)?.ReportColumn;
                            // The layout needs an Erfassungsnummer column with at least two
                            // columns to its right. For example, with 6 columns and the number at
                            // index 4, 4 >= 4 fails the check. The message row is written and the
                            // method stops, so no document rows are added at all.
                            if (beginColumn == null || (beginColumnNr = table.Columns.IndexOf(table.FindColumn(beginColumn))) >= table.Columns.Count - 2)
                            {
                                ReportTableRow row = table.AddRow();
                                ReportTableCell cell = table.GetCell(row, table.Columns[0]);
                                cell.Value = "Auswertungsstruktur lässt Anzeige der entfernten Dokumente nicht zu.";
                                cell.AlignmentHorz = ReportAlignmentHorz.Left;
                                cell.AlignmentVert = ReportAlignmentVert.Center;
                                cell.ColSpan = table.Columns.Count - 1;
                                return;
                            }
                        }
                        else
                        {
                            //Wir müssen die Tabelle hin und wieder umformatieren
                            if (!DataManager.IfPossibleGenerateOneTable && table.Rows.Count > 4000)
                            {
                                AutoSizeColumns();
                                if (IsTableSplitFavorable(table, DefaultRowHeight * 2))
                                    table = CreateTable(false, true);
                            }
                        }

                        // The first document line shares this row with the bold, right-aligned
                        // number. Every later document of the same booking starts a new row.
                        ReportTableRow rowDeleted = table.AddRowEmpty();
                        ReportTableCell cellDeleted = table.GetCell(rowDeleted, table.FindColumn(beginColumn));
                        string numberOut = bbuchung.Nummer.ToString();
                        if (bbuchung.HauptBuchung != null)
                        {
                            //Teilbuchung
                            numberOut = $"{bbuchung.HauptBuchung.Nummer} / {bbuchung.Nummer}";
                        }
                        cellDeleted.Value = DataManager.CheckCuttingText(cellDeleted, numberOut);
                        cellDeleted.AlignmentHorz = ReportAlignmentHorz.Right;
                        cellDeleted.AlignmentVert = ReportAlignmentVert.Center;
                        cellDeleted.FontStyle |= FontStyle.Bold;

                        bool firstRow = true;
                        foreach (Tuple<BuchungBilanzDokument, string> deleted in deletions)
                        {
                            if (!firstRow)
                                rowDeleted = table.AddRowEmpty();
                            firstRow = false;
                            // A removed document names its remover, taken from Item2 or else from
                            // GeaendertVon, and GeaendertAm. A document that was not removed but
                            // belongs to a BuchungGeloescht names who deleted the booking and
                            // when.
                            string text = "Dokument '" + deleted.Item1.Dok.Dateiname + "'";
                            if (deleted.Item1.Geloescht)
                            {
                                text += string.Format(" entfernt von {0} am {1}", deleted.Item2 ?? deleted.Item1.GeaendertVon, deleted.Item1.GeaendertAm);
                            }
                            else if (bbuchung is BuchungGeloescht)
                            {
                                text += string.Format(", Buchung wurde gelöscht von {0} am {1}", ((BuchungGeloescht)bbuchung).GeloeschtVonPlaintext, ((BuchungGeloescht)bbuchung).GeloeschtAm);
                            }

                            // The text cell sits one column right of the number and spans the
                            // remaining Columns.Count - beginColumnNr - 1 columns. Userdata
                            // carries the document object.
                            ReportTableCell cellDeleted2 = table.GetCell(rowDeleted, table.Columns[beginColumnNr + 1]);
                            cellDeleted2.Value = text;
                            cellDeleted2.AlignmentHorz = ReportAlignmentHorz.Left;
                            cellDeleted2.AlignmentVert = ReportAlignmentVert.Center;
                            cellDeleted2.ColSpan = table.Columns.Count - beginColumnNr - 1;
                            cellDeleted2.Userdata = deleted.Item1.Dok;
                            // A non-empty deletion comment adds two rows in the text column: an
                            // underlined "Löschkommentar:" heading, then the comment itself.
                            if (deleted.Item1.Geloescht && !String.IsNullOrEmpty(deleted.Item1.DeleteComment))
                            {
                                rowDeleted = table.AddRowEmpty();
                                ReportTableCell cellDeletedComment = table.GetCell(rowDeleted, table.Columns[beginColumnNr + 1]);
                                cellDeletedComment.Value = "Löschkommentar:";
                                cellDeletedComment.AlignmentHorz = ReportAlignmentHorz.Left;
                                cellDeletedComment.AlignmentVert = ReportAlignmentVert.Center;
                                cellDeletedComment.ColSpan = table.Columns.Count - beginColumnNr - 1;
                                cellDeletedComment.FontStyle |= FontStyle.Underline;

                                rowDeleted = table.AddRowEmpty();
                                ReportTableCell cellDeletedComment2 = table.GetCell(rowDeleted, table.Columns[beginColumnNr + 1]);
                                cellDeletedComment2.Value = deleted.Item1.DeleteComment;
                                cellDeletedComment2.AlignmentHorz = ReportAlignmentHorz.Left;
                                cellDeletedComment2.AlignmentVert = ReportAlignmentVert.Center;
                                cellDeletedComment2.ColSpan = table.Columns.Count - beginColumnNr - 1;
                            }
                            //Wir fügen eine leere Zeile zwischen den entfernten Dokumenten ein
                            table.AddRowEmpty();
                        }
                    }
                }
            }
        }
    }
}
