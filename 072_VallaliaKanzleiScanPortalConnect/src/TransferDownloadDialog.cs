/*
 * Dialog that fetches the list of documents available for download when it loads, lets the user
 * tick the ones wanted, then downloads them and reports status per row. DownloadList and Download
 * report through callbacks; each callback returns if the form is disposing and, when called off
 * the UI thread, re-posts itself to the UI thread unless its worker has been stopped. Grid columns
 * are used as 0 = tick box, 1 = category and file name, 2 = MdNr, 3 = date, 4 = status text, and
 * row.UserData holds the DownloadDocument. Archived documents start unticked and hidden until the
 * archive checkbox shows them. Every file that finishes is passed to the delegate given to the
 * constructor.
 */
using System;
using System.Windows.Forms;
using Vallalia.Common;
using C1.Win.C1FlexGrid;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    public partial class TransferDownloadDialog : Form
    {
        /// <summary>
        /// Fetches the document list; its callback is ListDownloadComplete, and it also serves as
        /// the lock object while that callback is marshalled.
        /// </summary>
        private DownloadList _listdown; 
        private AuthInfo _auth;
        /// <summary>
        /// Null until Download is clicked; each click replaces it with a new Download.
        /// </summary>
        private Download downld;
        private FileDownloadComplete _delegate;
        /// <summary>
        /// Taken from downld.IsFinished when all downloads complete; while true, Cancel and closing
        /// end with OK without asking.
        /// </summary>
        private bool _finish;

        public TransferDownloadDialog(AuthInfo auth, FileDownloadComplete FileComplete)
        {
            InitializeComponent();
            _auth = auth;
            _delegate = FileComplete;

            // Only created here; the fetch is started in the Load handler, when the form's window
            // handle exists for Invoke.
            _listdown = new DownloadList(_auth, new DownloadListComplete(ListDownloadComplete)); 
            _finish = false;
        }

        void TransferDownloadDialog_Load(object sender, EventArgs e)
        {
            _listdown.Start();
            _finish = false;
        }

        void ListDownloadComplete(DownloadStatusEnum Status, DownloadDocumentList list, string message)
        {
            if ((this.Disposing) || (this.IsDisposed))
                return;

            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so the worker waits until the grid is filled and any
                // message box is closed; the IsStopped check under the lock skips marshalling once
                // the fetch has been stopped.
                lock (_listdown)
                {
                    if (!_listdown.IsStopped)
                    {
                        this.Invoke(new DownloadListComplete(ListDownloadComplete), new object[] { Status, list, message });
                    }
                }
            }
            else
            {
                // Removes every non-fixed row first, so a repeated callback does not add its rows
                // twice.
                _c1Flex.Rows.Count = _c1Flex.Rows.Fixed; 
                if (Status == DownloadStatusEnum.Finished)
                {
                    if (list.Count > 0)
                    {
                        // Becomes true as soon as one non-archived document is added; it stays
                        // false only when every listed document is archived.
                        bool notInQueue = false;
                        foreach (DownloadDocument item in list)
                        {
                            Row row = _c1Flex.Rows.Add();
                            // Non-archived documents start ticked, marked as queued and visible;
                            // archived ones start unticked, with blank status and hidden.
                            row[0] = !item.Archiv;
                            row[1] = getCategoryName(item.Category) + ": " + item.Filename;
                            row[2] = item.MdNr;
                            row[3] = item.Date; 
                            if (!item.Archiv)
                            {
                                row[4] = Properties.Resources.InQueue;
                                notInQueue = true;
                            }
                            else
                            {
                                row[4] = "";
                            }
                            row.UserData = item;
                            row.Visible = !item.Archiv;
                        }

                        // Only archived documents were found: Yes reveals them, unticked, through
                        // the archive checkbox; No ends the dialog.
                        if (!notInQueue)
                        {
                            if (MessageBox.Show(Properties.Resources.NoDocsForDownloadShowArchiv,
                                                Properties.Resources.DatenUndDokumenteTransfer,
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question)
                                == System.Windows.Forms.DialogResult.Yes)
                            {
                                _archiv.Checked = true; 
                                _archiv_CheckedChanged(this, new EventArgs());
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
                        // Empty list: informs the user and ends the dialog by setting
                        // DialogResult.
                        MessageBox.Show(Properties.Resources.NoDocsForDownloading,
                                        Properties.Resources.Information,
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        return; 
                    }
                }
                else
                {
                    // A warning is shown as information and any other non-finished status as an
                    // error; both end the dialog.
                    if (Status == DownloadStatusEnum.Warning)
                    {
                        MessageBox.Show(message, 
                                        Properties.Resources.Information,
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        return; 
                    }

                    MessageBox.Show(message, 
                                    Properties.Resources.FehlerBeimAbrufen, 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error); 
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// DTAUS and DTAUS_SEPA share one display text; any unlisted category gets the
        /// unknown-category text.
        /// </summary>
        private string getCategoryName(DTSCategoryEnum cat)
        {
            switch (cat)
            {                
                case DTSCategoryEnum.DTAUS:
                case DTSCategoryEnum.DTAUS_SEPA:
                    return Properties.Resources.CategorieNameFibuDTAUS;
                case DTSCategoryEnum.Importdateien:
                    return Properties.Resources.CategorieNameFibuImportdateien;
                case DTSCategoryEnum.Kanzleidokumente:
                    return Properties.Resources.CategorieNameKanzleidokumente;
                case DTSCategoryEnum.Kontoauszüge:
                    return Properties.Resources.CategorieNameFibuKontoauszuege;
                case DTSCategoryEnum.LohnGehalt:
                    return Properties.Resources.CategorieNameLohnUndGehalt;
                case DTSCategoryEnum.Rechnungswesen:
                    return Properties.Resources.CategorieNameRechnungswesen;
                case DTSCategoryEnum.Steuerbescheide:
                    return Properties.Resources.CategorieNameSteuerbescheide;
                default:
                    return Properties.Resources.CategorieNameUnknown;
            }
        }

        /// <summary>
        /// Runs after the user edits a cell and is ignored while a download runs. Ticking a row
        /// marks it queued and enables Download; unticking clears its status and keeps Download
        /// enabled only if some other row is still ticked.
        /// </summary>
        private void _c1Flex_AfterEdit(object sender, RowColEventArgs e)
        {
            if ((downld != null) && (downld.IsRunning))
                return; 
            if ((bool)_c1Flex.Rows[e.Row][0])
            {
                _c1Flex.Rows[e.Row][4] = Properties.Resources.InQueue;
                btnDownload.Enabled = true; 
            }
            else
            {
                _c1Flex.Rows[e.Row][4] = ""; 
                // The first row is skipped as the header row; the (bool) casts rely on every later
                // row holding a bool in column 0, as ListDownloadComplete writes.
                bool first = true;
                bool found = false; 
                foreach (Row row in _c1Flex.Rows)
                {
                    if (first)
                    {
                        first = false; 
                        continue; 
                    }
                    
                    if ((bool)row[0])
                    {
                        found = true;
                        break; 
                    }
                }
                if (found)
                    btnDownload.Enabled = true;
                else
                    btnDownload.Enabled = false; 

            }
        }

        /// <summary>
        /// Gathers the documents of ticked rows, starts one Download for them with both callbacks
        /// and disables the button until an edit or selection enables it again.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            DownloadDocumentList list = new DownloadDocumentList(); 
            bool first = true;
            foreach (Row row in _c1Flex.Rows)
            {
                if (first)
                {
                    first = false;
                    continue;
                }
                
                // Visibility is checked too, so hidden archived rows are never downloaded.
                if((bool)row[0] && row.Visible)
                    list.Add(row.UserData as DownloadDocument);
            }

            this.downld = new Download(_auth, list, 
                            new DownloadStatusChanged(downloadStatusChange), 
                            new DownloadsComplete(DownloadsComplete));
            this.downld.Start();
            btnDownload.Enabled = false; 
        }

        private void downloadStatusChange(DownloadStatusEnum Status, DownloadDocument doc, string message)
        {
            if ((this.Disposing) || (this.IsDisposed))
                return;

            if (this.InvokeRequired)
            {
                // BeginInvoke does not wait, so per-file status updates do not block the download
                // thread, unlike the completion callbacks, which use Invoke.
                lock (this.downld)
                {
                    if (!this.downld.IsStopped)
                    {
                        this.BeginInvoke(new DownloadStatusChanged(downloadStatusChange), new object[] { Status, doc, message });
                    }
                }
            }
            else
            {
                foreach (Row row in _c1Flex.Rows)
	            {
		            // UserData is typed object, so this is a reference comparison: only the row
		            // holding this very DownloadDocument instance gets the message.
		            if (row.UserData == doc)
                    {
                        row[4] = message;
                    }
	            }
                if (Status == DownloadStatusEnum.FileFinished)
                {
                    // Hands each finished file to the owner's delegate, on the UI thread.
                    this._delegate.Invoke(doc);
                }
            }
        }

        void DownloadsComplete(DownloadStatusEnum Status)
        {
            if ((this.Disposing) || (this.IsDisposed))
                return;

            if (this.InvokeRequired)
            {
                lock (this.downld)
                {
                    if (!this.downld.IsStopped)
                    {
                        this.Invoke(new DownloadsComplete(DownloadsComplete), new object[] { Status });
                    }
                }
            }
            else
            {
                // Finished shows the success text; any other status shows the error text.
                if (Status == DownloadStatusEnum.Finished)
                    MessageBox.Show(Properties.Resources.AllDocsSucDownloaded,
                                    Properties.Resources.DatenUndDokumenteTransfer,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                else
                    MessageBox.Show(Properties.Resources.FehlerBeimAbrufen,
                                    Properties.Resources.DatenUndDokumenteTransfer,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                DialogResult = System.Windows.Forms.DialogResult.OK;
                // Turns Cancel into an OK button, since nothing is left to cancel.
                btnCancel.Text = Properties.Resources.OK; 
                _finish = downld.IsFinished; 
            }
        }

        /// <summary>
        /// Finished: ends with OK. Running: asks first, and on Yes stops the download and waits for
        /// its thread with Join before ending with Cancel; No leaves everything running. Otherwise
        /// ends with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_finish)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                return; 
            }

            if ((downld != null) && (downld.IsRunning))
            {
                if (MessageBox.Show(Properties.Resources.TransferNotComplete, 
                                    Properties.Resources.Transfer, 
                                    MessageBoxButtons.YesNo)
                    == System.Windows.Forms.DialogResult.Yes)
                {
                    this.downld.Stop();
                    this.downld.Join();
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }

        }

        /// <summary>
        /// Same decision as Cancel, but answering No sets e.Cancel so the window stays open while
        /// the download continues.
        /// </summary>
        private void TransferDownloadDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_finish)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }

            if ((downld != null) && (downld.IsRunning))
            {
                if (MessageBox.Show(Properties.Resources.TransferNotComplete, 
                                    Properties.Resources.Transfer, 
                                    MessageBoxButtons.YesNo)
                    == System.Windows.Forms.DialogResult.Yes)
                {
                    this.downld.Stop();
                    this.downld.Join();
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
                else 
                {
                    e.Cancel = true; 
                }
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            selectRows(true);
        }

        /// <summary>
        /// Ticks or unticks every visible row and sets its status text to match; hidden archived
        /// rows stay unticked.
        /// </summary>
        private void selectRows(bool all)
        {
            // While a download runs, the rows and the Download button stay as they are.
            if ((downld != null) && (downld.IsRunning))
                return;
            bool first = true;
            foreach (Row row in _c1Flex.Rows)
            {
                if (first)
                {
                    first = false;
                    // The header row is only used as the point to set Download's enabled state,
                    // once, to the chosen value.
                    btnDownload.Enabled = all; 
                    continue;
                }
                
                if (row.Visible)
                {
                    row[0] = all;
                    row[4] = all  ? Properties.Resources.InQueue : "";
                }
            }   
        }

        private void btnSelectNone_Click(object sender, EventArgs e)
        {
            selectRows(false); 
        }

        /// <summary>
        /// Affects archived rows only: each is unticked, its status cleared and its visibility set
        /// to the checkbox state, so archived rows can only be ticked after being shown.
        /// </summary>
        private void _archiv_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Row row in _c1Flex.Rows)
            {
                // The type test skips rows without a DownloadDocument, such as the header row.
                if (row.UserData is DownloadDocument && ((row.UserData as DownloadDocument).Archiv))
                {
                    row[0] = false; 
                    row[4] = ""; 
                    row.Visible = _archiv.Checked;
                }
            }
        }
        
    }
}
