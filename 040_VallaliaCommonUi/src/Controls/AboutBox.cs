using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Common.Ui.Models;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// The about box overlay of a window. Its DataContext is the window's <see cref="InfoModel"/>;
    /// a click anywhere closes it.
    /// </summary>
    public class AboutBox : ContentControl
    {
        public static readonly DependencyProperty IconCharProperty = DependencyProperty.Register(
            "IconChar", typeof(string), typeof(AboutBox), new PropertyMetadata(null));

        public static readonly DependencyProperty IconCornerRadiusProperty = DependencyProperty.Register(
            "IconCornerRadius", typeof(CornerRadius), typeof(AboutBox), new PropertyMetadata(new CornerRadius(4d)));

        public static readonly DependencyProperty IconAltFontProperty = DependencyProperty.Register(
            "IconAltFont", typeof(bool), typeof(AboutBox), new PropertyMetadata(false));

        public static readonly DependencyProperty IconForegroundProperty = DependencyProperty.Register(
            "IconForeground", typeof(Brush), typeof(AboutBox), new PropertyMetadata(null));

        public static readonly DependencyProperty IconBackgroundProperty = DependencyProperty.Register(
            "IconBackground", typeof(Brush), typeof(AboutBox), new PropertyMetadata(null));

        public AboutBox()
        {
            var title = new TextBlock { FontSize = 20, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap };
            title.SetBinding(TextBlock.TextProperty, new Binding(nameof(InfoModel.InfoTitle)));
            var description = new TextBlock { Margin = new Thickness(0, 4, 0, 0) };
            description.SetBinding(TextBlock.TextProperty, new Binding(nameof(InfoModel.Description)));
            var text = new TextBlock { Margin = new Thickness(0, 8, 0, 0), TextWrapping = TextWrapping.Wrap };
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(InfoModel.Text)));

            var icon = new Border { Width = 64, Height = 64, Margin = new Thickness(0, 0, 16, 0), VerticalAlignment = VerticalAlignment.Top };
            icon.SetBinding(Border.BackgroundProperty, new Binding(nameof(IconBackground)) { Source = this });
            icon.SetBinding(Border.CornerRadiusProperty, new Binding(nameof(IconCornerRadius)) { Source = this });
            var glyph = new TextBlock { FontSize = 40, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            glyph.SetBinding(TextBlock.TextProperty, new Binding(nameof(IconChar)) { Source = this });
            glyph.SetBinding(TextBlock.ForegroundProperty, new Binding(nameof(IconForeground)) { Source = this });
            icon.Child = glyph;

            var texts = new StackPanel();
            texts.Children.Add(title);
            texts.Children.Add(description);
            texts.Children.Add(text);

            var panel = new DockPanel { Margin = new Thickness(24) };
            DockPanel.SetDock(icon, Dock.Left);
            panel.Children.Add(icon);
            panel.Children.Add(texts);

            var box = new Border { Child = panel, BorderThickness = new Thickness(1), VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
            box.SetResourceReference(Border.BackgroundProperty, "VallaliaBackgroundBrush");
            box.SetResourceReference(Border.BorderBrushProperty, "VallaliaSelBackgroundBrush");

            Content = new Border { Background = new SolidColorBrush(System.Windows.Media.Colors.Black) { Opacity = 0.3 }, Child = box };
        }

        public string IconChar
        {
            get => (string)GetValue(IconCharProperty);
            set => SetValue(IconCharProperty, value);
        }

        public CornerRadius IconCornerRadius
        {
            get => (CornerRadius)GetValue(IconCornerRadiusProperty);
            set => SetValue(IconCornerRadiusProperty, value);
        }

        public bool IconAltFont
        {
            get => (bool)GetValue(IconAltFontProperty);
            set => SetValue(IconAltFontProperty, value);
        }

        public Brush IconForeground
        {
            get => (Brush)GetValue(IconForegroundProperty);
            set => SetValue(IconForegroundProperty, value);
        }

        public Brush IconBackground
        {
            get => (Brush)GetValue(IconBackgroundProperty);
            set => SetValue(IconBackgroundProperty, value);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Visibility = Visibility.Collapsed;
            e.Handled = true;
        }
    }
}
