using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>The report models of the VAT return and the EC sales list (067): the periods of a year, the subsidiaries
    /// consolidated per period, and the sums of a ZM box.</summary>
    public class VoranmeldungModelsTests
    {
        [Fact]
        public void AnotherRhythmReplacesThePeriodsOfTheYear()
        {
            var jahr = new VaJahr(new DateTime(2025, 3, 1));
            jahr.SetMeldezeitraeume(new[] { (UStVARhythmus.Quartalsweise, new DateTime(2025, 1, 1)) });
            Assert.Equal(4, jahr.MeldeZeitraeumeImJahr.Count);

            // the client changes to monthly returns for the whole year
            jahr.SetMeldezeitraeume(new[] { (UStVARhythmus.Monatlich, new DateTime(2025, 1, 1)) });

            Assert.Equal(12, jahr.MeldeZeitraeumeImJahr.Count);
            Assert.All(jahr.MeldeZeitraeumeImJahr, mz => Assert.Equal(UStVARhythmus.Monatlich, mz.Rhythmus));
            Assert.Equal(new DateTime(2025, 4, 30), jahr.FindMeldezeitraum(new DateTime(2025, 4, 15)).Ende);
        }

        [Fact]
        public void ASubsidiaryWhoseConsolidationEndedIsLeftOutOfLaterPeriods()
        {
            // consolidated from January to June 2025, for the VAT return and for the EC sales list
            var konso = new UStVAKonslidierung
            {
                NebenmandantId = 7,
                VonDatum = new DateTime(2025, 1, 1), BisDatum = new DateTime(2025, 6, 30),
                VonDatumZM = new DateTime(2025, 1, 1), BisDatumZM = new DateTime(2025, 6, 30)
            };
            var haupt = new VaStamm { KonsoNebenMandantenSettings = new List<UStVAKonslidierung> { konso } };
            var neben = new VaMandant(new Mandant());
            haupt.Nebenmandanten[7] = neben;
            haupt.NebenmandantenZm[7] = neben;
            var nebenStamm = new VaStamm { KonsoHauptmandantSetting = konso };
            var q2 = new VaMeldezeitraum(UStVARhythmus.Quartalsweise, new DateTime(2025, 4, 1), new DateTime(2025, 6, 30), 2025);
            var q3 = new VaMeldezeitraum(UStVARhythmus.Quartalsweise, new DateTime(2025, 7, 1), new DateTime(2025, 9, 30), 2025);

            foreach (var art in new[] { UStVAFormularArt.Normal, UStVAFormularArt.ZusammenfassendMeldung })
            {
                Assert.Same(neben, Assert.Single(haupt.GetNebenmandantenPerMeldezeitraum(q2, art)));
                Assert.True(nebenStamm.IsNebenmandantImMeldezeitraum(q2, art));

                Assert.Empty(haupt.GetNebenmandantenPerMeldezeitraum(q3, art));
                Assert.False(nebenStamm.IsNebenmandantImMeldezeitraum(q3, art));
            }
        }

        [Fact]
        public void TheSumOfAZmBoxIsTheSumOfItsLinesForACounterAccountPosting()
        {
            var kennziffer = UStVaZeilen.GetUStVaZeilen(2024).KzEGErloeseSteuerfrei;
            var box = new ZMKennzifferBuchungen(kennziffer);

            // a tax-free EC supply of 1.000,00 posted on the counter account, whose posting shows 1.190,00 on its account
            // side
            box.AddGKontoBuchung(new UStVASecondBuchung { KontoId = 10000, GKontoId = 8125, Betrag = 1190m, BetragGegenkonto = 1000m, IdNummerBinnenmarkt = "ATU12345678" },
                new HashSet<long> { 10000 });

            var zeile = Assert.Single(box.ZMBuchungen);
            Assert.Equal(kennziffer.Betragdrehen ? -1000m : 1000m, zeile.Betrag);
            Assert.Equal(zeile.Betrag, box.Betrag);
        }
    }
}
