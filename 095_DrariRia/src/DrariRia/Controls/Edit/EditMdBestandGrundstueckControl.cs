/*
 * Edits one MdBestandGrundstueck in a three-tab user control: general fields bound through
 * grundstueckBindingSource, plus two list tabs for its Sicherheiten and Versicherungen, each shown
 * in a flex grid with a detail area below. A host calls Initialize with laufwerk and mandantId
 * before Display, because Display and the selector buttons pass those values to managers and
 * dialogs. Display swaps the data sources of the three binding sources and selects the first row
 * of each grid. After that, selection changes in a grid or binding source call SetSicherheit or
 * SetVersicherung to show or enable the detail controls for that item. Adding builds an item of
 * the chosen kind through the collection, while removing either drops an unsaved item or flags a
 * saved one Geloescht. DataValidating marks each tab whose part of the model reports an error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Vallalia;
using Vallalia.Anlag.Lib;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

using Properties = global::Vallalia.Properties;
namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Represents a user control for editing grundstueck instances.
    /// </summary>
    public class EditMdBestandGrundstueckControl : UserControl
    {
        #region Contructor

        /// <summary>
        /// Initializes a new instance of <see cref="EditMdBestandGrundstueckControl" /> class.
        /// </summary>
        public EditMdBestandGrundstueckControl()
        {
            // The designer setup has to run first, since every later step reaches its controls,
            // grids and binding sources.
            InitializeComponent();
            BackColor = VallaliaColorTable.StammBackColor;

            // DataValidating assigns this "Error" key to a tab's ImageKey, and the tab control
            // draws from this image list, so the key and the image must stay registered here.
            imageList.Images.Add("Error", Properties.Resources.Error);
            // Each tab page takes the control's back color set above, so the pages match the
            // control.
            foreach (TabPage tp in tabControl.TabPages)
            {
                tp.BackColor = BackColor;
            }

            // The date maps must be on the grid columns and the date bindings created before
            // Display puts any data into the binding sources.
            CreateDataMap();
            CreateBindings();

            // One menu item per Sicherheit kind is added to the add button's drop-down, labelled
            // by the converter's text for that value; Keine is skipped, so it can never be added
            // from the menu.
            artSicherheitDesc = new DescriptiveEnumConverter(typeof(MdBestandArtSicherheit));
            foreach (MdBestandArtSicherheit art in Enum.GetValues(typeof(MdBestandArtSicherheit)))
            {
                if (art == MdBestandArtSicherheit.Keine) continue;
                var toolStripMenuItem = new SicherheitToolStripMenuItem(
                    artSicherheitDesc.ConvertToString(art),
                    art,
                    null, addSicherheitToolStripDropDownButton_Click);
                addSicherheitToolStripDropDownButton.DropDownItems.Add(toolStripMenuItem);
            }

            // Versicherung kinds get the same treatment: Keine is left out, and each other value
            // becomes a VersicherungToolStripMenuItem that carries its kind to the click handler.
            versicherungsartDesc = new DescriptiveEnumConverter(typeof(MdBestandVersicherungsart));
            foreach (MdBestandVersicherungsart art in Enum.GetValues(typeof(MdBestandVersicherungsart)))
            {
                if (art == MdBestandVersicherungsart.Keine) continue;
                var toolStripMenuItem = new VersicherungToolStripMenuItem(
                    versicherungsartDesc.ConvertToString(art),
                    art,
                    null, addVersicherungToolStripDropDownButton_Click);
                addVersicherungToolStripDropDownButton.DropDownItems.Add(toolStripMenuItem);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current editing grundstueck instance.
        /// </summary>
        public MdBestandGrundstueck CurrentEditGrundstueck
        {
            // Null until Display has been called.
            get { return grundstueck; }
        }

        /// <summary>
        /// Returns the item bound to the current grid row, or null when no row is current or that
        /// row carries no MdBestandSicherheit.
        /// </summary>
        private MdBestandSicherheit SelectedSicherheit
        {
            get
            {
                return sicherheitenGrid.Row > -1
                    ? sicherheitenGrid.Rows[sicherheitenGrid.Row].DataSource as MdBestandSicherheit
                    : null;
            }
        }

        /// <summary>
        /// Same lookup as SelectedSicherheit for the Versicherung grid; callers must handle null.
        /// </summary>
        private MdBestandVersicherung SelectedVersicherung
        {
            get
            {
                return versicherungGrid.Row > -1
                    ? versicherungGrid.Rows[versicherungGrid.Row].DataSource as MdBestandVersicherung
                    : null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize these control.
        /// </summary>
        /// <param name="laufwerk">Current user laufwerk.</param>
        /// <param name="mandantId">Current user mandant id.</param>
        public void Initialize(string laufwerk, long mandantId)
        {
            // An empty laufwerk is also rejected with ArgumentNullException, so both null and
            // empty fail here.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }

            // Only zero is refused; any other value, negative included, is accepted.
            if (mandantId == 0)
            {
                throw new ArgumentException("mandantId");
            }

            // Both values are only stored here; Display, the selector dialogs and wgSelButton read
            // them later, so this call has to come before those.
            this.laufwerk = laufwerk;
            this.mandantId = mandantId;
        }

        /// <summary>
        /// Displays a <see cref="MdBestandGrundstueck" /> instance.
        /// </summary>
        /// <param name="grundstueck">A <see cref="MdBestandGrundstueck" /> instance.</param>
        public void Display(MdBestandGrundstueck grundstueck)
        {
            // Passing the same instance again does nothing and the grids keep their selection; a
            // different instance replaces all three data sources.
            if (this.grundstueck == grundstueck) return;

            this.bezeichnungTextBox.Focus();

            // Mandant and its Wirtschaftsjahre are loaded on demand through one ManagerPool, which
            // is disposed at the end of the block; when both are already loaded, no pool is
            // opened.
            if (!grundstueck.MandantLoaded || !grundstueck.Mandant.WirtschaftsjahreLoaded)
            {
                using (var manPool = new ManagerPool(laufwerk))
                {
                    // The Mandant is loaded first, because the next check reads
                    // grundstueck.Mandant.
                    if (!grundstueck.MandantLoaded)
                    {
                        manPool.GetManager<MdBestandGrundstueckManager>().LoadMandant(grundstueck, false);
                    }

                    if (!grundstueck.Mandant.WirtschaftsjahreLoaded)
                    {
                        manPool.GetManager<MandantManager>().LoadWirtschaftsjahre(grundstueck.Mandant);
                    }
                }
            }

            // The field and the data sources are set only after loading succeeded, so an exception
            // above leaves the previous object on screen.
            this.grundstueck = grundstueck;
            this.grundstueckBindingSource.DataSource = this.grundstueck;
            // The grids use these binding sources as their DataSource, so assigning the
            // collections refills them.
            this.sicherheitenBindingSource.DataSource = this.grundstueck.Sicherheiten;
            this.versicherungBindingSource.DataSource = this.grundstueck.Versicherungen;

            //Initalisierung select auf erste Zeile.
            if (sicherheitenGrid.Rows.Count > 1)
            {
                // With no data the grid holds one row, so row 1 is the first item and is selected
                // only when Rows.Count shows at least one item.
                sicherheitenGrid.Select(1, 0, true);
            }
            // Called directly so the detail panels also match an empty list: nothing is selected,
            // SelectedSicherheit is null, and the panels end up disabled or hidden.
            SetSicherheit(SelectedSicherheit);

            if (versicherungGrid.Rows.Count > 1)
            {
                versicherungGrid.Select(1, 0, true);
            }
            // With no insurance rows, SelectedVersicherung is null and the detail panel is
            // disabled.
            SetVersicherung(SelectedVersicherung);
        }

        /// <summary>
        /// Validiert die Eingaben des Controls.
        /// </summary>
        /// <returns></returns>
        public bool DataValidating()
        {
            // With no displayed object there is nothing to check, and false is returned.
            if (grundstueck == null)
            {
                return false;
            }


            // b becomes true when any part reports an error, so the return value means that errors
            // were found.
            bool b = false;

            // All three tab icons are cleared first, so a tab that was corrected since the last
            // call loses its error mark.
            allgemeinTabPage.ImageKey = string.Empty;
            sicherheitTabPage.ImageKey = string.Empty;
            versicherungTabPage.ImageKey = string.Empty;

            // ErrorWithoutCollections covers only the general fields, and the two collections are
            // checked separately so that each error lands on its own tab. Example: an error only
            // in Versicherungen marks versicherungTabPage, leaves the other two tabs blank and
            // returns true.
            if (!string.IsNullOrEmpty(grundstueck.ErrorWithoutCollections))
            {
                allgemeinTabPage.ImageKey = "Error";
                b = true;
            }

            if (!string.IsNullOrEmpty(grundstueck.Sicherheiten.Error))
            {
                sicherheitTabPage.ImageKey = "Error";
                b = true;
            }

            if (!string.IsNullOrEmpty(grundstueck.Versicherungen.Error))
            {
                versicherungTabPage.ImageKey = "Error";
                b = true;
            }

            return b;
        }

        #endregion

        #region EventHandling
        /// <summary>
        /// Occurs when the value for the Text property of the grundstueck instance changes. 
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn Änderungen an der Bezeichnung vom Bestand vorgenommen wird.")]
        public event EventHandler BezeichnungChanged;

        #endregion

        #region Helper

        private void CreateBindings()
        {
            // Setting the element type before any data exists gives the binding sources a property
            // list, so the bindings below can resolve DatumAb, Beginn and the other names.
            sicherheitenBindingSource.DataSource = typeof(MdBestandSicherheit);
            versicherungBindingSource.DataSource = typeof(MdBestandVersicherung);

            // BeginInit and EndInit bracket the binding setup, and EndInit is called in reverse
            // order.
            sicherheitenBindingSource.BeginInit();
            versicherungBindingSource.BeginInit();


            // Dates are written back only on validation. Each binding's Format handler blanks
            // DateTime.MaxValue, so an open end shows as an empty text box.
            datumAbTextBox.DataBindings.Add("Text", sicherheitenBindingSource, "DatumAb", true, DataSourceUpdateMode.OnValidation)
                .Format += bindingDate_Format;

            datumBisTextBox.DataBindings.Add("Text", sicherheitenBindingSource, "DatumBis", true, DataSourceUpdateMode.OnValidation)
                .Format += bindingDate_Format;

            beginnTxtBox.DataBindings.Add("Text", versicherungBindingSource, "Beginn", true, DataSourceUpdateMode.OnValidation)
             .Format += bindingDate_Format;

            endeTextBox.DataBindings.Add("Text", versicherungBindingSource, "Ende", true, DataSourceUpdateMode.OnValidation)
                .Format += bindingDate_Format;

            versicherungBindingSource.EndInit();
            sicherheitenBindingSource.EndInit();

        }

        private void CreateDataMap()
        {
            // Both DateTime.MinValue and DateTime.MaxValue are mapped to an empty string, so the
            // grids show a blank cell instead of those extreme dates; all four columns share this
            // one dictionary.
            var dateMap = new Dictionary<DateTime, string>();
            dateMap.Add(DateTime.MinValue.Date, string.Empty);
            dateMap.Add(DateTime.MaxValue.Date, string.Empty);

            // These column names have to exist in the grids' ColumnInfo loaded from the resources.
            sicherheitenGrid.Cols["DatumAb"].DataMap = dateMap;
            sicherheitenGrid.Cols["DatumBis"].DataMap = dateMap;
            versicherungGrid.Cols["Beginn"].DataMap = dateMap;
            versicherungGrid.Cols["Ende"].DataMap = dateMap;
        }

        private void bindingDate_Format(object sender, ConvertEventArgs e)
        {
            // Only the displayed value changes; the bound object keeps its date. Example: a
            // DatumBis of DateTime.MaxValue becomes null and shows as an empty box, while
            // DateTime.MinValue passes through unchanged here, unlike in the grid map.
            if (e.Value is DateTime)
            {
                if (((DateTime) e.Value).Date == DateTime.MaxValue.Date)
                {
                    e.Value = null;
                }
            }
        }

        #endregion

        #region Sicherheiten TabPage

        #region ToolStripMenuItem

        /// <summary>
        /// Menu item that carries the Sicherheit kind it was built for, so one shared click handler
        /// can tell the items apart.
        /// </summary>
        internal class SicherheitToolStripMenuItem : ToolStripMenuItem
        {
            private readonly MdBestandArtSicherheit art;

            public SicherheitToolStripMenuItem(
                string text,
                MdBestandArtSicherheit art,
                Image image,
                EventHandler onClick)
                : base(text, image, onClick)
            {
                this.art = art;
            }

            public MdBestandArtSicherheit ArtSicherheit
            {
                get { return art; }
            }
        }

        /// <summary>
        /// Counterpart of SicherheitToolStripMenuItem for Versicherung kinds.
        /// </summary>
        internal class VersicherungToolStripMenuItem : ToolStripMenuItem
        {
            private readonly MdBestandVersicherungsart art;

            public VersicherungToolStripMenuItem(
                string text,
                MdBestandVersicherungsart art,
                Image image,
                EventHandler onClick)
                : base(text, image, onClick)
            {
                this.art = art;
            }

            public MdBestandVersicherungsart Versicherungsart
            {
                get { return art; }
            }
        }


        #endregion

        private void addSicherheitToolStripDropDownButton_Click(object sender, EventArgs e)
        {
            // Clicks from any other sender, and the Keine kind, are ignored.
            var ts = sender as SicherheitToolStripMenuItem;
            if (ts != null && ts.ArtSicherheit != MdBestandArtSicherheit.Keine)
            {
                AddNewSicherheit(ts.ArtSicherheit);
            }
        }

        private void AddNewSicherheit(MdBestandArtSicherheit art)
        {
            // The collection creates and returns the new item. Its grid row is then searched and
            // selected, which lets the selection handlers update the detail panels.
            SelectSicherheite(grundstueck.Sicherheiten.AddNewSicherheit(art));
        }

        private void SelectSicherheite(MdBestandSicherheit sicherheit)
        {
            // Rows are compared by reference; when no row holds the item, nothing is selected.
            foreach (C1.Win.C1FlexGrid.Row row in sicherheitenGrid.Rows)
            {
                var s = row.DataSource as MdBestandSicherheit;
                if (s != null && s == sicherheit)
                {
                    sicherheitenGrid.Select(row.Index, 0, true);
                    break;
                }
            }
        }

        private void SetSicherheit(MdBestandSicherheit sicherheit)
        {
            // Layout is suspended while several docked panels change visibility, so they are laid
            // out once.
            SuspendLayout();
            if (sicherheit != null)
            {
                // Only a Festgeld item supplies its bank connection. For other kinds the source
                // gets the Bankverbindung type, which keeps the Festgeld bindings valid with no
                // item behind them.
                bankverbindungBindingSource.DataSource = sicherheit.Art == MdBestandArtSicherheit.Festgeld
                    ? sicherheit.FestgeldBankverbindung
                    : typeof(Bankverbindung);


                datumPanel.Enabled = true;
                // At most one kind panel is visible, chosen by Art; a kind without a panel here
                // shows only the date panel.
                grundschuldPanel.Visible = sicherheit.Art == MdBestandArtSicherheit.Grundschuld;
                hypothekPanel.Visible = sicherheit.Art == MdBestandArtSicherheit.Hypothek;
                festgeldPanel.Visible = sicherheit.Art == MdBestandArtSicherheit.Festgeld;
                buergschaftPanel.Visible = sicherheit.Art == MdBestandArtSicherheit.Buergschaft;
            }
            else
            {
                // With no selection the date fields are disabled and all kind panels are hidden.
                datumPanel.Enabled = false;
                grundschuldPanel.Visible = false;
                hypothekPanel.Visible = false;
                festgeldPanel.Visible = false;
                buergschaftPanel.Visible = false;
            }
            ResumeLayout();
        }

        #region Sicherheiten EventHandling

        private void sicherheitenGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            // After a reset, add, change, delete or move, every row is checked again and rows of items
            // flagged Geloescht are hidden.
            if (e.ListChangedType == ListChangedType.Reset
                || e.ListChangedType == ListChangedType.ItemAdded
                || e.ListChangedType == ListChangedType.ItemChanged
                || e.ListChangedType == ListChangedType.ItemDeleted
                || e.ListChangedType == ListChangedType.ItemMoved)
            {
                foreach (C1.Win.C1FlexGrid.Row row in sicherheitenGrid.Rows)
                {
                    var s = row.DataSource as MdBestandSicherheit;
                    if (s != null && s.Geloescht)
                    {
                        // Items flagged Geloescht stay in the collection; a zero height hides them
                        // only in the grid.
                        row.Height = 0;
                    }
                }
            }
        }

        private void sicherheitenGrid_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            // Grid selection and binding-source position both lead here, so the panels follow
            // whichever of the two moves.
            SetSicherheit(SelectedSicherheit);
        }

        #endregion

        #region Sicherheiten Binding


        private void sicherheitenBindingSource_PositionChanged(object sender, EventArgs e)
        {
            SetSicherheit(SelectedSicherheit);
        }

        #endregion

        #region Sicherheiten ToolStripButton

        private void removeSicherheitToolStripButton_Click(object sender, EventArgs e)
        {
            var selectedSicherheit = SelectedSicherheit;
            if (selectedSicherheit != null)
            {
                // Id 0 marks an item without a stored Id, and such an item is dropped from the
                // collection. An item with an Id is kept and flagged Geloescht instead, which
                // sicherheitenGrid_AfterDataRefresh uses to hide its row.
                if (selectedSicherheit.Id == 0)
                {
                    grundstueck.Sicherheiten.Remove(selectedSicherheit);
                }
                else
                {
                    selectedSicherheit.Geloescht = true;
                }
            }
        }

        #endregion

        #region Sicherheiten Button

        private void zugangVonButton_Click(object sender, EventArgs e)
        {
            // The dialog works on a local copy passed by ref, and the object changes only when the
            // dialog returns true, so cancelling keeps the old ZugangVon.
            var p = grundstueck.ZugangVon;
            if (Selector.ShowDialogPersonen(this, laufwerk, PersonExtendedTypes.AllePersonen, false, ref p))
            {
                grundstueck.ZugangVon = p;
            }
        }

        private void notarButton_Click(object sender, EventArgs e)
        {
            // Same pattern for Notar.
            var p = grundstueck.Notar;
            if (Selector.ShowDialogPersonen(this, laufwerk, PersonExtendedTypes.AllePersonen, false, ref p))
            {
                grundstueck.Notar = p;
            }
        }

        private void gemeindeButton_Click(object sender, EventArgs e)
        {
            OeffEinrichtung o = grundstueck.Gemeinde;
            // A chosen entry that isn't a Gemeinde is stored as null through the as cast.
            if (Selector.ShowDialogOeffEinrichtungen(this, laufwerk, OeffEinrichtungExtendedTypes.Gemeinde, ref o))
            {
                grundstueck.Gemeinde = o as Gemeinde;
            }
        }

        private void grundstueckSelButton_Click(object sender, EventArgs e)
        {
            var sicherheit = SelectedSicherheit;
            if (sicherheit != null)
            {
                // The dialog is limited to Grundstueck entries of the displayed object's
                // MandantId, not of the mandantId field, and the result is assigned only if it is
                // an MdBestandGrundstueck.
                MdBestandBase abe = sicherheit.Grundstueck;
                if (Selector.ShowDialogMandantenbestand(this, laufwerk, grundstueck.MandantId,
                    new List<MdBestandart> { MdBestandart.Grundstueck }, ref abe, "Auswahl Grundstück"))
                {
                    if (abe is MdBestandGrundstueck)
                    {
                        sicherheit.Grundstueck = (MdBestandGrundstueck)abe;
                    }
                }
            }
        }

        private void hypothekSelButton_Click(object sender, EventArgs e)
        {
            var sicherheit = SelectedSicherheit;
            if (sicherheit != null)
            {
                // Same steps as the Grundschuld selector; both write sicherheit.Grundstueck, which
                // both the Grundschuld and the Hypothek text box are bound to.
                MdBestandBase abe = sicherheit.Grundstueck;
                if (Selector.ShowDialogMandantenbestand(this, laufwerk, grundstueck.MandantId,
                    new List<MdBestandart> { MdBestandart.Grundstueck }, ref abe, "Auswahl Grundstück"))
                {
                    if (abe is MdBestandGrundstueck)
                    {
                        sicherheit.Grundstueck = (MdBestandGrundstueck)abe;
                    }
                }
            }
        }

        private void festgeldBankSelButton_Click(object sender, EventArgs e)
        {
            var sicherheit = SelectedSicherheit;
            if (sicherheit != null)
            {
                // The bank is read from and written to the selected item's FestgeldBankverbindung,
                // the object bankverbindungBindingSource shows for a Festgeld item; a result that
                // isn't a Bank is stored as null.
                OeffEinrichtung o = sicherheit.FestgeldBankverbindung.Bank;
                if (Selector.ShowDialogOeffEinrichtungen(this, laufwerk, OeffEinrichtungExtendedTypes.Bank, ref o))
                {
                    sicherheit.FestgeldBankverbindung.Bank = o as Bank;
                }
            }
        }


        private void buergschaftPersonSelButton_Click(object sender, EventArgs e)
        {
            var sicherheit = SelectedSicherheit;
            if (sicherheit != null)
            {
                // Only the selected item's BuergschaftPerson changes, and only when the dialog is
                // confirmed.
                var p = sicherheit.BuergschaftPerson;
                if (Selector.ShowDialogPersonen(this, laufwerk, PersonExtendedTypes.AllePersonen, false, ref p))
                {
                    sicherheit.BuergschaftPerson = p;
                }
            }
        }

        #endregion

        private void bezeichnungTextBox_Validated(object sender, EventArgs e)
        {
            // Validated runs after the binding has written Bezeichnung back to the object, so
            // listeners of BezeichnungChanged read the new text.
            OnBezeichnungChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Raises the <see cref="BezeichnungChanged" /> event.
        /// </summary>
        protected virtual void OnBezeichnungChanged(EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing.
            BezeichnungChanged?.Invoke(this, e);
        }

        #endregion

        #region Allgemein TabPage

        private void wgSelButton_Click(object sender, EventArgs e)
        {
            // Does nothing until Display has set an object.
            if (grundstueck != null)
            {
                // A Wirtschaftsgut that isn't an AfaWirtschaftsgut goes into the dialog as null.
                // Choices are limited to Grundstueck positions of the mandantId passed to
                // Initialize.
                var wg = grundstueck.Wirtschaftsgut as AfaWirtschaftsgut;
                if (Selector.ShowDialogMandantenbestand(this, laufwerk, mandantId, new List<AfaPositionsTyp>
                    {
                        AfaPositionsTyp.Grundstueck
                    }, ref wg, "Auswahl Grundstück-Wirtschaftsgut"))
                {
                    grundstueck.Wirtschaftsgut = wg;
                }
            }
        }

        #endregion

        #region Versicherung TabPage

        #region Versicherung EventHandling

        private void versicherungGrid_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            // Selection and position changes both refresh the detail panel.
            SetVersicherung(SelectedVersicherung);
        }
        #endregion

        #region Versicherung Binding

        private void versicherungBindingSource_PositionChanged(object sender, EventArgs e)
        {
            SetVersicherung(SelectedVersicherung);
        }
        #endregion

        #region Versicherung ToolStripButton

        private void addVersicherungToolStripDropDownButton_Click(object sender, EventArgs e)
        {
            // Ignores other senders and Keine, like the Sicherheit handler.
            var ts = sender as VersicherungToolStripMenuItem;
            if (ts != null && ts.Versicherungsart != MdBestandVersicherungsart.Keine)
            {
                AddNewVersicherung(ts.Versicherungsart);
            }
        }

        private void AddNewVersicherung(MdBestandVersicherungsart art)
        {
            // The new item is selected in the grid right away, so its detail panel becomes
            // enabled.
            SelectVersicherung(grundstueck.Versicherungen.AddNewVersicherung(art));
        }

        private void SelectVersicherung(MdBestandVersicherung versicherung)
        {
            foreach (C1.Win.C1FlexGrid.Row row in versicherungGrid.Rows)
            {
                var v = row.DataSource as MdBestandVersicherung;
                if (v != null && v == versicherung)
                {
                    versicherungGrid.Select(row.Index, 0, true);
                    break;
                }
            }
        }

        private void SetVersicherung(MdBestandVersicherung versicherung)
        {
            SuspendLayout();
            // The panel's controls are bound to versicherungBindingSource, and the panel is
            // disabled whenever no insurance is selected.
            versicherungPanel.Enabled = (versicherung != null);
            ResumeLayout();
        }

        private void removeVersicherungToolStripButton_Click(object sender, EventArgs e)
        {
            var selectedVersicherung = SelectedVersicherung;
            if (selectedVersicherung != null)
            {
                // Unsaved items with Id 0 are removed. Stored ones are flagged Geloescht and stay
                // in the collection.
                if (selectedVersicherung.Id == 0)
                {
                    grundstueck.Versicherungen.Remove(selectedVersicherung);
                }
                else
                {
                    selectedVersicherung.Geloescht = true;
                }
            }
        }

        #endregion

        #region Versicherung Button

        private void gesellschaftSelButton_Click(object sender, EventArgs e)
        {
            var versicherung = SelectedVersicherung;
            if (versicherung != null )
            {
                // Gesellschaft is picked in the person dialog and assigned only on confirmation.
                var p = versicherung.Gesellschaft;
                if (Selector.ShowDialogPersonen(this, laufwerk, PersonExtendedTypes.AllePersonen, false, ref p))
                {
                    versicherung.Gesellschaft = p;
                }
            }
        }
        #endregion

        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container owns the binding sources, error providers and image list created with
            // it, so disposing it releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditMdBestandGrundstueckControl));
            this.zugangVonButton = new System.Windows.Forms.Button();
            this.beschreibungLabel = new System.Windows.Forms.Label();
            this.zugangVonLabel = new System.Windows.Forms.Label();
            this.bezeichnungLabel = new System.Windows.Forms.Label();
            this.beschreibungTextBox = new System.Windows.Forms.TextBox();
            this.grundstueckBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.zugangVonTextBox = new System.Windows.Forms.TextBox();
            this.bezeichnungTextBox = new System.Windows.Forms.TextBox();
            this.notarTextBox = new System.Windows.Forms.TextBox();
            this.notarLabel = new System.Windows.Forms.Label();
            this.notarButton = new System.Windows.Forms.Button();
            this.datumLabel = new System.Windows.Forms.Label();
            this.datumTextBox = new System.Windows.Forms.TextBox();
            this.urkundennummerTextBox = new System.Windows.Forms.TextBox();
            this.urkundennummerLabel = new System.Windows.Forms.Label();
            this.kaufpreisLabel = new System.Windows.Forms.Label();
            this.kaufpreisTextBox = new System.Windows.Forms.TextBox();
            this.auflassungserklaerungLabel = new System.Windows.Forms.Label();
            this.eigentumsuebergangLabel = new System.Windows.Forms.Label();
            this.auflassungserklaerungCheckBox = new System.Windows.Forms.CheckBox();
            this.eigentumsuebergangCheckBox = new System.Windows.Forms.CheckBox();
            this.gemeindeTextBox = new System.Windows.Forms.TextBox();
            this.gemeindeLabel = new System.Windows.Forms.Label();
            this.strTextBox = new System.Windows.Forms.TextBox();
            this.strLabel = new System.Windows.Forms.Label();
            this.hausnrTextBox = new System.Windows.Forms.TextBox();
            this.hausnrLabel = new System.Windows.Forms.Label();
            this.erschlossenLabel = new System.Windows.Forms.Label();
            this.erschlossenCheckBox = new System.Windows.Forms.CheckBox();
            this.gemeindeButton = new System.Windows.Forms.Button();
            this.flurnummerTextBox = new System.Windows.Forms.TextBox();
            this.flurnummerLabel = new System.Windows.Forms.Label();
            this.gemarkungTextBox = new System.Windows.Forms.TextBox();
            this.gemarkungLabel = new System.Windows.Forms.Label();
            this.qmTextBox = new System.Windows.Forms.TextBox();
            this.qmLabel = new System.Windows.Forms.Label();
            this.grundstueckErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.datumBisTextBox = new System.Windows.Forms.TextBox();
            this.datumAbTextBox = new System.Windows.Forms.TextBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.allgemeinTabPage = new System.Windows.Forms.TabPage();
            this.wgTextBox = new System.Windows.Forms.TextBox();
            this.wgLabel = new System.Windows.Forms.Label();
            this.wgSelButton = new System.Windows.Forms.Button();
            this.sicherheitTabPage = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.sicherheitenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.sicherheitenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.sicherheitToolStrip = new System.Windows.Forms.ToolStrip();
            this.addSicherheitToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.removeSicherheitToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.buergschaftPanel = new System.Windows.Forms.Panel();
            this.buergschaftBetragTextBox = new System.Windows.Forms.TextBox();
            this.buergschaftPersonTextBox = new System.Windows.Forms.TextBox();
            this.buergschaftBetragLabel = new System.Windows.Forms.Label();
            this.buergschaftPersonLabel = new System.Windows.Forms.Label();
            this.buergschaftPersonSelButton = new System.Windows.Forms.Button();
            this.festgeldPanel = new System.Windows.Forms.Panel();
            this.ktoNrTextBox = new System.Windows.Forms.TextBox();
            this.bankverbindungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kontonummerLabel = new System.Windows.Forms.Label();
            this.festgeldBetragTextBox = new System.Windows.Forms.TextBox();
            this.festgeldbetragLabel = new System.Windows.Forms.Label();
            this.festgeldBankSelButton = new System.Windows.Forms.Button();
            this.festgeldBankTextBox = new System.Windows.Forms.TextBox();
            this.festgeldBankLabel = new System.Windows.Forms.Label();
            this.hypothekPanel = new System.Windows.Forms.Panel();
            this.hypothekSelButton = new System.Windows.Forms.Button();
            this.hypothekTextBox = new System.Windows.Forms.TextBox();
            this.hypothekLabel = new System.Windows.Forms.Label();
            this.grundschuldPanel = new System.Windows.Forms.Panel();
            this.grundstueckSelButton = new System.Windows.Forms.Button();
            this.grundstueckTextBox = new System.Windows.Forms.TextBox();
            this.grundstueckLabel = new System.Windows.Forms.Label();
            this.datumPanel = new System.Windows.Forms.Panel();
            this.datumBisLabel = new System.Windows.Forms.Label();
            this.datumAbLabel = new System.Windows.Forms.Label();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.versicherungTabPage = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.versicherungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.versicherungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.versicherungToolStrip = new System.Windows.Forms.ToolStrip();
            this.addVersicherungToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.removeVersicherungToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.versicherungPanel = new System.Windows.Forms.Panel();
            this.beginnTxtBox = new System.Windows.Forms.TextBox();
            this.vertragTextBox = new System.Windows.Forms.TextBox();
            this.gesellschaftSelButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.jahrespraemieTextBox = new System.Windows.Forms.TextBox();
            this.versicherungsSumTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.gesellschaftTextBox = new System.Windows.Forms.TextBox();
            this.endeTextBox = new System.Windows.Forms.TextBox();
            this.divider2 = new Vallalia.Common.Controls.Divider();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.sicherheitenErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.versicherungErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grundstueckBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grundstueckErrorProvider)).BeginInit();
            this.tabControl.SuspendLayout();
            this.allgemeinTabPage.SuspendLayout();
            this.sicherheitTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenBindingSource)).BeginInit();
            this.sicherheitToolStrip.SuspendLayout();
            this.buergschaftPanel.SuspendLayout();
            this.festgeldPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bankverbindungBindingSource)).BeginInit();
            this.hypothekPanel.SuspendLayout();
            this.grundschuldPanel.SuspendLayout();
            this.datumPanel.SuspendLayout();
            this.versicherungTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.versicherungGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.versicherungBindingSource)).BeginInit();
            this.versicherungToolStrip.SuspendLayout();
            this.versicherungPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.versicherungErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // zugangVonButton
            // 
            this.zugangVonButton.AutoSize = true;
            this.zugangVonButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zugangVonButton.Location = new System.Drawing.Point(335, 86);
            this.zugangVonButton.Name = "zugangVonButton";
            this.zugangVonButton.Size = new System.Drawing.Size(26, 23);
            this.zugangVonButton.TabIndex = 6;
            this.zugangVonButton.Text = "...";
            this.zugangVonButton.UseVisualStyleBackColor = true;
            this.zugangVonButton.Click += new System.EventHandler(this.zugangVonButton_Click);
            // 
            // beschreibungLabel
            // 
            this.beschreibungLabel.AutoSize = true;
            this.beschreibungLabel.Location = new System.Drawing.Point(6, 35);
            this.beschreibungLabel.Name = "beschreibungLabel";
            this.beschreibungLabel.Size = new System.Drawing.Size(72, 13);
            this.beschreibungLabel.TabIndex = 2;
            this.beschreibungLabel.Text = "Beschreibung";
            // 
            // zugangVonLabel
            // 
            this.zugangVonLabel.AutoSize = true;
            this.zugangVonLabel.Location = new System.Drawing.Point(6, 91);
            this.zugangVonLabel.Name = "zugangVonLabel";
            this.zugangVonLabel.Size = new System.Drawing.Size(65, 13);
            this.zugangVonLabel.TabIndex = 4;
            this.zugangVonLabel.Text = "Zugang von";
            // 
            // bezeichnungLabel
            // 
            this.bezeichnungLabel.AutoSize = true;
            this.bezeichnungLabel.Location = new System.Drawing.Point(6, 9);
            this.bezeichnungLabel.Name = "bezeichnungLabel";
            this.bezeichnungLabel.Size = new System.Drawing.Size(69, 13);
            this.bezeichnungLabel.TabIndex = 0;
            this.bezeichnungLabel.Text = "Bezeichnung";
            // 
            // beschreibungTextBox
            // 
            this.beschreibungTextBox.AcceptsReturn = true;
            this.beschreibungTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Beschreibung", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.beschreibungTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.beschreibungTextBox.Location = new System.Drawing.Point(138, 32);
            this.beschreibungTextBox.MaxLength = 255;
            this.beschreibungTextBox.Multiline = true;
            this.beschreibungTextBox.Name = "beschreibungTextBox";
            this.beschreibungTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.beschreibungTextBox.Size = new System.Drawing.Size(353, 50);
            this.beschreibungTextBox.TabIndex = 3;
            // 
            // grundstueckBindingSource
            // 
            this.grundstueckBindingSource.DataSource = typeof(MdBestandGrundstueck);
            // 
            // zugangVonTextBox
            // 
            this.zugangVonTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "ZugangVon", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.zugangVonTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.zugangVonTextBox.Location = new System.Drawing.Point(138, 88);
            this.zugangVonTextBox.Name = "zugangVonTextBox";
            this.zugangVonTextBox.ReadOnly = true;
            this.zugangVonTextBox.Size = new System.Drawing.Size(188, 20);
            this.zugangVonTextBox.TabIndex = 5;
            this.zugangVonTextBox.TabStop = false;
            // 
            // bezeichnungTextBox
            // 
            this.bezeichnungTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Bezeichnung", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.bezeichnungTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.bezeichnungTextBox.Location = new System.Drawing.Point(138, 6);
            this.bezeichnungTextBox.MaxLength = 50;
            this.bezeichnungTextBox.Name = "bezeichnungTextBox";
            this.bezeichnungTextBox.Size = new System.Drawing.Size(188, 20);
            this.bezeichnungTextBox.TabIndex = 1;
            this.bezeichnungTextBox.Validated += new System.EventHandler(this.bezeichnungTextBox_Validated);
            // 
            // notarTextBox
            // 
            this.notarTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Notar", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.notarTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.notarTextBox.Location = new System.Drawing.Point(138, 140);
            this.notarTextBox.Name = "notarTextBox";
            this.notarTextBox.ReadOnly = true;
            this.notarTextBox.Size = new System.Drawing.Size(188, 20);
            this.notarTextBox.TabIndex = 11;
            this.notarTextBox.TabStop = false;
            // 
            // notarLabel
            // 
            this.notarLabel.AutoSize = true;
            this.notarLabel.Location = new System.Drawing.Point(6, 143);
            this.notarLabel.Name = "notarLabel";
            this.notarLabel.Size = new System.Drawing.Size(33, 13);
            this.notarLabel.TabIndex = 10;
            this.notarLabel.Text = "Notar";
            // 
            // notarButton
            // 
            this.notarButton.AutoSize = true;
            this.notarButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.notarButton.Location = new System.Drawing.Point(335, 138);
            this.notarButton.Name = "notarButton";
            this.notarButton.Size = new System.Drawing.Size(26, 23);
            this.notarButton.TabIndex = 12;
            this.notarButton.Text = "...";
            this.notarButton.UseVisualStyleBackColor = true;
            this.notarButton.Click += new System.EventHandler(this.notarButton_Click);
            // 
            // datumLabel
            // 
            this.datumLabel.AutoSize = true;
            this.datumLabel.Location = new System.Drawing.Point(6, 169);
            this.datumLabel.Name = "datumLabel";
            this.datumLabel.Size = new System.Drawing.Size(38, 13);
            this.datumLabel.TabIndex = 13;
            this.datumLabel.Text = "Datum";
            // 
            // datumTextBox
            // 
            this.datumTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Datum", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.datumTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.datumTextBox.Location = new System.Drawing.Point(138, 166);
            this.datumTextBox.MaxLength = 10;
            this.datumTextBox.Name = "datumTextBox";
            this.datumTextBox.Size = new System.Drawing.Size(87, 20);
            this.datumTextBox.TabIndex = 14;
            // 
            // urkundennummerTextBox
            // 
            this.urkundennummerTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Urkundennummer", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.urkundennummerTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.urkundennummerTextBox.Location = new System.Drawing.Point(138, 192);
            this.urkundennummerTextBox.MaxLength = 50;
            this.urkundennummerTextBox.Name = "urkundennummerTextBox";
            this.urkundennummerTextBox.Size = new System.Drawing.Size(188, 20);
            this.urkundennummerTextBox.TabIndex = 16;
            // 
            // urkundennummerLabel
            // 
            this.urkundennummerLabel.AutoSize = true;
            this.urkundennummerLabel.Location = new System.Drawing.Point(6, 195);
            this.urkundennummerLabel.Name = "urkundennummerLabel";
            this.urkundennummerLabel.Size = new System.Drawing.Size(91, 13);
            this.urkundennummerLabel.TabIndex = 15;
            this.urkundennummerLabel.Text = "Urkundennummer";
            // 
            // kaufpreisLabel
            // 
            this.kaufpreisLabel.AutoSize = true;
            this.kaufpreisLabel.Location = new System.Drawing.Point(6, 221);
            this.kaufpreisLabel.Name = "kaufpreisLabel";
            this.kaufpreisLabel.Size = new System.Drawing.Size(51, 13);
            this.kaufpreisLabel.TabIndex = 17;
            this.kaufpreisLabel.Text = "Kaufpreis";
            // 
            // kaufpreisTextBox
            // 
            this.kaufpreisTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Kaufpreis", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.grundstueckErrorProvider.SetIconAlignment(this.kaufpreisTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.kaufpreisTextBox.Location = new System.Drawing.Point(138, 218);
            this.kaufpreisTextBox.MaxLength = 11;
            this.kaufpreisTextBox.Name = "kaufpreisTextBox";
            this.kaufpreisTextBox.Size = new System.Drawing.Size(87, 20);
            this.kaufpreisTextBox.TabIndex = 18;
            this.kaufpreisTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // auflassungserklaerungLabel
            // 
            this.auflassungserklaerungLabel.AutoSize = true;
            this.auflassungserklaerungLabel.Location = new System.Drawing.Point(6, 246);
            this.auflassungserklaerungLabel.Name = "auflassungserklaerungLabel";
            this.auflassungserklaerungLabel.Size = new System.Drawing.Size(108, 13);
            this.auflassungserklaerungLabel.TabIndex = 19;
            this.auflassungserklaerungLabel.Text = "Auflassungserklärung";
            // 
            // eigentumsuebergangLabel
            // 
            this.eigentumsuebergangLabel.AutoSize = true;
            this.eigentumsuebergangLabel.Location = new System.Drawing.Point(6, 272);
            this.eigentumsuebergangLabel.Name = "eigentumsuebergangLabel";
            this.eigentumsuebergangLabel.Size = new System.Drawing.Size(101, 13);
            this.eigentumsuebergangLabel.TabIndex = 21;
            this.eigentumsuebergangLabel.Text = "Eigentumsübergang";
            // 
            // auflassungserklaerungCheckBox
            // 
            this.auflassungserklaerungCheckBox.AutoSize = true;
            this.auflassungserklaerungCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.grundstueckBindingSource, "Auflassungserklaerung", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.auflassungserklaerungCheckBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.auflassungserklaerungCheckBox.Location = new System.Drawing.Point(138, 246);
            this.auflassungserklaerungCheckBox.Name = "auflassungserklaerungCheckBox";
            this.auflassungserklaerungCheckBox.Size = new System.Drawing.Size(15, 14);
            this.auflassungserklaerungCheckBox.TabIndex = 20;
            this.auflassungserklaerungCheckBox.UseVisualStyleBackColor = true;
            // 
            // eigentumsuebergangCheckBox
            // 
            this.eigentumsuebergangCheckBox.AutoSize = true;
            this.eigentumsuebergangCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.grundstueckBindingSource, "Eigentumsuebergang", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.eigentumsuebergangCheckBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.eigentumsuebergangCheckBox.Location = new System.Drawing.Point(138, 272);
            this.eigentumsuebergangCheckBox.Name = "eigentumsuebergangCheckBox";
            this.eigentumsuebergangCheckBox.Size = new System.Drawing.Size(15, 14);
            this.eigentumsuebergangCheckBox.TabIndex = 22;
            this.eigentumsuebergangCheckBox.UseVisualStyleBackColor = true;
            // 
            // gemeindeTextBox
            // 
            this.gemeindeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Gemeinde", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.gemeindeTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.gemeindeTextBox.Location = new System.Drawing.Point(138, 292);
            this.gemeindeTextBox.MaxLength = 11;
            this.gemeindeTextBox.Name = "gemeindeTextBox";
            this.gemeindeTextBox.ReadOnly = true;
            this.gemeindeTextBox.Size = new System.Drawing.Size(188, 20);
            this.gemeindeTextBox.TabIndex = 24;
            this.gemeindeTextBox.TabStop = false;
            // 
            // gemeindeLabel
            // 
            this.gemeindeLabel.AutoSize = true;
            this.gemeindeLabel.Location = new System.Drawing.Point(6, 295);
            this.gemeindeLabel.Name = "gemeindeLabel";
            this.gemeindeLabel.Size = new System.Drawing.Size(55, 13);
            this.gemeindeLabel.TabIndex = 23;
            this.gemeindeLabel.Text = "Gemeinde";
            // 
            // strTextBox
            // 
            this.strTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Strasse", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.strTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.strTextBox.Location = new System.Drawing.Point(138, 318);
            this.strTextBox.MaxLength = 100;
            this.strTextBox.Name = "strTextBox";
            this.strTextBox.Size = new System.Drawing.Size(87, 20);
            this.strTextBox.TabIndex = 27;
            // 
            // strLabel
            // 
            this.strLabel.AutoSize = true;
            this.strLabel.Location = new System.Drawing.Point(6, 321);
            this.strLabel.Name = "strLabel";
            this.strLabel.Size = new System.Drawing.Size(38, 13);
            this.strLabel.TabIndex = 26;
            this.strLabel.Text = "Straße";
            // 
            // hausnrTextBox
            // 
            this.hausnrTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Hausnummer", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.hausnrTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.hausnrTextBox.Location = new System.Drawing.Point(138, 344);
            this.hausnrTextBox.MaxLength = 5;
            this.hausnrTextBox.Name = "hausnrTextBox";
            this.hausnrTextBox.Size = new System.Drawing.Size(87, 20);
            this.hausnrTextBox.TabIndex = 29;
            // 
            // hausnrLabel
            // 
            this.hausnrLabel.AutoSize = true;
            this.hausnrLabel.Location = new System.Drawing.Point(6, 347);
            this.hausnrLabel.Name = "hausnrLabel";
            this.hausnrLabel.Size = new System.Drawing.Size(69, 13);
            this.hausnrLabel.TabIndex = 28;
            this.hausnrLabel.Text = "Hausnummer";
            // 
            // erschlossenLabel
            // 
            this.erschlossenLabel.AutoSize = true;
            this.erschlossenLabel.Location = new System.Drawing.Point(6, 448);
            this.erschlossenLabel.Name = "erschlossenLabel";
            this.erschlossenLabel.Size = new System.Drawing.Size(63, 13);
            this.erschlossenLabel.TabIndex = 36;
            this.erschlossenLabel.Text = "erschlossen";
            // 
            // erschlossenCheckBox
            // 
            this.erschlossenCheckBox.AutoSize = true;
            this.erschlossenCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.grundstueckBindingSource, "Erschlossen", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.erschlossenCheckBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.erschlossenCheckBox.Location = new System.Drawing.Point(138, 448);
            this.erschlossenCheckBox.Name = "erschlossenCheckBox";
            this.erschlossenCheckBox.Size = new System.Drawing.Size(15, 14);
            this.erschlossenCheckBox.TabIndex = 37;
            this.erschlossenCheckBox.UseVisualStyleBackColor = true;
            // 
            // gemeindeButton
            // 
            this.gemeindeButton.AutoSize = true;
            this.gemeindeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gemeindeButton.Location = new System.Drawing.Point(335, 290);
            this.gemeindeButton.Name = "gemeindeButton";
            this.gemeindeButton.Size = new System.Drawing.Size(26, 23);
            this.gemeindeButton.TabIndex = 25;
            this.gemeindeButton.Text = "...";
            this.gemeindeButton.UseVisualStyleBackColor = true;
            this.gemeindeButton.Click += new System.EventHandler(this.gemeindeButton_Click);
            // 
            // flurnummerTextBox
            // 
            this.flurnummerTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Flurnummer", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.flurnummerTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.flurnummerTextBox.Location = new System.Drawing.Point(138, 396);
            this.flurnummerTextBox.MaxLength = 10;
            this.flurnummerTextBox.Name = "flurnummerTextBox";
            this.flurnummerTextBox.Size = new System.Drawing.Size(87, 20);
            this.flurnummerTextBox.TabIndex = 33;
            this.flurnummerTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // flurnummerLabel
            // 
            this.flurnummerLabel.AutoSize = true;
            this.flurnummerLabel.Location = new System.Drawing.Point(6, 399);
            this.flurnummerLabel.Name = "flurnummerLabel";
            this.flurnummerLabel.Size = new System.Drawing.Size(61, 13);
            this.flurnummerLabel.TabIndex = 32;
            this.flurnummerLabel.Text = "Flurnummer";
            // 
            // gemarkungTextBox
            // 
            this.gemarkungTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Gemarkung", true));
            this.grundstueckErrorProvider.SetIconAlignment(this.gemarkungTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.gemarkungTextBox.Location = new System.Drawing.Point(138, 370);
            this.gemarkungTextBox.MaxLength = 50;
            this.gemarkungTextBox.Name = "gemarkungTextBox";
            this.gemarkungTextBox.Size = new System.Drawing.Size(87, 20);
            this.gemarkungTextBox.TabIndex = 31;
            this.gemarkungTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gemarkungLabel
            // 
            this.gemarkungLabel.AutoSize = true;
            this.gemarkungLabel.Location = new System.Drawing.Point(6, 373);
            this.gemarkungLabel.Name = "gemarkungLabel";
            this.gemarkungLabel.Size = new System.Drawing.Size(62, 13);
            this.gemarkungLabel.TabIndex = 30;
            this.gemarkungLabel.Text = "Gemarkung";
            // 
            // qmTextBox
            // 
            this.qmTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "QM", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N3"));
            this.grundstueckErrorProvider.SetIconAlignment(this.qmTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.qmTextBox.Location = new System.Drawing.Point(138, 422);
            this.qmTextBox.MaxLength = 11;
            this.qmTextBox.Name = "qmTextBox";
            this.qmTextBox.Size = new System.Drawing.Size(87, 20);
            this.qmTextBox.TabIndex = 35;
            this.qmTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // qmLabel
            // 
            this.qmLabel.AutoSize = true;
            this.qmLabel.Location = new System.Drawing.Point(6, 425);
            this.qmLabel.Name = "qmLabel";
            this.qmLabel.Size = new System.Drawing.Size(21, 13);
            this.qmLabel.TabIndex = 34;
            this.qmLabel.Text = "qm";
            // 
            // grundstueckErrorProvider
            // 
            this.grundstueckErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.grundstueckErrorProvider.ContainerControl = this;
            this.grundstueckErrorProvider.DataSource = this.grundstueckBindingSource;
            // 
            // datumBisTextBox
            // 
            this.sicherheitenErrorProvider.SetIconAlignment(this.datumBisTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.grundstueckErrorProvider.SetIconAlignment(this.datumBisTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.datumBisTextBox.Location = new System.Drawing.Point(106, 29);
            this.datumBisTextBox.MaxLength = 11;
            this.datumBisTextBox.Name = "datumBisTextBox";
            this.datumBisTextBox.Size = new System.Drawing.Size(100, 20);
            this.datumBisTextBox.TabIndex = 3;
            // 
            // datumAbTextBox
            // 
            this.sicherheitenErrorProvider.SetIconAlignment(this.datumAbTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.grundstueckErrorProvider.SetIconAlignment(this.datumAbTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.datumAbTextBox.Location = new System.Drawing.Point(106, 3);
            this.datumAbTextBox.MaxLength = 11;
            this.datumAbTextBox.Name = "datumAbTextBox";
            this.datumAbTextBox.Size = new System.Drawing.Size(100, 20);
            this.datumAbTextBox.TabIndex = 1;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.allgemeinTabPage);
            this.tabControl.Controls.Add(this.sicherheitTabPage);
            this.tabControl.Controls.Add(this.versicherungTabPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new System.Drawing.Point(3, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(516, 502);
            this.tabControl.TabIndex = 35;
            // 
            // allgemeinTabPage
            // 
            this.allgemeinTabPage.AutoScroll = true;
            this.allgemeinTabPage.Controls.Add(this.bezeichnungTextBox);
            this.allgemeinTabPage.Controls.Add(this.erschlossenCheckBox);
            this.allgemeinTabPage.Controls.Add(this.urkundennummerTextBox);
            this.allgemeinTabPage.Controls.Add(this.eigentumsuebergangCheckBox);
            this.allgemeinTabPage.Controls.Add(this.wgTextBox);
            this.allgemeinTabPage.Controls.Add(this.zugangVonTextBox);
            this.allgemeinTabPage.Controls.Add(this.erschlossenLabel);
            this.allgemeinTabPage.Controls.Add(this.notarTextBox);
            this.allgemeinTabPage.Controls.Add(this.auflassungserklaerungCheckBox);
            this.allgemeinTabPage.Controls.Add(this.beschreibungTextBox);
            this.allgemeinTabPage.Controls.Add(this.eigentumsuebergangLabel);
            this.allgemeinTabPage.Controls.Add(this.bezeichnungLabel);
            this.allgemeinTabPage.Controls.Add(this.auflassungserklaerungLabel);
            this.allgemeinTabPage.Controls.Add(this.urkundennummerLabel);
            this.allgemeinTabPage.Controls.Add(this.wgLabel);
            this.allgemeinTabPage.Controls.Add(this.qmLabel);
            this.allgemeinTabPage.Controls.Add(this.zugangVonLabel);
            this.allgemeinTabPage.Controls.Add(this.flurnummerLabel);
            this.allgemeinTabPage.Controls.Add(this.notarLabel);
            this.allgemeinTabPage.Controls.Add(this.gemarkungLabel);
            this.allgemeinTabPage.Controls.Add(this.beschreibungLabel);
            this.allgemeinTabPage.Controls.Add(this.wgSelButton);
            this.allgemeinTabPage.Controls.Add(this.hausnrLabel);
            this.allgemeinTabPage.Controls.Add(this.zugangVonButton);
            this.allgemeinTabPage.Controls.Add(this.strLabel);
            this.allgemeinTabPage.Controls.Add(this.notarButton);
            this.allgemeinTabPage.Controls.Add(this.gemeindeLabel);
            this.allgemeinTabPage.Controls.Add(this.gemeindeButton);
            this.allgemeinTabPage.Controls.Add(this.kaufpreisLabel);
            this.allgemeinTabPage.Controls.Add(this.datumTextBox);
            this.allgemeinTabPage.Controls.Add(this.qmTextBox);
            this.allgemeinTabPage.Controls.Add(this.datumLabel);
            this.allgemeinTabPage.Controls.Add(this.flurnummerTextBox);
            this.allgemeinTabPage.Controls.Add(this.kaufpreisTextBox);
            this.allgemeinTabPage.Controls.Add(this.gemarkungTextBox);
            this.allgemeinTabPage.Controls.Add(this.gemeindeTextBox);
            this.allgemeinTabPage.Controls.Add(this.hausnrTextBox);
            this.allgemeinTabPage.Controls.Add(this.strTextBox);
            this.allgemeinTabPage.Location = new System.Drawing.Point(4, 23);
            this.allgemeinTabPage.Name = "allgemeinTabPage";
            this.allgemeinTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.allgemeinTabPage.Size = new System.Drawing.Size(508, 475);
            this.allgemeinTabPage.TabIndex = 0;
            this.allgemeinTabPage.Text = "Allgemein";
            this.allgemeinTabPage.UseVisualStyleBackColor = true;
            // 
            // wgTextBox
            // 
            this.wgTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.grundstueckBindingSource, "Wirtschaftsgut", true));
            this.wgTextBox.Location = new System.Drawing.Point(138, 114);
            this.wgTextBox.Name = "wgTextBox";
            this.wgTextBox.ReadOnly = true;
            this.wgTextBox.Size = new System.Drawing.Size(188, 20);
            this.wgTextBox.TabIndex = 8;
            this.wgTextBox.TabStop = false;
            // 
            // wgLabel
            // 
            this.wgLabel.AutoSize = true;
            this.wgLabel.Location = new System.Drawing.Point(6, 117);
            this.wgLabel.Name = "wgLabel";
            this.wgLabel.Size = new System.Drawing.Size(75, 13);
            this.wgLabel.TabIndex = 7;
            this.wgLabel.Text = "Wirtschaftsgut";
            // 
            // wgSelButton
            // 
            this.wgSelButton.AutoSize = true;
            this.wgSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.wgSelButton.Location = new System.Drawing.Point(335, 112);
            this.wgSelButton.Name = "wgSelButton";
            this.wgSelButton.Size = new System.Drawing.Size(26, 23);
            this.wgSelButton.TabIndex = 9;
            this.wgSelButton.Text = "...";
            this.wgSelButton.UseVisualStyleBackColor = true;
            this.wgSelButton.Click += new System.EventHandler(this.wgSelButton_Click);
            // 
            // sicherheitTabPage
            // 
            this.sicherheitTabPage.Controls.Add(this.splitContainer1);
            this.sicherheitTabPage.Location = new System.Drawing.Point(4, 23);
            this.sicherheitTabPage.Name = "sicherheitTabPage";
            this.sicherheitTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.sicherheitTabPage.Size = new System.Drawing.Size(508, 475);
            this.sicherheitTabPage.TabIndex = 1;
            this.sicherheitTabPage.Text = "Sicherheit";
            this.sicherheitTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.sicherheitenGrid);
            this.splitContainer1.Panel1.Controls.Add(this.sicherheitToolStrip);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.buergschaftPanel);
            this.splitContainer1.Panel2.Controls.Add(this.festgeldPanel);
            this.splitContainer1.Panel2.Controls.Add(this.hypothekPanel);
            this.splitContainer1.Panel2.Controls.Add(this.grundschuldPanel);
            this.splitContainer1.Panel2.Controls.Add(this.datumPanel);
            this.splitContainer1.Panel2.Controls.Add(this.divider1);
            this.splitContainer1.Size = new System.Drawing.Size(502, 469);
            this.splitContainer1.SplitterDistance = 106;
            this.splitContainer1.TabIndex = 1;
            // 
            // sicherheitenGrid
            // 
            this.sicherheitenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.sicherheitenGrid.AllowEditing = false;
            this.sicherheitenGrid.AutoGenerateColumns = false;
            this.sicherheitenGrid.AutoResize = false;
            this.sicherheitenGrid.ColumnInfo = resources.GetString("sicherheitenGrid.ColumnInfo");
            this.sicherheitenGrid.DataSource = this.sicherheitenBindingSource;
            this.sicherheitenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sicherheitenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.sicherheitenGrid.ExtendLastCol = true;
            this.sicherheitenGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.sicherheitenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.sicherheitenGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.sicherheitenGrid.Location = new System.Drawing.Point(0, 25);
            this.sicherheitenGrid.Name = "sicherheitenGrid";
            this.sicherheitenGrid.Rows.Count = 1;
            this.sicherheitenGrid.Rows.DefaultSize = 17;
            this.sicherheitenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.sicherheitenGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.sicherheitenGrid.ShowErrors = true;
            this.sicherheitenGrid.Size = new System.Drawing.Size(502, 81);
            this.sicherheitenGrid.StyleInfo = resources.GetString("sicherheitenGrid.StyleInfo");
            this.sicherheitenGrid.TabIndex = 1;
            this.sicherheitenGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.sicherheitenGrid_AfterSelChange);
            this.sicherheitenGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.sicherheitenGrid_AfterDataRefresh);
            // 
            // sicherheitenBindingSource
            // 
            this.sicherheitenBindingSource.DataSource = typeof(MdBestandSicherheit);
            this.sicherheitenBindingSource.PositionChanged += new System.EventHandler(this.sicherheitenBindingSource_PositionChanged);
            // 
            // sicherheitToolStrip
            // 
            this.sicherheitToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.sicherheitToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSicherheitToolStripDropDownButton,
            this.removeSicherheitToolStripButton});
            this.sicherheitToolStrip.Location = new System.Drawing.Point(0, 0);
            this.sicherheitToolStrip.Name = "sicherheitToolStrip";
            this.sicherheitToolStrip.Size = new System.Drawing.Size(502, 25);
            this.sicherheitToolStrip.TabIndex = 0;
            this.sicherheitToolStrip.Text = "toolStrip1";
            // 
            // addSicherheitToolStripDropDownButton
            // 
            this.addSicherheitToolStripDropDownButton.Image = global::Vallalia.Properties.Resources.cp_add;
            this.addSicherheitToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addSicherheitToolStripDropDownButton.Name = "addSicherheitToolStripDropDownButton";
            this.addSicherheitToolStripDropDownButton.Size = new System.Drawing.Size(151, 22);
            this.addSicherheitToolStripDropDownButton.Text = "Sicherheit hinzufügen";
            // 
            // removeSicherheitToolStripButton
            // 
            this.removeSicherheitToolStripButton.Image = global::Vallalia.Properties.Resources.cp_delete;
            this.removeSicherheitToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeSicherheitToolStripButton.Name = "removeSicherheitToolStripButton";
            this.removeSicherheitToolStripButton.Size = new System.Drawing.Size(133, 22);
            this.removeSicherheitToolStripButton.Text = "Sicherheit entfernen";
            this.removeSicherheitToolStripButton.Click += new System.EventHandler(this.removeSicherheitToolStripButton_Click);
            // 
            // buergschaftPanel
            // 
            this.buergschaftPanel.Controls.Add(this.buergschaftBetragTextBox);
            this.buergschaftPanel.Controls.Add(this.buergschaftPersonTextBox);
            this.buergschaftPanel.Controls.Add(this.buergschaftBetragLabel);
            this.buergschaftPanel.Controls.Add(this.buergschaftPersonLabel);
            this.buergschaftPanel.Controls.Add(this.buergschaftPersonSelButton);
            this.buergschaftPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buergschaftPanel.Location = new System.Drawing.Point(0, 185);
            this.buergschaftPanel.Name = "buergschaftPanel";
            this.buergschaftPanel.Size = new System.Drawing.Size(502, 51);
            this.buergschaftPanel.TabIndex = 4;
            // 
            // buergschaftBetragTextBox
            // 
            this.buergschaftBetragTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "Betrag", true));
            this.buergschaftBetragTextBox.Location = new System.Drawing.Point(106, 26);
            this.buergschaftBetragTextBox.MaxLength = 11;
            this.buergschaftBetragTextBox.Name = "buergschaftBetragTextBox";
            this.buergschaftBetragTextBox.Size = new System.Drawing.Size(100, 20);
            this.buergschaftBetragTextBox.TabIndex = 4;
            this.buergschaftBetragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // buergschaftPersonTextBox
            // 
            this.buergschaftPersonTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "BuergschaftPerson", true));
            this.buergschaftPersonTextBox.Location = new System.Drawing.Point(106, 1);
            this.buergschaftPersonTextBox.Name = "buergschaftPersonTextBox";
            this.buergschaftPersonTextBox.ReadOnly = true;
            this.buergschaftPersonTextBox.Size = new System.Drawing.Size(191, 20);
            this.buergschaftPersonTextBox.TabIndex = 1;
            this.buergschaftPersonTextBox.TabStop = false;
            // 
            // buergschaftBetragLabel
            // 
            this.buergschaftBetragLabel.AutoSize = true;
            this.buergschaftBetragLabel.Location = new System.Drawing.Point(3, 29);
            this.buergschaftBetragLabel.Name = "buergschaftBetragLabel";
            this.buergschaftBetragLabel.Size = new System.Drawing.Size(38, 13);
            this.buergschaftBetragLabel.TabIndex = 3;
            this.buergschaftBetragLabel.Text = "Betrag";
            // 
            // buergschaftPersonLabel
            // 
            this.buergschaftPersonLabel.AutoSize = true;
            this.buergschaftPersonLabel.Location = new System.Drawing.Point(3, 3);
            this.buergschaftPersonLabel.Name = "buergschaftPersonLabel";
            this.buergschaftPersonLabel.Size = new System.Drawing.Size(88, 13);
            this.buergschaftPersonLabel.TabIndex = 0;
            this.buergschaftPersonLabel.Text = "Kontakt / Person";
            // 
            // buergschaftPersonSelButton
            // 
            this.buergschaftPersonSelButton.AutoSize = true;
            this.buergschaftPersonSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buergschaftPersonSelButton.Location = new System.Drawing.Point(303, -1);
            this.buergschaftPersonSelButton.Name = "buergschaftPersonSelButton";
            this.buergschaftPersonSelButton.Size = new System.Drawing.Size(26, 23);
            this.buergschaftPersonSelButton.TabIndex = 2;
            this.buergschaftPersonSelButton.Text = "...";
            this.buergschaftPersonSelButton.UseVisualStyleBackColor = true;
            this.buergschaftPersonSelButton.Click += new System.EventHandler(this.buergschaftPersonSelButton_Click);
            // 
            // festgeldPanel
            // 
            this.festgeldPanel.Controls.Add(this.ktoNrTextBox);
            this.festgeldPanel.Controls.Add(this.kontonummerLabel);
            this.festgeldPanel.Controls.Add(this.festgeldBetragTextBox);
            this.festgeldPanel.Controls.Add(this.festgeldbetragLabel);
            this.festgeldPanel.Controls.Add(this.festgeldBankSelButton);
            this.festgeldPanel.Controls.Add(this.festgeldBankTextBox);
            this.festgeldPanel.Controls.Add(this.festgeldBankLabel);
            this.festgeldPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.festgeldPanel.Location = new System.Drawing.Point(0, 107);
            this.festgeldPanel.Name = "festgeldPanel";
            this.festgeldPanel.Size = new System.Drawing.Size(502, 78);
            this.festgeldPanel.TabIndex = 3;
            // 
            // ktoNrTextBox
            // 
            this.ktoNrTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bankverbindungBindingSource, "Kontonummer", true));
            this.ktoNrTextBox.Location = new System.Drawing.Point(106, 27);
            this.ktoNrTextBox.MaxLength = 20;
            this.ktoNrTextBox.Name = "ktoNrTextBox";
            this.ktoNrTextBox.Size = new System.Drawing.Size(191, 20);
            this.ktoNrTextBox.TabIndex = 4;
            // 
            // bankverbindungBindingSource
            // 
            this.bankverbindungBindingSource.DataSource = typeof(Bankverbindung);
            // 
            // kontonummerLabel
            // 
            this.kontonummerLabel.AutoSize = true;
            this.kontonummerLabel.Location = new System.Drawing.Point(3, 30);
            this.kontonummerLabel.Name = "kontonummerLabel";
            this.kontonummerLabel.Size = new System.Drawing.Size(72, 13);
            this.kontonummerLabel.TabIndex = 3;
            this.kontonummerLabel.Text = "Kontonummer";
            // 
            // festgeldBetragTextBox
            // 
            this.festgeldBetragTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "Betrag", true));
            this.festgeldBetragTextBox.Location = new System.Drawing.Point(106, 53);
            this.festgeldBetragTextBox.MaxLength = 11;
            this.festgeldBetragTextBox.Name = "festgeldBetragTextBox";
            this.festgeldBetragTextBox.Size = new System.Drawing.Size(100, 20);
            this.festgeldBetragTextBox.TabIndex = 6;
            this.festgeldBetragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // festgeldbetragLabel
            // 
            this.festgeldbetragLabel.AutoSize = true;
            this.festgeldbetragLabel.Location = new System.Drawing.Point(3, 56);
            this.festgeldbetragLabel.Name = "festgeldbetragLabel";
            this.festgeldbetragLabel.Size = new System.Drawing.Size(38, 13);
            this.festgeldbetragLabel.TabIndex = 5;
            this.festgeldbetragLabel.Text = "Betrag";
            // 
            // festgeldBankSelButton
            // 
            this.festgeldBankSelButton.AutoSize = true;
            this.festgeldBankSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.festgeldBankSelButton.Location = new System.Drawing.Point(303, -1);
            this.festgeldBankSelButton.Name = "festgeldBankSelButton";
            this.festgeldBankSelButton.Size = new System.Drawing.Size(26, 23);
            this.festgeldBankSelButton.TabIndex = 2;
            this.festgeldBankSelButton.Text = "...";
            this.festgeldBankSelButton.UseVisualStyleBackColor = true;
            this.festgeldBankSelButton.Click += new System.EventHandler(this.festgeldBankSelButton_Click);
            // 
            // festgeldBankTextBox
            // 
            this.festgeldBankTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bankverbindungBindingSource, "Bank", true));
            this.festgeldBankTextBox.Location = new System.Drawing.Point(106, 1);
            this.festgeldBankTextBox.Name = "festgeldBankTextBox";
            this.festgeldBankTextBox.ReadOnly = true;
            this.festgeldBankTextBox.Size = new System.Drawing.Size(191, 20);
            this.festgeldBankTextBox.TabIndex = 1;
            this.festgeldBankTextBox.TabStop = false;
            // 
            // festgeldBankLabel
            // 
            this.festgeldBankLabel.AutoSize = true;
            this.festgeldBankLabel.Location = new System.Drawing.Point(3, 4);
            this.festgeldBankLabel.Name = "festgeldBankLabel";
            this.festgeldBankLabel.Size = new System.Drawing.Size(32, 13);
            this.festgeldBankLabel.TabIndex = 0;
            this.festgeldBankLabel.Text = "Bank";
            // 
            // hypothekPanel
            // 
            this.hypothekPanel.Controls.Add(this.hypothekSelButton);
            this.hypothekPanel.Controls.Add(this.hypothekTextBox);
            this.hypothekPanel.Controls.Add(this.hypothekLabel);
            this.hypothekPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.hypothekPanel.Location = new System.Drawing.Point(0, 81);
            this.hypothekPanel.Name = "hypothekPanel";
            this.hypothekPanel.Size = new System.Drawing.Size(502, 26);
            this.hypothekPanel.TabIndex = 2;
            // 
            // hypothekSelButton
            // 
            this.hypothekSelButton.AutoSize = true;
            this.hypothekSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.hypothekSelButton.Location = new System.Drawing.Point(303, -1);
            this.hypothekSelButton.Name = "hypothekSelButton";
            this.hypothekSelButton.Size = new System.Drawing.Size(26, 23);
            this.hypothekSelButton.TabIndex = 2;
            this.hypothekSelButton.Text = "...";
            this.hypothekSelButton.UseVisualStyleBackColor = true;
            this.hypothekSelButton.Click += new System.EventHandler(this.hypothekSelButton_Click);
            // 
            // hypothekTextBox
            // 
            this.hypothekTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "Grundstueck", true));
            this.hypothekTextBox.Location = new System.Drawing.Point(106, 1);
            this.hypothekTextBox.Name = "hypothekTextBox";
            this.hypothekTextBox.ReadOnly = true;
            this.hypothekTextBox.Size = new System.Drawing.Size(191, 20);
            this.hypothekTextBox.TabIndex = 1;
            this.hypothekTextBox.TabStop = false;
            // 
            // hypothekLabel
            // 
            this.hypothekLabel.AutoSize = true;
            this.hypothekLabel.Location = new System.Drawing.Point(3, 4);
            this.hypothekLabel.Name = "hypothekLabel";
            this.hypothekLabel.Size = new System.Drawing.Size(53, 13);
            this.hypothekLabel.TabIndex = 0;
            this.hypothekLabel.Text = "Hypothek";
            // 
            // grundschuldPanel
            // 
            this.grundschuldPanel.Controls.Add(this.grundstueckSelButton);
            this.grundschuldPanel.Controls.Add(this.grundstueckTextBox);
            this.grundschuldPanel.Controls.Add(this.grundstueckLabel);
            this.grundschuldPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.grundschuldPanel.Location = new System.Drawing.Point(0, 55);
            this.grundschuldPanel.Name = "grundschuldPanel";
            this.grundschuldPanel.Size = new System.Drawing.Size(502, 26);
            this.grundschuldPanel.TabIndex = 1;
            // 
            // grundstueckSelButton
            // 
            this.grundstueckSelButton.AutoSize = true;
            this.grundstueckSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grundstueckSelButton.Location = new System.Drawing.Point(303, -1);
            this.grundstueckSelButton.Name = "grundstueckSelButton";
            this.grundstueckSelButton.Size = new System.Drawing.Size(26, 23);
            this.grundstueckSelButton.TabIndex = 2;
            this.grundstueckSelButton.Text = "...";
            this.grundstueckSelButton.UseVisualStyleBackColor = true;
            this.grundstueckSelButton.Click += new System.EventHandler(this.grundstueckSelButton_Click);
            // 
            // grundstueckTextBox
            // 
            this.grundstueckTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "Grundstueck", true));
            this.grundstueckTextBox.Location = new System.Drawing.Point(106, 1);
            this.grundstueckTextBox.Name = "grundstueckTextBox";
            this.grundstueckTextBox.ReadOnly = true;
            this.grundstueckTextBox.Size = new System.Drawing.Size(191, 20);
            this.grundstueckTextBox.TabIndex = 1;
            this.grundstueckTextBox.TabStop = false;
            // 
            // grundstueckLabel
            // 
            this.grundstueckLabel.AutoSize = true;
            this.grundstueckLabel.Location = new System.Drawing.Point(3, 4);
            this.grundstueckLabel.Name = "grundstueckLabel";
            this.grundstueckLabel.Size = new System.Drawing.Size(67, 13);
            this.grundstueckLabel.TabIndex = 0;
            this.grundstueckLabel.Text = "Grundschuld";
            // 
            // datumPanel
            // 
            this.datumPanel.Controls.Add(this.datumBisTextBox);
            this.datumPanel.Controls.Add(this.datumBisLabel);
            this.datumPanel.Controls.Add(this.datumAbTextBox);
            this.datumPanel.Controls.Add(this.datumAbLabel);
            this.datumPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.datumPanel.Location = new System.Drawing.Point(0, 1);
            this.datumPanel.Name = "datumPanel";
            this.datumPanel.Size = new System.Drawing.Size(502, 54);
            this.datumPanel.TabIndex = 0;
            // 
            // datumBisLabel
            // 
            this.datumBisLabel.AutoSize = true;
            this.datumBisLabel.Location = new System.Drawing.Point(3, 32);
            this.datumBisLabel.Name = "datumBisLabel";
            this.datumBisLabel.Size = new System.Drawing.Size(54, 13);
            this.datumBisLabel.TabIndex = 2;
            this.datumBisLabel.Text = "Datum bis";
            // 
            // datumAbLabel
            // 
            this.datumAbLabel.AutoSize = true;
            this.datumAbLabel.Location = new System.Drawing.Point(3, 6);
            this.datumAbLabel.Name = "datumAbLabel";
            this.datumAbLabel.Size = new System.Drawing.Size(53, 13);
            this.datumAbLabel.TabIndex = 0;
            this.datumAbLabel.Text = "Datum ab";
            // 
            // divider1
            // 
            this.divider1.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider1.Location = new System.Drawing.Point(0, 0);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(502, 1);
            this.divider1.TabIndex = 0;
            // 
            // versicherungTabPage
            // 
            this.versicherungTabPage.Controls.Add(this.splitContainer2);
            this.versicherungTabPage.Location = new System.Drawing.Point(4, 23);
            this.versicherungTabPage.Name = "versicherungTabPage";
            this.versicherungTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.versicherungTabPage.Size = new System.Drawing.Size(508, 475);
            this.versicherungTabPage.TabIndex = 2;
            this.versicherungTabPage.Text = "Versicherung";
            this.versicherungTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(3, 3);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.versicherungGrid);
            this.splitContainer2.Panel1.Controls.Add(this.versicherungToolStrip);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.AutoScroll = true;
            this.splitContainer2.Panel2.Controls.Add(this.versicherungPanel);
            this.splitContainer2.Panel2.Controls.Add(this.divider2);
            this.splitContainer2.Size = new System.Drawing.Size(502, 469);
            this.splitContainer2.SplitterDistance = 106;
            this.splitContainer2.TabIndex = 13;
            // 
            // versicherungGrid
            // 
            this.versicherungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.versicherungGrid.AllowEditing = false;
            this.versicherungGrid.AutoGenerateColumns = false;
            this.versicherungGrid.AutoResize = false;
            this.versicherungGrid.ColumnInfo = resources.GetString("versicherungGrid.ColumnInfo");
            this.versicherungGrid.DataSource = this.versicherungBindingSource;
            this.versicherungGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.versicherungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.versicherungGrid.ExtendLastCol = true;
            this.versicherungGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.versicherungGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.versicherungGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.versicherungGrid.Location = new System.Drawing.Point(0, 25);
            this.versicherungGrid.Name = "versicherungGrid";
            this.versicherungGrid.Rows.Count = 1;
            this.versicherungGrid.Rows.DefaultSize = 17;
            this.versicherungGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.versicherungGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.versicherungGrid.ShowErrors = true;
            this.versicherungGrid.Size = new System.Drawing.Size(502, 81);
            this.versicherungGrid.StyleInfo = resources.GetString("versicherungGrid.StyleInfo");
            this.versicherungGrid.TabIndex = 1;
            this.versicherungGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.versicherungGrid_AfterSelChange);
            // 
            // versicherungBindingSource
            // 
            this.versicherungBindingSource.DataSource = typeof(MdBestandVersicherung);
            this.versicherungBindingSource.PositionChanged += new System.EventHandler(this.versicherungBindingSource_PositionChanged);
            // 
            // versicherungToolStrip
            // 
            this.versicherungToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.versicherungToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addVersicherungToolStripDropDownButton,
            this.removeVersicherungToolStripButton});
            this.versicherungToolStrip.Location = new System.Drawing.Point(0, 0);
            this.versicherungToolStrip.Name = "versicherungToolStrip";
            this.versicherungToolStrip.Size = new System.Drawing.Size(502, 25);
            this.versicherungToolStrip.TabIndex = 0;
            this.versicherungToolStrip.Text = "toolStrip1";
            // 
            // addVersicherungToolStripDropDownButton
            // 
            this.addVersicherungToolStripDropDownButton.Image = global::Vallalia.Properties.Resources.cp_add;
            this.addVersicherungToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addVersicherungToolStripDropDownButton.Name = "addVersicherungToolStripDropDownButton";
            this.addVersicherungToolStripDropDownButton.Size = new System.Drawing.Size(167, 22);
            this.addVersicherungToolStripDropDownButton.Text = "Versicherung hinzufügen";
            // 
            // removeVersicherungToolStripButton
            // 
            this.removeVersicherungToolStripButton.Image = global::Vallalia.Properties.Resources.cp_delete;
            this.removeVersicherungToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeVersicherungToolStripButton.Name = "removeVersicherungToolStripButton";
            this.removeVersicherungToolStripButton.Size = new System.Drawing.Size(149, 22);
            this.removeVersicherungToolStripButton.Text = "Versicherung entfernen";
            this.removeVersicherungToolStripButton.Click += new System.EventHandler(this.removeVersicherungToolStripButton_Click);
            // 
            // versicherungPanel
            // 
            this.versicherungPanel.Controls.Add(this.beginnTxtBox);
            this.versicherungPanel.Controls.Add(this.vertragTextBox);
            this.versicherungPanel.Controls.Add(this.gesellschaftSelButton);
            this.versicherungPanel.Controls.Add(this.label4);
            this.versicherungPanel.Controls.Add(this.label3);
            this.versicherungPanel.Controls.Add(this.jahrespraemieTextBox);
            this.versicherungPanel.Controls.Add(this.versicherungsSumTextBox);
            this.versicherungPanel.Controls.Add(this.label1);
            this.versicherungPanel.Controls.Add(this.label5);
            this.versicherungPanel.Controls.Add(this.label6);
            this.versicherungPanel.Controls.Add(this.label2);
            this.versicherungPanel.Controls.Add(this.gesellschaftTextBox);
            this.versicherungPanel.Controls.Add(this.endeTextBox);
            this.versicherungPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.versicherungPanel.Location = new System.Drawing.Point(0, 1);
            this.versicherungPanel.Name = "versicherungPanel";
            this.versicherungPanel.Size = new System.Drawing.Size(502, 161);
            this.versicherungPanel.TabIndex = 13;
            // 
            // beginnTxtBox
            // 
            this.versicherungErrorProvider.SetIconAlignment(this.beginnTxtBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.beginnTxtBox.Location = new System.Drawing.Point(133, 3);
            this.beginnTxtBox.MaxLength = 12;
            this.beginnTxtBox.Name = "beginnTxtBox";
            this.beginnTxtBox.Size = new System.Drawing.Size(102, 20);
            this.beginnTxtBox.TabIndex = 1;
            // 
            // vertragTextBox
            // 
            this.vertragTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.versicherungBindingSource, "Vertrag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.versicherungErrorProvider.SetIconAlignment(this.vertragTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.vertragTextBox.Location = new System.Drawing.Point(133, 81);
            this.vertragTextBox.MaxLength = 30;
            this.vertragTextBox.Name = "vertragTextBox";
            this.vertragTextBox.Size = new System.Drawing.Size(166, 20);
            this.vertragTextBox.TabIndex = 8;
            // 
            // gesellschaftSelButton
            // 
            this.gesellschaftSelButton.AutoSize = true;
            this.gesellschaftSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gesellschaftSelButton.Location = new System.Drawing.Point(305, 53);
            this.gesellschaftSelButton.Name = "gesellschaftSelButton";
            this.gesellschaftSelButton.Size = new System.Drawing.Size(26, 23);
            this.gesellschaftSelButton.TabIndex = 6;
            this.gesellschaftSelButton.Text = "...";
            this.gesellschaftSelButton.UseVisualStyleBackColor = true;
            this.gesellschaftSelButton.Click += new System.EventHandler(this.gesellschaftSelButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Beginn";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Vertrag";
            // 
            // jahrespraemieTextBox
            // 
            this.jahrespraemieTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.versicherungBindingSource, "Jahrespraemie", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.versicherungErrorProvider.SetIconAlignment(this.jahrespraemieTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.jahrespraemieTextBox.Location = new System.Drawing.Point(133, 133);
            this.jahrespraemieTextBox.MaxLength = 12;
            this.jahrespraemieTextBox.Name = "jahrespraemieTextBox";
            this.jahrespraemieTextBox.Size = new System.Drawing.Size(102, 20);
            this.jahrespraemieTextBox.TabIndex = 12;
            this.jahrespraemieTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // versicherungsSumTextBox
            // 
            this.versicherungsSumTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.versicherungBindingSource, "Versicherungssumme", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.versicherungErrorProvider.SetIconAlignment(this.versicherungsSumTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.versicherungsSumTextBox.Location = new System.Drawing.Point(133, 107);
            this.versicherungsSumTextBox.MaxLength = 12;
            this.versicherungsSumTextBox.Name = "versicherungsSumTextBox";
            this.versicherungsSumTextBox.Size = new System.Drawing.Size(102, 20);
            this.versicherungsSumTextBox.TabIndex = 10;
            this.versicherungsSumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Gesellschaft";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Ende";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 136);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Jahresprämie";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 110);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(107, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Versicherungssumme";
            // 
            // gesellschaftTextBox
            // 
            this.gesellschaftTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.versicherungBindingSource, "Gesellschaft", true));
            this.versicherungErrorProvider.SetIconAlignment(this.gesellschaftTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.gesellschaftTextBox.Location = new System.Drawing.Point(133, 55);
            this.gesellschaftTextBox.Name = "gesellschaftTextBox";
            this.gesellschaftTextBox.ReadOnly = true;
            this.gesellschaftTextBox.Size = new System.Drawing.Size(166, 20);
            this.gesellschaftTextBox.TabIndex = 5;
            this.gesellschaftTextBox.TabStop = false;
            // 
            // endeTextBox
            // 
            this.versicherungErrorProvider.SetIconAlignment(this.endeTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.endeTextBox.Location = new System.Drawing.Point(133, 29);
            this.endeTextBox.MaxLength = 12;
            this.endeTextBox.Name = "endeTextBox";
            this.endeTextBox.Size = new System.Drawing.Size(102, 20);
            this.endeTextBox.TabIndex = 3;
            // 
            // divider2
            // 
            this.divider2.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider2.Location = new System.Drawing.Point(0, 0);
            this.divider2.Name = "divider2";
            this.divider2.Size = new System.Drawing.Size(502, 1);
            this.divider2.TabIndex = 0;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // sicherheitenErrorProvider
            // 
            this.sicherheitenErrorProvider.ContainerControl = this;
            this.sicherheitenErrorProvider.DataSource = this.sicherheitenBindingSource;
            // 
            // versicherungErrorProvider
            // 
            this.versicherungErrorProvider.ContainerControl = this;
            this.versicherungErrorProvider.DataSource = this.versicherungBindingSource;
            // 
            // EditMdBestandGrundstueckControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "EditMdBestandGrundstueckControl";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(522, 508);
            ((System.ComponentModel.ISupportInitialize)(this.grundstueckBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grundstueckErrorProvider)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.allgemeinTabPage.ResumeLayout(false);
            this.allgemeinTabPage.PerformLayout();
            this.sicherheitTabPage.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenBindingSource)).EndInit();
            this.sicherheitToolStrip.ResumeLayout(false);
            this.sicherheitToolStrip.PerformLayout();
            this.buergschaftPanel.ResumeLayout(false);
            this.buergschaftPanel.PerformLayout();
            this.festgeldPanel.ResumeLayout(false);
            this.festgeldPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bankverbindungBindingSource)).EndInit();
            this.hypothekPanel.ResumeLayout(false);
            this.hypothekPanel.PerformLayout();
            this.grundschuldPanel.ResumeLayout(false);
            this.grundschuldPanel.PerformLayout();
            this.datumPanel.ResumeLayout(false);
            this.datumPanel.PerformLayout();
            this.versicherungTabPage.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.versicherungGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.versicherungBindingSource)).EndInit();
            this.versicherungToolStrip.ResumeLayout(false);
            this.versicherungToolStrip.PerformLayout();
            this.versicherungPanel.ResumeLayout(false);
            this.versicherungPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.versicherungErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Variables
        /// <summary>
        /// Set by Initialize and passed to ManagerPool and to every selector dialog.
        /// </summary>
        private string laufwerk;
        /// <summary>
        /// Set by Initialize. wgSelButton filters with it, while the Sicherheit selectors use the
        /// object's own MandantId.
        /// </summary>
        private long mandantId;
        /// <summary>
        /// The displayed object, set by Display; most handlers dereference it without a check.
        /// </summary>
        private MdBestandGrundstueck grundstueck;
        /// <summary>
        /// Turns enum values into menu texts; used only while the constructor builds the add menus.
        /// </summary>
        private readonly DescriptiveEnumConverter artSicherheitDesc;
        private readonly DescriptiveEnumConverter versicherungsartDesc;

            

        /// <summary>
        /// Container for the non-visual components, released in Dispose.
        /// </summary>
        private IContainer components;

        private Button zugangVonButton;
        private Label beschreibungLabel;
        private Label zugangVonLabel;
        private Label bezeichnungLabel;
        private TextBox beschreibungTextBox;
        private TextBox zugangVonTextBox;
        private TextBox bezeichnungTextBox;
        private TextBox notarTextBox;
        private Label notarLabel;
        private Button notarButton;
        private Label datumLabel;
        private TextBox datumTextBox;
        private TextBox urkundennummerTextBox;
        private Label urkundennummerLabel;
        private Label kaufpreisLabel;
        private TextBox kaufpreisTextBox;
        private Label auflassungserklaerungLabel;
        private Label eigentumsuebergangLabel;
        private CheckBox auflassungserklaerungCheckBox;
        private CheckBox eigentumsuebergangCheckBox;
        private TextBox gemeindeTextBox;
        private Label gemeindeLabel;
        private TextBox strTextBox;
        private Label strLabel;
        private TextBox hausnrTextBox;
        private Label hausnrLabel;
        private Label erschlossenLabel;
        private CheckBox erschlossenCheckBox;
        private Button gemeindeButton;
        private TextBox flurnummerTextBox;
        private Label flurnummerLabel;
        private TextBox gemarkungTextBox;
        private Label gemarkungLabel;
        private TextBox qmTextBox;
        private Label qmLabel;
        private BindingSource grundstueckBindingSource;
        private ErrorProvider grundstueckErrorProvider;
        private TabControl tabControl;
        private TabPage allgemeinTabPage;
        private TabPage sicherheitTabPage;
        private SplitContainer splitContainer1;
        /// <summary>
        /// Fed by sicherheitenBindingSource; editing is off in the grid and whole rows are
        /// selected.
        /// </summary>
        private Vallalia.Common.Controls.ProfessionalFlexGrid sicherheitenGrid;
        private ToolStrip sicherheitToolStrip;
        private ToolStripDropDownButton addSicherheitToolStripDropDownButton;
        private ToolStripButton removeSicherheitToolStripButton;
        private Panel buergschaftPanel;
        private TextBox buergschaftBetragTextBox;
        private TextBox buergschaftPersonTextBox;
        private Label buergschaftBetragLabel;
        private Label buergschaftPersonLabel;
        private Button buergschaftPersonSelButton;
        private Panel festgeldPanel;
        private TextBox ktoNrTextBox;
        private Label kontonummerLabel;
        private TextBox festgeldBetragTextBox;
        private Label festgeldbetragLabel;
        private Button festgeldBankSelButton;
        private TextBox festgeldBankTextBox;
        private Label festgeldBankLabel;
        private Panel hypothekPanel;
        private Button hypothekSelButton;
        private TextBox hypothekTextBox;
        private Label hypothekLabel;
        private Panel grundschuldPanel;
        private Button grundstueckSelButton;
        private TextBox grundstueckTextBox;
        private Label grundstueckLabel;
        private Panel datumPanel;
        private TextBox datumBisTextBox;
        private Label datumBisLabel;
        private TextBox datumAbTextBox;
        private Label datumAbLabel;
        private Vallalia.Common.Controls.Divider divider1;
        /// <summary>
        /// Shows errors of the current item of sicherheitenBindingSource.
        /// </summary>
        private ErrorProvider sicherheitenErrorProvider;
        private BindingSource sicherheitenBindingSource;
        /// <summary>
        /// SetSicherheit points it at the selected Festgeld item's bank connection, or at the bare
        /// Bankverbindung type.
        /// </summary>
        private BindingSource bankverbindungBindingSource;
        /// <summary>
        /// Holds the "Error" image added by the constructor, which tab pages show through ImageKey.
        /// </summary>
        private ImageList imageList;
        private TextBox wgTextBox;
        private Label wgLabel;
        private Button wgSelButton;
        private TabPage versicherungTabPage;
        private Button gesellschaftSelButton;
        private TextBox jahrespraemieTextBox;
        private Label label6;
        private TextBox endeTextBox;
        private Label label5;
        private TextBox beginnTxtBox;
        private Label label4;
        private TextBox vertragTextBox;
        private Label label3;
        private TextBox versicherungsSumTextBox;
        private Label label2;
        private TextBox gesellschaftTextBox;
        private Label label1;
        /// <summary>
        /// After Display its data source is the object's Versicherungen; the grid, the panel
        /// bindings and the error provider all read through it.
        /// </summary>
        private BindingSource versicherungBindingSource;
        private ErrorProvider versicherungErrorProvider;
        private SplitContainer splitContainer2;
        private Vallalia.Common.Controls.ProfessionalFlexGrid versicherungGrid;
        private ToolStrip versicherungToolStrip;
        private ToolStripDropDownButton addVersicherungToolStripDropDownButton;
        private ToolStripButton removeVersicherungToolStripButton;
        private Vallalia.Common.Controls.Divider divider2;
        /// <summary>
        /// Enabled by SetVersicherung only while an insurance row is selected.
        /// </summary>
        private Panel versicherungPanel;
        #endregion
    }
}
