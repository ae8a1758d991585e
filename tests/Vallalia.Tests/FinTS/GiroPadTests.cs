using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BankServer;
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
        private const string BankCode = "12030000";
        private const string IbanGiro = "DE02120300000000202051";
        private const string IbanOther = "DE88120300000000999999";

        private readonly string m_sDataFile;
        private readonly string m_sSettings;
        private readonly FinTSBankServer m_aServer;
        private readonly User m_aUser = new User();

        public GiroPadTests()
        {
            m_sDataFile = Path.Combine(Path.GetTempPath(), "giro-bank-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(m_sDataFile,
                "<Bank code='" + BankCode + "' bic='BYLADEM1001' name='Testbank'>" +
                "<User id='kunde1' pin='12345' tanSecret='s3cret' name='Erika Muster'/>" +
                "<User id='kunde2' pin='54321' tanSecret='other' name='Max Muster'/>" +
                "<Account no='202051' iban='" + IbanGiro + "' owner='kunde1' holder='Erika Muster' balance='1000.00'>" +
                "<Booking date='2026-12-01' amount='-25.50' text='Miete Dezember' counterparty='Vermieter'/>" +
                "<Booking date='2026-12-03' amount='1200.00' text='Gehalt' counterparty='Arbeitgeber'/>" +
                "</Account>" +
                "<Account no='999999' iban='" + IbanOther + "' owner='kunde2' holder='Max Muster' balance='10.00'/>" +
                "</Bank>");
            m_aServer = new FinTSBankServer(BankData.Load(m_sDataFile));
            m_aServer.Start(0);

            m_sSettings = Path.Combine(Path.GetTempPath(), "giro-settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_sSettings);
            SetGiroManagerSettings(m_sSettings);

            var aContact = new FinContact { ContactName = "Testbank", BankCode = BankCode, UserID = "kunde1", NoAutoUpdateAccessData = true };
            aContact.SetCommService(FinCommService.TcpIp, "127.0.0.1:" + m_aServer.Port, null);
            Assert.Equal(FinOnlineBankingResult.Success, new FinOnlineBanking(new Docket(), m_aUser, null, null).SyncContact(aContact));
            GiroManager.DefaultContactFolder.Add(aContact);
        }

        public void Dispose()
        {
            m_aServer.Stop();
            File.Delete(m_sDataFile);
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

        private sealed class User : IFinCredentialForm
        {
            public int TanRequests;

            public bool GetCredential(object aOwnerWindow, FinContact aContact, FinCredential aCredential)
            {
                if (aCredential.SecretLabel == "PIN:")
                {
                    aCredential.SecretValue = "12345";
                    return true;
                }
                if (aCredential.SecretLabel == "TAN:")
                {
                    TanRequests++;
                    aCredential.SecretValue = TanGenerator.Compute("s3cret", TanGenerator.FindStartCode(aCredential.Prompt));
                    return true;
                }
                return false;
            }

            public FinAuthenticateResult AuthenticateSecure(object aOwnerWindow, FinContact aContact, string sHeading, string sPrompt)
            {
                return FinAuthenticateResult.AuthenticateSecureNotSupported;
            }
        }

        private sealed class Docket : IFinDocket
        {
            public readonly List<string> Lines = new List<string>();
            public void Append(FinDocketIcon nIcon, string sText) { Lines.Add(nIcon + ": " + sText); }
            public void TraceAppend(string sText) { }
            public void TraceAppendLine(string sText) { }
        }

        [Fact]
        public void PadFetchesBalanceAndMovementsOfTheRange()
        {
            using (var aPad = new GiroPadForm(null, 0) { CredentialForm = m_aUser })
            {
                ContactAccount aAccount = Assert.Single(aPad.Accounts);
                var aDocket = new Docket();

                BalanceOrderArgs aArgs = aPad.CreateBalanceOrders(aDocket);
                aPad.RunBalanceOrders(aArgs);

                AccountBalance aBalance = Assert.Single(aArgs.Balances);
                Assert.Same(aAccount, aBalance.Account);
                Assert.Equal(2174.50m, aBalance.CurrentBal);
                Assert.Equal("EUR", aBalance.Currency);
                Assert.Equal("Girokonto", aBalance.AcctName);

                List<AccountMovement> vMovements = aPad.LoadMovements(aAccount, new DateTime(2026, 12, 2), null, aDocket);
                AccountMovement aMovement = Assert.Single(vMovements);
                Assert.Equal(new DateTime(2026, 12, 3), aMovement.EntryDate);
                Assert.Equal(1200.00m, aMovement.DecValue);
                Assert.Equal("EUR", aMovement.Currency);
                Assert.Contains("Gehalt", aMovement.SepaPaymtPurpose);
                Assert.Equal(2, aPad.LoadMovements(aAccount, null, null, aDocket).Count);
            }
        }

        [Fact]
        public void TransferThroughRemittanceDialogIsSentWithTan()
        {
            ContactAccount aAccount = GiroManager.LoadAllAccounts().Single();
            aAccount.AvailableForSepa = true;
            GiroManager.SaveAccounts(new[] { aAccount });
            var aData = new SepaRemittanceData { PayeeName = "Max Muster", IBAN = IbanOther, BIC = "BYLADEM1001", Amount = 123.45m, PaymtPurpose = "Rechnung 4711" };

            using (var aDialog = new SepaRemittanceDialog(null, 0, aData, null, null) { CredentialForm = m_aUser })
            {
                ContactAccount aSender = Assert.Single(aDialog.Absenderkonten);
                Assert.True(aDialog.Senden(aSender, new Docket()));
                Assert.Same(aSender, aDialog.Absender);
            }

            Assert.Equal(1, m_aUser.TanRequests);
            Assert.Equal(2174.50m - 123.45m, m_aServer.Data.Accounts.Find(a => a.IBAN == IbanGiro).Balance);
            Assert.Equal(10.00m + 123.45m, m_aServer.Data.Accounts.Find(a => a.IBAN == IbanOther).Balance);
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
