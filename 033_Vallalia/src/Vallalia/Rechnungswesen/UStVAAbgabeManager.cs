using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Abgaben der Umsatzsteuer-Voranmeldung (<see cref="UStVAAbgabe"/>) und die UStVA-Korrekturen der
    /// Buchungen, die in schon abgegebene Zeiträume fallen (<see cref="UStVAKorrekturen"/>; Zeiträume als JJJJMM).
    /// Eine Korrektur ist gemeldet, sobald ihr ZeitraumKorrektur gesetzt ist.
    /// Aus den Aufrufern abgeleitet (BuchungBilanzManager).
    /// </summary>
    public class UStVAAbgabeManager : ManagerBase<UStVAAbgabe>
    {
        public UStVAAbgabeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVAAbgabeManager(ManagerPool pool)
            : base(pool)
        {
        }

        public UStVAAbgabeManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Löst der Korrekturstatus einer Buchung eine UStVA-Korrektur aus? Nur <see cref="UStVAKorrektur.KeineVerrechnungDatum"/>
        /// ("Die Korrektur löst keine UStVAKorrektur aus") nicht.
        /// </summary>
        public bool IsBuchungRelevantKorrektur(UStVAKorrektur korrekturstatus)
        {
            return korrekturstatus != UStVAKorrektur.KeineVerrechnungDatum;
        }

        /// <summary>
        /// Der zuletzt abgegebene UStVA-Zeitraum (JJJJMM, bei Stornos negativ) des Mandanten im Jahr; 0 ohne Abgabe.
        /// </summary>
        public int GetLetzteUStVAAbgabe(long mandantId, int jahr)
        {
            return LoadWhere("mandantid = @MandantId AND formularart = @Formularart AND abgabeart <> @Undefiniert",
                    mandantId, UStVAFormularArt.UStVADeutschland, UStVAAbgabeart.Undefiniert).Values
                .Where(a => Math.Abs(a.Zeitraum) / 100 == jahr)
                .OrderBy(a => Math.Abs(a.Zeitraum)).ThenBy(a => a.Datum)
                .Select(a => a.Zeitraum).LastOrDefault();
        }

        /// <summary>
        /// Die UStVA-Korrekturen (gemeldete und noch nicht gemeldete) der Buchungen mit den Ids (Aufrufer: 095 EditMandantControl,
        /// das sie vor dem Löschen der Buchungen entfernt).
        /// </summary>
        public List<UStVAKorrekturen> GetKorrekturenzuBuchungen(IEnumerable<long> buchungIds)
        {
            return GetManager<UStVAKorrekturenManager>().LoadByBuchungen(buchungIds);
        }

        /// <summary>
        /// Löscht die noch nicht gemeldeten UStVA-Korrekturen der Buchungen mit den Ids (gemeldete bleiben als Teil ihrer Abgabe).
        /// </summary>
        public void LoeschenUStVAKorrektur(IEnumerable<long> buchungIds)
        {
            UStVAKorrekturenManager manager = GetManager<UStVAKorrekturenManager>();
            foreach (UStVAKorrekturen korrektur in manager.LoadByBuchungen(buchungIds).Where(k => k.ZeitraumKorrektur == 0))
                manager.RemoveExisting(korrektur);
        }

        /// <summary>
        /// Speichert die UStVA-Korrektur der Buchung: je Teil (Konto, Gegenkonto, Zusatzbetrag) eine Zeile; noch nicht gemeldete
        /// Korrekturen der Buchung werden dabei ersetzt.
        /// </summary>
        /// <param name="buchung">Die gespeicherte Buchung (oder Teilbuchung).</param>
        /// <param name="teile">Die Teile der Buchung (BuchungBilanzSeperatedHelper.CreateBuchungenSeparat).</param>
        /// <param name="abgabe">Die Abgabe, in der die Korrektur gemeldet ist; null: noch nicht gemeldet.</param>
        /// <param name="transaction">Nicht verwendet (die Aufrufer übergeben null; die Verbindung des Managers gilt).</param>
        /// <param name="korrekturstatus">Der Korrekturstatus.</param>
        /// <param name="zeitraum">Der korrigierte Zeitraum (JJJJMM); 0: der Zeitraum des UStVA-Wertdatums der Buchung.</param>
        /// <param name="datum">Das Datum der Korrektur; ohne: das UStVA-Wertdatum der Buchung.</param>
        public void SpeichernUStVAKorrektur(BuchungBilanzBase buchung, List<BuchungBilanzSeperated> teile, UStVAAbgabe abgabe, DbTransaction transaction,
            UStVAKorrektur korrekturstatus, int zeitraum = 0, DateTime datum = default(DateTime))
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            if (teile == null)
                throw new ArgumentNullException(nameof(teile));
            DateTime wert = buchung is IBuchungSearchDate searchDate ? BuchungBilanz.GetDatumBuchungUStVAWert(searchDate, out _) : buchung.Belegdatum;
            if (datum == default(DateTime))
                datum = wert;
            if (zeitraum == 0)
                zeitraum = datum.Year * 100 + datum.Month;

            UStVAKorrekturenManager manager = GetManager<UStVAKorrekturenManager>();
            List<UStVAKorrekturen> vorhandene = manager.LoadByBuchungen(new[] { buchung.Id });
            short zaehler = (short)(vorhandene.Count == 0 ? 1 : vorhandene.Max(k => k.Zaehler) + 1);
            foreach (UStVAKorrekturen alt in vorhandene.Where(k => k.ZeitraumKorrektur == 0))
                manager.RemoveExisting(alt);

            foreach (BuchungBilanzSeperated teil in teile.Where(t => t.KontoId != 0 && t.Betrag != 0))
            {
                var korrektur = new UStVAKorrekturen
                {
                    MandantId = buchung.MandantId,
                    WirtschaftsjahrId = buchung.WirtschaftsjahrId,
                    BuchungId = buchung.Id,
                    BuchungTeil = teil.ZusatzBetrag,
                    Zeitraum = zeitraum,
                    Datum = datum,
                    KontoId = teil.KontoId,
                    Betrag = teil.Betrag,
                    SollHaben = teil.SollHaben,
                    SteuerschluesselId = teil.SteuerschluesselId,
                    Text = teil.Text,
                    Korrekturstatus = korrekturstatus,
                    Zaehler = zaehler,
                    UStVAZeitraum = buchung.UStVAZeitraum,
                    UStVAAbgabeId = abgabe?.Id ?? 0,
                    ZeitraumKorrektur = abgabe != null ? abgabe.Zeitraum : 0,
                };
                manager.Save(korrektur);
            }
        }
    }
}
