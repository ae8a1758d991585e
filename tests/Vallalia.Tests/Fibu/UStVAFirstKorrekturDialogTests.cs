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

        [Fact]
        public void NextReturnDueIsJudgedByTheRhythmOfTheBookingYear()
        {
            // Monthly returns in 2024, quarterly from 2025 on; January to March 2024 are filed.
            var buchung = new BuchungBilanz { Belegdatum = new DateTime(2024, 2, 15), UStVAPreferredDate = BuchungUStVAPreferredDate.Belegdatum, UStVAZeitraum = 202402 };
            var rhythmus = new SortedDictionary<int, UStVARhythmus> { { 202401, UStVARhythmus.Monat }, { 202501, UStVARhythmus.Quartal } };
            var abgaben = new List<UStVAAbgabe>();
            for (int monat = 1; monat <= 3; monat++)
                abgaben.Add(new UStVAAbgabe { Zeitraum = 202400 + monat, Abgabeart = UStVAAbgabeart.ELSTER });

            using (var dialog = new UStVAFirst_KorrekturDialog(buchung, rhythmus, abgaben, new List<UStVAAbgabe>(), false, false, false,
                UStVAKorrektur.Keine, false, 0, null))
            {
                dialog.Show();

                Assert.Equal(UStVAKorrektur.NaechsterMonat, dialog.GetKorrektur());
                // April 2024 is the next monthly return, not June under the quarterly rhythm of 2025.
                Assert.Equal(string.Format("im nächsten abzugebenden Monat ({0:MMMM yyyy})", new DateTime(2024, 4, 1)), dialog.Controls.Find("radioButton1", true)[0].Text);
            }
        }
    }
}
