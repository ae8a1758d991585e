using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Prüfungen rund um die Umsatzsteuer-Voranmeldung, die je Mandant und Jahr nach dem ersten Verfahren (Abgaben in
    /// <see cref="UStVAAbgabe"/>) oder dem zweiten (Meldungen in ustvasecondmeldung, <see cref="UStVASecondManager"/>) laufen.
    /// Aus den Aufrufern abgeleitet (BuchungBilanzManager, RecalculationBuchungManager, ExternBuchungManager).
    /// </summary>
    public static class UStVAFirstSecondHelper
    {
        /// <summary>Kennziffer der UStVA (ab 2021) für die Minderung der Bemessungsgrundlage (§ 17 UStG, Umsatzseite).</summary>
        private const int KennzifferMinderungUmsatz = 50;
        /// <summary>Kennziffer der UStVA (ab 2021) für die Minderung der abziehbaren Vorsteuer (§ 17 UStG).</summary>
        private const int KennzifferMinderungVorsteuer = 37;

        /// <summary>
        /// Das Ende des zuletzt abgegebenen UStVA-Zeitraums des Mandanten im Jahr; <see cref="DateTime.MinValue"/> ohne Abgabe.
        /// </summary>
        public static DateTime GetLetzteUStVAAbgabeDateTime(ManagerPool pool, long mandantId, int year)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));
            if (pool.GetManager<UStVASecondManager>().IsActiveUStVASecond(mandantId, (short)year))
            {
                object letzte = VallaliaDataConnector.ExecuteScalar(pool.Connection,
                    "SELECT MAX(vaklardatum) FROM ustvasecondmeldung WHERE geloescht = FALSE AND mandantid = @MandantId AND meldeart = @Meldeart"
                    + " AND vaklardatum >= @Von AND vaklardatum <= @Bis",
                    mandantId, (int)UStVAFormularArt.UStVADeutschland, new DateTime(year, 1, 1), new DateTime(year, 12, 31));
                if (letzte == null || letzte is DBNull)
                    return DateTime.MinValue;
                DateTime datum = Convert.ToDateTime(letzte);
                return new DateTime(datum.Year, datum.Month, DateTime.DaysInMonth(datum.Year, datum.Month));
            }
            int zeitraum = pool.GetManager<UStVAAbgabeManager>().GetLetzteUStVAAbgabe(mandantId, year);
            return UStVAKorrekturen.ConvertUStVAZeitraumToDate(Math.Abs(zeitraum), out DateTime ende) ? ende : DateTime.MinValue;
        }

        /// <summary>
        /// Die Buchungen (Schlüssel: neue Fassung, Wert: alte Fassung oder null), deren UStVA-Wertdatum in einem schon
        /// abgegebenen Zeitraum liegt und die daher eine UStVA-Korrektur brauchen; mit <paramref name="alteFassungPruefen"/>
        /// zählt auch das Datum der alten Fassung.
        /// </summary>
        public static List<BuchungBilanzBase> CheckUStVADialogeKorrektur(ManagerPool pool, Dictionary<BuchungBilanzBase, BuchungBilanzBase> buchungen, bool alteFassungPruefen)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));
            var letzte = new Dictionary<(long, int), DateTime>();
            bool InAbgegebenemZeitraum(BuchungBilanzBase buchung)
            {
                if (buchung == null || !(buchung is IBuchungSearchDate searchDate))
                    return false;
                DateTime wert = BuchungBilanz.GetDatumBuchungUStVAWert(searchDate, out bool nichtFuerUStVA);
                if (nichtFuerUStVA || wert == DateTime.MinValue)
                    return false;
                if (!letzte.TryGetValue((buchung.MandantId, wert.Year), out DateTime abgabe))
                    letzte.Add((buchung.MandantId, wert.Year), abgabe = GetLetzteUStVAAbgabeDateTime(pool, buchung.MandantId, wert.Year));
                return abgabe > DateTime.MinValue && wert <= abgabe;
            }
            return buchungen.Where(x => x.Key != null && (InAbgegebenemZeitraum(x.Key) || (alteFassungPruefen && InAbgegebenemZeitraum(x.Value))))
                .Select(x => x.Key).ToList();
        }

        /// <summary>
        /// Gehört die Buchung zu einem Umsatz nach § 13b UStG? Das ist sie, wenn ihr Steuerschlüssel zum Steuerdatum im Kontenplan
        /// des Wirtschaftsjahres in einem §13b-Steuerbereich liegt. Der Rückruf (ob das zweite Verfahren aktiv ist) ändert daran nichts.
        /// </summary>
        public static bool CheckUStVADialoge13b(ManagerPool pool, BuchungBilanzBase buchung, Func<long, short, bool> isActiveUStVASecondCallback)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            Steuerbereiche bereich = GetSteuerbereich(pool, buchung);
            return bereich == Steuerbereiche.B13mVST || bereich == Steuerbereiche.B13oVST;
        }

        /// <summary>
        /// Die Kennziffer, unter der die Buchung als Minderung (§ 17 UStG) in die UStVA gehen kann; 0, wenn keine Minderung
        /// möglich ist (<see cref="UStVAMinderungUtils.CanCheckUStVAMinderung(BuchungBilanzBase)"/>). Umsatzsteuer mindert die
        /// Bemessungsgrundlage (50), Vorsteuer die abziehbare Vorsteuer (37). <paramref name="minderungFuer"/> nennt die Seite der
        /// Buchung mit dem Sachkonto (Konto, sonst Gegenkonto).
        /// </summary>
        public static int IstUStVAMinderungMoeglich(ManagerPool pool, BuchungBilanzBase buchung, ref UStVAMinderungKonten minderungFuer)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            minderungFuer = UStVAMinderungKonten.Unknown;
            if (!UStVA.UStVAMinderungUtils.CanCheckUStVAMinderung(buchung))
                return 0;
            Steuerbereiche bereich = GetSteuerbereich(pool, buchung);
            int kennziffer;
            if (bereich == Steuerbereiche.UST)
                kennziffer = KennzifferMinderungUmsatz;
            else if (Steuerschluessel.IsSteuerbereichVorsteuer(bereich))
                kennziffer = KennzifferMinderungVorsteuer;
            else
                return 0;
            if ((buchung.Konto ?? pool.GetManager<KontoManager>().LoadKonten(new[] { buchung.KontoId }, false).Values.FirstOrDefault()) is Sachkonto)
                minderungFuer = UStVAMinderungKonten.Konto;
            else if ((buchung.GKonto ?? pool.GetManager<KontoManager>().LoadKonten(new[] { buchung.GKontoId }, false).Values.FirstOrDefault()) is Sachkonto)
                minderungFuer = UStVAMinderungKonten.Gegenkonto;
            return kennziffer;
        }

        private static Steuerbereiche GetSteuerbereich(ManagerPool pool, BuchungBilanzBase buchung)
        {
            if (buchung.SteuerschluesselId == 0 || !(buchung is IBuchungSearchDate searchDate))
                return Steuerbereiche.Undefiniert;
            Steuerschluessel steuer = buchung.Steuerschluessel ?? pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(buchung.SteuerschluesselId);
            DrariRia.Wirtschaftsjahr wj = buchung.Wirtschaftsjahr
                ?? pool.GetManager<DrariRia.WirtschaftsjahrManager>().LoadList(new[] { buchung.WirtschaftsjahrId }).Values.FirstOrDefault();
            if (steuer == null || wj == null)
                return Steuerbereiche.Undefiniert;
            return steuer.FindDatenWithPlanId(BuchungBilanz.GetDatumBuchungSteuer(searchDate), wj.KontenplanId)?.Steuerbereich ?? Steuerbereiche.Undefiniert;
        }
    }
}
