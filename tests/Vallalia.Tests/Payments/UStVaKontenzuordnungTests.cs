using System.Collections.Generic;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>The account assignment of the VAT return (067), built as 088's UStVASecondWerteManager builds it from the
    /// year's form lines, the client's assignments per box and the ledger accounts.</summary>
    public class UStVaKontenzuordnungTests
    {
        [Fact]
        public void AccountsAreFoundByBoxAndReverseChargeCaseAndAnUnconfirmedTickIsDropped()
        {
            var sachkonten = new List<SachkontoSimple>
            {
                new SachkontoSimple { Id = 1, Kontonummer = "1776", Indexnummer = "1776" },
                new SachkontoSimple { Id = 2, Kontonummer = "3120", Indexnummer = "3120" },
                new SachkontoSimple { Id = 3, Kontonummer = "1576", Indexnummer = "1576" },
            };
            // Box -> account -> "Ja": 1576 stands "Ja" at box 66 and "Nein" at box 61, so the "Ja" is dropped and the account stays with 61.
            var kontenzuordnungen = new Dictionary<long, Dictionary<long, bool>>
            {
                [81] = new Dictionary<long, bool> { [1] = true },
                [84] = new Dictionary<long, bool> { [2] = true },
                [66] = new Dictionary<long, bool> { [3] = true },
                [61] = new Dictionary<long, bool> { [3] = false },
            };

            var zuordnung = new UStVaKontenzuordnungZeilen(UStVaZeilen.GetUStVaZeilen(2024), kontenzuordnungen, sachkonten);

            Assert.Equal(81, zuordnung.FindKennziffer(1, 0).Kennziffer);
            Assert.Equal(UStVaKontoArt.Steuer, zuordnung.FindKontenzuordnung(81).KontenIds[1]);
            Assert.Equal(84, zuordnung.FindKennziffer(2, 0).Kennziffer);
            // § 13b case 1 (services from another EU country) goes to box 46 whatever box the account stands in.
            Assert.Equal(46, zuordnung.FindKennziffer(2, 1).Kennziffer);
            Assert.Equal(61, zuordnung.FindKennziffer(3, 0).Kennziffer);
            Assert.False(kontenzuordnungen[66].ContainsKey(3));
            Assert.Equal(new long[] { 10, 39, 29, 26, 23 }, zuordnung.ManuellBearbeitbareKennziffern.Keys);
        }

        [Fact]
        public void ATotalLineTakesEachPositiveLineInWhereverItStands()
        {
            var zeilen = UStVaZeilen.GetUStVaZeilen(2024).DictNachZeilennummer;
            UStVaKontenzuordnungZeile Vorsteuer(int zeile, long kontoId, decimal steuer)
            {
                var z = new UStVaKontenzuordnungZeile(zeilen[zeile], new Dictionary<long, UStVaKontoArt> { [kontoId] = UStVaKontoArt.Steuer });
                z.UStVaSecondBuchungen.Add(new UStVASecondBuchung { KontoId = kontoId, BetragKonto = steuer, Zusaetze = new List<UStVASecondBuchungZusatz>() });
                z.SetKzBetraegeBuchungen(null, false);
                return z;
            }
            // input tax of 190.00 (line 37) and 70.00 (line 38), both taken in positively
            var summe = new UStVaKontenzuordnungZeile(new UStVaZeile(1000, 1000, "Vorsteuer", "Vorsteuer", null, new (long, bool, bool)[] { (37, true, false), (38, true, false) }, true), null);

            summe.SetKzBetraegeBuchungen(new[] { Vorsteuer(37, 1, 190m), Vorsteuer(38, 2, 70m) }, false);

            Assert.Equal(260m, summe.BetragSteuer);
        }
    }
}
