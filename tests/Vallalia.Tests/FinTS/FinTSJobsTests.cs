using System;
using System.IO;
using BankServer;
using Galvira.FinTS;
using Galvira.FinTS.Online;
using Galvira.Sepa;
using Xunit;

namespace Vallalia.Tests.FinTS
{
    /// <summary>The FinTS jobs of 123_GalviraFinTS, run through FinOnlineBanking as FinScript runs them, against the
    /// bank server stand-in on 127.0.0.1 with accounts from a file made for the run.</summary>
    public class FinTSJobsTests : IDisposable
    {
        private readonly TestBank m_aBank = new TestBank();
        private FinTSBankServer m_aServer => m_aBank.Server;

        public void Dispose()
        {
            m_aBank.Dispose();
        }

        private FinContact NewContact(bool fHttp = false) => m_aBank.NewContact(fHttp);

        [Fact]
        public void SyncContactGetsSystemIdParametersTanProcedureAndSepaAccounts()
        {
            var aUser = new TestBank.User();
            var aContact = NewContact();
            var aBanking = new FinOnlineBanking(new TestBank.Docket(), aUser, null, null);

            Assert.Equal(FinOnlineBankingResult.Success, aBanking.SyncContact(aContact));

            Assert.True(aContact.IsSynchronised);
            Assert.False(string.IsNullOrEmpty(aContact.CustSysID));
            Assert.Equal(942, aContact.SecurityFunction);
            Assert.Equal(1, aContact.UPD.Count);
            Assert.Equal(TestBank.IbanGiro, aContact.UPD[0].Acct.IBAN);
            Assert.Equal("BYLADEM1001", aContact.UPD[0].Acct.BIC);
            Assert.Equal(1, aUser.PinRequests);
            Assert.Null(aBanking.Dialog);
        }

        [Fact]
        public void WrongPinIsRefusedAndNotKept()
        {
            var aUser = new TestBank.User { Pin = "99999" };
            var aContact = NewContact();
            var aDocket = new TestBank.Docket();
            var aBanking = new FinOnlineBanking(aDocket, aUser, null, null);

            Assert.Equal(FinOnlineBankingResult.Failed, aBanking.SyncContact(aContact));

            Assert.False(aContact.IsSynchronised);
            Assert.Null(aContact.BPD);
            Assert.Contains(aDocket.Lines, s => s.Contains("9942"));
            Assert.Equal(1, m_aServer.Data.FindUser("kunde1").FailedPins);
            // The refused PIN is forgotten: the next attempt asks the user again.
            aUser.Pin = "12345";
            Assert.Equal(FinOnlineBankingResult.Success, aBanking.SyncContact(aContact));
            Assert.Equal(2, aUser.PinRequests);
        }

        [Fact]
        public void AccountStatementIsFetchedAsMt940()
        {
            var aUser = new TestBank.User();
            var aContact = NewContact(fHttp: true);
            var aBanking = new FinOnlineBanking(new TestBank.Docket(), aUser, null, null);
            Assert.Equal(FinOnlineBankingResult.Success, aBanking.SyncContact(aContact));

            Assert.Equal(FinOnlineBankingResult.Success, aBanking.BeginDialog(aContact, null));
            var aBuilder = new FinAcctStmtBuilder(aContact);
            Assert.True(aBuilder.IsSupported);
            FinAcctStmtOrder aOrder = aBuilder.Build(aContact.UPD[0].Acct, FinAcctStmtFormat.MT940, 0, 0, 0, null);
            Assert.Equal(FinOnlineBankingResult.Success, aBanking.SendOrder(aOrder, aBuilder.TanRequired));
            aBanking.TermDialog();

            FinAcctStmt aStmt = Assert.Single(aOrder.AcctStmts);
            Assert.Equal(FinAcctStmtFormat.MT940, aStmt.StmtFormat);
            Assert.Equal(TestBank.IbanGiro, aStmt.IBAN);
            string sMt940 = aStmt.StmtBuffer.ToString();
            Assert.Contains(":25:" + TestBank.BankCode + "/202051", sMt940);
            Assert.Contains(":86:Miete Dezember", sMt940);
            Assert.Contains(":62F:C", sMt940);
            Assert.Contains("EUR2174,50", sMt940);
        }

