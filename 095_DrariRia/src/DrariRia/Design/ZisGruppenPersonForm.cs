/*
 * Shows the direct child groups of one group that the current user may read as checkbox rows, and
 * records for one person which of them are hidden. The caller's dictionary, keyed by group Id, is
 * both input and result. DrawGroups reads it when the form is shown to set each checkbox. Every
 * later checkbox change goes through CheckHideGroup, which edits that same dictionary in place;
 * this covers a single edit and both toolbar buttons. A checked row is passed on as show = true,
 * and the OK button only closes the dialog, so the caller reads the dictionary afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using Vallalia.Security;

namespace DrariRia.Design
{
    public sealed class ZisGruppenPersonForm : Form
    {
        private readonly string _laufwerk;
        private readonly long _personId;
        private readonly KundeninfoGruppe _group;
        /// <summary>
        /// Held by reference, not copied, so entries added, removed or changed here are what the
        /// caller sees after the dialog closes.
        /// </summary>
        private readonly Dictionary<long, KundeninfoGruppePersAus> _hideGroupsPerson;
        private readonly int _colSel, _colBezeichnung;

        private IContainer components;
        private ProfessionalFlexGrid groupGrid;
        private Button okButton;
        private Panel panel1;
        private ToolStrip toolStrip1;
        private ToolStripButton selectAllToolStripButton;
        private ToolStripButton selectNoneToolStripButton;

        public ZisGruppenPersonForm(string laufwerk, long personId, KundeninfoGruppe group, Dictionary<long, KundeninfoGruppePersAus> hideGroupsPerson)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            if (personId <= 0L)
            {
                throw new ArgumentException("personId");
            }

            _laufwerk = laufwerk;
            _personId = personId;
            _group = group ?? throw new ArgumentNullException("group");
            _hideGroupsPerson = hideGroupsPerson;
            // Both names must exist in the grid's ColumnInfo, which InitializeComponent loads, so
            // this lookup has to come after that call.
            _colSel = groupGrid.Cols["Selected"].Index;
            _colBezeichnung = groupGrid.Cols["Bezeichnung"].Index;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            DrawGroups(_group);
        }

        /// <summary>
        /// Rebuilds the grid from scratch by cutting it back to the fixed rows. It adds one row for
        /// each direct child of the group, with no deeper levels, but only if the child's Id is
        /// non-zero and the user has ReadZis permission for it. Redraw is off during the loop so
        /// the grid repaints once at the end.
        /// </summary>
        private void DrawGroups(KundeninfoGruppe group)
        {
            groupGrid.Redraw = false;
            groupGrid.Rows.Count = groupGrid.Rows.Fixed;
            foreach (KundeninfoGruppe go in group.Childs)
            {
                if (go.Id != 0L && AuthContext.CheckPermission(_laufwerk, (Privilege)ZisGroupPrivilege.ReadZis, 0, go.Id))
                {
                    Row row = groupGrid.Rows.Add();
                    // A stored entry sets the checkbox from its Geloescht flag. With no entry, the
                    // group starts checked; for example, an entry with Geloescht false gives an
                    // unchecked box.
                    if (_hideGroupsPerson.TryGetValue(go.Id, out KundeninfoGruppePersAus hideGroupPerson))
                    {
                        row[_colSel] = hideGroupPerson.Geloescht;
                    }
                    else
                    {
                        row[_colSel] = true;
                    }
                    row[_colBezeichnung] = go.Bezeichnung;
                    // The group is kept on the row so the edit and toolbar handlers can find it
                    // again.
                    row.UserData = go;
                }
            }
            groupGrid.Redraw = true;
        }

        private void groupGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            // Only edits of the checkbox column in a real row are passed on, and the checkbox
            // state after the edit becomes the show value.
            if (e.Row > -1 && e.Col == _colSel)
            {
                KundeninfoGruppe group = groupGrid.Rows[e.Row].UserData as KundeninfoGruppe;
                CheckHideGroup(group, groupGrid.GetCellCheck(e.Row, e.Col) == CheckEnum.Checked, e.Row, e.Col);
            }
        }

        private void selectAllToolStripButton_Click(object sender, EventArgs e)
        {
            foreach (Row row in groupGrid.Rows)
            {
                // Row 0 is skipped; it is the fixed row left by the designer's Rows.Count of 1.
                if (row.Index > 0)
                {
                    groupGrid.SetCellCheck(row.Index, _colSel, CheckEnum.Checked);
                    KundeninfoGruppe group = row.UserData as KundeninfoGruppe;
                    CheckHideGroup(group, true, row.Index, _colSel);
                }
            }
        }

        private void selectNoneToolStripButton_Click(object sender, EventArgs e)
        {
            foreach (Row row in groupGrid.Rows)
            {
                if (row.Index > 0)
                {
                    groupGrid.SetCellCheck(row.Index, _colSel, CheckEnum.Unchecked);
                    KundeninfoGruppe group = row.UserData as KundeninfoGruppe;
                    CheckHideGroup(group, false, row.Index, _colSel);
                }
            }
        }

        /// <summary>
        /// Keeps the dictionary in step with one checkbox, and does nothing if the row has no
        /// group. An existing entry gets Geloescht = show and is removed instead if it is shown
        /// again with Id 0. With no entry, unchecking adds a new one for this person and group, and
        /// checking adds nothing. Example: unchecking group 7 adds an entry whose Id is not set
        /// here; if that Id is 0, checking the box again removes the entry.
        /// </summary>
        private void CheckHideGroup(KundeninfoGruppe group, bool show, int row, int col)
        {
            if (group != null)
            {
                if (_hideGroupsPerson.TryGetValue(group.Id, out KundeninfoGruppePersAus hideGroupPerson))
                {
                    hideGroupPerson.Geloescht = show;
                    // Geloescht was just set to show, so this holds whenever show is true and the
                    // entry's Id is 0.
                    if (show && hideGroupPerson.Id == 0L && hideGroupPerson.Geloescht)
                    {
                        _hideGroupsPerson.Remove(group.Id);
                    }
                }
                else
                {
                    if (!show)
                    {
                        hideGroupPerson = new KundeninfoGruppePersAus
                        {
                            PersonId = _personId,
                            KundeninfoGruppe = group
                        };
                        _hideGroupsPerson.Add(group.Id, hideGroupPerson);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ZisGruppenPersonForm));
            this.groupGrid = new ProfessionalFlexGrid();
            this.okButton = new Button();
            this.panel1 = new Panel();
            this.toolStrip1 = new ToolStrip();
            this.selectAllToolStripButton = new ToolStripButton();
            this.selectNoneToolStripButton = new ToolStripButton();
            ((ISupportInitialize)this.groupGrid).BeginInit();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupGrid
            // 
            this.groupGrid.AllowDragging = AllowDraggingEnum.None;
            this.groupGrid.AutoGenerateColumns = false;
            this.groupGrid.AutoResize = false;
            this.groupGrid.ColumnInfo = resources.GetString("groupGrid.ColumnInfo");
            this.groupGrid.Dock = DockStyle.Fill;
            this.groupGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.groupGrid.ExtendLastCol = true;
            this.groupGrid.Location = new Point(0, 25);
            this.groupGrid.Name = "groupGrid";
            this.groupGrid.Rows.Count = 1;
            this.groupGrid.Rows.DefaultSize = 17;
            this.groupGrid.Size = new Size(268, 220);
            this.groupGrid.StyleInfo = resources.GetString("groupGrid.StyleInfo");
            this.groupGrid.TabIndex = 4;
            this.groupGrid.AfterEdit += new RowColEventHandler(this.groupGrid_AfterEdit);
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(205, 263);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Controls.Add(this.groupGrid);
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Location = new Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(268, 245);
            this.panel1.TabIndex = 6;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.selectAllToolStripButton, this.selectNoneToolStripButton });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(268, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // selectAllToolStripButton
            // 
            this.selectAllToolStripButton.Image = Vallalia.Properties.Resources.SelectAllXp;
            this.selectAllToolStripButton.ImageTransparentColor = Color.Magenta;
            this.selectAllToolStripButton.Name = "selectAllToolStripButton";
            this.selectAllToolStripButton.Size = new Size(106, 22);
            this.selectAllToolStripButton.Text = "Alle auswählen";
            this.selectAllToolStripButton.Click += new EventHandler(this.selectAllToolStripButton_Click);
            // 
            // selectNoneToolStripButton
            // 
            this.selectNoneToolStripButton.Image = Vallalia.Properties.Resources.SelectNoneXP;
            this.selectNoneToolStripButton.ImageTransparentColor = Color.Magenta;
            this.selectNoneToolStripButton.Name = "selectNoneToolStripButton";
            this.selectNoneToolStripButton.Size = new Size(114, 22);
            this.selectNoneToolStripButton.Text = "Keins auswählen";
            this.selectNoneToolStripButton.Click += new EventHandler(this.selectNoneToolStripButton_Click);
            // 
            // ZisGruppenPersonForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(292, 298);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.okButton);
            this.Name = "ZisGruppenPersonForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Untergruppen aus-/einblenden";
            ((ISupportInitialize)this.groupGrid).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
