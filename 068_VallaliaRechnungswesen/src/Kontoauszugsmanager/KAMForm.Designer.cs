namespace Vallalia.Rechnungswesen.Kontoauszugsmanager
{
   partial class KAMForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.kamControl = new Vallalia.Rechnungswesen.KontoAuszugManager.Lib.FormsControl();
         this.SuspendLayout();
         // 
         // kamControl
         // 
         this.kamControl.ApplicationModel = null;
         this.kamControl.AutoSize = true;
         this.kamControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.kamControl.Location = new System.Drawing.Point(0, 0);
         this.kamControl.Name = "kamControl";
         this.kamControl.Size = new System.Drawing.Size(484, 362);
         this.kamControl.TabIndex = 0;
         // 
         // KAMForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(484, 362);
         this.Controls.Add(this.kamControl);
         this.MinimumSize = new System.Drawing.Size(500, 400);
         this.Name = "KAMForm";
         this.ShowIcon = false;
         this.Text = "Kontoauszugsmanager";
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private KontoAuszugManager.Lib.FormsControl kamControl;
   }
}
