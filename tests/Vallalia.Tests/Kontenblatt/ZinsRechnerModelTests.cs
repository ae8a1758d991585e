using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung;
using Xunit;

namespace Vallalia.Tests.Kontenblatt
{
    /// <summary>
    /// The account sheet's interest calculator model (what ZinsRechnerCommand shows): the account's options give the
    /// rates, a withdrawal lowers the interest, and the interest booking for the year end is built.
    /// </summary>
    public class ZinsRechnerModelTests
    {
        [Fact]
        public void CalculatesTheYearWithTheStoredRatesAndBuildsTheInterestBooking()
        {
            var start = new DateTime(2025, 1, 1);
            var ende = new DateTime(2025, 12, 31);
            var optionen = new ZinsOptions(4711);
            optionen.ZinsSaetze = new List<ZinsSatz>
            {
                new ZinsSatz(start, 6m, VerzinsungsTyp.Deutsch, BerechnungsMethoden.Kumuliert, ZinsPeriodenTyp.Jaehrlich),
                // starts after the year: not used
                new ZinsSatz(new DateTime(2026, 6, 1), 9m, VerzinsungsTyp.Deutsch, BerechnungsMethoden.Kumuliert, ZinsPeriodenTyp.Jaehrlich)
            };
            var entnahme = new BuchungBilanz { Belegdatum = new DateTime(2025, 7, 1), Betrag = 400m, SollHaben = SollHabenKennzeichen.Haben, Zusatztext = "Entnahme" };
            var model = new ZinsRechnerModel(null, null, null);

            var ok = model.Berechnen(optionen, new[] { new BuchungBilanzSeperated(entnahme, null, false, BuchungBilanzSeperated.UseSammelKto.None) }, start, ende, 1000m);

            Assert.True(ok);
            Assert.Equal(new[] { 6m }, model.GuteZinsSaetze.Select(s => s.Satz));
            var zinstermin = model.Protokoll.Last();
            Assert.Equal(48m, zinstermin.ZinsGutschrift);
            Assert.Equal(648m, zinstermin.Kontostand);
            var zinsBuchung = Assert.Single(model.ZinsBuchungen);
            Assert.Equal(ende, zinsBuchung.Belegdatum);
            Assert.Equal(48m, zinsBuchung.Betrag);
            Assert.Equal(SollHabenKennzeichen.Soll, zinsBuchung.SollHaben);
        }
    }
}
