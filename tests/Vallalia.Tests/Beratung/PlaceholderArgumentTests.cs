using Vallalia.Beratung;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    public class PlaceholderArgumentTests
    {
        [Fact]
        public void ArgumentsOfAPlaceholderAreReadAndNamedByPosition()
        {
            var arguments = new ArgumentCollection("2024, \"Köln, Rhein\", {4400, 4410}, ja", TextTyp.Normal);
            var names = new[] { ArgumentenNamen.Jahr, ArgumentenNamen.Text1, ArgumentenNamen.Nummern, ArgumentenNamen.Boolean1 };
            var named = new ArgumentNameCollection();
            for (int i = 0; i < arguments.Count; i++)
                named.Add(new ArgumentName(arguments[i], names[i]));

            Assert.Equal(4, named.Count);
            Assert.Equal(2024m, named[ArgumentenNamen.Jahr].Zahl);
            Assert.Equal("Köln, Rhein", named[ArgumentenNamen.Text1].Text);
            Assert.Equal(new[] { 4400m, 4410m }, named[ArgumentenNamen.Nummern].ZahlArray);
            Assert.True(named[ArgumentenNamen.Boolean1].Boolean);
            Assert.Null(named[ArgumentenNamen.Monat]);
        }

        [Fact]
        public void AnArrayInRtfTextIsReadLikeInPlainText()
        {
            var names = new[] { ArgumentenNamen.Nummern, ArgumentenNamen.Boolean1 };
            foreach (var (text, typ) in new[] { ("{4400, 4410}, ja", TextTyp.Normal), ("\\{4400, 4410\\}, ja", TextTyp.RTF) })
            {
                var arguments = new ArgumentCollection(text, typ);
                Assert.Equal(2, arguments.Count);
                var named = new ArgumentNameCollection();
                for (int i = 0; i < arguments.Count; i++)
                    named.Add(new ArgumentName(arguments[i], names[i]));

                Assert.Equal(new[] { 4400m, 4410m }, named[ArgumentenNamen.Nummern].ZahlArray);
                Assert.True(named[ArgumentenNamen.Boolean1].Boolean);
            }
        }
    }
}
