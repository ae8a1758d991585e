/*
 * Fetches a list of portal documents when the form is shown, shows them in a tree grid grouped by
 * category, and puts archived documents under a separate "Archiv" node. The user ticks the rows to
 * download, and each finished file is written into a per-category folder. Callbacks from
 * DownloadList and Download that arrive off the UI thread are re-run through Invoke while holding
 * a lock on the worker object. They are dropped once the worker is stopped or the form is
 * disposed. Grid rows share a layout: column 1 is the selection flag, column 4 is the status text,
 * and UserData holds the document or category.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Portal.Connection;
using AuthInfo = Vallalia.Kanzlei.Scan.Portal.Connection.AuthInfo;
using C1.Win.C1FlexGrid;
using System.IO;
using System.Drawing;
using Vallalia.Common;



namespace Vallalia.Kanzlei.Scan.ScanAndSave.DTS
{
	public class DTSDownloadForm : Vallalia.Common.PositionedForm
	{
		/// <summary>
		/// Created in the constructor and started in OnShown. Its completion callback fills the
		/// grid, and it also serves as the lock object for that callback.
		/// </summary>
		private DownloadList listdown = null;
		private AuthInfo auth = null;
		/// <summary>
		/// Stays null until the Download button is clicked. After that it is the lock object for
		/// the download callbacks and is checked for IsRunning to ignore grid edits.
		/// </summary>
		private Download downld = null;
		private DTSProperties prop;
		private System.ComponentModel.IContainer components;

		private C1.Win.C1FlexGrid.C1FlexGrid downloadGrid;
		private System.Windows.Forms.Button cancelBn;
		private System.Windows.Forms.Button okBn;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripProgressBar progressBar;
		private System.Windows.Forms.ToolStripStatusLabel statusLb;
		private System.Windows.Forms.CheckBox archivCB;

		/// <summary>
		/// Index of the grid column that shows an archive or download icon, looked up by name once
		/// the columns exist.
		/// </summary>
		private int colIsArchiv = 0;

		#region -- Konstruktor --
		internal DTSDownloadForm(AuthInfo auth, DTSProperties prop)
		{
			InitializeComponent();

			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
			this.BackColor = VallaliaColorTable.StammBackColor;

			this.auth = auth;
			this.prop = prop;
			
			listdown = new DownloadList( auth, new DownloadListComplete( ListDownloadComplete ) );
			
			// Relies on the resource-defined column layout loaded by InitializeComponent
			// containing a column named IsArchiv.
			colIsArchiv = downloadGrid.Cols["IsArchiv"].Index;
			CreateImageMap();
		}
		#endregion //-- Konstruktor --

		#region -- Override --
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Starting here rather than in the constructor means the window handle exists when the
			// completion callback calls Invoke.
			listdown.Start();
		} 
		#endregion

		#region -- ListDownloadComplete --
		///  <summary>
		/// Wenn alle Downloads abgeschlossen sind
		/// </summary>
		/// <param name="message">Enthält evtl. eine Fehlermeldung</param>
		private void ListDownloadComplete( DownloadStatusEnum Status, DownloadDocumentList list, string message )
		{
            // A callback can arrive after the dialog closed, and Invoke on a disposed control
            // would fail.
            if (base.Disposing || base.IsDisposed)
				return;

			if (InvokeRequired)
			{
				// Invoke blocks until the UI thread has run the handler. Under the lock, a stopped
				// list never gets its late result marshalled.
				lock (listdown)
				{
					if (!listdown.IsStopped)
						Invoke(
							new DownloadListComplete(ListDownloadComplete), new object[] { Status, list, message }
						  );
				}
					
			}
			else
			{
				// Rows.Fixed is set to 0 in InitializeComponent, so this empties the grid
				// completely before it is refilled.
				downloadGrid.Rows.Count = downloadGrid.Rows.Fixed;

				// wenn it much docs to download
				if (Status == DownloadStatusEnum.Finished)
				{
					// With nothing to offer, the user is told so and the dialog closes, because
					// setting DialogResult on a modal form ends it.
					if (list.Count <= 0)
					{
						MessageBox.Show(Properties.Resources.NoDocsForDownloading, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
						this.DialogResult = DialogResult.OK;

					}
					else
						// show docos
						ShowDownloadItems(list);

				}
				else if (Status == DownloadStatusEnum.Warning)
				{
                    // A warning and a failure both close the dialog with OK; only the caption and
                    // the icon differ.
                    MessageBox.Show(message, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
					this.DialogResult = DialogResult.OK;
				}
				else
				{
					MessageBox.Show(message, Properties.Resources.FehlerBeimAbrufen, MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.DialogResult = DialogResult.OK;
				}
			}
				
		} 
		#endregion

		#region -- ShowDownloadItems --
		/// <summary>
		/// Ein Node im Grid wird erzeugt.
		/// Jeddes Dokument in der Liste wird als ein childe zu den Nodes hinzugefügt.
		/// </summary>
		/// <param name="list"></param>
		private void ShowDownloadItems(DownloadDocumentList list)
		{
			// Every enum value from Rechnungswesen to LohnUndGehalt inclusive is tried by
			// incrementing, so a category outside that range is never shown. A category with no
			// matching documents gets no node.
			DTSCategoryEnum cat = DTSCategoryEnum.Rechnungswesen;
			Row row;

			while (cat <= DTSCategoryEnum.LohnUndGehalt)
			{
				List<DownloadDocument> ar = list.FindAll(
					delegate(DownloadDocument _item) { return ((DTSCategoryEnum)_item.Category == cat && !_item.Archiv); }
					);
				
				//Node einfügen
				if (ar.Count > 0)
					AddNode(cat, 0);

				// Daten einfügen
				foreach(DownloadDocument doc in ar)
				{
					row = downloadGrid.Rows.Add();

					// The filter keeps only non-archived documents, so each row here starts
					// checked and marked as in queue.
					if (!doc.Archiv)
					{
						row[1] = true;
						row[4] = Vallalia.Kanzlei.Scan.Properties.Resources.InQueue;
					}

					row[2] = doc.Archiv;
					row[3] = doc.Filename;
					// The document reference stored here is how DocumentDownload collects rows and
					// how DownloadStatusChange finds a row again.
					row.UserData = doc;
					
				}
				cat++;
			}

			// The Archiv node is always appended after the regular categories, even when no
			// archived documents exist.
			ShowArchivDownloadItems(list);

			//GridAnpassen:
			downloadGrid.AutoSizeCols();
			// Row 0 is a node row, so row 1 is the first entry beneath it.
			if (downloadGrid.Rows.Count > 1)
				downloadGrid.Select(1, 0);

			okBn.Enabled = ActivateDownloadButton();

		} 
		#endregion

		#region -- ShowArchivDownloadItems --
		/// <summary>
		/// Archived documents go below the Archiv node as level-1 category nodes. Archiv is always
		/// true here, so these rows start unchecked with an empty status.
		/// </summary>
		private void ShowArchivDownloadItems(DownloadDocumentList list)
		{
			AddArchivNode();

			DTSCategoryEnum cat = DTSCategoryEnum.Rechnungswesen;
			Row row;

			while (cat <= DTSCategoryEnum.LohnUndGehalt)
			{
				List<DownloadDocument> ar = list.FindAll(
					delegate(DownloadDocument _item) { return ((DTSCategoryEnum)_item.Category == cat && _item.Archiv); }
					);

				//Node einfügen
				if (ar.Count > 0)
					AddNode(cat, 1);

				// Daten einfügen
				foreach(DownloadDocument doc in ar)
				{
					row = downloadGrid.Rows.Add();
					if (!doc.Archiv)
					{
						row[1] = true;
						row[4] = Vallalia.Kanzlei.Scan.Properties.Resources.InQueue;
					}
					row[2] = doc.Archiv;
					row[3] = doc.Filename;
					row.UserData = doc;
				
					
				}
				cat++;
			}
		} 
		#endregion

		#region -- AddNode --
		/// <summary>
		/// Ein Node einfügen
		/// </summary>
		/// <param name="cat"></param>
		private void AddNode(DTSCategoryEnum cat, int level)
		{
			// AddItem places the category name in column 0, which is the tree column.
			Row r = downloadGrid.AddItem(GetCategoryString(cat));

			if (level == 0)
			{
				r.StyleNew.Font = downloadGrid.Styles["NodeLevelZero"].Font;
				r.StyleNew.BackColor = downloadGrid.Styles["NodeLevelZero"].BackColor;
			}
			else
			{
				r.StyleNew.Font = downloadGrid.Styles["NodeLevelOneArchiv"].Font;
				r.StyleNew.BackColor = downloadGrid.Styles["NodeLevelOneArchiv"].BackColor;
			}

			r.Height = 28;
			r.IsNode = true;
			// Storing the category rather than a document keeps node rows out of the document
			// lookups.
			r.UserData = cat;
			r.Node.Level = level;
		} 
		#endregion

		#region -- AddArchivNode --
		/// <summary>
		/// Ein Node einfügen
		/// </summary>
		private void AddArchivNode()
		{
			Row r = downloadGrid.AddItem("Archiv");

			r.StyleNew.Font = downloadGrid.Styles["NodeLevelZeroArchiv"].Font;
			r.StyleNew.BackColor = downloadGrid.Styles["NodeLevelZeroArchiv"].BackColor;
			r.Height = 28;
			r.IsNode = true;
			// This marker string is how archivCB_CheckedChanged finds the Archiv node again.
			r.UserData = "##ARCHIV##";
			r.Node.Level = 0;
		} 
		#endregion

		#region -- DocumentDownload --
		private void DocumentDownload()
		{
			DownloadDocumentList list = new DownloadDocumentList();

			bool firstrow = true;
		
			foreach (Row r in downloadGrid.Rows)
			{
				// The first row is skipped; it is always a node row when the grid has content.
				if (firstrow)
				{
					firstrow = false;
					continue;
				}
				
				// nur diejenigen zu downloaden
				if (r[1] != null && (bool)r[1] && r.Visible)
                    list.Add(r.UserData as DownloadDocument);
			}

			// Only checked rows that are visible are included. The two callbacks report per-file
			// progress and overall completion.
			downld = new Download(auth, list, new DownloadStatusChanged(DownloadStatusChange), new DownloadsComplete(DownloadsComplete));
			downld.Start();

			//OKBn deaktivieren:
			okBn.Enabled = false;
		} 
		#endregion

		#region -- DownloadStatusChange --

		/// <summary>
		/// Im Ausgabegrid wird der Downloadstatus angezeigt
		/// </summary>
		/// <param name="Status"></param>
		/// <param name="doc"></param>
		/// <param name="message"></param>
		private void DownloadStatusChange( DownloadStatusEnum Status, DownloadDocument doc, string message )
		{
			if (base.Disposing || base.IsDisposed)
				return;

			if (InvokeRequired)
			{
				// The same marshalling pattern as ListDownloadComplete, locked on the running
				// Download.
				lock (downld)
				{
					if (!downld.IsStopped)
						Invoke(
							new DownloadStatusChanged(DownloadStatusChange), new object[] { Status, doc, message }
						  );
				}
					
			}
			else
			{
				// Status-Txt im Grid aktualisieren
				foreach (Row r in downloadGrid.Rows)
				{
                    // Reference comparison against the stored document; the reported message
                    // becomes that row's status text.
                    if (r.UserData == doc)
						r[4] = message;
				}

				//Bei Done
				if (Status == DownloadStatusEnum.FileFinished)
				{
					// The file is written on the UI thread, inside the marshalled call.
					SaveFileToDownloadfolder(doc);
				}
			}
		} 
		#endregion

		#region -- SaveFileToDownloadfolder --

		private void SaveFileToDownloadfolder(DownloadDocument doc)
		{
			// Only the file name part of the server path is kept; the folder comes from the
			// category settings.
			string fileName = Path.GetFileName(doc.Filename);
			string path = Path.Combine(prop.GetCategoryDownloadPath((DTSCategoryEnum)doc.Category), fileName);
			bool savedoc = true;

			// An existing file of equal length is taken to be the same file and is not rewritten.
			// A different length gets a fresh name, for example a.pdf becomes
			// yyyy_MM_dd_HH_mm_ss_a.pdf, so nothing is overwritten in that case.
			if (File.Exists(path))
			{
				FileInfo fi = new FileInfo(path);

				// Bei Länge gleich, nehmen wir an das es gleiche Datei ist (OK)
				savedoc = false;

				if (doc.Document.Length != fi.Length)
				{
					path = System.IO.Path.Combine(prop.GetCategoryDownloadPath((DTSCategoryEnum)doc.Category), DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss")+"_"+fileName);
					savedoc = true;
				}
			}

			// Doc schreiben wenn nötig.
			if (savedoc)
			{
				// FileMode.Create replaces any file already at the chosen path.
				using (FileStream fs = new FileStream(path, FileMode.Create))
				{
					fs.Write(doc.Document, 0, doc.Document.Length);
					fs.Close();
				}

				// The document is disposed only after it has been written; a skipped duplicate is
				// left as is.
				doc.Dispose();
			}
		}
		#endregion

		#region -- DownloadsComplete --
		/// <summary>
		/// Wenn alles abgearbeitet ist.
		/// Hier wird noch eine Nachricht ausgegeben und ausgestoiegen.
		/// </summary>
        private void DownloadsComplete( DownloadStatusEnum status )
		{
			if (base.Disposing || base.IsDisposed)
				return;

			if (InvokeRequired)
			{
				lock (downld)
				{
					if (!downld.IsStopped)
						Invoke(
							new DownloadsComplete(DownloadsComplete), new object[] { status }
						  );
				}
					
			}
			else
			{
				// The success message is shown whatever status value is passed in.
				MessageBox.Show(Properties.Resources.AllDocsSucDownloaded, Properties.Resources.DatenUndDokumenteTransfer, MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.DialogResult = DialogResult.OK;

			}
		} 
		#endregion

		#region okBn_Click
		private void okBn_Click(object sender, EventArgs e)
		{
			DocumentDownload();		
		} 
		#endregion

		#region downloadGrid_AfterEdit
		/// <summary>
		/// While a download runs, a checkbox change still applies, but the status text and the
		/// button state are not updated.
		/// </summary>
		private void downloadGrid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			//Wenn ein Download läuft dann nicht anklicken können.
			if (downld != null && downld.IsRunning)
				return;

			//Bei Checkbox klick in Grid, Statustext anpassen
			if (downloadGrid.Rows[e.Row][1] != null && (bool)downloadGrid.Rows[e.Row][1])
				downloadGrid.Rows[e.Row][4] = Properties.Resources.InQueue;
			else
			{
				// Unticking clears the "in queue" text for that row.
				downloadGrid.Rows[e.Row][4] = "";

				bool firstrow = true;
		
				foreach (Row r in downloadGrid.Rows)
				{
					if (firstrow)
					{
						firstrow = false;
						continue;
					}

					if (r[1] != null && (bool)r[1])
						break;
				}
			}

			// Aktivierung des Download Button.
			okBn.Enabled = ActivateDownloadButton();
		}
		#endregion

		#region -- CreateImageMap -- 
		private void CreateImageMap()
		{
			// Maps the boolean cell value to an icon, and ImageAndText false shows the icon
			// without the True or False text.
			downloadGrid.Cols[colIsArchiv].ImageMap = new Dictionary<bool, Image>();
			downloadGrid.Cols[colIsArchiv].ImageAndText = false;
			downloadGrid.Cols[colIsArchiv].ImageMap.Add(true, Vallalia.Kanzlei.Scan.Properties.Resources.archiv);
			downloadGrid.Cols[colIsArchiv].ImageMap.Add(false, Vallalia.Kanzlei.Scan.Properties.Resources.download_arrow);
		}
		#endregion

		#region -- archivCB_CheckedChanged --
		/// <summary>
		/// Toggling either way unticks every archived document, so hidden archive rows can't stay
		/// selected.
		/// </summary>
		private void archivCB_CheckedChanged(object sender, EventArgs e)
		{
			// Nur Sichtbarkeit ändern.
			int ix = -1;

			foreach (Row r in downloadGrid.Rows)
			{
				if (r.IsNode && r.UserData is string && (string)r.UserData ==  "##ARCHIV##")
					ix		=	r.Index;
				else if (r.UserData is DownloadDocument && (r.UserData as DownloadDocument).Archiv)
				{ 
					r[1] = false;
					r[4] = "";
				}
			}

			if (ix >= 0)
			{
				if(archivCB.Checked)
				{
					// Expanding or collapsing the Archiv node shows or hides its child rows
					// together with the node's own visibility.
					downloadGrid.Rows[ix].Node.Collapsed=false;
				}
				else
				{
					downloadGrid.Rows[ix].Node.Collapsed=true;
				}
      
				downloadGrid.Rows[ix].Visible	=	archivCB.Checked;
			}
			downloadGrid.Invalidate();

			okBn.Enabled = ActivateDownloadButton();

		} 
		#endregion

		#region GetCategoryString
		/// <summary>
		/// Maps a category to its localized display name; unlisted values get a generic "unknown"
		/// name.
		/// </summary>
		internal static string GetCategoryString(DTSCategoryEnum cat)
		{
			switch (cat)
			{
				case DTSCategoryEnum.DTAUS:
					return Properties.Resources.TopicNameFibuDTAUS;
				case DTSCategoryEnum.Importdateien:
					return Properties.Resources.TopicNameFibuImportdateien;
				case DTSCategoryEnum.Kanzleidokumente:
					return Properties.Resources.TopicNameKanzleidokumente;
				case DTSCategoryEnum.Kontoauszuege:
					return Properties.Resources.TopicNameFibuKontoauszuege;
				case DTSCategoryEnum.LohnUndGehalt:
					return Properties.Resources.TopicNameLohnUndGehalt;
				case DTSCategoryEnum.Rechnungswesen:
					return Properties.Resources.TopicNameRechnungswesen;
				case DTSCategoryEnum.Steuerbescheide:
					return Properties.Resources.TopicNameSteuerbescheide;
				case DTSCategoryEnum.Unsortiert:
					return Properties.Resources.TopicNameUnsortierte;
				default:
					return Properties.Resources.TopicNameUnknown;
			}
		}
		#endregion

		/// <summary>
		/// The button is enabled as soon as any row has column 1 ticked, hidden rows included.
		/// </summary>
		private bool ActivateDownloadButton()
		{
			bool found = false;

				foreach (Row r in downloadGrid.Rows)
				{
					if (r[1] != null && (bool)r[1])
					{
						found = true;
						break;
					}
				}
			
			return found;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTSDownloadForm));
			this.downloadGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.cancelBn = new System.Windows.Forms.Button();
			this.okBn = new System.Windows.Forms.Button();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.statusLb = new System.Windows.Forms.ToolStripStatusLabel();
			this.archivCB = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.downloadGrid)).BeginInit();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// downloadGrid
			// 
			this.downloadGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.downloadGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
			this.downloadGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.downloadGrid.AutoGenerateColumns = false;
			this.downloadGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
			this.downloadGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Single;
			this.downloadGrid.ColumnInfo = resources.GetString("downloadGrid.ColumnInfo");
			this.downloadGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this.downloadGrid.ExtendLastCol = true;
			this.downloadGrid.Location = new System.Drawing.Point(12, 35);
			this.downloadGrid.Name = "downloadGrid";
			this.downloadGrid.Rows.Count = 0;
			this.downloadGrid.Rows.DefaultSize = 17;
			this.downloadGrid.Rows.Fixed = 0;
			this.downloadGrid.Rows.MaxSize = 25;
			this.downloadGrid.Rows.MinSize = 25;
			this.downloadGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.downloadGrid.Size = new System.Drawing.Size(539, 292);
			this.downloadGrid.StyleInfo = resources.GetString("downloadGrid.StyleInfo");
			this.downloadGrid.TabIndex = 23;
			this.downloadGrid.Tree.Column = 0;
			this.downloadGrid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines)));
			this.downloadGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.downloadGrid_AfterEdit);
			// 
			// cancelBn
			// 
			this.cancelBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelBn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBn.Location = new System.Drawing.Point(476, 333);
			this.cancelBn.Name = "cancelBn";
			this.cancelBn.Size = new System.Drawing.Size(75, 23);
			this.cancelBn.TabIndex = 25;
			this.cancelBn.Text = "Abbrechen";
			this.cancelBn.UseVisualStyleBackColor = true;
			// 
			// okBn
			// 
			this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okBn.Location = new System.Drawing.Point(395, 333);
			this.okBn.Name = "okBn";
			this.okBn.Size = new System.Drawing.Size(75, 23);
			this.okBn.TabIndex = 24;
			this.okBn.Text = "Download";
			this.okBn.UseVisualStyleBackColor = true;
			this.okBn.Click += new System.EventHandler(this.okBn_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.statusLb});
			this.statusStrip1.Location = new System.Drawing.Point(0, 359);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(563, 22);
			this.statusStrip1.TabIndex = 26;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// progressBar
			// 
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(100, 16);
			this.progressBar.Visible = false;
			// 
			// statusLb
			// 
			this.statusLb.Name = "statusLb";
			this.statusLb.Size = new System.Drawing.Size(0, 17);
			this.statusLb.Visible = false;
			// 
			// archivCB
			// 
			this.archivCB.AutoSize = true;
			this.archivCB.Checked = true;
			this.archivCB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.archivCB.Location = new System.Drawing.Point(12, 12);
			this.archivCB.Name = "archivCB";
			this.archivCB.Size = new System.Drawing.Size(102, 17);
			this.archivCB.TabIndex = 27;
			this.archivCB.Text = "Archiv anzeigen";
			this.archivCB.UseVisualStyleBackColor = true;
			this.archivCB.CheckedChanged += new System.EventHandler(this.archivCB_CheckedChanged);
			// 
			// DTSDownloadForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(563, 381);
			this.Controls.Add(this.archivCB);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.cancelBn);
			this.Controls.Add(this.okBn);
			this.Controls.Add(this.downloadGrid);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DTSDownloadForm";
			this.Text = "Download";
			((System.ComponentModel.ISupportInitialize)(this.downloadGrid)).EndInit();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Releases the designer container before the base form disposes its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
