using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Nummern, Prüfungen und Zwischenspeicher der Buchungen, die der BuchungBilanzManager beim Speichern und Prüfen
    /// ruft. Aus den Aufrufern abgeleitet.
    /// </summary>
    public partial class BuchungBilanzBaseManager
    {
        private readonly Dictionary<long, Land> cacheLaender = new Dictionary<long, Land>();

        /// <summary>Das Land mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids.</summary>
        public Land CacheLoadLand(long landId)
        {
            if (landId == 0)
                return null;
            if (!cacheLaender.TryGetValue(landId, out Land land))
            {
                land = GetManager<LandManager>().LoadLand(landId);
                cacheLaender.Add(landId, land);
            }
            return land;
        }

        /// <summary>
        /// Schreibt eine geänderte, gespeicherte Buchung zurück. Ihre bisherige Fassung bleibt mit ihrem Korrekturzähler
        /// und ihren Zusatzbeträgen in der Historie (<see cref="HistoryFromList"/>, <see cref="BuchungBilanzZusatzBetrManager.HistoryFromList"/>),
        /// aus der BuchungBilanzManager.LoadKorrekturenPg die Korrekturen der Buchung liest; als Änderung trägt sie die, die
        /// sie ablöst (wer, wann).
        /// </summary>
        public void Update(BuchungBilanzBase buchung)
        {
            if (buchung == null) throw new ArgumentNullException(nameof(buchung));
            long fassung = VallaliaDataConnector.ExecuteScalarLong(Connection, "INSERT INTO " + HistoryFromList + " (" + Spalten(StandardHistoryFieldList)
                + ") SELECT " + Spalten(StandardFieldList) + " FROM " + StandardFromList + " WHERE id = @Id RETURNING id", buchung.Id);
            VallaliaDataConnector.ExecuteNonQuery(Connection, "INSERT INTO " + BuchungBilanzZusatzBetrManager.HistoryFromList + " ("
                + Spalten(BuchungBilanzZusatzBetrManager.StandardHistoryFieldList) + ") SELECT " + Spalten(BuchungBilanzZusatzBetrManager.StandardFieldList)
                + " FROM " + BuchungBilanzZusatzBetrManager.StandardFromList + " WHERE buchungid = @Id AND geloescht = FALSE", buchung.Id);
            UpdateExisting(buchung);
            VallaliaDataConnector.ExecuteNonQuery(Connection, "UPDATE " + HistoryFromList + " SET geaendertvon = @Von, geaendertam = @Am WHERE id = @Id",
                buchung.GeaendertVon, buchung.GeaendertAm, fassung);
        }

        /// <summary>Die Spalten einer Spaltenliste ohne die Tabelle davor (Id und übrige Spalten in derselben Reihenfolge wie in der Historie).</summary>
        private static string Spalten(string spaltenliste)
        {
            return string.Join(", ", spaltenliste.Split(',').Select(s => s.Substring(s.LastIndexOf('.') + 1)));
        }

        /// <summary>
        /// Ermittelt für die Buchungen das Datum, nach dem sie in die UStVA gehen (BuchungBilanz.InvestigateUStVAPreferredDate);
        /// Wirtschaftsjahr und Steuerschlüssel werden dazu geladen, wo sie fehlen.
        /// </summary>
        public void InvestigateUStVAPreferredDate(IEnumerable<BuchungBilanzBase> buchungen)
        {
            if (buchungen == null) throw new ArgumentNullException(nameof(buchungen));
            foreach (BuchungBilanzBase buchung in buchungen)
            {
                if (buchung.Wirtschaftsjahr == null && buchung.WirtschaftsjahrId > 0)
                    buchung.Wirtschaftsjahr = CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
                if (buchung.SteuerschluesselId > 0 && buchung.Steuerschluessel == null)
                    buchung.Steuerschluessel = CacheLoadSteuerschluesselById(buchung.SteuerschluesselId);
                BuchungBilanz.InvestigateUStVAPreferredDate(buchung, out _, out _, out _);
            }
        }

        /// <summary>
        /// Ob die Nummern der Buchung aus einem Zähler kommen (BuchungBilanz.ObjectCounterIsUseable, die Fibu des Mandanten aktiv
        /// im Wirtschaftsjahr) und welcher: <paramref name="counterType"/> und die Id des Zählers in <paramref name="counterId"/>
        /// (0, solange es zu dem Schlüssel noch keinen Zähler gibt).
        /// </summary>
        public bool ObjectCounterIsUseable(BuchungBilanzBase buchung, ref ObjectCounterType counterType, ref long counterId)
        {
            if (buchung == null) throw new ArgumentNullException(nameof(buchung));
            bool fibuAktiv = buchung.WirtschaftsjahrId > 0 && VallaliaFibuAktivChecker.IsActive(Pool, buchung.WirtschaftsjahrId);
            if (!BuchungBilanz.ObjectCounterIsUseable(buchung.Typ, buchung.BetragTyp, buchung.WirtschaftsjahrId, fibuAktiv, out counterType, out long key1))
                return false;
            ObjectCounter counter = GetManager<ObjectCounterManager>().LoadCounter(counterType, key1);
            counterId = counter?.Id ?? 0;
            return counter != null;
        }

        /// <summary>
        /// Die nächste Nummer einer neuen Hauptbuchung: aus dem Zähler, wenn er dafür gilt (dann ist <paramref name="objCountUsed"/>
        /// true und der Aufrufer setzt den Zähler nach dem Einfügen), sonst die höchste vergebene Nummer des Mandanten im
        /// Wirtschaftsjahr und Buchungstyp (auch gelöschter Buchungen) plus 1.
        /// </summary>
        public long GetNextBuchungNumber(BuchungBilanzBase buchung, ref bool objCountUsed)
        {
            if (buchung == null) throw new ArgumentNullException(nameof(buchung));
            object max = VallaliaDataConnector.ExecuteScalar(Connection,
                "SELECT MAX(nummer) FROM " + StandardFromList + " WHERE hauptbuchungid IS NULL AND mandantid = @MandantId AND wirtschaftsjahrid = @WirtschaftsjahrId AND typ = @Typ",
                buchung.MandantId, buchung.WirtschaftsjahrId, buchung.Typ);
            long next = (max == null || max is DBNull ? 0L : Convert.ToInt64(max)) + 1;

            ObjectCounterType counterType = ObjectCounterType.None;
            long counterId = 0;
            objCountUsed = false;
            if (ObjectCounterIsUseable(buchung, ref counterType, ref counterId))
            {
                ObjectCounter counter = GetManager<ObjectCounterManager>().LoadList(new[] { counterId }).Values.FirstOrDefault();
                if (counter != null)
                {
                    objCountUsed = true;
                    next = Math.Max(next, counter.Nummer + 1);
                }
            }
            return next;
        }

        /// <summary>
        /// Gibt es Buchungen des Mandanten vom Typ <paramref name="typ"/> in den Wirtschaftsjahren? Leere oder fehlende Listen
        /// schränken nicht ein. <paramref name="kontoIds"/>: nur Buchungen auf (Gegen-)Konten davon; <paramref name="geloeschte"/>:
        /// gelöschte mitzählen; <paramref name="ausgenommeneQuellen"/>: Buchungen dieser Herkunft zählen nicht.
        /// </summary>
        public bool HasBuchungen(long mandantId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> betragTypen,
            IEnumerable<long> wirtschaftsjahrIds, IEnumerable<long> kontoIds = null, bool geloeschte = false,
            IEnumerable<Buchungsquellen> ausgenommeneQuellen = null)
        {
            var sql = new StringBuilder("SELECT 1 FROM " + StandardFromList + " b WHERE b.mandantid = @MandantId AND b.typ = @Typ");
            var values = new List<object> { mandantId, typ };
            if (!geloeschte)
                sql.Append(" AND b.geloescht = FALSE");
            int[] arten = betragTypen?.Select(x => (int)x).Distinct().ToArray() ?? new int[0];
            if (arten.Length > 0)
            {
                sql.Append(" AND b.betragtyp IN (").Append(SachkontenManager.Placeholders("a", arten.Length)).Append(")");
                values.AddRange(arten.Cast<object>());
            }
            long[] wjIds = wirtschaftsjahrIds?.Distinct().ToArray() ?? new long[0];
            if (wjIds.Length > 0)
            {
                sql.Append(" AND b.wirtschaftsjahrid IN (").Append(SachkontenManager.Placeholders("w", wjIds.Length)).Append(")");
                values.AddRange(wjIds.Cast<object>());
            }
            long[] konten = kontoIds?.Distinct().ToArray() ?? new long[0];
            if (konten.Length > 0)
            {
                sql.Append(" AND (b.kontoid IN (").Append(SachkontenManager.Placeholders("k", konten.Length))
                   .Append(") OR b.gkontoid IN (").Append(SachkontenManager.Placeholders("g", konten.Length)).Append("))");
                values.AddRange(konten.Cast<object>());
                values.AddRange(konten.Cast<object>());
            }
            int[] quellen = ausgenommeneQuellen?.Select(x => (int)x).Distinct().ToArray() ?? new int[0];
            if (quellen.Length > 0)
            {
                sql.Append(" AND COALESCE(b.quelle, 0) NOT IN (").Append(SachkontenManager.Placeholders("q", quellen.Length)).Append(")");
                values.AddRange(quellen.Cast<object>());
            }
            sql.Append(" LIMIT 1");
            return VallaliaDataConnector.ExecuteScalar(Connection, sql.ToString(), values.ToArray()) != null;
        }

        private readonly Dictionary<long, Kostenstelle> cacheKostenstellen = new Dictionary<long, Kostenstelle>();

        /// <summary>Die Kostenstelle oder der Kostenträger mit der Id (zwischengespeichert); <c>null</c> für die Id 0 und unbekannte Ids.</summary>
        public Kostenstelle CacheLoadSolmeRexKTr(long id)
        {
            if (id == 0)
                return null;
            if (!cacheKostenstellen.TryGetValue(id, out Kostenstelle kostenstelle))
            {
                kostenstelle = GetManager<KostenstelleManager>().LoadKostenstelleTraeger(id);
                cacheKostenstellen.Add(id, kostenstelle);
            }
            return kostenstelle;
        }

        /// <summary>
        /// Die Verknüpfungen der Art <paramref name="art"/> zu den Buchungen, je Buchungs-Id. Mandant, Wirtschaftsjahre und Typen
        /// benennen nur, woher die Buchungen kommen; die Ids bestimmen sie schon.
        /// </summary>
        public Dictionary<long, T> LoadMultiBuchung<T>(IEnumerable<long> buchungIds, BuchungMultiArt art, long mandantId,
            IEnumerable<long> wirtschaftsjahrIds, IEnumerable<BuchungBilanzTypen> typen) where T : BuchungMultiBase, new()
        {
            return GetManager<BuchungMultiBaseManager>().LoadByBuchungen<T>(buchungIds, art);
        }

        private static readonly System.Text.RegularExpressions.Regex buchungscodezusatzTeil =
            new System.Text.RegularExpressions.Regex(@"\[([^:\]]+):([^\]]*)\]");

        /// <summary>
        /// Zerlegt einen Buchungscodezusatz der Form "[MId:3] [KontoId:42]" (so schreibt ihn die Konsolidierung) in die Werte je
        /// Schlüssel; ein Schlüssel kann mehrfach stehen. Leer oder null ergibt ein leeres Verzeichnis.
        /// </summary>
        public static Dictionary<string, List<string>> ParseBuchungscodezusatz(string buchungscodeZusatz)
        {
            var result = new Dictionary<string, List<string>>();
            if (string.IsNullOrEmpty(buchungscodeZusatz))
                return result;
            foreach (System.Text.RegularExpressions.Match m in buchungscodezusatzTeil.Matches(buchungscodeZusatz))
            {
                string key = m.Groups[1].Value.Trim();
                if (!result.TryGetValue(key, out List<string> list))
                    result.Add(key, list = new List<string>());
                list.Add(m.Groups[2].Value.Trim());
            }
            return result;
        }

        /// <summary>
        /// Ob die Buchung so im Anlagevermögen gebucht werden darf: true, wenn weder Konto noch Gegenkonto ein Anlagekonto
        /// (Funktion Anlagevermoegen oder Anlage_Koerperschaft) ist, sonst die Prüfung der Kontenfunktionen
        /// (BuchungBilanz.IsAnlagValidBuchungskonten). Fehlende Kontoobjekte werden geladen.
        /// </summary>
        public bool IsAnlagValidBuchung(BuchungBilanz buchung)
        {
            return IsAnlagValidBuchung(buchung, null);
        }

        /// <summary>
        /// Wie <see cref="IsAnlagValidBuchung(BuchungBilanz)"/>; die Sachkonten werden zuerst in <paramref name="sachkonten"/> gesucht.
        /// </summary>
        public bool IsAnlagValidBuchung(BuchungBilanz buchung, Sachkonten sachkonten)
        {
            if (buchung == null) throw new ArgumentNullException(nameof(buchung));
            Sachkonto Finde(Konto konto, long id)
            {
                if (id <= 0) return null;
                Sachkonto sk = sachkonten?.FirstOrDefault(x => x.Id == id);
                return sk ?? (konto as Sachkonto) ?? (CacheLoadKonto(id) as Sachkonto);
            }
            Sachkonto skKto = Finde(buchung.Konto, buchung.KontoId);
            Sachkonto skGKto = Finde(buchung.GKonto, buchung.GKontoId);
            bool IstAnlagekonto(Sachkonto sk) => sk != null
                && (sk.Funktion == Kontenfunktionen.Anlagevermoegen || sk.Funktion == Kontenfunktionen.Anlage_Koerperschaft);
            if (!IstAnlagekonto(skKto) && !IstAnlagekonto(skGKto))
                return true;
            return BuchungBilanz.IsAnlagValidBuchungskonten(skKto, skGKto);
        }

        /// <summary>
        /// Wie ReOrderBuchungen(mandantId, typ, wirtschaftsjahrIds, betragTypen); mit <paramref name="zaehlerSetzen"/> wird danach
        /// der Nummernzähler jedes Wirtschaftsjahrs, der für den Typ gilt, auf die höchste neue Nummer gesetzt (Lesart des
        /// fünften Arguments: eine Vermutung).
        /// </summary>
        public Dictionary<long, long> ReOrderBuchungen(long mandantId, BuchungBilanzTypen typ, IEnumerable<long> wirtschaftsjahrIds,
            IEnumerable<BuchungswertKennzeichen> betragTypen, bool zaehlerSetzen)
        {
            long[] wjIds = wirtschaftsjahrIds?.Distinct().ToArray() ?? new long[0];
            BuchungswertKennzeichen[] arten = betragTypen?.Distinct().ToArray() ?? new BuchungswertKennzeichen[0];
            Dictionary<long, long> result = ReOrderBuchungen(mandantId, typ, wjIds, arten);
            if (!zaehlerSetzen || result.Count == 0)
                return result;
            foreach (long wjId in wjIds)
            {
                var probe = new BuchungBilanzBase { MandantId = mandantId, WirtschaftsjahrId = wjId, Typ = typ, BetragTyp = arten.FirstOrDefault() };
                ObjectCounterType counterType = ObjectCounterType.None;
                long counterId = 0;
                if (!ObjectCounterIsUseable(probe, ref counterType, ref counterId))
                    continue;
                object max = VallaliaDataConnector.ExecuteScalar(Connection,
                    "SELECT MAX(nummer) FROM " + StandardFromList + " WHERE geloescht = FALSE AND mandantid = @MandantId AND wirtschaftsjahrid = @WirtschaftsjahrId AND typ = @Typ",
                    mandantId, wjId, typ);
                GetManager<ObjectCounterManager>().SetCurrentValue(counterType, counterId, max == null || max is DBNull ? 0L : Convert.ToInt64(max));
            }
            return result;
        }

        /// <summary>Ob das Konto ein Sachkonto ist (kein Personenkonto); ein nicht geladenes Konto (null) ist keines.</summary>
        protected static bool IsSachkonto(Konto konto)
        {
            return konto is Sachkonto;
        }
    }
}
