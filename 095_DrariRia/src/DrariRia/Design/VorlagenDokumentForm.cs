using System;
using System.Drawing;
using System.Windows.Forms;
using DrariRia.Controls.Edit;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Design
{
	/// <summary>
	/// Die Dokumentvorlagen, die keinem Fachbereich gehören: Gruppen und Vorlagendateien im <see cref="EditVorlagenDokumentControl"/>;
	/// Übernehmen speichert sie (fehlende gespeicherte Gruppen und Vorlagen werden entfernt). Geschrieben nach dem Aufrufer
	/// (FachbereichListForm, Werkzeugleiste "Dokumentvorlagen"); das Fenster liegt im ersten Stand nicht vor.
	/// </summary>
	internal class VorlagenDokumentForm : Form
	{
		private readonly string laufwerk;
		private readonly EditVorlagenDokumentControl editVorlagenDokumentControl;

		public VorlagenDokumentForm(string laufwerk)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
			this.laufwerk = laufwerk;

			Text = "Dokumentvorlagen";
			Font = SystemFonts.MessageBoxFont;
			BackColor = VallaliaColorTable.StammBackColor;
			StartPosition = FormStartPosition.CenterParent;
			ShowIcon = false;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size(900, 560);

			editVorlagenDokumentControl = new EditVorlagenDokumentControl { Dock = DockStyle.Fill };
			Panel knoepfe = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			Button abbrechen = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
			abbrechen.Location = new Point(ClientSize.Width - abbrechen.Width - 8, 6);
			Button uebernehmen = new Button { Text = "Übernehmen", Anchor = AnchorStyles.Top | AnchorStyles.Right };
			uebernehmen.Location = new Point(abbrechen.Left - uebernehmen.Width - 6, 6);
			uebernehmen.Click += Uebernehmen_Click;
			knoepfe.Controls.Add(uebernehmen);
			knoepfe.Controls.Add(abbrechen);
			CancelButton = abbrechen;

			Controls.Add(editVorlagenDokumentControl);
			Controls.Add(knoepfe);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			using (ManagerPool pool = new ManagerPool(laufwerk))
			{
				editVorlagenDokumentControl.Init(pool.GetManager<FachbereichManager>().LoadVorlagenDokumente(), laufwerk);
			}
		}

		private void Uebernehmen_Click(object sender, EventArgs e)
		{
			// The template folders are still being read: the tree is not complete yet.
			if (editVorlagenDokumentControl.IsBusy)
				return;
			try
			{
				editVorlagenDokumentControl.EditFinish();
				using (ManagerPool pool = new ManagerPool(laufwerk))
				{
					pool.GetManager<FachbereichManager>().SaveVorlagenDokumente(editVorlagenDokumentControl.VorlagenList, true);
				}
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}
	}
}
