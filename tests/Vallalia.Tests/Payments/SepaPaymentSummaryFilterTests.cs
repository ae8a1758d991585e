using System;
using System.Collections.Generic;
using System.IO;
using Vallalia.Applications;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Fibu.Payments.UI.ViewModels;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>The filter of the SEPA payment summary dialog (066): before a run it checks the booking date and the export
    /// folders, a global folder or one per paying account. The account stands in for 048's BankAccountKontoModel.</summary>
    public class SepaPaymentSummaryFilterTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "sepasum-" + Guid.NewGuid().ToString("N"));

        public SepaPaymentSummaryFilterTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        private sealed class Konto : IPaymentMandantTransferAccount
        {
            public string ExportPath;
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
            public string GetExportPath(SepaPaymentType paymentType) => ExportPath;
            public long GetInterimKontoIdDebitor() => 0;
            public long GetInterimKontoIdKreditor() => 0;
            public string GetInterimKontoNumberDebitor() => null;
            public string GetInterimKontoNumberKreditor() => null;
            public string GetErrorMessage(SepaPaymentType type) => null;
            public void Refresh(IPaymentMandantTransferAccount account) { }
        }

        [Fact]
        public void ExportFolderIsRequiredGloballyOrForEveryAccountAndTheBookingDateNotPast()
        {
            var own = DefaultApplicationModel.CurrentInstance == null ? DefaultApplicationModel.Register(ApplicationScenario.Kanzlei) : null;
            try
            {
                var konto = new Konto();
                // the first entry of the list is the empty choice
                var settings = new SepaPaymentSettings(1) { PaymentType = SepaPaymentType.Verbindlichkeiten };
                var model = new SepaPaymentSummaryFilterViewModel(new List<IPaymentMandantTransferAccount> { new Konto(), konto }, settings, _ => { });
                model.DefaultExportPath = null;

                // the scenario is fixed for the process: online a global folder is required, else the accounts' folders do
                bool online = DefaultApplicationModel.CurrentInstance.ApplicationScenario == ApplicationScenario.Online;
                Assert.Contains(online ? "Onlineversion" : "nicht alle Bankkonten", model[nameof(model.DefaultExportPath)]);
                konto.ExportPath = m_sDir;
                Assert.Equal(online, model[nameof(model.DefaultExportPath)] != null);
                konto.ExportPath = null;
                model.DefaultExportPath = m_sDir;
                Assert.Null(model[nameof(model.DefaultExportPath)]);
                Assert.Equal(m_sDir, settings.ExportPath);

                Assert.Null(model[nameof(model.ClearingBookingDate)]);
                model.ClearingBookingDate = DateTime.Today.AddDays(-1);
                Assert.NotNull(model[nameof(model.ClearingBookingDate)]);
            }
            finally
            {
                own?.Dispose();
            }
        }
    }
}
