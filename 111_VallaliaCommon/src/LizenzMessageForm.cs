using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Common
{
    /// <summary>
    /// Meldung über eine fehlende oder ungültige Lizenz (aus dem Aufrufer
    /// <see cref="VallaliaLizenz.CheckLizenzDialog"/> geschrieben). Zeigt den Programmbereich,
    /// das Prüfergebnis und ggf. die Fehlermeldung an; sie schließt nur mit OK.
    /// </summary>
    internal sealed class LizenzMessageForm : Form
    {
        /// <param name="laufwerk">Das Installationslaufwerk.</param>
        /// <param name="key">Der geprüfte Lizenzschlüssel.</param>
        /// <param name="ergebnis">Das Ergebnis der Prüfung.</param>
        /// <param name="fehler">Die Ausnahme der Prüfung oder null.</param>
        /// <param name="zusatz">Vierter Wert des Aufrufers (dort immer false); seine Bedeutung zeigt der Code nicht, er wird nicht ausgewertet.</param>
        public LizenzMessageForm(string laufwerk, VallaliaLizenzKey key, VallaliaLizenzEnum ergebnis,
            VallaliaLicenseException fehler, bool zusatz)
        {
            Text = "Lizenz";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 150);

            string meldung = String.Format("Sie haben für den Programmbereich {0} keine gültige Lizenz.",
                key == null ? String.Empty : key.Name);
            meldung += Environment.NewLine + EnumDescriptionOf(ergebnis);
            if (fehler != null) meldung += Environment.NewLine + fehler.Message;
            meldung += Environment.NewLine + "Laufwerk: " + laufwerk;

            Label label = new Label();
            label.Text = meldung;
            label.SetBounds(12, 12, 396, 90);
            Controls.Add(label);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(333, 114, 75, 23);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
        }

        private static string EnumDescriptionOf(VallaliaLizenzEnum ergebnis)
        {
            var attrs = (System.ComponentModel.DescriptionAttribute[])typeof(VallaliaLizenzEnum)
                .GetField(ergebnis.ToString())?.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            return attrs != null && attrs.Length > 0 ? attrs[0].Description : ergebnis.ToString();
        }
    }
}
