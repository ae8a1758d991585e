/*
 * A small fixed-size wait window with a caption label, a progress bar and a cancel button that
 * starts disabled. GetWorkerStatus shows it non-modally and hands the form, together with its
 * progress bar, to a WorkerStatus. A click on the button is passed on to subscribers through
 * CancelButtonClick.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Vallalia.Common;

namespace Vallalia.Kanzlei.Scan
{
    internal class LoadForm : Form
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblLade;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnCancel;

        #endregion

        #region Events

        public event System.EventHandler CancelButtonClick;

        #endregion

        #region Constructor / Destructor

        public LoadForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hides Form.Text. Through a LoadForm reference it reads and writes the label, not the
        /// window caption, so the designer's closing this.Text assignment also lands on the label
        /// and replaces "Lade".
        /// </summary>
        public string Text
        {
            get
            {
                return lblLade.Text;
            }
            set
            {
                lblLade.Text = value;
            }
        }

        public ProgressBar ProgressBar
        {
            get
            {
                return progressBar;
            }
            set
            {
                progressBar = value;
            }
        }

        public bool CancelEnabled
        {
            get
            {
                return btnCancel.Enabled;
            }
            set
            {
                btnCancel.Enabled = value;
            }
        }

        #endregion

        #region Event-Methods

        protected virtual void OnCancelButtonClick()
        {
            // With no subscriber the click is ignored.
            if (CancelButtonClick != null)
            {
                CancelButtonClick(this, EventArgs.Empty);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            OnCancelButtonClick();
        }

        #endregion

        #region Other-Methods

        public static WorkerStatus GetWorkerStatus(IWin32Window owner, bool cancelEnabled)
        {
            LoadForm f = new LoadForm();
            // Show, unlike ShowDialog, returns at once, so the caller runs its work while the
            // window stays open.
            f.Show(owner);
            f.CancelEnabled = cancelEnabled;
            return new WorkerStatus(f, f, f.ProgressBar);
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are handled by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadForm));
            this.lblLade = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblLade
            // 
            this.lblLade.Location = new System.Drawing.Point(12, 9);
            this.lblLade.Name = "lblLade";
            this.lblLade.Size = new System.Drawing.Size(456, 27);
            this.lblLade.TabIndex = 0;
            this.lblLade.Text = "Lade";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(15, 39);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(453, 23);
            this.progressBar.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(393, 68);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // LoadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 104);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblLade);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bitte warten...";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
