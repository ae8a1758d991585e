/*
 * Loads booking totals for accounts from the database and merges them into BuchungBilanzKontenwert
 * objects, and builds a T-account view of a single booking. The account loader and the cost-centre
 * loaders follow the same steps. They check the input, raise OnBeforeLoadBuchungswerte so the
 * event arguments can shape the query, and build the SQL through GetKontenwerSql. Then they bind
 * its array parameters and merge each reader row into a result dictionary keyed by account id. The
 * cost-centre path merges account rows and cost-centre rows into one dictionary keyed by account
 * and (year, month), can repeat both queries for fiscal years found from the start of a single
 * fiscal year, and its yearly public overloads sum those entries per account. LoadBuchungTKonten
 * splits one booking into its lines and gathers a display number, a description and stored values
 * for each account it touches.
 */
using Vallalia.ComponentModel;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.Messaging;
using Vallalia.Rechnungswesen.LanguageResources;
using DrariRia;
using Vallalia.SystemLib;
using Vallalia.SystemLib.LanguageResources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;

namespace Vallalia.Rechnungswesen
{
    using static Buchungscodes;
    using static BuchungBilanzTypen;
    using static BuchungswertKennzeichen;
    using static Kontenfunktionen;
    using static SollHabenKennzeichen;

    /// <summary>
    /// Business-Manager für die Klasse <i>Vallalia.Rechnungswesen.BuchungBilanz</i> mit allen verbundenen Entitätstypen.
    /// </summary>
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        /// <summary>
        /// Returns one BuchungBilanzKontenwert per account id for the given client, fiscal years
        /// and optional date range, built from a single query whose rows FromReaderKontenwerte
        /// filters and accumulates. Null kontenIds or wirtschaftsjahrIds, or a client id of zero or
        /// less, throw. If the token has been cancelled, any exception leaves as an
        /// OperationCanceledException for that token.
        /// </summary>
        private Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(
            IEnumerable<long> kontenIds,
            long mandantId,
            IEnumerable<long> wirtschaftsjahrIds,
            DateTime beginn, DateTime ende,
            BuchungBilanzTypen typ,
            bool onlyTypBuchung,
            KontenTypen? kontenTyp,
            IEnumerable<Kontenfunktionen> funktionen,
            CancellationToken cancellationToken)
        {
            try
            {
                if (kontenIds == null) { throw new ArgumentNullException(nameof(kontenIds)); }
                if (mandantId <= 0) { throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId)); }
                if (wirtschaftsjahrIds == null) { throw new ArgumentNullException(nameof(wirtschaftsjahrIds)); }

                // The event is raised before any SQL is built. bbe's SqlNeedsBuchungscode,
                // SqlNeedsBuchungscodeZusatz, BuchungSearchDate, Buchungscodes and OppositeKonten
                // are only read afterwards, so changes that subscribers make to bbe reach both the
                // query and the row filter.
                var bbe = new BeforeLoadBuchungswerteEventArgs(mandantId, typ, wirtschaftsjahrIds, beginn, ende, kontenIds);
                OnBeforeLoadBuchungswerte(bbe);

                // Copying into a HashSet collapses duplicate ids and gives FromReaderKontenwerte
                // constant-time lookups; an empty set there means no account filter at all.
                var lkIds = new HashSet<long>();
                foreach (var id in kontenIds)
                {
                    lkIds.Add(id);
                }

                IEnumerable<KeyValuePair<DateTime, DateTime>> datumsbereiche = null;
                // A date range is passed only when both bounds are set; if either is
                // DateTime.MinValue, datumsbereiche stays null and GetKontenwerSql gets no date
                // range.
                if (beginn != DateTime.MinValue && ende != DateTime.MinValue)
                {
                    datumsbereiche = new KeyValuePair<DateTime, DateTime>[]
                    {
                        new KeyValuePair<DateTime, DateTime>(beginn, ende)
                    };
                }                

                // SELECT: 
                // BuchungswertKennzeichen          = 1 - JVZ:   
                // BuchungswertKennzeichen          = 2 - BEG-ENDE(erst ab jj.01.2001, davor JVZ)   
                // BuchungswertKennzeichen          = 2 - Positiv-Bilanzkonto : sonst JVZ  
                // BuchungswertKennzeichen          = 2 - Negativ-Bilanzkonto : sonst JVZ  
                // BuchungswertKennzeichen          = 3 - JVZ: (SollHaben<->BuchungswertArt: Soll->-) 

