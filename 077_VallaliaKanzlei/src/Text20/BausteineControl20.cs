/*
 * A WinForms user control that lists text building blocks by group in a tree and, below it, shows
 * a property grid for the block behind the field that is active in an attached text control.
 * Blocks are gathered per group in a dictionary by Init or AddBausteine, and every change rebuilds
 * the tree. Entering or leaving a field in the text control reads the field text as a short code,
 * resolves it to an editable object and shows it; edits in the grid are written back to the field
 * as a string. Double-clicking a leaf inserts its code, and dragging a leaf starts drag-and-drop
 * with the block and its code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Beratung;
using Vallalia.Beratung.Editable;
using Vallalia.Kanzlei.Text;

namespace Vallalia.Kanzlei.Text20
{
    [Description("Steuerelement zum auswählen und bearbeiten von Textbausteinen.")]
    public class BausteineControl20 : UserControl
    {
        /// <summary>
        /// Location of a press on a child node; Point.Empty means no drag is armed, so a press
        /// exactly at (0,0) also counts as none.
        /// </summary>
        private Point mouseDownPoint;
        /// <summary>
        /// Maps each group to its blocks; AddBausteine keeps each block at most once per group
        /// list.
        /// </summary>
        private Dictionary<BausteinGruppen, List<BausteinKuerzelBase>> bausteine;
        /// <summary>
        /// Drive passed to Init; when null or empty, lookups fall back to the configured central
        /// drive.
        /// </summary>
        private string wmdrive;
        private VallaliaTextControl20 textControl;
        private IContainer components;
        private SplitContainer splitContainer;
        private TreeView trwBausteine;
        private PropertyGrid propertyGrid;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public BausteineControl20()
        {
            InitializeComponent();
            bausteine = new Dictionary<BausteinGruppen, List<BausteinKuerzelBase>>();
        }

        /// <summary>
        /// Property Was angezeigt werden soll (Bausteinliste und/oder PropertyGrid)
        /// </summary>
        [Description("Was angezeigt werden soll (Bausteinliste und/oder PropertyGrid)")]
        [DefaultValue(ViewableBausteinSettings.Both)]
        public ViewableBausteinSettings ViewableBausteinSettings
        {
            get
            {
                // The tree panel is checked first, so a collapsed Panel1 reports PropertyGrid.
                if (splitContainer.Panel1Collapsed)
                    return ViewableBausteinSettings.PropertyGrid;
                else if (splitContainer.Panel2Collapsed)
                    return ViewableBausteinSettings.BausteinList;
                else
                    return ViewableBausteinSettings.Both;
            }
            set
            {
                // BausteinList only collapses Panel2 and PropertyGrid only collapses Panel1; a
                // value outside the three cases changes nothing.
                switch (value)
                {
                    case ViewableBausteinSettings.Both:
                        splitContainer.Panel1Collapsed = false;
                        splitContainer.Panel2Collapsed = false;
                        break;
                    case ViewableBausteinSettings.BausteinList:
                        splitContainer.Panel2Collapsed = true;
                        break;
                    case ViewableBausteinSettings.PropertyGrid:
                        splitContainer.Panel1Collapsed = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Property VallaliaTextControl welches benutzt werden soll, um die Bausteine anzuzeigen
        /// </summary>
        [Description("VallaliaTextControl (v20) welches für die Bearbeitung der Bausteine hergenommen werden soll (AllowDrop von VallaliaTextControl muss auf true gesetzt werden)")]
        [DefaultValue(null)]
        public VallaliaTextControl20 VallaliaTextControl20
        {
            get
            {
                return textControl;
            }
            set
            {
                // Handlers are removed from the old control first, so it stops refreshing this
                // grid; reassigning the same instance removes and re-adds, leaving one
                // subscription.
                if (textControl != null)
                {
                    textControl.TextFieldEntered -= new EventHandler(vallaliaTextControl_TextFieldEntered);
                    textControl.TextFieldLeft -= new EventHandler(vallaliaTextControl_TextFieldLeft);
                }
                textControl = value;
                if (textControl != null)
                {
                    textControl.TextFieldEntered += new EventHandler(vallaliaTextControl_TextFieldEntered);
                    textControl.TextFieldLeft += new EventHandler(vallaliaTextControl_TextFieldLeft);
                }
            }
        }

        /// <summary>
        /// Control initialisieren, übergibt eine Bausteinliste und das dazugehörende Windowsmenüe laufwerk
        /// </summary>
        /// <param name="wmdrive">Windowsmenü Laufwerk</param>
        public void Init(string wmdrive, IEnumerable<BausteinKuerzelBase> col)
        {
            // The blocks are added to any already held, not replacing them.
            this.wmdrive = wmdrive;
            AddBausteine(col);
        }

        /// <summary>
        /// Bausteine hinzufügen
        /// </summary>
        /// <param name="col">Bausteine als IEnumerable</param>
        public void AddBausteine(IEnumerable<BausteinKuerzelBase> col)
        {
            foreach (BausteinKuerzelBase bib in col)
            {
                // Groups are created on first use; Contains relies on the block type's equality.
                if (!bausteine.ContainsKey(bib.Gruppe))
                    bausteine.Add(bib.Gruppe, new List<BausteinKuerzelBase>());
                if (!bausteine[bib.Gruppe].Contains(bib))
                    bausteine[bib.Gruppe].Add(bib);
            }
            // The whole tree is rebuilt on every call.
            ShowBausteine();
        }

        /// <summary>
        /// Clear das Control
        /// </summary>
        /// <param name="clearDisplay">Gibt an, ob das das Anzeigeelement auch zurückgesetzt werden soll</param>
        public void ClearBaustein(bool clearDisplay)
        {
            // With clearDisplay false the tree keeps its old nodes until the next AddBausteine.
            bausteine.Clear();
            if (clearDisplay)
                ShowBausteine();
        }

        /// <summary>
        /// Shows the editable object for the short code typed in the text control's current field,
        /// or clears the grid when there is no field, no text or no matching block.
        /// </summary>
        private void SetPropertyGrid()
        {
            string kuerzelNr = string.Empty;
            if (textControl != null)
            {
                // The field's text is taken verbatim as the short code.
                var txBox = textControl.TextFields.GetItem();
                if (txBox != null)
                    kuerzelNr = txBox.Text;
            }

            if (string.IsNullOrEmpty(kuerzelNr))
            {
                propertyGrid.SelectedObject = null;
                return;
            }

            Bausteintext tmp;
            object propObj = null;
            // The lookup runs against a collection built from all groups held here.
            if (Baustein.TryGetBaustein(kuerzelNr, GetBausteinCollection(), TextTyp.Textbaustein, out tmp))
            {
                object obj = tmp.Objekt;

                // Subscribers may put their own editable object into the event args; only when
                // none is set is the default object built from the block and the drive.
                var eva = new BeforeBausteinEditableBaseShowedEventArgs(tmp);
                OnBeforBausteinEditableShowed(eva);
                if (eva.EditableBaustein != null)
                    propObj = eva.EditableBaustein;
                else
                    propObj = BausteinEditableBase.GetEditableBaustein(tmp, this.wmdrive);

                propertyGrid.SelectedObject = propObj;
                // The grid is disabled only when both flags are true, the same condition that
                // blocks insertion on double-click.
                propertyGrid.Enabled = !textControl.DocumentTargetAreaCheckChanged || !textControl.BlockedArea;
            }
            else
                propertyGrid.SelectedObject = null;
        }

        private BausteinKuerzelCollection GetBausteinCollection()
        {
            // A fresh collection is built on every lookup from all current groups.
            BausteinKuerzelCollection col = new BausteinKuerzelCollection(string.IsNullOrEmpty(this.wmdrive) ? Config.Winmenue.ZentralesLaufwerk : this.wmdrive, true);
            foreach (List<BausteinKuerzelBase> lst in bausteine.Values)
                col.AddRange(lst);
            return col;
        }

        private void ShowBausteine()
        {
            // Group nodes carry no Tag; only child nodes hold a block in Tag, which the mouse
            // handlers test for.
            trwBausteine.Nodes.Clear();
            foreach (BausteinGruppen gr in bausteine.Keys)
            {
                TreeNode node = new TreeNode();
                node.Text = gr.Bezeichnung;
                trwBausteine.Nodes.Add(node);

                foreach (BausteinKuerzelBase bib in bausteine[gr])
                {
                    TreeNode subNode = new TreeNode();
                    subNode.Text = bib.Beschreibung;
                    subNode.Tag = bib;
                    if (!string.IsNullOrWhiteSpace(bib.Typ.ToolTip))
                        subNode.ToolTipText = bib.Typ.ToolTip;
                    node.Nodes.Add(subNode);
                }
            }
        }

        #region Events

        /// <summary>
        /// BeforBausteinEditableShowed --> wenn jemand von dieser Klasse ableitet und die DisplayKlasse nicht selbst bestimmen will
        /// </summary>
        public event EventHandler<BeforeBausteinEditableBaseShowedEventArgs> BeforBausteinEditableShowed;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Raises BeforBausteinEditableShowed; derived classes can override to supply the editable
        /// object themselves.
        /// </summary>
        protected virtual void OnBeforBausteinEditableShowed(BeforeBausteinEditableBaseShowedEventArgs eva)
        {
            if (BeforBausteinEditableShowed != null)
                BeforBausteinEditableShowed(this, eva);
        }

        #endregion

        /// <summary>
        /// Wird der Text im Propertygrid verändert
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The grid object's GetBausteinString result replaces the field text, whether the
            // object came from the event or from the default factory.
            if (textControl != null)
            {
                var txBox = textControl.TextFields.GetItem();
                if (propertyGrid.SelectedObject != null && txBox != null)
                    txBox.Text = (propertyGrid.SelectedObject as BausteinEditableBase).GetBausteinString();
            }
        }

        /// <summary>
        /// Leaving a field refreshes the grid too, so it follows whatever field GetItem returns
        /// afterwards.
        /// </summary>
        private void vallaliaTextControl_TextFieldLeft(object sender, EventArgs e)
        {
            SetPropertyGrid();
        }

        private void vallaliaTextControl_TextFieldEntered(object sender, EventArgs e)
        {
            SetPropertyGrid();
        }

        private void trwBausteine_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (textControl != null)
            {
                // Insertion is refused only when both the target-area check flag and the blocked
                // flag are set.
                if (textControl.DocumentTargetAreaCheckChanged && textControl.BlockedArea)
                {
                    MessageBox.Show(this, "Sie befinden sich gerade in einem gesperrten Bausteinbereich, Baustein kann nicht eingefügt werden.", "Gesperrter Bereich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Group nodes are skipped because their Tag is not a block.
                TreeViewHitTestInfo hitTest = trwBausteine.HitTest(e.X, e.Y);
                if (hitTest.Node != null && hitTest.Node.Tag is BausteinKuerzelBase)
                    textControl.InsertKuerzel(((BausteinKuerzelBase)hitTest.Node.Tag).KuerzelNr);
            }
        }

        private void trwBausteine_MouseDown(object sender, MouseEventArgs e)
        {
            // Reset first, so a press on empty space or a group node never arms a drag.
            mouseDownPoint = Point.Empty;
            TreeViewHitTestInfo hitTest = trwBausteine.HitTest(e.Location);
            if (hitTest.Node != null && hitTest.Node.Parent != null)
                mouseDownPoint = e.Location;
        }

        private void trwBausteine_MouseMove(object sender, MouseEventArgs e)
        {
            // The drag starts once the pointer leaves a DragSize rectangle centred on the press;
            // with a 4x4 size and a press at (50,20) the rectangle spans x 48 to 51, so moving to
            // (52,20) starts it.
            if (Control.MouseButtons == MouseButtons.Left && mouseDownPoint != Point.Empty)
            {
                Size dragSize = SystemInformation.DragSize;
                Rectangle rectangle;
                rectangle = new Rectangle();
                rectangle = new Rectangle(new Point(mouseDownPoint.X - (dragSize.Width / 2),
                    mouseDownPoint.Y - (dragSize.Height / 2)), dragSize);
                if (!rectangle.Contains(e.Location))
                {
                    TreeNode node = trwBausteine.HitTest(mouseDownPoint).Node;
                    if (node != null && node.Tag is BausteinKuerzelBase)
                    {
                        var baustein = (node.Tag as BausteinKuerzelBase);
                        DataObject b = new DataObject();
                        // The data carries two formats: the DragDropItem under its type name and
                        // the short code under the string key "DdBausteinkuerzel".
                        b.SetData(new DragDropItem(baustein));
                        b.SetData("DdBausteinkuerzel", baustein.KuerzelNr);
                        // DoDragDrop returns only when the drag operation ends.
                        DoDragDrop(b, DragDropEffects.Move);
                    }
                }
            }
        }

        private void trwBausteine_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing here keeps later mouse moves from starting a drag without a new press.
            mouseDownPoint = Point.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a horizontal split with the tree on top and the grid below, and wires
        /// the tree's mouse events and the grid's PropertyValueChanged to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer = new SplitContainer();
            this.trwBausteine = new TreeView();
            this.propertyGrid = new PropertyGrid();
            ((ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.trwBausteine);
            this.splitContainer.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainer.Size = new Size(218, 301);
            this.splitContainer.SplitterDistance = 181;
            this.splitContainer.TabIndex = 15;
            // 
            // trwBausteine
            // 
            this.trwBausteine.Dock = DockStyle.Fill;
            this.trwBausteine.FullRowSelect = true;
            this.trwBausteine.Location = new Point(0, 0);
            this.trwBausteine.Name = "trwBausteine";
            this.trwBausteine.ShowNodeToolTips = true;
            this.trwBausteine.Size = new Size(218, 181);
            this.trwBausteine.TabIndex = 12;
            this.trwBausteine.MouseDoubleClick += new MouseEventHandler(this.trwBausteine_MouseDoubleClick);
            this.trwBausteine.MouseDown += new MouseEventHandler(this.trwBausteine_MouseDown);
            this.trwBausteine.MouseMove += new MouseEventHandler(this.trwBausteine_MouseMove);
            this.trwBausteine.MouseUp += new MouseEventHandler(this.trwBausteine_MouseUp);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.Location = new Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new Size(218, 116);
            this.propertyGrid.TabIndex = 12;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // BausteineControl20
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.MinimumSize = new Size(100, 200);
            this.Name = "BausteineControl20";
            this.Size = new Size(218, 301);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
