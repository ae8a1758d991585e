namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    partial class TransferDocumentsErrorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.Button okBn;
        private C1.Win.C1FlexGrid.C1FlexGrid errorsGrid;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferDocumentsErrorForm));
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.errorsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.infoLabel = new System.Windows.Forms.Label();
            this.okBn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox.Image = global::Vallalia.Kanzlei.Scan.Portal.Connection.Properties.Resources.doc_warning;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(51, 189);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contentPanel.Controls.Add(this.errorsGrid);
            this.contentPanel.Controls.Add(this.infoLabel);
            this.contentPanel.Controls.Add(this.pictureBox);
            this.contentPanel.Location = new System.Drawing.Point(12, 12);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(640, 189);
            this.contentPanel.TabIndex = 1;
            // 
            // errorsGrid
            // 
            this.errorsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.errorsGrid.AllowEditing = false;
            this.errorsGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Both;
            this.errorsGrid.AutoGenerateColumns = false;
            this.errorsGrid.AutoResize = false;
            this.errorsGrid.BackColor = System.Drawing.Color.SeaShell;
            this.errorsGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this.errorsGrid.ColumnInfo = resources.GetString("errorsGrid.ColumnInfo");
            this.errorsGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.errorsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorsGrid.ExtendLastCol = true;
            this.errorsGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.errorsGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.errorsGrid.Location = new System.Drawing.Point(51, 20);
            this.errorsGrid.Name = "errorsGrid";
            this.errorsGrid.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.errorsGrid.Rows.Count = 2;
            this.errorsGrid.Rows.DefaultSize = 18;
            this.errorsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.errorsGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Never;
            this.errorsGrid.Size = new System.Drawing.Size(589, 169);
            this.errorsGrid.StyleInfo = resources.GetString("errorsGrid.StyleInfo");
            this.errorsGrid.TabIndex = 3;
            this.errorsGrid.Tree.Column = 0;
            this.errorsGrid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)(((C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines) 
            | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
            // 
            // infoLabel
            // 
            this.infoLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.infoLabel.Location = new System.Drawing.Point(51, 0);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(589, 20);
            this.infoLabel.TabIndex = 2;
            this.infoLabel.Text = "Auflistung der fehlerhaften-Dokumente welche nicht up-/downgeloaded werden konnte" +
                "n:";
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBn.Location = new System.Drawing.Point(577, 207);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 1;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            // 
            // TransferDocumentsErrorForm
            // 
            this.AcceptButton = this.okBn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okBn;
            this.ClientSize = new System.Drawing.Size(664, 242);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.contentPanel);
            this.MinimumSize = new System.Drawing.Size(680, 280);
            this.Name = "TransferDocumentsErrorForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Fehler-Protokoll";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.contentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorsGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
