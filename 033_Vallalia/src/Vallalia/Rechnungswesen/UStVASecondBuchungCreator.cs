using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Erzeugt zu einer Buchung ihre UStVA-Buchung (Verfahren 2, <see cref="UStVASecondBuchung"/>): ein Abbild der
    /// umsatzsteuerlichen Daten der Buchung (Konten, Beträge, Steuerschlüssel, §13b-Kennzeichen, USt-IdNr. und je Zusatzbetrag
    /// Betrag und Bemessungsgrundlage), noch keinem Voranmeldungszeitraum zugeordnet und ungemeldet.
    /// Umsatzsteuerlich ist eine Buchung mit einem Steuerschlüssel (außer der Steuersperre) oder mit einem Sachkonto, das
    /// in der UStVA-Kontenzuordnung des Jahres steht. Sachkonten, Kanzlei-Steuerschlüssel und Kontenzuordnung erfragt der
    /// Ersteller über Ereignisse (die Aufrufer antworten aus ihren Zwischenspeichern); unbeantwortet lädt er sie selbst.
    /// Aus den Aufrufern abgeleitet (BuchungBilanzManager, UStVASecondMigrationManager).
    /// </summary>
    public class UStVASecondBuchungCreator : IDisposable
    {
        private readonly ManagerPool pool;
        private readonly Dictionary<long, Steuerschluessel> steuerschluessel = new Dictionary<long, Steuerschluessel>();
        private bool steuerschluesselGeladen;
        private readonly Dictionary<(long MandantId, int Jahr, long KontenplanId), HashSet<long>> ustvaKonten =
            new Dictionary<(long, int, long), HashSet<long>>();

        /// <summary>Fragt, ob ein Konto der Buchung ein Sachkonto ist.</summary>
        public event EventHandler<IsSachkontoEventArgs> IsSachkonto;

        /// <summary>Fragt nach den Steuerschlüsseln des Kanzleiarchivs.</summary>
        public event EventHandler<GetKanzleiSteuerschluesselEventArgs> GetKanzleiSteuerschluessel;

        /// <summary>Fragt nach der UStVA-Kontenzuordnung des Mandanten im Jahr und Kontenplan.</summary>
        public event EventHandler<GetUStVAKontenzuordnungEventArgs> GetUStVAKontenzuordnung;

        public UStVASecondBuchungCreator(ManagerPool pool)
        {
            this.pool = pool ?? throw new ArgumentNullException(nameof(pool));
        }

        /// <summary>
        /// Die UStVA-Buchung zur Buchung; <c>null</c>, wenn die Buchung umsatzsteuerlich nichts meldet (oder gelöscht ist).
        /// </summary>
        public UStVASecondBuchung CreateFrom(BuchungBilanzBase buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            if (buchung.Geloescht || buchung.Id == 0)
                return null;

            DateTime datumSteuer = buchung is IBuchungSearchDate searchDate
                ? BuchungBilanz.GetDatumBuchungUStVAWert(searchDate, out _)
                : buchung.Belegdatum;
            DrariRia.Wirtschaftsjahr wj = buchung.Wirtschaftsjahr
                ?? pool.GetManager<DrariRia.WirtschaftsjahrManager>().LoadList(new[] { buchung.WirtschaftsjahrId }).Values.FirstOrDefault();
            long kontenplanId = wj?.KontenplanId ?? 0;

            Steuerschluessel steuer = FindSteuerschluessel(buchung.SteuerschluesselId);
            if (steuer != null && steuer.FindDatenWithPlanId(datumSteuer, kontenplanId)?.Steuerbereich == Steuerbereiche.Steuersperre)
                steuer = null;

            HashSet<long> zugeordnet = LoadUStVAKonten(buchung.MandantId, datumSteuer.Year, kontenplanId);
            bool kontoRelevant = IsUStVAKonto(buchung, buchung.KontoId, zugeordnet);
            bool gKontoRelevant = IsUStVAKonto(buchung, buchung.GKontoId, zugeordnet);
            if (steuer == null && !kontoRelevant && !gKontoRelevant)
                return null;

            var result = new UStVASecondBuchung
            {
                MandantId = buchung.MandantId,
                BuchungId = buchung.Id,
                Datum = buchung.Belegdatum,
                DatumSteuer = datumSteuer,
                Kz13B = buchung.UStVA13B,
                Korrekturstatus = UStVASecondKorrekturstatuse.None,
                SteuerschluesselId = steuer?.Id ?? 0,
                KontoId = buchung.KontoId,
                GKontoId = buchung.GKontoId,
                Betrag = buchung.Betrag,
                BetragKonto = buchung.BetragKonto,
                BetragGegenkonto = buchung.BetragGegenkonto,
                IdNummerBinnenmarkt = buchung.IdNummerBinnenmarkt,
                Zusaetze = new List<UStVASecondBuchungZusatz>(),
            };

            if (buchung is IBuchung ibuchung && ibuchung.ZusatzBetraege != null)
            {
                foreach (BuchungBilZusatzBetraege typ in Enum.GetValues(typeof(BuchungBilZusatzBetraege)).Cast<BuchungBilZusatzBetraege>().Distinct())
                {
                    BuchungBilanzZusatzBetr betrag = ibuchung.ZusatzBetraege[typ];
                    if (betrag == null || betrag.Betrag == 0)
                        continue;
                    UStVASecondBuchungZusatz zusatz = result.CreateZusatz(typ);
                    zusatz.KontoId = betrag.KontoId;
                    zusatz.SteuerschluesselId = betrag.SteuerschluesselId;
                    // mit dem Vorzeichen von BetragKonto und BetragGegenkonto des Eintrags: nach der Seite, auf der der Betrag gebucht ist
                    int vorzeichen = Math.Sign(betrag.BetragKonto + betrag.BetragGegenkonto) * Math.Sign(betrag.Betrag);
                    if (vorzeichen == 0)
                        vorzeichen = 1;
                    zusatz.Betrag = betrag.Betrag * vorzeichen;
                    zusatz.Bemessungsgrundlage = CalculateBemessungsgrundlage(typ, ibuchung) * vorzeichen;
                }
            }
            return result;
        }

        /// <summary>
        /// Die Bemessungsgrundlage des Zusatzbetrags <paramref name="typ"/> der Buchung: sein Betrag zum Steuersatz
        /// zurückgerechnet (Betrag × 100 / Prozentsatz, auf Cent gerundet); 0 ohne Zusatzbetrag oder Steuersatz.
        /// </summary>
        public decimal CalculateBemessungsgrundlage(BuchungBilZusatzBetraege typ, IBuchung buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            BuchungBilanzZusatzBetr betrag = buchung.ZusatzBetraege?[typ];
            if (betrag == null || betrag.Prozentsatz == 0)
                return 0m;
            return Math.Round(betrag.Betrag * 100m / betrag.Prozentsatz, 2, MidpointRounding.AwayFromZero);
        }

        private Steuerschluessel FindSteuerschluessel(long id)
        {
            if (id == 0)
                return null;
            if (!steuerschluesselGeladen)
            {
                steuerschluesselGeladen = true;
                var args = new GetKanzleiSteuerschluesselEventArgs();
                GetKanzleiSteuerschluessel?.Invoke(this, args);
                IEnumerable<Steuerschluessel> liste = args.Handled
                    ? args.Steuerschluessel ?? new List<Steuerschluessel>()
                    : pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(ArchivKennzeichnen.Kanzlei).Values;
                foreach (Steuerschluessel st in liste)
                    steuerschluessel[st.Id] = st;
            }
            if (!steuerschluessel.TryGetValue(id, out Steuerschluessel result))
            {
                result = pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(id);
                if (result != null)
                    steuerschluessel[id] = result;
            }
            return result;
        }

        private HashSet<long> LoadUStVAKonten(long mandantId, int jahr, long kontenplanId)
        {
            if (!ustvaKonten.TryGetValue((mandantId, jahr, kontenplanId), out HashSet<long> konten))
            {
                var args = new GetUStVAKontenzuordnungEventArgs(mandantId, jahr, kontenplanId);
                GetUStVAKontenzuordnung?.Invoke(this, args);
                // Ohne Antwort gibt es keine Kontenzuordnung: dann meldet nur der Steuerschlüssel.
                konten = new HashSet<long>((args.Handled ? args.Kontenzuordnung : null)?.Values.SelectMany(x => x.Keys) ?? Enumerable.Empty<long>());
                ustvaKonten.Add((mandantId, jahr, kontenplanId), konten);
            }
            return konten;
        }

        private bool IsUStVAKonto(BuchungBilanzBase buchung, long kontoId, HashSet<long> zugeordnet)
        {
            if (kontoId == 0 || !zugeordnet.Contains(kontoId))
                return false;
            var args = new IsSachkontoEventArgs(buchung.Id, buchung.MandantId, kontoId);
            IsSachkonto?.Invoke(this, args);
            if (!args.Handled && IsSachkonto == null)
                args.IsSachkonto = pool.GetManager<SachkontenManager>().LoadSachkonten(new[] { kontoId }).ContainsKey(kontoId);
            return args.IsSachkonto;
        }

        public void Dispose()
        {
            steuerschluessel.Clear();
            ustvaKonten.Clear();
        }

        /// <summary>Frage, ob ein Konto einer Buchung ein Sachkonto ist.</summary>
        public class IsSachkontoEventArgs : EventArgs
        {
            public IsSachkontoEventArgs(long buchId, long mandantId, long kontoId)
            {
                BuchId = buchId;
                MandantId = mandantId;
                KontoId = kontoId;
            }

            public long BuchId { get; }
            public long MandantId { get; }
            public long KontoId { get; }
            /// <summary>Die Antwort.</summary>
            public bool IsSachkonto { get; set; }
            /// <summary>true, wenn die Antwort gesetzt ist.</summary>
            public bool Handled { get; set; }
        }

        /// <summary>Frage nach den Steuerschlüsseln des Kanzleiarchivs.</summary>
        public class GetKanzleiSteuerschluesselEventArgs : EventArgs
        {
            public List<Steuerschluessel> Steuerschluessel { get; set; }
            public bool Handled { get; set; }
        }

        /// <summary>Frage nach der UStVA-Kontenzuordnung (je Zeile die zugeordneten Konten).</summary>
        public class GetUStVAKontenzuordnungEventArgs : EventArgs
        {
            public GetUStVAKontenzuordnungEventArgs(long mandantId, int jahr, long kontenplanId)
            {
                MandantId = mandantId;
                Jahr = jahr;
                KontenplanId = kontenplanId;
            }

            public long MandantId { get; }
            public int Jahr { get; }
            public long KontenplanId { get; }
            public Dictionary<long, Dictionary<long, bool>> Kontenzuordnung { get; set; }
            public bool Handled { get; set; }
        }
    }
}
