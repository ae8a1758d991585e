/*
 * A WinForms control that shows client addresses in a grid, loads them on one background worker
 * when the number box gets Enter or F5, and imports the chosen ones on a second worker. Init must
 * run first: it stores the drive and firm that every PersonImporter here receives, builds the
 * grid's display maps and enables input. A load replaces the whole bound list, and the grid's
 * refresh handler then recolours the rows. Completing an import clears the list and raises
 * ImportFinished, and importer progress is passed to the UI thread and raised as ProgressChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Stamm;

namespace DrariRia.Import
{
    [DefaultEvent("ImportFinished")]
    public class MandantenUebernahmeControl : UserControl
    {
        /// <summary>
        /// The one list behind bindingSource, created in the constructor; a finished load replaces
        /// its contents, while Clear and a finished import empty it.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<MandantenAdresse> adressenList;
        /// <summary>
        /// Set only by Init and handed to every PersonImporter this control creates; it stays null
        /// until Init runs.
        /// </summary>
        private string laufwerk;
        /// <summary>
        /// Backing fields for the designer properties below; their initial true values match the
        /// DefaultValue attributes.
        /// </summary>
        private bool visibleSearchPanel = true;
        private bool visibleRechtsform = true;
        private Firma firma;

        #region Designer stuff

        private IContainer components;

        private Panel searchPanel;
        private TextBox MdVonTextBox;
        private Label MandantenNrLabel;
        private ProfessionalFlexGrid adressenGrid;
        private BindingSource bindingSource;
        private BackgroundWorker showAdressenBW;
        private BackgroundWorker importMandantenBW;
        private System.Windows.Forms.Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantenUebernahmeControl));
			this.searchPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.MdVonTextBox = new System.Windows.Forms.TextBox();
			this.MandantenNrLabel = new System.Windows.Forms.Label();
			this.adressenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.showAdressenBW = new System.ComponentModel.BackgroundWorker();
			this.importMandantenBW = new System.ComponentModel.BackgroundWorker();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.searchPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.adressenGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// searchPanel
			// 
			this.searchPanel.Controls.Add(this.label1);
			this.searchPanel.Controls.Add(this.MdVonTextBox);
			this.searchPanel.Controls.Add(this.MandantenNrLabel);
			this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.searchPanel.Location = new System.Drawing.Point(0, 353);
			this.searchPanel.Name = "searchPanel";
			this.searchPanel.Size = new System.Drawing.Size(701, 51);
			this.searchPanel.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(229, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(265, 39);
			this.label1.TabIndex = 2;
			this.label1.Text = "Enter = Mandantenliste \r\nNummer + F5 = Anzeige Mandanten ab dieser Nummer\r\nNummer" +
    " + Enter = direkter Mandantenaufruf";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MdVonTextBox
			// 
			this.MdVonTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.MdVonTextBox.Location = new System.Drawing.Point(107, 15);
			this.MdVonTextBox.MaxLength = 8;
			this.MdVonTextBox.Name = "MdVonTextBox";
			this.MdVonTextBox.Size = new System.Drawing.Size(116, 20);
			this.MdVonTextBox.TabIndex = 1;
			this.MdVonTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MdVonTextBox_KeyDown);
			// 
			// MandantenNrLabel
			// 
			this.MandantenNrLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.MandantenNrLabel.AutoSize = true;
			this.MandantenNrLabel.Location = new System.Drawing.Point(3, 18);
			this.MandantenNrLabel.Name = "MandantenNrLabel";
			this.MandantenNrLabel.Size = new System.Drawing.Size(98, 13);
			this.MandantenNrLabel.TabIndex = 0;
			this.MandantenNrLabel.Text = "Mandantennummer";
			// 
			// adressenGrid
			// 
			this.adressenGrid.AutoGenerateColumns = false;
			this.adressenGrid.ColumnInfo = resources.GetString("adressenGrid.ColumnInfo");
			this.adressenGrid.DataSource = this.bindingSource;
			this.adressenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.adressenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.adressenGrid.ExtendLastCol = true;
			this.adressenGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.adressenGrid.Location = new System.Drawing.Point(0, 0);
			this.adressenGrid.Name = "adressenGrid";
			this.adressenGrid.Rows.Count = 1;
			this.adressenGrid.Rows.DefaultSize = 17;
			this.adressenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.adressenGrid.ShowErrors = true;
			this.adressenGrid.ShowThemedHeaders = C1.Win.C1FlexGrid.ShowThemedHeadersEnum.Both;
			this.adressenGrid.Size = new System.Drawing.Size(701, 353);
			this.adressenGrid.StyleInfo = resources.GetString("adressenGrid.StyleInfo");
			this.adressenGrid.TabIndex = 0;
			this.adressenGrid.TabStop = false;
			this.adressenGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.AdressenGrid_AfterDataRefresh);
			// 
			// showAdressenBW
			// 
			this.showAdressenBW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.showAdressenBW_DoWork);
			this.showAdressenBW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.showAdressenBW_RunWorkerCompleted);
			// 
			// importMandantenBW
			// 
			this.importMandantenBW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.importMandantenBW_DoWork);
			this.importMandantenBW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.importMandantenBW_RunWorkerCompleted);
			// 
			// bindingSource
			// 
			this.bindingSource.DataSource = typeof(DrariRia.Import.MandantenAdresse);
			// 
			// MandantenUebernahmeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.adressenGrid);
			this.Controls.Add(this.searchPanel);
			this.Name = "MandantenUebernahmeControl";
			this.Size = new System.Drawing.Size(701, 404);
			this.searchPanel.ResumeLayout(false);
			this.searchPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.adressenGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion

        #endregion

        public MandantenUebernahmeControl()
        {
            InitializeComponent();

			// Runs after InitializeComponent, so the live list replaces the type-only DataSource
			// the designer set, and the grid binds to it, sorted by Mandantennummer.
			bindingSource.DataSource = adressenList = new Vallalia.ComponentModel.BindingListView<MandantenAdresse>();
			bindingSource.Sort = "Mandantennummer";
        }

        public event RunWorkerCompletedEventHandler ImportFinished;
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Precondition for loading, checking and importing, since those paths build a
        /// PersonImporter from these two values.
        /// </summary>
        public void Init(string laufwerk, Firma firma)
        {
            this.laufwerk = laufwerk;
            this.firma = firma;
            CreateDataMap();
            EnableControls(true);
        }

        [DefaultValue(true)]
        [Category("Behavior"), Description("Soll das Mandantennummer(Such)-Panel sichtbar sein?")]
        public bool VisibleSearchPanel
        {
            get { return visibleSearchPanel; }
            set
            {
                visibleSearchPanel = value;
                searchPanel.Visible = value;
            }
        }

        [DefaultValue(true)]
        [Category("Behavior"), Description("Soll die Rechtsform im Grid sichtbar sein?")]
        public bool VisibleRechtsform
        {
            get { return visibleRechtsform; }
            // Each set is pushed at once into the grid column named Rechtsform.
            set { visibleRechtsform = value; adressenGrid.Cols["Rechtsform"].Visible = value; }
        }

        /// <summary>
        /// Reflects only the import worker; the address-loading worker is not included.
        /// </summary>
        public bool BackgroundworkerIsBusy
        {
            get { return importMandantenBW.IsBusy; }
        }

        /// <summary>
        /// The selected addresses are copied into a new list before the worker starts, so the
        /// import works on a snapshot that later changes to adressenList cannot affect. The list is
        /// wrapped in an object array that importMandantenBW_DoWork unpacks at index 0. Exceptions
        /// while starting, such as calling RunWorkerAsync while the worker is busy, are shown to
        /// the user and not rethrown.
        /// </summary>
        public void StartMandantenImport()
        {
            try
            {
                if (this.SelectedMandanten != null)
                {
                    EnableControls(false);
                    this.UseWaitCursor = true;

                    var adressenList = new AdressenList<MandantenAdresse>(new List<MandantenAdresse>(
                        this.SelectedMandanten));

                    importMandantenBW.RunWorkerAsync(new object[] { adressenList });
                }
                else
                {
                    this.adressenList.Clear();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
            }
        }

        /// <summary>
        /// Runs synchronously on the caller's thread with a fresh importer that is disposed once
        /// the check returns.
        /// </summary>
        public bool CheckMandanten()
        {
            using (var importer = new PersonImporter(laufwerk, firma))
            {
                return importer.CheckAdressen(SelectedMandanten);
            }
        }

        [CLSCompliant(false)]
        [Browsable(false)]
        public IEnumerable<MandantenAdresse> SelectedMandanten
        {
            get
            {
                if (this.adressenList == null)
                    yield break;

                // Only rows whose Mandantentyp is not Keine count as selected; the grid's own
                // row selection plays no part. The list is read again on every enumeration.
                foreach (var mdAdresse in from mdAdresse in this.adressenList
                                          where mdAdresse.Mandantentyp != Mandantentyp.Keine
                                          select mdAdresse)
                {
                    yield return mdAdresse;
                }
            }
        }

        [Browsable(false)]
        public bool HasSelection
        {
            get
            {
                // Returns on the first selected address, so this is true if any row has a
                // Mandantentyp other than Keine.
                foreach (var mdAdresse in SelectedMandanten)
                {
                    return true;
                }

                return false;
            }
        }

        public void Clear()
        {
            adressenList.Clear();
        }

        /// <summary>
        /// Called only when an import finished without error; failed imports raise no event.
        /// </summary>
        protected virtual void OnImportFinished(RunWorkerCompletedEventArgs e)
        {
            if (ImportFinished != null)
            {
                ImportFinished(this, e);
            }
        }

        #region Implementation

        /// <summary>
        /// The Mandantentyp column shows each enum value through the text returned by
        /// DescriptiveEnumConverter. A new dictionary is built on every call, so calling Init again
        /// replaces the maps.
        /// </summary>
        private void CreateDataMap()
        {
            var mdTypMap = new Dictionary<Mandantentyp, string>();
            var converter = new DescriptiveEnumConverter(typeof(Mandantentyp));

            foreach (Mandantentyp typ in Enum.GetValues(typeof(Mandantentyp)))
            {
                mdTypMap.Add(typ, converter.ConvertToString(typ));
            }

            adressenGrid.Cols["Mandantentyp"].DataMap = mdTypMap;

			// Leerzeile
			var mdNrMap = new Dictionary<uint, string>(1) { { 0, string.Empty } };
			adressenGrid.Cols["Mandantennummer"].DataMap = mdNrMap;

            // Here the key is the string "0", not a number, so this map blanks only a Kundennummer
            // value equal to "0".
            var kundenNrMap = new Dictionary<string, string>(1) { { "0", string.Empty } };
            adressenGrid.Cols["Kundennummer"].DataMap = kundenNrMap;

            // Rechtsform Undefiniert shows as blank. Every other value shows unmapped.
            var rsMap = new Dictionary<MandantRechtsForm, string>(1)
            { { MandantRechtsForm.Undefiniert, string.Empty } };

            adressenGrid.Cols["Rechtsform"].DataMap = rsMap;
        }


        #endregion

        #region Events


        /// <summary>
        /// The import worker passes this method as its progress callback, so calls arrive off the
        /// UI thread; Invoke makes the worker wait until the handler has run on the UI thread. This
        /// control itself passes -1 when a load starts and -2 when it ends.
        /// </summary>
        private void SetProgress(string statusText, int percent)
        {
            if (InvokeRequired)
            {
                Invoke(new ProgressChangedDelegate(SetProgress), statusText, percent);
                return;
            }

            if (this.ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressChangedEventArgs(percent, statusText));
            }
        }

        /// <summary>
        /// Column 0 is set to 20 pixels on every refresh, but rows are recoloured only for Reset
        /// notifications.
        /// </summary>
        private void AdressenGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
				adressenGrid.Cols[0].Width = 20;

				// nach neuem Sortieren...
				if (e.ListChangedType == ListChangedType.Reset)
				{
						// die Styles einmal für alles
						var notAllowedStyle = adressenGrid.Styles["unerreichbar"];
						var mdAlreadyImportedStyle = adressenGrid.Styles["allrdyimported"];
						var adresseInvalidStyle = adressenGrid.Styles["adresseInvalid"];

						// Styles für alle Zeilen löschen und alles neu durchfärben!
						foreach (C1.Win.C1FlexGrid.Row row in adressenGrid.Rows)
						{
								var mdAdresse = row.DataSource as MandantenAdresse;
								if (mdAdresse != null)
								{
										// alle Styles löschen...
										row.StyleNew.Clear(C1.Win.C1FlexGrid.StyleElementFlags.BackColor);
										// und die richtige Farbe auswählen

										if (string.IsNullOrEmpty(mdAdresse.Name))
										{
												row.StyleNew.MergeWith(adresseInvalidStyle);
										}

										// The unreachable style needs all three: the address is a
										// Mandant, its folder can't be reached, and the address is
										// not allowed.
										if (mdAdresse.IsMandant && !mdAdresse.MdOrdnerErreichbar && !mdAdresse.IsAdressAllowed)
										{
												row.StyleNew.MergeWith(notAllowedStyle);
										}

										// The three checks are independent, so one row can merge
										// several styles, applied in this order.
										if (mdAdresse.Importiert)
										{
												row.StyleNew.MergeWith(mdAlreadyImportedStyle);
										}
								}
						}
				}
		}

        /// <summary>
        /// Runs on the worker thread; if the argument is not a MandantVonBis, null is passed to the
        /// loader. The importer is disposed before the result is handed back.
        /// </summary>
        private void showAdressenBW_DoWork(object sender, DoWorkEventArgs e)
        {
            var mdVonBis = e.Argument as MandantVonBis;
            AdressenList<MandantenAdresse> mandanten;

            using (var importer = new PersonImporter(laufwerk, firma))
            {
                mandanten = importer.LoadMandantenAdressen(mdVonBis);
            }

            e.Result = mandanten;
        }

        /// <summary>
        /// On error the current list is kept; on success it is emptied and refilled in full. Input
        /// is re-enabled in every case.
        /// </summary>
        private void showAdressenBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetProgress(string.Empty, -2);

            if (e.Error != null)
            {
                ExceptionHandler.Show(this, e.Error);
            }
            else if (!e.Cancelled && e.Result != null)
            {
                adressenList.Clear();
                this.adressenList.AddRange(e.Result as IEnumerable<MandantenAdresse>);
            }

            EnableControls(true);
            this.UseWaitCursor = false;
        }

        private void importMandantenBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // CreatePerson receives SetProgress as its callback, which is why SetProgress marshals
            // to the UI thread.
            var adressList = (AdressenList<MandantenAdresse>)(((object[])e.Argument)[0]);
            using (var importer = new PersonImporter(laufwerk, firma))
            {
                e.Result = importer.CreatePerson(adressList, true,
                    SetProgress);
            }
        }
        /// <summary>
        /// The list is cleared and input re-enabled even after a failed import; the number box is
        /// cleared only on success.
        /// </summary>
        private void importMandantenBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Clear();
            EnableControls(true);

            if (e.Error != null)
            {
                ExceptionHandler.Show(e.Error);
            }
            else
            {
                OnImportFinished(e);
                MdVonTextBox.Clear();
            }

            this.UseWaitCursor = false;
        }

        /// <summary>
        /// Enter and F5 both build a load request, with the typed number if it parses and MandantNr
        /// left unset if it does not; F5Pressed tells them apart. Enter also suppresses the key
        /// press, F5 is only marked handled. Editing and cursor keys pass through, and other keys
        /// outside the digit ranges are blocked.
        /// </summary>
        private void MdVonTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            MandantVonBis mdvb = null;
            int mdNr;

            switch (e.KeyCode)
            {
                case Keys.Enter:
                    mdvb = new MandantVonBis();

                    if (int.TryParse(MdVonTextBox.Text, out mdNr))
                    {
                        mdvb.MandantNr = mdNr;
                    }
                    mdvb.F5Pressed = false;
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;

                case Keys.F5:
                    mdvb = new MandantVonBis();

                    if (int.TryParse(MdVonTextBox.Text, out mdNr))
                    {
                        mdvb.MandantNr = mdNr;
                    }
                    mdvb.F5Pressed = true;
                    e.Handled = true;
                    break;

                case Keys.Back:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Right:
                case Keys.Delete:
                    break;

                default:
                    if ((e.KeyCode < Keys.D0 || e.KeyData > Keys.D9) &&
                        (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                    )
                    {
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                    break;
            }

            // A load starts only when Enter or F5 built a request; other keys never reach the
            // worker.
            if (mdvb != null)
            {
                EnableControls(false);
                this.UseWaitCursor = true;

                SetProgress("Mandanten werden eingelesen", -1);

                showAdressenBW.RunWorkerAsync(mdvb);
            }
        }

        /// <summary>
        /// Loads the given range without a key press; unlike the key path it sends no progress
        /// message.
        /// </summary>
        public void ShowMandant(MandantVonBis mdvb)
        {
            this.EnableControls(false);
            this.UseWaitCursor = true;
            this.showAdressenBW.RunWorkerAsync(mdvb);
        }

        /// <summary>
        /// Locks both the number box and the grid, so neither can be used while a worker runs.
        /// </summary>
        private void EnableControls(bool enable)
        {
            MdVonTextBox.Enabled = enable;
            this.adressenGrid.Enabled = enable;
        }

        #endregion
    }
}
