namespace DrariRia.Design
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using DrariRia.Controls.Edit;

  internal partial class VorlagenBeratungsManagerForm
  {
    private EditVorlagenBMControl _editVorlagenBMControl;

    ///<summary>
    /// Required designer variable.
    ///</summary>
    private IContainer components = null;
    private Panel buttonPanel;
    private Button cancelBn;
    private Button uebernehmenBn;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.buttonPanel = new System.Windows.Forms.Panel();
      this.cancelBn = new System.Windows.Forms.Button();
      this.uebernehmenBn = new System.Windows.Forms.Button();
      this._editVorlagenBMControl = new EditVorlagenBMControl();
      this.buttonPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonPanel
      // 
      this.buttonPanel.Controls.Add(this.cancelBn);
      this.buttonPanel.Controls.Add(this.uebernehmenBn);
      this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.buttonPanel.Location = new System.Drawing.Point(0, 462);
      this.buttonPanel.Name = "buttonPanel";
      this.buttonPanel.Size = new System.Drawing.Size(927, 35);
      this.buttonPanel.TabIndex = 5;
      // 
      // cancelBn
      // 
      this.cancelBn.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
      this.cancelBn.Location = new System.Drawing.Point(849, 6);
      this.cancelBn.Name = "cancelBn";
      this.cancelBn.Size = new System.Drawing.Size(75, 23);
      this.cancelBn.TabIndex = 1;
      this.cancelBn.Text = "Abbrechen";
      this.cancelBn.UseVisualStyleBackColor = true;
      this.cancelBn.Click += new System.EventHandler(this.cancelBn_Click);
      // 
      // uebernehmenBn
      // 
      this.uebernehmenBn.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
      this.uebernehmenBn.Location = new System.Drawing.Point(766, 6);
      this.uebernehmenBn.Name = "uebernehmenBn";
      this.uebernehmenBn.Size = new System.Drawing.Size(77, 23);
      this.uebernehmenBn.TabIndex = 0;
      this.uebernehmenBn.Text = "Übernehmen";
      this.uebernehmenBn.UseVisualStyleBackColor = true;
      this.uebernehmenBn.Click += new System.EventHandler(this.uebernehmenBn_Click);
      // 
      // _editVorlagenBMControl
      // 
      this._editVorlagenBMControl.AllowDrop = true;
      this._editVorlagenBMControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this._editVorlagenBMControl.Location = new System.Drawing.Point(0, 0);
      this._editVorlagenBMControl.Name = "_editVorlagenBMControl";
      this._editVorlagenBMControl.Size = new System.Drawing.Size(927, 462);
      this._editVorlagenBMControl.TabIndex = 0;
      // 
      // VorlagenBeratungsManagerForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(927, 497);
      this.Controls.Add(this._editVorlagenBMControl);
      this.Controls.Add(this.buttonPanel);
      this.Name = "VorlagenBeratungsManagerForm";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Vorlagen BeratungsManager";
      this.buttonPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
