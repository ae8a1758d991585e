using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Liste der Leistungstypen eines Bereichs unter ihren Leistungsgruppen, mit Häkchen zur Auswahl mehrerer
	/// (<see cref="MultiSelect"/>). Geschrieben nach den Aufrufern (095 LeistungstypenForm: DisplayLeas, SelectLeaIds,
	/// SelectedLeas, Clear; EditFachbereichControl: ItemSelectedChanged); das Steuerelement liegt im ersten Stand nicht vor.
	/// </summary>
	public class LeaControl : TreeView
	{
		private bool multiSelect;
		private bool filling;

		/// <summary>Wird ausgelöst, wenn ein Leistungstyp an- oder abgehakt bzw. gewählt wird.</summary>
		public event EventHandler<ItemSelectedChangedEventArgs> ItemSelectedChanged;

		/// <summary>Mit <c>true</c> werden die Leistungstypen mit Häkchen gewählt, sonst einzeln.</summary>
		public bool MultiSelect
		{
			get { return multiSelect; }
			set
			{
				multiSelect = value;
				CheckBoxes = value;
			}
		}

		/// <summary>
		/// Zeigt die Gruppen (mit ihren Untergruppen) und die Leistungstypen darunter, nach Bezeichnung sortiert; nichts ist
		/// gewählt.
		/// </summary>
		public void DisplayLeas(IEnumerable<Leistungsgruppe> gruppen, IEnumerable<Leistungstyp> leistungen)
		{
			filling = true;
			BeginUpdate();
			try
			{
				Nodes.Clear();
				Dictionary<int, TreeNode> gruppenNodes = new Dictionary<int, TreeNode>();
				List<Leistungsgruppe> gruppenList = new List<Leistungsgruppe>(gruppen);
				gruppenList.Sort((a, b) => string.Compare(a.Bezeichnung, b.Bezeichnung, StringComparison.CurrentCultureIgnoreCase));
				foreach (Leistungsgruppe gruppe in gruppenList)
					gruppenNodes[gruppe.Id] = new TreeNode(gruppe.Bezeichnung) { Tag = gruppe };
				foreach (Leistungsgruppe gruppe in gruppenList)
					AddTo(gruppe.Parent == null ? 0 : gruppe.Parent.Id, gruppenNodes, gruppenNodes[gruppe.Id]);
				List<Leistungstyp> leas = new List<Leistungstyp>(leistungen);
				leas.Sort((a, b) => string.Compare(a.Bezeichnung, b.Bezeichnung, StringComparison.CurrentCultureIgnoreCase));
				foreach (Leistungstyp lea in leas)
					AddTo(lea.Parent == null ? 0 : lea.Parent.Id, gruppenNodes, new TreeNode(lea.Bezeichnung) { Tag = lea });
				ExpandAll();
			}
			finally
			{
				EndUpdate();
				filling = false;
			}
		}

		private void AddTo(int gruppeId, Dictionary<int, TreeNode> gruppenNodes, TreeNode node)
		{
			TreeNode parent;
			if (gruppeId != 0 && gruppenNodes.TryGetValue(gruppeId, out parent) && parent != node)
				parent.Nodes.Add(node);
			else
				Nodes.Add(node);
		}

		/// <summary>Wählt genau die Leistungstypen mit diesen Nummern.</summary>
		public void SelectLeaIds(IEnumerable<int> ids)
		{
			HashSet<int> selected = new HashSet<int>(ids ?? new int[0]);
			filling = true;
			try
			{
				foreach (TreeNode node in AllNodes(Nodes))
				{
					Leistungstyp lea = node.Tag as Leistungstyp;
					if (lea == null)
						continue;
					if (multiSelect)
						node.Checked = selected.Contains(lea.Id);
					else if (selected.Contains(lea.Id))
						SelectedNode = node;
				}
			}
			finally
			{
				filling = false;
			}
		}

		/// <summary>Die gewählten (bei <see cref="MultiSelect"/> die abgehakten) Leistungstypen.</summary>
		public List<Leistungstyp> SelectedLeas
		{
			get
			{
				List<Leistungstyp> leas = new List<Leistungstyp>();
				foreach (TreeNode node in AllNodes(Nodes))
				{
					Leistungstyp lea = node.Tag as Leistungstyp;
					if (lea != null && (multiSelect ? node.Checked : node == SelectedNode))
						leas.Add(lea);
				}
				return leas;
			}
		}

		/// <summary>Leert die Liste.</summary>
		public void Clear()
		{
			Nodes.Clear();
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			if (!filling && e.Node.Tag is Leistungstyp)
				ItemSelectedChanged?.Invoke(this, new ItemSelectedChangedEventArgs((Leistungstyp)e.Node.Tag));
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			if (!filling && !multiSelect && e.Node.Tag is Leistungstyp)
				ItemSelectedChanged?.Invoke(this, new ItemSelectedChangedEventArgs((Leistungstyp)e.Node.Tag));
		}

		private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				yield return node;
				foreach (TreeNode child in AllNodes(node.Nodes))
					yield return child;
			}
		}
	}
}
