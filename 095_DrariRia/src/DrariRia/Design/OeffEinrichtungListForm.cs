/*
 * Shows a modal picker of public facilities for one drive as of the current date, and hands the
 * choice back through OeffEinrichtung. Loading is deferred to OnShown and repeated by Reload on
 * F5. The search box filters the list on Enter. There are three ways to finish: Übernehmen, a
 * double-click or Enter in the list returns a facility with OK; Keine returns null with OK;
 * Abbrechen or Escape returns Cancel.
 */
using System;
using System.Windows.Forms;

namespace DrariRia.Design
{
	internal class OeffEinrichtungListForm : Vallalia.Common.PositionedForm
	{
		readonly string laufwerk;
		readonly OeffEinrichtungExtendedTypes oeffEinrichtungTypen;
		readonly long selectedOeff;
		OeffEinrichtungExtended oeffEinrichtung;
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button Keine;
		private System.Windows.Forms.Button abbrBn;
		private System.Windows.Forms.Button uebernehmenBn;
		private DrariRia.Controls.OeffEinrichtungenControl oeffEinrichtungenControl;
		private System.Windows.Forms.Label searchLabel;
		private System.Windows.Forms.TextBox searchTextBox;

		/// <summary>
		/// Controls are built before laufwerk is checked. An empty drive still throws, so the form
		/// is never returned to the caller. CancelButton makes Escape close the form through
		/// abbrBn, whose designer DialogResult is Cancel.
		/// </summary>
		public OeffEinrichtungListForm(string laufwerk, OeffEinrichtungExtendedTypes oeffEinrichtungTypen, long oeffId)
		{
			this.InitializeComponent();
			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
			this.CancelButton = this.abbrBn;

			if (string.IsNullOrEmpty(laufwerk)) {
				throw new ArgumentNullException("laufwerk");
			}

			this.laufwerk = laufwerk;
			this.oeffEinrichtungTypen = oeffEinrichtungTypen;
			this.selectedOeff = oeffId;
		}

