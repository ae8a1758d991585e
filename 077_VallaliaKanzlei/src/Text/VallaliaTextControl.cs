using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Diagnostics;

using Vallalia.Common;

//ZU KORRESPONDENZ:
using Keyoti.RapidSpell.TX;
using TXTextControl;

using System.Drawing.Printing;

#pragma warning disable CS1591

namespace Vallalia.Kanzlei.Text
{
	/// <summary>
	/// Spezialisierter Rtf Editor.
	/// </summary>
	[Description("Steuerelement zum bearbeiten, zeigen von Rtf Text/Word.")]
	[DesignerCategory("Code")]
	[ToolboxBitmap(typeof(VallaliaTextControl), "VallaliaTextControl.png")]
	[LicenseProvider(typeof(LicenseProvider))]
	public class VallaliaTextControl : TextControl
	{
		#region Konstruktor und IDisposable

		/// <summary>
		/// Initialisiert eine neue Instanz der VallaliaTextControl Klasse.
		/// </summary>
		public VallaliaTextControl()
			: base()
		{
			// DPI
			using (var gr = this.CreateGraphics())
			{
				// Twips per screen pixel, because there are 1440 twips per inch. At 96 DPI this
				// gives 15 and at 120 DPI it gives 12. The cast truncates, so at 144 DPI it gives
				// exactly 10, but at 150 DPI 9.6 becomes 9.
				this.dpiX = (int)(1440F / gr.DpiX);
				this.dpiY = (int)(1440F / gr.DpiY);
			}
			// Events
			base.HeaderFooterActivated += this.VallaliaTextControl_HeaderFooterActivated;
			base.HeaderFooterDeactivated += this.VallaliaTextControl_HeaderFooterDeactivated;
			base.TextFrameActivated += this.VallaliaTextControl_TextFrameActivated;
			base.TextFrameDeactivated += this.VallaliaTextControl_TextFrameDeactivated;
			this.KeyDown += this.VallaliaTextControl_KeyDown;
			this.KeyPress += this.VallaliaTextControl_KeyPress;
			this.handled = false;
			this.textFieldsDeleteable = true;
			this.documentTargetAreaEditable = true;
			base.HeaderFooterActivationStyle = HeaderFooterActivationStyle.OnDialogLauncherClick | HeaderFooterActivationStyle.OnFirstPageHeaderClick | HeaderFooterActivationStyle.OnFirstPageFooterClick;
			base.PageSize = new Size(827, 1169);
			this.DragOver += this.vallaliaTextControl_DragOver;
			this.DragDrop += this.vallaliaTextControl_DragDrop;
		}

		private void DisposeSpellChecker()
		{
			if (this.spellChecker != null)
			{
				this.spellChecker.Dispose();
				this.spellChecker = null;
			}
			if (this.spellCheckDialog != null)
			{
				this.spellCheckDialog.Dispose();
				this.spellCheckDialog = null;
			}
			if (this.spellCoupler != null)
			{
				this.spellCoupler.Dispose();
				this.spellCoupler = null;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeSpellChecker();
			}
			base.Dispose(disposing);
		}
		#endregion

		[DefaultValue(false)]
		[Category("Data")]
		[Description("Ob Einfügen vollständig zugelassen ist (RTF, Bilder, etc.)")]
		public bool FullPasteEnabled { get => this.fullPasteEnabled; set => this.fullPasteEnabled = value; }

		[DefaultValue(false)]
		[Category("Data")]
		[Description("Aktiviert die Rechtsschreibprüfung")]
		public bool SpellCheckerEnabled
		{
			get => this.spellCheckerEnabled;
			set
			{
				// Setting the current value again does nothing. Disabling disposes the checker,
				// the dialog and the coupler. Enabling again builds a new checker.
				if (this.spellCheckerEnabled != value)
				{
					this.spellCheckerEnabled = value;
					if (value && !this.DesignMode)
					{
						if (this.spellChecker == null)
						{
							this.spellChecker = new RapidSpellAsYouType();

							// Erstelle einen KLC mit unserem Teststring:
							LicenseManager.CurrentContext = new KLC(LicenseManager.CurrentContext.GetSavedLicenseKey(typeof(RapidSpellAsYouType), this.GetType().Assembly));
							// Auf dem KLC wird Type = typeof(SpellControl) per GetLicense(type) aufgerufen und liefert den Teststring in key zurück.
							this.spellChecker.TextControl = this;
							LicenseManager.CurrentContext = null;

							this.spellChecker.IgnoreReadOnlyFields = true;
							this.spellChecker.IgnoreURLsAndEmailAddresses = true;
							this.spellChecker.IgnoreWordsWithDigits = true;
							this.spellChecker.IgnoreXML = true;

							this.spellChecker.IgnoreAllFields = true;
							this.spellChecker.LookIntoHyphenatedText = true;

							this.spellChecker.AddMenuText = "Hinzufügen";
							this.spellChecker.RemoveDuplicateWordText = "Entferne doppelte Wörter";
							this.spellChecker.IgnoreAllMenuText = "Alle ignorieren";

							this.spellChecker.LanguageParser = Keyoti.RapidSpell.LanguageType.GermanNeuReform;
							this.spellChecker.V2Parser = true;

							this.spellChecker.ShowSuggestionsContextMenu = false;

							this.spellChecker.UserDictionaryFile = SpellUserDictionary();
						}
						this.spellChecker.AutoCorrectEnabled = true;
						this.spellChecker.CheckAsYouType = true;
					}
					else
					{
						this.DisposeSpellChecker();
					}
				}
			}
		}
		/// <summary>
		/// Returns null while checking is disabled, even if a checker object still exists.
		/// </summary>
		internal RapidSpellAsYouType SpellChecker { get => this.SpellCheckerEnabled ? this.spellChecker : null; }

