using System;
using System.Linq;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// Declining-balance depreciation (HGB) through 015's Degressiv and DegressivLinear (as AbschreibungHB calls them): the
    /// straight-line rate times the factor, capped, on the cost in the year of acquisition, pro rata by months; the last
    /// year keeps the memo value; with the switch, straight-line once it is the larger.
    /// </summary>
    public class DegressivAbschreibungTests
    {
        [Fact]
        public void AcquisitionYearTakesTheCappedRateOfTheCostProRataByMonths()
        {
            // Bought 15 April 2024 for 12,000, 10 years: 10 % straight-line times 2.5 = 25 %.
            var anschaffung = new DateTime(2024, 4, 15);
            var mandant = new AfaMandant();
            for (int jahr = 2024; jahr <= 2025; jahr++)
                mandant.AddAfaZeitraum(new AfaZeitraum((uint)(jahr - 2023), new DateTime(jahr, 1, 1), new DateTime(jahr, 12, 31)), false);
            var zugang = new AfaBuchung { Id = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = anschaffung, AHK = 12000m, AHKUrspruenglich = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = 120 };
            var wg = new AfaWirtschaftsgut { AfaArtHGB = new AfaArt(), AfaMonateHGB = 120, BeginnAbschreibung = anschaffung, ErinnerungswertHGB = AfaErinnerungswert.man1Eur, StammMandant = mandant };
            wg.RefreshAfaBuchungenHb(new[] { zugang });
            var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 120, Folgejahre = ArtenAfa.Degressiv, Satz = 2.5m, DegAfaMaxProzent = 25m };
            AfaZeitraum anschaffungZr = mandant.ZeitraumCollection.GetZeitraumByDate(anschaffung);
            var art = ArtenAfa.Undefiniert;
            int monate = 0;

            // 25 % of 12,000 for April to December: 3,000 x 9/12.
            var afa2024 = new AfaBuchung { AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2024, 12, 31), AHK = 12000m, AHKUrspruenglich = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = 120 };
            Assert.Equal(2250m, Degressiv.GetAbschreibung(zugang, afa2024, wg, hgb, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), anschaffungZr, ref art, ref monate));
            Assert.Equal(9, monate);
            Assert.Equal(ArtenAfa.Normal, art);
        }

        [Fact]
        public void TheAcquisitionRowShowsThisYearsShareOfTheAddition()
        {
            // The same asset as above on the asset card (AfaCalculator.GetAfaHandelsbilanz): its acquisition row shows the
            // depreciation of the year that falls on the cost added, 25 % of 12,000 for April to December.
            var anschaffung = new DateTime(2024, 4, 15);
            var mandant = new AfaMandant();
            for (int jahr = 2024; jahr <= 2025; jahr++)
                mandant.AddAfaZeitraum(new AfaZeitraum((uint)(jahr - 2023), new DateTime(jahr, 1, 1), new DateTime(jahr, 12, 31)), false);
            var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 120, Folgejahre = ArtenAfa.Degressiv, Satz = 2.5m, DegAfaMaxProzent = 25m };
            var art = new AfaArt { Id = 1 };
            art.Gueltigkeiten.Add(new StichtagZuordnung<AfaArtGueltigkeit>(new AfaArtGueltigkeit { Id = 1, AfaArtGueltigVon = new DateTime(2000, 1, 1), AfaArtGueltigBis = new DateTime(2099, 12, 31), BerechnungHGB = hgb }));
            var wg = new AfaWirtschaftsgut { AfaArtHGB = art, AfaMonateHGB = 120, BeginnAbschreibung = anschaffung, Anschaffungsdatum = anschaffung, ErinnerungswertHGB = AfaErinnerungswert.man1Eur, StammMandant = mandant };
            wg.RefreshAfaBuchungenHb(new[] { new AfaBuchung { Id = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = anschaffung, AHK = 12000m, AHKUrspruenglich = 12000m, Zugang = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = 120 } });

            var zeile = Assert.Single(AfaCalculator.GetAfaHandelsbilanz(mandant, wg, false, false), z => z.Basisbuchung.Id == 1);
            Assert.Equal(2250m, zeile.DavonLfdAfaZugang);
        }

        [Fact]
        public void TheLastYearOfUsefulLifeKeepsTheMemoValue()
        {
            // Bought 1 January 2024 for 1,000, 5 years; 2028 starts with a book value of 316 and 12 months left.
            var anschaffung = new DateTime(2024, 1, 1);
            var mandant = new AfaMandant();
            for (int jahr = 2024; jahr <= 2028; jahr++)
                mandant.AddAfaZeitraum(new AfaZeitraum((uint)(jahr - 2023), new DateTime(jahr, 1, 1), new DateTime(jahr, 12, 31)), false);
            var zugang = new AfaBuchung { Id = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = anschaffung, AHK = 1000m, AHKUrspruenglich = 1000m, BuchwertAktuell = 1000m, MonateRestnutzung = 60 };
            var afa2027 = new AfaBuchung { Id = 2, AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2027, 12, 31), AHK = 1000m, BuchwertAktuell = 316m, RestbuchwertBeginnWj = 316m, AfaKum = 684m, MonateRestnutzung = 12 };
            var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Degressiv, Satz = 2.5m, DegAfaMaxProzent = 25m };
            var art = ArtenAfa.Undefiniert;
            int monate = 0;

            // the asset carries the 1-EUR memo value: 315 are written off and 1 stays; without a memo value all 316 go
            foreach (var (erinnerungswert, afa) in new[] { (AfaErinnerungswert.man1Eur, 315m), (AfaErinnerungswert.man0Eur, 316m) })
            {
                var wg = new AfaWirtschaftsgut { AfaArtHGB = new AfaArt(), AfaMonateHGB = 60, BeginnAbschreibung = anschaffung, ErinnerungswertHGB = erinnerungswert, StammMandant = mandant };
                wg.RefreshAfaBuchungenHb(new[] { zugang, afa2027 });
                var afa2028 = new AfaBuchung { AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2028, 12, 31), AHK = 1000m, BuchwertAktuell = 316m, RestbuchwertBeginnWj = 316m, MonateRestnutzung = 12 };
                Assert.Equal(afa, Degressiv.GetAbschreibung(afa2027, afa2028, wg, hgb, new DateTime(2028, 1, 1), new DateTime(2028, 12, 31), mandant.ZeitraumCollection.GetZeitraumByDate(anschaffung), ref art, ref monate));
            }
        }

        [Fact]
        public void AfterAWriteDownLaterInTheYearTheMonthsCountFromTheWriteDown()
        {
            // Bought 1 January 2024 for 10,000, 10 years, 25 %; written down to 6,000 on 31 October 2025.
            var anschaffung = new DateTime(2024, 1, 1);
            var mandant = new AfaMandant();
            for (int jahr = 2024; jahr <= 2025; jahr++)
                mandant.AddAfaZeitraum(new AfaZeitraum((uint)(jahr - 2023), new DateTime(jahr, 1, 1), new DateTime(jahr, 12, 31)), false);
            var zugang = new AfaBuchung { Id = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = anschaffung, AHK = 10000m, AHKUrspruenglich = 10000m, BuchwertAktuell = 10000m, MonateRestnutzung = 120 };
            var wg = new AfaWirtschaftsgut { AfaArtHGB = new AfaArt(), AfaMonateHGB = 120, BeginnAbschreibung = anschaffung, ErinnerungswertHGB = AfaErinnerungswert.man1Eur, StammMandant = mandant };
            wg.RefreshAfaBuchungenHb(new[] { zugang });
            var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 120, Folgejahre = ArtenAfa.Degressiv, Satz = 2.5m, DegAfaMaxProzent = 25m };
            var teilwert = new AfaBuchung { Id = 2, AfaBuchungsart = AfaWgBuchungsart.Teilwertabschreibung, Buchungsdatum = new DateTime(2025, 10, 31), AHK = 10000m, BuchwertAktuell = 6000m, MonateRestnutzung = 99 };
            var afa2025 = new AfaBuchung { AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2025, 12, 31), AHK = 10000m, BuchwertAktuell = 6000m, RestbuchwertEndeW = 6000m, MonateRestnutzung = 99 };
            var art = ArtenAfa.Undefiniert;
            int monate = 0;

            // 25 % of 6,000 for October to December: 1,500 x 3/12.
            Assert.Equal(375m, Degressiv.GetAbschreibung(teilwert, afa2025, wg, hgb, new DateTime(2025, 1, 1), new DateTime(2025, 12, 31), mandant.ZeitraumCollection.GetZeitraumByDate(anschaffung), ref art, ref monate));
            Assert.Equal(3, monate);
        }

        [Fact]
        public void AnAssetTakenOverInTheYearCountsTheCommercialAfaBookedBeforeTheTakeOver()
        {
            // Bought 1 January 2022 for 12,000, 10 years, declining 2 x 10 % capped at 20 % with the switch; taken over on
            // 1 July 2024 at a book value of 7,680 with 96 months left, the first half of 2024 already written off by
            // 768 in the commercial and by 384 in the tax balance.
            var mandant = new AfaMandant();
            mandant.AddAfaZeitraum(new AfaZeitraum(1, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)), false);
            var uebernahme = new AfaBuchung { Id = 1, AfaBuchungsart = AfaWgBuchungsart.Uebernahme, Buchungsdatum = new DateTime(2024, 7, 1), AHK = 12000m, AHKUrspruenglich = 12000m, BuchwertAktuell = 7680m, AfaLaufend = 768m, MonateRestnutzung = 96 };
            var wg = new AfaWirtschaftsgut { Id = 1, AfaArtHGB = new AfaArt(), AfaMonateHGB = 120, Anschaffungsdatum = new DateTime(2022, 1, 1), BeginnAbschreibung = new DateTime(2022, 1, 1), ErinnerungswertHGB = AfaErinnerungswert.man1Eur, StammMandant = mandant };
            wg.RefreshAfaBuchungenHb(new[] { uebernahme });
            wg.RefreshAfaBuchungenSb(new[] { new AfaBuchungEStG { Id = 2, AfaBuchungsart = AfaWgBuchungsart.Uebernahme, Buchungsdatum = new DateTime(2024, 7, 1), AHK = 12000m, BuchwertAktuell = 8064m, AfaLaufend = 384m, MonateRestnutzung = 96 } });
            var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 120, Folgejahre = ArtenAfa.WechselDegLin, Satz = 2m, DegAfaMaxProzent = 20m };
            var afa2024 = new AfaBuchung { AfaBuchungsart = AfaWgBuchungsart.Abschreibung, Buchungsdatum = new DateTime(2024, 12, 31), AHK = 12000m, BuchwertAktuell = 7680m, MonateRestnutzung = 96 };
            var art = ArtenAfa.Undefiniert;
            int monate = 0;

            // the year's 20 % of 7,680 is 1,536, of which the commercial balance has booked 768 before the take-over
            Assert.Equal(768m, DegressivLinear.GetAbschreibung(uebernahme, afa2024, wg, hgb, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), mandant.ZeitraumCollection.GetZeitraumByDate(uebernahme.Buchungsdatum), ref art, ref monate));
        }

        [Fact]
        public void WithTheHalfYearRuleAJulyAcquisitionGetsHalfAYear()
        {
            // Income tax, bought 15 July 2024 for 12,000, 10 years, 25 %: July is in the second half of the year.
            var wg = new Wirtschaftsgut { AfaArt = new AfaArt(), Anschaffungsdatum = new DateTime(2024, 7, 15), Erinnerungswert = AfaErinnerungswert.man1Eur };
            var estg = new AfaBerechnungEStG { ErstesJahr = AfaErstesJahr.Vereinfachung, Abschreibungsdauer = 120, Folgejahre = ArtenAfa.Degressiv, Satz = 2.5m, DegAfaMaxProzent = 25m };
            var afa2024 = new AfaBuchungEStG { AfaBuchungsart = AfaWgBuchungsart.Abschreibung, ZeitraumEst = 2024, ZeitraumNummer = 1, AHK = 12000m, RestbuchwertEndeW = 12000m, MonateRestnutzung = 120 };
            var art = ArtenAfa.Undefiniert;

            // 3,000 for the year, half of it.
            Assert.Equal(1500m, Degressiv.GetAbschreibungEinkommensteuer(afa2024, wg, estg, new DateTime(2024, 12, 31), 1, ref art));
        }

        [Fact]
        public void TheSwitchToStraightLineComesWhenItIsTheLargerAndEndsAtTheMemoValue()
        {
            // Bought 5 October 2023 for 50,000, 10 years, declining 2 x 10 % capped at 20 % with the switch to straight-line,
            // as the asset card asks for the schedule (AfaCalculator.GetAfaHandelsbilanz with forecast).
            var anschaffung = new DateTime(2023, 10, 5);
            var mandant = new AfaMandant();
            for (int jahr = 2023; jahr <= 2034; jahr++)
                mandant.AddAfaZeitraum(new AfaZeitraum((uint)(jahr - 2022), new DateTime(jahr, 1, 1), new DateTime(jahr, 12, 31)), false);
            var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 120, Folgejahre = ArtenAfa.WechselDegLin, Satz = 2m, DegAfaMaxProzent = 20m };
            var art = new AfaArt { Id = 1 };
            art.Gueltigkeiten.Add(new StichtagZuordnung<AfaArtGueltigkeit>(new AfaArtGueltigkeit { Id = 1, AfaArtGueltigVon = new DateTime(2000, 1, 1), AfaArtGueltigBis = new DateTime(2099, 12, 31), BerechnungHGB = hgb }));
            var wg = new AfaWirtschaftsgut { AfaArtHGB = art, AfaMonateHGB = 120, BeginnAbschreibung = anschaffung, Anschaffungsdatum = anschaffung, ErinnerungswertHGB = AfaErinnerungswert.man1Eur, StammMandant = mandant };
            wg.RefreshAfaBuchungenHb(new[] { new AfaBuchung { Id = 1, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = anschaffung, AHK = 50000m, AHKUrspruenglich = 50000m, BuchwertAktuell = 50000m, MonateRestnutzung = 120 } });

            var plan = AfaCalculator.GetAfaHandelsbilanz(mandant, wg, true, false).Where(z => z.IsPrognose).ToList();

            // October to December, then 20 % of each year's book value while it is more than the book value spread over the
            // months left (2027: 4,864 against 24,320 / 81 x 12 = 3,603), straight-line from 2029, down to 1 in September 2033
            Assert.Equal(new[] { 2500m, 9500m, 7600m, 6080m, 4864m, 3892m, 3277m, 3277m, 3277m, 3276m, 2456m }, plan.Select(z => z.AfaLfd));
            Assert.Equal(new DateTime(2033, 9, 30), plan.Last().Buchungsdatum);
            Assert.Equal(1m, plan.Last().RestbuchwertEndeWj);
        }
    }
}
