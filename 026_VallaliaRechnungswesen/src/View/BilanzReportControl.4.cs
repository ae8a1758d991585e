using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.View
{
    public partial class BilanzReportControl : UserControl, DynamicLoaderReportControl.IDynamicControlLoader
    {
        #region Bindings

        #region KontenklassenHue

        /// <summary>
        /// Format maps the shared settings value to one checkbox: the control's Tag names the
        /// account class, and the box is checked when ListeHue contains it. With no settings, no
        /// Binding sender or a Tag of another type, e.Value is left unchanged.
        /// </summary>
        private void bindingKontenklasseHueListe_Format(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is Kontenklassen))
                return;

            var kontenklasse = (Kontenklassen)binding.Control.Tag;
            e.Value = reportSettings.ListeHue.ContaisKontenklasse(kontenklasse);

        }

        private void bindingKontenklasseHueListe_Parse(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is Kontenklassen))
                return;
            if (!(e.Value is bool))
                return;

            // The class is written into ListeHue first, then e.Value is replaced by the whole
            // class collection, so the binding stores the full set and not this one box's bool.
            var kontenklasse = (Kontenklassen)binding.Control.Tag;
            reportSettings.ListeHue.SetKontenklasse(kontenklasse, (bool)e.Value);
            e.Value = reportSettings.ListeHue.Kontenklassen;
        }

        #endregion KontenklassenHue

        #region Gliederung

        private void bindingBereicheGliedListe_Format(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is ReportSettingsBilanz.BilanzBereiche))
                return;

            var gliedBereiche = (ReportSettingsBilanz.BilanzBereiche)binding.Control.Tag;
            // Bereiche is a flag set; the box is checked when any bit of its Tag flag is set.
            // Example: Bereiche 0b0101 with Tag 0b0100 gives true.
            e.Value = (reportSettings.ListeGlied.Bereiche & gliedBereiche) != 0;
        }

        private void bindingBereicheGliedListe_Parse(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is ReportSettingsBilanz.BilanzBereiche))
                return;
            if (!(e.Value is bool))
                return;

            var gliedBereiche = (ReportSettingsBilanz.BilanzBereiche)binding.Control.Tag;
            // Only this checkbox's bits change and the rest of the set is kept. Example: 0b0101
            // cleared with Tag 0b0100 gives 0b0001.
            if ((bool)e.Value == true)
            {
                reportSettings.ListeGlied.Bereiche |= gliedBereiche;
            }
            else
            {
                reportSettings.ListeGlied.Bereiche &= ~gliedBereiche;
            }
            // The combined flag value goes back to the binding, so each checkbox writes the full
            // Bereiche value.
            e.Value = reportSettings.ListeGlied.Bereiche;
        }

        private void bindingExtraColumnsGliedListe_Format(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is ReportSettingsBilanz.BilanzExtraColumns))
                return;

            var gliedExtraColumns = (ReportSettingsBilanz.BilanzExtraColumns)binding.Control.Tag;
            e.Value = (reportSettings.ListeGlied.ExtraColumns & gliedExtraColumns) != 0;
        }

        private void bindingExtraColumnsGliedList_Parse(object sender, ConvertEventArgs e)
        {
            var reportSettings = ReportSettings;
            if (reportSettings == null)
                return;

            var binding = sender as Binding;
            if (binding == null)
                return;
            if (!(binding.Control.Tag is ReportSettingsBilanz.BilanzExtraColumns))
                return;
            if (!(e.Value is bool))
                return;

            var gliedExtraColumns = (ReportSettingsBilanz.BilanzExtraColumns)binding.Control.Tag;
            if ((bool)e.Value == true)
            {
                reportSettings.ListeGlied.ExtraColumns |= gliedExtraColumns;
            }
            else
            {
                reportSettings.ListeGlied.ExtraColumns &= ~gliedExtraColumns;
            }
            // As with Bereiche, the full ExtraColumns flag value is handed back so other columns'
            // bits survive.
            e.Value = reportSettings.ListeGlied.ExtraColumns;
        }

        #endregion Gliederung

        #endregion Bindings

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Bindings are removed before the settings reference is cleared, so no Format or
                // Parse handler reads the settings during teardown; once cleared, the handlers
                // return early.
                RemoveBindings();
                this.gliederungen.Clear();
                this.Report = null;
                this.ReportSettings = null;
                this.DokNameInvokeCheckShowDialog = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
