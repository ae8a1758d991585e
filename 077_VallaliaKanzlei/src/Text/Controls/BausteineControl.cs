/*
 * Shows text blocks grouped in a tree and lets the user put them into a VallaliaTextControl by
 * double-click or drag, and edit the block at the input position in a property grid. Blocks arrive
 * through Init or AddBausteine, are kept per group in a dictionary, and every addition rebuilds
 * the whole tree. Once a text control is assigned, its field enter and leave events refresh the
 * grid: the current field's text is looked up among the held blocks, a subscriber of the
 * before-shown event may supply the editable object, and grid edits are written back into that
 * field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Beratung;
using Vallalia.Beratung.Editable;
using Vallalia.Common;
using Vallalia.Config;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Controls
{
    [Description("Steuerelement zum auswählen und bearbeiten von Textbausteinen.")]
    public partial class BausteineControl : UserControl
    {
        /// <summary>
        /// Raised before the grid shows a block; a handler that sets EditableBaustein replaces the
        /// object BausteinEditableBase.GetEditableBaustein would otherwise build.
        /// </summary>
        public event EventHandler<BeforeBausteinEditableBaseShowedEventArgs> BeforBausteinEditableShowed;
        /// <summary>
        /// Data format name under which a drag carries the block's KuerzelNr, next to the
        /// DragDropItem.
        /// </summary>
        const string key = "DdBausteinkuerzel";
        /// <summary>
        /// Point.Empty means no drag is armed; MouseDown sets it only when the press lands on a
        /// child node.
        /// </summary>
        private Point mouseDownPoint;
        /// <summary>
        /// Blocks per group; each list holds an item once, as judged by List.Contains.
        /// </summary>
        Dictionary<BausteinGruppen, List<BausteinKuerzelBase>> bausteine;
        /// <summary>
        /// Drive handed to GetEditableBaustein; GetBausteinCollection falls back to
        /// Winmenue.ZentralesLaufwerk when it is null or empty.
        /// </summary>
        string wmdrive;
        private VallaliaTextControl textControl;

        public BausteineControl()
        {
            InitializeComponent();
            bausteine = new Dictionary<BausteinGruppen, List<BausteinKuerzelBase>>();
        }

        /// <summary>
        /// Gibt an, welche Ansicht angezeigt werden soll.
        /// </summary>
        [Description("Was angezeigt werden soll (Bausteinliste und/oder PropertyGrid)"), DefaultValue(ViewableBausteinSettings.Both)]
        public ViewableBausteinSettings ViewableBausteinSettings
        {
            get
            {
                // Both is reported only when neither panel is collapsed.
                if (splitContainer.Panel1Collapsed)
                    return ViewableBausteinSettings.PropertyGrid;
                if (splitContainer.Panel2Collapsed)
                    return ViewableBausteinSettings.BausteinList;
                return ViewableBausteinSettings.Both;
            }
            set
            {
                // The single-view cases collapse one panel and leave the other flag untouched;
                // unknown values change nothing.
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
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gibt oder Setzt das Korrespondenz/Kanzlei-VallaliaTextControl
        /// </summary>
        /// <remarks>
        /// AllowDrop von VallaliaTextControl muss auf true gesetzt werden
        /// </remarks>
        [Description("VallaliaTextControl welches für die Bearbeitung der Bausteine hergenommen werden soll (AllowDrop von VallaliaTextControl muss auf true gesetzt werden)"), DefaultValue((string) null)]
        public VallaliaTextControl VallaliaTextControl
        {
            get { return textControl; }
            set
            {
                // Handlers are detached from the old control before switching, so only the current
                // control drives the grid and reassigning the same control does not subscribe
                // twice.
                if (textControl != null)
                {
                    textControl.TextFieldEntered -= new TextFieldEventHandler(textControl_TextFieldEntered);
                    textControl.TextFieldLeft -= new TextFieldEventHandler(textControl_TextFieldLeft);
                }
                textControl = value;
                if (textControl != null)
                {
                    textControl.TextFieldEntered += new TextFieldEventHandler(textControl_TextFieldEntered);
                    textControl.TextFieldLeft += new TextFieldEventHandler(textControl_TextFieldLeft);
                }
            }
        }

        public void Init(string wmdrive, IEnumerable<BausteinKuerzelBase> col)
        {
            // The drive is stored before the blocks are added, so later grid refreshes use it.
            this.wmdrive = wmdrive;
            this.AddBausteine(col);
        }

        public void AddBausteine(IEnumerable<BausteinKuerzelBase> col)
        {
            // Groups are created on demand and items already in their group's list are skipped, so
            // calling this twice with the same items adds nothing.
            foreach (var item in col)
            {
                if (!bausteine.ContainsKey(item.Gruppe))
                    bausteine.Add(item.Gruppe, new List<BausteinKuerzelBase>());
                if (!bausteine[item.Gruppe].Contains(item))
                    bausteine[item.Gruppe].Add(item);
            }
            // Runs even for an empty sequence, rebuilding the tree from what is held.
            ShowBausteine();
        }

        public void ClearBaustein(bool clearDisplay)
        {
            // The property grid is left as it is; with clearDisplay false the tree keeps showing
            // the old nodes until the next rebuild.
            bausteine.Clear();
            if (clearDisplay)
                this.ShowBausteine();
        }

        /// <summary>
        /// Runs on every field enter and leave. An empty text at the input position clears the
        /// grid, and so does a text that matches no block.
        /// </summary>
        private void SetPropertyGrid()
        {
            // Text of the text field at the input position, or empty when there is no control or
            // no field.
            string field = string.Empty;
            if (textControl != null)
            {
                TXTextControl.TextField tf = textControl.TextFields.GetItem();
                if (tf != null)
                    field = tf.Text;
            }
            
            if (string.IsNullOrEmpty(field))
            {
                this.propertyGrid.SelectedObject = null;
                return;
            }

            Bausteintext bt;
            object editable = null;
            // Looks the field text up in a fresh collection built from every held group, with
            // TextTyp.Normal.
            if (!Baustein.TryGetBaustein(field, GetBausteinCollection(), TextTyp.Normal, out bt))
            {
                this.propertyGrid.SelectedObject = null;
                return;
            }
            object data = bt.Objekt;
            BeforeBausteinEditableBaseShowedEventArgs eva = new BeforeBausteinEditableBaseShowedEventArgs(bt);
            this.OnBeforBausteinEditableShowed(eva);
            // A handler's object wins; only without one is the default editable built from the
            // block and drive.
            if (eva.EditableBaustein != null)
                editable = eva.EditableBaustein;
            else
                editable = BausteinEditableBase.GetEditableBaustein(bt, wmdrive);
            this.propertyGrid.SelectedObject = editable;
            // The grid is disabled only when the area check is on and the input position lies in a
            // blocked area.
            this.propertyGrid.Enabled = !this.textControl.DocumentTargetAreaCheckChanged || !this.textControl.BlockedArea;
        }

        private BausteinKuerzelCollection GetBausteinCollection()
        {
            // Example: with wmdrive empty the collection uses Winmenue.ZentralesLaufwerk; with
            // three groups of 2, 1 and 4 blocks it holds 7 blocks.
            BausteinKuerzelCollection col = new BausteinKuerzelCollection(string.IsNullOrEmpty(wmdrive) ? Winmenue.ZentralesLaufwerk : wmdrive, true);
            foreach (List<BausteinKuerzelBase> dcol in bausteine.Values)
            {
                col.AddRange(dcol);
            }
            return col;
        }

        private void ShowBausteine()
        {
            // Full rebuild, so expansion and selection of existing nodes are lost.
            trwBausteine.Nodes.Clear();
            foreach (BausteinGruppen gruppe in bausteine.Keys)
            {
                // Group nodes carry no Tag, which is how double-click and drag tell them apart
                // from block nodes.
                TreeNode group = new TreeNode();
                group.Text = gruppe.Bezeichnung;
                trwBausteine.Nodes.Add(group);
                foreach (var item in bausteine[gruppe])
                {
                    TreeNode node = new TreeNode();
                    node.Text = item.Beschreibung;
                    node.Tag = item;
                    // Blank tooltips are not set; the designer turns ShowNodeToolTips on.
                    if (!string.IsNullOrWhiteSpace(item.Typ.ToolTip))
                        node.ToolTipText = item.Typ.ToolTip;
                    group.Nodes.Add(node);
                }
            }
        }

        protected virtual void OnBeforBausteinEditableShowed(BeforeBausteinEditableBaseShowedEventArgs eva)
        {
            if (BeforBausteinEditableShowed != null)
                this.BeforBausteinEditableShowed(this, eva);
        }

        void propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (textControl != null)
            {
                TXTextControl.TextField tf = textControl.TextFields.GetItem();
                if (propertyGrid.SelectedObject != null && tf != null)
                {
                    // The field receives the editable's block string, so the document holds the
                    // edited value.
                    tf.Text = (propertyGrid.SelectedObject as BausteinEditableBase).GetBausteinString();
                }
            }
        }

        private void textControl_TextFieldLeft(object sender, TextFieldEventArgs e)
        {
            // Leaving a field also refreshes, which clears or replaces the grid for the new input
            // position.
            SetPropertyGrid();
        }

        private void textControl_TextFieldEntered(object sender, TextFieldEventArgs e)
        {
            SetPropertyGrid();
        }

        #region Drag&Drop

        private void trwBausteine_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(textControl != null)
            {
                // Insertion is refused with a message while the input position is in a blocked
                // area under the area check.
                if(textControl.DocumentTargetAreaCheckChanged && textControl.BlockedArea)
                {
                    MessageBox.Show(this, "Sie befinden sich gerade in einem gesperrten Bausteinbereich, Baustein kann nicht eingefügt werden.", "Gesperrter Bereich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                TreeViewHitTestInfo info = trwBausteine.HitTest(e.X, e.Y);
                // The hit test picks the node under the cursor; group nodes and empty space insert
                // nothing.
                if (info.Node != null && info.Node.Tag is BausteinKuerzelBase)
                {
                    textControl.InsertKuerzel(((BausteinKuerzelBase)info.Node.Tag).KuerzelNr);
				}
			}
		}

        private void trwBausteine_MouseDown(object sender, MouseEventArgs e)
        {
            // Reset first so a press on a group node or empty space leaves no drag armed.
            mouseDownPoint = Point.Empty;
            TreeViewHitTestInfo info = trwBausteine.HitTest(e.Location);
            if (info.Node != null && info.Node.Parent != null)
			{
                mouseDownPoint = e.Location;
			}
		}


        private void trwBausteine_MouseMove(object sender, MouseEventArgs e)
        {
            // Example: with a 4x4 drag size and a press at (50,20) the rectangle spans x 48 to 51
            // and y 18 to 21; moving to (52,20) leaves it and starts the drag.
            if (Control.MouseButtons == MouseButtons.Left && mouseDownPoint != Point.Empty)
            {
                Size dragSize = SystemInformation.DragSize;
                Rectangle dragRectangle = new Rectangle();
                dragRectangle = new Rectangle(new Point(mouseDownPoint.X - (dragSize.Width / 2), mouseDownPoint.Y - (dragSize.Height / 2)), dragSize);
                if (!dragRectangle.Contains(e.Location))
                {
                    // Hit-tests the press point, not the current cursor, so the dragged block is
                    // the one first pressed.
                    TreeNode node = trwBausteine.HitTest(mouseDownPoint).Node;
                    if (node != null && node.Tag is BausteinKuerzelBase)
                    {
                        BausteinKuerzelBase bkb = node.Tag as BausteinKuerzelBase;
                        DataObject dragdropObject = new DataObject();
                        dragdropObject.SetData(new DragDropItem(bkb));
                        dragdropObject.SetData(key, bkb.KuerzelNr);
                        // DoDragDrop runs until the drop ends; the target reads either the
                        // DragDropItem or the KuerzelNr format.
                        DoDragDrop(dragdropObject, DragDropEffects.Move);
                    }
                }
            }
        }

        private void trwBausteine_MouseUp(object sender, MouseEventArgs e)
        {
            // Disarms the drag so later moves with the button down do not start one.
            mouseDownPoint = Point.Empty;
        }

        #endregion
    }
}