		private static string SpellUserDictionary()
		{
			const string file = "hmdkorruserspell.txt";
			var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			// Returns null when there is no usable application data folder or when creating the
			// folder or file fails. An empty file is created on first use.
			if (string.IsNullOrEmpty(path) || !Directory.Exists(path)) { return null; }
			path = Path.Combine(path, "vallalia");

			try
			{
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				path = Path.Combine(path, file);
				if (!File.Exists(path))
				{
					using (var fs = File.Create(path))
					{
						fs.Close();
					}
				}
				return path;
			}
			catch (IOException ioEx)
			{
				Trace.TraceError("SpellUserDictionary: " + ioEx.Message);
				return null;
			}
			catch (UnauthorizedAccessException uaEx)
			{
				Trace.TraceError("SpellUserDictionary: " + uaEx.Message);
				return null;
			}
		}

		/// <summary>
		/// Nimmt die Rechtschreibprüfung im Text vor.
		/// </summary>
		public void SpellCheckDialog()
		{
			// The dialog is coupled to the as-you-type checker, so it only runs while checking is
			// enabled.
			if (!this.SpellCheckerEnabled) { return; }

			if (this.spellCheckDialog == null)
			{
				this.spellCheckDialog = new RapidSpellDialog();
				this.spellCoupler = new RapidSpellAYTDialogCoupler();
				this.spellCoupler.RapidSpellAsYouType = this.spellChecker;
				this.spellCoupler.RapidSpellDialog = this.spellCheckDialog;
				this.spellCheckDialog.TextControl = this;

				this.spellCheckDialog.Icon = Vallalia.Kanzlei.Properties.Resources.SpellCheck;
				this.spellCheckDialog.MinimizeBox = false;

				this.spellCheckDialog.AllOperationScope = Keyoti.RapidSpell.OperationScope.SpellCheck;
				this.spellCheckDialog.AllowAnyCase = false;
				this.spellCheckDialog.AllowMixedCase = false;
				this.spellCheckDialog.AlwaysShowDialog = true;
				this.spellCheckDialog.BackColor = Color.Empty;
				this.spellCheckDialog.CheckCompoundWords = false;
				this.spellCheckDialog.CheckDisabledTextBoxes = false;
				this.spellCheckDialog.CheckFromStartOfTextOnMultiples = true;
				this.spellCheckDialog.CheckReadOnlyTextBoxes = false;
				this.spellCheckDialog.UserDictionaryFile = SpellUserDictionary();
				this.spellCheckDialog.FindCapitalizedSuggestions = false;
				this.spellCheckDialog.GUILanguage = Keyoti.RapidSpell.LanguageType.GermanNeuReform;
				this.spellCheckDialog.Texts.UndoButtonText = "Rückgängig";
				this.spellCheckDialog.IgnoreAllFields = false;
				this.spellCheckDialog.IgnoreCapitalizedWords = false;
				this.spellCheckDialog.IgnoreReadOnlyFields = true;
				this.spellCheckDialog.IgnoreURLsAndEmailAddresses = true;
				this.spellCheckDialog.IgnoreWordsWithDigits = true;
				this.spellCheckDialog.IgnoreXML = false;
				this.spellCheckDialog.IncludeUserDictionaryInSuggestions = true;
				this.spellCheckDialog.LanguageParser = Keyoti.RapidSpell.LanguageType.GermanNeuReform;
				this.spellCheckDialog.LookIntoHyphenatedText = true;
				this.spellCheckDialog.QueryTextBoxMultiline = true;
				this.spellCheckDialog.SeparateHyphenWords = false;
				this.spellCheckDialog.ShowContextSentence = true;
				this.spellCheckDialog.ShowFinishedBoxAtEnd = true;
				this.spellCheckDialog.ShowInTaskbar = false;
				this.spellCheckDialog.ShowOptionForCheckAsYouType = false;
				this.spellCheckDialog.ShowOptionsButton = false;
				this.spellCheckDialog.ShowUndoButton = true;
				this.spellCheckDialog.StartPosition = FormStartPosition.CenterParent;

				this.spellCheckDialog.SuggestionsMethod = Keyoti.RapidSpell.SuggestionsMethodType.Hybrid;
				this.spellCheckDialog.SuggestSplitWords = true;
				this.spellCheckDialog.V2Parser = true;
				this.spellCheckDialog.WarnDuplicates = true;

				// Erstelle einen KLC mit unserem Teststring:
				LicenseManager.CurrentContext = new KLC(LicenseManager.CurrentContext.GetSavedLicenseKey(typeof(RapidSpellDialog), this.GetType().Assembly));
				// Auf dem KLC wird Type = typeof(SpellControl) per GetLicense(type) aufgerufen und liefert den Teststring in key zurück.
				this.spellCheckDialog.Check();
				LicenseManager.CurrentContext = null;
			}
			else
			{
				// Later calls reuse the dialog that was configured on the first call.
				this.spellCheckDialog.Check();
			}
		}

