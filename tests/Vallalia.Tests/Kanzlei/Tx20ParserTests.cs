using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Txt;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>Letters through the Tx20 text control: the parser that the correspondence code loads by name
    /// replaces an abbreviation field of the document with the abbreviation's text.</summary>
    public class Tx20ParserTests
    {
        private sealed class Text : IBausteintext
        {
            public bool IsStop => false;
            public bool IsStopDateTime => false;
            public bool IsStopBoolean => false;
            public string StopTitle => null;
            public bool IsRtf => false;
            public bool RtfFlowable => false;
        }

        private sealed class Kuerzel : IBaustein
        {
            public IWin32Window Owner => null;
            public string VallaliaLw => null;
            public string ValueSelektionKey { get; set; }
            public bool TryGetBausteinPlaintext(string text, out IBausteintext item)
            {
                item = text == "#ANR" ? new Text() : null;
                return item != null;
            }
            public List<string> ParseBausteinPlaintext(string text) => new List<string> { "Sehr geehrte Frau Muster," };
        }

        [Fact]
        public void AbbreviationFieldGetsItsText()
        {
            var control = (ITxServerTextControl)Activator.CreateInstance(RuntimeLoader.GetTypeServerTextControl(), true);
            var parser = (IBausteinParser)Activator.CreateInstance(RuntimeLoader.GetTypeParseBaustein(), true);
            control.LoadFromString("Brief\n", false);
            control.SetInputPosition(control.Text.Length);
            Assert.True(control.InsertTextfield("#ANR"));

            parser.ParseTxTextControl(new Kuerzel(), control, false);

            Assert.Contains("Sehr geehrte Frau Muster,", control.Text);
            Assert.DoesNotContain("#ANR", control.Text);
        }
    }
}
