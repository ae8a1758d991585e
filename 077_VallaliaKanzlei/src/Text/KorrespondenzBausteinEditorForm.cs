using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TXTextControl;
using Vallalia.Beratung;

namespace Vallalia.Kanzlei.Text
{
	/// <summary>
	/// Bearbeitet die Korrespondenzbausteine eines <see cref="KorrespondenzBausteinEditor"/>: Liste links, Bezeichnung und
	/// Text (RTF) rechts; Neu, Löschen, Speichern, Abbrechen. Mit <see cref="KorrespondenzBausteinEditor.SaveModes.EditAndSave"/>
	/// speichert es selbst, sonst übernimmt es nur die Bearbeitung (der Aufrufer speichert). Geschrieben nach den Aufrufern
	/// (Korrespondenz.EditDialogKorrespondenzbausteine, KorrespondenzForm, KorrespondenzEditForm); es liegt im ersten
	/// Stand nicht vor.
	/// </summary>
	public class KorrespondenzBausteinEditorForm : Form
	{
		private readonly KorrespondenzBausteinEditor bausteinEditor;
		private readonly BausteinKuerzelCollection kuerzelCollection;
		private readonly Korrespondenz.BausteinTypes bausteinType;
		private readonly KorrBaustein preselected;
		private readonly ListBox bausteineList;
		private readonly TextBox bezeichnungTxt;
		private readonly VallaliaTextControl textControl;
		private KorrBaustein current;
		private bool savedAccepted;

