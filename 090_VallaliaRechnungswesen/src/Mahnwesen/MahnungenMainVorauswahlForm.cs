/*
 * A dialog for preselecting accounts, either as a free selection text or as a from/to range, plus
 * a checkbox for not showing the dialog again. OnShown fills the three text boxes and the checkbox
 * from the management object's settings section. OnClosed writes the same four values back, so any
 * way of closing the form stores them, and the Weiter button only has to close it. Callers read
 * the trimmed values through the public properties. Load and save errors are shown to the user
 * through ClientExceptionHelper and are not rethrown.
 */
using System;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
	/// <summary>
	/// Konten die von der hauptform geladen werden soll.
	/// </summary>
	internal class MahnungenMainVorauswahlForm : Form
	{
		#region Member

		/// <summary>
		/// Der Gesamtmanager
		/// </summary>
		private MahnungBaseManagement management;

		#endregion

		#region Constructor

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="management">Der übergeordnete Manager.</param>
		public MahnungenMainVorauswahlForm(MahnungBaseManagement management)
		{
			this.InitializeComponent();

			// This is set after InitializeComponent so it replaces the designer font. With
			// AutoScaleMode.Font, the layout scales to the system message box font.
			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
			// Pressing Enter clicks Weiter, which closes the form and so saves the settings.
			this.AcceptButton = this.weiterBn;

			this.management = management;
		}

		#endregion

		#region overrides

		/// <summary>
		/// Hier die Konfiguration für diese Form laden.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			try
			{
				// Settings are loaded when the form is shown, not in the constructor. A missing
				// key yields an empty string, which leaves the box empty. The setters are private,
				// so this is the only place the boxes are filled from code.
				this.KontoSelektion = management.LoadMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelKontoSel, string.Empty);
				this.KontoVon = management.LoadMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelKontoVon, string.Empty);
				this.KontoBis = management.LoadMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelKontoBis, string.Empty);
				// Only the exact stored string "1" checks the box. Any other value, including the
				// empty default, leaves it unchecked.
				this.vorauswahlAusblendenChk.Checked = management.LoadMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelHide, string.Empty) == "1";
			}
			catch (Exception ex)
			{
				ClientExceptionHelper.ShowError(this, ex);
			}
		}

		/// <summary>
		/// Die Konfiguration hier speichern.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			try
			{
				// The properties trim their text, so the saved values are trimmed too. For
				// example, " 4000 " is stored as "4000".
				management.SaveMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelKontoSel, this.KontoSelektion);
				management.SaveMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelKontoVon, this.KontoVon);
				management.SaveMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelKontoBis, this.KontoBis);
				management.SaveMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelHide, vorauswahlAusblendenChk.Checked ? "1" : string.Empty);
			}
			catch (Exception ex)
			{
				ClientExceptionHelper.ShowError(this, ex);
			}
		}

		#endregion

		/// <summary>
		/// Die Konten ab.
		/// </summary>
		public string KontoVon
		{
			// Trim is applied on every read, so leading or trailing blanks typed by the user never
			// reach callers.
			get { return this.filterVonKontoTxt.Text.Trim(); }
			private set { this.filterVonKontoTxt.Text = value; }
		}

		/// <summary>
		/// Die Konten bis.
		/// </summary>
		public string KontoBis
		{
			get { return this.filterBisKontoTxt.Text.Trim(); }
			private set { this.filterBisKontoTxt.Text = value; }
		}

		/// <summary>
		/// Die Kontoselektion.
		/// </summary>
		public string KontoSelektion
		{
			get { return this.filterSelektionTxt.Text.Trim(); }
			private set { this.filterSelektionTxt.Text = value; }
		}

		/// <summary>
		/// Einfach nur Close.. View speichert automatisch.
		/// </summary>
		/// <param name="sender">Der Sender.</param>
		/// <param name="e">EventArgs</param>
		private void weiterBn_Click(object sender, EventArgs e)
		{
			// Close raises OnClosed, and that is where the settings are saved.
			this.Close();
		}

		#region Designer

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The reference to the management object is released so that a disposed form no
				// longer holds it.
				this.management = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.filterBisKontoLb = new System.Windows.Forms.Label();
			this.filterBisKontoTxt = new System.Windows.Forms.TextBox();
			this.filterVonKontoLb = new System.Windows.Forms.Label();
			this.filterVonKontoTxt = new System.Windows.Forms.TextBox();
			this.filterSelektionLb = new System.Windows.Forms.Label();
			this.filterSelektionTxt = new System.Windows.Forms.TextBox();
			this.visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
			this.label1 = new System.Windows.Forms.Label();
			this.weiterBn = new System.Windows.Forms.Button();
			this.vorauswahlAusblendenChk = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.visualStylePanel1.SuspendLayout();
			this.SuspendLayout();
			this.filterBisKontoLb.AutoSize = true;
			this.filterBisKontoLb.Location = new System.Drawing.Point(200, 102);
			this.filterBisKontoLb.Name = "filterBisKontoLb";
			this.filterBisKontoLb.Size = new System.Drawing.Size(54, 13);
			this.filterBisKontoLb.TabIndex = 14;
			this.filterBisKontoLb.Text = "bis Konto:";
			this.filterBisKontoTxt.Location = new System.Drawing.Point(260, 94);
			this.filterBisKontoTxt.Name = "filterBisKontoTxt";
			this.filterBisKontoTxt.Size = new System.Drawing.Size(85, 20);
			this.filterBisKontoTxt.TabIndex = 15;
			this.filterVonKontoLb.AutoSize = true;
			this.filterVonKontoLb.Location = new System.Drawing.Point(18, 102);
			this.filterVonKontoLb.Name = "filterVonKontoLb";
			this.filterVonKontoLb.Size = new System.Drawing.Size(59, 13);
			this.filterVonKontoLb.TabIndex = 12;
			this.filterVonKontoLb.Text = "von Konto:";
			this.filterVonKontoTxt.Location = new System.Drawing.Point(104, 94);
			this.filterVonKontoTxt.Name = "filterVonKontoTxt";
			this.filterVonKontoTxt.Size = new System.Drawing.Size(85, 20);
			this.filterVonKontoTxt.TabIndex = 13;
			this.filterSelektionLb.AutoSize = true;
			this.filterSelektionLb.Location = new System.Drawing.Point(18, 76);
			this.filterSelektionLb.Name = "filterSelektionLb";
			this.filterSelektionLb.Size = new System.Drawing.Size(85, 13);
			this.filterSelektionLb.TabIndex = 10;
			this.filterSelektionLb.Text = "Konto Selektion:";
			this.filterSelektionTxt.Location = new System.Drawing.Point(104, 68);
			this.filterSelektionTxt.Name = "filterSelektionTxt";
			this.filterSelektionTxt.Size = new System.Drawing.Size(241, 20);
			this.filterSelektionTxt.TabIndex = 11;
			this.visualStylePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.visualStylePanel1.Controls.Add(this.label1);
			this.visualStylePanel1.Location = new System.Drawing.Point(12, 12);
			this.visualStylePanel1.Name = "visualStylePanel1";
			this.visualStylePanel1.Size = new System.Drawing.Size(333, 50);
			this.visualStylePanel1.TabIndex = 16;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(1, 1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(331, 48);
			this.label1.TabIndex = 0;
			this.label1.Text = "Hier können Sie die Konten vorselektieren.\r\nWird nichts angegeben, wird die kompl" +
    "ette Mahnungsliste geladen.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.weiterBn.Location = new System.Drawing.Point(269, 120);
			this.weiterBn.Name = "weiterBn";
			this.weiterBn.Size = new System.Drawing.Size(75, 23);
			this.weiterBn.TabIndex = 17;
			this.weiterBn.Text = "Weiter";
			this.weiterBn.UseVisualStyleBackColor = true;
			this.weiterBn.Click += new System.EventHandler(this.weiterBn_Click);
			this.vorauswahlAusblendenChk.AutoSize = true;
			this.vorauswahlAusblendenChk.Location = new System.Drawing.Point(21, 129);
			this.vorauswahlAusblendenChk.Name = "vorauswahlAusblendenChk";
			this.vorauswahlAusblendenChk.Size = new System.Drawing.Size(179, 17);
			this.vorauswahlAusblendenChk.TabIndex = 18;
			this.vorauswahlAusblendenChk.Text = "Vorauswahl nicht mehr anzeigen";
			this.toolTip.SetToolTip(this.vorauswahlAusblendenChk, "Wenn Sie diese Einstellung setzen erscheint die Kontenvorauswahl beim Start vom h" +
        "md.mahnwesen nicht mehr.");
			this.vorauswahlAusblendenChk.UseVisualStyleBackColor = true;
			this.toolTip.AutoPopDelay = 7000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 100;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(373, 179);
			this.ControlBox = false;
			this.Controls.Add(this.vorauswahlAusblendenChk);
			this.Controls.Add(this.weiterBn);
			this.Controls.Add(this.visualStylePanel1);
			this.Controls.Add(this.filterBisKontoLb);
			this.Controls.Add(this.filterBisKontoTxt);
			this.Controls.Add(this.filterVonKontoLb);
			this.Controls.Add(this.filterVonKontoTxt);
			this.Controls.Add(this.filterSelektionLb);
			this.Controls.Add(this.filterSelektionTxt);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MahnungenMainVorauswahlForm";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Mahnungen Kontenvorauswahl";
			this.visualStylePanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label filterBisKontoLb;
		private System.Windows.Forms.TextBox filterBisKontoTxt;
		private System.Windows.Forms.Label filterVonKontoLb;
		private System.Windows.Forms.TextBox filterVonKontoTxt;
		private System.Windows.Forms.Label filterSelektionLb;
		private System.Windows.Forms.TextBox filterSelektionTxt;
		private Vallalia.Common.Controls.VisualStylePanel visualStylePanel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button weiterBn;
		private System.Windows.Forms.CheckBox vorauswahlAusblendenChk;
		private System.Windows.Forms.ToolTip toolTip;

		#endregion
	}
}
