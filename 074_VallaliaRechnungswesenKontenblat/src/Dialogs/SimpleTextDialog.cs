using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
    /// <summary>
    /// A small window that shows a text (a reconciliation comment), editable unless IsReadOnly,
    /// with OK and cancel. Not in the first commit; written from its callers.
    /// </summary>
    internal sealed class SimpleTextDialog : Window
    {
        private readonly TextBox _textBox;

        public SimpleTextDialog(Window owner, string title, string text)
        {
            Owner = owner;
            Title = title;
            Width = 420;
            Height = 240;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _textBox = new TextBox { Text = text ?? string.Empty, AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, IsReadOnly = true, Margin = new Thickness(8) };
            var ok = new Button { Content = "OK", IsDefault = true, Width = 80, Margin = new Thickness(8) };
            ok.Click += (s, e) => DialogResult = true;
            var abbrechen = new Button { Content = "Abbrechen", IsCancel = true, Width = 80, Margin = new Thickness(8) };
            var knoepfe = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            knoepfe.Children.Add(ok);
            knoepfe.Children.Add(abbrechen);
            var panel = new DockPanel();
            DockPanel.SetDock(knoepfe, Dock.Bottom);
            panel.Children.Add(knoepfe);
            panel.Children.Add(_textBox);
            Content = panel;
        }

        public bool IsReadOnly
        {
            get => _textBox.IsReadOnly;
            set => _textBox.IsReadOnly = value;
        }

        public string Text => _textBox.Text;
    }
}