        [Fact]
        public void SepaTransferIsReleasedWithTan()
        {
            var aUser = new TestBank.User();
            var aContact = NewContact();
            var aBanking = new FinOnlineBanking(new TestBank.Docket(), aUser, null, null);
            Assert.Equal(FinOnlineBankingResult.Success, aBanking.SyncContact(aContact));
            Assert.Equal(FinOnlineBankingResult.Success, aBanking.BeginDialog(aContact, null));

            var aBuilder = new FinSepaSingRemittBuilder(aContact);
            Assert.True(aBuilder.IsSupported);
            Assert.True(aBuilder.TanRequired);
            SepaDocument aDoc = SepaDocument.NewDocument(new StringReader(Pain001("Max Muster", TestBank.IbanOther, "123.45", "Rechnung 4711")));
            FinOrder aOrder = aBuilder.Build(aContact.UPD[0].Acct, aDoc);

            Assert.Equal(FinOnlineBankingResult.Success, aBanking.SendOrder(aOrder, aBuilder.TanRequired));
            aBanking.TermDialog();

            Assert.True(aOrder.Success);
            Assert.Equal(1, aUser.TanRequests);
            BankAccount aGiro = m_aServer.Data.Accounts.Find(a => a.IBAN == TestBank.IbanGiro);
            BankAccount aOther = m_aServer.Data.Accounts.Find(a => a.IBAN == TestBank.IbanOther);
            Assert.Equal(2174.50m - 123.45m, aGiro.Balance);
            Assert.Equal(10.00m + 123.45m, aOther.Balance);
            Assert.Equal("Rechnung 4711", aGiro.Bookings[aGiro.Bookings.Count - 1].Text);
        }

        [Fact]
        public void TransferWithWrongTanIsNotExecuted()
        {
            var aUser = new TestBank.User();
            var aContact = NewContact();
            var aBanking = new FinOnlineBanking(new TestBank.Docket(), aUser, null, null);
            Assert.Equal(FinOnlineBankingResult.Success, aBanking.SyncContact(aContact));
            Assert.Equal(FinOnlineBankingResult.Success, aBanking.BeginDialog(aContact, null));
            var aBuilder = new FinSepaSingRemittBuilder(aContact);
            FinOrder aOrder = aBuilder.Build(aContact.UPD[0].Acct,
                SepaDocument.NewDocument(new StringReader(Pain001("Max Muster", TestBank.IbanOther, "50.00", "Test"))));
            aUser.TanSecret = "not the user's generator";

            Assert.Equal(FinOnlineBankingResult.Failed, aBanking.SendOrder(aOrder, true));
            aBanking.TermDialog();

            Assert.False(aOrder.Success);
            Assert.Equal(2174.50m, m_aServer.Data.Accounts.Find(a => a.IBAN == TestBank.IbanGiro).Balance);
        }

        private static string Pain001(string sCreditor, string sIban, string sAmount, string sPurpose)
        {
            return "<?xml version='1.0' encoding='UTF-8'?>" +
                "<Document xmlns='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03'><CstmrCdtTrfInitn>" +
                "<GrpHdr><MsgId>M1</MsgId><CreDtTm>2026-12-13T10:00:00</CreDtTm><NbOfTxs>1</NbOfTxs><CtrlSum>" + sAmount + "</CtrlSum>" +
                "<InitgPty><Nm>Erika Muster</Nm></InitgPty></GrpHdr>" +
                "<PmtInf><PmtInfId>P1</PmtInfId><PmtMtd>TRF</PmtMtd><NbOfTxs>1</NbOfTxs><CtrlSum>" + sAmount + "</CtrlSum>" +
                "<PmtTpInf><SvcLvl><Cd>SEPA</Cd></SvcLvl></PmtTpInf><ReqdExctnDt>1999-01-01</ReqdExctnDt>" +
                "<Dbtr><Nm>Erika Muster</Nm></Dbtr><DbtrAcct><Id><IBAN>" + TestBank.IbanGiro + "</IBAN></Id></DbtrAcct>" +
                "<DbtrAgt><FinInstnId><BIC>BYLADEM1001</BIC></FinInstnId></DbtrAgt><ChrgBr>SLEV</ChrgBr>" +
                "<CdtTrfTxInf><PmtId><EndToEndId>E1</EndToEndId></PmtId><Amt><InstdAmt Ccy='EUR'>" + sAmount + "</InstdAmt></Amt>" +
                "<CdtrAgt><FinInstnId><BIC>BYLADEM1001</BIC></FinInstnId></CdtrAgt><Cdtr><Nm>" + sCreditor + "</Nm></Cdtr>" +
                "<CdtrAcct><Id><IBAN>" + sIban + "</IBAN></Id></CdtrAcct><RmtInf><Ustrd>" + sPurpose + "</Ustrd></RmtInf></CdtTrfTxInf>" +
                "</PmtInf></CstmrCdtTrfInitn></Document>";
        }
    }
}
