using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Vallalia.Rechnungswesen.Sondermeldungen.ViewModels;

namespace Vallalia.Rechnungswesen.Sondermeldungen.Views
{
    /// <summary>
    /// Dialog of the OSS details of the bookings that OSSHandler.CheckShowDialogOSS found (no .xaml in the
    /// first commit: built in code). One row a booking: tax country choice, countries and rates; OK ends
    /// with true only when every row validates.
    /// </summary>
    internal sealed class OSSMaskeMainWindow : Window
    {
        private readonly OSSMaskeMainModel model;

        public OSSMaskeMainWindow(OSSMaskeMainModel model)
        {
            this.model = model;
            this.DataContext = model;
            this.Title = "OSS-Angaben";
            this.Width = 1000;
            this.Height = 450;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false, CanUserDeleteRows = false };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(OSSMaskeMainModel.Buchungen)));
            grid.Columns.Add(new DataGridTextColumn { Header = "Text", Binding = new Binding("BuchungBilanz.Zusatztext"), IsReadOnly = true });
            grid.Columns.Add(new DataGridComboBoxColumn
            {
                Header = "Steuerland",
                SelectedValueBinding = new Binding(nameof(OSSMaskeBuchungModel.FuerLand)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                SelectedValuePath = "Key",
                DisplayMemberPath = "Value",
                ElementStyle = ItemsStyle(nameof(OSSMaskeBuchungModel.FuerLandList)),
                EditingElementStyle = ItemsStyle(nameof(OSSMaskeBuchungModel.FuerLandList)),
            });
            AddChoice(grid, "Ursprungsland", nameof(OSSMaskeBuchungModel.UrsprungslandId), nameof(OSSMaskeBuchungModel.Ursprungslaender), "Id", "Name");
            AddChoice(grid, "Satz", nameof(OSSMaskeBuchungModel.UrsprungslandSteuersatz), nameof(OSSMaskeBuchungModel.UrsprungslandSteuersaetze), nameof(OSSMaskeLandSteuersatzModel.Steuersatz), nameof(OSSMaskeLandSteuersatzModel.Display));
            AddChoice(grid, "Bestimmungsland", nameof(OSSMaskeBuchungModel.BestimmungslandId), nameof(OSSMaskeBuchungModel.Bestimmungslaender), "Id", "Name");
            AddChoice(grid, "Satz", nameof(OSSMaskeBuchungModel.BestimmungslandSteuersatz), nameof(OSSMaskeBuchungModel.BestimmungslandSteuersaetze), nameof(OSSMaskeLandSteuersatzModel.Steuersatz), nameof(OSSMaskeLandSteuersatzModel.Display));
            grid.Columns.Add(new DataGridTextColumn { Header = "Fehler", Binding = new Binding(nameof(OSSMaskeBuchungModel.ErrorValidation)), IsReadOnly = true });

            var ok = new Button { Content = "OK", IsDefault = true, Width = 80, Margin = new Thickness(4) };
            ok.Click += (s, e) => this.Confirm();
            var cancel = new Button { Content = "Abbrechen", IsCancel = true, Width = 80, Margin = new Thickness(4) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var dock = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            dock.Children.Add(buttons);
            dock.Children.Add(grid);
            this.Content = dock;

            this.Loaded += (s, e) => this.model.Initialize();
        }

        private static Style ItemsStyle(string listPath)
        {
            var style = new Style(typeof(ComboBox));
            style.Setters.Add(new Setter(ItemsControl.ItemsSourceProperty, new Binding(listPath)));
            return style;
        }

        private static void AddChoice(DataGrid grid, string header, string valuePath, string listPath, string keyPath, string displayPath)
        {
            grid.Columns.Add(new DataGridComboBoxColumn
            {
                Header = header,
                SelectedValueBinding = new Binding(valuePath) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                SelectedValuePath = keyPath,
                DisplayMemberPath = displayPath,
                ElementStyle = ItemsStyle(listPath),
                EditingElementStyle = ItemsStyle(listPath),
            });
        }

        /// <summary>Closes with OK only when every booking's OSS details validate; else the first error is shown.</summary>
        private void Confirm()
        {
            foreach (var buchung in this.model.Buchungen)
            {
                if (!buchung.Validate(out _))
                {
                    MessageBox.Show(this, buchung.ErrorValidation ?? buchung.ErrorDuringCheck, this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            this.DialogResult = true;
        }
    }
}
