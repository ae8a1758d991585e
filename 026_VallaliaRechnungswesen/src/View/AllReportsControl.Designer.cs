namespace Vallalia.Rechnungswesen.View
{
  partial class AllReportsControl
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.tabControl = new TabControlWithoutTabs();
      this.emptyPage = new System.Windows.Forms.TabPage();
      this.fibuPage = new System.Windows.Forms.TabPage();
      this.fibuReportControl = new Vallalia.Rechnungswesen.View.FibuReportControl();
      this.bilanzPage = new System.Windows.Forms.TabPage();
      this.bilanzReportControl = new Vallalia.Rechnungswesen.View.BilanzReportControl();
      this.afaPage = new System.Windows.Forms.TabPage();
      this.afaReportControl = new Vallalia.Rechnungswesen.View.AfaReportControl();
      this.stammPage = new System.Windows.Forms.TabPage();
      this.stammReportControl = new Vallalia.Rechnungswesen.View.StammReportControl();
      this.solmerexPage = new System.Windows.Forms.TabPage();
      this.solmerexReportControl = new Vallalia.Rechnungswesen.View.SolmerexReportControl();
      this.tabControl.SuspendLayout();
      this.fibuPage.SuspendLayout();
      this.bilanzPage.SuspendLayout();
      this.afaPage.SuspendLayout();
      this.stammPage.SuspendLayout();
      this.solmerexPage.SuspendLayout();
      this.SuspendLayout();

      // tabControl
      this.tabControl.Controls.Add(this.emptyPage);
      this.tabControl.Controls.Add(this.fibuPage);
      this.tabControl.Controls.Add(this.bilanzPage);
      this.tabControl.Controls.Add(this.afaPage);
      this.tabControl.Controls.Add(this.solmerexPage);
      this.tabControl.Controls.Add(this.stammPage);
      this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl.Location = new System.Drawing.Point(0, 0);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size(410, 442);
      this.tabControl.TabIndex = 0;
      //
      // emptyPage
      //
      this.emptyPage.Location = new System.Drawing.Point(4, 22);
      this.emptyPage.Name = "emptyPage";
      this.emptyPage.Size = new System.Drawing.Size(402, 416);
      this.emptyPage.TabIndex = 3;
      this.emptyPage.Text = "[Empty]";
      this.emptyPage.UseVisualStyleBackColor = true;
      //
      // fibuPage
      //
      this.fibuPage.Controls.Add(this.fibuReportControl);
      this.fibuPage.Location = new System.Drawing.Point(4, 22);
      this.fibuPage.Name = "fibuPage";
      this.fibuPage.Size = new System.Drawing.Size(402, 416);
      this.fibuPage.TabIndex = 2;
      this.fibuPage.Text = "[Fibu]";
      this.fibuPage.UseVisualStyleBackColor = true;
      //
      // fibuReportControl
      //
      this.fibuReportControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.fibuReportControl.Location = new System.Drawing.Point(0, 0);
      this.fibuReportControl.Name = "fibuReportControl";
      this.fibuReportControl.Size = new System.Drawing.Size(402, 416);
      this.fibuReportControl.TabIndex = 0;
      //
      // bilanzPage
      //
      this.bilanzPage.Controls.Add(this.bilanzReportControl);
      this.bilanzPage.Location = new System.Drawing.Point(4, 22);
      this.bilanzPage.Name = "bilanzPage";
      this.bilanzPage.Size = new System.Drawing.Size(402, 416);
      this.bilanzPage.TabIndex = 1;
      this.bilanzPage.Text = "[Bilanz]";
      this.bilanzPage.UseVisualStyleBackColor = true;
      //
      // bilanzReportControl
      //
      this.bilanzReportControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.bilanzReportControl.Location = new System.Drawing.Point(0, 0);
      this.bilanzReportControl.Name = "bilanzReportControl";
      this.bilanzReportControl.Size = new System.Drawing.Size(402, 416);
      this.bilanzReportControl.TabIndex = 0;
      //
      // afaPage
      //
      this.afaPage.Controls.Add(this.afaReportControl);
      this.afaPage.Location = new System.Drawing.Point(4, 22);
      this.afaPage.Name = "afaPage";
      this.afaPage.Size = new System.Drawing.Size(402, 416);
      this.afaPage.TabIndex = 0;
      this.afaPage.Text = "[AfA]";
      this.afaPage.UseVisualStyleBackColor = true;
      //
      // afaReportControl
      //
      this.afaReportControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.afaReportControl.Location = new System.Drawing.Point(0, 0);
      this.afaReportControl.Name = "afaReportControl";
      this.afaReportControl.Size = new System.Drawing.Size(402, 416);
      this.afaReportControl.TabIndex = 0;
      //
      // stammPage
      //
      this.stammPage.Controls.Add(this.stammReportControl);
      this.stammPage.Location = new System.Drawing.Point(4, 22);
      this.stammPage.Name = "stammPage";
      this.stammPage.Size = new System.Drawing.Size(402, 416);
      this.stammPage.TabIndex = 4;
      this.stammPage.Text = "[Stammdaten]";
      this.stammPage.UseVisualStyleBackColor = true;
      //
      // stammReportControl
      //
      this.stammReportControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.stammReportControl.Location = new System.Drawing.Point(0, 0);
      this.stammReportControl.Name = "stammReportControl";
      this.stammReportControl.Size = new System.Drawing.Size(402, 416);
      this.stammReportControl.TabIndex = 0;
      //
      // solmerexPage
      //
      this.solmerexPage.Controls.Add(this.solmerexReportControl);
      this.solmerexPage.Location = new System.Drawing.Point(4, 22);
      this.solmerexPage.Name = "solmerexPage";
      this.solmerexPage.Size = new System.Drawing.Size(402, 416);
      this.solmerexPage.TabIndex = 5;
      this.solmerexPage.Text = "[Kostenstellen]";
      this.solmerexPage.UseVisualStyleBackColor = true;
      //
      // solmerexReportControl
      //
      this.solmerexReportControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.solmerexReportControl.Location = new System.Drawing.Point(0, 0);
      this.solmerexReportControl.Name = "solmerexReportControl";
      this.solmerexReportControl.Size = new System.Drawing.Size(402, 416);
      this.solmerexReportControl.TabIndex = 0;
      //
      // AllReportsControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControl);
      this.Name = "AllReportsControl";
      this.Size = new System.Drawing.Size(410, 442);
      this.tabControl.ResumeLayout(false);
      this.fibuPage.ResumeLayout(false);
      this.bilanzPage.ResumeLayout(false);
      this.afaPage.ResumeLayout(false);
      this.stammPage.ResumeLayout(false);
      this.solmerexPage.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion Component Designer generated code

    private TabControlWithoutTabs tabControl;
    private System.Windows.Forms.TabPage fibuPage;
    private System.Windows.Forms.TabPage bilanzPage;
    private System.Windows.Forms.TabPage afaPage;
    private FibuReportControl fibuReportControl;
    private BilanzReportControl bilanzReportControl;
    private AfaReportControl afaReportControl;
    private System.Windows.Forms.TabPage emptyPage;
    private System.Windows.Forms.TabPage stammPage;
    private StammReportControl stammReportControl;
    private System.Windows.Forms.TabPage solmerexPage;
    private SolmerexReportControl solmerexReportControl;
  }
}
