using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib {
  partial class FormsControl {
  private IContainer components;

  protected override void Dispose(bool disposing) 
  {
    if (disposing && components != null) {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  private void InitializeComponent() {
  Berty = new System.Windows.Forms.Panel();
  SuspendLayout();
  Berty.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
  Berty.Location = new System.Drawing.Point(0, 0);
  Berty.Margin = new System.Windows.Forms.Padding(0);
  Berty.Name = "Berty";
  Berty.Size = new System.Drawing.Size(150, 150);
  Berty.TabIndex = 0;
  AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
  AutoScaleMode = AutoScaleMode.Font;
  Controls.Add((System.Windows.Forms.Control)Berty);
  Name = "FormsControl";
  Load += new System.EventHandler(FormsControl_Load);
  ResumeLayout(false);
  }

  private System.Windows.Forms.Panel Berty;
  }
}
