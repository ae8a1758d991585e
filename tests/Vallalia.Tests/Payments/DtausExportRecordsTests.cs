using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Fibu.Clearing;
using Vallalia.Fibu.Clearing.DTAUS;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>
    /// The record set of 063's DTAUSExport: the caller's movements checked and merged by DTAUSExport (one payment per
    /// personal account and pair of accounts, movements lacking bank data left out) and added to the DTAUS file as its
    /// export loop does, with the payment key of the run for movements that bring none.
    /// </summary>
    public class DtausExportRecordsTests
    {
        private static DTAUSBewegung Bewegung(long personenkonto, long blz, long kto, string name, string beleg, decimal betrag) =>
            new DTAUSBewegung(37040044, 532013000, "Steuerbüro Müller", blz, kto, name, new DateTime(2026, 11, 2), beleg, personenkonto, betrag, betrag, 0m, 0, 0, 0, 0,
                              KennzeichenZahlung.NotSet, "R " + beleg, string.Empty, string.Empty, 0);

        [Fact]
        public void MovementsOfOneAccountBecomeOneCreditTransferRecord()
        {
            var bewegungen = new List<IDTAUSBewegung>
            {
                Bewegung(70001, 12030000, 202051, "Meier GmbH", "17", 50.004m),
                Bewegung(70001, 12030000, 202051, "Meier GmbH", "18", 25m),
                Bewegung(70002, 50010517, 137075030, "Schulz KG", "19", 10m),
                Bewegung(70003, 0, 0, "Ohne Bank", "20", 99m),
            };
            IDTAUSBewegung ohneBank = bewegungen[3];
            foreach (IDTAUSBewegung b in bewegungen)
            {
                IDTAUSBewegung bew = b;
                DTAUSExport.CheckBewegung(ref bew, KennzeichenZahlung.Gutschrift);
            }
            List<IDTAUSBewegung> zahlungen = DTAUSExport.SortierenUndZusammenfassen(ref bewegungen, false);

            Assert.Equal(VerarbeitungsErgebnis.AngabenFehlen, ohneBank.Ergebnis);
            Assert.All(bewegungen.Where(b => b != ohneBank), b => Assert.Equal(VerarbeitungsErgebnis.OK, b.Ergebnis));
            Assert.Equal(2, zahlungen.Count);
            DTAUSBewegung meier = zahlungen.Cast<DTAUSBewegung>().Single(z => z.PersonenKonto == 70001);
            Assert.Equal(75m, meier.Zahlbetrag);
            Assert.Equal((int)KennzeichenZahlung.Ueberweisungsgutschrift, (int)meier.Schluessel);
            Assert.Contains("'17',50.00", meier.oposBuchungsText);
            Assert.Contains("'18',25.00", meier.oposBuchungsText);

            var dtaus = new Dtaus("Steuerbüro Müller", 37040044, 532013000, KennzeichenDTAUS.Gutschrift, new DateTime(2026, 12, 15));
            string[] zeilen = new string[0];
            foreach (DTAUSBewegung z in zahlungen)
                Assert.True(dtaus.Add(z.EmpfaengerName, z.Verwendungszweck, ref zeilen, z.EmpfaengerBlz, z.EmpfaengerKto, (long)(z.Zahlbetrag * 100), (int)z.Schluessel));
            Assert.Equal(new[] { "2", "8500" }, dtaus.GetDTAUSE().Take(2));
            Assert.Contains("51000", dtaus.GetDTAUSString());
        }

        [Fact]
        public void InACreditRunEachNegativeMovementBecomesARecordOfItsOwnWhenMovementsAreNotMerged()
        {
            var bewegungen = new List<IDTAUSBewegung>
            {
                Bewegung(70001, 12030000, 202051, "Meier GmbH", "17", -50m),
                Bewegung(70001, 12030000, 202051, "Meier GmbH", "18", -25m),
            };
            foreach (IDTAUSBewegung b in bewegungen)
            {
                IDTAUSBewegung bew = b;
                DTAUSExport.CheckBewegung(ref bew, KennzeichenZahlung.Gutschrift);
            }
            // the run mode as DTAUSExport.Export sets it for a credit run (abrechnungGuthaben)
            bool vorher = DTAUSExport.guthabenAbrechnen;
            DTAUSExport.guthabenAbrechnen = true;
            List<IDTAUSBewegung> zahlungen;
            try
            {
                zahlungen = DTAUSExport.SortierenUndZusammenfassen(ref bewegungen, true);
            }
            finally
            {
                DTAUSExport.guthabenAbrechnen = vorher;
            }

            Assert.Equal(new[] { -50m, -25m }, zahlungen.Cast<DTAUSBewegung>().Select(z => z.Zahlbetrag));
            Assert.All(bewegungen, b => Assert.Equal(VerarbeitungsErgebnis.OK, b.Ergebnis));
        }
    }
}
