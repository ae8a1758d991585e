using System;
using System.Collections.Generic;
using System.IO;
using BankServer;
using Galvira.FinTS;
using Galvira.FinTS.Online;

namespace Vallalia.Tests.FinTS
{
    /// <summary>The bank server stand-in on 127.0.0.1 with accounts from a file made for the run, the user at the
    /// credential form and a docket, as the FinTS tests share them.</summary>
    internal sealed class TestBank : IDisposable
    {
        public const string BankCode = "12030000";
        public const string IbanGiro = "DE02120300000000202051";
        public const string IbanOther = "DE88120300000000999999";

        private readonly string m_sDataFile;

        public TestBank()
        {
            m_sDataFile = Path.Combine(Path.GetTempPath(), "fints-bank-" + Guid.NewGuid().ToString("N") + ".xml");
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
            Server = new FinTSBankServer(BankData.Load(m_sDataFile));
            Server.Start(0);
        }

        public FinTSBankServer Server { get; }

        public void Dispose()
        {
            Server.Stop();
            File.Delete(m_sDataFile);
        }

        public FinContact NewContact(bool fHttp = false)
        {
            var aContact = new FinContact { ContactName = "Testbank", BankCode = BankCode, UserID = "kunde1", NoAutoUpdateAccessData = true };
            if (fHttp)
                aContact.SetCommService(FinCommService.Https, "http://127.0.0.1:" + Server.Port + "/", null);
            else
                aContact.SetCommService(FinCommService.TcpIp, "127.0.0.1:" + Server.Port, null);
            return aContact;
        }

        public decimal Balance(string sIban)
        {
            return Server.Data.Accounts.Find(a => a.IBAN == sIban).Balance;
        }

        /// <summary>The user at the credential form: types the PIN, and reads TANs off a TAN generator.</summary>
        public sealed class User : IFinCredentialForm
        {
            public string Pin = "12345";
            public string TanSecret = "s3cret";
            public int PinRequests, TanRequests;

            public bool GetCredential(object aOwnerWindow, FinContact aContact, FinCredential aCredential)
            {
                if (aCredential.SecretLabel == "PIN:")
                {
                    PinRequests++;
                    aCredential.SecretValue = Pin;
                    return true;
                }
                if (aCredential.SecretLabel == "TAN:")
                {
                    TanRequests++;
                    aCredential.SecretValue = TanGenerator.Compute(TanSecret, TanGenerator.FindStartCode(aCredential.Prompt));
                    return true;
                }
                return false;
            }

            public FinAuthenticateResult AuthenticateSecure(object aOwnerWindow, FinContact aContact, string sHeading, string sPrompt)
            {
                return FinAuthenticateResult.AuthenticateSecureNotSupported;
            }
        }

        public sealed class Docket : IFinDocket
        {
            public readonly List<string> Lines = new List<string>();
            public void Append(FinDocketIcon nIcon, string sText) { Lines.Add(nIcon + ": " + sText); }
            public void TraceAppend(string sText) { }
            public void TraceAppendLine(string sText) { }
        }
    }
}
