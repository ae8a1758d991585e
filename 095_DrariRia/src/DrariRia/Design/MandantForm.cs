using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using DrariRia.Controls.Edit;

namespace DrariRia.Design
{
	/// <summary>
	/// Bearbeitet einen Mandanten im <see cref="EditMandantControl"/>; die Id 0 legt einen neuen an. OK prüft und
	/// speichert wie die Mandantenliste (<see cref="MandantListForm"/>). Aus dem Aufrufer
	/// (<see cref="Editor.ShowDialogMandant"/>) geschrieben.
	/// </summary>
	internal class MandantForm : PositionedForm
	{
		private readonly string laufwerk;
		private readonly long mandantId;
		private readonly EditMandantControl editMandantControl;

		internal MandantForm(string laufwerk, long mandantId)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentNullException(nameof(laufwerk));
			this.laufwerk = laufwerk;
			this.mandantId = mandantId;

			editMandantControl = new EditMandantControl { Dock = DockStyle.Fill, AutoScroll = true, KeyActionEnterLikeTab = true };
			var okButton = new Button { Text = "OK", Width = 90 };
			okButton.Click += OkButton_Click;
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(editMandantControl);
			Controls.Add(buttons);
			CancelButton = cancelButton;
			BackColor = VallaliaColorTable.StammBackColor;
			ForeColor = VallaliaColorTable.StammForeColor;
			Font = System.Drawing.SystemFonts.MessageBoxFont;
			Text = "Mandant";
			Width = 900;
			Height = 700;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			try
			{
				using (var manager = new ManagerPool(laufwerk))
				{
					editMandantControl.Init(laufwerk, null, manager.Connection);
					// Id 0 (or less) starts a new client, which saving treats as an insert.
					Mandant mandant = mandantId > 0 ? manager.GetManager<MandantManager>().LoadFull<Mandant>(mandantId) : new Mandant();
					editMandantControl.ReadOnly = false;
					editMandantControl.SetMandant(mandant, mandantId > 0 ? manager.Connection : null);
					Text = mandantId > 0 ? string.Concat("Mandant ", mandant) : "Neuer Mandant";
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
				Close();
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (!editMandantControl.Changed)
				{
					DialogResult = DialogResult.OK;
					return;
				}
				if (!editMandantControl.ValidSettings())
				{
					MessageBox.Show(this, "Bitte überprüfen Sie die Angaben.", "Fehlerhafte Angaben", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				if (editMandantControl.Save())
					DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}
	}
}
