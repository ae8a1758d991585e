/*
 * Loads soft-deleted financial-accounting bookings for one mandant and fiscal year, and checks
 * account values. Both loaders first raise OnBeforeLoadBuchungswerte, then make two passes: one
 * for deleted bookings and one for deleted part bookings of main bookings. The SQL for each pass
 * comes from SqlDeletedFibuBuchungen, which unions one subquery per fiscal year and search date
 * and adds the list filters carried by the event args. The full loader then works out who deleted
 * each booking and when, and attaches the main booking; the simple loader returns only ids and
 * numbers. PruefKontenwerte compares account values computed from bookings with those from
 * KontenwertManager.
 */
using Vallalia.Data;
using Vallalia.CloneService;
using Vallalia.Connector;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Drawing;
using Vallalia.IO;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {

        #region Löschung

        #region LoadDeletedFibuBuchungen

        /// <summary>
        /// Returns the deleted bookings keyed by id, gathered over both passes. An id that turns up
        /// in both passes makes Dictionary.Add throw. When geloeschtHauptMitTeilAuchHauptLiefern is
        /// false, a main booking loaded in the first pass is dropped again as soon as one of its
        /// deleted part bookings shows up in the second pass.
        /// </summary>
        private Dictionary<long, T> LoadDeletedFibuBuchungen<T>(long mandantId, long wirtschaftsjahrId, DateTime beginn, DateTime ende, bool geloeschtHauptMitTeilAuchHauptLiefern)
        where T : BuchungGeloescht, new()
        {
            Dictionary<long, T> rv = new Dictionary<long, T>();
            // Caches user lookups by user id string for this call only, so each distinct user
            // costs one Pool.GetUserFromUserId call. A null result is cached too and is not looked
            // up again.
            Dictionary<string, IDbUser> cachedUsers = new Dictionary<string, IDbUser>();
            // The args are raised before any SQL is built. The BuchungSearchDate and list filter
            // fields they hold after the handlers ran decide the search date and the extra WHERE
            // clauses.
            BeforeLoadBuchungswerteEventArgs beforeLoadBuchungswerteData = new BeforeLoadBuchungswerteEventArgs(mandantId, BuchungBilanzTypen.Finanzbuchhaltung, new[] { wirtschaftsjahrId }, beginn, ende, Array.Empty<long>());
            OnBeforeLoadBuchungswerte(beforeLoadBuchungswerteData);
            // erst ganz frés gelöschte Buchungen, dann Teilbuchungen gelöschter Hauptbuchungen...
            for (int run = 0; run < 2; run++)
            {
                bool includeTeilBuchungen = run == 1;
                // The leading NULL column is only a position marker: LoadFromReader starts at the
                // column right after it, which is where StandardFieldList begins. The out table
                // name is not needed here.
                string sql = SqlDeletedFibuBuchungen(beforeLoadBuchungswerteData.BuchungSearchDate, mandantId, wirtschaftsjahrId, " NULL AS startIdxBuchung, " + StandardFieldList + " ", beginn, ende, includeTeilBuchungen, beforeLoadBuchungswerteData, out string _);
                List<T> buchungen = new List<T>();
                using (DbDataReader r = VallaliaDataConnector.ExecuteReader(Connection, sql))
                {
                    while (r.Read())
                    {
                        // The marker ordinal is the same for every row; its value plus one is the
                        // first booking field.
                        int startIdxBuchung = r.GetOrdinal("startIdxBuchung");
                        T b = new T();
                        // BeginInit/EndInit bracket the load from the reader, and again when
                        // HauptBuchung is set further down.
                        b.BeginInit();
                        LoadFromReader(r, b, startIdxBuchung + 1);
                        b.EndInit();
                        rv.Add(b.Id, b);
                        buchungen.Add(b);
                    }
                }
                if (buchungen.Count > 0)
                {
                    // Extra amounts are loaded in one batch for all bookings of this pass, with
                    // the pass's part-booking flag passed along.
                    LoadZusatzbetraege(includeTeilBuchungen, Array.ConvertAll(buchungen.ToArray(), x => x.ZusatzBetraege), false, CancellationToken.None);
                    // Corrections are looked up by the ids of this pass only and come back keyed
                    // by booking id.
                    Dictionary<long, BuchungKorrektur> korrekturen = LoadKorrekturenPg<BuchungKorrektur>(mandantId, BuchungBilanzTypen.Finanzbuchhaltung, buchungen.Select(x => x.Id), false);
                    foreach (T deletedBuchung in buchungen)
                    {
                        // Only in the second pass: removing a main id that rv does not hold does
                        // nothing.
                        if (includeTeilBuchungen && !geloeschtHauptMitTeilAuchHauptLiefern)
                        {
                            rv.Remove(deletedBuchung.HauptBuchungId);
                        }
                        // Without a correction, the booking's own change stamp counts as the
                        // deletion, or its creation stamp when it was never changed later. Because
                        // the test is a strict >, equal stamps pick the creation side. Example:
                        // ErstelltAm 1 Mar and GeaendertAm 5 Mar give GeloeschtAm 5 Mar and
                        // GeloeschtVon = GeaendertVon.
                        if (!korrekturen.TryGetValue(deletedBuchung.Id, out BuchungKorrektur korrektur))
                        {
                            deletedBuchung.GeloeschtAm = deletedBuchung.GeaendertAm > deletedBuchung.ErstelltAm ? deletedBuchung.GeaendertAm : deletedBuchung.ErstelltAm;
                            deletedBuchung.GeloeschtVon = deletedBuchung.GeaendertAm > deletedBuchung.ErstelltAm ? deletedBuchung.GeaendertVon : deletedBuchung.ErstelltVon;
                            if (!cachedUsers.TryGetValue(deletedBuchung.GeloeschtVon, out IDbUser user))
                            {
                                cachedUsers.Add(deletedBuchung.GeloeschtVon, user = Pool.GetUserFromUserId(deletedBuchung.GeloeschtVon));
                            }
                            // Falls back to the raw user id when no user is found or the user has
                            // no display name.
                            deletedBuchung.GeloeschtVonPlaintext = user?.DisplayName ?? deletedBuchung.GeloeschtVon;
                        }
                        else
                        {
                            // With a correction, its later stamp is the default; a history entry
                            // flagged Geloescht, found in the loop below, overrides it.
                            deletedBuchung.GeloeschtAm = korrektur.GeaendertAm > korrektur.ErstelltAm ? korrektur.GeaendertAm : korrektur.ErstelltAm;
                            deletedBuchung.GeloeschtVon = korrektur.GeaendertAm > korrektur.ErstelltAm ? korrektur.GeaendertVon : korrektur.ErstelltVon;
                            deletedBuchung.GeloeschtVonPlaintext = korrektur.GeaendertAm > korrektur.ErstelltAm ? korrektur.GeaendertVonPlaintext : korrektur.ErstelltVonPlaintext;
                            // Versuche den Zeitpunkt sowie den Bearbeiter der Loeschung in der Korrektur-Historie zu finden falls vorhanden
                            for (int i = korrektur.HistoryList.Count - 1; i >= 0; i--)
                            {
                                // The scan runs from the last index, so the flagged entry with the
                                // highest index wins and the loop stops there.
                                if (korrektur.HistoryList[i].Geloescht)
                                {
                                    deletedBuchung.GeloeschtAm = korrektur.HistoryList[i].GeaendertAm;
                                    deletedBuchung.GeloeschtVon = korrektur.HistoryList[i].GeaendertVon;
                                    deletedBuchung.GeloeschtVonPlaintext = korrektur.HistoryList[i].GeaendertVonPlaintext;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // evtl. Hauptbuchungen nachladen

            Dictionary<long, Dictionary<long, List<T>>> buchungenNachLoeschbuchung = new Dictionary<long, Dictionary<long, List<T>>>();
            // Groups every collected booking that has a main booking, from either pass, first by
            // fiscal year and then by main id. This allows one query per year.
            foreach (T deletedBuchung in rv.Values)
            {
                if (deletedBuchung.HauptBuchungId != 0)
                {
                    if (!buchungenNachLoeschbuchung.TryGetValue(deletedBuchung.WirtschaftsjahrId, out Dictionary<long, List<T>> listeNachHauptbuchungId))
                    {
                        buchungenNachLoeschbuchung.Add(deletedBuchung.WirtschaftsjahrId, listeNachHauptbuchungId = new Dictionary<long, List<T>>());
                    }
                    if (!listeNachHauptbuchungId.TryGetValue(deletedBuchung.HauptBuchungId, out List<T> teile))
                    {
                        listeNachHauptbuchungId.Add(deletedBuchung.HauptBuchungId, teile = new List<T>());
                    }
                    teile.Add(deletedBuchung);
                }
            }

            // Nothing further is loaded when no collected booking has a main booking.
            if (buchungenNachLoeschbuchung.Count > 0)
            {
                foreach (long wirtschaftsjahrIdDeleted in buchungenNachLoeschbuchung.Keys)
                {
                    Dictionary<long, List<T>> buchungenNachHauptbuchung = buchungenNachLoeschbuchung[wirtschaftsjahrIdDeleted];
                    // The query has no filter on geloescht, so deleted main bookings are found as
                    // well. Only ids of the current year's group are queried.
                    string sql = string.Format
                    (
@"SELECT {0} 
FROM {1} 
WHERE mandantid = {2} AND wirtschaftsjahrid = {3} AND typ = {4} AND id IN({5})
", StandardFieldList, StandardFromList, mandantId, wirtschaftsjahrIdDeleted, (int)BuchungBilanzTypen.Finanzbuchhaltung, VallaliaDbUtils.JoinCollection(buchungenNachHauptbuchung.Keys)
                    );
                    using (DbDataReader r = VallaliaDataConnector.ExecuteReader(Connection, sql))
                    {
                        while (r.Read())
                        {
                            BuchungBilanzBase hauptbuchung = new BuchungBilanzBase();
                            hauptbuchung.BeginInit();
                            LoadFromReader(r, hauptbuchung);
                            hauptbuchung.EndInit();
                            // Every part booking that refers to the loaded main booking gets the
                            // same BuchungBilanzBase instance. Part bookings whose main id yields
                            // no row keep HauptBuchung unset.
                            if (buchungenNachHauptbuchung.TryGetValue(hauptbuchung.Id, out List<T> teilbuchungen))
                            {
                                foreach (T b in teilbuchungen)
                                {
                                    b.BeginInit();
                                    b.HauptBuchung = hauptbuchung;
                                    b.EndInit();
                                }
                            }
                        }
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// Same as the overload below, without a way to cancel.
        /// </summary>
        public Dictionary<long, BuchungGeloeschtSimple> LoadDeletedFibuBuchungenSimple(long mandantId, long wirtschaftsjahrId)
        {
            return LoadDeletedFibuBuchungenSimple(mandantId, wirtschaftsjahrId, CancellationToken.None);
        }

        /// <summary>
        /// Lightweight variant with the same two passes. It uses no date range (both bounds are
        /// DateTime.MinValue) and returns only id, number, main id, main number and fiscal year.
        /// The outer GROUP BY with MAX(id) folds rows that share number, main id, deletion flag and
        /// year into one. Example: ids 10 and 14, both number 7 in the same year and under the same
        /// main booking, give one entry with id 14.
        /// </summary>
        public Dictionary<long, BuchungGeloeschtSimple> LoadDeletedFibuBuchungenSimple(long mandantId, long wirtschaftsjahrId, CancellationToken cancellationToken)
        {
            try
            {
                Dictionary<long, BuchungGeloeschtSimple> rv = new Dictionary<long, BuchungGeloeschtSimple>();
                BeforeLoadBuchungswerteEventArgs beforeLoadBuchungswerteData = new BeforeLoadBuchungswerteEventArgs(mandantId, BuchungBilanzTypen.Finanzbuchhaltung, new[] { wirtschaftsjahrId }, DateTime.MinValue, DateTime.MinValue, Array.Empty<long>());
                OnBeforeLoadBuchungswerte(beforeLoadBuchungswerteData);
                // erst ganz frés gelöschte Buchungen, dann Teilbuchungen gelöschter Hauptbuchungen...
                for (int run = 0; run < 2; run++)
                {
                    // Cancellation is checked at the start of each pass and before each per-year
                    // main-booking query; the commands get the token as well.
                    cancellationToken.ThrowIfCancellationRequested();
                    bool includeTeilBuchungen = run == 1;
                    string sql = "\r\nSELECT MAX(id) AS id, nummer, hauptbuchungid, geloescht, wirtschaftsjahrid FROM\r\n(\r\n" + SqlDeletedFibuBuchungen(beforeLoadBuchungswerteData.BuchungSearchDate, mandantId, wirtschaftsjahrId, " " + StandardFromList + ".id, " + StandardFromList + ".nummer, " + StandardFromList + ".hauptbuchungid, " + StandardFromList + ".geloescht, " + StandardFromList + ".wirtschaftsjahrid ", DateTime.MinValue, DateTime.MinValue, includeTeilBuchungen, beforeLoadBuchungswerteData, out string _) + "\r\n) AS x\r\nGROUP BY x.nummer, x.hauptbuchungid, x.geloescht, x.wirtschaftsjahrid \r\n";
                    // Built anew for each pass, so main numbers are filled in only for the entries
                    // of the current pass.
                    Dictionary<long, Dictionary<long, List<BuchungGeloeschtSimple>>> bgbhauptbuchungsnummern = new Dictionary<long, Dictionary<long, List<BuchungGeloeschtSimple>>>();
                    using (DbCommand command = CreateCommand(sql, cancellationToken))
                    {
                        using (DbDataReader r = command.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                // Rows whose geloescht flag is false are skipped.
                                if (r.GetBoolean("geloescht"))
                                {
                                    BuchungGeloeschtSimple info = new BuchungGeloeschtSimple
                                    {
                                        Id = r.GetLong("id"),
                                        Nummer = r.GetLong("nummer"),
                                        HauptBuchungId = r.GetLong("hauptbuchungid"),
                                        WirtschaftsjahrId = r.GetLong("wirtschaftsjahrid"),
                                    };
                                    // A repeated id across the two passes makes Add throw.
                                    rv.Add(info.Id, info);
                                    // Entries with a main id are grouped by year and main id so
                                    // that main numbers can be read with one query per year.
                                    if (info.HauptBuchungId > 0)
                                    {
                                        long wirtschaftsjahrIdDeleted = r.GetLong("wirtschaftsjahrid");
                                        if (!bgbhauptbuchungsnummern.TryGetValue(wirtschaftsjahrIdDeleted, out Dictionary<long, List<BuchungGeloeschtSimple>> bgbnummern))
                                        {
                                            bgbhauptbuchungsnummern.Add(wirtschaftsjahrIdDeleted, bgbnummern = new Dictionary<long, List<BuchungGeloeschtSimple>>());
                                        }
                                        if (!bgbnummern.TryGetValue(info.HauptBuchungId, out List<BuchungGeloeschtSimple> teile))
                                        {
                                            bgbnummern.Add(info.HauptBuchungId, teile = new List<BuchungGeloeschtSimple>());
                                        }
                                        teile.Add(info);
                                    }
                                }
                            }
                        }
                    }
                    if (bgbhauptbuchungsnummern.Count > 0)
                    {
                        foreach (long wirtschaftsjahrIdDeleted in bgbhauptbuchungsnummern.Keys)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            Dictionary<long, List<BuchungGeloeschtSimple>> bgbnummern = bgbhauptbuchungsnummern[wirtschaftsjahrIdDeleted];
                            // Only top-level main bookings (hauptbuchungid IS NULL) with amount
                            // type Normal or Sonstiges are matched. Their deletion flag is not
                            // checked.
                            sql = string.Format
                            (
    @"SELECT id, nummer 
FROM buchungbilanzbase 
WHERE hauptbuchungid IS NULL AND mandantid = {0} AND wirtschaftsjahrid = {1} AND typ = {2} AND betragtyp IN ({3}, {4}) AND id IN({5})", mandantId, wirtschaftsjahrIdDeleted, (int)BuchungBilanzTypen.Finanzbuchhaltung, (int)BuchungBetragTypen.Normal, (int)BuchungBetragTypen.Sonstiges, VallaliaDbUtils.JoinCollection(bgbnummern.Keys)
                            );
                            using (DbCommand command = CreateCommand(sql, cancellationToken))
                            {
                                using (DbDataReader r = command.ExecuteReader())
                                {
                                    while (r.Read())
                                    {
                                        long id = r.GetLong("id");
                                        long nummer = r.GetLong("nummer");
                                        // Each part entry under this main id gets its number.
                                        // Entries whose main booking is not matched keep the
                                        // default HauptBuchungNummer.
                                        if (bgbnummern.TryGetValue(id, out List<BuchungGeloeschtSimple> geloekschteTeilbuchungen))
                                        {
                                            geloekschteTeilbuchungen.ForEach(x => x.HauptBuchungNummer = nummer);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return rv;
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                // Once cancellation was requested, any exception from the block, such as a
                // provider error from an aborted command, is turned into
                // OperationCanceledException.
                throw new OperationCanceledException(cancellationToken);
            }
        }
        #endregion


        #region SqlDeletedFibuBuchungen

        /// <summary>
        /// Builds the SQL text as a UNION of subqueries, one for each pair of fiscal year and
        /// search date. The requested year is always in the list. For any search date other than
        /// RStart, every other year that holds matching deleted bookings is added without
        /// duplicates. sqlFields must be qualified with StandardFromList; the prefix is rewritten
        /// to the alias bTrue or teil. tableQualifiedName ends up as the alias of the last subquery
        /// built.
        /// </summary>
        private string SqlDeletedFibuBuchungen(BuchungSearchDates buchungSearchDate, long mandantId, long wirtschaftsjahrId, string sqlFields, DateTime beginn, DateTime ende, bool teilBuchungen, BeforeLoadBuchungswerteEventArgs bbe, out string tableQualifiedName)
        {
            List<long> alleGesuchtenWirtschaftsjahre = new List<long> { wirtschaftsjahrId };
            if (buchungSearchDate != BuchungSearchDates.RStart)
            {
                // Period condition with no table alias, for the requested year only; the GROUP BY
                // yields each matching year once.
                string sqlCheckWirtschaftsjahre =
                    string.Format
                    (
@"
SELECT wirtschaftsjahrid 
FROM buchungbilanzbase 
WHERE geloescht = true AND mandantid = {0} AND typ = {1} AND betragtyp IN ({2}, {3})
AND {4}
GROUP BY wirtschaftsjahrid
", mandantId, (int)BuchungBilanzTypen.Finanzbuchhaltung, (int)BuchungBetragTypen.Normal, (int)BuchungBetragTypen.Sonstiges
                    , BuchungBilanzBaseManager.SqlBuchungZeitraum(Connection.ServerType, "", buchungSearchDate, new[] { wirtschaftsjahrId }, default(BuchungBilanzBaseManager.SqlBuchungZeitraumParamFlags))
                    );
                // In welchen WJ gibt es überhaulpt gelöschte Buchungen? Sonst sparen wir uns die Umwege (der lastChange könnte entsprechend erstellt werden, wenn ja)
                using (DbDataReader r = VallaliaDataConnector.ExecuteReader(Connection, sqlCheckWirtschaftsjahre))
                {
                    while (r.Read())
                    {
                        long wirtschaftsjahrIdToCheck = r.GetLong(0);
                        if (!alleGesuchtenWirtschaftsjahre.Contains(wirtschaftsjahrIdToCheck))
                        {
                            alleGesuchtenWirtschaftsjahre.Add(wirtschaftsjahrIdToCheck);
                        }
                    }
                }
            }

            tableQualifiedName = null;
            string subWhereBuchungZeitraum = string.Empty;
            // Stays at the single requested date while only the requested year is searched.
            // Otherwise every year, the requested one included, is searched with RStart plus the
            // matching Anfangsbestand variant. NotSet and the Soll dates map to
            // AnfangsbestandSoll, the Haben dates to AnfangsbestandHaben, and the OhneJVZ dates
            // and Stichtag to AnfangsbestandOhneJVZ. Any other date gets RStart alone.
            BuchungSearchDates[] searchDates = new[] { buchungSearchDate };
            if (alleGesuchtenWirtschaftsjahre.Any(x => x != wirtschaftsjahrId))
            {
                // Es gibt gelöschte Buchungen, auf die aperiodische Verweise zeigen. 
                // Bei Zeitraumsuche kann man machen was man will, da man ja nicht immer weiß in welchem WJ der Verweis ist
                // Bei den anderen Suchen ist das anders, da muss man die Stichtgags-Suchen ggf. erweitern

                searchDates = new[] { BuchungSearchDates.RStart };

                if (buchungSearchDate == BuchungSearchDates.NotSet)
                {
                    // Vor bzw. kA
                    searchDates = new[] { BuchungSearchDates.RStart, BuchungSearchDates.AnfangsbestandSoll };
                }
                else if (buchungSearchDate == BuchungSearchDates.AnfangsbestandSoll || buchungSearchDate == BuchungSearchDates.BisSoll)
                {
                    searchDates = new[] { BuchungSearchDates.RStart, BuchungSearchDates.AnfangsbestandSoll };
                }
                else if (buchungSearchDate == BuchungSearchDates.AnfangsbestandHaben || buchungSearchDate == BuchungSearchDates.BisHaben)
                {
                    searchDates = new[] { BuchungSearchDates.RStart, BuchungSearchDates.AnfangsbestandHaben };
                }
                else if (buchungSearchDate == BuchungSearchDates.AnfangsbestandOhneJVZ || buchungSearchDate == BuchungSearchDates.BisOhneJVZ)
                {
                    searchDates = new[] { BuchungSearchDates.RStart, BuchungSearchDates.AnfangsbestandOhneJVZ };
                }
                else if (buchungSearchDate == BuchungSearchDates.Stichtag)
                {
                    searchDates = new[] { BuchungSearchDates.RStart, BuchungSearchDates.AnfangsbestandOhneJVZ };
                }
            }

            // Passed by ref into every subquery built below, starting from null.
            long? referenzId = null;
            foreach (long wirtschaftsjahrIdToCheck in alleGesuchtenWirtschaftsjahre)
            {
                foreach (BuchungSearchDates searchDate in searchDates)
                {
                    BuchungBilanzBaseManager.SqlBuchungZeitraumParamFlags sqlBuchungZeitraumParams = default(BuchungBilanzBaseManager.SqlBuchungZeitraumParamFlags);
                    // The flags depend on the requested date and not on the loop's searchDate:
                    // NotSet adds RStop, Stichtag adds ZulassedStartsOnly, and every other date
                    // uses no flags.
                    if (buchungSearchDate == BuchungSearchDates.NotSet)
                    {
                        // D.h. "bis Anfang Berichtszeitraum form = bis dem Berichtszeitraum vorausgehenden Stichtag"
                        sqlBuchungZeitraumParams |= BuchungBilanzBaseManager.SqlBuchungZeitraumParamFlags.RStop;
                    }
                    else if (buchungSearchDate == BuchungSearchDates.Stichtag)
                    {
                        sqlBuchungZeitraumParams |= BuchungBilanzBaseManager.SqlBuchungZeitraumParamFlags.ZulassedStartsOnly;
                    }
                    tableQualifiedName = "bTrue";
                    // In the part pass the inner query selects only ids; the outer part query uses
                    // them as an IN list of main bookings.
                    string childSqlFields = teilBuchungen ? " " + StandardFromList + ".id " : sqlFields;
                    string sql = SqlDeletedFibuBuchungen(mandantId, wirtschaftsjahrIdToCheck, childSqlFields.Replace(StandardFromList + ".", "bTrue."), ref referenzId);
                    // The period condition uses the requested year plus beginn and ende, even when
                    // the subquery runs over another year.
                    sql += " AND " + BuchungBilanzBaseManager.SqlBuchungZeitraum(Connection.ServerType, "bTrue", searchDate, new[] { wirtschaftsjahrId }, sqlBuchungZeitraumParams, beginn, ende) + " ";
                    if (bbe != null)
                    {
                        // The list filters below are added only to the inner bTrue query. In the
                        // part pass they therefore restrict which deleted main bookings qualify,
                        // not the part rows themselves.
                        if (!string.IsNullOrEmpty(bbe.ListeBuchungSearchText))
                        {
                            // If the search text was not recognized as a regular expression, search for the text as a substring
                            if (!bbe.ListeBuchungSearchTextIsRegexPattern)
                            {
                                // Plain substring search: the text is escaped for LIKE and matched
                                // case-insensitively anywhere in zusatztext.
                                sql += " AND bTrue.zusatztext ILIKE E'%" + VallaliaDbUtils.EscapeStringForPsqlLike(bbe.ListeBuchungSearchText) + "%' ";
                            }
                            // Otherwise, treat it as a regular expression and search the pattern in a case-insensitive way
                            else
                            {
                                // In the regex case only single quotes are doubled before ~*, the
                                // case-insensitive PostgreSQL regex match.
                                sql += " AND bTrue.zusatztext ~* '" + bbe.ListeBuchungSearchText.Replace("'", "''") + "' ";
                            }
                        }
                        // A zero amount means no amount filter. Default compares with =, True with
                        // > and False with <. ToString("F") uses the current culture, so the comma
                        // is replaced; for example, 1234.5 in a German culture becomes "1234,50"
                        // and is sent as 1234.50.
                        if (bbe.ListeBuchungSearchBetrag != 0)
                        {
                            string op = "=";
                            switch (bbe.ListeBuchungSearchBetragEqual)
                            {
                                case BooleanDefaultable.Default: op = "="; break;
                                case BooleanDefaultable.True: op = ">"; break;
                                case BooleanDefaultable.False: op = "<"; break;
                            }
                            sql += " AND bTrue.betrag " + op + " " + bbe.ListeBuchungSearchBetrag.ToString("F").Replace(",", ".") + " ";
                            // The debit/credit filter applies only together with an amount filter.
                            if (bbe.ListeBuchungSearchBetragSHKz != SollHabenKennzeichen.Unbekannt)
                            {
                                sql += string.Format(" AND bTrue.sollhaben = {0} ", (int)bbe.ListeBuchungSearchBetragSHKz);
                            }
                        }
                        // In descending lists the start number is the upper bound and the end
                        // number the lower bound. Example: descending with start 500 and end 100
                        // gives nummer <= 500 AND nummer >= 100. The ascending case reverses this.
                        if (bbe.ListeBuchungStartNr > 0)
                        {
                            if (bbe.ListeBuchungDescending)
                            {
                                sql += string.Format(" AND bTrue.nummer <= {0} ", bbe.ListeBuchungStartNr);
                            }
                            else
                            {
                                sql += string.Format(" AND bTrue.nummer >= {0} ", bbe.ListeBuchungStartNr);
                            }
                        }
                        if (bbe.ListeBuchungEndNr > 0)
                        {
                            if (bbe.ListeBuchungDescending)
                            {
                                sql += string.Format(" AND bTrue.nummer >= {0} ", bbe.ListeBuchungEndNr);
                            }
                            else
                            {
                                sql += string.Format(" AND bTrue.nummer <= {0} ", bbe.ListeBuchungEndNr);
                            }
                        }

                    }
                    if (teilBuchungen)
                    {
                        tableQualifiedName = "teil";
                        // Selects deleted part rows whose main booking is either still live or
                        // listed by the inner query. When the main booking is live, the part
                        // qualifies only if no live part with the same number remains under it,
                        // meaning it was deleted without a replacement. When the main booking is
                        // deleted, it must be one of the ids that passed the inner filters.
                        sql =
                    string.Format
                    (
@" SELECT {0} 
FROM buchungbilanzbase AS teil 
INNER JOIN buchungbilanzbase AS haupt ON teil.hauptbuchungid IS NOT NULL AND haupt.id = teil.hauptbuchungid AND (haupt.geloescht = FALSE OR haupt.id IN ({1}))
WHERE teil.geloescht = TRUE AND teil.hauptbuchungid IS NOT NULL AND teil.mandantid = {2} AND teil.wirtschaftsjahrid = {3} AND {4} AND teil.typ = {5} AND teil.betragtyp IN ({6}, {7})
AND 
(
    haupt.geloescht = TRUE 
    OR
    (
        NOT EXISTS(SELECT 1 FROM buchungbilanzbase AS bFalse WHERE bFalse.geloescht = false AND bFalse.hauptbuchungid = haupt.id AND teil.nummer = bFalse.nummer)
    )
)
"
                    , sqlFields.Replace(StandardFromList + ".", "teil."), sql, mandantId, wirtschaftsjahrIdToCheck
                    , BuchungBilanzBaseManager.SqlBuchungZeitraum(Connection.ServerType, "teil", searchDate, new[] { wirtschaftsjahrId }, sqlBuchungZeitraumParams)
                    , (int)BuchungBilanzTypen.Finanzbuchhaltung, (int)BuchungBetragTypen.Normal, (int)BuchungBetragTypen.Sonstiges
                    );

                    }
                    // UNION also removes duplicate rows between the subqueries for different years
                    // and dates.
                    subWhereBuchungZeitraum = subWhereBuchungZeitraum.AppendText(" UNION ") + sql;
                }
            }
            return subWhereBuchungZeitraum;
        }

        #endregion


        #endregion

        #region Prüfungen
        /// <summary>
        /// Returns true only if account values computed from bookings match the values loaded by
        /// KontenwertManager, for the whole fiscal year or for one month. EB, JvzSoll, JvzHaben,
        /// UmbSoll and UmbHaben are compared. An account present on only one side must have all
        /// five at zero, otherwise the result is false.
        /// </summary>
        public bool PruefKontenwerte(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, (int year, int month)? yearMonth, KontenTypen? kontentyp)
        {
            KontenwertArt kwt;
            switch (typ)
            {
                case BuchungBilanzTypen.Finanzbuchhaltung: kwt = KontenwertArt.Fibu; break;
                case BuchungBilanzTypen.Debitoren: kwt = KontenwertArt.Debitor; break;
                case BuchungBilanzTypen.Kreditoren: kwt = KontenwertArt.Kreditor; break;
                // Only the three booking types that have a matching KontenwertArt are accepted.
                default: throw new ArgumentException("Unbekannter Typ", nameof(typ));
            }

            Dictionary<long, BuchungBilanzKontenwert> kontenwerteWjRechnung;
            Dictionary<long, Kontowert> kontenwerteWjWirtschaftsjahrNachLadeLauf2;
            if (yearMonth == null)
            {
                kontenwerteWjRechnung = LoadKontenwerte(new long[] { }, mandantId, wirtschaftsjahrId, typ, true, kontentyp);
                kontenwerteWjWirtschaftsjahrNachLadeLauf2 = GetManager<KontenwertManager>().LoadKontenwerte(new long[] { }, mandantId, wirtschaftsjahrId, kwt, kontentyp);
            }
            else
            {
                // Returns false when the fiscal year cannot be loaded.
                if (!GetManager<WirtschaftsjahrManager>().LoadList(new long[] { wirtschaftsjahrId }).TryGetValue(wirtschaftsjahrId, out Wirtschaftsjahr wj))
                {
                    return false;
                }
                // The month is clipped to the fiscal year. Example: a year beginning 15 Apr 2023
                // and yearMonth (2023, 4) give beg 15 Apr and end 30 Apr; a year ending 10 Sep and
                // month 9 give end 10 Sep.
                DateTime beg = new DateTime(yearMonth.Value.year, yearMonth.Value.month, 1);
                if (wj.Beginndatum.Year == beg.Year && wj.Beginndatum.Month == beg.Month)
                {
                    beg = wj.Beginndatum;
                }
                DateTime end = new DateTime(yearMonth.Value.year, yearMonth.Value.month, DateTime.DaysInMonth(yearMonth.Value.year, yearMonth.Value.month));
                if (wj.Endedatum.Year == end.Year && wj.Endedatum.Month == end.Month)
                {
                    end = wj.Endedatum;
                }
                // The computed side covers every fiscal year that overlaps the range; the loaded
                // side is queried by the range itself.
                kontenwerteWjRechnung = LoadKontenwerte(new long[] { }, mandantId, GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beg, end), beg, end, typ, true, kontentyp, null, CancellationToken.None);
                kontenwerteWjWirtschaftsjahrNachLadeLauf2 = GetManager<KontenwertManager>().LoadKontenwerte(new long[] { }, mandantId, beg, end, kwt, kontentyp);
            }

            // Nur Prüfung, bei 0 gibt es nichts zu prüfen, freilich...
            
            foreach (long kontoId in kontenwerteWjRechnung.Keys)
            {
                BuchungBilanzKontenwert kw1 = kontenwerteWjRechnung[kontoId];
                if (!kontenwerteWjWirtschaftsjahrNachLadeLauf2.TryGetValue(kontoId, out Kontowert kw2))
                {
                    // eines von beiden gleich 0: 
                    if (kw1.EB != 0 || kw1.JvzSoll != 0 || kw1.JvzHaben != 0 || kw1.UmbSoll != 0 || kw1.UmbHaben != 0)
                    {
                        return false;
                    }
                    continue;
                }
                if (kw1.EB != kw2.EB || kw1.JvzSoll != kw2.JvzSoll || kw1.JvzHaben != kw2.JvzHaben || kw1.UmbSoll != kw2.UmbSoll || kw1.UmbHaben != kw2.UmbHaben)
                {
                    return false;
                }
                // Matched accounts are removed from the loaded dictionary, so afterwards it holds
                // only accounts that never had a computed counterpart.
                kontenwerteWjWirtschaftsjahrNachLadeLauf2.Remove(kontoId);
            }
            // sonst ist zu Zeitpunkt WJ noch mal was da, wobei einer der Werte nicht 0 ist...
            if (kontenwerteWjWirtschaftsjahrNachLadeLauf2.Count > 0)
            {
                if (kontenwerteWjWirtschaftsjahrNachLadeLauf2.Values.Any(x => x.EB != 0 || x.JvzSoll != 0 || x.JvzHaben != 0 || x.UmbSoll != 0 || x.UmbHaben != 0))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Ereignisse

        /// <summary>
        /// Each raiser invokes its event only when at least one handler is attached; handlers run
        /// synchronously on the caller's thread.
        /// </summary>
        protected virtual void OnBeforeLoadBuchungswerte(BeforeLoadBuchungswerteEventArgs e)
        {
            BeforeLoadBuchungswerte?.Invoke(this, e);
        }

        protected virtual void OnAfterLoadBuchungswerte(AfterLoadBuchungswerteEventArgs e)
        {
            AfterLoadBuchungswerte?.Invoke(this, e);
        }

        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }

        protected virtual void OnOposDeleteIfNoValues(OposDeleteIfNoValuesEventArgs e)
        {
            OposDeleteIfNoValues?.Invoke(this, e);
        }

        #endregion

        #region Loading

        #region SaldoListe über Original-Buchungen mit progressiven EB usw.

        /// <summary>
        /// Obsolete with error set to true: any call written against BuchungBilanzManager fails to
        /// compile. The body only forwards to the base class. The same holds for the members below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht verwenden", true)]
        public void InsertNew(BuchungBilanzBase buchungBilanzBase)
        {
            base.InsertNew(buchungBilanzBase);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht verwenden", true)]
        public void UpdateExisting(BuchungBilanzBase buchungBilanzBase)
        {
            base.UpdateExisting(buchungBilanzBase);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht verwenden", true)]
        public override bool RemoveExisting(long buchungBilanzBaseId)
        {
            return base.RemoveExisting(buchungBilanzBaseId);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht verwenden", true)]
        public bool RemoveExisting(BuchungBilanzBase buchungBilanzBase)
        {
            return base.RemoveExisting(buchungBilanzBase);
        }

        #endregion

        #region Full-Loaden


        /// <summary>
        /// Same pattern for full loading: hidden from the editor, rejected at compile time, and
        /// forwarding to the base class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht verwenden", true)]
        public override T LoadFull<T>(long id)
        {
            return base.LoadFull<T>(id);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nicht verwenden", true)]
        public override T LoadFull<T>(long id, DateTime stichtag)
        {
            return base.LoadFull<T>(id, stichtag);
        }

        #endregion

        #endregion

        #region Berechnungsinfo
        public event EventHandler<BuchungBilanzManager.BerechnungInfoEventArgs> BerechnungInfo;
        #endregion

        public event EventHandler KontoAdded;
    }
}
