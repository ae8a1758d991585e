/*
 * Builds and drives the right-click menu of a VallaliaTextControl. Assigning the
 * VallaliaTextControl property links the menu and control in both directions, and every other
 * member reads that link. OnOpening runs before each display and recomputes which entries are
 * enabled or visible from the control's current state, including a freshly built list of spelling
 * suggestions. The click handlers do nothing while no control is linked and otherwise pass the
 * request to a method or dialog of the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TXTextControl;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Text
{
    [Description("ContextMenuStrip für das TextControl")]
    [DesignerCategory("code")]
    public class VallaliaTextContextMenu : ContextMenuStrip
    {
        #region Felder

        /// <summary>
        /// Written only through the VallaliaTextControl property, which also registers this menu on
        /// the control; null means no control is linked.
        /// </summary>
        private VallaliaTextControl vallaliaTextControl;
        private ToolStripMenuItem cutItem;
        private ToolStripMenuItem copyItem;
        private ToolStripMenuItem pasteItem;
        private ToolStripMenuItem listFormatItem;
        private ToolStripMenuItem paragraphFormatItem;
        private ToolStripMenuItem fontItem;
        private ToolStripMenuItem hyperlinkItem;
        private ToolStripMenuItem tableFormatItem;
        private ToolStripMenuItem textframeFormatItem;
        private ToolStripMenuItem textfieldDeleteItem;
        private ToolStripMenuItem spellCheckDialogItem;
        /// <summary>
        /// Submenu with no click handler of its own; its drop-down entries come from the spell
        /// checker and are replaced on every opening.
        /// </summary>
        private ToolStripMenuItem spellCheckItem;
        /// <summary>
        /// Stored, unlike the other separators, because it is shown and hidden together with the
        /// two spell-check entries.
        /// </summary>
        private ToolStripSeparator spellCheckSep;

        #endregion



        #region Konstruktoren

        /// <summary>
        /// Adds the entries in the order they are displayed; the spell-check entries come first and
        /// are hidden or shown by OnOpening.
        /// </summary>
        public VallaliaTextContextMenu()
        {
            // Rechtschreibung Menüeintrag
            this.spellCheckDialogItem = new ToolStripMenuItem("Rechtschreibung...", null, new EventHandler(this.spellCheckDialogItem_Click));
            this.Items.Add(this.spellCheckDialogItem);

            // Rechtschreibung Vorschläge Menü
            this.spellCheckItem = new ToolStripMenuItem("Rechtschreibvorschläge");
            // Starts without drop-down items, which are filled in by OnOpening.
            this.Items.Add(this.spellCheckItem);

            // Trennlinie
            this.Items.Add(this.spellCheckSep = new ToolStripSeparator());

            // Ausschneiden Menüeintrag
            this.cutItem = new ToolStripMenuItem("Ausschneiden", Vallalia.Kanzlei.Properties.Resources.cut, new EventHandler(this.cutItem_Click));
            this.cutItem.ShortcutKeys = Keys.X | Keys.Control;
            this.Items.Add(this.cutItem);

            // Kopieren Menüeintrag
            this.copyItem = new ToolStripMenuItem("Kopieren", Vallalia.Kanzlei.Properties.Resources.page_copy, new EventHandler(this.copyItem_Click));
            this.copyItem.ShortcutKeys = Keys.C | Keys.Control;
            this.Items.Add(this.copyItem);

            // Einfügen Menüeintrag
            this.pasteItem = new ToolStripMenuItem("Einfügen", Vallalia.Kanzlei.Properties.Resources.page_paste, new EventHandler(this.pasteItem_Click));
            this.pasteItem.ShortcutKeys = Keys.V | Keys.Control;
            this.Items.Add(this.pasteItem);

            // Trennlinie
            this.Items.Add(new ToolStripSeparator());

            // Liste Menüeintrag
            this.listFormatItem = new ToolStripMenuItem("Nummerierung und Aufzählungszeichen", Vallalia.Kanzlei.Properties.Resources.text_list_bullets, new EventHandler(this.listFormatItem_Click));
            this.Items.Add(this.listFormatItem);

            // Absatz Menüeintrag
            this.paragraphFormatItem = new ToolStripMenuItem("Absatz und Rahmen...", Vallalia.Kanzlei.Properties.Resources.text_dropcaps, new EventHandler(this.paragraphFormatItem_Click));
            this.Items.Add(this.paragraphFormatItem);

            // Zeichen Menüeintrag
            this.fontItem = new ToolStripMenuItem("Zeichen...", Vallalia.Kanzlei.Properties.Resources.font, new EventHandler(this.fontItem_Click));
            this.Items.Add(this.fontItem);

            // Trennlinie
            this.Items.Add(new ToolStripSeparator());

            // Hyperlink Menüeintrag
            this.hyperlinkItem = new ToolStripMenuItem("Hyperlink", Vallalia.Kanzlei.Properties.Resources.link, new EventHandler(this.hyperlinkItem_Click));
            this.Items.Add(this.hyperlinkItem);

            // Trennlinie
            this.Items.Add(new ToolStripSeparator());

            // Tabelleneigenschaften Menüeintrag
            this.tableFormatItem = new ToolStripMenuItem("Tabellen Eigenschaften", Vallalia.Kanzlei.Properties.Resources.table_edit, new EventHandler(this.tableFormatItem_Click));
            this.Items.Add(this.tableFormatItem);

            // Textrahmen Menüeintrag
            this.textframeFormatItem = new ToolStripMenuItem("Textrahmen Eigenschaften", Vallalia.Kanzlei.Properties.Resources.shape_handles, new EventHandler(this.textframeFormatItem_Click));
            this.Items.Add(this.textframeFormatItem);

            // Textfeld Menüeintrag
            this.textfieldDeleteItem = new ToolStripMenuItem("Textfeld entfernen", null, new EventHandler(this.textfieldDeleteItem_Click));
            this.Items.Add(this.textfieldDeleteItem);
        }

        #endregion



        #region Eigenschaften

        /// <summary>
        /// Setting a control makes it use this menu as its ContextMenuStrip; setting null or
        /// another control releases the previous one.
        /// </summary>
        public VallaliaTextControl VallaliaTextControl
        {
            get { return vallaliaTextControl; }
            set
            {
                // Assigning the control that is already linked does nothing, so the menu is not
                // detached and reattached.
                if (this.vallaliaTextControl != value)
                {
                    // The old control is cleared only if it still shows this menu, so a different
                    // menu given to it in the meantime stays in place.
                    if (this.vallaliaTextControl != null && this.vallaliaTextControl.ContextMenuStrip == this)
                    {
                        this.vallaliaTextControl.ContextMenuStrip = null;
                    }

                    this.vallaliaTextControl = value;

                    if (this.vallaliaTextControl != null)
                    {
                        // From here on, right-clicking the control opens this menu and so runs
                        // OnOpening.
                        this.vallaliaTextControl.ContextMenuStrip = this;
                    }
                }
            }
        }

        #endregion



        #region ContextMenuStrip Überschreibungen

        /// <summary>
        /// Cancel is reset before the base call so that handlers of the Opening event see a fresh
        /// value and can still cancel.
        /// </summary>
        protected override void OnOpening(CancelEventArgs e)
        {
            // Zurücksetzen
            e.Cancel = false;

            // Basisklasse aufrufen
            base.OnOpening(e);

            // Abbrechen, wenn kein TextControl verfügbar?
            if (this.VallaliaTextControl == null || e.Cancel)
            {
                // The menu is also suppressed when a handler of the Opening event cancelled it,
                // not only when no control is linked.
                e.Cancel = true;
                return;
            }

            // Cursor im gesperrten Bereich?
            bool cursorOutOfDokBlockArea = (this.vallaliaTextControl.DocumentTargetAreaCheckChanged && this.vallaliaTextControl.BlockedArea);

            // Einträge entsprechend konfigurieren
            cutItem.Enabled = !cursorOutOfDokBlockArea;
            // Cut, paste and the formatting entries need both control flags to be false or at
            // least one to be false: if DocumentTargetAreaCheckChanged and BlockedArea are both
            // true they are disabled. copyItem is never changed here, so copying stays available.
            pasteItem.Enabled = !cursorOutOfDokBlockArea;
            listFormatItem.Enabled = !cursorOutOfDokBlockArea;
            paragraphFormatItem.Enabled = !cursorOutOfDokBlockArea;
            fontItem.Enabled = !cursorOutOfDokBlockArea;
            hyperlinkItem.Enabled = !cursorOutOfDokBlockArea;
            // Beyond the blocked-area rule, the table entry is enabled only when Tables.GetItem()
            // returns a table; the text-frame entry below follows the same pattern with
            // TextFrames.
            tableFormatItem.Enabled = (!cursorOutOfDokBlockArea && this.VallaliaTextControl.Tables.GetItem() != null);
            textframeFormatItem.Enabled = (!cursorOutOfDokBlockArea && this.VallaliaTextControl.TextFrames.GetItem() != null);
            // Uses Visible rather than Enabled, so the delete entry is hidden entirely unless the
            // cursor is outside the blocked case, field deletion is allowed on the control, a text
            // field is active and that field is deletable.
            textfieldDeleteItem.Visible = (!cursorOutOfDokBlockArea && this.VallaliaTextControl.TextFieldsDeleteable && this.VallaliaTextControl.ActiveTextField != null && this.VallaliaTextControl.ActiveTextField.Deleteable);


            // Rechtschreibung
            this.spellCheckDialogItem.Visible = false;
            // Everything spell-check related is hidden and disabled first, so nothing from an
            // earlier opening remains visible when the spell checker is off.
            this.spellCheckItem.Visible = false;
            this.spellCheckItem.Enabled = false;
            this.spellCheckSep.Visible = false;

            // When the spell checker is enabled, the dialog entry, the separator and the submenu
            // all become visible, even if the current word has no suggestions.
            if (this.VallaliaTextControl.SpellCheckerEnabled)
            {
                // Das sichtbar schalten
                this.spellCheckDialogItem.Visible = true;
                this.spellCheckSep.Visible = true;
                this.spellCheckItem.Visible = true;

                // Einträge für aktuelles Wort laden
                ToolStripItem[] items = this.VallaliaTextControl.SpellChecker.GetSuggestionsToolStripItems();

                // vorherige Einträge entfernen
                this.spellCheckItem.DropDownItems.Clear();

                // zum Menü hinzufügen
                if (items != null && items.Length > 0)
                {
                    // The drop-down was cleared just before, so only the current word's
                    // suggestions appear. With null or an empty array the submenu stays visible
                    // but disabled.
                    this.spellCheckItem.DropDownItems.AddRange(items);
                    this.spellCheckItem.Enabled = true;
                }
            }
        }

        #endregion



        #region Methoden

        /// <summary>
        /// Like the handlers below, returns early when no control is linked and otherwise calls a
        /// single method of the control.
        /// </summary>
        private void spellCheckDialogItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            this.VallaliaTextControl.SpellCheckDialog();
        }

        private void cutItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            this.VallaliaTextControl.Cut();
        }

        private void copyItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            this.VallaliaTextControl.Copy();
        }

        private void pasteItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            this.VallaliaTextControl.Paste();
        }

        private void listFormatItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            this.VallaliaTextControl.ListFormatDialog();
        }

        private void paragraphFormatItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            this.VallaliaTextControl.ParagraphFormatDialog();
        }

        private void fontItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            this.VallaliaTextControl.FontDialog();
        }

        private void hyperlinkItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            // The hyperlink dialog gets the form containing the control as its owner; FindForm
            // returns null if the control is not placed on a form.
            Kanzlei.Text.Dialogs.HyperLink.ShowDialog(this.VallaliaTextControl.FindForm(), vallaliaTextControl);
        }

        private void tableFormatItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            // Repeats the table check from OnOpening, so the dialog opens only when a table is
            // found at the time of the click.
            if (this.VallaliaTextControl.Tables.GetItem() != null)
            {
                this.VallaliaTextControl.TableFormatDialog();
            }
        }

        private void textframeFormatItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            // Same rule for text frames: the attributes dialog opens only when
            // TextFrames.GetItem() finds a frame.
            if (this.VallaliaTextControl.TextFrames.GetItem() != null)
            {
                this.VallaliaTextControl.TextFrameAttributesDialog();
            }
        }

        private void textfieldDeleteItem_Click(object sender, EventArgs e)
        {
            if (this.VallaliaTextControl == null)
            {
                return;
            }

            // Conditions are evaluated left to right and stop at the first false one, so Remove
            // runs only after the same checks that made the entry visible pass again.
            if (this.VallaliaTextControl.TextFieldsDeleteable &&
                this.VallaliaTextControl.ActiveTextField != null && this.VallaliaTextControl.ActiveTextField.Deleteable && this.VallaliaTextControl.TextFields.Remove(VallaliaTextControl.ActiveTextField))
            {
                // Runs only when Remove reports success; a failed removal leaves the active field
                // unchanged.
                this.VallaliaTextControl.ResetActiveTextField();
            }
        }

        #endregion

    }
}
