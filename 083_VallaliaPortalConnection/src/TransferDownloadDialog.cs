/*
 * Shows a dialog that fetches the list of documents available for download, lets the user tick
 * which ones to fetch, and runs the download while reporting per-file progress in a grid. On load
 * a DownloadList worker is started, and its ListDownloadComplete callback fills the grid. Archived
 * documents stay hidden unless the archive checkbox is ticked. The Download button builds a
 * Download worker from the ticked, visible rows. That worker's status and completion callbacks
 * update the row texts and pass each finished file to the FileDownloadComplete delegate given by
 * the caller. Worker callbacks are marshalled onto the UI thread, and the closing paths check
 * _finish and whether a Download is running before closing.
 */
using System;
using System.Windows.Forms;
using Vallalia.Portal.Proxy;

namespace Vallalia.Portal.Connection
{
    public class TransferDownloadDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Fetches the list of downloadable documents and reports it to ListDownloadComplete; that
        /// callback also locks on this object while it marshals to the UI thread.
        /// </summary>
        private DownloadList _listdown;
        private AuthInfo _auth;
        /// <summary>
        /// The current download run: null until the Download button is clicked, then replaced on
        /// each click. The callbacks lock on it, and the edit, selection and close handlers check
        /// IsRunning on it.
        /// </summary>
        private Download downld;
        /// <summary>
        /// The caller's callback, invoked on the UI thread once for each document that reports
        /// FileFinished.
        /// </summary>
        private FileDownloadComplete _delegate;
        /// <summary>
        /// Set from downld.IsFinished once the downloads complete; when true, Cancel and closing
        /// end the dialog with OK without asking.
        /// </summary>
        private bool _finish;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1FlexGrid.C1FlexGrid _c1Flex;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnSelectNone;
        private CheckBox _archiv;

        #endregion Windows Form Designer generated code

        /// <summary>
        /// The list fetch is only prepared here and is started later, in the Load handler.
        /// </summary>
        public TransferDownloadDialog(AuthInfo auth, FileDownloadComplete fileComplete)
        {
            InitializeComponent();
            _auth = auth;
            _delegate = fileComplete;
            _listdown = new DownloadList(_auth, new DownloadListComplete(ListDownloadComplete));
            _finish = false;
        }

        private void TransferDownloadDialog_Load(object sender, EventArgs e)
        {
            _listdown.Start();
            _finish = false;
        }