                GetKontenwerSqlWithoutFields sqlWithoutFields = GetKontenwerSqlWithoutFields.Datum;
                // Datum is always dropped here, so rows carry no month split; the booking code
                // columns are also dropped unless the event arguments say they are needed.
                if (!bbe.SqlNeedsBuchungscode)
                {
                    sqlWithoutFields |= GetKontenwerSqlWithoutFields.Buchungscode;
                }
                if (!bbe.SqlNeedsBuchungscodeZusatz)
                {
                    sqlWithoutFields |= GetKontenwerSqlWithoutFields.BuchungscodeZusatz;
                }

                // Chooses the date mode from bbe.BuchungSearchDate: OnlyBelegdatum,
                // BelegDatumAnlageDatum, EreignisDatumAnlageDatum and Anlagedatum each map to
                // their own mode, and any other value keeps RechnungsdatumValueAndDatumsbereiche.
                GetKontenwerSqlValueModus modus = GetKontenwerSqlValueModus.RechnungsdatumValueAndDatumsbereiche;
                if (bbe.BuchungSearchDate == BuchungSearchDates.OnlyBelegdatum)
                {
                    modus = GetKontenwerSqlValueModus.EreignisdatumValueAndBelegdatumDatumsbereiche;
                }
                else if (bbe.BuchungSearchDate == BuchungSearchDates.BelegDatumAnlageDatum)
                {
                    modus = GetKontenwerSqlValueModus.RechnungsdatumValueAndBelegdatumDatumsbereiche;
                }
                else if (bbe.BuchungSearchDate == BuchungSearchDates.EreignisDatumAnlageDatum)
                {
                    modus = GetKontenwerSqlValueModus.EreignisdatumValueAndDatumsbereiche;
                }
                else if (bbe.BuchungSearchDate == BuchungSearchDates.Anlagedatum)
                {
                    modus = GetKontenwerSqlValueModus.Anlagedatum;
                }

