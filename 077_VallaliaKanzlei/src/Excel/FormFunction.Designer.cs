namespace Vallalia.Kanzlei.Excel
{
    partial class FormFunction
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListBox listGroup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bnAbbr;
        private System.Windows.Forms.Button bnOK;
        private System.Windows.Forms.ListBox listFunc;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer funcSplit;
        private System.Windows.Forms.SplitContainer infoSplit;
        private System.Windows.Forms.RichTextBox infoRich;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.listGroup = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.bnAbbr = new System.Windows.Forms.Button();
            this.bnOK = new System.Windows.Forms.Button();
            this.listFunc = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.funcSplit = new System.Windows.Forms.SplitContainer();
            this.infoSplit = new System.Windows.Forms.SplitContainer();
            this.infoRich = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.funcSplit)).BeginInit();
            this.funcSplit.Panel1.SuspendLayout();
            this.funcSplit.Panel2.SuspendLayout();
            this.funcSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoSplit)).BeginInit();
            this.infoSplit.Panel1.SuspendLayout();
            this.infoSplit.Panel2.SuspendLayout();
            this.infoSplit.SuspendLayout();
            this.SuspendLayout();
            // 
            // listGroup
            // 
            this.listGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listGroup.FormattingEnabled = true;
            this.listGroup.IntegralHeight = false;
            this.listGroup.Location = new System.Drawing.Point(0, 13);
            this.listGroup.Name = "listGroup";
            this.listGroup.Size = new System.Drawing.Size(212, 217);
            this.listGroup.Sorted = true;
            this.listGroup.TabIndex = 1;
            this.listGroup.SelectedValueChanged += new System.EventHandler(this.listGroup_SelectedValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Funktionsgruppen:";
            // 
            // bnAbbr
            // 
            this.bnAbbr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bnAbbr.Location = new System.Drawing.Point(382, 366);
            this.bnAbbr.Name = "bnAbbr";
            this.bnAbbr.Size = new System.Drawing.Size(75, 23);
            this.bnAbbr.TabIndex = 2;
            this.bnAbbr.Text = "Abbrechen";
            this.bnAbbr.UseVisualStyleBackColor = true;
            this.bnAbbr.Click += new System.EventHandler(this.bnAbbr_Click);
            // 
            // bnOK
            // 
            this.bnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bnOK.Location = new System.Drawing.Point(301, 366);
            this.bnOK.Name = "bnOK";
            this.bnOK.Size = new System.Drawing.Size(75, 23);
            this.bnOK.TabIndex = 1;
            this.bnOK.Text = "OK";
            this.bnOK.UseVisualStyleBackColor = true;
            this.bnOK.Click += new System.EventHandler(this.bnOK_Click);
            // 
            // listFunc
            // 
            this.listFunc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listFunc.FormattingEnabled = true;
            this.listFunc.IntegralHeight = false;
            this.listFunc.Location = new System.Drawing.Point(0, 13);
            this.listFunc.Name = "listFunc";
            this.listFunc.Size = new System.Drawing.Size(229, 217);
            this.listFunc.Sorted = true;
            this.listFunc.TabIndex = 1;
            this.listFunc.SelectedValueChanged += new System.EventHandler(this.listFunc_SelectedValueChanged);
            this.listFunc.DoubleClick += new System.EventHandler(this.bnOK_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Funktion:";
            // 
            // funcSplit
            // 
            this.funcSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.funcSplit.Location = new System.Drawing.Point(0, 0);
            this.funcSplit.Name = "funcSplit";
            // 
            // funcSplit.Panel1
            // 
            this.funcSplit.Panel1.Controls.Add(this.listGroup);
            this.funcSplit.Panel1.Controls.Add(this.label1);
            // 
            // funcSplit.Panel2
            // 
            this.funcSplit.Panel2.Controls.Add(this.listFunc);
            this.funcSplit.Panel2.Controls.Add(this.label2);
            this.funcSplit.Size = new System.Drawing.Size(445, 230);
            this.funcSplit.SplitterDistance = 212;
            this.funcSplit.TabIndex = 0;
            // 
            // infoSplit
            // 
            this.infoSplit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.infoSplit.Location = new System.Drawing.Point(12, 12);
            this.infoSplit.Name = "infoSplit";
            this.infoSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // infoSplit.Panel1
            // 
            this.infoSplit.Panel1.Controls.Add(this.funcSplit);
            // 
            // infoSplit.Panel2
            // 
            this.infoSplit.Panel2.Controls.Add(this.infoRich);
            this.infoSplit.Size = new System.Drawing.Size(445, 348);
            this.infoSplit.SplitterDistance = 230;
            this.infoSplit.TabIndex = 0;
            // 
            // infoRich
            // 
            this.infoRich.BackColor = System.Drawing.SystemColors.Window;
            this.infoRich.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.infoRich.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoRich.Location = new System.Drawing.Point(0, 0);
            this.infoRich.Name = "infoRich";
            this.infoRich.ReadOnly = true;
            this.infoRich.Size = new System.Drawing.Size(445, 114);
            this.infoRich.TabIndex = 0;
            this.infoRich.Text = "";
            // 
            // FormFunction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(469, 401);
            this.Controls.Add(this.infoSplit);
            this.Controls.Add(this.bnOK);
            this.Controls.Add(this.bnAbbr);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFunction";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Funktion";
            this.funcSplit.Panel1.ResumeLayout(false);
            this.funcSplit.Panel1.PerformLayout();
            this.funcSplit.Panel2.ResumeLayout(false);
            this.funcSplit.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.funcSplit)).EndInit();
            this.funcSplit.ResumeLayout(false);
            this.infoSplit.Panel1.ResumeLayout(false);
            this.infoSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.infoSplit)).EndInit();
            this.infoSplit.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
