/*
 * Loads the bookings of one period and booking type from a ledger table into AccessBuchung objects
 * keyed by entry number, and adds flags and values gathered from several side tables.
 * LoadAccessBuchungen first fills lookup dictionaries from those side tables: tax-balance
 * exclusions, special reports, printed VAT months, entries without asset groups, document ids,
 * correction markers, consolidation mandants and main bookings. Most of these queries take the
 * same optional entry-number filters. It then reads the main table row by row through
 * FromReaderAccessBuchung and applies the lookups, and can append deleted entries afterwards.
 * ExistsAccessBuchungen only checks whether the table holds at least one row with a positive
 * account and contra account.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Text;
using Vallalia.Data;
using Vallalia.Util;

namespace Vallalia.Rechnungswesen
{
    public sealed partial class AccessBuchungManager : BuchungBilanzManager
    {
        #region public methoden

        /// <summary>
        /// Returns an empty dictionary when the table name is empty or the table does not exist.
        /// onlyErfNr &gt; 0 narrows every filtered query to that one entry. beginFromErfNr and
        /// countErfResults bound the entry numbers of the main query and of most side queries. Each
        /// side table is checked for existence first, so a missing side table leaves its lookup
        /// empty and the matching flag unset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static SortedDictionary<int, AccessBuchung> LoadAccessBuchungen(VallaliaDbConnection mandCon, uint zeitraum, Buchungsarten buchungsart, bool includeFibuGeloeschte, uint onlyErfNr, bool onlyGewinnverbuchung, uint beginFromErfNr, int countErfResults)
        {
            // A SortedDictionary keeps the result ordered by entry number ascending, whatever
            // order the database returns.
            SortedDictionary<int, AccessBuchung> ret = new SortedDictionary<int, AccessBuchung>();
            int beginErfNr = (int)beginFromErfNr;
            // Inclusive upper bound of the entry range. For example, begin 100 and count 50 give
            // 150, so the filters become >= 100 and <= 150. With begin 0 and count 50 only <= 50
            // is applied. A count of 0 or less leaves endErfNr equal to beginErfNr, and every
            // "endErfNr > beginErfNr" test then drops the upper bound.
            int endErfNr = beginErfNr + (countErfResults > 0 ? countErfResults : 0);
            // An empty name here skips all loading below.
            string accessTableName = GetAccessTableName(zeitraum, buchungsart);
            // Column list shared by the main query and the deleted-entries query.
            // FromReaderAccessBuchung reads columns by name, so both result sets must expose these
            // names.
            string sqlFields = " erfassungsnummer, konto, gegenkonto, kontosammelkonto, gegenkontosammelkonto, " +
                               " datum1, datum2, kzsollhaben, belegnummer1, belegnummer2, erfassungstext, betrag, steuerschlüssel, " +
                               " kostenstelle, kostenträger, menge, kontobetrag, gegenkontobetrag, kzherkunft, afawgnummer, " +
                               " KontoSammelkonto, GegenkontoSammelkonto, umbKonto, umbGKonto, ErfassungsnummerMUeB, " +
                               " SkontoKonto, Skontobetrag, skontosteuerschlüssel, MandantMUeB, IDNummerBinenmarkt, MonatBinnenmarkt, " +
                               " MonatUmsatzsteuer, SkontoSteuerbetrag, SkontoSteuerkonto, SkontoSteuerkontoBetrag, SkontoSteuerProzent, " +
                               " SteuerBetrag, SteuerBetragEG, SteuerBetragIST, SteuerKonto, SteuerkontoBetrag, SteuerkontoF, SteuerkontoFBetrag, " +
                               " SteuerKontoNF, SteuerkontoNFBetrag, SteuerKontoUSTEG, SteuerKontoUSTEGBetrag, SteuerkontoVSTEG, SteuerkontoVSTEGBetrag, " +
                               " SteuerProzent, SteuerProzentEG, UmbBetrag, UmbBetragSteuer, UmbKz, WirtschaftsjahrMUeB, KzBrutto, KZUnklar, " +
                               " KzErfassungsdruck, KzKostenstelle, KzDatumKD ";
            // Nothing is queried unless the main table exists, so the side lookups are only built
            // when they can be applied.
            if (!string.IsNullOrEmpty(accessTableName) && VallaliaDbUtils.IsTableInDatabase(mandCon, accessTableName))
            {
                // Set of entry numbers excluded from the tax balance. Only the keys matter; the
                // values stay null.
                Dictionary<int, object> dicBlockForFinance = new Dictionary<int, object>();

                // For None and BilanzSteuerliche_StPJ the exclusion table is not read, so
                // SteuerbilanzAusschluss below depends only on IsGewinnverbuchung.
                switch (buchungsart)
                {
                    case Buchungsarten.None:
                    case Buchungsarten.BilanzSteuerliche_StPJ:
                        break;
                    default:
                    {
                        if (VallaliaDbUtils.IsTableInDatabase(mandCon, "steuerbilanzausschluss"))
                        {
                            string selectSteuerBuAscl = "SELECT erfNr FROM steuerbilanzausschluss " +
                                                        " WHERE zr = " + zeitraum +
                                                        " AND buchungsart = " + (int)buchungsart +
                                                        (onlyErfNr > 0 ? " AND erfNr = " + onlyErfNr : string.Empty);
                            // The range filters are appended only when they restrict something: a
                            // lower bound of 0 and an upper bound not above the lower bound are
                            // both left out.
                            if (beginErfNr > 0)
                                selectSteuerBuAscl += " AND erfNr >= " + beginErfNr;
                            if (endErfNr > beginErfNr)
                                selectSteuerBuAscl += " AND erfNr <= " + endErfNr;
                            using (DbDataReader readerBuAscl = VallaliaDataConnector.ExecuteReader(mandCon, selectSteuerBuAscl))
                                while (readerBuAscl.Read())
                                {
                                    int erfNr = VallaliaSQLValues.GetInt(readerBuAscl, 0);
                                    // Repeated entry numbers are ignored, so each entry appears
                                    // once in the set.
                                    if (!dicBlockForFinance.ContainsKey(erfNr))
                                        dicBlockForFinance.Add(erfNr, null);
                                }
                        }
                        break;
                    }
                }

                // Special reports are read only for the Erfassungsbuch type. For every other type
                // this stays empty and no booking gets a Sondermeldung.
                Dictionary<int, AccessSondermeldung> dictSondermeldung =
                    new Dictionary<int, AccessSondermeldung>();
                if (buchungsart == Buchungsarten.Erfassungsbuch &&
                    VallaliaDbUtils.IsTableInDatabase(mandCon, "sondermeldung"))
                {
                    string selectSondermeldungen = "SELECT debitor, geloescht, gemeldet, korrektur, rechnungsbetrag, steuerbetrag, land, erfassung FROM sondermeldung " +
                                                   " WHERE zeitraum = " + zeitraum +
                                                   " AND buchungsart = " + (int)buchungsart +
                                                   (onlyErfNr > 0 ? " AND erfassung = " + onlyErfNr : string.Empty);
                    if (beginErfNr > 0)
                        selectSondermeldungen += " AND erfassung >= " + beginErfNr;
                    if (endErfNr > beginErfNr)
                        selectSondermeldungen += " AND erfassung <= " + endErfNr;
                    using (var readerSondermeldung = VallaliaDataConnector.ExecuteReader(mandCon, selectSondermeldungen))
                        while (readerSondermeldung.Read())
                        {
                            // Columns are read by position, in the order of the SELECT list above.
                            AccessSondermeldung accessSondermeldung = new AccessSondermeldung()
                            {
                                Debitor = VallaliaSQLValues.GetLong(readerSondermeldung, 0),
                                Geloescht = VallaliaSQLValues.GetBoolean(readerSondermeldung, 1),
                                Gemeldet = VallaliaSQLValues.GetInt(readerSondermeldung, 2),
                                Korrektur = VallaliaSQLValues.GetBoolean(readerSondermeldung, 3),
                                Rechnungsbetrag = VallaliaSQLValues.GetDecimal(readerSondermeldung, 4),
                                Steuerbetrag = VallaliaSQLValues.GetDecimal(readerSondermeldung, 5),
                                Land = VallaliaSQLValues.GetString(readerSondermeldung, 6)
                            };
                            int erf = VallaliaSQLValues.GetInt(readerSondermeldung, 7);
                            // When several report rows share an entry number, the first row read
                            // is kept and later ones are dropped.
                            if (!dictSondermeldung.ContainsKey(erf))
                                dictSondermeldung.Add(erf, accessSondermeldung);
                        }
                }

                // Maps each entry number to a VAT month. It later overrides the MonatUmsatzsteuer
                // value read from the booking row itself.
                Dictionary<int, int> dictErfNrUst = new Dictionary<int, int>();
                if (buchungsart == Buchungsarten.Erfassungsbuch &&
                    VallaliaDbUtils.IsTableInDatabase(mandCon, "erfassungenustva"))
                {
                    // Only printed rows count. MAX(monat) with GROUP BY gives the latest printed
                    // month per entry; for example, entry 12 printed in months 3 and 5 yields 5.
                    string selectErfNrMonatUst = "SELECT erfassungsnummer, MAX(monat) FROM erfassungenustva " +
                                                 " WHERE kzgedruckt = TRUE " +
                                                 " AND zeitraum = " + zeitraum +
                                                 (onlyErfNr > 0 ? " AND erfassungsnummer = " + onlyErfNr: string.Empty);
                    if (beginErfNr > 0)
                        selectErfNrMonatUst += " AND erfassungsnummer >= " + beginErfNr;
                    if (endErfNr > beginErfNr)
                        selectErfNrMonatUst += " AND erfassungsnummer <= " + endErfNr;
                    // The GROUP BY must come after all WHERE conditions, so it is appended last.
                    selectErfNrMonatUst += " GROUP BY erfassungsnummer ";
                    using (DbDataReader readerErfNrMonatUst =
                        VallaliaDataConnector.ExecuteReader(mandCon, selectErfNrMonatUst))
                        while (readerErfNrMonatUst.Read())
                        {
                            int erfNr = VallaliaSQLValues.GetInt(readerErfNrMonatUst, 0);
                            if (!dictErfNrUst.ContainsKey(erfNr))
                                dictErfNrUst.Add(erfNr, VallaliaSQLValues.GetInt(readerErfNrMonatUst, 1));
                        }
                }

                // Entry numbers listed in erfassungenohnewg with grund = 2 for this period and
                // type. They set KeinAnlag on the matching booking.
                Dictionary<int, object> dictKeinAnlag = new Dictionary<int, object>();
                if (VallaliaDbUtils.IsTableInDatabase(mandCon, "erfassungenohnewg"))
                {
                    string selectErfOhneWg = "SELECT erfNr FROM erfassungenohnewg " +
                                             " WHERE grund = 2" +
                                             " AND zrnr = " + zeitraum +
                                             " AND buchungsart = " + (int)buchungsart +
                                             (onlyErfNr > 0 ? " AND erfNr = " + onlyErfNr : string.Empty);
                    if (beginErfNr > 0)
                        selectErfOhneWg += " AND erfNr >= " + beginErfNr;
                    if (endErfNr > beginErfNr)
                        selectErfOhneWg += " AND erfNr <= " + endErfNr;
                    using (DbDataReader readerOhneWg = VallaliaDataConnector.ExecuteReader(mandCon, selectErfOhneWg))
                        while (readerOhneWg.Read())
                        {
                            int erfNr = VallaliaSQLValues.GetInt(readerOhneWg, 0);
                            if (!dictKeinAnlag.ContainsKey(erfNr))
                                dictKeinAnlag.Add(erfNr, null);
                        }
                }

                // Maps each entry number to the list of all Anlagen IDs recorded for it. These are
                // later appended to the booking's DokumentenIds.
                Dictionary<int, List<int>> dictAccesIds = new Dictionary<int, List<int>>();
                if (VallaliaDbUtils.IsTableInDatabase(mandCon, "Anlagen"))
                {
                    // Without onlyErfNr, rows with Erfassungsnummer 0 or below are excluded, so
                    // unassigned records never attach to a booking.
                    string selectKeinAnlag = "SELECT ID, Erfassungsnummer FROM Anlagen WHERE ZR = " + zeitraum +
                                             " AND Buchungsart = " + (int)buchungsart +
                                             (onlyErfNr > 0 ? " AND Erfassungsnummer = " + onlyErfNr : " AND Erfassungsnummer > 0 ") +
                                             (beginErfNr > 0 ? " AND Erfassungsnummer >= " + beginErfNr : string.Empty) +
                                             (endErfNr > beginErfNr ? " AND Erfassungsnummer <= " + endErfNr : string.Empty);
                    using (DbDataReader readerAnlag = VallaliaDataConnector.ExecuteReader(mandCon, selectKeinAnlag))
                        while (readerAnlag.Read())
                        {
                            int anlNr = VallaliaSQLValues.GetInt(readerAnlag, 0);
                            int erfNr = VallaliaSQLValues.GetInt(readerAnlag, 1);
                            List<int> anlList;
                            // The new list is stored and assigned to anlList in one step, so the
                            // Add below always targets the list held in the dictionary. Two rows
                            // for entry 7 with IDs 3 and 9 give 7 → [3, 9].
                            if (!dictAccesIds.TryGetValue(erfNr, out anlList))
                                dictAccesIds.Add(erfNr, anlList = new List<int>());
                            anlList.Add(anlNr);
                        }
                }

                // These three lookups are filled from a single pass over erfassungenkorrektur.
                Dictionary<int, object> dictIsEbVortr = new Dictionary<int, object>();
                Dictionary<int, bool> dictIsWorkflowUndGeprueft = new Dictionary<int, bool>();
                Dictionary<int, string> dictKommentar = new Dictionary<int, string>();
                if (VallaliaDbUtils.IsTableInDatabase(mandCon, "erfassungenkorrektur"))
                {
                    // A row qualifies if herkunft is one of the three listed values, or if its
                    // zaehler is 0 and it carries a non-empty comment. One row can feed more than
                    // one lookup.
                    string selectEbKennz = "SELECT Nummer, herkunft, zaehler, kommentar FROM erfassungenkorrektur " +
                                           " WHERE (herkunft = 1024 OR herkunft = 1362" +
                                           " OR herkunft = 1364" + 
                                           " OR (zaehler = 0 AND kommentar IS NOT NULL AND kommentar <> ''))" +
                                           " AND zeitraum = " + zeitraum +
                                           " AND buchungsart = " + (int) buchungsart +
                                           (onlyErfNr > 0 ? " AND nummer = " + onlyErfNr : string.Empty);
                    if (beginErfNr > 0)
                        selectEbKennz += " AND Nummer >= " + beginErfNr;
                    if (endErfNr > beginErfNr)
                        selectEbKennz += " AND Nummer <= " + endErfNr;
                    using (DbDataReader readerEbKennz = VallaliaDataConnector.ExecuteReader(mandCon, selectEbKennz))
                        while (readerEbKennz.Read())
                        {
                            int erfNr = VallaliaSQLValues.GetInt(readerEbKennz, 0);
                            int korrektHerkunft = VallaliaSQLValues.GetInt(readerEbKennz, 1);
                            int korrektZaehler = VallaliaSQLValues.GetInt(readerEbKennz, 2);
                            string kommentar = VallaliaSQLValues.GetString(readerEbKennz, 3);
                            // A herkunft of 1024 marks the entry for IsEbVortrabsbuchung. Only the
                            // key is stored.
                            if (korrektHerkunft == 1024 && !dictIsEbVortr.ContainsKey(erfNr))
                                dictIsEbVortr.Add(erfNr, null);
                            // For the values 1362 and 1364, 1364 always wins whatever the row
                            // order. Reading 1362 then 1364 stores false and then overwrites it
                            // with true. Reading 1364 then 1362 stores true and leaves it, because
                            // 1362 is only added when the key is absent.
                            if ( korrektHerkunft == 1362 || korrektHerkunft == 1364)
                            {
                                if (!dictIsWorkflowUndGeprueft.ContainsKey(erfNr))
                                    dictIsWorkflowUndGeprueft.Add(erfNr, korrektHerkunft == 1364);
                                else if (korrektHerkunft == 1364)
                                    dictIsWorkflowUndGeprueft[erfNr]= korrektHerkunft == 1364;
                            }
                            // Only comments from rows with zaehler 0 are taken. The first such
                            // comment per entry is kept.
                            if (korrektZaehler == 0 && !string.IsNullOrEmpty(kommentar)
                                && !dictKommentar.ContainsKey(erfNr))
                                dictKommentar.Add(erfNr, kommentar);
                        }
                }

                // Maps entry numbers to the consolidation mandant. The detail table depends on the
                // booking type; any type not listed in the switch leaves the name empty and skips
                // the lookup.
                Dictionary<int, uint> dictErfNrKonsoMandant = new Dictionary<int, uint>();
                if (VallaliaDbUtils.IsTableInDatabase(mandCon, "konsolidierung"))
                {
                    string konserfassungdetai = String.Empty;
                    switch (buchungsart)
                    {
                        case Buchungsarten.Erfassungsbuch:
                            {
                                konserfassungdetai = "konserfassungen";
                                break;
                            }
                        case Buchungsarten.BilanzSteuerliche:
                            {
                                konserfassungdetai = "konserfassungenbilanz";
                                break;
                            }
                        case Buchungsarten.Jahresvortrag:
                            {
                                konserfassungdetai = "konserfassungenjvz";
                                break;
                            }
                        case Buchungsarten.BilanzSteuerliche_StPJ:
                            {
                                konserfassungdetai = "konserfassungenbilanzst";
                                break;
                            }
                    }

                    if (!string.IsNullOrEmpty(konserfassungdetai) &&
                        VallaliaDbUtils.IsTableInDatabase(mandCon, konserfassungdetai))
                    {
                        // This join is filtered only by Wirtschaftsjahr, not by onlyErfNr or the
                        // entry range, so it reads all consolidated entries of the period.
                        string selectErfKon = "SELECT konsErf.erfassungsnummer, kons.mandant FROM " + konserfassungdetai +
                                              " AS konsErf " +
                                              " INNER JOIN  konsolidierung AS kons ON konsErf.lfdMdNr = kons.lfdNr " +
                                              " WHERE Wirtschaftsjahr = " + zeitraum;
                        using (DbDataReader readerErfKons = VallaliaDataConnector.ExecuteReader(mandCon, selectErfKon))
                            while (readerErfKons.Read())
                            {
                                int erfNr = VallaliaSQLValues.GetInt(readerErfKons, 0);
                                int konsMandant = VallaliaSQLValues.GetInt(readerErfKons, 1);
                                // Mandant numbers of 0 or below are skipped. That check also makes
                                // the cast to uint non-negative.
                                if (!dictErfNrKonsoMandant.ContainsKey(erfNr) && konsMandant > 0)
                                    dictErfNrKonsoMandant.Add(erfNr, (uint) konsMandant);
                            }
                    }
                }

                // Entry numbers that other rows of the same table reference through
                // ErfassungsnummerMUeB. For example, if row 40 has ErfassungsnummerMUeB 12, entry
                // 12 gets IsHauptbuchung. Only onlyErfNr narrows this query; the range is not
                // applied.
                Dictionary<int, object> dictHauptbuchung = new Dictionary<int, object>();
                string sqlMUEHauptbuchung = "SELECT ErfassungsnummerMUeB FROM " + accessTableName +
                                            " WHERE " + (onlyErfNr > 0 ? " ErfassungsnummerMUeB = " + onlyErfNr + " AND " : string.Empty) +
                                            " ErfassungsnummerMUeB > 0 ";
                using (DbDataReader readerHauptbuchung = VallaliaDataConnector.ExecuteReader(mandCon, sqlMUEHauptbuchung))
                    while (readerHauptbuchung.Read())
                    {
                        int hauptNr = VallaliaSQLValues.GetInt(readerHauptbuchung, 0);
                        if (!dictHauptbuchung.ContainsKey(hauptNr))
                            dictHauptbuchung.Add(hauptNr, null);
                    }

                // Highest entry number loaded from the main table. It bounds the deleted-entries
                // query when no range was given.
                int maxErf = 0;
                // With onlyErfNr, that entry is read regardless of its account values. Otherwise a
                // row needs a positive account and a positive contra account; the two balance
                // types also accept a contra account of -1.
                string selectErfassungen = "SELECT " + sqlFields + " FROM " + accessTableName + " " +
                                           " WHERE " +
                                           (onlyErfNr > 0
                                               ? " erfassungsnummer = " + onlyErfNr
                                               : (buchungsart == Buchungsarten.BilanzSteuerliche
                                                  || buchungsart == Buchungsarten.BilanzSteuerliche_StPJ
                                                     ? " konto > 0 AND (gegenkonto > 0 OR gegenkonto = -1) "
                                                     : " konto > 0 AND gegenkonto > 0 "));
                if (onlyGewinnverbuchung)
                    selectErfassungen += " AND gegenkonto = -1 ";
                if (beginErfNr > 0)
                    selectErfassungen += " AND erfassungsnummer >= " + beginErfNr;
                if (endErfNr > beginErfNr)
                    selectErfassungen += " AND erfassungsnummer <= " + endErfNr;

                using (DbDataReader readerErfassungen = VallaliaDataConnector.ExecuteReader(mandCon, selectErfassungen))
                    while (readerErfassungen.Read())
                    {
                        // Each row becomes a fresh AccessBuchung, and the lookups built above are
                        // then applied to it by entry number.
                        AccessBuchung accessBu = FromReaderAccessBuchung(readerErfassungen);
                        // A booking is excluded from the tax balance either through its own
                        // IsGewinnverbuchung or because it is listed in the exclusion table.
                        accessBu.SteuerbilanzAusschluss = accessBu.IsGewinnverbuchung ||
                                                          dicBlockForFinance.ContainsKey(accessBu.ErfNr);
                        accessBu.KeinAnlag = dictKeinAnlag.ContainsKey(accessBu.ErfNr);
                        accessBu.IsEbVortrabsbuchung = dictIsEbVortr.ContainsKey(accessBu.ErfNr);
                        accessBu.IsHauptbuchung = dictHauptbuchung.ContainsKey(accessBu.ErfNr);
                        bool isWorkflowUndGeprueft;
                        // IsWorkflowUndGeprueft, Kommentar, KonsoMandant and MonatUmsatzsteuer are
                        // assigned only when a lookup entry exists. Otherwise they keep whatever
                        // FromReaderAccessBuchung or the constructor set.
                        if (dictIsWorkflowUndGeprueft.TryGetValue(accessBu.ErfNr, out isWorkflowUndGeprueft))
                            accessBu.IsWorkflowUndGeprueft = isWorkflowUndGeprueft;
                        string kommentar;
                        if (dictKommentar.TryGetValue(accessBu.ErfNr, out kommentar))
                        {
                            accessBu.Kommentar = kommentar;
                        }
                        uint konsoMandant;
                        if (dictErfNrKonsoMandant.TryGetValue(accessBu.ErfNr, out konsoMandant))
                        {
                            accessBu.KonsoMandant = konsoMandant;
                        }
                        int monatUst;
                        if (dictErfNrUst.TryGetValue(accessBu.ErfNr, out monatUst))
                        {
                            // The printed VAT month replaces the MonatUmsatzsteuer value read from
                            // the row.
                            accessBu.MonatUmsatzsteuer = monatUst;
                        }
                        // Zeitraum and Buchungsart come from the parameters because
                        // FromReaderAccessBuchung does not read them.
                        accessBu.Zeitraum = zeitraum;
                        accessBu.Buchungsart = buchungsart;
                        List<int> anlIds;
                        if (dictAccesIds.TryGetValue(accessBu.ErfNr, out anlIds))
                        {
                            // Adds every document ID collected for this entry, in the order the
                            // Anlagen query returned them.
                            accessBu.DokumentenIds.AddRange(anlIds);
                        }
                        AccessSondermeldung found;
                        if (dictSondermeldung.TryGetValue(accessBu.ErfNr, out found))
                        {
                            accessBu.Sondermeldung = found;
                        }

                        // Reset after all assignments, so the returned object starts as unchanged
                        // no matter what the assignments above did to Changed.
                        accessBu.Changed = false;
                        // SortedDictionary.Add throws ArgumentException if the main table returns
                        // the same entry number twice.
                        ret.Add(accessBu.ErfNr, accessBu);
                        if (maxErf < accessBu.ErfNr) maxErf = accessBu.ErfNr;
                    }

                // Deleted entries are added only when requested and only for the Erfassungsbuch
                // type.
                if (includeFibuGeloeschte && buchungsart == Buchungsarten.Erfassungsbuch)
                    if ((maxErf > 0 || endErfNr > beginErfNr) && onlyErfNr == 0 &&
                        VallaliaDbUtils.IsTableInDatabase(mandCon, "ErfassungenGeloescht"))
                    {
                        // The upper bound is the range end if a range was given, otherwise the
                        // highest loaded entry. For example, with no range and a highest entry of
                        // 230, deleted entries up to 230 are read. Rows are matched by
                        // wirtschaftsjahr and the optional lower bound.
                        string selectErfGelo = "SELECT  " + sqlFields + " FROM ErfassungenGeloescht " +
                                               " WHERE wirtschaftsjahr = " + zeitraum +
                                               " AND erfassungsnummer <= " + (endErfNr > beginErfNr ? endErfNr : maxErf);
                        if (beginErfNr > 0)
                            selectErfGelo += " AND erfassungsnummer >= " + beginErfNr;
                        using (DbDataReader readerErfGelo = VallaliaDataConnector.ExecuteReader(mandCon, selectErfGelo))
                            while (readerErfGelo.Read())
                            {
                                // Deleted bookings get only the VAT month, the context and the
                                // Geloescht flag. None of the other lookups above are applied to
                                // them.
                                AccessBuchung accessBu = FromReaderAccessBuchung(readerErfGelo);
                                int monatUst;
                                if (dictErfNrUst.TryGetValue(accessBu.ErfNr, out monatUst))
                                {
                                    accessBu.MonatUmsatzsteuer = monatUst;
                                }
                                accessBu.Zeitraum = zeitraum;
                                accessBu.Buchungsart = buchungsart;
                                accessBu.Geloescht = true;
                                AccessSondermeldung found;
                                // A special report is attached to a deleted booking only if the
                                // report itself is marked as deleted.
                                if (dictSondermeldung.TryGetValue(accessBu.ErfNr, out found) &&
                                    (found.Geloescht))
                                {
                                    accessBu.Sondermeldung = found;
                                }

                                accessBu.Changed = false;
                                // If an active booking already has this entry number, it is kept
                                // and the deleted one is dropped, so no duplicate key can occur
                                // here.
                                if (!ret.ContainsKey(accessBu.ErfNr))
                                    ret.Add(accessBu.ErfNr, accessBu);
                            }
                    }
            }

            // Ordered by entry number; empty when the main table name is empty or the table is
            // missing.
            return ret;
        }

        /// <summary>
        /// Copies one reader row into a new AccessBuchung, reading every column by name. It serves
        /// both the main query and the deleted-entries query, and it sets no context values such as
        /// Zeitraum or Buchungsart.
        /// </summary>
        private static AccessBuchung FromReaderAccessBuchung(DbDataReader reader)
        {
            AccessBuchung ret = new AccessBuchung();

            ret.ErfNr = VallaliaSQLValues.GetInt(reader, "erfassungsnummer");
            ret.KontoNr = VallaliaSQLValues.GetInt(reader, "konto");
            ret.GKontoNr = VallaliaSQLValues.GetInt(reader, "gegenkonto");
            ret.Datum = VallaliaSQLValues.GetDateTime(reader, "datum1");
            string kzsh = VallaliaSQLValues.GetString(reader, "kzsollhaben");
            // The comparison ignores case, so "s" and "h" also match. Any other value, including
            // empty, becomes SollHabenKennzeichen.None.
            if (string.Equals(kzsh, "S", StringComparison.OrdinalIgnoreCase))
                ret.SollHaben = SollHabenKennzeichen.Soll;
            else if (string.Equals(kzsh, "H", StringComparison.OrdinalIgnoreCase))
                ret.SollHaben = SollHabenKennzeichen.Haben;
            else
                ret.SollHaben = SollHabenKennzeichen.None;

            ret.Belegnummer = VallaliaSQLValues.GetString(reader, "belegnummer1");
            ret.Belegnummer2 = VallaliaSQLValues.GetString(reader, "belegnummer2");

            ret.Text = VallaliaSQLValues.GetString(reader, "erfassungstext");
            ret.StSNr = VallaliaSQLValues.GetByte(reader, "steuerschlüssel");
            ret.SkontoStsNr = VallaliaSQLValues.GetByte(reader, "skontosteuerschlüssel");
            ret.UmbKz = VallaliaSQLValues.GetByte(reader, "UmbKz");
            ret.WirtschaftsjahrMUeB = VallaliaSQLValues.GetByte(reader, "WirtschaftsjahrMUeB");
            ret.KzBrutto = VallaliaSQLValues.GetByte(reader, "KzBrutto");
            ret.KzKostenstelle = VallaliaSQLValues.GetByte(reader, "KzKostenstelle");

            // The kostenstelle column is stored in SolmerexNr.
            ret.SolmerexNr = VallaliaSQLValues.GetInt(reader, "kostenstelle");
            ret.KtrNr = VallaliaSQLValues.GetInt(reader, "kostenträger");
            ret.Menge = VallaliaSQLValues.GetDecimal(reader, "menge");
            // Amounts are rounded to 8 decimals with banker's rounding. For example, 1.000000005
            // stays 1.00000000 because the kept digit 0 is even, while 1.000000015 becomes
            // 1.00000002 because the kept digit 1 is odd.
            ret.Betrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "betrag"), 8, MidpointRounding.ToEven);
            ret.Kontobetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "kontobetrag"), 8, MidpointRounding.ToEven);
            ret.Gegenkontobetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "gegenkontobetrag"), 8, MidpointRounding.ToEven);
            ret.KzHerkunft = VallaliaSQLValues.GetInt(reader, "kzherkunft");
            ret.WgNummer = VallaliaSQLValues.GetInt(reader, "afawgnummer");
            ret.KontoSammelkontoNr = VallaliaSQLValues.GetInt(reader, "KontoSammelkonto");
            ret.GKontoSammelkontoNr = VallaliaSQLValues.GetInt(reader, "GegenkontoSammelkonto");
            ret.UmbKonto = VallaliaSQLValues.GetInt(reader, "umbKonto");
            ret.UmbGKonto = VallaliaSQLValues.GetInt(reader, "umbGKonto");
            ret.ErfNrMUeB = VallaliaSQLValues.GetInt(reader, "ErfassungsnummerMUeB");

            ret.SkontoKonto = VallaliaSQLValues.GetInt(reader, "SkontoKonto");
            ret.Skontobetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "Skontobetrag"), 8, MidpointRounding.ToEven);
            ret.MandantMUeB = VallaliaSQLValues.GetInt(reader, "MandantMUeB");
            ret.IDNummerBinenmarkt = VallaliaSQLValues.GetString(reader, "IDNummerBinenmarkt");
            ret.MonatBinnenmarkt = VallaliaSQLValues.GetInt(reader, "MonatBinnenmarkt");
            // This value can be replaced afterwards by the printed VAT month in
            // LoadAccessBuchungen.
            ret.MonatUmsatzsteuer = VallaliaSQLValues.GetInt(reader, "MonatUmsatzsteuer");
            ret.SkontoSteuerbetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SkontoSteuerbetrag"), 8, MidpointRounding.ToEven);
            ret.SkontoSteuerkonto = VallaliaSQLValues.GetInt(reader, "SkontoSteuerkonto");
            ret.SkontoSteuerkontoBetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SkontoSteuerkontoBetrag"), 8, MidpointRounding.ToEven);
            ret.SkontoSteuerProzent = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SkontoSteuerProzent"), 8, MidpointRounding.ToEven);

            ret.SteuerBetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerBetrag"), 8, MidpointRounding.ToEven);
            ret.SteuerBetragEG = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerBetragEG"), 8, MidpointRounding.ToEven);
            ret.SteuerBetragIST = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerBetragIST"), 8, MidpointRounding.ToEven);
            ret.SteuerKonto = VallaliaSQLValues.GetInt(reader, "SteuerKonto");
            ret.SteuerkontoBetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerkontoBetrag"), 8, MidpointRounding.ToEven);
            ret.SteuerkontoF = VallaliaSQLValues.GetInt(reader, "SteuerkontoF");
            ret.SteuerkontoFBetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerkontoFBetrag"), 8, MidpointRounding.ToEven);
            ret.SteuerKontoNF = VallaliaSQLValues.GetInt(reader, "SteuerKontoNF");
            ret.SteuerkontoNFBetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerkontoNFBetrag"), 8, MidpointRounding.ToEven);
            ret.SteuerKontoUSTEG = VallaliaSQLValues.GetInt(reader, "SteuerKontoUSTEG");
            ret.SteuerKontoUSTEGBetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerKontoUSTEGBetrag"), 8, MidpointRounding.ToEven);
            ret.SteuerkontoVSTEG = VallaliaSQLValues.GetInt(reader, "SteuerkontoVSTEG");
            ret.SteuerkontoVSTEGBetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerkontoVSTEGBetrag"), 8, MidpointRounding.ToEven);
            ret.SteuerProzent = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerProzent"), 8, MidpointRounding.ToEven);
            ret.SteuerProzentEG = Math.Round(VallaliaSQLValues.GetDecimal(reader, "SteuerProzentEG"), 8, MidpointRounding.ToEven);

            ret.UmbBetrag = Math.Round(VallaliaSQLValues.GetDecimal(reader, "UmbBetrag"), 8, MidpointRounding.ToEven);
            ret.UmbBetragSteuer = Math.Round(VallaliaSQLValues.GetDecimal(reader, "UmbBetragSteuer"), 8, MidpointRounding.ToEven);

            ret.KzErfassungsdruck = VallaliaSQLValues.GetBoolean(reader, "KzErfassungsdruck");
            ret.KzDatumKD = VallaliaSQLValues.GetDateTime(reader, "KzDatumKD");
            DateTime datum2 = VallaliaSQLValues.GetDateTime(reader, "datum2");
            // Datum2 is set only for dates after OLE Automation date zero. An empty or zero date
            // leaves Datum2 at its default.
            if (datum2 > DateTime.FromOADate(0))
                ret.Datum2 = datum2;

            return ret;
        }

        #endregion

        #region private methoden

        /// <summary>
        /// Returns false when the table name is empty or the table is missing. Otherwise it asks
        /// for at most one row with a positive account and contra account. Unlike the load for the
        /// balance types, rows with a contra account of -1 do not count here.
        /// </summary>
        private static bool ExistsAccessBuchungen(VallaliaDbConnection mandCon, uint zeitraum, Buchungsarten buchungsart)
        {
            string accessTableName = GetAccessTableName(zeitraum, buchungsart);
            if (string.IsNullOrEmpty(accessTableName) ||
                !VallaliaDbUtils.IsTableInDatabase(mandCon, accessTableName))
                return false;
            string accessQuery = "SELECT TOP 1 erfassungsnummer FROM " + accessTableName + " WHERE konto > 0 AND gegenkonto > 0 ";
            using (DbDataReader readerAccess = VallaliaDataConnector.ExecuteReader(mandCon, accessQuery))
                return readerAccess.Read();
        }

        #endregion

    }
}
