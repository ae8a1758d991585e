using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen.Check.Views;

namespace Vallalia.Rechnungswesen.Check.ViewModels
{
    /// <summary>
    /// Runs the account check that CheckedSachkontenUI sets up (client against firm chart, client
    /// against client, firm archive) through the account repository and shows each account with its
    /// differences as a row of the window's grid, one column per checked property.
    /// </summary>
    internal sealed class CheckedSachkontenModel : IDisposable
    {
        private readonly CheckedSachkontenWindow window;
        private CheckedSachkonten check;
        // Kept for the caller: nothing in this window changes accounts yet.
        private readonly Action kontenChanged;

        public CheckedSachkontenModel(CheckedSachkontenWindow window, CheckedSachkonten checkedSachkontenPseudo, Action kontenChanged)
        {
            this.window = window ?? throw new ArgumentNullException(nameof(window));
            check = checkedSachkontenPseudo ?? throw new ArgumentNullException(nameof(checkedSachkontenPseudo));
            this.kontenChanged = kontenChanged;
            Konten = new ObservableCollection<CheckedSachkontoWithProperties>();
            window.Title = "Kontenvergleich";
        }

        public bool IsDisposed { get; private set; }

        /// <summary>The checked accounts, the grid's rows.</summary>
        public ObservableCollection<CheckedSachkontoWithProperties> Konten { get; }

        /// <summary>The global differences (collective accounts, profit distribution, carry-forward accounts).</summary>
        public IEnumerable<string> GlobalInfos => check.ListGlobal.Select(g => g.InfoText);

        /// <summary>Loads the chart of accounts of the check and names it in the title.</summary>
        public void LoadAsyncKontenplaene()
        {
            long kontenplanId = check.KontenplanId;
            if (kontenplanId <= 0)
                return;
            Task.Run(() =>
            {
                using (var repo = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>())
                    return repo.GetKontenplan(kontenplanId);
            }).ContinueWith(t =>
            {
                if (IsDisposed) return;
                if (t.IsFaulted) { window.MsgBox(t.Exception.GetBaseException()); return; }
                if (t.Result != null)
                    window.Title = $"Kontenvergleich - Kontenplan {t.Result.Nummer} {t.Result.Bezeichnung}";
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Runs the check over all accounts with every property and global check the check type
        /// allows, then fills the grid.
        /// </summary>
        public void LoadAsyncCheckedSachkonten()
        {
            var pseudo = check;
            var properties = Enum.GetValues(typeof(CheckedSachkontoPropertyTypes)).Cast<CheckedSachkontoPropertyTypes>().Where(pseudo.IsCheckable).ToList();
            var globals = Enum.GetValues(typeof(CheckedSachkontenGlobalTypes)).Cast<CheckedSachkontenGlobalTypes>().Where(pseudo.IsCheckable).ToList();
            window.Cursor = System.Windows.Input.Cursors.Wait;
            Task.Run(() =>
            {
                using (var repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
                {
                    switch (pseudo.CheckType)
                    {
                        case CheckedSachkontenTypes.MandantKanzlei:
                            return repo.CheckSachkontenMandantKanzlei(pseudo.Auswertungsdatum, pseudo.Abschluss, pseudo.KontenplanId, pseudo.CurrentMandantId, null, properties, globals);
                        case CheckedSachkontenTypes.MandantMandant:
                            return repo.CheckSachkontenMandantMandant(pseudo.Auswertungsdatum, pseudo.Abschluss, pseudo.KontenplanId, pseudo.CurrentMandantId, null, properties, globals,
                                pseudo.CompareMandantId, pseudo.CompareMandantKontoStellenerweiterung, pseudo.CompareMandantKontoStellenerweiterungTruncate);
                        case CheckedSachkontenTypes.ArchivKanzleiVallalia:
                            return repo.CheckSachkontenArchivKanzleiVallalia(pseudo.Auswertungsdatum, pseudo.Abschluss, pseudo.KontenplanId, null, properties, globals);
                        default:
                            throw new NotSupportedException("Unbekannte Art des Kontenvergleichs: " + pseudo.CheckType);
                    }
                }
            }).ContinueWith(t =>
            {
                window.Cursor = null;
                if (IsDisposed) return;
                if (t.IsFaulted) { window.MsgBox(t.Exception.GetBaseException()); return; }
                check = t.Result ?? pseudo;
                FillGrid(properties);
                if (check.ListGlobal.Count > 0)
                    window.MsgBox(string.Join(Environment.NewLine, GlobalInfos), "Kontenvergleich");
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>Columns: account, name, compared account, then one per property with a difference.</summary>
        private void FillGrid(IEnumerable<CheckedSachkontoPropertyTypes> properties)
        {
            Konten.Clear();
            foreach (var konto in check.ListKonten)
                Konten.Add(new CheckedSachkontoWithProperties(konto));

            DataGrid grid = window.kontenGrid;
            grid.AutoGenerateColumns = false;
            grid.IsReadOnly = true;
            grid.Columns.Clear();
            grid.Columns.Add(new DataGridTextColumn { Header = "Konto", Binding = new Binding(nameof(CheckedSachkontoWithProperties.KontoNr)) });
            grid.Columns.Add(new DataGridTextColumn { Header = "Bezeichnung", Binding = new Binding(nameof(CheckedSachkontoWithProperties.KontoBez)) });
            if (check.CheckType != CheckedSachkontenTypes.ArchivKanzleiVallalia)
                grid.Columns.Add(new DataGridTextColumn { Header = "Vergleichskonto", Binding = new Binding(nameof(CheckedSachkontoWithProperties.CompareKontoNr)) });
            foreach (var propertyType in properties.Where(p => check.ListKonten.Any(k => k.DictProperties.ContainsKey(p))))
            {
                var binding = new MultiBinding { Converter = new CheckedSachkontenGetPropertyConverter() };
                binding.Bindings.Add(new Binding());
                binding.Bindings.Add(new Binding { Source = propertyType });
                var column = new DataGridTextColumn { Header = Beschreibung(propertyType), Binding = binding };
                CheckedSachkontenWindowAttachedProperties.SetTagHeader(column, propertyType);
                grid.Columns.Add(column);
            }
            grid.ItemsSource = Konten;
        }

        private static string Beschreibung(CheckedSachkontoPropertyTypes propertyType)
        {
            var field = typeof(CheckedSachkontoPropertyTypes).GetField(propertyType.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? propertyType.ToString();
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Konten.Clear();
        }
    }
}
