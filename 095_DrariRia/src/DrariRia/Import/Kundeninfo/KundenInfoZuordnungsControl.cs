/*
 * A WinForms control that shows a tree of customer-info groups and their values in a flex grid,
 * and assigns a KundenInfoTyp to the selected value. Display stores the groups and an id-to-type
 * map, then rebuilds all rows. Each row keeps its group or value in UserData, and the selection
 * properties read that back. AssignToSelection checks the root group's owning firm and whether the
 * data types fit. It then records the assignment in the value's SyncInformation and redraws only
 * that value's row. Column 0 shows the name, column 1 the data type, and column 2 the assigned
 * type's name from the map.
 */
namespace DrariRia.Import.Kundeninfo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid;
    using C1.Win.C1FlexGrid.Util.BaseControls;
    using Vallalia.Common.Controls;
    using Vallalia.Stamm;

    public class KundenInfoZuordnungsControl : UserControl
    {
        private IEnumerable<KundeninfoGruppe> _gruppen;
        /// <summary>
        /// Maps a KundeninfoTypId to its type. Column 2 is filled from it, and AssignToSelection
        /// adds each newly assigned type.
        /// </summary>
        private Dictionary<long, KundenInfoTyp> _zuordnung;
        private IContainer components;
        private ProfessionalFlexGrid zisGrid;

        public KundenInfoZuordnungsControl()
        {
            this.InitializeComponent();
        }

        [DefaultValue(typeof(C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum), "XpThemes")]
        [DebuggerNonUserCode]
        public C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum BorderStyle
        {
            get { return zisGrid.BorderStyle; }
            set { zisGrid.BorderStyle = value; }
        }

        private KundeninfoWert SelectedKundeninfoWert
        {
            get
            {
                // A row below 0 means nothing is selected. Group rows hold a KundeninfoGruppe, so
                // the cast returns null when such a row is selected.
                if (zisGrid.Row < 0)
                {
                    return null;
                }
                var row = zisGrid.Rows[zisGrid.Row];
                return row.UserData as KundeninfoWert;
            }
        }

        private KundeninfoGruppe SelectedGruppe
        {
            get
            {
                if (zisGrid.Row < 0)
                {
                    return null;
                }
                // Walks upward to the nearest row that holds a group. DrawGroup writes a group's
                // values directly under its own row and before any child groups, so for a value
                // row this finds the group that owns the value.
                for (var i = zisGrid.Row; i > -1; i--)
                {
                    var row = zisGrid.Rows[i];
                    var grp = row.UserData as KundeninfoGruppe;
                    if (grp != null)
                    {
                        return grp;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Zeigt die Gruppen im ZIS-Grid an
        /// </summary>
        public void Display(IEnumerable<KundeninfoGruppe> gruppen, Dictionary<long, KundenInfoTyp> zuordnung)
        {
            _gruppen = gruppen;
            // A null map becomes an empty dictionary, so AssignToSelection can add to it.
            _zuordnung = zuordnung ?? new Dictionary<long, KundenInfoTyp>();
            DrawGroups();
        }

        private void DrawGroups()
        {
            zisGrid.Redraw = false;
            // Setting Count to Fixed removes every data row but keeps the header row. Redraw stays
            // off until the rebuild is done.
            zisGrid.Rows.Count = zisGrid.Rows.Fixed;

            foreach (var grp in _gruppen)
            {
                DrawGroup(grp, 0);
            }

            zisGrid.Redraw = true;
        }

        private void DrawGroup(KundeninfoGruppe gruppe, int level)
        {
            // A null or deleted group is skipped together with its whole subtree. A root group
            // sits at level 0, and its values and child groups at level 1. A child group's own
            // values then sit at level 2.
            if (gruppe == null || gruppe.Geloescht)
                return;
            var row = zisGrid.Rows.Add();
            row.Style = zisGrid.Styles["GroupStyle"];
            row.IsNode = true;
            row.Node.Level = level;
            row.Node.Collapsed = false;
            row[0] = gruppe.Bezeichnung;
            row.UserData = gruppe;
            DrawValues(gruppe.Values, level + 1);
            if (gruppe.Childs.Count > 0)
            {
                foreach (var grp in gruppe.Childs)
                {
                    DrawGroup(grp, level + 1);
                }
            }
        }

        private void DrawValues(IEnumerable<KundeninfoWert> values, int level)
        {
            foreach (var kiw in values)
            {
                if (kiw.Geloescht) continue;
                var row = zisGrid.Rows.Add();
                row.IsNode = true;
                row.Node.Level = level;
                row.Node.Collapsed = false;
                row[0] = kiw.Bezeichnung;
                row[1] = kiw.Datentyp;
                // A lookup happens only for a type id above 0. If the id is not in the map, column
                // 2 of the new row stays empty.
                if (kiw.SyncInformation?.KundeninfoTypId > 0)
                {
                    if (_zuordnung != null && _zuordnung.TryGetValue(kiw.SyncInformation.KundeninfoTypId, out var kit))
                    {
                        row[2] = kit.Bezeichnung;
                    }
                }
                else
                    row[2] = null;
                row.UserData = kiw;
            }
        }

        public void AssignToSelection(KundenInfoTyp kit, Firma firma)
        {
            var kiw = this.SelectedKundeninfoWert;
            if (kiw == null)
                return;

            var grp = SelectedGruppe;
            // A root group (ParentId 0) that belongs to another firm blocks the change. When firma
            // is null, firma?.Id is null, and any owner id above 0 compares as different, so the
            // change is blocked too.
            if (grp.ParentId == 0 && grp.ErstelltVonFirmaId > 0 && grp.ErstelltVonFirmaId != firma?.Id)
            {
                MessageBox.Show(this, "Die ZIS-Struktur ist bereits im Besitz einer anderen Firma. Eine Änderungung ist nicht möglich.", "ZIS Struktur", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // An unowned root group is claimed by the firm before the data-type check. The same
            // holds for the map entry added below, so both remain even when the assignment is
            // rejected.
            if (grp.ParentId == 0 && grp.ErstelltVonFirmaId == 0)
            {
                grp.SetFirma(firma);
            }

            if (!_zuordnung.ContainsKey(kit.Id))
                _zuordnung.Add(kit.Id, kit);
            if (!AssignmentIsValid(kiw, kit))
            {
                MessageBox.Show("Der Datentyp zwischen Kundeninfo und ZIS ist unverträgtlich.", "Datentyp passt nicht", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A new sync record gets FirmaId 0 when no firm is given. An existing record is reused
            // and marked as not deleted.
            if (kiw.SyncInformation == null)
            {
                kiw.SyncInformation = new KundeninfoWertSync()
                {
                    FirmaId = firma?.Id ?? 0,
                    KundeninfoWert = kiw,
                    KundeninfoTypId = kit.Id,
                };
            }
            else
            {
                kiw.SyncInformation.KundeninfoTypId = kit.Id;
                kiw.SyncInformation.FirmaId = firma?.Id ?? 0;
                kiw.SyncInformation.Geloescht = false;
            }
            RedrawValue(kiw);
        }

        private void RedrawValue(KundeninfoWert kiw)
        {
            // Scans every row for the one holding this value and refreshes its three cells, using
            // the same rules as DrawValues.
            foreach (var zroe in zisGrid.Rows)
            {
                var row = zroe as C1.Win.C1FlexGrid.Row;
                var v = row.UserData as KundeninfoWert;
                if (v != null && v == kiw)
                {
                    row[0] = v.Bezeichnung;
                    row[1] = v.Datentyp;
                    if (v.SyncInformation?.KundeninfoTypId > 0)
                    {
                        if (_zuordnung != null && _zuordnung.TryGetValue(v.SyncInformation.KundeninfoTypId, out var kit))
                        {
                            row[2] = kit.Bezeichnung;
                        }
                    }
                    else
                        row[2] = null;
                }
            }
        }

        private bool AssignmentIsValid(KundeninfoWert kiw, KundenInfoTyp kit)
        {
            // A selection field accepts any type that has non-empty Werte. With empty Werte it
            // falls through to the switch, finds no case, and is rejected. Otherwise Boolean needs
            // Boolean, Numerisch needs Integer, MulDec or Decimal, and Text needs Text or Date.
            if (!string.IsNullOrEmpty(kit.Werte) && kiw.Datentyp == KundeninfoDatentyp.Auswahlfeld)
                return true;
            switch (kiw.Datentyp)
            {
                case KundeninfoDatentyp.Boolean when kit.Typ == KundenInfoDatentyp.Boolean:
                    return true;
                case KundeninfoDatentyp.Numerisch 
                 when kit.Typ == KundenInfoDatentyp.Integer 
                   || kit.Typ == KundenInfoDatentyp.MulDec 
                   || kit.Typ == KundenInfoDatentyp.Decimal: 
                    return true;
                case KundeninfoDatentyp.Text 
                 when kit.Typ == KundenInfoDatentyp.Text 
                   || kit.Typ == KundenInfoDatentyp.Date:
                    return true;
                default:
                    return false;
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

        /// <summary>
        /// Column and style layout come from the resources. One fixed header row is set, whole rows
        /// are selected, and the tree is drawn in column 0.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(KundenInfoZuordnungsControl));
            this.zisGrid = new ProfessionalFlexGrid();
            ((ISupportInitialize)(this.zisGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // zisGrid
            // 
            this.zisGrid.AutoGenerateColumns = false;
            this.zisGrid.ColumnInfo = resources.GetString("zisGrid.ColumnInfo");
            this.zisGrid.Dock = DockStyle.Fill;
            this.zisGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.zisGrid.ExtendLastCol = true;
            this.zisGrid.FocusRect = FocusRectEnum.None;
            this.zisGrid.Location = new System.Drawing.Point(0, 0);
            this.zisGrid.Name = "zisGrid";
            this.zisGrid.Rows.Count = 1;
            this.zisGrid.Rows.DefaultSize = 17;
            this.zisGrid.SelectionMode = SelectionModeEnum.Row;
            this.zisGrid.ShowErrors = true;
            this.zisGrid.Size = new System.Drawing.Size(593, 402);
            this.zisGrid.StyleInfo = resources.GetString("zisGrid.StyleInfo");
            this.zisGrid.TabIndex = 5;
            this.zisGrid.TabStop = false;
            this.zisGrid.Tree.Column = 0;
            this.zisGrid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar;
            // 
            // KundenInfoZuordnungsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.zisGrid);
            this.Name = "KundenInfoZuordnungsControl";
            this.Size = new System.Drawing.Size(593, 402);
            ((ISupportInitialize)(this.zisGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
