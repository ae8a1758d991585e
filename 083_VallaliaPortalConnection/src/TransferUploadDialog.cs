/*
 * Shows the documents prepared for sending, ordered by category, and uploads them through a
 * Transfer worker while each row's status column follows the worker's messages. The constructor
 * fills the grid once; files larger than the account's MaxUploadSize get an error entry and are
 * kept out of the grid. Sending requires an authenticated AuthInfo; otherwise an AuthDialog
 * replaces it and the user must send again. Transfer callbacks are marshalled to the UI thread. A
 * Finished result sets _finish, collects the documents with upload errors for display and for
 * ErrorTransferDocuments, and closes the dialog with OK.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using Vallalia.Portal.Proxy;

namespace Vallalia.Portal.Connection
{
    public class TransferUploadDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Documents to send: read per category to fill the grid and handed to each Transfer.
        /// </summary>
        private readonly TransferDocuments _docs;

        private AuthInfo _auth;
        private bool _finish;

        /// <summary>
        /// Current upload run, null until the first send; it is also the lock object for callbacks
        /// marshalled from it.
        /// </summary>
        private Transfer _transfer;

        /// <summary>
        /// Failed documents: filled with oversized files while the grid is built, and replaced by
        /// the documents' reported upload errors after a finished transfer.
        /// </summary>
        private readonly List<TransferDocumentBase> uploadErrorList;

        /// <summary>
        /// Passed to each Transfer; it is reused across sends unless it is null or already
        /// cancelled, in which case a new one is created.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button _btnSenden;
        private System.Windows.Forms.Button _btnCancel;
        private C1.Win.C1FlexGrid.C1FlexGrid _c1Flex;

        #endregion Windows Form Designer generated code

        public TransferUploadDialog(TransferDocuments transferDokumente, AuthInfo auth)
        {
            InitializeComponent();
            _docs = transferDokumente;
            _auth = auth;
            _finish = false;
            this.uploadErrorList = new List<TransferDocumentBase>();
            FillFlexGrid();

            if (_docs.Count > 0) { _btnSenden.Enabled = true; }
        }

        private void FillFlexGrid()
        {
            _c1Flex.Rows.Count = _c1Flex.Rows.Fixed;
            // Walks the categories in enum order, from Rechnungswesen up to and including
            // MaxValue.
            for (var cat = DtsCategoryEnum.Rechnungswesen; cat <= DtsCategoryEnum.MaxValue; cat = cat + 1)
            {
                foreach (TransferDocumentDTS doc in _docs.GetDtsDocumente(cat))
                {
                    // The comparison is strict, so a file whose size equals MaxUploadSize still
                    // goes into the grid.
                    if (doc.FileSize > _auth.MaxUploadSize)
                    { 
                        doc.Error.Add("Datei für den transfer zu groß.");
                        this.uploadErrorList.Add(doc);
                    }
                    else
                    {
                        var newRow = _c1Flex.Rows.Add();
                        newRow[0] = GetCategoryName(cat) + ": " + doc.Name;
                        // Thousands-grouped size; for example, 1234567 shows as 1,234,567 under an
                        // English culture.
                        newRow[1] = doc.FileSize.ToString( "#,##0");
                        newRow[2] = Properties.Resources.InQueue;
                        newRow.UserData = doc;
                    }
                }
            }
        }

        /// <summary>
        /// If the AuthInfo is still authenticated, disables Send and starts an upload. Otherwise it
        /// asks for credentials, prefilled with the current Kanzlei and User, and stores the
        /// dialog's result; no upload starts until Send is clicked again.
        /// </summary>
        private void BtnSenden_Click(object sender, EventArgs e)
        {
            if (AuthManager.IsAuthenticated(_auth))
            {
                _btnSenden.Enabled = false;
                if (this._cancellationTokenSource == null || this._cancellationTokenSource.IsCancellationRequested)
                {
                    this._cancellationTokenSource = new CancellationTokenSource();
                }

                // Each send creates a new Transfer over _docs with the status and completion
                // callbacks below.
                _transfer = new Transfer(_auth, _docs, new TransferStatusChanged(TransStatusChange), new TransferComplete(TransComplete), this._cancellationTokenSource);
                _transfer.Start();
            }
            else
            {
                using (AuthDialog dialog = new AuthDialog())
                {
                    dialog.Kanzlei = this._auth.Kanzlei;
                    dialog.Mandant = this._auth.User;
                    dialog.ShowDialog();
                    _auth = dialog.AuthenticationData;
                }
            }
        }

        /// <summary>
        /// After a finished upload the dialog closes with OK. While an upload runs the user is
        /// asked: Yes stops the worker, cancels the token and joins before closing with Cancel.
        /// When nothing runs, any token source is cancelled and the dialog closes with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_finish)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else if (_transfer != null && _transfer.IsRunning)
            {
                if (MessageBox.Show(Properties.Resources.TransferNotComplete, Properties.Resources.Transfer, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _transfer.Stop();
                    // The token is cancelled before the worker is joined.
                    this._cancellationTokenSource?.Cancel();
                    _transfer.Join();
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            else
            {
                this._cancellationTokenSource?.Cancel();
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Completion callback. Off the UI thread it re-enters via Invoke under the _transfer lock
        /// unless the run was stopped. Only Finished closes the dialog: the error list is rebuilt
        /// from _docs and shown in a TransferDocumentsErrorForm if it has entries, otherwise a
        /// success message appears. Other statuses leave the dialog open with _finish false.
        /// </summary>
        private void TransComplete(TransferStatusEnum status)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                lock (_transfer)
                {
                    if (!_transfer.IsStopped)
                        this.Invoke(new TransferComplete(TransComplete), status);
                }
            }
            else
            {
                if (status == TransferStatusEnum.Finished)
                {
                    _finish = true;
                    this.uploadErrorList.Clear();
                    this.uploadErrorList.AddRange(_docs.GetDocumentsWithUploadErrors());

                    if (this.uploadErrorList.Count > 0)
                    {
                        using (var errorForm = new TransferDocumentsErrorForm(this.uploadErrorList))
                        {
                            errorForm.ShowDialog(this);
                        }
                    }
                    else
                        MessageBox.Show(Properties.Resources.AllDocsUploaded, Properties.Resources.DatenUndDokumenteTransfer, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                    _finish = false;
            }
        }

        /// <summary>
        /// File names of uploadErrorList at the time of reading, in list order; each get builds a
        /// new list.
        /// </summary>
        public List<string> ErrorTransferDocuments
        {
            get
            {
                var errors = new List<string>();
                foreach (var doc in uploadErrorList)
                {
                    errors.Add(doc.Filename);
                }
                return errors;
            }
        }

        /// <summary>
        /// Per-document status callback. On the UI thread it writes message into column 2 of the
        /// row that holds the same doc object; oversized documents have no row, so their messages
        /// are not shown.
        /// </summary>
        private void TransStatusChange(TransferDocumentBase doc, TransferStatusEnum status, string message)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                lock (_transfer)
                {
                    if (!_transfer.IsStopped)
                        this.Invoke(new TransferStatusChanged(TransStatusChange), doc, status, message);
                }
            }
            else
            {
                foreach (C1.Win.C1FlexGrid.Row row in _c1Flex.Rows)
                {
                    if (((object)row.UserData) == ((object)doc))
                    {
                        row[2] = message;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a category to its label; any value not listed falls back to CategorieNameUnknown.
        /// </summary>
        private static string GetCategoryName(DtsCategoryEnum cat)
        {
            switch (cat)
            {
                case DtsCategoryEnum.Rechnungswesen:
                    return Properties.Resources.CategorieNameRechnungswesen;

                case DtsCategoryEnum.Dtaus:
                    return Properties.Resources.CategorieNameFibuDTAUS;

                case DtsCategoryEnum.Importdateien:
                    return Properties.Resources.CategorieNameFibuImportdateien;

                case DtsCategoryEnum.Kanzleidokumente:
                    return Properties.Resources.CategorieNameKanzleidokumente;

                case DtsCategoryEnum.Kontoauszüge:
                    return Properties.Resources.CategorieNameFibuKontoauszuege;

                case DtsCategoryEnum.LohnGehalt:
                    return Properties.Resources.CategorieNameLohnUndGehalt;

                case DtsCategoryEnum.Steuerbescheide:
                    return Properties.Resources.CategorieNameSteuerbescheide;

                default:
                    return Properties.Resources.CategorieNameUnknown;
            }
        }

        /// <summary>
        /// Applies the same decisions as btnCancel_Click to other ways of closing; answering No
        /// keeps the form open through e.Cancel.
        /// </summary>
        private void TransferUploadDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_finish)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }
            if (_transfer != null && _transfer.IsRunning)
            {
                if (MessageBox.Show(Properties.Resources.TransferNotComplete, Properties.Resources.Transfer, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _transfer.Stop();
                    this._cancellationTokenSource?.Cancel();
                    _transfer.Join();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferUploadDialog));
            this._btnSenden = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._c1Flex = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this._c1Flex)).BeginInit();
            this.SuspendLayout();
            // 
            // _btnSenden
            // 
            resources.ApplyResources(this._btnSenden, "_btnSenden");
            this._btnSenden.Name = "_btnSenden";
            this._btnSenden.UseVisualStyleBackColor = true;
            this._btnSenden.Click += new System.EventHandler(this.BtnSenden_Click);
            // 
            // _btnCancel
            // 
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // _c1Flex
            // 
            this._c1Flex.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this._c1Flex.AllowEditing = false;
            this._c1Flex.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            resources.ApplyResources(this._c1Flex, "_c1Flex");
            this._c1Flex.ExtendLastCol = true;
            this._c1Flex.Name = "_c1Flex";
            this._c1Flex.Rows.DefaultSize = 18;
            this._c1Flex.Rows.Count = 2;
            this._c1Flex.StyleInfo = resources.GetString("_c1Flex.StyleInfo");
            this._c1Flex.Tree.Column = 0;
            this._c1Flex.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.SimpleLeaf;
            // 
            // TransferUploadDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnSenden);
            this.Controls.Add(this._c1Flex);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransferUploadDialog";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TransferUploadDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._c1Flex)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code

    }
}
