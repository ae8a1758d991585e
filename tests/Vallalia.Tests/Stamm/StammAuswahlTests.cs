using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// Master data pickers: the search box starts the search its text calls for, and the cost-centre
    /// picker hands back the entry confirmed with OK.
    /// </summary>
    public sealed class StammAuswahlTests
    {
        [Fact]
        public void SearchTextPicksTheSearch()
        {
            using (var form = new Form())
            using (var control = new SearchAdrControl())
            {
                form.Controls.Add(control);
                form.Show();
                string clicked = null;
                control.PhoneClick += (s, e) => clicked = "phone";
                control.KdNrClick += (s, e) => clicked = "kdnr";
                control.NameClick += (s, e) => clicked = "name";

                control.SearchText = "0711 4711";
                Assert.True(control.PerformSearch());
                Assert.Equal("phone", clicked);

                control.SearchText = "4711";
                control.PerformSearch();
                Assert.Equal("kdnr", clicked);

                control.SearchText = "Meier";
                control.PerformSearch();
                Assert.Equal("name", clicked);

                control.SearchText = string.Empty;
                Assert.False(control.PerformSearch());
            }
        }

        [Fact]
        public void KostenstellePickedWithOk()
        {
            var verwaltung = new Kostenstelle { Nummer = 100, Bezeichnung = "Verwaltung" };
            var vertrieb = new Kostenstelle { Nummer = 200, Bezeichnung = "Vertrieb" };
            Kostenstelle selected = vertrieb;

            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open is KostenstellenAuswahlForm picker)
                        {
                            timer.Stop();
                            picker.AcceptButton.PerformClick();
                            return;
                        }
                    }
                };
                timer.Start();
                Assert.True(KostenstellenAuswahl.ShowDialog(null, new List<Kostenstelle> { verwaltung, vertrieb }, ref selected));
            }
            Assert.Same(vertrieb, selected);
        }
    }
}
