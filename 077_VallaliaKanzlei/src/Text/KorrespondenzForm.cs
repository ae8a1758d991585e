/*
 * Opens a correspondence document or template in a TX Text Control editor, runs the ParseBaustein
 * step against one data source, and writes the result back through a file stream the form keeps
 * open. The constructors store the template path and exactly one source: a Person, a
 * BereichAdresse, a Vallalia.Stamm.Mandant or a DrariRia.Mandant. OnShown loads the file, and
 * CheckParseBausteine parses it for the first source that is set. Save writes to the existing
 * document or, on the first save from a template, to a new temp file. OnFormClosing offers to
 * save, releases the stream and calls the close callback once, and OnFormClosed empties and
 * disposes the text control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Vallalia.Beratung;
using Vallalia.Security;
using Vallalia.Stamm;
using DrariRia;

using TXTextControl;

using FontStyle=System.Drawing.FontStyle;
using StreamType=TXTextControl.StreamType;
using Path=System.IO.Path;
using Vallalia.Common;
using Vallalia.IO;
using Vallalia.Kanzlei.Properties;
using Vallalia.Common.Controls;
using BusinessObjects = Vallalia.BusinessObjects;

namespace Vallalia.Kanzlei.Text
{
    /// <summary>
    /// Editor form for one document; instances come only from the internal constructors, which
    /// differ in the data source the text is parsed against.
    /// </summary>
    public class KorrespondenzForm : PositionedForm
    {
        /// <summary>
        /// Path given by the caller. It is loaded as the content when saveAsNewFile is true, and it
        /// names the title, the print job and the default file names while dokument is still empty.
        /// </summary>
        private string vorlage = null;
        /// <summary>
        /// Path of the file that is actually written. It is set in OnShown when an existing file is
        /// edited, otherwise by the first Save, and it stays null until then.
        /// </summary>
        private string dokument = null;
        /// <summary>
        /// True means vorlage is only read as a template, so the first Save creates a temp file; a
        /// successful save from the menu then also closes the form.
        /// </summary>
        private bool saveAsNewFile = false;
        private KorrespondenzSettings korrSettings = null;
        /// <summary>
        /// Taken from the file's read-only attribute in OnShown; it opens the stream for reading
        /// only, makes Save return false and suppresses the save prompt on close.
        /// </summary>
        private bool dokumentReadOnly = false;
        /// <summary>
        /// Invoked at most once, on a close that is not cancelled; it is cleared right after the
        /// call.
        /// </summary>
        private EditorClosedCallback closeCallback = null;
        private object userState = null;
        /// <summary>
        /// Kept open from loading or the first save until closing, with FileShare.Read, so other
        /// processes can read the document but not write it while it is being edited.
        /// </summary>
        private FileStream fileStream = null;
        /// <summary>
        /// Set when OnShown fails so that the resulting Close skips the save prompt.
        /// </summary>
        private bool exceptionClosing = false;

        /// <summary>
        /// Directory passed on to BausteinKuerzelCollection, FachbereichManager, the Baustein
        /// factories and the editor forms; null with the five-argument constructor.
        /// </summary>
        private string laufwerk = null;
        /// <summary>
        /// Each laufwerk constructor sets exactly one of these four sources; CheckParseBausteine
        /// checks them in the order person, adresse, vbMandant, pgMandant.
        /// </summary>
        private Person person = null;
        private BereichAdresse adresse = null;
        private DrariRia.Mandant pgMandant = null;
        private Vallalia.Stamm.Mandant vbMandant = null;
        /// <summary>
        /// PersonName of the Baustein from the most recent parse; Save appends it to the temp file
        /// name.
        /// </summary>
        private string adressPersonName = null;

        /// <summary>
        /// Created only when createContextMenue is true and null otherwise, which is why the
        /// Opening handler checks korrSelEditMenu for null.
        /// </summary>
        private readonly ToolStripMenuItem bausteinMenu = null;
        private readonly ToolStripItem korrSelEditMenu = null;

        /// <summary>
        /// Null for the five-argument constructor; the laufwerk constructors create it with
        /// laufwerk.
        /// </summary>
        private readonly Vallalia.Beratung.BausteinKuerzelCollection kuerzelCollection = null;

        /// <summary>
        /// Becomes true after any successful Save and is reported to closeCallback.
        /// </summary>
        private bool minOnceSaved = false;

        /// <summary>
        /// Non-modal editor owned by this form; it is reused while it is not disposed and closed
        /// together with this form.
        /// </summary>
        private KorrespondenzBausteinEditorForm korrespondenzBausteinEditor = null;

        private System.ComponentModel.IContainer components = null;
        private TxtMainMenu txtMainMenu;
        private VallaliaTextControl vallaliaTextControl;
        private VallaliaTextContextMenu vallaliaTextContextMenu;
        private MenuStripEx menuStrip;
        private ToolStripMenuItem dateiToolStripMenuItem;
        private TXTextControl.RulerBar rulerBar;
        private ToolStripMenuItem beendenMenu;
        private ToolStripMenuItem speichernMenu;
        private ToolStripSeparator speichernStripSep;
        private TXTextControl.ButtonBar buttonBar;
        private ToolStripMenuItem pageSettingsMenu;
        private ToolStripMenuItem printMenu;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem speichernRtfMenu;

        [Category("Data")]
        [Description("Das Ereignis wird ausgelöst wenn das Dokument gespeichert wurde.")]
        public event EventHandler DocumentSaved;

        [Category("Data")]
        [Description("Das Ereignis wird ausgelöst wenn das Dokument berechnet / generiert / ausgewertet wird.")]
        public event EventHandler<BeforeBausteinParseEventArgs> BeforeBausteinParse;

        /// <summary>
        /// Shared setup. Fields must be assigned before SetTitel at the end, which builds the title
        /// from vorlage because dokument is still null at that point.
        /// </summary>
        private KorrespondenzForm(string vorlage, bool saveAsNewFile, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState, bool createContextMenue)
        {
            this.InitializeComponent();

            // Nur um im Designer mit der gleichen Schriftart zu arbeiten
            this.Font = SystemFonts.MessageBoxFont;
            this.Icon = Resources.VallaliaDocIco;

            // Attaches the designer-created ruler and button bars to the text control.
            this.vallaliaTextControl.RulerBar = this.rulerBar;
            this.vallaliaTextControl.ButtonBar = this.buttonBar;

            this.vallaliaTextControl.Text = string.Empty;

            this.vorlage = vorlage;
            this.saveAsNewFile = saveAsNewFile;
            // A default KorrespondenzSettings is substituted for null, so OnShown,
            // CheckParseBausteine and the Baustein menus read korrSettings without a null check.
            this.korrSettings = korrSettings != null ? korrSettings : new KorrespondenzSettings();
            this.closeCallback = closeCallback;
            this.userState = userState;

            // RTF export is offered only in SqlServerDirect authentication mode; the property
            // toggles visibility, not Enabled.
            this.SpeichernRtfEnabled = AuthContext.Mode == AuthenticationMode.SqlServerDirect;

            // Only the laufwerk constructors pass true, since the Baustein selector and editor
            // need laufwerk and kuerzelCollection.
            if (createContextMenue)
            {
                this.bausteinMenu = new ToolStripMenuItem("Korrespondenz Baustein einfügen...", null, this.bausteinMenu_Click);
                this.bausteinMenu.ShortcutKeys = Keys.B | Keys.Control;
                // Inserting at indices 0, 1 and 2 puts both Baustein items and a separator at the
                // top of the existing context menu.
                this.vallaliaTextContextMenu.Items.Insert(0, this.bausteinMenu);

                this.korrSelEditMenu = new ToolStripMenuItem("Korrespondenz Baustein laut Auswahl erstellen...", null, new EventHandler(this.korrSelEditMenu_Click));
                this.vallaliaTextContextMenu.Items.Insert(1, this.korrSelEditMenu);

                this.vallaliaTextContextMenu.Items.Insert(2, new ToolStripSeparator());

                // A "-" item becomes a separator in front of the added entry in the Einfügen menu
                // of txtMainMenu.
                this.txtMainMenu.MenuEinfuegen.DropDownItems.Add("-");
                this.txtMainMenu.MenuEinfuegen.DropDownItems.Add("Korrespondenz Baustein einfügen...", null, this.bausteinMenu_Click);
            }

            this.SetTitel();
        }

        /// <summary>
        /// Without laufwerk or a source object, CheckParseBausteine reaches only RemoveKuerzel, and
        /// no Baustein menu entries are created.
        /// </summary>
        internal KorrespondenzForm(string vorlage, bool saveAsNewFile, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState)
            : this(vorlage, saveAsNewFile, korrSettings, closeCallback, userState, false)
        {
        }

        internal KorrespondenzForm(string laufwerk, string vorlage, DrariRia.Mandant mandant, bool saveAsNewFile, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState)
            : this(vorlage, saveAsNewFile, korrSettings, closeCallback, userState, true)
        {
            this.laufwerk = laufwerk;
            this.pgMandant = mandant;

            // The same construction appears in all four source constructors, and only after
            // laufwerk is known.
            this.kuerzelCollection = new BausteinKuerzelCollection(laufwerk, false);
        }

        internal KorrespondenzForm(string laufwerk, string vorlage, Person person, bool saveAsNewFile, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState)
            : this(vorlage, saveAsNewFile, korrSettings, closeCallback, userState, true)
        {
            this.laufwerk = laufwerk;
            this.person = person;

            this.kuerzelCollection = new BausteinKuerzelCollection(laufwerk, false);
        }

        internal KorrespondenzForm(string laufwerk, string vorlage, Vallalia.Stamm.Mandant mandant, bool saveAsNewFile, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState)
            : this(vorlage, saveAsNewFile, korrSettings, closeCallback, userState, true)
        {
            this.laufwerk = laufwerk;
            this.vbMandant = mandant;

            this.kuerzelCollection = new BausteinKuerzelCollection(laufwerk, false);
        }

        internal KorrespondenzForm(string laufwerk, string vorlage, BereichAdresse adresse, bool saveAsNewFile, KorrespondenzSettings korrSettings, EditorClosedCallback closeCallback, object userState)
            : this(vorlage, saveAsNewFile, korrSettings, closeCallback, userState, true)
        {
            this.laufwerk = laufwerk;
            this.adresse = adresse;

            this.kuerzelCollection = new BausteinKuerzelCollection(laufwerk, false);
        }

        /// <summary>
        /// Shows or hides the Speichern item; OnShown separately disables it for read-only files.
        /// </summary>
        public bool SpeichernEnabled
        {
            get { return this.speichernMenu.Visible; }
            set { this.speichernMenu.Visible = value; }
        }

        public bool SpeichernRtfEnabled
        {
            get { return this.speichernRtfMenu.Visible; }
            set { this.speichernRtfMenu.Visible = value; }
        }

        public bool SpellCheckerEnabled
        {
            get { return this.vallaliaTextControl.SpellCheckerEnabled; }
            set { this.vallaliaTextControl.SpellCheckerEnabled = value; }
        }

        /// <summary>
        /// Any EditMode other than Edit counts as read-only. The setter changes only the control;
        /// dokumentReadOnly, and with it Save, is not affected.
        /// </summary>
        public bool ReadOnly
        {
            get { return this.vallaliaTextControl.EditMode != TXTextControl.EditMode.Edit; }
            set
            {
                this.vallaliaTextControl.EditMode = value
                    ? TXTextControl.EditMode.ReadAndSelect
                    : TXTextControl.EditMode.Edit;
            }
        }

        /// <summary>
        /// Null until a document path exists; passed to closeCallback on close.
        /// </summary>
        public string Dokument
        {
            get { return this.dokument; }
        }

        /// <summary>
        /// Loading runs here and not in the constructor, so errors can be shown over the visible
        /// form, which then closes itself.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                // Merges the txtMainMenu items into the form's own menuStrip and hides the
                // separate strip.
                this.txtMainMenu.Visible = false;
                ToolStripManager.Merge(this.txtMainMenu.MenuStrip, this.menuStrip);
                this.Refresh();

                // The Fachbereich is loaded only when an id is given, laufwerk is known and the
                // settings do not already hold it; ShowKorrespondenzBaustein passes it to the
                // editor later.
                if (this.korrSettings.FachbereichId > 0 && !string.IsNullOrEmpty(this.laufwerk) && this.korrSettings.Fachbereich == null)
                {
                    using (FachbereichManager fachManager = new FachbereichManager(this.laufwerk))
                    {
                        this.korrSettings.Fachbereich = fachManager.LoadFachbereich(this.korrSettings.FachbereichId, false, false);
                    }
                }

                // When editing in place, the document is the vorlage path itself, and it is loaded
                // through the held stream so the file stays locked for writers.
                if (!this.saveAsNewFile)
                {
                    this.dokument = this.vorlage;
                    this.dokumentReadOnly = new FileInfo(this.dokument).IsReadOnly;
                    this.speichernMenu.Enabled = !this.dokumentReadOnly;
                    this.OpenStream();

                    this.vallaliaTextControl.Load(this.fileStream, TXTextControl.StreamType.RichTextFormat);

                    if (this.dokumentReadOnly)
                    {
                        this.vallaliaTextControl.EditMode = TXTextControl.EditMode.ReadAndSelect;
                    }
                }
                else
                {
                    // A template is loaded by path without a stream, and dokument stays null until
                    // the first Save.
                    this.vallaliaTextControl.Load(this.vorlage, TXTextControl.StreamType.RichTextFormat);
                }

                // Runs for both load paths, after the content is in the control.
                this.CheckParseBausteine();
                
                // Undo history is cleared only for existing documents. For a template it is kept,
                // so the changes from loading and parsing can leave CanUndo true, which shows
                // "(*)" and triggers the save prompt.
                if (!this.saveAsNewFile)
                {
                    this.vallaliaTextControl.ClearUndo();
                }

                this.SetTitel();
            }
            catch (Exception ex)
            {
                // Any failure while loading or parsing ends in closing the form.
                this.exceptionClosing = true;

                ExceptionHandler.Show(this, ex);

                this.Close();
            }
        }

        /// <summary>
        /// Runs ParseBaustein against the first non-null source and then calls RemoveKuerzel; it is
        /// used both after loading and after inserting a Baustein from the menu.
        /// </summary>
        private void CheckParseBausteine()
        {
            // The spell checker is switched off while the parse edits the text, and the finally
            // block restores the previous setting even if parsing throws.
            bool spellCheckerEnabled = this.vallaliaTextControl.SpellCheckerEnabled;

            this.vallaliaTextControl.SpellCheckerEnabled = false;

            try
            {
                // The four branches differ only in factory (GetBausteinPg or GetBausteinVb) and
                // source. In each one the address handler is attached and BeforeBausteinParse is
                // raised before PersonName is read and parsing starts, so subscribers can adjust
                // the Baustein first.
                if (this.person != null)
                {
                    using (ParseBaustein baustein = Vallalia.Beratung.Baustein.GetBausteinPg<ParseBaustein>(this, this.laufwerk, this.person, this.korrSettings.StichtagBilanz, this.korrSettings.StichtagFibu, false, this.kuerzelCollection))
                    {
                        baustein.AdresscodeNeeded += this.baustein_AdresscodeNeeded;
                        baustein.ShowStopDialog = true;
                        this.OnBeforeBausteinParse(new BeforeBausteinParseEventArgs(baustein));
                        this.adressPersonName = baustein.BausteinAdresse.PersonName;
                        baustein.ParseTxTextControl(this.vallaliaTextControl);
                    }
                }
                else if (this.adresse != null)
                {
                    using (ParseBaustein baustein = Vallalia.Beratung.Baustein.GetBausteinVb<ParseBaustein>(this, this.laufwerk, this.adresse, this.korrSettings.StichtagBilanz, this.korrSettings.StichtagFibu, false, this.kuerzelCollection))
                    {
                        baustein.AdresscodeNeeded += this.baustein_AdresscodeNeeded;
                        baustein.ShowStopDialog = true;
                        this.OnBeforeBausteinParse(new BeforeBausteinParseEventArgs(baustein));
                        this.adressPersonName = baustein.BausteinAdresse.PersonName;
                        baustein.ParseTxTextControl(this.vallaliaTextControl);
                    }
                }
                else if (this.vbMandant != null)
                {
                    using (ParseBaustein baustein = Vallalia.Beratung.Baustein.GetBausteinVb<ParseBaustein>(this, this.laufwerk, this.vbMandant, this.korrSettings.StichtagBilanz, this.korrSettings.StichtagFibu, false, this.kuerzelCollection))
                    {
                        baustein.AdresscodeNeeded += this.baustein_AdresscodeNeeded;
                        baustein.ShowStopDialog = true;
                        this.OnBeforeBausteinParse(new BeforeBausteinParseEventArgs(baustein));
                        this.adressPersonName = baustein.BausteinAdresse.PersonName;
                        baustein.ParseTxTextControl(this.vallaliaTextControl);
                    }
                }
                else if (this.pgMandant != null)
                {
                    using (ParseBaustein baustein = Vallalia.Beratung.Baustein.GetBausteinPg<ParseBaustein>(this, this.laufwerk, this.pgMandant, this.korrSettings.StichtagBilanz, this.korrSettings.StichtagFibu, false, this.kuerzelCollection))
                    {
                        baustein.AdresscodeNeeded += this.baustein_AdresscodeNeeded;
                        baustein.ShowStopDialog = true;
                        this.OnBeforeBausteinParse(new BeforeBausteinParseEventArgs(baustein));
                        this.adressPersonName = baustein.BausteinAdresse.PersonName;
                        baustein.ParseTxTextControl(this.vallaliaTextControl);
                    }
                }

                // Runs even when no source is set, for example with the five-argument constructor.
                ParseBaustein.RemoveKuerzel(this.vallaliaTextControl);
            }
            finally
            {
                this.vallaliaTextControl.SpellCheckerEnabled = spellCheckerEnabled;
            }
        }

        /// <summary>
        /// Supplies only the recipient address, and only when the settings carry one; for any other
        /// request e.Adresse is left unchanged.
        /// </summary>
        private void baustein_AdresscodeNeeded(object sender, Vallalia.Beratung.AdresscodeNeededEventArgs e)
        {
            if (e.Adresstyp == Adressentypen.Empfaenger && this.korrSettings != null && this.korrSettings.EmpfaengerAdresse != null)
            {
                e.Adresse = this.korrSettings.EmpfaengerAdresse;
            }
        }

        /// <summary>
        /// Cleanup runs only on a close that is not cancelled. The child editor, the save prompt, a
        /// failed save or any earlier handler can each cancel it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // When the base handlers or subscribers have already cancelled, nothing else runs.
            if (e.Cancel)
                return;

            // The child editor is asked to close first; if it is still not disposed afterwards,
            // for instance because it cancelled its own close, this close is cancelled too.
            if (this.korrespondenzBausteinEditor != null && !this.korrespondenzBausteinEditor.IsDisposed)
            {
                this.korrespondenzBausteinEditor.Close();

                if (!this.korrespondenzBausteinEditor.IsDisposed)
                    e.Cancel = true;
            }

            // The prompt appears only when no DialogResult has been set, nothing has cancelled,
            // loading did not fail, there are undoable changes and the file is writable.
            if (this.DialogResult == DialogResult.None && !e.Cancel && !this.exceptionClosing && this.vallaliaTextControl.CanUndo && !this.dokumentReadOnly)
            {
                this.RestoreState(true, true, false);

                switch (MessageBox.Show(this, "Möchten Sie das Dokument speichern?", "Dokument speichern?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:

                        // A failed save keeps the form open so the changes are not lost.
                        if (!this.Save())
                        {
                            e.Cancel = true;
                            break;
                        }

                        this.DialogResult = DialogResult.Yes;
                        break;

                    case DialogResult.No:

                        // Clearing undo makes CanUndo false, so the prompt condition does not hold
                        // on a later closing attempt.
                        this.vallaliaTextControl.ClearUndo();

                        this.DialogResult = DialogResult.No;
                        break;

                    case DialogResult.Cancel:

                        e.Cancel = true;
                        break;
                }
            }

            // The stream is released before the callback, so the callback finds the file no longer
            // locked by this form.
            if (!e.Cancel)
            {
                this.CloseStream();

                if (this.closeCallback != null)
                {
                    this.closeCallback(this.minOnceSaved, this.vorlage, this.Dokument, this.userState);
                    // Cleared so that a second closing pass cannot call it again.
                    this.closeCallback = null;
                }

                this.Hide();
            }
        }

        /// <summary>
        /// Before disposal the text control is emptied of all tables and text.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (!this.vallaliaTextControl.IsDisposed)
            {
                this.vallaliaTextControl.SpellCheckerEnabled = false;

                // Workaround für die Verwaltung von Tabellen in TX! Es kann passieren, dass einzelne Tabellen mit der Id der
                // Verwaltungstabellen (X, Xi...) belegt sind. D.h. die nummerierung beginnt bei 11 (X)
                int count;
                int id = 11; // Verwaltungstabellen starten mit (X)

                // Each pass gives the first table an ID that no other table uses, starting at 11,
                // and removes it by that ID. Example: tables with IDs 11 and 3, with 11 enumerated
                // first. GetItem(11) finds that table itself, so id becomes 12, and it is renamed
                // and removed (count 2 to 1). Then table 3 gets 12 and is removed (1 to 0). The
                // next pass finds no table and exits.
                do
                {
                    count = this.vallaliaTextControl.Tables.Count;

                    Table table = null;
                    foreach (Table currTable in this.vallaliaTextControl.Tables)
                    {
                        table = currTable;
                        break;
                    }

                    if (table == null)
                        break;

                    // id is never reset, so later passes go on searching from the last ID used.
                    while (this.vallaliaTextControl.Tables.GetItem(id) != null) { id++; }

                    table.ID = id;
                    // If the removal does not lower the count, the loop condition ends the loop.
                    this.vallaliaTextControl.Tables.Remove(id);

                } while (count != this.vallaliaTextControl.Tables.Count);

                // wichtig für den Garbage Collector
                this.vallaliaTextControl.Text = string.Empty;
                this.vallaliaTextControl.ClearUndo();
                // The control is disposed here rather than left to the base class; the IsDisposed
                // check above guards against disposing it twice.
                this.vallaliaTextControl.Dispose();
            }

            base.OnFormClosed(e);
        }

        /// <summary>
        /// Format is file name, an optional " (*)" while undo is possible, an optional "
        /// (Schreibgeschützt)" for read-only documents, then " - " and the product name. Example:
        /// an unsaved template "Brief.rtf" with changes shows "Brief.rtf (*) - " plus the product
        /// name; the read-only marker can appear only once dokument is set.
        /// </summary>
        private void SetTitel()
        {
            if (string.IsNullOrEmpty(this.dokument))
                this.Text = Path.GetFileName(this.vorlage) + (this.vallaliaTextControl.CanUndo ? " (*)" : string.Empty) + " - " + Resources.ProductName;
            else
                this.Text = Path.GetFileName(this.dokument) + (this.vallaliaTextControl.CanUndo ? " (*)" : string.Empty) + (this.dokumentReadOnly ? " (Schreibgeschützt)" : string.Empty) + " - " + Resources.ProductName;
        }

        /// <summary>
        /// KeyPreview is true, so Ctrl+S reaches the form even while the text control has focus.
        /// Unlike the menu, the result is ignored and the form never closes here.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.Control && e.KeyCode == Keys.S)
                this.Save();
        }

        /// <summary>
        /// Returns true only when the whole document was written to the stream. On failure it tries
        /// to put the previous file content back.
        /// </summary>
        private bool Save()
        {
            // Read-only documents are never written and report failure, which keeps the form open
            // during closing.
            if (this.dokumentReadOnly) return false;

            string cacheFile = null;
            bool cacheReady = false;

            try
            {
                if (string.IsNullOrEmpty(this.dokument))
                {
                    // Example: vorlage "Brief.rtf" and adressPersonName " A " give "Brief A",
                    // which is then filtered and used as the base of a temp file name with the
                    // document extension.
                    string adressPersonText = !string.IsNullOrEmpty(this.adressPersonName) ? " " + this.adressPersonName.Trim() : String.Empty;
                    string file = Path.GetFileNameWithoutExtension(this.vorlage) + adressPersonText;
                    file = Vallalia.IO.Path.FilterFileName(file);

                    this.dokument = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), file, Korrespondenz.ExtDocument);

                    // OpenStream uses FileMode.Open, which throws if no file exists at the
                    // generated path.
                    this.OpenStream();
                }
                else
                {
                    // A backup of the current file is taken before the stream is truncated, so a
                    // failed write can be rolled back.
                    cacheFile = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), "docCache", Korrespondenz.ExtDocument);

                    File.Copy(this.dokument, cacheFile, true);
                    cacheReady = true;
                }
                                
                // Truncating first keeps a shorter document from leaving old bytes at the end of
                // the file.
                this.fileStream.SetLength(0);
                this.vallaliaTextControl.Save(this.fileStream, TXTextControl.StreamType.RichTextFormat);
                // Clearing undo removes the "(*)" marker and the close prompt until the next edit.
                this.vallaliaTextControl.ClearUndo();

                this.SetTitel();

                this.minOnceSaved = true;
                this.OnDocumentSaved(EventArgs.Empty);

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);

                // A rollback happens only when a backup exists, which means only when saving an
                // existing document. The backup bytes are written back into the same stream.
                if (cacheReady)
                {
                    this.fileStream.SetLength(0);

                    using (EnhancedBinaryWriter sw = new EnhancedBinaryWriter(this.fileStream))
                    {
                        sw.Write(File.ReadAllBytes(cacheFile));
                    }
                }

                return false;
            }
            finally
            {
                // The backup file is deleted whether the save succeeded or failed.
                if (cacheFile != null)
                {
                    Vallalia.IO.Path.TryDeleteFile(cacheFile);
                }
            }
        }

        /// <summary>
        /// Opens, or brings to the front, the single non-modal Baustein editor; it only starts a
        /// new Baustein when RTF content is passed in.
        /// </summary>
        private void ShowKorrespondenzBaustein(string rtfAsnew)
        {
            if (this.korrespondenzBausteinEditor == null || this.korrespondenzBausteinEditor.IsDisposed)
            {
                // The editor is created with laufwerk and the Fachbereich possibly loaded in
                // OnShown, in EditAndSave mode.
                KorrespondenzBausteinEditor korrectBausteinEditor = new KorrespondenzBausteinEditor(this.laufwerk, this.korrSettings.Fachbereich, KorrespondenzBausteinEditor.SaveModes.EditAndSave);

                this.korrespondenzBausteinEditor = new KorrespondenzBausteinEditorForm(korrectBausteinEditor, this.kuerzelCollection, Korrespondenz.BausteinTypes.Korrespondenzbaustein, null);
                this.korrespondenzBausteinEditor.Show(this);
            }

            this.korrespondenzBausteinEditor.BringToFront();

            if (!string.IsNullOrEmpty(rtfAsnew))
            {
                this.korrespondenzBausteinEditor.CreateNewBaustein(rtfAsnew);
            }
        }

        /// <summary>
        /// In template mode a successful save finishes the session; Save has already cleared undo,
        /// so the close does not prompt.
        /// </summary>
        private void speichernMenu_Click(object sender, EventArgs e)
        {
            if (this.Save() && this.saveAsNewFile)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Exports the current content to a file the user picks. dokument, the held stream and the
        /// undo state stay unchanged, so the close prompt still applies.
        /// </summary>
        private void speichernRtfMenu_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFile = new SaveFileDialog())
            {
                saveFile.Filter = "Rich Text Format(*.rtf)|*.rtf";

                string filename = Path.GetFileNameWithoutExtension(this.vorlage) + ".rtf";

                // A starting folder, the "rew" subfolder of the data path, is set only for a
                // Vallalia.Stamm.Mandant source.
                if (this.vbMandant != null)
                {
                    saveFile.InitialDirectory = Path.Combine(this.vbMandant.DatenPfad, "rew");
                }
                
                saveFile.FileName = filename;
                if (saveFile.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        
                        this.vallaliaTextControl.Save(saveFile.FileName, TXTextControl.StreamType.RichTextFormat);
                    
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Show(this, ex);
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }
                }
            }
        }

        private void beendenMenu_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Callers must set dokument and dokumentReadOnly first. The open handle then blocks writes
        /// by others until CloseStream runs.
        /// </summary>
        private void OpenStream()
        {
            this.fileStream = new FileStream(
                this.dokument,
                FileMode.Open,
                this.dokumentReadOnly ? FileAccess.Read : FileAccess.ReadWrite,
                FileShare.Read);
        }

        /// <summary>
        /// Can be called repeatedly; it is used by OnFormClosing and Dispose.
        /// </summary>
        private void CloseStream()
        {
            if (this.fileStream != null)
                this.fileStream.Dispose();

            this.fileStream = null;
        }

        /// <summary>
        /// Keeps the "(*)" marker in the title in step with CanUndo after each edit.
        /// </summary>
        private void vallaliaTextControl_Changed(object sender, EventArgs e)
        {
            this.SetTitel();                       
        }

        private void pageSettingsMenu_Click(object sender, EventArgs e)
        {
            this.vallaliaTextControl.SectionFormatDialog();
        }

        /// <summary>
        /// The print job is named after the document once one exists, otherwise after the template.
        /// </summary>
        private void printMenu_Click(object sender, EventArgs e)
        {
            this.vallaliaTextControl.PrintEx(!string.IsNullOrEmpty(this.dokument)
                ? Path.GetFileNameWithoutExtension(this.dokument)
                : Path.GetFileNameWithoutExtension(this.vorlage));
        }

        /// <summary>
        /// Raised after every successful Save, once the file is written and the title is updated.
        /// </summary>
        protected virtual void OnDocumentSaved(EventArgs e)
        {
            if (this.DocumentSaved != null)
                this.DocumentSaved(this, e);
        }

        #region Baustein-Functions

        /// <summary>
        /// Lets the user pick a Baustein valid today for the configured Fachbereich, inserts its
        /// RTF at the caret and parses the document again.
        /// </summary>
        private void bausteinMenu_Click(object sender, EventArgs e)
        {
            using (KorrespondenzBausteinSelectorForm selector = new KorrespondenzBausteinSelectorForm(this.laufwerk, Korrespondenz.BausteinTypes.Korrespondenzbaustein, DateTime.Today, this.korrSettings.FachbereichId, true))
            {
                if (selector.ShowDialog(this) == DialogResult.OK)
                {
                    string txt = selector.SelectedBaustein.Baustein.Inhalt;

                    if (!string.IsNullOrEmpty(txt))
                    {
                        txt = ParseBaustein.TrimEndNewLines(txt);

                        // The formatting at the caret is captured before the insert, because
                        // loading RTF brings its own formatting.
                        object font1 = this.vallaliaTextControl.Selection.FontName;
                        object size1 = this.vallaliaTextControl.Selection.FontSize;
                        object bold1 = this.vallaliaTextControl.Selection.Bold;
                        object underline1 = this.vallaliaTextControl.Selection.Underline;
                        object italic1 = this.vallaliaTextControl.Selection.Italic;

                        // insert baustein
                        int startPos = this.vallaliaTextControl.Selection.Start;
                        this.vallaliaTextControl.Selection.Load(txt, TXTextControl.StringStreamType.RichTextFormat);
                        // Selection.Load leaves the caret after the inserted text, so the
                        // difference gives its length. Example: Start 100 before and 160 after
                        // gives a range of 60 characters starting at 100.
                        int length = this.vallaliaTextControl.Selection.Start - startPos;

                        // When the selector asks for the document font, the captured font, size
                        // and styles are applied to the inserted range.
                        if (selector.DocumentFont)
                        {
                            this.vallaliaTextControl.Selection = new TXTextControl.Selection(startPos, length);
                            this.vallaliaTextControl.Selection.FontName = (string)font1;
                            this.vallaliaTextControl.Selection.FontSize = (int)size1;
                            this.vallaliaTextControl.Selection.Bold = (bool)bold1;
                            this.vallaliaTextControl.Selection.Underline = (TXTextControl.FontUnderlineStyle)underline1;
                            this.vallaliaTextControl.Selection.Italic = (bool)italic1;
                        }

                        // Parses the whole document again, not just the inserted range, so fields
                        // inside the new text are filled.
                        this.CheckParseBausteine();

                        // set insert cursor
                        this.vallaliaTextControl.Selection = new TXTextControl.Selection(startPos, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the current selection into RTF without headers and footers and hands it to the
        /// Baustein editor as a new Baustein.
        /// </summary>
        private void korrSelEditMenu_Click(object sender, EventArgs e)
        {
            TXTextControl.Selection selection = this.vallaliaTextControl.Selection;

            if (selection != null && selection.Length > 0)
            {
                byte[] onlyselected;
                string rtfAsnew = string.Empty;

                // Saving and reloading through a temporary control isolates the selection, so
                // header removal and RTF export do not touch the open document.
                selection.Save(out onlyselected, TXTextControl.BinaryStreamType.InternalUnicodeFormat);

                using (VallaliaTextControl tmp = new VallaliaTextControl())
                {
                    tmp.Load(onlyselected, TXTextControl.BinaryStreamType.InternalUnicodeFormat);

                    tmp.HeadersAndFooters.Remove(TXTextControl.HeaderFooterType.Header | TXTextControl.HeaderFooterType.Footer | TXTextControl.HeaderFooterType.FirstPageHeader | TXTextControl.HeaderFooterType.FirstPageFooter);

                    tmp.Save(out rtfAsnew, TXTextControl.StringStreamType.RichTextFormat);
                }

                this.ShowKorrespondenzBaustein(rtfAsnew);
            }
        }

        /// <summary>
        /// Shows the "create from selection" item only when text is selected; the item is null when
        /// the context menu entries were not created.
        /// </summary>
        private void vallaliaTextContextMenu_Opening(object sender, CancelEventArgs e)
        {
            if (this.korrSelEditMenu != null)
                this.korrSelEditMenu.Visible = this.vallaliaTextControl.Selection != null && this.vallaliaTextControl.Selection.Length > 0;
        }

        protected virtual void OnBeforeBausteinParse(BeforeBausteinParseEventArgs e)
        {
            if (this.BeforeBausteinParse != null)
                this.BeforeBausteinParse(this, e);
        }

        /// <summary>
        /// Carries the ParseBaustein about to run, so subscribers can configure it before parsing.
        /// </summary>
        public class BeforeBausteinParseEventArgs : EventArgs
        {
            private readonly Baustein baustein;

            public BeforeBausteinParseEventArgs(Baustein baustein)
            {
                // A null Baustein is rejected at construction, so subscribers never receive an
                // empty event.
                if (baustein == null) throw new ArgumentNullException("baustein");
                this.baustein = baustein;
            }

            public Baustein Baustein
            {
                get { return this.baustein; }
            }
        }

        #endregion

        /// <summary>
        /// Also releases the file stream when the form is disposed without passing through
        /// OnFormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CloseStream();
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: the menu, button bar and ruler are docked at the top and the text
        /// control fills the rest. KeyPreview enables OnKeyUp, and Changed is wired to refresh the
        /// title.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip = new MenuStripEx();
            this.dateiToolStripMenuItem = new ToolStripMenuItem();
            this.speichernMenu = new ToolStripMenuItem();
            this.speichernRtfMenu = new ToolStripMenuItem();
            this.speichernStripSep = new ToolStripSeparator();
            this.pageSettingsMenu = new ToolStripMenuItem();
            this.printMenu = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.beendenMenu = new ToolStripMenuItem();
            this.rulerBar = new TXTextControl.RulerBar();
            this.buttonBar = new TXTextControl.ButtonBar();
            this.vallaliaTextControl = new VallaliaTextControl();
            this.vallaliaTextContextMenu = new VallaliaTextContextMenu();
            this.txtMainMenu = new TxtMainMenu();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new ToolStripItem[] {
            this.dateiToolStripMenuItem});
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new Size(706, 24);
            this.menuStrip.TabIndex = 3;
            this.menuStrip.Text = "menuStrip1";
            // 
            // dateiToolStripMenuItem
            // 
            this.dateiToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.speichernMenu,
            this.speichernRtfMenu,
            this.speichernStripSep,
            this.pageSettingsMenu,
            this.printMenu,
            this.toolStripSeparator2,
            this.beendenMenu});
            this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            this.dateiToolStripMenuItem.Size = new Size(46, 20);
            this.dateiToolStripMenuItem.Text = "Datei";
            // 
            // speichernMenu
            // 
            this.speichernMenu.Image = Resources.saveHS;
            this.speichernMenu.Name = "speichernMenu";
            this.speichernMenu.ShortcutKeys = Keys.S | Keys.Control;
            this.speichernMenu.Size = new Size(166, 22);
            this.speichernMenu.Text = "Speichern";
            this.speichernMenu.Click += new EventHandler(this.speichernMenu_Click);
            // 
            // speichernRtfMenu
            // 
            this.speichernRtfMenu.Image = Resources.saveHS;
            this.speichernRtfMenu.Name = "speichernRtfMenu";
            this.speichernRtfMenu.Size = new Size(166, 22);
            this.speichernRtfMenu.Text = "Speichern als RTF";
            this.speichernRtfMenu.Click += new EventHandler(this.speichernRtfMenu_Click);
            // 
            // speichernStripSep
            // 
            this.speichernStripSep.Name = "speichernStripSep";
            this.speichernStripSep.Size = new Size(163, 6);
            // 
            // pageSettingsMenu
            // 
            this.pageSettingsMenu.Name = "pageSettingsMenu";
            this.pageSettingsMenu.Size = new Size(166, 22);
            this.pageSettingsMenu.Text = "Seite einrichten...";
            this.pageSettingsMenu.Click += new EventHandler(this.pageSettingsMenu_Click);
            // 
            // printMenu
            // 
            this.printMenu.Name = "printMenu";
            this.printMenu.Size = new Size(166, 22);
            this.printMenu.Text = "Drucken...";
            this.printMenu.Click += new EventHandler(this.printMenu_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(163, 6);
            // 
            // beendenMenu
            // 
            this.beendenMenu.Name = "beendenMenu";
            this.beendenMenu.Size = new Size(166, 22);
            this.beendenMenu.Text = "Beenden";
            this.beendenMenu.Click += new EventHandler(this.beendenMenu_Click);
            // 
            // rulerBar
            // 
            this.rulerBar.Dock = DockStyle.Top;
            this.rulerBar.Location = new Point(0, 52);
            this.rulerBar.Name = "rulerBar";
            this.rulerBar.Size = new Size(706, 25);
            this.rulerBar.TabIndex = 4;
            this.rulerBar.Text = "rulerBar1";
            // 
            // buttonBar
            // 
            this.buttonBar.Dock = DockStyle.Top;
            this.buttonBar.Location = new Point(0, 24);
            this.buttonBar.Name = "buttonBar";
            this.buttonBar.Size = new Size(706, 28);
            this.buttonBar.TabIndex = 5;
            this.buttonBar.Text = "buttonBar1";
            // 
            // vallaliaTextControl
            // 
            this.vallaliaTextControl.ContextMenuStrip = this.vallaliaTextContextMenu;
            this.vallaliaTextControl.Dock = DockStyle.Fill;
            this.vallaliaTextControl.Font = new System.Drawing.Font("Arial", 10F);
            this.vallaliaTextControl.FullPasteEnabled = true;
            this.vallaliaTextControl.HeaderFooterActivationStyle = TXTextControl.HeaderFooterActivationStyle.ActivateDoubleClick;
            this.vallaliaTextControl.Location = new Point(0, 77);
            this.vallaliaTextControl.Name = "vallaliaTextControl";
            this.vallaliaTextControl.PageMargins.Bottom = 79;
            this.vallaliaTextControl.PageMargins.Left = 79;
            this.vallaliaTextControl.PageMargins.Right = 79;
            this.vallaliaTextControl.PageMargins.Top = 79;
            this.vallaliaTextControl.PageSize = new Size(827, 1169);
            this.vallaliaTextControl.RulerBarsVisible = false;
            this.vallaliaTextControl.Size = new Size(706, 302);
            this.vallaliaTextControl.SpellCheckerEnabled = true;
            this.vallaliaTextControl.TabIndex = 1;
            this.vallaliaTextControl.Text = "vallaliaTextControl1";
            this.vallaliaTextControl.TextFieldsDeleteable = true;
            this.vallaliaTextControl.ViewMode = TXTextControl.ViewMode.PageView;
            this.vallaliaTextControl.Changed += new EventHandler(this.vallaliaTextControl_Changed);
            // 
            // vallaliaTextContextMenu
            // 
            this.vallaliaTextContextMenu.VallaliaTextControl = this.vallaliaTextControl;
            this.vallaliaTextContextMenu.Name = "vallaliaTextContextMenu";
            this.vallaliaTextContextMenu.Size = new Size(290, 292);
            this.vallaliaTextContextMenu.Opening += new CancelEventHandler(this.vallaliaTextContextMenu_Opening);
            // 
            // txtMainMenu
            // 
            this.txtMainMenu.AutoSize = true;
            this.txtMainMenu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtMainMenu.VallaliaTextControl = this.vallaliaTextControl;
            this.txtMainMenu.Location = new Point(245, 0);
            this.txtMainMenu.MinimumSize = new Size(500, 0);
            this.txtMainMenu.Name = "txtMainMenu";
            this.txtMainMenu.Size = new Size(500, 24);
            this.txtMainMenu.TabIndex = 0;
            // 
            // KorrespondenzForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(706, 379);
            this.Controls.Add(this.vallaliaTextControl);
            this.Controls.Add(this.rulerBar);
            this.Controls.Add(this.buttonBar);
            this.Controls.Add(this.txtMainMenu);
            this.Controls.Add(this.menuStrip);
            this.InitializeSize = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "KorrespondenzForm";
            this.Text = "vallalia.Textverarbeitung";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
