using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The net amount that 089's AfaBuchungBilanz offers for an asset posting: a disposal booked from a personal
    /// account against the disposal account gives the signed amount of the account side.
    /// </summary>
    public sealed class AfaBuchungBilanzTests
    {
        [Fact]
        public void ADisposalFromAPersonalAccountGivesTheSignedAccountAmount()
        {
            var buchung = new BuchungBilanz { BetragKonto = -1500m, BetragGegenkonto = 1500m, SollHaben = SollHabenKennzeichen.Soll };
            var afa = new AfaBuchungBilanz(buchung, new Kontenplan())
            {
                Konto = new Personenkonto(),
                GegenKonto = new Sachkonto { Funktion = Kontenfunktionen.Abbau_Anlagevermoegen },
            };

            Assert.True(afa.IsAnlagenAbgang);
            Assert.Equal(-1500m, afa.GetNettobetrag());
        }
    }
}
