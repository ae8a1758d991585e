/*
 * Downloads a file from a URL into a fixed temp file on a BackgroundWorker as soon as the form is
 * shown, and reports percent done and speed to the progress bar and label. The cancel button only
 * asks the worker to stop. The completion handler maps cancel or error to DialogResult.Cancel. On
 * success it sets DialogResult.OK and SetupPath holds the saved file's path, so the caller reads
 * SetupPath after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Vallalia.Portal.Connection.Properties;

namespace Vallalia.Portal.Connection
{
    public class UpdateForm : Form
    {
        private readonly string _downloadUrl;
        private string _path;

        public UpdateForm(string downloadUrl)
        {
            InitializeComponent();
            Icon = Resources.vallaliaIcon;
            _downloadUrl = downloadUrl;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            UpdateDw();
        }

        private void UpdateDw()
        {
            bw.RunWorkerAsync(_downloadUrl);
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Cancellation is cooperative: DoWork checks CancellationPending before each buffer
            // read, so it stops after the current chunk; the button stays disabled afterwards.
            bw.CancelAsync();
            btn_cancel.Enabled = false;
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            var url = e.Argument.ToString();

            var temp = Path.GetTempPath();
            temp = Path.Combine(temp, "setup.msi");

            // A leftover file from an earlier run is removed first, because FileMode.CreateNew
            // below throws if the file already exists.
            if (File.Exists(temp)) File.Delete(temp);

            using (var response = (HttpWebResponse) WebRequest.Create(url).GetResponse())
            {
                using (var stream = response.GetResponseStream())
                {
                    using (var fs = new FileStream(temp, FileMode.CreateNew))
                    {
                        // One hundredth of ContentLength, so totalBytesRead / fileSize is a
                        // percentage: for 50,000 bytes this is 500, and 25,000 bytes read gives
                        // 50. An unknown length of -1 makes it negative, and progress then stays
                        // 0.
                        var fileSize = Convert.ToSingle(response.ContentLength) / 100;
                        var bytesRead = 0;
                        var totalBytesRead = 0;
                        var buf = new byte[1024];

                        var startTime = DateTime.Now;
                        var lastUpdate = DateTime.Now;

                        do
                        {
                            if (bw.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }

                            // A read of zero bytes marks the end of the stream; nothing is written
                            // and the loop condition ends the download.
                            if (stream != null) bytesRead = stream.Read(buf, 0, buf.Length);
                            fs.Write(buf, 0, bytesRead);

                            totalBytesRead += bytesRead;

                            var progressPercentage = fileSize > 0 ? (int) (totalBytesRead / fileSize) : 0;

                            var diff = (DateTime.Now - startTime).TotalSeconds;

                            // Reports at most about every 100 ms; speed is the average since
                            // start, e.g. 512,000 bytes after 2 s gives 250 KB/s.
                            if ((DateTime.Now - lastUpdate).TotalMilliseconds > 100)
                            {
                                var dlSpeed = totalBytesRead / diff / 1024;

                                lastUpdate = DateTime.Now;

                                bw.ReportProgress(progressPercentage, dlSpeed.ToString("0") + " KB/s");
                            }
                        } while (bytesRead > 0);
                    }
                }
            }

            e.Result = temp;
        }

        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            lblSpeed.Text = Resources.TransferRate + e.UserState;
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled is checked before Error; setting DialogResult closes the form when it was
            // opened with ShowDialog.
            if (e.Cancelled)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }

            if (e.Error != null)
            {
                MessageBox.Show(Resources.FailedToUpdateTryLater, Resources.FailedToUpdate);
                DialogResult = DialogResult.Cancel;
                return;
            }

            _path = e.Result.ToString();

            DialogResult = DialogResult.OK;
        }

        public string SetupPath
        {
            get { return _path; }
            set { _path = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateForm));
            label1 = new System.Windows.Forms.Label();
            progressBar = new System.Windows.Forms.ProgressBar();
            btn_cancel = new System.Windows.Forms.Button();
            bw = new System.ComponentModel.BackgroundWorker();
            lblSpeed = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // progressBar
            // 
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.Name = "progressBar";
            // 
            // btn_cancel
            // 
            resources.ApplyResources(btn_cancel, "btn_cancel");
            btn_cancel.Name = "btn_cancel";
            btn_cancel.UseVisualStyleBackColor = true;
            btn_cancel.Click += new System.EventHandler(btn_cancel_Click);
            // 
            // bw
            // 
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            // 
            // lblSpeed
            // 
            resources.ApplyResources(lblSpeed, "lblSpeed");
            lblSpeed.Name = "lblSpeed";
            // 
            // UpdateForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(lblSpeed);
            Controls.Add(btn_cancel);
            Controls.Add(progressBar);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UpdateForm";
            ResumeLayout(false);
        }

        private IContainer components;
        private Label label1;
        private ProgressBar progressBar;
        private Button btn_cancel;
        private BackgroundWorker bw;
        private Label lblSpeed;
    }
}
