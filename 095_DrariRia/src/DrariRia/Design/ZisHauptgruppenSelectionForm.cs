/*
 * Lets the user tick main groups in a bound grid and hands back the ticked ones. Each time the
 * form is shown, OnShown reloads all main groups and wraps each in a MainGroup, setting Selected
 * when its Id is in the preselected list. Only then does it bind the list to the grid's binding
 * source, and SelectedKundeninfoGruppen later reads those flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;

namespace DrariRia.Design
{
    public sealed class ZisHauptgruppenSelectionForm : Form
    {
        private readonly string _laufwerk;
        private readonly List<long> _preselected;
        private readonly List<MainGroup> _mainGroups;

        private IContainer components;
        private ProfessionalFlexGrid zisSelectionGrid;
        private Button cancelButton;
        private Button okButton;
        private BindingSource mainGroupBindingSource;
        private SelectionContextMenuStrip selectionContextMenu;

        public ZisHauptgruppenSelectionForm(string laufwerk, List<long> preselected)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            _laufwerk = laufwerk;
            _preselected = preselected;
            _mainGroups = new List<MainGroup>();
        }

        /// <summary>
        /// Evaluated lazily on each enumeration, so it reflects the Selected flags at the time it
        /// is read, such as after the dialog closes.
        /// </summary>
        public IEnumerable<KundeninfoGruppe> SelectedKundeninfoGruppen
        {
            get
            {
                foreach (MainGroup mg in _mainGroups)
                {
                    if (mg.Selected)
                    {
                        yield return mg.Group;
                    }
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Cleared first so showing the form again does not list the groups twice.
            _mainGroups.Clear();
            using (KundeninfoGruppeManager groupMgr = new KundeninfoGruppeManager(_laufwerk))
            {
                foreach (KundeninfoGruppe mg in groupMgr.LoadHauptgruppen(false))
                {
                    // A null preselected list gives false, so nothing starts selected.
                    _mainGroups.Add(new MainGroup(mg) { Selected = _preselected?.Contains(mg.Id) ?? false });
                }
            }

            // A plain List raises no change events, so it is handed to the binding source only
            // after it is filled.
            mainGroupBindingSource.DataSource = _mainGroups;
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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ZisHauptgruppenSelectionForm));
            this.zisSelectionGrid = new ProfessionalFlexGrid();
            this.selectionContextMenu = new SelectionContextMenuStrip(this.components);
            this.mainGroupBindingSource = new BindingSource(this.components);
            this.cancelButton = new Button();
            this.okButton = new Button();
            ((ISupportInitialize)this.zisSelectionGrid).BeginInit();
            ((ISupportInitialize)this.mainGroupBindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // zisSelectionGrid
            // 
            this.zisSelectionGrid.AllowDragging = AllowDraggingEnum.None;
            this.zisSelectionGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.zisSelectionGrid.AutoGenerateColumns = false;
            this.zisSelectionGrid.AutoResize = false;
            this.zisSelectionGrid.ColumnInfo = resources.GetString("zisSelectionGrid.ColumnInfo");
            this.zisSelectionGrid.ContextMenuStrip = this.selectionContextMenu;
            this.zisSelectionGrid.DataSource = this.mainGroupBindingSource;
            this.zisSelectionGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.zisSelectionGrid.ExtendLastCol = true;
            this.zisSelectionGrid.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.zisSelectionGrid.Location = new Point(12, 12);
            this.zisSelectionGrid.Name = "zisSelectionGrid";
            this.zisSelectionGrid.Rows.Count = 1;
            this.zisSelectionGrid.Rows.DefaultSize = 17;
            this.zisSelectionGrid.SelectionMode = SelectionModeEnum.ListBox;
            this.zisSelectionGrid.Size = new Size(260, 296);
            this.zisSelectionGrid.StyleInfo = resources.GetString("zisSelectionGrid.StyleInfo");
            this.zisSelectionGrid.TabIndex = 3;
            // 
            // selectionContextMenu
            // 
            this.selectionContextMenu.Name = "selectionContextMenu";
            this.selectionContextMenu.Size = new Size(258, 98);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(197, 314);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(112, 314);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(79, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "Übernehmen";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // ZisHauptgruppenSelectionForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(284, 349);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.zisSelectionGrid);
            this.MinimumSize = new Size(300, 200);
            this.Name = "ZisHauptgruppenSelectionForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Auswahl der Hauptgruppen";
            ((ISupportInitialize)this.zisSelectionGrid).EndInit();
            ((ISupportInitialize)this.mainGroupBindingSource).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Row object for the binding, exposing the group's name and a settable Selected flag next
        /// to the wrapped group.
        /// </summary>
        internal class MainGroup
        {
            private readonly KundeninfoGruppe _group;

            internal MainGroup(KundeninfoGruppe group)
            {
                _group = group ?? throw new ArgumentNullException("group");
            }

            public string Bezeichnung
            {
                get { return _group.Bezeichnung; }
            }

            public KundeninfoGruppe Group
            {
                get { return _group; }
            }

            public bool Selected { get; set; }
        }
    }
}
