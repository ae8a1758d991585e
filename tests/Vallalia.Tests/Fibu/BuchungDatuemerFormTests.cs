using System.Windows.Forms;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Maske;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// In the booking mask the user assigns the voucher date of a booking (standard, Leistungsdatum, Belegeingang,
    /// Wertstellungsdatum) with one button of the date dialog; the dialog writes the choice to the booking and closes with OK.
    /// </summary>
    public sealed class BuchungDatuemerFormTests
    {
        [Fact]
        public void ChosenDateButtonSetsTheBelegdatumTypOfTheBooking()
        {
            var buchung = new BuchungBilanz();
            using (var form = new BuchungDatuemerForm(buchung))
            {
                form.Show();
                ((Button)form.Controls.Find("leistungsdatumBn", true)[0]).PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(BuchungBelegdatumTypen.Leistung, buchung.BelegdatumTyp);
            }
        }
    }
}
