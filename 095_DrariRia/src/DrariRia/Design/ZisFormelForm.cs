/*
 * Runs a dialog for composing a formula as text. Each user edit in the rich text box is handed to
 * a KundeninfoFormelParser, whose parsed form is shown in the read-only box below it, and
 * FormelChanged is then raised. Toolbar buttons insert operator characters at the caret.
 * Double-clicking a numeric value field inserts a {id} placeholder, and double-clicking a summable
 * group inserts {Sid}. Moving the caret into a placeholder selects the whole token and selects the
 * matching field or group in the editor control. The updating flag keeps programmatic writes
 * through Formel from triggering the edit handlers.
 */
namespace DrariRia.Design
{
    using Vallalia.Common;
    using DrariRia.Update;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal partial class ZisFormelForm : PositionedForm
    {
        /// <summary>
        /// Passed to KundeninfoGruppeManager whenever a group's children must be loaded; the
        /// constructor rejects null or empty values.
        /// </summary>
        private readonly string laufwerk;
        private readonly KundeninfoGruppe mainGroup;
        private readonly IEnumerable<KundeninfoGruppe> mainGroups;
        private readonly KundeninfoFormelParser formelParser;
        /// <summary>
        /// True only while the Formel setter writes to the controls, so the TextChanged and
        /// SelectionChanged handlers return early during that time.
        /// </summary>
        private bool updating;

        public ZisFormelForm(string laufwerk, KundeninfoGruppe mainGroup, IEnumerable<KundeninfoGruppe> mainGroups)
        {
            this.InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException(nameof(laufwerk));
            this.laufwerk = laufwerk;
            this.mainGroup = mainGroup;
            this.mainGroups = mainGroups;

            // Any main group whose children are not yet loaded is loaded completely before the
            // parser is built. Each such group gets its own manager, which is disposed right after
            // loading.
            foreach (var kundeninfoGruppe in mainGroups)
            {
                if (!kundeninfoGruppe.ChildsLoaded)
                {
                    using (var manager = new KundeninfoGruppeManager(laufwerk))
                    {
                        manager.LoadComplete(kundeninfoGruppe);
                    }
                }
            }

            this.formelParser = new KundeninfoFormelParser(mainGroups);

            // The combo box lists the groups by their Bezeichnung property and holds the
            // KundeninfoGruppe objects themselves as items.
            this.mainGroupComboBox.DisplayMember = "Bezeichnung";
            this.mainGroupComboBox.DataSource = mainGroups;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Formel
        {
            get { return this.formelParser.Formel; }
            // The parser and the rich text box receive the same value. Because updating is set,
            // the resulting TextChanged does not parse again and does not raise FormelChanged, so
            // setting the formula from code fires no event.
            set
            {
                this.updating = true;
                this.formelParser.Formel = this.formelRichTextBox.Text = value;
                this.plainTextBox.Text = this.formelParser.ParsedFormel;
                this.updating = false;
            }
        }

        [Description("Das Ereignis wird ausgelöst wenn sich die Formel ändert")]
        public event EventHandler<EventArgs> FormelChanged;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Groups are matched by Id, not by reference, so an equal entry in the list is
            // selected. If none matches, the passed mainGroup is displayed and the combo box keeps
            // its current item.
            var shownGroup = this.mainGroup;
            foreach (var kundeninfoGruppe in this.mainGroups)
            {
                if (kundeninfoGruppe.Id == this.mainGroup.Id)
                {
                    this.mainGroupComboBox.SelectedItem = kundeninfoGruppe;
                    shownGroup = kundeninfoGruppe;
                    break;
                }
            }

            this.editKundeninfoControl.DisplayValueSelectionMode(shownGroup);
        }

        private void operationStripBtn_Click(object sender, EventArgs e)
        {
            var stripButton = sender as ToolStripButton;
            if (stripButton != null)
            {
                // Assigning SelectedText replaces the current selection, or inserts at the caret
                // when nothing is selected; for example the "^" button inserts "^".
                this.formelRichTextBox.SelectedText = stripButton.Text;
            }
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            this.AddValueToFormel();
        }

        /// <summary>
        /// A numeric value with Id 42 becomes "{42}" at the caret. A missing or non-numeric
        /// selection shows a message and leaves the formula unchanged.
        /// </summary>
        private void AddValueToFormel()
        {
            var selectedValue = this.editKundeninfoControl.SelectedKundeninfoWert;
            if (selectedValue != null)
            {
                if (selectedValue.IsNumerisch)
                {
                    this.formelRichTextBox.SelectedText = "{" + selectedValue.Id + "}";
                    this.formelRichTextBox.Focus();
                }
                else
                {
                    MessageBox.Show(this, "Bitte wählen Sie ein numerisches Wertefeld aus.", "Kein numerisches Wertefeld ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(this, "Bitte wählen Sie ein Wertefeld aus.", "Kein Wertefeld ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Works like AddValueToFormel, but for groups: a group with Id 7 and Summieren set becomes
        /// "{S7}"; any other group leaves the text unchanged.
        /// </summary>
        private void AddSumToFormel()
        {
            var selectedGroup = this.editKundeninfoControl.SelectedKundeninfoGruppe;
            if (selectedGroup != null)
            {
                if (selectedGroup.Summieren)
                {
                    this.formelRichTextBox.SelectedText = "{S" + selectedGroup.Id + "}";
                    this.formelRichTextBox.Focus();
                }
                else
                {
                    MessageBox.Show(this, "Bitte wählen Sie ein numerisches Wertefeld/Summenfeld aus.", "Kein numerisches Wertefeld/Summenfeld ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(this, "Bitte wählen Sie ein Wertefeld/Summenfeld aus.", "Kein Wertefeld/Summenfeld ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void formelRichTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.updating)
                return;
            // The whole text is parsed again on every edit, not just the changed part.
            this.formelParser.Formel = this.formelRichTextBox.Text;
            this.plainTextBox.Text = this.formelParser.ParsedFormel;
            this.OnFormelChanged(EventArgs.Empty);
        }

        private void formelRichTextBox_SelectionChanged(object sender, EventArgs e)
        {
            if (this.updating)
                return;
            int index;
            int length;
            KundeninfoWert kundeninfoWert;
            // When the caret lies inside a value placeholder, the selection widens to the whole
            // token so it is edited as one unit. The editor control follows only when a value was
            // resolved.
            if (this.formelParser.TryGetValue(this.formelRichTextBox.SelectionStart, out index, out length, out kundeninfoWert))
            {
                this.formelRichTextBox.Select(index, length);
                if (kundeninfoWert != null)
                {
                    this.editKundeninfoControl.SelectedKundeninfoWert = kundeninfoWert;
                }
            }
            else
            {
                KundeninfoGruppe kundeninfoGruppe;
                // When no value token matches, the caret is checked against sum tokens; only the
                // editor's group selection changes, and the text selection stays as it is.
                if (this.formelParser.TryGetGroup(this.formelRichTextBox.SelectionStart, out index, out length, out kundeninfoGruppe) && kundeninfoGruppe != null)
                    this.editKundeninfoControl.SelectedKundeninfoGruppe = kundeninfoGruppe;
            }
        }

        private void editKundeninfoControl_KundeninfoWertMouseDoubleClick(object sender, EventArgs e)
        {
            this.AddValueToFormel();
        }

        private void editKundeninfoControl_KundeninfoGruppeMouseDoubleClick(object sender, EventArgs e)
        {
            this.AddSumToFormel();
        }

        private void mainGroupComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var kundeninfoGruppe = this.mainGroupComboBox.SelectedItem as KundeninfoGruppe;
            if (kundeninfoGruppe != null)
            {
                // Loads the group on demand in the same way as the constructor before it is shown.
                if (!kundeninfoGruppe.ChildsLoaded)
                {
                    using (var manager = new KundeninfoGruppeManager(this.laufwerk))
                    {
                        manager.LoadComplete(kundeninfoGruppe);
                    }
                }

                this.editKundeninfoControl.DisplayValueSelectionMode(kundeninfoGruppe);
            }
        }

        protected virtual void OnFormelChanged(EventArgs e)
        {
            // The null-conditional call lets the event be raised when it has no subscribers.
            this.FormelChanged?.Invoke(this, e);
        }
    }
}
