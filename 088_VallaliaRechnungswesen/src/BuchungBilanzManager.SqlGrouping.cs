/*
 * Builds the SQL for a filtered booking list. It starts from the default grouping query and
 * appends one AND block for each active filter in the BeforeLoadBuchungswerteEventArgs. Most
 * blocks match a booking directly, or through a subquery that returns the hauptbuchungid of a
 * sub-booking matching the same condition, so a main booking is listed when one of its
 * sub-bookings qualifies. Each subquery repeats the client id, the period fragment, the
 * Buchungscode fragment and the fragments returned by SqlGroupingBuchungenDefault. The account,
 * opposite-account and tax-key id lists are not written into the text. They are returned as named
 * long[] parameters, and the caller must bind them before running the SQL.
 */
using Vallalia.AuthLib.Lib;
using Vallalia.Authorisierung.Lib;
using Vallalia.BusinessObjects.Listen.BookingBilanz;
using Vallalia.BusinessObjects.Universal;
using Vallalia.BusinessObjects.Universal.BookingBilanz;
using Vallalia.BusinessObjects.Universal.Data.Stammdaten;
using Vallalia.BusinessObjects.Universal.Fibu;
using Vallalia.BusinessObjects.Universal.Kassenbuch;
using Vallalia.BusinessObjects.Universal.Listen.BookingBilanz;
using Vallalia.BusinessObjects.Universal.Listen.Kassenbuch;
using Vallalia.BusinessObjects.Universal.VAkaster.UStVA2000;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Connector;
using Vallalia.Connector.Controller;
using Vallalia.DALC;
using Vallalia.DALC.Base;
using Vallalia.DALC.Controller;
using Vallalia.DALC.Finder;
using Vallalia.DALC.Finder.Listen;
using Vallalia.Data;
using Vallalia.Enumerations.Fibu;
using Vallalia.Finder;
using Vallalia.Finder.Reporting;
using Vallalia.Fordern.LohnLib;
using Vallalia.VallaliaErrorMessage;
using Vallalia.Rechnungswesen.Geschaeftsbedarf;
using Vallalia.Rechnungswesen.Interfaces;
using Vallalia.Rechnungswesen.Lib.Doppelte_Buchfuehrung;
using Vallalia.Rechnungswesen.Lib.Einnahme_Ueberschuss;
using Vallalia.Rechnungswesen.Lib.Kostenstellen;
using Vallalia.Rechnungswesen.Lib.Logging;
using Vallalia.Rechnungswesen.Lib.UmsatzsteuervoranmeldungV2;
using Vallalia.RechnungswesenTools.Auswertungen;
using Vallalia.RechnungswesenTools.Reporting;
using Vallalia.Reporting;
using Vallalia.SocketCommunication.Hup.Common.SQL;
using DrariRia.Controller;
using Vallalia.StammLib.Adapter;
using Vallalia.TaskManagement;
using Vallalia.Tools;
using Vallalia.VoranmeldungLib.Controller;
using Vallalia.VoranmeldungLib.UStVA2000;
using Vallalia.VoranmeldungsModule.Lib;
using Vallalia.Werkzeuge.Bestand;
using DrariRia;
using DrariRia.Controller;
using DrariRia.Listen;
using VallaliaSecAgent;
using VallaliaSecAgent.Lib;
using Npgsql;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows.Forms;
using static Vallalia.Rechnungswesen.BuchungBilanzManager;

