using System.Windows.Forms;
using Vallalia;
using Vallalia.Beratung;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    public class WerteartAuswahlTests
    {
        // Der AfaNet-Baustein fragt, ob die anlag-Werte aus Handels- oder Steuerbilanz kommen.
        [Fact]
        public void SteuerbilanzWirdGewaehlt()
        {
            using (var frm = new FormWerteartAuswahl(new[] { KontenwertArt.Bilanz, KontenwertArt.BilanzST }, "Auswahl Bereich", "Bitte wählen"))
            {
                frm.Show();
                Control Finde(string name) => frm.Controls.Find(name, true)[0];

                Assert.False(Finde("fibuRadio").Visible);
                Assert.True(Finde("handelsbilanzRadio").Visible);
                ((RadioButton)Finde("steuerbilanzRadio")).Checked = true;
                ((Button)Finde("okBn")).PerformClick();

                Assert.Equal(KontenwertArt.BilanzST, frm.WertArt);
                Assert.Equal(DialogResult.OK, frm.DialogResult);
            }
        }
    }
}
