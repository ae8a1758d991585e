using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Dialogs
{
    /// <summary>
    /// Edits the number patterns (OptionsModel.ShowDbtKrdKndNrPatternDialogCommand) through
    /// EditDbtKrdKndNrPatternManager: the number ranges on the left, the patterns of the chosen one
    /// on the right, the manager's commands below. The first commit has no such dialog: written from
    /// OptionsModel and the manager.
    /// </summary>
    internal sealed class EditDbtKrdKndNrPatternDialog : WindowBaseExt
    {
        public EditDbtKrdKndNrPatternDialog(EditDbtKrdKndNrPatternManager manager)
        {
            manager.Dialog = this;
            DataContext = manager;
            Title = "Nummernmuster bearbeiten";
            Width = 640;
            Height = 420;

            var kreise = new ListBox { Width = 200, DisplayMemberPath = "Name" };
            kreise.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(EditDbtKrdKndNrPatternManager.NummernKreise)));
            kreise.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding(nameof(EditDbtKrdKndNrPatternManager.CurrentNummernKreis)));

            var used = new CheckBox { Content = "Verwenden" };
            used.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("CurrentNummernKreis.IsChecked"));
            var patterns = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false };
            patterns.Columns.Add(new DataGridTextColumn { Header = "Muster (regulärer Ausdruck)", Binding = new Binding("Value"), Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            patterns.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("CurrentNummernKreis.Pattern.Patterns"));
            patterns.SetBinding(UIElement.IsEnabledProperty, new Binding(nameof(EditDbtKrdKndNrPatternManager.CanEdit)));
            var add = new Button { Content = "Muster hinzufügen" };
            add.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding("CurrentNummernKreis.AddPatternCommand"));
            var right = new DockPanel { Margin = new Thickness(6, 0, 0, 0) };
            DockPanel.SetDock(used, Dock.Top);
            DockPanel.SetDock(add, Dock.Bottom);
            right.Children.Add(used);
            right.Children.Add(add);
            right.Children.Add(patterns);

            var buttons = new WrapPanel { Margin = new Thickness(0, 6, 0, 0) };
            buttons.Children.Add(CommandButton("Eigene Einstellungen", nameof(EditDbtKrdKndNrPatternManager.EditMandantSettingCommand)));
            buttons.Children.Add(CommandButton("Allgemeine Einstellungen", nameof(EditDbtKrdKndNrPatternManager.EditAllSettingCommand)));
            buttons.Children.Add(CommandButton("Allgemeine bearbeiten", nameof(EditDbtKrdKndNrPatternManager.EditSettingCommand)));
            buttons.Children.Add(CommandButton("Zurücksetzen", nameof(EditDbtKrdKndNrPatternManager.ResetSettingsCommand)));
            var ok = new Button { Content = "OK", MinWidth = 80, IsDefault = true, Margin = new Thickness(12, 0, 0, 0) };
            ok.Click += (s, e) => DialogResult = manager.CanSave && manager.IsChanged;
            var cancel = new Button { Content = "Abbrechen", MinWidth = 80, IsCancel = true, Margin = new Thickness(6, 0, 0, 0) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var root = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel.SetDock(kreise, Dock.Left);
            root.Children.Add(buttons);
            root.Children.Add(kreise);
            root.Children.Add(right);
            Content = root;

            Loaded += (s, e) => manager.FinischLoad();
        }

        private static Button CommandButton(string text, string command)
        {
            var button = new Button { Content = text, Margin = new Thickness(0, 0, 6, 0) };
            button.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding(command));
            return button;
        }
    }
}
