#region Using

using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

using C1.Win.C1FlexGrid;

#endregion

namespace DrariRia.Design
{
    /// <since>11.1.3.3</since>
    /// <datum>22.04.2011</datum>
    internal partial class GesellschafterKontouebersichtForm : Form
    {
        #region Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GesellschafterKontouebersichtForm));
            this.kontoGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.okBn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.kontoGrid)).BeginInit();
            this.SuspendLayout();
            this.kontoGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kontoGrid.AllowEditing = false;
            this.kontoGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoGrid.AutoGenerateColumns = false;
            this.kontoGrid.AutoResize = false;
            this.kontoGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.kontoGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:110;Caption:\"Person\";Style:\"TextAlign:LeftCenter;\";S" +
    "tyleFixed:\"TextAlign:LeftCenter;\";}\t";
            this.kontoGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kontoGrid.ExtendLastCol = true;
            this.kontoGrid.Location = new System.Drawing.Point(12, 12);
            this.kontoGrid.Name = "kontoGrid";
            this.kontoGrid.Rows.Count = 1;
            this.kontoGrid.Rows.DefaultSize = 17;
            this.kontoGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.kontoGrid.Size = new System.Drawing.Size(497, 188);
            this.kontoGrid.StyleInfo = resources.GetString("kontoGrid.StyleInfo");
            this.kontoGrid.TabIndex = 1;
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBn.Location = new System.Drawing.Point(434, 206);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 2;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            // 
            // GesellschafterKontouebersichtForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(521, 241);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.kontoGrid);
            this.MinimumSize = new System.Drawing.Size(420, 200);
            this.Name = "GesellschafterKontouebersichtForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kontoübersicht";
            ((System.ComponentModel.ISupportInitialize)(this.kontoGrid)).EndInit();
            this.ResumeLayout(false);

        }

        private IContainer components;
        private ProfessionalFlexGrid kontoGrid;
        private System.Windows.Forms.Button okBn;

        #endregion
    }
}
