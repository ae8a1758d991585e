using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Galvira.FinTS;
using Galvira.FinTS.Online;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.FinTS
{
    /// <summary>The online-banking pad and the SEPA transfer dialog of 004 (GiroManager), run behind the licence
    /// check against the bank server stand-in on 127.0.0.1, with a synchronised contact in a contact folder of the
    /// test's own (GiroManager's settings directory is pointed at a temporary directory for the test).</summary>
    public class GiroPadTests : IDisposable
    {
        private readonly TestBank m_aBank = new TestBank();
        private readonly string m_sSettings;
        private readonly TestBank.User m_aUser = new TestBank.User();

        public GiroPadTests()
        {
            m_sSettings = Path.Combine(Path.GetTempPath(), "giro-settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_sSettings);
            SetGiroManagerSettings(m_sSettings);

            var aContact = m_aBank.NewContact();
            Assert.Equal(FinOnlineBankingResult.Success, new FinOnlineBanking(new TestBank.Docket(), m_aUser, null, null).SyncContact(aContact));
            GiroManager.DefaultContactFolder.Add(aContact);
        }

        public void Dispose()
        {
            m_aBank.Dispose();
            SetGiroManagerSettings(null);
            Directory.Delete(m_sSettings, true);
        }

        /// <summary>GiroManager keeps its settings under LocalApplicationData; the test's lie apart.</summary>
        private static void SetGiroManagerSettings(string sDirectory)
        {
            foreach (string sField in new[] { "settingsDirectory", "defaultContactFolder", "iniFileName", "iniFile" })
                typeof(GiroManager).GetField(sField, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(GiroManager).GetField("settingsDirectory", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, sDirectory);
        }

        [Fact]
        public void PadFetchesBalanceAndMovementsOfTheRange()
        {
            using (var aPad = new GiroPadForm(null, 0) { CredentialForm = m_aUser })
            {
                ContactAccount aAccount = Assert.Single(aPad.Accounts);
                var aDocket = new TestBank.Docket();

                BalanceOrderArgs aArgs = aPad.CreateBalanceOrders(aDocket);
                aPad.RunBalanceOrders(aArgs);

                AccountBalance aBalance = Assert.Single(aArgs.Balances);
                Assert.Same(aAccount, aBalance.Account);
                Assert.Equal(2174.50m, aBalance.CurrentBal);
                Assert.Equal("EUR", aBalance.Currency);
                Assert.Equal("Girokonto", aBalance.AcctName);

                FinAcctStmtOrder aOrder = GiroPadForm.CreateStatementOrder(aAccount);
                Assert.Equal(FinOnlineBankingResult.Success, GiroPadForm.SendOrders(aPad.CreateBanking(aDocket), aAccount.Contact, aOrder));
                List<AccountMovement> vMovements = GiroPadForm.ReadMovements(aOrder, new DateTime(2026, 12, 2), null);
                AccountMovement aMovement = Assert.Single(vMovements);
                Assert.Equal(new DateTime(2026, 12, 3), aMovement.EntryDate);
                Assert.Equal(1200.00m, aMovement.DecValue);
                Assert.Equal("EUR", aMovement.Currency);
                Assert.Contains("Gehalt", aMovement.SepaPaymtPurpose);
                Assert.Equal(2, GiroPadForm.ReadMovements(aOrder, null, null).Count);
            }
        }

        [Fact]
        public void TransferThroughRemittanceDialogIsSentWithTan()
        {
            ContactAccount aAccount = GiroManager.LoadAllAccounts().Single();
            aAccount.AvailableForSepa = true;
            GiroManager.SaveAccounts(new[] { aAccount });
            var aData = new SepaRemittanceData { PayeeName = "Max Muster", IBAN = TestBank.IbanOther, BIC = "BYLADEM1001", Amount = 123.45m, PaymtPurpose = "Rechnung 4711" };

            using (var aDialog = new SepaRemittanceDialog(null, 0, aData, null, null))
            {
                ContactAccount aSender = Assert.Single(aDialog.Absenderkonten);
                FinOrder aOrder = aDialog.CreateOrder(aSender);
                // As the library's FinScriptSendOrder sends it from the dialog, with the test's user at the forms.
                Assert.Equal(FinOnlineBankingResult.Success,
                    GiroPadForm.SendOrders(new FinOnlineBanking(new TestBank.Docket(), m_aUser, null, null), aSender.Contact, aOrder));
                Assert.True(aOrder.Success);
            }

            Assert.Equal(1, m_aUser.TanRequests);
            Assert.Equal(2174.50m - 123.45m, m_aBank.Balance(TestBank.IbanGiro));
            Assert.Equal(10.00m + 123.45m, m_aBank.Balance(TestBank.IbanOther));
        }

        [Fact]
        public void AccountNoLongerReleasedForSepaDropsOut()
        {
            ContactAccount aAccount = GiroManager.LoadAllAccounts().Single();
            Assert.False(aAccount.AvailableForSepa);

            aAccount.AvailableForSepa = true;
            GiroManager.SaveAccounts(new[] { aAccount });
            aAccount = GiroManager.LoadAllAccounts().Single();
            Assert.True(aAccount.AvailableForSepa);

            aAccount.AvailableForSepa = false;
            GiroManager.SaveAccounts(new[] { aAccount });
            Assert.False(GiroManager.LoadAllAccounts().Single().AvailableForSepa);
        }
    }
}
