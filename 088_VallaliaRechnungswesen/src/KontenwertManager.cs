using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die gespeicherten Kontenwerte (Tabelle kontenwertbase): je Mandant, Wirtschaftsjahr, Konto, Jahr, Monat
    /// und <see cref="KontenwertArt"/> den Eröffnungsbestand, Soll, Haben und die Umbuchungen Soll/Haben.
    /// Die Ladefunktionen summieren die Monatswerte zu einem <see cref="Kontowert"/> je Konto.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager, GliederungCalculator, KKEManager,
    /// GewManager, FibuJahreswechselManager, ReportDataManager, ObjectManager).</remarks>
    public class KontenwertManager : ManagerBase<KontenwertBase>
    {
        public KontenwertManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontenwertManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Ein Monat eines Wirtschaftsjahres, in dem eine Buchung Kontenwerte ändert.
        /// </summary>
        public struct WjYearMonth : IEquatable<WjYearMonth>
        {
            public WjYearMonth(long wjId, int year, int month)
            {
                WjId = wjId;
                Year = year;
                Month = month;
            }

            public long WjId { get; }
            public int Year { get; }
            public int Month { get; }

            public bool Equals(WjYearMonth other)
            {
                return WjId == other.WjId && Year == other.Year && Month == other.Month;
            }

            public override bool Equals(object obj)
            {
                return obj is WjYearMonth other && Equals(other);
            }

            public override int GetHashCode()
            {
                return (WjId.GetHashCode() * 397) ^ (Year * 13) ^ Month;
            }

            /// <summary>
            /// Die Monate, deren Kontenwerte die Buchung ändert: der Monat des Belegdatums im Wirtschaftsjahr der Buchung;
            /// mit <paramref name="alleWirtschaftsjahre"/> auch die Monate von Leistungsdatum und Rechnungseingang, wenn
            /// diese einem eigenen Wirtschaftsjahr zugeordnet sind.
            /// </summary>
            public static IEnumerable<WjYearMonth> GetKontenwertYearMonth(BuchungBilanzBase buchung, bool alleWirtschaftsjahre = false)
            {
                if (buchung == null)
                    throw new ArgumentNullException(nameof(buchung));
                var result = new List<WjYearMonth>();
                if (buchung.WirtschaftsjahrId > 0 && buchung.Belegdatum > DateTime.MinValue)
                    result.Add(new WjYearMonth(buchung.WirtschaftsjahrId, buchung.Belegdatum.Year, buchung.Belegdatum.Month));
                if (alleWirtschaftsjahre)
                {
                    if (buchung.LeistungsdatumWirtschaftsjahrId > 0 && buchung.Leistungsdatum > DateTime.MinValue)
                        result.Add(new WjYearMonth(buchung.LeistungsdatumWirtschaftsjahrId, buchung.Leistungsdatum.Year, buchung.Leistungsdatum.Month));
                    if (buchung.RechnungseingangWirtschaftsjahrId > 0 && buchung.Rechnungseingang > DateTime.MinValue)
                        result.Add(new WjYearMonth(buchung.RechnungseingangWirtschaftsjahrId, buchung.Rechnungseingang.Year, buchung.Rechnungseingang.Month));
                }
                return result.Distinct();
            }
        }

        #region Laden

        /// <summary>Die Kontenwerte der Art im Wirtschaftsjahr, je Konto summiert (alle Konten, wenn keine Ids angegeben sind).</summary>
        public Dictionary<long, Kontowert> LoadKontenwerte(IEnumerable<long> kontoIds, long mandantId, long wirtschaftsjahrId, KontenwertArt art, KontenTypen? kontentyp = null)
        {
            var values = new List<object> { mandantId, wirtschaftsjahrId, art };
            var where = new StringBuilder("kw.mandantid = @MandantId AND kw.wirtschaftsjahrid = @WirtschaftsjahrId AND kw.art = @Art");
            return Load(where, values, kontoIds, kontentyp, null, CancellationToken.None);
        }

        /// <summary>Die Kontenwerte der Art in den Monaten von <paramref name="beginn"/> bis <paramref name="ende"/>, je Konto summiert.</summary>
        public Dictionary<long, Kontowert> LoadKontenwerte(IEnumerable<long> kontoIds, long mandantId, DateTime beginn, DateTime ende, KontenwertArt art,
            KontenTypen? kontentyp = null, IEnumerable<Kontenfunktionen> funktionen = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var values = new List<object> { mandantId, art, beginn.Year * 100 + beginn.Month, ende.Year * 100 + ende.Month };
            var where = new StringBuilder("kw.mandantid = @MandantId AND kw.art = @Art AND kw.jahr * 100 + kw.monat BETWEEN @Von AND @Bis");
            return Load(where, values, kontoIds, kontentyp, funktionen, cancellationToken);
        }

        private Dictionary<long, Kontowert> Load(StringBuilder where, List<object> values, IEnumerable<long> kontoIds, KontenTypen? kontentyp,
            IEnumerable<Kontenfunktionen> funktionen, CancellationToken cancellationToken)
        {
            long[] ids = kontoIds?.Distinct().ToArray() ?? new long[0];
            if (ids.Length > 0)
            {
                where.Append(" AND kw.kontoid IN (").Append(SachkontenManager.Placeholders("k", ids.Length)).Append(")");
                values.AddRange(ids.Cast<object>());
            }
            Kontenfunktionen[] fkt = funktionen?.Distinct().ToArray() ?? new Kontenfunktionen[0];
            if (kontentyp.HasValue || fkt.Length > 0)
            {
                where.Append(" AND kw.kontoid IN (SELECT konto.id FROM konto WHERE konto.geloescht = FALSE");
                if (kontentyp.HasValue)
                {
                    where.Append(" AND konto.typ = @Typ");
                    values.Add(kontentyp.Value);
                }
                if (fkt.Length > 0)
                {
                    where.Append(" AND konto.funktion IN (").Append(SachkontenManager.Placeholders("f", fkt.Length)).Append(")");
                    values.AddRange(fkt.Cast<object>());
                }
                where.Append(")");
            }

            var result = new Dictionary<long, Kontowert>();
            string sql = "SELECT kw.kontoid, SUM(kw.eb), SUM(kw.soll), SUM(kw.haben), SUM(kw.umbsoll), SUM(kw.umbhaben) FROM "
                + TableName + " kw WHERE kw.geloescht = FALSE AND " + where + " GROUP BY kw.kontoid";
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sql, values.ToArray()))
            {
                while (reader.Read())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var kw = new Kontowert
                    {
                        KontoId = Convert.ToInt64(reader.GetValue(0)),
                        EB = reader.IsDBNull(1) ? 0m : Convert.ToDecimal(reader.GetValue(1)),
                        JvzSoll = reader.IsDBNull(2) ? 0m : Convert.ToDecimal(reader.GetValue(2)),
                        JvzHaben = reader.IsDBNull(3) ? 0m : Convert.ToDecimal(reader.GetValue(3)),
                        UmbSoll = reader.IsDBNull(4) ? 0m : Convert.ToDecimal(reader.GetValue(4)),
                        UmbHaben = reader.IsDBNull(5) ? 0m : Convert.ToDecimal(reader.GetValue(5)),
                    };
                    result.Add(kw.KontoId, kw);
                }
            }
            return result;
        }

        /// <summary>Die Ids der Konten des Mandanten mit Werten im Wirtschaftsjahr.</summary>
        public List<long> LoadBebuchteKonten(long mandantId, long wirtschaftsjahrId, bool sachkonten, bool debitoren, bool kreditoren)
        {
            return LoadBebuchteKonten("kw.mandantid = @MandantId AND kw.wirtschaftsjahrid = @WirtschaftsjahrId", new List<object> { mandantId, wirtschaftsjahrId },
                sachkonten, debitoren, kreditoren);
        }

        /// <summary>Die Ids der Konten des Mandanten mit Werten in irgendeinem Wirtschaftsjahr.</summary>
        public List<long> LoadBebuchteKonten(long mandantId, bool sachkonten, bool debitoren, bool kreditoren)
        {
            return LoadBebuchteKonten("kw.mandantid = @MandantId", new List<object> { mandantId }, sachkonten, debitoren, kreditoren);
        }

        private List<long> LoadBebuchteKonten(string where, List<object> values, bool sachkonten, bool debitoren, bool kreditoren)
        {
            var typen = new List<KontenTypen>();
            if (sachkonten) typen.Add(KontenTypen.Sachkonto);
            if (debitoren) typen.Add(KontenTypen.Debitor);
            if (kreditoren) typen.Add(KontenTypen.Kreditor);
            var result = new List<long>();
            if (typen.Count == 0)
                return result;
            values.AddRange(typen.Cast<object>());

            string sql = "SELECT DISTINCT kw.kontoid FROM " + TableName + " kw WHERE kw.geloescht = FALSE AND " + where
                + " AND (kw.eb <> 0 OR kw.soll <> 0 OR kw.haben <> 0 OR kw.umbsoll <> 0 OR kw.umbhaben <> 0)"
                + " AND kw.kontoid IN (SELECT konto.id FROM konto WHERE konto.typ IN (" + SachkontenManager.Placeholders("t", typen.Count) + "))";
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sql, values.ToArray()))
            {
                while (reader.Read())
                    result.Add(Convert.ToInt64(reader.GetValue(0)));
            }
            return result;
        }

        #endregion

        #region Berechnen

        /// <summary>
        /// Berechnet die gespeicherten Kontenwerte des Mandanten neu aus den Buchungen: je Wirtschaftsjahr (Schlüssel) in den
        /// angegebenen Monaten (leer: alle Monate), je Art und Konto (leer: alle Konten). Die bisherigen Werte dieser Auswahl
        /// werden ersetzt. Die Art nimmt die Buchungen der Typen aus <see cref="GetBuchungTypen"/>, die Art Bilanz dazu die
        /// Steuerbuchungen jeden Typs (wie BuchungBilanzManager.CheckDoCalculateKontenwerte die Arten zuordnet).
        /// </summary>
        public void CalculateKontenwerte(long mandantId, Dictionary<long, (int Jahr, int Monat)[]> wirtschaftsjahrMonate, KontenwertArt[] arten, IEnumerable<long> kontoIds)
        {
            if (wirtschaftsjahrMonate == null)
                throw new ArgumentNullException(nameof(wirtschaftsjahrMonate));
            if (arten == null)
                throw new ArgumentNullException(nameof(arten));
            long[] konten = kontoIds?.Distinct().ToArray() ?? new long[0];

            foreach (var wj in wirtschaftsjahrMonate)
            {
                var monate = new HashSet<(int, int)>(wj.Value ?? new (int, int)[0]);
                foreach (KontenwertArt art in arten.Distinct())
                {
                    BuchungBilanzTypen[] typen = GetBuchungTypen(art);
                    if (typen.Length == 0)
                        continue;
                    var werte = LoadWerteAusBuchungen(mandantId, wj.Key, art, typen, monate, konten);

                    // bisherige Werte der Auswahl entfernen
                    var values = new List<object> { mandantId, wj.Key, art };
                    var where = new StringBuilder("mandantid = @MandantId AND wirtschaftsjahrid = @WirtschaftsjahrId AND art = @Art");
                    if (konten.Length > 0)
                    {
                        where.Append(" AND kontoid IN (").Append(SachkontenManager.Placeholders("k", konten.Length)).Append(")");
                        values.AddRange(konten.Cast<object>());
                    }
                    if (monate.Count > 0)
                    {
                        int[] perioden = monate.Select(m => m.Item1 * 100 + m.Item2).Distinct().ToArray();
                        where.Append(" AND jahr * 100 + monat IN (").Append(SachkontenManager.Placeholders("p", perioden.Length)).Append(")");
                        values.AddRange(perioden.Cast<object>());
                    }
                    foreach (var alt in LoadWhere(where.ToString(), values.ToArray()).Values)
                        RemoveExisting(alt);

                    foreach (var kw in werte.Values)
                        InsertNew(kw);
                }
            }
        }

        /// <summary>Die Buchungstypen der Handelsbilanz: ihre eigenen, die der Finanzbuchhaltung und die des Typs Handelsbilanz.</summary>
        private static readonly BuchungBilanzTypen[] handelsbilanzTypen = { BuchungBilanzTypen.Bilanz, BuchungBilanzTypen.Finanzbuchhaltung, BuchungBilanzTypen.Handelsbilanz };

        /// <summary>Die Buchungstypen, deren Buchungen in die Kontenwerte der Art eingehen (leer: die Art wird nicht berechnet).</summary>
        private static BuchungBilanzTypen[] GetBuchungTypen(KontenwertArt art)
        {
            switch (art)
            {
                case KontenwertArt.Fibu: return new[] { BuchungBilanzTypen.Finanzbuchhaltung };
                case KontenwertArt.Bilanz: return handelsbilanzTypen;
                case KontenwertArt.BilanzST: return handelsbilanzTypen.Concat(new[] { BuchungBilanzTypen.StbS, BuchungBilanzTypen.Steuerbilanz }).ToArray();
                case KontenwertArt.StbH: return handelsbilanzTypen.Concat(new[] { BuchungBilanzTypen.StbS, BuchungBilanzTypen.Steuerbilanz, BuchungBilanzTypen.StbH }).ToArray();
                default: return new BuchungBilanzTypen[0];
            }
        }

        /// <summary>
        /// Die Buchungstypen, aus denen die Kontenwerte des Buchungstyps bestehen: die der ersten Art, die ihn nimmt
        /// (leer: der Typ hat keine gespeicherten Werte).
        /// </summary>
        internal static BuchungBilanzTypen[] GetBuchungTypen(BuchungBilanzTypen typ) =>
            new[] { KontenwertArt.Fibu, KontenwertArt.Bilanz, KontenwertArt.BilanzST, KontenwertArt.StbH }.Select(art => GetBuchungTypen(art))
                .FirstOrDefault(typen => typen.Contains(typ)) ?? new BuchungBilanzTypen[0];

        /// <summary>Summiert die Buchungswerte je Konto und Monat (Eröffnungswert, Soll/Haben, Umbuchungen Soll/Haben).</summary>
        private Dictionary<(long, int, int), KontenwertBase> LoadWerteAusBuchungen(long mandantId, long wirtschaftsjahrId, KontenwertArt art,
            BuchungBilanzTypen[] typen, HashSet<(int, int)> monate, long[] konten)
        {
            string sql = BuchungBilanzBaseManager.GetKontenwerSql(Connection.ServerType, mandantId, new[] { wirtschaftsjahrId }, null, BuchungBilanzTypen.Alle, konten,
                null, true, null, null, null, BuchungBilanzBaseManager.GetKontenwerSqlWithoutFields.BuchungscodeZusatz, string.Empty, null,
                BuchungBilanzBaseManager.GetKontenwerSqlValueModus.RechnungsdatumValueAndDatumsbereiche, null, out var arrays);
            var kontenSet = new HashSet<long>(konten);
            var result = new Dictionary<(long, int, int), KontenwertBase>();
            using (var cmd = CreateCommand(sql))
            {
                foreach (var (name, ids) in arrays)
                    cmd.AddArrayParameter(System.Data.DbType.Int64, name).Value = ids;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        BuchungBilanzBaseManager.FromReaderGetKontenwerSql(reader, out long kontoId, out decimal wert, out SollHabenKennzeichen sh,
                            out BuchungswertKennzeichen kz, out Buchungscodes code, out BuchungBilanzTypen typ, out _, out _,
                            out int jahr, out int monat, out _, out _, out _);
                        if (!typen.Contains(typ) && !(art == KontenwertArt.Bilanz && code == Buchungscodes.Steuerbuchung))
                            continue;
                        if (kontenSet.Count > 0 && !kontenSet.Contains(kontoId))
                            continue;
                        if (monate.Count > 0 && !monate.Contains((jahr, monat)))
                            continue;
                        if (!result.TryGetValue((kontoId, jahr, monat), out var kw))
                        {
                            kw = new KontenwertBase { MandantId = mandantId, WirtschaftsjahrId = wirtschaftsjahrId, KontoId = kontoId,
                                Jahr = (short)jahr, Monat = (short)monat, Art = art };
                            result.Add((kontoId, jahr, monat), kw);
                        }
                        switch (kz)
                        {
                            case BuchungswertKennzeichen.EB:
                            case BuchungswertKennzeichen.Eroeffnungsbilanzwert:
                                kw.EB += sh == SollHabenKennzeichen.Soll ? wert : -wert;
                                break;
                            case BuchungswertKennzeichen.UMB:
                            case BuchungswertKennzeichen.BP:
                            case BuchungswertKennzeichen.EnderartInBilanzUndGuv:
                            case BuchungswertKennzeichen.EnderartInBilanzAlsUmbuchung:
                                if (sh == SollHabenKennzeichen.Soll) kw.UmbSoll += wert;
                                else if (sh == SollHabenKennzeichen.Haben) kw.UmbHaben += wert;
                                break;
                            default:
                                if (sh == SollHabenKennzeichen.Soll) kw.Soll += wert;
                                else if (sh == SollHabenKennzeichen.Haben) kw.Haben += wert;
                                break;
                        }
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
