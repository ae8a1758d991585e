using System;
using Vallalia.Beratung;
using Vallalia.Kanzlei.Text;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>Letters through the correspondence editor of the department templates (TX15 side): ParseBaustein over
    /// the placeholder catalogue replaces a placeholder field of the letter's text control with its value.</summary>
    public class ParseBausteinTests
    {
        [Fact]
        public void PlaceholderFieldOfTheLetterGetsItsValue()
        {
            var kuerzel = new BausteinKuerzelCollection(string.Empty, false);
            using (var parser = Baustein.GetBausteinEmpty<ParseBaustein>(null, DateTime.Today, DateTime.Today, false, kuerzel))
            using (var text = new VallaliaTextControl())
            {
                text.Text = "Köln, den ";
                text.Select(text.TextLength, 0);
                Assert.True(text.InsertTextfield("#Today#"));

                text.Parse(parser);

                Assert.Contains("Köln, den " + DateTime.Now.ToString(Baustein.FormatTagMonatJahr), text.Text);
                Assert.DoesNotContain("#Today#", text.Text);
            }
        }
    }
}