		private void VallaliaTextControl_TextFrameActivated(object sender, TextFrameEventArgs e)
		{
			this.activeTextFrame = e.TextFrame;
		}
		private void VallaliaTextControl_TextFrameDeactivated(object sender, TextFrameEventArgs e)
		{
			this.activeTextFrame = null;
		}
		private void VallaliaTextControl_HeaderFooterDeactivated(object sender, HeaderFooterEventArgs e)
		{
			this.activeHeaderFooter = null;
		}
		private void VallaliaTextControl_HeaderFooterActivated(object sender, HeaderFooterEventArgs e)
		{
			this.activeHeaderFooter = e.HeaderFooter;
		}
		#region X - Auslesen und ezten von sichtbaren Kommunikationsleisten
		public bool RulerBarsVisible
		{
			get => (this.RulerBar != null && this.RulerBar.Visible) || (this.VerticalRulerBar != null && this.VerticalRulerBar.Visible);
			set
			{
				if (this.RulerBar != null) { this.RulerBar.Visible = value; }
				if (this.VerticalRulerBar != null) { this.VerticalRulerBar.Visible = value; }
			}
		}
		#endregion

		#region X - Methoden
		public TextFrame ActiveTextFrame => this.activeTextFrame;

		public TextField ActiveTextField => this.activeTextField == null ? null : this.activeTextField.TextField;

		public Point ExtendedScrollLocation
		{
			set => base.ScrollLocation = new Point(value.X, value.Y - (base.Sections.GetItem().Format.PageMargins.Top * this.dpiX));
		}

		public HeaderFooter ActiveHeaderFooter => this.activeHeaderFooter;

