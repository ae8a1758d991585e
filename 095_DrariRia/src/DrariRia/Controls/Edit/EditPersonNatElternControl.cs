/*
 * Shows the parents of a natural person in a grid. SetPerson clears the error map and stores the
 * person. It then opens a ManagerPool on the drive and connection, and a KindManager loads the
 * parent records. Display wraps each parent, or only the one with a chosen id, in an
 * ElternPersonDisplay row and refills the binding list the grid is bound to. The grid reads bound
 * columns from the row properties and calls back into this control for the formatted birth date
 * and for cell error text. Dispose resets the person to null, so the list is emptied before the
 * components are released.
 */
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Controls;
using Vallalia.Data;
using Vallalia.Common.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Vallalia.SystemZugriff;
using Vallalia.SystemZugriff.Manager;

namespace DrariRia.Controls.Edit
{
    [DesignerCategory("UserControl"), Description("Steuerelement zur Anzeige der Eltern einer Person in den Stammdaten")]
    internal class EditPersonNatElternControl : EditBaseControl
    {
        #region Felder

        /// <summary>
        /// The person whose parents are shown. SetPerson sets it, and LoadEltern and Display check
        /// it before doing any work.
        /// </summary>
        private NatuerlichePerson person;

        /// <summary>
        /// The grid's data source. Display clears it and fills it again on every call, so the rows
        /// always reflect the last SetPerson.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<ElternPersonDisplay> bindList = new Vallalia.ComponentModel.BindingListView<ElternPersonDisplay>();
        /// <summary>
        /// Maps a row object to the column indices whose cells show the error text "Angaben
        /// fehlen.". It is cleared on every SetPerson. Keys are matched by reference, because
        /// ElternPersonDisplay does not override equality.
        /// </summary>
        private readonly Dictionary<ElternPersonDisplay, List<int>> errList = new Dictionary<ElternPersonDisplay, List<int>>();

        /// <summary>
        /// Column indices are looked up by name once in the constructor, so the grid event handlers
        /// can compare e.Col against plain integers.
        /// </summary>
        private readonly int colError;
        private readonly int colElternPersonName;
        private readonly int colElternPersonVorname;
        private readonly int colElternPersonGeburtsdatumUnbound;
        private readonly int colElternPersonAdresse;
        private readonly int colZuordnung;

        /// <summary>
        /// A strikeout copy of the grid's Normal style, registered under the name
        /// "DeletedElternPerson".
        /// </summary>
        private readonly CellStyle styleDeleted;

        private IContainer components;
        private EditBaseControl editBaseControl2;
        private ProfessionalFlexGrid ElternGrid;
        private SplitContainer splitContainer;

        #endregion

        #region Konstruktoren

