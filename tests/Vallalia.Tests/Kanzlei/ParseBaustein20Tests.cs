using System;
using Vallalia.Beratung;
using Vallalia.Kanzlei.Text20;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>Letters through the correspondence text side: ParseBaustein20 over the placeholder catalogue
    /// replaces a placeholder field of a server text control with its value.</summary>
    public class ParseBaustein20Tests
    {
        [Fact]
        public void PlaceholderFieldGetsItsValue()
        {
            var kuerzel = new BausteinKuerzelCollection(string.Empty, false);
            using (var parser = Baustein.GetBausteinEmpty<ParseBaustein20>(null, DateTime.Today, DateTime.Today, false, kuerzel))
            using (var text = new VallaliaServerTextControl20())
            {
                text.InternalControl.LoadFromString("Köln, den ", false);
                text.InternalControl.SetInputPosition(text.InternalControl.Text.Length);
                Assert.True(text.InternalControl.InsertTextfield("#Today#"));

                parser.ParseTxTextControl(text);

                Assert.Contains("Köln, den " + DateTime.Now.ToString(Baustein.FormatTagMonatJahr), text.Text);
                Assert.DoesNotContain("#Today#", text.Text);
            }
        }
    }
}
