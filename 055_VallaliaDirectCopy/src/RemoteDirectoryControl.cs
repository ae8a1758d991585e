/*
 * Shows the drives and folders of a remote machine as a tree that is filled lazily. Display stores
 * the channel, rebuilds the drive roots and, when given a start path, walks down to it. Each
 * node's Name holds its full path, while its Text shows only the drive or the last folder name.
 * Every unloaded node carries one placeholder child so the tree draws an expand button, and
 * expanding a node or a user selecting it replaces its children with the remote subfolders. Every
 * selection change, by the user or from code, raises SelectedPathChanged, and SelectedPath reads
 * the full path from the selected node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.DirectCopy
{
    /// <summary>
    /// Abbilden der TreeView für Auswahl eines Remoteverzeichnisses
    /// </summary>
    [DefaultEvent("SelectedPathChanged")]
    class RemoteDirectoryControl : UserControl
    {
        /// <summary>
        /// Set only by Display and passed to each RemoteDirectory query.
        /// </summary>
        private IntPtr channel;
        /// <summary>
        /// Target path for GoToSelectedPath. The SelectedPath getter does not return this field; it
        /// reads the tree's current selection instead.
        /// </summary>
        private string selectedPath;

        private System.ComponentModel.IContainer components = null;
        private TreeView trvDirs;
        private ImageList imageList;

        /// <summary>
        /// initalisiert eine neue RemoteDirectoryControl-Klasseninstanz
        /// </summary>
        public RemoteDirectoryControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// ruft den ausgewählten Pfad und legt ihn fest
        /// </summary>
        public string SelectedPath
        {
            get
            {
                if (this.trvDirs.SelectedNode == null)
                {
                    return string.Empty;
                }

                // Name is the full path the node was built with, either a drive string or a
                // directory returned by GetDirectories.
                return this.trvDirs.SelectedNode.Name;
            }
            internal set
            {
                // Null or empty is ignored and keeps the current selection. Otherwise the target
                // is replaced and the tree that is already built is walked toward it.
                if (!string.IsNullOrEmpty(value))
                {
                    this.selectedPath = value;
                    this.GoToSelectedPath(this.trvDirs.Nodes);
                }
            }
        }

        /// <summary>
        /// zeigt die Treeview und setzt die aktuelle Pfad nach den übergebenen Paramater
        /// </summary>
        /// <param name="channel">Client-ID zum Remoterechner</param>
        /// <param name="selectedPath">ausgewählter Pfad</param>
        public void Display(IntPtr channel, string selectedPath)
        {
            this.channel = channel;
            this.selectedPath = selectedPath;

            // Roots are rebuilt first because GoToSelectedPath can only find nodes that already
            // exist.
            this.InitLogicalDrives();

            if (!string.IsNullOrEmpty(selectedPath))
            {
                this.GoToSelectedPath(this.trvDirs.Nodes);
            }
        }

        /// <summary>
        /// fasst die Drives ein
        /// </summary>
        private void InitLogicalDrives()
        {
            this.trvDirs.Nodes.Clear();

            List<string> drives = new List<string>(RemoteDirectory.GetLogicalDrives(this.channel));
            
            TreeNode node;
            foreach (string drive in drives)
            {
                node = new TreeNode(drive, 0, 0);
                node.Name = drive;
                // The placeholder makes the tree show an expand button; LoadSubNodes clears it
                // before adding the real folders.
                node.Nodes.Add("wird geladen...");
                this.trvDirs.Nodes.Add(node);
            }
        }

        /// <summary>
        /// öffnet und wählt die Knoten bis zum festgehaltenen ausgewählten Pfad
        /// </summary>
        /// <param name="tnc">TreeNodeCollection eines TreeView</param>
        private void GoToSelectedPath(TreeNodeCollection tnc)
        {
            foreach (TreeNode node in tnc)
            {
                // The first sibling whose path contains the target is followed, and break ends the
                // search at this level.
                if (this.IsPathInPath(this.selectedPath, node.Name))
                {
                    // Expand fires BeforeExpand, which loads the real children, so the recursive
                    // call below searches those instead of the placeholder.
                    node.Expand();
                    // A selection set from code reaches BeforeSelect as TreeViewAction.Unknown, so
                    // the children just loaded are not cleared again. Each level selected on the
                    // way down raises SelectedPathChanged.
                    this.trvDirs.SelectedNode = node;
                    node.EnsureVisible();
                    this.GoToSelectedPath(node.Nodes);
                    break;
                }
            }
        }

        /// <summary>
        /// ermittelt ob ein Pfad im anderen enthalten ist
        /// </summary>
        private bool IsPathInPath(string pathToCheck, string pathToFind)
        {
            string directorySeparator;
            string restOfPath;

            directorySeparator = System.IO.Path.DirectorySeparatorChar.ToString();

            // A trailing separator is removed so that a root such as "C:\" is compared as "C:",
            // which pathToCheck must then follow with a separator.
            if (pathToFind.EndsWith(directorySeparator))
            {
                pathToFind = pathToFind.Remove(pathToFind.Length - directorySeparator.Length);
            }

            // Case is ignored. With "\" as separator, "C:\Data" against "C:\" leaves "\Data" and
            // returns true, but "C:\Database" against "C:\Data" leaves "base" and returns false,
            // so a shared name prefix is not taken as a parent.
            if (pathToCheck.StartsWith(pathToFind, StringComparison.OrdinalIgnoreCase))
            {
                if (pathToCheck.Length == pathToFind.Length)
                {
                    return true;
                }
                else
                {
                    restOfPath = pathToCheck.Substring(pathToFind.Length);

                    if (restOfPath.StartsWith(directorySeparator))
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// lädt Sub-Nodes von einen Node
        /// </summary>
        /// <param name="node"></param>
        private void LoadSubNodes(TreeNode node)
        {
            System.Diagnostics.Trace.WriteLine("SubNodes");
            if (node == null)
            {
                return;
            }

            // This removes the placeholder or earlier children, so every load shows the folders
            // the remote side returns now.
            node.Nodes.Clear();

            List<string> dirs = null;

            try
            {
                dirs = new List<string>(RemoteDirectory.GetDirectories(this.channel, node.Name));

                TreeNode subNode;
                foreach (string dir in dirs)
                {
                    // The key is the full path and becomes Name, while the text shows only the
                    // last segment.
                    subNode = node.Nodes.Add(dir, System.IO.Path.GetFileName(dir), 1, 1);
                    subNode.Nodes.Add("wird geladen...");
                }
            }
            catch (Exception ex)
            {
                Vallalia.Common.ExceptionHandler.Show(this, ex);
                // After a failure the node has no children at all, placeholder included, so it
                // shows no expand button until a user selection loads it again.
                node.Nodes.Clear();
            }
        }

        #region Controlevents
        /// <summary>
        /// wird aufgerufen wenn ein Verzeichnis ausgewählt wird
        /// </summary>
        private void trvDirs_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.OnSelectedPathChanged(EventArgs.Empty);
        }

        /// <summary>
        /// wird aufgerufen wenn ein neues Verzeichnis als das aktuelle Verzeichnis ausgewählt wird
        /// </summary>
        private void trvDirs_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Unknown is the action for selections made from code, as in GoToSelectedPath; only
            // mouse or keyboard selections reload the node's children.
            if (e.Action == TreeViewAction.Unknown)
            {
                return;
            }

            this.LoadSubNodes(e.Node);
        }

        /// <summary>
        /// wird aufgerufen bevor ein Knoten dargestellt wird
        /// </summary>
        private void trvDirs_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // This runs on every expand, so collapsing and expanding a node again queries its
            // folders anew.
            this.LoadSubNodes(e.Node);
        }
        #endregion

        #region Events
        /// <summary>
        /// Ereignis wird aufgerufen wenn ein neues Verzeichnis als aktuelles Verzeichnis ausgewählt wird
        /// </summary>
        [Description("Ereignis wird aufgerufen wenn ein neues Verzeichnis als aktuelles Verzeichnis ausgewählt wird")]
        public event EventHandler SelectedPathChanged;

        /// <summary>
        /// löst das Ereignis SelectedPathChanged aus
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSelectedPathChanged(EventArgs e)
        {
            if (this.SelectedPathChanged != null)
            {
                this.SelectedPathChanged(this, e);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteDirectoryControl));
            this.trvDirs = new TreeView();
            this.imageList = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // trvDirs
            // 
            this.trvDirs.Dock = DockStyle.Fill;
            this.trvDirs.HideSelection = false;
            this.trvDirs.ImageIndex = 0;
            this.trvDirs.ImageList = this.imageList;
            this.trvDirs.Location = new Point(0, 0);
            this.trvDirs.Name = "trvDirs";
            this.trvDirs.SelectedImageIndex = 0;
            this.trvDirs.Size = new Size(150, 150);
            this.trvDirs.TabIndex = 1;
            this.trvDirs.BeforeExpand += new TreeViewCancelEventHandler(this.trvDirs_BeforeExpand);
            this.trvDirs.AfterSelect += new TreeViewEventHandler(this.trvDirs_AfterSelect);
            this.trvDirs.BeforeSelect += new TreeViewCancelEventHandler(this.trvDirs_BeforeSelect);
            // 
            // imageList
            // 
            this.imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "drive.png");
            this.imageList.Images.SetKeyName(1, "folder.png");
            // 
            // RemoteDirectoryControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.trvDirs);
            this.Name = "RemoteDirectoryControl";
            this.ResumeLayout(false);
        }
    }
}
