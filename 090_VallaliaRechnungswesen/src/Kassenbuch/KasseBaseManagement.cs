using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrariRia;
using Vallalia.Kanzlei;
using Vallalia.Web;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Verwaltung eines Kassenbuchs: hält Mandant, Wirtschaftsjahr, Kassenkonto, Einstellungen und Zeitraumdaten der Kasse,
    /// die Buchungen je Tag und die Einnahmen/Ausgaben bis zum Erfassungsdatum. Den Datenzugriff gibt die abgeleitete
    /// Klasse (Online-Kasse über den Fibu-Dienst).
    /// </summary>
    public abstract class KasseBaseManagement
    {
        #region Felder

        private readonly Mandant mandant;
        private readonly List<Wirtschaftsjahr> wirtschaftsjahre;
        private readonly Dictionary<DateTime, List<KassenBuchung>> buchungenJeTag = new Dictionary<DateTime, List<KassenBuchung>>();
        private Dictionary<DateTime, KassenBericht> kassenberichte;
        private readonly Dictionary<long, List<KassenBerichtBewegung>> bewegungenJeBericht = new Dictionary<long, List<KassenBerichtBewegung>>();

        private Dictionary<long, SachkontoSimple> sachkonten;
        private Dictionary<long, PersonenkontoSimple> debitoren;
        private Dictionary<long, PersonenkontoSimple> kreditoren;
        private Dictionary<long, Steuerschluessel> steuerschluesselById;
        private Dictionary<long, KeyValuePair<long, string>> kostenstelleNrBez;
        private Dictionary<long, KeyValuePair<long, string>> kostentraegerNrBez;

        private DateTime datum;

        #endregion

        #region Konstruktor

        protected KasseBaseManagement(Mandant mandant, IEnumerable<Wirtschaftsjahr> wirtschaftsjahre, DateTime datum, int? torderelBerater, int? torderelMandant)
        {
            if (mandant == null) throw new ArgumentNullException(nameof(mandant));
            this.mandant = mandant;
            this.wirtschaftsjahre = (wirtschaftsjahre ?? Enumerable.Empty<Wirtschaftsjahr>()).OrderBy(w => w.Beginndatum).ToList();
            this.datum = datum;
            this.TorderelBerater = torderelBerater;
            this.TorderelMandant = torderelMandant;
            this.Kassenkonto = new SachkontoSimple();
            this.Einstellungen = new Kasse();
            this.ZeitraumDaten = new KassenZeitraumdaten();
            // Das Jahr des Datums, sonst das letzte: für dieses werden die Kontenlisten (KasseManagement.LoadSachkonten)
            // gelesen, bevor ein Kassenkonto gewählt ist.
            this.Wirtschaftsjahr = FindWirtschaftsjahr(datum) ?? this.wirtschaftsjahre.LastOrDefault();
        }

        #endregion

        #region Ereignisse

        /// <summary>Eine Buchung wurde gewählt oder geändert (eine leere Buchung: keine gewählt).</summary>
        public event Action<KassenBuchung> BuchungChanged;

        /// <summary>Die Buchungen ab dem Datum haben sich geändert.</summary>
        public event Action<DateTime> BuchungenChanged;

        /// <summary>Der Status (endgültig) eines Kassenberichts des Datums hat sich geändert.</summary>
        public event Action<DateTime> KassenberichtStatusChanged;

        /// <summary>Die Anfangsbestände wurden geändert.</summary>
        public event Action AnfangsbestaendeChanged;

        /// <summary>Statustext für das Hauptfenster.</summary>
        public event Action<string> StatusChanged;

        public void OnBuchungChanged(KassenBuchung buchung)
        {
            BuchungChanged?.Invoke(buchung);
        }

        public void OnBuchungenChanged(DateTime datum)
        {
            BuchungenChanged?.Invoke(datum);
        }

        public void OnKassenberichtStatusChanged(DateTime datum)
        {
            KassenberichtStatusChanged?.Invoke(datum);
        }

        public void OnAnfangsBestaendeChanged()
        {
            AnfangsbestaendeChanged?.Invoke();
        }

        protected void OnStatusChanged(string text)
        {
            StatusChanged?.Invoke(text);
        }

        /// <summary>
        /// A detail window of the cash book opens (090 UebernahmeKennzeichenForm): the main window's
        /// status line names the cash account it works on.
        /// </summary>
        public void ShowDetailForm()
        {
            // guess: no caller tells more than the call itself
            if (Kassenkonto != null)
                OnStatusChanged(Kassenkonto.Kontonummer + " " + Kassenkonto.BezeichnungFibu);
        }

        #endregion

        #region Eigenschaften

        public Mandant Mandant => mandant;

        public List<Wirtschaftsjahr> Wirtschaftsjahre => wirtschaftsjahre;

        public Wirtschaftsjahr Wirtschaftsjahr { get; private set; }

        public SachkontoSimple Kassenkonto { get; private set; }

        public Kasse Einstellungen { get; private set; }

        /// <summary>Die Einstellungen der Kasse sind gespeichert (nicht neu).</summary>
        public bool EinstellungenInitialized => Einstellungen != null && Einstellungen.Id > 0;

        /// <summary>Kostenträger werden erfasst, wenn mit Kostenstellen gebucht wird und das Wirtschaftsjahr Kostenträger führt.</summary>
        public bool EinstellungenMitKostentraeger => Einstellungen.MitKostenstellen && Wirtschaftsjahr != null && Wirtschaftsjahr.Kostentraeger;

        public KassenZeitraumdaten ZeitraumDaten { get; set; }

        /// <summary>Das Erfassungsdatum, innerhalb des Wirtschaftsjahres.</summary>
        public DateTime Datum
        {
            get { return datum; }
            set
            {
                if (Wirtschaftsjahr != null)
                {
                    if (value < Wirtschaftsjahr.Beginndatum) value = Wirtschaftsjahr.Beginndatum;
                    if (value > Wirtschaftsjahr.Endedatum) value = Wirtschaftsjahr.Endedatum;
                }
                datum = value.Date;
            }
        }

        /// <summary>Einnahmen vom Beginn des Wirtschaftsjahres bis zum Erfassungsdatum.</summary>
        public decimal Einnahmen { get; set; }

        /// <summary>Ausgaben vom Beginn des Wirtschaftsjahres bis zum Erfassungsdatum.</summary>
        public decimal Ausgaben { get; set; }

        /// <summary>Datum der letzten Buchung der Kasse im Wirtschaftsjahr (MinValue: keine).</summary>
        public DateTime DatumBuchungenBis { get; set; }

        /// <summary>Bis zu diesem Datum tragen die Buchungen das Übernahmekennzeichen (endgültig).</summary>
        public DateTime DatumEndgueltigBis { get; set; }

        /// <summary>Bis zu diesem Datum sind die Buchungen in die Finanzbuchhaltung übernommen.</summary>
        public DateTime DatumInFibuBis { get; set; }

        public int? TorderelBerater { get; }

        public int? TorderelMandant { get; }

        public Form HauptForm { get; set; }

        public Dictionary<long, SachkontoSimple> Sachkonten => sachkonten ?? (sachkonten = LoadSachkonten() ?? new Dictionary<long, SachkontoSimple>());

        public Dictionary<long, PersonenkontoSimple> Debitoren => debitoren ?? (debitoren = LoadDebitoren() ?? new Dictionary<long, PersonenkontoSimple>());

        public Dictionary<long, PersonenkontoSimple> Kreditoren => kreditoren ?? (kreditoren = LoadKreditoren() ?? new Dictionary<long, PersonenkontoSimple>());

        public Dictionary<long, Steuerschluessel> SteuerschluesselById => steuerschluesselById ?? (steuerschluesselById = LoadSteuerschluesselById() ?? new Dictionary<long, Steuerschluessel>());

        public Dictionary<long, KeyValuePair<long, string>> KostenstelleNrBez
        {
            get
            {
                if (kostenstelleNrBez == null) ReloadKostenstellenTraegerNrBez();
                return kostenstelleNrBez;
            }
        }

        public Dictionary<long, KeyValuePair<long, string>> KostentraegerNrBez
        {
            get
            {
                if (kostentraegerNrBez == null) ReloadKostenstellenTraegerNrBez();
                return kostentraegerNrBez;
            }
        }

        public abstract bool OnlineKasse { get; }

        public abstract string OfflineLaufwerk { get; }

        #endregion

        #region Stammdaten neu laden

        public virtual void ReloadSachkonten()
        {
            sachkonten = null;
        }

        public virtual void ReloadDebitoren()
        {
            debitoren = null;
        }

        public virtual void ReloadKreditoren()
        {
            kreditoren = null;
        }

        public void ReloadKostenstellenTraegerNrBez()
        {
            LoadKostenstellenTraegerNrBez(out kostenstelleNrBez, out kostentraegerNrBez);
            if (kostenstelleNrBez == null) kostenstelleNrBez = new Dictionary<long, KeyValuePair<long, string>>();
            if (kostentraegerNrBez == null) kostentraegerNrBez = new Dictionary<long, KeyValuePair<long, string>>();
        }

        #endregion

        #region Buchungsgrundlagen

        public Wirtschaftsjahr FindWirtschaftsjahr(long id)
        {
            return wirtschaftsjahre.FirstOrDefault(w => w.Id == id);
        }

        public Wirtschaftsjahr FindWirtschaftsjahr(DateTime datum)
        {
            return wirtschaftsjahre.FirstOrDefault(w => w.Beginndatum <= datum && w.Endedatum >= datum);
        }

        /// <summary>
        /// Wählt das Kassenkonto: lädt seine Einstellungen (neue, wenn keine gespeichert sind) und belegt das
        /// Wirtschaftsjahr (das bisherige, sonst das des Erfassungsdatums, sonst das letzte).
        /// </summary>
        public void BelegenBuchungsgrundlagenKassenkonto(SachkontoSimple kassenkonto)
        {
            if (kassenkonto == null) throw new ArgumentNullException(nameof(kassenkonto));
            Kassenkonto = kassenkonto;
            Einstellungen = LoadKasseEinstellungen(mandant.Id, kassenkonto.Id)
                ?? new Kasse { MandantId = mandant.Id, KontoId = kassenkonto.Id };
            Wirtschaftsjahr wj = Wirtschaftsjahr ?? FindWirtschaftsjahr(datum) ?? wirtschaftsjahre.LastOrDefault();
            if (wj != null)
                BelegenBuchungsgrundlagenWirtschaftsjahr(wj);
        }

        /// <summary>Übernimmt geänderte Einstellungen der Kasse.</summary>
        public void BelegenBuchungsgrundlagenEinstellungen(Kasse einstellungen)
        {
            if (einstellungen == null) throw new ArgumentNullException(nameof(einstellungen));
            Einstellungen = einstellungen;
        }

        /// <summary>
        /// Wechselt das Wirtschaftsjahr: lädt die Zeitraumdaten der Kasse, die Stände (endgültig, in Fibu, letzte Buchung)
        /// und belegt das Erfassungsdatum neu.
        /// </summary>
        public void BelegenBuchungsgrundlagenWirtschaftsjahr(Wirtschaftsjahr wirtschaftsjahr)
        {
            if (wirtschaftsjahr == null) throw new ArgumentNullException(nameof(wirtschaftsjahr));
            Wirtschaftsjahr = wirtschaftsjahr;
            Einstellungen.WirtschaftsjahrId = wirtschaftsjahr.Id;
            buchungenJeTag.Clear();
            bewegungenJeBericht.Clear();
            kassenberichte = null;

            ZeitraumDaten = LoadKasseZeitraumdaten(mandant.Id, Kassenkonto.Id, wirtschaftsjahr.Id)
                ?? new KassenZeitraumdaten { MandantId = mandant.Id, KontoId = Kassenkonto.Id, WirtschaftsjahrId = wirtschaftsjahr.Id };
            DatumEndgueltigBis = GetKasseEndgültigFibuBis(mandant.Id, Kassenkonto.Id, wirtschaftsjahr.Id, false);
            DatumInFibuBis = GetKasseEndgültigFibuBis(mandant.Id, Kassenkonto.Id, wirtschaftsjahr.Id, true);
            DatumBuchungenBis = GetKasseLetztesBuchungsdatum(mandant.Id, Kassenkonto.Id, wirtschaftsjahr.Endedatum, false);
            if (DatumBuchungenBis < wirtschaftsjahr.Beginndatum)
                DatumBuchungenBis = DateTime.MinValue;

            // Erfassungsdatum: heute im Jahr, sonst der Tag der letzten Buchung, sonst der Jahresbeginn.
            if (DateTime.Today >= wirtschaftsjahr.Beginndatum && DateTime.Today <= wirtschaftsjahr.Endedatum)
                Datum = DateTime.Today;
            else if (DatumBuchungenBis != DateTime.MinValue)
                Datum = DatumBuchungenBis;
            else
                Datum = wirtschaftsjahr.Beginndatum;
        }

        /// <summary>Rechnet die Einnahmen und Ausgaben bis zum Erfassungsdatum und liest dessen Buchungen.</summary>
        public void BelegenBuchungsgrundlagenZuDatum()
        {
            decimal[] ea = GetKassenEinnahmenAusgabenInt(Datum);
            Einnahmen = ea[0];
            Ausgaben = ea[1];
            LesenBuchungenZuDatum(Datum, Datum);
        }

        #endregion

        #region Buchungen

        /// <summary>Liest die Buchungen der Tage von..bis (neu) in den Zwischenspeicher.</summary>
        public void LesenBuchungenZuDatum(DateTime vonDatum, DateTime bisDatum)
        {
            vonDatum = vonDatum.Date;
            bisDatum = bisDatum.Date;
            for (DateTime d = vonDatum; d <= bisDatum; d = d.AddDays(1))
                buchungenJeTag[d] = new List<KassenBuchung>();
            foreach (KassenBuchung b in LoadKasseBuchungen(mandant.Id, Kassenkonto.Id, vonDatum, bisDatum) ?? new List<KassenBuchung>())
            {
                if (!buchungenJeTag.TryGetValue(b.Datum.Date, out List<KassenBuchung> list))
                    buchungenJeTag[b.Datum.Date] = list = new List<KassenBuchung>();
                list.Add(b);
            }
            foreach (List<KassenBuchung> list in buchungenJeTag.Values)
                list.Sort((x, y) => x.Beleg.CompareTo(y.Beleg));
        }

        /// <summary>Die Buchungen des Tages (gelesen, wenn sie noch nicht im Zwischenspeicher stehen).</summary>
        public List<KassenBuchung> GetBuchungenFuerDatum(DateTime datum)
        {
            if (!buchungenJeTag.TryGetValue(datum.Date, out List<KassenBuchung> list))
            {
                LesenBuchungenZuDatum(datum, datum);
                list = buchungenJeTag[datum.Date];
            }
            return list;
        }

        /// <summary>Die Buchungen des Tages aus dem Zwischenspeicher; false, wenn der Tag keine hat.</summary>
        public bool TryGetBuchungenFuerDatum(DateTime datum, out List<KassenBuchung> buchungen)
        {
            return buchungenJeTag.TryGetValue(datum.Date, out buchungen) && buchungen.Count > 0;
        }

        /// <summary>Es gibt Buchungen am Tag (MinValue: im ganzen Wirtschaftsjahr).</summary>
        public bool ContainsBuchungen(DateTime datum)
        {
            if (datum == DateTime.MinValue)
                return GetBebuchteTage().Count > 0;
            return GetBuchungenFuerDatum(datum).Count > 0;
        }

        /// <summary>Speichert eine Buchung und legt das gespeicherte Objekt in den Zwischenspeicher.</summary>
        public KassenBuchung SaveKasseBuchungInt(KassenBuchung buchung, bool warnungStattInfo)
        {
            if (buchung == null) throw new ArgumentNullException(nameof(buchung));
            List<KassenBuchung> saved = SaveKasseBuchungen(new List<KassenBuchung> { buchung });
            KassenBuchung result = saved?.FirstOrDefault();
            if (result == null)
                return null;
            foreach (List<KassenBuchung> list in buchungenJeTag.Values)
                list.RemoveAll(b => b.Id == result.Id || ReferenceEquals(b, buchung));
            List<KassenBuchung> tag = GetBuchungenFuerDatum(result.Datum);
            if (!tag.Any(b => b.Id == result.Id))
                tag.Add(result);
            tag.Sort((x, y) => x.Beleg.CompareTo(y.Beleg));
            if (result.Datum.Date > DatumBuchungenBis)
                DatumBuchungenBis = result.Datum.Date;
            return result;
        }

        /// <summary>Speichert mehrere Buchungen (Übernahmekennzeichen) und erneuert den Zwischenspeicher ihrer Tage.</summary>
        public List<KassenBuchung> SaveKasseBuchungenInt(List<KassenBuchung> buchungen)
        {
            List<KassenBuchung> saved = SaveKasseBuchungen(buchungen) ?? new List<KassenBuchung>();
            foreach (DateTime tag in saved.Select(b => b.Datum.Date).Distinct().ToList())
                buchungenJeTag.Remove(tag);
            return saved;
        }

        public void DeleteKasseBuchungInt(KassenBuchung buchung)
        {
            if (buchung == null) throw new ArgumentNullException(nameof(buchung));
            DeleteKasseBuchungen(new List<KassenBuchung> { buchung });
            if (buchungenJeTag.TryGetValue(buchung.Datum.Date, out List<KassenBuchung> list))
                list.RemoveAll(b => b.Id == buchung.Id);
            DatumBuchungenBis = GetKasseLetztesBuchungsdatum(mandant.Id, Kassenkonto.Id, Wirtschaftsjahr.Endedatum, false);
            if (DatumBuchungenBis < Wirtschaftsjahr.Beginndatum)
                DatumBuchungenBis = DateTime.MinValue;
        }

        /// <summary>Einnahmen [0] und Ausgaben [1] vom Beginn des Wirtschaftsjahres bis zum Datum.</summary>
        public decimal[] GetKassenEinnahmenAusgabenInt(DateTime bisDatum)
        {
            return GetKassenEinnahmenAusgabenInt(Wirtschaftsjahr.Beginndatum, bisDatum);
        }

        /// <summary>Einnahmen [0] und Ausgaben [1] der Tage von..bis.</summary>
        public decimal[] GetKassenEinnahmenAusgabenInt(DateTime vonDatum, DateTime bisDatum)
        {
            if (bisDatum < vonDatum)
                return new decimal[2];
            return GetKasseEinnahmenAusgaben(mandant.Id, Kassenkonto.Id, vonDatum, bisDatum) ?? new decimal[2];
        }

        /// <summary>Die Tage des Wirtschaftsjahres mit Buchungen, aufsteigend.</summary>
        public IList<DateTime> GetBebuchteTage()
        {
            Dictionary<DateTime, int> tage = GetKasseBebuchteTage(mandant.Id, Kassenkonto.Id, Wirtschaftsjahr.Id);
            return tage == null ? new List<DateTime>() : tage.Keys.OrderBy(d => d).ToList();
        }

        public DateTime GetLetztesBebuchtesDatum()
        {
            IList<DateTime> tage = GetBebuchteTage();
            return tage.Count == 0 ? DateTime.MinValue : tage[tage.Count - 1];
        }

        /// <summary>Datum der letzten Buchung bis zum Datum (MinValue: bis Jahresende).</summary>
        public DateTime GetLetztesBuchungsdatum(DateTime bisDatum, bool geloeschte)
        {
            if (bisDatum == DateTime.MinValue)
                bisDatum = Wirtschaftsjahr.Endedatum;
            return GetKasseLetztesBuchungsdatum(mandant.Id, Kassenkonto.Id, bisDatum, geloeschte);
        }

        public int GetLetzteBelegnummer(DateTime datum)
        {
            return GetKasseLetzteBelegnummer(mandant.Id, Wirtschaftsjahr.Id, Kassenkonto.Id, datum);
        }

        /// <summary>
        /// Die nächste Belegnummer zum Datum: nach der letzten vergebenen Nummer bis zum Datum; ohne Buchungen die in den
        /// Zeitraumdaten eingestellte Nummer plus eins.
        /// </summary>
        public int GetNaechsteBelegnummer(DateTime datum)
        {
            int letzte = GetLetzteBelegnummer(datum);
            if (letzte <= 0)
                letzte = ZeitraumDaten.Belegnummer;
            return letzte + 1;
        }

        /// <summary>Erhöht die Belegnummern der Buchungen nach dem Datum ab der Belegnummer um den Wert.</summary>
        public void UpdateBelegnummernInt(DateTime bisDatum, int wert, long belegNr)
        {
            UpdateBelegnummern(mandant.Id, Kassenkonto.Id, bisDatum, belegNr, wert);
            foreach (DateTime tag in buchungenJeTag.Keys.Where(d => d > bisDatum.Date).ToList())
                buchungenJeTag.Remove(tag);
        }

        #endregion

        #region Einstellungen, Zeitraumdaten

        public Kasse SaveKasseEinstellungenInt(bool warnungStattInfo)
        {
            Kasse saved = SaveKasseEinstellungen(Einstellungen);
            if (saved != null)
                Einstellungen = saved;
            return saved;
        }

        public KassenZeitraumdaten SaveKasseZeitraumdatenInt(bool warnungStattInfo = false)
        {
            KassenZeitraumdaten saved = SaveKasseZeitraumdaten(ZeitraumDaten);
            if (saved != null)
                ZeitraumDaten = saved;
            return saved;
        }

        public KassePrivilegeEnum GetKassePrivilegeInt()
        {
            return (KassePrivilegeEnum)GetKassePrivilege(mandant.Id);
        }

        #endregion

        #region Kassenberichte

        private Dictionary<DateTime, KassenBericht> Kassenberichte
        {
            get
            {
                if (kassenberichte == null)
                    kassenberichte = LoadKassenBerichte(mandant.Id, Kassenkonto.Id, Wirtschaftsjahr.Beginndatum, Wirtschaftsjahr.Endedatum)
                        ?? new Dictionary<DateTime, KassenBericht>();
                return kassenberichte;
            }
        }

        public bool TryGetKassenbericht(DateTime datum, out KassenBericht kassenbericht)
        {
            return Kassenberichte.TryGetValue(datum.Date, out kassenbericht);
        }

        public List<KassenBericht> GetKassenberichte(IComparer<KassenBericht> comparer)
        {
            List<KassenBericht> list = Kassenberichte.Values.ToList();
            list.Sort(comparer);
            return list;
        }

        /// <summary>Der Kassenbericht mit dem spätesten Datum, sonst ein leerer zum Tag vor Beginn des Wirtschaftsjahres.</summary>
        public KassenBericht GetLetztenKassenbericht()
        {
            KassenBericht letzter = Kassenberichte.Values.OrderBy(k => k.Datum).LastOrDefault();
            return letzter ?? new KassenBericht { Datum = Wirtschaftsjahr.Beginndatum.AddDays(-1) };
        }

        public KassenBericht SaveKassenBerichtInt(KassenBericht kassenbericht, bool warnungStattInfo = false)
        {
            if (kassenbericht == null) throw new ArgumentNullException(nameof(kassenbericht));
            KassenBericht saved = SaveKassenberichte(new List<KassenBericht> { kassenbericht })?.FirstOrDefault();
            if (saved != null)
                Kassenberichte[saved.Datum.Date] = saved;
            return saved;
        }

        public void DeleteKassenberichtInt(KassenBericht kassenbericht)
        {
            if (kassenbericht == null) throw new ArgumentNullException(nameof(kassenbericht));
            DeleteKassenberichte(new List<KassenBericht> { kassenbericht });
            Kassenberichte.Remove(kassenbericht.Datum.Date);
            bewegungenJeBericht.Remove(kassenbericht.Id);
        }

        /// <summary>
        /// True (after telling the user) when one of the reports was changed or deleted in the
        /// storage since it was loaded here; the cached reports are then read again.
        /// </summary>
        public bool CheckKassenBerichtChanged(IEnumerable<KassenBericht> berichte)
        {
            if (berichte == null) throw new ArgumentNullException(nameof(berichte));
            foreach (KassenBericht bericht in berichte)
            {
                if (bericht == null || bericht.Id <= 0)
                    continue;
                Dictionary<DateTime, KassenBericht> gespeichert = LoadKassenBerichte(mandant.Id, Kassenkonto.Id, bericht.Datum.Date, bericht.Datum.Date);
                if (gespeichert == null || !gespeichert.TryGetValue(bericht.Datum.Date, out KassenBericht aktuell)
                    || aktuell.Id != bericht.Id || !KassenBericht.BaseObjectEquals(aktuell, bericht))
                {
                    kassenberichte = null;
                    MessageBox.Show(string.Format("Der Kassenbericht für den {0} wurde zwischenzeitlich geändert oder gelöscht. Die Daten werden neu geladen.", bericht.Datum.ToShortDateString()),
                        "Kassenbericht geändert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return true;
                }
            }
            return false;
        }

        /// <summary>Sets a final report back to not final and saves it.</summary>
        public KassenBericht UndoKassenBerichtEndgueltig(KassenBericht kassenbericht)
        {
            if (kassenbericht == null) throw new ArgumentNullException(nameof(kassenbericht));
            kassenbericht.Endgueltig = false;
            return SaveKassenBerichtInt(kassenbericht);
        }

        public List<KassenBerichtBewegung> GetKassenBerichtBewegungen(KassenBericht kassenbericht)
        {
            if (kassenbericht == null || kassenbericht.Id <= 0)
                return new List<KassenBerichtBewegung>();
            if (!bewegungenJeBericht.TryGetValue(kassenbericht.Id, out List<KassenBerichtBewegung> list))
                bewegungenJeBericht[kassenbericht.Id] = list = LoadKassenBerichtBewegungen(mandant.Id, kassenbericht.Id) ?? new List<KassenBerichtBewegung>();
            return list;
        }

        public List<KassenBerichtBewegung> SaveKassenBerichtBewegungenInt(DateTime datum, List<KassenBerichtBewegung> bewegungen)
        {
            List<KassenBerichtBewegung> saved = SaveKassenBerichtBewegungen(mandant.Id, bewegungen) ?? new List<KassenBerichtBewegung>();
            if (TryGetKassenbericht(datum, out KassenBericht kb))
                bewegungenJeBericht[kb.Id] = saved;
            return saved;
        }

        public List<KassenBerichtBewegung> GetCloneKassenBerichtBewegungen(IEnumerable<KassenBerichtBewegung> bewegungen)
        {
            return bewegungen == null ? new List<KassenBerichtBewegung>() : bewegungen.Select(b => (KassenBerichtBewegung)b.Clone()).ToList();
        }

        /// <summary>Die Summen der Bewegungen eines Kassenberichts je Art.</summary>
        public KassenberichtSummen GetKassenberichtSummen(IEnumerable<KassenBerichtBewegung> bewegungen)
        {
            var summen = new KassenberichtSummen();
            foreach (KassenBerichtBewegung b in bewegungen ?? Enumerable.Empty<KassenBerichtBewegung>())
            {
                if (b.IsTeilbewegung)
                    continue;
                switch (b.Art)
                {
                    case KassenberichtBewegung.Betriebsausgaben: summen.Betriebsausgaben += b.Betrag; break;
                    case KassenberichtBewegung.Barentnahmen: summen.BarEntnahmen += b.Betrag; break;
                    case KassenberichtBewegung.Bareinlagen: summen.BarEinlagen += b.Betrag; break;
                    case KassenberichtBewegung.Rechnungen: summen.Rechnungen += b.Betrag; break;
                }
            }
            return summen;
        }

        /// <summary>Der gezählte Geldbestand des Zählprotokolls.</summary>
        public decimal GetSummeZaehlprotokoll(KassenBericht kb)
        {
            if (kb == null)
                return 0m;
            return kb.Schein500 * 500m + kb.Schein200 * 200m + kb.Schein100 * 100m + kb.Schein50 * 50m + kb.Schein20 * 20m
                + kb.Schein10 * 10m + kb.Schein5 * 5m + kb.Muenze2 * 2m + kb.Muenze1 * 1m + kb.Muenze50 * 0.5m + kb.Muenze20 * 0.2m
                + kb.Muenze10 * 0.1m + kb.Muenze05 * 0.05m + kb.Muenze02 * 0.02m + kb.Muenze01 * 0.01m;
        }

        #endregion

        #region Eingabefelder

        /// <summary>
        /// Beim Betreten eines Eingabefelds wird sein Inhalt markiert, damit die Eingabe ihn ersetzt.
        /// </summary>
        public static void FeldGotFocus(TextBox textBox, KasseFeldArtEnum feldArt)
        {
            textBox.SelectAll();
        }

        /// <summary>
        /// Prüft und formatiert die Eingabe beim Verlassen eines Felds nach seiner Art. True heißt: die Eingabe ist
        /// ungültig, der Fokus bleibt im Feld. Leere Beträge und positive Zahlen werden zu 0, ein kurzes Datum (TTMM, TT.MM) wird zu TT.MM.
        /// </summary>
        public static bool FeldLostFocus(TextBox textBox, KasseFeldArtEnum feldArt)
        {
            string text = textBox.Text.Trim();
            switch (feldArt)
            {
                case KasseFeldArtEnum.Decimal:
                case KasseFeldArtEnum.DecimalNurPositiv:
                    decimal betrag = 0m;
                    if (text.Length > 0 && !decimal.TryParse(text, out betrag))
                        return Ungueltig(textBox, "Bitte einen Betrag eingeben.");
                    if (feldArt == KasseFeldArtEnum.DecimalNurPositiv && betrag < 0)
                        return Ungueltig(textBox, "Der Betrag darf nicht negativ sein.");
                    textBox.Text = betrag.ToString("N2");
                    return false;

                case KasseFeldArtEnum.Numerisch:
                case KasseFeldArtEnum.NumerischNurPositiv:
                    long zahl = 0;
                    if (text.Length > 0 && !long.TryParse(text, out zahl))
                        return Ungueltig(textBox, "Bitte eine Zahl eingeben.");
                    if (feldArt == KasseFeldArtEnum.NumerischNurPositiv && zahl < 0)
                        return Ungueltig(textBox, "Die Zahl darf nicht negativ sein.");
                    textBox.Text = text.Length > 0 || feldArt == KasseFeldArtEnum.NumerischNurPositiv ? zahl.ToString() : string.Empty;
                    return false;

                case KasseFeldArtEnum.DatumKurz:
                    string ziffern = new string(text.Where(char.IsDigit).ToArray());
                    int tag, monat;
                    if (ziffern.Length != 4 || !int.TryParse(ziffern.Substring(0, 2), out tag) || !int.TryParse(ziffern.Substring(2, 2), out monat)
                        || monat < 1 || monat > 12 || tag < 1 || tag > DateTime.DaysInMonth(2000, monat))
                        return Ungueltig(textBox, "Bitte ein Datum im Format TT.MM eingeben.");
                    textBox.Text = string.Format("{0:00}.{1:00}.", tag, monat);
                    return false;

                case KasseFeldArtEnum.DatumNormal:
                    DateTime datum;
                    if (!DateTime.TryParse(text, out datum))
                        return Ungueltig(textBox, "Bitte ein Datum eingeben.");
                    textBox.Text = datum.ToString("dd.MM.yyyy");
                    return false;

                default:
                    return false;
            }
        }

        private static bool Ungueltig(TextBox textBox, string meldung)
        {
            MessageBox.Show(textBox.FindForm(), meldung, "Eingabe ungültig", MessageBoxButtons.OK, MessageBoxIcon.Error);
            textBox.SelectAll();
            return true;
        }

        #endregion

        #region Datenzugriff (abgeleitete Klasse)

        public abstract Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds, bool reload);
        public abstract Dictionary<long, Steuerschluessel> CheckLoadSteuerschluessel(IEnumerable<long> stsIds);
        protected abstract Dictionary<long, SachkontoSimple> LoadSachkonten();
        protected abstract Dictionary<long, PersonenkontoSimple> LoadDebitoren();
        protected abstract Dictionary<long, PersonenkontoSimple> LoadKreditoren();
        protected abstract Dictionary<long, Steuerschluessel> LoadSteuerschluesselById();
        protected abstract void LoadKostenstellenTraegerNrBez(out Dictionary<long, KeyValuePair<long, string>> kostenstellen, out Dictionary<long, KeyValuePair<long, string>> kostentraeger);
        protected abstract Kasse LoadKasseEinstellungen(long mandantId, long kontoId);
        protected abstract Kasse SaveKasseEinstellungen(Kasse einstellungen);
        protected abstract KassenZeitraumdaten LoadKasseZeitraumdaten(long mandantId, long kontoId, long wjId);
        protected abstract KassenZeitraumdaten SaveKasseZeitraumdaten(KassenZeitraumdaten zrdata);
        protected abstract List<KassenBuchung> LoadKasseBuchungen(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum);
        protected abstract List<KassenBuchung> LoadKassebuchungenEx(long mandantId, long kontoId, string fuerTage);
        protected abstract List<KassenBuchung> SaveKasseBuchungen(List<KassenBuchung> buchungen);
        protected abstract void DeleteKasseBuchungen(List<KassenBuchung> buchungen);
        protected abstract DateTime GetKasseEndgültigFibuBis(long mandantId, long kontoId, long wjId, bool inFibu);
        protected abstract decimal[] GetKasseEinnahmenAusgaben(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum);
        protected abstract int GetKasseLetzteBelegnummer(long mandantId, long wirtschaftsjahrId, long kontoId, DateTime datum);
        protected abstract DateTime GetKasseLetztesBuchungsdatum(long mandantId, long kontoId, DateTime datum, bool geloeschte);
        protected abstract void UpdateBelegnummern(long mandantId, long kontoId, DateTime bisDatum, long belegNr, int wert);
        protected abstract Dictionary<DateTime, int> GetKasseBebuchteTage(long mandantId, long kontoId, long wjId);
        protected abstract Dictionary<DateTime, KassenBericht> LoadKassenBerichte(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum);
        protected abstract List<KassenBericht> SaveKassenberichte(List<KassenBericht> kassenberichte);
        protected abstract void DeleteKassenberichte(List<KassenBericht> kassenberichte);
        protected abstract List<KassenBerichtBewegung> LoadKassenBerichtBewegungen(long mandantId, long kassenberichtId);
        protected abstract List<KassenBerichtBewegung> SaveKassenBerichtBewegungen(long mandantId, List<KassenBerichtBewegung> bewegungen);
        protected abstract void DeleteKassenBerichtBewegungen(long mandantId, List<KassenBerichtBewegung> bewegungen);
        protected abstract string GetKasseLizenznehmer(long mandantId);
        protected abstract int GetKassePrivilege(long mandantId);
        protected abstract DokBase CreateDokument(string fileName, DokumentHerkunft dokumentHerkunft, long mandantId, long wirtschaftsjahrId, string bezeichnung, bool readOnly);
        protected abstract bool CheckLicenceNewKassenkonto(long mandantId, out int? licenseCheckResult);
        public abstract List<KassenBuchung> LoadKasseBuchungHistory(long mandantId, long buchungId);
        public abstract List<KassenBericht> LoadKassenBerichtHistory(long mandantId, long kassenberichtId);
        public abstract List<KeyValuePair<DateTime, string>> LoadKasseBuchungstexte(long mandantId, long kontoId, DateTime bisDatum, int limit);
        public abstract bool ShowMandantSachkontenDialog();
        public abstract decimal? CalcBruttobetrag(decimal netto, long stsId, long kontoId, long gKontoId);
        public abstract Dictionary<string, List<Dokument>> LoadKasseDokumente(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum);
        public abstract List<Dokument> LoadKasseBuchungDokumente(long mandantId, long buchungId);
        public abstract void AddFileToKasseBuchung(KassenBuchung buchung, string file);
        public abstract void RemoveDokumentFromKasseBuchung(KassenBuchung buchung, long dokumentId);
        public abstract Stream ExportKasseBuchungen(long mandantId, IEnumerable<long> buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant);
        public abstract Dxso SaveKasseDxsoExport(List<KassenBuchung> buchungen, Dxso dxso);
        public abstract Dxso LoadKasseDxso(long mandantId, long dxsoId);
        public abstract void AsyncLoadDokumentContent(long mandantId, long dokumentId, ReadFromStream readFromStream, object userState);
        public abstract Person LoadPerson(long personId);
        public abstract Kontenplan LoadKontenplan(long kontenplanId);
        public abstract string GetCurrentUserName();
        public abstract bool IsFibuMaskeAktiv(long wirtschaftsjahrid);
        public abstract long FindImportableArchivKontoForMandant(Wirtschaftsjahr wirtschaftsjahr, string ktoNr, out bool isHauptKonto);
        public abstract long CopyArchivKontoToMandant(long mandantId, long archivKontoId);
        public abstract Sachkonto SaveSachkonto(Sachkonto konto);
        public abstract Dictionary<long, Sachkonto> LoadSachkonten(IEnumerable<long> kontenIds, bool loadKtoNrZuordnungen);
        public abstract void ImportDebitorenKreditoren(long mandantId);
        public abstract void ImportKostenstellenTraeger(long mandantId);
        // betrag is null where the typed amount did not parse (TeilbuchungenDialog).
        // Nur die Offline-Kasse öffnet die OP-Suche (die Aufrufer fragen zuerst !OnlineKasse); die Online-
        // KasseManagement (068) überschreibt sie nicht, daher wählt die Basis keinen offenen Posten.
        public virtual OposZahlungsbeleg ShowDialogOpos(IWin32Window owner, KassenBuchung buchung, string belegnummer, PersonenkontoSimple konto, decimal? betrag, out decimal skontobetrag)
        {
            skontobetrag = 0m;
            return null;
        }
        public abstract bool CheckShowDialogTextbausteine(KassenBuchung buchung, string searchText, bool showDialog, bool ifNoDataKeepKuerzel, out string parsedText);
        public abstract bool CheckShowDialogTextbausteine(KassenBerichtBewegung bewegung, DateTime datum, string searchText, bool showDialog, bool ifNoDataKeepKuerzel, out string parsedText);

        #endregion

        #region Anzeige, Prüfungen

        /// <summary>Nummer [0] und Bezeichnung [1] eines Sach- oder Personenkontos (leer, wenn unbekannt).</summary>
        public string[] GetKontoFuerAnzeige(long kontoId)
        {
            if (kontoId > 0)
            {
                if (Sachkonten.TryGetValue(kontoId, out SachkontoSimple sk))
                    return new[] { sk.DisplayNummer, sk.BezeichnungFibu };
                PersonenkontoSimple pk = GetPersonenkonto(kontoId);
                if (pk != null)
                    return new[] { pk.DisplayNummer, pk.BezeichnungFibu };
            }
            return new[] { string.Empty, string.Empty };
        }

        /// <summary>Nummer [0] und Bezeichnung [1] eines Steuerschlüssels zum Erfassungsdatum ("0" und leer, wenn unbekannt:
        /// die Übersichten zeigen die Nummer als Zahl).</summary>
        public string[] GetSteuerschluesselFuerAnzeige(long steuerschluesselId)
        {
            if (steuerschluesselId > 0 && SteuerschluesselById.TryGetValue(steuerschluesselId, out Steuerschluessel sts))
            {
                Steuerschluesseldaten daten = sts.Daten?.Where(d => d.GueltigAb <= Datum).OrderBy(d => d.GueltigAb).LastOrDefault();
                return new[] { sts.Nummer.ToString(), daten?.Bezeichnung ?? string.Empty };
            }
            return new[] { "0", string.Empty };
        }

        /// <summary>Nummer [0] und Bezeichnung [1] einer Kostenstelle oder (<paramref name="kostentraeger"/>) eines Kostenträgers.</summary>
        public string[] GetSolmerexKtrFuerAnzeige(long id, bool kostentraeger)
        {
            Dictionary<long, KeyValuePair<long, string>> liste = kostentraeger ? KostentraegerNrBez : KostenstelleNrBez;
            if (id > 0 && liste.TryGetValue(id, out KeyValuePair<long, string> nrBez))
                return new[] { nrBez.Key.ToString(), nrBez.Value };
            return new[] { string.Empty, string.Empty };
        }

        public string[] GetKostenstelleFuerAnzeige(long kostenstelleId)
        {
            return GetSolmerexKtrFuerAnzeige(kostenstelleId, false);
        }

        public PersonenkontoSimple GetPersonenkonto(long kontoId)
        {
            if (Debitoren.TryGetValue(kontoId, out PersonenkontoSimple pk) || Kreditoren.TryGetValue(kontoId, out pk))
                return pk;
            return null;
        }

        public bool IsPersonenkonto(long kontoId)
        {
            return kontoId > 0 && GetPersonenkonto(kontoId) != null;
        }

        /// <summary>Prüft einen eingegebenen Betrag: eine Zahl größer als null mit höchstens zwei Nachkommastellen.</summary>
        public bool CheckBetrag(string text, out decimal betrag, out string fehlermeldung)
        {
            fehlermeldung = null;
            if (!decimal.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out betrag))
            {
                fehlermeldung = "Bitte geben Sie einen gültigen Betrag ein.";
                return false;
            }
            if (betrag <= 0m)
            {
                fehlermeldung = "Der Betrag muss größer als 0 sein.";
                return false;
            }
            if (decimal.Round(betrag, 2) != betrag)
            {
                fehlermeldung = "Der Betrag darf höchstens zwei Nachkommastellen haben.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sucht das Gegenkonto zur eingegebenen Nummer unter den Sachkonten, bei Kassen mit Personenkonten auch unter Debitoren
        /// und Kreditoren. Mit <paramref name="pruefeGueltigkeit"/> muss das Konto zum Erfassungsdatum gültig sein.
        /// Ein leeres Feld ist kein Konto.
        /// </summary>
        public bool CheckKonto(string text, bool pruefeGueltigkeit, out IKontoSimple konto, out string fehlermeldung)
        {
            konto = null;
            fehlermeldung = null;
            string nummer = (text ?? string.Empty).Trim();
            if (nummer.Length == 0)
            {
                fehlermeldung = "Bitte geben Sie ein Konto ein.";
                return false;
            }
            konto = Sachkonten.Values.FirstOrDefault(k => k.DisplayNummer == nummer || k.Kontonummer == nummer);
            if (konto == null && (Einstellungen == null || Einstellungen.MitPersonenkonten))
                konto = (IKontoSimple)Debitoren.Values.FirstOrDefault(k => k.DisplayNummer == nummer || k.Nummer == nummer)
                    ?? Kreditoren.Values.FirstOrDefault(k => k.DisplayNummer == nummer || k.Nummer == nummer);
            if (konto == null)
            {
                fehlermeldung = string.Format("Das Konto {0} ist nicht vorhanden.", nummer);
                return false;
            }
            if (konto.Id == Kassenkonto.Id)
            {
                fehlermeldung = "Das Kassenkonto kann nicht Gegenkonto sein.";
                konto = null;
                return false;
            }
            if (pruefeGueltigkeit && (konto.BeginnKonto.Date > Datum.Date && konto.BeginnKonto > DateTime.FromOADate(0)
                || konto.EndeKonto > DateTime.FromOADate(0) && konto.EndeKonto.Date < Datum.Date))
            {
                fehlermeldung = string.Format("Das Konto {0} ist am {1:dd.MM.yyyy} nicht gültig.", nummer, Datum);
                konto = null;
                return false;
            }
            return true;
        }

        /// <summary>Wie <see cref="CheckKonto(string, bool, out IKontoSimple, out string)"/> für das Gegenkonto einer Kassenberichtsbewegung.</summary>
        public bool CheckKonto(string text, bool pruefeGueltigkeit, KassenberichtBewegung art, out IKontoSimple konto, out string fehlermeldung)
        {
            return CheckKonto(text, pruefeGueltigkeit, out konto, out fehlermeldung);
        }

        /// <summary>
        /// Sucht den Steuerschlüssel zur eingegebenen Nummer. Ein leeres Feld heißt: ohne Steuerschlüssel (Id und Nummer 0).
        /// </summary>
        public bool CheckSteuerschluessel(string text, out long steuerschluesselId, out int nummer, out string fehlermeldung)
        {
            steuerschluesselId = 0;
            nummer = 0;
            fehlermeldung = null;
            string eingabe = (text ?? string.Empty).Trim();
            if (eingabe.Length == 0)
                return true;
            if (!int.TryParse(eingabe, out int schluessel))
            {
                fehlermeldung = "Bitte geben Sie einen Steuerschlüssel als Zahl ein.";
                return false;
            }
            if (schluessel == 0)
                return true;
            Steuerschluessel sts = SteuerschluesselById.Values.FirstOrDefault(s => s.Nummer == schluessel);
            if (sts == null)
            {
                fehlermeldung = string.Format("Der Steuerschlüssel {0} ist nicht vorhanden.", schluessel);
                return false;
            }
            steuerschluesselId = sts.Id;
            nummer = sts.Nummer;
            return true;
        }

        /// <summary>
        /// Hat das Sachkonto zum Erfassungsdatum einen eigenen Steuerschlüssel, der vom erfassten abweicht, ersetzt er ihn
        /// (true). Sonst bleibt der erfasste Steuerschlüssel (false).
        /// </summary>
        public bool CheckKontoSteuerschluessel(IKontoSimple konto, ref long steuerschluesselId)
        {
            Sachkontodaten daten = FindSachkontodaten(konto?.Id ?? 0);
            if (daten == null || daten.SteuerschluesselId == 0 || daten.SteuerschluesselId == steuerschluesselId)
                return false;
            steuerschluesselId = daten.SteuerschluesselId;
            return true;
        }

        /// <summary>
        /// Sucht die Kostenstelle (oder mit <paramref name="kostentraeger"/> den Kostenträger) zur eingegebenen Nummer.
        /// Ein leeres Feld übernimmt die Stammkostenstelle des Gegenkontos, sonst bleibt es ohne (Id und Nummer 0).
        /// </summary>
        public bool CheckSolmerexKtr(string text, bool kostentraeger, long gegenkontoId, out long id, out long nummer, out string fehlermeldung)
        {
            id = 0;
            nummer = 0;
            fehlermeldung = null;
            Dictionary<long, KeyValuePair<long, string>> liste = kostentraeger ? KostentraegerNrBez : KostenstelleNrBez;
            string eingabe = (text ?? string.Empty).Trim();
            if (eingabe.Length == 0 || eingabe == "0")
            {
                Sachkontodaten daten = FindSachkontodaten(gegenkontoId);
                long stammId = daten == null ? 0 : kostentraeger ? daten.KtrId : daten.SolmerexId;
                if (stammId > 0 && liste.TryGetValue(stammId, out KeyValuePair<long, string> stamm))
                {
                    id = stammId;
                    nummer = stamm.Key;
                }
                return true;
            }
            if (!long.TryParse(eingabe, out long nr))
            {
                fehlermeldung = "Bitte geben Sie eine Nummer ein.";
                return false;
            }
            foreach (KeyValuePair<long, KeyValuePair<long, string>> eintrag in liste)
            {
                if (eintrag.Value.Key == nr)
                {
                    id = eintrag.Key;
                    nummer = nr;
                    return true;
                }
            }
            fehlermeldung = string.Format(kostentraeger ? "Der Kostenträger {0} ist nicht vorhanden." : "Die Kostenstelle {0} ist nicht vorhanden.", nr);
            return false;
        }

        /// <summary>Eine Buchung auf ein GuV-Konto braucht eine Kostenstelle, wenn die Kasse mit Kostenstellen arbeitet.</summary>
        public bool IsKostenstelleRequired(long kontoId)
        {
            return Einstellungen != null && Einstellungen.MitKostenstellen && kontoId > 0
                && Sachkonten.TryGetValue(kontoId, out SachkontoSimple konto) && konto.BilanzGuv == Kontenzuordnung.GuV;
        }

        /// <summary>Die Zeitraumdaten eines Sachkontos zum Erfassungsdatum (null bei Personenkonten oder unbekannten Konten).</summary>
        private Sachkontodaten FindSachkontodaten(long kontoId)
        {
            if (kontoId <= 0 || !Sachkonten.ContainsKey(kontoId))
                return null;
            Dictionary<long, Konto> konten = CheckLoadKonten(new[] { kontoId }, false);
            Sachkonto sachkonto = konten != null && konten.TryGetValue(kontoId, out Konto k) ? k as Sachkonto : null;
            return sachkonto?.FindDaten(Datum);
        }

        /// <summary>Kontenauswahl (Sachkonten, bei Personenkonten auch Debitoren und Kreditoren), gefiltert mit dem Suchtext.</summary>
        public bool FindKonto(IWin32Window owner, string suchtext, ref IKontoSimple konto)
        {
            IEnumerable<IKontoSimple> konten = Sachkonten.Values.Where(k => k.Id != Kassenkonto.Id).Cast<IKontoSimple>();
            if (Einstellungen == null || Einstellungen.MitPersonenkonten)
                konten = konten.Concat(Debitoren.Values).Concat(Kreditoren.Values);
            IKontoSimple gewaehlt = konto;
            object auswahl = ShowAuswahl(owner, "Konto auswählen", suchtext,
                konten.Select(k => new SelectionSimpleForm.Selectable(k.DisplayNummer, k.BezeichnungFibu, k)),
                s => gewaehlt != null && ((IKontoSimple)s.UserData).Id == gewaehlt.Id);
            if (auswahl == null)
                return false;
            konto = (IKontoSimple)auswahl;
            return true;
        }

        /// <summary>Auswahl eines Steuerschlüssels; gibt Id und Nummer des gewählten zurück.</summary>
        public bool ShowDialogSteuerschluessel(IWin32Window owner, string suchtext, ref long steuerschluesselId, out int nummer)
        {
            nummer = 0;
            long vorauswahl = steuerschluesselId;
            object auswahl = ShowAuswahl(owner, "Steuerschlüssel auswählen", suchtext,
                SteuerschluesselById.Values.OrderBy(s => s.Nummer)
                    .Select(s => new SelectionSimpleForm.Selectable(s.Nummer.ToString(), GetSteuerschluesselFuerAnzeige(s.Id)[1], s)),
                s => ((Steuerschluessel)s.UserData).Id == vorauswahl);
            if (auswahl == null)
                return false;
            steuerschluesselId = ((Steuerschluessel)auswahl).Id;
            nummer = ((Steuerschluessel)auswahl).Nummer;
            return true;
        }

        /// <summary>Auswahl einer Kostenstelle (oder eines Kostenträgers); gibt Id und Nummer der gewählten zurück.</summary>
        public bool ShowDialogKostenstelleTraeger(IWin32Window owner, bool kostentraeger, string suchtext, ref long id, out long nummer)
        {
            nummer = 0;
            long vorauswahl = id;
            Dictionary<long, KeyValuePair<long, string>> liste = kostentraeger ? KostentraegerNrBez : KostenstelleNrBez;
            object auswahl = ShowAuswahl(owner, kostentraeger ? "Kostenträger auswählen" : "Kostenstelle auswählen", suchtext,
                liste.OrderBy(e => e.Value.Key).Select(e => new SelectionSimpleForm.Selectable(e.Value.Key.ToString(), e.Value.Value, e.Key)),
                s => (long)s.UserData == vorauswahl);
            if (auswahl == null)
                return false;
            id = (long)auswahl;
            nummer = liste[id].Key;
            return true;
        }

        private static object ShowAuswahl(IWin32Window owner, string titel, string suchtext, IEnumerable<SelectionSimpleForm.Selectable> eintraege,
            Func<SelectionSimpleForm.Selectable, bool> istVorauswahl)
        {
            List<SelectionSimpleForm.Selectable> liste = eintraege.ToList();
            SelectionSimpleForm.Selectable vorauswahl = liste.FirstOrDefault(istVorauswahl);
            using (var frm = new SelectionSimpleForm(liste, vorauswahl, suchtext ?? string.Empty, titel))
            {
                if (frm.ShowDialog(owner) == DialogResult.OK && frm.Selected != null)
                    return frm.Selected.UserData;
            }
            return null;
        }

        /// <summary>Das in den Einstellungen für die Art der Kassenberichtsbewegung hinterlegte Konto.</summary>
        public long GetStandardKontoId(KassenberichtBewegung art)
        {
            switch (art)
            {
                case KassenberichtBewegung.Betriebsausgaben: return Einstellungen.KassenberichtBetriebsausgabenId;
                case KassenberichtBewegung.Barentnahmen: return Einstellungen.KassenberichtBarentnahmenId;
                case KassenberichtBewegung.Bareinlagen: return Einstellungen.KassenberichtBareinlagenId;
                case KassenberichtBewegung.Rechnungen: return Einstellungen.KassenberichtRechnungenId;
                default: return Einstellungen.KontoDurchlaufendePostenId;
            }
        }

        /// <summary>
        /// Die Kassenbuchung zu einer Bewegung des Kassenberichts: Bareinlagen sind Einnahmen, alle anderen Arten Ausgaben.
        /// </summary>
        public KassenBuchung ConvertBewegung(DateTime datum, KassenBerichtBewegung bewegung)
        {
            if (bewegung == null) throw new ArgumentNullException(nameof(bewegung));
            return new KassenBuchung
            {
                MandantId = mandant.Id,
                KontoId = Kassenkonto.Id,
                WirtschaftsjahrId = Wirtschaftsjahr.Id,
                Datum = datum,
                Betrag = bewegung.Betrag,
                Einnahme = bewegung.Art == KassenberichtBewegung.Bareinlagen,
                Buchungstext = bewegung.Bewegungstext,
                GegenkontoId = bewegung.GegenkontoId,
                SteuerschluesselId = bewegung.SteuerschluesselId,
                KostenstelleId = bewegung.KostenstelleId,
                KostentraegerId = bewegung.KostentraegerId,
            };
        }

        #endregion

        #region Druck

        /// <summary>Ein neues Dokument der Kassenbuch-Listen: A4 hoch, Arial 9, Ränder 20 mm.</summary>
        public C1.C1Preview.C1PrintDocument InitDocument(bool includeTimestamp)
        {
            this.druckZeitstempel = includeTimestamp;
            var doc = new C1.C1Preview.C1PrintDocument();
            doc.Style.FontName = "Arial";
            doc.Style.FontSize = 9;
            var ps = doc.PageLayouts.Default.PageSettings;
            ps.PaperKind = System.Drawing.Printing.PaperKind.A4;
            ps.Landscape = false;
            ps.TopMargin = new C1.C1Preview.Unit(20, C1.C1Preview.UnitTypeEnum.Mm);
            ps.BottomMargin = new C1.C1Preview.Unit(20, C1.C1Preview.UnitTypeEnum.Mm);
            ps.LeftMargin = new C1.C1Preview.Unit(20, C1.C1Preview.UnitTypeEnum.Mm);
            ps.RightMargin = new C1.C1Preview.Unit(20, C1.C1Preview.UnitTypeEnum.Mm);
            return doc;
        }

        private bool druckZeitstempel;

        /// <summary>
        /// Seitenkopf: die Überschriftzeilen (die erste fett), dann Ersteller und Datum (mit Uhrzeit, wenn das Dokument mit
        /// Zeitstempel angelegt wurde), Mandant und Seitennummer.
        /// </summary>
        public void HeaderDocument(C1.C1Preview.C1PrintDocument doc, string[] ueberschrift, string mandantbezeichnung)
        {
            int row = -1;
            var head = new C1.C1Preview.RenderTable(doc);
            int breite = Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);
            head.Cols[0].Width = "25mm";
            head.Cols[1].Width = string.Format("{0}mm", breite - 25 - 12 - 30);
            head.Cols[2].Width = "12mm";
            head.Cols[3].Width = "30mm";
            for (int i = 0; i < (ueberschrift?.Length ?? 0); i++)
            {
                row++;
                head.Cells[row, 0].Text = ueberschrift[i];
                head.Cells[row, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
                head.Cells[row, 0].SpanCols = head.Cols.Count;
                if (i == 0)
                {
                    head.Cells[row, 0].Style.FontBold = true;
                    head.Cells[row, 0].Style.FontSize = 10;
                }
            }
            row++;
            head.Cells[row, 0].Text = " ";
            row++;
            BodyDocument(head, row, 0, "Erstellt durch:", C1.C1Preview.AlignHorzEnum.Left);
            BodyDocument(head, row, 1, GetCurrentUserName() ?? string.Empty, C1.C1Preview.AlignHorzEnum.Left);
            BodyDocument(head, row, 2, "Datum:", C1.C1Preview.AlignHorzEnum.Left);
            BodyDocument(head, row, 3, druckZeitstempel ? DateTime.Now.ToString("g") : DateTime.Now.ToShortDateString(), C1.C1Preview.AlignHorzEnum.Right);
            row++;
            BodyDocument(head, row, 0, "Mandant:", C1.C1Preview.AlignHorzEnum.Left);
            BodyDocument(head, row, 1, mandantbezeichnung, C1.C1Preview.AlignHorzEnum.Left);
            BodyDocument(head, row, 2, "Seite:", C1.C1Preview.AlignHorzEnum.Left);
            BodyDocument(head, row, 3, doc.TagOpenParen + "PageNo" + doc.TagCloseParen, C1.C1Preview.AlignHorzEnum.Right);
            row++;
            head.Cells[row, 0].Text = " ";
            doc.PageLayout.PageHeader = head;
        }

        /// <summary>Seitenfuß: eine Linie und das Kassenkonto mit dem Wirtschaftsjahr.</summary>
        public void FooterDocument(C1.C1Preview.C1PrintDocument doc)
        {
            var foot = new C1.C1Preview.RenderTable(doc);
            foot.Rows.Insert(0, 1);
            foot.RowGroups[0, 1].PageFooter = true;
            foot.Cells[0, 0].Text = string.Format("Kasse {0} {1}{2}", Kassenkonto.DisplayNummer, Kassenkonto.BezeichnungFibu,
                Wirtschaftsjahr == null ? string.Empty : string.Format(", {0:d} - {1:d}", Wirtschaftsjahr.Beginndatum, Wirtschaftsjahr.Endedatum));
            foot.Cells[0, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
            foot.Cells[0, 0].Style.Borders.Top = C1.C1Preview.LineDef.Default;
            doc.PageLayout.PageFooter = foot;
        }

        /// <summary>Schreibt den Text in die Zelle der Tabelle, ausgerichtet und wahlweise fett.</summary>
        public void BodyDocument(C1.C1Preview.RenderTable body, int row, int col, string text, C1.C1Preview.AlignHorzEnum align, bool bold = false, bool bordered = false)
        {
            body.Cells[row, col].Text = text;
            body.Cells[row, col].Style.TextAlignHorz = align;
            body.Cells[row, col].Style.FontBold = bold;
            // The count record's printout frames single cells (ErfassenKassenbuchForm.Zaehlprotokoll.cs).
            if (bordered)
                body.Cells[row, col].Style.Borders.All = C1.C1Preview.LineDef.Default;
        }

        #endregion

        #region Kassenkonto, Prüfungen vor dem Speichern, Jahreswechsel

        public abstract bool ShowMandantPersonenkontenDialog();

        /// <summary>
        /// Auswahl eines Kassenkontos (Sachkonten mit der Funktion Kasse); gibt seine Id zurück, 0 wenn keines gewählt wurde.
        /// </summary>
        public long AuswahlKassenkonto(IWin32Window owner)
        {
            List<SachkontoSimple> kassen = Sachkonten.Values.Where(k => k.Funktion == Kontenfunktionen.Kasse)
                .OrderBy(k => k.DisplayNummer).ToList();
            if (kassen.Count == 0)
            {
                MessageBox.Show(owner, "Beim Mandanten ist kein Sachkonto mit der Kontenfunktion Kasse vorhanden.", "Kassenkonto auswählen",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 0;
            }
            long aktuell = Kassenkonto.Id;
            object auswahl = ShowAuswahl(owner, "Kassenkonto auswählen", null,
                kassen.Select(k => new SelectionSimpleForm.Selectable(k.DisplayNummer, k.BezeichnungFibu, k)),
                s => ((SachkontoSimple)s.UserData).Id == aktuell);
            return auswahl == null ? 0 : ((SachkontoSimple)auswahl).Id;
        }

        /// <summary>Auswahl eines Sachkontos (ohne das Kassenkonto) für die Einstellungen.</summary>
        public bool ShowDialogSachkonten(IWin32Window owner, string suchtext, ref long kontoId)
        {
            long vorauswahl = kontoId;
            object auswahl = ShowAuswahl(owner, "Sachkonto auswählen", suchtext,
                Sachkonten.Values.Where(k => k.Id != Kassenkonto.Id).OrderBy(k => k.DisplayNummer)
                    .Select(k => new SelectionSimpleForm.Selectable(k.DisplayNummer, k.BezeichnungFibu, k)),
                s => ((SachkontoSimple)s.UserData).Id == vorauswahl);
            if (auswahl == null)
                return false;
            kontoId = ((SachkontoSimple)auswahl).Id;
            return true;
        }

        /// <summary>Zeigt ein Thema der Hilfe der Kasse; ohne Hilfedatei geschieht nichts.</summary>
        public void ShowHelp(Control parent, HelpNavigator navigator, string thema)
        {
            // guess: file name of the cash book help, after the other programs' "vallalia.<program>.chm"
            string datei = Path.Combine(Application.StartupPath, OnlineKasse ? "vallalia.onlinekasse.chm" : "vallalia.kasse.chm");
            if (File.Exists(datei))
                System.Windows.Forms.Help.ShowHelp(parent, datei, navigator, thema);
        }

        /// <summary>True, wenn weder die Steuerelemente noch eines ihrer Kinder einen Fehlertext im ErrorProvider tragen.</summary>
        public static bool CheckErrorprovider(Control[] controls, ErrorProvider errorProvider)
        {
            foreach (Control control in controls)
            {
                if (!string.IsNullOrEmpty(errorProvider.GetError(control)))
                    return false;
                if (!CheckErrorprovider(control.Controls.Cast<Control>().ToArray(), errorProvider))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Der Wechsel zwischen Kassenbuch und Kassenbericht ist nur möglich, solange im Wirtschaftsjahr keine Buchung nach dem
        /// Tag des Übernahmekennzeichens steht (sonst Meldung und false).
        /// </summary>
        public bool CheckWechselKassenbuchKassenbericht(IWin32Window owner)
        {
            DateTime letzte = GetLetztesBebuchtesDatum();
            if (letzte == DateTime.MinValue || letzte <= DatumEndgueltigBis)
                return true;
            MessageBox.Show(owner, string.Format("Es sind Buchungen bis zum {0} erfasst, die noch nicht mit dem Übernahmekennzeichen versehen sind. "
                + "Ein Wechsel zwischen Kassenbuch und Kassenbericht ist erst danach möglich.", letzte.ToShortDateString()),
                "Wechsel Kassenbuch/Kassenbericht", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>True (nach einer Meldung), wenn die Einstellungen der Kasse inzwischen anders gespeichert sind; sie werden dann neu gelesen.</summary>
        public bool CheckKasseEinstellungenChanged()
        {
            if (Einstellungen.Id <= 0)
                return false;
            Kasse gespeichert = LoadKasseEinstellungen(mandant.Id, Kassenkonto.Id);
            if (gespeichert != null && Kasse.BaseObjectEquals(gespeichert, Einstellungen))
                return false;
            MessageBox.Show("Die Einstellungen der Kasse wurden zwischenzeitlich geändert. Die Daten werden neu geladen.",
                "Einstellungen geändert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            if (gespeichert != null)
                Einstellungen = gespeichert;
            return true;
        }

        /// <summary>True (nach einer Meldung), wenn die Zeitraumdaten der Kasse inzwischen anders gespeichert sind; sie werden dann neu gelesen.</summary>
        public bool CheckKasseZeitraumdatenChanged()
        {
            if (ZeitraumDaten.Id <= 0)
                return false;
            KassenZeitraumdaten gespeichert = LoadKasseZeitraumdaten(mandant.Id, Kassenkonto.Id, Wirtschaftsjahr.Id);
            if (gespeichert != null && KassenZeitraumdaten.BaseObjectEquals(gespeichert, ZeitraumDaten))
                return false;
            MessageBox.Show("Die Zeitraumdaten der Kasse wurden zwischenzeitlich geändert. Die Daten werden neu geladen.",
                "Zeitraumdaten geändert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            if (gespeichert != null)
                ZeitraumDaten = gespeichert;
            return true;
        }

        /// <summary>
        /// True (nach einer Meldung), wenn eine der Buchungen inzwischen anders gespeichert oder gelöscht ist; die Buchungen
        /// ihrer Tage werden dann neu gelesen.
        /// </summary>
        public bool CheckKasseBuchungenChanged(IEnumerable<KassenBuchung> buchungen)
        {
            List<KassenBuchung> liste = buchungen.Where(b => b != null && b.Id > 0).ToList();
            if (liste.Count == 0)
                return false;
            DateTime von = liste.Min(b => b.Datum.Date), bis = liste.Max(b => b.Datum.Date);
            Dictionary<long, KassenBuchung> gespeichert = (LoadKasseBuchungen(mandant.Id, Kassenkonto.Id, von, bis) ?? new List<KassenBuchung>())
                .GroupBy(b => b.Id).ToDictionary(g => g.Key, g => g.First());
            foreach (KassenBuchung buchung in liste)
            {
                if (!gespeichert.TryGetValue(buchung.Id, out KassenBuchung aktuell) || !KassenBuchung.BaseObjectEquals(aktuell, buchung))
                {
                    MessageBox.Show(string.Format("Die Buchung {0} vom {1} wurde zwischenzeitlich geändert oder gelöscht. Die Daten werden neu geladen.",
                        buchung.Beleg, buchung.Datum.ToShortDateString()), "Buchung geändert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    LesenBuchungenZuDatum(von, bis);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prüft, ob zum Datum ein fälliges Zählprotokoll fehlt: das letzte Intervallende (Tag, Sonntag der Woche, Monatsletzter)
        /// vor dem Datum, das im Wirtschaftsjahr nach dem Tag des Übernahmekennzeichens liegt und bis zu dem gebucht wurde, braucht
        /// einen Kassenbericht. Fehlt er, sind Datum und Meldung gesetzt und das Ergebnis ist false.
        /// </summary>
        public bool CheckZaehlprotokollIntervall(DateTime datum, out DateTime datumFaellig, out string meldung)
        {
            datumFaellig = DateTime.MinValue;
            meldung = null;
            DateTime tag = datum.Date.AddDays(-1);
            switch (Einstellungen.IntervallZaehlprotokoll)
            {
                case KassenZaehlprotokollIntervall.Taeglich:
                    break;
                case KassenZaehlprotokollIntervall.Woechentlich:
                    while (tag.DayOfWeek != DayOfWeek.Sunday)
                        tag = tag.AddDays(-1);
                    break;
                case KassenZaehlprotokollIntervall.Monatlich:
                    if (tag.AddDays(1).Day != 1)
                        tag = new DateTime(tag.Year, tag.Month, 1).AddDays(-1);
                    break;
                default:
                    return true;
            }
            if (Wirtschaftsjahr == null || tag < Wirtschaftsjahr.Beginndatum || tag <= DatumEndgueltigBis)
                return true;
            if (TryGetKassenbericht(tag, out KassenBericht _))
                return true;
            DateTime letzteBuchung = GetLetztesBuchungsdatum(tag, false);
            if (letzteBuchung == DateTime.MinValue || letzteBuchung < Wirtschaftsjahr.Beginndatum)
                return true;
            datumFaellig = tag;
            meldung = string.Format("Für den {0} fehlt das Zählprotokoll.", tag.ToShortDateString());
            return false;
        }

        /// <summary>
        /// Der Anfangsbestand eines Wirtschaftsjahres: sind im Vorjahr Buchungen der Kasse vorhanden, der Endbestand des
        /// Vorjahres (dessen Anfangsbestand plus Einnahmen minus Ausgaben), sonst der gespeicherte.
        /// </summary>
        private decimal ErmittelnAnfangsbestand(Wirtschaftsjahr wj, decimal gespeichert)
        {
            Wirtschaftsjahr vorjahr = wirtschaftsjahre.Where(w => w.Endedatum < wj.Beginndatum).OrderBy(w => w.Endedatum).LastOrDefault();
            if (vorjahr == null)
                return gespeichert;
            DateTime letzte = GetKasseLetztesBuchungsdatum(mandant.Id, Kassenkonto.Id, vorjahr.Endedatum, false);
            if (letzte == DateTime.MinValue || letzte < vorjahr.Beginndatum)
                return gespeichert;
            KassenZeitraumdaten zrd = LoadKasseZeitraumdaten(mandant.Id, Kassenkonto.Id, vorjahr.Id);
            decimal[] ea = GetKassenEinnahmenAusgabenInt(vorjahr.Beginndatum, vorjahr.Endedatum);
            return ErmittelnAnfangsbestand(vorjahr, zrd == null ? 0m : zrd.Anfangsbestand) + ea[0] - ea[1];
        }

        /// <summary>
        /// Übernimmt beim Jahreswechsel den Endbestand des Vorjahres als Anfangsbestand; true, wenn sich der Anfangsbestand
        /// damit geändert hat (der Aufrufer speichert die Zeitraumdaten).
        /// </summary>
        public bool JahreswechselAnfangsbestand()
        {
            decimal bestand = ErmittelnAnfangsbestand(Wirtschaftsjahr, ZeitraumDaten.Anfangsbestand);
            if (bestand == ZeitraumDaten.Anfangsbestand)
                return false;
            ZeitraumDaten.Anfangsbestand = bestand;
            return true;
        }

        /// <summary>
        /// Trägt einen geänderten Anfangsbestand in die gespeicherten Zeitraumdaten der folgenden Wirtschaftsjahre weiter.
        /// </summary>
        public void SaveKasseAnfangsbestand()
        {
            foreach (Wirtschaftsjahr wj in wirtschaftsjahre.Where(w => w.Beginndatum > Wirtschaftsjahr.Endedatum))
            {
                KassenZeitraumdaten zrd = LoadKasseZeitraumdaten(mandant.Id, Kassenkonto.Id, wj.Id);
                if (zrd == null || zrd.Id <= 0)
                    continue;
                decimal bestand = ErmittelnAnfangsbestand(wj, zrd.Anfangsbestand);
                if (bestand != zrd.Anfangsbestand)
                {
                    zrd.Anfangsbestand = bestand;
                    SaveKasseZeitraumdaten(zrd);
                }
            }
        }

        /// <summary>
        /// Schreibt einen Kassenbericht fest: er wird endgültig mit seinen Bewegungen gespeichert, und der Tag wird als
        /// Kassenbuchungen gebucht (die Tageseinnahme nach den Anteilen auf die Umsatzkonten, die bereits versteuerten
        /// Rechnungen und Bareinlagen als Einnahmen, Betriebsausgaben und Barentnahmen als Ausgaben), damit der Bestand des
        /// Folgetages dem gezählten entspricht. Noch nicht endgültige Buchungen des Tages werden dabei ersetzt.
        /// </summary>
        public KassenBericht SetKassenBerichtEndgueltig(KassenBericht kassenbericht, KassenberichtSummen summen, List<KassenBerichtBewegung> bewegungen)
        {
            if (kassenbericht == null) throw new ArgumentNullException(nameof(kassenbericht));
            if (summen == null) throw new ArgumentNullException(nameof(summen));
            bewegungen = bewegungen ?? new List<KassenBerichtBewegung>();
            DateTime datum = kassenbericht.Datum.Date;

            kassenbericht.Endgueltig = true;
            KassenBericht saved = SaveKassenBerichtInt(kassenbericht);
            if (saved == null)
                return null;
            foreach (KassenBerichtBewegung bewegung in bewegungen)
                bewegung.KassenberichtId = saved.Id;
            if (bewegungen.Count > 0)
                SaveKassenBerichtBewegungenInt(datum, bewegungen);

            List<KassenBuchung> alt = GetBuchungenFuerDatum(datum).Where(b => !b.DruckEndgueltig && !b.IsTeilbuchung).ToList();
            if (alt.Count > 0)
                DeleteKasseBuchungen(alt);

            var buchungen = new List<KassenBuchung>();
            decimal anteil = Math.Round(summen.Tageseinnahme * Einstellungen.KassenberichtUmsaetzteAnteil / 100m, 2);
            if (Einstellungen.KassenberichtUmsaetze1Id == 0)
                anteil = summen.Tageseinnahme;
            else if (Einstellungen.KassenberichtUmsaetzeId == 0)
                anteil = 0m;
            AddBuchung(buchungen, datum, anteil, true, "Tageseinnahme", Einstellungen.KassenberichtUmsaetzeId);
            AddBuchung(buchungen, datum, summen.Tageseinnahme - anteil, true, "Tageseinnahme", Einstellungen.KassenberichtUmsaetze1Id);
            foreach (KassenBerichtBewegung bewegung in bewegungen.Where(b => !b.IsTeilbewegung))
            {
                KassenBuchung buchung = ConvertBewegung(datum, bewegung);
                buchung.Einnahme = bewegung.Art == KassenberichtBewegung.Bareinlagen || bewegung.Art == KassenberichtBewegung.Rechnungen;
                if (buchung.GegenkontoId == 0)
                    buchung.GegenkontoId = GetStandardKontoId(bewegung.Art);
                if (string.IsNullOrEmpty(buchung.Buchungstext))
                    buchung.Buchungstext = bewegung.Art.ToString();
                if (buchung.Betrag != 0m)
                    buchungen.Add(buchung);
            }

            int beleg = GetNaechsteBelegnummer(datum);
            foreach (KassenBuchung buchung in buchungen)
                buchung.Beleg = beleg++;
            if (buchungen.Count > 0)
                SaveKasseBuchungen(buchungen);
            buchungenJeTag.Remove(datum);
            if (datum > DatumBuchungenBis)
                DatumBuchungenBis = datum;
            OnKassenberichtStatusChanged(datum);
            return saved;
        }

        private void AddBuchung(List<KassenBuchung> buchungen, DateTime datum, decimal betrag, bool einnahme, string text, long gegenkontoId)
        {
            if (betrag == 0m)
                return;
            buchungen.Add(new KassenBuchung
            {
                MandantId = mandant.Id,
                KontoId = Kassenkonto.Id,
                WirtschaftsjahrId = Wirtschaftsjahr.Id,
                Datum = datum,
                Betrag = Math.Abs(betrag),
                Einnahme = einnahme == betrag > 0m,
                Buchungstext = text,
                GegenkontoId = gegenkontoId,
            });
        }

        #endregion

        #region Dokumente, Lizenz

        public void AddFileToKasseBuchungInt(KassenBuchung buchung, string file)
        {
            AddFileToKasseBuchung(buchung, file);
        }

        public void RemoveDokumentFromKasseBuchungInt(KassenBuchung buchung, long dokumentId)
        {
            RemoveDokumentFromKasseBuchung(buchung, dokumentId);
        }

        /// <summary>
        /// Legt ein gedrucktes Kassendokument (Kassenbuch, Kassenbericht, Zählprotokoll) als PDF unter dem Namen beim Mandanten
        /// im Wirtschaftsjahr ab und gibt die Id des Dokuments zurück.
        /// </summary>
        public int CreateKassenDokumentInt(C1.C1Preview.C1PrintDocument doc, string bezeichnung)
        {
            string datei = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                doc.Export(datei);
                DokBase dokument = CreateDokument(datei, DokumentHerkunft.Generiert, mandant.Id, Wirtschaftsjahr.Id, bezeichnung, true);
                return dokument == null ? 0 : (int)dokument.Id;
            }
            finally
            {
                Vallalia.IO.TempFileManager.TryDeleteFile(datei);
            }
        }

        public bool CheckLicenceNewKassenkontoInt(long mandantId, out Vallalia.Lizenzen.LicenseCheckResult? licenseCheckResult)
        {
            bool result = CheckLicenceNewKassenkonto(mandantId, out int? wert);
            licenseCheckResult = (Vallalia.Lizenzen.LicenseCheckResult?)wert;
            return result;
        }

        #endregion
    }
}
