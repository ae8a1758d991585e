using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Kanzlei;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    ///     Business-Logik für UMsBU-Buchungen.
    /// </summary>
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        /// <summary>
        ///     Gibt ein Lookup von Sachkonto-ID[Key] zu Sachkonto-ID[Item] zurück,
        ///     welches Konten auf Konten umbuchen kann, auch wenn die Konten nicht an
        ///     sich für Umbuchungen oder Voranmeldungen eingerichtet sind.
        /// </summary>
        /// <param name="mandantId">Eine Mandanten-Id.</param>
        /// <param name="stichtag">Ein Stichtag.</param>
        public Dictionary<long, long> FindAutoUmbKonten(long mandantId, DateTime stichtag)
        {
            // Maps each account id to the account it is reposted to automatically; empty when the
            // client has no such accounts.
            var result = new Dictionary<long, long>();

            // The query joins each account's data rows valid on or before the cutoff date and
            // orders them newest first, so the first row read per account is the one in force on
            // that date.
            string sql = "SELECT k.id, skd.kontoautoumbid FROM konto AS k " +
                " INNER JOIN kontodaten AS kd ON kd.geloescht = FALSE AND kd.kontoid = k.id " +
                        "AND kd.gueltigab <= " + VallaliaDbUtils.DateToSQL(stichtag, Connection.ServerType) +
                    " INNER JOIN sachkontodaten AS skd ON skd.geloescht = FALSE AND skd.id = kd.id " +
                " WHERE k.geloescht = FALSE AND k.mandantid = " + mandantId +
                    " AND skd.kontoautoumbid IS NOT null AND skd.kontoautoumbid > 0 " +
                " ORDER BY kd.gueltigab DESC, k.id";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                // An account whose newest valid data row has no reposting target does not appear
                // at all, because the SQL already filters out null and zero targets; an older row
                // with a target can then win instead.
                while (reader.Read())
                {
                    long kontoId = VallaliaSQLValues.GetLong(reader, 0);
                    // Only the first row per account is kept; because of the descending validity
                    // order this is the most recent setting, and older rows for the same account
                    // are ignored. Account id 0 or below is skipped.
                    if (!result.ContainsKey(kontoId) && kontoId > 0L)
                        result.Add(kontoId, VallaliaSQLValues.GetLong(reader, 1));
                }
            }

            return result;
        }

        /// <summary>
        ///     Speichert eine Zuordnung eines eventuell schon gespeicherten
        ///     UMsBU-Dokuments od. eines vorhandenen Dokuments zu einer UMsBU-Buchung.
        /// </summary>
        /// <param name="umb">Eine UMs/BU-Buchung.</param>
        /// <param name="dok">Ein Dokument.</param>
        public void SaveBuchungBilanzDokument(BuchungBilanz umb, DokBase dok)
        {
            if (umb == null)
                throw new ArgumentNullException(nameof(umb));
            if (dok == null)
                throw new ArgumentNullException(nameof(dok));

            // An id of 0 means the booking has not been stored yet; the link row needs a stored id
            // on both sides.
            if (umb.Id == 0L)
                throw new ArgumentException("Die Buchung wurde noch nicht in der Datenbank gespeichert.", nameof(umb));
            if (dok.Id == 0L)
                throw new ArgumentException("Das Dokument wurde noch nicht in der Datenbank gespeichert.", nameof(dok));

            BuchungBilanzDokument bbDok = new BuchungBilanzDokument();
            bbDok.Buchung = umb;
            bbDok.Dok = dok;

            GetManager<BuchungBilanzDokumentManager>().InsertNew(bbDok);
        }

        /// <summary>
        ///     Speichert eine Zuordnung eines eventuell schon gespeicherten
        ///     UMsBU-Dokuments od. eines vorhandenen Dokuments zu einer UMsBU-Buchung.
        /// </summary>
        /// <param name="umb">Eine UMs/BU-Buchung.</param>
        /// <param name="dokId">Die Id eines Dokuments.</param>
        public void SaveBuchungBilanzDokument(BuchungBilanz umb, long dokId)
        {
            if (umb == null)
                throw new ArgumentNullException(nameof(umb));

            if (umb.Id == 0L)
                throw new ArgumentException("Die Buchung wurde noch nicht in der Datenbank gespeichert.", nameof(umb));
            // Only 0 is rejected here; a negative document id is not checked.
            if (dokId == 0L)
                throw new ArgumentException("Das Dokument wurde noch nicht in der Datenbank gespeichert.", nameof(dokId));

            BuchungBilanzDokument bbDok = new BuchungBilanzDokument();
            bbDok.Buchung = umb;
            bbDok.DokId = dokId;

            GetManager<BuchungBilanzDokumentManager>().InsertNew(bbDok);
        }

        /// <summary>
        ///     Speichert das angegebene Dokument in der Datenbank und ordnet aus diesem Grund
        ///     der Buchung eine neue Zuordnung zu einem Dokument zu.
        /// </summary>
        /// <param name="umb">Eine Buchung.</param>
        /// <param name="file">Die Datei eines neu anzulegen Dokuments.</param>
        /// <param name="herkunft">Herkunft des Dokuments.</param>
        public void SaveBuchungBilanzDokument(BuchungBilanz umb, string file, DokumentHerkunft herkunft)
        {
            if (umb == null)
                throw new ArgumentNullException(nameof(umb));

            if (umb.Id == 0L)
                throw new ArgumentException("Die Buchung wurde noch nicht in der Datenbank gespeichert.", nameof(umb));

            if (!File.Exists(file))
                throw new FileNotFoundException("Die angegebene Datei wurde nicht gefunden.", file);

            // The document creation and the link are written in one transaction so a failure while
            // linking leaves no orphan document behind.
            using (var tx = StartTransaction())
            {
                var docManager = GetManager<DokumentManager>();
                Dokument dok;

                // The file must still exist and be readable when opened here; the existence check
                // above does not prevent it from disappearing in between.
                using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    // The document is filed under the booking's client and fiscal year; the file
                    // name without extension is passed as well, and the file's last write time is
                    // used as its date.
                    dok = docManager.CreateDokument(
                        fs,
                        Path.GetFileName(file),
                        Guid.Empty,
                        File.GetLastWriteTime(file),
                        herkunft,
                        0L,
                        umb.MandantId,
                        umb.WirtschaftsjahrId,
                        0L,
                        Path.GetFileNameWithoutExtension(file),
                        false,
                        null, null);

                    fs.Close();
                }

                // Dokument einer verknüpfen
                SaveBuchungBilanzDokument(umb, dok);

                // StartTransaction may return null, presumably when a transaction is already open;
                // then the outer transaction decides on the commit.
                if (tx != null)
                    tx.Commit();
            }
        }

        /// <summary>
        ///     Löscht ein BuchungBilanzDokument anhand der angegebenen Ids.
        /// </summary>
        /// <param name="buchungBilanzId">Id einer Buchung.</param>
        /// <param name="dokBaseId">Id eines Dokuments.</param>
        /// <param name="deleteComment">Ein eventueller Kommentar.</param>
        public void RemoveBuchungBilanzDokument(long buchungBilanzId, long dokBaseId, string deleteComment)
        {
            if (buchungBilanzId <= 0L)
                throw new ArgumentException("Ungültige Buchungs-Id angegeben.", nameof(buchungBilanzId));

            if (dokBaseId <= 0L)
                throw new ArgumentException("Ungültige Dokument-Id angegeben.", nameof(dokBaseId));

            string sql;
            BuchungBilanzDokument bbDok = null;

            sql = "SELECT " + BuchungBilanzDokumentManager.StandardFieldList + " FROM " +
                BuchungBilanzDokumentManager.StandardFromList +
                " WHERE geloescht = FALSE AND buchungid = " + buchungBilanzId + " AND dokid = " + dokBaseId;

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                // Only the first matching link is read; if there are several undeleted links for
                // the same booking and document, only that one is marked deleted.
                if (reader.Read())
                {
                    bbDok = new BuchungBilanzDokument();
                    BuchungBilanzDokumentManager.LoadFromReader(reader, bbDok, 0);
                }
            }

            // When no undeleted link exists the call does nothing and raises no error.
            if (bbDok != null)
            {
                // The link is soft-deleted by flag and update, not removed from the table, so the
                // delete comment is kept with the row.
                bbDok.Geloescht = true;
                // A null comment is stored as an empty string.
                bbDok.DeleteComment = deleteComment ?? string.Empty;
                GetManager<BuchungBilanzDokumentManager>().UpdateExisting(bbDok);
            }
        }

        /// <summary>
        ///     Lädt die Dokumente einer Buchung inklusiver Dateien.
        /// </summary>
        /// <param name="buchungBilanzId">Die Id der UMsBU-Buchung.</param>
        public Dictionary<long, Dokument> LoadDokumente(long buchungBilanzId)
        {
            if (buchungBilanzId <= 0L)
                throw new ArgumentException("Ungültige Buchungs-Id übergeben.", nameof(buchungBilanzId));

            var result = new Dictionary<long, Dokument>();
            List<Dokument> docs;

            // Only the requested booking is looked up; a booking without documents returns an
            // empty dictionary.
            if (LoadDokumente(new[] { buchungBilanzId }).TryGetValue(buchungBilanzId, out docs))
            {
                foreach (var doc in docs)
                {
                    // A document linked more than once to the booking appears once, keyed by its
                    // id.
                    if (!result.ContainsKey(doc.Id))
                        result.Add(doc.Id, doc);
                }
            }

            return result;
        }

        /// <summary>
        ///     Lädt die Dokumente der angegebenen Buchungen.
        /// </summary>
        /// <param name="buchungBilanzIds">Eine Liste von Buchungs-Ids.</param>
        public Dictionary<long, List<Dokument>> LoadDokumente(IEnumerable<long> buchungBilanzIds)
        {
            if (buchungBilanzIds == null)
                throw new ArgumentNullException(nameof(buchungBilanzIds));

            var result = new Dictionary<long, List<Dokument>>();
            // An empty id list returns an empty dictionary without touching the database.
            if (!buchungBilanzIds.Any())
                return result;

            string sql = "SELECT bbd.buchungid, " + DokBaseManager.StandardFieldList +
                " FROM " + BuchungBilanzDokumentManager.StandardFromList + " AS bbd " +
                    " JOIN " + DokBaseManager.StandardFromList + " ON (bbd.dokid = " +
                        DokBaseManager.StandardFromList + ".id) " +
                " WHERE bbd.geloescht = FALSE AND bbd.buchungid = ANY(@buchungids) " +
                " ORDER BY " + DokBaseManager.StandardFromList + ".dateiname";

            // The ids go in as one array parameter compared with ANY, so there is no block
            // splitting here as in LoadDokumentIds. Duplicates are removed before binding.
            using (var cmd = CreateCommand(sql))
            {
                // Parameter für die Liste usw. hinzufügen
                cmd.AddArrayParameter(System.Data.DbType.Int64, "@buchungids", System.Data.ParameterDirection.Input)
                    .Value = buchungBilanzIds.Distinct().ToArray();
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Column 0 is the booking id; the document fields start at column 1, which
                        // is why the document is loaded from offset 1.
                        long buchungBilanzId = reader.GetInt64(0);

                        List<Dokument> buchungBilanzDokIds;
                        if (!result.TryGetValue(buchungBilanzId, out buchungBilanzDokIds))
                        {
                            buchungBilanzDokIds = new List<Dokument>();
                            result.Add(buchungBilanzId, buchungBilanzDokIds);
                        }

                        // Loading happens between BeginInit and EndInit so the document is filled
                        // as one initialisation step rather than as a series of individual
                        // property changes.
                        var dokument = new Dokument();
                        ((ISupportInitialize)dokument).BeginInit();
                        DokBaseManager.LoadFromReader(reader, dokument, 1);
                        ((ISupportInitialize)dokument).EndInit();

                        buchungBilanzDokIds.Add(dokument);
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///     Lädt die erstellten Dokument-Ids der Buchungs-Ids.
        /// </summary>
        /// <param name="buchungBilanzIds">Eine Liste von Buchungs-Ids.</param>
        public Dictionary<long, List<long>> LoadDokumentIds(IEnumerable<long> buchungBilanzIds)
        {
            if (buchungBilanzIds == null)
                throw new ArgumentNullException(nameof(buchungBilanzIds));

            // An empty id list throws here, unlike LoadDokumente, which returns an empty result
            // for an empty list.
            if (buchungBilanzIds.Count() == 0)
                throw new ArgumentException("Keine Buchung-Ids angegeben.", nameof(buchungBilanzIds));

            // Duplicate ids are removed first so each booking is queried only once across the
            // blocks.
            List<long> remainIds = buchungBilanzIds.Distinct().ToList();
            var result = new Dictionary<long, List<long>>();

            // The ids are sent in blocks of at most 1000 per query to keep the IN list bounded.
            // Example: 2500 distinct ids give three queries with 1000, 1000 and 500 ids. The
            // do/while runs at least once, which is why an empty input is rejected above.
            do
            {
                // Aufteilen in Blöcke à 1000
                int count = Math.Min(remainIds.Count, 1000);
                var workIds = remainIds.GetRange(0, count);
                remainIds.RemoveRange(0, count);

                // DISTINCT ensures a document linked twice to the same booking yields its id only
                // once per block.
                string sql = "SELECT DISTINCT buchungid, dokid FROM buchungbilanzdokument " +
                    "WHERE geloescht = FALSE AND buchungid IN ( " + VallaliaDbUtils.JoinCollection(workIds) + " )";

                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
                {
                    while (reader.Read())
                    {
                        long buchungBilanzid = VallaliaSQLValues.GetLong(reader, 0);

                        List<long> dokIds;
                        if (!result.TryGetValue(buchungBilanzid, out dokIds))
                            result.Add(buchungBilanzid, dokIds = new List<long>());

                        dokIds.Add(VallaliaSQLValues.GetLong(reader, 1));
                    }
                }
            }
            while (remainIds.Count > 0);

            return result;
        }

        /// <summary>
        ///     Gibt für einen UMS/BU-Buchungstyp (nach Art/Typ) gruppiert nach Buchungsarten (z.B. Einnahmen, Ausgaben)
        ///     Buchungscodes des Buchungsstapels zurück.
        /// </summary>
        /// <param name="mandantId">Die Id des Mandanten.</param>
        public Dictionary<BuchungBilanzTypen, Dictionary<Buchungscodes, List<long>>> LoadUsedBuchungscodes(long mandantId)
        {
            var result = new Dictionary<BuchungBilanzTypen, Dictionary<Buchungscodes, List<long>>>();

            // SQL-SELECT zusammenbauen
            string sql = "SELECT DISTINCT typ, buchungscode, wirtschaftsjahrid FROM buchungbilanzbase " +
                "WHERE geloescht = FALSE AND mandantid = " + mandantId +
                " AND buchungscode IS NOT NULL AND buchungscode <> 0";

            // Ausführen
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                while (reader.Read())
                {
                    // The result is grouped by booking type, then booking code, and lists the
                    // fiscal year ids in which that code occurs; DISTINCT in the query keeps each
                    // year once per type and code.
                    var buchungsarten = (BuchungBilanzTypen)VallaliaSQLValues.GetInt(reader, 0);

                    Dictionary<Buchungscodes, List<long>> buchungscodeDic;
                    if (!result.TryGetValue(buchungsarten, out buchungscodeDic))
                    {
                        buchungscodeDic = new Dictionary<Buchungscodes, List<long>>();
                        result.Add(buchungsarten, buchungscodeDic);
                    }

                    var buchungscode = (Buchungscodes)VallaliaSQLValues.GetInt(reader, 1);

                    List<long> wirtschaftsjahre;
                    if (!buchungscodeDic.TryGetValue(buchungscode, out wirtschaftsjahre))
                    {
                        wirtschaftsjahre = new List<long>();
                        buchungscodeDic.Add(buchungscode, wirtschaftsjahre);
                    }

                    wirtschaftsjahre.Add(VallaliaSQLValues.GetLong(reader, 2));
                }
            }

            return result;
        }

        /// <summary>
        ///     Liest die Buchungscodes und das Datum der letztens Änderung für diese aus der Datenbank.
        /// </summary>
        /// <param name="mandantId">Die Id des Mandanten.</param>
        /// <param name="wirtschaftsjahrId">Die Id des WJ, für welches das geändert wurde.</param>
        /// <param name="typ">Der Buchungsstapel-Typ.</param>
        /// <param name="buchungsarten">Ein optionaler Filter auf Buchungsarten.</param>
        /// <param name="inklusivGeloeschter">Optional; Schalter, ob gelöschte Datensätze auch 
        ///     in die Ermittlung einbezogen werden.</param>
        public Dictionary<Buchungscodes, DateTime> LoadUsedBuchungscodesChangedDates(long mandantId,
            long wirtschaftsjahrId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten,
            bool inklusivGeloeschter)
        {
            var result = new Dictionary<Buchungscodes, DateTime>();
            var typeIds = new List<int>();

            // typen anlegen
            foreach (var item in buchungsarten ?? new BuchungswertKennzeichen[] { })
            {
                if (!typeIds.Contains((int)item))
                    typeIds.Add((int)item);
            }

            // SQL-SELECT zusammenbauen
            string sql = "SELECT buchungscode, " +
                    "(CASE WHEN MAX(geaendertam) > MAX(erstelltam) THEN MAX(geaendertam) ELSE MAX(erstelltam) END) AS date " +
                    " FROM buchungbilanzbase " +
                    $" WHERE mandantId = {mandantId} AND wirtschaftsjahrId = {wirtschaftsjahrId} AND typ = {(int)typ}" +
                        (!inklusivGeloeschter ? " AND geloescht = FALSE " : string.Empty) +
                        (typeIds.Count > 0 ? " AND betragtyp IN(" + VallaliaDbUtils.JoinCollection(typeIds) + ") " : string.Empty) +
                " GROUP BY buchungscode ";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                while (reader.Read())
                {
                    // GROUP BY buchungscode yields one row per code, but a null code and code 0
                    // read as the same key; then the later date is kept.
                    var buchungscode = (Buchungscodes)VallaliaSQLValues.GetInt(reader, 0);
                    DateTime date = VallaliaSQLValues.GetDateTime(reader, 1);
                    DateTime existing;
                    if (!result.TryGetValue(buchungscode, out existing) || date > existing)
                        result[buchungscode] = date;
                }
            }

            return result;
        }

        /// <summary>
        ///     Liest Buchungscodes, Buchungstypen und deren letzte Änderung aus der Datenbank.
        /// </summary>
        /// <param name="mandantId">Die Id des Mandanten.</param>
        /// <param name="wirtschaftsjahrIds">Ein optionaler Filter auf Wirtschaftsjahr-Ids.</param>
        /// <returns>Sortiertes Dictionary: Key:Datum=BC[Key:BCTyp=BCZusatz]</returns>
        /// <remarks>
        ///     KEIN Filter auf Einnahmenkasse und Ausgabenkassa-Buchungen
        /// </remarks>
        public SortedDictionary<DateTime, Dictionary<BuchungBilanzTypen, Dictionary<Buchungscodes, string>>> LoadUsedBuchungscodesChangedDates(
            long mandantId, IEnumerable<long> wirtschaftsjahrIds)
        {
            // Keys are dates in ascending order from the SortedDictionary, even though the query
            // sorts descending; the SQL ordering has no effect on the result order.
            var result = new SortedDictionary<DateTime, Dictionary<BuchungBilanzTypen, Dictionary<Buchungscodes, string>>>();

            string sql = "SELECT " +
                    " (CASE WHEN MAX(geaendertam) > MAX(erstelltam) THEN MAX(geaendertam) ELSE MAX(erstelltam) END) AS date, " +
                    " typ, buchungscode, buchungscodezusatz " +
                " FROM buchungbilanzbase WHERE geloescht = FALSE AND mandantid = " + mandantId;

            // Null means all fiscal years; an empty list also applies no year filter, because the
            // filter string stays empty.
            if (wirtschaftsjahrIds != null)
            {
                string wjFilter = string.Empty;

                foreach (long wj in wirtschaftsjahrIds)
                    wjFilter = $"{wjFilter.AppendText(",")}{wj}";

                if (!string.IsNullOrEmpty(wjFilter))
                    sql += " AND wirtschaftsjahrid IN(" + wjFilter + ")";
            }

            // Grouping includes the code supplement, so the same type and code can return several
            // rows with different supplements and dates.
            sql += " GROUP BY typ, buchungscode, buchungscodezusatz ORDER BY 1 DESC";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql))
            {
                while (reader.Read())
                {
                    DateTime date = VallaliaSQLValues.GetDateTime(reader, 0);
                    var buchungsarten = (BuchungBilanzTypen)VallaliaSQLValues.GetInt(reader, 1);
                    var buchungscode = (Buchungscodes)VallaliaSQLValues.GetInt(reader, 2);
                    string zusatz = VallaliaSQLValues.GetString(reader, 3);

                    Dictionary<BuchungBilanzTypen, Dictionary<Buchungscodes, string>> dateDic;
                    if (!result.TryGetValue(date, out dateDic))
                    {
                        dateDic = new Dictionary<BuchungBilanzTypen, Dictionary<Buchungscodes, string>>();
                        result.Add(date, dateDic);
                    }

                    Dictionary<Buchungscodes, string> typDic;
                    if (!dateDic.TryGetValue(buchungsarten, out typDic))
                    {
                        typDic = new Dictionary<Buchungscodes, string>();
                        dateDic.Add(buchungsarten, typDic);
                    }

                    // If a type and code occur twice on the same date with different supplements,
                    // only the first supplement read is kept.
                    if (!typDic.ContainsKey(buchungscode))
                        typDic.Add(buchungscode, zusatz);
                }
            }

            return result;
        }

        /// <summary>
        ///     Ermittelt die bebuchten Sachkonten der angegebenen Mandanten- und Wirtschaftsjahr-Kombination.
        /// </summary>
        /// <param name="mandantId">Die Id des Mandanten.</param>
        /// <param name="wirtschaftsjahrId">Die Id des Wirtschaftsjahres.</param>
        public List<long> LoadBebuchteKonten(long mandantId, long wirtschaftsjahrId)
        {
            // Passes straight through to the base class implementation.
            return base.LoadBebuchteKonten(mandantId, wirtschaftsjahrId);
        }

        
        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für
        ///     Beginn und Ende des für das angegebene Jahr gültigen Wirtschaftsjahres.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="wirtschaftsjahrId">Die Id des Wirtschaftsjahres.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     5.12.2017<br />
        ///     Das ist seit etwa 6 Jahren so - und angeblich irgendwann einmal entsprechend entschieden. Ob es logisch oder semantisch
        ///     korrekt ist, muss man vielleicht nochmal überdenken!<br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(
            IEnumerable<long> kontenIds,
            long mandantId,
            long wirtschaftsjahrId,
            BuchungBilanzTypen typ)
        {
            // Shorthand without account type filter, without function filter and without
            // cancellation.
            return LoadKontenwerte(kontenIds, mandantId, wirtschaftsjahrId, typ, null, new Kontenfunktionen[] { }, 
                CancellationToken.None);
        }

        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für diejenigen Wirtschaftsjahre
        ///     welche in den Bereich der angegebenen Daten fallen.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="wirtschaftsjahrId">Die Id des Wirtschaftsjahres.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <param name="kontenTyp">Nach Konto-Typ filtern</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(
            IEnumerable<long> kontenIds,
            long mandantId,
            long wirtschaftsjahrId,
            BuchungBilanzTypen typ,
            KontenTypen? kontenTyp)
        {
            return LoadKontenwerte(kontenIds, mandantId, wirtschaftsjahrId, typ, kontenTyp, 
                new Kontenfunktionen[] { }, CancellationToken.None);
        }

        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für diejenigen Wirtschaftsjahre
        ///     welche in den Bereich der angegebenen Daten fallen.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="wirtschaftsjahrId">Die Id des Wirtschaftsjahres.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <param name="kontenTyp">Nach Konto-Typ filtern</param>
        /// <param name="funktionen">Nach Konten-Funktion filtern</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(IEnumerable<long> kontenIds, long mandantId,
            long wirtschaftsjahrId, BuchungBilanzTypen typ, KontenTypen? kontenTyp, IEnumerable<Kontenfunktionen> funktionen)
        {
            return LoadKontenwerte(kontenIds, mandantId, wirtschaftsjahrId, typ, kontenTyp, funktionen, 
                CancellationToken.None);
        }

        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für diejenigen Wirtschaftsjahre
        ///     welche in den Bereich der angegebenen Daten fallen.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="wirtschaftsjahrId">Die Id des Wirtschaftsjahres.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <param name="kontenTyp">Nach Konto-Typ filtern</param>
        /// <param name="funktionen">Nach Konten-Funktion filtern</param>
        /// <param name="cancellationToken">CancellationToken-Objekt für Cancel</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(IEnumerable<long> kontenIds, long mandantId,
            long wirtschaftsjahrId, BuchungBilanzTypen typ, KontenTypen? kontenTyp, IEnumerable<Kontenfunktionen> funktionen,
            CancellationToken cancellationToken)
        {
            if (kontenIds == null)
                throw new ArgumentNullException(nameof(kontenIds));
            if (mandantId <= 0)
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
            if (wirtschaftsjahrId <= 0)
                throw new ArgumentException("Ungültige Wirtschaftsjahr-Id angegeben.", nameof(wirtschaftsjahrId));

            // A single fiscal year is passed as a list with MinValue for both dates, which the
            // range overload rejects; the dates here only mean that no date range was given.
            return this.LoadKontenwerte(kontenIds, mandantId, new long[] { wirtschaftsjahrId }, DateTime.MinValue, 
                DateTime.MinValue, typ, false, kontenTyp, funktionen, cancellationToken);
        }

        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für diejenigen Wirtschaftsjahre
        ///     welche in den Bereich der angegebenen Daten fallen.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="wirtschaftsjahrId">Die Id des Wirtschaftsjahres.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <param name="onlyTypBuchung">Schalter, ob nur Buchungsdatensätze mit dem entsprechendne Typ beachtet werden sollen.</param>
        /// <param name="kontenTyp">Nach Konto-Typ filtern</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(
            IEnumerable<long> kontenIds,
            long mandantId,
            long wirtschaftsjahrId,
            BuchungBilanzTypen typ,
            bool onlyTypBuchung,
            KontenTypen? kontenTyp)
        {
            if (kontenIds == null)
                throw new ArgumentNullException(nameof(kontenIds));
            if (mandantId <= 0)
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
            if (wirtschaftsjahrId <= 0)
                throw new ArgumentException("Ungültige Wirtschaftsjahr-Id angegeben.", nameof(wirtschaftsjahrId));

            // Same as the other single-year overloads, but passes onlyTypBuchung through instead
            // of always false.
            return this.LoadKontenwerte(kontenIds, mandantId, new long[] { wirtschaftsjahrId }, DateTime.MinValue,
                DateTime.MinValue, typ, onlyTypBuchung, kontenTyp, new Kontenfunktionen[] { }, CancellationToken.None);
        }

        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für diejenigen Wirtschaftsjahre
        ///     welche in den Bereich der angegebenen Daten fallen.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="beginn">Das Beginndatum.</param>
        /// <param name="ende">Das Endedatum.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(
            IEnumerable<long> kontenIds,
            long mandantId,
            DateTime beginn,
            DateTime ende,
            BuchungBilanzTypen typ)
        {
            // Date-range shorthand without type or function filter and without cancellation.
            return LoadKontenwerte(kontenIds, mandantId, beginn, ende, typ, null, new Kontenfunktionen[] { }, 
                CancellationToken.None);
        }

        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für diejenigen Wirtschaftsjahre
        ///     welche in den Bereich der angegebenen Daten fallen.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="beginn">Das Beginndatum.</param>
        /// <param name="ende">Das Endedatum.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <param name="cancellationToken">CancellationToken-Objekt für Cancel</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(
            IEnumerable<long> kontenIds,
            long mandantId,
            DateTime beginn,
            DateTime ende,
            BuchungBilanzTypen typ,
            CancellationToken cancellationToken)
        {
            return LoadKontenwerte(kontenIds, mandantId, beginn, ende, typ, null, new Kontenfunktionen[] { }, cancellationToken);
        }

        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für diejenigen Wirtschaftsjahre
        ///     welche in den Bereich der angegebenen Daten fallen.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="beginn">Das Beginndatum.</param>
        /// <param name="ende">Das Endedatum.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <param name="kontenTyp">Nach Konto-Typ filtern</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(
            IEnumerable<long> kontenIds,
            long mandantId,
            DateTime beginn,
            DateTime ende,
            BuchungBilanzTypen typ,
            KontenTypen? kontenTyp)
        {
            return LoadKontenwerte(kontenIds, mandantId, beginn, ende, typ, kontenTyp, 
                new Kontenfunktionen[] { }, CancellationToken.None);
        }

        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für diejenigen Wirtschaftsjahre
        ///     welche in den Bereich der angegebenen Daten fallen.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="beginn">Das Beginndatum.</param>
        /// <param name="ende">Das Endedatum.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <param name="kontenTyp">Nach Konto-Typ filtern</param>
        /// <param name="funktionen">Nach Konten-Funktion filtern</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(
            IEnumerable<long> kontenIds,
            long mandantId,
            DateTime beginn,
            DateTime ende,
            BuchungBilanzTypen typ,
            KontenTypen? kontenTyp,
            IEnumerable<Kontenfunktionen> funktionen)
        {
            return LoadKontenwerte(kontenIds, mandantId, beginn, ende, typ, kontenTyp, funktionen, 
                CancellationToken.None);
        }

        /// <summary>
        ///     Ermittelt die Kontenwerte der angegebenen Konten und des Buchungstypen für diejenigen Wirtschaftsjahre
        ///     welche in den Bereich der angegebenen Daten fallen.
        /// </summary>
        /// <param name="kontenIds">Eine Aufstellung bebuchter Konten-Ids.</param>
        /// <param name="mandantId">Die Mandanten-Id.</param>
        /// <param name="beginn">Das Beginndatum.</param>
        /// <param name="ende">Das Endedatum.</param>
        /// <param name="typ">Der entsprechende Buchungskreis.</param>
        /// <param name="kontenTyp">Nach Konto-Typ filtern</param>
        /// <param name="funktionen">Nach Konten-Funktion filtern</param>
        /// <param name="cancellationToken">CancellationToken-Objekt für Cancel</param>
        /// <remarks>
        ///     Achtung: Bei Dauerbuchungen wird der gesamte Wert als 'Abschreibung (aktueller Wert ausgebucht)' betracht!<br />
        ///     Beim Erstellen des Abschlusses war dies anscheinend auch so vorgesehen, siehe Code in Vortragsausgleich RWZ_ABSCHLUSS! <br />
        ///     17.10.2019
        ///     Legt den vorausgefüllten origSoll/origHaben-Wert fest.
        /// </remarks>
        public Dictionary<long, BuchungBilanzKontenwert> LoadKontenwerte(
            IEnumerable<long> kontenIds,
            long mandantId,
            DateTime beginn,
            DateTime ende,
            BuchungBilanzTypen typ,
            KontenTypen? kontenTyp,
            IEnumerable<Kontenfunktionen> funktionen,
            CancellationToken cancellationToken)
        {
            if (kontenIds == null)
                throw new ArgumentNullException(nameof(kontenIds));
            if (mandantId <= 0)
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
            // MinValue counts as no date given, so both dates are required and the end may not lie
            // before the beginning; equal dates are allowed.
            if (beginn == DateTime.MinValue)
                throw new ArgumentException("Kein Beginndatum angegeben.", nameof(beginn));
            if (ende == DateTime.MinValue)
                throw new ArgumentException("Kein Endedatum angegeben.", nameof(ende));
            if (ende < beginn)
                throw new ArgumentException("Endedatum kann nicht kleiner Beginndatum sein.", nameof(ende));

            // Alle Wirtschaftsjahr-Ids im angegebenen Datumsbereich
            List<long> wjIdsImRange = GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, ende,
                cancellationToken);

            // Wenn kein Jahr im Zeitfenster liegt, kommen wir vorzeitig nach Hause
            if (wjIdsImRange.Count == 0)
                return new Dictionary<long, BuchungBilanzKontenwert>();

            // Every fiscal year overlapping the range is passed together with the original dates;
            // onlyTypBuchung is always false on this path.
            return this.LoadKontenwerte(kontenIds, mandantId, wjIdsImRange, beginn, ende, typ, false, kontenTyp, funktionen,
                cancellationToken);
        }
    }
}