        public EditPersonNatElternControl()
        {
            // Must run first, because the column indices and styles read below belong to the grid
            // that InitializeComponent creates.
            this.InitializeComponent();

            colError = this.ElternGrid.Cols["Error"].Index;
            colElternPersonName = this.ElternGrid.Cols["ElternPersonName"].Index;
            colElternPersonVorname = this.ElternGrid.Cols["ElternPersonVorname"].Index;
            colElternPersonGeburtsdatumUnbound = this.ElternGrid.Cols["ElternPersonGeburtsdatumUnbound"].Index;
            colElternPersonAdresse = this.ElternGrid.Cols["ElternPersonAdresse"].Index;
            colZuordnung = this.ElternGrid.Cols["Zuordnung"].Index;

            // The new style is based on Normal, so it inherits its settings; only the font is then
            // switched to strikeout.
            styleDeleted = this.ElternGrid.Styles.Add("DeletedElternPerson", this.ElternGrid.Styles.Normal);
            styleDeleted.Font = new Font(styleDeleted.Font, FontStyle.Strikeout);

            // The grid is bound last, after its columns and styles have been set up.
            this.ElternGrid.DataSource = bindList;
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Always false and hidden from the designer and the editor; any assignment is ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override bool Headline
        {
            get { return false; }
            set { }
        }

        public override bool ReadOnly { get { return base.ReadOnly; } set { base.ReadOnly = value; } }

        #endregion

        #region Initialisierung und Bindung

        /// <summary>
        /// Passes straight through to the base class. Laufwerk and StichtagInit, which this control
        /// reads later, are not declared here and come from the base class.
        /// </summary>
        public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
        {
            base.Init(laufwerk, stichtag, connection);
        }

        /// <summary>
        /// Shows all parents, because a filter id of 0 disables filtering in Display.
        /// </summary>
        public void SetPerson(NatuerlichePerson pers, VallaliaDbConnection connection)
        {
            SetPerson(pers, connection, 0);
        }

        /// <summary>
        /// Example: an id of 42 shows only the parent whose Id is 42, and if no loaded parent
        /// matches, the grid stays empty. A null person opens no pool and passes null to Display,
        /// which is fine because Display checks the person before touching its arguments.
        /// </summary>
        internal void SetPerson(NatuerlichePerson pers, VallaliaDbConnection connection, long onlyParentPersonWithPersonId)
        {
            errList.Clear();

            this.person = pers;
            if (this.person != null)
            {
                // The pool lives only while loading and is disposed after Display has used it to
                // load the addresses.
                using (ManagerPool pool = new ManagerPool(Laufwerk, connection))
                {
                    Dictionary<long, NatuerlichePerson> eltern = this.LoadEltern(pool);
                    this.Display(pool, onlyParentPersonWithPersonId, eltern);
                }
            }
            else
            {
                this.Display(null, 0, null);
            }
        }

        /// <summary>
        /// A person with an Id of 0 or less gets an empty dictionary without any query, so no rows
        /// are shown.
        /// </summary>
        private Dictionary<long, NatuerlichePerson> LoadEltern(ManagerPool pool)
        {
            if ((this.person != null) && (this.person.Id > 0))
            {
                KindManager mgr = pool.GetManager<KindManager>();
                return mgr.LoadEltern(this.person.Id);
            }
            return new Dictionary<long, NatuerlichePerson>();
        }

        private void Display(ManagerPool pool, long onlyKindWithPersonId, Dictionary<long, NatuerlichePerson> Eltern)
        {
            // Cleared first, so a null person leaves the grid empty.
            this.bindList.Clear();
            if (this.person != null)
            {
                List<ElternPersonDisplay> ElternPersonDisplays = new List<ElternPersonDisplay>();

                foreach (NatuerlichePerson kind in Eltern.Values)
                {
                    // A filter of 0 keeps every parent; any other value skips each parent whose Id
                    // differs.
                    if (onlyKindWithPersonId != 0 && kind.Id != onlyKindWithPersonId)
                        continue;
                    NatuerlichePersonManager mgr = pool.GetManager<NatuerlichePersonManager>();
                    // Addresses are loaded only if not already loaded. With a cutoff date, the
                    // array overload is called for that date; otherwise the single-person overload
                    // is called with false.
                    if (!kind.AnschriftWohnortLoaded)
                        if (StichtagInit.HasValue)
                            mgr.LoadAnschriftWohnort(new NatuerlichePerson[] { kind }, StichtagInit.Value);
                        else
                            mgr.LoadAnschriftWohnort(kind, false);

                    ElternPersonDisplays.Add(new ElternPersonDisplay(this.person, kind));
                }
                // Rows are collected first and then added to the bound list in one AddRange call.
                this.bindList.AddRange(ElternPersonDisplays);
            }
        }

        /// <summary>
        /// Only the base class can select a field; this control adds no fields of its own and
        /// otherwise returns false.
        /// </summary>
        public override bool SelectBindingField(object instance, string propertyName)
        {
            if (base.SelectBindingField(instance, propertyName)) return true;

            return false;
        }

        #endregion

        #region Ereignisbehandlung

        /// <summary>
        /// On a full reset, every row's style goes back to Normal, which drops any row style set
        /// earlier, such as the strikeout style.
        /// </summary>
        private void ElternGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset)
            {
                foreach (Row row in this.ElternGrid.Rows)
                {
                    object componentAdresse = row.DataSource;
                    row.Style = this.ElternGrid.Styles.Normal;
                }
            }
        }

