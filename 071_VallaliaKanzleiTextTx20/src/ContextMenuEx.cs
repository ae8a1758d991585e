/*
 * Provides the right-click menu for an InternalTextControl. The constructor builds a fixed set of
 * items once, and OnOpening resets which of them are visible, enabled or checked each time the
 * menu is about to open. That state depends on the caret position, blocked areas, the read-only
 * state and the spell checker. Assigning TextControl hooks the menu into that control's
 * ContextMenuStrip and unhooks it from the previous one, and every click handler works through
 * that property. Spelling suggestions are rebuilt as submenu items on each opening, each carrying
 * its Suggestion in Tag so the click handler can apply it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Kanzlei.Text.Tx20.Dialogs;
using Vallalia.Kanzlei.Properties;
using TXTextControl;

using TXSpellControl = TXTextControl.Proofing.TXSpellChecker;

namespace Vallalia.Kanzlei.Text.Tx20
{
    /// <summary>
    /// internes Kontextmenü für das TextControl
    /// </summary>
    [Description("ContextMenuStrip für das TextControl")]
    [DesignerCategory("code")]
    class ContextMenuEx : ContextMenuStrip, ITxContextMenu
    {
        /// <summary>
        /// The control this menu is attached to; null until TextControl is set, and every action
        /// handler below returns early on null.
        /// </summary>
        private InternalTextControl textControl = null;
        /// <summary>
        /// Items are kept as fields so OnOpening can change their state on each opening; the
        /// separators added inline in the constructor never change and are not kept.
        /// </summary>
        private ToolStripMenuItem cutItem, copyItem, pasteItem, listFormatItem, paragraphFormatItem;
        private ToolStripMenuItem fontItem, hyperlinkItem;
        private ToolStripMenuItem tableFormatItem;
        private ToolStripMenuItem textframeFormatItem;
        private ToolStripMenuItem imageFormatItem;
        private ToolStripMenuItem pageNumberDialogItem, textfieldDeleteItem;
        /// <summary>
        /// Separator and checkable item for locking report blocks; OnOpening shows both only for
        /// editable documents where the target-area check is active.
        /// </summary>
        private ToolStripSeparator berichtBausteineSperrenStripSep;
        private ToolStripMenuItem berichtBausteineSperrenStripMenu;
        /// <summary>
        /// The spell check entries sit at the top of the menu; the suggestions item gets its
        /// dropdown filled in OnOpening and, together with its separator, stays hidden when there
        /// is nothing to suggest.
        /// </summary>
        private ToolStripMenuItem spellCheckDialogItem;
        private ToolStripMenuItem spellCheckItem;
        private ToolStripSeparator spellCheckSep;

        public ContextMenuEx()
        {
            // This click handler is shared with the "..." overflow entry that OnOpening appends to
            // a long suggestion list.
            this.spellCheckDialogItem = new ToolStripMenuItem("Rechtschreibung...", null, 
                this.spellCheckDialogItem_Click);
            this.Items.Add(spellCheckDialogItem);
            this.spellCheckItem = new ToolStripMenuItem("Rechtschreibvorschläge");
            this.Items.Add(spellCheckItem);
            this.Items.Add(this.spellCheckSep = new ToolStripSeparator());

            // The order of the Items.Add calls in this constructor is the order in which the
            // entries appear in the menu.
            cutItem = new ToolStripMenuItem("Ausschneiden", Resources.cut, this.cutItem_Click);
            cutItem.ShortcutKeys = Keys.X | Keys.Control;
            this.Items.Add(cutItem);

            copyItem = new ToolStripMenuItem("Kopieren", Resources.page_copy, this.copyItem_Click);
            copyItem.ShortcutKeys = Keys.C | Keys.Control;
            this.Items.Add(copyItem);

            pasteItem = new ToolStripMenuItem("Einfügen", Resources.page_paste, this.pasteItem_Click);
            pasteItem.ShortcutKeys = Keys.V | Keys.Control;
            this.Items.Add(pasteItem);

            this.Items.Add(new ToolStripSeparator());

            listFormatItem = new ToolStripMenuItem("Nummerierung und Aufzählungszeichen", Resources.text_list_bullets, this.listFormatItem_Click);
            this.Items.Add(listFormatItem);

            paragraphFormatItem = new ToolStripMenuItem("Absatz und Rahmen...", Resources.text_dropcaps, this.paragraphFormatItem_Click);
            this.Items.Add(paragraphFormatItem);

            fontItem = new ToolStripMenuItem("Zeichen...", Resources.font, this.fontItem_Click);
            this.Items.Add(fontItem);

            this.Items.Add(new ToolStripSeparator());

            hyperlinkItem = new ToolStripMenuItem("Hyperlink", Resources.link, this.hyperlinkItem_Click);
            this.Items.Add(hyperlinkItem);

            this.Items.Add(new ToolStripSeparator());

            tableFormatItem = new ToolStripMenuItem("Tabellen Eigenschaften", Resources.table_edit, this.tableFormatItem_Click);
            this.Items.Add(tableFormatItem);

            textframeFormatItem = new ToolStripMenuItem("Textrahmen Eigenschaften", Resources.shape_handles, this.textframeFormatItem_Click);
            this.Items.Add(textframeFormatItem);

            imageFormatItem = new ToolStripMenuItem("Bild Eigenschaften", Resources.image, this.imageFormatItem_Click);
            this.Items.Add(imageFormatItem);

            pageNumberDialogItem = new ToolStripMenuItem("Seitenzahl Eigenschaften", null, this.pageNumberDialogItem_Click);
            this.Items.Add(pageNumberDialogItem);

            textfieldDeleteItem = new ToolStripMenuItem("Textfeld entfernen", null, this.textfieldDeleteItem_Click);
            this.Items.Add(textfieldDeleteItem);

            this.berichtBausteineSperrenStripSep = new ToolStripSeparator();
            this.Items.Add(berichtBausteineSperrenStripSep);
            this.berichtBausteineSperrenStripMenu = new ToolStripMenuItem("Berichtsbausteine sperren", null, this.berichtBausteineSperrenStripMenu_Click);
            // With CheckOnClick, Checked is toggled before the Click handler runs, so the handler
            // reads the state the user has just chosen.
            this.berichtBausteineSperrenStripMenu.CheckOnClick = true;
            this.Items.Add(berichtBausteineSperrenStripMenu);
        }

        /// <summary>
        /// TextControl
        /// </summary>
        public InternalTextControl TextControl
        {
            get { return textControl; }
            set
            {
                // Reassigning the same control does nothing, so the menu is not detached and
                // reattached.
                if (textControl == value)
                {
                    return;
                }
                // The old control's menu is cleared only if it still points at this menu, so a
                // menu assigned to that control elsewhere is left alone.
                if ((textControl != null) &&
                    (textControl.ContextMenuStrip == this))
                {
                    /*
                     * TextControl: reset ContextMenuStrip so no reference to this menu is left
                     */
                    textControl.ContextMenuStrip = null;
                }
                textControl = value;
                if (textControl != null)
                {
                    // From here on this menu is the one the control shows on right-click.
                    textControl.ContextMenuStrip = this;
                }
            }
        }

        ITxTextControl ITxContextMenu.TextControl
        {
            get { return this.TextControl; }

            // Any ITxTextControl that is not an InternalTextControl becomes null here, which
            // detaches the menu from its current control.
            set { this.TextControl = value as InternalTextControl; }
        }

        bool ITxContextMenu.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        /*
         * --------------------------------------------------------------------
         * OnOpening
         * 
         * Create ContextMenu and its submenues
         * --------------------------------------------------------------------
         */
        protected override void OnOpening(CancelEventArgs e)
        {
            // Reset before base.OnOpening raises the Opening event, so a cancel can only come from
            // a handler of this opening.
            e.Cancel = false;

            base.OnOpening(e);

            // Without a control there is nothing to act on, so the menu stays closed; a cancel set
            // by an Opening handler is kept as well.
            if ((TextControl == null) ||
                (e.Cancel == true))
            {
                e.Cancel = true;
                return;
            }

            // blockText is true only when the target-area check is active and the caret is in a
            // blocked area; copy is not in this list, so text there can still be copied.
            Boolean blockText = textControl.DocumentTargetAreaCheckChanged && textControl.BlockedArea;

            cutItem.Enabled = !blockText;
            pasteItem.Enabled = !blockText;
            listFormatItem.Enabled = !blockText;
            paragraphFormatItem.Enabled = !blockText;
            fontItem.Enabled = !blockText;
            hyperlinkItem.Enabled = !blockText;
            // The format items also need a matching object at the caret, found with the
            // argument-less GetItem(). The table item stays visible but greyed, while the frame,
            // image and page number items are hidden when unavailable.
            tableFormatItem.Enabled = !blockText && (TextControl.Tables.GetItem() != null);
            textframeFormatItem.Enabled = !blockText && (TextControl.TextFrames.GetItem() != null);
            textframeFormatItem.Visible = textframeFormatItem.Enabled;
            imageFormatItem.Enabled = !blockText && (TextControl.Images.GetItem() != null);
            imageFormatItem.Visible = imageFormatItem.Enabled;
            pageNumberDialogItem.Enabled = !blockText && this.CurrentPageNumberField() != null;
            pageNumberDialogItem.Visible = pageNumberDialogItem.Enabled;
            // The delete item needs deletion allowed on the control and on the active field
            // itself; when not allowed it is hidden, not greyed.
            textfieldDeleteItem.Visible = !blockText && TextControl.TextFieldsDeleteable &&
                TextControl.ActiveTextField != null && TextControl.ActiveTextField.Deleteable;
            // The lock item is shown only for editable documents with target-area checking; its
            // check mark is the inverse of DocumentTargetAreaEditable, so checked means locked.
            Boolean activateBerichtBaustein = (!TextControl.ReadOnly) && TextControl.DocumentTargetAreaCheckChanged;
            this.berichtBausteineSperrenStripSep.Visible = activateBerichtBaustein;
            this.berichtBausteineSperrenStripMenu.Visible = activateBerichtBaustein;
            this.berichtBausteineSperrenStripMenu.Enabled = activateBerichtBaustein;
            this.berichtBausteineSperrenStripMenu.Checked = !TextControl.DocumentTargetAreaEditable;

            /*
             * Rechtschreibpruefung
             */
            this.spellCheckDialogItem.Visible = false;
            // All spell entries start hidden, so every early exit below leaves them hidden.
            this.spellCheckItem.Visible = false;
            this.spellCheckItem.Enabled = false;
            this.spellCheckSep.Visible = false;
            if (TextControl.SpellCheckerEnabled)
            {
                // If the checker is not a TXSpellChecker the cast gives null, and only the hidden
                // state from above remains.
                TXSpellControl spellChecker = TextControl.SpellChecker as TXSpellControl;
                if (spellChecker != null)
                {
                    this.spellCheckDialogItem.Visible = true;
                    // Cleared on each opening; otherwise suggestions from earlier openings would
                    // pile up in the submenu.
                    this.spellCheckItem.DropDownItems.Clear();
                    // Suggestions are offered only outside text fields and outside blocked areas.
                    if ((TextControl.ActiveTextField == null) &&
                        !TextControl.BlockedArea)
                    {
                        InputPosition inPos = TextControl.InputPosition;
                        // The range test accepts a caret from the word's first character to just
                        // after its last: a word at Start 10 with Length 5 matches positions 10
                        // through 15.
                        MisspelledWord misspelledWord = TextControl.MisspelledWords.GetItem(inPos.TextPosition);
                        if (misspelledWord != null && misspelledWord.Start <= inPos.TextPosition &&
                            misspelledWord.Start+misspelledWord.Length >= inPos.TextPosition)
                        {
                            spellChecker.CreateSuggestions(misspelledWord.Text);
                            TXTextControl.Proofing.SuggestionCollection col = spellChecker.Suggestions;
                            if (col != null && 0 < col.Count)
                            {
                                // i counts items already added. After the twelfth suggestion the
                                // test sees 11 > 10 and stops, so at most twelve suggestions are
                                // listed. A "..." entry opening the full spell check dialog
                                // follows when the collection holds more than twelve.
                                int i = 0;
                                foreach (TXTextControl.Proofing.Suggestion suggestion in col)
                                {
                                    this.spellCheckItem.DropDownItems.Add(suggestion.Text, 
                                        null, this.suggestionItem_Click).Tag = suggestion;
                                    if ((i++) > 10)
                                    {
                                        if (col.Count > i)
                                        {
                                            this.spellCheckItem.DropDownItems.Add("...", null,
                                                this.spellCheckDialogItem_Click);
                                        }
                                        break;
                                    }   // if
                                }   // foreach
                                // The suggestions entry and its separator are shown only when at
                                // least one suggestion was added.
                                this.spellCheckSep.Visible = true;
                                this.spellCheckItem.Visible = true;
                                this.spellCheckItem.Enabled = true;
                            }   // if
                        }   // if
                    }   // if
                }   // if
            }   // if
        }

        /// <summary>
        /// gibt bei einer Kopf- oder Fusszeile die aktuelle Seitenzahl zurück
        /// </summary>
        /// <returns></returns>
        private PageNumberField CurrentPageNumberField()
        {
            if (this.TextControl == null)
            {
                return null;
            }
            // Only a HeaderFooter as the current text part can hold a page number field; any other
            // part yields null, which hides the page number item.
            HeaderFooter header = this.TextControl.TextParts.GetItem() as HeaderFooter;
            if (header == null)
            {
                return null;
            }
            int pos = header.Selection.Start;
            int length = header.Selection.Length;
            foreach (PageNumberField pageNumberField in header.PageNumberFields)
            {
                // The field must cover the whole selection: with selection Start 4 and Length 0, a
                // field at Start 3 with Length 2 covers 3 to 5 and matches, while a selection of
                // Start 4 and Length 3, reaching 7, does not.
                if (((pageNumberField.Start <= pos) && ((pageNumberField.Start + 
                    pageNumberField.Length) >= (pos + length))))
                {
                    return pageNumberField;
                }
            }
            return null;
        }

        private void suggestionItem_Click(object sender, EventArgs e)
        {
            ToolStripItem item;
            if ((item = sender as ToolStripItem) == null)
            {
                return;
            }
            TXTextControl.Proofing.Suggestion suggestion;
            if ((suggestion = item.Tag as TXTextControl.Proofing.Suggestion) == null)
            {
                return;
            }
            // The misspelled word is looked up again at the caret rather than stored at opening,
            // using the same range test as OnOpening, and the chosen suggestion text is passed to
            // MisspelledWords.Remove for that word.
            InputPosition inPos = TextControl.InputPosition;
            MisspelledWord misspelledWord = TextControl.MisspelledWords.GetItem(inPos.TextPosition);
            if (misspelledWord != null && misspelledWord.Start <= inPos.TextPosition &&
                misspelledWord.Start + misspelledWord.Length >= inPos.TextPosition)
            {
                TextControl.MisspelledWords.Remove(misspelledWord, suggestion.Text);
            }
        }

        private void berichtBausteineSperrenStripMenu_Click(object sender, EventArgs e)
        {
            if (this.TextControl == null)
            {
                return;
            }
            if (!TextControl.ReadOnly)
            {
                // Both flags follow the new check state: checked means text fields cannot be
                // deleted and the target area is not editable; a read-only control keeps its flags
                // unchanged.
                TextControl.TextFieldsDeleteable = !berichtBausteineSperrenStripMenu.Checked;
                TextControl.DocumentTargetAreaEditable = !berichtBausteineSperrenStripMenu.Checked;
            }
        }

        #region Menue-Actions

        private void spellCheckDialogItem_Click(object sender, EventArgs e)
        {
            if (this.TextControl == null)
            {
                return;
            }
            // Reached both from the "Rechtschreibung..." item and from the "..." overflow entry of
            // the suggestion list.
            this.TextControl.SpellCheckDialog();
        }

        /// <summary>
        /// Each action returns early without a control and otherwise delegates to the matching
        /// InternalTextControl method or dialog.
        /// </summary>
        private void cutItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            TextControl.Cut();
        }

        private void copyItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            TextControl.Copy();
        }

        private void pasteItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            TextControl.Paste();
        }

        private void listFormatItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            TextControl.ListFormatDialog();
        }

        private void paragraphFormatItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            TextControl.ParagraphFormatDialog();
        }

        private void fontItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            TextControl.FontDialog();
        }

        private void hyperlinkItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            // The control's form is passed as owner of the hyperlink dialog, and FindForm returns
            // null when the control is not placed on a form.
            Vallalia.Kanzlei.Text.Dialogs.HyperLink.ShowDialog(this.TextControl.FindForm(), textControl);
        }

        private void tableFormatItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            // The table, frame and image handlers check again for an object at the caret, since
            // the caret can move between opening the menu and clicking.
            if (TextControl.Tables.GetItem() != null)
            {
                TextControl.TableFormatDialog();
            }
        }

        private void textframeFormatItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            if (TextControl.TextFrames.GetItem() != null)
            {
                TextControl.TextFrameAttributesDialog();
            }
        }

        private void imageFormatItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            if (TextControl.Images.GetItem() != null)
            {
                TextControl.ImageAttributesDialog();
            }
        }

        private void pageNumberDialogItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            // Looked up again at click time with the same containment rule that decided the item's
            // visibility.
            PageNumberField pageNumberField = this.CurrentPageNumberField();
            if (pageNumberField != null)
            {
                pageNumberField.PageNumberDialog();
            }
        }

        private void textfieldDeleteItem_Click(object sender, EventArgs e)
        {
            if (TextControl == null)
            {
                return;
            }
            if (TextControl.TextFieldsDeleteable && TextControl.ActiveTextField != null && 
                TextControl.ActiveTextField.Deleteable)
            {
                // The active text field is reset only after TextFields.Remove reports success.
                if (TextControl.TextFields.Remove(TextControl.ActiveTextField))
                {
                    TextControl.ResetActiveTextField();
                }
            }
        }

        #endregion
    }
}
