namespace Vallalia.Kanzlei.Text.Tx20
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// The editor's main menu that MainMenu20 loads by name (RuntimeLoader.GetTypeMainMenu) and whose strip a window
    /// merges into its own menu. The editing commands act on the text control handed in; which commands the menu
    /// holds is a guess (the editor's own edit commands of ITxTextControl).
    /// </summary>
    [Description("Das MainMenu für das TextControl")]
    [DesignerCategory("code")]
    [ToolboxItem(false)]
    internal class InternalMainMenu : Control, ITxMainMenu
    {
        private readonly MenuStrip menuStrip;
        private readonly ToolStripMenuItem undoItem, redoItem, cutItem, copyItem, pasteItem;

        public InternalMainMenu()
        {
            this.menuStrip = new MenuStrip { Dock = DockStyle.Fill };
            ToolStripMenuItem editItem = new ToolStripMenuItem("&Bearbeiten");
            this.undoItem = new ToolStripMenuItem("&Rückgängig", null, (s, e) => this.TextControl?.Undo(), Keys.Control | Keys.Z);
            this.redoItem = new ToolStripMenuItem("&Wiederholen", null, (s, e) => this.TextControl?.Redo(), Keys.Control | Keys.Y);
            this.cutItem = new ToolStripMenuItem("&Ausschneiden", null, (s, e) => this.TextControl?.Cut(), Keys.Control | Keys.X);
            this.copyItem = new ToolStripMenuItem("&Kopieren", null, (s, e) => this.TextControl?.Copy(), Keys.Control | Keys.C);
            this.pasteItem = new ToolStripMenuItem("&Einfügen", null, (s, e) => this.TextControl?.Paste(), Keys.Control | Keys.V);
            editItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.undoItem, this.redoItem, new ToolStripSeparator(), this.cutItem, this.copyItem, this.pasteItem, new ToolStripSeparator(),
                new ToolStripMenuItem("&Suchen...", null, (s, e) => this.TextControl?.Find(), Keys.Control | Keys.F),
                new ToolStripMenuItem("Erse&tzen...", null, (s, e) => this.TextControl?.Replace(), Keys.Control | Keys.H) });
            // The items follow the editor's state each time the menu opens.
            editItem.DropDownOpening += (s, e) =>
            {
                ITxTextControl tc = this.TextControl;
                this.undoItem.Enabled = tc != null && tc.CanUndo;
                this.redoItem.Enabled = tc != null && tc.CanRedo;
                this.cutItem.Enabled = this.copyItem.Enabled = tc != null && tc.CanCopy;
                this.pasteItem.Enabled = tc != null && tc.CanPaste;
            };
            this.menuStrip.Items.Add(editItem);
            this.Controls.Add(this.menuStrip);
        }

        public ITxTextControl TextControl { get; set; }

        public MenuStrip MenuStrip
        {
            get { return this.menuStrip; }
        }

        bool ITxMainMenu.IsDisposed => base.IsDisposed;
    }
}
