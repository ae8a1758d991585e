/*
 * Shows the files of one source folder in a grid, marks each with a green, yellow or red state,
 * and copies the user-selected ones into a destination folder, raising ImportedDocumentsEvent with
 * the copied paths before closing. The constructor chosen fixes the mode: DTS mode starts from a
 * given folder path, while Belegmaster mode fills a profile combo box whose selection sets the
 * folder and starts the load. Loading and copying each run on their own BackgroundWorker, sharing
 * one progress handler. The buttons and profile box stay disabled while a worker runs, because
 * starting a BackgroundWorker that is already busy throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Vallalia.ApplicationServices;
using Vallalia.Data.Online;
using Vallalia.Kanzlei.Scan.Properties;
using Vallalia.Kanzlei.Scan.ScanAndSave.DTS;
using Vallalia.Kanzlei.Scan.ScanAndSave.Belegmaster;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using System.ComponentModel;
using System.IO;
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.ScanAndSave;

namespace Vallalia.Kanzlei.Scan
{
    public class DocumentImportDialog : PositionedForm
    {
        /// <summary>
        /// Grid index of the "ImportState" column, looked up once after InitializeComponent has
        /// built the columns; CreateImageMap and the tooltip handler rely on it.
        /// </summary>
        private readonly int colStatus;

        /// <summary>
        /// Set only in DTS mode; it filters the loaded files and gives the upload path. It stays
        /// null in Belegmaster mode.
        /// </summary>
        private DTSProperties dtsProperties;

        /// <summary>
        /// Set only in Belegmaster mode and used for the destination path; null in DTS mode.
        /// </summary>
        private BmProperties bmProperties;
        /// <summary>
        /// Rows shown in the grid. It is bound to the grid's binding source in OnShown, and each
        /// completed load replaces its contents.
        /// </summary>
        private Vallalia.ComponentModel.BindingListView<ImportDocument> documents = new Vallalia.ComponentModel.BindingListView<ImportDocument>();

        /// <summary>
        /// Chosen by the constructor. It decides which properties object is used, how files are
        /// filtered and whether DPI and size checks apply.
        /// </summary>
        private readonly ImportMode mode;

        /// <summary>
        /// Destination paths of the last import. Completion clears and refills this same list, so a
        /// reference taken earlier through ImportedDocuments sees the new contents.
        /// </summary>
        private List<string> importedDocuments;

        /// <summary>
        /// Passed to every DocumentImportGroup created for the profile box; only the Belegmaster
        /// constructor sets it.
        /// </summary>
        private int mdnr;

        private IContainer components;
        private C1FlexGrid docImportGrid;
        private BindingSource docImportBindingSource;
        private Button cancelBn;
        private Button importBn;
        private TextBox folderTxt;
        private Button folderBn;
        private FolderBrowserDialog folderBrowserDialog;
        private BackgroundWorker loadFilesBW;
        private ToolTip docStatusTT;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel statusLb;
        private Label quellverzeichnisLb;
        private BackgroundWorker importFilesBW;
        private Panel genPanel;
        private Panel buttonPanel;
        private Panel bmProfilPanel;
        private ComboBox profilCB;
        private Label label2;
        private Panel bmDestPanel;
        private ComboBox destinationCB;
        private Label zielverzeichnisLb;

        #region Konstruktoren

        /// <summary>
        /// DTS entry point. A non-empty path is shown in folderTxt and loaded once the form is
        /// shown; an empty or null path leaves the grid empty until a folder is picked.
        /// </summary>
        internal DocumentImportDialog(DTSProperties dtsProperties, string path)
        {
            InitializeComponent();

            Font = SystemFonts.MessageBoxFont;
            BackColor = VallaliaColorTable.StammBackColor;
            colStatus = docImportGrid.Cols["ImportState"].Index;
            this.dtsProperties = dtsProperties;
            this.mode = ImportMode.DTS;

            if (!string.IsNullOrEmpty(path))
            {
                folderTxt.Text = path;
            }
            importedDocuments = new List<string>();

            CreateImageMap();
        }

        /// <summary>
        /// Belegmaster entry point. folderTxt stays empty here because selecting the first profile
        /// in OnShown supplies the folder.
        /// </summary>
        internal DocumentImportDialog(int mdnr, Vallalia.Kanzlei.Scan.ScanAndSave.Belegmaster.BmProperties bmProperties)
        {
            InitializeComponent();

            Font = SystemFonts.MessageBoxFont;
            BackColor = VallaliaColorTable.StammBackColor;
            colStatus = docImportGrid.Cols["ImportState"].Index;
            this.mdnr = mdnr;
            this.bmProperties = bmProperties;
            this.mode = ImportMode.Belegmaster;

            importedDocuments = new List<string>();

            CreateImageMap();
        }

        #endregion

        #region Private Methoden

        /// <summary>
        /// Makes the status column show an icon for each DocumentImportColor value instead of the
        /// enum text; with ImageAndText off, only the image is drawn.
        /// </summary>
        private void CreateImageMap()
        {
            Column col = docImportGrid.Cols[colStatus];
            col.ImageAndText = false;
            col.ImageMap = new Dictionary<DocumentImportColor, Image>();
            col.ImageMap.Add(DocumentImportColor.Green, Resources.DocumentGreen);
            col.ImageMap.Add(DocumentImportColor.Yellow, Resources.DocumentYellow);
            col.ImageMap.Add(DocumentImportColor.Red, Resources.DocumentRed);
        }

        /// <summary>
        /// Binding happens here rather than in the constructor. In Belegmaster mode, setting the
        /// profile box's SelectedIndex to 0 raises profilCB_SelectedIndexChanged, which starts the
        /// first load; CheckFolders then runs while that load is already under way.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            docImportBindingSource.DataSource = this.documents;

            bmProfilPanel.Visible = mode == ImportMode.Belegmaster;
            bmDestPanel.Visible = mode == ImportMode.Belegmaster;

            if (mode == ImportMode.Belegmaster)
            {
                ShowDTSImport();
                bmProperties.CheckFolders();
            }
            else if (mode == ImportMode.DTS)
            {
                dtsProperties.CheckFolders();
                if (!string.IsNullOrEmpty(folderTxt.Text))
                {
                    ShowProgressBar(true);
                    SetControls(false);
                    loadFilesBW.RunWorkerAsync(folderTxt.Text);
                }
            }

            SetImportButton();
        }

        /// <summary>
        /// Fills the profile box with seven fixed groups, Allgemein first. Selecting index 0
        /// triggers the load for that group's source directory.
        /// </summary>
        private void ShowDTSImport()
        {
            profilCB.Items.Clear();
            profilCB.Items.Add(new DocumentImportGroup(DocumentImportGroup.ImportGroupEnum.Allgemein, mdnr));
            profilCB.Items.Add(new DocumentImportGroup(DocumentImportGroup.ImportGroupEnum.DebitorMultiPage, mdnr));
            profilCB.Items.Add(new DocumentImportGroup(DocumentImportGroup.ImportGroupEnum.DebitorSinglePage, mdnr));
            profilCB.Items.Add(new DocumentImportGroup(DocumentImportGroup.ImportGroupEnum.KreditorMultiPage, mdnr));
            profilCB.Items.Add(new DocumentImportGroup(DocumentImportGroup.ImportGroupEnum.KreditorSinglePage, mdnr));
            profilCB.Items.Add(new DocumentImportGroup(DocumentImportGroup.ImportGroupEnum.KostenMultiPage, mdnr));
            profilCB.Items.Add(new DocumentImportGroup(DocumentImportGroup.ImportGroupEnum.KostenSinglePage, mdnr));
            profilCB.SelectedIndex = 0;
        }


        /// <summary>
        /// Import is possible only when at least one row is listed; whether any row is selected is
        /// not checked here.
        /// </summary>
        private void SetImportButton()
        {
            importBn.Enabled = documents.Count > 0;
        }
        #endregion

        #region Public Methoden
        /// <summary>
        /// Returns only rows whose Selected flag is set. Red rows can never be selected, so they
        /// never appear here.
        /// </summary>
        public List<ImportDocument> SelectedImportDocuments
        {
            get { return documents.FindAll(delegate(ImportDocument _idocs) { return _idocs.Selected; }); 
            }
        }

        public List<string> ImportedDocuments
        {
            get { return this.importedDocuments; }
            private set { this.importedDocuments = value; }
        }

        /// <summary>
        /// Maps the destination box entry to a category, pairing the single- and multi-page
        /// variants. An Empty entry or no selection gives Allgemein.
        /// </summary>
        public BmCategoryType SelectedBMCategory
        {
            get
            {
                StapelScanMode t = destinationCB.SelectedItem as StapelScanMode;
                if (t != null)
                {
                    switch (t.Enum)
                    {
                        case DocumentImportGroup.StapelScanModeEnum.DebitorMultiPage:
                        case DocumentImportGroup.StapelScanModeEnum.DebitorSinglePage:
                            return BmCategoryType.DebitorenRechung;
                        case DocumentImportGroup.StapelScanModeEnum.KreditorMultiPage:
                        case DocumentImportGroup.StapelScanModeEnum.KreditorSinglePage:
                            return BmCategoryType.KreditorenRechung;
                        case DocumentImportGroup.StapelScanModeEnum.KostenMultiPage:
                        case DocumentImportGroup.StapelScanModeEnum.KostenSinglePage:
                            return BmCategoryType.KostenRechnung;
                        default:
                            return BmCategoryType.Allgemein;
                    }
                }
                return BmCategoryType.Allgemein;

            }
        }

        /// <summary>
        /// Same lookup as SelectedBMCategory, but it splits by page count instead; Empty or no
        /// selection gives Unbekannt.
        /// </summary>
        public BmPageType SelectedBMPageType
        {
            get
            {
                StapelScanMode t = destinationCB.SelectedItem as StapelScanMode;
                if (t != null)
                {
                    switch (t.Enum)
                    {
                        case DocumentImportGroup.StapelScanModeEnum.DebitorSinglePage:
                        case DocumentImportGroup.StapelScanModeEnum.KreditorSinglePage:
                        case DocumentImportGroup.StapelScanModeEnum.KostenSinglePage:
                            return BmPageType.Einseitig;
                        case DocumentImportGroup.StapelScanModeEnum.DebitorMultiPage:
                        case DocumentImportGroup.StapelScanModeEnum.KreditorMultiPage:
                        case DocumentImportGroup.StapelScanModeEnum.KostenMultiPage:
                            return BmPageType.Mehrseitig;
                        default:
                            return BmPageType.Unbekannt;
                    }    
                }
                return BmPageType.Unbekannt;
            }
        }

        /// <summary>
        /// Gives the folder text only when it names an existing directory; otherwise it returns an
        /// empty string, never null.
        /// </summary>
        public string SelectedImportFolder
        {
            get
            {
                if (!string.IsNullOrEmpty(folderTxt.Text) && System.IO.Directory.Exists(folderTxt.Text))
                {
                    return folderTxt.Text;
                }
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Also clears the status text, so a new run does not show the last message of the previous
        /// one.
        /// </summary>
        private void ShowProgressBar(bool b)
        {
            progressBar.Visible = b;
            statusLb.Visible = b;
            statusLb.Text = string.Empty;
        }

        /// <summary>
        /// ProgressBar.Value throws for values outside its 0 to 100 range, so such reports are
        /// dropped instead of setting the bar.
        /// </summary>
        private void report_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage < 0 || e.ProgressPercentage > 100)
            {
                return;
            }
            progressBar.Value = e.ProgressPercentage;
            statusLb.Text = (string)e.UserState;
        }

        private void cancelBn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Disables or re-enables every input that could start another worker run or close the
        /// dialog while one is running.
        /// </summary>
        private void SetControls(bool b)
        {
            folderBn.Enabled = b;
            importBn.Enabled = b;
            cancelBn.Enabled = b;
            profilCB.Enabled = b;
            importBn.Enabled = b;
        }

        /// <summary>
        /// Switching profiles clears the grid and starts a load from the group's source directory,
        /// then rebuilds the destination box. The Allgemein group gets all seven targets; the entry
        /// indexes 0 to 5 follow the Add order and Empty is the last one, index 6. For any other
        /// group, the box is disabled and holds only that group's own ScanMode.
        /// </summary>
        private void profilCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            DocumentImportGroup documentImportGroup = profilCB.SelectedItem as DocumentImportGroup;
            if (documentImportGroup != null)
            {
                folderTxt.Text = documentImportGroup.SourceDirectory;
                ShowProgressBar(true);
                SetControls(false);
                documents.Clear();
                loadFilesBW.RunWorkerAsync(documentImportGroup.SourceDirectory);

                // Clearing the items drops the selection; destinationCB_SelectedIndexChanged then
                // sees no item and leaves the group unchanged.
                destinationCB.Items.Clear();
                destinationCB.Enabled = documentImportGroup.ImportGroup == DocumentImportGroup.ImportGroupEnum.Allgemein;
                if (destinationCB.Enabled)
                {
                    destinationCB.Items.Add(new StapelScanMode(DocumentImportGroup.StapelScanModeEnum.DebitorMultiPage));
                    destinationCB.Items.Add(new StapelScanMode(DocumentImportGroup.StapelScanModeEnum.DebitorSinglePage));
                    destinationCB.Items.Add(new StapelScanMode(DocumentImportGroup.StapelScanModeEnum.KreditorMultiPage));
                    destinationCB.Items.Add(new StapelScanMode(DocumentImportGroup.StapelScanModeEnum.KreditorSinglePage));
                    destinationCB.Items.Add(new StapelScanMode(DocumentImportGroup.StapelScanModeEnum.KostenMultiPage));
                    destinationCB.Items.Add(new StapelScanMode(DocumentImportGroup.StapelScanModeEnum.KostenSinglePage));
                    destinationCB.Items.Add(new StapelScanMode(DocumentImportGroup.StapelScanModeEnum.Empty));
                    // Each selection below raises destinationCB_SelectedIndexChanged, which writes
                    // the chosen mode back into the group.
                    switch (documentImportGroup.ScanMode)
                    {
                        case DocumentImportGroup.StapelScanModeEnum.Empty:
                            destinationCB.SelectedIndex = destinationCB.Items.Count - 1;
                            break;
                        case DocumentImportGroup.StapelScanModeEnum.DebitorMultiPage:
                            destinationCB.SelectedIndex = 0;
                            break;
                        case DocumentImportGroup.StapelScanModeEnum.DebitorSinglePage:
                            destinationCB.SelectedIndex = 1;
                            break;
                        case DocumentImportGroup.StapelScanModeEnum.KreditorMultiPage:
                            destinationCB.SelectedIndex = 2;
                            break;
                        case DocumentImportGroup.StapelScanModeEnum.KreditorSinglePage:
                            destinationCB.SelectedIndex = 3;
                            break;
                        case DocumentImportGroup.StapelScanModeEnum.KostenMultiPage:
                            destinationCB.SelectedIndex = 4;
                            break;
                        case DocumentImportGroup.StapelScanModeEnum.KostenSinglePage:
                            destinationCB.SelectedIndex = 5;
                            break;
                        default:
                            // An unlisted ScanMode is reset to Empty first, so the group and the
                            // selected last entry agree.
                            documentImportGroup.ScanMode = DocumentImportGroup.StapelScanModeEnum.Empty;
                            destinationCB.SelectedIndex = destinationCB.Items.Count - 1;
                            break;
                    }
                }
                else
                {
                    destinationCB.Items.Add(new StapelScanMode(documentImportGroup.ScanMode));
                    destinationCB.SelectedIndex = 0;
                }
            }
            
        }

        /// <summary>
        /// Keeps the current profile's ScanMode in step with the destination box, so the choice
        /// stays with that group object when the profile box changes.
        /// </summary>
        private void destinationCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            DocumentImportGroup documentImportGroup = profilCB.SelectedItem as DocumentImportGroup;
            StapelScanMode destination = destinationCB.SelectedItem as StapelScanMode;
            if (documentImportGroup != null && destination != null)
            {
                documentImportGroup.ScanMode = destination.Enum;
            }
        }

        /// <summary>
        /// Row 0 is the grid's header row, hence MouseRow &gt; 0. The tooltip is shown only in
        /// Belegmaster mode, the only mode where a state other than green can occur.
        /// </summary>
        private void docImportGrid_MouseHoverCell(object sender, EventArgs e)
        {
            if (docImportGrid.MouseCol == colStatus && docImportGrid.MouseRow > 0 && mode == ImportMode.Belegmaster)
            {
                // The bound grid row hands back its ImportDocument through DataSource.
                ImportDocument doc = docImportGrid.Rows[docImportGrid.MouseRow].DataSource as ImportDocument;
                if (doc != null)
                {
                    docStatusTT.SetToolTip(docImportGrid, doc.StateMsg);
                }
            }
        }
        #region Laden der Dokumente
        /// <summary>
        /// The browser opens on the current folder when that folder exists. The chosen folder is
        /// also stored as the current profile's SourceDirectory.
        /// </summary>
        private void folderBn_Click(object sender, EventArgs e)
        {
            DocumentImportGroup documentImportGroup = profilCB.SelectedItem as DocumentImportGroup;
            if (Directory.Exists(folderTxt.Text))
            {
                folderBrowserDialog.SelectedPath = folderTxt.Text;
            }
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                folderTxt.Text = folderBrowserDialog.SelectedPath;
                if (documentImportGroup != null)
                {
                    documentImportGroup.SourceDirectory = folderBrowserDialog.SelectedPath;
                }
            }
            // The reload runs even when the browser is cancelled, using whatever SelectedPath
            // holds then. An empty or missing path makes the worker finish with no result, leaving
            // the list empty.
            documents.Clear();
            ShowProgressBar(true);
            SetControls(false);
            loadFilesBW.RunWorkerAsync(folderBrowserDialog.SelectedPath);
        }

        /// <summary>
        /// Worker thread. It returns its list through e.Result and leaves the result null when the
        /// path is empty or missing.
        /// </summary>
        private void loadFilesBW_DoWork(object sender, DoWorkEventArgs e)
        {
            string path = (string)e.Argument;
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return;
            }

            loadFilesBW.ReportProgress(0, "Lade Dokumente...");

            var aimportdocs = new List<ImportDocument>();
            var files = Directory.GetFiles(path);
            // cnt counts only accepted files, while total counts every file in the folder. With 10
            // files of which 4 are accepted, the last report is 4 * 100 / 10 = 40.
            var cnt = 1;
            var total = files.Length;
            foreach (var file in files)
            {
                // The lower-cased extension is the value looked up in AllowedBmExtensions in
                // Belegmaster mode.
                var extension = Path.GetExtension(file).ToLower();
                if (mode == ImportMode.DTS)
                {
                    if (dtsProperties.GetItemTypFormFile(file) == ItemTypEnum.Unbekannt)
                    {
                        continue;
                    }
                }
                else if (mode == ImportMode.Belegmaster)
                {
                    if (!DocumentImport.AllowedBmExtensions.Contains(extension))
                    {
                        continue;
                    }
                }

                var fileInfo = new FileInfo(file);
                loadFilesBW.ReportProgress(cnt * 100 / total, $"Analysiere Dokument: {fileInfo.Name}");

                var idoc = new ImportDocument(fileInfo, this.mode);

                // Nur für Belegmaster!
                if (mode == ImportMode.Belegmaster && !idoc.IsPDF)
                {
                    // Only non-PDF files get the DPI check. PDFs keep Has300DPI false, which
                    // ImportState ignores for them.
                    idoc.Has300DPI = DocumentImport.CheckDPI(fileInfo);
                }

                aimportdocs.Add(idoc);
                
                cnt++;
            }
            e.Result = aimportdocs;
        }

        /// <summary>
        /// Runs on the UI thread. A null result, from an invalid path, keeps the current list;
        /// otherwise the list is replaced wholesale.
        /// </summary>
        private void loadFilesBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                documents.Clear();
                documents.AddRange((List<ImportDocument>) e.Result);
            }
            ShowProgressBar(false);
            SetControls(true);
            SetImportButton();
        }
        #endregion

        #region Dokumentenimport
        /// <summary>
        /// The worker gets a snapshot list of the rows selected at the time of the click.
        /// </summary>
        private void importBn_Click(object sender, EventArgs e)
        {
            ShowProgressBar(true);
            SetControls(false);
            importFilesBW.RunWorkerAsync(SelectedImportDocuments);
        }
        
        /// <summary>
        /// Worker thread. Each selected file is copied on its own, so one failing copy does not
        /// stop the others. e.Result holds the destinations that were copied.
        /// </summary>
        private void importFilesBW_DoWork(object sender, DoWorkEventArgs e)
        {
            var idocs = e.Argument as List<ImportDocument>;
            if (idocs == null)
            {
                return;
            }
            var paths = new List<string>();
            var cnt = 1;

            foreach (ImportDocument idoc in idocs)
            {
                try
                {
                    // cnt starts at 1, so with 4 documents the reports read 25, 50, 75 and 100.
                    importFilesBW.ReportProgress(cnt * 100 / idocs.Count,
                                                 string.Format("Dokument {0} wird importiert", idoc.Name));
                    string dest;
                    var filename = idoc.Name;
                    // OSCommon.DeleteBadFileChars ist in ihrer benutzenden Form zu rigide. Im 
                    // Gegensatz dazu werden in der neuen Implementierung nur tatsächliche Sonderzeichen
                    // aus dem Dateinamen entfernt.
                    filename = filename.Replace("&", "");
                    filename = filename.Replace("€", "");
                    if (mode == ImportMode.DTS)
                    {
                        // The destination is built by joining the directory and the cleaned file
                        // name with a backslash.
                        dest = dtsProperties.GetCategoryUploadPath(DTSCategoryEnum.Eingang) + @"\" + filename;
                    }
                    else
                    {
                        // In Belegmaster mode, every file goes to the path returned for
                        // Allgemein/Unbekannt.
                        dest = bmProperties.GetCategoryPath(BmCategoryType.Allgemein, BmPageType.Unbekannt) + @"\" +
                               filename;
                    }

                    // Overwrite is on, so a file of the same name already at the destination is
                    // replaced. This also happens to an earlier copy in the same run when two
                    // names match once "&" and "€" are removed.
                    File.Copy(idoc.DocumentPath, dest, true);
                    // The destination is recorded after the copy, so a document whose copy throws
                    // is not listed in the result.
                    paths.Add(dest);
                }
                catch (Exception ee)
                {
                    // The error goes to ExceptionHandler.Show and the loop moves on to the next
                    // document.
                    ExceptionHandler.Show(ee);
                }

                cnt++;
            }

            e.Result = paths;
        }

        /// <summary>
        /// Stores the copied paths, raises ImportedDocumentsEvent with that same list and closes
        /// the dialog. Subscribers therefore run before Close.
        /// </summary>
        private void importFilesBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                var paths = e.Result as List<string>;
                importedDocuments.Clear();
                importedDocuments.AddRange(paths);
                OnImportedDocuments(paths);
            }
            ShowProgressBar(false);
            SetControls(true);
            Close();
        }
        #endregion

        #region Public Events & Methods
        public event EventHandler<ImportedDocumentsEventArgs> ImportedDocumentsEvent;

        /// <summary>
        /// Raising is skipped when nobody has subscribed.
        /// </summary>
        protected virtual void OnImportedDocuments(List<string> docPaths)
        {
            if (ImportedDocumentsEvent != null)
            {
                ImportedDocumentsEvent(this, new ImportedDocumentsEventArgs(docPaths));
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Control setup. The grid's columns and styles come from resource strings. The Fill-docked
        /// genPanel is added first so the panels docked at the top and bottom are laid out before
        /// it and it takes the space left between them. Both workers share report_ProgressChanged.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DocumentImportDialog));
            docImportGrid = new C1FlexGrid();
            docImportBindingSource = new BindingSource(components);
            cancelBn = new Button();
            importBn = new Button();
            folderTxt = new TextBox();
            folderBn = new Button();
            folderBrowserDialog = new FolderBrowserDialog();
            loadFilesBW = new BackgroundWorker();
            docStatusTT = new ToolTip(components);
            statusStrip1 = new StatusStrip();
            progressBar = new ToolStripProgressBar();
            statusLb = new ToolStripStatusLabel();
            quellverzeichnisLb = new Label();
            importFilesBW = new BackgroundWorker();
            genPanel = new Panel();
            buttonPanel = new Panel();
            bmProfilPanel = new Panel();
            profilCB = new ComboBox();
            label2 = new Label();
            bmDestPanel = new Panel();
            destinationCB = new ComboBox();
            zielverzeichnisLb = new Label();
            ((ISupportInitialize)docImportGrid).BeginInit();
            ((ISupportInitialize)docImportBindingSource).BeginInit();
            statusStrip1.SuspendLayout();
            genPanel.SuspendLayout();
            buttonPanel.SuspendLayout();
            bmProfilPanel.SuspendLayout();
            bmDestPanel.SuspendLayout();
            SuspendLayout();
            // 
            // docImportGrid
            // 
            docImportGrid.AllowDragging = AllowDraggingEnum.None;
            docImportGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            docImportGrid.AutoGenerateColumns = false;
            docImportGrid.AutoSearch = AutoSearchEnum.FromCursor;
            docImportGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            docImportGrid.ColumnInfo = resources.GetString("docImportGrid.ColumnInfo");
            docImportGrid.Cursor = Cursors.Default;
            docImportGrid.DataSource = docImportBindingSource;
            docImportGrid.ExtendLastCol = true;
            docImportGrid.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            docImportGrid.ForeColor = Color.Black;
            docImportGrid.Location = new Point(12, 32);
            docImportGrid.Name = "docImportGrid";
            docImportGrid.Rows.Count = 1;
            docImportGrid.Rows.DefaultSize = 18;
            docImportGrid.SelectionMode = SelectionModeEnum.RowRange;
            docImportGrid.Size = new Size(501, 265);
            docImportGrid.StyleInfo = resources.GetString("docImportGrid.StyleInfo");
            docImportGrid.TabIndex = 15;
            docImportGrid.MouseHoverCell += new EventHandler(docImportGrid_MouseHoverCell);
            // 
            // cancelBn
            // 
            cancelBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelBn.DialogResult = DialogResult.Cancel;
            cancelBn.Location = new Point(438, 12);
            cancelBn.Name = "cancelBn";
            cancelBn.Size = new Size(75, 23);
            cancelBn.TabIndex = 16;
            cancelBn.Text = "Abbrechen";
            cancelBn.UseVisualStyleBackColor = true;
            cancelBn.Click += new EventHandler(cancelBn_Click);
            // 
            // importBn
            // 
            importBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            importBn.Location = new Point(357, 12);
            importBn.Name = "importBn";
            importBn.Size = new Size(75, 23);
            importBn.TabIndex = 17;
            importBn.Text = "Importieren";
            importBn.UseVisualStyleBackColor = true;
            importBn.Click += new EventHandler(importBn_Click);
            // 
            // folderTxt
            // 
            folderTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            folderTxt.Location = new Point(102, 6);
            folderTxt.Name = "folderTxt";
            folderTxt.ReadOnly = true;
            folderTxt.Size = new Size(380, 20);
            folderTxt.TabIndex = 18;
            // 
            // folderBn
            // 
            folderBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            folderBn.Location = new Point(488, 4);
            folderBn.Name = "folderBn";
            folderBn.Size = new Size(25, 23);
            folderBn.TabIndex = 19;
            folderBn.Text = "...";
            folderBn.UseVisualStyleBackColor = true;
            folderBn.Click += new EventHandler(folderBn_Click);
            // 
            // folderBrowserDialog
            // 
            folderBrowserDialog.Description = "Auswahl des Importordners";
            // 
            // loadFilesBW
            // 
            loadFilesBW.WorkerReportsProgress = true;
            loadFilesBW.DoWork += new DoWorkEventHandler(loadFilesBW_DoWork);
            loadFilesBW.ProgressChanged += new ProgressChangedEventHandler(report_ProgressChanged);
            loadFilesBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(loadFilesBW_RunWorkerCompleted);
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { progressBar, statusLb });
            statusStrip1.Location = new Point(0, 417);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(525, 22);
            statusStrip1.TabIndex = 20;
            statusStrip1.Text = "statusStrip1";
            // 
            // progressBar
            // 
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(100, 16);
            progressBar.Visible = false;
            // 
            // statusLb
            // 
            statusLb.Name = "statusLb";
            statusLb.Size = new Size(0, 17);
            statusLb.Visible = false;
            // 
            // quellverzeichnisLb
            // 
            quellverzeichnisLb.AutoSize = true;
            quellverzeichnisLb.Location = new Point(12, 9);
            quellverzeichnisLb.Name = "quellverzeichnisLb";
            quellverzeichnisLb.Size = new Size(84, 13);
            quellverzeichnisLb.TabIndex = 21;
            quellverzeichnisLb.Text = "Quellverzeichnis";
            // 
            // importFilesBW
            // 
            importFilesBW.WorkerReportsProgress = true;
            importFilesBW.DoWork += new DoWorkEventHandler(importFilesBW_DoWork);
            importFilesBW.ProgressChanged += new ProgressChangedEventHandler(report_ProgressChanged);
            importFilesBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(importFilesBW_RunWorkerCompleted);
            // 
            // genPanel
            // 
            genPanel.Controls.Add(quellverzeichnisLb);
            genPanel.Controls.Add(docImportGrid);
            genPanel.Controls.Add(folderTxt);
            genPanel.Controls.Add(folderBn);
            genPanel.Dock = DockStyle.Fill;
            genPanel.Location = new Point(0, 33);
            genPanel.Name = "genPanel";
            genPanel.Size = new Size(525, 300);
            genPanel.TabIndex = 22;
            // 
            // buttonPanel
            // 
            buttonPanel.Controls.Add(cancelBn);
            buttonPanel.Controls.Add(importBn);
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.Location = new Point(0, 369);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new Size(525, 48);
            buttonPanel.TabIndex = 23;
            // 
            // bmProfilPanel
            // 
            bmProfilPanel.Controls.Add(profilCB);
            bmProfilPanel.Controls.Add(label2);
            bmProfilPanel.Dock = DockStyle.Top;
            bmProfilPanel.Location = new Point(0, 0);
            bmProfilPanel.Name = "bmProfilPanel";
            bmProfilPanel.Size = new Size(525, 33);
            bmProfilPanel.TabIndex = 22;
            // 
            // profilCB
            // 
            profilCB.DropDownStyle = ComboBoxStyle.DropDownList;
            profilCB.FormattingEnabled = true;
            profilCB.Location = new Point(102, 6);
            profilCB.Name = "profilCB";
            profilCB.Size = new Size(220, 21);
            profilCB.TabIndex = 1;
            profilCB.SelectedIndexChanged += new EventHandler(profilCB_SelectedIndexChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 9);
            label2.Name = "label2";
            label2.Size = new Size(69, 13);
            label2.TabIndex = 0;
            label2.Text = "Profilauswahl";
            // 
            // bmDestPanel
            // 
            bmDestPanel.Controls.Add(destinationCB);
            bmDestPanel.Controls.Add(zielverzeichnisLb);
            bmDestPanel.Dock = DockStyle.Bottom;
            bmDestPanel.Location = new Point(0, 333);
            bmDestPanel.Name = "bmDestPanel";
            bmDestPanel.Size = new Size(525, 36);
            bmDestPanel.TabIndex = 22;
            // 
            // destinationCB
            // 
            destinationCB.DropDownStyle = ComboBoxStyle.DropDownList;
            destinationCB.FormattingEnabled = true;
            destinationCB.Location = new Point(102, 6);
            destinationCB.Name = "destinationCB";
            destinationCB.Size = new Size(220, 21);
            destinationCB.TabIndex = 2;
            destinationCB.SelectedIndexChanged += new EventHandler(destinationCB_SelectedIndexChanged);
            // 
            // zielverzeichnisLb
            // 
            zielverzeichnisLb.AutoSize = true;
            zielverzeichnisLb.Location = new Point(12, 9);
            zielverzeichnisLb.Name = "zielverzeichnisLb";
            zielverzeichnisLb.Size = new Size(77, 13);
            zielverzeichnisLb.TabIndex = 0;
            zielverzeichnisLb.Text = "Zielverzeichnis";
            // 
            // DocumentImportDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(525, 439);
            Controls.Add(genPanel);
            Controls.Add(bmProfilPanel);
            Controls.Add(bmDestPanel);
            Controls.Add(buttonPanel);
            Controls.Add(statusStrip1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "DocumentImportDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Copy";
            ((ISupportInitialize)docImportGrid).EndInit();
            ((ISupportInitialize)docImportBindingSource).EndInit();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            genPanel.ResumeLayout(false);
            genPanel.PerformLayout();
            buttonPanel.ResumeLayout(false);
            bmProfilPanel.ResumeLayout(false);
            bmProfilPanel.PerformLayout();
            bmDestPanel.ResumeLayout(false);
            bmDestPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region public enums und structs

        /// <summary>
        /// Row states shown as icons in the status column through the image map.
        /// </summary>
        public enum DocumentImportColor
        {
            Green,
            Yellow,
            Red
        }

        #endregion
        #region private enums und structs

        /// <summary>
        /// Members start at 1, so default(ImportMode) matches neither member.
        /// </summary>
        internal enum ImportMode
        {
            DTS = 1,
            Belegmaster = 2,
        }

        /// <summary>
        /// One row of the grid, wrapping a FileInfo. Its state is worked out on each read from the
        /// file type, the DPI flag, the size and the mode.
        /// </summary>
        public class ImportDocument
        {
            private readonly FileInfo info;
            readonly ImportMode mode;
            private bool selected;

            /// <summary>
            /// Size limit in bytes, applied only to non-PDF files in Belegmaster mode.
            /// </summary>
            public const int MAX_SIZE = 150000; // 150kByte

            internal ImportDocument(FileInfo info, ImportMode mode)
            {
                this.info = info;
                this.mode = mode;
            }

            /// <summary>
            /// Writes are ignored while the row is Red, so a red row stays unselected whatever the
            /// grid sends.
            /// </summary>
            public bool Selected
            {
                get { return this.selected; }
                set
                {
                    if (this.ImportState != DocumentImportColor.Red)
                    {
                        this.selected = value;    
                    }
                }
            }

            public string Name
            {
                get { return info.Name; }
            }

            public string DocumentPath
            {
                get { return info.FullName; }
            }

            /// <summary>
            /// Byte count with culture-specific grouping: 150000 shows as "150,000" or "150.000"
            /// depending on the culture.
            /// </summary>
            public string Size
            {
                get { return info.Length.ToString("#,##0"); }
            }

            public bool Has300DPI { get; set; }

            public bool IsPDF
            {
                get { return info.Extension.ToLower() == ".pdf"; }
            }

            /// <summary>
            /// Always true in DTS mode. In Belegmaster mode, 150000 bytes passes and 150001 does
            /// not.
            /// </summary>
            public bool PossibleSize
            {
                get { return mode != ImportMode.Belegmaster || info.Length <= MAX_SIZE; }
            }

            public DateTime CreationTime
            {
                get { return this.info.CreationTime; }
            }

            /// <summary>
            /// Red outranks Yellow. A 200,000-byte TIFF without 300 DPI is Red; the same file with
            /// 300 DPI is Yellow because 200000 &gt; 150000. PDFs and every DTS row are Green.
            /// </summary>
            public DocumentImportColor ImportState
            {
                get
                {
                    if (!IsPDF && !Has300DPI && mode == ImportMode.Belegmaster)
                    {
                        return DocumentImportColor.Red;
                    }
                    if (!IsPDF && !PossibleSize && mode == ImportMode.Belegmaster)
                    {
                        return DocumentImportColor.Yellow;
                    }
                    return DocumentImportColor.Green;
                }
            }

            /// <summary>
            /// Collects one line per problem, each ending in a newline. It is an empty string when
            /// neither check fails.
            /// </summary>
            public string StateMsg
            {
                get
                {
                    string msg = string.Empty;
                    if (!IsPDF && !Has300DPI)
                    {
                        msg += "Das Dokument hat keine 300 DPI." + Environment.NewLine;
                    }
                    if (!IsPDF && !this.PossibleSize)
                    {
                        msg += "Das Dokument ist zu groß." + Environment.NewLine;
                    }
                    return msg;
                }
            }
        }
        #endregion
    }
}
