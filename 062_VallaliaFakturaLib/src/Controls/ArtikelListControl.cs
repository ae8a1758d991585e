/*
 * Shows the current Mandant's article groups and articles as a tree in the flex grid and turns
 * toolbar clicks, grid gestures and drag-and-drop into events for the host or into repository
 * calls. Initialize must run first, because CheckPrivilege, the background load and SelChange all
 * read the stored RuntimeEnvironment. Display disables the control and starts the worker; DoWork
 * loads the group list, and the completion handler stores it in _artikelgruppen and rebuilds every
 * row through DisplayGrid. Each row's UserData holds its model object, and selection, search and
 * drag code all read the row's type from it. Edits and additions are raised as events, while
 * deletions and moves are done here, applied to the in-memory tree and then redrawn.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.FakturaLib.EventArgs;
using C1.Win.C1FlexGrid;
using System.Drawing;

namespace Vallalia.FakturaLib.Controls
{
    using EventArgs = System.EventArgs;

    public partial class ArtikelListControl : UserControl
    {
        /// <summary>
        /// Top-level groups returned by the last successful load. DisplayGrid sorts this list in
        /// place and rebuilds every row from it, so removal, drag-drop and promotion edit it before
        /// redrawing. It stays null until a load yields a List&lt;Artikelgruppe&gt;.
        /// </summary>
        private List<Artikelgruppe> _artikelgruppen;
        /// <summary>
        /// Column indexes are looked up by name in the constructor from the ColumnInfo layout
        /// loaded from resources, so these names must exist in that layout.
        /// </summary>
        private readonly int _colTree;
        private readonly int _colArt;
        private readonly int _colNummer;
        private readonly int _colBezeichnung;
        private readonly int _colEinzelpreis;
        /// <summary>
        /// These three styles mark top-level groups, subgroups and the group with Id 0;
        /// SetRowArtikelgruppeContent applies one of them to each cell of a group row.
        /// </summary>
        private readonly CellStyle _artikelgruppeCellStyle;
        private readonly CellStyle _artikeluntergruppeCellStyle;
        private readonly CellStyle _artikelgruppeOhneZuordnungCellStyle;
        /// <summary>
        /// Folder image drawn in the Bezeichnung cell of every group row.
        /// </summary>
        private readonly Image _artiklGruppeImg;
        private bool _listOnly;
        /// <summary>
        /// Set by Initialize. Its Benutzerrechte and Mandant are read during loading and selection
        /// changes, so Initialize has to be called before Display.
        /// </summary>
        private RuntimeEnvironment _runtimeEnvironment;
        /// <summary>
        /// Optional status callback; StatusChanged falls back to the runtime environment when this
        /// is null.
        /// </summary>
        private StatusChangedEventHandler _statusChanged;
        /// <summary>
        /// Random format names are created for each instance, so a DataObject only matches drags
        /// started by this same control. A drag from another instance carries different format
        /// names and is refused in DragOver.
        /// </summary>
        private readonly string _artikelDragFormat = Guid.NewGuid().ToString();
        private readonly string _artikelgruppeDragFormat = Guid.NewGuid().ToString();

        [System.ComponentModel.Description("Wird ausgelöst, wenn eine Artikel auswahl bestätigt wird (per Mausdoppelklick oder Enter)")]
        public event EventHandler ConfirmSelection;
        [System.ComponentModel.Description("Wird ausgelöst, wenn ein Artikel bearbeitet werden soll.")]
        public event EventHandler<ArtikelEventArgs> EditArtikel;
        [System.ComponentModel.Description("Wird ausgelöst, wenn ein Artikel neu angelegt werden soll.")]
        public event EventHandler<ArtikelgruppeEventArgs> AddNewArtikel;
        [System.ComponentModel.Description("Wird ausgelöst, wenn ein Artikel kopiert werden soll.")]
        public event EventHandler<ArtikelEventArgs> CopyArtikel;
        [System.ComponentModel.Description("Wird ausgelöst, wenn eine Artikelgruppe bearbeitet werden soll.")]
        public event EventHandler<ArtikelgruppeEventArgs> EditArtikelgruppe;
        [System.ComponentModel.Description("Wird ausgelöst, wenn eine Artikelgruppe neu angelegt werden soll.")]
        public event EventHandler<ArtikelgruppeEventArgs> AddNewArtikelgruppe;

        #region Constructors & Liftime

        /// <summary>
        /// InitializeComponent has to run first, because the column lookups and style registrations
        /// below need the grid and its column layout.
        /// </summary>
        public ArtikelListControl()
        {
            InitializeComponent();

            _colTree = artikelGrid.Cols["Tree"].Index;
            _colArt = artikelGrid.Cols["Art"].Index;
            _colNummer = artikelGrid.Cols["Nummer"].Index;
            _colBezeichnung = artikelGrid.Cols["Bezeichnung"].Index;
            _colEinzelpreis = artikelGrid.Cols["Einzelpreis"].Index;
            // Each style is based on the grid's Normal style, and only its back colour and font
            // are then changed.
            _artikelgruppeCellStyle = artikelGrid.Styles.Add("Artikelgruppe", artikelGrid.Styles.Normal);
            _artikelgruppeCellStyle.BackColor = Color.AliceBlue;
            // The font keeps the control's default family and size, so only the underline or bold
            // differs from normal rows.
            _artikelgruppeCellStyle.Font = new Font(DefaultFont.FontFamily, DefaultFont.Size, FontStyle.Underline);

            _artikeluntergruppeCellStyle = artikelGrid.Styles.Add("Artikeluntergruppe", artikelGrid.Styles.Normal);
            _artikeluntergruppeCellStyle.Font = new Font(DefaultFont.FontFamily, DefaultFont.Size, FontStyle.Underline);

            _artikelgruppeOhneZuordnungCellStyle = artikelGrid.Styles.Add("ArtikelgruppeOhneZuordnung", artikelGrid.Styles.Normal);
            _artikelgruppeOhneZuordnungCellStyle.BackColor = Color.LightGray;
            _artikelgruppeOhneZuordnungCellStyle.Font = new Font(DefaultFont.FontFamily, DefaultFont.Size, FontStyle.Bold);

            _artiklGruppeImg = Properties.Resources.Folder_16x16;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the current row's model only when it is an article. A group row yields null
        /// through the as-cast, and so does the fixed header row, whose UserData is never set here.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ArtikelBase SelectedArtikelBase
        {
            get
            {
                if (artikelGrid.Row < 0)
                    return null;
                return artikelGrid.Rows[artikelGrid.Row].UserData as ArtikelBase;
            }
        }

        /// <summary>
        /// Returns the current row's model only when it is a group; article rows and the header
        /// give null.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Artikelgruppe SelectedArtikelgruppe
        {
            get
            {
                if (artikelGrid.Row < 0)
                    return null;
                return artikelGrid.Rows[artikelGrid.Row].UserData as Artikelgruppe;
            }
        }

        /// <summary>
        /// Resolves the group that is "in context": the selected group itself, otherwise the group
        /// of the selected article, otherwise null. With an article of group 10 selected, this
        /// returns group 10. New articles and new subgroups use it as their parent.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Artikelgruppe SelectedArtikelgruppeReverse
        {
            get
            {
                if (artikelGrid.Row >= 0 && artikelGrid.Rows[artikelGrid.Row].UserData is Artikelgruppe artikelgruppe)
                    return artikelgruppe;
                return SelectedArtikelBase?.Artikelgruppe;
            }
        }

        /// <summary>
        /// Besides hiding the toolbar, ListOnly makes a double-click confirm the selection instead
        /// of starting an edit, and all three drag-drop handlers refuse to act while it is set.
        /// </summary>
        [System.ComponentModel.Description("True = Es wird nur die Kundenliste angezeigt und es ist kein bearbeiten, löschen oder neu anlegen eines Kunden möglich. False = bearbeiten, löschen oder neu anlegen eines Kunden ist möglich.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ListOnly
        {
            get => _listOnly;
            set
            {
                // Leaves the toolbar alone when the value does not change.
                if (_listOnly == value)
                    return;
                artikelListToolStrip.Visible = !value;
                _listOnly = value;
            }
        }

        /// <summary>
        /// Keeps the filter passed to Display across the asynchronous load; the completion handler
        /// puts it into the search panel once rows exist.
        /// </summary>
        private string SetFilterAfterLoad { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the environment and applies the article-editing right to the new, edit and remove
        /// buttons. A null environment throws ArgumentNullException.
        /// </summary>
        public void Initialize(RuntimeEnvironment runtimeEnvironment)
        {
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException("runtimeEnvironment");

            CheckPrivilege();
        }

        /// <summary>
        /// Same as the single-argument overload, but status messages go to statusChanged; passing
        /// null leaves them going to the environment.
        /// </summary>
        public void Initialize(RuntimeEnvironment runtimeEnvironment, StatusChangedEventHandler statusChanged)
        {
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException("runtimeEnvironment");
            _statusChanged = statusChanged;

            CheckPrivilege();
        }

        public void Display()
        {
            Display(null);
        }

        /// <summary>
        /// Remembers the filter, repaints, resets the search panel and disables the control, so the
        /// stale rows cannot be used while the worker loads. Since BackgroundWorker.RunWorkerAsync
        /// throws InvalidOperationException when the worker is already busy, this must not be
        /// called again until the previous load has completed.
        /// </summary>
        public void Display(string filter)
        {
            SetFilterAfterLoad = filter;
            Refresh();
            searchPanel.ResetText();
            Enabled = false;
            loadArtikelBackgroundWorker.RunWorkerAsync();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds the whole grid from _artikelgruppen. Setting the row count to Rows.Fixed drops
        /// every data row and keeps the header. Top-level groups are sorted by an ordinal string
        /// compare, so "100" comes before "20". Redraw stays off until all rows are added. Because
        /// the rows are new, any heights set by the search filter are not kept.
        /// </summary>
        private void DisplayGrid()
        {
            artikelGrid.Redraw = false;
            artikelGrid.Rows.Count = artikelGrid.Rows.Fixed;

            if (_artikelgruppen != null)
            {
                _artikelgruppen.Sort((x, y) => string.Compare(x.Nummer, y.Nummer, StringComparison.Ordinal));
                foreach (Artikelgruppe artikelgruppe in _artikelgruppen)
                {
                    SetRowArtikelgruppeContent(artikelgruppe, 0);
                }
            }
            artikelGrid.Redraw = true;
            artikelGrid.AutoSizeCols(10);
        }

        /// <summary>
        /// Adds a group row, then each child group recursively one level deeper, and then the
        /// group's own articles one level deeper. Subgroups therefore always appear above the
        /// group's articles, and child groups keep their Childs order. The style depends on the
        /// group: one without a parent and with Id &gt; 0 gets the top-level style, Id 0 gets the
        /// grey bold style, and one with a parent gets the subgroup style. A parentless group with
        /// a negative Id matches none of these cases and gets no style.
        /// </summary>
        private void SetRowArtikelgruppeContent(Artikelgruppe artikelgruppe, int lvl)
        {
            Row row = artikelGrid.Rows.Add();
            // Marking the row as a node at the given level is what makes the grid draw the tree in
            // column 0.
            row.IsNode = true;
            row.Node.Level = lvl;
            // Selection properties, search and drag-drop all decide what a row is from this
            // UserData.
            row.UserData = artikelgruppe;
            row[_colNummer] = artikelgruppe.Nummer;
            row[_colBezeichnung] = artikelgruppe.Bezeichnung;
            if (artikelgruppe.Parent == null && artikelgruppe.Id > 0)
            {
                artikelGrid.SetCellStyle(row.Index, _colTree, _artikelgruppeCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colNummer, _artikelgruppeCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colBezeichnung, _artikelgruppeCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colArt, _artikelgruppeCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colEinzelpreis, _artikelgruppeCellStyle);
            }
            else if (artikelgruppe.Id == 0)
            {
                artikelGrid.SetCellStyle(row.Index, _colTree, _artikelgruppeOhneZuordnungCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colNummer, _artikelgruppeOhneZuordnungCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colBezeichnung, _artikelgruppeOhneZuordnungCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colArt, _artikelgruppeOhneZuordnungCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colEinzelpreis, _artikelgruppeOhneZuordnungCellStyle);

            }
            else if (artikelgruppe.Parent != null)
            {
                artikelGrid.SetCellStyle(row.Index, _colTree, _artikeluntergruppeCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colNummer, _artikeluntergruppeCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colBezeichnung, _artikeluntergruppeCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colArt, _artikeluntergruppeCellStyle);
                artikelGrid.SetCellStyle(row.Index, _colEinzelpreis, _artikeluntergruppeCellStyle);
            }

            artikelGrid.SetCellImage(row.Index, _colBezeichnung, _artiklGruppeImg);

            foreach (var childArtikelgruppe in artikelgruppe.Childs)
            {
                SetRowArtikelgruppeContent(childArtikelgruppe, lvl + 1);
            }
            // Articles are sorted by their number read as an integer. A number that does not parse
            // counts as 0, so "7", "12" and "A1" end up as "A1", "7", "12". The order of articles
            // with equal keys is not fixed, because List.Sort is not stable.
            List<ArtikelBase> artikel = new List<ArtikelBase>(artikelgruppe.ArtikelCollection.GetEnumerable());
            artikel.Sort((x, y) =>
            {
                int.TryParse(x.Nummer, out int a);
                int.TryParse(y.Nummer, out int b);
                return a.CompareTo(b);
            });

            foreach (ArtikelBase artikelBase in artikel)
            {
                SetRowArtikelContent(artikelBase, lvl + 1);
            }
        }

        /// <summary>
        /// Adds one article row at the given level. Only PreisartikelBase articles show a price.
        /// </summary>
        private void SetRowArtikelContent(ArtikelBase artikelBase, int lvl)
        {
            Row row = artikelGrid.Rows.Add();
            row.IsNode = true; row.Node.Level = lvl;
            row.UserData = artikelBase;
            row[_colNummer] = artikelBase.Nummer;
            row[_colBezeichnung] = artikelBase.Bezeichnung;
            row[_colArt] = artikelBase.Art;
            if (artikelBase is PreisartikelBase preisartikel)
            {
                // The format is "C" plus the number of decimal places; with NachkommastellenPreis
                // 3, the standard price is formatted with the current culture's currency and three
                // decimals.
                row[_colEinzelpreis] = preisartikel.Artikelpreise.StandardEinzelpreis.ToString(
                    string.Format("C{0}", preisartikel.NachkommastellenPreis));
            }
            else
            {
                row[_colEinzelpreis] = "-";
            }
        }

        /// <summary>
        /// Applies the article-editing right to the new, edit and remove buttons. SelChange later
        /// recalculates edit and remove for each selected row.
        /// </summary>
        private void CheckPrivilege()
        {
            editToolStripButton.Enabled = _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
            removeToolStripButton.Enabled = _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
            newToolStripButton.Enabled = _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
        }

        /// <summary>
        /// Reloads all data with no filter.
        /// </summary>
        private void RefreshContent()
        {
            Display();
        }

        /// <summary>
        /// The target group can be null when nothing or only the header is selected; the host
        /// receives it as it is.
        /// </summary>
        private void AddNew()
        {
            OnAddNewArtikel(new ArtikelgruppeEventArgs(SelectedArtikelgruppeReverse));
        }

        /// <summary>
        /// Articles take priority over groups. The group with Id 0 is ignored without any message,
        /// because it cannot be edited.
        /// </summary>
        private void StartEdit()
        {
            ArtikelBase selArtikel = SelectedArtikelBase;
            if (selArtikel != null)
            {
                OnEditArtikel(new ArtikelEventArgs(selArtikel));
            }
            else
            {
                Artikelgruppe selArtikelgruppe = SelectedArtikelgruppe;
                if (selArtikelgruppe != null)
                {
                    if (selArtikelgruppe.Id == 0)
                        return;
                    OnEditArtikelgruppe(new ArtikelgruppeEventArgs(selArtikelgruppe));
                }
            }
        }

        /// <summary>
        /// Copying works only for articles; for group rows it does nothing.
        /// </summary>
        private void Copy()
        {
            ArtikelBase selArtikel = SelectedArtikelBase;
            if (selArtikel == null)
                return;
            OnCopyArtikel(new ArtikelEventArgs(selArtikel));
        }

        /// <summary>
        /// An article is removed by deleting only its own grid row, and the method returns without
        /// a rebuild. A group takes its subgroups and articles with it, so the whole grid is
        /// rebuilt. That rebuild also happens when nothing was removed or the user said no.
        /// </summary>
        private void Remove()
        {
            ArtikelBase selArtikel = SelectedArtikelBase;
            if (selArtikel != null)
            {
                RemoveArtikel(selArtikel);
                return;
            }

            Artikelgruppe selArtikelgruppe = SelectedArtikelgruppe;
            if (selArtikelgruppe != null && selArtikelgruppe.Id > 0)
            {
                RemoveArtikelgruppe(selArtikelgruppe);
            }

            DisplayGrid();
        }

        /// <summary>
        /// Asks for confirmation, deletes through the repository, and then detaches the group from
        /// the in-memory tree, either from the root list or from its parent's Childs, so the
        /// following DisplayGrid leaves it out. If the repository throws, the in-memory tree stays
        /// unchanged and the error is shown.
        /// </summary>
        private void RemoveArtikelgruppe(Artikelgruppe artikelgruppe)
        {
            if (MessageBox.Show(this, "Möchten Sie die Artikelgruppe '" + artikelgruppe.Nummer + " - " + artikelgruppe.Bezeichnung + "' löschen?" + Environment.NewLine + "Es werden alle Untergruppen und Artikel aus dieser Artikelgruppe gelöscht.",
                   "Artikelgruppe löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                // A repository is resolved for each operation and disposed by the using block.
                using (IArtikelRepository artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    artikelRepository.RemoveArtikelgruppe(artikelgruppe);
                }

                if (artikelgruppe.Parent == null)
                {
                    _artikelgruppen.Remove(artikelgruppe);
                }
                else
                {
                    artikelgruppe.Parent?.Childs.Remove(artikelgruppe);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowError(this, ex);
            }
        }

        /// <summary>
        /// After the delete, the article is detached from its group and the current grid row is
        /// removed. This relies on the current row still being the article's row, as it is when it
        /// is called from Remove.
        /// </summary>
        private void RemoveArtikel(ArtikelBase artikelBase)
        {
            if (MessageBox.Show(this, "Möchten Sie den Artikel '" + artikelBase.Nummer + " - " + artikelBase.Bezeichnung + "' löschen?",
                "Artikel löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                using (IArtikelRepository artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    artikelRepository.RemoveArtikel(artikelBase);
                }

                artikelBase.RemoveFromArtikelgruppe();

                artikelGrid.Rows.Remove(artikelGrid.Row);
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowError(this, ex);
            }
        }

        /// <summary>
        /// Walks up the Parent chain starting at gruppe's parent. For the chain A &gt; B &gt; C,
        /// IsDescendantOf(C, A) visits B and then A and returns true, while IsDescendantOf(A, C)
        /// returns false. A group is never its own descendant.
        /// </summary>
        private static bool IsDescendantOf(Artikelgruppe gruppe, Artikelgruppe ancestor)
        {
            for (Artikelgruppe parent = gruppe.Parent; parent != null; parent = parent.Parent)
            {
                if (parent == ancestor)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Routes loader status to the callback given to Initialize, or to the runtime environment
        /// if there is none.
        /// </summary>
        private void StatusChanged(object sender, StatusChangedEventArgs e)
        {
            if (_statusChanged != null)
                _statusChanged(sender, e);
            else
                _runtimeEnvironment.SetStatus(sender, e);
        }

        /// <summary>
        /// A height of -1 restores the default row height, which shows every row again.
        /// </summary>
        private void ResetGridFilter()
        {
            foreach (Row row in artikelGrid.Rows)
            {
                row.Height = -1;
            }
        }

        /// <summary>
        /// Hides rows whose number and description both lack the text (case-insensitive, current
        /// culture) by setting their height to 0. Each row is judged on its own: with the filter
        /// "schr", a group "Schrauben" stays visible while its article "Mutter M8" is hidden. A
        /// matching article also stays visible under a hidden group. The header has no UserData and
        /// is never hidden.
        /// </summary>
        private void SetGridFilter(string filterTxt)
        {
            foreach (Row nd in artikelGrid.Rows)
            {
                if (nd.UserData is ArtikelBase artikelBase)
                {
                    if (artikelBase.Nummer.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) == -1 &&
                        artikelBase.Bezeichnung.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) == -1)
                        nd.Height = 0;
                    else
                        nd.Height = -1;
                }
                else if (nd.UserData is Artikelgruppe artikelgruppe)
                {
                    // The null-conditional gives an int? that is null when the text is null, and
                    // null > -1 is false, so a missing Nummer or Bezeichnung counts as no match.
                    if (artikelgruppe.Nummer?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) > -1 || 
                        artikelgruppe.Bezeichnung?.IndexOf(filterTxt, StringComparison.CurrentCultureIgnoreCase) > -1)
                        nd.Height = -1;
                    else
                        nd.Height = 0;
                }
            }
        }
        #endregion

        #region UI Events

        private void newToolStripButton_Click(object sender, EventArgs e)
        {
            AddNew();
        }

        private void editToolStripButton_Click(object sender, EventArgs e)
        {
            StartEdit();
        }

        private void copyToolStripButton_Click(object sender, EventArgs e)
        {
            Copy();
        }

        private void removeToolStripButton_Click(object sender, EventArgs e)
        {
            Remove();
        }

        /// <summary>
        /// Ignores double-clicks in the tree column, where the node glyphs are drawn, and on the
        /// header or outside the rows (MouseRow below 1).
        /// </summary>
        private void artikelGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (artikelGrid.MouseCol == _colTree)
                return;
            if (artikelGrid.MouseRow < 1)
                return;

            if (ListOnly)
            {
                OnConfirmSelection();
            }
            else
            {
                StartEdit();
            }
        }

        private void refreshToolStripButton_Click(object sender, EventArgs e)
        {
            RefreshContent();
        }
        #endregion

        #region Search Panel

        /// <summary>
        /// Empty search text shows all rows again; any other text filters them.
        /// </summary>
        private void searchPanel_DoSearch(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(searchPanel.Text))
            {
                ResetGridFilter();
                return;
            }

            SetGridFilter(searchPanel.Text);
        }

        /// <summary>
        /// Enter confirms the selection even when ListOnly is false. SuppressKeyPress keeps the
        /// grid from handling the key as well.
        /// </summary>
        private void artikelGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            e.SuppressKeyPress = true;
            OnConfirmSelection();
        }
        #endregion

        #region Background-Work

        /// <summary>
        /// Runs on the worker thread and reads the Mandant from _runtimeEnvironment, so Initialize
        /// must have run. The progress value -3 and the message are passed to StatusChanged
        /// unchanged. An exception thrown here arrives in RunWorkerCompleted as e.Error.
        /// </summary>
        private void loadArtikelBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            loadArtikelBackgroundWorker.ReportProgress(-3, "Lade Artikel...");
            using (IArtikelRepository artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            {
                e.Result = artikelRepository.LoadArtikelgruppen(_runtimeEnvironment.Mandant.Id);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, so it can forward the status
        /// directly.
        /// </summary>
        private void loadArtikelBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            StatusChanged(this, new StatusChangedEventArgs((string)e.UserState, e.ProgressPercentage));
        }

        /// <summary>
        /// On error the previous _artikelgruppen is kept, and the grid is rebuilt from that older
        /// data. The control is re-enabled and the status value -2 is sent in every case. If only
        /// the header row is left, it stops there, so the remembered filter is not applied and the
        /// search panel does not get focus.
        /// </summary>
        private void loadArtikelBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ExceptionHelper.ShowError(this, e.Error);

            }
            else
            {
                _artikelgruppen = e.Result as List<Artikelgruppe>;
            }

            DisplayGrid();

            Enabled = true;
            StatusChanged(this, new StatusChangedEventArgs(null, -2));
            if (artikelGrid.Rows.Count <= 1)
                return;
            if (!string.IsNullOrEmpty(SetFilterAfterLoad))
                searchPanel.Text = SetFilterAfterLoad;
            searchPanel.Focus();
        }

        #endregion

        #region Event - Methods

        /// <summary>
        /// Each On... method raises its event with this control as sender and does nothing when
        /// there are no subscribers; derived classes can override them.
        /// </summary>
        protected virtual void OnConfirmSelection()
        {
            ConfirmSelection?.Invoke(this, System.EventArgs.Empty);
        }

        protected virtual void OnEditArtikel(ArtikelEventArgs e)
        {
            EditArtikel?.Invoke(this, e);
        }

        protected virtual void OnAddNewArtikel(ArtikelgruppeEventArgs e)
        {
            AddNewArtikel?.Invoke(this, e);
        }

        protected virtual void OnCopyArtikel(ArtikelEventArgs e)
        {
            CopyArtikel?.Invoke(this, e);
        }

        protected virtual void OnEditArtikelgruppe(ArtikelgruppeEventArgs e)
        {
            EditArtikelgruppe?.Invoke(this, e);
        }

        protected virtual void OnAddNewArtikelgruppe(ArtikelgruppeEventArgs e)
        {
            AddNewArtikelgruppe?.Invoke(this, e);
        }
        #endregion

        /// <summary>
        /// A main group is requested with a null parent.
        /// </summary>
        private void newMaingroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnAddNewArtikelgruppe(new ArtikelgruppeEventArgs(null));
        }

        /// <summary>
        /// Uses the in-context group as the parent; DropDownOpening disables this item when that
        /// group is null or has an Id of 0 or less.
        /// </summary>
        private void newSubgroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnAddNewArtikelgruppe(new ArtikelgruppeEventArgs(SelectedArtikelgruppeReverse));
        }

        private void toolStripDropDownButton1_DropDownOpening(object sender, EventArgs e)
        {
            var selArtGrp = SelectedArtikelgruppeReverse;
            newSubgroupToolStripMenuItem.Enabled = selArtGrp != null && selArtGrp.Id > 0;
        }

        /// <summary>
        /// Starts out cancelled and only allows a drag from a group row with Id &gt; 0 or from an
        /// article row. The model is wrapped in a DataObject under this instance's format name, and
        /// Move is the only effect offered.
        /// </summary>
        private void dragDropManager_StartDragDrop(object sender, DragDropManager.StartDragDropEventArgs e)
        {
            e.Cancel = true;

            if(ListOnly)
                return;

            C1FlexGrid grid = e.DragControl as C1FlexGrid;
            if(grid == null)
                return;

            int iMouseRow = grid.MouseRow;
            if(iMouseRow < 0)
                return;

            Artikelgruppe artikelgruppe = grid.Rows[iMouseRow].UserData as Artikelgruppe;
            if(artikelgruppe != null)
            {
                if(artikelgruppe.Id > 0)
                {
                    e.DragDropObject = new DataObject(_artikelgruppeDragFormat, artikelgruppe);
                    e.Cancel = false;
                    e.DisplayText = "Verschiebe Artikelgruppe: " + artikelgruppe.Nummer;
                    e.Effect = DragDropEffects.Move;
                }
            }
            else
            {
                ArtikelBase artikel = grid.Rows[iMouseRow].UserData as ArtikelBase;
                if(artikel != null)
                {
                    e.DragDropObject = new DataObject(_artikelDragFormat, artikel);
                    e.Cancel = false;
                    e.DisplayText = "Verschiebe Artikel: " + artikel.Nummer;
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Shows None unless the drop is allowed. A group row accepts a dragged group only when its
        /// Id is above 0, and accepts a dragged article always, including on the Id 0 group. An
        /// article row accepts only dragged articles. Whether the drop would form a cycle is
        /// checked only on drop.
        /// </summary>
        private void dragDropManager_DropControlDragOver(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            if(ListOnly)
                return;

            C1FlexGrid grid = e.DragControl as C1FlexGrid;
            if(grid == null)
                return;

            int iMouseRow = grid.MouseRow;
            if(iMouseRow < 0)
                return;

            Artikelgruppe artikelgruppe = grid.Rows[iMouseRow].UserData as Artikelgruppe;
            if(artikelgruppe != null)
            {
                if((artikelgruppe.Id > 0 && e.Data.GetDataPresent(_artikelgruppeDragFormat)) ||
                    e.Data.GetDataPresent(_artikelDragFormat))
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
            else if(grid.Rows[iMouseRow].UserData is ArtikelBase && e.Data.GetDataPresent(_artikelDragFormat))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Reads both drag formats, because either one can be present. The grid is rebuilt
        /// afterwards in every case, even after an error or when the drop was rejected.
        /// </summary>
        private void dragDropManager_DropControlDragDrop(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            if(ListOnly)
                return;

            C1FlexGrid grid = e.DragControl as C1FlexGrid;
            if(grid == null)
                return;

            try
            {
                ArtikelBase artikel = e.Data.GetData(_artikelDragFormat) as ArtikelBase;
                Artikelgruppe moveGruppe = e.Data.GetData(_artikelgruppeDragFormat) as Artikelgruppe;
                int iMouseRow = grid.MouseRow;
                Artikelgruppe zeilenGruppe = grid.Rows[iMouseRow].UserData as Artikelgruppe;
                if(zeilenGruppe != null)
                {
                    if(moveGruppe != null)
                    {
                        // A group is not dropped onto itself, onto any of its descendants, or
                        // onto the group it already belongs to.
                        if(moveGruppe != zeilenGruppe && !moveGruppe.Childs.Contains(zeilenGruppe) && !IsDescendantOf(zeilenGruppe, moveGruppe) && (moveGruppe.Parent == null || moveGruppe.Parent != zeilenGruppe))
                        {
                            // A top-level group is taken out of the root list before it is added
                            // under its new parent, so DisplayGrid does not draw it twice.
                            if(moveGruppe.Parent == null && _artikelgruppen.Exists(x => x == moveGruppe))
                                _artikelgruppen.Remove(moveGruppe);

                            zeilenGruppe.Childs.Add(moveGruppe);
                            using(IArtikelRepository artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                            {
                                // The group's DbData is what gets persisted after its in-memory
                                // parent changes.
                                artikelRepository.SaveArtikelgruppe(moveGruppe.DbData);
                            }
                        }
                    }
                    else if(artikel != null)
                    {
                        // The article is detached from its current group, added to the target
                        // group and then saved.
                        artikel.RemoveFromArtikelgruppe();
                        zeilenGruppe.Add(artikel);
                        using(IArtikelRepository artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                        {
                            artikelRepository.SaveArtikel(artikel);
                        }
                    }
                }
                else
                {
                    ArtikelBase zeilenArtikelgruppe = grid.Rows[iMouseRow].UserData as ArtikelBase;
                    // Dropping onto an article moves the dragged article into that article's
                    // group, unless the group already has an article with the same number.
                    // Dropping onto a sibling in the same group therefore does nothing, because
                    // the group already contains the dragged article's own number.
                    if(zeilenArtikelgruppe != null && artikel != null && zeilenArtikelgruppe.Artikelgruppe != null && !zeilenArtikelgruppe.Artikelgruppe.ArtikelCollection.ContainsArtikelnummer(artikel.Nummer))
                    {
                        artikel.RemoveFromArtikelgruppe();
                        zeilenArtikelgruppe.Artikelgruppe.Add(artikel);
                        using(IArtikelRepository artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                        {
                            artikelRepository.SaveArtikel(artikel);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionHelper.ShowError(this, ex);
            }
            DisplayGrid();
        }

        /// <summary>
        /// Clears the selected group's parent, appends it to the root list and saves it.
        /// DisplayGrid then sorts the root list by number, so it does not stay at the end.
        /// SelChange enables this button only for groups that have a parent.
        /// </summary>
        private void makeHauptartikelgruppeToolStripButton_Click(object sender, EventArgs e)
        {
            Artikelgruppe subArtikelgruppe = SelectedArtikelgruppe;
            if(subArtikelgruppe == null)
                return;

            try
            {
                subArtikelgruppe.Parent = null;
                _artikelgruppen.Add(subArtikelgruppe); 
                
                using(IArtikelRepository artikelRepository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    artikelRepository.SaveArtikelgruppe(subArtikelgruppe.DbData);
                }
            }
            catch(Exception ex)
            {
                ExceptionHelper.ShowError(this, ex);
            }
            DisplayGrid();
        }

        /// <summary>
        /// Recalculates the toolbar for the selected row. The promote button is switched off first
        /// and enabled only for subgroups. Edit and remove are turned off for the Id 0 group, and
        /// copy is enabled only on article rows. The header row matches neither branch, so its
        /// buttons keep their previous state apart from the promote button.
        /// </summary>
        private void artikelGrid_SelChange(object sender, EventArgs e)
        {
            makeHauptartikelgruppeToolStripButton.Enabled = false;
            if(artikelGrid.Row < 0)
                return;

            Artikelgruppe selArtikelgruppe = artikelGrid.Rows[artikelGrid.Row].UserData as Artikelgruppe;
            if(selArtikelgruppe != null)
            {
                makeHauptartikelgruppeToolStripButton.Enabled = selArtikelgruppe.Parent != null;
                editToolStripButton.Enabled = selArtikelgruppe.Id > 0 && _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
                copyToolStripButton.Enabled = false; 
                removeToolStripButton.Enabled = selArtikelgruppe.Id > 0 && _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
            }
            else if(artikelGrid.Rows[artikelGrid.Row].UserData is ArtikelBase)
            {
                copyToolStripButton.Enabled = true;
                editToolStripButton.Enabled = _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
                removeToolStripButton.Enabled = _runtimeEnvironment.Benutzerrechte.ArtikelBearbeiten;
            }
        }
    }
}
