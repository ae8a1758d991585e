using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.UStVA;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// First UStVA procedure: a booking whose VAT was already reported is deleted; the correction dialog offers the next
    /// return due as the default and reports the correction as "deleted, corrected in the next month".
    /// </summary>
    public sealed class UStVAFirstKorrekturDialogTests
    {
        [Fact]
        public void DeletedReportedBookingIsCorrectedInTheNextReturnByDefault()
        {
            var buchung = new BuchungBilanz { Belegdatum = new DateTime(2024, 1, 15), UStVAPreferredDate = BuchungUStVAPreferredDate.Belegdatum, UStVAZeitraum = 202401 };
            var rhythmus = new SortedDictionary<int, UStVARhythmus> { { 202401, UStVARhythmus.Monat } };
            var abgaben = new List<UStVAAbgabe>();
            for (int monat = 1; monat <= 3; monat++)
                abgaben.Add(new UStVAAbgabe { Zeitraum = 202400 + monat, Abgabeart = UStVAAbgabeart.ELSTER });

            using (var dialog = new UStVAFirst_KorrekturDialog(buchung, rhythmus, abgaben, new List<UStVAAbgabe>(), true, false, false,
                UStVAKorrektur.Keine, false, 0, null))
            {
                dialog.Show();

                Assert.False(dialog.GetKeineKorrekturMoeglich());
                Assert.Equal(0, dialog.GetVorbelegung());
                Assert.Equal(UStVAKorrektur.GeloeschtNaechsterMonat, dialog.GetKorrektur());
            }
        }
    }
}