        /// <summary>
        /// Callback of the list fetch, which may arrive on a worker thread. Off the UI thread it
        /// re-enters itself through Invoke, which blocks the caller until the UI thread has run it,
        /// and it skips that if the fetch was stopped. On the UI thread it rebuilds the grid with
        /// columns 0 ticked, 1 category and file name, 2 MdNr, 3 date and 4 status text, keeping
        /// the document in UserData.
        /// </summary>
        private void ListDownloadComplete(DownloadStatusEnum status, DownloadDocumentList list, string message)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                lock (_listdown)
                {
                    if (!_listdown.IsStopped)
                        Invoke(new DownloadListComplete(ListDownloadComplete), status, list, message);
                }
            }
            else
            {
                // Drops all data rows and keeps only the fixed header rows, so a repeated callback
                // does not duplicate entries.
                _c1Flex.Rows.Count = _c1Flex.Rows.Fixed;
                if (status == DownloadStatusEnum.Finished)
                {
                    if (list.Count > 0)
                    {
                        bool newDocFound = false;
                        foreach (DownloadDocument doc in list)
                        {
                            var newRow = _c1Flex.Rows.Add();

                            // Archived documents start unticked and hidden, new ones ticked and
                            // queued. For example, a document with Archiv false gets true in
                            // column 0 and InQueue in column 4, and its row is visible.
                            newRow[0] = !doc.Archiv;
                            newRow[1] = getCategoryName(doc.Category) + ": " + doc.Filename;
                            newRow[2] = doc.MdNr;
                            newRow[3] = doc.Date;

                            if (!doc.Archiv)
                            {
                                newRow[4] = Properties.Resources.InQueue;
                                newDocFound = true;
                            }
                            else
                                newRow[4] = "";
                            newRow.UserData = doc;
                            newRow.Visible = !doc.Archiv;
                        }
                        // Every listed document is archived, so no row is visible. The user either
                        // reveals the archive, which unhides those rows, or the dialog closes with
                        // OK.
                        if (!newDocFound)
                        {
                            if (MessageBox.Show(Properties.Resources.NoDocsForDownloadShowArchiv, Properties.Resources.DatenUndDokumenteTransfer, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                _archiv.Checked = true;
                                // The handler is also called directly, so the archived rows become
                                // visible even when Checked was already true and no CheckedChanged
                                // event fires.
                                _archiv_CheckedChanged(this, EventArgs.Empty);
                                return;
                            }
                            else
                            {
                                DialogResult = System.Windows.Forms.DialogResult.OK;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // An empty list ends the dialog with OK after an information message.
                        MessageBox.Show(Properties.Resources.NoDocsForDownloading, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        return;
                    }
                }
                else if (status == DownloadStatusEnum.Warning)
                {
                    // A Warning status shows the worker's message as information, and any other
                    // status that is not Finished is shown as an error; both close the dialog with
                    // OK.
                    MessageBox.Show(message, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    MessageBox.Show(message, Properties.Resources.FehlerBeimAbrufen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
        }
        /// <summary>
        /// Maps a category to its display label. Dtaus and DtausSepa share one label, and any
        /// category not listed falls back to CategorieNameUnknown.
        /// </summary>
        private string getCategoryName(DtsCategoryEnum cat)
        {
            switch (cat)
            {
                case DtsCategoryEnum.Dtaus:
                case DtsCategoryEnum.DtausSepa:
                    return Properties.Resources.CategorieNameFibuDTAUS;
                case DtsCategoryEnum.Importdateien:
                    return Properties.Resources.CategorieNameFibuImportdateien;
                case DtsCategoryEnum.Kanzleidokumente:
                    return Properties.Resources.CategorieNameKanzleidokumente;

                case DtsCategoryEnum.Kontoauszüge:
                    return Properties.Resources.CategorieNameFibuKontoauszuege;

                case DtsCategoryEnum.LohnGehalt:
                    return Properties.Resources.CategorieNameLohnUndGehalt;
                case DtsCategoryEnum.Rechnungswesen:
                    return Properties.Resources.CategorieNameRechnungswesen;
                case DtsCategoryEnum.Steuerbescheide:
                    return Properties.Resources.CategorieNameSteuerbescheide;
                default:
                    return Properties.Resources.CategorieNameUnknown;
            }
        }

        /// <summary>
        /// Ignored while a download runs. Reads the tick in column 0 of the edited row: ticking
        /// queues the row and enables Download, while unticking clears the status and enables
        /// Download only if some other data row is still ticked.
        /// </summary>
        private void _c1Flex_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Local copy, so the null check and IsRunning read the same object.
            Download test = downld;
            if (test != null && test.IsRunning)
                return;
            if ((bool)_c1Flex.Rows[e.Row][0])
            {
                _c1Flex.Rows[e.Row][4] = Properties.Resources.InQueue;
                btnDownload.Enabled = true;
            }
            else
            {
                _c1Flex.Rows[e.Row][4] = "";
                bool skip = true;
                bool anyDoc = false;
                // The skip flag passes over the first enumerated row, the header. Row visibility
                // is not checked here.
                foreach (C1.Win.C1FlexGrid.Row row in _c1Flex.Rows)
                {
                    if (skip)
                        skip = false;
                    else if ((bool)row[0])
                    {
                        anyDoc = true;
                        break;
                    }
                }
                btnDownload.Enabled = anyDoc;
            }
        }

        /// <summary>
        /// Collects the documents of rows that are both ticked and visible, skipping the first row,
        /// and starts a new Download with them; the button is then disabled.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            DownloadDocumentList list = new DownloadDocumentList();
            bool skip = true;
            foreach (C1.Win.C1FlexGrid.Row row in _c1Flex.Rows)
            {
                if (skip)
                    skip = false;
                else if ((bool)row[0])
                {
                    if (row.Visible)
                        list.Add(row.UserData as DownloadDocument);
                }
            }
            downld = new Download(_auth, list, new DownloadStatusChanged(DownloadStatusChange), new DownloadsComplete(DownloadsComplete));
            downld.Start();
            btnDownload.Enabled = false;
        }

        /// <summary>
        /// Per-file progress callback. Off the UI thread it is queued with BeginInvoke, so the
        /// worker does not wait. On the UI thread the message goes into column 4 of the row whose
        /// UserData is the same object as doc, and a FileFinished status passes doc to the caller's
        /// delegate.
        /// </summary>
        private void DownloadStatusChange(DownloadStatusEnum status, DownloadDocument doc, string message)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                lock (downld)
                {
                    if (!downld.IsStopped)
                        BeginInvoke(new DownloadStatusChanged(DownloadStatusChange), status, doc, message);
                }
            }
            else
            {
                foreach (C1.Win.C1FlexGrid.Row row in _c1Flex.Rows)
                {
                    if (((object)row.UserData) == ((object)doc))
                    {
                        row[4] = message;
                    }
                }
                if (status == DownloadStatusEnum.FileFinished)
                {
                    _delegate(doc);
                }
            }
        }

        /// <summary>
        /// Final callback of the download run, marshalled with Invoke under the downld lock like
        /// the list callback. It reports success only for Finished, sets DialogResult to OK,
        /// relabels Cancel as OK and records in _finish whether the run finished.
        /// </summary>
        private void DownloadsComplete(DownloadStatusEnum status)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                lock (downld)
                {
                    if (!downld.IsStopped)
                        Invoke(new DownloadsComplete(DownloadsComplete), status);
                }
            }
            else
            {
                if (status == DownloadStatusEnum.Finished)
                    MessageBox.Show(Properties.Resources.AllDocsSucDownloaded, Properties.Resources.DatenUndDokumenteTransfer, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(Properties.Resources.FehlerBeimAbrufen, Properties.Resources.DatenUndDokumenteTransfer, MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = System.Windows.Forms.DialogResult.OK;
                btnCancel.Text = Properties.Resources.OK;
                _finish = downld.IsFinished;
            }
        }

        /// <summary>
        /// After a finished run the dialog closes with OK. While a download runs the user is asked:
        /// Yes stops the worker and waits with Join before closing with Cancel, and No leaves it
        /// running. Otherwise the dialog closes with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_finish)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }
            Download test = downld;
            if (test != null && test.IsRunning)
            {
                if (MessageBox.Show(Properties.Resources.TransferNotComplete, Properties.Resources.Transfer, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    downld.Stop();
                    downld.Join();
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Applies the same decisions as btnCancel_Click to every other close; answering No sets
        /// e.Cancel, so the form stays open while the download runs.
        /// </summary>
        private void TransferDownloadDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_finish)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }
            Download test = downld;
            if (test != null && test.IsRunning)
            {
                if (MessageBox.Show(Properties.Resources.TransferNotComplete, Properties.Resources.Transfer, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    downld.Stop();
                    downld.Join();
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
                else
                    e.Cancel = true;
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            SelectRows(true);
        }

        /// <summary>
        /// Ticks or unticks every visible data row and sets its status text to match; hidden
        /// archived rows are left alone. The first enumerated row, the header, is only used to set
        /// the Download button to the value of all.
        /// </summary>
        private void SelectRows(bool all)
        {
            // While a download runs, the rows and the Download button stay as they are.
            Download test = downld;
            if (test != null && test.IsRunning)
                return;
            bool skip = true;
            foreach (C1.Win.C1FlexGrid.Row row in _c1Flex.Rows)
            {
                if (skip)
                {
                    btnDownload.Enabled = all;
                    skip = false;
                    continue;
                }
                if (row.Visible)
                {
                    row[0] = all;

                    row[4] = all ? Properties.Resources.InQueue : "";
                }
            }
        }

        private void btnSelectNone_Click(object sender, EventArgs e)
        {
            SelectRows(false);
        }

        /// <summary>
        /// Every archived row is unticked and cleared, and its visibility follows the checkbox, so
        /// hiding archived rows also takes them out of the selection that btnDownload_Click
        /// collects.
        /// </summary>
        private void _archiv_CheckedChanged(object sender, EventArgs e)
        {
            foreach (C1.Win.C1FlexGrid.Row row in _c1Flex.Rows)
            {
                if (row.UserData is DownloadDocument d && d.Archiv)
                {
                    row[0] = false;
                    row[4] = "";
                    row.Visible = _archiv.Checked;
                }
            }
        }
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferDownloadDialog));
            this._c1Flex = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnSelectNone = new System.Windows.Forms.Button();
            this._archiv = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this._c1Flex)).BeginInit();
            this.SuspendLayout();
            // 
            // _c1Flex
            // 
            this._c1Flex.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this._c1Flex.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            resources.ApplyResources(this._c1Flex, "_c1Flex");
            this._c1Flex.ExtendLastCol = true;
            this._c1Flex.Name = "_c1Flex";
            this._c1Flex.Rows.DefaultSize = 18;
            this._c1Flex.Rows.Count = 2;
            this._c1Flex.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this._c1Flex.StyleInfo = resources.GetString("_c1Flex.StyleInfo");
            this._c1Flex.Tree.Column = 0;
            this._c1Flex.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.SimpleLeaf;
            this._c1Flex.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this._c1Flex_AfterEdit);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnDownload
            // 
            resources.ApplyResources(this.btnDownload, "btnDownload");
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnSelectNone
            // 
            resources.ApplyResources(this.btnSelectNone, "btnSelectNone");
            this.btnSelectNone.Name = "btnSelectNone";
            this.btnSelectNone.UseVisualStyleBackColor = true;
            this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
            // 
            // _archiv
            // 
            resources.ApplyResources(this._archiv, "_archiv");
            this._archiv.Name = "_archiv";
            this._archiv.UseVisualStyleBackColor = true;
            this._archiv.CheckedChanged += new System.EventHandler(this._archiv_CheckedChanged);
            // 
            // TransferDownloadDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._archiv);
            this.Controls.Add(this.btnSelectNone);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._c1Flex);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransferDownloadDialog";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TransferDownloadDialog_FormClosing);
            this.Load += new System.EventHandler(this.TransferDownloadDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this._c1Flex)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
