using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrariRia;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Liste der Auswertungsspeicherstände (Einstellungspakete) zur Auswahl: die des Mandanten und
    /// die der beiden Archive, sortiert nach <see cref="ReportSettingsGroupBaseComparer{T}"/>.
    /// Nicht im ersten Commit; aus seinem Aufrufer SettingsGroupSelectionForm geschrieben.
    /// Ein Doppelklick auf die Liste gilt als Doppelklick auf das Control.
    /// </summary>
    internal class SettingsGroupListControl : UserControl
    {
        private readonly ListBox list;
        private List<ReportSettingsGroupBase> gruppen = new List<ReportSettingsGroupBase>();

        public event EventHandler SelectionChanged;

        public SettingsGroupListControl()
        {
            this.list = new ListBox
            {
                Dock = DockStyle.Fill,
                IntegralHeight = false,
                DisplayMember = "Bezeichnung",
            };
            this.list.SelectedIndexChanged += (s, e) => this.SelectionChanged?.Invoke(this, EventArgs.Empty);
            this.list.DoubleClick += (s, e) => this.OnDoubleClick(e);
            this.Controls.Add(this.list);
        }

        /// <summary>Der gewählte Speicherstand oder null.</summary>
        public ReportSettingsGroupBase SelectedGruppe
        {
            get { return this.list.SelectedItem as ReportSettingsGroupBase; }
        }

        /// <summary>Id des gewählten Speicherstands (0: keiner); setzen wählt ihn aus, wenn er in der Liste steht.</summary>
        public long SelectedGruppeId
        {
            get { return this.SelectedGruppe?.Id ?? 0; }
            set { this.list.SelectedItem = this.gruppen.FirstOrDefault(x => x.Id == value); }
        }

        /// <summary>
        /// Lädt die Speicherstände des Mandanten (ohne Mandant keine) und der Archive; mit gültigen
        /// ESt-Argumenten die für die Einkommensteuer.
        /// </summary>
        public void LoadAndDisplay(Mandant mandant, ReportArgumentsAfaESt estArgs)
        {
            bool fuerESt = estArgs.IsValid;
            var geladen = new Dictionary<long, ReportSettingsGroupBase>();
            using (var repo = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>(null))
            {
                if (mandant != null)
                    Merge(geladen, repo.LoadReportSettingsGroups(mandant.Id, fuerESt));
                Merge(geladen, repo.LoadReportSettingsGroups(ArchivKennzeichnen.Vallalia, fuerESt));
                Merge(geladen, repo.LoadReportSettingsGroups(ArchivKennzeichnen.Kanzlei, fuerESt));
            }
            this.gruppen = geladen.Values.ToList();
            this.gruppen.Sort(new ReportSettingsGroupBaseComparer<ReportSettingsGroupBase>());
            this.list.BeginUpdate();
            try
            {
                this.list.Items.Clear();
                this.list.Items.AddRange(this.gruppen.ToArray());
            }
            finally
            {
                this.list.EndUpdate();
            }
        }

        private static void Merge(Dictionary<long, ReportSettingsGroupBase> ziel, Dictionary<long, ReportSettingsGroupBase> quelle)
        {
            if (quelle == null) return;
            foreach (var item in quelle)
                ziel[item.Key] = item.Value;
        }
    }
}
