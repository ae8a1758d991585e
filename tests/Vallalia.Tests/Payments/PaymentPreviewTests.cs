using System;
using System.Linq;
using DrariRia;
using Vallalia;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Fibu.Payments.Sepa.Fibu;
using Vallalia.Fibu.Payments.UI.Models.Validations;
using Vallalia.Fibu.Payments.UI.Services;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>The payment preview items made from open items (048), as the payments window checks them before
    /// paying (066 validators) and as 065 groups them into the postings of a payment transaction.</summary>
    public class PaymentPreviewTests
    {
        private sealed class Konto : IPaymentMandantTransferAccount
        {
            public string AccountNumber => "532013000";
            public string AccountOwner => "Steuerbüro Müller";
            public bool IsValid() => true;
            public long KontoId => 1200;
            public string KontoNumber => "1200";
            public string KontoName => "Bank";
            public string DisplayName => "1200 Bank";
            public string GetExportPath(SepaPaymentType paymentType) => null;
            public long GetInterimKontoIdDebitor() => 1360;
            public long GetInterimKontoIdKreditor() => 1361;
            public string GetInterimKontoNumberDebitor() => "1360";
            public string GetInterimKontoNumberKreditor() => "1361";
            public string GetErrorMessage(SepaPaymentType type) => null;
            public void Refresh(IPaymentMandantTransferAccount account) { }
        }

        private static PreviewOposKonto Lieferant(params string[] belege)
        {
            var konto = new PreviewOposKonto { Id = 70001, Number = "70001", Name = "Papier GmbH", KontoTyp = KontenTypen.Kreditor };
            konto.DefaultBankverbindung = new Bankverbindung { IBAN = "DE02120300000000202051" };
            long plan = 1;
            foreach (var beleg in belege)
                konto.Belege.Add(new PreviewOposBeleg(new OposZahlungsplan { Id = plan++ }) { BelegNumber = beleg, RemainingAmount = -100m, BelegAmount = -100m });
            return konto;
        }

        [Fact]
        public void AnItemWithoutAmountIsReportedAndLeftOutOfThePayment()
        {
            var items = PaymentPreviewDataItem.CreateFromOposKonto(Lieferant("4711", "4712")).ToList();
            foreach (var item in items)
            {
                item.PayingBankAccount = new Konto();
                item.ResetPaymentDetails();
            }
            items[0].BruttoPaymentAmount = -100m;
            var wj = new Wirtschaftsjahr { Versteuerungsart = Versteuerungsart.Soll };

            var validator = new SepaUeberweisungValidator(items, wj, SepaPaymentType.CreditTransferEbicsSct, false, null, null, null, null);

            var error = Assert.Single(validator.ValidationErrors);
            Assert.Equal("Beleg", error.TypeName);
            Assert.Contains("Betrag", error.Message);
            Assert.Same(items[0], Assert.Single(validator.GetValidItems()));
        }

        [Fact]
        public void ADiscountSplitOverLinesWithTaxKey99AndNoDiscountAccountIsReported()
        {
            var item = PaymentPreviewDataItem.CreateFromOposKonto(Lieferant("4711")).Single();
            item.PayingBankAccount = new Konto();
            item.ResetPaymentDetails();
            item.BruttoPaymentAmount = -100m;
            // two lines of the payment, both on the tax-exempt key 99, each with its share of the 2 % discount and no discount account
            item.DetailedPaymentItems.Clear();
            item.DetailedPaymentItems.Add(new PaymentPreviewDetailsItem { Betrag = -60m, SteuerschluesselId = 99, DiscountAmount = -1.20m });
            item.DetailedPaymentItems.Add(new PaymentPreviewDetailsItem { Betrag = -40m, SteuerschluesselId = 99, DiscountAmount = -0.80m });
            item.DiscountAmount = -2m;
            var wj = new Wirtschaftsjahr { Versteuerungsart = Versteuerungsart.Soll };

            var validator = new SepaUeberweisungValidator(new[] { item }, wj, SepaPaymentType.CreditTransferEbicsSct, false, null, null, null, null);

            var error = Assert.Single(validator.ValidationErrors);
            Assert.Contains("von 99 abweichender Steuerschlüssel oder ein Skontokonto in der Aufteilung", error.Message);
            Assert.Empty(validator.GetValidItems());
        }

        [Fact]
        public void PostingsOfATransactionAreGroupedByTaxKeyOnTheInterimAccountOfThePaymentType()
        {
            var item = PaymentPreviewDataItem.CreateFromOposKonto(Lieferant("4711")).Single();
            item.PayingBankAccount = new Konto();
            item.DetailedPaymentItems.Add(new PaymentPreviewDetailsItem { Betrag = -60m, SteuerschluesselId = 9 });
            item.DetailedPaymentItems.Add(new PaymentPreviewDetailsItem { Betrag = -30m, SteuerschluesselId = 9 });
            item.DetailedPaymentItems.Add(new PaymentPreviewDetailsItem { Betrag = -10m, SteuerschluesselId = 8 });
            var transaction = new SepaPaymentTransactionItem(item, false, true);

            var settings = new SepaPaymentSettings(1) { PaymentType = SepaPaymentType.CreditTransferEbicsSctInstant };
            var groups = new SepaPaymentFibuBookingCreatorService(settings, new Wirtschaftsjahr()).GetTransactionBookingItems(transaction);

            Assert.Equal(2, groups.Count);
            Assert.Equal(new[] { -90m, -10m }, groups.Select(g => g.NettoPaymentAmount));
            Assert.All(groups, g => Assert.Equal(1361, g.InterimKontoId));
            Assert.All(groups, g => Assert.Equal(70001, g.OposId));

            settings.PaymentType = SepaPaymentType.CreditTransferEbicsSct;
            Assert.Equal(1360, new SepaPaymentFibuBookingCreatorService(settings, new Wirtschaftsjahr()).GetTransactionBookingItems(transaction)[0].InterimKontoId);
        }
    

        [Fact]
        public void OpenItemsGetAmountDiscountAndDateAndAnAccountInCreditIsLeftOut()
        {
            var ausfuehrung = DateTime.Today.AddDays(1);
            var schuld = Lieferant("4711");
            schuld.OposSaldo = -1190m;
            schuld.Belege[0].RemainingAmount = -1190m;
            schuld.Belege[0].DiscountDate = ausfuehrung.AddDays(5);
            schuld.Belege[0].SkontoInProzent = 2m;
            var guthaben = Lieferant("G7");
            guthaben.Id = 70002;
            guthaben.OposSaldo = 50m;
            guthaben.Belege[0].RemainingAmount = 50m;
            var items = PaymentPreviewDataItem.CreateFromOposKonto(schuld).Concat(PaymentPreviewDataItem.CreateFromOposKonto(guthaben)).ToList();
            // the bookings of the items are loaded, so no repository is asked for them
            items.ForEach(x => x.OposBelegBuchungen.Add(new OposBelegBuchungSummaryModel { BetragRechnung = x.RemainingAmount }));

            new PaymentAssignmentService(1, new Konto(), ausfuehrung, null, PaymentAssignmentExecutionDateBehavior.UeberweisungLiquidityOptimized, 0)
                .AssignPaymentInformation(items);

            Assert.Equal(-1190m, items[0].BruttoPaymentAmount);
            Assert.Equal(-23.80m, items[0].DiscountAmount);
            Assert.Equal(ausfuehrung.AddDays(5), items[0].CustomExecutionDate);
            Assert.Equal(50m, items[1].BruttoPaymentAmount);

            var removed = PaymentAssignmentService.RemoveInvalidPaymentAssignments(SepaPaymentType.CreditTransferEbicsSct, InvalidPaymentRules.OnlyPositiveKontoSaldo, items);

            Assert.Equal(Tuple.Create(0, 1), removed);
            Assert.True(items[0].IsAssigned);
            Assert.False(items[1].IsAssigned);
        }

        [Fact]
        public void ADiscountSplitOverTaxKeysGivesTheRoundingCentToTheLineThatLostMost()
        {
            var ausfuehrung = DateTime.Today.AddDays(1);
            var schuld = Lieferant("4711");
            var gutschrift = Lieferant("G7");
            gutschrift.Id = 70002;
            var items = PaymentPreviewDataItem.CreateFromOposKonto(schuld).Concat(PaymentPreviewDataItem.CreateFromOposKonto(gutschrift)).ToList();
            // an invoice of three tax keys and a credit note of the same lines, each with 3 % discount: 6.39 of 213.00
            foreach (var item in items)
            {
                var sign = item == items[0] ? -1m : 1m;
                item.OposBeleg.RemainingAmount = sign * 213m;
                item.OposBeleg.DiscountDate = ausfuehrung.AddDays(5);
                item.OposBeleg.SkontoInProzent = 3m;
                item.OposBelegBuchungen.Add(new OposBelegBuchungSummaryModel { SteuerschluesselId = 9, BetragRechnung = sign * 100m });
                item.OposBelegBuchungen.Add(new OposBelegBuchungSummaryModel { SteuerschluesselId = 8, BetragRechnung = sign * 59.50m });
                item.OposBelegBuchungen.Add(new OposBelegBuchungSummaryModel { SteuerschluesselId = 2, BetragRechnung = sign * 53.50m });
                item.ResetPaymentDetails();
            }

            new PaymentAssignmentService(1, new Konto(), ausfuehrung, null, PaymentAssignmentExecutionDateBehavior.UeberweisungLiquidityOptimized, 0)
                .AssignPaymentInformation(items);

            // the line of 100.00 has an exact share of 3.00; one of the others, rounded by half a cent, gives up the cent
            Assert.Equal(new decimal?[] { -3.00m, -1.79m, -1.60m }, items[0].DetailedPaymentItems.Select(x => x.DiscountAmount));
            Assert.Equal(new decimal?[] { 3.00m, 1.78m, 1.61m }, items[1].DetailedPaymentItems.Select(x => x.DiscountAmount));
        }
    }
}
