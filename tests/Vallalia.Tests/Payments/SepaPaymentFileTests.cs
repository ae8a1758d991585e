using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.Sepa;
using Vallalia.Common.Sepa.Specification;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>The SEPA files of 065_VallaliaFibuPaymentsSepa made from open-item payments, as SepaPaymentProvider hands
    /// them to its XML providers: one file per paying account, the items of one payee merged into one transaction.
    /// The account and payee stand in for 048's BankAccountKontoModel and PreviewOposKonto.</summary>
    public class SepaPaymentFileTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "sepapay-" + Guid.NewGuid().ToString("N"));

        public SepaPaymentFileTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        private sealed class Konto : ISepaPaymentMandantTransferBankAccount
        {
            public long Id => 1;
            public string AccountNumber => "532013000";
            public string AccountOwner => "Steuerbüro Müller";
            public bool IsValid() => true;
            public string BankIdentifierCode => "COBADEFFXXX";
            public string InternationalBankAccountNumber => "DE89370400440532013000";
            public string BankName => "Commerzbank";
            public long KontoId => 1200;
            public string KontoNumber => "1200";
            public string KontoName => "Bank";
            public string DisplayName => InternationalBankAccountNumber;
            public string CustomSepaFileName => null;
            public string GetExportPath(SepaPaymentType paymentType) => null;
            public long GetInterimKontoIdDebitor() => 0;
            public long GetInterimKontoIdKreditor() => 0;
            public string GetInterimKontoNumberDebitor() => null;
            public string GetInterimKontoNumberKreditor() => null;
            public string GetErrorMessage(SepaPaymentType type) => null;
            public void Refresh(IPaymentMandantTransferAccount account) { }
        }

        private sealed class Ziel : IPaymentTarget
        {
            public long Id { get; set; }
            public PaymentTargetType Type { get; set; }
            public string Number { get; set; }
            public string Name { get; set; }
            public string FullName => Number + " " + Name;
            public string Kundennummer { get; set; }
        }

        private static PaymentItem Beleg(Ziel ziel, string iban, string beleg, decimal betrag)
        {
            var konto = new BankPaymentTransferAccount { AccountOwner = ziel.Name, InternationalBankAccountNumber = iban };
            return new PaymentItem
            {
                MandantTransferAccount = new Konto(), Target = ziel, TargetTransferAccount = konto, BelegNumber = beleg,
                NettoPaymentAmount = betrag, BruttoPaymentAmount = betrag,
                SepaMandat = new SepaPaymentMandat { BankAccount = konto, MandatsReferenz = "M-" + ziel.Number, DateOfSignatur = new DateTime(2024, 3, 1) },
            };
        }

        [Fact]
        public void CreditTransferMergesTheItemsOfOnePayeeAndPaysTheNegatedBalance()
        {
            var settings = new SepaPaymentSettings(1) { PaymentType = SepaPaymentType.CreditTransferEbicsSct, ExecutionDate = DateTime.Today };
            var lieferant = new Ziel { Id = 70001, Type = PaymentTargetType.Kreditor, Number = "70001", Name = "Papier GmbH" };
            var andere = new Ziel { Id = 70002, Type = PaymentTargetType.Kreditor, Number = "70002", Name = "Strom AG" };
            var items = new IPaymentItem[]
            {
                Beleg(lieferant, "DE02120300000000202051", "4711", -100.00m),
                Beleg(lieferant, "DE02120300000000202051", "4712", -50.50m),
                Beleg(andere, "DE02500105170137075030", "815", -20.00m),
            };
            var file = Path.Combine(m_sDir, "ueberweisung.xml");

            var result = new UeberweisungSepaXmlProvider(settings).CreateFile(new Konto(), items, file);

            Assert.Equal(2, result.TransactionItems.Count);
            var read = SepaUeberweisung.ImportXmlDocument(XDocument.Load(file));
            var sammler = Assert.Single(read.GetSammlers());
            Assert.Equal("DE89370400440532013000", sammler.IBAN);
            var payments = sammler.GetPayments().OrderBy(p => p.InstructedAmount).ToList();
            Assert.Equal(new[] { 20.00m, 150.50m }, payments.Select(p => p.InstructedAmount));
            Assert.Equal("RE:4711 100.00 RE:4712 50.50", payments[1].RemittanceInformation);
            Assert.Equal("DE02120300000000202051", payments[1].IBAN);
        }

        [Fact]
        public void CompanyDirectDebitIsWrittenAsB2BAndALeftOverCreditNoteIsRefused()
        {
            var settings = new SepaPaymentSettings(1)
            {
                PaymentType = SepaPaymentType.DirectDebitEbicsB2b, ExecutionDate = DateTime.Today.AddDays(5), CreditorIdentifier = "DE98ZZZ09999999999",
            };
            var kunde = new Ziel { Id = 10001, Type = PaymentTargetType.Debitor, Number = "10001", Name = "Bäckerei Korn" };
            var file = Path.Combine(m_sDir, "lastschrift.xml");

            new LastschriftSepaXmlProvider(settings).CreateFile(new Konto(), new IPaymentItem[] { Beleg(kunde, "DE02120300000000202051", "R1", 119.00m) }, file);

            var read = SepaLastschrift.ImportXmlDocument(XDocument.Load(file));
            var sammler = Assert.Single(read.GetSammlers());
            Assert.Equal(SepaLocalInstrument.B2B, sammler.LocalInstrumentCode);
            var payment = Assert.Single(sammler.GetPayments());
            Assert.Equal("M-10001", payment.MandatId);
            Assert.Equal("KD:10001 RE:R1 119.00", payment.RemittanceInformation);

            var gutschrift = new IPaymentItem[] { Beleg(kunde, "DE02120300000000202051", "R2", 50m), Beleg(kunde, "DE02120300000000202051", "G1", -50m) };
            Assert.Throws<SepaValidationException>(() => new LastschriftSepaXmlProvider(settings).CreateFile(new Konto(), gutschrift, Path.Combine(m_sDir, "leer.xml")));
        }
    }
}