                var dictRet = new Dictionary<long, BuchungBilanzKontenwert>();
                // GetKontenwerSql returns the command text and, through lBilAccIds, the named id
                // arrays that text refers to; !onlyTypBuchung is passed on, and null is given for
                // the cost-centre and cost-unit id sets.
                var selectKontenwert = GetKontenwerSql(Connection.ServerType, mandantId, wirtschaftsjahrIds, datumsbereiche, typ, lkIds, bbe.Buchungscodes, !onlyTypBuchung, kontenTyp, null, null, sqlWithoutFields, string.Empty, funktionen, modus, bbe.OppositeKonten, out List<(string Name, long[] Values)> lBilAccIds);
                using (var transG = StartTransaction())
                {
                    using (var cmd = CreateCommand(selectKontenwert, cancellationToken))
                    {                            
                        // Each array is bound as an Int64 array parameter under the name the SQL
                        // builder chose, so every entry in lBilAccIds must be bound before the
                        // reader runs.
                        foreach (var (pName, pValuesAsLongArray) in lBilAccIds)
                        {
                            DbParameter param = cmd.AddArrayParameter(DbType.Int64, pName, ParameterDirection.Input);
                            param.Value = pValuesAsLongArray;
                        }

                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Every row goes through the same filter and merge; rows for an
                                // account already in dictRet add to its existing entry instead of
                                // replacing it.
                                FromReaderKontenwerte(reader, bbe, typ, lkIds, null, null, dictRet);
                            }
                        }
                        // The null-conditional call allows StartTransaction to return no
                        // transaction, in which case there is nothing to commit.
                        transG?.Commit();
                    }
                }
                return dictRet;
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                // The failure is replaced by an OperationCanceledException only when the token has
                // been cancelled; other exceptions propagate unchanged.
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Yearly totals without carrying over into other fiscal years and without cancellation.
        /// </summary>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKostenstellenwerte(
            IEnumerable<long> kontenIds, IEnumerable<long> kostenstellenIds, IEnumerable<long> kostentraegerIds,
            long mandantId, DateTime beginn, DateTime ende, BuchungBilanzTypen typ)
        {
            return LoadKostenstellenwerte(kontenIds, kostenstellenIds, kostentraegerIds, mandantId, beginn, ende, typ, 
                false, CancellationToken.None);
        }

        /// <summary>
        /// Same as the full overload, with CancellationToken.None.
        /// </summary>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKostenstellenwerte(
            IEnumerable<long> kontenIds, IEnumerable<long> kostenstellenIds, IEnumerable<long> kostentraegerIds,
            long mandantId, DateTime beginn, DateTime ende, BuchungBilanzTypen typ,
            bool jahresuebergreifend)
        {
            return LoadKostenstellenwerte(kontenIds, kostenstellenIds, kostentraegerIds, mandantId, beginn, ende, typ, 
                jahresuebergreifend, CancellationToken.None);
        }

        /// <summary>
        /// Returns one yearly total per account for the given cost centres and cost units. Both
        /// ends of the date range must be set, with ende not before beginn. The fiscal years
        /// touching that range come from WirtschaftsjahrManager, and if there are none an empty
        /// dictionary is returned without any booking query.
        /// </summary>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKostenstellenwerte(
            IEnumerable<long> kontenIds, IEnumerable<long> kostenstellenIds, IEnumerable<long> kostentraegerIds,
            long mandantId, DateTime beginn, DateTime ende, BuchungBilanzTypen typ,
            bool jahresuebergreifend, CancellationToken cancellationToken)
        {
            if (kontenIds == null) { throw new ArgumentNullException(nameof(kontenIds)); }
            if (mandantId <= 0) { throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId)); }
            if (beginn == DateTime.MinValue) { throw new ArgumentException("Kein Beginndatum angegeben.", nameof(beginn)); }
            if (ende == DateTime.MinValue) { throw new ArgumentException("Kein Endedatum angegeben.", nameof(ende)); }
            if (ende < beginn) { throw new ArgumentException("Endedatum kann nicht kleiner Beginndatum sein.", nameof(ende)); }

            var wiIds = GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, ende, cancellationToken);
            if (wiIds.Count == 0)
            {
                return new Dictionary<long, BuchungBilanzKontenwert>();
            }

            var dictRet = new Dictionary<long, BuchungBilanzKontenwert>();

            // The private loader is asked for values without month columns and with null for the
            // booking types.
            var dictDictDictRet = LoadKostenstellenwerte(kontenIds, kostenstellenIds, kostentraegerIds, mandantId, wiIds, 
                beginn, ende, typ, null,
                jahresuebergreifend, false, cancellationToken);

            // alle Monate eines jeden Kontos mit JVZ/UMB/EB zusammenaddieren, um ein ganzes Jahr zu erhalten
            foreach (var kId in dictDictDictRet.Keys)
            {
                // The first entry found for an account becomes the accumulator itself, and later
                // entries add into it. Only EB, JvzHaben, JvzSoll, UmbHaben and UmbSoll are
                // summed, so other fields keep the first entry's values. Example: entries with
                // JvzSoll 100 and 40 leave JvzSoll 140 on the first entry's object.
                BuchungBilanzKontenwert junkResult = null;

                foreach (var kw in dictDictDictRet[kId].Values)
                {
                    if (junkResult == null)
                    {
                        junkResult = kw;
                    }
                    else
                    {
                        junkResult.EB += kw.EB;
                        junkResult.JvzHaben += kw.JvzHaben;
                        junkResult.JvzSoll += kw.JvzSoll;
                        junkResult.UmbHaben += kw.UmbHaben;
                        junkResult.UmbSoll += kw.UmbSoll;
                    }
                }

                // An account whose inner dictionary is empty gets no entry in the result.
                if (junkResult != null)
                {
                    dictRet.Add(kId, junkResult);
                }
            }
            return dictRet;
        }

        /// <summary>
        /// Like the yearly overload, but returns the entries per account and (year, month) without
        /// summing them, asks for month columns, and passes buchungsarten on to the cost-centre
        /// query. No cancellation token is used on this path.
        /// </summary>
        public Dictionary<long, Dictionary<(int, int), BuchungBilanzKontenwert>> LoadKostenstellenwerteMonate(
            IEnumerable<long> kontenIds, IEnumerable<long> kostenstellenIds, IEnumerable<long> kostentraegerIds,
            long mandantId, DateTime beginn, DateTime ende, BuchungBilanzTypen typ, IEnumerable<KostenstellenBuchungArt> buchungsarten,
            bool jahresuebergreifend)
        {
            if (kontenIds == null) { throw new ArgumentNullException(nameof(kontenIds)); }
            if (mandantId <= 0) { throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId)); }
            if (beginn == DateTime.MinValue) { throw new ArgumentException("Kein Beginndatum angegeben.", nameof(beginn)); }
            if (ende == DateTime.MinValue) { throw new ArgumentException("Kein Endedatum angegeben.", nameof(ende)); }
            if (ende < beginn) { throw new ArgumentException("Endedatum kann nicht kleiner Beginndatum sein.", nameof(ende)); }

            var wiIds = GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, ende);
            if (wiIds.Count == 0)
            {
                return new Dictionary<long, Dictionary<(int, int), BuchungBilanzKontenwert>>();
            }

            // Month columns are requested by passing true for monateLiefern.
            return LoadKostenstellenwerte(kontenIds, kostenstellenIds, kostentraegerIds, 
                mandantId, wiIds, beginn, ende, typ, buchungsarten, 
                jahresuebergreifend, true, CancellationToken.None);
        }

        /// <summary>
        /// Runs the account query and then the cost-centre query, each optionally followed by a
        /// second query over further fiscal years, and merges every row into one dictionary keyed
        /// by account id and (year, month). monateLiefern decides whether the SQL keeps its date
        /// column. If the token has been cancelled, any exception leaves as an
        /// OperationCanceledException.
        /// </summary>
        private Dictionary<long, Dictionary<(int, int), BuchungBilanzKontenwert>> LoadKostenstellenwerte(
            IEnumerable<long> kontenIds, IEnumerable<long> kostenstellenIds, IEnumerable<long> kostentraegerIds,
            long mandantId, IEnumerable<long> wirtschaftsjahrIds, DateTime beginn, DateTime ende, BuchungBilanzTypen typ, IEnumerable<KostenstellenBuchungArt> buchungsarten,
            bool jahresuebergreifend, bool monateLiefern,
            CancellationToken cancellationToken)            
        {
            try
            {
                // kontenIds is not checked here and may be null.
                if (mandantId <= 0) { throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId)); }
                if (wirtschaftsjahrIds == null) { throw new ArgumentNullException(nameof(wirtschaftsjahrIds)); }

                // A null id list becomes a null lookup and is passed on as such. The dictionaries
                // hold only null values and serve as key sets, and duplicate ids in
                // kostenstellenIds or kostentraegerIds make ToDictionary throw.
                var lkIds = kontenIds != null ? kontenIds.ToHashSet() : null;
                var lSolmeRexIds = kostenstellenIds != null ? kostenstellenIds.ToDictionary(x => x, x => (object)null) : null;
                var lKTrIds = kostentraegerIds != null ? kostentraegerIds.ToDictionary(x => x, x => (object)null) : null;
                IEnumerable<Kontenfunktionen> funktionen = null;

                // Copied into a list so its count and first element can be read without
                // enumerating the input again.
                var wiList = new List<long>(wirtschaftsjahrIds);

                Wirtschaftsjahr wj = null;
                // wj stays set only when carrying over was requested, exactly one fiscal year was
                // given, that year could be loaded, and beginn is either unset or its date equals
                // the year's Beginndatum. In every other case wj is null, and both follow-up
                // queries below are skipped. A failed TryGetValue also leaves wj null.
                if (jahresuebergreifend
                    && wiList.Count == 1
                    && GetManager<WirtschaftsjahrManager>().LoadList(new long[] { wiList[0] }, cancellationToken).TryGetValue(wiList[0], out wj)
                    && beginn != DateTime.MinValue && beginn.Date != wj.Beginndatum)
                {
                    wj = null;
                }

                IEnumerable<KeyValuePair<DateTime, DateTime>> datumsbereiche = null;
                if (beginn != DateTime.MinValue && ende != DateTime.MinValue)
                {
                    datumsbereiche = new KeyValuePair<DateTime, DateTime>[]
                    {
                        new KeyValuePair<DateTime, DateTime>(beginn, ende)
                    };
                }

                var dictRet = new Dictionary<long, Dictionary<(int Jahr, int Monat), BuchungBilanzKontenwert>>();                

                // Each reader row is merged into dictRet by account and (year, month): account values
                // through FromReaderMonats, cost-centre values through FromReaderKostenst.
                var loadOptions = new KontenwertLoadOptions { monateLiefern = monateLiefern, typ = typ };
                // Local function for each account row. It wraps the current id sets and the shared
                // dictRet in a fresh lookups value and hands bbe to FromReaderMonats through the
                // context. The captured loadOptions is passed by reference, so whatever the callee
                // changes in it carries over to the next row.
                void FromReader(DbDataReader r, ref BeforeLoadBuchungswerteEventArgs e, ref HashSet<long> kIds,
                    ref Dictionary<long, object> kstIds, ref Dictionary<long, object> ktrIds)
                {
                    var lookups = new FromReaderAssignKontowertIdLookups { lkIds = kIds, lSolmeRexIds = kstIds, lKTrIds = ktrIds, dictRet = dictRet };
                    var ctx = new CustomKontenwertLoadDictionaryContext { bbe = e };
                    FromReaderMonats(r, ref loadOptions, ref lookups, ref ctx);
                }
                // Same for cost-centre rows, which need no event arguments and go to
                // FromReaderKostenst.
                void FromReaderKostenstellenwerte(DbDataReader r, ref HashSet<long> kIds,
                    ref Dictionary<long, object> kstIds, ref Dictionary<long, object> ktrIds)
                {
                    var lookups = new FromReaderAssignKontowertIdLookups { lkIds = kIds, lSolmeRexIds = kstIds, lKTrIds = ktrIds, dictRet = dictRet };
                    FromReaderKostenst(r, ref loadOptions, ref lookups);
                }

                // SELECT: 
                // BuchungswertKennzeichen          = 1 - JVZ:   
                // BuchungswertKennzeichen          = 2 - BEG-ENDE(erst ab jj.01.2001, davor JVZ)   
                // BuchungswertKennzeichen          = 2 - Positiv-Bilanzkonto : sonst JVZ  
                // BuchungswertKennzeichen          = 2 - Negativ-Bilanzkonto : sonst JVZ  
                // BuchungswertKennzeichen          = 3 - JVZ: (SollHaben<->BuchungswertArt: Soll->-) 

                var bbe = new BeforeLoadBuchungswerteEventArgs(mandantId, typ, wirtschaftsjahrIds, beginn, ende, kontenIds);
                // Raised before the flags below are read, so changes that subscribers make to bbe
                // shape the SQL built next.
                OnBeforeLoadBuchungswerte(bbe);

                GetKontenwerSqlWithoutFields sqlWithoutFields = GetKontenwerSqlWithoutFields.None;
                // With monateLiefern false the date column is dropped as well, so rows are not
                // split by month; the booking code columns follow the event arguments as in
                // LoadKontenwerte.
                if (!monateLiefern)
                {
                    sqlWithoutFields |= GetKontenwerSqlWithoutFields.Datum;
                }
                if (!bbe.SqlNeedsBuchungscode)
                {
                    sqlWithoutFields |= GetKontenwerSqlWithoutFields.Buchungscode;
                }
                if (!bbe.SqlNeedsBuchungscodeZusatz)
                {
                    sqlWithoutFields |= GetKontenwerSqlWithoutFields.BuchungscodeZusatz;
                }

                // Same mapping from BuchungSearchDate to date mode as in LoadKontenwerte.
                GetKontenwerSqlValueModus modus = GetKontenwerSqlValueModus.RechnungsdatumValueAndDatumsbereiche;
                if (bbe.BuchungSearchDate == BuchungSearchDates.OnlyBelegdatum)
                {
                    modus = GetKontenwerSqlValueModus.EreignisdatumValueAndBelegdatumDatumsbereiche;
                }
                else if (bbe.BuchungSearchDate == BuchungSearchDates.BelegDatumAnlageDatum)
                {
                    modus = GetKontenwerSqlValueModus.RechnungsdatumValueAndBelegdatumDatumsbereiche;
                }
                else if (bbe.BuchungSearchDate == BuchungSearchDates.EreignisDatumAnlageDatum)
                {
                    modus = GetKontenwerSqlValueModus.EreignisdatumValueAndDatumsbereiche;
                }
                else if (bbe.BuchungSearchDate == BuchungSearchDates.Anlagedatum)
                {
                    modus = GetKontenwerSqlValueModus.Anlagedatum;
                }

                // Unlike LoadKontenwerte, the flag in the onlyTypBuchung position is always true
                // and the account type is KontenTypen.All. The cost-centre and cost-unit id sets
                // are passed to the SQL builder as well.
                var commandTextA = GetKontenwerSql(Connection.ServerType, mandantId, wirtschaftsjahrIds, datumsbereiche, typ, lkIds, bbe.Buchungscodes,           
                    true, KontenTypen.All, lSolmeRexIds, lKTrIds, 
                    sqlWithoutFields, string.Empty, funktionen, modus, bbe.OppositeKonten, out List<(string Name, long[] Values)> lBilAccIds);

                using (var transG = StartTransaction())
                {
                    using (var cmd = CreateCommand(commandTextA, cancellationToken))
                    {
                        foreach (var (pName, pValuesAsLongArray) in lBilAccIds)
                        {
                            DbParameter param = cmd.AddArrayParameter(DbType.Int64, pName, ParameterDirection.Input);
                            param.Value = pValuesAsLongArray;
                        }

                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The ref arguments hand the same locals to every row, and the
                                // merged values end up in dictRet.
                                FromReader(reader, ref bbe, ref lkIds, ref lSolmeRexIds, ref lKTrIds);
                            }
                        }
                        transG?.Commit();
                    }
                }

                // Checked between stages; the exception thrown here is turned into a new
                // OperationCanceledException by the catch clause below.
                cancellationToken.ThrowIfCancellationRequested();

                // Wenn Beginndatum mit einem Wirtschaftsjahr aus der Datenbank "kollidiert", ist die Methode ganzes Jahr gemeint.
                // Sollte eine SOLMEREX verschoben worden sein, ist Punkt 5 nicht oder nicht vollständig erfasst, somit
                // hier eine Selektion für die Wirtschaftsjahre zu diesem Zeitraum laufen lassen
                if (wj != null)
                {
                    // Fiscal years found from the start of wj for these cost centres and cost
                    // units. When any are found, the account query runs again over those years
                    // with no date range, and its rows merge into the same dictRet entries as the
                    // first query's rows.
                    List<long> lWjIds = GetKostenstellenUebergreifendeWjs(mandantId, wj.Beginndatum, kostenstellenIds, kostentraegerIds, cancellationToken);
                    if (lWjIds.Count > 0)
                    {
                        // lBilAccIds is replaced by the new query's array parameters, which are
                        // bound before this command runs.
                        commandTextA = GetKontenwerSql(Connection.ServerType, mandantId, lWjIds, null, typ, lkIds, bbe.Buchungscodes, true,
                            KontenTypen.All, lSolmeRexIds, lKTrIds, 
                            sqlWithoutFields, string.Empty, funktionen, modus, bbe.OppositeKonten, out lBilAccIds);

                        using (var transG = StartTransaction())
                        {
                            using (var command = CreateCommand(commandTextA, cancellationToken))
                            {
                                foreach (var (pName, pValuesAsLongArray) in lBilAccIds)
                                {
                                    DbParameter param = command.AddArrayParameter(DbType.Int64, pName, ParameterDirection.Input);
                                    param.Value = pValuesAsLongArray;
                                }

                                using (var reader = command.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        FromReader(reader, ref bbe, ref lkIds, ref lSolmeRexIds, ref lKTrIds);
                                    }
                                }
                                transG?.Commit();
                            }
                        }
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();

                // Kostenstellenbezogene Werte
                {
                    // Zero means no field is dropped; the date column is dropped only when
                    // monateLiefern is false, and the booking-type and cost-type column is always
                    // dropped.
                    KostenstellenBuchungManager.GetKostenstellenwertSqlWithoutFields sqlWithoutFields2 = 0;

                    if (!monateLiefern)
                    {
                        sqlWithoutFields2 |= KostenstellenBuchungManager.GetKostenstellenwertSqlWithoutFields.Datum;
                    }

                    sqlWithoutFields2 |= KostenstellenBuchungManager.GetKostenstellenwertSqlWithoutFields.BuchungsartKostenart;

                    // Cost-centre rows are read for the same fiscal years, date range, account set
                    // and cost-centre and cost-unit sets. buchungsarten is passed too; the yearly
                    // overload passes null for it.
                    var commandText = KostenstellenBuchungManager.GetKostenstellenwertSql(Connection.ServerType, mandantId, wirtschaftsjahrIds, datumsbereiche, lkIds,
                        buchungsarten, lSolmeRexIds, lKTrIds, sqlWithoutFields2);

                    // This command and its follow-up below are created without StartTransaction,
                    // unlike the account queries.
                    using (var cmd = CreateCommand(commandText, cancellationToken))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                FromReaderKostenstellenwerte(reader, ref lkIds, ref lSolmeRexIds, ref lKTrIds);
                            }
                        }
                    }

                    // Checked again before the optional follow-up cost-centre query.
                    cancellationToken.ThrowIfCancellationRequested();

                    // Wenn Beginndatum mit einem Wirtschaftsjahr aus der Datenbank "kollidiert", ist die Methode ganzes Jahr gemeint.
                    // Sollte eine SOLMEREX verschoben worden sein, ist Punkt 5 nicht oder nicht vollständig erfasst, somit
                    // hier eine Selektion für die Wirtschaftsjahre zu diesem Zeitraum laufen lassen
                    if (wj != null)
                    {
                        // Here the further fiscal years come from KostenstellenBuchungManager and
                        // also depend on buchungsarten, so they can differ from the years used for
                        // the second account query.
                        var lWjIds = GetManager<KostenstellenBuchungManager>().GetKostenstellenUebergreifendeWjs(mandantId, wj.Beginndatum,
                            kostenstellenIds, kostentraegerIds, buchungsarten, cancellationToken);

                        if (lWjIds.Count > 0)
                        {
                            // No date range is passed for these fiscal years; rows merge into
                            // dictRet through the same local function as the first cost-centre
                            // query.
                            commandText = KostenstellenBuchungManager.GetKostenstellenwertSql(Connection.ServerType, mandantId, lWjIds, null, lkIds,
                                buchungsarten, lSolmeRexIds, lKTrIds, sqlWithoutFields2);

                            using (var cmd = CreateCommand(commandText, cancellationToken))
                            {
                                using (var reader = cmd.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        FromReaderKostenstellenwerte(reader, ref lkIds, ref lSolmeRexIds, ref lKTrIds);
                                    }
                                }
                            }
                        }
                    }
                    // dictRet holds the rows merged by FromReader and FromReaderKostenstellenwerte.
                    return dictRet;
                }
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Filters one row of the GetKontenwerSql result and adds its amount to the account's entry
        /// in dictRet. Each id filter applies only when its set is non-null and non-empty, so an
        /// empty set lets every id through. The booking code and the value marker must also be
        /// allowed by bbe.
        /// </summary>
        private static void FromReaderKontenwerte(DbDataReader reader,
            BeforeLoadBuchungswerteEventArgs bbe,
            BuchungBilanzTypen typ,
            HashSet<long> lkIds, Dictionary<long, object> lSolmeRexIds, Dictionary<long, object> lKTrIds, 
            Dictionary<long, BuchungBilanzKontenwert> dictRet)
        {
            BuchungBilanzManager.FromReaderGetKontenwerSql(reader, out long kId, out decimal value,
                out SollHabenKennzeichen shk, out BuchungswertKennzeichen buchungswertK,
                out Buchungscodes bCode, out BuchungBilanzTypen bilanzTyp,
                out BuchungBilZusatzBetraege zuBetrag, out string bCodeZusatz,
                out int wjJahr, out int monat, out BuchungKzKostenstelle kzSOLMEREX, out long solmeRexId, out long kTrId);

            if (lkIds != null && lkIds.Count > 0 && !lkIds.Contains(kId))
            {
                return;
            }

            if (lSolmeRexIds != null && lSolmeRexIds.Count > 0 && !lSolmeRexIds.ContainsKey(solmeRexId))
            {
                return;
            }

            if (lKTrIds != null && lKTrIds.Count > 0 && !lKTrIds.ContainsKey(kTrId))
            { 
                return; 
            }

            if (!bbe.AllowedBuchungscode(bCode, bCodeZusatz))
            {
                return;
            }

            if (!bbe.AllowedBuchungswertKennzeichen(bilanzTyp, buchungswertK))
            {
                return;
            }

            // Sammeln aller Werte
            bool exists = dictRet.TryGetValue(kId, out BuchungBilanzKontenwert kwert);
            // The entry is created before the value marker is checked, so an account can appear
            // with all amounts zero when its rows carry a marker that none of the cases below
            // handles.
            if (!exists)
            {
                kwert = new BuchungBilanzKontenwert() { KontoId = kId, Typ = typ };
                dictRet.Add(kId, kwert);
            }

            switch (buchungswertK)
            {
                // Year-movement markers add to JvzSoll or JvzHaben according to the Soll/Haben
                // flag; any other flag value adds nothing.
                case BuchungswertKennzeichen.JVZ:
                case BuchungswertKennzeichen.Jahresveraenderung:
                // Anlagenbuchungen (015) behalten die Kennzeichen, nach denen ihr Lauf sie wieder lädt; jede ist eine Jahresverkehrszahl
                case BuchungswertKennzeichen.Vorsteuer:
                case BuchungswertKennzeichen.absolut:
                case BuchungswertKennzeichen.Absolutwert:
                case BuchungswertKennzeichen.Wert:
                case BuchungswertKennzeichen.Steuerrecht:
                case BuchungswertKennzeichen.AnlagenSteuerbilyBetrag:
                case BuchungswertKennzeichen.Soll:
                case BuchungswertKennzeichen.Buchwert:
                case BuchungswertKennzeichen.Mandantenwaehrung:
                    {
                        switch (shk)
                        {
                            case SollHabenKennzeichen.Soll: { kwert.JvzSoll += value; break; }
                            case SollHabenKennzeichen.Haben: { kwert.JvzHaben += value; break; }
                        }
                        break;
                    }
                case BuchungswertKennzeichen.UMB:
                case BuchungswertKennzeichen.BP:
                case BuchungswertKennzeichen.EnderartInBilanzUndGuv:
                case BuchungswertKennzeichen.EnderartInBilanzAlsUmbuchung:
                    {
                        // Transfer-like amounts from rows of type EB count as year movements when
                        // GuV values are requested; in every other combination they add to UmbSoll
                        // or UmbHaben.
                        if (bilanzTyp == BuchungBilanzTypen.EB && typ == BuchungBilanzTypen.GuV)
                        {
                            switch (shk)
                            {
                                case SollHabenKennzeichen.Soll: { kwert.JvzSoll += value; break; }
                                case SollHabenKennzeichen.Haben: { kwert.JvzHaben += value; break; }
                            }
                            break;
                        }

                        switch (shk)
                        {
                            case SollHabenKennzeichen.Soll: { kwert.UmbSoll += value; break; }
                            case SollHabenKennzeichen.Haben: { kwert.UmbHaben += value; break; }
                        }
                        break;
                    }

                case BuchungswertKennzeichen.EB:
                case BuchungswertKennzeichen.Eroeffnungsbilanzwert:
                    {
                        // Opening balances are kept as one signed net figure: Soll adds and any
                        // other flag subtracts. Example: Soll 500 followed by Haben 200 leaves EB
                        // at 300.
                        decimal ebErg = shk == SollHabenKennzeichen.Soll ? value : -value;
                        kwert.EB += ebErg;
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds the T-account view of one booking: its split lines and, for each account used, a
        /// display number with description and the stored values of the kind that matches the
        /// booking type. Returns null when the booking or its client can't be loaded.
        /// </summary>
        public BuchungTKonten LoadBuchungTKonten(long buchungId)
        {
            var bu = LoadBuchungBilanz(buchungId);
            if (bu == null)
                return null;

            // Mandanteninformationen aus der Datenbank beziehen
            if (!GetManager<MandantManager>().LoadMandantDict<Mandant>(new long[] { bu.MandantId })
                .TryGetValue(bu.MandantId, out Mandant mand))
            {
                return null;
            }

            // Lines without an account are dropped unless they have sub-lines.
            var teilBuchungen = BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(bu, true);
            teilBuchungen.RemoveAll(x => x.KontoId == 0 && !x.HatTeilbuchungen);

            // Collects each positive account id once; the dictionary serves as a set.
            var kontoIds = new Dictionary<long, object>();
            foreach (BuchungBilanzSeperated buS in teilBuchungen)
            {
                if (buS.KontoId <= 0 || kontoIds.ContainsKey(buS.KontoId))
                {
                    continue;
                }

                kontoIds.Add(buS.KontoId, null);
            }

            // Both dictionaries stay empty when no line has an account, and the result is built
            // with them as they are.
            var dictRetKontoDescr = new Dictionary<long, KeyValuePair<string, string>>();
            var kontoValues = new Dictionary<long, Kontowert>();
            if (kontoIds.Count > 0)
            {
                // Only EB, GuV and Umbuchung bookings pick a value kind; other types keep the
                // default, and values are loaded only when the kind differs from
                // KontenwertArt.None.
                KontenwertArt kontoWertArt = default;
                switch (bu.Typ)
                {
                    case BuchungBilanzTypen.EB:
                        {
                            kontoWertArt = KontenwertArt.EBWert;
                            break;
                        }
                    case GuV:
                        {
                            kontoWertArt = KontenwertArt.GuVWert;
                            break;
                        }
                    case BuchungBilanzTypen.Umbuchung:
                        {
                            kontoWertArt = KontenwertArt.UmbuchungsWert;
                            break;
                        }
                }

                if (kontoWertArt != KontenwertArt.None)
                {
                    kontoValues = GetManager<KontenwertManager>().LoadKontenwerte(kontoIds.Keys, bu.MandantId, bu.WirtschaftsjahrId, kontoWertArt);
                }

                // The fiscal year comes from the booking, or is loaded by id if it is missing. Its
                // chart of accounts is loaded when only its id is known, because the ledger
                // account numbers below depend on it.
                Wirtschaftsjahr wj = bu.Wirtschaftsjahr;

                if (wj == null)
                {
                    GetManager<WirtschaftsjahrManager>().LoadList(new long[] { bu.WirtschaftsjahrId })
                        .TryGetValue(bu.WirtschaftsjahrId, out wj);
                }

                if (wj != null && wj.Kontenplan == null && wj.KontenplanId > 0)
                {
                    GetManager<WirtschaftsjahrManager>().LoadKontenplan(wj, true);
                }

                // Konten kontierter Buchungszeilen laden und Dictionary mit allen wesentlichen Infos aufbauen
                var konten = GetManager<KontoManager>().LoadKonten(bu.MandantId, ArchivKennzeichnen.Dises, kontoIds.Keys, true);
                // Ledger accounts (Sachkonto) show the number for the fiscal year's chart of
                // accounts. When there is no chart, or the lookup returns empty, the plain number
                // is shown in brackets, so 1200 becomes (1200). Other accounts show their own
                // number.
                foreach (var konto in konten.Values)
                {
                    string str = konto.Nummer;
                    if (konto is Sachkonto sk)
                    {
                        str = wj?.Kontenplan != null ? sk.GetKontonummer(wj.Kontenplan.Nummer) : string.Empty;
                        // diese Abfrage kann Zusätzlich im useControl erfolgen
                        if (string.IsNullOrEmpty(str))
                        {
                            str = "(" + konto.Nummer + ")";
                        }
                    }

                    // Add throws if two loaded accounts share an Id.
                    dictRetKontoDescr.Add(konto.Id, new KeyValuePair<string, string>(str, konto.BezeichnungFibu));
                }
            }
            // The client number and description come from the client loaded above; the values
            // dictionary is empty when no value kind applied.
            return new BuchungTKonten(mand.Nummer, mand.Bezeichnung, bu, teilBuchungen, dictRetKontoDescr, kontoValues);
        }
    }
}
