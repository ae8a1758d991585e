using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Vallalia.Common.Sepa;
using Vallalia.Common.Sepa.Camt53;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>The SEPA file jobs of 038_VallaliaCommonSepa, called as the payment providers of 065 call them:
    /// a collector per debtor account and execution date, one payment a creditor, the file saved and read back.</summary>
    public class SepaFileTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "sepa-" + Guid.NewGuid().ToString("N"));

        public SepaFileTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        private static SepaUeberweisung CreditTransferWithTwoPayments()
        {
            var ueberweisung = new SepaUeberweisung("20261213101500123") { InitiatingPartyName = "Steuerbüro Müller & Co" };
            var sammler = ueberweisung.GetOrCreateSammler("COBADEFFXXX", "DE89 3704 0044 0532 0130 00", "Steuerbüro Müller & Co", DateTime.Today);
            sammler.CreatePayment("BYLADEM1001", "DE02120300000000202051", "Erika Muster", 1250.40m, "EUR", "Rechnung 4711");
            sammler.CreatePayment(null, "DE02500105170137075030", "Max Mustermann", 99.60m, "EUR", "Rechnung 4712");
            return ueberweisung;
        }

        [Fact]
        public void CreditTransferWithTwoPaymentsIsWrittenAndReadBack()
        {
            var file = Path.Combine(m_sDir, "ueberweisung.xml");
            CreditTransferWithTwoPayments().SaveXmlToFile(file, false);

            var read = SepaUeberweisung.ImportXmlDocument(XDocument.Load(file));

            Assert.Equal("20261213101500123", read.Identifier);
            Assert.Equal("Steuerbuero Mueller + Co", read.InitiatingPartyName);
            var sammler = Assert.Single(read.GetSammlers());
            Assert.Equal("DE89370400440532013000", sammler.IBAN);
            Assert.Equal(DateTime.Today, sammler.RequestedExecutionDate);
            var payments = sammler.GetPayments().ToList();
            Assert.Equal(2, payments.Count);
            Assert.Equal(new[] { 1250.40m, 99.60m }, payments.Select(p => p.InstructedAmount));
            Assert.Equal(new[] { "DE02120300000000202051", "DE02500105170137075030" }, payments.Select(p => p.IBAN));
            Assert.Equal("BYLADEM1001", payments[0].BIC);
            Assert.Equal("Rechnung 4712", payments[1].RemittanceInformation);
            var header = XDocument.Load(file).Descendants().First(e => e.Name.LocalName == "GrpHdr");
            Assert.Equal("2", header.Elements().First(e => e.Name.LocalName == "NbOfTxs").Value);
            Assert.Equal("1350.00", header.Elements().First(e => e.Name.LocalName == "CtrlSum").Value);
        }

        [Fact]
        public void TwoCollectorsOfOneAccountGetDifferentPaymentInformationIds()
        {
            var ueberweisung = new SepaUeberweisung("20261213101500124");
            ueberweisung.GetOrCreateSammler("COBADEFFXXX", "DE89370400440532013000", "Steuerbuero Mueller", DateTime.Today)
                .CreatePayment(null, "DE02120300000000202051", "Erika Muster", 10.00m, "EUR", "Rechnung 1");
            ueberweisung.GetOrCreateSammler("COBADEFFXXX", "DE89370400440532013000", "Steuerbuero Mueller", DateTime.Today.AddDays(1))
                .CreatePayment(null, "DE02500105170137075030", "Max Mustermann", 20.00m, "EUR", "Rechnung 2");

            var ids = ueberweisung.GetXmlDocument().Descendants().Where(e => e.Name.LocalName == "PmtInfId").Select(e => e.Value).ToList();

            Assert.Equal(2, ids.Count);
            Assert.NotEqual(ids[0], ids[1]);
        }

        [Fact]
        public void CreditTransferIsValidAgainstItsSchemaAndABrokenOneIsNot()
        {
            var document = CreditTransferWithTwoPayments().GetXmlDocument();
            Assert.DoesNotContain(document.ValidateSepaXml(SepaType.Ueberweisung), m => m.Level == SepaValidationMessageLevel.Error);

            var amount = document.Descendants().First(e => e.Name.LocalName == "InstdAmt");
            amount.Value = "12.345";
            Assert.Single(document.ValidateSepaXml(SepaType.Ueberweisung), m => m.Level == SepaValidationMessageLevel.Error);
            Assert.Throws<SepaValidationException>(() => SepaUeberweisung.ImportXmlDocument(document));
        }

        [Fact]
        public void DirectDebitFileIsWrittenValidAndReadBack()
        {
            var lastschrift = new SepaLastschrift("LS-2026-12") { InitiatingPartyName = "Steuerbuero Mueller" };
            var sammler = lastschrift.GetOrCreateSammler("COBADEFFXXX", "DE89370400440532013000", "Steuerbuero Mueller",
                DateTime.Today.AddDays(5), "DE98ZZZ09999999999", SepaPaymentSequenceType.Recurring);
            sammler.CreatePayment("MANDAT-17", new DateTime(2024, 3, 1), null, "DE02120300000000202051", "Erika Muster", 119.00m, "EUR", "Honorar Dezember");
            var file = Path.Combine(m_sDir, "lastschrift.xml");
            lastschrift.SaveXmlToFile(file, false);

            var document = XDocument.Load(file);
            Assert.Equal("urn:iso:std:iso:20022:tech:xsd:pain.008.001.02", document.Root.Name.NamespaceName);
            Assert.DoesNotContain(document.ValidateSepaXml(SepaType.Lastschrift), m => m.Level == SepaValidationMessageLevel.Error);

            var read = SepaLastschrift.ImportXmlDocument(document);
            var readSammler = Assert.Single(read.GetSammlers());
            Assert.Equal("DE98ZZZ09999999999", readSammler.CreditorIdentifier);
            Assert.Equal(SepaPaymentSequenceType.Recurring, readSammler.PaymentSequenceType);
            var payment = Assert.Single(readSammler.GetPayments());
            Assert.Equal("MANDAT-17", payment.MandatId);
            Assert.Equal(new DateTime(2024, 3, 1), payment.MandatDateOfSignature);
            Assert.Equal(119.00m, payment.InstructedAmount);
        }

        [Fact]
        public void Camt053StatementIsImported()
        {
            var file = Path.Combine(m_sDir, "auszug.xml");
            File.WriteAllText(file,
@"<?xml version='1.0' encoding='UTF-8'?>
<Document xmlns='urn:iso:std:iso:20022:tech:xsd:camt.053.001.02'>
 <BkToCstmrStmt>
  <GrpHdr><MsgId>MSG-0815</MsgId><CreDtTm>2026-12-12T18:00:00</CreDtTm></GrpHdr>
  <Stmt>
   <Id>STMT-2026-245</Id><ElctrncSeqNb>245</ElctrncSeqNb><CreDtTm>2026-12-12T18:00:00</CreDtTm>
   <Acct><Id><IBAN>DE89370400440532013000</IBAN></Id><Ccy>EUR</Ccy><Ownr><Nm>Steuerbuero Mueller</Nm></Ownr>
    <Svcr><FinInstnId><BIC>COBADEFFXXX</BIC></FinInstnId></Svcr></Acct>
   <Bal><Tp><CdOrPrtry><Cd>PRCD</Cd></CdOrPrtry></Tp><Amt Ccy='EUR'>1000.00</Amt><CdtDbtInd>CRDT</CdtDbtInd><Dt><Dt>2026-12-11</Dt></Dt></Bal>
   <Bal><Tp><CdOrPrtry><Cd>CLBD</Cd></CdOrPrtry></Tp><Amt Ccy='EUR'>1880.50</Amt><CdtDbtInd>CRDT</CdtDbtInd><Dt><Dt>2026-12-12</Dt></Dt></Bal>
   <Ntry><Amt Ccy='EUR'>1000.50</Amt><CdtDbtInd>CRDT</CdtDbtInd><Sts>BOOK</Sts>
    <BookgDt><Dt>2026-12-12</Dt></BookgDt><ValDt><Dt>2026-12-12</Dt></ValDt><AcctSvcrRef>B1</AcctSvcrRef>
    <NtryDtls><TxDtls><Refs><EndToEndId>RE-4711</EndToEndId></Refs>
     <RltdPties><Dbtr><Nm>Erika Muster</Nm></Dbtr><DbtrAcct><Id><IBAN>DE02120300000000202051</IBAN></Id></DbtrAcct></RltdPties>
     <RmtInf><Ustrd>Rechnung 4711</Ustrd></RmtInf></TxDtls></NtryDtls></Ntry>
   <Ntry><Amt Ccy='EUR'>120.00</Amt><CdtDbtInd>DBIT</CdtDbtInd><Sts>BOOK</Sts>
    <BookgDt><Dt>2026-12-12</Dt></BookgDt><ValDt><Dt>2026-12-12</Dt></ValDt><AddtlNtryInf>Miete</AddtlNtryInf></Ntry>
  </Stmt>
 </BkToCstmrStmt>
</Document>");

            var auszuege = Camt53Importer.Import(file, out var messages);

            var auszug = Assert.Single(auszuege);
            Assert.Equal("DE89370400440532013000", auszug.Konto.IBAN);
            Assert.Equal(245, auszug.Nummer);
            Assert.Equal(1000.00m, auszug.BeginnSaldo.Betrag.Betrag);
            Assert.Equal(1880.50m, auszug.EndeSaldo.Betrag.Betrag);
            Assert.Equal(2, auszug.Umsaetze.Count);
            Assert.Equal(Camt53CreditDebitIndicator.DBIT, auszug.Umsaetze[1].SollHaben);
            var details = Assert.Single(auszug.Umsaetze[0].Details);
            Assert.Equal("Rechnung 4711", details.Verwendungszweck);
            Assert.Equal("DE02120300000000202051", details.Auftraggeber.IBAN);
            Assert.Equal("Miete", auszug.Umsaetze[1].Kurztext);
        }
    }
}
