using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Dialogs
{
    /// <summary>
    /// Edits the match scores (the weight of each match reason and the thresholds): one field per
    /// score of MatchScoreModel. OptionsModel applies the manager's scores when it returns true.
    /// The first commit has no such dialog: written from OptionsModel.
    /// </summary>
    internal sealed class MatchScoreDialog : WindowBaseExt
    {
        private readonly MatchScoreManager _manager;
        private readonly StackPanel _fields = new StackPanel();

        public MatchScoreDialog(MatchScoreManager manager)
        {
            _manager = manager;
            Title = "Zuordnungspunkte";
            Width = 420;
            Height = 640;

            var eigene = new CheckBox { Content = "Eigene Einstellungen für diesen Mandanten", IsChecked = manager.EigeneEinstellungen, Margin = new Thickness(0, 0, 0, 6) };
            eigene.Click += (s, e) =>
            {
                manager.EigeneEinstellungen = eigene.IsChecked == true;
                BuildFields();
            };

            var ok = new Button { Content = "OK", MinWidth = 80, IsDefault = true };
            ok.Click += (s, e) => DialogResult = true;
            var cancel = new Button { Content = "Abbrechen", MinWidth = 80, IsCancel = true, Margin = new Thickness(6, 0, 0, 0) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 6, 0, 0) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var root = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(eigene, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(eigene);
            root.Children.Add(buttons);
            root.Children.Add(new ScrollViewer { Content = _fields });
            Content = root;
            BuildFields();
        }

        /// <summary>
        /// One field per writable score (int) and switch (bool) of the scores being edited.
        /// </summary>
        private void BuildFields()
        {
            _fields.Children.Clear();
            var model = _manager.Current;
            foreach (var p in model.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0
                                                                            && (p.PropertyType == typeof(int) || p.PropertyType == typeof(bool))
                                                                            && p.Name != nameof(MatchScoreModel.IsNew) && p.Name != nameof(MatchScoreModel.IsChanged)))
            {
                FrameworkElement field;
                if (p.PropertyType == typeof(bool))
                {
                    var box = new CheckBox { Content = p.Name };
                    box.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding(p.Name) { Source = model });
                    field = box;
                }
                else
                {
                    var row = new DockPanel();
                    var label = new TextBlock { Text = p.Name, Width = 220 };
                    var text = new TextBox();
                    text.SetBinding(TextBox.TextProperty, new Binding(p.Name) { Source = model, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
                    row.Children.Add(label);
                    row.Children.Add(text);
                    field = row;
                }
                field.Margin = new Thickness(0, 1, 0, 1);
                field.IsEnabled = _manager.CanEdit;
                _fields.Children.Add(field);
            }
        }
    }
}
