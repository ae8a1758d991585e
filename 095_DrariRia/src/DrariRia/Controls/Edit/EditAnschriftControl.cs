using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Data;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Steuerelement für die Eingabe einer Anschrift (Straße oder Postfach, PLZ, Ort) in die Stammdaten.
    /// </summary>
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für die Eingabe einer Anschrift")]
    public class EditAnschriftControl : EditBaseControl
    {
        /// <summary>
        /// Die Arten der Anschrift, die der Editor anlegen darf.
        /// </summary>
        public enum Anschriftsarten
        {
            /// <summary>Die Art ist offen: eine vorhandene Anschrift bleibt, was sie ist; neu wird eine Straßenanschrift.</summary>
            Unbekannt,
            /// <summary>Straßenanschrift.</summary>
            Strassenanschrift,
            /// <summary>Postfachanschrift.</summary>
            Postfach,
        }

        private readonly TextBox strasseTxt = new TextBox();
        private readonly TextBox plzTxt = new TextBox();
        private readonly TextBox ortTxt = new TextBox();
        private readonly TextBox landTxt = new TextBox();
        private Anschrift anschrift;
        private bool displaying;

        /// <summary>Eine neue Anschrift wurde angelegt, weil in das leere Steuerelement geschrieben wurde.</summary>
        public event EventHandler AnschriftCreated;

        /// <summary>Die Anschrift wurde geändert.</summary>
        public event EventHandler AnschriftChanged;

        public EditAnschriftControl()
        {
            var table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, AutoSize = true };
            AddRow(table, "Straße / Postfach", strasseTxt);
            AddRow(table, "PLZ", plzTxt);
            AddRow(table, "Ort", ortTxt);
            AddRow(table, "Land", landTxt);
            landTxt.ReadOnly = true;
            Controls.Add(table);
            strasseTxt.TextChanged += Field_TextChanged;
            plzTxt.TextChanged += Field_TextChanged;
            ortTxt.TextChanged += Field_TextChanged;
        }

        private static void AddRow(TableLayoutPanel table, string label, TextBox box)
        {
            box.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(box);
        }

        /// <summary>Die Arten der Anschrift, die neu angelegt werden dürfen.</summary>
        [DefaultValue(Anschriftsarten.Unbekannt)]
        public Anschriftsarten AllowedAnschriften { get; set; }

        /// <summary>Die bearbeitete Anschrift (<c>null</c>, solange keine gesetzt oder angelegt ist).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Anschrift Anschrift
        {
            get { return anschrift; }
        }

        /// <summary>Ob das Land angezeigt wird.</summary>
        [DefaultValue(true)]
        public bool VisibleLand
        {
            get { return landTxt.Visible; }
            set { landTxt.Visible = value; }
        }

        /// <summary>Ob nach der Auswahl einer Gemeinde PLZ und Ort von ihr übernommen werden.</summary>
        [DefaultValue(false)]
        public bool CopyPlzOrtFromGemeindeAfterSelection { get; set; }

        public override bool ReadOnly
        {
            get { return base.ReadOnly; }
            set
            {
                base.ReadOnly = value;
                strasseTxt.ReadOnly = plzTxt.ReadOnly = ortTxt.ReadOnly = value;
            }
        }

        /// <summary>Anschriften der Warenwirtschaft (Liefer- und Rechnungsanschriften) bearbeiten.</summary>
        public void SetWarenwirtschaftModus(bool value)
        {
            // Die Warenwirtschaft legt dieselben Anschriftsarten an; der Editor unterscheidet sie nicht.
        }

        /// <summary>Zeigt die Anschrift zum Bearbeiten an.</summary>
        public void SetAnschrift(Anschrift value, VallaliaDbConnection connection)
        {
            SetAnschrift(value, connection, 0);
        }

        /// <summary>Zeigt die Anschrift der Person mit der Id zum Bearbeiten an.</summary>
        public void SetAnschrift(Anschrift value, VallaliaDbConnection connection, long personId)
        {
            anschrift = value;
            displaying = true;
            try
            {
                strasseTxt.Text = value is PostfachAnschrift postfach ? postfach.Postfach : (value as StrassenAnschrift)?.Strasse ?? string.Empty;
                plzTxt.Text = value?.PLZ ?? string.Empty;
                ortTxt.Text = value?.Ort ?? string.Empty;
                landTxt.Text = value != null && value.LandLoaded && value.Land != null ? value.Land.Name : string.Empty;
            }
            finally
            {
                displaying = false;
            }
            Changed = false;
        }

        /// <summary>Setzt den Fokus auf das Eingabefeld der Eigenschaft.</summary>
        public void SelectBindingField(string propertyName)
        {
            switch (propertyName)
            {
                case "PLZ": plzTxt.Focus(); break;
                case "Ort": ortTxt.Focus(); break;
                default: strasseTxt.Focus(); break;
            }
        }

        /// <summary>Prüft die Pflichtangaben der Anschrift; ohne Anschrift ist nichts gültig.</summary>
        public bool ValidSettings()
        {
            if (anschrift == null)
                return false;
            return EditManager.InvalidRequiredPropertiesEx(anschrift).Count == 0;
        }

        private void Field_TextChanged(object sender, EventArgs e)
        {
            if (displaying || ReadOnly)
                return;
            bool created = false;
            if (anschrift == null)
            {
                anschrift = AllowedAnschriften == Anschriftsarten.Postfach ? (Anschrift)new PostfachAnschrift() : new StrassenAnschrift();
                created = true;
            }
            if (sender == strasseTxt)
            {
                if (anschrift is PostfachAnschrift postfach)
                    postfach.Postfach = strasseTxt.Text;
                else if (anschrift is StrassenAnschrift strasse)
                    strasse.Strasse = strasseTxt.Text;
            }
            else if (sender == plzTxt)
                anschrift.PLZ = plzTxt.Text;
            else if (sender == ortTxt)
                anschrift.Ort = ortTxt.Text;
            Changed = true;
            if (created)
                AnschriftCreated?.Invoke(this, EventArgs.Empty);
            else
                AnschriftChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
