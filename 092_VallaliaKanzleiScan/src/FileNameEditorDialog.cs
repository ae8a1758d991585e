using System;
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Fragt den Namen eines gescannten Dokuments und sein Format (PDF oder TIFF) ab; ein vorgegebenes
    /// Format lässt sich nicht ändern.
    /// </summary>
    internal sealed class FileNameEditorDialog : Form
    {
        private readonly TextBox txtName;
        private readonly ComboBox cbFormat;
        private readonly Button btOk;

        public FileNameEditorDialog(string fileName, FileFormat fileFormat)
        {
            Text = "Dokumentname";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 110);

            var lblName = new Label { Text = "Name:", Left = 12, Top = 15, Width = 60 };
            txtName = new TextBox { Left = 80, Top = 12, Width = 268, Text = fileName ?? string.Empty };
            var lblFormat = new Label { Text = "Format:", Left = 12, Top = 45, Width = 60 };
            cbFormat = new ComboBox { Left = 80, Top = 42, Width = 100, DropDownStyle = ComboBoxStyle.DropDownList };
            cbFormat.Items.AddRange(new object[] { "pdf", "tif" });
            cbFormat.SelectedIndex = 0;
            // A format given by the caller (central scan settings) is fixed.
            cbFormat.Enabled = fileFormat == FileFormat.None;

            btOk = new Button { Text = "OK", Left = 192, Top = 75, Width = 75, DialogResult = DialogResult.OK };
            var btCancel = new Button { Text = "Abbrechen", Left = 273, Top = 75, Width = 75, DialogResult = DialogResult.Cancel };
            AcceptButton = btOk;
            CancelButton = btCancel;

            txtName.TextChanged += (s, e) => btOk.Enabled = IsValidName(txtName.Text);
            btOk.Enabled = IsValidName(txtName.Text);

            Controls.AddRange(new Control[] { lblName, txtName, lblFormat, cbFormat, btOk, btCancel });
        }

        /// <summary>Der eingegebene Name ohne Endung.</summary>
        public string FileName => txtName.Text.Trim();

        /// <summary>Die Endung des gewählten Formats ("pdf" oder "tif").</summary>
        public string Extension => (string)cbFormat.SelectedItem;

        private static bool IsValidName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }
    }
}
