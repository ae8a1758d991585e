using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Vallalia.Beratung;
using Vallalia.Beratung.Design;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    public class BausteinParameterEditorTests
    {
        // Der Bausteindesigner öffnet die Auswahl als Drop-down; hier wählt der "Benutzer" darin.
        private sealed class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            private readonly Action<ListBox> waehlen;
            public string Vorauswahl;
            public EditorService(Action<ListBox> waehlen) { this.waehlen = waehlen; }
            public object GetService(Type t) => t == typeof(IWindowsFormsEditorService) ? this : null;
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public void DropDownControl(Control control)
            {
                // wie im Drop-down des Eigenschaftenfensters: das Control steht in einem Fenster
                using (var halter = new Form())
                {
                    halter.Controls.Add(control);
                    halter.Show();
                    var liste = control.Controls.OfType<ListBox>().Single();
                    Vorauswahl = string.Join(",", liste.SelectedItems.Cast<object>());
                    waehlen(liste);
                    halter.Controls.Remove(control);
                }
            }
        }

        [Fact]
        public void BetragsartWirdAlsKuerzelUebernommen()
        {
            var svc = new EditorService(l => l.SelectedIndex = l.FindStringExact("Saldo - Fibu"));

            object wert = new KontenwerteEditor().EditValue(null, svc, "EB");

            Assert.Equal("EB - Wert", svc.Vorauswahl);
            Assert.Equal("SF", wert);
        }

        [Fact]
        public void SteuerartenWerdenAlsKuerzelUebernommen()
        {
            // ein Klick ohne Strg wählt nur die angeklickte Steuerart
            var svc = new EditorService(l => { l.ClearSelected(); l.SetSelected(
                l.Items.Cast<SteuerArtCollection.SteuerArt>().ToList().FindIndex(a => a.Kuerzel == "USt"), true); });

            object wert = new SteuerartenEditor().EditValue(null, svc, new string[0]);

            Assert.Equal(new[] { "USt" }, (string[])wert);
        }

        [Fact]
        public void AssetScheduleListClearsTheColumnOptionsItHides()
        {
            // im Eigenschaftenfenster des Bausteins "Ber Bilanzauswertung": erst Bilanz mit Vorspalte, Vorjahren und Prozent, dann Anlagenspiegel-Kontenliste
            var kuerzel = new BausteinKuerzelCollection(string.Empty, false).First(k => k.Typ == BausteinKuerzelTyp.BerBilanzauswertung);
            var baustein = Vallalia.Beratung.Editable.BausteinEditableBase.GetEditableBaustein(new Bausteintext(TextTyp.Normal, kuerzel), string.Empty);
            var props = System.ComponentModel.TypeDescriptor.GetProperties(baustein);
            props["NETAuswertungstypHelper"].SetValue(baustein, Vallalia.Bilanz.Auswertung2.Auswertung.BilanzGliederung);
            foreach (var name in new[] { "NETVorspalte", "NETDifferenz", "NETProzent" })
                props[name].SetValue(baustein, true);
            props["NETAnzahlVorjahre"].SetValue(baustein, 2m);
            Assert.Contains("NETDifferenz", baustein.VisibleProperties());

            props["NETAuswertungstypHelper"].SetValue(baustein, Vallalia.Bilanz.Auswertung2.Auswertung.AnlagenspiegelKontoList);
            Assert.DoesNotContain("NETDifferenz", baustein.VisibleProperties());
            Assert.Equal(new object[] { false, false, false, 0m }, new[] { "NETVorspalte", "NETDifferenz", "NETProzent", "NETAnzahlVorjahre" }.Select(n => props[n].GetValue(baustein)));
        }
    }
}
