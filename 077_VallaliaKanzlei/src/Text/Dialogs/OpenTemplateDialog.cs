/*
 * Lets the user pick one or more template files from a two-pane dialog: a directory tree on the
 * left and the matching files of the selected directory on the right. The tree holds a
 * recent-files node, the workgroup template directory and the user template directory, and below
 * each root only the subdirectories that contain an accepted file somewhere beneath them. The list
 * of accepted extensions in filters decides which directories stay in the tree and which files are
 * listed, and the constructor also uses it to pick the MRU registry key. OnShown builds the tree,
 * selects the first root and can navigate to preselected files. Selecting a node reloads the list
 * through BeforeSelect, confirming adds each selected path to the MRU list, and the optional new
 * and edit buttons reload the list after the template editor returns a non-empty result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Kanzlei.Properties;

namespace Vallalia.Kanzlei.Text.Dialogs
{
    // The built correspondence side is Text20's (Text.Korrespondenz belongs to the TX15 cluster, out).
    using Korrespondenz = Vallalia.Kanzlei.Text20.Korrespondenz20;
    // The icon helper of Vallalia.Common, not the namespace Vallalia.Win32.
    using Win32 = Vallalia.Common.Win32;

	/// <summary>
	/// Dialog zum Öffnen von Serienbrief-Vorlagen
	/// </summary>
	internal class OpenTemplateDialog : PositionedForm
	{
		/// <summary>
		/// Filter auf die Dateninhalte
		/// </summary>
		private readonly List<string> filters;
        /// <summary>
        /// Full paths to preselect when the dialog is shown; only the first entry's directory is
        /// navigated to, and items are matched by their full path.
        /// </summary>
        private readonly List<string> onStartSelected;
        /// <summary>
        /// Working drive, passed to TemplateManager to find the workgroup directory and to the
        /// template editor.
        /// </summary>
        private readonly string laufwerk;
		/// <summary>
		/// While true, LoadItems keeps the current list instead of reading the directory, so the
		/// selection changes made by GoToDirectory do not read every directory they pass through.
		/// </summary>
		private bool dontLoadFiles;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.TreeView trvDirs;
		private System.Windows.Forms.ListView lvFiles;
		private System.Windows.Forms.ColumnHeader columnDescription;
		private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ColumnHeader columnDate;
        private ImageList trvImageList;
        private ImageList lvImageList;
        private Button newBn;
        private Button editBn;
        /// <summary>
        /// Container
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Recent-file list; its registry key is chosen in the constructor from the extension
        /// filter.
        /// </summary>
        private MRUManager mruManager;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="laufwerk">Das aktuelle Arbeitslaufwerk</param>
        /// <param name="onlyExtension">Filter auf die Erweiterung</param>
        /// <param name="allowEdit">Editierung zulassen</param>
        /// <param name="multiSelect">Mehrfachselektion</param>
        public OpenTemplateDialog(string laufwerk, string onlyExtension, bool allowEdit, bool multiSelect)
            : this(laufwerk, onlyExtension, null, allowEdit, multiSelect)
        {
		}

        /// <summary>
        /// Used when no single extension is given to the constructor, and when Filter is set to a
        /// value with no non-empty parts.
        /// </summary>
        readonly string[] DefaultExtensions = new string[] { ".dot", ".dotx", ".dotm", ".etf", ".htf" };


        /// <summary>
		/// Konstruktor
		/// </summary>
        /// <param name="laufwerk">Das aktuelle Arbeitslaufwerk</param>
        /// <param name="onlyExtension">Filter auf die Erweiterung</param>
        /// <param name="allowEdit">Editierung zulassen</param>
        /// <param name="multiSelect">Mehrfachselektion</param>
        public OpenTemplateDialog(string laufwerk, string onlyExtension, List<string> onStartSelected, bool allowEdit, bool multiSelect)
		{
			// Must run first, because the steps below use lvFiles, trvImageList, the buttons and
			// mruManager, which it creates.
			InitializeComponent();
			Font = SystemFonts.MessageBoxFont;

            this.laufwerk = laufwerk;
            if (multiSelect)
            {
                Text = "Wählen Sie bitte die Vorlagen aus";
            }
			else
			{
                Text = "Wählen Sie bitte eine Vorlage aus";
			}

			lvFiles.MultiSelect = multiSelect;

            // These keys are used as image keys when tree nodes are added in InitDirectories and
            // InitSubdirectories.
            trvImageList.Images.Add("Folder", (Image)Resources.FolderClosed);
            trvImageList.Images.Add("User", (Image)Resources.User);
            trvImageList.Images.Add("Users", (Image)Resources.Users);
            trvImageList.Images.Add("History", (Image)Resources.History);

            string regKeyname;

            // A null or empty extension accepts all default extensions; otherwise a leading dot is
            // added if missing, so "dotx" becomes ".dotx".
            if (string.IsNullOrEmpty(onlyExtension))
            {
                filters = new List<string>(DefaultExtensions);
                regKeyname = @"Serienbrief\All";
            }
            else
            {
                if(!onlyExtension.StartsWith("."))
                {
                    onlyExtension = "." + onlyExtension;
                }
                filters = new List<string>() { onlyExtension };
                // Only ".htf" (in any case) uses its own MRU key, so mail templates keep a recent
                // list separate from all other template types.
                if (string.Equals(onlyExtension, ".htf", StringComparison.OrdinalIgnoreCase))
                {
                    regKeyname = @"Serienbrief\MailVorlagen";
                }
                else
                {
                    regKeyname = @"Serienbrief\All";
                }
            }
            mruManager.RegistryKeyName = regKeyname;


            this.onStartSelected = onStartSelected;

			// Both buttons depend on the same flag; the editor can only be reached when editing is
			// allowed.
			editBn.Visible = allowEdit;
			newBn.Visible = allowEdit;
		}

		/// <summary>
		/// Setzt die Filterbeschreibung
		/// </summary>
		public string Filter
		{
			// Example: the defaults give ".dot|.dotx|.dotm|.etf|.htf".
			get { return string.Join("|", filters.ToArray()); }
			set
			{
                // Unlike the constructor, this does not add a leading dot, so each entry must look
                // like a Path.GetExtension result such as ".dot"; a value such as "|" yields no
                // entries and falls back to the defaults.
                string[] filter = value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				filters.Clear();
                if (filter.Length > 0)
                {
                    filters.AddRange(filter);
                }
                else
                {
                    filters.AddRange(DefaultExtensions);
                }
			}
		}
		/// <summary>
		/// Initialisiert den Dialog
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Paints the form before the directory scan below, which can take a while on large
			// trees.
			Refresh();
			using(GetWorkerStatus())
			{
				InitDirectories();
			}
			if (trvDirs.Nodes.Count > 0)
			{
				// Setting SelectedNode fires BeforeSelect, which loads this root's files into the
				// list.
				trvDirs.SelectedNode = trvDirs.Nodes[0];
                if (onStartSelected != null && onStartSelected.Count > 0)
                {
                    // GoToDirectory returns true only when the exact directory was found; if it
                    // only reached an ancestor, no files are preselected.
                    if (GoToDirectory(Path.GetDirectoryName(onStartSelected[0])))
                    {
                        lvFiles.SelectedItems.Clear();
                        foreach (ListViewItem listItem in lvFiles.Items)
                        {
                            // Item names are full paths, so entries must be full paths too; the
                            // comparison ignores case.
                            if (onStartSelected.Exists((string item) => string.Equals(item, listItem.Name, StringComparison.OrdinalIgnoreCase)))
                            {
                                listItem.Selected = true;
                            }
                        }
                        if (lvFiles.SelectedItems.Count > 0)
                        {
                            lvFiles.SelectedItems[0].EnsureVisible();
                        }
                    }
                }
			}
		}

		/// <summary>
		/// Initialisiert die Verzeichnsse im Tree
		/// </summary>
		private void InitDirectories()
		{
			// zuletzt gebrauchte 
			List<string> mru = mruManager.LoadMRU<string>();
			// The recent node is added at most once, and only if at least one recorded file still
			// exists and has an accepted extension.
			if(mru.Count>0)
			{
				foreach(string file in mru)
				{
					if(File.Exists(file) && IsAllowedFile(file))
					{
                        // The node name "mru" is the marker that LoadItems and CurrentDirectory
                        // check for.
                        trvDirs.Nodes.Add("mru", "Zuletzt verwendeten", "History", "History");
						break;
					}
				}
			}
            // Each node's Name holds the full directory path, which InitSubdirectories, LoadItems
            // and GoToDirectory read.
            string workgroupDir = TemplateManager.GetWorkgroupTemplateDir(laufwerk);
            if (!string.IsNullOrEmpty(workgroupDir) && Directory.Exists(workgroupDir))
            {
                TreeNode workgroupTemplatesNode = trvDirs.Nodes.Add(workgroupDir, "Zentrale Vorlagen", "Users", "Users");
                // Passing a null parent keeps the root node even if no accepted files are found
                // under it.
                InitSubdirectories(null, workgroupTemplatesNode);
            }
            string userDir = TemplateManager.GetUserTemplateDir();
            if (!string.IsNullOrEmpty(userDir) && Directory.Exists(userDir))
            {
                TreeNode userTemplatesNode = trvDirs.Nodes.Add(userDir, "Benutzervorlagen", "User", "User");
                InitSubdirectories(null, userTemplatesNode);
            }
		}

        /// <summary>
        /// Initialisiert rekursiv die Unterverzeichnisse
        /// </summary>
        /// <param name="parent">Das übergeordnete Verzeichnis TreeNode</param>
        /// <param name="current">Das aktuelle Verzeichnis TreeNode</param>
        /// <returns>True, wenn Dateien gefunden wurden</returns>
        private bool InitSubdirectories(TreeNode parent, TreeNode current)
		{
            // Works depth-first: a directory counts as having files if any kept subdirectory has
            // them or, failing that, one of its own files is accepted.
            bool hasFiles = false;
			try
			{
				foreach(string subDir in Directory.GetDirectories(current.Name))
				{
					TreeNode subNode = current.Nodes.Add(subDir, Path.GetFileName(subDir), "Folder", "Folder");
					// Every child is still visited after a hit, so all qualifying branches are
					// added. Example: B\C holding x.dot keeps C and B, while A holding only .txt
					// files is removed.
					if(InitSubdirectories(current, subNode))
					{
						hasFiles = true;
					}
				}
			    // dir ist aktueller knoten, hat subdirs, falls auch files vorhanden abbruch
				if(!hasFiles)
				{
					// Only reached when no subdirectory was kept, because one hit is enough to
					// keep this node.
					foreach(string file in Directory.EnumerateFiles(current.Name))
					{
						if(IsAllowedFile(file))
						{
							hasFiles = true;
							break;
						}
					}
				}
            }
            catch(UnauthorizedAccessException)
            {
                // A directory that cannot be read is logged only; unless a hit was already found,
                // the finally block removes it.
                Trace.WriteLine("Kein Zugriff auf " + current.Name);
            }
			catch(Exception ex)
			{
                ExceptionHandler.Show(ex);
			}
			finally
			{
                // Runs after exceptions as well, so an unreadable or empty subdirectory is removed
                // from its parent node; roots have no parent and stay.
                if (!hasFiles && parent != null)
                {
                    parent.Nodes.Remove(current);
                }
			}
            return hasFiles;
		}

		/// <summary>
		/// Lädt die gültigen Einträge in die LVFiles
		/// </summary>
        /// <param name="treeNode">Das aktuelle Verzeichnis</param>
        private void LoadItems(TreeNode treeNode)
		{
			// The recent node lists every recorded file that still exists. AddFile still drops
			// extensions outside the filter, and this branch ignores dontLoadFiles.
			if (string.Equals(treeNode.Name, "mru", StringComparison.OrdinalIgnoreCase))
			{
				lvFiles.Items.Clear();
				foreach (string file in mruManager.LoadMRU<string>())
				{
					if (File.Exists(file))
					{
						AddFile(file);
					}
				}
				if (lvFiles.Items.Count > 0)
				{
					lvFiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
				}
				else
				{
					lvFiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
				}
				return;
			}

            try
			{
				// Paired with EndUpdate in the finally block, so the list redraws once after all
				// items are added.
				lvFiles.BeginUpdate();
				// While GoToDirectory walks the tree the old items stay in place; the target node
				// is loaded once the walk ends.
				if (!dontLoadFiles)
				{
					lvFiles.Items.Clear();
					// Only files directly in this directory are listed, not files in
					// subdirectories.
					foreach (string @file in Directory.GetFiles(treeNode.Name))
					{
						try
						{
							// A failure on one file, such as reading its date or icon, skips that
							// file so the rest of the directory is still listed.
							AddFile(@file);
						}
						catch
						{
						}
					}
				}
			}
			catch(Exception ex)
			{
                // A failure listing the directory itself is shown to the user; the finally block
                // still resizes the columns and ends the update.
                ExceptionHandler.Show(ex);
			}
			finally
			{
				// Sizes the columns to their content when there are items, and to the headers when
				// the list is empty so the headers stay readable.
				if (lvFiles.Items.Count > 0)
				{
                    lvFiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
				}
				else
				{
					lvFiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
				}
                lvFiles.EndUpdate();
			}
        }

		/// <summary>
		/// Fügt eine Datei der Liste hinzu, sofern sie dem Filter entspricht
		/// </summary>
        /// <param name="file">Der Dateiname</param>
        private void AddFile(string file)
        {
            string extension = Path.GetExtension(@file);
            // The extension is compared case-insensitively, so ".DOT" matches the filter ".dot".
            if (!filters.Exists((string f) => string.Equals(f, extension, StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            // Icons are stored under their extension as key, so each extension's icon is loaded
            // once per dialog.
            if (!string.IsNullOrEmpty(extension) && !lvImageList.Images.ContainsKey(extension))
            { 
                // Vallalia document and template extensions get the application icon, ".htf" gets
                // the mail icon, and every other extension gets the icon returned by
                // Win32.GetAssociatedIcon.
                if (string.Equals(extension, Korrespondenz.ExtDocument,StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(extension, Korrespondenz.ExtVorlagen,StringComparison.OrdinalIgnoreCase))
                {
                    lvImageList.Images.Add(extension, (Image)Resources.VallaliaDoc);
                }
                else if(string.Equals(extension, ".htf", StringComparison.OrdinalIgnoreCase))
                {
                    lvImageList.Images.Add(extension, (Image)Resources.Mail);
                }
                else
                {
                    lvImageList.Images.Add(extension, (Image)Win32.GetAssociatedIcon(extension, false));
                }
            }

            // The item key is the full path, which SelectedTemplates returns and OnShown matches
            // against. The text is the file name, and the subitem is the last write time in the
            // default format.
            lvFiles.Items.Add(file, Path.GetFileName(@file), extension).SubItems.Add(File.GetLastWriteTime(@file).ToString());
        }

        /// <summary>
        /// Sucht zu dem Verzeichnis-Namen den zugehörigen TreeNode
        /// </summary>
        /// <param name="directory">Das Verzeichnis</param>
        private bool GoToDirectory(string directory)
		{
			// Descends one tree level at a time, taking the first node whose path is a prefix of
			// the target. Example: for C:\T\Briefe\Alt it takes C:\T, then Briefe, then Alt, and
			// returns true; if Alt was pruned, it stops at Briefe, loads Briefe's files and
			// returns false.
			TreeNodeCollection nodes = trvDirs.Nodes;
			bool found = true;
			string dirSeparator = Path.DirectorySeparatorChar.ToString();
			TreeNode foundNode = null;
			string foundText = string.Empty;

			// Pfad muss mit Separator enden, sonst kann die Methode Startswith nicht zuverlässig arbeiten
			if(!directory.EndsWith(dirSeparator))
				directory += dirSeparator;

			try
			{
				// Each SelectedNode assignment below fires BeforeSelect, and this flag stops those
				// calls from reading directories.
				dontLoadFiles = true;
				while(found)
				{
					found = false;

					foreach(TreeNode node in nodes)
					{
						string currentText = node.Name;
						// Without the trailing separator, "C:\Vorlagen" would also match
						// "C:\Vorlagen2\".
						if(!currentText.EndsWith(dirSeparator))
						{
							currentText += dirSeparator;
						}
    					
						// IndexOf findet container, z.B. wenn gesucht wird nach "Z:" und node "Z:TEMP" findet er auch ein Treffer
						// mit Startswith wird dieses Problem umgangen
						if(directory.StartsWith(currentText, StringComparison.OrdinalIgnoreCase))
						{
							found = true;
							foundNode = node;
							foundText = currentText;
							trvDirs.SelectedNode = node;
							node.Expand();
							nodes = node.Nodes;
							break;
                        }
                    }
				}
			}
			finally
			{
				dontLoadFiles = false;
			}

			// The directory is read once, for the deepest node reached.
			if(foundNode != null)
			{
				LoadItems(foundNode);
				// Both strings end with a separator, so the comparison is true only when the
				// deepest node is the target itself.
				return directory.Equals(foundText, StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

        /// <summary>
        /// Gibt zurück, ob die Datei einem unterstützen Dateityp entspricht
        /// </summary>
        /// <param name="file">Der Dateiname</param>
        /// <returns>True, wenn die Datei geöffnet werden kann</returns>
        private bool IsAllowedFile(string file)
        {
            string ext = Path.GetExtension(file);
            // Same case-insensitive extension rule that AddFile applies.
            return filters.Exists((string f) => string.Equals(f, ext, StringComparison.OrdinalIgnoreCase));
        }

		/// <summary>
		/// Gibt das aktuell gewählte Verzeichnis zurück
		/// </summary>
		internal string CurrentDirectory
		{
			get
			{
                // Returns empty when nothing is selected or the recent node is selected, because
                // neither is a real directory; newBn_Click relies on this.
                if (trvDirs.SelectedNode == null)
                {
                    return string.Empty;
                }
				if (trvDirs.SelectedNode.Name == "mru")
				{
					return string.Empty;
				}
				return trvDirs.SelectedNode.Name;
			}
		}

		/// <summary>
		/// Gibt an, ob nicht ausgewählt werden kann
		/// </summary>
		public bool AllowNoneSelected { get; set; }

		/// <summary>
		/// Gibt eine Aufzählung getroffenen Auswahl zurück
		/// </summary>
		public IEnumerable<string> SelectedTemplates
		{
			get
			{
				// Evaluated lazily, so each enumeration reads the list's selection at that moment
				// and yields full paths.
				foreach (ListViewItem item in lvFiles.SelectedItems)
				{
					yield return item.Name;
				}
			}
		}

		/// <summary>
		/// Gibt an, ob kein Eintrag selektiert ist
		/// </summary>
		private bool NoneSelected
		{
			get { return lvFiles.SelectedItems.Count == 0; }
		}

        #region Eventhandler

        /// <summary>
        /// Loads the node that is about to be selected, before the tree shows the selection change;
        /// the selection is never cancelled.
        /// </summary>
        private void trvDirs_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            LoadItems(e.Node);
        }

        private void lvFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewItem item = lvFiles.GetItemAt(e.X, e.Y);
            // Double-clicking empty space in the list does nothing.
            if (item != null)
            {
                CheckCloseFormOK();
            }
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            CheckCloseFormOK();
        }

        private void CheckCloseFormOK()
        {
            // Returning without setting DialogResult keeps the modal dialog open.
            if (NoneSelected && !AllowNoneSelected)
            {
                return;
            }
            foreach (string selectedTemplate in SelectedTemplates)
            {
                // Every selected path goes into the MRU list before the dialog closes, so the
                // recent node shows it next time.
                mruManager.AddToMRU(selectedTemplate);
            }
            DialogResult = DialogResult.OK;
        }

        private void newBn_Click(object sender, EventArgs e)
        {
            // Here the value is a target directory, not a file; an empty value means no real
            // directory is selected.
            string template = CurrentDirectory;
            if (string.IsNullOrEmpty(template))
            {
                MessageBox.Show(this, "Wählen Sie bitte ein Verzeichnis aus, in dem die neue Vorlage gespeichert werden soll.", "Vorlage erstellen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // An empty file name is passed for a new template; a non-empty result refreshes the
            // list so a saved template appears.
            if (!string.IsNullOrEmpty(Korrespondenz.ShowVorlagenEditor(this, laufwerk, template, string.Empty)))
            {
                LoadItems(trvDirs.SelectedNode);
            }
        }

        private void editBn_Click(object sender, EventArgs e)
        {
            string template = null;
            // Only the first selected template is edited.
            foreach (string selectedTemplate in SelectedTemplates)
            {
                template = selectedTemplate;
                break;
            }
            if (string.IsNullOrEmpty(template))
            {
                return;
            }
            // Only files with the Vallalia template extension can be opened in the editor.
            if(!string.Equals(Path.GetExtension(template), Korrespondenz.ExtVorlagen, StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show(this, "Es können nur vallalia text Vorlagen bearbeitet werden.", "Bearbeiten nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if(!File.Exists(template))
            {
                MessageBox.Show(this, "Die Vorlage wurde gelöscht un kann nicht bearbeitet werden.", "Vorlage bearbeiten", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The file was removed after the list was filled, so the list is reloaded to drop
                // it.
                LoadItems(trvDirs.SelectedNode);
                return;
            }
            // Directory and file name are passed separately; a non-empty result reloads the list
            // to show changes.
            if (!string.IsNullOrEmpty(Korrespondenz.ShowVorlagenEditor(this, laufwerk, Path.GetDirectoryName(template), Path.GetFileName(template))))
            {
                LoadItems(trvDirs.SelectedNode);
            }
		}

        #endregion

        #region Vom Designer generiert 

        /// <summary>
        /// Gibt alle verwendeten Ressourcen frei.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the image lists, the error provider and mruManager, which were
            // created with it in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode kann nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenTemplateDialog));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.trvDirs = new System.Windows.Forms.TreeView();
            this.trvImageList = new System.Windows.Forms.ImageList(this.components);
            this.lvFiles = new System.Windows.Forms.ListView();
            this.columnDescription = new System.Windows.Forms.ColumnHeader();
            this.columnDate = new System.Windows.Forms.ColumnHeader();
            this.lvImageList = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.editBn = new System.Windows.Forms.Button();
            this.newBn = new System.Windows.Forms.Button();
            this.mruManager = new Vallalia.Common.MRUManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mruManager)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(12, 12);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.trvDirs);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.lvFiles);
            this.splitContainer.Size = new System.Drawing.Size(660, 323);
            this.splitContainer.SplitterDistance = 250;
            this.splitContainer.TabIndex = 0;
            // 
            // trvDirs
            // 
            this.trvDirs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvDirs.ImageIndex = 0;
            this.trvDirs.ImageList = this.trvImageList;
            this.trvDirs.Location = new System.Drawing.Point(0, 0);
            this.trvDirs.Name = "trvDirs";
            this.trvDirs.SelectedImageIndex = 0;
            this.trvDirs.Size = new System.Drawing.Size(250, 323);
            this.trvDirs.TabIndex = 0;
            this.trvDirs.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvDirs_BeforeSelect);
            // 
            // trvImageList
            // 
            this.trvImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.trvImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.trvImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lvFiles
            // 
            this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnDescription,
            this.columnDate});
            this.lvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvFiles.HideSelection = false;
            this.lvFiles.Location = new System.Drawing.Point(0, 0);
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.Size = new System.Drawing.Size(406, 323);
            this.lvFiles.SmallImageList = this.lvImageList;
            this.lvFiles.TabIndex = 0;
            this.lvFiles.UseCompatibleStateImageBehavior = false;
            this.lvFiles.View = System.Windows.Forms.View.Details;
            this.lvFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFiles_MouseDoubleClick);
            // 
            // columnDescription
            // 
            this.columnDescription.Text = "Bezeichnung";
            this.columnDescription.Width = 179;
            // 
            // columnDate
            // 
            this.columnDate.Text = "Änderungsdatum";
            this.columnDate.Width = 102;
            // 
            // lvImageList
            // 
            this.lvImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.lvImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.lvImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(597, 341);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Abbre&chen";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(516, 341);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "O&k";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // editBn
            // 
            this.editBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.editBn.Location = new System.Drawing.Point(118, 341);
            this.editBn.Name = "editBn";
            this.editBn.Size = new System.Drawing.Size(114, 23);
            this.editBn.TabIndex = 2;
            this.editBn.Text = "Vorlage b&earbeiten";
            this.editBn.UseVisualStyleBackColor = true;
            this.editBn.Click += new System.EventHandler(this.editBn_Click);
            // 
            // newBn
            // 
            this.newBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.newBn.Location = new System.Drawing.Point(12, 341);
            this.newBn.Name = "newBn";
            this.newBn.Size = new System.Drawing.Size(100, 23);
            this.newBn.TabIndex = 1;
            this.newBn.Text = "&Neue Vorlage";
            this.newBn.UseVisualStyleBackColor = true;
            this.newBn.Click += new System.EventHandler(this.newBn_Click);
            // 
            // mruManager
            // 
            this.mruManager.RegistryKeyName = null;
            // 
            // OpenTemplateDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(684, 376);
            this.Controls.Add(this.newBn);
            this.Controls.Add(this.editBn);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.splitContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenTemplateDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Wählen Sie bitte eine Vorlage aus";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mruManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
