using System.Reflection;
using System.Windows.Forms;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.View;
using Xunit;

namespace Vallalia.Tests.Reports
{
    /// <summary>
    /// The settings panel of the Fibu evaluations (026 FibuReportControl): it shows the page of the report's type
    /// and writes what the user enters back into the ReportSettingsFibu that the report calculators read.
    /// </summary>
    public sealed class FibuReportControlTests
    {
        private static T Field<T>(FibuReportControl control, string name)
        {
            return (T)typeof(FibuReportControl).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        [Fact]
        public void UserChoicesAreWrittenIntoTheSettingsOfTheShownList()
        {
            var erfReport = new ReportFibu { Id = 1, Bezeichnung = "Journal", FibuType = ReportFibuTypes.Erfassungsliste };
            var erfSettings = (ReportSettingsFibu)ReportUtils.CreateSettings(erfReport, false);
            var ktoReport = new ReportFibu { Id = 2, Bezeichnung = "Saldenliste", FibuType = ReportFibuTypes.Kontenliste };
            var ktoSettings = (ReportSettingsFibu)ReportUtils.CreateSettings(ktoReport, false);
            // no printer chosen (Mono's PrinterSettings cannot tell the duplex ability of an unknown printer)
            erfSettings.Printer = ktoSettings.Printer = string.Empty;

            using (var form = new Form())
            using (var control = new FibuReportControl())
            {
                form.Controls.Add(control);
                form.Show();

                control.Report = erfReport;
                control.ReportSettings = erfSettings;
                var tabs = Field<TabControl>(control, "ansichtTabControl");
                Assert.Same(Field<TabPage>(control, "erfListePage"), tabs.SelectedTab);

                Field<TextBox>(control, "erfListeNummerVonTxt").Text = "120";
                Field<TextBox>(control, "erfListeSearchInTextTxt").Text = "Miete";
                Assert.Equal(120, erfSettings.ListeErf.NummerVon);
                Assert.Equal("Miete", erfSettings.ListeErf.SearchInText);
                // an emptied number field is written back as 0 (open range)
                Field<TextBox>(control, "erfListeNummerVonTxt").Text = "";
                Assert.Equal(0, erfSettings.ListeErf.NummerVon);

                control.Report = ktoReport;
                control.ReportSettings = ktoSettings;
                Assert.Same(Field<TabPage>(control, "ktoListePage"), tabs.SelectedTab);
                Field<TextBox>(control, "ktoListeKontoBisTxt").Text = "4999";
                Assert.Equal(4999, ktoSettings.ListeKto.KontoBis);
                // unticking one account class keeps the others printed
                Assert.True(Field<CheckBox>(control, "ktoListeKontenklasse3Chk").Checked);
                Field<CheckBox>(control, "ktoListeKontenklasse3Chk").Checked = false;
                Assert.False(ktoSettings.ListeKto.ContaisKontenklasse(Kontenklassen.Klasse3));
                Assert.True(ktoSettings.ListeKto.ContaisKontenklasse(Kontenklassen.Klasse4));
                Assert.True(Field<CheckBox>(control, "ktoListeKontenklasse4Chk").Checked);
            }
        }
    }
}
