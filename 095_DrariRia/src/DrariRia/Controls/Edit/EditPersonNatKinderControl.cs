using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Data;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Shows the children of a natural person in the master-data person editor (tab "Kinder" of EditPersonControl).
    /// Written from EditPersonControl's calls; the rows edit the child's person and the Kind assignment.
    /// </summary>
    [DesignerCategory("UserControl"), Description("Steuerelement zur Anzeige der Kinder einer Person in den Stammdaten")]
    internal class EditPersonNatKinderControl : EditBaseControl
    {
        private NatuerlichePerson person;
        private bool allowCreatePerson;
        private readonly BindingList<KindDisplay> bindList = new BindingList<KindDisplay>();
        private readonly DataGridView kinderGrid;

        /// <summary>
        /// Raised when a child's data is edited in the grid.
        /// </summary>
        public event EventHandler KindChanged;

        public EditPersonNatKinderControl()
        {
            this.kinderGrid = new DataGridView();
            this.kinderGrid.Dock = DockStyle.Fill;
            this.kinderGrid.AutoGenerateColumns = false;
            this.kinderGrid.AllowUserToAddRows = false;
            this.kinderGrid.AllowUserToDeleteRows = false;
            this.kinderGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.kinderGrid.MultiSelect = false;
            this.kinderGrid.RowHeadersWidth = 24;
            this.kinderGrid.Columns.Add(TextColumn("Name", "Name"));
            this.kinderGrid.Columns.Add(TextColumn("Vorname", "Vorname"));
            this.kinderGrid.Columns.Add(TextColumn("Geburtsdatum", "Geburtsdatum"));
            DataGridViewComboBoxColumn verhaeltnis = new DataGridViewComboBoxColumn();
            verhaeltnis.Name = verhaeltnis.DataPropertyName = "Verhaeltnis";
            verhaeltnis.HeaderText = "Kindschaftsverhältnis";
            verhaeltnis.DataSource = Enum.GetValues(typeof(Kindesverhaeltnisse));
            verhaeltnis.ValueType = typeof(Kindesverhaeltnisse);
            this.kinderGrid.Columns.Add(verhaeltnis);
            DataGridViewCheckBoxColumn erziehungsberechtigt = new DataGridViewCheckBoxColumn();
            erziehungsberechtigt.Name = erziehungsberechtigt.DataPropertyName = "Erziehungsberechtigt";
            erziehungsberechtigt.HeaderText = "Erziehungsberechtigt";
            this.kinderGrid.Columns.Add(erziehungsberechtigt);
            this.kinderGrid.DataSource = this.bindList;
            this.kinderGrid.CellValueChanged += this.KinderGrid_CellValueChanged;
            this.kinderGrid.CurrentCellDirtyStateChanged += (s, e) => { if (this.kinderGrid.IsCurrentCellDirty) this.kinderGrid.CommitEdit(DataGridViewDataErrorContexts.Commit); };

            this.Controls.Add(this.kinderGrid);
            this.Name = "EditPersonNatKinderControl";
            this.Size = new Size(514, 133);
            this.Text = "Kinder";
        }

        private static DataGridViewTextBoxColumn TextColumn(string property, string header)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Name = col.DataPropertyName = property;
            col.HeaderText = header;
            return col;
        }

        [EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override bool Headline
        {
            get { return false; }
            set { }
        }

        public override bool ReadOnly
        {
            get { return base.ReadOnly; }
            set { base.ReadOnly = value; this.kinderGrid.ReadOnly = value; }
        }

        /// <summary>
        /// Whether the host may create persons from this control (EditPersonControl hands its setting on).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool AllowCreatePerson
        {
            get { return this.allowCreatePerson; }
            set { this.allowCreatePerson = value; }
        }

        /// <summary>
        /// The Kind of the current row, or null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Kind SelectedKind
        {
            get
            {
                KindDisplay display = this.kinderGrid.CurrentRow == null ? null : this.kinderGrid.CurrentRow.DataBoundItem as KindDisplay;
                return display == null ? null : display.Kind;
            }
        }

        /// <summary>
        /// The person id of the current child (0 if none); setting it selects that child's row.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public long SelectedKindPersonId
        {
            get
            {
                Kind kind = this.SelectedKind;
                return kind == null || kind.Person == null ? 0 : kind.Person.Id;
            }
            set
            {
                for (int i = 0; i < this.bindList.Count; i++)
                {
                    if (this.bindList[i].Kind.Person != null && this.bindList[i].Kind.Person.Id == value)
                    {
                        this.SelectRow(i, 0);
                        return;
                    }
                }
            }
        }

        public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
        {
            base.Init(laufwerk, stichtag, connection);
        }

        public void SetPerson(NatuerlichePerson pers, VallaliaDbConnection connection)
        {
            this.person = pers;
            this.Display(connection, false);
        }

        /// <summary>
        /// Loads the children of the person again from the database.
        /// </summary>
        public void ReloadKinder(VallaliaDbConnection connection)
        {
            this.Display(connection, true);
        }

        private void Display(VallaliaDbConnection connection, bool reload)
        {
            this.bindList.Clear();
            if (this.person == null)
                return;

            List<KindDisplay> displays = new List<KindDisplay>();
            using (ManagerPool pool = new ManagerPool(Laufwerk, connection))
            {
                // A person not saved yet has no stored children; its unsaved ones are shown as they are.
                if (this.person.Id > 0)
                    pool.GetManager<NatuerlichePersonManager>().LoadKinder(this.person, reload);

                KindManager kindManager = pool.GetManager<KindManager>();
                foreach (StichtagZuordnung<Kind> zuordnung in this.person.Kinder)
                {
                    if (zuordnung.Geloescht || zuordnung.Eigenschaft == null)
                        continue;
                    if (zuordnung.Eigenschaft.Id > 0)
                        kindManager.LoadPerson(zuordnung.Eigenschaft, reload);
                    displays.Add(new KindDisplay(zuordnung.Eigenschaft));
                }
            }
            foreach (KindDisplay display in displays)
                this.bindList.Add(display);
        }

        /// <summary>
        /// Every shown child needs a person with a name; rows without one get an error text.
        /// </summary>
        public bool ValidSettings()
        {
            bool valid = true;
            foreach (DataGridViewRow row in this.kinderGrid.Rows)
            {
                KindDisplay display = row.DataBoundItem as KindDisplay;
                bool missing = display != null && (display.Kind.Person == null || String.IsNullOrEmpty(display.Kind.Person.Name1));
                row.ErrorText = missing ? "Angaben fehlen." : String.Empty;
                if (missing)
                    valid = false;
            }
            return valid;
        }

        public override bool SelectBindingField(object instance, string propertyName)
        {
            if (base.SelectBindingField(instance, propertyName))
                return true;

            Kind kind = instance as Kind;
            if (kind == null)
                return false;

            for (int i = 0; i < this.bindList.Count; i++)
            {
                if (ReferenceEquals(this.bindList[i].Kind, kind))
                {
                    int col = this.kinderGrid.Columns.Contains(propertyName) ? this.kinderGrid.Columns[propertyName].Index : 0;
                    this.SelectRow(i, col);
                    return true;
                }
            }
            return false;
        }

        private void SelectRow(int row, int col)
        {
            if (row < this.kinderGrid.Rows.Count)
                this.kinderGrid.CurrentCell = this.kinderGrid.Rows[row].Cells[col];
        }

        private void KinderGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            this.Changed = true;
            EventHandler handler = this.KindChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.person = null;
                this.bindList.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A grid row for one child: its person's name and birth date, and the Kind assignment.
        /// </summary>
        private sealed class KindDisplay
        {
            private readonly Kind kind;

            internal KindDisplay(Kind kind)
            {
                this.kind = kind;
            }

            public Kind Kind
            {
                get { return this.kind; }
            }

            public string Name
            {
                get { return this.kind.Person == null ? null : this.kind.Person.Name1; }
                set { if (this.kind.Person != null && this.kind.Person.Name1 != value) ((Personendaten)this.kind.Person.Daten.Eigenschaft).Name1 = value; }
            }

            public string Vorname
            {
                get { return this.kind.Person == null ? null : this.kind.Person.Vorname1; }
                set { if (this.kind.Person != null && this.kind.Person.Vorname1 != value) this.kind.Person.Daten.Eigenschaft.Vorname1 = value; }
            }

            public string Geburtsdatum
            {
                // No birth date (DateTime.MinValue) shows as an empty cell.
                get { return this.kind.Person == null || this.kind.Person.Geburtsdatum == DateTime.MinValue ? null : this.kind.Person.Geburtsdatum.ToString("dd.MM.yyyy"); }
                set
                {
                    DateTime date;
                    if (this.kind.Person != null && DateTime.TryParse(value, out date) && this.kind.Person.Geburtsdatum != date)
                        this.kind.Person.Geburtsdatum = date;
                }
            }

            public Kindesverhaeltnisse Verhaeltnis
            {
                get { return this.kind.Verhaeltnis; }
                set { if (this.kind.Verhaeltnis != value) this.kind.Verhaeltnis = value; }
            }

            public bool Erziehungsberechtigt
            {
                get { return this.kind.Erziehungsberechtigt; }
                set { if (this.kind.Erziehungsberechtigt != value) this.kind.Erziehungsberechtigt = value; }
            }
        }
    }
}
