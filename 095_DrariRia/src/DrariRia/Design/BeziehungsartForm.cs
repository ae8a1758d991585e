using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Pflege der Beziehungsarten: die Liste der nicht gelöschten Arten bearbeiten und neue anlegen. <see cref="Saved"/> ist
    /// nach dem Speichern gesetzt.
    /// </summary>
    internal class BeziehungsartForm : PositionedForm
    {
        private readonly string laufwerk;
        private readonly Vallalia.ComponentModel.BindingListView<Beziehungsart> arten = new Vallalia.ComponentModel.BindingListView<Beziehungsart>();
        private readonly DataGridView grid;
        private readonly Button speichernBn;
        private readonly Button schliessenBn;

        public BeziehungsartForm(string laufwerk)
        {
            this.laufwerk = laufwerk;
            Text = "Beziehungsarten";
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;

            grid = new DataGridView
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(8, 8),
                Size = new Size(344, 266),
                AutoGenerateColumns = false,
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
            };
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(Beziehungsart.Bezeichnung), HeaderText = "Bezeichnung", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            speichernBn = new Button { Text = "Speichern", Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(196, 284), Size = new Size(75, 26) };
            schliessenBn = new Button { Text = "Schließen", Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(277, 284), Size = new Size(75, 26), DialogResult = DialogResult.Cancel };
            speichernBn.Click += speichernBn_Click;
            Controls.AddRange(new Control[] { grid, speichernBn, schliessenBn });
            CancelButton = schliessenBn;
        }

        /// <summary>Ob die Beziehungsarten gespeichert wurden.</summary>
        public bool Saved { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            using (var pool = new ManagerPool(laufwerk))
                arten.AddRange(pool.GetManager<BeziehungsartManager>().LoadList(null).Values.OrderBy(a => a.Bezeichnung, StringComparer.CurrentCultureIgnoreCase));
            grid.DataSource = arten;
        }

        private void speichernBn_Click(object sender, EventArgs e)
        {
            grid.EndEdit();
            using (var pool = new ManagerPool(laufwerk))
            {
                BeziehungsartManager manager = pool.GetManager<BeziehungsartManager>();
                // Neue Zeilen ohne Bezeichnung werden nicht gespeichert.
                foreach (Beziehungsart art in arten.Where(a => !(a.IsNew && string.IsNullOrWhiteSpace(a.Bezeichnung))))
                    manager.Save(art);
            }
            Saved = true;
        }
    }
}