        /// <summary>
        /// Negative row indices are skipped. A cell gets the error text only if its row object is a
        /// key in errList and that entry lists the cell's column.
        /// </summary>
        private void ElternGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
        {
            if (e.Row > -1)
            {
                ElternPersonDisplay display = ElternGrid.Rows[e.Row].DataSource as ElternPersonDisplay;
                List<int> errFields;
                if (display != null && errList.TryGetValue(display, out errFields))
                {
                    if (errFields.Contains(e.Col))
                    {
                        e.ErrorText = "Angaben fehlen.";
                    }
                }
            }
        }

        /// <summary>
        /// The unbound birth date column is filled here as text. For example, 5 March 1960 shows as
        /// 05.03.1960, while DateTime.MinValue counts as no date and leaves the cell empty.
        /// </summary>
        private void ElternGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Row > -1)
            {
                if (e.Col == colElternPersonGeburtsdatumUnbound)
                {
                    ElternPersonDisplay display = ElternGrid.Rows[e.Row].DataSource as ElternPersonDisplay;
                    if (display != null && display.ElternPersonGeburtsdatum > DateTime.MinValue)
                        e.Value = display.ElternPersonGeburtsdatum.ToString("dd.MM.yyyy");
                }
            }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Clearing the person empties the error map and the bound list before the child
            // components are disposed.
            if (disposing)
                SetPerson(null, null);
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Komponenten-Designer

        /// <summary>
        /// The grid fills the upper panel of the split container, and the lower panel is collapsed.
        /// Column layout and styles come from resource strings, and the three grid event handlers
        /// are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EditPersonNatElternControl));
            this.editBaseControl2 = new EditBaseControl();
            this.splitContainer = new SplitContainer();
            this.ElternGrid = new ProfessionalFlexGrid();
            this.editBaseControl2.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((ISupportInitialize)this.ElternGrid).BeginInit();
            this.SuspendLayout();
            // 
            // editBaseControl2
            // 
            this.editBaseControl2.Controls.Add(this.splitContainer);
            this.editBaseControl2.Dock = DockStyle.Fill;
            this.editBaseControl2.Location = new Point(0, 19);
            this.editBaseControl2.Name = "editBaseControl2";
            this.editBaseControl2.Size = new Size(514, 114);
            this.editBaseControl2.TabIndex = 0;
            this.editBaseControl2.Text = "Eltern";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = FixedPanel.Panel1;
            this.splitContainer.Location = new Point(0, 19);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.ElternGrid);
            this.splitContainer.Panel2Collapsed = true;
            this.splitContainer.Panel2MinSize = 0;
            this.splitContainer.Size = new Size(514, 95);
            this.splitContainer.SplitterDistance = 66;
            this.splitContainer.TabIndex = 2;
            // 
            // ElternGrid
            // 
            this.ElternGrid.AllowDragging = AllowDraggingEnum.None;
            this.ElternGrid.AllowMerging = AllowMergingEnum.Nodes;
            this.ElternGrid.AllowSorting = AllowSortingEnum.None;
            this.ElternGrid.AutoGenerateColumns = false;
            this.ElternGrid.AutoResize = false;
            this.ElternGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.ElternGrid.ColumnInfo = resources.GetString("ElternGrid.ColumnInfo");
            this.ElternGrid.Dock = DockStyle.Fill;
            this.ElternGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.ElternGrid.ExtendLastCol = true;
            this.ElternGrid.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
            this.ElternGrid.KeyActionTab = KeyActionEnum.MoveAcrossOut;
            this.ElternGrid.Location = new Point(0, 0);
            this.ElternGrid.Name = "ElternGrid";
            this.ElternGrid.ReselectWithRightMouse = true;
            this.ElternGrid.Rows.Count = 1;
            this.ElternGrid.Rows.DefaultSize = 17;
            this.ElternGrid.SelectionMode = SelectionModeEnum.Row;
            this.ElternGrid.ShowButtons = ShowButtonsEnum.Always;
            this.ElternGrid.ShowErrors = true;
            this.ElternGrid.Size = new Size(514, 95);
            this.ElternGrid.StyleInfo = resources.GetString("ElternGrid.StyleInfo");
            this.ElternGrid.TabIndex = 1;
            this.ElternGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
            this.ElternGrid.AfterDataRefresh += new ListChangedEventHandler(this.ElternGrid_AfterDataRefresh);
            this.ElternGrid.GetUnboundValue += new UnboundValueEventHandler(this.ElternGrid_GetUnboundValue);
            this.ElternGrid.GetCellErrorInfo += new GetErrorInfoEventHandler(this.ElternGrid_GetCellErrorInfo);
            // 
            // EditPersonNatElternControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.editBaseControl2);
            this.Name = "EditPersonNatElternControl";
            this.Size = new Size(514, 133);
            this.editBaseControl2.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((ISupportInitialize)this.ElternGrid).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Klasse für Datenbindung an Grid

        /// <summary>
        /// Wraps one parent as a grid row. Column names in the grid match these property names, and
        /// each setter writes back to the parent only when the value actually changes.
        /// </summary>
        private sealed class ElternPersonDisplay
        {
            private readonly NatuerlichePerson elternPerson;

            internal ElternPersonDisplay(NatuerlichePerson person, NatuerlichePerson elternPerson)
            {
                this.elternPerson = elternPerson;
            }

            public NatuerlichePerson ElternPerson
            {
                get { return this.elternPerson; }
            }

            [DisplayName("Name")]
            public string ElternPersonName
            {
                get { return this.elternPerson.Name1; }
                // The getter reads Name1 from the person, but the setter writes it through
                // Daten.Eigenschaft cast to Personendaten.
                set { if (this.elternPerson.Name1 != value) ((Personendaten)this.elternPerson.Daten.Eigenschaft).Name1 = value; }
            }

            [DisplayName("Vorname")]
            public string ElternPersonVorname
            {
                get { return this.elternPerson.Vorname1; }
                set { if (this.elternPerson.Vorname1 != value) this.elternPerson.Daten.Eigenschaft.Vorname1 = value; }
            }

            [DisplayName("Geburtsdatum"), TypeConverter(typeof(DisplayFormatConverter)), DisplayFormat("ddMMyyyy")]
            public DateTime ElternPersonGeburtsdatum
            {
                get { return this.elternPerson.Geburtsdatum; }
                set { if (this.elternPerson.Geburtsdatum != value) this.elternPerson.Geburtsdatum = value; }
            }

            [DisplayName("Adresse")]
            public string ElternPersonAdresse
            {
                // Returns null when there is no residence address. Otherwise it joins street and
                // postal code/place with " ; ", for example "Hauptstr. 1 ; 12345 Ort".
                get { return this.elternPerson.AnschriftWohnort.Eigenschaft == null ? (string)null : this.elternPerson.AnschriftWohnort.Eigenschaft.Strasse + " ; " + ((Anschrift)this.elternPerson.AnschriftWohnort.Eigenschaft).PLZOrt; }
            }

            /// <summary>
            /// The parent's Id, the same value that the filter in Display compares against.
            /// </summary>
            public long ElternPersonId
            {
                get { return this.elternPerson.Id; }
            }
        }

        #endregion
    }
}
