using System.Linq;
using System.Windows.Forms;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.UI;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// The booking window's list (068 BuchungenListExControl over 090 BuchungenListControl) on the test's X server: it is
    /// made, though its grid is scaled while the designer's code lays it out, and shows its grid in a window; the
    /// corrections window that holds such a list (090 BuchungKorrekturenForm) is made as well.
    /// </summary>
    public sealed class BuchungenListExControlTests
    {
        [Fact]
        public void TheListAndTheCorrectionsWindowHoldingOneAreMade()
        {
            using (var form = new Form())
            using (var control = new BuchungenListExControl { Dock = DockStyle.Fill })
            using (var korrekturen = new BuchungKorrekturenForm(null, new BuchungBilanz { Nummer = 4 }))
            {
                form.Controls.Add(control);
                form.Show();
                Assert.True(control.Controls.Find("listGrid", true).Single().Visible);
                Assert.Equal("Korrekturübersicht zur Buchung 4", korrekturen.Text);
            }
        }
    }
}
