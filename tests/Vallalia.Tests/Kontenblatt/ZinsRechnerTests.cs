using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung;
using Xunit;

namespace Vallalia.Tests.Kontenblatt
{
    /// <summary>
    /// The interest calculator of the account sheet (074 ZinsRechner): a year at 6 % (30/360, accumulated, yearly) on an
    /// opening balance of 1,000 and a deposit of 500 on 1 July gives 60 + 15 interest, booked on the last day of the year.
    /// </summary>
    public class ZinsRechnerTests
    {
        private static BuchungBilanzSeperated Zeile(DateTime datum, decimal betrag, string text)
        {
            var buchung = new BuchungBilanz { Belegdatum = datum, Betrag = betrag, SollHaben = SollHabenKennzeichen.Soll, Zusatztext = text };
            return new BuchungBilanzSeperated(buchung, null, false, BuchungBilanzSeperated.UseSammelKto.None);
        }

        [Fact]
        public void AYearAtSixPercentPaysInterestOnTheBalanceAndOnAMidYearDeposit()
        {
            var start = new DateTime(2025, 1, 1);
            var ende = new DateTime(2025, 12, 31);
            var buchungen = new List<BuchungBilanzSeperated> { Zeile(new DateTime(2025, 7, 1), 500m, "Einlage") };
            var saetze = new[] { new ZinsSatz(start, 6m, VerzinsungsTyp.Deutsch, BerechnungsMethoden.Kumuliert, ZinsPeriodenTyp.Jaehrlich) };
            var protokoll = new StringBuilder();

            var ok = ZinsRechner.BerechneZinsen(start, ende, ref buchungen, saetze, ZinsPeriodenTyp.Jaehrlich, VerzinsungsTyp.Deutsch,
                BerechnungsMethoden.Kumuliert, 1000m, (datum, betrag, text, zinsen) => Zeile(datum, betrag, text), out var berechnungen, protokoll);

            Assert.True(ok);
            Assert.Equal(new[] { 60m, 15m }, berechnungen.Where(b => b.Zinsen.HasValue).Select(b => b.Zinsen.Value));
            var zinstermin = berechnungen.Last();
            Assert.Equal(ProtokollType.Zinstermin, zinstermin.ProtokollType);
            Assert.Equal(ende, zinstermin.Datum);
            Assert.Equal(75m, zinstermin.ZinsGutschrift);
            Assert.Equal(1575m, zinstermin.Kontostand);
            var zinsBuchung = buchungen.Last();
            Assert.Equal(ende, zinsBuchung.Belegdatum);
            Assert.Equal(75m, zinsBuchung.Betrag);
            Assert.Contains("Zinsberechnung", protokoll.ToString());
        }

        [Fact]
        public void ARateSetInAnEarlierYearAppliesFromTheFiscalYearStart()
        {
            var start = new DateTime(2025, 1, 1);
            var ende = new DateTime(2025, 12, 31);
            var buchungen = new List<BuchungBilanzSeperated>();
            var saetze = new[] { new ZinsSatz(new DateTime(2023, 1, 1), 6m, VerzinsungsTyp.Deutsch, BerechnungsMethoden.Kumuliert, ZinsPeriodenTyp.Jaehrlich) };

            var ok = ZinsRechner.BerechneZinsen(start, ende, ref buchungen, saetze, ZinsPeriodenTyp.Jaehrlich, VerzinsungsTyp.Deutsch,
                BerechnungsMethoden.Kumuliert, 1000m, (datum, betrag, text, zinsen) => Zeile(datum, betrag, text), out var berechnungen);

            Assert.True(ok);
            var zinstermin = Assert.Single(berechnungen, b => b.ProtokollType == ProtokollType.Zinstermin);
            Assert.Equal(ende, zinstermin.Datum);
            Assert.Equal(60m, zinstermin.ZinsGutschrift);
            Assert.Equal(1060m, zinstermin.Kontostand);
        }

        [Fact]
        public void AMonthlyRateStartingMidMonthPaysOnlyItsDaysInThatMonth()
        {
            var start = new DateTime(2025, 1, 1);
            var ende = new DateTime(2025, 12, 31);
            var buchungen = new List<BuchungBilanzSeperated>();
            // 6 % on 1,200 from 15 January (30/360): 16 days give 3.20, a full month 6.00.
            var saetze = new[] { new ZinsSatz(new DateTime(2025, 1, 15), 6m, VerzinsungsTyp.Deutsch, BerechnungsMethoden.Kumuliert, ZinsPeriodenTyp.Monatlich) };

            var ok = ZinsRechner.BerechneZinsen(start, ende, ref buchungen, saetze, ZinsPeriodenTyp.Monatlich, VerzinsungsTyp.Deutsch,
                BerechnungsMethoden.Kumuliert, 1200m, (datum, betrag, text, zinsen) => Zeile(datum, betrag, text), out var berechnungen);

            Assert.True(ok);
            var januar = berechnungen.First(b => b.ProtokollType == ProtokollType.KontoStand);
            Assert.Equal(new DateTime(2025, 1, 15), januar.Datum);
            Assert.Equal(16, januar.Tage);
            Assert.Equal(3.20m, januar.Zinsen);
        }
    }
}
