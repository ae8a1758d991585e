using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// SQL-Bruchstücke, die die Aufrufer in ihre eigenen Abfragen über buchungbilanzbase einfügen (Zeitraum einer
    /// Buchung, Kontenwerte). Werte stehen nicht im Text: Datumsangaben und Wirtschaftsjahre gehen als benannte
    /// Platzhalter über <see cref="SqlFragmentParameters"/>, die Id-Listen der Kontenwerte über die out-Liste.
    /// Aus den Aufrufern abgeleitet.
    /// </summary>
    public partial class BuchungBilanzBaseManager
    {
        #region Zeitraum einer Buchung

        /// <summary>
        /// Wie <see cref="SqlBuchungZeitraum"/> die Grenzen des Zeitraums anwendet.
        /// Ohne Kennzeichen gelten beide gesetzten Grenzen (wie bei <see cref="Range"/>).
        /// </summary>
        [Flags]
        public enum SqlBuchungZeitraumParamFlags
        {
            None = 0,
            /// <summary>Nur ab Beginn (Ende offen).</summary>
            RStart = 1,
            /// <summary>Nur bis vor den Beginn des Zeitraums (der dem Berichtszeitraum vorausgehende Stichtag).</summary>
            RStop = 2,
            /// <summary>Nur bis zum Ende (Stichtag; Beginn offen).</summary>
            ZulassedStartsOnly = 4,
            /// <summary>Der Zeitraum gilt für sich, ohne Einschränkung auf die Wirtschaftsjahre.</summary>
            AbsoluterZeitraum = 8,
            /// <summary>Beginn und Ende gelten.</summary>
            Range = 16,
        }

        /// <summary>
        /// Bedingung (ohne führendes AND) für die Buchungen der Wirtschaftsjahre <paramref name="wirtschaftsjahrIds"/>,
        /// deren Datum nach <paramref name="buchungSearchDate"/> im Zeitraum liegt (die Regeln von
        /// BuchungBilanz.HasBuchungValidSearchDate): Belegdatum im Wirtschaftsjahr der Buchung, Leistungsdatum und
        /// Rechnungseingang in ihrem eigenen Wirtschaftsjahr (sonst dem der Buchung). Eine Grenze mit DateTime.MinValue
        /// gilt nicht. <paramref name="table"/> ist der Name oder Alias der Tabelle, leer ohne Vorsatz.
        /// </summary>
        public static string SqlBuchungZeitraum(ServerTypes serverType, string table, BuchungSearchDates buchungSearchDate,
            IEnumerable<long> wirtschaftsjahrIds, SqlBuchungZeitraumParamFlags flags = SqlBuchungZeitraumParamFlags.None,
            DateTime beginn = default, DateTime ende = default)
        {
            string t = string.IsNullOrEmpty(table) ? string.Empty : table + ".";
            string p = SqlFragmentParameters.NewPrefix("szr");

            string wj = null;
            long[] wjIds = wirtschaftsjahrIds?.Distinct().ToArray() ?? new long[0];
            if (wjIds.Length > 0 && (flags & SqlBuchungZeitraumParamFlags.AbsoluterZeitraum) == 0)
                wj = SqlFragmentParameters.Register(p + "_wj", wjIds);

            DateTime von = beginn, bis = ende;
            bool vorBeginn = false;
            if ((flags & SqlBuchungZeitraumParamFlags.RStart) != 0)
            {
                bis = DateTime.MinValue;
            }
            else if ((flags & SqlBuchungZeitraumParamFlags.RStop) != 0)
            {
                // bis zum Tag vor dem Beginn; ohne Beginn bis zum Ende
                vorBeginn = beginn != DateTime.MinValue;
                if (vorBeginn) bis = DateTime.MinValue;
            }
            else if ((flags & SqlBuchungZeitraumParamFlags.ZulassedStartsOnly) != 0)
            {
                von = DateTime.MinValue;
            }
            string pVon = von != DateTime.MinValue ? SqlFragmentParameters.Register(p + "_von", von) : null;
            string pBis = bis != DateTime.MinValue ? SqlFragmentParameters.Register(p + "_bis", bis) : null;

            string Bedingung(string datum, string jahr)
            {
                var teile = new List<string>();
                if (wj != null) teile.Add(jahr + " = ANY(" + wj + ")");
                if (pVon != null) teile.Add(datum + (vorBeginn ? " < " : " >= ") + pVon);
                if (pBis != null) teile.Add(datum + " <= " + pBis);
                return teile.Count == 0 ? "TRUE" : "(" + string.Join(" AND ", teile) + ")";
            }

            string beleg = Bedingung(t + "belegdatum", t + "wirtschaftsjahrid");
            string leistung = "(" + t + "typ = " + (int)BuchungBilanzTypen.Finanzbuchhaltung + " AND " + t + "leistungsdatum IS NOT NULL AND "
                + Bedingung(t + "leistungsdatum", "COALESCE(NULLIF(" + t + "leistungsdatumwirtschaftsjahrid, 0), " + t + "wirtschaftsjahrid)") + ")";
            string rechnung = "(" + t + "typ = " + (int)BuchungBilanzTypen.Finanzbuchhaltung + " AND " + t + "rechnungseingang IS NOT NULL AND "
                + Bedingung(t + "rechnungseingang", "COALESCE(NULLIF(" + t + "rechnungseingangwirtschaftsjahrid, 0), " + t + "wirtschaftsjahrid)") + ")";

            string sql;
            switch (buchungSearchDate)
            {
                case BuchungSearchDates.Default:
                    sql = "((" + t + "typ <> " + (int)BuchungBilanzTypen.Finanzbuchhaltung + " OR " + t + "leistungsdatum IS NULL) AND " + beleg + " OR " + leistung + ")";
                    break;
                case BuchungSearchDates.OnlyLeistungsdatum:
                    sql = leistung;
                    break;
                case BuchungSearchDates.OnlyRechnungseingang:
                    sql = rechnung;
                    break;
                case BuchungSearchDates.LeistungsdatumRechnungseingang:
                    sql = "(" + leistung + " OR " + rechnung + ")";
                    break;
                case BuchungSearchDates.BelegdatumLeistungsdatum:
                    sql = "(" + beleg + " OR " + leistung + ")";
                    break;
                case BuchungSearchDates.BelegdatumRechnungseingang:
                    sql = "(" + beleg + " OR " + rechnung + ")";
                    break;
                case BuchungSearchDates.BelegdatumLeistungsdatumRechnungseingang:
                    sql = "(" + beleg + " OR " + leistung + " OR " + rechnung + ")";
                    break;
                case BuchungSearchDates.UStVA:
                    // das UStVA-Datum wie BuchungBilanz.GetDatumBuchungUStVAWert; "Keine UStVA" fällt heraus
                    sql = "(" + t + "ustvapreferreddate <> " + (int)BuchungUStVAPreferredDate.NoUStVA + " AND "
                        + Bedingung(SqlUStVADatum(t), t + "wirtschaftsjahrid") + ")";
                    break;
                case BuchungSearchDates.GeanderetOderErstelltAm:
                    sql = Bedingung("GREATEST(" + t + "erstelltam, COALESCE(" + t + "geaendertam, " + t + "erstelltam))", t + "wirtschaftsjahrid");
                    break;
                case BuchungSearchDates.Anlagedatum:
                    sql = Bedingung(t + "erstelltam", t + "wirtschaftsjahrid");
                    break;
                default:
                    // Belegdatum (OnlyBelegdatum und die Stichtagssuchen)
                    sql = beleg;
                    break;
            }
            return sql;
        }

        /// <summary>Das Datum, nach dem eine Buchung in die UStVA geht (BuchungBilanz.GetDatumBuchungUStVAWert).</summary>
        private static string SqlUStVADatum(string t)
        {
            string belegOderPeriode = "(CASE WHEN " + t + "typ = " + (int)BuchungBilanzTypen.Finanzbuchhaltung + " AND " + t + "periodendatum IS NOT NULL THEN "
                + t + "periodendatum ELSE " + t + "belegdatum END)";
            return "(CASE " + t + "ustvapreferreddate"
                + " WHEN " + (int)BuchungUStVAPreferredDate.Leistungsdatum + " THEN " + t + "leistungsdatum"
                + " WHEN " + (int)BuchungUStVAPreferredDate.Rechnungseingang + " THEN " + t + "rechnungseingang"
                + " WHEN " + (int)BuchungUStVAPreferredDate.LeistungsmonatPlus1 + " THEN CAST(date_trunc('month', " + t + "leistungsdatum) + interval '2 month' - interval '1 day' AS date)"
                + " ELSE " + belegOderPeriode + " END)";
        }

        /// <summary>
        /// SELECT über die gelöschten Fibu-Buchungen (Betragstyp Normal oder Sonstiges, auch Teilbuchungen) des Mandanten im
        /// Wirtschaftsjahr, mit dem Alias bTrue; die Aufrufer hängen weitere Bedingungen an. <paramref name="referenzId"/> bleibt,
        /// wie er ist.
        /// </summary>
        protected string SqlDeletedFibuBuchungen(long mandantId, long wirtschaftsjahrId, string sqlFields, ref long? referenzId)
        {
            string p = SqlFragmentParameters.NewPrefix("dfb");
            return "SELECT " + sqlFields + " FROM buchungbilanzbase AS bTrue WHERE bTrue.geloescht = TRUE"
                + " AND bTrue.mandantid = " + SqlFragmentParameters.Register(p + "_m", mandantId)
                + " AND bTrue.wirtschaftsjahrid = " + SqlFragmentParameters.Register(p + "_wj", wirtschaftsjahrId)
                + " AND bTrue.typ = " + (int)BuchungBilanzTypen.Finanzbuchhaltung
                + " AND bTrue.betragtyp IN (" + (int)BuchungBetragTypen.Normal + ", " + (int)BuchungBetragTypen.Sonstiges + ")";
        }

        #endregion

        #region Kontenwerte

        /// <summary>
        /// Ab dieser Zahl von Konto-Ids schränkt <see cref="GetKontenwerSql"/> die Konten nicht mehr im SQL ein; der
        /// Aufrufer filtert die gelesenen Zeilen dann selbst.
        /// </summary>
        public const int GetKontenwerSqlMaxCountKontenIds = 5000;

        /// <summary>Spalten, die <see cref="GetKontenwerSql"/> nicht unterscheidet (sie kommen als 0 bzw. leer).</summary>
        [Flags]
        public enum GetKontenwerSqlWithoutFields
        {
            None = 0,
            Datum = 1,
            Buchungscode = 2,
            BuchungscodeZusatz = 4,
        }

        /// <summary>
        /// Nach welchem Datum Jahr/Monat eines Werts bestimmt werden und nach welchem die Datumsbereiche gelten:
        /// Rechnungsdatum = Belegdatum, Ereignisdatum = Leistungsdatum (sonst Belegdatum), Anlagedatum = Erfassung.
        /// </summary>
        public enum GetKontenwerSqlValueModus
        {
            RechnungsdatumValueAndDatumsbereiche = 0,
            EreignisdatumValueAndBelegdatumDatumsbereiche = 1,
            RechnungsdatumValueAndBelegdatumDatumsbereiche = 2,
            EreignisdatumValueAndDatumsbereiche = 3,
            Anlagedatum = 4,
        }

        /// <summary>
        /// Abfrage der Kontenwerte eines Mandanten: je Konto, Soll/Haben, Wertkennzeichen, Buchungscode, Buchungstyp,
        /// Zusatzbetrag, Buchungscodezusatz, Jahr, Monat, Kostenstellenkennzeichen, Kostenstelle und Kostenträger
        /// die Summe der Beträge (gelesen mit <see cref="FromReaderGetKontenwerSql(DbDataReader, out long, out decimal, out SollHabenKennzeichen, out BuchungswertKennzeichen, out Buchungscodes, out BuchungBilanzTypen, out BuchungBilZusatzBetraege, out string, out int, out int, out BuchungKzKostenstelle, out long, out long)"/>).
        /// Eine Buchung ergibt die Zeilen von BuchungBilanzSeperated: Konto (Betrag Konto), Gegenkonto (Betrag
        /// Gegenkonto, Soll/Haben gedreht) und je Zusatzbetrag dessen Konto. Teilbuchungen zählen mit ihren eigenen
        /// Konten. Die Id-Listen stehen als Array-Parameter in <paramref name="arrayParameters"/>, die der Aufrufer bindet.
        /// </summary>
        /// <param name="mitAllenTypen">true: die Buchungstypen, aus denen die Kontenwerte von <paramref name="typ"/> bestehen
        /// (<see cref="KontenwertManager.GetBuchungTypen(BuchungBilanzTypen)"/>; ein Typ ohne solche Werte, etwa Alle: alle
        /// Buchungstypen; der Leser wählt nach Typ und Wertkennzeichen), sonst nur <paramref name="typ"/>.</param>
        /// <param name="sqlWhereZusatz">weitere Bedingung über die Buchung (Alias b), leer für keine.</param>
        public static string GetKontenwerSql(ServerTypes serverType, long mandantId, IEnumerable<long> wirtschaftsjahrIds,
            IEnumerable<KeyValuePair<DateTime, DateTime>> datumsbereiche, BuchungBilanzTypen typ, IEnumerable<long> kontoIds,
            IEnumerable<Buchungscodes> buchungscodes, bool mitAllenTypen, KontenTypen? kontenTyp,
            Dictionary<long, object> kostenstellenIds, Dictionary<long, object> kostentraegerIds,
            GetKontenwerSqlWithoutFields withoutFields, string sqlWhereZusatz, IEnumerable<Kontenfunktionen> funktionen,
            GetKontenwerSqlValueModus modus, (bool IsNot, IEnumerable<long> KontenIds)? oppositeKonten,
            out List<(string Name, long[] Values)> arrayParameters)
        {
            var arrays = new List<(string Name, long[] Values)>();
            arrayParameters = arrays;
            string p = SqlFragmentParameters.NewPrefix("kws");
            string Array(string name, IEnumerable<long> values)
            {
                arrays.Add((p + name, values.Distinct().ToArray()));
                return p + name;
            }

            // Datum des Werts und Datum der Datumsbereiche
            string belegdatum = "b.belegdatum";
            string ereignisdatum = "COALESCE(b.leistungsdatum, b.belegdatum)";
            string anlagedatum = "CAST(b.erstelltam AS date)";
            string wertDatum, bereichDatum;
            switch (modus)
            {
                case GetKontenwerSqlValueModus.EreignisdatumValueAndBelegdatumDatumsbereiche: wertDatum = ereignisdatum; bereichDatum = belegdatum; break;
                case GetKontenwerSqlValueModus.RechnungsdatumValueAndBelegdatumDatumsbereiche: wertDatum = belegdatum; bereichDatum = belegdatum; break;
                case GetKontenwerSqlValueModus.EreignisdatumValueAndDatumsbereiche: wertDatum = ereignisdatum; bereichDatum = ereignisdatum; break;
                case GetKontenwerSqlValueModus.Anlagedatum: wertDatum = anlagedatum; bereichDatum = anlagedatum; break;
                default: wertDatum = belegdatum; bereichDatum = belegdatum; break;
            }

            var where = new StringBuilder("b.geloescht = FALSE AND b.mandantid = ");
            where.Append(SqlFragmentParameters.Register(p + "_m", mandantId));
            long[] wjIds = wirtschaftsjahrIds?.Distinct().ToArray() ?? new long[0];
            if (wjIds.Length > 0)
                where.Append(" AND b.wirtschaftsjahrid = ANY(").Append(Array("_wj", wjIds)).Append(")");
            if (datumsbereiche != null)
            {
                var bereiche = new List<string>();
                foreach (var bereich in datumsbereiche)
                {
                    string n = "_d" + bereiche.Count;
                    bereiche.Add("(" + bereichDatum + " >= " + SqlFragmentParameters.Register(p + n + "von", bereich.Key.Date)
                        + " AND " + bereichDatum + " <= " + SqlFragmentParameters.Register(p + n + "bis", bereich.Value.Date) + ")");
                }
                if (bereiche.Count > 0)
                    where.Append(" AND (").Append(string.Join(" OR ", bereiche)).Append(")");
            }
            if (!mitAllenTypen)
                where.Append(" AND b.typ = ").Append(SqlFragmentParameters.Register(p + "_typ", (int)typ));
            else if (KontenwertManager.GetBuchungTypen(typ) is { Length: > 0 } typen)
                where.Append(" AND b.typ = ANY(").Append(SqlFragmentParameters.Register(p + "_typen", typen.Select(x => (int)x).ToArray())).Append(")");
            int[] codes = buchungscodes?.Select(x => (int)x).Distinct().ToArray() ?? new int[0];
            if (codes.Length > 0)
                where.Append(" AND b.buchungscode = ANY(").Append(SqlFragmentParameters.Register(p + "_bc", codes)).Append(")");
            if (kostenstellenIds != null && kostenstellenIds.Count > 0)
                where.Append(" AND b.kostenstelleid = ANY(").Append(Array("_kst", kostenstellenIds.Keys)).Append(")");
            if (kostentraegerIds != null && kostentraegerIds.Count > 0)
                where.Append(" AND b.kostentraegerid = ANY(").Append(Array("_ktr", kostentraegerIds.Keys)).Append(")");
            if (oppositeKonten.HasValue && oppositeKonten.Value.KontenIds != null && oppositeKonten.Value.KontenIds.Any())
            {
                string opp = Array("_opp", oppositeKonten.Value.KontenIds);
                where.Append(oppositeKonten.Value.IsNot
                    ? " AND (COALESCE(b.kontoid, 0) <> ALL(" + opp + ") AND COALESCE(b.gkontoid, 0) <> ALL(" + opp + "))"
                    : " AND (b.kontoid = ANY(" + opp + ") OR b.gkontoid = ANY(" + opp + "))");
            }
            if (!string.IsNullOrWhiteSpace(sqlWhereZusatz))
                where.Append(" AND (").Append(sqlWhereZusatz).Append(")");

            string jahr = (withoutFields & GetKontenwerSqlWithoutFields.Datum) != 0 ? "0" : "CAST(EXTRACT(YEAR FROM " + wertDatum + ") AS integer)";
            string monat = (withoutFields & GetKontenwerSqlWithoutFields.Datum) != 0 ? "0" : "CAST(EXTRACT(MONTH FROM " + wertDatum + ") AS integer)";
            string code = (withoutFields & GetKontenwerSqlWithoutFields.Buchungscode) != 0 ? "0" : "COALESCE(b.buchungscode, 0)";
            string codeZusatz = (withoutFields & GetKontenwerSqlWithoutFields.BuchungscodeZusatz) != 0 ? "''" : "COALESCE(b.buchungscodezusatz, '')";
            string Felder(string zusatzTyp) => "b.betragtyp AS betragtyp, " + code + " AS buchungscode, b.typ AS typ, " + zusatzTyp + " AS zusatzbetrag, "
                + codeZusatz + " AS buchungscodezusatz, " + jahr + " AS jahr, " + monat + " AS monat, COALESCE(b.kzkostenstelle, 0) AS kzkostenstelle, "
                + "COALESCE(b.kostenstelleid, 0) AS kostenstelleid, COALESCE(b.kostentraegerid, 0) AS kostentraegerid";
            string ohneTeilbetraege = "COALESCE(b.betragkonto, 0) = 0 AND COALESCE(b.betraggegenkonto, 0) = 0";
            const string gedreht = "(CASE WHEN b.sollhaben = 1 THEN 2 ELSE 1 END)";

            var sql = new StringBuilder();
            sql.Append("SELECT x.kontoid, SUM(x.wert) AS wert, x.sollhaben, x.betragtyp, x.buchungscode, x.typ, x.zusatzbetrag, x.buchungscodezusatz, ")
               .Append("x.jahr, x.monat, x.kzkostenstelle, x.kostenstelleid, x.kostentraegerid FROM (");
            // Konto
            sql.Append("SELECT b.kontoid AS kontoid, (CASE WHEN ").Append(ohneTeilbetraege).Append(" THEN b.betrag ELSE b.betragkonto END) AS wert, ")
               .Append("b.sollhaben AS sollhaben, ").Append(Felder("0")).Append(" FROM buchungbilanzbase b WHERE ").Append(where);
            // Gegenkonto
            sql.Append(" UNION ALL SELECT b.gkontoid, (CASE WHEN ").Append(ohneTeilbetraege).Append(" THEN b.betrag ELSE -b.betraggegenkonto END), ")
               .Append(gedreht).Append(", ").Append(Felder("0")).Append(" FROM buchungbilanzbase b WHERE ").Append(where);
            // Zusatzbeträge auf ihrem Konto
            sql.Append(" UNION ALL SELECT z.kontoid, (CASE WHEN COALESCE(z.betraggegenkonto, 0) <> 0 THEN -z.betraggegenkonto ELSE z.betragkonto END), ")
               .Append("(CASE WHEN COALESCE(z.betragkonto, 0) <> 0 THEN b.sollhaben ELSE ").Append(gedreht).Append(" END), ").Append(Felder("z.typ"))
               .Append(" FROM buchungbilanzzusatzbetr z INNER JOIN buchungbilanzbase b ON b.id = z.buchungid WHERE z.geloescht = FALSE AND ").Append(where);
            sql.Append(") AS x WHERE x.kontoid IS NOT NULL AND x.kontoid > 0");

            long[] konten = kontoIds?.Distinct().ToArray() ?? new long[0];
            if (konten.Length > 0 && konten.Length < GetKontenwerSqlMaxCountKontenIds)
                sql.Append(" AND x.kontoid = ANY(").Append(Array("_k", konten)).Append(")");
            Kontenfunktionen[] fkt = funktionen?.Distinct().ToArray() ?? new Kontenfunktionen[0];
            bool mitKontentyp = kontenTyp.HasValue && kontenTyp.Value != KontenTypen.All;
            if (mitKontentyp || fkt.Length > 0)
            {
                sql.Append(" AND x.kontoid IN (SELECT konto.id FROM konto WHERE konto.geloescht = FALSE");
                if (mitKontentyp)
                    sql.Append(" AND konto.typ = ").Append(SqlFragmentParameters.Register(p + "_kt", (int)kontenTyp.Value));
                if (fkt.Length > 0)
                    sql.Append(" AND konto.funktion = ANY(").Append(SqlFragmentParameters.Register(p + "_fkt", fkt.Select(x => (int)x).ToArray())).Append(")");
                sql.Append(")");
            }
            sql.Append(" GROUP BY x.kontoid, x.sollhaben, x.betragtyp, x.buchungscode, x.typ, x.zusatzbetrag, x.buchungscodezusatz, x.jahr, x.monat, ")
               .Append("x.kzkostenstelle, x.kostenstelleid, x.kostentraegerid");
            return sql.ToString();
        }

        /// <summary>Liest eine Zeile von <see cref="GetKontenwerSql"/>.</summary>
        public static void FromReaderGetKontenwerSql(DbDataReader reader, out long kontoId, out decimal wert, out SollHabenKennzeichen sollHaben,
            out BuchungswertKennzeichen buchungswertKennzeichen, out Buchungscodes buchungscode, out BuchungBilanzTypen typ,
            out BuchungBilZusatzBetraege zusatzBetrag, out string buchungscodeZusatz, out int jahr, out int monat,
            out BuchungKzKostenstelle kzKostenstelle, out long kostenstelleId, out long kostentraegerId)
        {
            kontoId = Convert.ToInt64(reader.GetValue(0));
            wert = reader.IsDBNull(1) ? 0m : Convert.ToDecimal(reader.GetValue(1));
            sollHaben = (SollHabenKennzeichen)Int(reader, 2);
            // Anlagenbuchungen (015: SollHaben, VON_Haben_AN_Soll) stehen im Haben des Kontos (der Anlage); die Zeile
            // ihres Gegenkontos kommt als Soll
            if (sollHaben == SollHabenKennzeichen.SollHaben || sollHaben == SollHabenKennzeichen.VON_Haben_AN_Soll)
                sollHaben = SollHabenKennzeichen.Haben;
            buchungswertKennzeichen = (BuchungswertKennzeichen)Int(reader, 3);
            buchungscode = (Buchungscodes)Int(reader, 4);
            typ = (BuchungBilanzTypen)Int(reader, 5);
            zusatzBetrag = (BuchungBilZusatzBetraege)Int(reader, 6);
            buchungscodeZusatz = reader.IsDBNull(7) ? string.Empty : reader.GetValue(7).ToString();
            jahr = Int(reader, 8);
            monat = Int(reader, 9);
            kzKostenstelle = (BuchungKzKostenstelle)Int(reader, 10);
            kostenstelleId = reader.IsDBNull(11) ? 0 : Convert.ToInt64(reader.GetValue(11));
            kostentraegerId = reader.IsDBNull(12) ? 0 : Convert.ToInt64(reader.GetValue(12));
        }

        private static int Int(DbDataReader reader, int ordinal)
        {
            return reader.IsDBNull(ordinal) ? 0 : Convert.ToInt32(reader.GetValue(ordinal));
        }

        #endregion
    }
}
