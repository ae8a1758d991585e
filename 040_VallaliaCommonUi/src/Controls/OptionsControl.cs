using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Vallalia.Common.Ui.Models;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// The options panel a window shows from its status bar: a header part, the window's own options,
    /// the advanced and the admin options (each only while shown) and a footer part.
    /// </summary>
    public class OptionsControl : ContentControl
    {
        public static readonly DependencyProperty CustomOptionsProperty = DependencyProperty.Register(
            "CustomOptions", typeof(object), typeof(OptionsControl), new PropertyMetadata(null));

        public static readonly DependencyProperty CustomHeaderOptionsProperty = DependencyProperty.Register(
            "CustomHeaderOptions", typeof(object), typeof(OptionsControl), new PropertyMetadata(null));

        public static readonly DependencyProperty CustomFooterOptionsProperty = DependencyProperty.Register(
            "CustomFooterOptions", typeof(object), typeof(OptionsControl), new PropertyMetadata(null));

        public static readonly DependencyProperty AdvancedOptionsProperty = DependencyProperty.Register(
            "AdvancedOptions", typeof(object), typeof(OptionsControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowAdvancedOptionsProperty = DependencyProperty.Register(
            "ShowAdvancedOptions", typeof(bool), typeof(OptionsControl), new PropertyMetadata(false));

        public static readonly DependencyProperty AdminOptionsProperty = DependencyProperty.Register(
            "AdminOptions", typeof(object), typeof(OptionsControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowAdminOptionsProperty = DependencyProperty.Register(
            "ShowAdminOptions", typeof(bool), typeof(OptionsControl), new PropertyMetadata(false));

        public OptionsControl()
        {
            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(Part(CustomHeaderOptionsProperty, null));
            panel.Children.Add(Part(CustomOptionsProperty, null));
            panel.Children.Add(Part(AdvancedOptionsProperty, ShowAdvancedOptionsProperty));
            panel.Children.Add(Part(AdminOptionsProperty, ShowAdminOptionsProperty));
            panel.Children.Add(Part(CustomFooterOptionsProperty, null));

            var close = new Button { Content = "Schließen", HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 90, Margin = new Thickness(0, 12, 0, 0) };
            close.Click += (_, _) => CommonOptionsModel.Instance.IsOptionsVisible = false;
            panel.Children.Add(close);

            var box = new Border { Child = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto }, BorderThickness = new Thickness(1) };
            box.SetResourceReference(Border.BackgroundProperty, "VallaliaBackgroundBrush");
            box.SetResourceReference(Border.BorderBrushProperty, "VallaliaSelBackgroundBrush");
            Content = box;
        }

        public object CustomOptions
        {
            get => GetValue(CustomOptionsProperty);
            set => SetValue(CustomOptionsProperty, value);
        }

        public object CustomHeaderOptions
        {
            get => GetValue(CustomHeaderOptionsProperty);
            set => SetValue(CustomHeaderOptionsProperty, value);
        }

        public object CustomFooterOptions
        {
            get => GetValue(CustomFooterOptionsProperty);
            set => SetValue(CustomFooterOptionsProperty, value);
        }

        public object AdvancedOptions
        {
            get => GetValue(AdvancedOptionsProperty);
            set => SetValue(AdvancedOptionsProperty, value);
        }

        public bool ShowAdvancedOptions
        {
            get => (bool)GetValue(ShowAdvancedOptionsProperty);
            set => SetValue(ShowAdvancedOptionsProperty, value);
        }

        public object AdminOptions
        {
            get => GetValue(AdminOptionsProperty);
            set => SetValue(AdminOptionsProperty, value);
        }

        public bool ShowAdminOptions
        {
            get => (bool)GetValue(ShowAdminOptionsProperty);
            set => SetValue(ShowAdminOptionsProperty, value);
        }

        private ContentPresenter Part(DependencyProperty content, DependencyProperty show)
        {
            var presenter = new ContentPresenter { Margin = new Thickness(0, 0, 0, 8) };
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding(content.Name) { Source = this });
            if (show != null)
            {
                presenter.SetBinding(VisibilityProperty, new Binding(show.Name) { Source = this, Converter = new BooleanToVisibilityConverter() });
            }

            return presenter;
        }
    }
}
