using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Übernimmt die Kundeninfo aller Adressen der Standardfirma aus der Adressdatenbank in das ZIS
    /// (<see cref="KundeninfoSyncManager.UpdateZisComplete"/>), mit Fortschritt und Abbruch. Geschrieben nach dem
    /// Aufrufer ZisForm (versteckte Schaltfläche "Synchronisiere ZIS"); das Fenster liegt im ersten Stand nicht vor.
    /// </summary>
    internal sealed class ZisSyncForm : Form
    {
        private readonly string _laufwerk;
        private readonly ProgressBar _progressBar;
        private readonly Label _statusLabel;
        private readonly Button _startButton;
        private readonly Button _closeButton;
        private CancellationTokenSource _cancellation;

        public ZisSyncForm(string laufwerk)
        {
            _laufwerk = laufwerk;

            Text = "ZIS synchronisieren";
            Font = SystemFonts.MessageBoxFont;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(440, 120);

            _statusLabel = new Label { Location = new Point(12, 12), Size = new Size(416, 20), AutoEllipsis = true,
                Text = "Die Kundeninfo der Adressen wird in das ZIS übernommen." };
            _progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(416, 20), Maximum = 100 };
            _startButton = new Button { Text = "Starten", Location = new Point(272, 80) };
            _closeButton = new Button { Text = "Schließen", Location = new Point(353, 80) };
            _startButton.Click += StartButton_Click;
            _closeButton.Click += CloseButton_Click;
            Controls.AddRange(new Control[] { _statusLabel, _progressBar, _startButton, _closeButton });
            AcceptButton = _startButton;
        }

        private async void StartButton_Click(object sender, EventArgs e)
        {
            _startButton.Enabled = false;
            _closeButton.Text = "Abbrechen";
            _cancellation = new CancellationTokenSource();
            var progress = new Progress<Tuple<double, string>>(p =>
            {
                _progressBar.Value = Math.Max(0, Math.Min(100, (int)p.Item1));
                _statusLabel.Text = p.Item2;
            });
            CancellationToken token = _cancellation.Token;
            try
            {
                await Task.Run(() =>
                {
                    using (KundeninfoSyncManager syncManager = new KundeninfoSyncManager(_laufwerk, null, null))
                        syncManager.UpdateZisComplete(progress, token);
                });
                _statusLabel.Text = token.IsCancellationRequested ? "Abgebrochen." : "Fertig.";
            }
            catch (Exception ex)
            {
                _statusLabel.Text = "Fehler.";
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                _cancellation.Dispose();
                _cancellation = null;
                _startButton.Enabled = true;
                _closeButton.Text = "Schließen";
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // While the run lasts the button cancels it; the address being processed is finished first.
            if (_cancellation != null)
                _cancellation.Cancel();
            else
                Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The form stays open until the run has stopped.
            if (_cancellation != null)
            {
                _cancellation.Cancel();
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }
}
