using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Data;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Auswahl eines Bereichs und darin eines Leistungstyps oder einer Leistungsgruppe für den
	/// <see cref="LeistungsSelector"/>. Ergebnis wie der Aufrufer es liest: OK = Auswahl übernehmen, No = keine,
	/// Cancel = abgebrochen. Geschrieben nach dem Aufrufer; das Fenster liegt im ersten Stand nicht vor.
	/// </summary>
	public class BereichLeistungSelectionDialog : Form
	{
		/// <summary>Was ausgewählt wird.</summary>
		public enum Selection
		{
			Leistungstyp,
			Leistungsgruppe
		}

		private readonly string laufwerk;
		private readonly Selection selection;
		private readonly ComboBox bereichComboBox;
		private readonly TreeView leistungTreeView;
		private readonly Button okButton;
		private int preselectedNummer;

		public BereichLeistungSelectionDialog(string laufwerk, string title, int nummer, int bereichsnummer, Selection selection)
		{
			this.laufwerk = laufwerk;
			this.selection = selection;
			this.preselectedNummer = nummer;

			Text = string.IsNullOrEmpty(title) ? (selection == Selection.Leistungstyp ? "Leistung auswählen" : "Leistungsgruppe auswählen") : title;
			Font = SystemFonts.MessageBoxFont;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(420, 460);

			Panel top = new Panel { Dock = DockStyle.Top, Height = 34 };
			top.Controls.Add(new Label { Text = "Bereich:", AutoSize = true, Location = new Point(8, 9) });
			bereichComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, 6), Width = 330, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
			top.Controls.Add(bereichComboBox);

			leistungTreeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			int right = ClientSize.Width - 8;
			foreach (var b in new[] {
				new KeyValuePair<string, DialogResult>("Abbrechen", DialogResult.Cancel),
				new KeyValuePair<string, DialogResult>("Keine", DialogResult.No),
				new KeyValuePair<string, DialogResult>("OK", DialogResult.OK) })
			{
				Button button = new Button { Text = b.Key, DialogResult = b.Value, Anchor = AnchorStyles.Top | AnchorStyles.Right };
				button.Location = new Point(right - button.Width, 6);
				right = button.Left - 6;
				buttons.Controls.Add(button);
				if (b.Value == DialogResult.Cancel)
					CancelButton = button;
				if (b.Value == DialogResult.OK)
					okButton = button;
			}
			AcceptButton = okButton;

			Controls.Add(leistungTreeView);
			Controls.Add(top);
			Controls.Add(buttons);

			okButton.Enabled = false;
			leistungTreeView.AfterSelect += (s, e) => okButton.Enabled = GetSelected<object>() != null;
			leistungTreeView.NodeMouseDoubleClick += (s, e) => { if (okButton.Enabled) DialogResult = DialogResult.OK; };
			bereichComboBox.SelectedIndexChanged += (s, e) => FillLeistungen();

			// Only areas whose task database can be reached are offered (as LeistungstypenForm does).
			using (VallaliaConnectionPool pool = new VallaliaConnectionPool(laufwerk))
			{
				foreach (Bereich bereich in BereichManager.LoadBereiche(pool.GetOrg(0, true)))
				{
					if (bereich.Available)
						bereichComboBox.Items.Add(bereich);
				}
			}
			foreach (Bereich bereich in bereichComboBox.Items)
			{
				if (bereich.Nummer == bereichsnummer)
					bereichComboBox.SelectedItem = bereich;
			}
			if (bereichComboBox.SelectedIndex < 0 && bereichComboBox.Items.Count > 0)
				bereichComboBox.SelectedIndex = 0;
		}

		/// <summary>Der gewählte Bereich.</summary>
		public Bereich CurrentBereich
		{
			get { return bereichComboBox.SelectedItem as Bereich; }
		}

		/// <summary>Der gewählte Leistungstyp (nur bei <see cref="Selection.Leistungstyp"/>) oder null.</summary>
		public Leistungstyp CurrentLeistungstyp
		{
			get { return GetSelected<Leistungstyp>(); }
		}

		/// <summary>Die gewählte Leistungsgruppe (nur bei <see cref="Selection.Leistungsgruppe"/>) oder null.</summary>
		public Leistungsgruppe CurrentLeistungsgruppe
		{
			get { return GetSelected<Leistungsgruppe>(); }
		}

		private T GetSelected<T>() where T : class
		{
			TreeNode node = leistungTreeView.SelectedNode;
			if (node == null)
				return null;
			// Only the kind being picked counts; a group node in service-type mode only structures the tree.
			if (selection == Selection.Leistungstyp ? !(node.Tag is Leistungstyp) : !(node.Tag is Leistungsgruppe))
				return null;
			return node.Tag as T;
		}

		private void FillLeistungen()
		{
			leistungTreeView.BeginUpdate();
			try
			{
				leistungTreeView.Nodes.Clear();
				Bereich bereich = CurrentBereich;
				if (bereich == null)
					return;
				LeaDefinition definition;
				using (VallaliaConnectionPool pool = new VallaliaConnectionPool(laufwerk))
					definition = LeaManager.LoadAll(pool.GetVorg((uint)bereich.Nummer));
				TreeNode preselected = FillTree(leistungTreeView.Nodes, definition, selection, preselectedNummer);
				// The preselection holds for the first area shown only.
				preselectedNummer = 0;
				if (preselected != null)
				{
					leistungTreeView.SelectedNode = preselected;
					preselected.EnsureVisible();
				}
			}
			finally
			{
				leistungTreeView.EndUpdate();
			}
			okButton.Enabled = GetSelected<object>() != null;
		}

		/// <summary>
		/// Legt die Gruppen (mit ihren Untergruppen) und, bei <see cref="Selection.Leistungstyp"/>, die Leistungstypen
		/// darunter als Knoten an, nach Bezeichnung sortiert; Leistungstypen ohne Gruppe stehen auf oberster Ebene.
		/// Gibt den Knoten mit der Nummer <paramref name="nummer"/> der gewählten Art zurück, sonst null.
		/// </summary>
		internal static TreeNode FillTree(TreeNodeCollection nodes, LeaDefinition definition, Selection selection, int nummer)
		{
			Dictionary<int, TreeNode> gruppenNodes = new Dictionary<int, TreeNode>();
			TreeNode found = null;
			List<Leistungsgruppe> gruppen = new List<Leistungsgruppe>(definition.Gruppen);
			gruppen.Sort((a, b) => string.Compare(a.Bezeichnung, b.Bezeichnung, StringComparison.CurrentCultureIgnoreCase));
			foreach (Leistungsgruppe gruppe in gruppen)
			{
				TreeNode node = new TreeNode(gruppe.Bezeichnung) { Tag = gruppe };
				gruppenNodes.Add(gruppe.Id, node);
				if (selection == Selection.Leistungsgruppe && gruppe.Id == nummer)
					found = node;
			}
			foreach (Leistungsgruppe gruppe in gruppen)
			{
				TreeNode parent;
				if (gruppe.Parent != null && gruppenNodes.TryGetValue(gruppe.Parent.Id, out parent))
					parent.Nodes.Add(gruppenNodes[gruppe.Id]);
				else
					nodes.Add(gruppenNodes[gruppe.Id]);
			}
			if (selection == Selection.Leistungstyp)
			{
				List<Leistungstyp> leistungen = new List<Leistungstyp>(definition.Leistungen);
				leistungen.Sort((a, b) => string.Compare(a.Bezeichnung, b.Bezeichnung, StringComparison.CurrentCultureIgnoreCase));
				foreach (Leistungstyp lea in leistungen)
				{
					TreeNode node = new TreeNode(lea.Bezeichnung) { Tag = lea };
					TreeNode parent;
					if (lea.Parent != null && gruppenNodes.TryGetValue(lea.Parent.Id, out parent))
						parent.Nodes.Add(node);
					else
						nodes.Add(node);
					if (lea.Id == nummer)
						found = node;
				}
			}
			return found;
		}
	}
}
