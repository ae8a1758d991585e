using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
    /// <summary>
    /// Hauptfenster des Mahnwesens, das <see cref="MahnungBaseManagement.ShowDialog"/> öffnet.
    /// Nicht im ersten Stand enthalten; geschrieben nach dem Aufrufer: es setzt die vorhandenen Teile zusammen
    /// (Vorauswahl der Konten, Mahnliste, Mahnparameter, Schnellübersicht, Mahnbrief des gewählten Kontos,
    /// Freigabe der gedruckten Mahnbriefe, Saldenbestätigung, Zurücksetzen der Mahndrucke).
    /// Alle Daten liest und schreibt es über den übergebenen Manager.
    /// </summary>
    internal class MahnungenMainForm : Form
    {
        private readonly MahnungBaseManagement management;
        private readonly MahnungenListControl listControl;
        private readonly MahnungenSettingsControl settingsControl;
        private readonly MahnungenQuickOverviewControl quickOverviewControl;
        private readonly MahnbriefControl mahnbriefControl;
        private readonly TabPage briefPage;
        private readonly ToolStripButton vorauswahlBn;
        private readonly ToolStripButton aktualisierenBn;
        private readonly ToolStripButton zuruecksetzenBn;

        private string kontoVon = string.Empty;
        private string kontoBis = string.Empty;
        private string kontoSelektion = string.Empty;

        public MahnungenMainForm(MahnungBaseManagement management)
        {
            this.management = management ?? throw new ArgumentNullException(nameof(management));

            this.Text = "Mahnwesen";
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Size = new System.Drawing.Size(1000, 650);
            this.ShowInTaskbar = false;

            this.listControl = new MahnungenListControl { Dock = DockStyle.Fill };
            this.settingsControl = new MahnungenSettingsControl { Dock = DockStyle.Fill };
            this.quickOverviewControl = new MahnungenQuickOverviewControl { Dock = DockStyle.Fill };
            this.mahnbriefControl = new MahnbriefControl { Dock = DockStyle.Fill };

            var tabs = new TabControl { Dock = DockStyle.Fill };
            var settingsPage = new TabPage("Einstellungen");
            settingsPage.Controls.Add(this.settingsControl);
            var overviewPage = new TabPage("Übersicht");
            overviewPage.Controls.Add(this.quickOverviewControl);
            tabs.TabPages.Add(settingsPage);
            tabs.TabPages.Add(overviewPage);
            this.briefPage = new TabPage("Mahnbrief");
            this.briefPage.Controls.Add(this.mahnbriefControl);
            tabs.TabPages.Add(this.briefPage);
            tabs.SelectedIndexChanged += (s, e) => this.DisplayMahnbrief();

            var split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 600 };
            split.Panel1.Controls.Add(this.listControl);
            split.Panel2.Controls.Add(tabs);

            var toolStrip = new ToolStrip { Dock = DockStyle.Top };
            this.vorauswahlBn = new ToolStripButton("Vorauswahl...", null, (s, e) => this.Vorauswahl());
            this.aktualisierenBn = new ToolStripButton("Aktualisieren", null, (s, e) => this.LoadMahnungen());
            this.zuruecksetzenBn = new ToolStripButton("Mahndrucke zurücksetzen...", null, (s, e) => this.Zuruecksetzen());
            var schreibenBn = new ToolStripButton("Mahnbriefe schreiben...", null, (s, e) => this.Schreiben());
            var saldenBn = new ToolStripButton("Saldenbestätigung...", null, (s, e) => this.Saldenbestaetigung());
            toolStrip.Items.AddRange(new ToolStripItem[] { this.vorauswahlBn, this.aktualisierenBn, schreibenBn, saldenBn, this.zuruecksetzenBn });

            this.Controls.Add(split);
            this.Controls.Add(toolStrip);

            this.listControl.SelectionChanged += (s, e) => this.quickOverviewControl.Display(this.listControl.GetBelegeInView(true));
            this.listControl.SelectionChanged += (s, e) => this.DisplayMahnbrief();
            this.settingsControl.RecalcReasonable += (s, e) => this.LoadMahnungen();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                this.settingsControl.DisplayMahnParameter(this.management.LoadMahnParameter(), this.management.LoadMahnbriefVorlagenMandant().Values);

                // Die Vorauswahl erscheint, solange der Anwender sie nicht ausgeblendet hat; sonst gelten die gespeicherten Werte.
                if (this.management.LoadMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelHide, string.Empty) == "1")
                {
                    this.kontoSelektion = this.management.LoadMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelKontoSel, string.Empty);
                    this.kontoVon = this.management.LoadMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelKontoVon, string.Empty);
                    this.kontoBis = this.management.LoadMahnungConfig(MahnungConstants.ConfigAbschnittEinstellungen, MahnungConstants.ConfigSchluesselEinstVorSelKontoBis, string.Empty);
                    this.LoadMahnungen();
                }
                else
                {
                    this.Vorauswahl();
                }
                this.listControl.Select(this.management.LoadMahnungSelection(false));
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            try
            {
                // Die Auswahl der Belege und die Mahnparameter bleiben für den nächsten Aufruf erhalten.
                this.management.SaveMahnungSelection(this.listControl.GetBelegeInView(true).Select(b => b.OposBelegId).ToList(), false);
                MahnParameter parameter = this.settingsControl.CurrentParameter;
                if (parameter != null)
                {
                    this.management.SaveMahnParameter(parameter);
                }
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
            base.OnFormClosed(e);
        }

        private void Vorauswahl()
        {
            using (var frm = new MahnungenMainVorauswahlForm(this.management))
            {
                frm.ShowDialog(this);
                this.kontoVon = frm.KontoVon;
                this.kontoBis = frm.KontoBis;
                this.kontoSelektion = frm.KontoSelektion;
            }
            this.LoadMahnungen();
        }

        private void LoadMahnungen()
        {
            try
            {
                MahnParameter parameter = this.settingsControl.CurrentParameter ?? this.management.LoadMahnParameter();
                Dictionary<long, MahnungKonto> mahnungen = this.management.LoadMahnungenByKontenIds(parameter, null, this.kontoVon, this.kontoBis, this.kontoSelektion);
                this.listControl.DisplayMahnungen(mahnungen ?? new Dictionary<long, MahnungKonto>());
                this.quickOverviewControl.Display(this.listControl.GetBelegeInView(true));
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }

        // The letter of the first selected account, calculated only while its page is shown.
        private void DisplayMahnbrief()
        {
            if (!this.briefPage.Visible)
            {
                return;
            }
            MahnungBeleg beleg = this.listControl.GetBelegeInView(true).FirstOrDefault();
            if (beleg == null)
            {
                return;
            }
            MahnParameter parameter = this.settingsControl.CurrentParameter ?? this.management.LoadMahnParameter();
            this.mahnbriefControl.Display(this.management, parameter, beleg.MahnungKonto, false, MahnungKonto.BeruecksichtigtBis, MahnungKonto.ZahlbarBis);
        }

        // The letters printed on the letter page are released (archive, posting book, PDF).
        private void Schreiben()
        {
            using (var frm = new MahnungenWriteForm(this.management, this.mahnbriefControl.Briefe))
            {
                frm.ShowDialog(this);
            }
        }

        private void Saldenbestaetigung()
        {
            MahnParameter parameter = this.settingsControl.CurrentParameter ?? this.management.LoadMahnParameter();
            using (var frm = new SaldenbestaetigungForm(this.management, parameter))
            {
                frm.ShowDialog(this);
            }
        }

        private void Zuruecksetzen()
        {
            using (var frm = new MahnungenZuruecksetzenForm(this.management, this.kontoVon, this.kontoBis, this.kontoSelektion))
            {
                frm.ShowDialog(this);
            }
            this.LoadMahnungen();
        }
    }
}
