/*
 * Lets a user create or edit an article (Artikel) in a tabbed WinForms editor. It also shows, and
 * lets the user pick, four revenue accounts with their tax keys, and keeps a grid of dated prices.
 * Initialize must run first, because creating articles, loading quantity names and resolving
 * accounts all read the runtime environment. Edit and CreateNew set the shared working object
 * _artikel, and ArtikelTypeSet then points the binding sources at it and shows or hides the
 * Buchhaltung and Preise tabs to match its runtime type. Account picks and removals write into
 * _artikel.DbData and then refill the read-only account and tax-key boxes. The flags _onLoad and
 * _setDatasourceOnMengenbez mute change handlers while the code itself is rebinding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Models.Extensions;
using Vallalia.Data.Faktura.Repositories;
using Mengenbezeichnung = DrariRia.FakturaMengenbezeichnung;
using Vallalia.FakturaLib.Properties;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Views.Starters;

namespace Vallalia.FakturaLib.Controls
{
    using EventArgs = System.EventArgs;
    /// <summary>
    /// Artikel Editor Control.
    /// </summary>
    public class EditArtikelControl : UserControl
    {
        #region private fields
        /// <summary>
        /// Working article that every binding and handler reads and writes. Edit sets it to a copy,
        /// CreateNew to a new object, and an Artikelart change to the object returned by the
        /// repository. It is exposed through the Artikel property.
        /// </summary>
        private ArtikelBase _artikel;

        /// <summary>
        /// True only while ArtikelTypeSet rebinds. Rebinding can change the Artikelart combo's
        /// SelectedItem through its binding to Art, so the combo handler checks this flag and skips
        /// the repository call it would otherwise make.
        /// </summary>
        private bool _onLoad;

        /// <summary>
        /// The instance passed to Edit. Edits go to the copy made from it, and RestoreArtikel puts
        /// this reference back as the working article.
        /// </summary>
        private ArtikelBase _backupArtikel;

        /// <summary>
        /// Column index for artikelpreis.
        /// </summary>
        private readonly int _colArtikelpreis;

        /// <summary>
        /// Column index for gueltig ab.
        /// </summary>
        private readonly int _colArtikelpreisGueltigAb;

        /// <summary>
        /// Stays null until Initialize runs. CreateNew, the quantity-name load, the account and
        /// tax-key lookups and the account dialog all dereference it.
        /// </summary>
        private RuntimeEnvironment _runtimeEnvironment;

        /// <summary>
        /// Loaded lazily, once per control instance. A blank Mengenbezeichnung is inserted at index
        /// 0, which the selection handler treats as "none" when its Id is 0.
        /// </summary>
        private List<Mengenbezeichnung> _mengenbezeichnungen;

        /// <summary>
        /// Set only while the combo's DataSource is assigned. Assigning it raises
        /// SelectedValueChanged, and without this flag the handler would write the first (blank)
        /// entry into the article.
        /// </summary>
        private bool _setDatasourceOnMengenbez;
        #endregion

        #region designer fields
        /// <summary>
        /// Owns the binding sources, error provider and tooltip created in InitializeComponent;
        /// Dispose disposes it.
        /// </summary>
        private IContainer components;
        private Label artikelartLabel;
        private ComboBox artikelartComboBox;
        private Label artikelnummerLabel;
        private Vallalia.FakturaLib.Component.ExtendedTextBox artikelnummerTextBox;
        private Label label1;
        private Vallalia.FakturaLib.Component.ExtendedTextBox artikelbeschreibungTextBox;
        private TabControl artikelTabControl;
        private TabPage allgemeinTabPage;
        private TabPage buchhaltungTabPage;
        private Button erloeskontoAuslandButton;
        private Button erloeskontoEuButton;
        private Button erloeskontoSelButton;
        private TextBox erloeskontoAuslandTextBox;
        private Label erloeskontoAuslandLabel;
        private TextBox erloeskontoEuTextBox;
        private Label erloeskontoEuLabel;
        private TextBox steuerschluesselInlandTextBox;
        private Label steuerschlüsselLabel;
        private TextBox erloeskontoTextBox;
        private Label erloeskontoLabel;
        private TabPage preiseTabPage;
        /// <summary>
        /// Feeds the Allgemein tab and the error provider. ArtikelTypeSet switches it between the
        /// working article and the bare ArtikelBase type.
        /// </summary>
        private BindingSource artikelBaseBindingSource;
        /// <summary>
        /// Bound to the decimal-places spinner. It points at the article only when the article is a
        /// PreisartikelBase, and at the type otherwise.
        /// </summary>
        private BindingSource preisArtikelBaseBindingSource;
        /// <summary>
        /// Points at the article only when it is a BuchungsartikelBase, and at the type otherwise.
        /// </summary>
        private BindingSource buchungsartikelBaseBindingSource;
        private ErrorProvider artikelBaseErrorProvider;
        private ToolStrip preiseToolStrip;
        private ToolStripButton addPreisToolStripButton;
        private ToolStripButton removePreisToolStripButton;
        /// <summary>
        /// Price grid bound to artikelpreiseBindingSource. Its columns come from the ColumnInfo
        /// resource, and the constructor looks up the "Betrag" and "GueltigAb" columns by name.
        /// </summary>
        private C1.Win.C1FlexGrid.C1FlexGrid artikelpreiseGrid;
        private BindingSource artikelpreiseBindingSource;
        private Label mengenbezeichnungLabel;
        private ComboBox mengenbezComboBox;
        private Button remErloeskontoAuslandButton;
        private Button remErloeskontoEuButton;
        private Button remErloeskontoSelButton;
        private ToolTip toolTip;
        private TextBox steuerschluesselAuslandTextBox;
        private Label label3;
        private TextBox steuerschluesselEuTextBox;
        private Label label2;
        private Panel preisPanel;
        private Panel preisSettingsPanel;
        /// <summary>
        /// Bound to NachkommastellenPreis with the default update mode and limited to 0..8 places.
        /// Its ValueChanged handler reformats the price column.
        /// </summary>
        private NumericUpDown preisNkNumericUpDown;
        private Label preisAnzahlNachkommaLabel;
        private Label artikelgruppeLabel;
        private Vallalia.FakturaLib.Component.ExtendedTextBox artikelgruppeExtendedTextBox;
        /// <summary>
        /// Each of the four picture boxes shows a folder icon when the account in its row comes
        /// from the Artikelgruppe rather than from the article. toolTip_Popup hides the tooltip
        /// when no icon is shown.
        /// </summary>
        private PictureBox auslandPictureBox;
        private PictureBox euPictureBox;
        private PictureBox inlandPictureBox;
        private PictureBox dreizenbPictureBox;
        private Button dreizehnbAuswahlButton;
        private Button remDreizehnbButton;
        private TextBox erloeskontodreizehnbTextBox;
        private Label label5;
        private TextBox steuerschluesseldreizehnbTextBox;
        private Label label4;
        #endregion

        #region construction and destruction
        public EditArtikelControl()
        {
            InitializeComponent();

            // Only these three kinds are offered, in this order. The combo's SelectedItem is bound
            // to the article's Art property.
            this.artikelartComboBox.DataSource = new List<ArtikelArt>()
            {
                ArtikelArt.Einheit,
                ArtikelArt.Zeit,
                ArtikelArt.Text,
            };

            // Column positions are resolved once by name, so the handlers can compare e.Col
            // against them instead of looking up names on every cell event.
            this._colArtikelpreis = this.artikelpreiseGrid.Cols["Betrag"].Index;
            this._colArtikelpreisGueltigAb = this.artikelpreiseGrid.Cols["GueltigAb"].Index;
        }

        protected override void Dispose(bool disposing)
        {
            // components is null if InitializeComponent never created it, hence the check before
            // disposing.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region public properties
        /// <summary>
        /// Bearbeitbarer, neuer- oder geänderter Artikel der zum speichern bereit ist.
        /// </summary>
        public ArtikelBase Artikel => this._artikel;

        #endregion

        #region public methods
        /// <summary>
        /// The control needs mandant and wirtschaftsjahr informations to create and edit objects.
        /// It's a must have information to work with the control.
        /// </summary>
        /// <param name="runtimeEnvironment">Runtime environment of application.</param>
        public void Initialize(RuntimeEnvironment runtimeEnvironment)
        {
            // A null environment fails here rather than later, deep inside CreateNew or the
            // account display.
            this._runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));
        }

        /// <summary>
        /// Startet die Bearbeitung eines vorhandenen Artikels.
        /// </summary>
        /// <param name="artikel">Zu bearbeitender Artikel.</param>
        public void Edit(ArtikelBase artikel)
        {
            // Orginal for reference
            this._backupArtikel = artikel ?? throw new ArgumentNullException(nameof(artikel));

            // Bearbeitungs-Kopie erstellen
            this._artikel = artikel.Copy();
            // The price column's decimal places follow the copy's NachkommastellenPreis. For
            // article kinds without prices the format is left as it was.
            this.SetArtikelpreisFormat();

            // The list must exist before SelMengenbezeichnung, which iterates it and indexes into
            // it.
            this.CheckMengenbezeichnungenLoad();
            this.SelMengenbezeichnung();

            // Bind first, then fill the account and tax-key boxes. Those boxes are not data-bound
            // and are filled by hand from the copy.
            this.ArtikelTypeSet();
            this.DisplaySachkonten();
            this.DisplaySteuerschluessel();
        }

        /// <summary>
        /// Setzt das Format der Artikelpreis-Spalte auf die neue Kommastellenanzahl.
        /// </summary>
        private void SetArtikelpreisFormat()
        {
            // Only articles with prices have a decimal-place setting; all other kinds leave the
            // column format untouched.
            if (!(this._artikel is PreisartikelBase preisartikel)) return;

            // Builds a .NET currency format string. For example, NachkommastellenPreis 3 gives
            // "C3", so amounts show with three decimals and the current culture's currency symbol.
            this.artikelpreiseGrid.Cols[this._colArtikelpreis].Format = string.Format("C{0}", preisartikel.NachkommastellenPreis);
        }

        /// <summary>
        /// Start the creation of a new artikel.
        /// </summary>
        /// <param name="artikelgruppe">Artikelgruppe in der der neue Artikel angelegt wird.</param>
        /// <param name="artikelart">Art des Artikels.</param>
        public void CreateNew(Artikelgruppe artikelgruppe, ArtikelArt artikelart)
        {
            // artikelgruppe must not be null, since each branch reads artikelgruppe.DbData.Id.
            // Einheit and Zeit start with 2 price decimals, while Text sets no price decimals.
            switch (artikelart)
            {
                case ArtikelArt.Einheit:
                    this._artikel = new EinheitArtikel(
                        new Stammdaten.FakturaArtikelBase
                        {
                            // MandantenId setzen.
                            MandantId = this._runtimeEnvironment.Mandant.Id,
                            NachkommastellenPreis = 2,
                            ArtikelgruppeId = artikelgruppe.DbData.Id,
                        })
                    {
                        Artikelgruppe = artikelgruppe,
                    };
                    break;

                case ArtikelArt.Text:
                    this._artikel = new TextArtikel(
                        new Stammdaten.FakturaArtikelBase
                        {
                            // MandantenId setzen.
                            MandantId = this._runtimeEnvironment.Mandant.Id,
                            ArtikelgruppeId = artikelgruppe.DbData.Id,
                        })
                    {
                        Artikelgruppe = artikelgruppe,
                    };
                    break;

                case ArtikelArt.Zeit:
                    this._artikel = new Zeitgebuehr(
                        new Stammdaten.FakturaArtikelBase
                        {
                            // MandantenId setzen.
                            MandantId = this._runtimeEnvironment.Mandant.Id,
                            NachkommastellenPreis = 2,
                            ArtikelgruppeId = artikelgruppe.DbData.Id
                        })
                    {
                        Artikelgruppe = artikelgruppe,
                    };
                    break;

                default:
                    // Any ArtikelArt outside the three handled cases stops creation here, and
                    // _artikel keeps its previous value.
                    throw new NotSupportedException("Die Artikelart wird aktuell nicht unterstüzt.");
            }

            // CreateNew does not call DisplaySachkonten or DisplaySteuerschluessel. Those boxes
            // are refreshed when a tab is selected or an account is changed.
            this.CheckMengenbezeichnungenLoad();
            this.SelMengenbezeichnung();

            this.ArtikelTypeSet();
        }

        private void CheckMengenbezeichnungenLoad()
        {
            // Loads only on the first call, so later calls reuse the list fetched for the Mandant
            // that was current at that time.
            if (this._mengenbezeichnungen != null) return;

            // The repository is resolved per call and disposed by the using block right after
            // loading.
            using (IArtikelRepository repo = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            {
                this._mengenbezeichnungen = repo.LoadMengenbezeichnungen(this._runtimeEnvironment.Mandant.Id);
            }

            // The blank entry shifts every loaded item up by one index, so combo index 0 always
            // means "no Mengenbezeichnung".
            this._mengenbezeichnungen.Insert(0, new Mengenbezeichnung());

            this._setDatasourceOnMengenbez = true;
            this.mengenbezComboBox.DataSource = this._mengenbezeichnungen;
            this._setDatasourceOnMengenbez = false;
        }

        /// <summary>
        /// Finds the list entry whose Id matches the article's MengenbezeichnungId, falling back to
        /// index 0. For example, with [blank, Id 5, Id 7] and MengenbezeichnungId 7 the loop
        /// selects index 2; with an unknown Id 9 it selects the blank entry.
        /// </summary>
        private void SelMengenbezeichnung()
        {
            int selIndex = 0;

            for (int i = 0; i < this._mengenbezeichnungen.Count; i++)
            {
                // The null-conditional also tolerates null list entries: for them the comparison
                // is false and the loop moves on.
                if (this._mengenbezeichnungen[i]?.Id == this._artikel.DbData.MengenbezeichnungId)
                {
                    selIndex = i;
                    break;
                }
            }

            // Setting SelectedItem raises SelectedValueChanged. The handler writes nothing back
            // when the selected Id already equals the article's, and clears the Mengenbezeichnung
            // when the blank entry is selected.
            this.mengenbezComboBox.SelectedItem = this._mengenbezeichnungen[selIndex];
        }

        /// <summary>
        /// Stellt das orginal zur Bearbeitung gestartete Artikel wieder her. Eine zwischenzeitlich vorgenommene Bearbetung wird verworfen.
        /// </summary>
        public void RestoreArtikel()
        {
            // Only the reference is swapped; the bindings are not refreshed here. Without a prior
            // Edit the call does nothing.
            if (this._backupArtikel != null) this._artikel = this._backupArtikel;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Rebinds all sources to the current _artikel and adds or removes the Buchhaltung and
        /// Preise tabs by its runtime type.
        /// </summary>
        private void ArtikelTypeSet()
        {
            this._onLoad = true;

            // A null article falls back to the ArtikelBase type, so the controls get a schema but
            // no values.
            this.artikelBaseBindingSource.DataSource = (object)this._artikel ?? typeof(ArtikelBase);
            // true means the schema changed, which is needed because the runtime type of _artikel
            // can differ from the previous one.
            this.artikelBaseBindingSource.ResetBindings(true);
            // Mengenbezeichnung nur bei Einheit-Artikeln änderbar.
            this.mengenbezComboBox.Enabled = this._artikel?.Art == ArtikelArt.Einheit;

            // The Buchhaltung tab appears only for BuchungsartikelBase. TabPages.Add appends, so a
            // re-added page lands after any page that is still present.
            if (this._artikel is BuchungsartikelBase buchungsartikel)
            {
                this.buchungsartikelBaseBindingSource.DataSource = buchungsartikel;

                // The Contains check keeps the page from being added a second time on repeated
                // rebinds.
                if (!this.artikelTabControl.TabPages.Contains(this.buchhaltungTabPage))
                    this.artikelTabControl.TabPages.Add(this.buchhaltungTabPage);
            }
            else
            {
                // Switching to the type name detaches the controls from the old object before the
                // tab is hidden.
                this.buchungsartikelBaseBindingSource.DataSource = typeof(BuchungsartikelBase);

                // Tab entfernen wenn es aktuell angezeigt wird.
                this.artikelTabControl.TabPages.Remove(this.buchhaltungTabPage);
            }

            // The Preise tab and the price list binding apply only to PreisartikelBase articles.
            if (this._artikel is PreisartikelBase preisartikel)
            {
                this.preisArtikelBaseBindingSource.DataSource = preisartikel;
                this.artikelpreiseBindingSource.DataSource = preisartikel.Artikelpreise;

                // Tab anzeigen wenn nicht angezeigt wird.
                if (!this.artikelTabControl.TabPages.Contains(this.preiseTabPage))
                    this.artikelTabControl.TabPages.Add(this.preiseTabPage);

                // Widens the price column to fit its contents plus 30 extra pixels, because the
                // grid's AutoResize is off.
                this.artikelpreiseGrid.AutoSizeCol(this._colArtikelpreis, 30);
            }
            else
            {
                this.preisArtikelBaseBindingSource.DataSource = typeof(PreisartikelBase);
                // Binding to the price row type empties the grid but keeps its schema.
                this.artikelpreiseBindingSource.DataSource = typeof(Stammdaten.FakturaArtikelpreisBase);

                // Tab entfernen wenn angezeigt.
                this.artikelTabControl.TabPages.Remove(this.preiseTabPage);
            }

            this._onLoad = false;
        }

        /// <summary>
        /// Detaches the three article-level sources so that no control stays bound to the instance
        /// that ChangeArtikelart is about to replace. The price list source is rebound later by
        /// ArtikelTypeSet.
        /// </summary>
        private void ClearBindings()
        {
            this.artikelBaseBindingSource.DataSource = typeof(ArtikelBase);
            this.buchungsartikelBaseBindingSource.DataSource = typeof(BuchungsartikelBase);
            this.preisArtikelBaseBindingSource.DataSource = typeof(PreisartikelBase);
        }

        /// <summary>
        /// The cast relies on the Preise tab, where these buttons live, being shown only for
        /// PreisartikelBase articles.
        /// </summary>
        private void AddArtikelpreis()
        {
            ((PreisartikelBase)this._artikel).Artikelpreise.AddNew();
            // false means only values changed, which refreshes the grid so the new row appears.
            // The resulting Reset also triggers AfterDataRefresh.
            this.artikelpreiseBindingSource.ResetBindings(false);
            this.artikelpreiseGrid.AutoSizeCol(this._colArtikelpreis, 30);
        }

        /// <summary>
        /// Removes the price behind the grid's current row. The header row and a missing selection
        /// are ignored.
        /// </summary>
        private void RemoveArtikelpreis()
        {
            // Row is -1 when no cell is selected.
            if (this.artikelpreiseGrid.Row < 0) return;
            var row = this.artikelpreiseGrid.Rows[this.artikelpreiseGrid.Row];
            // A row whose bound item is not an Artikelpreis, such as the fixed header row, is
            // skipped.
            if (!(row.DataSource is Artikelpreis artikelpreis)) return;

            ((PreisartikelBase)this._artikel).Artikelpreise.Remove(artikelpreis);
            // The reset raises AfterDataRefresh, which hides every row whose DbData.Geloescht is
            // set.
            this.artikelpreiseBindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Fills the four tax-key boxes using the same choice per account. The article's own
        /// account is used when it has one (Id &gt; 0), when there is no group, or when the group's
        /// Id is 0; otherwise the group's account is used. For example, article 0 and group 42 uses
        /// 42, article 17 and group 42 uses 17, and both 0 gives an empty box.
        /// </summary>
        private void DisplaySteuerschluessel()
        {
            if (this._artikel.Artikelgruppe == null
                || this._artikel.Artikelgruppe.DbData.ErloeskontoInlandId == 0
                || this._artikel.DbData.ErloeskontoInlandId > 0)
            {
                // Steuerschlüssel vom Artikel
                this.steuerschluesselInlandTextBox.Text = this.GetSteuerschluesselText(this._artikel.DbData.ErloeskontoInlandId, DateTime.Now);
            }
            else
            {
                // Steuerschlüssel aus Artikelgruppe
                this.steuerschluesselInlandTextBox.Text = this.GetSteuerschluesselText(this._artikel.Artikelgruppe.DbData.ErloeskontoInlandId, DateTime.Now);
            }

            // Same choice as for Inland, applied to the EU (EG) account.
            if (this._artikel.Artikelgruppe == null
                || this._artikel.Artikelgruppe.DbData.ErloeskontoEGId == 0
                || this._artikel.DbData.ErloeskontoEGId > 0)
            {
                // Steuerschlüssel vom Artikel
                this.steuerschluesselEuTextBox.Text = this.GetSteuerschluesselText(this._artikel.DbData.ErloeskontoEGId, DateTime.Now);
            }
            else
            {
                // Steuerschlüssel aus Artikelgruppe
                this.steuerschluesselEuTextBox.Text = this.GetSteuerschluesselText(this._artikel.Artikelgruppe.DbData.ErloeskontoEGId, DateTime.Now);
            }

            // Same choice as for Inland, applied to the Ausland account.
            if (this._artikel.Artikelgruppe == null
                || this._artikel.Artikelgruppe.DbData.ErloeskontoAuslandId == 0
                || this._artikel.DbData.ErloeskontoAuslandId > 0)
            {
                // Steuerschlüssel vom Artikel
                this.steuerschluesselAuslandTextBox.Text = this.GetSteuerschluesselText(this._artikel.DbData.ErloeskontoAuslandId, DateTime.Now);
            }
            else
            {
                // Steuerschlüssel aus Artikelgruppe
                this.steuerschluesselAuslandTextBox.Text = this.GetSteuerschluesselText(this._artikel.Artikelgruppe.DbData.ErloeskontoAuslandId, DateTime.Now);
            }

            // Same choice as for Inland, applied to the 13b account.
            if (this._artikel.Artikelgruppe == null
                || this._artikel.Artikelgruppe.DbData.ErloeskontoDreizehnBId == 0
                || this._artikel.DbData.ErloeskontoDreizehnBId > 0)
            {
                // Steuerschlüssel vom Artikel
                this.steuerschluesseldreizehnbTextBox.Text = this.GetSteuerschluesselText(this._artikel.DbData.ErloeskontoDreizehnBId, DateTime.Now);
            }
            else
            {
                // Steuerschlüssel aus Artikelgruppe
                this.steuerschluesseldreizehnbTextBox.Text = this.GetSteuerschluesselText(this._artikel.Artikelgruppe.DbData.ErloeskontoDreizehnBId, DateTime.Now);
            }
        }

        /// <summary>
        /// Fills the four account-number boxes with the same article-or-group choice as
        /// DisplaySteuerschluessel, and also sets button state and the inherited icon.
        /// </summary>
        private void DisplaySachkonten()
        {
            // Zur Anzeige, Kontonummer bezogen auf Kontenplannummer des aktuellen Geschäftsjahr.
            var kontenplannr = this._runtimeEnvironment.GetKontenplannummer(DateTime.Now);

            // Own account, or nothing inherited: the remove button is enabled and the icon is
            // cleared.
            if (this._artikel.Artikelgruppe == null
                || this._artikel.Artikelgruppe.DbData.ErloeskontoInlandId == 0
                || this._artikel.DbData.ErloeskontoInlandId > 0)
            {
                // Aktiviere Button zur Auswahl des Konto
                this.erloeskontoSelButton.Enabled = true;
                this.remErloeskontoSelButton.Enabled = true;
                this.inlandPictureBox.Image = null;

                // Sachkonto Inland anzeigen
                this.erloeskontoTextBox.Text = this.GetSachkontenText(this._artikel.DbData.ErloeskontoInlandId, kontenplannr);
            }
            else
            {
                // Aktiviere Button zur Auswahl des Konto
                this.erloeskontoSelButton.Enabled = true;
                // Inherited from the group: there is nothing of the article's own to remove, so
                // remove is disabled, but selection stays enabled so the article can override the
                // group's account.
                this.remErloeskontoSelButton.Enabled = false;
                this.inlandPictureBox.Image = Resources.Folder_16x16;

                // Sachkonto Inland anzeigen, aus Artikelgruppe
                this.erloeskontoTextBox.Text = this.GetSachkontenText(this._artikel.Artikelgruppe.DbData.ErloeskontoInlandId, kontenplannr);
            }

            // EU row, using the same choice and button rules as Inland.
            if (this._artikel.Artikelgruppe == null
                || this._artikel.Artikelgruppe.DbData.ErloeskontoEGId == 0
                || this._artikel.DbData.ErloeskontoEGId > 0)
            {
                // Aktiviere Button zur Auswahl des Konto
                this.erloeskontoEuButton.Enabled = true;
                this.remErloeskontoEuButton.Enabled = true;
                this.euPictureBox.Image = null;

                // Sachkonto EU anzeigen
                this.erloeskontoEuTextBox.Text = this.GetSachkontenText(this._artikel.DbData.ErloeskontoEGId, kontenplannr);
            }
            else
            {
                // Aktiviere Button zur Auswahl des Konto
                this.erloeskontoEuButton.Enabled = true;
                this.remErloeskontoEuButton.Enabled = false;
                this.euPictureBox.Image = Resources.Folder_16x16;

                // Sachkonto EU anzeigen, aus Artikelgruppe
                this.erloeskontoEuTextBox.Text = this.GetSachkontenText(this._artikel.Artikelgruppe.DbData.ErloeskontoEGId, kontenplannr);
            }

            // Ausland row, using the same choice and button rules as Inland.
            if (this._artikel.Artikelgruppe == null
                     || this._artikel.Artikelgruppe.DbData.ErloeskontoAuslandId == 0
                     || this._artikel.DbData.ErloeskontoAuslandId > 0)
            {
                // Aktiviere Button zur Auswahl des Konto
                this.erloeskontoAuslandButton.Enabled = true;
                this.remErloeskontoAuslandButton.Enabled = true;
                this.auslandPictureBox.Image = null;

                // Sachkonto Ausland anzeigen
                this.erloeskontoAuslandTextBox.Text = this.GetSachkontenText(this._artikel.DbData.ErloeskontoAuslandId, kontenplannr);
            }
            else
            {
                // Aktiviere Button zur Auswahl des Konto
                this.erloeskontoAuslandButton.Enabled = true;
                this.remErloeskontoAuslandButton.Enabled = false;
                this.auslandPictureBox.Image = Resources.Folder_16x16;

                // Sachkonto Ausland anzeigen, aus Artikelgruppe
                this.erloeskontoAuslandTextBox.Text = this.GetSachkontenText(this._artikel.Artikelgruppe.DbData.ErloeskontoAuslandId, kontenplannr);
            }

            // 13b row, using the same choice and button rules as Inland.
            if (this._artikel.Artikelgruppe == null
                || this._artikel.Artikelgruppe.DbData.ErloeskontoDreizehnBId == 0
                || this._artikel.DbData.ErloeskontoDreizehnBId > 0)
            {
                // Aktiviere Button zur Auswahl des Konto
                this.dreizehnbAuswahlButton.Enabled = true;
                this.remDreizehnbButton.Enabled = true;
                this.dreizenbPictureBox.Image = null;

                // Sachkonto 13b anzeigen
                this.erloeskontodreizehnbTextBox.Text = this.GetSachkontenText(this._artikel.DbData.ErloeskontoDreizehnBId, kontenplannr);
            }
            else
            {
                // Aktiviere Button zur Auswahl des Konto
                this.dreizehnbAuswahlButton.Enabled = true;
                this.remDreizehnbButton.Enabled = false;
                this.dreizenbPictureBox.Image = Resources.Folder_16x16;

                // Sachkonto 13b anzeigen, aus Artikelgruppe
                this.erloeskontodreizehnbTextBox.Text = this.GetSachkontenText(this._artikel.Artikelgruppe.DbData.ErloeskontoDreizehnBId, kontenplannr);
            }
        }

        /// <summary>
        /// Turns an account Id into its number under the given chart of accounts.
        /// </summary>
        private string GetSachkontenText(long sachkontoId, long kontenplannr)
        {
            // 0 means no account and shows as empty.
            if (sachkontoId == 0) return string.Empty;

            var sachkonto = this._runtimeEnvironment.GetSachkonto(sachkontoId);

            // An Id that the environment does not resolve yields null, and assigning null to a
            // TextBox's Text shows it as empty.
            return sachkonto?.GetKontonummer(kontenplannr);
        }

        /// <summary>
        /// Resolves account, then its current data's tax key, then the key's data valid at the
        /// given date and chart, and formats "Nummer Bezeichnung". Any missing link yields an empty
        /// string.
        /// </summary>
        private string GetSteuerschluesselText(long sachkontoId, DateTime stichtag)
        {
            if (sachkontoId == 0) return string.Empty;

            var sachkonto = this._runtimeEnvironment.GetSachkonto(sachkontoId);
            Steuerschluessel steuerschluessel = null;

            // A lifted comparison: if sachkonto or CurrentDaten is null the result is false, so no
            // lookup happens.
            if (sachkonto?.CurrentDaten?.SteuerschluesselId > 0)
            {
                steuerschluessel = this._runtimeEnvironment.GetSteuerschluessel(sachkonto.CurrentDaten.SteuerschluesselId);
            }

            // The chart id is taken for the same date, so the key's data and the chart always
            // refer to one point in time.
            var ssdata = steuerschluessel?.FindDatenWithPlanId(stichtag, this._runtimeEnvironment.GetKontenplanId(stichtag));
            if (ssdata != null)
            {
                // For example, Nummer 7 and Bezeichnung "X" give the text "7 X".
                return $"{steuerschluessel.Nummer} {ssdata.Bezeichnung}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Opens the account dialog for one of the four revenue accounts and stores the pick in the
        /// article's DbData.
        /// </summary>
        private void StartSachkontenSelection(EditSachkonto edit)
        {
            // The preselection is the article's own Id; an account inherited from the group is not
            // preselected.
            var selId = 0L;

            switch (edit)
            {
                case EditSachkonto.ErloeskontoInland:
                    selId = this._artikel.DbData.ErloeskontoInlandId;
                    break;
                case EditSachkonto.ErloeskontoEu:
                    selId = this._artikel.DbData.ErloeskontoEGId;
                    break;
                case EditSachkonto.ErloeskontoAusland:
                    selId = this._artikel.DbData.ErloeskontoAuslandId;
                    break;
                case EditSachkonto.ErloeskontoDreizehnB:
                    selId = this._artikel.DbData.ErloeskontoDreizehnBId;
                    break;
            }

            // The dialog is parented to the parent form's owner through a Win32 handle wrapper.
            // Without an owner it gets null.
            System.Windows.Interop.IWin32Window owner = this.ParentForm?.Owner != null ? new Vallalia.Common.Ui.Utils.WindowWrapper(this.ParentForm.Owner.Handle) : null;
            var mandantId = this._runtimeEnvironment.Mandant.Id;
            // The dialog works against the Wirtschaftsjahr that contains the current date.
            var wj = this._runtimeEnvironment.Mandant.FindWirtschaftsjahr(DateTime.Now);
            var showArchiv = false;
            var options = new Stammdaten.UI.Models.SachkontenDialogOptions
            {
                OnlyFakturaRelevant = false,
                AllowArchivKontoSelection = false,
                SelectedId = selId,
                Stichtag = DateTime.Today,
            };

            var selectedKonto = KontoDialogStarter.SelectSachkontoDialog(owner, mandantId, wj, showArchiv, options);
            // A cancelled dialog returns null and leaves the article unchanged.
            if (selectedKonto == null) return;

            // The pick is re-fetched through the runtime environment, so the article holds that
            // Sachkonto object and not the dialog's result.
            var sachkonto = this._runtimeEnvironment.GetSachkonto(selectedKonto.Id);

            // Erlöskonto Inland übernimmt den Steuerschlüssel des Sachkontos
            if (edit == EditSachkonto.ErloeskontoInland)
            {
                // Only the Inland choice overwrites the article's tax key, which it copies from
                // the account's current data.
                this._artikel.DbData.SteuerschluesselId = sachkonto.CurrentDaten.SteuerschluesselId;
            }

            switch (edit)
            {
                case EditSachkonto.ErloeskontoInland:
                    this._artikel.DbData.ErloeskontoInland = sachkonto;
                    break;
                case EditSachkonto.ErloeskontoEu:
                    this._artikel.DbData.ErloeskontoEG = sachkonto;
                    break;
                case EditSachkonto.ErloeskontoAusland:
                    this._artikel.DbData.ErloeskontoAusland = sachkonto;
                    break;
                case EditSachkonto.ErloeskontoDreizehnB:
                    this._artikel.DbData.ErloeskontoDreizehnB = sachkonto;
                    break;
            }

            // Redraw both sets of boxes, since a change can switch a row between own and inherited
            // and change its tax key.
            this.DisplaySachkonten();
            this.DisplaySteuerschluessel();
        }
        #endregion

        #region private events
        private void erloeskontoSelButton_Click(object sender, EventArgs e)
        {
            this.StartSachkontenSelection(EditSachkonto.ErloeskontoInland);
        }

        private void erloeskontoEuButton_Click(object sender, EventArgs e)
        {
            this.StartSachkontenSelection(EditSachkonto.ErloeskontoEu);
        }

        private void erloeskontoAuslandButton_Click(object sender, EventArgs e)
        {
            this.StartSachkontenSelection(EditSachkonto.ErloeskontoAusland);
        }

        private void dreizehnbAuswahlButton_Click(object sender, EventArgs e)
        {
            this.StartSachkontenSelection(EditSachkonto.ErloeskontoDreizehnB);
        }

        /// <summary>
        /// Clears both the Id and the reference. If the group defines this account, the redraw then
        /// shows the group's account with the folder icon and disables this button.
        /// </summary>
        private void remErloeskontoSelButton_Click(object sender, EventArgs e)
        {
            this._artikel.DbData.ErloeskontoInlandId = 0;
            this._artikel.DbData.ErloeskontoInland = null;

            this.DisplaySachkonten();
            this.DisplaySteuerschluessel();
        }

        /// <summary>
        /// EU row, cleared the same way as Inland.
        /// </summary>
        private void remErloeskontoEuButton_Click(object sender, EventArgs e)
        {
            this._artikel.DbData.ErloeskontoEGId = 0;
            this._artikel.DbData.ErloeskontoEG = null;

            this.DisplaySachkonten();
            this.DisplaySteuerschluessel();
        }

        /// <summary>
        /// Ausland row, cleared the same way as Inland.
        /// </summary>
        private void remErloeskontoAuslandButton_Click(object sender, EventArgs e)
        {
            this._artikel.DbData.ErloeskontoAuslandId = 0;
            this._artikel.DbData.ErloeskontoAusland = null;

            this.DisplaySachkonten();
            this.DisplaySteuerschluessel();
        }

        /// <summary>
        /// 13b row, cleared the same way as Inland.
        /// </summary>
        private void remDreizehnbButton_Click(object sender, EventArgs e)
        {
            this._artikel.DbData.ErloeskontoDreizehnBId = 0;
            this._artikel.DbData.ErloeskontoDreizehnB = null;

            this.DisplaySachkonten();
            this.DisplaySteuerschluessel();
        }

        private void addPreisToolStripButton_Click(object sender, EventArgs e)
        {
            this.AddArtikelpreis();
        }

        private void removePreisToolStripButton_Click(object sender, EventArgs e)
        {
            this.RemoveArtikelpreis();
        }

        /// <summary>
        /// Refreshes the unbound account boxes on every tab change. This also covers articles from
        /// CreateNew or an Artikelart change, which do not fill these boxes themselves.
        /// </summary>
        private void artikelTabControl_Selected(object sender, TabControlEventArgs e)
        {
            this.DisplaySachkonten();
            this.DisplaySteuerschluessel();
        }

        private void artikelartComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores changes while no article exists or while ArtikelTypeSet is rebinding, which
            // sets SelectedItem through the Art binding.
            if (this._artikel == null || this._onLoad) return;

            try
            {
                // The list holds ArtikelArt values, so SelectedItem unboxes directly.
                ArtikelArt art = (ArtikelArt)this.artikelartComboBox.SelectedItem;

                this.ClearBindings();

                using (IArtikelRepository repo = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    // Artikart kann nur geändert werden wenn der Artikel nicht gespeichert wurde.
                    this._artikel = repo.ChangeArtikelart(this._artikel, art);
                }

                this.ArtikelTypeSet();
            }
            catch (Exception exception)
            {
                Trace.TraceError(exception.ToString());
                // Rebinding the unchanged article resets the combo to the article's current Art
                // through the binding.
                this.ArtikelTypeSet();
            }
        }

        private void mengenbezComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // Skips changes raised by the DataSource assignment and those raised before any
            // article exists.
            if (this._setDatasourceOnMengenbez || this._artikel == null) return;

            // No ValueMember is set, so SelectedValue is the Mengenbezeichnung item itself.
            if (!(this.mengenbezComboBox.SelectedValue is Mengenbezeichnung mbz)) return;

            // A real entry is assigned only when its Id differs, which avoids rewriting an
            // unchanged selection.
            if (mbz.Id != 0)
            {
                if (this._artikel.DbData.MengenbezeichnungId != mbz.Id)
                    this._artikel.DbData.Mengenbezeichnung = mbz;
            }
            else
            {
                // The blank entry clears both the reference and the Id.
                this._artikel.DbData.Mengenbezeichnung = null;
                this._artikel.DbData.MengenbezeichnungId = 0;
            }
        }

        /// <summary>
        /// For the GueltigAb column, parses the editor text in the current culture and accepts
        /// "ddMMyy", "ddMMyyyy" or "dd.MM.yyyy". Text that fits none of them leaves GueltigAb
        /// unchanged and does not cancel the edit.
        /// </summary>
        private void artikelpreiseGrid_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0) return;

            if (e.Col == this._colArtikelpreisGueltigAb)
            {
                var row = this.artikelpreiseGrid.Rows[e.Row];
                if (!(row.DataSource is Artikelpreis artikelpreis)) return;

                DateTime neu;

                if (DateTime.TryParseExact(this.artikelpreiseGrid.Editor.Text, new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out neu))
                {
                    artikelpreis.GueltigAb = neu;
                }
            }
        }

        private void artikelpreiseGrid_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0) return;

            // DrawMode is OwnerDraw, so this runs for each cell. DateTime.MinValue marks "no date"
            // and is drawn blank.
            if (e.Col == this._colArtikelpreisGueltigAb)
            {
                var row = this.artikelpreiseGrid.Rows[e.Row];
                if (!(row.DataSource is Artikelpreis artikelpreis)) return;

                if (artikelpreis.GueltigAb == DateTime.MinValue)
                {
                    e.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Pre-fills the date editor as dd.MM.yyyy, one of the formats ValidateEdit accepts, so an
        /// untouched edit parses back to the same date; MinValue starts empty.
        /// </summary>
        private void artikelpreiseGrid_SetupEditor(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0) return;

            if (e.Col == this._colArtikelpreisGueltigAb)
            {
                var row = this.artikelpreiseGrid.Rows[e.Row];
                if (!(row.DataSource is Artikelpreis artikelpreis)) return;

                this.artikelpreiseGrid.Editor.Text = artikelpreis.GueltigAb > DateTime.MinValue ? artikelpreis.GueltigAb.ToString("dd.MM.yyyy") : string.Empty;
            }
        }

        private void artikelpreiseGrid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0) return;

            // Refreshes the grid after any cell edit. The Reset this raises lets AfterDataRefresh
            // re-hide deleted rows.
            this.artikelpreiseBindingSource.ResetBindings(false);
        }

        private void artikelpreiseGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            // Only a Reset is handled. Rows of prices marked Geloescht get display height 0, which
            // hides them while they stay in the list.
            if (e.ListChangedType == ListChangedType.Reset)
            {
                foreach (C1.Win.C1FlexGrid.Row r in this.artikelpreiseGrid.Rows)
                {
                    if (r.DataSource is Artikelpreis artikelpreis && artikelpreis.DbData.Geloescht)
                    {
                        r.HeightDisplay = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The binding uses the default OnValidation mode, so moving focus away and back validates
        /// the spinner and writes the new value into NachkommastellenPreis before
        /// SetArtikelpreisFormat reads it.
        /// </summary>
        private void preisNkNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.artikelpreiseGrid.Focus();
            this.preisNkNumericUpDown.Focus();

            this.SetArtikelpreisFormat();
        }

        /// <summary>
        /// Tooltips on the picture boxes explain an inherited account. They are suppressed when no
        /// icon is shown, meaning the account is the article's own or empty.
        /// </summary>
        private void toolTip_Popup(object sender, PopupEventArgs e)
        {
            if (!(e.AssociatedControl is PictureBox pic)) return;

            if (pic.Image == null) e.Cancel = true;
        }
        #endregion

        #region designer
        /// <summary>
        /// Designer-generated layout. It adds all three tab pages, binds the general fields to
        /// artikelBaseBindingSource, loads the grid's columns and styles from resources, and wires
        /// every event handler above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(EditArtikelControl));
            this.artikelartLabel = new Label();
            this.artikelartComboBox = new ComboBox();
            this.artikelBaseBindingSource = new BindingSource(this.components);
            this.artikelnummerLabel = new Label();
            this.label1 = new Label();
            this.artikelTabControl = new TabControl();
            this.allgemeinTabPage = new TabPage();
            this.artikelgruppeExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.mengenbezeichnungLabel = new Label();
            this.artikelbeschreibungTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.mengenbezComboBox = new ComboBox();
            this.artikelgruppeLabel = new Label();
            this.artikelnummerTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.buchhaltungTabPage = new TabPage();
            this.auslandPictureBox = new PictureBox();
            this.euPictureBox = new PictureBox();
            this.inlandPictureBox = new PictureBox();
            this.erloeskontoAuslandButton = new Button();
            this.erloeskontoEuButton = new Button();
            this.remErloeskontoAuslandButton = new Button();
            this.remErloeskontoEuButton = new Button();
            this.remErloeskontoSelButton = new Button();
            this.erloeskontoSelButton = new Button();
            this.erloeskontoAuslandTextBox = new TextBox();
            this.erloeskontoAuslandLabel = new Label();
            this.erloeskontoEuTextBox = new TextBox();
            this.erloeskontoEuLabel = new Label();
            this.steuerschluesselAuslandTextBox = new TextBox();
            this.label3 = new Label();
            this.steuerschluesselEuTextBox = new TextBox();
            this.label2 = new Label();
            this.steuerschluesselInlandTextBox = new TextBox();
            this.steuerschlüsselLabel = new Label();
            this.erloeskontoTextBox = new TextBox();
            this.erloeskontoLabel = new Label();
            this.preiseTabPage = new TabPage();
            this.preisPanel = new Panel();
            this.artikelpreiseGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.artikelpreiseBindingSource = new BindingSource(this.components);
            this.preiseToolStrip = new ToolStrip();
            this.addPreisToolStripButton = new ToolStripButton();
            this.removePreisToolStripButton = new ToolStripButton();
            this.preisSettingsPanel = new Panel();
            this.preisNkNumericUpDown = new NumericUpDown();
            this.preisArtikelBaseBindingSource = new BindingSource(this.components);
            this.preisAnzahlNachkommaLabel = new Label();
            this.artikelBaseErrorProvider = new ErrorProvider(this.components);
            this.toolTip = new ToolTip(this.components);
            this.buchungsartikelBaseBindingSource = new BindingSource(this.components);
            this.label4 = new Label();
            this.steuerschluesseldreizehnbTextBox = new TextBox();
            this.label5 = new Label();
            this.erloeskontodreizehnbTextBox = new TextBox();
            this.remDreizehnbButton = new Button();
            this.dreizehnbAuswahlButton = new Button();
            this.dreizenbPictureBox = new PictureBox();
            ((ISupportInitialize)this.artikelBaseBindingSource).BeginInit();
            this.artikelTabControl.SuspendLayout();
            this.allgemeinTabPage.SuspendLayout();
            this.buchhaltungTabPage.SuspendLayout();
            ((ISupportInitialize)this.auslandPictureBox).BeginInit();
            ((ISupportInitialize)this.euPictureBox).BeginInit();
            ((ISupportInitialize)this.inlandPictureBox).BeginInit();
            this.preiseTabPage.SuspendLayout();
            this.preisPanel.SuspendLayout();
            ((ISupportInitialize)this.artikelpreiseGrid).BeginInit();
            ((ISupportInitialize)this.artikelpreiseBindingSource).BeginInit();
            this.preiseToolStrip.SuspendLayout();
            this.preisSettingsPanel.SuspendLayout();
            ((ISupportInitialize)this.preisNkNumericUpDown).BeginInit();
            ((ISupportInitialize)this.preisArtikelBaseBindingSource).BeginInit();
            ((ISupportInitialize)this.artikelBaseErrorProvider).BeginInit();
            ((ISupportInitialize)this.buchungsartikelBaseBindingSource).BeginInit();
            ((ISupportInitialize)this.dreizenbPictureBox).BeginInit();
            this.SuspendLayout();
            // 
            // artikelartLabel
            // 
            this.artikelartLabel.AutoSize = true;
            this.artikelartLabel.Location = new Point(6, 35);
            this.artikelartLabel.Name = "artikelartLabel";
            this.artikelartLabel.Size = new Size(48, 13);
            this.artikelartLabel.TabIndex = 0;
            this.artikelartLabel.Text = "Artikelart";
            // 
            // artikelartComboBox
            // 
            this.artikelartComboBox.DataBindings.Add(new Binding("SelectedItem", this.artikelBaseBindingSource, "Art", true, DataSourceUpdateMode.OnPropertyChanged));
            this.artikelartComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.artikelartComboBox.FormattingEnabled = true;
            this.artikelartComboBox.Location = new Point(125, 32);
            this.artikelartComboBox.Name = "artikelartComboBox";
            this.artikelartComboBox.Size = new Size(121, 21);
            this.artikelartComboBox.TabIndex = 1;
            this.artikelartComboBox.SelectedIndexChanged += new EventHandler(this.artikelartComboBox_SelectedIndexChanged);
            // 
            // artikelBaseBindingSource
            // 
            this.artikelBaseBindingSource.DataSource = typeof(ArtikelBase);
            // 
            // artikelnummerLabel
            // 
            this.artikelnummerLabel.AutoSize = true;
            this.artikelnummerLabel.Location = new Point(6, 62);
            this.artikelnummerLabel.Name = "artikelnummerLabel";
            this.artikelnummerLabel.Size = new Size(73, 13);
            this.artikelnummerLabel.TabIndex = 2;
            this.artikelnummerLabel.Text = "Artikelnummer";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 115);
            this.label1.Name = "label1";
            this.label1.Size = new Size(100, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Artikelbeschreibung";
            // 
            // artikelTabControl
            // 
            this.artikelTabControl.Controls.Add(this.allgemeinTabPage);
            this.artikelTabControl.Controls.Add(this.buchhaltungTabPage);
            this.artikelTabControl.Controls.Add(this.preiseTabPage);
            this.artikelTabControl.Dock = DockStyle.Fill;
            this.artikelTabControl.Location = new Point(0, 0);
            this.artikelTabControl.Name = "artikelTabControl";
            this.artikelTabControl.SelectedIndex = 0;
            this.artikelTabControl.Size = new Size(583, 368);
            this.artikelTabControl.TabIndex = 0;
            this.artikelTabControl.Selected += new TabControlEventHandler(this.artikelTabControl_Selected);
            // 
            // allgemeinTabPage
            // 
            this.allgemeinTabPage.Controls.Add(this.artikelgruppeExtendedTextBox);
            this.allgemeinTabPage.Controls.Add(this.mengenbezeichnungLabel);
            this.allgemeinTabPage.Controls.Add(this.artikelartLabel);
            this.allgemeinTabPage.Controls.Add(this.artikelbeschreibungTextBox);
            this.allgemeinTabPage.Controls.Add(this.mengenbezComboBox);
            this.allgemeinTabPage.Controls.Add(this.artikelartComboBox);
            this.allgemeinTabPage.Controls.Add(this.label1);
            this.allgemeinTabPage.Controls.Add(this.artikelgruppeLabel);
            this.allgemeinTabPage.Controls.Add(this.artikelnummerLabel);
            this.allgemeinTabPage.Controls.Add(this.artikelnummerTextBox);
            this.allgemeinTabPage.Location = new Point(4, 22);
            this.allgemeinTabPage.Name = "allgemeinTabPage";
            this.allgemeinTabPage.Padding = new Padding(3);
            this.allgemeinTabPage.Size = new Size(575, 342);
            this.allgemeinTabPage.TabIndex = 0;
            this.allgemeinTabPage.Text = "Allgemein";
            this.allgemeinTabPage.UseVisualStyleBackColor = true;
            // 
            // artikelgruppeExtendedTextBox
            // 
            this.artikelgruppeExtendedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.artikelgruppeExtendedTextBox.DataBindings.Add(new Binding("Text", this.artikelBaseBindingSource, "Artikelgruppe", true));
            this.artikelBaseErrorProvider.SetIconAlignment(this.artikelgruppeExtendedTextBox, ErrorIconAlignment.MiddleLeft);
            this.artikelgruppeExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.artikelgruppeExtendedTextBox.Location = new Point(125, 6);
            this.artikelgruppeExtendedTextBox.MaxLength = 10;
            this.artikelgruppeExtendedTextBox.Name = "artikelgruppeExtendedTextBox";
            this.artikelgruppeExtendedTextBox.ReadOnly = true;
            this.artikelgruppeExtendedTextBox.Size = new Size(444, 20);
            this.artikelgruppeExtendedTextBox.TabIndex = 8;
            this.artikelgruppeExtendedTextBox.TabStop = false;
            // 
            // mengenbezeichnungLabel
            // 
            this.mengenbezeichnungLabel.AutoSize = true;
            this.mengenbezeichnungLabel.Location = new Point(6, 88);
            this.mengenbezeichnungLabel.Name = "mengenbezeichnungLabel";
            this.mengenbezeichnungLabel.Size = new Size(107, 13);
            this.mengenbezeichnungLabel.TabIndex = 4;
            this.mengenbezeichnungLabel.Text = "Mengenbezeichnung";
            // 
            // artikelbeschreibungTextBox
            // 
            this.artikelbeschreibungTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.artikelbeschreibungTextBox.CursorsEndOfText = true;
            this.artikelbeschreibungTextBox.DataBindings.Add(new Binding("Text", this.artikelBaseBindingSource, "Bezeichnung", true, DataSourceUpdateMode.OnPropertyChanged));
            this.artikelBaseErrorProvider.SetIconAlignment(this.artikelbeschreibungTextBox, ErrorIconAlignment.TopLeft);
            this.artikelbeschreibungTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.artikelbeschreibungTextBox.Location = new Point(125, 112);
            this.artikelbeschreibungTextBox.Multiline = true;
            this.artikelbeschreibungTextBox.Name = "artikelbeschreibungTextBox";
            this.artikelbeschreibungTextBox.Size = new Size(444, 221);
            this.artikelbeschreibungTextBox.TabIndex = 7;
            // 
            // mengenbezComboBox
            // 
            this.mengenbezComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.mengenbezComboBox.FormattingEnabled = true;
            this.mengenbezComboBox.DisplayMember = "Bezeichnung";
            this.mengenbezComboBox.Location = new Point(125, 85);
            this.mengenbezComboBox.Name = "mengenbezComboBox";
            this.mengenbezComboBox.Size = new Size(121, 21);
            this.mengenbezComboBox.TabIndex = 5;
            this.mengenbezComboBox.SelectedValueChanged += new EventHandler(this.mengenbezComboBox_SelectedValueChanged);
            // 
            // artikelgruppeLabel
            // 
            this.artikelgruppeLabel.AutoSize = true;
            this.artikelgruppeLabel.Location = new Point(6, 9);
            this.artikelgruppeLabel.Name = "artikelgruppeLabel";
            this.artikelgruppeLabel.Size = new Size(69, 13);
            this.artikelgruppeLabel.TabIndex = 2;
            this.artikelgruppeLabel.Text = "Artikelgruppe";
            // 
            // artikelnummerTextBox
            // 
            this.artikelnummerTextBox.DataBindings.Add(new Binding("Text", this.artikelBaseBindingSource, "Nummer", true));
            this.artikelBaseErrorProvider.SetIconAlignment(this.artikelnummerTextBox, ErrorIconAlignment.MiddleLeft);
            this.artikelnummerTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.artikelnummerTextBox.Location = new Point(125, 59);
            this.artikelnummerTextBox.MaxLength = 10;
            this.artikelnummerTextBox.Name = "artikelnummerTextBox";
            this.artikelnummerTextBox.Size = new Size(121, 20);
            this.artikelnummerTextBox.TabIndex = 3;
            // 
            // buchhaltungTabPage
            // 
            this.buchhaltungTabPage.Controls.Add(this.dreizenbPictureBox);
            this.buchhaltungTabPage.Controls.Add(this.auslandPictureBox);
            this.buchhaltungTabPage.Controls.Add(this.euPictureBox);
            this.buchhaltungTabPage.Controls.Add(this.inlandPictureBox);
            this.buchhaltungTabPage.Controls.Add(this.dreizehnbAuswahlButton);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoAuslandButton);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoEuButton);
            this.buchhaltungTabPage.Controls.Add(this.remDreizehnbButton);
            this.buchhaltungTabPage.Controls.Add(this.remErloeskontoAuslandButton);
            this.buchhaltungTabPage.Controls.Add(this.remErloeskontoEuButton);
            this.buchhaltungTabPage.Controls.Add(this.remErloeskontoSelButton);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoSelButton);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontodreizehnbTextBox);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoAuslandTextBox);
            this.buchhaltungTabPage.Controls.Add(this.label5);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoAuslandLabel);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoEuTextBox);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoEuLabel);
            this.buchhaltungTabPage.Controls.Add(this.steuerschluesseldreizehnbTextBox);
            this.buchhaltungTabPage.Controls.Add(this.label4);
            this.buchhaltungTabPage.Controls.Add(this.steuerschluesselAuslandTextBox);
            this.buchhaltungTabPage.Controls.Add(this.label3);
            this.buchhaltungTabPage.Controls.Add(this.steuerschluesselEuTextBox);
            this.buchhaltungTabPage.Controls.Add(this.label2);
            this.buchhaltungTabPage.Controls.Add(this.steuerschluesselInlandTextBox);
            this.buchhaltungTabPage.Controls.Add(this.steuerschlüsselLabel);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoTextBox);
            this.buchhaltungTabPage.Controls.Add(this.erloeskontoLabel);
            this.buchhaltungTabPage.Location = new Point(4, 22);
            this.buchhaltungTabPage.Name = "buchhaltungTabPage";
            this.buchhaltungTabPage.Padding = new Padding(3);
            this.buchhaltungTabPage.Size = new Size(575, 342);
            this.buchhaltungTabPage.TabIndex = 1;
            this.buchhaltungTabPage.Text = "Buchhaltung";
            this.buchhaltungTabPage.UseVisualStyleBackColor = true;
            // 
            // auslandPictureBox
            // 
            this.auslandPictureBox.Location = new Point(110, 58);
            this.auslandPictureBox.Name = "auslandPictureBox";
            this.auslandPictureBox.Size = new Size(20, 20);
            this.auslandPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.auslandPictureBox.TabIndex = 18;
            this.auslandPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.auslandPictureBox, "Erlöskonto Ausland wurde durch Artikelgruppe definiert");
            // 
            // euPictureBox
            // 
            this.euPictureBox.Location = new Point(110, 32);
            this.euPictureBox.Name = "euPictureBox";
            this.euPictureBox.Size = new Size(20, 20);
            this.euPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.euPictureBox.TabIndex = 18;
            this.euPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.euPictureBox, "Erlöskonto EU wurde durch Artikelgruppe definiert");
            // 
            // inlandPictureBox
            // 
            this.inlandPictureBox.Location = new Point(110, 6);
            this.inlandPictureBox.Name = "inlandPictureBox";
            this.inlandPictureBox.Size = new Size(20, 20);
            this.inlandPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.inlandPictureBox.TabIndex = 18;
            this.inlandPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.inlandPictureBox, "Erlöskonto wurde durch Artikelgruppe definiert");
            // 
            // erloeskontoAuslandButton
            // 
            this.erloeskontoAuslandButton.Image = Resources.Dialog;
            this.erloeskontoAuslandButton.Location = new Point(435, 56);
            this.erloeskontoAuslandButton.Name = "erloeskontoAuslandButton";
            this.erloeskontoAuslandButton.Size = new Size(24, 23);
            this.erloeskontoAuslandButton.TabIndex = 16;
            this.toolTip.SetToolTip(this.erloeskontoAuslandButton, "Auswahl eines Erlöskonto Ausland");
            this.erloeskontoAuslandButton.UseVisualStyleBackColor = true;
            this.erloeskontoAuslandButton.Click += new EventHandler(this.erloeskontoAuslandButton_Click);
            // 
            // erloeskontoEuButton
            // 
            this.erloeskontoEuButton.Image = Resources.Dialog;
            this.erloeskontoEuButton.Location = new Point(435, 30);
            this.erloeskontoEuButton.Name = "erloeskontoEuButton";
            this.erloeskontoEuButton.Size = new Size(24, 23);
            this.erloeskontoEuButton.TabIndex = 10;
            this.toolTip.SetToolTip(this.erloeskontoEuButton, "Auswahl eines Erlöskonto EU");
            this.erloeskontoEuButton.UseVisualStyleBackColor = true;
            this.erloeskontoEuButton.Click += new EventHandler(this.erloeskontoEuButton_Click);
            // 
            // remErloeskontoAuslandButton
            // 
            this.remErloeskontoAuslandButton.Image = Resources.delete;
            this.remErloeskontoAuslandButton.Location = new Point(465, 56);
            this.remErloeskontoAuslandButton.Name = "remErloeskontoAuslandButton";
            this.remErloeskontoAuslandButton.Size = new Size(24, 23);
            this.remErloeskontoAuslandButton.TabIndex = 17;
            this.toolTip.SetToolTip(this.remErloeskontoAuslandButton, "Ausgewählte Erlöskonto Ausland entfernen");
            this.remErloeskontoAuslandButton.UseVisualStyleBackColor = true;
            this.remErloeskontoAuslandButton.Click += new EventHandler(this.remErloeskontoAuslandButton_Click);
            // 
            // remErloeskontoEuButton
            // 
            this.remErloeskontoEuButton.Image = Resources.delete;
            this.remErloeskontoEuButton.Location = new Point(465, 30);
            this.remErloeskontoEuButton.Name = "remErloeskontoEuButton";
            this.remErloeskontoEuButton.Size = new Size(24, 23);
            this.remErloeskontoEuButton.TabIndex = 11;
            this.toolTip.SetToolTip(this.remErloeskontoEuButton, "Ausgewählte Erlöskonto EU entfernen");
            this.remErloeskontoEuButton.UseVisualStyleBackColor = true;
            this.remErloeskontoEuButton.Click += new EventHandler(this.remErloeskontoEuButton_Click);
            // 
            // remErloeskontoSelButton
            // 
            this.remErloeskontoSelButton.Image = Resources.delete;
            this.remErloeskontoSelButton.Location = new Point(465, 4);
            this.remErloeskontoSelButton.Name = "remErloeskontoSelButton";
            this.remErloeskontoSelButton.Size = new Size(24, 23);
            this.remErloeskontoSelButton.TabIndex = 5;
            this.toolTip.SetToolTip(this.remErloeskontoSelButton, "Ausgewählte Erlöskonto entfernen");
            this.remErloeskontoSelButton.UseVisualStyleBackColor = true;
            this.remErloeskontoSelButton.Click += new EventHandler(this.remErloeskontoSelButton_Click);
            // 
            // erloeskontoSelButton
            // 
            this.erloeskontoSelButton.Image = Resources.Dialog;
            this.erloeskontoSelButton.Location = new Point(435, 4);
            this.erloeskontoSelButton.Name = "erloeskontoSelButton";
            this.erloeskontoSelButton.Size = new Size(24, 23);
            this.erloeskontoSelButton.TabIndex = 4;
            this.toolTip.SetToolTip(this.erloeskontoSelButton, "Auswahl eines Erlöskonto");
            this.erloeskontoSelButton.UseVisualStyleBackColor = true;
            this.erloeskontoSelButton.Click += new EventHandler(this.erloeskontoSelButton_Click);
            // 
            // erloeskontoAuslandTextBox
            // 
            this.erloeskontoAuslandTextBox.Location = new Point(136, 58);
            this.erloeskontoAuslandTextBox.Name = "erloeskontoAuslandTextBox";
            this.erloeskontoAuslandTextBox.ReadOnly = true;
            this.erloeskontoAuslandTextBox.Size = new Size(100, 20);
            this.erloeskontoAuslandTextBox.TabIndex = 13;
            // 
            // erloeskontoAuslandLabel
            // 
            this.erloeskontoAuslandLabel.AutoSize = true;
            this.erloeskontoAuslandLabel.Location = new Point(6, 61);
            this.erloeskontoAuslandLabel.Name = "erloeskontoAuslandLabel";
            this.erloeskontoAuslandLabel.Size = new Size(98, 13);
            this.erloeskontoAuslandLabel.TabIndex = 12;
            this.erloeskontoAuslandLabel.Text = "Erlöskonto Ausland";
            // 
            // erloeskontoEuTextBox
            // 
            this.erloeskontoEuTextBox.Location = new Point(136, 32);
            this.erloeskontoEuTextBox.Name = "erloeskontoEuTextBox";
            this.erloeskontoEuTextBox.ReadOnly = true;
            this.erloeskontoEuTextBox.Size = new Size(100, 20);
            this.erloeskontoEuTextBox.TabIndex = 7;
            // 
            // erloeskontoEuLabel
            // 
            this.erloeskontoEuLabel.AutoSize = true;
            this.erloeskontoEuLabel.Location = new Point(6, 35);
            this.erloeskontoEuLabel.Name = "erloeskontoEuLabel";
            this.erloeskontoEuLabel.Size = new Size(75, 13);
            this.erloeskontoEuLabel.TabIndex = 6;
            this.erloeskontoEuLabel.Text = "Erlöskonto EU";
            // 
            // steuerschluesselAuslandTextBox
            // 
            this.steuerschluesselAuslandTextBox.Location = new Point(329, 58);
            this.steuerschluesselAuslandTextBox.Name = "steuerschluesselAuslandTextBox";
            this.steuerschluesselAuslandTextBox.ReadOnly = true;
            this.steuerschluesselAuslandTextBox.Size = new Size(100, 20);
            this.steuerschluesselAuslandTextBox.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(242, 61);
            this.label3.Name = "label3";
            this.label3.Size = new Size(81, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Steuerschlüssel";
            // 
            // steuerschluesselEuTextBox
            // 
            this.steuerschluesselEuTextBox.Location = new Point(329, 32);
            this.steuerschluesselEuTextBox.Name = "steuerschluesselEuTextBox";
            this.steuerschluesselEuTextBox.ReadOnly = true;
            this.steuerschluesselEuTextBox.Size = new Size(100, 20);
            this.steuerschluesselEuTextBox.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(242, 35);
            this.label2.Name = "label2";
            this.label2.Size = new Size(81, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Steuerschlüssel";
            // 
            // steuerschluesselInlandTextBox
            // 
            this.steuerschluesselInlandTextBox.Location = new Point(329, 6);
            this.steuerschluesselInlandTextBox.Name = "steuerschluesselInlandTextBox";
            this.steuerschluesselInlandTextBox.ReadOnly = true;
            this.steuerschluesselInlandTextBox.Size = new Size(100, 20);
            this.steuerschluesselInlandTextBox.TabIndex = 3;
            // 
            // steuerschlüsselLabel
            // 
            this.steuerschlüsselLabel.AutoSize = true;
            this.steuerschlüsselLabel.Location = new Point(242, 9);
            this.steuerschlüsselLabel.Name = "steuerschlüsselLabel";
            this.steuerschlüsselLabel.Size = new Size(81, 13);
            this.steuerschlüsselLabel.TabIndex = 2;
            this.steuerschlüsselLabel.Text = "Steuerschlüssel";
            // 
            // erloeskontoTextBox
            // 
            this.erloeskontoTextBox.Location = new Point(136, 6);
            this.erloeskontoTextBox.Name = "erloeskontoTextBox";
            this.erloeskontoTextBox.ReadOnly = true;
            this.erloeskontoTextBox.Size = new Size(100, 20);
            this.erloeskontoTextBox.TabIndex = 1;
            // 
            // erloeskontoLabel
            // 
            this.erloeskontoLabel.AutoSize = true;
            this.erloeskontoLabel.Location = new Point(6, 9);
            this.erloeskontoLabel.Name = "erloeskontoLabel";
            this.erloeskontoLabel.Size = new Size(57, 13);
            this.erloeskontoLabel.TabIndex = 0;
            this.erloeskontoLabel.Text = "Erlöskonto";
            // 
            // preiseTabPage
            // 
            this.preiseTabPage.Controls.Add(this.preisPanel);
            this.preiseTabPage.Controls.Add(this.preisSettingsPanel);
            this.preiseTabPage.Location = new Point(4, 22);
            this.preiseTabPage.Name = "preiseTabPage";
            this.preiseTabPage.Padding = new Padding(3);
            this.preiseTabPage.Size = new Size(575, 342);
            this.preiseTabPage.TabIndex = 2;
            this.preiseTabPage.Text = "Preise";
            this.preiseTabPage.UseVisualStyleBackColor = true;
            // 
            // preisPanel
            // 
            this.preisPanel.Controls.Add(this.artikelpreiseGrid);
            this.preisPanel.Controls.Add(this.preiseToolStrip);
            this.preisPanel.Dock = DockStyle.Fill;
            this.preisPanel.Location = new Point(3, 34);
            this.preisPanel.Name = "preisPanel";
            this.preisPanel.Size = new Size(569, 305);
            this.preisPanel.TabIndex = 2;
            // 
            // artikelpreiseGrid
            // 
            this.artikelpreiseGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.artikelpreiseGrid.AutoGenerateColumns = false;
            this.artikelpreiseGrid.AutoResize = false;
            this.artikelpreiseGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.artikelpreiseGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.artikelpreiseGrid.ColumnInfo = resources.GetString("artikelpreiseGrid.ColumnInfo");
            this.artikelpreiseGrid.DataSource = this.artikelpreiseBindingSource;
            this.artikelpreiseGrid.Dock = DockStyle.Fill;
            this.artikelpreiseGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.artikelpreiseGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.artikelpreiseGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.artikelpreiseGrid.Location = new Point(0, 25);
            this.artikelpreiseGrid.Name = "artikelpreiseGrid";
            this.artikelpreiseGrid.Rows.Count = 1;
            this.artikelpreiseGrid.Rows.DefaultSize = 17;
            this.artikelpreiseGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.artikelpreiseGrid.ShowErrors = true;
            this.artikelpreiseGrid.Size = new Size(569, 280);
            this.artikelpreiseGrid.StyleInfo = resources.GetString("artikelpreiseGrid.StyleInfo");
            this.artikelpreiseGrid.TabIndex = 1;
            this.artikelpreiseGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.artikelpreiseGrid_AfterEdit);
            this.artikelpreiseGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.artikelpreiseGrid_SetupEditor);
            this.artikelpreiseGrid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.artikelpreiseGrid_ValidateEdit);
            this.artikelpreiseGrid.AfterDataRefresh += new ListChangedEventHandler(this.artikelpreiseGrid_AfterDataRefresh);
            this.artikelpreiseGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.artikelpreiseGrid_OwnerDrawCell);
            // 
            // artikelpreiseBindingSource
            // 
            this.artikelpreiseBindingSource.DataSource = typeof(Stammdaten.FakturaArtikelpreisBase);
            // 
            // preiseToolStrip
            // 
            this.preiseToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.preiseToolStrip.Items.AddRange(new ToolStripItem[] { this.addPreisToolStripButton, this.removePreisToolStripButton });
            this.preiseToolStrip.Location = new Point(0, 0);
            this.preiseToolStrip.Name = "preiseToolStrip";
            this.preiseToolStrip.Size = new Size(569, 25);
            this.preiseToolStrip.TabIndex = 0;
            this.preiseToolStrip.Text = "toolStrip1";
            // 
            // addPreisToolStripButton
            // 
            this.addPreisToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.addPreisToolStripButton.Image = Resources.NewDocumentHS;
            this.addPreisToolStripButton.ImageTransparentColor = Color.Magenta;
            this.addPreisToolStripButton.Name = "addPreisToolStripButton";
            this.addPreisToolStripButton.Size = new Size(23, 22);
            this.addPreisToolStripButton.Text = "Artikelpreis hinzufügen";
            this.addPreisToolStripButton.Click += new EventHandler(this.addPreisToolStripButton_Click);
            // 
            // removePreisToolStripButton
            // 
            this.removePreisToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.removePreisToolStripButton.Image = Resources.delete;
            this.removePreisToolStripButton.ImageTransparentColor = Color.Magenta;
            this.removePreisToolStripButton.Name = "removePreisToolStripButton";
            this.removePreisToolStripButton.Size = new Size(23, 22);
            this.removePreisToolStripButton.Text = "Artikelpreis entfernen";
            this.removePreisToolStripButton.Click += new EventHandler(this.removePreisToolStripButton_Click);
            // 
            // preisSettingsPanel
            // 
            this.preisSettingsPanel.Controls.Add(this.preisNkNumericUpDown);
            this.preisSettingsPanel.Controls.Add(this.preisAnzahlNachkommaLabel);
            this.preisSettingsPanel.Dock = DockStyle.Top;
            this.preisSettingsPanel.Location = new Point(3, 3);
            this.preisSettingsPanel.Name = "preisSettingsPanel";
            this.preisSettingsPanel.Size = new Size(569, 31);
            this.preisSettingsPanel.TabIndex = 3;
            // 
            // preisNkNumericUpDown
            // 
            this.preisNkNumericUpDown.DataBindings.Add(new Binding("Value", this.preisArtikelBaseBindingSource, "NachkommastellenPreis", true));
            this.preisNkNumericUpDown.Location = new Point(142, 5);
            this.preisNkNumericUpDown.Maximum = 8;
            this.preisNkNumericUpDown.Name = "preisNkNumericUpDown";
            this.preisNkNumericUpDown.Size = new Size(49, 20);
            this.preisNkNumericUpDown.TabIndex = 1;
            this.preisNkNumericUpDown.Value = 2;
            this.preisNkNumericUpDown.ValueChanged += new EventHandler(this.preisNkNumericUpDown_ValueChanged);
            // 
            // preisArtikelBaseBindingSource
            // 
            this.preisArtikelBaseBindingSource.DataSource = typeof(PreisartikelBase);
            // 
            // preisAnzahlNachkommaLabel
            // 
            this.preisAnzahlNachkommaLabel.AutoSize = true;
            this.preisAnzahlNachkommaLabel.Location = new Point(4, 7);
            this.preisAnzahlNachkommaLabel.Name = "preisAnzahlNachkommaLabel";
            this.preisAnzahlNachkommaLabel.Size = new Size(132, 13);
            this.preisAnzahlNachkommaLabel.TabIndex = 0;
            this.preisAnzahlNachkommaLabel.Text = "Anzahl Nachkommastellen";
            // 
            // artikelBaseErrorProvider
            // 
            this.artikelBaseErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.artikelBaseErrorProvider.ContainerControl = this;
            this.artikelBaseErrorProvider.DataSource = this.artikelBaseBindingSource;
            // 
            // toolTip
            // 
            this.toolTip.Popup += new PopupEventHandler(this.toolTip_Popup);
            // 
            // buchungsartikelBaseBindingSource
            // 
            this.buchungsartikelBaseBindingSource.DataSource = typeof(BuchungsartikelBase);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(242, 87);
            this.label4.Name = "label4";
            this.label4.Size = new Size(81, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Steuerschlüssel";
            // 
            // steuerschluesseldreizehnbTextBox
            // 
            this.steuerschluesseldreizehnbTextBox.Location = new Point(329, 84);
            this.steuerschluesseldreizehnbTextBox.Name = "steuerschluesseldreizehnbTextBox";
            this.steuerschluesseldreizehnbTextBox.ReadOnly = true;
            this.steuerschluesseldreizehnbTextBox.Size = new Size(100, 20);
            this.steuerschluesseldreizehnbTextBox.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(6, 87);
            this.label5.Name = "label5";
            this.label5.Size = new Size(78, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Erlöskonto 13b";
            // 
            // erloeskontodreizehnbTextBox
            // 
            this.erloeskontodreizehnbTextBox.Location = new Point(136, 84);
            this.erloeskontodreizehnbTextBox.Name = "erloeskontodreizehnbTextBox";
            this.erloeskontodreizehnbTextBox.ReadOnly = true;
            this.erloeskontodreizehnbTextBox.Size = new Size(100, 20);
            this.erloeskontodreizehnbTextBox.TabIndex = 13;
            // 
            // remDreizehnbButton
            // 
            this.remDreizehnbButton.Image = Resources.delete;
            this.remDreizehnbButton.Location = new Point(465, 82);
            this.remDreizehnbButton.Name = "remDreizehnbButton";
            this.remDreizehnbButton.Size = new Size(24, 23);
            this.remDreizehnbButton.TabIndex = 17;
            this.remDreizehnbButton.UseVisualStyleBackColor = true;
            this.remDreizehnbButton.Click += new EventHandler(this.remDreizehnbButton_Click);
            // 
            // dreizehnbAuswahlButton
            // 
            this.dreizehnbAuswahlButton.Image = Resources.Dialog;
            this.dreizehnbAuswahlButton.Location = new Point(435, 82);
            this.dreizehnbAuswahlButton.Name = "dreizehnbAuswahlButton";
            this.dreizehnbAuswahlButton.Size = new Size(24, 23);
            this.dreizehnbAuswahlButton.TabIndex = 16;
            this.dreizehnbAuswahlButton.UseVisualStyleBackColor = true;
            this.dreizehnbAuswahlButton.Click += new EventHandler(this.dreizehnbAuswahlButton_Click);
            // 
            // dreizenbPictureBox
            // 
            this.dreizenbPictureBox.Location = new Point(110, 84);
            this.dreizenbPictureBox.Name = "dreizenbPictureBox";
            this.dreizenbPictureBox.Size = new Size(20, 20);
            this.dreizenbPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.dreizenbPictureBox.TabIndex = 18;
            this.dreizenbPictureBox.TabStop = false;
            // 
            // EditArtikelControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.artikelTabControl);
            this.Name = "EditArtikelControl";
            this.Size = new Size(583, 368);
            ((ISupportInitialize)this.artikelBaseBindingSource).EndInit();
            this.artikelTabControl.ResumeLayout(false);
            this.allgemeinTabPage.ResumeLayout(false);
            this.allgemeinTabPage.PerformLayout();
            this.buchhaltungTabPage.ResumeLayout(false);
            this.buchhaltungTabPage.PerformLayout();
            ((ISupportInitialize)this.auslandPictureBox).EndInit();
            ((ISupportInitialize)this.euPictureBox).EndInit();
            ((ISupportInitialize)this.inlandPictureBox).EndInit();
            this.preiseTabPage.ResumeLayout(false);
            this.preisPanel.ResumeLayout(false);
            this.preisPanel.PerformLayout();
            ((ISupportInitialize)this.artikelpreiseGrid).EndInit();
            ((ISupportInitialize)this.artikelpreiseBindingSource).EndInit();
            this.preiseToolStrip.ResumeLayout(false);
            this.preiseToolStrip.PerformLayout();
            this.preisSettingsPanel.ResumeLayout(false);
            this.preisSettingsPanel.PerformLayout();
            ((ISupportInitialize)this.preisNkNumericUpDown).EndInit();
            ((ISupportInitialize)this.preisArtikelBaseBindingSource).EndInit();
            ((ISupportInitialize)this.artikelBaseErrorProvider).EndInit();
            ((ISupportInitialize)this.buchungsartikelBaseBindingSource).EndInit();
            ((ISupportInitialize)this.dreizenbPictureBox).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Names which of the four revenue accounts StartSachkontenSelection reads and writes. The
        /// values are used only in its switch statements and the Inland check.
        /// </summary>
        private enum EditSachkonto
        {
            ErloeskontoInland = 0,
            ErloeskontoEu = 1,
            ErloeskontoAusland = 2,
            ErloeskontoDreizehnB = 3,
        }
    }
}
