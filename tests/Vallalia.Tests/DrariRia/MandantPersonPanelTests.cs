using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using DrariRia.Controls;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The client panel shows a person: the heading, the name and the contacts, deleted contacts left out and the rest
    /// ordered by kind.
    /// </summary>
    public class MandantPersonPanelTests
    {
        [Fact]
        public void PanelShowsPersonWithItsContactsByKind()
        {
            var person = new NatuerlichePerson();
            person.Daten.Eigenschaft.Name1 = "Berger";
            person.Daten.Eigenschaft.Vorname1 = "Jonas";
            person.AddKontakte(new Kontakt { Art = Kontaktarten.EMail, Nummer = "jonas@berger.de" }, DateTime.MinValue, DateTime.MaxValue);
            person.AddKontakte(new Kontakt { Art = Kontaktarten.Mobil, Nummer = "0170 1", Geloescht = true }, DateTime.MinValue, DateTime.MaxValue);
            person.AddKontakte(new Kontakt { Art = Kontaktarten.Telefon, Nummer = "0431 123" }, DateTime.MinValue, DateTime.MaxValue);

            using (var panel = new MandantPersonPanel())
            {
                panel.DisplayPerson(person);

                Assert.Equal("Natürliche Person", panel.Controls.Find("mandPersonLbl", true).Single().Text);
                Assert.Equal(person.GetFullName(), panel.Controls.Find("personNameLbl", true).Single().Text);
                var grid = (C1FlexGridBase)panel.Controls.Find("kontakteGrid", true).Single();
                var shown = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                    .Select(r => ((Kontakt)grid.Rows[r].DataSource).Nummer).ToArray();
                Assert.Equal(new[] { "0431 123", "jonas@berger.de" }, shown);
            }
        }
    }
}
