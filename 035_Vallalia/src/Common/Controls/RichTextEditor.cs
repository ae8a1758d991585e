/*
 * A WinForms user control that puts a RichTextBox under a flow-layout tool strip with undo/redo,
 * clipboard, font style, alignment, bullet, indent and open-link buttons. Most public members
 * forward to the inner box; the Rtf setter first passes the value through
 * Vallalia.Text.Rtf.AddRtfHeader. Each selection change runs UpdateToolBar, which copies the
 * selection's font style, alignment, bullet and link state onto the buttons. Each text change
 * refreshes undo/redo and raises this control's own TextChanged. Style and alignment buttons share
 * one click handler per group and find their value in their Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using Vallalia.Interop;
using Vallalia.Text;
using Vallalia.Win32;

namespace Vallalia.Common.Controls
{
    [Description("Repräsentiert ein Steuerelement mit Formatierungsmöglichkeiten für RTF")]
    [ToolboxBitmap(typeof(RichTextEditor), "RichTextEditor.bmp")]
    public class RichTextEditor : UserControl
    {
        /// <summary>
        /// Rich edit message sent by CanPaste(); a nonzero reply means the clipboard holds
        /// something the box can paste.
        /// </summary>
        private const int EM_CANPASTE = 0x0432;

        /// <summary>
        /// Last value given to the Modified setter, kept so OnCreateControl can apply a true value
        /// again once the control is created.
        /// </summary>
        private bool modified;
        /// <summary>
        /// Handlers attach to the inner box, so the sender they receive is the RichTextBox, not
        /// this control.
        /// </summary>
        [Description("Occurs when the value of the Modified property has changed."), Category("PropertyChanged")]
        public event EventHandler ModifiedChanged
        {
            add
            {
                this.richTextBox.ModifiedChanged += value;
            }
            remove
            {
                this.richTextBox.ModifiedChanged -= value;
            }
        }

        public RichTextEditor()
        {
            this.InitializeComponent();
            // Case-insensitive, so "HTTP" and "http" share one cache entry.
            this.checkedProtos = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads and writes the inner box's plain text; RichTextBox_TextChanged raises this
        /// control's TextChanged for every change.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Localizable(true)]
        [Description("Gets or sets the current text in the rich text box.")]
        public override string Text
        {
            get
            {
                return this.richTextBox.Text;
            }
            set
            {
                this.richTextBox.Text = value;
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Rtf
        {
            get
            {
                return this.richTextBox.Rtf;
            }
            set
            {
                // The getter returns the box's RTF as it stands; only the setter goes through
                // AddRtfHeader.
                this.richTextBox.Rtf = Vallalia.Text.Rtf.AddRtfHeader(value);
            }
        }

        [Localizable(true)]
        public RichTextBoxScrollBars Scrollbars
        {
            get
            {
                return this.richTextBox.ScrollBars;
            }
            set
            {
                this.richTextBox.ScrollBars = value;
            }
        }

        /// <summary>
        /// Reads the inner box's flag; the setter also stores the value in the field so it can be
        /// applied again after creation.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Modified
        {
            get
            {
                return this.richTextBox.Modified;
            }
            set
            {
                this.richTextBox.Modified = value;
                this.modified = value;
            }
        }

        /// <summary>
        /// Reports whether the inner box has focus, not the tool strip or the container.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Focused
        {
            get
            {
                return this.richTextBox.Focused;
            }
        }

        [Category("Behavior")]
        [Description("Gets or sets a value indicating whether text in the text box is read-only.")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return this.richTextBox.ReadOnly;
            }
            set
            {
                this.richTextBox.ReadOnly = value;
            }
        }
        [Category("Behavior")]
        [Description("Occurs when the user clicks on a link within the text of the control.")]
        public event LinkClickedEventHandler LinkClicked
        {
            add
            {
                this.richTextBox.LinkClicked += value;
            }
            remove
            {
                this.richTextBox.LinkClicked -= value;
            }
        }

        public bool CanPaste()
        {
            // The && check comes first because reading Handle would create the window; with no
            // handle this returns false.
            return this.richTextBox.IsHandleCreated &&
                (NativeMethods.SendMessage(this.richTextBox.Handle, EM_CANPASTE, IntPtr.Zero, IntPtr.Zero) != IntPtr.Zero);
        }

        /// <summary>
        /// Asks the RichTextBox about one specific clipboard format instead of sending the raw
        /// message.
        /// </summary>
        public bool CanPaste(DataFormats.Format clipFormat)
        {
            return this.richTextBox.CanPaste(clipFormat);
        }

        public bool FocusEditor()
        {
            return this.richTextBox.Focus();
        }

        /// <summary>
        /// Sets RTF, then text, then resets it, and at last clears the box's Modified flag so a
        /// cleared editor is not reported as changed. The modified field is left as it was.
        /// </summary>
        public void Clear()
        {
            this.richTextBox.Rtf = Vallalia.Text.Rtf.AddRtfHeader(" ");
            this.richTextBox.Text = string.Empty;
            this.richTextBox.ResetText();
            this.richTextBox.Modified = false;
        }

        /// <summary>
        /// Pastes from the clipboard; CanPaste() tells whether anything can be pasted.
        /// </summary>
        public void Paste()
        {
            this.richTextBox.Paste();
        }

        public void LoadFile(Stream data, RichTextBoxStreamType fileType)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            this.richTextBox.LoadFile(data, fileType);
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Control | Keys.B:
                case Keys.Control | Keys.F:
                    // PerformClick lets CheckOnClick flip Checked before OnFontStyleButtonClick
                    // reads it, so a key press acts like a click. Returning true keeps the
                    // RichTextBox from handling the key as well.
                    this.boldToolStripButton.PerformClick();
                    return true;
                case Keys.Control | Keys.I:
                case Keys.Control | Keys.K:
                    this.italicToolStripButton.PerformClick();
                    return true;
                case Keys.Control | Keys.U:
                    this.underlineToolStripButton.PerformClick();
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Adds or removes one style bit on the selection. SelectionFont is null when the selection
        /// mixes fonts; then the method starts from Regular and builds the new font from the box's
        /// base Font.
        /// </summary>
        private void SetFontStyle(FontStyle style, bool on)
        {
            FontStyle style1;
            Font fontSel = this.richTextBox.SelectionFont;
            if (fontSel != null)
            {
                style1 = fontSel.Style;
            }
            else
            {
                style1 = FontStyle.Regular;
            }
            FontStyle newStyle;
            if (on)
            {
                newStyle = style1 | style;
            }
            else
            {
                // OR then XOR clears the bit whether or not it was set. Example: Bold|Italic with
                // style Bold and on false gives (Bold|Italic)^Bold = Italic.
                newStyle = (style1 | style) ^ style;
            }
            // If the bit was already in the wanted state, no Font is created and the selection
            // stays as it is.
            if (style1 != newStyle)
            {
                this.richTextBox.SelectionFont = new Font(fontSel ?? this.richTextBox.Font, newStyle);
                this.UpdateToolBar();
            }
        }

        /// <summary>
        /// Copies the selection's state onto the buttons. A null SelectionFont (mixed fonts)
        /// unchecks all three style buttons. At most one alignment button matches.
        /// </summary>
        private void UpdateToolBar()
        {
            Font currentFont = this.richTextBox.SelectionFont;
            this.boldToolStripButton.Checked = (currentFont != null && currentFont.Bold);
            this.italicToolStripButton.Checked = (currentFont != null && currentFont.Italic);
            this.underlineToolStripButton.Checked = (currentFont != null && currentFont.Underline);
            this.leftAlignedToolStripButton.Checked = this.richTextBox.SelectionAlignment == HorizontalAlignment.Left;
            this.centeredToolStripButton.Checked = this.richTextBox.SelectionAlignment == HorizontalAlignment.Center;
            this.rightAlignedToolStripButton.Checked = this.richTextBox.SelectionAlignment == HorizontalAlignment.Right;
            this.bulletedListToolStripButton.Checked = this.richTextBox.SelectionBullet;
            // The link check may call ProtocolHandler the first time a scheme is seen; later calls
            // use checkedProtos.
            this.openLinkToolStripButton.Enabled = this.GetUriFromSelection() != null;
            this.EnableUndoRedo();
        }

        /// <summary>
        /// The tooltips add the name of the action to undo or redo to the fixed German labels.
        /// </summary>
        private void EnableUndoRedo()
        {
            this.undoToolStripButton.Enabled = this.richTextBox.CanUndo;
            this.redoToolStripButton.Enabled = this.richTextBox.CanRedo;
            this.undoToolStripButton.ToolTipText = "Rückgängig: " + this.richTextBox.UndoActionName;
            this.redoToolStripButton.ToolTipText = "Wiederherstellen: " + this.richTextBox.RedoActionName;
        }

        /// <summary>
        /// Changes SelectionIndent by a pixel amount relative to its current value; the buttons
        /// pass -10 and +10.
        /// </summary>
        private void Indent(int amount)
        {
            this.richTextBox.SelectionIndent += amount;
        }

        private void UndoToolStripButton_Click(object sender, EventArgs e)
        {
            this.richTextBox.Undo();
        }

        private void RedoToolStripButton_Click(object sender, EventArgs e)
        {
            this.richTextBox.Redo();
        }

        private void CutToolStripButton_Click(object sender, EventArgs e)
        {
            this.richTextBox.Cut();
        }

        private void CopyToolStripButton_Click(object sender, EventArgs e)
        {
            this.richTextBox.Copy();
        }

        private void PasteToolStripButton_Click(object sender, EventArgs e)
        {
            this.richTextBox.Paste();
        }

        /// <summary>
        /// CheckOnClick has already toggled Checked, so Checked is the wanted state and Tag holds
        /// the FontStyle. UpdateToolBar runs again so the button matches the selection even if no
        /// font change was made.
        /// </summary>
        private void OnFontStyleButtonClick(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            this.SetFontStyle((FontStyle)(button.Tag), button.Checked);
            this.UpdateToolBar();
        }

        /// <summary>
        /// Clicking the already-checked button unchecks it and leaves the alignment unchanged; its
        /// check comes back at the next UpdateToolBar.
        /// </summary>
        private void OnAlignmentButtonClick(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            if (button.Checked)
            {
                this.richTextBox.SelectionAlignment = (HorizontalAlignment)button.Tag;
                this.UpdateToolBar();
            }
        }

        /// <summary>
        /// Checked has already been toggled by CheckOnClick and becomes the bullet state of the
        /// selection.
        /// </summary>
        private void BulletedListToolStripButton_Click(object sender, EventArgs e)
        {
            this.richTextBox.SelectionBullet = this.bulletedListToolStripButton.Checked;
        }

        private void UnindentToolStripButton_Click(object sender, EventArgs e)
        {
            this.Indent(-10);
        }

        private void IndentToolStripButton_Click(object sender, EventArgs e)
        {
            this.Indent(10);
        }

        /// <summary>
        /// Reads the URI from the current selection again instead of trusting the enabled state.
        /// Process.Start hands AbsoluteUri to the shell, errors are shown relative to the parent
        /// form, and finally always resets the wait cursor.
        /// </summary>
        private void OpenLinkToolStripButton_Click(object sender, EventArgs e)
        {
            Uri url = this.GetUriFromSelection();
            if (url == null)
            {
                return;
            }
            try
            {
                this.UseWaitCursor = true;
                Process.Start(url.AbsoluteUri);
            }
            catch(Exception exc)
            {
                ExceptionHandler.Show(this.FindForm(), exc);
            }
            finally
            {
                this.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Returns a URI only if all checks pass: 3 to 1024 selected characters, no CR, LF or tab,
        /// letters only before the first colon, an absolute URI after trimming trailing whitespace,
        /// and a scheme that is registered. Example: "mailto:x@y" passes the prefix check; "1a:b"
        /// fails on the digit.
        /// </summary>
        private Uri GetUriFromSelection()
        {
            int length;
            string escaping;

            length = this.richTextBox.SelectionLength;
            if (length < 3 || length > 1024)
            {
                return null;
            }
            escaping = this.richTextBox.SelectedText;
            if (string.IsNullOrEmpty(escaping))
            {
                return null;
            }
            if (escaping.IndexOfAny(new[] { '\r', '\n', '\t' }) > -1)
            {
                return null;
            }
            int colonPos = escaping.IndexOf(':');
            // -1 means there is no colon and 0 means a leading colon; both leave no scheme.
            if (colonPos < 1)
            {
                return null;
            }
            for (int i = 0; i < colonPos; i++)
            {
                if (!Char.IsLetter(escaping, i))
                {
                    return null;
                }
            }
            // TrimEnd drops trailing whitespace taken into the selection, which would otherwise
            // become part of the URI.
            if (Uri.TryCreate(escaping.TrimEnd(), UriKind.Absolute, out Uri uri) &&
                IsRegistered(uri.Scheme))
            {
                return uri;
            }
            return null;
        }
        /// <summary>
        /// Cache of scheme to registered flag, held per instance and never cleared.
        /// </summary>
        private readonly Dictionary<string, bool> checkedProtos;

        /// <summary>
        /// Checks the cache first, so ProtocolHandler is asked at most once per scheme for each
        /// editor instance.
        /// </summary>
        private bool IsRegistered(string scheme)
        {
            bool isRegistered;

            if (this.checkedProtos.TryGetValue(scheme, out isRegistered))
            {
                return isRegistered;
            }
            isRegistered = ProtocolHandler.IsRegistered(scheme);
            this.checkedProtos[scheme] = isRegistered;
            return isRegistered;
        }

        private void RichTextBox_SelectionChanged(object sender, EventArgs e)
        {
            this.UpdateToolBar();
        }

        /// <summary>
        /// Runs after every edit so the undo/redo buttons and tooltips stay current, then passes
        /// the event on to this control's subscribers.
        /// </summary>
        private void RichTextBox_TextChanged(object sender, EventArgs e)
        {
            this.EnableUndoRedo();
            this.OnTextChanged(e);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (this.modified)
            {
                this.Modified = true;
            }
        }

        /// <summary>
        /// Disposes the components container when there is one; base.Dispose then handles the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tag values connect the style buttons to FontStyle and the alignment buttons to
        /// HorizontalAlignment. Undo, redo and open link start disabled until UpdateToolBar enables
        /// them. The tool strip is added last, so it docks first at its default top edge and the
        /// Fill panel takes the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.formatToolStrip = new ToolStripEx();
            this.undoToolStripButton = new ToolStripButton();
            this.redoToolStripButton = new ToolStripButton();
            this.saveToolStripSeparator = new ToolStripSeparator();
            this.cutToolStripButton = new ToolStripButton();
            this.copyToolStripButton = new ToolStripButton();
            this.pasteToolStripButton = new ToolStripButton();
            this.clipboardToolStripSeparator = new ToolStripSeparator();
            this.boldToolStripButton = new ToolStripButton();
            this.italicToolStripButton = new ToolStripButton();
            this.underlineToolStripButton = new ToolStripButton();
            this.fontToolStripSeparator = new ToolStripSeparator();
            this.leftAlignedToolStripButton = new ToolStripButton();
            this.centeredToolStripButton = new ToolStripButton();
            this.rightAlignedToolStripButton = new ToolStripButton();
            this.alignToolStripSeparator = new ToolStripSeparator();
            this.bulletedListToolStripButton = new ToolStripButton();
            this.unindentToolStripButton = new ToolStripButton();
            this.indentToolStripButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.openLinkToolStripButton = new ToolStripButton();
            this.richTextBox = new RichTextBox();
            this.visualStylePanel = new VisualStylePanel();
            this.formatToolStrip.SuspendLayout();
            this.visualStylePanel.SuspendLayout();
            this.SuspendLayout();
            this.formatToolStrip.CanOverflow = false;
            this.formatToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.formatToolStrip.Items.AddRange(new ToolStripItem[] { this.undoToolStripButton, this.redoToolStripButton, this.saveToolStripSeparator, this.cutToolStripButton, this.copyToolStripButton, this.pasteToolStripButton, this.clipboardToolStripSeparator, this.boldToolStripButton, this.italicToolStripButton, this.underlineToolStripButton, this.fontToolStripSeparator, this.leftAlignedToolStripButton, this.centeredToolStripButton, this.rightAlignedToolStripButton, this.alignToolStripSeparator, this.bulletedListToolStripButton, this.unindentToolStripButton, this.indentToolStripButton, this.toolStripSeparator1, this.openLinkToolStripButton });
            this.formatToolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.formatToolStrip.Location = new Point(0, 0);
            this.formatToolStrip.Name = "formatToolStrip";
            this.formatToolStrip.Padding = new Padding(0, 1, 0, 1);
            this.formatToolStrip.Size = new Size(545, 25);
            this.formatToolStrip.TabIndex = 2;
            this.formatToolStrip.TabStop = true;            
            this.undoToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.undoToolStripButton.Enabled = false;
            this.undoToolStripButton.Image = Vallalia.Common.Properties.Resources.Edit_UndoHS;
            this.undoToolStripButton.ImageTransparentColor = Color.Magenta;
            this.undoToolStripButton.Name = "undoToolStripButton";
            this.undoToolStripButton.Size = new Size(23, 20);
            this.undoToolStripButton.Text = "Rückgängig";
            this.undoToolStripButton.Click += new EventHandler(UndoToolStripButton_Click);            
            this.redoToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.redoToolStripButton.Enabled = false;
            this.redoToolStripButton.Image = Vallalia.Common.Properties.Resources.Edit_RedoHS;
            this.redoToolStripButton.ImageTransparentColor = Color.Magenta;
            this.redoToolStripButton.Name = "redoToolStripButton";
            this.redoToolStripButton.Size = new Size(23, 20);
            this.redoToolStripButton.Text = "Wiederherstellen";
            this.redoToolStripButton.Click += new EventHandler(RedoToolStripButton_Click);            
            this.saveToolStripSeparator.Name = "saveToolStripSeparator";
            this.saveToolStripSeparator.Size = new Size(6, 23);            
            this.cutToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.cutToolStripButton.Image = Vallalia.Common.Properties.Resources.cut;
            this.cutToolStripButton.ImageTransparentColor = Color.Magenta;
            this.cutToolStripButton.Name = "cutToolStripButton";
            this.cutToolStripButton.Size = new Size(23, 20);
            this.cutToolStripButton.Text = "Ausschneiden";
            this.cutToolStripButton.Click += new EventHandler(CutToolStripButton_Click);            
            this.copyToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.copyToolStripButton.Image = Vallalia.Common.Properties.Resources.copy;
            this.copyToolStripButton.ImageTransparentColor = Color.Magenta;
            this.copyToolStripButton.Name = "copyToolStripButton";
            this.copyToolStripButton.Size = new Size(23, 20);
            this.copyToolStripButton.Text = "Kopieren";
            this.copyToolStripButton.Click += new EventHandler(CopyToolStripButton_Click);
            this.pasteToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.pasteToolStripButton.Image = Vallalia.Common.Properties.Resources.Paste;
            this.pasteToolStripButton.ImageTransparentColor = Color.Magenta;
            this.pasteToolStripButton.Name = "pasteToolStripButton";
            this.pasteToolStripButton.Size = new Size(23, 20);
            this.pasteToolStripButton.Text = "Einfügen";
            this.pasteToolStripButton.Click += new EventHandler(PasteToolStripButton_Click);
            this.clipboardToolStripSeparator.Name = "clipboardToolStripSeparator";
            this.clipboardToolStripSeparator.Size = new Size(6, 23);            
            this.boldToolStripButton.CheckOnClick = true;
            this.boldToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.boldToolStripButton.Image = Vallalia.Common.Properties.Resources.Fett;
            this.boldToolStripButton.ImageTransparentColor = Color.Magenta;
            this.boldToolStripButton.Name = "boldToolStripButton";
            this.boldToolStripButton.Size = new Size(23, 20);
            this.boldToolStripButton.Tag = FontStyle.Bold;
            this.boldToolStripButton.Text = "&Fett";
            this.boldToolStripButton.Click += new EventHandler(OnFontStyleButtonClick);
            this.italicToolStripButton.CheckOnClick = true;
            this.italicToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.italicToolStripButton.Image = Vallalia.Common.Properties.Resources.Kursiv;
            this.italicToolStripButton.ImageTransparentColor = Color.Magenta;
            this.italicToolStripButton.Name = "italicToolStripButton";
            this.italicToolStripButton.Size = new Size(23, 20);
            this.italicToolStripButton.Tag = FontStyle.Italic;
            this.italicToolStripButton.Text = "&Kursiv";
            this.italicToolStripButton.Click += new EventHandler(OnFontStyleButtonClick);
            this.underlineToolStripButton.CheckOnClick = true;
            this.underlineToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.underlineToolStripButton.Image = Vallalia.Common.Properties.Resources.Underline;
            this.underlineToolStripButton.ImageTransparentColor = Color.Magenta;
            this.underlineToolStripButton.Name = "underlineToolStripButton";
            this.underlineToolStripButton.Size = new Size(23, 20);
            this.underlineToolStripButton.Tag = FontStyle.Underline;
            this.underlineToolStripButton.Text = "&Unterstrichen";
            this.underlineToolStripButton.Click += new EventHandler(OnFontStyleButtonClick);
            this.fontToolStripSeparator.Name = "fontToolStripSeparator";
            this.fontToolStripSeparator.Size = new Size(6, 23);
            this.leftAlignedToolStripButton.CheckOnClick = true;
            this.leftAlignedToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.leftAlignedToolStripButton.Image = Vallalia.Common.Properties.Resources.AlignTableCellMiddleLeftJustHS;
            this.leftAlignedToolStripButton.ImageTransparentColor = Color.Magenta;
            this.leftAlignedToolStripButton.Name = "leftAlignedToolStripButton";
            this.leftAlignedToolStripButton.Size = new Size(23, 20);
            this.leftAlignedToolStripButton.Tag = HorizontalAlignment.Left;
            this.leftAlignedToolStripButton.Text = "Linksbündig";
            this.leftAlignedToolStripButton.Click += new EventHandler(OnAlignmentButtonClick);
            this.centeredToolStripButton.CheckOnClick = true;
            this.centeredToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.centeredToolStripButton.Image = Vallalia.Common.Properties.Resources.AlignTableCellMiddleCenterHS;
            this.centeredToolStripButton.ImageTransparentColor = Color.Magenta;
            this.centeredToolStripButton.Name = "centeredToolStripButton";
            this.centeredToolStripButton.Size = new Size(23, 20);
            this.centeredToolStripButton.Tag = HorizontalAlignment.Center;
            this.centeredToolStripButton.Text = "Zentriert";
            this.centeredToolStripButton.Click += new EventHandler(OnAlignmentButtonClick);            
            this.rightAlignedToolStripButton.CheckOnClick = true;
            this.rightAlignedToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.rightAlignedToolStripButton.Image = Vallalia.Common.Properties.Resources.AlignTableCellMiddleRightHS;
            this.rightAlignedToolStripButton.ImageTransparentColor = Color.Magenta;
            this.rightAlignedToolStripButton.Name = "rightAlignedToolStripButton";
            this.rightAlignedToolStripButton.Size = new Size(23, 20);
            this.rightAlignedToolStripButton.Tag = HorizontalAlignment.Right;
            this.rightAlignedToolStripButton.Text = "Rechtsbündig";
            this.rightAlignedToolStripButton.Click += new EventHandler(OnAlignmentButtonClick);            
            this.alignToolStripSeparator.Name = "alignToolStripSeparator";
            this.alignToolStripSeparator.Size = new Size(6, 23);            
            this.bulletedListToolStripButton.CheckOnClick = true;
            this.bulletedListToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bulletedListToolStripButton.Image = Vallalia.Common.Properties.Resources.List_BulletsHS;
            this.bulletedListToolStripButton.ImageTransparentColor = Color.Magenta;
            this.bulletedListToolStripButton.Name = "bulletedListToolStripButton";
            this.bulletedListToolStripButton.Size = new Size(23, 20);
            this.bulletedListToolStripButton.Text = "Aufzählung";
            this.bulletedListToolStripButton.Click += new EventHandler(BulletedListToolStripButton_Click);            
            this.unindentToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.unindentToolStripButton.Image = Vallalia.Common.Properties.Resources.OutdentHS;
            this.unindentToolStripButton.ImageTransparentColor = Color.Magenta;
            this.unindentToolStripButton.Name = "unindentToolStripButton";
            this.unindentToolStripButton.Size = new Size(23, 20);
            this.unindentToolStripButton.Text = "Einzug verkleinern";
            this.unindentToolStripButton.Click += new EventHandler(UnindentToolStripButton_Click);
            this.indentToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.indentToolStripButton.Image = Vallalia.Common.Properties.Resources.IndentHS;
            this.indentToolStripButton.ImageTransparentColor = Color.Magenta;
            this.indentToolStripButton.Name = "indentToolStripButton";
            this.indentToolStripButton.Size = new Size(23, 20);
            this.indentToolStripButton.Text = "Einzug vergrößern";
            this.indentToolStripButton.Click += new EventHandler(IndentToolStripButton_Click);            
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 23);
            this.openLinkToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.openLinkToolStripButton.Enabled = false;
            this.openLinkToolStripButton.Image = Vallalia.Common.Properties.Resources.OpenLink;
            this.openLinkToolStripButton.ImageTransparentColor = Color.Magenta;
            this.openLinkToolStripButton.Name = "openLinkToolStripButton";
            this.openLinkToolStripButton.Size = new Size(23, 20);
            this.openLinkToolStripButton.Text = "Link öffnen";
            this.openLinkToolStripButton.Click += new EventHandler(this.OpenLinkToolStripButton_Click);
            this.richTextBox.BorderStyle = BorderStyle.None;
            this.richTextBox.Dock = DockStyle.Fill;
            this.richTextBox.Location = new Point(1, 1);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
            this.richTextBox.Size = new Size(543, 252);
            this.richTextBox.TabIndex = 3;
            this.richTextBox.Text = "";
            this.richTextBox.SelectionChanged += new EventHandler(this.RichTextBox_SelectionChanged);
            this.richTextBox.TextChanged += new EventHandler(this.RichTextBox_TextChanged);
            this.visualStylePanel.BorderStyle = BorderStyle.FixedSingle;
            this.visualStylePanel.Controls.Add(this.richTextBox);
            this.visualStylePanel.Dock = DockStyle.Fill;
            this.visualStylePanel.Location = new Point(0, 25);
            this.visualStylePanel.Name = "visualStylePanel";
            this.visualStylePanel.Size = new Size(545, 254);
            this.visualStylePanel.TabIndex = 4;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.visualStylePanel);
            this.Controls.Add(this.formatToolStrip);
            this.Name = "RichTextEditor";
            this.Size = new Size(545, 279);

            this.formatToolStrip.ResumeLayout(false);
            this.formatToolStrip.PerformLayout();
            this.visualStylePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ToolStripEx formatToolStrip;
        private ToolStripButton undoToolStripButton;
        private ToolStripButton redoToolStripButton;
        private ToolStripSeparator saveToolStripSeparator;
        private ToolStripButton cutToolStripButton;
        private ToolStripButton copyToolStripButton;
        private ToolStripButton pasteToolStripButton;
        private ToolStripSeparator clipboardToolStripSeparator;
        private ToolStripButton boldToolStripButton;
        private ToolStripButton italicToolStripButton;
        private ToolStripButton underlineToolStripButton;
        private ToolStripSeparator fontToolStripSeparator;
        private ToolStripButton leftAlignedToolStripButton;
        private ToolStripButton centeredToolStripButton;
        private ToolStripButton rightAlignedToolStripButton;
        private ToolStripSeparator alignToolStripSeparator;
        private ToolStripButton bulletedListToolStripButton;
        private ToolStripButton unindentToolStripButton;
        private ToolStripButton indentToolStripButton;
        /// <summary>
        /// The inner editor that every public member and button handler works on.
        /// </summary>
        private RichTextBox richTextBox;
        private VisualStylePanel visualStylePanel;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton openLinkToolStripButton;
        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private IContainer components;
    }
}