		/// <summary>
		/// Null after OK means the user chose Keine. It is also null after Cancel, so callers must
		/// check DialogResult first.
		/// </summary>
		public OeffEinrichtungExtended OeffEinrichtung
		{
			get
			{
				return this.oeffEinrichtung;
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Paints the form once before the blocking load, so the user sees it under the wait
			// cursor rather than a blank window.
			this.Refresh();

			try {
				this.UseWaitCursor = true;
				this.Cursor = Cursors.WaitCursor;

				DateTime stichtag = DateTime.Now;
				this.oeffEinrichtungenControl.Display(this.laufwerk, stichtag, this.oeffEinrichtungTypen);

				// An id of 0 or less means nothing is preselected.
				if (this.selectedOeff > 0) {
					this.oeffEinrichtungenControl.SelectedOeffEinrichtungId = this.selectedOeff;
				}

				this.searchTextBox.Focus();
			}
			catch (Exception ex) {
				Vallalia.Common.ExceptionHandler.Show(this, ex);
				// A failed load shows the error and closes the dialog instead of leaving an empty
				// list.
				this.Close();
			}
			finally {
				this.Cursor = Cursors.Default;
				this.UseWaitCursor = false;
			}
		}

		private void abbrBn_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void uebernehmenBn_Click(object sender, System.EventArgs e)
		{
			this.oeffEinrichtung = this.oeffEinrichtungenControl.SelectedOeffEinrichtung;

			// With nothing selected, the dialog stays open and only shows a hint.
			if (this.oeffEinrichtung == null) {
				MessageBox.Show(this, "Bitte wählen Sie eine Einrichtung aus.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else {
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void Keine_Click(object sender, System.EventArgs e)
		{
			this.oeffEinrichtung = null;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Reloads the same way as OnShown, without the wait cursor. It reselects the id given to
		/// the constructor, not the user's current selection.
		/// </summary>
		public void Reload()
		{
			try {
				DateTime stichtag = DateTime.Now;
				this.oeffEinrichtungenControl.Display(this.laufwerk, stichtag, this.oeffEinrichtungTypen);

				if (this.selectedOeff > 0) {
					this.oeffEinrichtungenControl.SelectedOeffEinrichtungId = this.selectedOeff;
				}

				this.oeffEinrichtungenControl.Focus();
			}
			catch (Exception ex) {
				Vallalia.Common.ExceptionHandler.Show(this, ex);
				this.Close();
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);

			// KeyData equals F5 only when no modifier is held.
			if ((this.IsMdiChild == false) && (e.KeyData == Keys.F5)) {
				this.Reload();
			}
		}

		private void searchTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Keys.Add and Keys.Subtract are the numeric keypad plus and minus. Suppressing them
			// and Return keeps them from being typed or beeping in the box.
			if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Add) || (e.KeyCode == Keys.Subtract)) {
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

		private void searchTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return) {
				this.oeffEinrichtungenControl.SetFilter(this.searchTextBox.Text);
				this.oeffEinrichtungenControl.Focus();
			}
		}

		private void oeffEinrichtungenControl_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Uses the entry under the mouse pointer. A double-click on empty space leaves the
			// dialog open.
			this.oeffEinrichtung = this.oeffEinrichtungenControl.MouseOeffEinrichtung;

			if (this.oeffEinrichtung != null) {
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void oeffEinrichtungenControl_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return) {
				// Routes Enter through the Übernehmen handler, so the null-selection hint applies
				// here too.
				this.uebernehmenBn.PerformClick();
			}
		}

		#region Vom Komponenten-Designer generierter Code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.Keine = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.uebernehmenBn = new System.Windows.Forms.Button();
            this.oeffEinrichtungenControl = new DrariRia.Controls.OeffEinrichtungenControl();
            this.searchLabel = new System.Windows.Forms.Label();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // Keine
            // 
            this.Keine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Keine.Location = new System.Drawing.Point(387, 426);
            this.Keine.Name = "Keine";
            this.Keine.Size = new System.Drawing.Size(75, 23);
            this.Keine.TabIndex = 3;
            this.Keine.Text = "Keine";
            this.Keine.UseVisualStyleBackColor = true;
            this.Keine.Click += new System.EventHandler(this.Keine_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.abbrBn.Location = new System.Drawing.Point(582, 426);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 5;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // uebernehmenBn
            // 
            this.uebernehmenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uebernehmenBn.Location = new System.Drawing.Point(468, 426);
            this.uebernehmenBn.Name = "uebernehmenBn";
            this.uebernehmenBn.Size = new System.Drawing.Size(91, 23);
            this.uebernehmenBn.TabIndex = 4;
            this.uebernehmenBn.Text = "Übernehmen";
            this.uebernehmenBn.UseVisualStyleBackColor = true;
            this.uebernehmenBn.Click += new System.EventHandler(this.uebernehmenBn_Click);
            // 
            // oeffEinrichtungenControl
            // 
            this.oeffEinrichtungenControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.oeffEinrichtungenControl.Location = new System.Drawing.Point(12, 12);
            this.oeffEinrichtungenControl.Name = "oeffEinrichtungenControl";
            this.oeffEinrichtungenControl.SelectedOeffEinrichtungId = ((long)(0));
            this.oeffEinrichtungenControl.Size = new System.Drawing.Size(645, 382);
            this.oeffEinrichtungenControl.TabIndex = 0;
            this.oeffEinrichtungenControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.oeffEinrichtungenControl_KeyUp);
            this.oeffEinrichtungenControl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.oeffEinrichtungenControl_MouseDoubleClick);
            // 
            // searchLabel
            // 
            this.searchLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.searchLabel.AutoSize = true;
            this.searchLabel.Location = new System.Drawing.Point(12, 403);
            this.searchLabel.Name = "searchLabel";
            this.searchLabel.Size = new System.Drawing.Size(44, 13);
            this.searchLabel.TabIndex = 1;
            this.searchLabel.Text = "Suchen";
            // 
            // searchTextBox
            // 
            this.searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTextBox.Location = new System.Drawing.Point(62, 400);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(595, 20);
            this.searchTextBox.TabIndex = 2;
            this.searchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyDown);
            this.searchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyUp);
            // 
            // OeffEinrichtungListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(669, 461);
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.searchLabel);
            this.Controls.Add(this.oeffEinrichtungenControl);
            this.Controls.Add(this.Keine);
            this.Controls.Add(this.abbrBn);
            this.Controls.Add(this.uebernehmenBn);
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "OeffEinrichtungListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Öffentliche Einrichtungen";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
