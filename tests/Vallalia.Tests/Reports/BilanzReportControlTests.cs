using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.View;
using Xunit;

namespace Vallalia.Tests.Reports
{
    /// <summary>
    /// The settings panel of the closing evaluations (026 BilanzReportControl): it shows the page of the report's
    /// type and writes what the user enters back into the ReportSettingsBilanz that the report calculators read;
    /// the evaluation settings window (078 AuswertungSettingsForm) hosts it through the AllReportsControl wrapper.
    /// </summary>
    public sealed class BilanzReportControlTests
    {
        private static T Field<T>(object control, string name)
        {
            return (T)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        [Fact]
        public void UserChoicesAreWrittenIntoTheSettingsOfTheShownList()
        {
            var gliedReport = new ReportBilanz { Id = 1, Bezeichnung = "Bilanz / GuV", BilanzType = ReportBilanzTypes.Gliederung };
            var gliedSettings = (ReportSettingsBilanz)ReportUtils.CreateSettings(gliedReport, false);
            var umbReport = new ReportBilanz { Id = 2, Bezeichnung = "Umbuchungen", BilanzType = ReportBilanzTypes.Umbuchungsliste };
            var umbSettings = (ReportSettingsBilanz)ReportUtils.CreateSettings(umbReport, false);
            // no printer chosen
            gliedSettings.Printer = umbSettings.Printer = string.Empty;

            using (var form = new Form())
            using (var control = new BilanzReportControl())
            {
                form.Controls.Add(control);
                form.Show();

                control.Report = gliedReport;
                control.ReportSettings = gliedSettings;
                var tabs = Field<TabControl>(control, "ansichtTabControl");
                Assert.Same(Field<TabPage>(control, "gliedListePage"), tabs.SelectedTab);

                // an extra column is added to those chosen, an area taken out of the four printed
                gliedSettings.ListeGlied.ExtraColumns = ReportSettingsBilanz.BilanzExtraColumns.Vorspalte;
                control.ReportSettings = gliedSettings;
                Field<CheckBox>(control, "gliedListeExtraColumnsDiffVjBetragChk").Checked = true;
                Assert.Equal(ReportSettingsBilanz.BilanzExtraColumns.Vorspalte | ReportSettingsBilanz.BilanzExtraColumns.DifferenzBetrag,
                    gliedSettings.ListeGlied.ExtraColumns);
                Field<CheckBox>(control, "gliedListeBereicheAufwandChk").Checked = false;
                Assert.Equal(ReportSettingsBilanz.BilanzBereiche.Aktiva | ReportSettingsBilanz.BilanzBereiche.Passiva | ReportSettingsBilanz.BilanzBereiche.Ertrag,
                    gliedSettings.ListeGlied.Bereiche);

                control.Report = umbReport;
                control.ReportSettings = umbSettings;
                Assert.Same(Field<TabPage>(control, "umbListePage"), tabs.SelectedTab);
                Field<TextBox>(control, "umbListeNummerVonTxt").Text = "40";
                Field<TextBox>(control, "umbListeSearchInTextTxt").Text = "Abschreibung";
                Assert.Equal(40, umbSettings.ListeUmb.NummerVon);
                Assert.Equal("Abschreibung", umbSettings.ListeUmb.SearchInText);
                // the Gliederung settings of the page shown before are no longer bound
                Field<CheckBox>(control, "gliedListeExtraColumnsVorspalteChk").Checked = false;
                Assert.Equal(ReportSettingsBilanz.BilanzExtraColumns.Vorspalte | ReportSettingsBilanz.BilanzExtraColumns.DifferenzBetrag,
                    gliedSettings.ListeGlied.ExtraColumns);
            }

            // 078's wrapper, as the evaluation settings window creates it, hosts the library's AllReportsControl
            using (var wrapper = new Vallalia.Beratung.Wrapper.Auswertungen.AllReportsControl())
            {
                var hosted = Assert.Single(wrapper.Controls.Cast<Control>());
                Assert.True(hosted is Vallalia.Rechnungswesen.View.AllReportsControl, hosted.Text);
            }
        }
    }
}
