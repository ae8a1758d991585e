using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Vallalia.Rechnungswesen {

partial class FileReportSelectionForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.reportListControl = new Vallalia.Rechnungswesen.FileReportListControl();
      this.abbrBn = new System.Windows.Forms.Button();
      this.ueberBn = new System.Windows.Forms.Button();
      this.keineBn = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // reportListControl
      // 
      this.reportListControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      this.reportListControl.Location = new System.Drawing.Point(12, 12);
      this.reportListControl.Name = "reportListControl";
      this.reportListControl.Size = new System.Drawing.Size(460, 209);
      this.reportListControl.TabIndex = 0;
      this.reportListControl.DoubleClick += new System.EventHandler(this.ueberBn_Click);
      // 
      // abbrBn
      // 
      this.abbrBn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.abbrBn.Location = new System.Drawing.Point(397, 227);
      this.abbrBn.Name = "abbrBn";
      this.abbrBn.Size = new System.Drawing.Size(75, 23);
      this.abbrBn.TabIndex = 1;
      this.abbrBn.Text = "Abbrechen";
      this.abbrBn.UseVisualStyleBackColor = true;
      this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
      // 
      // ueberBn
      // 
      this.ueberBn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.ueberBn.Location = new System.Drawing.Point(301, 227);
      this.ueberBn.Name = "ueberBn";
      this.ueberBn.Size = new System.Drawing.Size(90, 23);
      this.ueberBn.TabIndex = 2;
      this.ueberBn.Text = "Übernehmen";
      this.ueberBn.UseVisualStyleBackColor = true;
      this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
      // 
      // keineBn
      // 
      this.keineBn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.keineBn.Location = new System.Drawing.Point(199, 227);
      this.keineBn.Name = "keineBn";
      this.keineBn.Size = new System.Drawing.Size(75, 23);
      this.keineBn.TabIndex = 3;
      this.keineBn.Text = "Keine";
      this.keineBn.UseVisualStyleBackColor = true;
      this.keineBn.Click += new System.EventHandler(this.keineBn_Click);
      // 
      // FileReportSelectionForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(484, 262);
      this.Controls.Add(this.keineBn);
      this.Controls.Add(this.ueberBn);
      this.Controls.Add(this.abbrBn);
      this.Controls.Add(this.reportListControl);
      this.MinimumSize = new System.Drawing.Size(500, 300);
      this.Name = "FileReportSelectionForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Report Auswahl";
      this.ResumeLayout(false);
    }

    private Vallalia.Rechnungswesen.FileReportListControl reportListControl;
    private System.Windows.Forms.Button abbrBn;
    private System.Windows.Forms.Button ueberBn;
    private Button keineBn;
  }
}
