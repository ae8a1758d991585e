/*
 * A dialog for importing document files. The user picks an import profile, a source folder and,
 * for the general profile, a target scan mode; the files found are listed in a colour-coded grid,
 * and the checked ones are moved or copied into the document path for that scan mode. Choosing a
 * profile shows that group's source folder and reloads the grid. Browsing for a folder or
 * validating the text box writes the folder back into the selected group and reloads the grid. The
 * destination combo sets the group's ScanMode, which the import button reads. Each file row keeps
 * its FileInfo in UserData, and its style name drives the tooltip.
 */
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan.Import
{
	internal class DocumentImportDialog : Form
	{
		#region Member / Konstruktoren
		/// <summary>
		/// Supplies the IsTorderel/IsStotax flags that decide whether the Kosten profiles and modes
		/// are offered, and GetDocumentPath, which resolves the import target.
		/// </summary>
		StapelScanProperties _props;
		/// <summary>
		/// Passed unchanged to every DocumentImportGroup created in initImportDialog.
		/// </summary>
		int _mand;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button _btFolder;
		private System.Windows.Forms.FolderBrowserDialog _folderBrowser;
		private System.Windows.Forms.TextBox _txFolder;
		private System.Windows.Forms.Label _lbSource;
		private System.Windows.Forms.Label _lbDest;
		private System.Windows.Forms.ComboBox _cmbDestination;
		private System.Windows.Forms.Button _btImport;
		private System.Windows.Forms.Button _btAbort;
		private System.Windows.Forms.Label _lbProfile;
		private System.Windows.Forms.ComboBox _cmbProfil;
		private C1.Win.C1FlexGrid.C1FlexGrid _c1FlexSource;
		private System.Windows.Forms.OpenFileDialog _fileBrowser;
		private System.Windows.Forms.ToolTip _toolTip;
		/// <summary>
		/// Grid row last seen under the mouse; MouseMove returns early while it is unchanged, so
		/// tooltip text is rebuilt only when the pointer enters another row.
		/// </summary>
		int _rowMouse;

		/// <summary>
		/// Both fields are assigned before initImportDialog runs, because it reads _props and _mand
		/// to build the profile list.
		/// </summary>
		public DocumentImportDialog(StapelScanProperties Properties, int Mandant)
		{
			_props = Properties;
			_mand = Mandant;
			this.InitializeComponent();
			initImportDialog();
		}

		#endregion

		#region Initialisierung

		/// <summary>
		/// Clears both combos, then adds five profiles always and the two Kosten profiles only when
		/// neither IsTorderel nor IsStotax is set.
		/// </summary>
		private void initImportDialog()
		{
			_cmbDestination.Items.Clear();
			_cmbProfil.Items.Clear();

			_cmbProfil.Items.Add(new DocumentImportGroup(ImportGroupEnum.Allgemein,_mand));
			_cmbProfil.Items.Add(new DocumentImportGroup(ImportGroupEnum.DebitorMultiPage,_mand));
			_cmbProfil.Items.Add(new DocumentImportGroup(ImportGroupEnum.DebitorSinglePage,_mand));
			_cmbProfil.Items.Add(new DocumentImportGroup(ImportGroupEnum.KreditorMultiPage,_mand));
			_cmbProfil.Items.Add(new DocumentImportGroup(ImportGroupEnum.KreditorSinglePage, _mand));
			if (!_props.IsTorderel && !_props.IsStotax)
			{
				_cmbProfil.Items.Add(new DocumentImportGroup(ImportGroupEnum.KostenMultiPage, _mand));
				_cmbProfil.Items.Add(new DocumentImportGroup(ImportGroupEnum.KostenSinglePage, _mand));
			}

			// Fires _cmbProfil_SelectedIndexChanged (wired in InitializeComponent), which fills
			// the folder box, the grid and the destination combo for the first profile.
			_cmbProfil.SelectedIndex = 0;
		}

		/// <summary>
		/// Rebuilds the file grid from group.SourceDirectory. PDFs are green and checked. Images
		/// failing CheckDPI get the falseDpi style, stay unchecked and clear resizeit. Other images
		/// are checked and coloured by size. A null group or an empty or missing folder leaves the
		/// grid empty without a message.
		/// </summary>
		private void loadImportFiles(DocumentImportGroup group)
		{
			bool resizeit=true;

			// Setting Count to the fixed-row count drops every data row and keeps the header rows.
			_c1FlexSource.Rows.Count = _c1FlexSource.Rows.Fixed;

			// These style names are read back in _c1FlexSource_MouseMove to choose the tooltip
			// text.
			CellStyle innerStyle = _c1FlexSource.Styles.Add("inner", _c1FlexSource.Styles.Normal);
			CellStyle outerStyle = _c1FlexSource.Styles.Add("outer", _c1FlexSource.Styles.Normal);
			CellStyle falseStyle = _c1FlexSource.Styles.Add("false", _c1FlexSource.Styles.Normal);
			CellStyle falseDpiStyle = _c1FlexSource.Styles.Add("falseDpi", _c1FlexSource.Styles.Normal);

			innerStyle.BackColor = Color.LawnGreen;
			outerStyle.BackColor = Color.Yellow;
			falseStyle.BackColor = Color.Tomato;
			falseDpiStyle.BackColor = Color.Tomato;

			if (group != null && !String.IsNullOrEmpty(group.SourceDirectory) && System.IO.Directory.Exists(group.SourceDirectory))
			{
				foreach (string file in System.IO.Directory.GetFiles(group.SourceDirectory))
				{
					// Lowercased before the lookup, so the match against AllowedExtensions ignores
					// the file's case.
					string extension = System.IO.Path.GetExtension(file).ToLower();
					if (ImageImporter.AllowedExtensions.Contains(extension))
					{
						// Any exception while examining a file ends handling of that file without
						// a message; the loop carries on with the next file.
						try
						{
							FileInfo fi = new FileInfo(file);
							CellStyle myStyle = null;
							bool activateSelect = false;
							
							// The comparison ignores case, so ".PDF" also takes this branch and
							// skips the DPI check.
							if (string.Compare(fi.Extension, ".pdf", true) == 0)
							{
								myStyle = innerStyle;
								activateSelect = true;
							}
							else if (!ImageImporter.CheckDPI(fi))
							{
								myStyle = falseDpiStyle;
								resizeit = false;
							}
							else
							{
								// Files over 150,000 bytes get the yellow "outer" style. For
								// example, 200,000 bytes is yellow and 100,000 bytes is green.
								myStyle = fi.Length > 150000L ? outerStyle : innerStyle;
								activateSelect = true;
							}

							Int32 row=_c1FlexSource.Rows.Add().Index;

							_c1FlexSource[row, 1] = fi.Name;
							// For example, 1234567 is shown with group separators, as "1,234,567"
							// or "1.234.567" depending on the current culture.
							_c1FlexSource[row, 2] = fi.Length.ToString("#,##0");
							_c1FlexSource[row, 3] = fi.CreationTime;
							// _btImport_Click reads this FileInfo back to find the file to import.
							_c1FlexSource.Rows[row].UserData = fi;
							_c1FlexSource.Rows[row].Style = myStyle;

							// DPI-failing rows stay unchecked. The click handler only toggles
							// between Checked and TSChecked, so a click does not select them.
							if (activateSelect)
							{
								this._c1FlexSource.SetCellCheck(row, 0, CheckEnum.Checked);
							}
						}
						catch { }
					}
				}

				// If at least one file failed the DPI check, the user is asked whether to
				// continue; No cancels and closes the whole dialog.
				if(resizeit == false && 
					System.Windows.Forms.DialogResult.No==System.Windows.Forms.MessageBox.Show(this, "Es können nicht alle Dokumente importiert werden. Wollen Sie trotzdem fortfahren?", "Import von Dokumenten",
																												MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1))
				{
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					this.Close();
				}
			}
		}

		#endregion

		#region Click-Events

		/// <summary>
		/// Validates the source and target folders, then imports every row whose check is exactly
		/// Checked. Each success is unchecked and reset to the Normal style. The dialog gets an OK
		/// result if anything succeeded, a summary is shown, and the dialog closes only when
		/// nothing failed.
		/// </summary>
		private void _btImport_Click(object sender, EventArgs e)
		{
			DocumentImportGroup group = _cmbProfil.SelectedItem as DocumentImportGroup;
			// The target depends on the group's ScanMode, which the destination combo updates.
			string dstDir = _props.GetDocumentPath(group.ScanMode);

			int iOK = 0;
			int iFail = 0;
			int iCount = 0;

			bool move = true;

			#region Prüfung Destination Verzeichnis bzw. VALLALIA Lizenz
			try
			{
				// Files are moved unless the Vallalia licence check returns true. If the check
				// throws, moving is the default.
				move = Vallalia.Common.VallaliaLizenz.IstVallaliaLizenz() == false;
			}
			catch
			{
				move = true;
			}

			if(!System.IO.Directory.Exists(_txFolder.Text))
			{
				System.Windows.Forms.MessageBox.Show(this, "Bitte wählen Sie ein gültiges Quellverzeichnis aus.", "Prüfe Angaben", 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				return;
			}

			if(!System.IO.Directory.Exists(dstDir))
			{
				System.Windows.Forms.MessageBox.Show(this, "Bitte wählen Sie ein gültiges Zielverzeichnis aus: " + dstDir, "Prüfe Angaben",
					 MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				return;
			}

			// Source and target are compared as strings, ignoring case, to refuse importing a
			// folder into itself.
			if(dstDir.Equals(_txFolder.Text,StringComparison.CurrentCultureIgnoreCase))
			{
				System.Windows.Forms.MessageBox.Show(this, "Quell- und Zielverzeichnis sind identisch.", "Prüfe Angaben",
					 MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				return;
			}
			#endregion

			#region Import Start

			try
			{
				Cursor = Cursors.WaitCursor;
				foreach (Row row in _c1FlexSource.Rows)
				{
					if (_c1FlexSource.GetCellCheck(row.Index, 0) == CheckEnum.Checked)
					{
						FileInfo file = row.UserData as FileInfo;
						// The target is the destination folder plus the original file name. A row
						// without a FileInfo, or a failed import, counts as a failure.
						if (file != null && ImageImporter.ImportAndConvertDocument(file, Path.Combine(dstDir, file.Name), move))
						{
							this._c1FlexSource.SetCellCheck(row.Index, 0, CheckEnum.Unchecked);
							row.Style = this._c1FlexSource.Styles.Normal;
							iOK++;
						}
						else
						{
							iFail++;
						}

						iCount++;
					}
					// Repainting after each row makes the unchecked and recoloured rows visible
					// while the loop runs.
					this.Refresh();
				}

				if (iOK > 0)
				{
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
				}
				Settings.Default.Save();
			}
			catch (Exception ex)
			{
				Vallalia.Common.ExceptionHandler.Show(this, ex);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			#endregion

			#region Infos zum Import anzeigen

			// iCount holds only the rows that were Checked. For example, 5 checked rows with 2
			// failures reports 2 of 5.
			if (iFail > 0)
			{
				System.Windows.Forms.MessageBox.Show(this, "Es konnten " + iFail + " von " + iCount + " Dokumente nicht " + (move ? "verschoben werden." : "kopiert"), "Import von Dokumenten", 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(this, "Es wurden " + iOK + " Dokumente erfolgreich " + (move ? "verschoben." : "kopiert."), "Import von Dokumenten", 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
			// After a failure the dialog stays open, with the failed rows still checked so they
			// can be retried.
			if (iFail == 0)
			{
				this.Close();
			}
			#endregion
		}

		private void _btAbort_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Acts only when a profile is selected; the current text is used as the start folder if it
		/// exists.
		/// </summary>
		private void _btFolder_Click(object sender, EventArgs e)
		{
			DocumentImportGroup group = _cmbProfil.SelectedItem as DocumentImportGroup;
			if (group != null)
			{
				if (System.IO.Directory.Exists(_txFolder.Text))
				{
					this._folderBrowser.SelectedPath = _txFolder.Text;
				}

				if (this._folderBrowser.ShowDialog(this) == DialogResult.OK)
				{
					_txFolder.Text = this._folderBrowser.SelectedPath;
					group.SourceDirectory = this._folderBrowser.SelectedPath;
					loadImportFiles(group);
				}
			}
		}

		/// <summary>
		/// Shows the group's folder, reloads the grid and rebuilds the destination combo. Only the
		/// Allgemein profile lets the user pick a mode; every other profile shows just its own
		/// fixed mode.
		/// </summary>
		private void _cmbProfil_SelectedIndexChanged(object sender, EventArgs e)
		{
			DocumentImportGroup group = _cmbProfil.SelectedItem as DocumentImportGroup;
			if (group != null)
			{
				_txFolder.Text = group.SourceDirectory;
				loadImportFiles(group);

				_cmbDestination.Items.Clear();
				_cmbDestination.Enabled = group.ImportGroup == ImportGroupEnum.Allgemein;

				if (_cmbDestination.Enabled)
				{
					_cmbDestination.Items.Add(new StapelScanMode(StapelScanModeEnum.DebitorMultiPage));
					_cmbDestination.Items.Add(new StapelScanMode(StapelScanModeEnum.DebitorSinglePage));
					_cmbDestination.Items.Add(new StapelScanMode(StapelScanModeEnum.KreditorMultiPage));
					_cmbDestination.Items.Add(new StapelScanMode(StapelScanModeEnum.KreditorSinglePage));

					if (!_props.IsTorderel&& !_props.IsStotax)
					{
						_cmbDestination.Items.Add(new StapelScanMode(StapelScanModeEnum.KostenMultiPage));
						_cmbDestination.Items.Add(new StapelScanMode(StapelScanModeEnum.KostenSinglePage));
					}
					_cmbDestination.Items.Add(new StapelScanMode(StapelScanModeEnum.Empty));

					// Indices follow the add order above, with Empty always last. Setting
					// SelectedIndex fires _cmbDestination_SelectedIndexChanged, which writes the
					// mode back to the group.
					switch (group.ScanMode)
					{
						case StapelScanModeEnum.DebitorMultiPage:
							_cmbDestination.SelectedIndex = 0;
							break;
						case StapelScanModeEnum.DebitorSinglePage:
							_cmbDestination.SelectedIndex = 1;
							break;
						case StapelScanModeEnum.KreditorMultiPage:
							_cmbDestination.SelectedIndex = 2;
							break;
						case StapelScanModeEnum.KreditorSinglePage:
							_cmbDestination.SelectedIndex = 3;
							break;
						case StapelScanModeEnum.KostenMultiPage:
							_cmbDestination.SelectedIndex = 4;
							break;
						case StapelScanModeEnum.KostenSinglePage:
							_cmbDestination.SelectedIndex = 5;
							break;
						default:
							// Any other mode falls back to Empty, the last item, both in the group
							// and in the combo.
							group.ScanMode = StapelScanModeEnum.Empty;
							_cmbDestination.SelectedIndex = _cmbDestination.Items.Count - 1;
							break;
					}
				}
				else
				{
					// Disabled combo holding only the group's own mode.
					_cmbDestination.Items.Add(new StapelScanMode(group.ScanMode));
					_cmbDestination.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// An empty folder is accepted. A path that does not exist blocks leaving the box unless
		/// the user answers Yes (No is the default), which clears the text. An accepted value
		/// updates the group and reloads the grid.
		/// </summary>
		private void _txFolder_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DocumentImportGroup group = _cmbProfil.SelectedItem as DocumentImportGroup;
			if (group != null)
			{
				e.Cancel = !String.IsNullOrEmpty(_txFolder.Text) && !System.IO.Directory.Exists(_txFolder.Text);
				if (e.Cancel)
				{
					if (System.Windows.Forms.MessageBox.Show(this, "Das Verzeichnis ist existiert nicht!\n\nWollen Sie die Bearbeitung abbrechen?", "Prüfe Verzeichnis",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_txFolder.Text = string.Empty;
						e.Cancel = false;	
					}
				}
				if (!e.Cancel)
				{
					group.SourceDirectory = _txFolder.Text;
					loadImportFiles(group);
				}
			}
		}

		/// <summary>
		/// Stores the chosen mode in the profile, which is where the import button gets its target
		/// path.
		/// </summary>
		private void _cmbDestination_SelectedIndexChanged(object sender, EventArgs e)
		{
			DocumentImportGroup group = _cmbProfil.SelectedItem as DocumentImportGroup;
			StapelScanMode mode = _cmbDestination.SelectedItem as StapelScanMode;

			if (group != null && mode != null)
			{
				group.ScanMode = mode.Enum;
			}
		}

		/// <summary>
		/// Left clicks in column 0 switch only between Checked and TSChecked. Import processes
		/// Checked alone, so TSChecked leaves a row out while keeping a mark; other states are left
		/// unchanged.
		/// </summary>
		private void _c1FlexSource_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Int32 row = _c1FlexSource.MouseRow;
				Int32 col = _c1FlexSource.MouseCol;
				if (col == 0)
				{
					if (_c1FlexSource.GetCellCheck(row, col) == CheckEnum.Checked)
					{
						_c1FlexSource.SetCellCheck(row, col, CheckEnum.TSChecked);
					}
					else if (_c1FlexSource.GetCellCheck(row, col) == CheckEnum.TSChecked)
					{
						_c1FlexSource.SetCellCheck(row, col, CheckEnum.Checked);
					}
				}
			}
		}

		/// <summary>
		/// Stops the shared tooltip from appearing over any control other than the grid.
		/// </summary>
		private void _toolTip_Popup(object sender, PopupEventArgs e)
		{
			if (e.AssociatedControl != this._c1FlexSource)
			{
				e.Cancel = true;
			}
		}


		private void _c1FlexSource_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Int32 row=this._c1FlexSource.MouseRow;
			String style = "";

			if (row == this._rowMouse)
			{
				return;
			}
			_rowMouse = row;

			// Header rows, and MouseRow values below Fixed such as -1 when no row is under the
			// pointer, leave style empty, so the text becomes empty.
			if (row >= _c1FlexSource.Rows.Fixed)
			{
				style = _c1FlexSource.Rows[row].Style.Name;
			}
			String text="";
			switch (style)
			{
				case "outer":
					text="Die Datei ist zu groß und es wird versucht, diese zu komprimieren";
					break;
				case "false":
					text="Der Dateiname darf folgende Zeichen nicht enthalten: €, &";
					break;
				case "falseDpi":
					text = "Die Datei darf nur folgende Auflösung haben:\n";
					// Each allowed size is listed as height, then width.
					foreach(Size size in ImageImporter.allowedSize)
					{
						text += size.Height + "dpi x " + size.Width + "dpi\n";
					}
					break;
			}

			// The tooltip is set and shown only when the text changes, which avoids redrawing it
			// on every row change that maps to the same text.
			if (this._toolTip.GetToolTip(this._c1FlexSource) != text)
			{
				this._toolTip.SetToolTip(this._c1FlexSource, text);
				this._toolTip.Show(text, this);
			}
		}

		#endregion

		#region Vom Windows Form Designer generierter Code
		/// <summary> 
		/// Die benutzten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer-created components, including the tooltip, before the base
			// form disposes.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentImportDialog));
			this._btFolder = new System.Windows.Forms.Button();
			this._folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this._txFolder = new System.Windows.Forms.TextBox();
			this._lbSource = new System.Windows.Forms.Label();
			this._lbDest = new System.Windows.Forms.Label();
			this._cmbDestination = new System.Windows.Forms.ComboBox();
			this._btImport = new System.Windows.Forms.Button();
			this._btAbort = new System.Windows.Forms.Button();
			this._lbProfile = new System.Windows.Forms.Label();
			this._cmbProfil = new System.Windows.Forms.ComboBox();
			this._c1FlexSource = new C1.Win.C1FlexGrid.C1FlexGrid();
			this._fileBrowser = new System.Windows.Forms.OpenFileDialog();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this._c1FlexSource)).BeginInit();
			this.SuspendLayout();
			// 
			// _btFolder
			// 
			this._btFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._btFolder.Location = new System.Drawing.Point(438, 31);
			this._btFolder.Name = "_btFolder";
			this._btFolder.Size = new System.Drawing.Size(25, 23);
			this._btFolder.TabIndex = 1;
			this._btFolder.Text = "...";
			this._btFolder.UseVisualStyleBackColor = true;
			this._btFolder.Click += new System.EventHandler(this._btFolder_Click);
			// 
			// _folderBrowser
			// 
			this._folderBrowser.Description = "Auswahl des Importordners";
			this._folderBrowser.RootFolder = System.Environment.SpecialFolder.MyComputer;
			this._folderBrowser.ShowNewFolderButton = false;
			// 
			// _txFolder
			// 
			this._txFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._txFolder.Location = new System.Drawing.Point(102, 33);
			this._txFolder.Name = "_txFolder";
			this._txFolder.Size = new System.Drawing.Size(330, 20);
			this._txFolder.TabIndex = 2;
			this._txFolder.Validating += new System.ComponentModel.CancelEventHandler(this._txFolder_Validating);
			// 
			// _lbSource
			// 
			this._lbSource.AutoSize = true;
			this._lbSource.Location = new System.Drawing.Point(12, 36);
			this._lbSource.Name = "_lbSource";
			this._lbSource.Size = new System.Drawing.Size(84, 13);
			this._lbSource.TabIndex = 3;
			this._lbSource.Text = "Quellverzeichnis";
			// 
			// _lbDest
			// 
			this._lbDest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._lbDest.AutoSize = true;
			this._lbDest.Location = new System.Drawing.Point(12, 264);
			this._lbDest.Name = "_lbDest";
			this._lbDest.Size = new System.Drawing.Size(77, 13);
			this._lbDest.TabIndex = 4;
			this._lbDest.Text = "Zielverzeichnis";
			// 
			// _cmbDestination
			// 
			this._cmbDestination.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._cmbDestination.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbDestination.FormattingEnabled = true;
			this._cmbDestination.Location = new System.Drawing.Point(102, 261);
			this._cmbDestination.Name = "_cmbDestination";
			this._cmbDestination.Size = new System.Drawing.Size(185, 21);
			this._cmbDestination.TabIndex = 5;
			this._cmbDestination.SelectedIndexChanged += new System.EventHandler(this._cmbDestination_SelectedIndexChanged);
			// 
			// _btImport
			// 
			this._btImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._btImport.Location = new System.Drawing.Point(159, 353);
			this._btImport.Name = "_btImport";
			this._btImport.Size = new System.Drawing.Size(75, 23);
			this._btImport.TabIndex = 9;
			this._btImport.Text = "Importieren";
			this._btImport.UseVisualStyleBackColor = true;
			this._btImport.Click += new System.EventHandler(this._btImport_Click);
			// 
			// _btAbort
			// 
			this._btAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._btAbort.Location = new System.Drawing.Point(240, 353);
			this._btAbort.Name = "_btAbort";
			this._btAbort.Size = new System.Drawing.Size(75, 23);
			this._btAbort.TabIndex = 10;
			this._btAbort.Text = "Abbrechen";
			this._btAbort.UseVisualStyleBackColor = true;
			this._btAbort.Click += new System.EventHandler(this._btAbort_Click);
			// 
			// _lbProfile
			// 
			this._lbProfile.AutoSize = true;
			this._lbProfile.Location = new System.Drawing.Point(12, 9);
			this._lbProfile.Name = "_lbProfile";
			this._lbProfile.Size = new System.Drawing.Size(69, 13);
			this._lbProfile.TabIndex = 12;
			this._lbProfile.Text = "Profilauswahl";
			// 
			// _cmbProfil
			// 
			this._cmbProfil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbProfil.FormattingEnabled = true;
			this._cmbProfil.Location = new System.Drawing.Point(102, 6);
			this._cmbProfil.Name = "_cmbProfil";
			this._cmbProfil.Size = new System.Drawing.Size(185, 21);
			this._cmbProfil.TabIndex = 13;
			this._cmbProfil.SelectedIndexChanged += new System.EventHandler(this._cmbProfil_SelectedIndexChanged);
			// 
			// _c1FlexSource
			// 
			this._c1FlexSource.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this._c1FlexSource.AllowEditing = false;
			this._c1FlexSource.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this._c1FlexSource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._c1FlexSource.ColumnInfo = resources.GetString("_c1FlexSource.ColumnInfo");
			this._c1FlexSource.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this._c1FlexSource.Location = new System.Drawing.Point(15, 59);
			this._c1FlexSource.Name = "_c1FlexSource";
			this._c1FlexSource.Rows.Count = 2;
			this._c1FlexSource.Rows.DefaultSize = 17;
			this._c1FlexSource.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
			this._c1FlexSource.Size = new System.Drawing.Size(448, 196);
			this._c1FlexSource.TabIndex = 14;
			this._c1FlexSource.MouseClick += new System.Windows.Forms.MouseEventHandler(this._c1FlexSource_MouseClick);
			this._c1FlexSource.MouseMove += new System.Windows.Forms.MouseEventHandler(this._c1FlexSource_MouseMove);
			// 
			// _fileBrowser
			// 
			this._fileBrowser.FileName = "openFileDialog1";
			// 
			// _toolTip
			// 
			this._toolTip.Popup += new System.Windows.Forms.PopupEventHandler(this._toolTip_Popup);
			// 
			// DocumentImportDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(475, 388);
			this.Controls.Add(this._c1FlexSource);
			this.Controls.Add(this._cmbProfil);
			this.Controls.Add(this._lbProfile);
			this.Controls.Add(this._btAbort);
			this.Controls.Add(this._btImport);
			this.Controls.Add(this._cmbDestination);
			this.Controls.Add(this._lbDest);
			this.Controls.Add(this._lbSource);
			this.Controls.Add(this._txFolder);
			this.Controls.Add(this._btFolder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DocumentImportDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import von Dokumenten";
			((System.ComponentModel.ISupportInitialize)(this._c1FlexSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion
	}

}
