using System;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;

namespace DrariRia.Design
{
    /// <summary>
    /// Changes the type of a client (person, company, sole proprietorship): the new type is chosen and stored with the client,
    /// which counts as confirmed then. OK when the client was saved (written from its caller MandantListForm, which reloads
    /// the client afterwards). // guess: the layout, and that only the type (and its confirmation) changes
    /// </summary>
    internal class MandantentypConverterDialog : Form
    {
        private readonly string _laufwerk;
        private readonly Mandant _mandant;
        private readonly ComboBox typComboBox;
        private readonly Button okButton;

        public MandantentypConverterDialog(string laufwerk, long mandantId)
        {
            _laufwerk = laufwerk ?? throw new ArgumentNullException(nameof(laufwerk));
            using (var pool = new ManagerPool(laufwerk))
                _mandant = pool.GetManager<MandantManager>().LoadMandant<Mandant>(mandantId);
            if (_mandant == null)
                throw new ArgumentException("Der Mandant " + mandantId + " existiert nicht.", nameof(mandantId));

            Text = "Mandantentyp umwandeln";
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            layout.Controls.Add(new Label { Text = "Mandant:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(new Label { Text = _mandant.ToString(), AutoSize = true, Anchor = AnchorStyles.Left }, 1, 0);
            layout.Controls.Add(new Label { Text = "Bisheriger Typ:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(new Label { Text = _mandant.Typ.ToString(), AutoSize = true, Anchor = AnchorStyles.Left }, 1, 1);
            layout.Controls.Add(new Label { Text = "Neuer Typ:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            typComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            typComboBox.Items.AddRange(Enum.GetValues(typeof(MandantTyp)).Cast<object>().Where(t => (MandantTyp)t != _mandant.Typ).ToArray());
            typComboBox.SelectedIndexChanged += (s, e) => okButton.Enabled = typComboBox.SelectedItem != null;
            layout.Controls.Add(typComboBox, 1, 2);

            okButton = new Button { Text = "Umwandeln", AutoSize = true, Enabled = false };
            okButton.Click += okButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", AutoSize = true, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            layout.Controls.Add(buttons, 0, 3);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!(typComboBox.SelectedItem is MandantTyp typ))
                return;
            if (MessageBox.Show(this, string.Format("Soll '{0}' in den Typ '{1}' umgewandelt werden?", _mandant, typ), Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            try
            {
                Cursor = Cursors.WaitCursor;
                _mandant.Typ = typ;
                _mandant.TypBestaetigt = true;
                using (var pool = new ManagerPool(_laufwerk))
                    pool.GetManager<MandantManager>().SaveMandant(_mandant);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
