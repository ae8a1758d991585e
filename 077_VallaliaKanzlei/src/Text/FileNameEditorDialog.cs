using System.IO;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Text
{
    /// <summary>
    /// Asks for the file name under which a document or template is saved; OK only for a name that is
    /// valid as a file name.
    /// </summary>
    internal sealed class FileNameEditorDialog : Form
    {
        private readonly TextBox txtName;

        public FileNameEditorDialog(string fileName)
        {
            Text = "Dateiname";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 80);

            var lblName = new Label { Text = "Name:", Left = 12, Top = 15, Width = 60 };
            txtName = new TextBox { Left = 80, Top = 12, Width = 268, Text = fileName ?? string.Empty };
            var btOk = new Button { Text = "OK", Left = 192, Top = 45, Width = 75, DialogResult = DialogResult.OK };
            var btCancel = new Button { Text = "Abbrechen", Left = 273, Top = 45, Width = 75, DialogResult = DialogResult.Cancel };
            AcceptButton = btOk;
            CancelButton = btCancel;

            txtName.TextChanged += (s, e) => btOk.Enabled = IsValidName(txtName.Text);
            btOk.Enabled = IsValidName(txtName.Text);

            Controls.AddRange(new Control[] { lblName, txtName, btOk, btCancel });
        }

        /// <summary>The name as entered, without leading or trailing blanks.</summary>
        public string FileName => txtName.Text.Trim();

        private static bool IsValidName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }
    }
}
