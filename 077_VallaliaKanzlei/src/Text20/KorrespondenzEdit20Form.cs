/*
 * Loads an RTF template into a text control, lets the user edit it next to a building-block panel,
 * and writes it back to the same file. OnShown opens one FileStream, which stays open until the
 * form closes and which Save reuses. Save truncates and rewrites that stream; for a new document
 * it first asks for a name and then opens the stream. After each load or save the undo history is
 * cleared, so CanUndo serves as the unsaved-changes flag for the title, the save prompt in
 * OnClosing and the close decision.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Vallalia.Beratung;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Kanzlei.Text;

using TXTextControl;

namespace Vallalia.Kanzlei.Text20
{
	internal class KorrespondenzEdit20Form : PositionedForm
	{
		#region Members

		string laufwerk;
		string directory;
		string fileName;
		bool resetKuerzel;
		bool vorlageReadOnly;

		/// <summary>
		/// Set only after a successful save, so SavedFile returns an empty string when nothing was
		/// written.
		/// </summary>
		bool saved;
		/// <summary>
		/// Set when OnShown fails, so OnClosing skips the save prompt for a document that never
		/// loaded.
		/// </summary>
		bool exceptionClosing;

		/// <summary>
		/// Opened with FileShare.Read, so while the form is open other handles can only read the
		/// file.
		/// </summary>
		FileStream fileStream;
		BausteinKuerzelCollection kuerzelCollection;

		#endregion Members

		#region Constructor

		public KorrespondenzEdit20Form(string laufwerk, string directory, string fileName, BausteinKuerzelCollection kuerzelCollection, bool resetKuerzel)
		{
			InitializeComponent();

			this.Font = SystemFonts.MessageBoxFont;
			Icon = Properties.Resources.VallaliaDocIco;

			// merge Datei-MenuStrip
			txtMainMenu.Visible = false;
			// The hidden text menu's items are merged into menuStrip, so the form shows a single
			// menu bar.
			ToolStripManager.Merge(txtMainMenu.MenuStrip, menuStrip);

			#region TxTextControl

			vallaliaTextControl.RulerBar = horiRulerBar;
			vallaliaTextControl.VerticalRulerBar = vertRulerBar;

			vallaliaTextControl.ButtonBar = buttonBar;

			// Clears the designer placeholder text before any content is loaded.
			vallaliaTextControl.Text = string.Empty;

			#endregion TxTextControl

			this.laufwerk = laufwerk;
			this.directory = directory;
			this.fileName = fileName;
			this.resetKuerzel = resetKuerzel;
			this.kuerzelCollection = kuerzelCollection;

			SetTitel();
		}

		#endregion Constructor

		#region Properties

		public string SavedFile
		{
			get
			{
				return saved ? Path.Combine(directory, fileName) : string.Empty;
			}
		}

		#endregion Properties

		#region Overrides

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			try
			{
				bausteineControl.Init(laufwerk, kuerzelCollection);

				// neues Dokument
				if (string.IsNullOrEmpty(fileName))
				{
					vallaliaTextControl.Text = string.Empty;
				}
				else
				{
					// readonly-Modus
					vorlageReadOnly = new FileInfo(Path.Combine(directory, fileName)).IsReadOnly;
					// A read-only file also makes OpenStream request read access only, and Save
					// returns early.
					speichernMenu.Enabled = !vorlageReadOnly;

					// The stream is opened before loading and kept open so Save can rewrite the
					// same file.
					OpenStream();
					vallaliaTextControl.LoadFromStreamRtf(fileStream);

					if (vorlageReadOnly)
					{
						vallaliaTextControl.ReadOnly = true;
					}
					else if (resetKuerzel)
					{
						// Field rebuilding is applied only to writable templates.
						ParseBaustein20.RebuildTextfieldsEx(vallaliaTextControl);
					}
				}

				// Loading or rebuilding fields must not count as a user edit; otherwise a freshly
				// opened document would appear changed.
				vallaliaTextControl.ClearUndo();

				SetTitel();
			}
			catch (Exception ex)
			{
				exceptionClosing = true;
				ExceptionHandler.Show(this, ex);
				Close();
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			if (e.Cancel)
			{
				return;
			}

			// The prompt appears only for writable documents with pending changes.
			if (!e.Cancel && !exceptionClosing && vallaliaTextControl.CanUndo && !vorlageReadOnly)
			{
				DialogResult result = MessageBox.Show(
					this,
					"Möchten Sie die Vorlage speichern?",
					"Vorlage speichern?",
					MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question);

				if (result == DialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}

				if (result == DialogResult.Yes)
				{
					Save();

					// A failed or aborted save leaves the changes pending, so the form stays open.
					if (vallaliaTextControl.CanUndo)
					{
						e.Cancel = true;
						return;
					}
				}
			}

			if (!e.Cancel)
			{
				// The stream is released only when closing proceeds; a cancelled close keeps it
				// for later saves.
				CloseStream();
			}
		}

		#endregion Overrides

		#region Private Methods

		void SetTitel()
		{
			if (string.IsNullOrEmpty(fileName))
			{
				// Example: an edited new document shows "Unbenannt (*) - " followed by the product
				// name.
				Text = $"Unbenannt{(vallaliaTextControl.CanUndo ? " (*)" : string.Empty)} - {Properties.Resources.ProductName}";
			}
			else
			{
				Text = $"{fileName}{(vallaliaTextControl.CanUndo ? " (*)" : string.Empty)}{(vorlageReadOnly ? " (Schreibgeschützt)" : string.Empty)} - {Properties.Resources.ProductName}";
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);

			if (e.Control && e.KeyCode == Keys.S)
			{
				Save();
			}
		}

		void Save()
		{
			if (vorlageReadOnly)
			{
				return;
			}

			try
			{
				if (string.IsNullOrEmpty(fileName))
				{
					// Cancelling the name dialog returns without saving; CanUndo stays true, so
					// OnClosing keeps the form open.
					using (FileNameEditorDialog dlg = new FileNameEditorDialog(fileName))
					{
						if (dlg.ShowDialog(this) != DialogResult.OK)
						{
							return;
						}

						fileName = dlg.FileName;

						// Example: "Brief" becomes "Brief" plus ExtVorlagen, while a name already
						// ending in that extension, in any letter case, is kept as is.
						if (!string.Equals(Path.GetExtension(fileName), Korrespondenz20.ExtVorlagen, StringComparison.OrdinalIgnoreCase))
						{
							fileName += Korrespondenz20.ExtVorlagen;
						}
					}

					SetTitel();

					OpenStream();
				}

				// Truncating first keeps stale trailing bytes from surviving when the new content
				// is shorter.
				fileStream.SetLength(0);
				vallaliaTextControl.SaveToStreamRtf(fileStream);

				vallaliaTextControl.ClearUndo();
				SetTitel();

				saved = true;
			}
			catch (Exception ex)
			{
				// On failure the undo history and the saved flag stay unchanged, so the document
				// still counts as modified.
				ExceptionHandler.Show(this, ex);
			}
		}

		void speichernMenu_Click(object sender, EventArgs e)
		{
			Save();
		}

		void beendenMenu_Click(object sender, EventArgs e)
		{
			Close();
		}

		void OpenStream()
		{
			// OpenOrCreate lets the first save of a newly named document create the file.
			fileStream = new FileStream(
				Path.Combine(directory, fileName),
				FileMode.OpenOrCreate,
				vorlageReadOnly ? FileAccess.Read : FileAccess.ReadWrite,
				FileShare.Read);
		}

		void CloseStream()
		{
			// Called from both OnClosing and Dispose; the null reset makes the second call
			// harmless.
			fileStream?.Dispose();
			fileStream = null;
		}

		#region Menu

		void pageSettingsMenu_Click(object sender, EventArgs e)
		{
			vallaliaTextControl.SectionFormatDialog(0);
		}

		void printMenu_Click(object sender, EventArgs e)
		{
			vallaliaTextControl.PrintEx(string.IsNullOrEmpty(fileName) ? "Vorlage" : Path.GetFileNameWithoutExtension(fileName));
		}

		#endregion Menu

		#region TxTextControl

		void vallaliaTextControl_Changed(object sender, EventArgs e)
		{
			SetTitel();
		}

		void vallaliaTextControl_BeforeRebuildTargetArea(object sender, BeforeRebuildTargetAreaEventArgs e)
		{
			if (e.Area.UserEdit)
			{
				// Selects the text from the start of the begin field up to the start of the end
				// field, so the message quotes the user-edited content.
				vallaliaTextControl.Select(((ITxTextField) e.Area.Begin.Target).Start, ((ITxTextField) e.Area.End.Target).Start - ((ITxTextField) e.Area.Begin.Target).Start);

				string message = vallaliaTextControl.Selection.Text.Trim();

				// entferne Leerzeilen-Folgen
				message = message.Replace("\r\n ", "\r\n");
				// Repeats until the length stops changing, because one Replace pass cannot
				// collapse longer runs: "\r\n\r\n\r\n" becomes "\r\n\r\n" and then "\r\n".
				int length = message.Length;
				do
				{
					length = message.Length;
					message = message.Replace("\r\n\r\n", "\r\n");
				}
				while (length != message.Length);
				// The remaining line breaks become three spaces. The quote is then capped at 400
				// characters.
				message = message.Replace("\r\n", "   ").Trim();

				if (message.Length > 400)
				{
					message = message.Substring(0, 400);
				}

				// Escaping happens after truncation, so the cut cannot split an escape sequence.
				// Backslashes are escaped first so the added escapes are not doubled.
				message = message.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
				// Wraps the quote into lines of 100 characters joined by RTF paragraph breaks,
				// then adds an ellipsis line.
				message = string.Join(@" \par ", Strings.WrapText(message, 100));
				message += @" \par ...";

				((ITxTextField) e.Area.Begin.Target).ScrollTo();

				DialogResult result = RtfMessageBox.Show(this,
					@"Es wird versucht einen berechneten Bereich zurückzusetzen, der durch eine Benutzereingabe geändert wurde.\par\par {\i " + message + "} \\par\\par " + @"Soll der Bereich zurückgesetzt werden?",
					"Bereich zurücksetzen?",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);

				// Answering No cancels the rebuild and keeps the user's edit.
				e.Cancel = result == DialogResult.No;
			}
		}

		#endregion TxTextControl

		#endregion Private Methods

		#region Base Implementations

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CloseStream();
				kuerzelCollection = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Base Implementations

		#region Designer

		#region Init

		IContainer components;
		SplitContainer splitContainer;
		BausteineControl20 bausteineControl;
		VallaliaTextControl20 vallaliaTextControl;
		VallaliaTextContextMenu20 vallaliaTextContextMenu;
		Vallalia.Common.Controls.MenuStripEx menuStrip;
		ToolStripMenuItem dateiToolStripMenuItem;
		MainMenu20 txtMainMenu;
		RulerBar20 horiRulerBar;
		ToolStripMenuItem speichernMenu;
		ToolStripSeparator toolStripSeparator1;
		ToolStripMenuItem beendenMenu;
		ButtonBar20 buttonBar;
		ToolStripMenuItem pageSettingsMenu;
		ToolStripMenuItem printMenu;
		ToolStripSeparator toolStripSeparator2;
		RulerBar20 vertRulerBar;

		#endregion Init

		void InitializeComponent()
		{
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.bausteineControl = new Vallalia.Kanzlei.Text20.BausteineControl20();
			this.vallaliaTextControl = new Vallalia.Kanzlei.Text20.VallaliaTextControl20();
			this.vallaliaTextContextMenu = new Vallalia.Kanzlei.Text20.VallaliaTextContextMenu20();
			this.vertRulerBar = new Vallalia.Kanzlei.Text20.RulerBar20();
			this.horiRulerBar = new Vallalia.Kanzlei.Text20.RulerBar20();
			this.menuStrip = new Vallalia.Common.Controls.MenuStripEx();
			this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.speichernMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.pageSettingsMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.printMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.beendenMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.txtMainMenu = new Vallalia.Kanzlei.Text20.MainMenu20();
			this.buttonBar = new Vallalia.Kanzlei.Text20.ButtonBar20();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.menuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.Location = new System.Drawing.Point(0, 52);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.bausteineControl);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.vallaliaTextControl);
			this.splitContainer.Panel2.Controls.Add(this.vertRulerBar);
			this.splitContainer.Panel2.Controls.Add(this.horiRulerBar);
			this.splitContainer.Size = new System.Drawing.Size(750, 380);
			this.splitContainer.SplitterDistance = 227;
			this.splitContainer.TabIndex = 0;
			// 
			// bausteineControl
			// 
			this.bausteineControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bausteineControl.VallaliaTextControl20 = this.vallaliaTextControl;
			this.bausteineControl.Location = new System.Drawing.Point(0, 0);
			this.bausteineControl.MinimumSize = new System.Drawing.Size(100, 200);
			this.bausteineControl.Name = "bausteineControl";
			this.bausteineControl.Size = new System.Drawing.Size(227, 380);
			this.bausteineControl.TabIndex = 0;
			// 
			// vallaliaTextControl
			// 
			this.vallaliaTextControl.AllowDrop = true;
			this.vallaliaTextControl.ContextMenuStrip = this.vallaliaTextContextMenu;
			this.vallaliaTextControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vallaliaTextControl.Location = new System.Drawing.Point(25, 25);
			this.vallaliaTextControl.Name = "vallaliaTextControl";
			this.vallaliaTextControl.Size = new System.Drawing.Size(494, 355);
			this.vallaliaTextControl.SpellCheckerEnabled = true;
			this.vallaliaTextControl.TabIndex = 0;
			this.vallaliaTextControl.Text = "vallaliaTextControl1";
			this.vallaliaTextControl.TextFieldsDeleteable = true;
			this.vallaliaTextControl.Changed += new System.EventHandler(this.vallaliaTextControl_Changed);
			this.vallaliaTextControl.BeforeRebuildTargetArea += new System.EventHandler<Vallalia.Kanzlei.Text20.BeforeRebuildTargetAreaEventArgs>(this.vallaliaTextControl_BeforeRebuildTargetArea);
			// 
			// vallaliaTextContextMenu
			// 
			this.vallaliaTextContextMenu.Name = "vallaliaTextContextMenu";
			this.vallaliaTextContextMenu.Size = new System.Drawing.Size(61, 4);
			this.vallaliaTextContextMenu.TextControl = this.vallaliaTextControl;
			// 
			// vertRulerBar
			// 
			this.vertRulerBar.Dock = System.Windows.Forms.DockStyle.Left;
			this.vertRulerBar.Location = new System.Drawing.Point(0, 25);
			this.vertRulerBar.Name = "vertRulerBar";
			this.vertRulerBar.Size = new System.Drawing.Size(25, 355);
			this.vertRulerBar.TabIndex = 6;
			this.vertRulerBar.Text = "rulerBar1";
			// 
			// horiRulerBar
			// 
			this.horiRulerBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.horiRulerBar.Location = new System.Drawing.Point(0, 0);
			this.horiRulerBar.Name = "horiRulerBar";
			this.horiRulerBar.Size = new System.Drawing.Size(519, 25);
			this.horiRulerBar.TabIndex = 4;
			this.horiRulerBar.Text = "rulerBar1";
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(750, 24);
			this.menuStrip.TabIndex = 1;
			this.menuStrip.Text = "menuStrip1";
			// 
			// dateiToolStripMenuItem
			// 
			this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.speichernMenu,
            this.toolStripSeparator1,
            this.pageSettingsMenu,
            this.printMenu,
            this.toolStripSeparator2,
            this.beendenMenu});
			this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
			this.dateiToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
			this.dateiToolStripMenuItem.Text = "Datei";
			// 
			// speichernMenu
			// 
			this.speichernMenu.Image = global::Vallalia.Kanzlei.Properties.Resources.saveHS;
			this.speichernMenu.Name = "speichernMenu";
			this.speichernMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.speichernMenu.Size = new System.Drawing.Size(166, 22);
			this.speichernMenu.Text = "Speichern";
			this.speichernMenu.Click += new System.EventHandler(this.speichernMenu_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(163, 6);
			// 
			// pageSettingsMenu
			// 
			this.pageSettingsMenu.Name = "pageSettingsMenu";
			this.pageSettingsMenu.Size = new System.Drawing.Size(166, 22);
			this.pageSettingsMenu.Text = "Seite einrichten...";
			this.pageSettingsMenu.Click += new System.EventHandler(this.pageSettingsMenu_Click);
			// 
			// printMenu
			// 
			this.printMenu.Name = "printMenu";
			this.printMenu.Size = new System.Drawing.Size(166, 22);
			this.printMenu.Text = "Drucken...";
			this.printMenu.Click += new System.EventHandler(this.printMenu_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(163, 6);
			// 
			// beendenMenu
			// 
			this.beendenMenu.Name = "beendenMenu";
			this.beendenMenu.Size = new System.Drawing.Size(166, 22);
			this.beendenMenu.Text = "Beenden";
			this.beendenMenu.Click += new System.EventHandler(this.beendenMenu_Click);
			// 
			// txtMainMenu
			// 
			this.txtMainMenu.Location = new System.Drawing.Point(214, 0);
			this.txtMainMenu.MinimumSize = new System.Drawing.Size(500, 0);
			this.txtMainMenu.Name = "txtMainMenu";
			this.txtMainMenu.Size = new System.Drawing.Size(500, 24);
			this.txtMainMenu.TabIndex = 2;
			this.txtMainMenu.TextControl = this.vallaliaTextControl;
			// 
			// buttonBar
			// 
			this.buttonBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonBar.Location = new System.Drawing.Point(0, 24);
			this.buttonBar.Name = "buttonBar";
			this.buttonBar.Size = new System.Drawing.Size(750, 28);
			this.buttonBar.TabIndex = 5;
			this.buttonBar.Text = "buttonBar1";
			// 
			// KorrespondenzEdit20Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(750, 432);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.buttonBar);
			this.Controls.Add(this.txtMainMenu);
			this.Controls.Add(this.menuStrip);
			this.InitializeSize = true;
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip;
			this.Name = "KorrespondenzEdit20Form";
			this.Text = "vallalia.Textverarbeitung";
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Designer
	}
}
