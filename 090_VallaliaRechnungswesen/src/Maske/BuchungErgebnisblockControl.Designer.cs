namespace Vallalia.Rechnungswesen.Maske
{
    partial class BuchungErgebnisblockControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                RemoveBindings();
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.diffLb = new System.Windows.Forms.Label();
            this.sumDiffLb = new System.Windows.Forms.Label();
            this.ergebnisDiffLb = new System.Windows.Forms.Label();
            this.artValue2Lb = new System.Windows.Forms.Label();
            this.sumValue2Lb = new System.Windows.Forms.Label();
            this.ergebnisValue2Lb = new System.Windows.Forms.Label();
            this.artValue1Lb = new System.Windows.Forms.Label();
            this.sumValue1Lb = new System.Windows.Forms.Label();
            this.ergebnisValue1Lb = new System.Windows.Forms.Label();
            this.sumTitleLb = new System.Windows.Forms.Label();
            this.ergebnisTitleLb = new System.Windows.Forms.Label();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // diffLb
            // 
            this.diffLb.AutoSize = true;
            this.diffLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.diffLb.Location = new System.Drawing.Point(3, 59);
            this.diffLb.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.diffLb.Name = "diffLb";
            this.diffLb.Size = new System.Drawing.Size(73, 13);
            this.diffLb.TabIndex = 8;
            this.diffLb.Text = "Differenz";
            this.diffLb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sumDiffLb
            // 
            this.sumDiffLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sumDiffLb.BackColor = System.Drawing.SystemColors.Window;
            this.sumDiffLb.Location = new System.Drawing.Point(82, 59);
            this.sumDiffLb.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.sumDiffLb.Name = "sumDiffLb";
            this.sumDiffLb.Size = new System.Drawing.Size(90, 18);
            this.sumDiffLb.TabIndex = 7;
            this.sumDiffLb.Text = "0,00";
            this.sumDiffLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ergebnisDiffLb
            // 
            this.ergebnisDiffLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ergebnisDiffLb.BackColor = System.Drawing.SystemColors.Window;
            this.ergebnisDiffLb.Location = new System.Drawing.Point(179, 59);
            this.ergebnisDiffLb.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.ergebnisDiffLb.Name = "ergebnisDiffLb";
            this.ergebnisDiffLb.Size = new System.Drawing.Size(90, 18);
            this.ergebnisDiffLb.TabIndex = 6;
            this.ergebnisDiffLb.Text = "0,00";
            this.ergebnisDiffLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // artValue2Lb
            // 
            this.artValue2Lb.AutoSize = true;
            this.artValue2Lb.Dock = System.Windows.Forms.DockStyle.Top;
            this.artValue2Lb.Location = new System.Drawing.Point(3, 39);
            this.artValue2Lb.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.artValue2Lb.Name = "artValue2Lb";
            this.artValue2Lb.Size = new System.Drawing.Size(73, 13);
            this.artValue2Lb.TabIndex = 8;
            this.artValue2Lb.Text = "Steuerbilanz";
            this.artValue2Lb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sumValue2Lb
            // 
            this.sumValue2Lb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sumValue2Lb.BackColor = System.Drawing.SystemColors.Window;
            this.sumValue2Lb.Cursor = System.Windows.Forms.Cursors.Hand;
            this.sumValue2Lb.Location = new System.Drawing.Point(82, 39);
            this.sumValue2Lb.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.sumValue2Lb.Name = "sumValue2Lb";
            this.sumValue2Lb.Size = new System.Drawing.Size(90, 18);
            this.sumValue2Lb.TabIndex = 7;
            this.sumValue2Lb.Text = "0,00";
            this.sumValue2Lb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip.SetToolTip(this.sumValue2Lb, "Bilanztyp wechseln");
            this.sumValue2Lb.Click += new System.EventHandler(this.sumValue2Lb_Click);
            // 
            // ergebnisValue2Lb
            // 
            this.ergebnisValue2Lb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ergebnisValue2Lb.BackColor = System.Drawing.SystemColors.Window;
            this.ergebnisValue2Lb.Location = new System.Drawing.Point(179, 39);
            this.ergebnisValue2Lb.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.ergebnisValue2Lb.Name = "ergebnisValue2Lb";
            this.ergebnisValue2Lb.Size = new System.Drawing.Size(90, 18);
            this.ergebnisValue2Lb.TabIndex = 6;
            this.ergebnisValue2Lb.Text = "0,00";
            this.ergebnisValue2Lb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // artValue1Lb
            // 
            this.artValue1Lb.AutoSize = true;
            this.artValue1Lb.Dock = System.Windows.Forms.DockStyle.Top;
            this.artValue1Lb.Location = new System.Drawing.Point(3, 19);
            this.artValue1Lb.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.artValue1Lb.Name = "artValue1Lb";
            this.artValue1Lb.Size = new System.Drawing.Size(73, 13);
            this.artValue1Lb.TabIndex = 4;
            this.artValue1Lb.Text = "Handelsbilanz";
            this.artValue1Lb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sumValue1Lb
            // 
            this.sumValue1Lb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sumValue1Lb.BackColor = System.Drawing.SystemColors.Window;
            this.sumValue1Lb.Location = new System.Drawing.Point(82, 19);
            this.sumValue1Lb.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.sumValue1Lb.Name = "sumValue1Lb";
            this.sumValue1Lb.Size = new System.Drawing.Size(90, 18);
            this.sumValue1Lb.TabIndex = 5;
            this.sumValue1Lb.Text = "0,00";
            this.sumValue1Lb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ergebnisValue1Lb
            // 
            this.ergebnisValue1Lb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ergebnisValue1Lb.BackColor = System.Drawing.SystemColors.Window;
            this.ergebnisValue1Lb.Location = new System.Drawing.Point(179, 19);
            this.ergebnisValue1Lb.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.ergebnisValue1Lb.Name = "ergebnisValue1Lb";
            this.ergebnisValue1Lb.Size = new System.Drawing.Size(90, 18);
            this.ergebnisValue1Lb.TabIndex = 4;
            this.ergebnisValue1Lb.Text = "0,00";
            this.ergebnisValue1Lb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sumTitleLb
            // 
            this.sumTitleLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sumTitleLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sumTitleLb.Location = new System.Drawing.Point(82, 0);
            this.sumTitleLb.Name = "sumTitleLb";
            this.sumTitleLb.Size = new System.Drawing.Size(90, 18);
            this.sumTitleLb.TabIndex = 1;
            this.sumTitleLb.Text = "Umbuchungen";
            this.sumTitleLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ergebnisTitleLb
            // 
            this.ergebnisTitleLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ergebnisTitleLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ergebnisTitleLb.Location = new System.Drawing.Point(179, 0);
            this.ergebnisTitleLb.Name = "ergebnisTitleLb";
            this.ergebnisTitleLb.Size = new System.Drawing.Size(90, 18);
            this.ergebnisTitleLb.TabIndex = 0;
            this.ergebnisTitleLb.Text = "Ergebnis";
            this.ergebnisTitleLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(BuchungErgebnisblockControl.DisplayErgebnis);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.ergebnisDiffLb, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.sumDiffLb, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.diffLb, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.artValue2Lb, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.ergebnisValue1Lb, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.ergebnisValue2Lb, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.sumValue2Lb, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.sumValue1Lb, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.artValue1Lb, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ergebnisTitleLb, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.sumTitleLb, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(272, 85);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // BuchungErgebnisblockControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BuchungErgebnisblockControl";
            this.Size = new System.Drawing.Size(272, 85);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label sumDiffLb;
        private System.Windows.Forms.Label ergebnisDiffLb;
        private System.Windows.Forms.Label sumValue2Lb;
        private System.Windows.Forms.Label ergebnisValue2Lb;
        private System.Windows.Forms.Label sumValue1Lb;
        private System.Windows.Forms.Label ergebnisValue1Lb;
        private System.Windows.Forms.Label sumTitleLb;
        private System.Windows.Forms.Label ergebnisTitleLb;
        private System.Windows.Forms.Label diffLb;
        private System.Windows.Forms.Label artValue2Lb;
        private System.Windows.Forms.Label artValue1Lb;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