namespace Vallalia.Rechnungswesen
{
  public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
  {
    #region SQL - Buchungen mit Kontogruppierungen

    /// <summary>
    /// Quotes a value as a PostgreSQL escape string literal (E'...') for the regex searches.
    /// Backslashes are doubled because they act as escape characters inside E'' strings, and single
    /// quotes are doubled to stay inside the literal, so a\b'c becomes E'a\\b''c'. A null value is
    /// treated as empty text.
    /// </summary>
    private static string ToPsqlEscapeLiteral(string value)
    {
      return "E'" + (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''") + "'";
    }

    /// <summary>
    /// Returns the default booking SQL extended by every active filter. serverType, bbe, typKzs and
    /// sqlFields go straight to SqlGroupingBuchungenDefault. ktoIdList drives the account filter.
    /// arrayIdParameters receives each @ placeholder name used in the text, paired with its values.
    /// </summary>
    private static string SqlGroupingBuchungenComplexe(ServerTypes serverType, BeforeLoadBuchungswerteEventArgs bbe, IEnumerable<BuchungswertKennzeichen> typKzs, IEnumerable<long> ktoIdList, string sqlFields, out List<(string, long[])> arrayIdParameters)
    {
      // Assigned first so the out parameter is set on every path. It stays empty when no account,
      // opposite-account or tax-key filter applies, and then the returned text contains no @
      // placeholders.
      arrayIdParameters = new List<(string, long[])>();

      //----------------------------------------------------------
      // Standard-SQL
      //----------------------------------------------------------

      string sqlDefault = SqlGroupingBuchungenDefault(serverType, bbe, typKzs, sqlFields, out string sqlFormTables, out string sqlWhereDefault);

      // Period condition for buchungbilanzbase, built from BuchungSearchDate and the
      // WirtschaftsjahrIds. It starts with AND, so it can be spliced into the subqueries below,
      // either after a join's ON condition or after a WHERE condition.
      string sqlSuchZeitraum = $" AND {SqlBuchungZeitraum(serverType, "buchungbilanzbase", bbe.BuchungSearchDate, bbe.WirtschaftsjahrIds)} ";

      // Buchungscode-Filter auf BuchungBilanzBase!
      // --------------------------------------------------------
      string sqlWhereFilterBuchungscode = string.Empty;
      // Builds the Buchungscode condition. This method uses it only inside the subqueries and does
      // not append it to sqlDefault. An empty code list leaves the fragment empty.
      if (bbe.Buchungscodes.Count > 0)
      {
        // Collects the distinct integer values of the selected codes, so a selection A, A, B
        // yields an IN list with two ids.
        var idL = new List<int>();
        foreach (Buchungscodes itm in bbe.Buchungscodes)
        {
          if (!idL.Contains((int)itm))
          {
            idL.Add((int)itm);
          }
        }

        // BILANZWECK-MEHRSACHZUORDNUNG Begleitende Massnahme....
        if (!bbe.Buchungscodes.Contains(Buchungscodes.Nicht_Definiert))
        {
          // Without Nicht_Definiert only rows whose code is in the list match. Rows with a NULL
          // code never satisfy IN.
          sqlWhereFilterBuchungscode = " AND buchungbilanzbase.buchungscode IN(" + VallaliaDbUtils.JoinCollection(idL) + ") ";
        }
        else
        {
          // With Nicht_Definiert selected, rows whose buchungscode is NULL are accepted as well,
          // through the explicit IS NULL test.
          sqlWhereFilterBuchungscode = " AND (buchungbilanzbase.buchungscode IS NULL OR buchungbilanzbase.buchungscode IN(" + VallaliaDbUtils.JoinCollection(idL) + ") ) ";
        }
      }

      //----------------------------------------------------------------
      // SQL - SOLO-KONTEN-FILTER Ermittlung
      //----------------------------------------------------------------
      string sqlWhereSoloKonten = string.Empty;
      // A null or empty ktoIdList skips the whole account block, so no condition and no @kontenIds
      // parameter are added.
      if (ktoIdList != null && ktoIdList.Count() > 0)
      {
        arrayIdParameters.Add(("@kontenIds", ktoIdList.ToArray()));
        // The PostgreSQL && operator is true when two arrays share any element, so a booking
        // matches if its konto or gegenkonto is one of the ids.
        string kontoFilter = $@"ARRAY[buchungbilanzbase.kontoid, buchungbilanzbase.gkontoid] && @kontenIds";
        if (!bbe.ListeBuchungSearchDirectKontoGKonto)
        {
          // Unless only direct konto/gkonto matching is requested, the two Sammelkonto columns are
          // compared as well.
          kontoFilter = $@"ARRAY[buchungbilanzbase.kontoid, buchungbilanzbase.gkontoid, buchungbilanzbase.sammelkontoid, buchungbilanzbase.sammelgkontoid] && @kontenIds";
        }

        // ZUSATZBETR
        // Mandantsicher!
        string sqlWhereSoloKontoZusatzbetr = "SELECT buchungbilanzzusatzbetr.buchungid FROM buchungbilanzzusatzbetr "
                                             + $" INNER JOIN buchungbilanzbase ON buchungbilanzzusatzbetr.buchungid = buchungbilanzbase.id AND buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {bbe.MandantId} "
                                             + sqlSuchZeitraum
                                             + sqlFormTables
                                             + sqlWhereFilterBuchungscode
                                             + sqlWhereDefault
                                             + " WHERE buchungbilanzzusatzbetr.geloescht = FALSE AND buchungbilanzzusatzbetr.kontoid = ANY(@kontenIds) ";
        // Bookings that own a non-deleted buchungbilanzzusatzbetr row on one of the accounts. In
        // that subquery the period and code fragments extend the INNER JOIN's ON clause, so only
        // Zusatzbetr rows of this client's non-deleted bookings are considered.
        string sqlWhereSoloKontoZusatzbetrDirekt = " (buchungbilanzbase.id IN(" + sqlWhereSoloKontoZusatzbetr + " )) ";

        // Hauptbuchung...
        // ----------------------------------------------------
        string sqlWhereSoloKontoHauptbuchung = "SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase"
                                               + " WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = " + bbe.MandantId
                                               + sqlSuchZeitraum
                                               + sqlFormTables
                                               + sqlWhereFilterBuchungscode
                                               + sqlWhereDefault;

        // A main booking matches when one of its non-deleted sub-bookings, meaning rows whose
        // hauptbuchungid points at it, satisfies kontoFilter. The filter is ANDed onto the end of
        // the subquery's WHERE conditions.
        string sqlWhereSoloKontoHauptbuchung1 = $@" (buchungbilanzbase.id IN({sqlWhereSoloKontoHauptbuchung} AND ({kontoFilter}) ) ) ";
        string sqlWhereSoloKontoHauptbuchung2 = sqlWhereSoloKontoHauptbuchung + " AND buchungbilanzbase.id IN (" + sqlWhereSoloKontoZusatzbetr + ")";
        // A main booking matches when one of its sub-bookings has a matching Zusatzbetr row.
        string sqlWhereSoloKontoHauptbuchung3 = " (buchungbilanzbase.id IN(" + sqlWhereSoloKontoHauptbuchung2 + ")) ";

        if (!bbe.ListeBuchungSearchDirectKontoGKonto)
        {
          // Without direct matching, a booking qualifies through any of four routes: its own
          // accounts including the Sammelkonten, its Zusatzbetr rows, a sub-booking's accounts, or
          // a sub-booking's Zusatzbetr rows.
          sqlWhereSoloKonten = " AND (" + kontoFilter + " OR " + sqlWhereSoloKontoZusatzbetrDirekt + " OR " + sqlWhereSoloKontoHauptbuchung1 + " OR " + sqlWhereSoloKontoHauptbuchung3 + " )";
        }
        else
        {
          // With direct matching only, the booking's own konto/gkonto and those of its
          // sub-bookings are checked. Zusatzbetr rows are not considered.
          sqlWhereSoloKonten = " AND (" + kontoFilter + " OR " + sqlWhereSoloKontoHauptbuchung1 + " )";
        }
      }

      if (!string.IsNullOrEmpty(sqlWhereSoloKonten))
      {
        // Every filter block below follows this pattern. An empty fragment means the filter is
        // inactive; otherwise the fragment is appended to sqlDefault as a further AND condition.
        sqlDefault += sqlWhereSoloKonten;
      }

      //----------------------------------------------------------------
      // SQL - OPPOSITE-KONTEN-FILTER Ermittlung
      //----------------------------------------------------------------
      string sqlWhereOppositeKontenAdditional = string.Empty;

      // OppositeKonten is nullable. The block runs only when it has a value and its id list is
      // neither null nor empty.
      if (bbe.OppositeKonten != null && bbe.OppositeKonten.Value.Item2 != null && bbe.OppositeKonten.Value.Item2.Any())
      {
        arrayIdParameters.Add(("@oppositeKontenIds", bbe.OppositeKonten.Value.Item2.ToArray()));
        string op;
        // Item1 selects inclusion (true) or exclusion (false) of the listed accounts.
        if (bbe.OppositeKonten.Value.Item1)
        {
          // Inclusion mode: konto or gkonto equals one of the ids.
          op = $@" ( buchungbilanzbase.kontoid = ANY(@oppositeKontenIds) OR buchungbilanzbase.gkontoid = ANY(@oppositeKontenIds) ) ";
        }
        else
        {
          // <> ALL is true only when the column differs from every id in the array, so neither
          // konto nor gkonto may be one of the listed accounts.
          op = $@" ( buchungbilanzbase.kontoid <> ALL(@oppositeKontenIds) AND buchungbilanzbase.gkontoid <> ALL(@oppositeKontenIds) ) ";
        }

        string sqlWhereOppositeKontoHauptbuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {bbe.MandantId}
                    {sqlSuchZeitraum}
                    {sqlFormTables}
                    {sqlWhereFilterBuchungscode}
                    {sqlWhereDefault}";
        // GROUP BY hauptbuchungid returns each main booking id once, even when several of its
        // sub-bookings match.
        string sqlWhereOppositeKontoHauptbuchung1 = " (buchungbilanzbase.id IN(" + sqlWhereOppositeKontoHauptbuchung + " AND (" + op + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";

        // A booking passes when it satisfies op itself or any sub-booking does. In exclusion mode,
        // a main booking therefore stays listed if one of its sub-bookings avoids all the ids.
        sqlWhereOppositeKontenAdditional = " AND (" + op + " OR " + sqlWhereOppositeKontoHauptbuchung1 + " )";
      }

      if (!string.IsNullOrEmpty(sqlWhereOppositeKontenAdditional))
      {
        sqlDefault += sqlWhereOppositeKontenAdditional;
      }

      //----------------------------------------------------------------
      // SQL - STEUERSCHLUESSEL-FILTER Ermittlung
      //----------------------------------------------------------------
      string sqlWhereSteuerschluessel = string.Empty;
      // The null-conditional makes a null tax-key list behave like an empty one, so no filter and
      // no @stsIds parameter are added.
      if (bbe.ListeSteuerschluesselIds?.Count() > 0)
      {
        arrayIdParameters.Add(("@stsIds", bbe.ListeSteuerschluesselIds.ToArray()));
        string stsFilter = string.Empty;
        stsFilter = " buchungbilanzbase.steuerschluesselid = ANY(@stsIds) ";

        // ZUSATZBETR
        string sqlWhereStsZusatzbetr = $@"SELECT buchungbilanzzusatzbetr.buchungid FROM buchungbilanzzusatzbetr 
                    INNER JOIN buchungbilanzbase ON buchungbilanzzusatzbetr.buchungid = buchungbilanzbase.id AND buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {bbe.MandantId}
                    {sqlSuchZeitraum}
                    {sqlFormTables}
                    {sqlWhereFilterBuchungscode}
                    {sqlWhereDefault}
                    WHERE buchungbilanzzusatzbetr.geloescht = FALSE AND buchungbilanzzusatzbetr.steuerschluesselid = ANY(@stsIds) ";
        // Bookings with a non-deleted Zusatzbetr row that carries one of the tax keys. GROUP BY
        // yields each booking id once.
        string sqlWhereStsZusatzbetrDirekt = " (buchungbilanzbase.id IN(" + sqlWhereStsZusatzbetr + " GROUP BY buchungbilanzzusatzbetr.buchungid )) ";

        // Hauptbuchung...
        // ----------------------------------------------------
        string sqlWhereStsHauptbuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {bbe.MandantId}
                    {sqlSuchZeitraum}
                    {sqlFormTables}
                    {sqlWhereFilterBuchungscode}
                    {sqlWhereDefault}";

        string sqlWhereStsHauptbuchung1 = " (buchungbilanzbase.id IN(" + sqlWhereStsHauptbuchung + " AND (" + stsFilter + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";
        string sqlWhereStsHauptbuchung2 = sqlWhereStsHauptbuchung + " AND buchungbilanzbase.id IN (" + sqlWhereStsZusatzbetr + ")";
        // Main bookings whose sub-booking has such a Zusatzbetr row.
        string sqlWhereStsHauptbuchung3 = " (buchungbilanzbase.id IN(" + sqlWhereStsHauptbuchung2 + ")) ";

        // Uses the same four routes as the account filter: the booking's own tax key, its
        // Zusatzbetr rows, a sub-booking's tax key, or a sub-booking's Zusatzbetr rows.
        sqlWhereSteuerschluessel = " AND (" + stsFilter + " OR " + sqlWhereStsZusatzbetrDirekt + " OR " + sqlWhereStsHauptbuchung1 + " OR " + sqlWhereStsHauptbuchung3 + " )";
      }

      if (!string.IsNullOrEmpty(sqlWhereSteuerschluessel))
      {
        sqlDefault += sqlWhereSteuerschluessel;
      }

      // Fragment for the Kostenstellen/Kostentraeger filter. It stays empty when neither id list
      // has entries.
      string sqlWhereSolmerexKt = string.Empty;

      //----------------------------------------------------------------
      // SQL - KOSTENSTELLEN/KOSTENTRÄGER-FILTER Ermittlung
      //----------------------------------------------------------------
      #region SOLMEREX Filter

      if (bbe.ListeKostenstellenIds?.Count() > 0 || bbe.ListeKostentraegerIds?.Count() > 0)
      {
        string solmerexKtFilter = string.Empty;
        if (bbe.ListeKostenstellenIds?.Count() > 0)
        {
          // Kostenstellen ids are written into the text through JoinCollection with the server
          // type. They are not bound as an array parameter.
          solmerexKtFilter = " " + solmerexKtFilter.AppendText(" AND ") + " buchungbilanzbase.kostenstelleid IN(" + VallaliaDbUtils.JoinCollection(bbe.ListeKostenstellenIds, serverType) + ") ";
        }

        if (bbe.ListeKostentraegerIds?.Count() > 0)
        {
          // AppendText is given " AND " as the joiner, so when both lists are set, one row must
          // match a Kostenstelle and a Kostentraeger at the same time.
          solmerexKtFilter = " " + solmerexKtFilter.AppendText(" AND ") + " buchungbilanzbase.kostentraegerid IN(" + VallaliaDbUtils.JoinCollection(bbe.ListeKostentraegerIds, serverType) + ") ";
        }

        // Hauptbuchung...
        string sqlWhereSolmerexKtHauptbuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {bbe.MandantId}
                    {sqlSuchZeitraum}
                    {sqlFormTables}
                    {sqlWhereFilterBuchungscode}
                    {sqlWhereDefault}";

        // A main booking also qualifies when one of its sub-bookings matches the cost filter. This
        // filter has no Zusatzbetr route.
        string sqlWhereSolmerexKtHauptbuchung1 = " (buchungbilanzbase.id IN(" + sqlWhereSolmerexKtHauptbuchung + " AND (" + solmerexKtFilter + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";

        sqlWhereSolmerexKt = " AND (" + solmerexKtFilter + " OR " + sqlWhereSolmerexKtHauptbuchung1 + " )";
      }

      #endregion

      if (!string.IsNullOrEmpty(sqlWhereSolmerexKt))
      {
        sqlDefault += sqlWhereSolmerexKt;
      }

      //----------------------------------------------------------------
      // SQL - BUCHUNGSQUELLEN-FILTER Ermittlung
      //----------------------------------------------------------------
      if (bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AC) || bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.Mahnstufen) ||
        bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusFaktura) || bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusKasse))
      {
        // Each selected source adds one OR alternative, and a booking passes when it stems from
        // any selected source. Every alternative also requires typ Finanzbuchhaltung.
        string sqlWhereBuchungsquellen = string.Empty;

        if (bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AC) || bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.Mahnstufen))
        {
          string artfilter = string.Empty;
          if (bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AC))
          {
            // AC and Mahnstufen share a single EXISTS on buchungmultibase, whose art may be either
            // of the selected kinds.
            artfilter = artfilter.AppendText(" OR ") + $" (art = {(int)BuchungMultiArt.AC_Kreditor}) ";
          }

          if (bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.Mahnstufen))
          {
            artfilter = artfilter.AppendText(" OR ") + $" (art = {(int)BuchungMultiArt.Mahnkosten_Kreditor}) ";
          }

          sqlWhereBuchungsquellen = sqlWhereBuchungsquellen.AppendText(" OR ") + $" (buchungbilanzbase.typ = {(int)BuchungBilanzTypen.Finanzbuchhaltung} AND EXISTS (SELECT 1 FROM buchungmultibase AS multi WHERE multi.geloescht = FALSE AND multi.buchunghauptid = buchungbilanzbase.id AND ({artfilter}))) ";
        }

        // Mahnstufen also accepts bookings that are the anfangsbuchungid of a non-deleted
        // rechnungsabgrenzung row of this client.
        if (bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.Mahnstufen))
        {
          // RAE-Mahnkostenzuordnung herausnehmen....
          sqlWhereBuchungsquellen = sqlWhereBuchungsquellen.AppendText(" OR ") + $" (buchungbilanzbase.typ = {(int)BuchungBilanzTypen.Finanzbuchhaltung} AND EXISTS (SELECT 1 FROM rechnungsabgrenzung AS rec WHERE rec.geloescht = FALSE AND rec.mandantid = {bbe.MandantId} AND rec.anfangsbuchungid = buchungbilanzbase.id)) ";
        }

        if (bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusFaktura))
        {
          // Bookings referenced as erfassungid by a non-deleted fakturarechnungserfassungbase row.
          sqlWhereBuchungsquellen = sqlWhereBuchungsquellen.AppendText(" OR ") + $" (buchungbilanzbase.typ = {(int)BuchungBilanzTypen.Finanzbuchhaltung} AND EXISTS (SELECT 1 FROM fakturarechnungserfassungbase AS fak WHERE fak.geloescht = FALSE AND fak.erfassungid = buchungbilanzbase.id)) ";
        }

        if (bbe.ListeBuchungQuellen.HasFlag(BuchungListeQuellen.AusKasse))
        {
          // Bookings referenced as fibuerfassungid by a non-deleted kassenbuchung of this client
          // within the selected fiscal years.
          sqlWhereBuchungsquellen = sqlWhereBuchungsquellen.AppendText(" OR ") + $" (buchungbilanzbase.typ = {(int)BuchungBilanzTypen.Finanzbuchhaltung} AND EXISTS (SELECT 1 FROM kassenbuchung AS kas WHERE kas.geloescht = FALSE AND kas.mandantid = {bbe.MandantId} AND kas.wirtschaftsjahrid IN( {VallaliaDbUtils.JoinCollection(bbe.WirtschaftsjahrIds)} )  AND kas.fibuerfassungid = buchungbilanzbase.id)) ";
        }

        // The OR group is put in parentheses so that it binds as a single AND condition next to
        // the conditions already in sqlDefault.
        sqlDefault = $" {sqlDefault} AND ({sqlWhereBuchungsquellen}) ";
      }

      //----------------------------------------------------------------
      // SQL - Zeitraum (Von/Bis) Ermittlung
      //----------------------------------------------------------------
      if (bbe.Beginn != DateTime.MinValue && bbe.Ende != DateTime.MinValue)
      {
        // Added only when both Beginn and Ende are set. The AbsoluterZeitraum flag passes the
        // explicit range to SqlBuchungZeitraum. The subqueries keep using sqlSuchZeitraum without
        // this range.
        sqlDefault += $" AND {SqlBuchungZeitraum(serverType, "buchungbilanzbase", bbe.BuchungSearchDate, bbe.WirtschaftsjahrIds, SqlBuchungZeitraumParamFlags.AbsoluterZeitraum, bbe.Beginn, bbe.Ende)} ";
      }

      //----------------------------------------------------------------
      // SQL - Buchungen mit Korrektur-Zähler > 0
      //----------------------------------------------------------------
      if (bbe.ListeBuchungOnlyWithKorrektur)
      {
        // Keeps only bookings whose KorrekturZaehler shows at least one correction.
        sqlDefault += " AND buchungbilanzbase.KorrekturZaehler > 0 ";
      }

      //----------------------------------------------------------------
      // SQL - Such-Text(BuchungsText)/Belegnummer-Filter
      //----------------------------------------------------------------
      string sqlWhereSearchText = string.Empty;

      // When both the text and the Beleg search are given, they are joined with AND on the same
      // row. That combined condition is also tested against sub-bookings through the
      // hauptbuchungid subquery.
      if (!string.IsNullOrEmpty(bbe.ListeBuchungSearchText) || !string.IsNullOrEmpty(bbe.ListeBuchungSearchBeleg))
      {
        string filter = string.Empty;
        if (!string.IsNullOrEmpty(bbe.ListeBuchungSearchText))
        {
          if (!bbe.ListeBuchungSearchTextIsRegexPattern)
          {
            // The plain search is a case-insensitive substring match. The text is escaped for LIKE
            // and wrapped in %, so Miete becomes ILIKE E'%Miete%'.
            filter = " " + filter.AppendText(" AND ") + " buchungbilanzbase.zusatztext ILIKE E'%" + VallaliaDbUtils.EscapeStringForPsqlLike(bbe.ListeBuchungSearchText) + "%' ";
          }
          else
          {
            // Regex mode uses ~*, PostgreSQL's case-insensitive POSIX regex match, with the
            // pattern quoted by ToPsqlEscapeLiteral.
            filter = " " + filter.AppendText(" AND ") + " buchungbilanzbase.zusatztext ~* " + ToPsqlEscapeLiteral(bbe.ListeBuchungSearchText) + " ";
          }
        }
        if (!string.IsNullOrEmpty(bbe.ListeBuchungSearchBeleg))
        {
          if (!bbe.ListeBuchungSearchBelegIsRegexPattern)
          {
            // Same substring search as for the text, applied to belegnummer.
            filter = " " + filter.AppendText(" AND ") + " buchungbilanzbase.belegnummer ILIKE E'%" + VallaliaDbUtils.EscapeStringForPsqlLike(bbe.ListeBuchungSearchBeleg) + "%' ";
          }
          else
          {
            filter = " " + filter.AppendText(" AND ") + " buchungbilanzbase.belegnummer ~* " + ToPsqlEscapeLiteral(bbe.ListeBuchungSearchBeleg) + " ";
          }
        }

        // ZUSATZBETR ist Hauptbuchungslos
        // Hauptbuchung...
        // ----------------------------------------------------
        string sqlWhereBTextBelNrHauptbuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {bbe.MandantId}
                    {sqlSuchZeitraum}
                    {sqlFormTables}
                    {sqlWhereFilterBuchungscode}
                    {sqlWhereDefault}";

        string sqlWhereBTextBelNrHauptbuchung1 = " (buchungbilanzbase.id IN(" + sqlWhereBTextBelNrHauptbuchung + " AND (" + filter + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";

        // A booking passes when its own text/Beleg matches or a sub-booking's does. Zusatzbetr
        // rows are not searched.
        sqlWhereSearchText = " AND (" + filter + " OR " + sqlWhereBTextBelNrHauptbuchung1 + " )";
      }

      if (!string.IsNullOrEmpty(sqlWhereSearchText))
      {
        sqlDefault += sqlWhereSearchText;
      }

      //----------------------------------------------------------------
      // SQL - Betrag/SollHaben-Filter
      //----------------------------------------------------------------
      string sqlWhereSearchBetrag = string.Empty;

      // A search amount of zero means no amount filter.
      if (bbe.ListeBuchungSearchBetrag != decimal.Zero)
      {
        var op = "=";
        // Any value other than Equal, Greater or Less keeps the "=" default.
        switch (bbe.ListeBuchungSearchBetragEqual)
        {
          case BooleanDefaultable.Equal:
            op = "=";
            break;
          case BooleanDefaultable.Greater:
            op = ">";
            break;
          case BooleanDefaultable.Less:
            op = "<";
            break;
        }
        // "F" formats with the culture's default decimal count and no group separator, and the
        // comma is then replaced for SQL. In de-DE, for example, 1234.5 becomes 1234,50 and is
        // written as 1234.50.
        string filter = " buchungbilanzbase.betrag " + op + " " + bbe.ListeBuchungSearchBetrag.ToString("F").Replace(",", ".") + " ";
        if (bbe.ListeBuchungSearchBetragSHKz != SollHabenKennzeichen.Unbekannt)
        {
          // A known Soll/Haben mark requires the amount on that side. Unbekannt leaves the side
          // open.
          filter = $" ({filter} AND buchungbilanzbase.sollhaben = {(int)bbe.ListeBuchungSearchBetragSHKz}) ";
        }

        // ZUSATZBETR ist Hauptbuchungslos
        // Hauptbuchung...
        // ----------------------------------------------------
        string sqlWhereRuBHauptbuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {bbe.MandantId}
                    {sqlSuchZeitraum}
                    {sqlFormTables}
                    {sqlWhereFilterBuchungscode}
                    {sqlWhereDefault}";

        string sqlWhereRuBHauptbuchung1 = " (buchungbilanzbase.id IN(" + sqlWhereRuBHauptbuchung + " AND (" + filter + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";

        // Again accepts the booking's own row or any of its sub-bookings.
        sqlWhereSearchBetrag = " AND (" + filter + " OR " + sqlWhereRuBHauptbuchung1 + " )";
      }

      if (!string.IsNullOrEmpty(sqlWhereSearchBetrag))
      {
        sqlDefault += sqlWhereSearchBetrag;
      }

      //----------------------------------------------------------------
      // SQL - KOMMENTARE
      //----------------------------------------------------------------
      string sqlWhereKommentarFilters = string.Empty;
      // Keeps bookings that have a non-deleted gliederungkontokommentar in the selected fiscal
      // years. The CASE maps a comment on a sub-booking to its main booking.
      if (bbe.ListeBuchungOnlyWithKommentar || bbe.ListeBuchungOnlyWithInfoBriefKommentar)
      {
        // With the InfoBrief option, the CASE first returns NULL for comments whose infobrief is
        // FALSE. A NULL in an IN list never matches, so those comments select nothing.
        sqlWhereKommentarFilters = $@" AND buchungbilanzbase.id IN 
                    (
                        SELECT (CASE {(bbe.ListeBuchungOnlyWithInfoBriefKommentar ? " WHEN infobrief <> TRUE THEN NULL " : "")} WHEN buchungbilanzbase.hauptbuchungid IS NOT NULL THEN buchungbilanzbase.hauptbuchungid ELSE buchungbilanzbase.id END) 
                        FROM gliederungkontokommentar 
                        INNER JOIN buchungbilanzbase ON buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.id = gliederungkontokommentar.buchungid
                        WHERE gliederungkontokommentar.wirtschaftsjahrid IN( {VallaliaDbUtils.JoinCollection(bbe.WirtschaftsjahrIds)} ) AND gliederungkontokommentar.geloescht = FALSE
                        {sqlSuchZeitraum}
                        {sqlFormTables}
                        {sqlWhereFilterBuchungscode}
                        {sqlWhereDefault}
                        
                    )";
      }
      if (!string.IsNullOrEmpty(sqlWhereKommentarFilters))
      {
        sqlDefault += sqlWhereKommentarFilters;
      }

      //----------------------------------------------------------------
      // SQL - UST-ID-NUMMER
      //----------------------------------------------------------------
      string sqlUstIdNummerFilters = string.Empty;
      if (!string.IsNullOrEmpty(bbe.ListeBuchungSearchUStIdNummer))
      {
        // ZUSATZBETR ist Hauptbuchungslos
        var filter = " buchungbilanzbase.idNummerbinnenmarkt ILIKE E'" + VallaliaDbUtils.EscapeStringForPsqlLike(bbe.ListeBuchungSearchUStIdNummer) + "%' ";
        // The UStId search is a case-insensitive prefix match because it has no leading %. DE12
        // finds values beginning with DE12 but not ones that merely contain it.
        string sqlCheckUstIdHauptbuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {bbe.MandantId}
                    {sqlSuchZeitraum}
                    {sqlFormTables}
                    {sqlWhereFilterBuchungscode}
                    {sqlWhereDefault}";

        string sqlCheckUstIdHauptbuchung1 = " (buchungbilanzbase.id IN(" + sqlCheckUstIdHauptbuchung + " AND (" + filter + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";

        // Accepts a match on the booking itself or on any of its sub-bookings.
        sqlUstIdNummerFilters = " AND (" + filter + " OR " + sqlCheckUstIdHauptbuchung1 + " )";
      }

      if (!string.IsNullOrEmpty(sqlUstIdNummerFilters))
      {
        sqlDefault += sqlUstIdNummerFilters;
      }

      //----------------------------------------------------------------
      // SQL - UST VA KORREKTUREN
      //----------------------------------------------------------------
      string sqlUStVAKorrekturFilters = string.Empty;
      // VAT return corrections are filtered only when listing Finanzbuchhaltung. HasValue false means
      // no filter.
      if (bbe.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
      {
        if (bbe.ListeBuchungSearchUStVAKorrekturen.HasValue)
        {
          string zeitraumSubFilters = string.Empty;
          // The period value is compared with year*100+month, so a VAKlardatum in March of year Y
          // counts for Y*100+3. A value of zero or less adds no period restriction.
          if (bbe.ListeBuchungSearchUStVAKorrekturenZeitraum > 0)
          {
            // Unions bookings that ustvakorrekturen lists for that correction period with bookings
            // linked through ustvasecondbuchung and ustvasecondmeldungbuchung to a meldung of
            // meldeart UStVADeutschland whose VAKlardatum falls in that month.
            zeitraumSubFilters = $@" 
                    AND buchungbilanzbase.id IN 
                    (
                        SELECT buchungid FROM ustvakorrekturen WHERE mandantid = {bbe.MandantId} AND wirtschaftsjahrid IN( {VallaliaDbUtils.JoinCollection(bbe.WirtschaftsjahrIds)} ) AND buchungid IS NOT NULL AND geloescht = FALSE AND zeitraumkorrektur = {bbe.ListeBuchungSearchUStVAKorrekturenZeitraum} 
                    
                        UNION
                        
                        SELECT  
                        (CASE WHEN ((date_part('year', meld.VAKlardatum) * 100) + date_part('month', meld.VAKlardatum)) = {bbe.ListeBuchungSearchUStVAKorrekturenZeitraum} THEN buchungbilanzbase.id ELSE NULL END)
                        FROM {StandardFromList}
                        INNER JOIN ustvasecondbuchung AS ub ON ub.geloescht = FALSE AND ub.buchungid = buchungbilanzbase.id
                        INNER JOIN ustvasecondmeldungbuchung AS meldBuch ON meldBuch.geloescht = FALSE AND meldBuch.ustvabuchungid = ub.id
                        INNER JOIN ustvasecondmeldung AS meld ON meld.geloescht = FALSE AND meld.id = meldBuch.meldungid AND meld.mandantid = {bbe.MandantId} AND meld.meldeart = {(int)UStVAFormularArt.UStVADeutschland}
                        WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {bbe.MandantId} AND buchungbilanzbase.wirtschaftsjahrid IN( {VallaliaDbUtils.JoinCollection(bbe.WirtschaftsjahrIds)} )
                            AND ((date_part('year', meld.VAKlardatum) * 100) + date_part('month', meld.VAKlardatum)) = {bbe.ListeBuchungSearchUStVAKorrekturenZeitraum}
                    )";
          }

          string filter;

          // false selects uncorrected bookings, meaning the status is NULL or
          // Keine. The period sub-filter does not apply here.
          if (!bbe.ListeBuchungSearchUStVAKorrekturen.Value)
          {
            filter = $" (buchungbilanzbase.UStVAKorrekturStatus IS NULL OR buchungbilanzbase.UStVAKorrekturStatus = {(int)UStVAKorrektur.Keine}) ";
          }
          else
          {
            // StatusOriginal true or false narrows the match to the statuses
            // GetUStVAKorrekturStatuse returns for that flag. Null accepts any status other than
            // NULL or Keine, and all three cases add the period sub-filter.
            if (bbe.ListeBuchungSearchUStVAKorrekturenStatusOriginal != null && bbe.ListeBuchungSearchUStVAKorrekturenStatusOriginal.Value == true)
            {
              filter = $" (buchungbilanzbase.UStVAKorrekturStatus IN ( {VallaliaDbUtils.JoinCollection(UStVAKorrekturen.GetUStVAKorrekturStatuse(true).Select(x => (int)x))}) {zeitraumSubFilters} ) ";
            }
            else if (bbe.ListeBuchungSearchUStVAKorrekturenStatusOriginal != null && bbe.ListeBuchungSearchUStVAKorrekturenStatusOriginal.Value == false)
            {
              filter = $" (buchungbilanzbase.UStVAKorrekturStatus IN ( {VallaliaDbUtils.JoinCollection(UStVAKorrekturen.GetUStVAKorrekturStatuse(false).Select(x => (int)x))}) {zeitraumSubFilters} ) ";
            }
            else // both
            {
              filter = $" (buchungbilanzbase.UStVAKorrekturStatus IS NOT NULL AND buchungbilanzbase.UStVAKorrekturStatus <> {(int)UStVAKorrektur.Keine} {zeitraumSubFilters} ) ";
            }
          }

          // subquery Hauptbuchung
          // ----------------------------------------------------
          string sqlCheckUstVAStatusHauptbuchung = $@"SELECT buchungbilanzbase.hauptbuchungid FROM buchungbilanzbase
                    WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.hauptbuchungid IS NOT NULL AND buchungbilanzbase.mandantid = {bbe.MandantId}
                    {sqlSuchZeitraum}
                    {sqlFormTables}
                    {sqlWhereFilterBuchungscode}
                    {sqlWhereDefault}";

          // A main booking also passes when one of its sub-bookings meets the status condition,
          // including its period sub-filter.
          string sqlCheckUstVAStatusHauptbuchung1 = " (buchungbilanzbase.id IN(" + sqlCheckUstVAStatusHauptbuchung + " AND (" + filter + ") GROUP BY buchungbilanzbase.hauptbuchungid) ) ";

          sqlUStVAKorrekturFilters = $@"

                -- FILTER-STEP: UStVA - Korrekturen
                AND ({filter} OR {sqlCheckUstVAStatusHauptbuchung1} )";
        }
      }

      if (!string.IsNullOrEmpty(sqlUStVAKorrekturFilters))
      {
        sqlDefault += sqlUStVAKorrekturFilters;
      }

      //----------------------------------------------------------------
      // SQL - UST-MINDERUNGS-KENNZEICHEN
      // --------------------------------------------------------
      string sqlUStVAMinderungKzFilters = string.Empty;
      // A kennziffer of 0 disables the filter. The filter applies only to Finanzbuchhaltung.
      if (bbe.Typ == BuchungBilanzTypen.Finanzbuchhaltung && bbe.ListeBuchungSearchUStVAMinderungKz != 0)
      {
        // Keeps bookings carrying the kennziffer either in ustvaminderungen or in their latest
        // ustvasecondbuchung. DISTINCT ON with ORDER BY zaehler DESC keeps only the highest
        // zaehler row per booking. Both branches map sub-bookings to their main booking.
        sqlUStVAMinderungKzFilters = $@"

                    -- FILTER-STEP: UStVA - Minderungen
                     AND buchungbilanzbase.id IN 
                    (
                        SELECT (CASE WHEN buchungbilanzbase.hauptbuchungid IS NOT NULL THEN buchungbilanzbase.hauptbuchungid ELSE buchungbilanzbase.id END) 
                        FROM ustvaminderungen 
                        INNER JOIN buchungbilanzbase ON buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.id = ustvaminderungen.buchungid
                        WHERE buchungbilanzbase.mandantid = {bbe.MandantId} AND ustvaminderungen.geloescht = FALSE AND ustvaminderungen.kennziffer = {bbe.ListeBuchungSearchUStVAMinderungKz}
                        {sqlSuchZeitraum}
                        {sqlFormTables}
                        {sqlWhereFilterBuchungscode}
                        {sqlWhereDefault}

                        UNION

                        SELECT (CASE WHEN buchungbilanzbase.hauptbuchungid IS NOT NULL THEN buchungbilanzbase.hauptbuchungid ELSE buchungbilanzbase.id END) 
                        FROM buchungbilanzbase 
                        INNER JOIN 
                        (
                            SELECT DISTINCT ON (buchungid) buchungid, UStVAMinderungKz FROM ustvasecondbuchung
                            INNER JOIN buchungbilanzbase ON buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.id = ustvasecondbuchung.buchungid
                            WHERE ustvasecondbuchung.geloescht = FALSE AND ustvasecondbuchung.mandantid = {bbe.MandantId}
                            {sqlSuchZeitraum}
                            {sqlFormTables}
                            {sqlWhereFilterBuchungscode}
                            {sqlWhereDefault}
                            ORDER BY buchungid, zaehler DESC
                        ) AS x ON buchungbilanzbase.id = x.buchungid
                        WHERE buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.mandantid = {bbe.MandantId} AND x.UStVAMinderungKz = {bbe.ListeBuchungSearchUStVAMinderungKz}
                        {sqlSuchZeitraum}
                        {sqlFormTables}
                        {sqlWhereFilterBuchungscode}
                        {sqlWhereDefault}
                    )";
      }

      if (!string.IsNullOrEmpty(sqlUStVAMinderungKzFilters))
      {
        sqlDefault += sqlUStVAMinderungKzFilters;
      }

      // nach Nummer...
      if (bbe.ListeBuchungStartNr > 0)
      {
        // StartNr and EndNr are bounds in list order. Ascending, StartNr is the lower bound;
        // descending, it is the upper one. Descending with StartNr 100 and EndNr 50 yields nummer
        // <= 100 AND nummer >= 50.
        if (bbe.ListeBuchungDescending)
        {
          sqlDefault += $" AND buchungbilanzbase.nummer <= {bbe.ListeBuchungStartNr} ";
        }
        else
        {
          sqlDefault += $" AND buchungbilanzbase.nummer >= {bbe.ListeBuchungStartNr} ";
        }
      }

      // An EndNr of zero or less leaves the second bound open, and the same holds for StartNr
      // above.
      if (bbe.ListeBuchungEndNr > 0)
      {
        if (bbe.ListeBuchungDescending)
        {
          sqlDefault += $" AND buchungbilanzbase.nummer >= {bbe.ListeBuchungEndNr} ";
        }
        else
        {
          sqlDefault += $" AND buchungbilanzbase.nummer <= {bbe.ListeBuchungEndNr} ";
        }
      }

      // Before executing this text, the caller must bind each entry of arrayIdParameters as an
      // array parameter under its name.
      return sqlDefault;
    }

    #endregion
  }
}
