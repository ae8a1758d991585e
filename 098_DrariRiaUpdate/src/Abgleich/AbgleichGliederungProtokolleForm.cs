/*
 * Shows the archive-adjustment protocols for either the Kanzlei archive or one client. The
 * constructor fixes which of the two was chosen. OnShown then checks permission and loads the
 * Gliederungen and the adjustment documents through one ManagerPool. It joins them by GliederungId
 * into DisplayableProtokoll rows, sorts them newest first and binds them to the grid, where a
 * double-click opens a protocol. A hotline mode, switched on with Ctrl+Alt+H after a password
 * prompt, is the state that lets the grid's context menu open and save a protocol's backup
 * document to a file.
 */
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using DrariRia.Update.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DrariRia.Update.Abgleich
{
    /// <summary>
    /// Liste der Protokolle der Archivabgleiche einer Gliederung.
    /// </summary>
    internal class AbgleichGliederungProtokolleForm
        : PositionedForm
    {
        /// <summary>
        /// Kept as UTF-8 bytes and decoded again in OnKeyDown, where each entry in the hotline
        /// password prompt is compared with it using String.Equals.
        /// </summary>
        private readonly byte[] bsEinst = Encoding.UTF8.GetBytes("<HOTLINE_PASSWORD>");

        private readonly String laufwerk;
        private readonly ArchivKennzeichnen archivKennzeichen;
        /// <summary>
        /// The constructor makes this non-zero exactly when archivKennzeichen is None, so it is 0
        /// whenever an archive was chosen.
        /// </summary>
        private readonly Int64 mandantId;
        /// <summary>
        /// Starts false for every form instance and changes only in OnKeyDown; both context-menu
        /// handlers read it.
        /// </summary>
        private Boolean hotlinemode;


        /// <summary>
        /// Erstellt eine Instanz von <see cref="AbgleichGliederungProtokolleForm"/>.
        /// </summary>
        /// <param name="laufwerk">das Zentrallaufwerk, z.B. "X:".</param>
        /// <param name="archivKennzeichen">gibt an, welches Archiv ausgewählt wurde. Weder vallalia noch ein Mandant dürfen ausgewählt sein.</param>
        /// <param name="mandantId">die Id des Mandanten dessen Archiv ausgewählt wurde. 0, falls ein Archiv ausgewählt wurde.</param>
        public AbgleichGliederungProtokolleForm(
           String laufwerk,
           ArchivKennzeichnen archivKennzeichen,
           Int64 mandantId)
        {
            this.InitializeComponent();

            // Exactly one of client and archive must be given, and the vallalia archive is
            // refused. OnShown relies on this when it picks a branch.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }
            if (mandantId == 0 && archivKennzeichen == ArchivKennzeichnen.None)
            {
                throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
            }
            if (mandantId != 0 && archivKennzeichen != ArchivKennzeichnen.None)
            {
                throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");
            }
            if (archivKennzeichen == ArchivKennzeichnen.vallalia)
            {
                throw new ArgumentException("Aufruf mit vallalia Archiv nicht möglich.");
            }

            this.Font = SystemFonts.MessageBoxFont;
            this.Icon = Resources.abgleich1;
            this.laufwerk = laufwerk;
            this.archivKennzeichen = archivKennzeichen;
            this.mandantId = mandantId;
        }


        /// <summary>
        /// Gibt das markierte Protokoll zurück.
        /// </summary>
        private DisplayableProtokoll SelectedProtokoll
        {
            get
            {
                // grid.Row is -1 when there is no current row. The as cast also yields null when a
                // row's data item is not a DisplayableProtokoll, so callers need only a null
                // check.
                if (this.grid.Row >= 0)
                {
                    return this.grid.Rows[this.grid.Row].DataSource as DisplayableProtokoll;
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Hier die gewünschten Daten laden.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            /* Damit sich die Form erst refreshed, bevor irgendwelche Daten geladen werden, um ggf. eine Exception anzuzeigen. */
            this.Refresh();

            // Any failure while loading, including an unknown client id, is shown by
            // ExceptionHandler and closes the form, and the grid is then never bound.
            try
            {
                /* Gliederungen des Archivs laden, für die Bezeichnung. */
                Dictionary<Int64, GliederungBase> dicGliederungen = new Dictionary<long, GliederungBase>();
                /* Abgleichdokumente laden. */
                Dictionary<Int64, GliederungAbgleichDokument> dicAbgleiche = new Dictionary<long, GliederungAbgleichDokument>();

                List<DisplayableProtokoll> listDisplayable = new List<DisplayableProtokoll>();

                // The pool lives only for the loading. It is disposed before the grid is bound,
                // and also when a missing permission leads to an early return below.
                using (ManagerPool managerPool = new ManagerPool(this.laufwerk))
                {
                    switch (this.archivKennzeichen)
                    {
                        case ArchivKennzeichnen.vallalia:
                            this.Text = "Protokolle der Archivabgleiche des vallalia-Archives";
                            break;
                        case ArchivKennzeichnen.Kanzlei:
                            this.Text = "Protokolle der Archivabgleiche des Kanzlei-Archives";
                            /* Zunächst Berechtigung prüfen. */
                            if (AbgleichGliederungManagement.HasAssignGliederungPermissionKanzlei(this.laufwerk, true) == false)
                            {
                                // Closing here ends the form before any data is loaded, and the
                                // return leaves the using block, which disposes the pool.
                                this.Close();
                                return;
                            }

                            // The join below uses only the values of the protocol dictionary and
                            // matches each one's GliederungId against the keys of the Gliederung
                            // dictionary.
                            dicGliederungen = managerPool.GetManager<GliederungManager>().LoadListArchiv(this.archivKennzeichen);
                            dicAbgleiche = managerPool.GetManager<GliederungAbgleichDokumentManager>().LoadProtokolleArchiv(this.archivKennzeichen);
                            break;
                        // This branch handles the client case. LoadList is asked for the single
                        // id, and a missing entry becomes an ArgumentException that the catch
                        // below shows.
                        default:
                            /* Mandantenobjekt laden. */
                            Mandant Mandant = null;
                            if (managerPool.GetManager<MandantManager>().LoadList(new Int64[] { this.mandantId }).TryGetValue(this.mandantId, out Mandant) == false)
                            {
                                throw new ArgumentException("Mandant mit der Id " + this.mandantId + " konnte nicht geladen werden.");
                            }
                            this.Text = "Protokolle der Archivabgleiche der Gliederungen des Mandanten " + Mandant.Nummer + "(" + Mandant.Bezeichnung + ")";
                            /* Zunächst Berechtigung prüfen. */
                            if (AbgleichGliederungManagement.HasAssignGliederungPermissionMandant(this.laufwerk, this.mandantId, true) == false)
                            {
                                this.Close();
                                return;
                            }
                            dicGliederungen = managerPool.GetManager<GliederungManager>().LoadListMandant(this.mandantId);
                            dicAbgleiche = managerPool.GetManager<GliederungAbgleichDokumentManager>().LoadProtokolleMandant(this.mandantId);
                            break;
                    }

                    // Protocols whose GliederungId has no entry in dicGliederungen are skipped.
                    // With Gliederungen 1 and 2 loaded and protocols for 1, 2 and 3, only two rows
                    // appear. The creating user is looked up per protocol from ErstelltVon.
                    foreach (GliederungAbgleichDokument gad in dicAbgleiche.Values)
                    {
                        GliederungBase gliederung;
                        if (dicGliederungen.TryGetValue(gad.GliederungId, out gliederung))
                        {
                            listDisplayable.Add(new DisplayableProtokoll(gad, gliederung, managerPool.GetUserFromUserId(gad.ErstelltVon)));
                        }
                    }
                    // Uses DisplayableProtokoll.CompareTo, so the newest protocol ends up in the
                    // first data row.
                    listDisplayable.Sort();
                }

                /* Grid füllen. */
                this.grid.DataSource = listDisplayable;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }


        #region X ### X EventHandler ### X ###


        /// <summary>
        /// Für den Hotlinemode.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // This works while the grid has focus because InitializeComponent sets KeyPreview, so
            // the form receives key events before its controls.
            base.OnKeyDown(e);
            /* Strg+Alt+h */
            if (e.Control && e.Alt && e.KeyCode == Keys.H)
            {
                /* Ausschalten. */
                if (this.hotlinemode)
                {
                    this.hotlinemode = false;
                }
                /* Einschalten. */
                else
                {
                    // The delegate checks each entry in the dialog against the decoded bsEinst.
                    // Hotline mode is switched on only when the dialog returns a non-empty text,
                    // and a second Ctrl+Alt+H switches it off without any prompt.
                    if (string.IsNullOrEmpty(
                        PasswortDialog.GetPasswort(
                            this,
                            "Hotline Modus",
                            string.Empty,
                            delegate(String item)
                            {
                                return String.Equals(item, Encoding.UTF8.GetString(this.bsEinst));
                            })
                        ) == false)
                    {
                        hotlinemode = true;
                    }
                }
            }
        }


        private void BeendenBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        private void Grid_DoubleClick(object sender, EventArgs e)
        {
            // When SelectedProtokoll is null nothing happens. Otherwise the protocol document is
            // opened by its ProtokollId from the central drive.
            DisplayableProtokoll dp = this.SelectedProtokoll;
            if (dp == null)
            {
                return;
            }
            /* Protokoll anzeigen. */
            DokumentManager.OpenDokument(this.laufwerk, true, dp.AbgleichDokument.ProtokollId, 0L);
        }


        /// <summary>
        /// Cancelling keeps the menu closed, so its single save item is reachable only in hotline
        /// mode on a row with a backup. With no selection, a null document or SicherungId 0, the ??
        /// yields 0 and the menu stays shut.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            /* Abbruch, falls gar keine Sicherung vorhanden ist. */
            e.Cancel = (this.hotlinemode == false || (this.SelectedProtokoll?.AbgleichDokument?.SicherungId ?? 0) == 0);
        }


        private void HotlinemodeSicherungSpeichernUnterStripMenu_Click(object sender, EventArgs e)
        {
            // Repeats the checks of ContextMenuStrip_Opening, so this handler does not depend on
            // that event having run first.
            if (this.hotlinemode == false)
            {
                return;
            }

            Int64 sicherungId = this.SelectedProtokoll?.AbgleichDokument?.SicherungId ?? 0;
            if (sicherungId == 0)
            {
                MessageBox.Show(this, "Keine Sicherungsdatei vorhanden.", "Sicherung speichern", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                // A new pool is opened because the one from OnShown was disposed when loading
                // finished.
                using (ManagerPool pool = new ManagerPool(this.laufwerk))
                {
                    /* Dokument laden. */
                    Dokument dok = pool.GetManager<DokumentManager>().LoadDokument(sicherungId);
                    // A null document means the id led to nothing loadable, so the message names
                    // the id and nothing is saved.
                    if (dok == null)
                    {
                        MessageBox.Show(this,
                                        "Sicherung laut Id " + sicherungId + " konnte nicht ermittelt werden.",
                                        "Sicherung speichern",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                        return;
                    }

                    using (SaveFileDialog d = new SaveFileDialog())
                    {
                        // The dialog proposes the stored file name. The file is written and
                        // confirmed only when the user presses OK, so cancelling leaves no file
                        // and shows no message.
                        d.FileName = dok.Dateiname;
                        if (d.ShowDialog(this) == DialogResult.OK)
                        {
                            pool.GetManager<DokumentManager>().SaveToFile(dok, d.FileName, null, null);
                            MessageBox.Show(this,
                                            "Sicherung wurde gespeichert.",
                                            "Sicherung speichern",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike OnShown, an error here leaves the form open, so the user can retry or
                // pick another row.
                ExceptionHandler.Show(this, ex);
            }
        }


        #endregion


        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Owns the components created with it, here the context menu strip, so Dispose releases
        /// them together.
        /// </summary>
        private IContainer components;
        private ProfessionalFlexGrid grid;
        private Panel panel1;
        private Button beendenBn;
        private ContextMenuStrip hotlinemodeContextMenuStrip;
        private ToolStripMenuItem hotlinemodeSicherungSpeichernUnterStripMenu;


        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The grid columns come from the resource string grid.ColumnInfo because
        /// AutoGenerateColumns is off. The grid is read-only, selects whole rows and carries the
        /// hotline context menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AbgleichGliederungProtokolleForm));
            this.grid = new ProfessionalFlexGrid();
            this.hotlinemodeContextMenuStrip = new ContextMenuStrip(this.components);
            this.hotlinemodeSicherungSpeichernUnterStripMenu = new ToolStripMenuItem();
            this.panel1 = new Panel();
            this.beendenBn = new Button();
            ((ISupportInitialize)(this.grid)).BeginInit();
            this.hotlinemodeContextMenuStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.AllowSorting = AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.AutoSearch = AutoSearchEnum.FromCursor;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.ContextMenuStrip = this.hotlinemodeContextMenuStrip;
            this.grid.Dock = DockStyle.Fill;
            this.grid.DrawMode = DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.Location = new Point(0, 0);
            this.grid.Name = "grid";
            this.grid.ReselectWithRightMouse = true;
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = SelectionModeEnum.Row;
            this.grid.Size = new Size(564, 189);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.DoubleClick += new EventHandler(this.Grid_DoubleClick);
            // 
            // hotlinemodeContextMenuStrip
            // 
            this.hotlinemodeContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.hotlinemodeSicherungSpeichernUnterStripMenu});
            this.hotlinemodeContextMenuStrip.Name = "contextMenuStrip";
            this.hotlinemodeContextMenuStrip.Size = new Size(223, 26);
            this.hotlinemodeContextMenuStrip.Opening += new CancelEventHandler(this.ContextMenuStrip_Opening);
            // 
            // hotlinemodeSicherungSpeichernUnterStripMenu
            // 
            this.hotlinemodeSicherungSpeichernUnterStripMenu.Name = "hotlinemodeSicherungSpeichernUnterStripMenu";
            this.hotlinemodeSicherungSpeichernUnterStripMenu.Size = new Size(222, 22);
            this.hotlinemodeSicherungSpeichernUnterStripMenu.Text = "Sicherung Speichern unter...";
            this.hotlinemodeSicherungSpeichernUnterStripMenu.Click += new EventHandler(this.HotlinemodeSicherungSpeichernUnterStripMenu_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.beendenBn);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 189);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(564, 43);
            this.panel1.TabIndex = 1;
            // 
            // beendenBn
            // 
            this.beendenBn.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.beendenBn.Location = new Point(477, 6);
            this.beendenBn.Name = "beendenBn";
            this.beendenBn.Size = new Size(75, 23);
            this.beendenBn.TabIndex = 0;
            this.beendenBn.Text = "Beenden";
            this.beendenBn.UseVisualStyleBackColor = true;
            this.beendenBn.Click += new EventHandler(this.BeendenBn_Click);
            // 
            // AbgleichGliederungProtokolleForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(564, 232);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MinimumSize = new Size(580, 270);
            this.Name = "AbgleichGliederungProtokolleForm";
            this.Text = "Protokolle Archivabgleich";
            ((ISupportInitialize)(this.grid)).EndInit();
            this.hotlinemodeContextMenuStrip.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion


        #region ### Hilfsklasse

        /// <summary>
        /// Wraps one protocol with its Gliederung and creating user so the grid can bind to flat
        /// read-only properties. The constructor rejects a null protocol or Gliederung but accepts
        /// a null user.
        /// </summary>
        private sealed class DisplayableProtokoll
            : IComparable<DisplayableProtokoll>
        {
            private readonly GliederungAbgleichDokument abgleichDokument;
            private readonly GliederungBase gliederung;
            private readonly IDbUser abgleichVon;


            internal DisplayableProtokoll(GliederungAbgleichDokument abgleichDokument, GliederungBase gliederung, IDbUser abgleichVon)
            {
                if (abgleichDokument == null)
                    throw new System.ArgumentNullException("abgleichDokument");
                if (gliederung == null)
                    throw new System.ArgumentNullException("gliederung");

                this.abgleichDokument = abgleichDokument;
                this.gliederung = gliederung;
                this.abgleichVon = abgleichVon;
            }

            public Int32 Nummer
            {
                get { return this.gliederung.Nummer; }
            }

            public String Bezeichnung
            {
                get { return this.gliederung.Bezeichnung; }
            }

            public DateTime AbgleichAm
            {
                get { return this.abgleichDokument.ErstelltAm; }
            }

            public String AbgleichVon
            {
                get
                {
                    // A null user gives an empty cell instead of an exception.
                    if (this.abgleichVon == null)
                    {
                        return String.Empty;
                    }
                    else
                    {
                        return this.abgleichVon.DisplayName;
                    }
                }
            }

            public GliederungAbgleichDokument AbgleichDokument
            {
                get { return this.abgleichDokument; }
            }

            public GliederungBase Gliederung
            {
                get { return this.gliederung; }
            }

            public int CompareTo(DisplayableProtokoll other)
            {
                // Compares other with this instead of this with other, so List.Sort orders by
                // ErstelltAm descending. A protocol created at 10:00 sorts before one created at
                // 09:00.
                return other.abgleichDokument.ErstelltAm.CompareTo(this.abgleichDokument.ErstelltAm);
            }
        }

        #endregion
    }
}