		public KorrespondenzBausteinEditorForm(KorrespondenzBausteinEditor bausteinEditor, BausteinKuerzelCollection kuerzelCollection,
			Korrespondenz.BausteinTypes bausteinType, KorrBaustein selectedBaustein)
		{
			this.bausteinEditor = bausteinEditor ?? throw new ArgumentNullException(nameof(bausteinEditor));
			this.kuerzelCollection = kuerzelCollection;
			this.bausteinType = bausteinType;
			this.preselected = selectedBaustein;

			Text = bausteinType == Korrespondenz.BausteinTypes.Berichtsbaustein ? "Berichtsbausteine" : "Korrespondenzbausteine";
			Font = SystemFonts.MessageBoxFont;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(860, 560);

			bausteineList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Bezeichnung" };
			Panel links = new Panel { Dock = DockStyle.Left, Width = 240 };
			links.Controls.Add(bausteineList);

			Panel kopf = new Panel { Dock = DockStyle.Top, Height = 32 };
			kopf.Controls.Add(new Label { Text = "Bezeichnung:", AutoSize = true, Location = new Point(6, 9) });
			bezeichnungTxt = new TextBox { Location = new Point(96, 6), Width = 500, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
			kopf.Controls.Add(bezeichnungTxt);
			textControl = new VallaliaTextControl { Dock = DockStyle.Fill };

			Panel knoepfe = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			int left = 6;
			foreach (KeyValuePair<string, EventHandler> b in new[] {
				new KeyValuePair<string, EventHandler>("Neu", (s, e) => CreateNewBaustein(null)),
				new KeyValuePair<string, EventHandler>("Löschen", (s, e) => RemoveCurrent()) })
			{
				Button button = new Button { Text = b.Key, Location = new Point(left, 6) };
				button.Click += b.Value;
				knoepfe.Controls.Add(button);
				left = button.Right + 6;
			}
			Button abbrechen = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
			abbrechen.Location = new Point(ClientSize.Width - abbrechen.Width - 6, 6);
			Button speichern = new Button { Text = "Speichern", Anchor = AnchorStyles.Top | AnchorStyles.Right };
			speichern.Location = new Point(abbrechen.Left - speichern.Width - 6, 6);
			speichern.Click += (s, e) => Speichern();
			knoepfe.Controls.Add(speichern);
			knoepfe.Controls.Add(abbrechen);
			CancelButton = abbrechen;

			Panel rechts = new Panel { Dock = DockStyle.Fill };
			rechts.Controls.Add(textControl);
			rechts.Controls.Add(kopf);
			Controls.Add(rechts);
			Controls.Add(new Splitter { Dock = DockStyle.Left });
			Controls.Add(links);
			Controls.Add(knoepfe);

			bausteineList.SelectedIndexChanged += (s, e) => Display(bausteineList.SelectedItem as KorrBaustein);
		}

		/// <summary>Gibt an, ob die Bearbeitung gespeichert bzw. übernommen wurde.</summary>
		public bool SavedAccepted
		{
			get { return savedAccepted; }
		}

		/// <summary>Die Kürzel, die in den Bausteinen stehen können.</summary>
		public BausteinKuerzelCollection KuerzelCollection
		{
			get { return kuerzelCollection; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!bausteinEditor.IsInitialized)
				bausteinEditor.Init();
			if (!bausteinEditor.InEdit)
				bausteinEditor.StartEdit();
			FillList(preselected);
		}

		/// <summary>
		/// Legt einen neuen, noch nicht zugeordneten Baustein mit dem RTF-Text <paramref name="rtf"/> an und wählt ihn aus.
		/// </summary>
		public void CreateNewBaustein(string rtf)
		{
			if (!bausteinEditor.IsInitialized)
				bausteinEditor.Init();
			if (!bausteinEditor.InEdit)
				bausteinEditor.StartEdit();
			Apply();
			KorrBaustein baustein = new KorrBaustein
			{
				Bezeichnung = "Neuer Baustein",
				Inhalt = rtf ?? string.Empty,
				BausteinGuid = Guid.NewGuid(),
			};
			bausteinEditor.UnassignedBausteine.Add(baustein);
			FillList(baustein);
		}

		private void FillList(KorrBaustein select)
		{
			current = null;
			bausteineList.BeginUpdate();
			bausteineList.Items.Clear();
			foreach (KorrBaustein baustein in bausteinEditor.AllBausteine)
			{
				if (!bausteinEditor.RemovedBausteine.Contains(baustein) && !bausteineList.Items.Contains(baustein))
					bausteineList.Items.Add(baustein);
			}
			bausteineList.EndUpdate();
			if (select != null && bausteineList.Items.Contains(select))
				bausteineList.SelectedItem = select;
			else if (bausteineList.Items.Count > 0)
				bausteineList.SelectedIndex = 0;
			else
				Display(null);
		}

		private void Display(KorrBaustein baustein)
		{
			if (baustein == current && baustein != null)
				return;
			Apply();
			current = baustein;
			bezeichnungTxt.Text = baustein?.Bezeichnung ?? string.Empty;
			bezeichnungTxt.Enabled = baustein != null;
			textControl.Text = string.Empty;
			if (baustein != null && !string.IsNullOrEmpty(baustein.Inhalt))
				textControl.Load(baustein.Inhalt, StringStreamType.RichTextFormat);
			textControl.EditMode = baustein != null ? EditMode.Edit : EditMode.ReadOnly;
		}

		/// <summary>Übernimmt Bezeichnung und Text in den angezeigten Baustein (nur Geändertes).</summary>
		private void Apply()
		{
			if (current == null)
				return;
			if (current.Bezeichnung != bezeichnungTxt.Text)
				current.Bezeichnung = bezeichnungTxt.Text;
			string rtf;
			textControl.Save(out rtf, StringStreamType.RichTextFormat);
			if (textControl.Modified && current.Inhalt != rtf)
				current.Inhalt = rtf;
			textControl.Modified = false;
		}

		private void RemoveCurrent()
		{
			KorrBaustein baustein = current;
			if (baustein == null)
				return;
			current = null;
			bausteinEditor.UnassignedBausteine.Remove(baustein);
			// Only a saved block has to be deleted; a new one just disappears.
			if (baustein.Id > 0 && !bausteinEditor.RemovedBausteine.Contains(baustein))
				bausteinEditor.RemovedBausteine.Add(baustein);
			FillList(null);
		}

		private void Speichern()
		{
			Apply();
			if (bausteinEditor.SaveMode == KorrespondenzBausteinEditor.SaveModes.EditAndSave)
			{
				using (ManagerPool pool = new ManagerPool(bausteinEditor.Laufwerk))
				{
					KorrBausteinManager manager = pool.GetManager<KorrBausteinManager>();
					if (bausteinEditor.ChangedBausteine.Count > 0)
						manager.SaveBausteine(bausteinEditor.ChangedBausteine);
					if (bausteinEditor.RemovedBausteine.Count > 0)
						manager.RemoveBausteine(bausteinEditor.RemovedBausteine);
				}
				bausteinEditor.RemovedBausteine.Clear();
			}
			bausteinEditor.EndEdit();
			savedAccepted = true;
			DialogResult = DialogResult.OK;
			if (!Modal)
				Close();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Closing without saving drops the edits.
			if (!savedAccepted && bausteinEditor.InEdit)
				bausteinEditor.CancelEdit();
			base.OnFormClosed(e);
		}
	}
}
