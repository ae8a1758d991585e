/*
 * Edits one accounting template record together with its RTF document. Init must run first: it
 * stores the drive path, the owner (a Mandant id or an archive flag, never both) and the type, and
 * it fixes the file extension. A Display method then fills the editor. The record becomes the
 * DataSource of editorBindingSource, which keeps bezeichnungTxt in sync with it. The RTF document
 * goes through a temp file into txt. Save reverses this path inside one transaction, and IsChanged
 * combines txt's undo history with the record's own state.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Data;
using Vallalia.Kanzlei.Text;
using Vallalia.Rechnungswesen;

namespace Vallalia.Kanzlei.Text20
{
    internal partial class ReweVorlagenTxtEditorControl : UserControl
    {
        /// <summary>
        /// Set only by Init. DisplayNew copies these values into new records, and laufwerk opens
        /// every ManagerPool, so before Init it is null.
        /// </summary>
        private string laufwerk;
        private long mandantId;
        private ArchivKennzeichnen archiv;
        private ReweVorlagenTypen vorlageTyp;


        /// <summary>
        /// Re-raises bausteineControl's event with this control as sender; the same event args
        /// object is passed on, so handlers can change it for the inner control.
        /// </summary>
        public event EventHandler<BeforeBausteinEditableBaseShowedEventArgs> BeforBausteinEditableShowed;


        public ReweVorlagenTxtEditorControl()
        {
            this.InitializeComponent();

            this.CreateBindings();

            // wichtig nach InitializeComponent
            ToolStripManager.Merge(this.txtMenuStrip.MenuStrip, this.menuStrip);
            // Merge moves txtMenuStrip's items into menuStrip, so hiding the emptied strip removes
            // only a blank bar.
            this.txtMenuStrip.Visible = false;

            // The designer leaves "label1" in txt; clearing it and the undo history keeps that
            // text out of IsChanged and out of a later update in Save.
            this.txt.Text = String.Empty;
            this.txt.ClearUndo();
        }
        /// <summary>
        /// While DataSource is the type, the getter yields null, which makes Save return false and
        /// IsChanged false. Setting null goes back to the type, so the binding keeps its schema.
        /// </summary>
        public Vallalia.Rechnungswesen.ReweVorlagen Vorlage
        {
            get { return this.editorBindingSource.DataSource as ReweVorlagen; }
            private set { this.editorBindingSource.DataSource = (Object)value ?? typeof(ReweVorlagen); }
        }
        #region CreateBindings RemoveBindings

        private void CreateBindings()
        {
            ((System.ComponentModel.ISupportInitialize)this.editorBindingSource).BeginInit();

            // OnPropertyChanged writes every keystroke into Bezeichnung at once, so Save's empty
            // check sees the current text even while the box still has focus.
            this.bezeichnungTxt.DataBindings.Add("Text", this.editorBindingSource, "Bezeichnung",
                                                 false, DataSourceUpdateMode.OnPropertyChanged);

            ((System.ComponentModel.ISupportInitialize)this.editorBindingSource).EndInit();
        }
        /// <summary>
        /// Called from Dispose so the textbox no longer holds the binding source.
        /// </summary>
        private void RemoveBindings()
        {
            this.bezeichnungTxt.DataBindings.Clear();
        }

        #endregion
        #region Init

        /// <summary>
        /// Example extensions: null or "  " becomes "" and then Korrespondenz20.ExtVorlagen; "."
        /// becomes the same default; " rtf " becomes ".rtf"; ".doc" stays as it is.
        /// </summary>
        public void Init(String laufwerk, Beratung.BausteinKuerzelCollection kuerzel, Int64 mandantId, ArchivKennzeichnen archiv, ReweVorlagenTypen vorlageTyp, string vorlagenExtension)
        {
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }
            if ((mandantId == 0) && (archiv == ArchivKennzeichnen.None))
            {
                throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
            }
            if ((mandantId != 0) && (archiv != ArchivKennzeichnen.None))
            {
                throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");
            }
            if (vorlageTyp == ReweVorlagenTypen.Unknown)
            {
                throw new ArgumentException("Keinen Vorlagentyp angegeben.", nameof(vorlageTyp));
            }

            this.laufwerk = laufwerk;
            this.mandantId = mandantId;
            this.archiv = archiv;
            this.vorlageTyp = vorlageTyp;

            // DefaultFileExtension schon mal gescheit initialisieren, damit Save immer klappt irgendwie
            vorlagenExtension = String.Concat(vorlagenExtension).Trim();
            if ((vorlagenExtension.Length == 1) && (vorlagenExtension[0] == '.'))
            {
                vorlagenExtension = String.Empty;
            }
            this.DefaultFileExtension = String.IsNullOrEmpty(vorlagenExtension)
                                            ? Korrespondenz20.ExtVorlagen
                                            : vorlagenExtension;

            if (!this.DefaultFileExtension.StartsWith("."))
            {
                this.DefaultFileExtension = "." + this.DefaultFileExtension;
            }

            // Hands the drive and the shortcut collection to the building-block panel, which is
            // linked to txt in the designer.
            this.bausteineControl.Init(laufwerk, kuerzel);
        }

        #endregion	

        #region DisplayExisting DisplayCopy DisplayNew

        /// <summary>
        /// Opens a pool on laufwerk only for this one call and disposes it afterwards.
        /// </summary>
        public bool DisplayExisting(Int64 vorlageId)
        {
            if (vorlageId <= 0)
            {
                throw new ArgumentException("Ungültige Vorlagen-Id angegeben.", nameof(vorlageId));
            }

            using (var managerPool = new ManagerPool(this.laufwerk))
            {
                return this.DisplayExisting(managerPool, vorlageId);
            }
        }
        public bool DisplayExisting(ManagerPool managerPool, Int64 vorlageId)
        {
            if (managerPool == null)
            {
                throw new ArgumentNullException(nameof(managerPool));
            }
            if (vorlageId <= 0)
            {
                throw new ArgumentException("Ungültige Vorlagen-Id angegeben.", nameof(vorlageId));
            }

            ReweVorlagen vorlage;
            // An unknown id does not throw: the editor switches to a blank new record and the
            // caller gets false.
            if (!managerPool.GetManager<ReweVorlagenManager>().LoadList(new[] { vorlageId }).TryGetValue(vorlageId, out vorlage))
            { 
                this.DisplayNew();
                return false;
            }

            // The record is bound before the text loads, so a failing load leaves the record shown
            // next to the old, cleared text.
            this.Vorlage = vorlage;

            var tempFilePath = managerPool.GetManager<DokumentManager>().SaveToTempFile(vorlage.VorlageId);

            // RTF-Vorlage laden
            this.txt.Text = String.Empty;
            this.txt.LoadFromFileRtf(tempFilePath);
            this.txt.ClearUndo(); // kommt (eventuell) von aussen asynchron -> nicht nach dem Laden einfügen

            // Temporäre Datei wieder löschen
            Vallalia.IO.Path.TryDeleteFile(tempFilePath);
            return true;
        }

        /// <summary>
        /// Opens a pool on laufwerk only for this one call and disposes it afterwards.
        /// </summary>
        public bool DisplayCopy(Int64 vorlageId)
        {
            if (vorlageId <= 0)
            {
                throw new ArgumentException("Ungültige Vorlagen-Id angegeben.", nameof(vorlageId));
            }

            using (var managerPool = new ManagerPool(this.laufwerk))
            {
                return this.DisplayCopy(managerPool, vorlageId);
            }
        }
        public bool DisplayCopy(ManagerPool managerPool, Int64 vorlageId)
        {
            if (managerPool == null)
            {
                throw new ArgumentNullException(nameof(managerPool));
            }
            if (vorlageId <= 0)
            {
                throw new ArgumentException("Ungültige Vorlagen-Id angegeben.", nameof(vorlageId));
            }

            ReweVorlagen vorlage;
            if (!managerPool.GetManager<ReweVorlagenManager>().LoadList(new[] { vorlageId }).TryGetValue(vorlageId, out vorlage))
            {
                this.DisplayNew();
                return false;
            }

            // The copy is the fresh record from DisplayNew, with a new Guid and the owner and type
            // from Init. Only the description and the document content come from the original, for
            // example "Mahnung" becomes "Kopie - Mahnung".
            this.DisplayNew();
            this.Vorlage.Bezeichnung = "Kopie - " + vorlage.Bezeichnung;

            var tempFilePath = managerPool.GetManager<DokumentManager>().SaveToTempFile(vorlage.VorlageId);

            // RTF-Vorlage laden
            this.txt.Text = String.Empty;
            this.txt.LoadFromFileRtf(tempFilePath);
            this.txt.ClearUndo();

            // Temporäre Datei wieder löschen
            Vallalia.IO.Path.TryDeleteFile(tempFilePath);
            return true;
        }

        public void DisplayNew()
        {
            // Uses whatever Init stored. Without Init, the owner and type are default values.
            this.Vorlage = new ReweVorlagen
            {
                VorlagenGuid = Guid.NewGuid(),
                Archiv = this.archiv,
                MandantId = this.mandantId,
                Typ = this.vorlageTyp,
            };

            this.txt.Text = String.Empty;
            this.txt.ClearUndo(); // kommt (eventuell) von aussen asynchron -> nicht nach dem Laden einfügen
        }
        public bool DisplayNewFile(String fileName)
        {
            // Runs first, so the editor shows a new empty record even when the method returns
            // false.
            this.DisplayNew();

            if (String.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return false;
            }

            try
            {
                // RTF-Datei laden
                this.txt.LoadFromFileRtf(fileName);
                this.txt.ClearUndo();
                return true;
            }
            catch
            {
                this.txt.Text = String.Empty;
                this.txt.ClearUndo();
                return false;
            }
        }

        #endregion
        #region Save

        /// <summary>
        /// Opens a pool on laufwerk only for this one call and disposes it afterwards.
        /// </summary>
        public Boolean Save()
        {
            using (var managerPool = new ManagerPool(this.laufwerk))
            {
                return this.Save(managerPool);
            }
        }

        public Boolean Save(ManagerPool managerPool)
        {
            var vorlage = this.Vorlage;
            if (vorlage == null)
            {
                return false;
            }

            // A missing description stops the save before any file or database work.
            if (String.IsNullOrEmpty(vorlage.Bezeichnung))
            {
                MessageBox.Show(this, "Bitte eine Bezeichnung angeben.", "Keine Bezeichnung angeben", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // GetTempFileName creates an empty file, and SaveToFileRtf then overwrites it with the
            // editor content.
            var tempFilePath = System.IO.Path.GetTempFileName();
            try
            {
            this.txt.SaveToFileRtf(tempFilePath);

            // Änderungen uebernehmen:
            using (VallaliaDbTransaction tr = managerPool.StartTransaction())
            {
                // Id 0 marks a record that has not been stored yet. Its document is created first,
                // so the inserted record can point to it. The file name is built from the
                // description plus DefaultFileExtension.
                if (vorlage.Id == 0)
                {
                    // Keine VorlagenId - also neuer Eintrag
                    var dokument = managerPool.GetManager<DokumentManager>().CreateDokument(
                        tempFilePath,
                        Korrespondenz20.CreateQualifiedName(vorlage.Bezeichnung) + this.DefaultFileExtension,
                        DateTime.Now,
                        DokumentHerkunft.Textbausteine);
                    vorlage.Vorlage = (DokBase)dokument;

                    managerPool.GetManager<ReweVorlagenManager>().InsertNew(vorlage);
                }
                else
                {
                    // Record and content are checked apart: a changed description alone skips the
                    // document rewrite, and edited text alone skips the record update.
                    if (vorlage.Changed)
                    {
                        managerPool.GetManager<ReweVorlagenManager>().UpdateExisting(vorlage);
                    }

                    // Undo or redo history is the only content dirty marker, because every Display
                    // method and every successful Save clear it.
                    if (this.txt.CanUndo || this.txt.CanRedo)
                    {
                        var dokument = managerPool.GetManager<DokumentManager>().LoadDokument(vorlage.VorlageId);
                        managerPool.GetManager<DokumentManager>().UpdateFromFile(dokument, tempFilePath);
                    }
                }

                // The commit runs only when a transaction object was returned. If the block is
                // left by an exception, nothing is committed, and the temp file further down is
                // still deleted.
                if (tr != null)
                {
                    tr.Commit();
                }
            }
            }
            finally
            {
                // Aufräumen in temporärer Datei
                Vallalia.IO.Path.TryDeleteFile(tempFilePath);
            }
            // Only reached when no exception occurred, so after a failed save Changed and the undo
            // history still make IsChanged true.
            vorlage.Changed = false;
            this.txt.ClearUndo(); // sonst ist das Dokument gleich wieder dirty (bzw. "speichern" ist gleich wieder aktiv)
            return true;
        }

        #endregion
        #region Neue MenuStrip - zurzeit invisible

        private void pageSetupStripMenu_Click(object sender, EventArgs e)
        {
            // Opens the text control's section format dialog on its page tab, where page size and
            // margins are set.
            this.txt.InternalControl.SectionFormatDialog((int)TXTextControl.SectionFormatDialogPages.Page);
        }

        #endregion
        #region Bausteine

        private void bausteineControl_BeforBausteinEditableShowed(object sender, BeforeBausteinEditableBaseShowedEventArgs e)
        {
            this.BeforBausteinEditableShowed?.Invoke(this, e);
        }

        #endregion  


        /// <summary>
        /// False while no record is bound. Otherwise true for a record not yet stored, a changed
        /// record, or text with undo or redo history.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return this.Vorlage != null && (this.txt.CanUndo || this.txt.CanRedo || this.Vorlage.Id == 0 || this.Vorlage.Changed);
            }
        }

        /// <summary>
        /// After Init it always starts with "."; Save adds it to the name of each newly created
        /// document.
        /// </summary>
        public string DefaultFileExtension { get; private set; }
    }
}
