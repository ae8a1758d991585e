/*
 * Loads the correction history of bookings for a client and booking type from the public and
 * history schemas with one PostgreSQL query, and offers lookups of deleted bookings by fiscal
 * year. LoadKorrekturenPg builds the SQL text by rewriting StandardFieldList for each schema. It
 * reads rows that each pair one booking version with at most one additional-amount record, and
 * folds them into public bookings whose HistoryList holds the older versions. It then shifts the
 * change metadata along each history list, copies additional amounts down the version chain where
 * versions agree, attaches the amounts to their versions and resolves user ids to display names
 * through a per-call cache. LoadKorrekturenVb adds matching Vb entries to qualifying journal
 * bookings, and the LoadDeletedFibuBuchungen overloads narrow their arguments to one fiscal year
 * before delegating.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.DirectoryServices;
using Vallalia.Fibu.IEberghard;
using Vallalia.Portal.Communicator.Models;
using Vallalia.Rechnungswesen.Konstanten;
using Vallalia.Rechnungswesen.Voranmeldung.Models.Rest;
using Vallalia.ServiceAgents.VallaliaSecAgent;
using DrariRia;
using DrariRia.Validierung;
using Vallalia.SystemLib;
using Vallalia.SystemLib.Auftragsverwaltung;
using Vallalia.ThirdPartyLib;
using Microsoft.Synchronization;
using VallaliaStat = Vallalia.Utils.StatLib;
using Vallalia.Connector.Ao840Client;
using Vallalia.ServiceAgents.Ao2000Agent;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Invoice;
using VallaliaBasis;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager : Vallalia.Rechnungswesen.BuchungBilanzBaseManager, INotifyStatusChanged
    {
        #region Korrektur Zeug

        /// <summary>
        /// Returns public bookings keyed by id, each with its history versions in HistoryList and
        /// its additional amounts set. Ids with no public row for this client and type are absent
        /// from the result. With mitTeilbuchungen, bookings whose hauptbuchungid is one of the ids
        /// are loaded too, so the result can hold more keys than buchIds.
        /// </summary>
        public Dictionary<long, T> LoadKorrekturenPg<T>(long mandantId, BuchungBilanzTypen typ, IEnumerable<long> buchIds, bool mitTeilbuchungen) where T : BuchungKorrektur, new()
        {
            // A null id list is rejected, and an empty one returns an empty dictionary without
            // querying the database.
            if (buchIds == null) throw new ArgumentNullException("buchIds");

            if (!buchIds.Any()) return new Dictionary<long, T>();

            // Removes duplicates and materialises the sequence once, since it is enumerated again
            // later to fill the array parameter.
            buchIds = buchIds.Distinct().ToList();

            Dictionary<long, T> korrekturen = new Dictionary<long, T>();

            // These are the schema markers written into buchSchema and zusatzSchema: public rows
            // get 1 and history rows get 2. Ascending order therefore puts public versions first,
            // and the reader tells the two apart by comparing with indexStartPub.
            short indexStartPub = 1;
            short indexStartHist = 2;

            // Both branches select each listed column as a NULL literal instead of the real
            // column. This keeps the column layout that LoadFromReader expects while these values
            // are not loaded; the NULL texts are later stripped from the GROUP BY lists.
            List<(string, string)> fieldReplaceList = new List<(string, string)>
            {
                ("buchungbilanzbase.KZErfassungsdruck", "NULL AS kzerfassungsdruck"),
                ("buchungbilanzbase.KzKostenstelle", "NULL AS kzkostenstelle"),
                ("buchungbilanzbase.KzDatumKD", "NULL AS kzdatumkd"),
                ("buchungbilanzbase.ZMZeitraum", "NULL AS zmzeitraum"),
                ("buchungbilanzbase.UStVAKorrekturStatus", "NULL AS ustvakorrekturstatus"),
                ("buchungbilanzbase.UStVAPreferredDate", "NULL AS ustvapreferreddate"),
                ("buchungbilanzbase.UStVAZeitraum", "NULL AS ustvazeitraum"),
                ("buchungbilanzbase.FremdwaehrungLandId", "NULL AS fremdwaehrunglandid"),
                ("buchungbilanzbase.FremdwaehrungBetrag", "NULL AS fremdwaehrungbetrag"),
                ("buchungbilanzbase.FremdwaehrungKurs", "NULL AS fremdwaehrungkurs"),
                ("buchungbilanzbase.TextbausteinId", "NULL AS textbausteinid"),
                ("buchungbilanzbase.KeinAnlag", "NULL AS keinanlag"),
                ("buchungbilanzbase.HauptbuchungSplittId", "NULL AS hauptbuchungsplittid"),
                ("buchungbilanzbase.Ueberleitungsart", "NULL AS ueberleitungsart"),
            };

            var regexBegin = new System.Text.RegularExpressions.Regex(" +,");
            var regexEnd = new System.Text.RegularExpressions.Regex(", +");
            // Despite its name, this removes all spaces next to commas, collapses the repeated
            // commas left by removed entries and trims a leading or trailing comma. Example: "a ,
            // ,b," becomes "a,,b,", then "a,b,", then "a,b".
            var replaceSpacesWithExactlyOneSpace = new Converter<string, string>(text =>
            {
                text = regexBegin.Replace(text, ",");
                text = regexEnd.Replace(text, ",");
                // Loops until no ",," remains, because one Replace pass over ",,," leaves ",,".
                while (text != text.Replace(",,", ",")) { text = text.Replace(",,", ","); }
                if (text.StartsWith(","))
                {
                    text = text.Substring(1);
                }
                if (text.EndsWith(","))
                {
                    text = text.Remove(text.Length - 1);
                }
                return text;
            });

            string fieldListPub = StandardFieldList;
            string fieldListHist = StandardFieldList;

            foreach (var (oldText, newText) in fieldReplaceList)
            {
                fieldListPub = fieldListPub.Replace(oldText, newText);
                fieldListHist = fieldListHist.Replace(oldText, newText);
            }

            // In the public branch, columns come from the pubBuch alias, and a constant 0 fills
            // buchHistId because public rows have no history id.
            fieldListPub = fieldListPub.Replace("buchungbilanzbase.", "pubBuch.") + ", 0::bigint AS buchHistId";
            // Builds the GROUP BY list for the public branch: the same columns without the alias
            // prefix, without buchHistId and without the NULL placeholders, which cannot be
            // grouped by name.
            string fieldListPubConst = fieldListPub.Replace("0::bigint AS buchHistId", "").Replace("pubBuch.", "");
            foreach (var (_, nullText) in fieldReplaceList)
            {
                fieldListPubConst = fieldListPubConst.Replace(nullText, " ");
            }
            // In the history branch, buchungbilanzbaseid is exposed as id, so history versions
            // share their public booking's id. The creator fields become constants, and
            // geaendertam and buchHistId become MIN aggregates. History rows that are equal in all
            // other selected columns therefore collapse into one version with the earliest change
            // time and lowest history id. Each "histBuch.x, " pattern matches only where the
            // column is followed by ", ".
            fieldListHist = fieldListHist.Replace("buchungbilanzbase.", "histBuch.").Replace("histBuch.id, ", "histBuch.buchungbilanzbaseid AS id, ").Replace("histBuch.erstelltvon, ", "'' AS erstelltvon, ").Replace("histBuch.erstelltam, ", "'01/01/01'::timestamp AS erstelltam, ").Replace("histBuch.geaendertam, ", "MIN(histBuch.geaendertam) AS geaendertam, ") + ", MIN(histBuch.id) AS buchHistId ";
            // Builds the GROUP BY list for the history branch by removing the aliased and
            // aggregated expressions, which leaves the plain columns. buchungbilanzbaseid is added
            // because id is only its alias here.
            string fieldListHistConst = fieldListHist.Replace("histBuch.buchungbilanzbaseid AS id", "").Replace("'' AS erstelltvon", "").Replace("'01/01/01'::timestamp AS erstelltam", "").Replace("MIN(histBuch.geaendertam) AS geaendertam", "").Replace("MIN(histBuch.id) AS buchHistId", "").Replace("histBuch.", "") + ", buchungbilanzbaseid ";
            foreach (var (_, nullText) in fieldReplaceList)
            {
                fieldListHistConst = fieldListHistConst.Replace(nullText, " ");
            }

            // Removes the stray commas left by the removals above; without this, the lists would
            // contain empty entries such as ",," and the SQL would not parse.
            fieldListPub = replaceSpacesWithExactlyOneSpace(fieldListPub);
            fieldListPubConst = replaceSpacesWithExactlyOneSpace(fieldListPubConst);
            fieldListHist = replaceSpacesWithExactlyOneSpace(fieldListHist);
            fieldListHistConst = replaceSpacesWithExactlyOneSpace(fieldListHistConst);

            // Both branches select the same marker columns first, so the booking columns start
            // right after indexStartBuchung in every row. The mitTeilbuchungen clause widens the
            // filter to partial bookings whose hauptbuchungid is in @ids.
            string union = string.Format(@"
(
SELECT {0} AS buchSchema, (pubBuch.hauptbuchungid IS NOT NULL) AS isTeilbuchung, true AS indexStartBuchung, 
{1}
FROM public.buchungbilanzbase AS pubBuch
WHERE pubBuch.mandantid = {2} AND pubBuch.typ = {3} 
AND (pubBuch.id = ANY(@ids) {4} ) 
GROUP BY {5}
)

UNION ALL

(
SELECT {6} AS buchSchema, (histBuch.hauptbuchungid IS NOT NULL) AS isTeilbuchung, true AS indexStartBuchung, 
{7}
FROM history.buchungbilanzbase AS histBuch
WHERE histBuch.mandantid = {8} AND histBuch.typ = {9}  
AND (histBuch.buchungbilanzbaseid = ANY(@ids) {10} ) 
GROUP BY buchSchema, isTeilbuchung, indexStartBuchung, {11}
)

",
            indexStartPub, fieldListPub, mandantId, (int)typ, mitTeilbuchungen ? " OR pubBuch.hauptbuchungid = ANY(@ids)" : "", fieldListPubConst,
            indexStartHist, fieldListHist, mandantId, (int)typ, mitTeilbuchungen ? " OR histBuch.hauptbuchungid = ANY(@ids)" : "", fieldListHistConst
            );

            string fieldListPubZ, fieldListHistZ;

            // Builds the additional-amount columns for both schemas; in the history branch id
            // becomes 0 and the creator fields become constants, as with the bookings.
            string fieldListBilZusatz = BuchungBilanzZusatzBetrManager.StandardFieldList;
            fieldListPubZ = fieldListBilZusatz.Replace("buchungbilanzzusatzbetr.", "pubZusatz.");
            fieldListHistZ = fieldListBilZusatz.Replace("buchungbilanzzusatzbetr.", "histZusatz.").Replace("histZusatz.id, ", "0::bigint AS id, ").Replace("histZusatz.erstelltvon, ", "'' AS erstelltvon, ").Replace("histZusatz.erstelltam, ", "'01/01/01'::timestamp AS erstelltam, ");

            // The left join attaches to each booking version the amounts with the same schema and
            // booking id. Public versions take every public amount. History versions take only
            // amounts whose korrekturzaehlerbuchung equals their korrekturzaehler or, with no
            // counter, whose change time lies within 20 minutes before theirs. A version without
            // matches still yields one row with null amount columns. The ORDER BY puts public rows
            // first, which the reader below depends on.
            string sql = string.Format(@"SELECT buch.*, zusatz.* FROM ({0}) AS buch
LEFT JOIN 
(
(
SELECT {1} AS zusatzSchema, true AS indexStartZusatz, 
{2} 
FROM public.buchungbilanzzusatzbetr AS pubZusatz
INNER JOIN public.buchungbilanzbase ON buchungbilanzbase.id = pubZusatz.buchungid AND buchungbilanzbase.mandantid = {3} AND buchungbilanzbase.typ = {4}  
AND (buchungbilanzbase.id = ANY(@ids) {5} ) 
)
UNION ALL
(
SELECT {6} AS zusatzSchema, true AS indexStartZusatz, 
{7} 
FROM history.buchungbilanzzusatzbetr AS histZusatz
INNER JOIN public.buchungbilanzbase ON buchungbilanzbase.id = histZusatz.buchungid AND buchungbilanzbase.mandantid = {8} AND buchungbilanzbase.typ = {9}  
AND (buchungbilanzbase.id = ANY(@ids) {10} ) 
)
) AS zusatz ON zusatz.zusatzSchema = buch.buchSchema AND buch.id = zusatz.buchungid 
    AND 
    (
        buch.buchSchema = {11}
        OR
        (
            buch.buchSchema = {12} AND
            (
                {13}
                (
                    zusatz.korrekturzaehlerbuchung IS NOT NULL AND buch.korrekturzaehler = zusatz.korrekturzaehlerbuchung
                )
                OR
                (
                    zusatz.korrekturzaehlerbuchung IS NULL AND zusatz.geaendertam <= buch.geaendertam AND zusatz.geaendertam >= (buch.geaendertam - interval '20 minutes')
                )
            )
        )
    )
ORDER BY buch.buchSchema ASC, buch.isTeilbuchung ASC, buch.nummer ASC, buch.korrekturzaehler DESC, zusatz.zusatzSchema ASC, zusatz.korrekturzaehlerbuchung DESC, buch.geaendertam DESC, zusatz.geaendertam DESC
", union, indexStartPub, fieldListPubZ, mandantId, (int)typ, mitTeilbuchungen ? " OR buchungbilanzbase.hauptbuchungid = ANY(@ids)" : "", indexStartHist, fieldListHistZ, mandantId, (int)typ, mitTeilbuchungen ? " OR buchungbilanzbase.hauptbuchungid = ANY(@ids)" : "", indexStartPub, indexStartHist, "");

            // Collects every distinct version read, public and history; only these get their user
            // ids resolved to display names at the end.
            List<T> korrekturenToCheck = new List<T>();

            // Maps each public id to the history versions already read, keyed by history id.
            // Repeated rows for one version, one row per joined amount, therefore map onto a
            // single object.
            Dictionary<long, Dictionary<long, T>> suchzeuch = new Dictionary<long, Dictionary<long, T>>();

            // Maps each booking version to its additional amounts by type. Every version read gets
            // an entry, even one without amounts, so the lineage step below can index any version
            // directly.
            Dictionary<BuchungKorrektur, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>> zusatzbetraege = new Dictionary<BuchungKorrektur, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>>();

            using (var cmd = CreateCommand(sql))
            {
                // One array parameter feeds every ANY(@ids) in the query.
                cmd.AddArrayParameter(DbType.Int64, "@ids").Value = buchIds.ToArray();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        T buch = new T();
                        buch.BeginInit();
                        // Laden
                        LoadFromReader(reader, buch, reader.GetOrdinal("indexStartBuchung") + 1);
                        buch.EndInit();
                        buch.IsPublic = VallaliaSQLValues.GetShort(reader, "buchSchema") == indexStartPub;
                        buch.HistoryId = VallaliaSQLValues.GetLong(reader, "buchHistId");
                        // The first row of a public booking is stored. Later rows for the same id
                        // switch buch to the stored instance, so their joined amounts land on it.
                        if (buch.IsPublic)
                        {
                            if (!korrekturen.ContainsKey(buch.Id))
                            {
                                korrekturen.Add(buch.Id, buch);
                                korrekturenToCheck.Add(buch);
                            }
                            else
                            {
                                buch = korrekturen[buch.Id];
                            }                            
                        }
                        else
                        {
                            // History rows are kept only when their public booking was already
                            // read, which the schema ordering ensures for every booking in the
                            // result. History rows without a public counterpart join no history
                            // list.
                            T oldBuch;
                            if (korrekturen.TryGetValue(buch.Id, out oldBuch))
                            {
                                Dictionary<long, T> suchZeuch;
                                if (!suchzeuch.TryGetValue(buch.Id, out suchZeuch))
                                {
                                    suchzeuch.Add(buch.Id, suchZeuch = new Dictionary<long, T>());
                                }

                                if (!suchZeuch.ContainsKey(buch.HistoryId))
                                {
                                    suchZeuch.Add(buch.HistoryId, buch);
                                    korrekturenToCheck.Add(buch);
                                    // HistoryList follows query order, so versions with the same
                                    // nummer appear by descending korrekturzaehler.
                                    oldBuch.HistoryList.Add(buch);
                                }
                                else
                                {
                                    buch = suchZeuch[buch.HistoryId];
                                }
                            }
                        }

                        BuchungBilanzZusatzBetr findZusatz = new BuchungBilanzZusatzBetr();
                        findZusatz.BeginInit();
                        // Amount columns start after the indexStartZusatz marker. Entries whose
                        // Typ is Undefiniert are not stored below, so a version can keep an empty
                        // dictionary.
                        BuchungBilanzZusatzBetrManager.LoadFromReader(reader, findZusatz, reader.GetOrdinal("indexStartZusatz") + 1);
                        findZusatz.EndInit();

                        Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr> dic;
                        if (!zusatzbetraege.TryGetValue(buch, out dic))
                        {
                            zusatzbetraege.Add(buch, dic = new Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>());
                        }

                        if (findZusatz.Typ != BuchungBilZusatzBetraege.Undefiniert)
                        {
                            // Only the first amount of each type is kept. By the ORDER BY, that is
                            // the one with the highest korrekturzaehlerbuchung and the latest
                            // change time.
                            if (!dic.ContainsKey(findZusatz.Typ))
                            {
                                dic.Add(findZusatz.Typ, findZusatz);                                
                            }
                        }

                        
                    }
                }
            }

            // Shifts change metadata along each history list: entry i takes the changed-by values
            // of entry i+1, and the last entry takes the public booking's creator and creation
            // time. With [H1, H2, H3], H1 gets H2's values, H2 gets H3's, and H3 gets the public
            // creation data. Walking forward matters, because entry i must read entry i+1 before
            // that entry is overwritten.
            foreach (var buchNow in korrekturen.Values)
            {
                for(int i = 0; i < buchNow.HistoryList.Count(); i++)
                {
                    if(i == buchNow.HistoryList.Count() - 1)
                    {
                        buchNow.HistoryList[i].GeaendertVon = buchNow.ErstelltVon;
                        buchNow.HistoryList[i].GeaendertVonPlaintext = buchNow.ErstelltVonPlaintext;
                        buchNow.HistoryList[i].GeaendertAm = buchNow.ErstelltAm;
                    }
                    else
                    {
                        buchNow.HistoryList[i].GeaendertVon = buchNow.HistoryList[i + 1].GeaendertVon;
                        buchNow.HistoryList[i].GeaendertVonPlaintext = buchNow.HistoryList[i + 1].GeaendertVonPlaintext;
                        buchNow.HistoryList[i].GeaendertAm = buchNow.HistoryList[i + 1].GeaendertAm;
                    }
                }
            }

            //Connect Lineage
            foreach (var buchNow in korrekturen.Values)
            {
                if (buchNow.HistoryList.Count == 0)
                {
                    continue;
                }

                // The chain is the public booking followed by its history versions, and each
                // adjacent pair is compared. Amounts copied into a version count as its own when
                // the next pair is checked, so they can propagate down the whole chain.
                List<BuchungKorrektur> blist = new List<BuchungKorrektur>();
                blist.Add(buchNow);
                blist.AddRange(buchNow.HistoryList);

                for (int i = 0; i < blist.Count - 1; i++)
                {
                    BuchungKorrektur b = blist[i];
                    BuchungKorrektur b2 = blist[i + 1];

                    #region Bedingung LineageCheck

                    // Only versions that agree on tax key, both accounts, amount and debit/credit
                    // side are linked.
                    if (b.SteuerschluesselId != b2.SteuerschluesselId || b.KontoId != b2.KontoId || b.GKontoId != b2.GKontoId || b.Betrag != b2.Betrag || b.SollHaben != b2.SollHaben)
                    {
                        //different, skip
                        continue;
                    }

                    // zusatzbetraege holds an entry for every version read, so these lookups on b
                    // and b2 always find a key.
                    List<BuchungBilanzZusatzBetr> first = new List<BuchungBilanzZusatzBetr>(zusatzbetraege[b].Values);
                    if (first.Count == 0)
                    {
                        //no value, skip
                        continue;
                    }
                    List<BuchungBilanzZusatzBetr> second = new List<BuchungBilanzZusatzBetr>(zusatzbetraege[b2].Values);
                    if (second.Count > 0)
                    {
                        // This condition holds unless b is a deleted public booking. If the
                        // counters differ and the older version already has an amount bound to a
                        // correction counter, that version is treated as linked and left alone.
                        if (!b.IsPublic || !b.Geloescht)
                        {
                            if (b.KorrekturZaehler != b2.KorrekturZaehler)
                            {
                                #region
                                //this is the right step for connect, but check if other is fully linked
                                if (second.Exists(x =>
                                {
                                    //field may correctly be 0 after Aussortierung 2 so always check!
                                    return x.KorrekturZaehlerBuchung > 0;
                                }))
                                {
                                    continue;
                                }
                                #endregion
                            }
                        }                        

                        // A version with currency amounts is not linked to one whose amounts are
                        // all Skonti types, and the next check does the reverse; mixed sets pass
                        // both checks.
                        if (first.Exists(x => { return x.Typ == BuchungBilZusatzBetraege.Waehrungsbetrag || x.Typ == BuchungBilZusatzBetraege.Waehrung || x.Typ == BuchungBilZusatzBetraege.Waehrungskurs; }))
                        {
                            if (!second.Exists(x => { return x.Typ != BuchungBilZusatzBetraege.SkontiVorsteuer && x.Typ != BuchungBilZusatzBetraege.SkontiUmsatzsteuer; }))
                            {
                                continue;
                            }
                        }

                        if (first.Exists(x => { return x.Typ == BuchungBilZusatzBetraege.SkontiVorsteuer || x.Typ == BuchungBilZusatzBetraege.SkontiUmsatzsteuer; }))
                        {
                            if (!second.Exists(x => { return x.Typ != BuchungBilZusatzBetraege.Waehrungsbetrag && x.Typ != BuchungBilZusatzBetraege.Waehrung && x.Typ != BuchungBilZusatzBetraege.Waehrungskurs; }))
                            {
                                continue;
                            }
                        }
                    }

                    //clone zusaetze of first to next
                    if (!b.IsPublic || !b.Geloescht)
                    {
                        if (b.KorrekturZaehler != b2.KorrekturZaehler)
                        {
                            #region
                            if (first.Any(x => { return x.KorrekturZaehlerBuchung == 0; }))
                            {
                                DateTime oADate = DateTime.FromOADate(0);
                                DateTime buchCheck = b2.GeaendertAm;
                                first = first.FindAll(x => 
                                { 
                                    return x.GeaendertAm <= oADate && x.ErstelltAm <= oADate 
                                    || x.GeaendertAm > oADate && x.GeaendertAm > buchCheck 
                                    || x.ErstelltAm > oADate && x.ErstelltAm < buchCheck; 
                                });
                            }
                            #endregion
                        }                        
                    }

                    // Copying goes ahead only if some remaining amount has counter 0 or matches
                    // b2's counter; a list emptied by the filter above also stops here.
                    if (!first.Any(x => { return x.KorrekturZaehlerBuchung == 0 || x.KorrekturZaehlerBuchung == b2.KorrekturZaehler; }))
                    {
                        continue;
                    }

                    #endregion

                    // Types that b2 already has are kept unchanged. Each missing type gets a clone
                    // rather than b's own instance.
                    for (int j = 0; j < first.Count; j++)
                    {
                        if (!zusatzbetraege[b2].ContainsKey(first[j].Typ))
                        {
                            zusatzbetraege[b2].Add(first[j].Typ, (BuchungBilanzZusatzBetr)first[j].Clone());
                        }
                    }
                }
            }

            // Sets the owning version as Buchung on every collected amount, clones included,
            // before the set is handed to that version.
            foreach (var buch in zusatzbetraege.Keys)
            {
                foreach (var zus in zusatzbetraege[buch].Values)
                {
                    zus.BeginInit();
                    zus.Buchung = buch;
                    zus.EndInit();
                }
                ((BuchungBilanz)buch).ZusatzBetraege.SetZusaetze(zusatzbetraege[buch].Values);
            }

            // Caches user lookups by id for this call, so each id is resolved once. A null lookup
            // result is cached too and falls back to the raw id.
            var alreadyFetchedUsers = new Dictionary<string, IDbUser>();
            // Covers both public and history versions. For history versions, GeaendertVon already
            // holds the value shifted in by the step above.
            foreach (T buch in korrekturenToCheck)
            {

                if (!String.IsNullOrEmpty(buch.ErstelltVon))
                {
                    IDbUser user;
                    if (!alreadyFetchedUsers.TryGetValue(buch.ErstelltVon, out user))
                    {
                        alreadyFetchedUsers.Add(buch.ErstelltVon, user = Pool.GetUserFromUserId(buch.ErstelltVon));
                    }
                    buch.ErstelltVonPlaintext = user?.DisplayName ?? buch.ErstelltVon; //Send UserId if email fetch does not work
                }
                if (!String.IsNullOrEmpty(buch.GeaendertVon))
                {
                    IDbUser user;
                    if (!alreadyFetchedUsers.TryGetValue(buch.GeaendertVon, out user))
                    {
                        alreadyFetchedUsers.Add(buch.GeaendertVon, user = Pool.GetUserFromUserId(buch.GeaendertVon));
                    }
                    buch.GeaendertVonPlaintext = user?.DisplayName ?? buch.GeaendertVon; //Send UserId if email fetch does not work
                }
            }

            return korrekturen;
        }
        

        /// <summary>
        /// Adds Vb entries only for the Journal type and only when VallaliaFibuAktivChecker reports
        /// the client active for today; otherwise it returns without changes.
        /// </summary>
        private void LoadKorrekturenVb<T>(long mandantId, BuchungBilanzTypen typ, IEnumerable<T> korrekturenToCheck) where T : BuchungKorrektur
        {
            if (typ != BuchungBilanzTypen.Journal) return;

            DateTime date = DateTime.Today;
            if (!VallaliaFibuAktivChecker.IsActive(Pool, mandantId, date)) return;

            // Groups bookings by fiscal year because the Vb entries are loaded per year. Only
            // non-deleted bookings whose source is VollbeschreibungNeueBuchung request entries, by
            // their numbers.
            foreach (var entry in korrekturenToCheck.GroupBy(x => x.WirtschaftsjahrId, x => x))
            {
                // Vorprogrammtexte
                List<T> bigBuchungen = entry.ToList();
                bigBuchungen.RemoveAll(x => x.Quelle != Buchungsquellen.VollbeschreibungNeueBuchung);

                bigBuchungen.RemoveAll(x => x.Geloescht);

                if (bigBuchungen.Count == 0) continue;

				List<VbErfassungenKorrektur> vbErfassungen = Pool.GetManager<VbErfassungenKorrekturManager>().LoadKorrekturen(mandantId, new[] { entry.Key }, (int)VallaliaFibuStatus.WirtschaftsjahrErfasst, bigBuchungen.Select(x => x.Nummer));
				// Drops entries with a non-positive Zaehler or with both account numbers 0.
				vbErfassungen.RemoveAll(x => x.Zaehler <= 0 || (x.KontoNr == 0 && x.GegenkontoNr == 0));

                foreach (var buch in bigBuchungen)
                {
                    // Matches by Nummer only and sorts by descending Zaehler. AddRange appends, so
                    // calling this again for the same booking adds the entries a second time.
                    var search = vbErfassungen.FindAll(x => x.Nummer == buch.Nummer);
                    search.Sort((x, y) => y.Zaehler.CompareTo(x.Zaehler));

                    buch.HistoryListVorprogramm.AddRange(search);
                }
            }
        }

        #endregion

        #region LoadDeletedFibuBuchungen<T>

        /// <summary>
        /// Covers a whole fiscal year by passing DateTime.MinValue as both bounds to the overload
        /// that takes the year and a range.
        /// </summary>
        public Dictionary<long, T> LoadDeletedFibuBuchungen<T>(long mandantId, long wirtschaftsjahrId, bool geloeschtHauptMitTeilAuchHauptLiefern) where T : BuchungGeloescht, new()
        {
            return LoadDeletedFibuBuchungen<T>(mandantId, wirtschaftsjahrId, DateTime.MinValue, DateTime.MinValue, geloeschtHauptMitTeilAuchHauptLiefern);
        }

        /// <summary>
        /// Resolves the fiscal years for beginn to ende and requires exactly one. Finding none or
        /// several raises ArgumentException, so the range must map to a single year.
        /// </summary>
        public Dictionary<long, T> LoadDeletedFibuBuchungen<T>(long mandantId, DateTime beginn, DateTime ende, bool geloeschtHauptMitTeilAuchHauptLiefern) where T : BuchungGeloescht, new()
        {
            List<long> wirtschaftsjahrIds = this.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, ende);
            if (wirtschaftsjahrIds.Count == 0) throw new ArgumentException("Es konnte kein Wirtschaftsjahr ermittelt werden.");
            if (wirtschaftsjahrIds.Count > 1) throw new ArgumentException("Es wurde mehr als ein Wirtschaftsjahr ermittelt.");
            return LoadDeletedFibuBuchungen<T>(mandantId, wirtschaftsjahrIds[0], beginn, ende, geloeschtHauptMitTeilAuchHauptLiefern);
        }
        #endregion
    }
}
