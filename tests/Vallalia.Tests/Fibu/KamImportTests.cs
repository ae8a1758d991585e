using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>Bank statement manager (075): a statement file is read into the client's bank account, its
    /// transactions become statement bookings, and a proposal's reasons give its score.</summary>
    public class KamImportTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "kam-" + Guid.NewGuid().ToString("N"));

        public KamImportTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        private static Wirtschaftsjahr Jahr2026() =>
            new Wirtschaftsjahr { Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };

        private static KamClearingKonto Bankkonto() =>
            new KamClearingKonto(new KAMSachkonto { Bankverbindung = new Bankverbindung { IBAN = "DE89370400440532013000" } },
                "1200", new Dictionary<KAMKontoauszug, IList<KAMBuchung>>());

        [Fact]
        public void Camt053StatementGivesCreditAndDebitBookingsAndAProposalIsScored()
        {
            var file = Path.Combine(m_sDir, "auszug.xml");
            File.WriteAllText(file,
@"<?xml version='1.0' encoding='UTF-8'?>
<Document xmlns='urn:iso:std:iso:20022:tech:xsd:camt.053.001.02'>
 <BkToCstmrStmt>
  <GrpHdr><MsgId>MSG-1</MsgId><CreDtTm>2026-12-12T18:00:00</CreDtTm></GrpHdr>
  <Stmt>
   <Id>STMT-245</Id><ElctrncSeqNb>245</ElctrncSeqNb><CreDtTm>2026-12-12T18:00:00</CreDtTm>
   <Acct><Id><IBAN>DE89370400440532013000</IBAN></Id><Ccy>EUR</Ccy></Acct>
   <Bal><Tp><CdOrPrtry><Cd>PRCD</Cd></CdOrPrtry></Tp><Amt Ccy='EUR'>1000.00</Amt><CdtDbtInd>CRDT</CdtDbtInd><Dt><Dt>2026-12-11</Dt></Dt></Bal>
   <Bal><Tp><CdOrPrtry><Cd>CLBD</Cd></CdOrPrtry></Tp><Amt Ccy='EUR'>1880.50</Amt><CdtDbtInd>CRDT</CdtDbtInd><Dt><Dt>2026-12-12</Dt></Dt></Bal>
   <Ntry><Amt Ccy='EUR'>1000.50</Amt><CdtDbtInd>CRDT</CdtDbtInd><Sts>BOOK</Sts>
    <BookgDt><Dt>2026-12-12</Dt></BookgDt><ValDt><Dt>2026-12-12</Dt></ValDt><AcctSvcrRef>B1</AcctSvcrRef>
    <NtryDtls><TxDtls><RmtInf><Ustrd>Rechnung 4711</Ustrd></RmtInf></TxDtls></NtryDtls></Ntry>
   <Ntry><Amt Ccy='EUR'>120.00</Amt><CdtDbtInd>DBIT</CdtDbtInd><Sts>BOOK</Sts>
    <BookgDt><Dt>2026-12-12</Dt></BookgDt><ValDt><Dt>2026-12-12</Dt></ValDt><AddtlNtryInf>Miete</AddtlNtryInf></Ntry>
  </Stmt>
 </BkToCstmrStmt>
</Document>");
            var konto = Bankkonto();

            var count = KamCamt53Importer.ImportCamt53(file, new List<KamClearingKonto> { konto }, Jahr2026(), false, out _);

            Assert.Equal(2, count);
            var umsaetze = Assert.Single(konto.Auszuege).Umsaetze;
            Assert.Equal(SollHabenKennzeichen.Soll, umsaetze[0].KamBuchung.GetSollHabenKz());
            Assert.Equal(SollHabenKennzeichen.Haben, umsaetze[1].KamBuchung.GetSollHabenKz());
            Assert.Contains("Rechnung 4711", umsaetze[0].Text);
            // The same file again adds nothing.
            Assert.Equal(0, KamCamt53Importer.ImportCamt53(file, new List<KamClearingKonto> { konto }, Jahr2026(), false, out _));

            // Open item found by IBAN and number: the personal-account IBAN hit is not counted twice.
            var reason = MatchReason.OposIban | MatchReason.Iban | MatchReason.OposBelegnummer;
            var score = KamZuordnung.CalcScore(new MatchScoreModel(true), ref reason);
            Assert.Equal(MatchScoreModel.OposIbanDefault + MatchScoreModel.OposBelegnummerDefault, score);
            Assert.Equal(MatchReason.OposIban | MatchReason.OposBelegnummer, reason);
        }

        [Fact]
        public void CsvStatementIsReadWithTheSeparatorOfItsSettings()
        {
            var file = Path.Combine(m_sDir, "umsaetze.csv");
            File.WriteAllLines(file, new[] { "Datum;Betrag;Text", "10.12.2026;250;Rechnung 4711", "11.12.2026;-40;Gebuehren" });
            var settings = new KamCsvImportSettings(0) { Schluessel = "Testbank", TrennzeichenDatensatz = ';', ZeilennummerBeginn = 2 };
            settings[KamCsvImportColumnTyp.Valutadatum].Nummer = 1;
            settings[KamCsvImportColumnTyp.Betrag].Nummer = 2;
            settings[KamCsvImportColumnTyp.Verwendungszweck].Nummer = 3;
            var konto = Bankkonto();

            var count = KamCsvImporter.ImportCsv(file, Jahr2026(), false, false, konto, settings, out var warnings);

            Assert.Equal(2, count);
            var auszug = Assert.Single(konto.Auszuege);
            Assert.Equal(new[] { "C", "D" }, auszug.Umsaetze.Select(u => u.KamBuchung.SollHabenKz));
            Assert.Equal(210m, auszug.Auszug.EndeSaldo);
        }

        [Fact]
        public void CsvStatementWithDebitAndCreditColumnsBooksTheDebitColumnAsDebit()
        {
            var file = Path.Combine(m_sDir, "sollhaben.csv");
            File.WriteAllLines(file, new[] { "Datum;Soll;Haben;Text", "10.12.2026;;250;Rechnung 4711", "11.12.2026;40;;Gebuehren" });
            var settings = new KamCsvImportSettings(0) { Schluessel = "Testbank", TrennzeichenDatensatz = ';', ZeilennummerBeginn = 2 };
            settings[KamCsvImportColumnTyp.Valutadatum].Nummer = 1;
            settings[KamCsvImportColumnTyp.BetragSoll].Nummer = 2;
            settings[KamCsvImportColumnTyp.BetragHaben].Nummer = 3;
            settings[KamCsvImportColumnTyp.Verwendungszweck].Nummer = 4;
            var konto = Bankkonto();

            Assert.Equal(2, KamCsvImporter.ImportCsv(file, Jahr2026(), false, false, konto, settings, out _));

            var auszug = Assert.Single(konto.Auszuege);
            Assert.Equal(new[] { "C", "D" }, auszug.Umsaetze.Select(u => u.KamBuchung.SollHabenKz));
            Assert.Equal(210m, auszug.Auszug.EndeSaldo);
        }

        [Fact]
        public void Mt940StatementLinesBecomeBookingsWithTheirPurposeText()
        {
            var file = Path.Combine(m_sDir, "auszug.sta");
            File.WriteAllLines(file, new[]
            {
                ":20:STARTUMS", ":25:COBADEFFXXX/DE89370400440532013000EUR", ":28C:245/1", ":60F:C261211EUR1000,00",
                ":61:2612121212CR1000,50NTRFNONREF//B1", ":86:166?00GUTSCHRIFT?20Rechnung 4711",
                ":61:2612121212DR120,00NMSCNONREF", ":86:005?00LASTSCHRIFT?20Miete", ":62F:C261212EUR1880,50"
            }, KamClearingFile.CharEncoding);
            var konto = Bankkonto();

            Assert.True(KamClearingFile.Read(file, new List<KamClearingKonto> { konto }, false));

            var umsaetze = Assert.Single(konto.Auszuege).Umsaetze;
            Assert.Equal(2, umsaetze.Count);
            Assert.Equal(1000.50m, umsaetze[0].Betrag);
            Assert.Equal("C", umsaetze[0].KamBuchung.SollHabenKz);
            Assert.Equal("TRF", umsaetze[0].KamBuchung.Buchungsschluessel);
            Assert.Contains("Rechnung 4711", umsaetze[0].Text);
            Assert.Equal("D", umsaetze[1].KamBuchung.SollHabenKz);
        }

        [Fact]
        public void Mt940StatementClosingBeforeTheRangeIsLeftOutAndTheNextOneIsRead()
        {
            var file = Path.Combine(m_sDir, "zeitraum.sta");
            File.WriteAllLines(file, new[]
            {
                ":20:STARTUMS", ":25:COBADEFFXXX/DE89370400440532013000EUR", ":28C:244/1", ":60F:C261130EUR500,00",
                ":61:2611301130CR500,00NTRFNONREF", ":86:166?00GUTSCHRIFT?20November", ":62F:C261130EUR1000,00",
                ":20:STARTUMS", ":25:COBADEFFXXX/DE89370400440532013000EUR", ":28C:245/1", ":60F:C261211EUR1000,00",
                ":61:2612121212CR1000,50NTRFNONREF", ":86:166?00GUTSCHRIFT?20Rechnung 4711", ":62F:C261212EUR2000,50"
            }, KamClearingFile.CharEncoding);
            var konto = Bankkonto();

            Assert.True(KamClearingFile.Read(file, new List<KamClearingKonto> { konto }, new DateTime(2026, 12, 1), DateTime.MinValue,
                false, false, out var errors));

            var auszug = Assert.Single(konto.Auszuege);
            Assert.Equal(new DateTime(2026, 12, 11), auszug.Auszug.BeginnSaldoDatum);
            Assert.Equal(1000.50m, Assert.Single(auszug.Umsaetze).Betrag);
            Assert.NotNull(errors);
        }

        [Fact]
        public void Mt940StatementWithUnreadableBalancesIsReadWithoutItsBalances()
        {
            var file = Path.Combine(m_sDir, "saldo.sta");
            File.WriteAllLines(file, new[]
            {
                ":20:STARTUMS", ":25:COBADEFFXXX/DE89370400440532013000EUR", ":28C:244/1", ":60F:C261130EUR500,00",
                ":61:2611301130CR500,00NTRFNONREF", ":86:166?00GUTSCHRIFT?20November", ":62F:C261130EUR1000,00",
                ":20:STARTUMS", ":25:COBADEFFXXX/DE89370400440532013000EUR", ":28C:245/1", ":60F:C261311EUR1000,00",
                ":61:2612121212CR1000,50NTRFNONREF", ":86:166?00GUTSCHRIFT?20Rechnung 4711", ":62F:C261312EUR2000,50"
            }, KamClearingFile.CharEncoding);
            var konto = Bankkonto();

            Assert.True(KamClearingFile.Read(file, new List<KamClearingKonto> { konto }, false, false, out var errors));

            Assert.Equal(2, konto.Auszuege.Count);
            Assert.Equal(1000.50m, Assert.Single(konto.Auszuege[1].Umsaetze).Betrag);
            Assert.False(konto.Auszuege[1].HasEndeSaldo);
            Assert.Equal(new DateTime(2026, 11, 30), konto.BeginSaldo.Datum);
            Assert.Equal(1000m, konto.EndSaldo.Betrag);
            Assert.Equal(2, errors.Count);
        }
    }
}
