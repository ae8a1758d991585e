/*
 * Lets the user assign .htv template files found on disk to template groups, either by dragging
 * them or by moving templates between groups. A BackgroundWorker scans a fixed subfolder of the
 * drive path recursively into a tree of Ordner nodes. That tree is then drawn into a tree grid
 * beside an EditVorlagenGruppenControl, whose toolbar items are moved into this control's own
 * toolbar. Init must be called first: it copies the group list, starts the scan, drops templates
 * whose files no longer exist and hands the list to the group control. Dragging a grid row links
 * its file into the group under the mouse, while dragging inside the group control moves a
 * template between groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Properties;
using Vallalia.Kanzlei.Text;

namespace DrariRia.Controls.Edit
{
    internal class EditVorlagenDokumentControl : UserControl
    {
        /// <summary>
        /// One directory node of the scanned tree: its path, the .htv files directly inside it, and
        /// those subfolders that hold at least one .htv file somewhere below them.
        /// </summary>
        private class Ordner
        {
            public Ordner()
            {
                // Both lists are created here, so GetSubfolders can add to Dateien and
                // AddSubFolder can iterate without null checks.
                this.Unterordner = new List<Ordner>();
                this.Dateien = new List<string>();
            }

            public string Pfad { get; set; }

            public List<Ordner> Unterordner { get; set; }

            public List<string> Dateien { get; set; }
        }
        
        /// <summary>
        /// Root path passed to Init; it is the base for DokumentenDir and for resolving template
        /// files through GetFile and ConvertFromFile.
        /// </summary>
        private string laufwerk;

        /// <summary>
        /// Holds the root Ordner of the last completed scan; it is cleared and refilled in
        /// readDirsBW_RunWorkerCompleted.
        /// </summary>
        private readonly List<Ordner> docDir;

        /// <summary>
        /// Cached scan root, filled lazily by the DokumentenDir getter.
        /// </summary>
        private string dokumentenDir;
        /// <summary>
        /// Copy of the groups given to Init; the drop handler edits the groups in it, and
        /// VorlagenList exposes it to the caller.
        /// </summary>
        private List<FBVorlagenGruppeDokument> vorlagenList;

        private readonly int colDocTree;

        /// <summary>
        /// Set by both removal events of the group control and never reset in this class, so it
        /// reports whether anything was removed since construction.
        /// </summary>
        private bool removedVorlGruppe;
        private System.ComponentModel.IContainer components;
        private C1.Win.C1FlexGrid.C1FlexGrid dokumentGrid;
        private SplitContainer splitContainer1;
        private DragDropManager docDragDropManager;
        private Vallalia.Common.Controls.ToolStripEx bmVorlagenControlTS;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton editDocStripBn;
        private ToolStripButton newDocStripBn;
        private BackgroundWorker readDirsBW;
        private EditVorlagenGruppenControl editVorlagenGruppenControl;

        public EditVorlagenDokumentControl()
        {
            this.InitializeComponent();

            //toolstrip des dokumentcontrol
            int index = -1;
            // Inserting an item into another ToolStrip takes it out of its old owner, so the count
            // shrinks each pass and Items[0] is always the next item. With group items A and B,
            // they land at index 0 and 1, ahead of this control's separator, new and edit buttons.
            while (this.editVorlagenGruppenControl.ToolStrip.Items.Count > 0)
            {
                this.bmVorlagenControlTS.Items.Insert(++index, this.editVorlagenGruppenControl.ToolStrip.Items[0]);
            }
            // The group control's toolbar is empty at this point and is hidden so only the merged
            // toolbar shows.
            this.editVorlagenGruppenControl.ToolStrip.Visible = false;

            // Tree column index is cached once for AddSubFolder, which writes each row's caption
            // into it.
            this.colDocTree = this.dokumentGrid.Cols["Tree"].Index;

            this.docDir = new List<Ordner>();

            this.dokumentGrid.Styles["SubTotal0"].BackColor = Vallalia.Common.VallaliaColorTable.StammHeadlineBackColor;
            this.dokumentGrid.Styles["SubTotal0"].ForeColor = Vallalia.Common.VallaliaColorTable.StammHeadlineForeColor;
            // Bold style applied to folder rows in AddSubFolder; file rows use the Normal style.
            this.dokumentGrid.Styles.Add("BoldFont").Font = new Font(this.dokumentGrid.Styles.Normal.Font.FontFamily, this.dokumentGrid.Styles.Normal.Font.Size, FontStyle.Bold);
        }

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private string SelectedVorlage
        {
            get
            {
                // A Row of -1 means no selection.
                if (this.dokumentGrid.Row < 0)
                {
                    return null;
                }
                // File rows carry their full path as a string, while folder rows carry an Ordner,
                // so a folder row yields null here.
                return this.dokumentGrid.Rows[this.dokumentGrid.Row].UserData as string;
            }
            set
            {
                // Matching ignores case and selects the first row found; if no row matches, the
                // selection stays unchanged.
                foreach (Row row in this.dokumentGrid.Rows)
                {
                    var rowVal = row.UserData as string;
                    if (rowVal != null && string.Equals(rowVal, value, StringComparison.OrdinalIgnoreCase))
                    {
                        this.dokumentGrid.Select(row.Index, this.dokumentGrid.Col, true);
                        return;
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Ordner SelectedDirectory
        {
            get
            {
                if (this.dokumentGrid.Row < 0)
                {
                    return null;
                }
                var result = this.dokumentGrid.Rows[this.dokumentGrid.Row].UserData as Ordner;
                // A folder row is returned directly.
                if (result != null)
                {
                    return result;
                }
                // For a file row, the folder is taken from the row's parent node, so a new
                // template goes next to the selected file.
                var row = this.dokumentGrid.Rows[this.dokumentGrid.Row];
                if (!row.IsNode)
                {
                    return null;
                }
                var rowNode = row.Node.GetNode(NodeTypeEnum.Parent);
                result = rowNode != null ? rowNode.Row.UserData as Ordner : null;
                return result;
            }
        }

        internal List<FBVorlagenGruppeDokument> VorlagenList
        {
            get { return this.vorlagenList; }
        }

        public bool IsBusy
        {
            get
            {
                return this.readDirsBW.IsBusy;
            }
        }

        internal bool RemovedVorlGruppe
        {
            get { return this.removedVorlGruppe; }
        }

        #endregion  Properties

        #region Init

        /// <summary>
        /// The scan runs in the background while the pruning and the group control setup below run
        /// synchronously, so the two do not wait for each other.
        /// </summary>
        public void Init(IEnumerable<FBVorlagenGruppeDokument> vorlagenList, string laufwerk)
        {
            this.vorlagenList = new List<FBVorlagenGruppeDokument>(vorlagenList);
            this.laufwerk = laufwerk;

            this.LoadAsyncDocuments(string.Empty);

            foreach (FBVorlagenGruppeDokument gruppe in Fachbereich.GetFlatVorlagenGruppen(vorlagenList))
            {
                var removedList = new List<FBDokumentVorlage>();
                foreach (FBDokumentVorlage vorlage in gruppe.DokumentVorlagen)
                {
                    // Templates are resolved against the drive path; a template whose file is
                    // missing is removed from its group.
                    if (!File.Exists(vorlage.GetFile(laufwerk)))
                    {
                        removedList.Add(vorlage);
                    }
                }
                // Removals are collected first and applied after the loop, because the list cannot
                // change while it is being enumerated.
                if (removedList.Count > 0)
                {
                    gruppe.DokumentVorlagen.RemoveAll(removedList);
                }
            }
            this.DrawDataIntoGrid();
        }

        #endregion  Init

        #region EventHandling

        public void EditFinish()
        {
            this.editVorlagenGruppenControl.EditFinish();
        }

        private void newDocStripBn_Click(object sender, EventArgs e)
        {
            // SelectedDirectory also resolves a file row to its folder, so only an empty selection
            // stops here.
            if (this.SelectedDirectory == null)
            {
                System.Windows.Forms.MessageBox.Show(this, "Bitte ein Verzeichnis zum anlegen der Vorlage wählen.", "Kein Verzeichnis ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The editor opens in the chosen folder with no file name. A non-empty result is
            // passed to the rescan, so the matching row is selected once the grid is redrawn.
            string newVorlage = Vallalia.Kanzlei.Text.Korrespondenz.ShowVorlagenEditor(this, this.laufwerk, this.SelectedDirectory.Pfad, string.Empty);
            if (!string.IsNullOrEmpty(newVorlage))
            {
                this.LoadAsyncDocuments(newVorlage);
            }
        }

        private void editDocStripBn_Click(object sender, EventArgs e)
        {
            string selVorlageFile = this.SelectedVorlage;
            if (string.IsNullOrEmpty(selVorlageFile))
            {
                System.Windows.Forms.MessageBox.Show(this, "Keine Vorlage zum bearbeiten ausgewählt.", "Keine Vorlage ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The file may have been deleted after the last scan.
            if (!File.Exists(selVorlageFile))
            {
                System.Windows.Forms.MessageBox.Show(this, "Die ausgewählte Vorlage existiert nicht.", "Vorlage existiert nicht", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // No rescan follows editing, because the file already appears in the grid.
            Vallalia.Kanzlei.Text.Korrespondenz.ShowVorlagenEditor(this, this.laufwerk, Path.GetDirectoryName(selVorlageFile), Path.GetFileName(selVorlageFile));
        }

        /// <summary>
        /// Reinitializes the group control from the current vorlagenList; the document grid itself
        /// is redrawn only by DrawDokumentVorlagen.
        /// </summary>
        private void DrawDataIntoGrid()
        {
            this.editVorlagenGruppenControl.Init(this.laufwerk, null, this.vorlagenList, FBVorlagenArt.Dokument);
        }

        #region DragDrop

        private void docDragDropManager_StartDragDrop(object sender, DragDropManager.StartDragDropEventArgs e)
        {
            // The drag is cancelled by default and allowed only below, when the source has a valid
            // payload and the group control can finish any pending edit.
            e.Cancel = true;
            if (e.DragControl == this.dokumentGrid)
            {
                if (this.SelectedVorlage != null && this.editVorlagenGruppenControl.CheckFinishEditing())
                {
                    e.DisplayText = Path.GetFileName(this.SelectedVorlage);
                    e.DragDropObject = this.SelectedVorlage;
                    // A grid file is offered as a link, its path string being the payload.
                    e.Effect = DragDropEffects.Link;
                    e.Cancel = false;
                }
            }
            else if (e.DragControl == this.editVorlagenGruppenControl)
            {
                var vorlage = this.editVorlagenGruppenControl.SelectedVorlage as FBDokumentVorlage;
                if (vorlage != null && this.editVorlagenGruppenControl.CheckFinishEditing())
                {
                    e.DisplayText = vorlage.Name;
                    e.DragDropObject = vorlage;
                    // A template from the group control is offered as a move, the
                    // FBDokumentVorlage object itself being the payload.
                    e.Effect = DragDropEffects.Move;
                    e.Cancel = false;
                }
            }
        }

        private void docDragDropManager_DropControlDragOver(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            // Dropping is refused unless a string or template payload is present and the pointer
            // is over a document template group.
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(typeof(string)) || e.Data.GetDataPresent(typeof(FBDokumentVorlage)))
            {
                if (this.editVorlagenGruppenControl.MouseInVorlagenGruppe is FBVorlagenGruppeDokument)
                {
                    e.Effect = e.AllowedEffect;
                }
            }
        }

        private void docDragDropManager_DropControlDragDrop(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(string)) || e.Data.GetDataPresent(typeof(FBDokumentVorlage)))
            {
                string vPfad = null;
                if (e.Data.GetDataPresent(typeof(string)))
                {
                    vPfad = (string)e.Data.GetData(typeof(string));
                    // A dragged path whose file is gone ends the drop without any change.
                    if (!File.Exists(vPfad))
                    {
                        return;
                    }
                }
                FBDokumentVorlage vDokVorlage = null;
                if (e.Data.GetDataPresent(typeof(FBDokumentVorlage)))
                {
                    vDokVorlage = (FBDokumentVorlage)e.Data.GetData(typeof(FBDokumentVorlage));
                }
                var vorlGruppe = this.editVorlagenGruppenControl.MouseInVorlagenGruppe as FBVorlagenGruppeDokument;
                if (vorlGruppe != null)
                {
                    FBDokumentVorlage vDoc = null;
                    if (vPfad != null)
                    {
                        // The file is converted to the stored form, then its name is cut from the
                        // end to get Pfad. If the converted value were "X\brief.htv" (11 chars)
                        // with name "brief.htv" (9 chars), Remove(2) leaves "X\" as Pfad.
                        string vorlagenListPfad = FBDokumentVorlage.ConvertFromFile(this.laufwerk, vPfad);
                        string vorlagenListName = Path.GetFileName(vPfad);
                        vorlagenListPfad = vorlagenListPfad.Remove(vorlagenListPfad.Length - vorlagenListName.Length);
                        vDoc = new FBDokumentVorlage();
                        vDoc.Pfad = vorlagenListPfad;
                        vDoc.Name = vorlagenListName;
                    }
                    else if (vDokVorlage != null)
                    {
                        vDoc = vDokVorlage;
                    }
                    // A group already holding a template with the same Pfad and Name (ignoring
                    // case) is left unchanged. Dropping a template back onto its own group
                    // therefore does nothing.
                    if (!vorlGruppe.DokumentVorlagen.Exists(delegate(FBDokumentVorlage _vk) { return string.Equals(_vk.Pfad, vDoc.Pfad, StringComparison.OrdinalIgnoreCase) && string.Equals(_vk.Name, vDoc.Name, StringComparison.OrdinalIgnoreCase); }))
                    {
                        // A dropped file becomes a new template in the target group. A moved
                        // template is first taken out of its previous group, so it sits in only
                        // one group.
                        if (vPfad != null)
                        {
                            vDoc.Gruppe = vorlGruppe;
                            vorlGruppe.DokumentVorlagen.Add(vDoc);
                        }
                        else if (vDokVorlage != null)
                        {
                            ((FBVorlagenGruppeDokument)vDoc.Gruppe).DokumentVorlagen.Remove(vDoc);
                            vDoc.Gruppe = vorlGruppe;
                            vorlGruppe.DokumentVorlagen.Add(vDoc);
                        }
                        // The group control is refreshed only when a group actually changed.
                        this.DrawDataIntoGrid();
                    }
                }
            }
        }

        #endregion  DragDrop

        #region DocumentGRID

        private string DokumentenDir
        {
            get
            {
                if (string.IsNullOrEmpty(this.dokumentenDir))
                {
                    // Built lazily from the drive path on first use.
                    this.dokumentenDir = Path.Combine(this.laufwerk, @"WINHMD\vorlagen\korrespondenz");
                }
                return this.dokumentenDir;
            }
            set
            {
                // A path to a directory that does not exist is ignored, and the previous value is
                // kept.
                if (Directory.Exists(value))
                {
                    this.dokumentenDir = value;
                }
            }
        }

        /// <summary>
        /// Die eingelesenen Ordner und Vorlagen werden in der Gridansicht aufgelistet.
        /// </summary>
        private void DrawDokumentVorlagen()
        {
            // Painting is suspended while rows are rebuilt and resumed before the selection and
            // auto-sizing.
            this.dokumentGrid.Redraw = false;
            // Cutting the count down to the fixed rows removes all data rows from the previous
            // scan.
            this.dokumentGrid.Rows.Count = this.dokumentGrid.Rows.Fixed;
            foreach (var ordner in this.docDir)
            {
                this.AddSubFolder(ordner, 0);
            }
            this.dokumentGrid.Redraw = true;

            // The first data row is selected when there is one, so the toolbar buttons have a
            // target.
            if (this.dokumentGrid.Rows.Fixed < this.dokumentGrid.Rows.Count)
            {
                this.dokumentGrid.Row = this.dokumentGrid.Rows.Fixed;
            }

            this.dokumentGrid.AutoSizeCols();
        }

        private void AddSubFolder(Ordner o, int lvl)
        {
            // Rows are added in pre-order: the folder, then its files one level deeper, then each
            // subfolder recursively. The root is at level 0, its files and subfolders at level 1,
            // and a subfolder's files at level 2.
            Row r = this.dokumentGrid.Rows.Add();
            r.UserData = o;
            r.IsNode = true;
            r.Style = this.dokumentGrid.Styles["BoldFont"];
            r.Node.Level = lvl;
            // Only the last path segment is shown, while the full path stays in UserData.
            r[this.colDocTree] = Path.GetFileName(o.Pfad);
            foreach (var vorlage in o.Dateien)
            {
                r = this.dokumentGrid.Rows.Add();
                r.UserData = vorlage;
                r.IsNode = true;
                r.Style = this.dokumentGrid.Styles.Normal;
                r.Node.Level = lvl + 1;
                r[this.colDocTree] = Path.GetFileName(vorlage);
            }
            foreach (var uo in o.Unterordner)
            {
                this.AddSubFolder(uo, lvl + 1);
            }
        }

        #endregion  DocumentGRID

        #region Asyncronous click, ordner und vorlagen holen.
        private bool LoadAsyncDocuments(string selectFile)
        {
            // A scan already in progress makes this return false without queuing, so a file to
            // select passed now is dropped.
            if (!this.readDirsBW.IsBusy)
            {
                //grid enabled = false, damit spätere clicks/events verhindert werden
                this.Enabled = false;
                Application.UseWaitCursor = true;
                // The worker gets the scan root and the file to select after redrawing, packed in
                // one array that DoWork unpacks by position.
                this.readDirsBW.RunWorkerAsync(new object[] { this.DokumentenDir, selectFile });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Besorgt sich die Documente asynchron, um die Performance des Programmes nicht zu strapazieren.
        /// </summary>
        private void readDirsBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and only builds the Ordner tree; the grid is filled later on
            // the UI thread.
            object[] vorlagenInfo = (object[])e.Argument;
            string docDir = (string)vorlagenInfo[0];
            string selFile = (string)vorlagenInfo[1];

            Ordner o = new Ordner();
            o.Pfad = docDir;
            // GetSubfolders fills the root's Dateien as a side effect and returns only its
            // subfolders.
            o.Unterordner = this.GetSubfolders(o);
            e.Result = new object[] { o, selFile };
        }

        private List<Ordner> GetSubfolders(Ordner o)
        {
            List<Ordner> result = new List<Ordner>();
            try
            {
                // Holds file paths despite its name; they are sorted with the default string
                // comparer, so grid order follows this sort.
                List<string> directories = new List<string>(Directory.GetFiles(o.Pfad));
                directories.Sort();
                foreach (string file in directories)
                {
                    // Only .htv files are kept, and Contains stops the same path from being added
                    // twice.
                    if (!o.Dateien.Contains(file) && file.EndsWith(".htv", StringComparison.OrdinalIgnoreCase))
                    {
                        o.Dateien.Add(file);
                    }
                }
                List<string> dirs = new List<string>(Directory.GetDirectories(o.Pfad));
                dirs.Sort();
                foreach (string dir in dirs)
                {
                    Ordner uo = new Ordner();
                    uo.Pfad = dir;
                    uo.Unterordner = this.GetSubfolders(uo);
                    // Subfolders with no .htv file anywhere below them are left out of the tree.
                    if (uo.Dateien.Count > 0 || uo.Unterordner.Count > 0)
                    {
                        result.Add(uo);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreadable folder, is only traced. Whatever was
                // collected before the error is kept, and the partial list is returned.
                Trace.WriteLine(ex.Message);
                return result;
            }
        }

        /// <summary>
        /// Die gefunden Documente werden in das Grid eingelesen.
        /// </summary>
        private void readDirsBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string selFile = string.Empty;
            object[] vorlagenInfo = e.Result as object[];
            if (vorlagenInfo != null)
            {
                Ordner o = (Ordner)vorlagenInfo[0];
                // The previous tree is replaced only when a new root arrived.
                if (o != null)
                {
                    this.docDir.Clear();
                    this.docDir.Add(o);
                }
                selFile = (string)vorlagenInfo[1];
            }
            // The grid is redrawn even without a result, so it always reflects docDir.
            this.DrawDokumentVorlagen();
            if (!string.IsNullOrEmpty(selFile))
            {
                // Selection must come after redrawing, because it searches the newly added rows.
                this.SelectedVorlage = selFile;
            }

            Application.UseWaitCursor = false;
            //grid enabled true, um wieder für mausclicks events zugänglich zu machen
            this.Enabled = true;
        }
        #endregion  Asyncronous click, ordner und vorlagen holen.

        #endregion  EventHandling

        #region VorlagenGruppenControl

        private void editVorlagenGruppenControl_VorlagengruppeRemoved(object sender, EditVorlagenGruppenControl.VorlagengruppeRemovedEventArgs e)
        {
            // Records the removal so the caller can read it from RemovedVorlGruppe.
            this.removedVorlGruppe = true;
        }

        private void editVorlagenGruppenControl_VorlageRemoved(object sender, EditVorlagenGruppenControl.VorlageRemovedEventArgs e)
        {
            this.removedVorlGruppe = true;
        }

        #endregion  VorlagenGruppenControl

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the group control and the grid share a split container. The drag
        /// manager registers both of them as drag sources and the group control as its only drop
        /// target.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditVorlagenDokumentControl));
            DragDropManager.DragCtrl dragDropManagerDragCtrl = new DragDropManager.DragCtrl();
            DragDropManager.DragCtrl dragDropManagerDragCtrl2 = new DragDropManager.DragCtrl();
            DragDropManager.DropCtrl dragDropManagerDropCtrl = new DragDropManager.DropCtrl();
            this.dokumentGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.editVorlagenGruppenControl = new DrariRia.Controls.Edit.EditVorlagenGruppenControl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.docDragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
            this.bmVorlagenControlTS = new Vallalia.Common.Controls.ToolStripEx();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newDocStripBn = new System.Windows.Forms.ToolStripButton();
            this.editDocStripBn = new System.Windows.Forms.ToolStripButton();
            this.readDirsBW = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.dokumentGrid)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.bmVorlagenControlTS.SuspendLayout();
            this.SuspendLayout();
            // 
            // dokumentGrid
            // 
            this.dokumentGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.dokumentGrid.AllowEditing = false;
            this.dokumentGrid.AutoGenerateColumns = false;
            this.dokumentGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.dokumentGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.dokumentGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Name:\"Tree\";Style:\"TextAlign:LeftCenter;\";StyleFixed:\"Text" +
    "Align:LeftCenter;\";}\t";
            this.dokumentGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dokumentGrid.ExtendLastCol = true;
            this.dokumentGrid.Location = new System.Drawing.Point(0, 0);
            this.dokumentGrid.Name = "dokumentGrid";
            this.dokumentGrid.Rows.Count = 1;
            this.dokumentGrid.Rows.DefaultSize = 17;
            this.dokumentGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.dokumentGrid.Size = new System.Drawing.Size(371, 437);
            this.dokumentGrid.StyleInfo = resources.GetString("dokumentGrid.StyleInfo");
            this.dokumentGrid.TabIndex = 3;
            this.dokumentGrid.Tree.Column = 0;
            this.dokumentGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            // 
            // editVorlagenGruppenControl
            // 
            this.editVorlagenGruppenControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editVorlagenGruppenControl.Location = new System.Drawing.Point(0, 0);
            this.editVorlagenGruppenControl.Name = "editVorlagenGruppenControl";
            this.editVorlagenGruppenControl.Size = new System.Drawing.Size(392, 437);
            this.editVorlagenGruppenControl.TabIndex = 2;
            this.editVorlagenGruppenControl.VorlagengruppeRemoved += new System.EventHandler<DrariRia.Controls.Edit.EditVorlagenGruppenControl.VorlagengruppeRemovedEventArgs>(this.editVorlagenGruppenControl_VorlagengruppeRemoved);
            this.editVorlagenGruppenControl.VorlageRemoved += new System.EventHandler<DrariRia.Controls.Edit.EditVorlagenGruppenControl.VorlageRemovedEventArgs>(this.editVorlagenGruppenControl_VorlageRemoved);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.editVorlagenGruppenControl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dokumentGrid);
            this.splitContainer1.Size = new System.Drawing.Size(767, 437);
            this.splitContainer1.SplitterDistance = 392;
            this.splitContainer1.TabIndex = 5;
            // 
            // docDragDropManager
            // 
            dragDropManagerDragCtrl.Control = this.dokumentGrid;
            dragDropManagerDragCtrl2.Control = this.editVorlagenGruppenControl;
            this.docDragDropManager.DragControls.Add(dragDropManagerDragCtrl);
            this.docDragDropManager.DragControls.Add(dragDropManagerDragCtrl2);
            dragDropManagerDropCtrl.Control = this.editVorlagenGruppenControl;
            this.docDragDropManager.DropControls.Add(dragDropManagerDropCtrl);
            this.docDragDropManager.ParentControl = this;
            this.docDragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.docDragDropManager_StartDragDrop);
            this.docDragDropManager.DropControlDragOver += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.docDragDropManager_DropControlDragOver);
            this.docDragDropManager.DropControlDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.docDragDropManager_DropControlDragDrop);
            // 
            // bmVorlagenControlTS
            // 
            this.bmVorlagenControlTS.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.bmVorlagenControlTS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.newDocStripBn,
            this.editDocStripBn});
            this.bmVorlagenControlTS.Location = new System.Drawing.Point(0, 0);
            this.bmVorlagenControlTS.Name = "bmVorlagenControlTS";
            this.bmVorlagenControlTS.Size = new System.Drawing.Size(767, 25);
            this.bmVorlagenControlTS.TabIndex = 4;
            this.bmVorlagenControlTS.Text = "toolStrip1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // newDocStripBn
            // 
            this.newDocStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newDocStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.newDocStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newDocStripBn.Name = "newDocStripBn";
            this.newDocStripBn.Size = new System.Drawing.Size(23, 22);
            this.newDocStripBn.Text = "Neue Vorlage anlegen";
            this.newDocStripBn.Click += new System.EventHandler(this.newDocStripBn_Click);
            // 
            // editDocStripBn
            // 
            this.editDocStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editDocStripBn.Image = global::Vallalia.Properties.Resources.doc_edit;
            this.editDocStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editDocStripBn.Name = "editDocStripBn";
            this.editDocStripBn.Size = new System.Drawing.Size(23, 22);
            this.editDocStripBn.Text = "Vorlage bearbeiten";
            this.editDocStripBn.Click += new System.EventHandler(this.editDocStripBn_Click);
            // 
            // readDirsBW
            // 
            this.readDirsBW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.readDirsBW_DoWork);
            this.readDirsBW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.readDirsBW_RunWorkerCompleted);
            // 
            // EditVorlagenDokumentControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.bmVorlagenControlTS);
            this.Name = "EditVorlagenDokumentControl";
            this.Size = new System.Drawing.Size(767, 462);
            ((System.ComponentModel.ISupportInitialize)(this.dokumentGrid)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.bmVorlagenControlTS.ResumeLayout(false);
            this.bmVorlagenControlTS.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion  Component Designer generated code
    }
}
