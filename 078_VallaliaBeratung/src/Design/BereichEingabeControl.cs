using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Drop-down for a definition typed as text (for example "1200;1000-1010"), shared by the account and position
    /// range controls of <see cref="KontenDefinitionEditor"/>. OK or Enter takes the text, Escape keeps the old value.
    /// </summary>
    internal class BereichEingabeControl : UserControl
    {
        private readonly TextBox eingabe;
        private readonly Button okBn;
        private IWindowsFormsEditorService windowsFormsEditorService;
        private string selected = string.Empty;

        internal BereichEingabeControl(string hinweis)
        {
            Label hinweisLbl = new Label();
            hinweisLbl.Dock = DockStyle.Top;
            hinweisLbl.Height = 32;
            hinweisLbl.Text = hinweis;

            eingabe = new TextBox();
            eingabe.Dock = DockStyle.Top;
            eingabe.KeyDown += new KeyEventHandler(eingabe_KeyDown);

            okBn = new Button();
            okBn.Dock = DockStyle.Bottom;
            okBn.Text = "OK";
            okBn.Click += new EventHandler(okBn_Click);

            Controls.Add(eingabe);
            Controls.Add(hinweisLbl);
            Controls.Add(okBn);
            Size = new System.Drawing.Size(288, 84);
        }

        public IWindowsFormsEditorService WindowsFormsEditorService
        {
            get { return windowsFormsEditorService; }
            set { windowsFormsEditorService = value; }
        }

        /// <summary>The definition; the typed text counts only once OK or Enter took it.</summary>
        public string Selected
        {
            get { return selected; }
            set
            {
                selected = value ?? string.Empty;
                eingabe.Text = selected;
            }
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            selected = eingabe.Text.Trim();
            if (windowsFormsEditorService != null)
                windowsFormsEditorService.CloseDropDown();
        }

        private void eingabe_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                okBn_Click(sender, e);
            else if (e.KeyCode == Keys.Escape && windowsFormsEditorService != null)
                windowsFormsEditorService.CloseDropDown();
        }
    }
}
