/*
 * Shows in a dialog which objects refer to a given BaseObject, as a tree that is read from the
 * database only as the user expands it. The root BaseObjectNode gets one ReferrerNode for each
 * collection that DataLayerService.GetReferences returns. Expanding a ReferrerNode loads its
 * collection with LoadReferences and adds a BaseObjectNode for each referrer, which can be
 * expanded in turn. A PlaceholderNode child marks a node whose children are still unread and gives
 * it an expand button. Objects with Geloescht set are drawn struck out and non-empty collections
 * in bold, using fonts cached on the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Properties;

namespace DrariRia
{
	/// <summary>
	/// Ein Formular, mit dem geprüft werden kann, welche Instanzen für ein
	/// BaseObject gelöscht werden könnten bzw. nicht gelöscht werden dürfen.
	/// </summary>
	public class UsageTreeForm : PositionedForm
	{
		/// <summary>
		/// Tree node for one object; once it is loaded, its children are ReferrerNodes.
		/// </summary>
		private class BaseObjectNode : TreeNode
		{
			private readonly BaseObject instance;

			public BaseObjectNode(BaseObject instance)
			{
				this.instance = instance;
				Text = instance.ToString();
			}

			public BaseObject Instance => instance;
		}

		/// <summary>
		/// Tree node for one referrer collection; it gets a placeholder only when the collection is
		/// non-empty, so an empty one has no expand button and is grayed out.
		/// </summary>
		private class ReferrerNode : TreeNode
		{
			private readonly ReferrerCollection referrers;

			public ReferrerNode(ReferrerCollection referrers)
			{
				this.referrers = referrers;
				Text = referrers.DisplayName;
				ImageIndex = 0;
				if (referrers.Count > 0)
				{
					Nodes.Add(new PlaceholderNode());
				}
				else
					ForeColor = SystemColors.GrayText;
			}

			public ReferrerCollection Referrers => referrers;
		}

		/// <summary>
		/// Temporary child that LoadNodes replaces with the real children.
		/// </summary>
		private class PlaceholderNode : TreeNode
		{
			public PlaceholderNode()
			{
				Text = "wird eingelesen...";
			}
		}

		private readonly BaseObject instance;

		private readonly BaseObjectNode rootNode;
		private readonly string laufwerk;

		private Font boldFont;
		private Font strikeoutFont;

		private bool showEmptyNodes;

		/// <summary>
		/// Erstellt eine Instanz der <see cref="UsageTreeForm"/>-Klasse  
		/// zur Prüfung der Löschbarkeit des übergebenen <paramref name="instance"/>.
		/// </summary>
		/// <param name="laufwerk">Das Laufwerk der Datenbank, die geprüft
		/// werden soll.</param>
		/// <param name="instance">Die Instanz, deren Löschbarkeit geprüft
		/// werden soll.</param>
		public UsageTreeForm(string laufwerk, BaseObject instance)
		{
			if (instance == null)
				throw new ArgumentNullException("instance");
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein laufwerk angegeben.",
					"laufwerk");
			InitializeComponent();

			// Set before the root node is built, so StrikeoutFont is derived from this font.
			this.Font = SystemFonts.MessageBoxFont;

			this.instance = instance;
			this.laufwerk = laufwerk;

			// Removes the sample nodes that InitializeComponent adds.
			treeView.Nodes.Clear();
			rootNode = new BaseObjectNode(instance);
			if (instance.Geloescht)
				rootNode.NodeFont = this.StrikeoutFont;

			// The root has no children here; OnShown loads them.
			treeView.Nodes.Add(rootNode);
		}

		/// <summary>
		/// Liefert den <see cref="BaseObject"/>, mit dem die
		/// <see cref="UsageTreeForm"/> erzeugt wurde.
		/// </summary>
		public BaseObject Instance => this.instance;

		/// <summary>
		/// Liefert bzw. setzt einen Wert, ob auch leere Knoten angezeigt werden
		/// sollen.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowEmptyNodes
		{
			get => showEmptyNodes;
			set
			{
				// Reloads only the root level: LoadNodes finds no children and reads them again,
				// and deeper nodes loaded earlier are dropped.
				if (value != showEmptyNodes)
				{
					showEmptyNodes = value;
					rootNode.Nodes.Clear();
					LoadNodes(rootNode);
				}
			}
		}

		/// <summary>
		/// Löst das <see cref="E{Form.Shown}"/>-Ereignis aus.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Paints the form before the blocking database read in LoadNodes.
			this.Refresh();
			LoadNodes(this.rootNode);
			// BeforeExpand then finds real children and does not query again.
			this.rootNode.Expand();
		}

		/// <summary>
		/// Löst das <see cref="E{UserControl.FontChanced}"/>-Ereignis aus.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// Cleared so that the next BoldFont or StrikeoutFont access builds them from the new
			// Font.
			boldFont = null;
			strikeoutFont = null;
		}

		private WorkerStatus GetWorkerStatus(string statusText)
		{
			return new WorkerStatus(toolStripStatusLabel, this, null)
			{
				Text = statusText,
				Cursor = Cursors.WaitCursor
			};
		}

		private void LoadNodes(BaseObjectNode node)
		{
			// Loads only when the node has no children or its first child is a PlaceholderNode; a
			// node already filled with real children is left as it is, so collapsing and expanding
			// again does not query.
			if (!(node.Nodes.Count > 0 &&
				!(node.Nodes[0] is PlaceholderNode)))
			{
				try
				{
				using (this.GetWorkerStatus(ToString(node.Instance) +
					" wird analysiert..."))
				{
					using (DataLayerService dataLayerService =
						new DataLayerService(this.laufwerk))
					{
						node.Nodes.Clear();
						foreach (ReferrerCollection referrerCollection in
							dataLayerService.GetReferences(node.Instance).
							Referrers)
						{
							// Empty collections are added only when showEmptyNodes is set;
							// non-empty ones are shown in bold.
							if (referrerCollection.Count > 0 ||
								this.showEmptyNodes)
							{
								ReferrerNode referrerNode =
									new ReferrerNode(referrerCollection);
								if (referrerCollection.Count > 0)
									referrerNode.NodeFont = this.BoldFont;

								node.Nodes.Add(referrerNode);
								// Repaints after each node so the list visibly grows during a long
								// analysis.
								treeView.Refresh();
							}
						}
					}
				}
				}
				catch (Exception exc)
				{
					ExceptionHandler.Show(this, exc);
				}
			}
		}

		/// <summary>
		/// Reads the referrer objects of one collection and shows each as an expandable
		/// BaseObjectNode.
		/// </summary>
		private void LoadNodes(ReferrerNode node)
		{
			if (!(node.Nodes.Count > 0 &&
				!(node.Nodes[0] is PlaceholderNode)))
			{
				try
				{
					using (this.GetWorkerStatus(ToString(
						node.Referrers.DisplayName) + " wird eingelesen..."))
					{
						using (DataLayerService dataLayerService =
							new DataLayerService(this.laufwerk))
						{
							dataLayerService.LoadReferences(node.Referrers);
						}
					}
				}
				catch (Exception exc)
				{
					ExceptionHandler.Show(this, exc);
					// Returns with the placeholder still in place, so the next expand tries the
					// read again.
					return;
				}

				// Batches the node changes into one repaint.
				this.treeView.BeginUpdate();
				node.Nodes.Clear();
				foreach (BaseObject baseObject in node.Referrers)
				{
					BaseObjectNode baseObjectNode = new BaseObjectNode(baseObject);
					if (baseObject.Geloescht)
						baseObjectNode.NodeFont = this.StrikeoutFont;

					// Every referrer gets a placeholder, because whether it has referrers of its
					// own is known only once it is expanded.
					baseObjectNode.Nodes.Add(new PlaceholderNode());
					node.Nodes.Add(baseObjectNode);
				}
				this.treeView.EndUpdate();
			}
		}

		/// <summary>
		/// Formats through the object's TypeConverter when that converts to string, else with
		/// ToString; null gives an empty string.
		/// </summary>
		private static string ToString(object o)
		{
			if (o == null)
				return string.Empty;

			TypeConverter converter = TypeDescriptor.GetConverter(o);
			if (converter != null && converter.CanConvertTo(typeof(string)))
				return converter.ConvertToString(o);

			return o.ToString();
		}

		private Font BoldFont
		{
			get
			{
				if (boldFont == null)
					boldFont = new Font(Font, FontStyle.Bold);

				return boldFont;
			}
		}

		private Font StrikeoutFont
		{
			get
			{
				if (strikeoutFont == null)
					strikeoutFont = new Font(Font, FontStyle.Strikeout);

				return strikeoutFont;
			}
		}

		private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			BaseObjectNode baseObjectNode = e.Node as BaseObjectNode;
			if (baseObjectNode != null)
			{
				LoadNodes(baseObjectNode);
				return;
			}

			ReferrerNode referrerNode = e.Node as ReferrerNode;
			if (referrerNode != null)
			{
				LoadNodes(referrerNode);
			}
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Only object nodes can be edited; selecting a collection or placeholder node disables
			// the button.
			propertiesToolStripButton.Enabled = treeView.SelectedNode != null &&
				treeView.SelectedNode is BaseObjectNode;
		}

		private void propertiesToolStripButton_Click(object sender, EventArgs e)
		{
			try
			{
				BaseObjectNode baseObjectNode =
					treeView.SelectedNode as BaseObjectNode;
				if (baseObjectNode != null)
				{
					Editor.Edit(this, laufwerk, baseObjectNode.Instance);
				}
			}
			catch (Exception exc)
			{
				ExceptionHandler.Show(this, exc);
			}
		}

		/// <summary>
		/// Gibt die von dieser Instanz belegten Ressourcen frei.
		/// </summary>
		/// <param name="disposing">Mit true, wenn von der Dispose()-Methode
		/// aufgerufen, ansonsten false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// The cached fonts are created by this form and are freed here.
			if (disposing && boldFont != null)
			{
				boldFont.Dispose();
				boldFont = null;
			}
			if (disposing && strikeoutFont != null)
			{
				strikeoutFont.Dispose();
				strikeoutFont = null;
			}
			base.Dispose(disposing);
		}

		#region private void InitializeComponent()

		private IContainer components;
		private TreeView treeView;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel toolStripStatusLabel;
		private ToolStrip toolStrip1;
		private ToolStripButton propertiesToolStripButton;

		/// <summary>
		/// Also wires BeforeExpand, AfterSelect and the button's Click event to their handlers.
		/// </summary>
		private void InitializeComponent()
		{
			var treeNode1 = new TreeNode("Beziehungen (0)");
			var treeNode2 = new TreeNode("Node4");
			var treeNode3 = new TreeNode("Müller Johann", new[] {treeNode2});
			var treeNode4 = new TreeNode("Node6");
			var treeNode5 = new TreeNode("Bullshit Peter", new[] {treeNode4});
			var treeNode6 = new TreeNode("Gesetzliche Verteter (1)", new[] {
				treeNode3,
				treeNode5});
			var treeNode7 = new TreeNode("Max Mustermann", new[] {treeNode1, treeNode6});
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(UsageTreeForm));
			this.treeView = new System.Windows.Forms.TreeView();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.propertiesToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.statusStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.Location = new System.Drawing.Point(0, 25);
			this.treeView.Name = "treeView";
			treeNode1.ForeColor = System.Drawing.SystemColors.GrayText;
			treeNode1.Name = "Node1";
			treeNode1.Text = "Beziehungen (0)";
			treeNode2.Name = "Node4";
			treeNode2.Text = "Node4";
			treeNode3.Name = "Node3";
			treeNode3.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode3.Text = "Müller Johann";
			treeNode4.Name = "Node6";
			treeNode4.Text = "Node6";
			treeNode5.Name = "Node5";
			treeNode5.Text = "Bullshit Peter";
			treeNode6.Name = "Node2";
			treeNode6.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			treeNode6.Text = "Gesetzliche Verteter (1)";
			treeNode7.Name = "Node0";
			treeNode7.Text = "Max Mustermann";
			this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode7});
			this.treeView.Size = new System.Drawing.Size(624, 355);
			this.treeView.TabIndex = 1;
			this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 380);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(624, 22);
			this.statusStrip1.TabIndex = 2;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel
			// 
			this.toolStripStatusLabel.Name = "toolStripStatusLabel";
			this.toolStripStatusLabel.Size = new System.Drawing.Size(609, 17);
			this.toolStripStatusLabel.Spring = true;
			this.toolStripStatusLabel.Text = "Bereit";
			this.toolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(624, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// propertiesToolStripButton
			// 
			this.propertiesToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.propertiesToolStripButton.Enabled = false;
			this.propertiesToolStripButton.Image = global::Vallalia.Properties.Resources.PropertiesHS;
			this.propertiesToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.propertiesToolStripButton.Name = "propertiesToolStripButton";
			this.propertiesToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.propertiesToolStripButton.Text = "Eigenschaften";
			this.propertiesToolStripButton.Click += new System.EventHandler(this.propertiesToolStripButton_Click);
			// 
			// UsageTreeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(624, 402);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "UsageTreeForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Verwendung analysieren";
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
