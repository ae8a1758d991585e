/*
 * Hosts the editor window for one correspondence document, from loading through saving, exporting,
 * mailing and closing. The constructor wires the ruler and button bars and reads licences; OnShown
 * merges the editor menu into the form menu, loads either the template or the existing document,
 * and runs the text-block parse over the control. Save writes RTF into a file stream that stays
 * open from the first load or save until the form closes, and OnFormClosing asks to save, closes
 * that stream and calls the close callback. The toolbar exports PDF or RTF to a chosen path, to
 * the database linked to a process, or as a mail attachment, and the temporary attachment file is
 * tracked so it can be deleted later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Data;
using Vallalia.IO;
using Vallalia.Interop.Kanzleiorganisation;
using Vallalia.Kanzlei.Properties;
using Vallalia.Security;
using Vallalia.Stamm;
using DrariRia;
using System.Collections.Generic;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Text20;
using Path = System.IO.Path;
using Mandant = DrariRia.Mandant;

namespace Vallalia.Kanzlei.Text20
{
	/// <summary>
	/// Zusammenfassung für Korrespondenz20Form.
	/// </summary>
	public partial class Korrespondenz20Form : PositionedForm
	{
		#region Fields

		/// <summary>
		/// Path that is loaded in OnShown; when overwriteFile is true it is also the document that
		/// Save writes. It is also the source of default file, print and database names.
		/// </summary>
		private string vorlage;
		/// <summary>
		/// Target file of Save. It stays null until the first Save unless overwriteFile is set, in
		/// which case OnShown sets it to vorlage.
		/// </summary>
		private string dokument;
		/// <summary>
		/// True means the file is edited in place: it is opened through fileStream, the undo list
		/// is cleared after the parse, and the form stays open after a menu save.
		/// </summary>
		private bool overwriteFile;
		private ParseBaustein20 baustein;
		/// <summary>
		/// Taken from the file attribute in OnShown. It makes Save return false, opens the stream
		/// read-only and suppresses the save prompt on close.
		/// </summary>
		private bool dokumentReadOnly;
		/// <summary>
		/// Called once on close and then set to null, so a repeated close does not call it again.
		/// </summary>
		private EditorClosedCallback closeCallback;
		private object userState;
		private bool removeKuerzelAfterParse;
		/// <summary>
		/// Set by the parse handler when block values are loaded, and read as an unsaved change
		/// next to CanUndo, because ClearUndo after loading would otherwise hide those changes.
		/// </summary>
		private bool onLoadChanged;
		/// <summary>
		/// Held open from OpenStream until CloseStream; Save truncates and rewrites it instead of
		/// reopening the file.
		/// </summary>
		private FileStream fileStream;
		/// <summary>
		/// Set when loading fails, so that the following close skips the save prompt.
		/// </summary>
		private bool exceptionClosing;
		/// <summary>
		/// Becomes true after the first successful Save and is handed to the close callback.
		/// </summary>
		private bool minOnceSaved;
		private readonly bool vallaliaMandantLizenz;
		private readonly bool mailModulLizenz;


		/// <summary>
		/// Origin passed to every CreateDokument call; the value Ohne hides both save split
		/// buttons.
		/// </summary>
		private DokumentHerkunft mandDokDbHerkunft;
		/// <summary>
		/// Stays null until set through the property; null hides the button that saves into a
		/// process.
		/// </summary>
		private ProzAuswertungstyp vallaliaMandantAuswertungstyp;

		/// <summary>
		/// Null means InitMailprogramm has not run yet; an empty string means no address code was
		/// found.
		/// </summary>
		private string mailProgrammAdresscode;
		/// <summary>
		/// Temporary file of the last mail attachment, deleted before the next mail action and in
		/// Dispose.
		/// </summary>
		private string lastMailAttPath;
		private Mailversand mailversand;
		private HTMLMail htmlmail;
		#endregion

		#region Constructor

		/// <summary>
		/// Konstruktor.
		/// </summary>
		internal Korrespondenz20Form(ParseBaustein20 baustein, string vorlage, bool overwriteFile, EditorClosedCallback closeCallback, object userState)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung.
			//
			InitializeComponent();

			// Set after InitializeComponent so the designer's font does not override the system
			// message-box font.
			Font = SystemFonts.MessageBoxFont;

			this.Icon = Resources.VallaliaDocIco;

		    vallaliaTextControl.RulerBar = rulerBar;
		    vallaliaTextControl.ButtonBar = buttonBar;
		    vallaliaTextControl.Text = string.Empty;

			// The internal control may not be loaded, so every access to it is guarded this way.
			if (vallaliaTextControl.IsInternalControlLoaded)
			{
				vallaliaTextControl.InternalControl.FullPasteEnabled = true;
			}

			this.vorlage = vorlage;
			this.overwriteFile = overwriteFile;
			this.baustein = baustein;
			this.closeCallback = closeCallback;
			this.userState = userState;

			this.vallaliaMandantLizenz = VallaliaLizenz.LizenzOk(VallaliaLizenzKey.CockpitPro, this.baustein.VallaliaLw);
			this.mailModulLizenz = VallaliaLizenz.KanzleiLizenzOk(this.baustein.VallaliaLw, VallaliaLizenzKey.EMailModul);

			// The save/export toolbar is shown only in classic clerk authentication mode.
			this.saveToolStripEx.Visible = (AuthContext.Mode == AuthenticationMode.ClassicSachbearbeiter);

			// Applies the current field values to the split buttons before any property is set.
			CheckSaveSplitButtons();
			SetTitel();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Reported through the menu item's visibility, which OnFormClosing also checks before it
		/// asks to save.
		/// </summary>
		public bool SpeichernEnabled
		{
			get
			{
				return this.speichernMenu.Visible;
			}

			set
			{
				this.speichernMenu.Visible = this.speichernStripSeparator.Visible = value;
			}
		}

		/// <summary>
		/// Each set recomputes which save split buttons are visible.
		/// </summary>
		public DokumentHerkunft MandantDokumentDbHerkunft
		{
			get
			{
				return this.mandDokDbHerkunft;
			}

			set
			{
				this.mandDokDbHerkunft = value;
				CheckSaveSplitButtons();
			}
		}

		/// <summary>
		/// Each set recomputes which save split buttons are visible.
		/// </summary>
		public ProzAuswertungstyp VallaliaMandantAuswertungstyp
		{
			get
			{
				return this.vallaliaMandantAuswertungstyp;
			}

			set
			{
				this.vallaliaMandantAuswertungstyp = value;
				CheckSaveSplitButtons();
			}
		}

        public bool SpellCheckerEnabled
        {
            get
            {
                return this.vallaliaTextControl.SpellCheckerEnabled;
            }

            set
            {
                this.vallaliaTextControl.SpellCheckerEnabled = value;
            }
        }

		public bool DocumentTargetAreaEditable
		{
			get
			{
				return this.vallaliaTextControl.DocumentTargetAreaEditable;
			}

			set
			{
				this.vallaliaTextControl.DocumentTargetAreaEditable = value;
			}
		}

		public bool DocumentTargetAreaCheckChanged
		{
			get
			{
				return this.vallaliaTextControl.DocumentTargetAreaCheckChanged;
			}

			set
			{
				this.vallaliaTextControl.DocumentTargetAreaCheckChanged = value;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return this.vallaliaTextControl.ReadOnly;
			}

			set
			{
				this.vallaliaTextControl.ReadOnly = value;
			}
		}

		public bool RemoveKuerzelAfterParse
		{
			get
			{
				return this.removeKuerzelAfterParse;
			}

			set
			{
				this.removeKuerzelAfterParse = value;
			}
		}

		/// <summary>
		/// Reads false and ignores writes while the internal control is not loaded.
		/// </summary>
		public bool TableGridLinesVisible
		{
			get
			{
				if (!this.vallaliaTextControl.IsInternalControlLoaded)
				{
					return false;
				}

				return ((ITxServerTextControl)this.vallaliaTextControl.InternalControl).Tables.GridLines;
			}

			set
			{
				if (this.vallaliaTextControl.IsInternalControlLoaded)
				{
					((ITxServerTextControl)this.vallaliaTextControl.InternalControl).Tables.GridLines = value;
				}
			}
		}

		/// <summary>
		/// Null until the first Save unless the document is edited in place.
		/// </summary>
		public string Dokument
		{
			get
			{
				return this.dokument;
			}
		}

		public bool MinOnceSaved
		{
			get
			{
				return this.minOnceSaved;
			}
		}
		#endregion

		#region Public Methods

		#endregion

		#region Protected Methods

		/// <summary>
		/// Loads and parses the document once the form is visible. If an alternate rendering
		/// printer is configured, it becomes the system default during loading and is restored in
		/// finally, even when loading fails; any failure is reported and closes the form without a
		/// save prompt.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			bool alternatePrinterInstalled;
			string renderingPrinter;
			string previousDefaultPrinter;

			alternatePrinterInstalled = TxTerminalRenderingSettings.GetSettings(this.baustein.VallaliaLw).AlternateRenderingPrinter(out renderingPrinter, out previousDefaultPrinter);
			try
			{
				if (alternatePrinterInstalled)
				{
					TxTerminalRenderingSettings.SetDefaultPrinter(renderingPrinter);
				}

				this.txtMainMenu.Visible = false;
				// The editor's own menu is hidden and its items are merged into the form menu, so
				// only one menu bar appears.
				ToolStripManager.Merge(this.txtMainMenu.MenuStrip, this.menuStrip);
				Refresh();

				if (overwriteFile)
				{
					dokument = vorlage;
					// The read-only attribute decides the stream access, the Save menu state and
					// the editor's read-only mode.
					dokumentReadOnly = new FileInfo(dokument).IsReadOnly;
					speichernMenu.Enabled = !dokumentReadOnly;
					// The stream is opened before loading and kept open, so Save can rewrite the
					// same handle.
					OpenStream();
					vallaliaTextControl.LoadFromStreamRtf(fileStream);
					vallaliaTextControl.ReadOnly = dokumentReadOnly;
				}
				else
				{
					// Only the template is read; dokument stays null, so the first Save creates a
					// new file.
					vallaliaTextControl.LoadFromFileRtf(vorlage);
				}

				// Runs after loading, because it rebuilds and fills text fields inside the loaded
				// content.
				CheckParseBausteine();

				// For in-place documents the parse edits are cleared from the undo list; for
				// templates they stay, so the title shows (*) and closing prompts to save.
				if (overwriteFile)
				{
					vallaliaTextControl.ClearUndo();
				}
				SetTitel();
			}
			catch (Exception x)
			{
				exceptionClosing = true;
				ExceptionHandler.Show(this, x);
				base.Close();
			}
			finally
			{
				// Restore original system default printer
				if (alternatePrinterInstalled)
				{
					TxTerminalRenderingSettings.SetDefaultPrinter(previousDefaultPrinter);
				}
			}
		}

		/// <summary>
		/// Example: origin Ohne hides both buttons; any other origin with a null evaluation type
		/// shows only "Speichern unter"; with a type set, both are shown.
		/// </summary>
		private void CheckSaveSplitButtons()
		{
			this.saveAsSplitButton.Visible = (this.mandDokDbHerkunft != DokumentHerkunft.Ohne);
			this.saveMandSplitButton.Visible = (this.mandDokDbHerkunft != DokumentHerkunft.Ohne && this.vallaliaMandantAuswertungstyp != null);
		}

		/// <summary>
		/// Parses the text blocks with the spell checker off and the stop dialog forced on. The
		/// handler records any loaded block value in onLoadChanged, and finally detaches it and
		/// restores both settings even if the parse throws.
		/// </summary>
		private void CheckParseBausteine()
		{
			bool enableSpellChecker = this.vallaliaTextControl.SpellCheckerEnabled;
			this.vallaliaTextControl.SpellCheckerEnabled = false;
			bool showStopDialogTmp = this.baustein.ShowStopDialog;
			this.baustein.ShowStopDialog = true;	// neue Bausteindefinitionen sollten abgefangen werden
			EventHandler<Beratung.AfterBausteinValueLoadedEventArgs> h = delegate(object sender, Beratung.AfterBausteinValueLoadedEventArgs args) { this.onLoadChanged = true; };
			try
			{
				this.baustein.AfterBausteinValueLoaded += h;
				baustein.RebuildTextfields(vallaliaTextControl);
				baustein.ParseTxTextControl(vallaliaTextControl);
				// Exceptions collected during the parse are shown together in one dialog
				// afterwards.
				if (baustein.BausteinExceptions.Count > 0)
				{
					baustein.ShowDialogBausteinExceptions();
				}
				// Removal of the Kuerzel happens only after parsing, so the parse still sees them.
				if (RemoveKuerzelAfterParse)
				{
					baustein.RemoveKuerzel(vallaliaTextControl);
				}
			}
			finally
			{
				this.baustein.AfterBausteinValueLoaded -= h;
				this.vallaliaTextControl.SpellCheckerEnabled = enableSpellChecker;
				this.baustein.ShowStopDialog = showStopDialogTmp;
			}
		}

		/// <summary>
		/// Asks to save only if the close is not already cancelled, no load error occurred, the
		/// Save menu is visible, something changed and the file is writable. Yes saves and cancels
		/// the close when saving fails; No clears the change markers; Cancel keeps the form open.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel)
			{
				return;
			}

			if (!e.Cancel && !exceptionClosing && SpeichernEnabled)
			{
				if (onLoadChanged == true || vallaliaTextControl.CanUndo)
				{
					if (!dokumentReadOnly)
					{
						// Called before the message box is shown over the form.
						this.RestoreState(true, true, false);
						switch (MessageBox.Show(this, "Möchten Sie das Dokument speichern?", "Dokument speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
						{
							case DialogResult.Yes :
								if (!Save())
								{
									e.Cancel = true;
								}
								else
								{
									DialogResult = DialogResult.Yes;
								}
								break;
							case DialogResult.No :
								// Clearing both change markers leaves the form unchanged if it is
								// closed again.
								onLoadChanged = false;
								vallaliaTextControl.ClearUndo();
								DialogResult = DialogResult.No;

								break;
							case DialogResult.Cancel :
								e.Cancel = true;
								break;
						}
					}
				}
			}
			
			// Runs only when the close proceeds: the stream is closed first, so the file is no
			// longer held open when the callback receives its path.
			if (!e.Cancel)
			{
				CloseStream();

				if (closeCallback != null)
				{
                    this.closeCallback(this.minOnceSaved, this.vorlage, this.Dokument, this.userState);
					this.closeCallback = null;
				}

				this.Hide();
			}
		}

		/// <summary>
		/// Example: vorlage "C:\\x\\Brief.rtf", dokument null, undo available gives "Brief.rtf (*)
		/// - " plus the product name; a saved read-only document adds " (Schreibgeschützt)".
		/// </summary>
		private void SetTitel()
		{
			if (String.IsNullOrEmpty(dokument))
			{
				this.Text = Path.GetFileName(vorlage) + (vallaliaTextControl.CanUndo ? " (*)" : String.Empty) + " - " + Resources.ProductName;
			}
			else
			{
				this.Text = Path.GetFileName(dokument) + (vallaliaTextControl.CanUndo ? " (*)" : String.Empty) + (dokumentReadOnly ? " (Schreibgeschützt)" : String.Empty) + " - " + Resources.ProductName;
			}
		}

		/// <summary>
		/// The result of Save is ignored here; failures are already reported inside Save.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			if (e.Control && e.KeyCode == Keys.S)
			{
				Save();
			}
		}

		/// <summary>
		/// Returns false for read-only files. The first Save derives a filtered temp name from the
		/// template and opens it with FileMode.Open, so that name must refer to an existing file.
		/// Later saves copy the current file to a "docCache" temp file first.
		/// </summary>
		private bool Save()
		{
			if (dokumentReadOnly)
			{
				return false;
			}

			string tmpFileName = null;
			try
			{
				if (String.IsNullOrEmpty(dokument))
				{
					string fileName = Path.GetFileNameWithoutExtension(vorlage);
					fileName = Vallalia.IO.Path.FilterFileName(fileName);
					dokument = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), fileName, Korrespondenz20.ExtDocument);
					OpenStream();
				}
				else
				{
					tmpFileName = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), "docCache", Korrespondenz20.ExtDocument);
					File.Copy(dokument, tmpFileName, true);
				}

				// Truncating before writing keeps a shorter new document from leaving old bytes
				// behind.
				fileStream.SetLength(0);
				vallaliaTextControl.SaveToStreamRtf(fileStream);
				onLoadChanged = false;
				vallaliaTextControl.ClearUndo();
				SetTitel();
				minOnceSaved = true;
				// Change markers, title and minOnceSaved are updated before DocumentSaved is
				// raised, so handlers see the saved state.
				OnDocumentSaved(EventArgs.Empty);
				return true;
			}
			catch (Exception x)
			{
				ExceptionHandler.Show(this, x);
				// When a backup exists, its bytes are written back into the stream so the file
				// returns to its pre-save content.
				if (tmpFileName != null)
				{
					fileStream.SetLength(0);
					using (EnhancedBinaryWriter writer = new EnhancedBinaryWriter(fileStream))
					{
						writer.Write(File.ReadAllBytes(tmpFileName));
					}
				}
				return false;
			}
			finally
			{
				// The backup copy is deleted on success and on failure.
				if (tmpFileName != null)
				{
					Vallalia.IO.Path.TryDeleteFile(tmpFileName);
				}
			}
		}

		/// <summary>
		/// Builds a name from the template, mandant number, fiscal-year end year and current
		/// timestamp, for example "Brief_m123_wj&lt;year&gt;_&lt;yyyyMMdd_HHmmss&gt;.pdf". The
		/// mandant and the fiscal year whose period contains StichTagBilanz are returned too, each
		/// null when missing, and the matching name part is then left out.
		/// </summary>
		private string GetMandantDokumentDbName(string extension, out Mandant m, out Wirtschaftsjahr wj)
		{
			m = this.baustein.BausteinAdresse.PgMandant;
			Vallalia.Beratung.Objects.BausteinZeitraum z = this.baustein.GetZeitraeume(this.baustein.BausteinAdresse).GetZeitraumByDate(this.baustein.StichTagBilanz);
			wj = (z == null ? null : z.PgZeitraum);

			return Path.GetFileNameWithoutExtension(vorlage) + (m != null ? "_m" + m.Nummer.ToString() : string.Empty) + (wj != null ? "_wj" + wj.Endedatum.ToString("yyyy") : string.Empty) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + extension;
		}

		/// <summary>
		/// A person on the block address takes precedence over a mandant; with neither it returns
		/// null.
		/// </summary>
		private Prozess GetVallaliaMandantProzess()
		{
			if (this.baustein.BausteinAdresse.PgPerson != null)
			{
				return this.baustein.GetManagerPoolEx().GetManager<ProzessManager>().FindPersonProzess(this.baustein.BausteinAdresse.PgPerson.Id);
			}
			else if (this.baustein.BausteinAdresse.PgMandant != null)
			{
				return this.baustein.GetManagerPoolEx().GetManager<ProzessManager>().FindMandantProzess(this.baustein.BausteinAdresse.PgMandant.Id);
			}

			return null;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Initialisiert die Variable mailProgrammAdresscode wenn eine Emaildokument versendet werden soll.
		/// </summary>
		private void InitMailprogramm()
		{
			// Runs only once per form, because an empty address code also stops it.
			if (this.mailProgrammAdresscode != null)
			{
				return;
			}

			// Only Outlook and Outlook Express get a mail object; other programs leave both null,
			// so the callers fall back to TextMail.
			MailProgram mp = Mailversand.ActiveMailProgram;
			if (mp == MailProgram.Outlook)
			{
				this.mailversand = new Mailversand(this.baustein.VallaliaLw);
			}
			else if (mp == MailProgram.OutlookExpress)
			{
				this.htmlmail = new HTMLMail(this.baustein.VallaliaLw);
			}

			if (this.baustein.BausteinAdresse.VbAdresse != null)
			{
				this.mailProgrammAdresscode = this.baustein.BausteinAdresse.VbAdresse.Adresscode;
			}
			else if (this.baustein.BausteinAdresse.VbMandant != null)
			{
				this.mailProgrammAdresscode = this.baustein.BausteinAdresse.VbMandant.Adresscode;
			}
			else
			{
				// With no address record, the code is looked up through the person id of the
				// person or mandant; id 0 skips the lookup and gives an empty code.
				long pgId = (this.baustein.BausteinAdresse.PgPerson != null) ? this.baustein.BausteinAdresse.PgPerson.Id
					: (this.baustein.BausteinAdresse.PgMandant != null) ? this.baustein.BausteinAdresse.PgMandant.PersonId
					: 0;
				AdresseToPerson atp = null;
				if (pgId > 0)
				{
					using (AdresseToPersonManager man = new AdresseToPersonManager(this.baustein.VallaliaLw))
					{
						atp = man.FindPersonId(pgId, false);
					}
				}
				this.mailProgrammAdresscode = atp == null ? string.Empty : atp.Adresscode;
			}
		}

		/// <summary>
		/// Löscht den zwischengespeicherten Anhang des letzten erzeugten Mail-Attachments.
		/// </summary>
		private void DeleteLastMailAttachment()
		{
			// Clears the path too, so a second call does nothing.
			if (!string.IsNullOrEmpty(this.lastMailAttPath))
			{
				Vallalia.IO.TempFileManager.TryDeleteFile(this.lastMailAttPath);
				this.lastMailAttPath = null;
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Only a document created from a template closes after a successful save; an in-place
		/// document stays open.
		/// </summary>
		private void speichernMenu_Click(object sender, System.EventArgs e)
		{
			// true wenn das File gespeichertw wurde
			if (Save() && !overwriteFile)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Exports the document as a PDF temp file named by the database naming scheme and opens a
		/// new mail with it attached. Without an address code or mail object it uses TextMail;
		/// otherwise the Outlook path wins over HTMLMail. On failure the attachment is deleted; on
		/// success it is kept until the next mail action or Dispose.
		/// </summary>
		private void pdfMailMenuItem_Click(object sender, EventArgs e)
		{
			this.DeleteLastMailAttachment();

			try
			{
				string fileName = GetMandantDokumentDbName(".pdf", out Mandant m, out Wirtschaftsjahr wj);
				this.lastMailAttPath = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));
				this.vallaliaTextControl.SaveToFilePdf(this.lastMailAttPath, true);
				this.InitMailprogramm();
				if (string.IsNullOrEmpty(this.mailProgrammAdresscode) || (this.mailversand == null && this.htmlmail == null))
				{
					new Vallalia.Interop.Kanzleiorganisation.TextMail().NewMail(this.baustein.VallaliaLw, 0, 0, null, this.mailProgrammAdresscode, new string[] { this.lastMailAttPath }, true, false);
				}
				else if (this.mailversand != null)
				{
					this.mailversand.CreateMail(0, this.mailProgrammAdresscode, null, null, null, null, null, null, false, null, null, false, new string[] { this.lastMailAttPath }, new string[] { fileName }, new bool[] { true }, false, 0, 0, 0);
				}
				else if (this.htmlmail != null)
				{
					this.htmlmail.CreateMail(null, null, null, mailProgrammAdresscode, null, null, new string[] { this.lastMailAttPath }, 0, 0, 0, false, false);
				}
			}
			catch (Exception x)
			{
				ExceptionHandler.Show(this, x, "Unbekannter Fehler beim erstellen der E-Mail.", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				this.DeleteLastMailAttachment();
			}
		}

		/// <summary>
		/// Same flow as the PDF mail, but the attachment is written as RTF.
		/// </summary>
		private void rtfMailMenuItem_Click(object sender, EventArgs e)
		{
			this.DeleteLastMailAttachment();

			try
			{
				string fileName = GetMandantDokumentDbName(".rtf", out Mandant m, out Wirtschaftsjahr wj);
				this.lastMailAttPath = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));
				this.vallaliaTextControl.SaveToFileRtf(this.lastMailAttPath);
				this.InitMailprogramm();
				if (string.IsNullOrEmpty(this.mailProgrammAdresscode) || (this.mailversand == null && this.htmlmail == null))
				{
					new Vallalia.Interop.Kanzleiorganisation.TextMail().NewMail(this.baustein.VallaliaLw, 0, 0, null, this.mailProgrammAdresscode, new string[] { this.lastMailAttPath }, true, false);
				}
				else if (this.mailversand != null)
				{
					this.mailversand.CreateMail(0, this.mailProgrammAdresscode, null, null, null, null, null, null, false, null, null, false, new string[] { this.lastMailAttPath }, new string[] { fileName }, new bool[] { true }, false, 0, 0, 0);
				}
				else if (this.htmlmail != null)
				{
					this.htmlmail.CreateMail(null, null, null, mailProgrammAdresscode, null, null, new string[] { this.lastMailAttPath }, 0, 0, 0, false, false);
				}
			}
			catch (Exception x)
			{
				ExceptionHandler.Show(this, x, "Unbekannter Fehler beim erstellen der E-Mail.", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				this.DeleteLastMailAttachment();
			}
		}

		/// <summary>
		/// Saves a PDF to a path chosen in a dialog that proposes the database name; cancelling
		/// does nothing. If a mandant exists, the file is also stored as a database document with
		/// person id 0 and fiscal-year id or 0. An error skips the success message, and the cursor
		/// is reset in every case.
		/// </summary>
		private void speichernPdfMenuItem_Click(object sender, System.EventArgs e)
		{
			string dbName = GetMandantDokumentDbName(".pdf", out Mandant m, out Wirtschaftsjahr wj);

			string pdfPath;

			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				sfd.Filter = "PDF (*.pdf)|*.pdf";
				sfd.FileName = dbName;

				if (sfd.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				pdfPath = sfd.FileName;
			}

			bool isSavedInDB = false;

			try
			{
				this.Cursor = Cursors.WaitCursor;

				this.vallaliaTextControl.SaveToFilePdf(pdfPath, true);

				if (m != null)
				{
					this.baustein.GetManagerPoolEx().GetManager<DokumentManager>().CreateDokument(
						pdfPath,
						dbName,
						DateTime.Now,
						this.mandDokDbHerkunft,
						0,
						m.Id,
						(wj != null ? wj.Id : 0),
						0,
						Path.GetFileNameWithoutExtension(dbName),
						false,
						null,
						null);

					isSavedInDB = true;
				}
			}
			catch (Exception x)
			{
				ExceptionHandler.Show(this, x);
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
			MessageBox.Show(this, "Vorschau wurde erfolgreich als PDF Datei " + (isSavedInDB ? "und in der Datenbank gespeichert." : "gespeichert."), "Vorschau erfolgreich gespeichert", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Same flow as the PDF export, but writes RTF and uses an RTF filter.
		/// </summary>
		private void speichernRtfMenu_Click(object sender, EventArgs e)
		{
			string dbName = GetMandantDokumentDbName(".rtf", out Mandant m, out Wirtschaftsjahr wj);

			string rtfPath;

			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				sfd.Filter = "Rich Text Format(*.rtf)|*.rtf";
				sfd.FileName = dbName;

				if (sfd.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				rtfPath = sfd.FileName;
			}

			bool isSavedInDB = false;
			try
			{
				this.Cursor = Cursors.WaitCursor;

				this.vallaliaTextControl.SaveToFileRtf(rtfPath);

				if (m != null)
				{
					this.baustein.GetManagerPoolEx().GetManager<DokumentManager>().CreateDokument(
						rtfPath,
						dbName,
						DateTime.Now,
						this.mandDokDbHerkunft,
						0,
						m.Id,
						(wj != null ? wj.Id : 0),
						0,
						Path.GetFileNameWithoutExtension(dbName),
						false,
						null,
						null);

					isSavedInDB = true;
				}
			}
			catch (Exception x)
			{
				ExceptionHandler.Show(this, x);
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}

			MessageBox.Show(this, "Vorschau wurde erfolgreich als RTF Datei " + (isSavedInDB ? "und in der Datenbank gespeichert." : "gespeichert."), "Vorschau erfolgreich gespeichert", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Needs a process for the person or mandant and stops with a notice without one. The PDF
		/// goes to a temp file, which is stored as a document and linked to the process and
		/// evaluation type in one transaction; the temp file is deleted afterwards whether this
		/// succeeds or not.
		/// </summary>
		private void speichernPdfMandMenuItem_Click(object sender, EventArgs e)
		{
			Prozess vallaliaMandantProzess = GetVallaliaMandantProzess();
			if (vallaliaMandantProzess == null)
			{
				MessageBox.Show(this, "Für die entsprechende Person/Mandant wurde kein vallalia.mandant Prozess gefunden.", "Kein vallalia.mandant Prozess gefunden", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			string dbName = GetMandantDokumentDbName(".pdf", out Mandant m, out Wirtschaftsjahr wj);

			string downloadFileName = string.Empty;

			try
			{
				this.Cursor = Cursors.WaitCursor;

				downloadFileName = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(dbName), Path.GetExtension(dbName));

				this.vallaliaTextControl.SaveToFilePdf(downloadFileName, true);

				List<ProzDok> prozDokList;
				using (VallaliaDbTransaction transaction = this.baustein.GetManagerPoolEx().StartTransaction())
				{
					Dokument newDokument = this.baustein.GetManagerPoolEx().GetManager<DokumentManager>().CreateDokument(
						downloadFileName,
						dbName,
                        DateTime.Now,
						this.mandDokDbHerkunft,
						vallaliaMandantProzess.PersonId,
						vallaliaMandantProzess.MandantId,
						(wj != null ? wj.Id : 0),
						0,
						Path.GetFileNameWithoutExtension(dbName),
						false,
						null,
						null);


					prozDokList = this.baustein.GetManagerPoolEx().GetManager<ProzessManager>().AddDokumentZuordnungen(
						newDokument,
						vallaliaMandantProzess,
						this.vallaliaMandantAuswertungstyp,
						wj,
						this.baustein.StichTagBilanz);

					// Commit is called only when a transaction was returned; without one the calls
					// run without it.
					if (transaction != null)
					{
						transaction.Commit();
					}
				}

				// Broadcast after the transaction block, so listeners are told only once the
				// records are written.
				ProzessManager.BroadcastProzessDokumentCreatedMessage(
					this.baustein.GetManagerPoolEx().Laufwerk,
					prozDokList);
			}
			catch (Exception x)
			{
				ExceptionHandler.Show(this, x);
				return;
			}
			finally
			{
				// The name stays empty until the temp file is named, so an earlier failure skips
				// the delete.
				if (!string.IsNullOrEmpty(downloadFileName))
				{
					Vallalia.IO.TempFileManager.TryDeleteFile(downloadFileName);
				}

				this.Cursor = Cursors.Default;
			}
			MessageBox.Show(this, "Dokument wurde erfolgreich in der Datenbank und vallalia.mandant gespeichert.", "Vorschau erfolgreich gespeichert", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Same flow as the PDF process save, but the stored file is RTF.
		/// </summary>
		private void speichernRtfMandMenuItem_Click(object sender, EventArgs e)
		{
			Prozess vallaliaMandantProzess = GetVallaliaMandantProzess();
			if (vallaliaMandantProzess == null)
			{
				MessageBox.Show(this, "Für die entsprechende Person/Mandant wurde kein vallalia.mandant Prozess gefunden.", "Kein vallalia.mandant Prozess gefunden", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			string dbName = GetMandantDokumentDbName(".rtf", out Mandant m, out Wirtschaftsjahr wj);

			string downloadFileName = string.Empty;

			try
			{
				this.Cursor = Cursors.WaitCursor;
				downloadFileName = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), Path.GetFileNameWithoutExtension(dbName), Path.GetExtension(dbName));

				this.vallaliaTextControl.SaveToFileRtf(downloadFileName);

				List<ProzDok> prozDokList;
				using (VallaliaDbTransaction transaction = this.baustein.GetManagerPoolEx().StartTransaction())
				{
					Dokument newDokument = this.baustein.GetManagerPoolEx().GetManager<DokumentManager>().CreateDokument(
						downloadFileName,
						dbName,
						DateTime.Now,
						this.mandDokDbHerkunft,
						vallaliaMandantProzess.PersonId,
						vallaliaMandantProzess.MandantId,
						(wj != null ? wj.Id : 0),
						0,
						Path.GetFileNameWithoutExtension(dbName),
						false,
						null,
						null);

					prozDokList = this.baustein.GetManagerPoolEx().GetManager<ProzessManager>().AddDokumentZuordnungen(
						newDokument,
						vallaliaMandantProzess,
						this.vallaliaMandantAuswertungstyp,
						wj,
						this.baustein.StichTagBilanz);

					if (transaction != null)
					{
						transaction.Commit();
					}
				}

				ProzessManager.BroadcastProzessDokumentCreatedMessage(
					this.baustein.GetManagerPoolEx().Laufwerk,
					prozDokList);
			}
			catch (Exception x)
			{
				ExceptionHandler.Show(this, x);
				return;
			}
			finally
			{
				if (!String.IsNullOrEmpty(downloadFileName))
				{
					Vallalia.IO.TempFileManager.TryDeleteFile(downloadFileName);
				}

				this.Cursor = Cursors.Default;
			}

			MessageBox.Show(this, "Dokument wurde erfolgreich in der Datenbank und vallalia.mandant gespeichert.", "Vorschau erfolgreich gespeichert", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void beendenMenu_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Opens the existing file read-only or read-write, depending on dokumentReadOnly; other
		/// processes may only read it while it is open.
		/// </summary>
		private void OpenStream()
		{
			fileStream = new FileStream(
				dokument,
				FileMode.Open,
				dokumentReadOnly ? FileAccess.Read : FileAccess.ReadWrite,
				FileShare.Read);
		}

		/// <summary>
		/// Can be called repeatedly, because the field is null after the first call.
		/// </summary>
		private void CloseStream()
		{
			if (fileStream != null)
			{
				fileStream.Dispose();
			}
			fileStream = null;
		}

		/// <summary>
		/// Keeps the "(*)" marker in the title in step with the undo state.
		/// </summary>
		private void vallaliaTextControl_Changed(object sender, EventArgs e)
		{
			SetTitel();
		}

		private void pageSettingsMenu_Click(object sender, EventArgs e)
		{
			this.vallaliaTextControl.SectionFormatDialog(0);
		}

		/// <summary>
		/// The print job is named after the saved document, or after the template before the first
		/// save.
		/// </summary>
		private void printMenu_Click(object sender, EventArgs e)
		{
			this.vallaliaTextControl.PrintEx(string.IsNullOrEmpty(dokument) ? Path.GetFileNameWithoutExtension(vorlage) : Path.GetFileNameWithoutExtension(dokument));
		}

		#region Events

		/// <summary>
		/// Raised after each successful Save, including saves made from the close prompt.
		/// </summary>
		[Category("Data")]
		[Description("Das Ereignis wird ausgelöst wenn das Dokument gespeichert wurde.")]
		public event EventHandler DocumentSaved;

		/// <summary>
		/// Löst das DocumentSaved Ereignis aus.
		/// </summary>
		/// <param name="e">Ereignisdaten.</param>
		protected virtual void OnDocumentSaved(EventArgs e)
		{
			if (DocumentSaved != null)
			{
				DocumentSaved(this, e);
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// For a user-edited area it selects the target range and condenses its text: trim, drop
		/// spaces after line breaks, collapse blank lines, turn breaks into three spaces, cap at
		/// 400 characters, wrap at 100, escape RTF characters and join with \par. The area is
		/// scrolled into view, and answering No cancels the rebuild.
		/// </summary>
		private void vallaliaTextControl_BeforeRebuildTargetArea(object sender, BeforeRebuildTargetAreaEventArgs e)
		{
			if (e.Area.UserEdit == true)
			{
				// Ziel-Bereichsinhalte ausgeben (EVA 2227)
				this.vallaliaTextControl.Select(e.Area.Begin.Target.Start, e.Area.End.Target.Start - e.Area.Begin.Target.Start);
				string text = this.vallaliaTextControl.Selection.Text.Trim();
				text = text.Replace("\r\n ", "\r\n");
				int length = text.Length;
				// One Replace pass leaves pairs behind; for example "A\r\n\r\n\r\nB" becomes
				// "A\r\n\r\nB" and then "A\r\nB", so the loop repeats until the length stops
				// changing.
				do
				{
					length = text.Length;
					text = text.Replace("\r\n\r\n", "\r\n");
				}
				while (length != text.Length);
				text = text.Replace("\r\n", "   ").Trim();
				if (text.Length > 400)
				{
					text = text.Substring(0, 400);
				}
				string[] textLines = Vallalia.Common.Strings.WrapText(text, 100);
				for (int i = 0; i < textLines.Length; i++)
				{
					// Backslashes are escaped first, so the ones added for braces are not doubled.
					textLines[i] = textLines[i].Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
				}
				text = string.Join<string>(@" \par ", textLines);
				text += @" \par ...";
				// Anzeigen im Dokument
				e.Area.Begin.Target.ScrollTo();
				System.Windows.Forms.DialogResult result = Vallalia.Common.RtfMessageBox.Show(this, "Es wird versucht einen berechneten Bereich zurückzusetzen, der durch eine Benutzereingabe geändert wurde.\\par\\par {\\i " + text + @"} \par\par Soll der Bereich zurückgesetzt werden?", "Bereich zurücksetzen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				e.Cancel = (result == DialogResult.No);
			}
		}

		/// <summary>
		/// Releases the document stream, drops the block and callback references, deletes the last
		/// mail attachment and disposes whichever mail object was created.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CloseStream();

				this.baustein = null;
				this.closeCallback = null;
				this.DeleteLastMailAttachment();

				if (this.mailversand != null)
				{
					this.mailversand.Dispose();
					this.mailversand = null;
				}

				if (this.htmlmail != null)
				{
					this.htmlmail.Dispose();
					this.htmlmail = null;
				}
			}

			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
