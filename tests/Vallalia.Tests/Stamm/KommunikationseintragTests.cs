using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// A contact entry of the old address book names its kind as text ("Telefon 2", "Handy", "eMail"); the address
    /// transfer reads it as the contact kind of the master data and writes the kind back as that text.
    /// </summary>
    public sealed class KommunikationseintragTests
    {
        [Fact]
        public void EntryKindTextIsReadAsContactKindAndWrittenBack()
        {
            Assert.Equal(Kontaktarten.Telefon, Kommunikationseintrag.ToKontaktart("Telefon 2"));
            Assert.Equal(Kontaktarten.Fax, Kommunikationseintrag.ToKontaktart("Telefax"));
            Assert.Equal(Kontaktarten.Undefiniert, Kommunikationseintrag.ToKontaktart("Pager"));

            foreach (var art in new[] { Kontaktarten.Telefon, Kontaktarten.Mobil, Kontaktarten.Fax, Kontaktarten.EMail, Kontaktarten.HomePage })
                Assert.Equal(art, Kommunikationseintrag.ToKontaktart(Kommunikationseintrag.GetArt(art, true)));
        }
    }
}