		public Size SectionSize
		{
			get
			{
				var s = base.Sections.GetItem();
				var size = s.Format.PageSize;
				size.Height = (size.Height - s.Format.PageMargins.Top - s.Format.PageMargins.Bottom) * this.dpiX;
				size.Width = (size.Width - s.Format.PageMargins.Left - s.Format.PageMargins.Right) * this.dpiX;
				return size;
			}
		}
		public Point ClientPointToDocument(Point value)
		{
			// The zoom is not applied here.
			value.X = (value.X * this.dpiX) + base.ScrollLocation.X;
			value.Y = (value.Y * this.dpiY) + base.ScrollLocation.Y;
			return value;
		}
		public Point DocumentPointToClient(Point value)
		{
			// This reverses ClientPointToDocument and also applies the zoom. At zoom 200 a
			// document offset of 1500 with a factor of 15 gives 200 pixels.
			value.X = (int)((value.X - base.ScrollLocation.X) / this.dpiX * ((float)base.ZoomFactor / 100.0F));
			value.Y = (int)((value.Y - base.ScrollLocation.Y) / this.dpiY * ((float)base.ZoomFactor / 100.0F));
			return value;
		}
		[Obsolete("Noch nicht verwenden, nicht fertig!")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string SelectedHTML
		{
			get
			{
				var selection = base.Selection;
				if (selection == null || selection.Length == 0) { return null; }
				string dat;
				selection.Save(out dat, StringStreamType.RichTextFormat);
				return dat;
			}
		}
		public void InsertImage()
		{
			if (this.BlockedArea)
			{
				_ = MessageBox.Show(this, "Sie befinden sich gerade in einem gesperrten Bausteinbereich, Grafik kann nicht eingefügt werden.", "Gesperrter Bereich", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			var image = new TXTextControl.Image
			{
				SaveMode = ImageSaveMode.External
			};
			base.Images.Add(image,
				TXTextControl.HorizontalAlignment.Center, -1, ImageInsertionMode.InsertAfter);
		}
		public void InsertFile()
		{
			if (this.BlockedArea)
			{
				_ = MessageBox.Show(this, "Sie befinden sich gerade in einem gesperrten Bausteinbereich, Datei kann nicht eingefügt werden.", "Gesperrter Bereich", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			var filename = string.Empty;
			using (var ofd = new OpenFileDialog())
			{
				ofd.Filter = "Rich Text Format (*.rtf)|*.rtf|Microsoft Word (*.docx)|*.docx|Microsoft Word 97-2003 (*.doc)|*.doc|Adobe PDF (*.pdf)|*.pdf|Text (*.txt)|*.txt";
				if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return; }
				filename = ofd.FileName;
			}
			string temp = string.Empty;
			using (var control = new TextControl())
			{
				var gr = control.CreateGraphics();
				control.AllowUndo = false;
				control.Text = string.Empty;
				switch (Path.GetExtension(filename).ToLower())
				{
					case ".rtf":
					case ".doc":
						string line = string.Empty;
						using (var sr = new StreamReader(filename))
						{
							line = sr.ReadLine();
						}
						// .rtf and .doc files are checked by their first line. Content that starts
						// with "{\rtf" is loaded as RTF, anything else as Word.
						if (line != null && line.StartsWith("{\\rtf", StringComparison.Ordinal))
						{
							control.Append(filename, StreamType.RichTextFormat, new LoadSettings(), AppendSettings.None);
						}
						else
						{
							control.Append(filename, StreamType.MSWord, new LoadSettings(), AppendSettings.None);
						}
						break;

					case ".docx":
						control.Append(filename, StreamType.WordprocessingML, new LoadSettings(), AppendSettings.None);
						break;

					case ".pdf":
						control.Append(filename, StreamType.AdobePDF, new LoadSettings(), AppendSettings.None);
						break;

					case ".txt":
						control.Append(filename, StreamType.PlainText, new LoadSettings(), AppendSettings.None);
						break;

					default:
						_ = MessageBox.Show("Dateityp wird nicht unterstützt.", "Dateityp wird nicht unterstützt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
				}
				// The file is loaded into a separate control and converted to an RTF string. Only
				// that string is inserted at the selection, and an empty result inserts nothing.
				control.Save(out temp, StringStreamType.RichTextFormat);
			}
			if (!string.IsNullOrEmpty(temp))
			{
				base.Selection.Load(temp, StringStreamType.RichTextFormat);
			}
		}

		public void InsertTextFrame(int x, int y)
		{
			base.TextFrames.Add(new TextFrame(new Size(x, y)), TXTextControl.HorizontalAlignment.Center, -1, TextFrameInsertionMode.InsertAfter);
		}
		public void SaveAsPdf(string pdfFileName)
		{
			if (string.IsNullOrEmpty(pdfFileName)) { throw new ArgumentException("Kein Dateiname angegeben.", "pdfFileName"); }

			var saveSettings = new SaveSettings
			{
				DocumentAccessPermissions =
					DocumentAccessPermissions.AllowPrintDocument |
					DocumentAccessPermissions.AllowContentExtraction |
					DocumentAccessPermissions.AllowAnnotationsFormFieldFill,
				MasterPassword = Guid.NewGuid().ToString()
			};
			base.Save(pdfFileName, StreamType.AdobePDF, saveSettings);
		}
		public void SaveAsHtml(string htmlFileName, string imageSavePath)
		{
			if (string.IsNullOrEmpty(htmlFileName)) { throw new ArgumentException("Kein Dateiname angegeben.", "htmlFileName"); }

			var saveSettings = new SaveSettings
			{
				CssSaveMode = CssSaveMode.Embedded,
				// specify a path for the images that will be saved along with the HTML file
				ImageSavePath = imageSavePath
			};
			base.Save(htmlFileName, StreamType.HTMLFormat, saveSettings);
		}
		public void PrintEx(string docName)
		{
			using (var document = new PrintDocument())
			{
				document.DocumentName = docName;
				document.DefaultPageSettings.Color = true;
				using (var printDialog = new PrintDialog())
				{
					printDialog.Document = document;
					printDialog.AllowSomePages = true;
					printDialog.PrinterSettings.MinimumPage = 1;
					printDialog.PrinterSettings.MaximumPage = base.Pages;
					printDialog.PrinterSettings.FromPage = 1;
					printDialog.PrinterSettings.ToPage = base.Pages;
					//X64 compatibel:
					printDialog.UseEXDialog = System.IntPtr.Size == 8;

					if (printDialog.ShowDialog() == DialogResult.OK)
					{
						base.Print(document);
					}
				}
			}
		}
		#endregion

		#region X - Bausteine

		private bool checkFocus = true;
		private bool checkChanged = true;

		/// <summary>
		/// Gibt ob der aktuelle Kursorbereich oder der selektierte Bereich vor ungewolltem Entfernen von Bausteinen gesperrt ist.
		/// </summary>
		[Browsable(false)]
		public bool BlockedArea
		{
			get
			{
				// Any mode other than Edit counts as blocked.
				if (base.EditMode != EditMode.Edit) { return true; }
				// An area only blocks input while areas are not editable and at least one lies at
				// the selection.
				return !this.DocumentTargetAreaEditable && this.GetSelectedTargetAreas().Count > 0;
			}
		}
		private List<ParseBaustein.TargetArea> GetSelectedTargetAreas()
		{
			try
			{
				_ = base.Selection;
			}
			catch { }
			// The start is shifted one past the caret before ParseBaustein looks for areas. With
			// no selection, start is greater than end by one.
			var start = base.Selection.Start + 1;
			var end = base.Selection.Start + base.Selection.Length;
			return ParseBaustein.GetTargetAreas(this, start, end);
		}
		private List<ParseBaustein.TargetItem> GetSelectedTargetItems()
		{
			var selStart = base.Selection.Start;
			var selEnd = selStart + base.Selection.Length;
			var items = new List<ParseBaustein.TargetItem>();
			foreach (DocumentTarget target in base.DocumentTargets)
			{
				var start = target.Start;
				// A target belongs to the selection when its start lies in the range, both ends
				// included. An empty selection still matches a target that starts at the caret.
				if (selStart <= start && selEnd >= start)
				{
					var item = ParseBaustein.CreateTargetItem(target);
					if (item != null)
					{
						items.Add(item);
					}
				}
			}
			return items;
		}
		private void VallaliaTextControl_KeyDown(object sender, KeyEventArgs e)
		{
			this.handled = false;
			// Outside edit mode no key is filtered at all.
			if (base.EditMode != EditMode.Edit) { return; }
			// Arrow keys always pass, so the caret can leave a blocked area.
			if (e.KeyCode == System.Windows.Forms.Keys.Down || e.KeyCode == System.Windows.Forms.Keys.Up ||
				e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Right)
			{
				return;
			}
			if (this.BlockedArea)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				return;
			}
			this.handled = false;
			if (e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Back)
			{
				int selStart = base.Selection.Start;
				var selEnd = base.Selection.Start + base.Selection.Length;

				var fieldsInSelection = new List<TextField>();
				if (selStart != selEnd)
				{   // Es ist etwas im Text markiert, wir suchen in diesem Fall ob in der Markierung TextFields sind und ob sie geloescht werden duerfen.
					foreach (TextField item in base.TextFields)
					{
						var fieldStart = item.Start;
						var fieldEnd = item.Start + item.Length - 1;

						if (selStart == fieldEnd)
						{
							var field = base.TextFields.GetItem();
							if (field != null) { fieldsInSelection.Add(field); }
							continue;
						}
						else if (selEnd == fieldStart)
						{
							var field = base.TextFields.GetItem();
							if (field != null) { fieldsInSelection.Add(field); }
							continue;
						}
						else if (selStart >= fieldStart && selEnd <= fieldEnd)
						{
							fieldsInSelection.Add(item);
						}
						else if (fieldStart > selStart && fieldStart < selEnd)
						{
							fieldsInSelection.Add(item);
						}
						else if (fieldEnd > selStart && fieldEnd < selEnd)
						{
							fieldsInSelection.Add(item);
						}
					}
				}
				else
				{   // Es ist nichts markiert, wir suchen ob vor dem Cursor (Delete) oder hinter den Cursor (Back) ein Textbaustein ist.
					// Das wird schon ein Problem da nach erkennen =\
					// Wir pruefen erst mal ob der Cursor in einem TextBaustein steht. Wenn ja, loeschen wir ihn.
					var field = base.TextFields.GetItem();
					if (field != null)
					{
						fieldsInSelection.Add(field);
					}
					else if (this.ActiveHeaderFooter != null && this.ActiveTextField != null)
					{
						fieldsInSelection.Add(this.ActiveTextField);
					}
					else
					{   // Cursor steht nicht in einem TextBaustein. Wir pruefen beim drücken von [DEL] das Zeichen vor dem Cursor. beim drücken von [<-] das Zeichen hinter dem Cursor
						// Wir ueberspringen den cursor immer hinter ein Textbaustein.
						selStart++; selEnd++;
						foreach (TextField item in base.TextFields)
						{
							var fieldStart = item.Start;
							var fieldEnd = item.Start + item.Length;
							if (fieldStart == selStart && e.KeyCode == System.Windows.Forms.Keys.Delete)
							{
								fieldsInSelection.Add(item);
							}
							else if (fieldEnd == selEnd && e.KeyCode == System.Windows.Forms.Keys.Back)
							{
								fieldsInSelection.Add(item);
							}
						}
					}
				}

				if (fieldsInSelection.Count > 0)
				{
					var args = new BeforeDeleteBausteinEventArgs(!this.TextFieldsDeleteable, fieldsInSelection, new ParseBaustein.TargetArea[0]);

					OnBeforeDeleteBaustein(args);
					if (args.Cancel)
					{
						e.Handled = true;
					}
					else
					{
						// With a collapsed caret, removing the field replaces the default key
						// action.
						if (base.Selection.Length == 0)
						{
							e.Handled = true;
						}
						else if (fieldsInSelection.Count == 1 && fieldsInSelection[0].Start <= base.Selection.Start && fieldsInSelection[0].Start + fieldsInSelection[0].Length >= base.Selection.Start + base.Selection.Length)
						{
							e.Handled = true;
						}
						foreach (var field in fieldsInSelection)
						{
							base.TextFields.Remove(field);
						}
					}
				}

				// Back also produces a KeyPress character. This flag tells the KeyPress handler to
				// swallow it, so nothing more is deleted after the field.
				if (e.Handled && e.KeyCode == System.Windows.Forms.Keys.Back)
				{
					this.handled = true;
				}

				this.ResetActiveTextField();
			}
		}
		private void VallaliaTextControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Outside edit mode every character passes through unfiltered.
			if (base.EditMode != EditMode.Edit) { return; }

			if (this.handled)
			{
				e.Handled = true;
			}
			else if (!this.TextFieldsDeleteable && base.TextFields.GetItem() != null)
			{   // Geschützte Felder sollen nicht gelöscht und nicht geändert werden. 
				// Text eingeben ist ok, wenn Cursor ausserhalb des Felder ist, was aber nicht geprüft wird. Sollte aber im Bausteineditor aber keine Rolle spielen.
				e.Handled = true;
			}
			else if (this.TextFieldsDeleteable && e.KeyChar != (int)Keys.Back && base.TextFields.GetItem() != null)
			{   // Text darf eingegeben aber nicht per Back namlos gelöscht werden, deshalb: alle Tasten außer Back ausfiltern
				// Text löchen Funktion wird im Keydown-Event ausgewerted.
				e.Handled = true;
			}
			else if (this.DocumentTargetAreaCheckChanged && this.BlockedArea)
			{
				//unwanted delete, else pus key
				e.Handled = true;
			}

			// The flag is valid for one KeyPress only.
			this.handled = false;
		}
		protected override void OnInputPositionChanged(EventArgs e)
		{
			base.OnInputPositionChanged(e);
			if (this.DocumentTargetAreaCheckChanged)
			{
				if (this.BlockedArea)
				{
					this.EnableBars(false, false);
				}
				else
				{
					this.EnableBars(true, false);
				}
			}
		}
		private void EnableBars(bool enable, bool focusWndProc)
		{
			if (enable)
			{
				if (this.methActivateToolbar == null)
				{   // void ActivateToolbar(Control toolbar), Diese Methode verursacht ein Aufhaengen bei Designerausfuererung. 
					// Wenn Bar Button disabled wurde, blockiert die zweite Ausfuehrung, deshalb merken.
					this.methActivateToolbar = base.GetType().BaseType.BaseType.GetMethod("ActivateToolbar",
						BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod,
						null, new Type[] { typeof(Control) }, null);
				}
			}
			else
			{   // Suche private -> public  Funktion zum Activieren der Symboleisten, 17.01.2013: Habe mittlerweile 2 davon gefunden. 1. void ActivateToolbar(Control toolbar) 
				if (this.methDeactivateToolbar == null)
				{   // 2. void DeactivateToolbar(Control toolbar)
					this.methDeactivateToolbar = base.GetType().BaseType.BaseType.GetMethod("DeactivateToolbar",
						BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(Control) }, null);
				}
			}

			// A bar is only toggled when its Enabled state changes, unless the call comes from
			// WM_SETFOCUS.
			if (base.ButtonBar != null && (focusWndProc || base.ButtonBar.Enabled != enable))
			{
				base.ButtonBar.Enabled = enable;
				if (enable)
				{
					_ = this.methActivateToolbar.Invoke(this, new object[] { base.ButtonBar });
				}
				else
				{
					_ = this.methDeactivateToolbar.Invoke(this, new object[] { base.ButtonBar });
				}
			}

			if (base.RulerBar != null && (focusWndProc || base.RulerBar.Enabled != enable))
			{
				base.RulerBar.Enabled = enable;
				if (enable)
				{
					_ = this.methActivateToolbar.Invoke(this, new object[] { base.RulerBar });
				}
				else
				{
					_ = this.methDeactivateToolbar.Invoke(this, new object[] { base.RulerBar });
				}
			}

			if (base.VerticalRulerBar != null && (focusWndProc || base.VerticalRulerBar.Enabled != enable))
			{
				base.VerticalRulerBar.Enabled = enable;
				if (enable)
				{
					_ = this.methActivateToolbar.Invoke(this, new object[] { base.VerticalRulerBar });
				}
				else
				{
					_ = this.methDeactivateToolbar.Invoke(this, new object[] { base.VerticalRulerBar });
				}
			}
		}

		public IEnumerable<TextField> ExtendedTextFields
		{
			get
			{
				var activeHf = this.ActiveHeaderFooter;
				// This is an iterator, so headers and footers are activated in turn only while the
				// caller enumerates. The active header or footer is restored only after the last
				// field has been yielded. Enumerate it fully.
				if (activeHf != null) { activeHf.Deactivate(); }

				foreach (Section s in base.Sections)
				{
					foreach (HeaderFooter hf in s.HeadersAndFooters)
					{
						hf.Activate();
						foreach (TextField item in hf.TextFields)
						{
							yield return item;
						}
						foreach (TextFrame frame in hf.TextFrames)
						{
							foreach (TextField item in frame.TextFields)
							{
								yield return item;
							}
						}
						hf.Deactivate();
					}
				}
				foreach (TextFrame frame in base.TextFrames)
				{
					foreach (TextField item in frame.TextFields)
					{
						yield return item;
					}
				}
				foreach (TextField item in base.TextFields)
				{
					yield return item;
				}

				if (activeHf != null) { activeHf.Activate(); }
			}
		}
		public TextFieldCollection TextFieldsCollection
		{
			get
			{
				// An active header or footer takes precedence over an active text frame, which
				// takes precedence over the main text.
				if (this.ActiveHeaderFooter != null) { return this.ActiveHeaderFooter.TextFields; }
				if (this.ActiveTextFrame != null) { return this.ActiveTextFrame.TextFields; }
				return base.TextFields;
			}
		}
		public bool TextFieldsDeleteable { get => this.textFieldsDeleteable; set => this.textFieldsDeleteable = value; }

		[DefaultValue(true)]
		public bool DocumentTargetAreaEditable
		{
			get => this.documentTargetAreaEditable;
			set
			{
				if (this.documentTargetAreaEditable != value)
				{
					this.documentTargetAreaEditable = value;
					// The bar state and the highlight colours only follow this property while
					// DocumentTargetAreaCheckChanged is set.
					if (this.DocumentTargetAreaCheckChanged)
					{
						this.EnableBars(!this.BlockedArea, false);
						this.Invalidate();
					}
				}
			}
		}
		[DefaultValue(false)]
		public bool DocumentTargetAreaCheckChanged { get => this.documentTargetAreaCheckChanged; set => this.documentTargetAreaCheckChanged = value; }
		#endregion

		#region X - Event überschrieben

		protected override void OnTextFieldEntered(TextFieldEventArgs e)
		{
			this.activeTextField = e;
			base.OnTextFieldEntered(e);
		}
		protected override void OnTextFieldLeft(TextFieldEventArgs e)
		{
			this.ResetActiveTextField();
			base.OnTextFieldLeft(e);
		}
		protected override void OnTextFieldDeleted(TextFieldEventArgs e)
		{
			this.ResetActiveTextField();
			base.OnTextFieldDeleted(e);
		}
		internal void ResetActiveTextField()
		{
			this.activeTextField = null;
		}
		#endregion

		#region X - Event dragDrop

		private void vallaliaTextControl_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;
			if (e.Data.GetDataPresent(typeof(DragDropItem)))
			{
				var item = e.Data.GetData(typeof(DragDropItem)) as DragDropItem;
				base.InputPosition = new InputPosition(this.ClientPointToDocument(this.PointToClient(new Point(e.X, e.Y))));
				// Dropping is refused inside a blocked area when area checking is on. The caret
				// follows the mouse either way.
				if (!this.DocumentTargetAreaCheckChanged || !this.BlockedArea)
				{
					e.Effect = DragDropEffects.Move;
				}
				_ = this.Focus();
			}
		}
		private void vallaliaTextControl_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DragDropItem)))
			{
				var item = e.Data.GetData(typeof(DragDropItem)) as DragDropItem;

				base.InputPosition = new InputPosition(this.ClientPointToDocument(this.PointToClient(new Point(e.X, e.Y))));
				_ = this.Focus();
				this.InsertKuerzel(item.Item.KuerzelNr);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void InsertKuerzel(int kuerzelNr)
		{
			// Kuerzel number 5 becomes the field text "#5#".
			_ = this.InsertTextfield(string.Format("#{0}#", kuerzelNr));
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool InsertTextfield(string text)
		{
			// Returns false and inserts nothing when the text is null or empty.
			if (string.IsNullOrEmpty(text)) { return false; }
			var field = new TextField
			{
				Deleteable = true,
				DoubledInputPosition = true,
				Editable = true,
				ShowActivated = true,
				Text = text
			};
			base.TextFields.Add(field);
			return true;
		}
		#endregion X - Event dragDrop

		public void Parse(ParseBaustein parseBaustein)
		{
			parseBaustein.ParseTxTextControl(this);
		}
		[Description("Das Ereignis wird ausgelöst bevor ein oder mehrere Bausteine entfernt werden sollen.")]
		public event EventHandler<BeforeDeleteBausteinEventArgs> BeforeDeleteBaustein;
		protected virtual void OnBeforeDeleteBaustein(BeforeDeleteBausteinEventArgs e)
		{
			this.BeforeDeleteBaustein?.Invoke(this, e);
		}

		[Description("Das Ereignis wird ausgelöst bevor ein berechneten Targetbereich wieder zurück zu einem Textfeld gewandelt werden soll.")]
		public event EventHandler<BeforeRebuildTargetAreaEventArgs> BeforeRebuildTargetArea;
		protected virtual void OnBeforeRebuildTargetArea(BeforeRebuildTargetAreaEventArgs e)
		{
			this.BeforeRebuildTargetArea?.Invoke(this, e);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool RaiseBeforeRebuildTargetArea(ParseBaustein.TargetArea area)
		{
			if (area == null) { throw new ArgumentNullException("area"); }
			var args = new BeforeRebuildTargetAreaEventArgs(false, area);
			this.OnBeforeRebuildTargetArea(args);
			// Returns false if any handler cancelled the rebuild.
			return !args.Cancel;
		}
		#region X - WndProc
		protected override void WndProc(ref Message message)
		{
			try
			{
				switch (message.Msg)
				{
					case 0x0300: // WM_CUT
						// Cutting inside a blocked area is ignored.
						if (this.DocumentTargetAreaCheckChanged && this.BlockedArea) { return; }
						break;

					case 0x0302: // WM_PASTE
						if (this.DocumentTargetAreaCheckChanged && this.BlockedArea) { return; }
						else if (!this.FullPasteEnabled)
						{
							// Without full paste, only the clipboard text is inserted, replacing
							// the selection. Formatting and images are dropped.
							base.Selection.Text = Clipboard.GetText(TextDataFormat.Text);
							return;
						}
						break;

					case 0x020A: // WM_MOUSEWHEEL
						#region zoom + mouse
						var value = message.WParam.ToInt32();
						// set if the CTRL key was pressed, coordinates if the left button was pressed
						if ((value & 0xFFFF) == 0x0008) // MK_CONTROL
						{
							// convert the mouse wheel value to a percentage value
							var percentValue = (value >> 16) / 120 * 10;
							if (percentValue > 0)
							{
								// The zoom only grows while the result stays below 200. At 195
								// with +10 nothing happens, so the upper limit is never reached
								// exactly.
								if (base.ZoomFactor < 200 - percentValue) base.ZoomFactor += percentValue;
							}
							else
							{
								// The zoom only shrinks while the result stays above 10. At 15
								// with -10 nothing happens.
								if (base.ZoomFactor + percentValue > 10) base.ZoomFactor += percentValue;
							}
							// Returning without calling base swallows the message, so the view
							// does not also scroll.
							message.Result = System.IntPtr.Zero;
							// if the MouseWheel event isn't raised explicitly, the default scrolling behaviour will be used
							return;
						}
						#endregion zoom + mouse
						break;

					case 0x0007: // WM_SETFOCUS
						//Input Focus is setted on the control
						if (this.checkFocus && this.DocumentTargetAreaCheckChanged)
						{
							// Base has to get focus first. EnableBars is then called with
							// focusWndProc set, so the bars are re-activated even when their
							// Enabled state already matches.
							base.WndProc(ref message);
							this.EnableBars(!this.BlockedArea, true);
							return;
						}
						break;

					case 0x07F0:
					case 0x07F8:
						// While base handles these messages, OnChanged skips marking target areas
						// as user-edited. The flag is set back right after, so later edits are
						// tracked again.
						this.checkChanged = false;
						base.WndProc(ref message);
						this.checkChanged = true;
						return;

					case 0x049A:
					case 0x049E:
					case 0x04E2:
					case 0x04EE:
					case 0x051A:
					case 0x051B:
					case 0x051C:
					case 0x0763:
						// While base handles these messages, WM_SETFOCUS skips the toolbar check.
						// This keeps EnableBars from running again for focus changes that these
						// messages cause.
						this.checkFocus = false;
						base.WndProc(ref message);
						this.checkFocus = true;
						return;

					case 0x000F: // WM_PAINT
					case 0x0114: // WM_HSCROLL
					case 0x0115: // WM_VSCROLL
						if (this.DocumentTargetAreaCheckChanged)
						{
							// Base paints the text first, and the target-area bars are drawn on
							// top of it. The early return stops base from handling the same
							// message a second time.
							this.Invalidate();
							base.WndProc(ref message);
							//<- alles ist gezeichnet

							var areas = ParseBaustein.GetTargetAreas(this);
							if (areas.Count == 0) { return; }
							//<- es sind TargetAreas vorhanden
							using (var gr = this.CreateGraphics())
							using (var p = new Pen(this.DocumentTargetAreaEditable ? Color.Green : Color.Red, 1F))
							using (var p2 = new Pen(Color.Blue, 1F))
							using (var brush = new SolidBrush(this.DocumentTargetAreaEditable ? Color.FromArgb(100, 0, 0xff, 0) : Color.FromArgb(100, 0xff, 0, 0)))
							using (var brush2 = new SolidBrush(Color.FromArgb(100, 0, 0, 0xff)))
							{
								foreach (var item in areas)
								{
									var beginLocation = this.DocumentPointToClient(item.Begin.Target.Bounds.Location);
									// Areas that start below the visible client height are not
									// drawn.
									if (beginLocation.Y <= this.Height)
									{   // Anfang liegt innerhalb
										var endLocation = this.DocumentPointToClient(new Point(0, item.End.Target.Bounds.Bottom));
										// Areas that end above the top of the client are not
										// drawn. Together with the check above, only areas that
										// overlap the view get a bar.
										if (endLocation.Y >= 0)
										{   // Ende liegt innerhalb
											// Each bar is 4 pixels wide at x = 1, with its height
											// running from the area's start to its end. Blue marks
											// editable areas the user has changed. Otherwise green
											// means editable and red means locked.
											var bounds = new Rectangle(1, beginLocation.Y, 4, endLocation.Y - beginLocation.Y);
											gr.DrawRectangle(this.DocumentTargetAreaEditable && item.UserEdit ? p2 : p, bounds);
											// The fill is inset by one pixel so that the outline
											// stays visible.
											bounds = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 1, bounds.Height - 1);
											gr.FillRectangle(this.DocumentTargetAreaEditable && item.UserEdit ? brush2 : brush, bounds);
										}
									}
								}
							}
							//<- alle markierten TargetAreas sind umrandert
							return;
						}
						break;
				}
				base.WndProc(ref message);
			}
			catch (Exception ex)
			{
				var st = new StackTrace();
				Trace.TraceError("WndProc: " + message + Environment.NewLine + ex.GetType().Name + ": " + ex.Message + Environment.NewLine + "Stack: " + st.ToString());
				// The message and a stack trace are logged, then the exception is rethrown
				// unchanged.
				throw;
			}
		}
		#endregion

		protected override void OnChanged(EventArgs e)
		{
			base.OnChanged(e);
			// Target areas touched by an edit are marked as user-edited, which draws their bar in
			// blue. This is skipped while checkChanged is cleared.
			if (this.checkChanged && this.DocumentTargetAreaCheckChanged && this.DocumentTargetAreaEditable &&
				base.EditMode == EditMode.Edit)
			{
				foreach (var item in this.GetSelectedTargetAreas())
				{
					item.Begin.UserEdit = true;
				}
			}
		}

		internal void RaiseChanged()
		{
			base.OnChanged(EventArgs.Empty);
		}

		private bool fullPasteEnabled;

		private HeaderFooter activeHeaderFooter;
		private TextFrame activeTextFrame;

		private bool textFieldsDeleteable;
		private bool documentTargetAreaEditable;
		private bool documentTargetAreaCheckChanged;
		private TextFieldEventArgs activeTextField;
		private int dpiX;
		private int dpiY;
		private bool handled;

		// Spell-Checker
		private RapidSpellAsYouType spellChecker;
		private RapidSpellDialog spellCheckDialog;
		private RapidSpellAYTDialogCoupler spellCoupler;
		private bool spellCheckerEnabled;
		private MethodInfo methDeactivateToolbar;
		private MethodInfo methActivateToolbar;

		/// <summary>
		/// This context reports runtime mode and returns the same stored key for every type.
		/// </summary>
		private sealed class KLC : LicenseContext
		{
			private readonly string lic;

			internal KLC(string lic)
			{
				this.lic = lic;
			}

			public override LicenseUsageMode UsageMode
			{
				get => LicenseUsageMode.Runtime;
			}
			public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
			{
				return this.lic;
			}
		}
	}
}

#pragma warning restore CS1591
