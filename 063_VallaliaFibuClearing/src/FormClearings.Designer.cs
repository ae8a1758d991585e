using System;
using System.ComponentModel;
using System.Windows.Forms;

using Vallalia.Common.Controls;

namespace Vallalia.Fibu.Clearing
{
    partial class FormClearings
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormClearings));
            this.ruecksetzenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnMarkAll = new System.Windows.Forms.Button();
            this.btnDemarkAll = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tlStripProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tlStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.dtausLogBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ruecksetzenGrid)).BeginInit();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtausLogBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // ruecksetzenGrid
            // 
            this.ruecksetzenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.ruecksetzenGrid.AllowEditing = false;
            this.ruecksetzenGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ruecksetzenGrid.AutoGenerateColumns = false;
            this.ruecksetzenGrid.ColumnInfo = resources.GetString("ruecksetzenGrid.ColumnInfo");
            this.ruecksetzenGrid.DataSource = this.dtausLogBindingSource;
            this.ruecksetzenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.ruecksetzenGrid.Location = new System.Drawing.Point(12, 34);
            this.ruecksetzenGrid.Name = "ruecksetzenGrid";
            this.ruecksetzenGrid.Rows.Count = 1;
            this.ruecksetzenGrid.Rows.DefaultSize = 17;
            this.ruecksetzenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.ruecksetzenGrid.Size = new System.Drawing.Size(640, 233);
            this.ruecksetzenGrid.StyleInfo = resources.GetString("ruecksetzenGrid.StyleInfo");
            this.ruecksetzenGrid.TabIndex = 0;
            this.ruecksetzenGrid.SelChange += new System.EventHandler(this.ruecksetzenGrid_SelChange);
            this.ruecksetzenGrid.Click += new System.EventHandler(this.professionalFlexGrid1_Click);
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.Location = new System.Drawing.Point(486, 273);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(85, 23);
            this.btnReset.TabIndex = 1;
            this.btnReset.Text = "Zurücksetzen";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(577, 273);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Beenden";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(282, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "wählen Sie hier den zurückzusetzenden Zahlungslauf aus:";
            // 
            // btnMarkAll
            // 
            this.btnMarkAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnMarkAll.Image = global::Vallalia.Fibu.Clearing.Properties.Resources.YES;
            this.btnMarkAll.Location = new System.Drawing.Point(12, 273);
            this.btnMarkAll.Name = "btnMarkAll";
            this.btnMarkAll.Size = new System.Drawing.Size(22, 23);
            this.btnMarkAll.TabIndex = 5;
            this.btnMarkAll.Text = "...";
            this.btnMarkAll.UseVisualStyleBackColor = true;
            this.btnMarkAll.Visible = false;
            this.btnMarkAll.Click += new System.EventHandler(this.btnMarkAll_Click);
            // 
            // btnDemarkAll
            // 
            this.btnDemarkAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDemarkAll.Image = global::Vallalia.Fibu.Clearing.Properties.Resources.NON;
            this.btnDemarkAll.Location = new System.Drawing.Point(40, 273);
            this.btnDemarkAll.Name = "btnDemarkAll";
            this.btnDemarkAll.Size = new System.Drawing.Size(22, 23);
            this.btnDemarkAll.TabIndex = 6;
            this.btnDemarkAll.Text = "...";
            this.btnDemarkAll.UseVisualStyleBackColor = true;
            this.btnDemarkAll.Visible = false;
            this.btnDemarkAll.Click += new System.EventHandler(this.btnDemarkAll_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlStripProgress,
            this.tlStripLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 299);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(664, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tlStripProgress
            // 
            this.tlStripProgress.Name = "tlStripProgress";
            this.tlStripProgress.Size = new System.Drawing.Size(100, 16);
            // 
            // tlStripLabel
            // 
            this.tlStripLabel.Name = "tlStripLabel";
            this.tlStripLabel.Size = new System.Drawing.Size(16, 17);
            this.tlStripLabel.Text = "   ";
            // 
            // dtausLogBindingSource
            // 
            this.dtausLogBindingSource.DataSource = typeof(Vallalia.Fibu.Clearing.DtausLog);
            // 
            // FormClearings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 321);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnDemarkAll);
            this.Controls.Add(this.btnMarkAll);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.ruecksetzenGrid);
            this.Name = "FormClearings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Rücksetzen Zahlungsverkehr";
            ((System.ComponentModel.ISupportInitialize)(this.ruecksetzenGrid)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtausLogBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ProfessionalFlexGrid ruecksetzenGrid;
        private BindingSource dtausLogBindingSource;
        private Button btnReset;
        private Button btnCancel;
        private Label label1;
        private Button btnMarkAll;
        private Button btnDemarkAll;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tlStripLabel;
        private ToolStripProgressBar tlStripProgress;
    }
}
