/*
 * Runs Afa-specific queries against buchungbilanzbase through the base manager's connection. Two
 * existence checks tell whether a Mandant has any main Soll or Haben bookings, or any Afa
 * bookings, in a Wirtschaftsjahr. Further loaders return the documents attached to bookings,
 * selected by Mandant and year or by booking ids, and the Zusatzbeträge of bookings grouped by
 * booking and type. The main bookings on asset accounts are loaded with their Konto and GKonto set
 * from a given Sachkonten list. The overloads that take a CancellationToken build their command
 * through CreateCommand, and the others call Connection.ExecuteReader directly. A static helper
 * copies a BuchungBilanzBase into a new AfaBuchungBilanzBase through reflection.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Threading;

using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Basis-Datenzugriffsklasse für eine AfaBuchungBilanzBase.
    /// </summary>
    public class AfaBuchungBilanzBaseManager : BuchungBilanzBaseManager
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AfaBuchungBilanzBaseManager"/>-Klasse.
        /// </summary>
        /// <param name="laufwerk">Das Datenlaufwerk.</param>
        public AfaBuchungBilanzBaseManager(string laufwerk) : base(laufwerk)
        {
        }

        public AfaBuchungBilanzBaseManager(ManagerPool pool) : base(pool)
        {
        }

        /// <summary>
        /// Same check as the overload below, without any cancellation.
        /// </summary>
        public bool ExistsBilanzBuchungenBase(long mandantId, long wirtschaftsjahrId)
        {
            return this.ExistsBilanzBuchungenBase(mandantId, wirtschaftsjahrId, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Counts only non-deleted main bookings (hauptbuchungid IS NULL) whose typ is Soll or
        /// Haben. Because of LIMIT 1, at most one row is read, and the result is whether that row
        /// exists.
        /// </summary>
        public bool ExistsBilanzBuchungenBase(long mandantId, long wirtschaftsjahrId, System.Threading.CancellationToken cancellationToken)
        {
            string sql = $"SELECT id FROM buchungbilanzbase " +
                         $" WHERE geloescht = FALSE AND mandantid = {mandantId} AND wirtschaftsjahrid = {wirtschaftsjahrId} AND hauptbuchungid IS NULL " +
                         $" AND typ IN({(int)Kanzlei.associationmap.BuchungBilZuordung.Soll}, {(int)Kanzlei.associationmap.BuchungBilZuordung.Haben}) " +
                         $" LIMIT 1";

            using (DbCommand command = base.CreateCommand(sql, cancellationToken))
            {
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    return dataReader.Read();
                }
            }
        }

        /// <summary>
        /// Returns true as soon as the first non-deleted booking with buchungscode Afa is read for
        /// the Mandant and year. The using block disposes the reader on that early return as well.
        /// </summary>
        public bool ExistsAfaBuchungen(long mandantId, long wirtschaftsjahrId)
        {
            string sql = string.Empty;
            sql = $"SELECT id FROM buchungbilanzbase WHERE geloescht = FALSE AND mandantid = {mandantId} " +
                  $" AND wirtschaftsjahrid = {wirtschaftsjahrId} AND buchungscode=" + ((int)Buchungscodes.Afa).ToString();
            using (var dataReader = this.Connection.ExecuteReader(sql))
            {
                while (dataReader.Read())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both ids must be positive, otherwise an ArgumentException is thrown before any query
        /// runs. Only links whose document, booking and link row are all not deleted are returned.
        /// </summary>
        public AfaWgDokumentCollection LoadMandantenBuchungDokumente(long mandantId, long wirtschaftsjahrId)
        {
            if (mandantId <= 0)
            {
                throw new System.ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));
            }

            if (wirtschaftsjahrId <= 0)
            {
                throw new System.ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", nameof(wirtschaftsjahrId));
            }

            AfaWgDokumentCollection dokumente = new AfaWgDokumentCollection();
            string sql = $"SELECT {BuchungBilanzDokumentManager.StandardFieldList}, {Kanzlei.DokBaseManager.StandardFieldList} " +
                         $" FROM { BuchungBilanzDokumentManager.StandardFromList} " +
                         $" INNER JOIN dokbase ON dokbase.geloescht = FALSE AND dokbase.id = buchungbilanzdokument.dokid " +
                         $" INNER JOIN buchungbilanzbase ON buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.id = buchungbilanzdokument.buchungid " +
                         $" AND buchungbilanzbase.wirtschaftsjahrid = {wirtschaftsjahrId} AND buchungbilanzbase.mandantid = {mandantId}" +
                         $" WHERE buchungbilanzdokument.geloescht = FALSE";

            using (var dataReader = this.Connection.ExecuteReader(sql))
            {
                while (dataReader.Read())
                {
                    Kanzlei.Dokument dokument = new Kanzlei.Dokument();
                    dokument.BeginInit();
                    // The select list puts the BuchungBilanzDokument fields first, so the Dokument
                    // fields start at offset StandardFieldCount in each row.
                    Kanzlei.DokBaseManager.LoadFromReader(dataReader, dokument, BuchungBilanzDokumentManager.StandardFieldCount);
                    dokument.EndInit();

                    AfaWgDokument afaWgDokument = new AfaWgDokument();
                    afaWgDokument.Dokument = dokument;
                    // The booking id is read by column name, so each AfaWgDokument knows which
                    // booking it belongs to.
                    afaWgDokument.BuchungBilanzId = VallaliaSQLValues.GetLong(dataReader, "buchungid");

                    dokumente.Add(afaWgDokument);
                }
            }

            return dokumente;
        }

        public AfaWgDokumentCollection LoadBuchungDokumente(System.Collections.Generic.IEnumerable<long> buchungIds)
        {
            return this.LoadBuchungDokumente(buchungIds, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// The ids are copied into a list first, so the sequence is enumerated only once. An empty
        /// sequence returns null rather than an empty collection, so callers must handle null.
        /// </summary>
        public AfaWgDokumentCollection LoadBuchungDokumente(System.Collections.Generic.IEnumerable<long> buchungIds, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                var list = new List<long>(buchungIds);
                if (list.Count == 0)
                {
                    return null;
                }

                AfaWgDokumentCollection dokumente = new AfaWgDokumentCollection();
                // The booking ids are joined into the IN list, so the query only returns documents
                // of those bookings.
                string sql = $"SELECT {BuchungBilanzDokumentManager.StandardFieldList}, {Kanzlei.DokBaseManager.StandardFieldList} " +
                             $" FROM { BuchungBilanzDokumentManager.StandardFromList} " +
                             $" INNER JOIN dokbase ON dokbase.geloescht = FALSE AND dokbase.id = buchungbilanzdokument.dokid " +
                             $" INNER JOIN buchungbilanzbase ON buchungbilanzbase.geloescht = FALSE AND buchungbilanzbase.id = buchungbilanzdokument.buchungid " +
                             $" AND buchungbilanzbase.id in ({VallaliaDbUtils.JoinCollection(list)})" +
                             $" WHERE buchungbilanzdokument.geloescht = FALSE";

                using (var command = base.CreateCommand(sql, cancellationToken))
                {
                    using (var dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            Kanzlei.Dokument dokument = new Kanzlei.Dokument();
                            dokument.BeginInit();
                            Kanzlei.DokBaseManager.LoadFromReader(dataReader, dokument, BuchungBilanzDokumentManager.StandardFieldCount);
                            dokument.EndInit();

                            AfaWgDokument afaWgDokument = new AfaWgDokument();
                            afaWgDokument.Dokument = dokument;
                            afaWgDokument.BuchungBilanzId = VallaliaSQLValues.GetLong(dataReader, "buchungid");

                            dokumente.Add(afaWgDokument);
                        }
                    }
                }

                return dokumente;
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                throw new System.OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Lädt zu Buchungen hinterlegte Zusatzbeträge.
        /// </summary>
        /// <param name="buchungSearchDate">Suchzeitraum der Buchungen.</param>
        /// <param name="mandantId">Die Id des Mandanten der Buchungen.</param>
        /// <param name="wirtschaftsjahrId">Die Id des Wirtschjaftsjahr der Buchungen</param>
        /// <param name="bilanzTypen"> Filter für Bilanztypen.</param>
        /// <param name="zusatzbetragTypen">Filter für Zusatzbetrag-Typen, kann <c>null</c> sein.</param>
        public Dictionary<long, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>> LoadMandantenBuchungBilanzZusatzbetraege(BuchungSearchDates buchungSearchDate, long mandantId, long wirtschaftsjahrId,
                                                                                                                                         IEnumerable<int> bilanzTypen, IEnumerable<int> zusatzbetragTypen)
        {
            // Invalid ids are rejected before any SQL is built.
            if (mandantId <= 0)
            {
                throw new System.ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));
            }

            if (wirtschaftsjahrId <= 0)
            {
                throw new System.ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", nameof(wirtschaftsjahrId));
            }

            Dictionary<long, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>> dictZusatzbetraege = new Dictionary<long, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>>();
            // The Mandant, the period condition from SqlBuchungZeitraum and, further down, the
            // optional Bilanztyp filter are all placed in the join's ON clause, so they limit
            // which bookings a Zusatzbetrag may belong to.
            string sql = "SELECT " + BuchungBilanzZusatzBetrManager.StandardFieldList +
                         "  FROM " + BuchungBilanzZusatzBetrManager.StandardFromList +
                         "  INNER JOIN buchungbilanzbase ON buchungbilanzbase.geloescht=FALSE " +
                         " AND buchungbilanzbase.id=buchungbilanzzusatzbetr.buchungid " +
                         $" AND buchungbilanzbase.mandantid = {mandantId} AND " + BuchungBilanzBaseManager.SqlBuchungZeitraum(this.Connection.ServerType, "buchungbilanzbase", buchungSearchDate, new long[] { wirtschaftsjahrId }, SqlBuchungZeitraumParamFlags.None) + " ";

            // A null bilanzTypen list means no restriction on the booking type.
            if (bilanzTypen != null)
            {
                sql += " AND buchungbilanzbase.typ in (" + VallaliaDbUtils.JoinCollection(bilanzTypen) + ") ";
            }

            sql += " WHERE buchungbilanzzusatzbetr.geloescht = FALSE";

            // A null zusatzbetragTypen list likewise returns Zusatzbeträge of every type.
            if (zusatzbetragTypen != null)
            {
                sql += " AND buchungbilanzzusatzbetr.typ IN(" + VallaliaDbUtils.JoinCollection(zusatzbetragTypen) + ")";
            }

            using (DbDataReader dataReader = this.Connection.ExecuteReader(sql))
            {
                while (dataReader.Read())
                {
                    BuchungBilanzZusatzBetr buchungBilZusatzBetrag = new BuchungBilanzZusatzBetr();
                    BuchungBilanzZusatzBetrManager.LoadFromReader(dataReader, buchungBilZusatzBetrag, 0);
                    // The result is grouped by booking id and then by Zusatzbetrag type: rows
                    // (booking 5, type A) and (5, B) give {5: {A, B}}. A second row with the same
                    // booking and type makes Dictionary.Add throw an ArgumentException.
                    if (dictZusatzbetraege.ContainsKey(buchungBilZusatzBetrag.BuchungId))
                    {
                        dictZusatzbetraege[buchungBilZusatzBetrag.BuchungId].Add(buchungBilZusatzBetrag.Typ, buchungBilZusatzBetrag);
                    }
                    else
                    {
                        dictZusatzbetraege.Add(buchungBilZusatzBetrag.BuchungId, new Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>());
                        dictZusatzbetraege[buchungBilZusatzBetrag.BuchungId].Add(buchungBilZusatzBetrag.Typ, buchungBilZusatzBetrag);
                    }
                }
            }

            return dictZusatzbetraege;
        }

        /// <summary>
        /// Lädt die Hauptbuchungen des Mandanten im Suchzeitraum des Wirtschaftsjahres, deren Konto oder Gegenkonto ein
        /// Anlagekonto ist (Sachkonto mit der Funktion Anlagevermögen oder Anlagevermögen Körperschaft, wie der
        /// AfABuchungenConverter es erkennt). HB1 liest die Handelsbilanz-, HB2 die Steuerbilanzbuchungen (die HB2 wird
        /// gegen die Steuerbuchungen der Anlage geprüft). Konto und Gegenkonto werden aus <paramref name="sachkonten"/> gesetzt.
        /// </summary>
        public Dictionary<long, BuchungBilanzBase> LoadAnlagValidBuchungen(BuchungSearchDates buchungSearchDate, long mandantId, long wirtschaftsjahrId,
                                                                          BuchungBilanzTypen typ, Sachkonten sachkonten)
        {
            // Only Sachkonten whose Funktion is Anlagevermoegen or Anlage_Koerperschaft count as
            // asset accounts. If none match, the private overload returns an empty result without
            // querying.
            var anlagKontoIds = new List<long>();
            foreach (Sachkonto konto in sachkonten)
            {
                if (konto.Funktion == Kontenfunktionen.Anlagevermoegen || konto.Funktion == Kontenfunktionen.Anlage_Koerperschaft)
                {
                    anlagKontoIds.Add(konto.Id);
                }
            }

            return LoadAnlagValidBuchungen(buchungSearchDate, mandantId, wirtschaftsjahrId, anlagKontoIds, typ, sachkonten);
        }

        /// <summary>
        /// Wie <see cref="LoadAnlagValidBuchungen(BuchungSearchDates, long, long, BuchungBilanzTypen, Sachkonten)"/>, aber nur
        /// die Buchungen, deren Konto oder Gegenkonto das (Anlage-)Konto <paramref name="kontoId"/> ist.
        /// </summary>
        public Dictionary<long, BuchungBilanzBase> LoadAnlagValidBuchungen(BuchungSearchDates buchungSearchDate, long mandantId, long wirtschaftsjahrId,
                                                                          long kontoId, BuchungBilanzTypen typ, Sachkonten sachkonten)
        {
            return LoadAnlagValidBuchungen(buchungSearchDate, mandantId, wirtschaftsjahrId, new List<long> { kontoId }, typ, sachkonten);
        }

        private Dictionary<long, BuchungBilanzBase> LoadAnlagValidBuchungen(BuchungSearchDates buchungSearchDate, long mandantId, long wirtschaftsjahrId,
                                                                           List<long> kontoIds, BuchungBilanzTypen typ, Sachkonten sachkonten)
        {
            // An empty account list returns an empty dictionary at once, so the IN lists in the
            // SQL below are never empty.
            if (kontoIds.Count == 0)
            {
                return new Dictionary<long, BuchungBilanzBase>();
            }

            // HB1 is read as Handelsbilanz and HB2 as Steuerbilanz, and any other type is used
            // unchanged.
            BuchungBilanzTypen bilanzTyp = typ == BuchungBilanzTypen.HB1 ? BuchungBilanzTypen.Handelsbilanz
                                         : typ == BuchungBilanzTypen.HB2 ? BuchungBilanzTypen.Steuerbilanz : typ;
            // The values follow the order of the placeholders in the condition: @MandantId, @Typ,
            // then @K0…@Kn-1, then @G0…@Gn-1. With account ids [10, 20], for example, values are
            // [mandantId, typ, 10, 20, 10, 20], because each id is bound once for kontoid and once
            // for gkontoid.
            var values = new List<object> { mandantId, (int)bilanzTyp };
            var kontoNamen = new List<string>();
            var gKontoNamen = new List<string>();
            for (int i = 0; i < kontoIds.Count; i++)
            {
                kontoNamen.Add("@K" + i);
                values.Add(kontoIds[i]);
            }
            for (int i = 0; i < kontoIds.Count; i++)
            {
                gKontoNamen.Add("@G" + i);
                values.Add(kontoIds[i]);
            }

            // A booking matches when either its Konto or its Gegenkonto is one of the given
            // accounts. Only main bookings (hauptbuchungid IS NULL) within the search period of
            // the Wirtschaftsjahr are included.
            string condition = "buchungbilanzbase.mandantid = @MandantId AND buchungbilanzbase.typ = @Typ AND buchungbilanzbase.hauptbuchungid IS NULL" +
                               " AND " + SqlBuchungZeitraum(this.Connection.ServerType, "buchungbilanzbase", buchungSearchDate, new long[] { wirtschaftsjahrId }, SqlBuchungZeitraumParamFlags.None) +
                               " AND (buchungbilanzbase.kontoid IN (" + string.Join(", ", kontoNamen) + ") OR buchungbilanzbase.gkontoid IN (" + string.Join(", ", gKontoNamen) + "))";
            Dictionary<long, BuchungBilanzBase> buchungen = LoadWhere(condition, values.ToArray());
            // If the Sachkonten list holds an id twice, the later account replaces the earlier one
            // in this lookup.
            var konten = new Dictionary<long, Sachkonto>();
            foreach (Sachkonto konto in sachkonten)
            {
                konten[konto.Id] = konto;
            }
            foreach (BuchungBilanzBase buchung in buchungen.Values)
            {
                // Konto and GKonto are only set when the id is found in the given Sachkonten.
                // Otherwise those properties keep whatever LoadWhere left in them.
                if (konten.TryGetValue(buchung.KontoId, out Sachkonto konto))
                {
                    buchung.Konto = konto;
                }
                if (konten.TryGetValue(buchung.GKontoId, out Sachkonto gKonto))
                {
                    buchung.GKonto = gKonto;
                }
            }

            return buchungen;
        }

        /// <summary>
        /// Konvertiert die Art der Buchungsklasse.
        /// </summary>
        public static AfaBuchungBilanzBase ConvertToAfaBuchungBilanzBase(BuchungBilanzBase buchung)
        {
            // A null booking gives null, so callers can pass through a missing booking unchanged.
            if (buchung == null)
            {
                return null;
            }

            // Only public instance properties declared on BuchungBilanzBase or its bases are
            // taken. Those without both a getter and a setter are skipped.
            PropertyInfo[] properties = typeof(BuchungBilanzBase).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            AfaBuchungBilanzBase afabuchung = new AfaBuchungBilanzBase();

            foreach (PropertyInfo pro in properties)
            {
                if (!(pro.CanRead && pro.CanWrite))
                {
                    continue;
                }

                // Properties whose type can hold a BaseObject are not copied. By IsAssignableFrom
                // this covers BaseObject itself, its base types and the interfaces it implements.
                if (pro.PropertyType.IsAssignableFrom(typeof(BaseObject)))
                {
                    continue;
                }
                object value = pro.GetValue(buchung, null);
                // Null values are skipped, so the new object keeps its own defaults for them.
                // Non-null values are assigned as they are, so reference-type values end up shared
                // between the source and the copy.
                if (value == null)
                {
                    continue;
                }
                pro.SetValue(afabuchung, value, null);
            }

            return afabuchung;
        }
    }
}
