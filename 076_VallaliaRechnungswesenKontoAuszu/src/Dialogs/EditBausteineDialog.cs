using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Dialogs
{
    /// <summary>
    /// Edits the text blocks of one use as they are stored (JSON): of this client or of all clients,
    /// or back to the predefined ones. On OK the manager holds the result. The first commit has no
    /// such dialog: written from OptionsModel.
    /// </summary>
    internal sealed class EditBausteineDialog : WindowBaseExt
    {
        public EditBausteineDialog(BausteineManager manager)
        {
            Title = manager.Title;
            Width = 560;
            Height = 380;

            var eigene = new CheckBox { Content = "Eigene Einstellungen für diesen Mandanten", IsChecked = manager.MandantModel != null, Margin = new Thickness(0, 0, 0, 6) };
            var text = new TextBox { Text = manager.Current?.ToJson() ?? string.Empty, AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            text.IsReadOnly = !manager.CanEdit;
            eigene.Click += (s, e) =>
            {
                text.IsReadOnly = eigene.IsChecked != true && !manager.AppModel.IsAdmin;
            };

            var standard = new Button { Content = "Standard", MinWidth = 80 };
            standard.Click += (s, e) => text.Text = manager.DefaultModel?.ToJson() ?? string.Empty;
            var ok = new Button { Content = "OK", MinWidth = 80, IsDefault = true, Margin = new Thickness(6, 0, 0, 0) };
            ok.Click += (s, e) =>
            {
                if (text.IsReadOnly)
                {
                    DialogResult = false;
                    return;
                }
                manager.SetCurrent(text.Text, eigene.IsChecked == true);
                DialogResult = true;
            };
            var cancel = new Button { Content = "Abbrechen", MinWidth = 80, IsCancel = true, Margin = new Thickness(6, 0, 0, 0) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 6, 0, 0) };
            buttons.Children.Add(standard);
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var root = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(eigene, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(eigene);
            root.Children.Add(buttons);
            root.Children.Add(text);
            Content = root;
        }
    }
}
