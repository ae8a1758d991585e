using Vallalia.Beratung;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    public class InternalTextControlTests
    {
        // Ein Baustein setzt seinen Text in ein Server-TextControl und übernimmt ihn als RTF.
        [Fact]
        public void TextGehtAlsRtfHinUndZurueck()
        {
            string rtf;
            using (InternalTextControl tx = InternalTextControl.CreateTx20(false))
            {
                tx.LoadFromString("Sehr geehrte Damen und Herren,", false);
                tx.SaveToString(out rtf, true);
            }
            Assert.StartsWith("{\\rtf", rtf);

            using (InternalTextControl tx = InternalTextControl.CreateTx20(false))
            {
                tx.LoadFromString(rtf, true);
                Assert.Equal("Sehr geehrte Damen und Herren,", tx.Text.TrimEnd('\r', '\n'));
            }
        }
    }
}
