using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Datenzugriff der Rechnungswesen-Buchungen (Tabelle buchungbilanzbase); die Spaltenliste und das Einlesen einer Zeile
    /// für die von Hand geschriebenen Abfragen (StandardFieldList, LoadFromReader) gibt <see cref="ManagerBase{T}"/>.
    /// </summary>
    public partial class BuchungBilanzBaseManager : ManagerBase<BuchungBilanzBase>
    {
        public BuchungBilanzBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungBilanzBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BuchungBilanzBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// The postings' SQL marks a main posting by hauptbuchungid IS NULL (and a split by hauptbuchungsplittid), so an
        /// unset id of either is stored as NULL, not 0.
        /// </summary>
        protected override object ToDbValue(System.Reflection.PropertyInfo property, object value)
        {
            if ((property.Name == nameof(BuchungBilanzBase.HauptBuchungId) || property.Name == nameof(BuchungBilanzBase.HauptbuchungSplittId)) && (long)value == 0)
                return null;
            return base.ToDbValue(property, value);
        }

        /// <summary>Die Historie der Buchungen: ihre früheren Fassungen (siehe <see cref="Update"/>).</summary>
        public const string HistoryFromList = "history.buchungbilanzbase";

        /// <summary>Die Tabelle der Buchungen und ihre Historie (<see cref="HistoryFromList"/>).</summary>
        protected override void EnsureTables(System.Type[] entities)
        {
            base.EnsureTables(entities);
            EnsureHistoryTable(HistoryFromList);
        }

        #region Nummerierung

        /// <summary>
        /// Nummeriert die Buchungen in der Reihenfolge der Liste ab <paramref name="startNr"/> und schreibt die Nummern der
        /// gespeicherten Buchungen zurück.
        /// </summary>
        public void ReOrderBuchungen(List<BuchungBilanzBase> buchungen, int startNr)
        {
            if (buchungen == null)
                throw new System.ArgumentNullException(nameof(buchungen));
            long nummer = startNr;
            foreach (BuchungBilanzBase buchung in buchungen)
            {
                buchung.Nummer = nummer++;
                if (buchung.Id > 0)
                    WriteNummer(buchung.Id, buchung.Nummer);
            }
        }

        /// <summary>
        /// Nummeriert die nicht gelöschten Buchungen des Mandanten mit dem Typ und den Betragstypen je Wirtschaftsjahr lückenlos
        /// ab 1, in der Reihenfolge ihrer bisherigen Nummern.
        /// </summary>
        /// <returns>Die neuen Nummern nach der Id der Buchung.</returns>
        public Dictionary<long, long> ReOrderBuchungen(long mandantId, BuchungBilanzTypen typ, IEnumerable<long> wirtschaftsjahrIds, IEnumerable<BuchungswertKennzeichen> betragTypen)
        {
            var result = new Dictionary<long, long>();
            long[] wjIds = wirtschaftsjahrIds?.Distinct().ToArray() ?? new long[0];
            BuchungswertKennzeichen[] betragTypenList = betragTypen?.Distinct().ToArray() ?? new BuchungswertKennzeichen[0];
            if (wjIds.Length == 0 || betragTypenList.Length == 0)
                return result;

            var values = new List<object> { mandantId, typ };
            values.AddRange(wjIds.Cast<object>());
            values.AddRange(betragTypenList.Cast<object>());
            string sql = "SELECT id, wirtschaftsjahrid, nummer FROM " + StandardFromList
                + " WHERE geloescht = FALSE AND mandantid = @MandantId AND typ = @Typ"
                + " AND wirtschaftsjahrid IN (" + SachkontenManager.Placeholders("wj", wjIds.Length) + ")"
                + " AND betragtyp IN (" + SachkontenManager.Placeholders("bt", betragTypenList.Length) + ")"
                + " ORDER BY wirtschaftsjahrid, nummer, id";
            var rows = new List<(long Id, long WjId, long Nummer)>();
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sql, values.ToArray()))
            {
                while (reader.Read())
                    rows.Add((System.Convert.ToInt64(reader.GetValue(0)), System.Convert.ToInt64(reader.GetValue(1)),
                        reader.IsDBNull(2) ? 0L : System.Convert.ToInt64(reader.GetValue(2))));
            }
            long lastWjId = -1;
            long nummer = 0;
            foreach (var row in rows)
            {
                if (row.WjId != lastWjId)
                {
                    lastWjId = row.WjId;
                    nummer = 0;
                }
                nummer++;
                if (row.Nummer != nummer)
                    WriteNummer(row.Id, nummer);
                result.Add(row.Id, nummer);
            }
            return result;
        }

        private void WriteNummer(long id, long nummer)
        {
            VallaliaDataConnector.ExecuteNonQuery(Connection, "UPDATE " + StandardFromList + " SET nummer = @Nummer WHERE id = @Id", nummer, id);
        }

        #endregion

        /// <summary>Die Ids der Sachkonten, auf die im Wirtschaftsjahr des Mandanten gebucht wurde (Konto oder Gegenkonto).</summary>
        public List<long> LoadBebuchteKonten(long mandantId, long wirtschaftsjahrId)
        {
            return LoadBebuchteKonten(mandantId, wirtschaftsjahrId, KontenTypen.Sachkonto, BuchungSearchDates.OnlyBelegdatum);
        }

        /// <summary>
        /// Die Ids der Konten der Kontenart, auf die im Wirtschaftsjahr des Mandanten gebucht wurde (Konto oder Gegenkonto).
        /// Die Buchungen zählen nach ihrem Wirtschaftsjahr; <paramref name="buchungSearchDate"/> ändert daran nichts.
        /// </summary>
        public List<long> LoadBebuchteKonten(long mandantId, long wirtschaftsjahrId, KontenTypen kontenTyp, BuchungSearchDates buchungSearchDate,
            System.Threading.CancellationToken cancellationToken = default)
        {
            string sql = "SELECT DISTINCT k.id FROM konto k WHERE k.typ = @Typ AND k.id IN ("
                + "SELECT b.kontoid FROM " + StandardFromList + " b WHERE b.geloescht = FALSE AND b.mandantid = @MandantId AND b.wirtschaftsjahrid = @WirtschaftsjahrId"
                + " UNION SELECT b.gkontoid FROM " + StandardFromList + " b WHERE b.geloescht = FALSE AND b.mandantid = @MandantId2 AND b.wirtschaftsjahrid = @WirtschaftsjahrId2)";
            var result = new List<long>();
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sql, kontenTyp, mandantId, wirtschaftsjahrId, mandantId, wirtschaftsjahrId))
            {
                while (reader.Read())
                    result.Add(System.Convert.ToInt64(reader.GetValue(0)));
            }
            return result;
        }

        #region Zwischenspeicher

        // Die Zwischenspeicher leben so lange wie der Manager (eine Buchungsverarbeitung); geladen wird je Id einmal.
        private readonly Dictionary<long, Konto> cacheKonten = new Dictionary<long, Konto>();
        private readonly Dictionary<long, DrariRia.Wirtschaftsjahr> cacheWirtschaftsjahre = new Dictionary<long, DrariRia.Wirtschaftsjahr>();
        private readonly Dictionary<long, Dictionary<long, DrariRia.Wirtschaftsjahr>> cacheWirtschaftsjahreMandant = new Dictionary<long, Dictionary<long, DrariRia.Wirtschaftsjahr>>();
        private readonly Dictionary<long, DrariRia.Mandant> cacheMandanten = new Dictionary<long, DrariRia.Mandant>();
        private readonly Dictionary<long, Steuerschluessel> cacheSteuerschluessel = new Dictionary<long, Steuerschluessel>();

        /// <summary>
        /// Das Konto mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids. Sachkonten lädt der
        /// <see cref="SachkontenManager"/>, Personenkonten (Debitoren, Kreditoren) der <see cref="PersonenkontenManager"/>.
        /// </summary>
        public Konto CacheLoadKonto(long kontoId)
        {
            if (kontoId == 0)
                return null;
            if (!cacheKonten.TryGetValue(kontoId, out Konto konto))
            {
                Sachkonto sachkonto = GetManager<SachkontenManager>().LoadSachkonto(kontoId);
                konto = sachkonto == null || sachkonto.Typ == KontenTypen.Sachkonto ? sachkonto : (Konto)GetManager<PersonenkontenManager>().LoadPersonenkonto(kontoId);
                cacheKonten.Add(kontoId, konto);
            }
            return konto;
        }

        /// <summary>Das Wirtschaftsjahr mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids.</summary>
        public DrariRia.Wirtschaftsjahr CacheLoadWirtschaftsjahr(long wirtschaftsjahrId)
        {
            if (wirtschaftsjahrId == 0)
                return null;
            if (!cacheWirtschaftsjahre.TryGetValue(wirtschaftsjahrId, out DrariRia.Wirtschaftsjahr wj))
            {
                GetManager<DrariRia.WirtschaftsjahrManager>().LoadList(new[] { wirtschaftsjahrId }).TryGetValue(wirtschaftsjahrId, out wj);
                cacheWirtschaftsjahre.Add(wirtschaftsjahrId, wj);
            }
            return wj;
        }

        /// <summary>Die Wirtschaftsjahre des Mandanten nach Id (zwischengespeichert).</summary>
        public Dictionary<long, DrariRia.Wirtschaftsjahr> CacheLoadWirtschaftsjahreMandant(long mandantId)
        {
            if (!cacheWirtschaftsjahreMandant.TryGetValue(mandantId, out Dictionary<long, DrariRia.Wirtschaftsjahr> jahre))
            {
                jahre = GetManager<DrariRia.WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(mandantId, false);
                cacheWirtschaftsjahreMandant.Add(mandantId, jahre);
                foreach (var wj in jahre.Values)
                    cacheWirtschaftsjahre[wj.Id] = wj;
            }
            return jahre;
        }

        /// <summary>Der Mandant mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids.</summary>
        public DrariRia.Mandant CacheLoadMandant(long mandantId)
        {
            if (mandantId == 0)
                return null;
            if (!cacheMandanten.TryGetValue(mandantId, out DrariRia.Mandant mandant))
            {
                GetManager<DrariRia.MandantManager>().LoadList(new[] { mandantId }).TryGetValue(mandantId, out mandant);
                cacheMandanten.Add(mandantId, mandant);
            }
            return mandant;
        }

        /// <summary>Der Steuerschlüssel mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids.</summary>
        public Steuerschluessel CacheLoadSteuerschluesselById(long steuerschluesselId)
        {
            if (steuerschluesselId == 0)
                return null;
            if (!cacheSteuerschluessel.TryGetValue(steuerschluesselId, out Steuerschluessel sts))
            {
                sts = GetManager<SteuerschluesselManager>().LoadSteuerschluessel(steuerschluesselId);
                cacheSteuerschluessel.Add(steuerschluesselId, sts);
            }
            return sts;
        }

        #endregion


        /// <summary>
        /// Lädt den Mandanten der Buchung nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(BuchungBilanzBase item, bool reload)
            => GetManager<DrariRia.MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
