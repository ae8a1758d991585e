using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Kostenstellenbuchungen (<see cref="KostenstellenBuchung"/>, Tabelle kostenstellenbuchung) und liefert
    /// die Abfrage der Kostenstellenwerte, die der BuchungBilanzManager in seine Kontenwerte einliest.
    /// Eine Kostenstellenbuchung bucht den Betrag von der Quelle (Konto, Kostenstelle, Kostenträger) auf das Ziel:
    /// das Ziel mit dem Soll/Haben der Buchung, die Quelle mit dem gedrehten.
    /// Aus den Aufrufern abgeleitet (BuchungBilanzManager, SolmerexBuchhaltungManager, EditMandantControl).
    /// </summary>
    public class KostenstellenBuchungManager : ManagerBase<KostenstellenBuchung>
    {
        /// <summary>Felder, die <see cref="GetKostenstellenwertSql"/> weglässt (sie werden 0 und nicht gruppiert).</summary>
        [Flags]
        public enum GetKostenstellenwertSqlWithoutFields
        {
            None = 0,
            /// <summary>Jahr und Monat des Buchungsdatums.</summary>
            Datum = 1,
            /// <summary>Die Buchungsart der Kostenstellenbuchung.</summary>
            BuchungsartKostenart = 2,
        }

        public KostenstellenBuchungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KostenstellenBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KostenstellenBuchungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        #region Laden und Speichern

        /// <summary>Die Buchung mit der Id; <c>null</c> ohne.</summary>
        public T LoadBuchung<T>(long id) where T : KostenstellenBuchung, new()
        {
            if (id <= 0)
                return null;
            return LoadWhere<T>(false, "id = @Id", id).Values.FirstOrDefault();
        }

        /// <summary>Die Buchungen des Mandanten im Wirtschaftsjahr, eingeschränkt nach <paramref name="parameters"/> (null: alle).</summary>
        public Dictionary<long, T> LoadBuchungen<T>(long mandantId, long wirtschaftsjahrId, KostenstellenBuchungLoadParameters parameters = null)
            where T : KostenstellenBuchung, new()
        {
            var condition = new StringBuilder("mandantid = @MandantId AND wirtschaftsjahrid = @WirtschaftsjahrId");
            var values = new List<object> { mandantId, wirtschaftsjahrId };
            void In(string spalten, string prefix, IEnumerable<long> ids)
            {
                if (ids == null)
                    return;
                long[] list = ids.Distinct().ToArray();
                if (list.Length == 0)
                    return;
                string platzhalter = SachkontenManager.Placeholders(prefix, list.Length);
                condition.Append(" AND (").Append(string.Join(" OR ", spalten.Split(',').Select(s => s + " IN (" + platzhalter + ")"))).Append(")");
                values.AddRange(list.Cast<object>());
            }
            if (parameters != null)
            {
                In("tabelleid", "tab", parameters.TabellenIds);
                In("zielsolmerexid,quellesolmerexid", "kst", parameters.KostenstellenIds);
                In("zielktrid,quellektrid", "ktr", parameters.KostentraegerIds);
                In("zielkontoid,quellekontoid", "kto", parameters.KontenIds);
            }
            return LoadWhere<T>(false, condition.ToString(), values.ToArray());
        }

        /// <summary>Speichert die Buchungen (neue legt es an).</summary>
        public void SaveBuchungen<T>(IEnumerable<T> buchungen) where T : KostenstellenBuchung
        {
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));
            Save(buchungen.Cast<KostenstellenBuchung>().ToList());
        }

        /// <summary>Markiert die gespeicherten Buchungen als gelöscht.</summary>
        public void RemoveBuchungen<T>(IEnumerable<T> buchungen) where T : KostenstellenBuchung
        {
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));
            foreach (T buchung in buchungen.Where(b => b.Id != 0).ToList())
                RemoveExisting(buchung);
        }

        /// <summary>
        /// Prüft eine Buchung vor dem Speichern: Datum, Betrag und Soll/Haben, Quell- und Zielkonto, je Seite eine
        /// Kostenstelle oder ein Kostenträger (bei einer Vortragsbuchung nur das Ziel), und Quelle und Ziel verschieden. Die Listen werden angelegt, wenn sie
        /// <c>null</c> sind; die Fehler kommen zu <paramref name="errors"/>.
        /// </summary>
        /// <returns><c>true</c> ohne Fehler.</returns>
        public bool ValidateBuchung(KostenstellenBuchung buchung, ref List<string> errors, ref List<string> warnings)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            errors = errors ?? new List<string>();
            warnings = warnings ?? new List<string>();
            int anzahl = errors.Count;
            if (buchung.Datum == DateTime.MinValue)
                errors.Add("Kein Buchungsdatum angegeben.");
            if (buchung.Betrag == decimal.Zero)
                errors.Add("Kein Betrag angegeben.");
            if (buchung.SollHaben != SollHabenKennzeichen.Soll && buchung.SollHaben != SollHabenKennzeichen.Haben)
                errors.Add("Kein Soll/Haben angegeben.");
            // Eine Vortragsbuchung trägt nur das Ziel vor (die Maske erfasst sie ohne Quelle).
            bool mitQuelle = buchung.Buchungsart != KostenstellenBuchungArt.Vortragsbuchung;
            if (mitQuelle && buchung.QuelleKontoId == 0)
                errors.Add("Kein Quellkonto angegeben.");
            if (buchung.ZielKontoId == 0)
                errors.Add("Kein Zielkonto angegeben.");
            if (mitQuelle && buchung.QuelleSolmeRexId == 0 && buchung.QuelleKTrId == 0)
                errors.Add("Keine Quell-Kostenstelle und kein Quell-Kostenträger angegeben.");
            if (buchung.ZielSolmeRexId == 0 && buchung.ZielKTrId == 0)
                errors.Add("Keine Ziel-Kostenstelle und kein Ziel-Kostenträger angegeben.");
            if (buchung.QuelleKontoId == buchung.ZielKontoId && buchung.QuelleSolmeRexId == buchung.ZielSolmeRexId
                && buchung.QuelleKTrId == buchung.ZielKTrId)
                errors.Add("Quelle und Ziel sind gleich.");
            return errors.Count == anzahl;
        }

        /// <summary>Gibt es Buchungen des Mandanten im Wirtschaftsjahr?</summary>
        public bool HasBuchungen(long mandantId, long wirtschaftsjahrId)
        {
            return LoadWhere("mandantid = @MandantId AND wirtschaftsjahrid = @WirtschaftsjahrId", mandantId, wirtschaftsjahrId).Count > 0;
        }

        /// <summary>
        /// Das kleinste und größte Datum der Buchungen des Mandanten im Wirtschaftsjahr; ohne Buchungen beide
        /// <see cref="DateTime.MinValue"/>.
        /// </summary>
        public void LoadDatumMinMax(long mandantId, long wirtschaftsjahrId, ref DateTime datumMin, ref DateTime datumMax)
        {
            var daten = LoadWhere("mandantid = @MandantId AND wirtschaftsjahrid = @WirtschaftsjahrId", mandantId, wirtschaftsjahrId)
                .Values.Select(b => b.Datum).Where(d => d > DateTime.MinValue).ToList();
            datumMin = daten.Count > 0 ? daten.Min() : DateTime.MinValue;
            datumMax = daten.Count > 0 ? daten.Max() : DateTime.MinValue;
        }

        /// <summary>
        /// Die Ids der anderen Wirtschaftsjahre des Mandanten, die Buchungen (mit den Kostenstellen, Kostenträgern und
        /// Buchungsarten; null oder leer: alle) datiert im Wirtschaftsjahr ab <paramref name="beginn"/> halten.
        /// </summary>
        public List<long> GetKostenstellenUebergreifendeWjs(long mandantId, DateTime beginn, IEnumerable<long> kostenstellenIds,
            IEnumerable<long> kostentraegerIds, IEnumerable<KostenstellenBuchungArt> buchungsarten, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            DrariRia.Wirtschaftsjahr wj = GetManager<DrariRia.WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(mandantId, false).Values
                .FirstOrDefault(w => w.Beginndatum.Date == beginn.Date);
            if (wj == null)
                return new List<long>();
            var kst = kostenstellenIds?.ToHashSet();
            var ktr = kostentraegerIds?.ToHashSet();
            var arten = buchungsarten?.ToHashSet();
            return LoadWhere("mandantid = @MandantId AND wirtschaftsjahrid <> @WirtschaftsjahrId AND datum >= @Von AND datum <= @Bis",
                    mandantId, wj.Id, wj.Beginndatum.Date, wj.Endedatum.Date).Values
                .Where(b => kst == null || kst.Count == 0 || kst.Contains(b.ZielSolmeRexId) || kst.Contains(b.QuelleSolmeRexId))
                .Where(b => ktr == null || ktr.Count == 0 || ktr.Contains(b.ZielKTrId) || ktr.Contains(b.QuelleKTrId))
                .Where(b => arten == null || arten.Count == 0 || arten.Contains(b.Buchungsart))
                .Select(b => b.WirtschaftsjahrId).Distinct().ToList();
        }

        #endregion

        #region Kostenstellenwerte

        /// <summary>
        /// Die Abfrage der Kostenstellenwerte: je Konto, Kostenstelle, Kostenträger, Soll/Haben, Buchungsart, Jahr und Monat
        /// die Summe der Beträge (Spalten kontoid, solmerexid, ktrid, wert, sollhaben, buchungsart, jahr, monat; zu lesen mit
        /// <see cref="FromReaderGetKostenstellenwertSql"/>). Die Werte stehen als angemeldete Platzhalter im Text
        /// (<see cref="SqlFragmentParameters"/>).
        /// </summary>
        public static string GetKostenstellenwertSql(ServerTypes serverType, long mandantId, IEnumerable<long> wirtschaftsjahrIds,
            IEnumerable<KeyValuePair<DateTime, DateTime>> datumsbereiche, IEnumerable<long> kontoIds, IEnumerable<KostenstellenBuchungArt> buchungsarten,
            Dictionary<long, object> kostenstellenIds, Dictionary<long, object> kostentraegerIds, GetKostenstellenwertSqlWithoutFields withoutFields)
        {
            string p = SqlFragmentParameters.NewPrefix("ksw");
            var where = new StringBuilder("b.geloescht = FALSE AND b.mandantid = ");
            where.Append(SqlFragmentParameters.Register(p + "_m", mandantId));
            long[] wjIds = wirtschaftsjahrIds?.Distinct().ToArray() ?? new long[0];
            if (wjIds.Length > 0)
                where.Append(" AND b.wirtschaftsjahrid = ANY(").Append(SqlFragmentParameters.Register(p + "_wj", wjIds)).Append(")");
            if (datumsbereiche != null)
            {
                var bereiche = new List<string>();
                foreach (var bereich in datumsbereiche)
                {
                    string n = "_d" + bereiche.Count;
                    bereiche.Add("(b.datum >= " + SqlFragmentParameters.Register(p + n + "von", bereich.Key.Date)
                        + " AND b.datum <= " + SqlFragmentParameters.Register(p + n + "bis", bereich.Value.Date) + ")");
                }
                if (bereiche.Count > 0)
                    where.Append(" AND (").Append(string.Join(" OR ", bereiche)).Append(")");
            }
            int[] arten = buchungsarten?.Select(x => (int)x).Distinct().ToArray() ?? new int[0];
            if (arten.Length > 0)
                where.Append(" AND b.buchungsart = ANY(").Append(SqlFragmentParameters.Register(p + "_ba", arten)).Append(")");

            bool ohneDatum = (withoutFields & GetKostenstellenwertSqlWithoutFields.Datum) != 0;
            string jahr = ohneDatum ? "0" : "CAST(EXTRACT(YEAR FROM b.datum) AS integer)";
            string monat = ohneDatum ? "0" : "CAST(EXTRACT(MONTH FROM b.datum) AS integer)";
            string art = (withoutFields & GetKostenstellenwertSqlWithoutFields.BuchungsartKostenart) != 0 ? "0" : "COALESCE(b.buchungsart, 0)";
            string felder = art + " AS buchungsart, " + jahr + " AS jahr, " + monat + " AS monat";
            const string gedreht = "(CASE WHEN b.sollhaben = 1 THEN 2 ELSE 1 END)";

            var sql = new StringBuilder();
            sql.Append("SELECT x.kontoid, x.solmerexid, x.ktrid, SUM(x.wert) AS wert, x.sollhaben, x.buchungsart, x.jahr, x.monat FROM (");
            // Ziel
            sql.Append("SELECT COALESCE(b.zielkontoid, 0) AS kontoid, COALESCE(b.zielsolmerexid, 0) AS solmerexid, COALESCE(b.zielktrid, 0) AS ktrid, ")
               .Append("b.betrag AS wert, b.sollhaben AS sollhaben, ").Append(felder).Append(" FROM kostenstellenbuchung b WHERE ").Append(where);
            // Quelle
            sql.Append(" UNION ALL SELECT COALESCE(b.quellekontoid, 0), COALESCE(b.quellesolmerexid, 0), COALESCE(b.quellektrid, 0), ")
               .Append("b.betrag, ").Append(gedreht).Append(", ").Append(felder).Append(" FROM kostenstellenbuchung b WHERE ").Append(where);
            sql.Append(") AS x WHERE x.kontoid > 0");
            long[] konten = kontoIds?.Distinct().ToArray() ?? new long[0];
            if (konten.Length > 0)
                sql.Append(" AND x.kontoid = ANY(").Append(SqlFragmentParameters.Register(p + "_k", konten)).Append(")");
            if (kostenstellenIds != null && kostenstellenIds.Count > 0)
                sql.Append(" AND x.solmerexid = ANY(").Append(SqlFragmentParameters.Register(p + "_kst", kostenstellenIds.Keys.ToArray())).Append(")");
            if (kostentraegerIds != null && kostentraegerIds.Count > 0)
                sql.Append(" AND x.ktrid = ANY(").Append(SqlFragmentParameters.Register(p + "_ktr", kostentraegerIds.Keys.ToArray())).Append(")");
            sql.Append(" GROUP BY x.kontoid, x.solmerexid, x.ktrid, x.sollhaben, x.buchungsart, x.jahr, x.monat");
            return sql.ToString();
        }

        /// <summary>Liest eine Zeile von <see cref="GetKostenstellenwertSql"/>.</summary>
        public static void FromReaderGetKostenstellenwertSql(DbDataReader reader, ref long kontoId, ref long solmerexId, ref long ktrId,
            ref decimal wert, ref SollHabenKennzeichen sollHaben, ref KostenstellenBuchungArt buchungsart, ref int jahr, ref int monat)
        {
            kontoId = reader.IsDBNull(0) ? 0 : Convert.ToInt64(reader.GetValue(0));
            solmerexId = reader.IsDBNull(1) ? 0 : Convert.ToInt64(reader.GetValue(1));
            ktrId = reader.IsDBNull(2) ? 0 : Convert.ToInt64(reader.GetValue(2));
            wert = reader.IsDBNull(3) ? 0m : Convert.ToDecimal(reader.GetValue(3));
            sollHaben = reader.IsDBNull(4) ? SollHabenKennzeichen.Unbekannt : (SollHabenKennzeichen)Convert.ToInt32(reader.GetValue(4));
            buchungsart = reader.IsDBNull(5) ? KostenstellenBuchungArt.Undefiniert : (KostenstellenBuchungArt)Convert.ToInt32(reader.GetValue(5));
            jahr = reader.IsDBNull(6) ? 0 : Convert.ToInt32(reader.GetValue(6));
            monat = reader.IsDBNull(7) ? 0 : Convert.ToInt32(reader.GetValue(7));
        }

        #endregion
    }
}
