using System;
using System.ComponentModel;
using System.Windows.Forms;
using vallalia.TorderelTransfer;

namespace Vallalia.Kanzlei.DTS.Torderel {
    public partial class TorderelUploadDialog : Form {
        private readonly string _zipFile;
        private readonly Transfer _transfer;
        private const string InfoStatus = "Um die Daten von DTS nach TORDEREL online zu übertragen, betätigen Sie den Senden-Button.";
        private const string SendenStatus = "Die Daten werden an TORDEREL online übertragen.";
        private const string FertigStatus = "Die Übertragung war erfolgreich.";

        public TorderelUploadDialog(string zipFile) {
            _zipFile = zipFile;
            InitializeComponent();
            statusLabel.Text = InfoStatus;
            closeButton.Visible = false;

            _transfer = new Transfer();
            _transfer.Transferred += _transfer_Transferred;
            _transfer.StatusChanged += _transfer_StatusChanged;
            _transfer.TransferException += _transfer_TransferException;
        }

        protected override void OnClosing(CancelEventArgs e) {
            base.OnClosing(e);
            if (!_transfer.IsBusy) return;
            MessageBox.Show(this, @"Daten werden an TORDEREL online übertragen, warten Sie diesen Prozess ab.", @"Transfer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            e.Cancel = true;
        }

        private void sendButton_Click(object sender, EventArgs e) {
            statusLabel.Text = SendenStatus;
            _transfer.Start(_zipFile);
            ControlsEnable(false);
        }

        private void _transfer_StatusChanged(object sender, ProgressChangedEventArgs e) {
            if (e.ProgressPercentage < 0 || e.ProgressPercentage > 100) return;
            progressBar.Value = e.ProgressPercentage;
        }

        private void _transfer_TransferException(object sender, System.Threading.ThreadExceptionEventArgs e) {
            Common.ExceptionHandler.Show(this, e.Exception);
            ControlsEnable(true);
        }

        private void _transfer_Transferred(object sender, EventArgs e) {
            statusLabel.Text = FertigStatus;
            Zipper.RemoveDateTransferTempDirectory();
            closeButton.Visible = true;
            sendButton.Visible = false;
            cancelButton.Visible = false;
        }

        private void ControlsEnable(bool b) {
            sendButton.Enabled = b;
            cancelButton.Enabled = b;
        }
    }
}
