using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Fibu.Payments.Sepa;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The client's paying account of 048 as the SEPA payment run (065's SepaPaymentProvider) asks it through
    /// ISepaPaymentMandantTransferBankAccount: transfers are written to the transfer folder, debits to the debit
    /// folder, and each side needs an interim account of its own or the shared one.
    /// </summary>
    public class BankAccountKontoModelTests
    {
        [Fact]
        public void ExportPathAndInterimAccountFollowThePaymentType()
        {
            var model = new BankAccountKontoModel
            {
                IBAN = "DE89370400440532013000", BIC = "COBADEFFXXX", AccountOwner = "Steuerbüro Müller",
                KontoId = 1200, ExportPathLastschrift = "/sepa/lastschrift", ExportPathUeberweisung = "/sepa/ueberweisung",
                InterimKontoKreditorId = 1361,
            };
            ISepaPaymentMandantTransferBankAccount konto = model;

            Assert.Equal("/sepa/ueberweisung", konto.GetExportPath(SepaPaymentType.CreditTransferEbicsSct));
            Assert.Equal("/sepa/ueberweisung", konto.GetExportPath(SepaPaymentType.CreditTransferEbicsSctInstant));
            Assert.Equal("/sepa/lastschrift", konto.GetExportPath(SepaPaymentType.DirectDebitEbicsCore));
            Assert.Equal("/sepa/lastschrift", konto.GetExportPath(SepaPaymentType.DirectDebitEbicsB2b));

            Assert.Null(konto.GetErrorMessage(SepaPaymentType.CreditTransferEbicsSct));
            Assert.Equal("kein Interimskonto definiert", konto.GetErrorMessage(SepaPaymentType.DirectDebitEbicsCore));
            Assert.Equal(1361, konto.GetInterimKontoIdKreditor());

            model.InterimKontoId = 1360;
            model.BIC = "X";
            Assert.Equal("keine gültige BIC angegeben", konto.GetErrorMessage(SepaPaymentType.DirectDebitEbicsB2b));
            Assert.Equal(1360, konto.GetInterimKontoIdDebitor());
        }

        [Fact]
        public void AGermanAccountWithoutBicHasNoError()
        {
            var model = new BankAccountKontoModel { IBAN = "DE89370400440532013000", BIC = "", AccountOwner = "Steuerbüro Müller", InterimKontoId = 1360 };

            Assert.Null(model.GetErrorMessage());
        }
    }
}
