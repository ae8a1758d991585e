using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// The account kind of a client's account is found again from the function stored with the account
    /// (as the transfer of missing assigned accounts does): bank, cash and loan accounts are money accounts.
    /// </summary>
    public sealed class KontoArtTests
    {
        [Fact]
        public void StoredFunctionGivesTheAccountKind()
        {
            Assert.True(KontoArt.TryGetKontoArt(Kontenfunktionen.Bank, out var bank));
            Assert.Equal(KontoArtEnum.Bank, bank.Enum);
            Assert.Equal(Kontenarten.Geldkonto, bank.PgKontenart);

            Assert.True(KontoArt.TryGetKontoArt("AS", out var abschreibung));
            Assert.Equal(Kontenfunktionen.ManuelleAbschreibung, abschreibung.PgFunktion);
            Assert.Equal(Kontenarten.Undefiniert, abschreibung.PgKontenart);
        }
    }
}
