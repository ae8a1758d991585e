using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// The busy overlay without a known percentage: a dimmed area with the running indicator, a text
    /// and, when a cancel command is set, a cancel button.
    /// </summary>
    public class LoadingWait : ContentControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(LoadingWait), new PropertyMetadata(null));

        public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register(
            "CancelCommand", typeof(ICommand), typeof(LoadingWait), new PropertyMetadata(null));

        public LoadingWait()
        {
            var text = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 8, 0, 0), TextWrapping = TextWrapping.Wrap };
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(Text)) { Source = this });
            var cancel = new Button { Content = "Abbrechen", HorizontalAlignment = HorizontalAlignment.Center, MinWidth = 90, Margin = new Thickness(0, 8, 0, 0) };
            cancel.SetBinding(Button.CommandProperty, new Binding(nameof(CancelCommand)) { Source = this });
            cancel.SetBinding(VisibilityProperty, new Binding(nameof(CancelCommand)) { Source = this, Converter = new Converters.NonEmptynessToVisibilityConverter() });

            var panel = new StackPanel { VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
            panel.Children.Add(new EndlessProgressIndicator());
            panel.Children.Add(text);
            panel.Children.Add(cancel);

            Content = new Border { Background = new SolidColorBrush(System.Windows.Media.Colors.Black) { Opacity = 0.1 }, Child = panel };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand CancelCommand
        {
            get => (ICommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }
    }
}
