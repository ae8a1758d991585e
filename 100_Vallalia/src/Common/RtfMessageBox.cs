using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Common
{
    /// <summary>
    /// A message box whose text is an RTF fragment (\par line breaks, {\i ...} italics and the like).
    /// </summary>
    public static class RtfMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string rtfText, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (Form form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.Font = SystemFonts.MessageBoxFont;
                form.ClientSize = new Size(560, 260);

                Icon systemIcon = GetIcon(icon);
                int left = 12;
                if (systemIcon != null)
                {
                    form.Controls.Add(new PictureBox { Image = systemIcon.ToBitmap(), Left = 12, Top = 12, Size = new Size(32, 32) });
                    left = 56;
                }

                RichTextBox text = new RichTextBox
                {
                    Left = left, Top = 12, Width = form.ClientSize.Width - left - 12, Height = 196,
                    ReadOnly = true, BorderStyle = BorderStyle.None, BackColor = form.BackColor, TabStop = false,
                };
                text.Rtf = @"{\rtf1\ansi " + rtfText + "}";
                form.Controls.Add(text);

                DialogResult[] results = GetResults(buttons);
                int x = form.ClientSize.Width - 12;
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    Button button = new Button { Text = GetText(results[i]), DialogResult = results[i], Width = 88, Top = 222 };
                    x -= button.Width;
                    button.Left = x;
                    x -= 6;
                    form.Controls.Add(button);
                    if (i == 0) form.AcceptButton = button;
                    if (results[i] == DialogResult.Cancel || results[i] == DialogResult.No || results.Length == 1) form.CancelButton = button;
                }

                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            }
        }

        private static Icon GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }

        private static DialogResult[] GetResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }

        private static string GetText(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.Cancel: return "Abbrechen";
                case DialogResult.Abort: return "Abbrechen";
                case DialogResult.Retry: return "Wiederholen";
                case DialogResult.Ignore: return "Ignorieren";
                case DialogResult.Yes: return "Ja";
                case DialogResult.No: return "Nein";
                default: return "OK";
            }
        }
    }
}
