/*
 * Builds one PostgreSQL query for the main bookings of one Mandant, runs it, and returns the
 * loaded bookings as a dictionary keyed by Id. The before-load event arguments carry the filters:
 * accounts, tax keys, cost centres, sources, text, amount, VAT and number range. Each filter is
 * appended as an AND clause, and most of them also accept a main booking when one of its partial
 * bookings (rows with hauptbuchungid set) matches. The filtered select is wrapped in an outer
 * select that adds a needZusatz flag and optional ordering and paging. The rows are then checked
 * again in memory, the enabled follow-up loaders run one after another with a cancellation check
 * before each, and an after-load event reports how many rows were read.
 */
using Vallalia.BusinessObjects;
using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manager für BuchungBilanz
    /// </summary>
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, ComponentModel.INotifyStatusChanged
    {
        /// <summary>
        /// T is created through new T() for each result row. Every filter after the event reads the
        /// event arguments, except for a few direct uses of the parameters: typ in the type clause,
        /// mandantId in some source and ordering clauses, and wirtschaftsjahrIds in the cash
        /// clause. beginn and ende only take effect through evt.Beginn and evt.Ende.
        /// </summary>
        protected Dictionary<long, T> LoadBuchungenBilanz<T>(long mandantId, IEnumerable<long> wirtschaftsjahrIds, DateTime beginn, DateTime ende,
            BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilbuchungen, bool loadWithFibuToHbOrHbToSb,
            IEnumerable<long> kontenIds, System.Threading.CancellationToken cancellationToken)
            where T : BuchungBilanz, new()
        {
            // Any exception raised while the token is cancelled is turned into an
            // OperationCanceledException by the filtered catch at the end, including errors from
            // an aborted database command.
            try
            {
                // Keyed by booking Id. Dictionary.Add throws if the same Id is read twice.
                Dictionary<long, T> dictBuchungen = new Dictionary<long, T>();

                // Array parameters collected while the SQL is built and bound to the command just
                // before it runs. Each name must match a placeholder such as @kontenIds in the SQL
                // text.
                List<(string Name, long[] Value)> extraParameters = new List<(string, long[])>();

                // The event arguments start from the method inputs and can be changed by handlers
                // in OnBeforeLoadBuchungswerte. That is why the filters below read from evt and
                // not from the raw parameters.
                var evt = new BeforeLoadBuchungswerteEventArgs(mandantId, typ, wirtschaftsjahrIds, beginn, ende, kontenIds);
                OnBeforeLoadBuchungswerte(evt);

                //evt.KontenIds ist hingegen ein HashSet - in der Hoffnung, dadurch ganz viele Ids in einer Abfrage schneller verarbeiten zu können,
                //anstatt mehrere loadBuchungsBilanz Aufrufe zu starten (für jede Konto einen einzelnen)
                var kontenIdsHashSet = evt.KontenIds?.ToHashSet() ?? new HashSet<long>();
                // By default only rows of the requested ledger type are read. The
                // loadWithFibuToHbOrHbToSb flag pulls lower-level bookings into the higher ledger,
                // except the Finanzbuchhaltung correction bookings (BuchungskorrekturFibu).
                string sqlWhereTyp = " AND buchungbilanzbase.typ = " + (int)typ;
                // A commercial balance (HandelsBilanz) also reads Finanzbuchhaltung rows, except the
                // Finanzbuchhaltung correction bookings.
                if (loadWithFibuToHbOrHbToSb && typ == BuchungBilanzTypen.Handelsbilanz)
                    sqlWhereTyp = " AND (buchungbilanzbase.typ = " + (int)typ + " OR (buchungbilanzbase.typ = " + (int)(BuchungBilanzTypen.Finanzbuchhaltung) + " AND buchungbilanzbase.buchungscode <> " + (int)Buchungscodes.BuchungskorrekturFibu + ") ) ";
                else if (loadWithFibuToHbOrHbToSb && typ == BuchungBilanzTypen.Steuerbilanz)
                    sqlWhereTyp = " AND (buchungbilanzbase.typ = " + (int)typ + " OR (buchungbilanzbase.typ = " + (int)(BuchungBilanzTypen.Finanzbuchhaltung) + " AND buchungbilanzbase.buchungscode <> " + (int)Buchungscodes.BuchungskorrekturFibu + " AND buchungbilanzbase.sbexport = TRUE) OR (buchungbilanzbase.typ = " + (int)(BuchungBilanzTypen.Handelsbilanz) + " AND buchungbilanzbase.sbexport = TRUE)) ";

                // Left empty when no codes are requested, so no code restriction is added.
                string sqlWhereBuchungcode = string.Empty;
                if (evt.Buchungscodes.Count > 0)
                {
                    // Removes duplicate codes before they are written into the IN list. For
                    // example, the codes A, A and B become the list A, B.
                    List<int> buchungscode = new List<int>();
                    foreach (var code in evt.Buchungscodes)
                    {
                        if (!buchungscode.Contains((int)code))
                            buchungscode.Add((int)code);
                    }

                    // When UnknownType is among the codes, rows with a NULL buchungscode are
                    // accepted as well. The IN list still contains every requested code,
                    // UnknownType's own value included.
                    if (!evt.Buchungscodes.Contains(Buchungscodes.UnknownType))
                        sqlWhereBuchungcode = " AND buchungbilanzbase.buchungscode IN(" + VallaliaDbUtils.JoinCollection(buchungscode) + ") ";
                    else
                        sqlWhereBuchungcode = " AND (buchungbilanzbase.buchungscode IS NULL OR buchungbilanzbase.buchungscode IN(" + VallaliaDbUtils.JoinCollection(buchungscode) + ") ) ";
                }

                // Both period fragments are built with the same arguments. The first restricts the
                // main query. The second is placed in every subquery below, so that partial
                // bookings and joined rows are checked against the same period.
                string sqlWhereBuchungPeriode = " AND " + SqlBuchungZeitraum(Connection.ServerType, "buchungbilanzbase", evt.BuchungSearchDate, evt.WirtschaftsjahrIds, SqlBuchungZeitraumParamFlags.None) + " ";
                string sqlWhereBuchungPeriodeExtended = " AND " + SqlBuchungZeitraum(Connection.ServerType, "buchungbilanzbase", evt.BuchungSearchDate, evt.WirtschaftsjahrIds, SqlBuchungZeitraumParamFlags.None) + " ";

                // Used as a set of the requested BetragTyp values; the dictionary values stay
                // null. It also drives the in-memory check after each row is read.
                Dictionary<BuchungswertKennzeichen, object> sqlArtArray = new Dictionary<BuchungswertKennzeichen, object>();
                // Stays empty when buchungsarten is null or holds no items, so in that case every
                // amount type passes.
                string sqlWhereArt = string.Empty;

                if (buchungsarten != null)
                {
                    foreach (var item in buchungsarten)
                    {
                        if (!sqlArtArray.ContainsKey(item))
                            sqlArtArray.Add(item, null);

                    }

                    if (sqlArtArray.Count > 0)
                        sqlWhereArt = " AND buchungbilanzbase.betragtyp IN(" + VallaliaDbUtils.JoinCollection(sqlArtArray.Keys.Select(x => (int)x)) + ") ";
                }

                // The base query reads only rows that are not deleted, are main bookings
                // (hauptbuchungid IS NULL), belong to the Mandant and pass the period, type, code
                // and amount-type fragments. Every later filter is appended to it with AND.
                string buchungbilanzbaseSQL = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NULL AND buchungbilanzbase.mandantid = " + mandantId + sqlWhereBuchungPeriode + sqlWhereTyp + sqlWhereBuchungcode + sqlWhereArt;

                string sqlKonten = string.Empty;
                {
                    // #1 Search for exact konto / gkonto
                    if (kontenIdsHashSet.Count > 0)
                    {
                        // The account filter is built only for fewer than 5000 ids or in direct
                        // mode. With 5000 or more ids and direct mode off, sqlKonten stays empty
                        // and no account condition is added.
                        if (kontenIdsHashSet.Count < 5000 || evt.ListeBuchungSearchDirectKontoGKonto)
                        {
                            // The ids go in as one array parameter, so the SQL text does not grow
                            // with the number of accounts.
                            extraParameters.Add(new ValueTuple<string, long[]>("@kontenIds", kontenIdsHashSet.ToArray()));

                            // && is the array overlap operator: it is true when kontoid or
                            // gkontoid is one of the requested ids.
                            string sqlKontoIdsJoin = "ARRAY[buchungbilanzbase.kontoid, buchungbilanzbase.gkontoid] && @kontenIds";
                            // Outside direct mode the check also covers the collective-account
                            // columns sammelkontoid and sammelgkontoid.
                            if (!evt.ListeBuchungSearchDirectKontoGKonto)
                                sqlKontoIdsJoin = "ARRAY[buchungbilanzbase.kontoid, buchungbilanzbase.gkontoid, buchungbilanzbase.sammelkontoid, buchungbilanzbase.sammelgkontoid] && @kontenIds";

                            // Selects the ids of bookings that have a non-deleted
                            // additional-amount row on one of the requested accounts. The joined
                            // booking must pass the same Mandant, period, type, code and
                            // amount-type fragments as the main query.
                            string sqlBuchungZusatzbetr = "SELECT buchungbilanzzusatzbetr.buchungid FROM buchungbilanzzusatzbetr " +
                                $" INNER JOIN buchungbilanzbase ON buchungbilanzzusatzbetr.buchungid = buchungbilanzbase.id AND buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {evt.MandantId} " + sqlWhereBuchungPeriodeExtended + sqlWhereTyp + sqlWhereBuchungcode + sqlWhereArt +
                                " WHERE buchungbilanzzusatzbetr.geloescht = FALSE AND buchungbilanzzusatzbetr.kontoid = ANY(@kontenIds) ";

                            // First alternative: the main booking has a matching additional amount
                            // of its own.
                            string exist1Value = " (buchungbilanzbase.id IN(" + sqlBuchungZusatzbetr + " )) ";


                            // Ids of main bookings that have a non-deleted partial booking passing
                            // the shared filters. The account, tax key, cost centre, search,
                            // amount, ID number and VAT blocks each rebuild the same subquery and
                            // add their own condition to it.
                            string sqljoinHauptBuchung = "SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase" +
                            " WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = " + evt.MandantId + sqlWhereBuchungPeriodeExtended + sqlWhereTyp + sqlWhereBuchungcode + sqlWhereArt;
                            // Second alternative: a partial booking of the main booking carries
                            // one of the accounts in its own account columns.
                            string exist2Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchung + " AND (" + sqlKontoIdsJoin + ") ) ) ";

                            // Third alternative: a partial booking has an additional amount on one
                            // of the accounts. It combines the partial-booking subquery with the
                            // additional-amount subquery.
                            string sqljoinHauptBuchungZusatz = sqljoinHauptBuchung + " AND buchungbilanzbase.id IN (" + sqlBuchungZusatzbetr + ")";
                            string exist3Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchungZusatz + ")) ";

                            // Outside direct mode a booking matches through any of the four paths.
                            // Direct mode keeps only the booking's own account columns and those
                            // of its partial bookings.
                            if (!evt.ListeBuchungSearchDirectKontoGKonto)
                                sqlKonten = " AND (" + sqlKontoIdsJoin + " OR " + exist1Value + " OR " + exist2Value + " OR " + exist3Value + " )";
                            else //Only search for direct konto/gkonto
                                sqlKonten = " AND (" + sqlKontoIdsJoin + " OR " + exist2Value + " )";
                        }
                    }
                }

                if (!string.IsNullOrEmpty(sqlKonten))
                    buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlKonten;

                // OppositeKonten is a nullable pair: Item1 chooses between including and
                // excluding, and Item2 holds the account ids.
                string sqlOppositeKonten = string.Empty;
                {
                    // Skipped when the pair is null, its id list is null or the list is empty.
                    if (evt.OppositeKonten != null && evt.OppositeKonten.Value.Item2 != null && evt.OppositeKonten.Value.Item2.Any())
                    {
                        extraParameters.Add(new ValueTuple<string, long[]>("@oppositeKontenIds", evt.OppositeKonten.Value.Item2.ToArray()));

                        string joinOppositeKonten;
                        // True keeps bookings where kontoid or gkontoid is in the list. False
                        // keeps bookings where neither of them is in the list.
                        if (evt.OppositeKonten.Value.Item1)//Positive
                            joinOppositeKonten = " ( buchungbilanzbase.kontoid = ANY(@oppositeKontenIds) OR buchungbilanzbase.gkontoid = ANY(@oppositeKontenIds) ) ";
                        else//Negative
                            joinOppositeKonten = " ( buchungbilanzbase.kontoid <> ALL(@oppositeKontenIds) AND buchungbilanzbase.gkontoid <> ALL(@oppositeKontenIds) ) ";


                        string sqljoinHauptBuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {evt.MandantId}
                    {sqlWhereBuchungPeriodeExtended}
                    {sqlWhereTyp}
                    {sqlWhereBuchungcode}
                    {sqlWhereArt}";

                        // GROUP BY returns each hauptbuchungid only once, however many of its
                        // partial bookings match.
                        string exist2Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchung + " AND (" + joinOppositeKonten + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";


                        // A main booking passes if it matches the account condition itself or if
                        // any of its partial bookings does.
                        sqlOppositeKonten = @" AND (" + joinOppositeKonten + " OR " + exist2Value + " )";
                    }

                    if (!string.IsNullOrEmpty(sqlOppositeKonten))
                        buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlOppositeKonten;
                }


                string sqlSteuerschluessel = string.Empty;
                {
                    //#2 Search for matching steuerschlüssel
                    if (evt.ListeSteuerschluesselIds?.Count() > 0)
                    {
                        // The tax key ids are bound as one array parameter, @stsIds.
                        extraParameters.Add(new ValueTuple<string, long[]>("@stsIds", evt.ListeSteuerschluesselIds.ToArray()));

                        string joinSteuerschluessel = string.Empty;
                        joinSteuerschluessel = " buchungbilanzbase.steuerschluesselid = ANY(@stsIds) ";


                        // Selects the ids of bookings whose non-deleted additional amounts carry
                        // one of the tax keys, under the same shared filters as the main query.
                        string sqlBuchungZusatzbetr = $@"SELECT buchungbilanzzusatzbetr.buchungid FROM buchungbilanzzusatzbetr 
                    INNER JOIN buchungbilanzbase ON buchungbilanzzusatzbetr.buchungid = buchungbilanzbase.id AND buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {evt.MandantId}
                    {sqlWhereBuchungPeriodeExtended}
                    {sqlWhereTyp}
                    {sqlWhereBuchungcode}
                    {sqlWhereArt}
                    WHERE buchungbilanzzusatzbetr.geloescht = FALSE AND buchungbilanzzusatzbetr.steuerschluesselid = ANY(@stsIds) ";

                        // First alternative: the main booking has an additional amount with a
                        // matching tax key.
                        string exist1Value = " (buchungbilanzbase.id IN(" + sqlBuchungZusatzbetr + " GROUP BY buchungbilanzzusatzbetr.buchungid )) ";


                        string sqljoinHauptBuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {evt.MandantId}
                    {sqlWhereBuchungPeriodeExtended}
                    {sqlWhereTyp}
                    {sqlWhereBuchungcode}
                    {sqlWhereArt}";

                        // Second alternative: a partial booking of the main booking has a matching
                        // tax key.
                        string exist2Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchung + " AND (" + joinSteuerschluessel + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";


                        // Third alternative: a partial booking has an additional amount with a
                        // matching tax key.
                        string sqljoinHauptBuchungZusatz = sqljoinHauptBuchung + " AND buchungbilanzbase.id IN (" + sqlBuchungZusatzbetr + ")";
                        string exist3Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchungZusatz + ")) ";

                        // Any of the four paths (own key, own additional amount, partial booking
                        // key, partial booking additional amount) lets the main booking pass.
                        sqlSteuerschluessel = " AND (" + joinSteuerschluessel + " OR " + exist1Value + " OR " + exist2Value + " OR " + exist3Value + " )";
                    }

                    if (!string.IsNullOrEmpty(sqlSteuerschluessel))
                        buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlSteuerschluessel;
                }


                string sqlKostenstelleKostentraeger = string.Empty;
                {
                    //#3 Search for matching kostenstelle | kostentraeger
                    if (evt.ListeKostenstellenIds?.Count() > 0 || evt.ListeKostentraegerIds?.Count() > 0)
                    {
                        // When both lists are given, the two IN conditions are joined with AND.
                        // For example, kostenstelleid IN (1,2) AND kostentraegerid IN (7) requires
                        // both on the same row. Unlike the account and tax key ids, these values
                        // are written into the SQL text through JoinCollection.
                        string joinKostenstelle = string.Empty;

                        if (evt.ListeKostenstellenIds?.Count() > 0)
                        {
                            joinKostenstelle = " " + Common.Strings.AppendText(joinKostenstelle, " AND ") + " buchungbilanzbase.kostenstelleid IN(" + VallaliaDbUtils.JoinCollection(evt.ListeKostenstellenIds, Connection.ServerType) + ") ";
                        }

                        if (evt.ListeKostentraegerIds?.Count() > 0)
                        {
                            joinKostenstelle = " " + Common.Strings.AppendText(joinKostenstelle, " AND ") + " buchungbilanzbase.kostentraegerid IN(" + VallaliaDbUtils.JoinCollection(evt.ListeKostentraegerIds, Connection.ServerType) + ") ";
                        }


                        string sqljoinHauptBuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {evt.MandantId}
                    {sqlWhereBuchungPeriodeExtended}
                    {sqlWhereTyp}
                    {sqlWhereBuchungcode}
                    {sqlWhereArt}";

                        // Only the booking itself and its partial bookings are checked; additional
                        // amounts are not searched for cost centres.
                        string exist2Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchung + " AND (" + joinKostenstelle + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";
                        sqlKostenstelleKostentraeger = " AND (" + joinKostenstelle + " OR " + exist2Value + " )";
                    }

                    if (!string.IsNullOrEmpty(sqlKostenstelleKostentraeger))
                        buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlKostenstelleKostentraeger;
                }

                //BuchungsQuelle extra conditions - these are always in main buchung
                {
                    // Source filters check the main booking only. Selected sources are joined with
                    // OR, and each one also requires a Finanzbuchhaltung row.
                    if (evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.Anlagenbuchung) || evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusRechnungsabrenzungen) || evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusFaktura) || evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusKasse))
                    {
                        // Holds one OR alternative for each selected source. Each alternative also
                        // requires the main booking to be a Finanzbuchhaltung row.
                        string sqlBuchungsquellen1 = string.Empty;


                        // Asset and accrual sources are first matched through buchungmultibase
                        // rows linked by buchunghauptid. When both flags are set, the art values
                        // are joined with OR inside one EXISTS.
                        if (evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.Anlagenbuchung) || evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusRechnungsabrenzungen))
                        {
                            string sqlAnlagenbew = string.Empty;
                            if (evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.Anlagenbuchung))
                                sqlAnlagenbew = Common.Strings.AppendText(sqlAnlagenbew, " OR ") + string.Format(" (art = {0}) ", (int)BuchungMultiArt.Anlage);

                            if (evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusRechnungsabrenzungen))
                                sqlAnlagenbew = Common.Strings.AppendText(sqlAnlagenbew, " OR ") + string.Format(" (art = {0}) ", (int)BuchungMultiArt.Rechnungsabgrenzung);

                            // Example: with only Anlagenbuchung set, sqlAnlagenbew holds just the
                            // condition art = Anlage, and the EXISTS looks for a non-deleted
                            // multi-booking of that kind that points at this booking.
                            sqlBuchungsquellen1 = Common.Strings.AppendText(sqlBuchungsquellen1, " OR ") + string.Format(" (buchungbilanzbase.typ = {0} AND EXISTS (SELECT 1 FROM buchungmultibase AS multi WHERE multi.geloescht = FALSE AND multi.buchunghauptid = buchungbilanzbase.id AND ({1}))) ", (int)BuchungBilanzTypen.Finanzbuchhaltung, sqlAnlagenbew);
                        }

                        // AusRechnungsabrenzungen also adds a second alternative: an accrual
                        // record whose anfangsbuchungid is this booking.
                        if (evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusRechnungsabrenzungen))
                        {

                            sqlBuchungsquellen1 = Common.Strings.AppendText(sqlBuchungsquellen1, " OR ") + string.Format(" (buchungbilanzbase.typ = {0} AND EXISTS (SELECT 1 FROM rechnungsabgrenzung AS rec WHERE rec.geloescht = FALSE AND rec.mandantid = {1} AND rec.anfangsbuchungid = buchungbilanzbase.id)) ", (int)BuchungBilanzTypen.Finanzbuchhaltung, mandantId);
                        }

                        if (evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusFaktura))
                        {
                            // Invoice-capture sources match through
                            // fakturarechnungserfassungbase.erfassungid.
                            sqlBuchungsquellen1 = Common.Strings.AppendText(sqlBuchungsquellen1, " OR ") + string.Format(" (buchungbilanzbase.typ = {0} AND EXISTS (SELECT 1 FROM fakturarechnungserfassungbase AS fak WHERE fak.geloescht = FALSE AND fak.erfassungid = buchungbilanzbase.id)) ", (int)BuchungBilanzTypen.Finanzbuchhaltung);
                        }

                        if (evt.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusKasse))
                        {
                            // Cash bookings match through kassenbuchung.fibuerfassungid. This
                            // clause uses the wirtschaftsjahrIds parameter, not
                            // evt.WirtschaftsjahrIds.
                            sqlBuchungsquellen1 = Common.Strings.AppendText(sqlBuchungsquellen1, " OR ") + string.Format(" (buchungbilanzbase.typ = {0} AND EXISTS (SELECT 1 FROM kassenbuchung AS kas WHERE kas.geloescht = FALSE AND kas.mandantid = {1} AND kas.wirtschaftsjahrid IN( {2} ) AND kas.fibuerfassungid = buchungbilanzbase.id)) ", (int)BuchungBilanzTypen.Finanzbuchhaltung, mandantId, VallaliaDbUtils.JoinCollection(wirtschaftsjahrIds));
                        }

                        // The parentheses keep the OR alternatives from mixing with the AND
                        // conditions before them.
                        buchungbilanzbaseSQL = " " + buchungbilanzbaseSQL + " AND (" + sqlBuchungsquellen1 + ") ";
                    }
                }


                //Beginn - Ende filter..
                if (evt.Beginn != DateTime.MinValue && evt.Ende != DateTime.MinValue)
                {
                    // Added only when both evt.Beginn and evt.Ende differ from DateTime.MinValue;
                    // a date given on one side alone has no effect. This range applies to the main
                    // booking only, on top of the period filter.
                    buchungbilanzbaseSQL = buchungbilanzbaseSQL + " AND " + SqlBuchungZeitraum(Connection.ServerType, "buchungbilanzbase", evt.BuchungSearchDate, evt.WirtschaftsjahrIds, SqlBuchungZeitraumParamFlags.Range, evt.Beginn, evt.Ende) + " ";
                }

                //Keine anderen filter muss hier gesetzt werden..
                if (evt.ListeBuchungOnlyWithKorrektur == true)
                {
                    // Checks only the main booking's KorrekturZaehler; partial bookings are not
                    // looked at.
                    buchungbilanzbaseSQL = buchungbilanzbaseSQL + " AND buchungbilanzbase.KorrekturZaehler > 0 ";
                }

                string sqlSearch = string.Empty;
                if (!string.IsNullOrEmpty(evt.ListeBuchungSearchText) || !string.IsNullOrEmpty(evt.ListeBuchungSearchBeleg))
                {
                    // When both the text and the receipt number are given, their conditions are
                    // joined with AND.
                    string sqlSearch1 = string.Empty;


                    if (!string.IsNullOrEmpty(evt.ListeBuchungSearchText))
                    {
                        // ILIKE with % on both sides is a case-insensitive substring match. The
                        // text is escaped for LIKE and placed in an E'' string. In regex mode, ~*
                        // runs a case-insensitive POSIX regex on the quoted pattern.
                        if (!evt.ListeBuchungSearchTextIsRegexPattern)
                            sqlSearch1 = " " + Common.Strings.AppendText(sqlSearch1, " AND ") + " buchungbilanzbase.zusatztext ILIKE E'%" + VallaliaDbUtils.EscapeStringForPsqlLike(evt.ListeBuchungSearchText) + "%' ";
                        else
                            sqlSearch1 = " " + Common.Strings.AppendText(sqlSearch1, " AND ") + " buchungbilanzbase.zusatztext ~* " + VallaliaDbUtils.StringToSQL(evt.ListeBuchungSearchText, Connection.ServerType) + " ";
                    }

                    if (!string.IsNullOrEmpty(evt.ListeBuchungSearchBeleg))
                    {
                        // The receipt number is matched with the same two modes as the text.
                        if (!evt.ListeBuchungSearchBelegIsRegexPattern)
                            sqlSearch1 = " " + Common.Strings.AppendText(sqlSearch1, " AND ") + " buchungbilanzbase.belegnummer ILIKE E'%" + VallaliaDbUtils.EscapeStringForPsqlLike(evt.ListeBuchungSearchBeleg) + "%' ";
                        else
                            sqlSearch1 = " " + Common.Strings.AppendText(sqlSearch1, " AND ") + " buchungbilanzbase.belegnummer ~* " + VallaliaDbUtils.StringToSQL(evt.ListeBuchungSearchBeleg, Connection.ServerType) + " ";
                    }


                    string sqljoinHauptBuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {evt.MandantId}
                    {sqlWhereBuchungPeriodeExtended}
                    {sqlWhereTyp}
                    {sqlWhereBuchungcode}
                    {sqlWhereArt}";

                    // In the partial-booking path, one partial booking must meet both the text and
                    // the receipt condition. A text match on the main booking and a receipt match
                    // on a partial booking do not count together.
                    string exist2Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchung + " AND (" + sqlSearch1 + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";
                    sqlSearch = " AND (" + sqlSearch1 + " OR " + exist2Value + " )";
                }

                if (!string.IsNullOrEmpty(sqlSearch))
                    buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlSearch;

                string sqlBetrag = string.Empty;
                // An amount of zero turns the amount filter off, so a search for exactly 0 cannot
                // be expressed here.
                if (evt.ListeBuchungSearchBetrag != 0)
                {
                    string sqlBetrag1 = string.Empty;

                    string Operator = "=";
                    // BooleanDefaultable is used as a three-way switch here: Default means equal,
                    // True means greater than, False means less than.
                    switch (evt.ListeBuchungSearchBetragEqual)
                    {
                        case BooleanDefaultable.Default:
                            Operator = "=";
                            break;
                        case BooleanDefaultable.True:
                            Operator = ">";
                            break;
                        case BooleanDefaultable.False:
                            Operator = "<";
                            break;
                    }

                    // "F" formats with two decimals in the current culture, and the Replace turns
                    // a comma decimal separator into the dot that SQL needs. For example, 1234.5
                    // in a German culture becomes "1234,50" and then "1234.50".
                    sqlBetrag1 = " buchungbilanzbase.betrag " + Operator + " " + evt.ListeBuchungSearchBetrag.ToString("F").Replace(",", ".") + " ";


                    // Unbekannt skips the debit/credit check. Any other value must match the same
                    // row that carries the amount.
                    if (evt.ListeBuchungSearchBetragSHKz != SollHabenKennzeichen.Unbekannt)
                    {
                        sqlBetrag1 = string.Format(" ({0} AND buchungbilanzbase.sollhaben = {1}) ", sqlBetrag1, (int)evt.ListeBuchungSearchBetragSHKz);
                    }

                    {
                        string sqljoinHauptBuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {evt.MandantId}
                    {sqlWhereBuchungPeriodeExtended}
                    {sqlWhereTyp}
                    {sqlWhereBuchungcode}
                    {sqlWhereArt}";

                        // The amount and debit/credit condition can also be met by a single
                        // partial booking of the main booking.
                        string exist2Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchung + " AND (" + sqlBetrag1 + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";
                        sqlBetrag = " AND (" + sqlBetrag1 + " OR " + exist2Value + " )";
                    }
                }

                if (!string.IsNullOrEmpty(sqlBetrag))
                    buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlBetrag;


                //Kommentar Only
                string sqlKommentar = string.Empty;
                // Comment rows of partial bookings are mapped to their main booking id through
                // CASE. With the InfoBrief flag, rows whose infobrief is not TRUE map to NULL
                // first, and a NULL in the IN list never matches. Only comments in the event's
                // fiscal years count.
                if (evt.ListeBuchungOnlyWithKommentar == true || evt.ListeBuchungOnlyWithInfoBriefKommentar == true)
                {
                    sqlKommentar = $@" AND buchungbilanzbase.id IN 
                    (
                        SELECT (CASE {(evt.ListeBuchungOnlyWithInfoBriefKommentar ? " WHEN infobrief <> TRUE THEN NULL " : "")} WHEN buchungbilanzbase.hauptbuchungid IS NOT NULL THEN buchungbilanzbase.hauptbuchungid ELSE buchungbilanzbase.id END) 
                        FROM gliederungkontokommentar 
                        INNER JOIN buchungbilanzbase ON buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.id = gliederungkontokommentar.buchungid
                        WHERE gliederungkontokommentar.wirtschaftsjahrid IN( " + VallaliaDbUtils.JoinCollection(evt.WirtschaftsjahrIds) + $@" ) AND gliederungkontokommentar.geloescht = FALSE
                        {sqlWhereBuchungPeriodeExtended}
                        {sqlWhereTyp}
                        {sqlWhereBuchungcode}
                        {sqlWhereArt}
                        
                    )";
                }

                if (!string.IsNullOrEmpty(sqlKommentar))
                    buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlKommentar;


                //UstID
                string sqlUStId = string.Empty;
                if (!string.IsNullOrEmpty(evt.ListeBuchungSearchUStIdNummer))
                {
                    // The % sits only at the end, so this is a case-insensitive prefix match. For
                    // example, "DE12" finds "de123456789" but not "xDE12".
                    string sqlUStId1 = " buchungbilanzbase.idNummerbinnenmarkt ILIKE E'" + VallaliaDbUtils.EscapeStringForPsqlLike(evt.ListeBuchungSearchUStIdNummer) + "%' ";

                    string sqljoinHauptBuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {evt.MandantId}
                    {sqlWhereBuchungPeriodeExtended}
                    {sqlWhereTyp}
                    {sqlWhereBuchungcode}
                    {sqlWhereArt}";

                    string exist2Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchung + " AND (" + sqlUStId1 + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";
                    sqlUStId = " AND (" + sqlUStId1 + " OR " + exist2Value + " )";
                }

                if (!string.IsNullOrEmpty(sqlUStId))
                    buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlUStId;


                //UStVA-Korrektur
                string sqlUStVAKorrektur = string.Empty;
                // VAT correction and reduction filters apply only when the requested type is
                // Finanzbuchhaltung. For any other type they are ignored.
                if (evt.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
                {
                    // Null turns the correction filter off. False and true select bookings without
                    // and with a correction status.
                    if (evt.ListeBuchungSearchUStVAKorrekturen.HasValue)
                    {
                        string sqlUStVAKorrekturStatus1 = string.Empty;

                        // The period is coded as year times 100 plus month, the same value the
                        // subquery derives from VAKlardatum. The fragment starts with AND and goes
                        // inside the status parentheses, so it narrows the true-status condition;
                        // the false branch never uses it.
                        if (evt.ListeBuchungSearchUStVAKorrekturenZeitraum > 0)
                        {
                            // The first part takes correction records with this zeitraumkorrektur.
                            // The UNION adds bookings that belong to a German UStVA report whose
                            // VAKlardatum falls in that month. The CASE yields NULL for other
                            // months, and NULL never matches in IN.
                            sqlUStVAKorrekturStatus1 = $@" 
                    AND buchungbilanzbase.id IN 
                    (
                        SELECT buchungid FROM ustvakorrekturen WHERE mandantid = {evt.MandantId} AND wirtschaftsjahrid IN( {VallaliaDbUtils.JoinCollection(evt.WirtschaftsjahrIds)} ) AND buchungid IS NOT NULL AND geloescht = FALSE AND zeitraumkorrektur = {evt.ListeBuchungSearchUStVAKorrekturenZeitraum} 
                    
                        UNION
                        
                        SELECT  
                        (CASE WHEN ((date_part('year', meld.VAKlardatum) * 100) + date_part('month', meld.VAKlardatum)) = {evt.ListeBuchungSearchUStVAKorrekturenZeitraum} THEN buchungbilanzbase.id ELSE NULL END)
                        FROM {StandardFromList}
                        INNER JOIN ustvasecondbuchung AS ub ON ub.geloescht = FALSE AND ub.buchungid = buchungbilanzbase.id
                        INNER JOIN ustvasecondmeldungbuchung AS meldBuch ON meldBuch.geloescht = FALSE AND meldBuch.ustvabuchungid = ub.id
                        INNER JOIN ustvasecondmeldung AS meld ON meld.geloescht = FALSE AND meld.id = meldBuch.meldungid AND meld.mandantid = {evt.MandantId} AND meld.meldeart = {(int)UStVAFormularArt.UStVADeutschland}
                        WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {evt.MandantId} AND buchungbilanzbase.wirtschaftsjahrid IN( {VallaliaDbUtils.JoinCollection(evt.WirtschaftsjahrIds)} )
                            AND ((date_part('year', meld.VAKlardatum) * 100) + date_part('month', meld.VAKlardatum)) = {evt.ListeBuchungSearchUStVAKorrekturenZeitraum}
                    )";
                        }

                        string sqlUStVAKorrekturStatus = string.Empty;
                        // false means the booking has no correction: the status is NULL or
                        // Keine.
                        if (evt.ListeBuchungSearchUStVAKorrekturen.Value == false)
                            sqlUStVAKorrekturStatus = string.Format(" (buchungbilanzbase.UStVAKorrekturStatus IS NULL OR buchungbilanzbase.UStVAKorrekturStatus = {0}) ", (int)UStVAKorrektur.Keine);
                        else
                        {
                            // StatusOriginal picks the set of statuses that
                            // GetUStVAKorrekturStatuse returns for true or false. Without
                            // StatusOriginal, any status other than NULL or Keine counts. The
                            // period subfilter, when present, is added to the status condition
                            // with AND.
                            if (evt.ListeBuchungSearchUStVAKorrekturenStatusOriginal.HasValue && evt.ListeBuchungSearchUStVAKorrekturenStatusOriginal.Value == true)
                            {
                                // Allowed statuses for StatusOriginal true.
                                sqlUStVAKorrekturStatus = " (buchungbilanzbase.UStVAKorrekturStatus IN ( " + VallaliaDbUtils.JoinCollection(UStVAKorrekturen.GetUStVAKorrekturStatuse(true).Select(x => (int)x)) + ") " + sqlUStVAKorrekturStatus1 + " ) ";
                            }
                            else if (evt.ListeBuchungSearchUStVAKorrekturenStatusOriginal.HasValue && evt.ListeBuchungSearchUStVAKorrekturenStatusOriginal.Value == false)
                            {
                                // Allowed statuses for StatusOriginal false.
                                sqlUStVAKorrekturStatus = " (buchungbilanzbase.UStVAKorrekturStatus IN ( " + VallaliaDbUtils.JoinCollection(UStVAKorrekturen.GetUStVAKorrekturStatuse(false).Select(x => (int)x)) + ") " + sqlUStVAKorrekturStatus1 + " ) ";
                            }
                            else
                            {
                                // Without StatusOriginal, every status except NULL and Keine is
                                // accepted.
                                sqlUStVAKorrekturStatus = string.Format(" (buchungbilanzbase.UStVAKorrekturStatus IS NOT NULL AND buchungbilanzbase.UStVAKorrekturStatus <> {0} {1} ) ", (int)UStVAKorrektur.Keine, sqlUStVAKorrekturStatus1);
                            }
                        }
                        string sqljoinHauptBuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {evt.MandantId}
                    {sqlWhereBuchungPeriodeExtended}
                    {sqlWhereTyp}
                    {sqlWhereBuchungcode}
                    {sqlWhereArt}";

                        // The status condition is also checked against each partial booking, and a
                        // match there selects its main booking.
                        string exist2Value = " (buchungbilanzbase.id IN(" + sqljoinHauptBuchung + " AND (" + sqlUStVAKorrekturStatus + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";
                        // The SQL line comment ends at the line break, so the AND condition has to
                        // start on the next line.
                        sqlUStVAKorrektur = $@"

                -- FILTER-STEP: UStVA - Korrekturen
                AND (" + sqlUStVAKorrekturStatus + " OR " + exist2Value + " )";
                    }
                }

                if (!string.IsNullOrEmpty(sqlUStVAKorrektur))
                    buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlUStVAKorrektur;

                //UStVA-Minderungen
                string sqlUStVAMinderung = string.Empty;
                {
                    if (evt.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
                    {
                        // A Kennziffer of zero turns the reduction filter off.
                        if (evt.ListeBuchungSearchUStVAMinderungKz != 0)
                        {
                            // The first part takes reduction records with the Kennziffer. The
                            // second takes, for each booking, only the ustvasecondbuchung row with
                            // the highest zaehler (DISTINCT ON with zaehler DESC) and checks its
                            // Kennziffer. In both parts the CASE maps partial bookings to their
                            // main booking id.
                            sqlUStVAMinderung = $@"

                    -- FILTER-STEP: UStVA - Minderungen
                     AND buchungbilanzbase.id IN 
                    (
                        SELECT (CASE WHEN buchungbilanzbase.hauptbuchungid IS NOT NULL THEN buchungbilanzbase.hauptbuchungid ELSE buchungbilanzbase.id END) 
                        FROM ustvaminderungen 
                        INNER JOIN buchungbilanzbase ON buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.id = ustvaminderungen.buchungid
                        WHERE buchungbilanzbase.mandantid = {evt.MandantId} AND ustvaminderungen.geloescht = FALSE AND ustvaminderungen.kennziffer = {evt.ListeBuchungSearchUStVAMinderungKz}
                        {sqlWhereBuchungPeriodeExtended}
                        {sqlWhereTyp}
                        {sqlWhereBuchungcode}
                        {sqlWhereArt}

                        UNION

                        SELECT (CASE WHEN buchungbilanzbase.hauptbuchungid IS NOT NULL THEN buchungbilanzbase.hauptbuchungid ELSE buchungbilanzbase.id END) 
                        FROM buchungbilanzbase 
                        INNER JOIN 
                        (
                            SELECT DISTINCT ON (buchungid) buchungid, UStVAMinderungKz FROM ustvasecondbuchung
                            INNER JOIN buchungbilanzbase ON buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.id = ustvasecondbuchung.buchungid
                            WHERE ustvasecondbuchung.geloescht = FALSE AND ustvasecondbuchung.mandantid = {evt.MandantId}
                            {sqlWhereBuchungPeriodeExtended}
                            {sqlWhereTyp}
                            {sqlWhereBuchungcode}
                            {sqlWhereArt}
                            ORDER BY buchungid, zaehler DESC
                        ) AS x ON buchungbilanzbase.id = x.buchungid
                        WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {evt.MandantId} AND x.UStVAMinderungKz = {evt.ListeBuchungSearchUStVAMinderungKz}
                        {sqlWhereBuchungPeriodeExtended}
                        {sqlWhereTyp}
                        {sqlWhereBuchungcode}
                        {sqlWhereArt}
                    )";
                        }
                    }
                }

                if (!string.IsNullOrEmpty(sqlUStVAMinderung))
                    buchungbilanzbaseSQL = buchungbilanzbaseSQL + sqlUStVAMinderung;

                //-------------------------
                //  Start - Nr - End - Nr
                //-------------------------
                if (evt.ListeBuchungStartNr > 0)
                {
                    // In descending lists the start number is the upper bound. For example,
                    // descending with start 500 and end 100 gives nummer <= 500 AND nummer >= 100;
                    // ascending with start 100 and end 500 gives >= 100 and <= 500.
                    if (evt.ListeBuchungDescending)
                        buchungbilanzbaseSQL = buchungbilanzbaseSQL + string.Format(" AND buchungbilanzbase.nummer <= {0} ", evt.ListeBuchungStartNr);
                    else
                        buchungbilanzbaseSQL = buchungbilanzbaseSQL + string.Format(" AND buchungbilanzbase.nummer >= {0} ", evt.ListeBuchungStartNr);
                }

                if (evt.ListeBuchungEndNr > 0)
                {
                    if (evt.ListeBuchungDescending)
                        buchungbilanzbaseSQL = buchungbilanzbaseSQL + string.Format(" AND buchungbilanzbase.nummer >= {0} ", evt.ListeBuchungEndNr);
                    else
                        buchungbilanzbaseSQL = buchungbilanzbaseSQL + string.Format(" AND buchungbilanzbase.nummer <= {0} ", evt.ListeBuchungEndNr);
                }

                // The filtered select becomes a subquery aliased buchungbilanzbase, so the outer
                // ORDER BY and joins below can keep using that prefix. needZusatz tells for each
                // row whether non-deleted additional amounts exist, which decides whether they are
                // loaded later.
                buchungbilanzbaseSQL = $@"SELECT 
EXISTS(SELECT 1 FROM buchungbilanzzusatzbetr WHERE buchungbilanzzusatzbetr.geloescht = FALSE AND buchungbilanzzusatzbetr.buchungid = buchungbilanzbase.id) AS needZusatz,
 {StandardFieldList} 
FROM 
(
" + buchungbilanzbaseSQL + @"
) AS buchungbilanzbase ";

                // ORDER BY is written only when an offset or a count is set. Each ordering ends
                // with nummer as a tie-breaker, so pages keep a fixed order.
                if (evt.ListeBuchungResultOffset > 0 || evt.ListeBuchungResultCount > 0)
                {
                    switch (evt.ListeBuchungOrderBy)
                    {
                        case BuchungListeOrderBy.Nummer:
                            // Ordering by Nummer uses ListeBuchungDescending, the same flag as the
                            // number range above. The other orderings use
                            // ListeBuchungOrderByDescending.
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " ORDER BY buchungbilanzbase.nummer " + (evt.ListeBuchungDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.HgbNr:
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " ORDER BY buchungbilanzbase.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.HBBetrag:
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " ORDER BY buchungbilanzbase.betrag " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + ", buchungbilanzbase.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.Belegnummer:
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " ORDER BY buchungbilanzbase.belegnummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + ", buchungbilanzbase.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.Datum:
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " ORDER BY buchungbilanzbase.belegdatum " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + ", buchungbilanzbase.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.Buchungstext:
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " ORDER BY buchungbilanzbase.zusatztext " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + ", buchungbilanzbase.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.UstVASegement:
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " ORDER BY buchungbilanzbase.IdNummerBinnenmarkt " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + ", buchungbilanzbase.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.Steuerschluessel:
                            // LEFT JOIN keeps bookings that have no tax key. NULLS FIRST when
                            // ascending and NULLS LAST when descending make those rows sort as the
                            // lowest value either way.
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " LEFT JOIN steuerschluessel AS sts ON sts.id = buchungbilanzbase.steuerschluesselid ORDER BY sts.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC NULLS LAST" : "ASC NULLS FIRST") + ", buchungbilanzbase.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.Kostenstelle:
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " LEFT JOIN kostenstelle AS solmerex ON solmerex.id = buchungbilanzbase.kostenstelleid ORDER BY solmerex.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC NULLS LAST" : "ASC NULLS FIRST") + ", buchungbilanzbase.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.Kostentraeger:
                            buchungbilanzbaseSQL = buchungbilanzbaseSQL + " LEFT JOIN kostenstelle AS ktr ON ktr.id = buchungbilanzbase.kostentraegerid ORDER BY ktr.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC NULLS LAST" : "ASC NULLS FIRST") + ", buchungbilanzbase.nummer " + (evt.ListeBuchungOrderByDescending ? "DESC" : "ASC") + " ";
                            break;
                        case BuchungListeOrderBy.OssLand:
                            // Builds one WHEN branch for each special entry, matching a country
                            // kennung to its replacement code. If GetSpecialIsos returns nothing,
                            // the plain isocode2 column is used instead of a CASE.
                            string isos = string.Join(string.Empty, BuchungSondermeldungOSSSimple.GetSpecialIsos(false).Select(x => $" WHEN l.kennung = {(int)x.Key} THEN {VallaliaDbUtils.StringToSQL(x.Value, Connection.ServerType)} "));
                            isos = string.IsNullOrEmpty(isos) ? "l.isocode2" : " (CASE " + isos + " ELSE l.isocode2 END)";

                            // Takes only the latest OSS row of each booking (DISTINCT ON with
                            // zaehler DESC). The country comes from the origin, or from the
                            // destination when no origin is set. If the latest row is cancelled
                            // (Storno), the join finds nothing and the booking sorts as NULL.
                            buchungbilanzbaseSQL += $@" 
LEFT JOIN
(
SELECT DISTINCT ON (oss.buchungid) oss.buchungid, {isos} AS isocode2, oss.korrekturstatus FROM buchungsondermeldungoss AS oss 
LEFT JOIN land AS l ON l.id = COALESCE(oss.ursprungslandid, oss.bestimmungslandid)
WHERE oss.geloescht = FALSE AND oss.mandantid = {mandantId} 
ORDER BY oss.buchungid, oss.zaehler DESC
) AS x ON x.buchungid =  buchungbilanzbase.id AND korrekturstatus <> {(int)SondermeldungOSSKorrekturstatuse.Storno}
ORDER BY x.isocode2 {(evt.ListeBuchungOrderByDescending ? "DESC NULLS LAST" : "ASC NULLS FIRST")}, buchungbilanzbase.nummer {(evt.ListeBuchungOrderByDescending ? "DESC" : "ASC")} ";
                            break;
                    }

                    // An offset without a count skips rows and returns all the rest.
                    if (evt.ListeBuchungResultOffset > 0)
                        buchungbilanzbaseSQL = buchungbilanzbaseSQL + string.Format(" OFFSET {0} ", evt.ListeBuchungResultOffset);

                    if (evt.ListeBuchungResultCount > 0)
                        buchungbilanzbaseSQL = buchungbilanzbaseSQL + string.Format(" LIMIT {0} ", evt.ListeBuchungResultCount);
                }

                // Collects the additional-amount collections still to be filled, so that one batch
                // call at the end can load them.
                var loadedZusatzbetraege = new List<BuchungBilanzZusatzBetraege>();
                // Counts every row the query returns, including rows rejected by the in-memory
                // checks below. The after-load event reports this number.
                long countHauptbuchungSQL = 0;


                // The command gets the cancellation token, so a running query can be aborted.
                using (DbCommand command = CreateCommand(buchungbilanzbaseSQL, cancellationToken))
                {
                    foreach (var p in extraParameters)
                    {
                        // Each collected id array is bound as an Int64 array parameter under its
                        // placeholder name.
                        command.AddArrayParameter(System.Data.DbType.Int64, p.Name).Value = p.Value;
                    }

                    using (DbDataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            countHauptbuchungSQL++;

                            // The flag is read by column name before the row is loaded into the
                            // booking object.
                            var needZusatz = dataReader.GetBoolean("needZusatz");
                            T buchung = new T();
                            ((System.ComponentModel.ISupportInitialize)buchung).BeginInit();
                            BuchungBilanzBaseManager.LoadFromReader(dataReader, buchung, 1);

                            ((System.ComponentModel.ISupportInitialize)buchung).EndInit();


                            // Repeats the amount-type check in memory. When no types were
                            // requested, every row passes.
                            if (sqlArtArray.Count <= 0 || (sqlArtArray.Count > 0 && sqlArtArray.ContainsKey(buchung.BetragTyp)))
                            {
                                // Handlers of the before-load event can reject single rows by
                                // code, additional code, type or amount type. Rejected rows are
                                // read and counted but not returned.
                                if (evt.AllowedBuchungscode(buchung.Buchungscode, buchung.BuchungscodeZusatz) && evt.AllowedBuchungswertKennzeichen(buchung.Typ, buchung.BetragTyp))
                                {
                                    dictBuchungen.Add(buchung.Id, buchung);

                                    // Bookings without additional amounts are marked as loaded
                                    // with an empty set. The others are queued for the batch load
                                    // at the end.
                                    buchung.ZusatzBetraege.Loaded = !needZusatz;

                                    if (!buchung.ZusatzBetraege.Loaded)
                                        loadedZusatzbetraege.Add(buchung.ZusatzBetraege);
                                }
                            }
                        }
                    }
                }

                //Teilbuchungen laden für diese BuchungBilanz..

                if (loadTeilbuchungen)
                {
                    // The follow-up loads run only after the reader has been closed, since each of
                    // them issues its own queries. The token is checked before each one, so a
                    // cancellation stops the remaining loads.
                    cancellationToken.ThrowIfCancellationRequested();

                    // Loads the partial bookings of all returned main bookings.
                    LoadTeilbuchungen(dictBuchungen.Values, true, cancellationToken);
                }

                if (evt.LoadHasDokumente)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    LoadHasDokumente(dictBuchungen, cancellationToken);
                }

                if (evt.LoadWirtschaftsgutIds)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    LoadWirtschaftsguerterIds(dictBuchungen, cancellationToken);
                }

                if (evt.LoadMultiBuchungVerrechnungIds)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    LoadMultiBuchungVerrechnungIds(dictBuchungen, cancellationToken);
                }

                if (evt.LoadHasKommentare)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    LoadHasKommentare(dictBuchungen, cancellationToken);
                }

                if (evt.LoadUStVAMinderungen)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    LoadUStVAMinderungen(dictBuchungen.Values, cancellationToken);
                }

                if (evt.LoadSondermeldungOSS)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    LoadSondermeldungOSS(dictBuchungen.Values, cancellationToken);
                }

                if (evt.LoadUStVAKorrekturZeitraumKorrektur)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    LoadUStVAKorrekturZeitraumKorrektur(dictBuchungen.Values, cancellationToken);
                }

                if (evt.LoadVorprogrammKorrekturZaehler)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    LoadVorprogrammKorrekturZaehler(dictBuchungen.Values, cancellationToken);
                }

                if (loadedZusatzbetraege.Count > 0)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // One call fills every queued additional-amount collection at once instead of
                    // one query per booking.
                    LoadZusatzbetraege(false, loadedZusatzbetraege, true, cancellationToken);
                }

                // Raised only after all follow-up loads have finished. It carries the number of
                // rows the SQL returned, not the number of bookings kept.
                OnAfterLoadBuchungswerte(new AfterLoadBuchungswerteEventArgs() { CountSqlLoadedHauptBuchungen = countHauptbuchungSQL });

                return dictBuchungen;
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                // Passes the token on, so callers can tell which cancellation stopped the load.
                throw new OperationCanceledException(cancellationToken);
            }
        }
    }
}
