/*
 * Lists the queued scanned documents in a grid tree with three levels: category and page side,
 * then receipt group, then document. Pressing the send button starts a BmDocsTransfer worker,
 * which reports its status through a callback. That callback is marshalled to the UI thread, where
 * it updates each document's status cell and records the successfully uploaded documents under
 * their stack number. When the worker reports the upload as complete, a BackgroundWorker archives
 * the recorded files into one folder per stack, then reports the result and sets the dialog result
 * to OK. Closing the form stops the transfer worker and waits for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Kanzlei.Scan.Properties;

namespace Vallalia.Kanzlei.Scan.ScanAndSave.Belegmaster
{
    /// <summary>
    /// Dialog für den Transfer der zu übertragenden Dokumente
    /// </summary>
    public sealed class BmUpload : PositionedForm
    {
        readonly BmProperties _bmProperties;
        /// <summary>
        /// Maps each stack number to its uploaded documents; an entry exists only after that stack
        /// reports StackFinished.
        /// </summary>
        private readonly Dictionary<int, List<BmDocument>> _transferdDocuments = new Dictionary<int, List<BmDocument>>();
        AuthInfo _auth;
        /// <summary>
        /// The transfer worker is created here with the status callback but runs only after
        /// okBn_Click calls Start.
        /// </summary>
        internal BmUpload(List<BmCategoryItem> updateList, BmProperties prop, AuthInfo auth)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            BackColor = VallaliaColorTable.StammBackColor;
            _uploadList = updateList;
            _bmProperties = prop;
            _auth = auth;
            _worker = new BmDocsTransfer(auth, updateList, UploadWorker_StatusChanged);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ShowUploadItems();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Join blocks until the transfer thread ends, and Stop is called first so that it can
            // end.
            _worker.Stop();
            _worker.Join();
            base.OnFormClosing(e);
        }

        private readonly List<BmCategoryItem> _uploadList;
        private readonly BmDocsTransfer _worker;

        /// <summary>
        /// Categories are added in a fixed order, each with its front side before its back side;
        /// pairs with no documents add no rows.
        /// </summary>
        private void ShowUploadItems()
        {
            ShowDocuments(BmCategoryType.ALG, BmPageType.Front);
            ShowDocuments(BmCategoryType.ALG, BmPageType.Back);
            ShowDocuments(BmCategoryType.Stapel, BmPageType.Front);
            ShowDocuments(BmCategoryType.Stapel, BmPageType.Back);
            ShowDocuments(BmCategoryType.VSA, BmPageType.Front);
            ShowDocuments(BmCategoryType.VSA, BmPageType.Back);

            uploadGrid.AutoSizeCol(1);
            uploadGrid.Invalidate();
        }

        private void ShowDocuments(BmCategoryType cat, BmPageType pageType)
        {
            // Only the first entry matching both category and side is shown, and a null entry in
            // the list throws while searching.
            BmCategoryItem bmcItem = _uploadList.Find(category => category == null ? throw new ArgumentNullException(nameof(category)) : category.CategoryType == cat && category.PageType == pageType);
            if (bmcItem == null || bmcItem.Documents.Count == 0)
                return;

            AddNode(bmcItem);
            int counter = 1;
            // On the front side every document is its own receipt group, so three documents give
            // groups "Beleg 1" to "Beleg 3".
            if (pageType == BmPageType.Front)
            {
                foreach (BmDocument bmDocument in bmcItem.Documents)
                {
                    AddSubNode(string.Format("Beleg {0}", counter));
                    Row dr = uploadGrid.Rows.Add();
                    dr[1] = bmDocument.Name;
                    dr[2] = Resources.InQueue;
                    dr.IsNode = true;
                    dr.Node.Level = 2;
                    // UserData holds the document so ShowDocumentStatus can find this row again by
                    // reference.
                    dr.UserData = bmDocument;
                    counter++;
                }
            }
            else if (pageType == BmPageType.Back)
            {
                // On the back side an empty page ends a group without getting a row. For example,
                // A, B, Empty, C gives "Beleg 1" with A and B, then "Beleg 2" with C. A trailing
                // empty page starts no new header, because the header is only written before the
                // next document.
                bool first = true;
                foreach (BmDocument bmDocument in bmcItem.Documents)
                {
                    if (first)
                    {
                        AddSubNode(string.Format("Beleg {0}", counter));
                        first = false;
                    }

                    if (bmDocument.DocumentType == BmDocumentTypeEnum.EmptyPage)
                    {
                        first = true;
                        counter++;
                    }
                    else
                    {
                        Row dr = uploadGrid.Rows.Add();
                        dr[1] = bmDocument.Name;
                        dr[2] = Resources.InQueue;
                        dr.IsNode = true;
                        dr.Node.Level = 2;
                        dr.UserData = bmDocument;
                    }
                }
            }
        }

        private void AddNode(BmCategoryItem catItem)
        {
            Row dRow = uploadGrid.AddItem($"{catItem.CategoryString} - {catItem.PageTypeString}");
            dRow.StyleNew.Font = uploadGrid.Styles["NodeLevelOne"].Font;
            dRow.StyleNew.BackColor = uploadGrid.Styles["NodeLevelOne"].BackColor;
            dRow.Height = 28;
            dRow.IsNode = true;
            dRow.UserData = catItem;
            dRow.Node.Level = 0;
        }

        void AddSubNode(string txt)
        {
            Row cRow = uploadGrid.AddItem(txt);
            cRow.IsNode = true;
            cRow.Node.Level = 1;
        }

        private void uploadGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // MouseRow is negative when the pointer is not over a row.
            if (uploadGrid.MouseRow < 0)
                return;

            if (uploadGrid.Rows[uploadGrid.MouseRow].IsNode)
            {
                uploadGrid.Rows[uploadGrid.MouseRow].Node.Collapsed = !uploadGrid.Rows[uploadGrid.MouseRow].Node.Collapsed;
            }
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            // Only the send button is disabled; cancel stays active, and closing the form stops
            // the worker.
            EnableControls(false);
            _worker.Start();
        }

        private void EnableControls(bool b)
        {
            okBn.Enabled = b;
        }

        private void ShowReport(bool b)
        {
            progressBar.Visible = b;
            statusLb.Text = string.Empty;
            statusLb.Visible = b;
        }

        private void report_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A percentage of 0 switches the bar to marquee, as StackActivate does. Values outside
            // 0 to 100 still change the style but leave the value and text untouched.
            progressBar.Style = e.ProgressPercentage == 0 ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            if (e.ProgressPercentage < 0 || e.ProgressPercentage > 100)
                return;

            progressBar.Value = e.ProgressPercentage;
            statusLb.Text = (string)e.UserState;
        }

        /// <summary>
        /// Runs on a thread-pool thread; exceptions thrown here reach RunWorkerCompleted as
        /// e.Error.
        /// </summary>
        private void moveUploadedDocumentsBW_DoWork(object sender, DoWorkEventArgs e)
        {
            int counter = 1;
            foreach (KeyValuePair<int, List<BmDocument>> keyValuePair in _transferdDocuments)
            {
                // Integer division: with 3 stacks the progress reads 33, 66 and 99. With more than
                // 100 stacks, 100 / Count is 0, so the bar shows marquee.
                moveUploadedDocumentsBW.ReportProgress(100 / (_transferdDocuments.Count) * counter, string.Format("Stapel: {0} wird archiviert...", keyValuePair.Key));

                if (keyValuePair.Value != null && keyValuePair.Value.Count > 0)
                {
                    // Each stack gets its own subfolder of ArchivDir, named after the stack
                    // number.
                    string archivPath = Path.Combine(_bmProperties.ArchivDir, keyValuePair.Key.ToString());

                    if (!Directory.Exists(archivPath))
                    {
                        Directory.CreateDirectory(archivPath);
                    }

                    foreach (BmDocument bmDocument in keyValuePair.Value)
                    {
                        // Files that no longer exist are skipped rather than failing the whole
                        // run.
                        if (!File.Exists(bmDocument.DocumentPath))
                            continue;

                        // Empty pages are deleted instead of archived. File.Move throws if a file
                        // with that name already exists in the archive folder.
                        if (bmDocument.DocumentType == BmDocumentTypeEnum.EmptyPage)
                        {
                            File.Delete(bmDocument.DocumentPath);
                        }
                        else
                        {
                            File.Move(bmDocument.DocumentPath, Path.Combine(archivPath, bmDocument.Name));
                        }
                    }
                }

                counter++;
            }
        }

        private void moveUploadedDocumentsBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ExceptionHandler.Show(this, e.Error);
            }
            else
            {
                MessageBox.Show(this,
                    "Es wurden alle Dokumente erfolgreich transferiert",
                    "Transfer von Dokumenten",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }

            EnableControls(true);
            ShowReport(false);
            // Setting DialogResult closes a modally shown dialog, even after an error; closing
            // then runs OnFormClosing.
            DialogResult = DialogResult.OK;
        }

        private void UploadWorker_StatusChanged(BmDocument document, int stapelNr, TransferStatusEnum status, string msg)
        {
            // The worker can still report after the form is gone, so such callbacks are dropped.
            if (Disposing || IsDisposed)
            {
                return;
            }

            // Status arrives on the worker thread and is queued to the UI thread without waiting,
            // so closing the dialog can join the worker. The lock lets only one thread queue a call
            // at a time.
            if (InvokeRequired)
            {
                lock (_worker)
                {
                    BeginInvoke(new BmDocsTransfer.BmTransferStatusChanged(UploadWorker_StatusChanged), document, stapelNr, status, msg);
                }

                return;
            }

            switch (status)
            {
                case TransferStatusEnum.StackFinished:

                    // Registering the stack here is what lets later UploadSuccessful messages for
                    // it be recorded.
                    if (!_transferdDocuments.ContainsKey(stapelNr))
                    {
                        _transferdDocuments.Add(stapelNr, new List<BmDocument>());
                    }
                    break;

                case TransferStatusEnum.StackActivate:
                    ShowReport(true);
                    report_ProgressChanged(this, new ProgressChangedEventArgs(0, string.Format("Stapel ({0}) wird aktiviert", stapelNr)));
                    break;

                case TransferStatusEnum.StackActivated:
                    ShowReport(false);
                    break;

                case TransferStatusEnum.UploadSuccessful:

                    List<BmDocument> lst;
                    // A document is recorded for archiving only when its stack already has an
                    // entry; its status cell is updated either way.
                    if (_transferdDocuments.TryGetValue(stapelNr, out lst))
                        lst.Add(document);
                    ShowDocumentStatus(document, msg);
                    break;

                case TransferStatusEnum.UploadComplete:
                    ShowReport(true);
                    // RunWorkerAsync throws if the move worker is already busy, so UploadComplete
                    // must arrive only once per run.
                    moveUploadedDocumentsBW.RunWorkerAsync();
                    break;

                default:
                    // A transfer error re-enables the send button so the user can retry; every
                    // other status writes its message into the document's status cell.
                    if (status == TransferStatusEnum.TransferError)
                    {
                        ExceptionHandler.Show(this,
                            new InvalidOperationException(msg),
                            "Fehler bei der Übertragung.",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1);
                        EnableControls(true);
                        break;
                    }

                    ShowDocumentStatus(document, msg);
                    break;
            }
        }

        private void ShowDocumentStatus(BmDocument document, string msg)
        {
            // A null document, as sent with stack-level messages, changes no row; otherwise every
            // row holding this exact instance gets the message.
            if (document != null)
            {
                foreach (Row r in uploadGrid.Rows)
                {
                    if (r.UserData == document)
                    {
                        r[2] = msg;
                    }
                }
            }
        }

        private IContainer components;
        private C1FlexGrid uploadGrid;
        private Button cancelBn;
        private Button okBn;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel statusLb;
        private BackgroundWorker moveUploadedDocumentsBW;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column 0 draws the tree, column 1 holds the name and column 2 the status, matching the
        /// indexes used in ShowDocuments. No rows are fixed, so row indexes count data rows only.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BmUpload));
            uploadGrid = new C1FlexGrid();
            cancelBn = new Button();
            okBn = new Button();
            statusStrip1 = new StatusStrip();
            progressBar = new ToolStripProgressBar();
            statusLb = new ToolStripStatusLabel();
            moveUploadedDocumentsBW = new BackgroundWorker();
            ((ISupportInitialize)uploadGrid).BeginInit();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // uploadGrid
            // 
            uploadGrid.AllowDragging = AllowDraggingEnum.None;
            uploadGrid.AllowEditing = false;
            uploadGrid.AllowMerging = AllowMergingEnum.Nodes;
            uploadGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            uploadGrid.AutoGenerateColumns = false;
            uploadGrid.AutoResize = false;
            uploadGrid.AutoSearch = AutoSearchEnum.FromCursor;
            uploadGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            uploadGrid.ColumnInfo = "3,0,0,0,0,85,Columns:0{Width:25;Name:\"Tree\";}\t1{Name:\"Name\";}\t2{Name:\"Status\";}\t";
            uploadGrid.ExtendLastCol = true;
            uploadGrid.Location = new Point(12, 12);
            uploadGrid.Name = "uploadGrid";
            uploadGrid.Rows.Count = 0;
            uploadGrid.Rows.DefaultSize = 17;
            uploadGrid.Rows.Fixed = 0;
            uploadGrid.Rows.MaxSize = 25;
            uploadGrid.Rows.MinSize = 25;
            uploadGrid.SelectionMode = SelectionModeEnum.Row;
            uploadGrid.Size = new Size(483, 330);
            uploadGrid.StyleInfo = resources.GetString("uploadGrid.StyleInfo");
            uploadGrid.TabIndex = 23;
            uploadGrid.Tree.Column = 0;
            uploadGrid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.Leaf;
            uploadGrid.MouseDoubleClick += uploadGrid_MouseDoubleClick;
            // 
            // cancelBn
            // 
            cancelBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelBn.DialogResult = DialogResult.Cancel;
            cancelBn.Location = new Point(420, 348);
            cancelBn.Name = "cancelBn";
            cancelBn.Size = new Size(75, 23);
            cancelBn.TabIndex = 25;
            cancelBn.Text = "Abbrechen";
            cancelBn.UseVisualStyleBackColor = true;
            // 
            // okBn
            // 
            okBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okBn.Location = new Point(339, 348);
            okBn.Name = "okBn";
            okBn.Size = new Size(75, 23);
            okBn.TabIndex = 24;
            okBn.Text = "Senden";
            okBn.UseVisualStyleBackColor = true;
            okBn.Click += okBn_Click;
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { progressBar, statusLb });
            statusStrip1.Location = new Point(0, 374);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(507, 22);
            statusStrip1.TabIndex = 26;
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
            // moveUploadedDocumentsBW
            // 
            moveUploadedDocumentsBW.WorkerReportsProgress = true;
            moveUploadedDocumentsBW.DoWork += moveUploadedDocumentsBW_DoWork;
            moveUploadedDocumentsBW.ProgressChanged += report_ProgressChanged;
            moveUploadedDocumentsBW.RunWorkerCompleted += moveUploadedDocumentsBW_RunWorkerCompleted;
            // 
            // BmUpload
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(507, 396);
            Controls.Add(statusStrip1);
            Controls.Add(cancelBn);
            Controls.Add(okBn);
            Controls.Add(uploadGrid);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "BmUpload";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Upload";
            ((ISupportInitialize)uploadGrid).EndInit();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
