/*
 * A Windows Forms control that summarizes a set of dunning documents in labels: document count,
 * remaining total, interest, fee and the grand total of these three. Display groups the documents
 * by their MahnungKonto, asks each account for its figures and formats the results with two
 * decimals. The constructor and Dispose both call Display with an empty array, which replaces the
 * designer's placeholder texts with zero values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
  internal class MahnungenQuickOverviewControl : UserControl
  {
    private System.ComponentModel.IContainer components = null;
    private Panel panel1;
    private Panel panel2;
    private Label label7;
    private Label zhlgLb;
    private Label Label8;
    private Label label5;
    private Label gebuehrLb;
    private Label Label6;
    private Label label3;
    private Label zinsenLb;
    private Label label4;
    private Label gesSumLb;
    private Label label2;
    private Label anzMahnLb;
    private Label label1;

    public MahnungenQuickOverviewControl()
    {
      InitializeComponent();

      Font = SystemFonts.MessageBoxFont;

      this.Display(new MahnungBeleg[0]);
    }

    public void Display(IEnumerable<MahnungBeleg> belege)
    {
      if (belege == null)
      {
        throw new ArgumentNullException("belege");
      }

      // Each account's methods are later called once with all of its document numbers; a document
      // passed twice adds its number twice.
      var konto2belegnrs = new Dictionary<MahnungKonto, List<string>>();

      foreach (var beleg in belege)
      {
        List<string> konto2;
        if (!(konto2belegnrs.TryGetValue(beleg.MahnungKonto, out konto2)))
        {
          konto2 = new List<string>();
          konto2belegnrs.Add(beleg.MahnungKonto, konto2);
        }
        konto2.Add(beleg.Belegnummer);
      }

      int anzMahnungen = konto2belegnrs.Sum(k => k.Value.Count);
      var gesSum = konto2belegnrs.Sum(k => k.Key.GetSummeRest(k.Value));
      var summeZinsen = konto2belegnrs.Sum(k => k.Key.GetSummeZinsen(k.Value));
      // The fee is charged once per account, at its highest dunning level, so two accounts yield
      // two fees regardless of document count.
      var summeGebuehr = konto2belegnrs.Sum(k => k.Key.GetZhlgMahngebuehr(k.Key.GetHighestMahnstufe(k.Value)));

      this.anzMahnLb.Text = anzMahnungen.ToString();
      this.gesSumLb.Text = gesSum.ToString("N2");
      this.zinsenLb.Text = summeZinsen.ToString("N2");
      this.gebuehrLb.Text = summeGebuehr.ToString("N2");
      this.zhlgLb.Text = (gesSum + summeZinsen + summeGebuehr).ToString("N2");
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        Display(new MahnungBeleg[0]);
      }

      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout only; all value texts set here are overwritten by Display.
    /// </summary>
    private void InitializeComponent()
    {
      this.panel1 = new Panel();
      this.panel2 = new Panel();
      this.label7 = new Label();
      this.zhlgLb = new Label();
      this.Label8 = new Label();
      this.label5 = new Label();
      this.gebuehrLb = new Label();
      this.Label6 = new Label();
      this.label3 = new Label();
      this.zinsenLb = new Label();
      this.label4 = new Label();
      this.gesSumLb = new Label();
      this.label2 = new Label();
      this.anzMahnLb = new Label();
      this.label1 = new Label();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.panel2);
      this.panel1.Controls.Add(this.label7);
      this.panel1.Controls.Add(this.zhlgLb);
      this.panel1.Controls.Add(this.Label8);
      this.panel1.Controls.Add(this.label5);
      this.panel1.Controls.Add(this.gebuehrLb);
      this.panel1.Controls.Add(this.Label6);
      this.panel1.Controls.Add(this.label3);
      this.panel1.Controls.Add(this.zinsenLb);
      this.panel1.Controls.Add(this.label4);
      this.panel1.Controls.Add(this.gesSumLb);
      this.panel1.Controls.Add(this.label2);
      this.panel1.Controls.Add(this.anzMahnLb);
      this.panel1.Controls.Add(this.label1);
      this.panel1.Dock = DockStyle.Fill;
      this.panel1.Location = new Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(246, 113);
      this.panel1.TabIndex = 1;
      // 
      // panel2
      // 
      this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.panel2.BorderStyle = BorderStyle.FixedSingle;
      this.panel2.Location = new Point(11, 30);
      this.panel2.Name = "panel2";
      this.panel2.Size = new Size(224, 1);
      this.panel2.TabIndex = 1;
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.label7.Location = new Point(12, 75);
      this.label7.Name = "label7";
      this.label7.Size = new Size(16, 13);
      this.label7.TabIndex = 7;
      this.label7.Text = "=";
      // 
      // zhlgLb
      // 
      this.zhlgLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.zhlgLb.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.zhlgLb.Location = new Point(157, 75);
      this.zhlgLb.Name = "zhlgLb";
      this.zhlgLb.Size = new Size(78, 13);
      this.zhlgLb.TabIndex = 9;
      this.zhlgLb.Text = "10.000,00";
      this.zhlgLb.TextAlign = ContentAlignment.TopRight;
      // 
      // Label8
      // 
      this.Label8.AutoSize = true;
      this.Label8.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.Label8.Location = new Point(31, 75);
      this.Label8.Name = "Label8";
      this.Label8.Size = new Size(99, 13);
      this.Label8.TabIndex = 8;
      this.Label8.Text = "Zahlungsbetrag:";
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new Point(12, 62);
      this.label5.Name = "label5";
      this.label5.Size = new Size(13, 13);
      this.label5.TabIndex = 4;
      this.label5.Text = "+";
      // 
      // gebuehrLb
      // 
      this.gebuehrLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.gebuehrLb.Location = new Point(154, 62);
      this.gebuehrLb.Name = "gebuehrLb";
      this.gebuehrLb.Size = new Size(81, 13);
      this.gebuehrLb.TabIndex = 6;
      this.gebuehrLb.Text = "10.000,00";
      this.gebuehrLb.TextAlign = ContentAlignment.TopRight;
      // 
      // Label6
      // 
      this.Label6.AutoSize = true;
      this.Label6.Location = new Point(31, 62);
      this.Label6.Name = "Label6";
      this.Label6.Size = new Size(45, 13);
      this.Label6.TabIndex = 5;
      this.Label6.Text = "Gebühr:";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new Point(12, 49);
      this.label3.Name = "label3";
      this.label3.Size = new Size(13, 13);
      this.label3.TabIndex = 1;
      this.label3.Text = "+";
      // 
      // zinsenLb
      // 
      this.zinsenLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.zinsenLb.Location = new Point(154, 49);
      this.zinsenLb.Name = "zinsenLb";
      this.zinsenLb.Size = new Size(81, 13);
      this.zinsenLb.TabIndex = 3;
      this.zinsenLb.Text = "10.000,00";
      this.zinsenLb.TextAlign = ContentAlignment.TopRight;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new Point(31, 49);
      this.label4.Name = "label4";
      this.label4.Size = new Size(42, 13);
      this.label4.TabIndex = 2;
      this.label4.Text = "Zinsen:";
      // 
      // gesSumLb
      // 
      this.gesSumLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.gesSumLb.Location = new Point(154, 36);
      this.gesSumLb.Name = "gesSumLb";
      this.gesSumLb.Size = new Size(81, 13);
      this.gesSumLb.TabIndex = 1;
      this.gesSumLb.Text = "10.000,00";
      this.gesSumLb.TextAlign = ContentAlignment.TopRight;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new Point(31, 36);
      this.label2.Name = "label2";
      this.label2.Size = new Size(79, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "Gesamtsumme:";
      // 
      // anzMahnLb
      // 
      this.anzMahnLb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.anzMahnLb.Location = new Point(183, 10);
      this.anzMahnLb.Name = "anzMahnLb";
      this.anzMahnLb.Size = new Size(52, 13);
      this.anzMahnLb.TabIndex = 1;
      this.anzMahnLb.Text = "10";
      this.anzMahnLb.TextAlign = ContentAlignment.TopRight;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new Point(8, 10);
      this.label1.Name = "label1";
      this.label1.Size = new Size(120, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "Anzahl Mahnbelege:";
      // 
      // MahnungenQuickOverviewControl
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Name = "MahnungenQuickOverviewControl";
      this.Size = new Size(246, 113);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
