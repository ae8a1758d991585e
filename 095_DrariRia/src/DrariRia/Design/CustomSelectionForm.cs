using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DrariRia.Design
{
    /// <summary>
    /// Edits the choices of a ZIS selection field, one choice a line; <see cref="CustomSelectionText"/> holds them in the
    /// stored form, separated by "|" (written from its caller EditKundeninfoControl.SetCustomSelection).
    /// </summary>
    internal sealed class CustomSelectionForm : Form
    {
        private readonly TextBox selectionTextBox;

        public CustomSelectionForm(string title, string customSelectionText)
        {
            Text = title;
            Font = SystemFonts.MessageBoxFont;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 300);

            var hintLabel = new Label { Dock = DockStyle.Top, Height = 24, Text = "Ein Auswahlelement je Zeile:" };
            selectionTextBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
            selectionTextBox.Lines = (customSelectionText ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Top, Location = new Point(196, 6) };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Top, Location = new Point(277, 6) };
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            buttonPanel.Controls.Add(okButton);
            buttonPanel.Controls.Add(cancelButton);
            Controls.Add(selectionTextBox);
            Controls.Add(hintLabel);
            Controls.Add(buttonPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The choices as stored: the non-empty lines, trimmed, without repeats, joined by "|".</summary>
        public string CustomSelectionText
        {
            get
            {
                return string.Join("|", selectionTextBox.Lines.Select(l => l.Trim().Replace("|", string.Empty))
                    .Where(l => l.Length > 0).Distinct());
            }
        }
    }
}
