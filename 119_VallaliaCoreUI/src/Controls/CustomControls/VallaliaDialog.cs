using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Core.UI.Dialogs;

namespace Vallalia.Core.UI.Controls.CustomControls;

/// <summary>
/// Frame of a dialog shown by the dialog service, in its own <see cref="VallaliaWindow"/> or embedded in
/// the owner's overlay: a title bar (icon, title, close button) over the dialog content.
/// </summary>
public class VallaliaDialog : UserControl, IVallaliaDialog
{
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
        nameof(Title), typeof(string), typeof(VallaliaDialog), new FrameworkPropertyMetadata(string.Empty));

    public static readonly DependencyProperty VallaliaDialogContentProperty = DependencyProperty.Register(
        nameof(VallaliaDialogContent), typeof(object), typeof(VallaliaDialog), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty ShowTitleBarProperty = DependencyProperty.Register(
        nameof(ShowTitleBar), typeof(bool), typeof(VallaliaDialog), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty ShowIconOnTitleBarProperty = DependencyProperty.Register(
        nameof(ShowIconOnTitleBar), typeof(bool), typeof(VallaliaDialog), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty TitleBackgroundProperty = DependencyProperty.Register(
        nameof(TitleBackground), typeof(object), typeof(VallaliaDialog), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty TitleForegroundProperty = DependencyProperty.Register(
        nameof(TitleForeground), typeof(object), typeof(VallaliaDialog), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
        nameof(Icon), typeof(object), typeof(VallaliaDialog), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty CloseCommandProperty = DependencyProperty.Register(
        nameof(CloseCommand), typeof(ICommand), typeof(VallaliaDialog), new FrameworkPropertyMetadata(null));

    public VallaliaDialog()
    {
        var titleBar = new DockPanel();
        titleBar.SetBinding(VisibilityProperty, new Binding(nameof(ShowTitleBar)) { Source = this, Converter = new BooleanToVisibilityConverter() });
        titleBar.SetBinding(Panel.BackgroundProperty, new Binding(nameof(TitleBackground)) { Source = this });

        var icon = new Image { Width = 16, Height = 16, Margin = new Thickness(4) };
        icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon)) { Source = this });
        icon.SetBinding(VisibilityProperty, new Binding(nameof(ShowIconOnTitleBar)) { Source = this, Converter = new BooleanToVisibilityConverter() });
        DockPanel.SetDock(icon, Dock.Left);

        var close = new Button { Content = "\u2715", Margin = new Thickness(4) };
        close.SetBinding(Button.CommandProperty, new Binding(nameof(CloseCommand)) { Source = this });
        close.CommandParameter = this;
        DockPanel.SetDock(close, Dock.Right);

        var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4) };
        title.SetBinding(TextBlock.TextProperty, new Binding(nameof(Title)) { Source = this });
        title.SetBinding(TextBlock.ForegroundProperty, new Binding(nameof(TitleForeground)) { Source = this });

        titleBar.Children.Add(icon);
        titleBar.Children.Add(close);
        titleBar.Children.Add(title);

        var content = new ContentPresenter();
        content.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(VallaliaDialogContent)) { Source = this });

        var frame = new DockPanel();
        DockPanel.SetDock(titleBar, Dock.Top);
        frame.Children.Add(titleBar);
        frame.Children.Add(content);
        Content = frame;
    }

    /// <summary>
    /// Id under which the dialog service keeps this dialog open.
    /// </summary>
    public Guid DialogId { get; } = Guid.NewGuid();

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    /// <summary>
    /// The dialog's own view shown below the title bar.
    /// </summary>
    public object VallaliaDialogContent
    {
        get => GetValue(VallaliaDialogContentProperty);
        set => SetValue(VallaliaDialogContentProperty, value);
    }

    public bool ShowTitleBar
    {
        get => (bool)GetValue(ShowTitleBarProperty);
        set => SetValue(ShowTitleBarProperty, value);
    }

    public bool ShowIconOnTitleBar
    {
        get => (bool)GetValue(ShowIconOnTitleBarProperty);
        set => SetValue(ShowIconOnTitleBarProperty, value);
    }

    public object TitleBackground
    {
        get => GetValue(TitleBackgroundProperty);
        set => SetValue(TitleBackgroundProperty, value);
    }

    public object TitleForeground
    {
        get => GetValue(TitleForegroundProperty);
        set => SetValue(TitleForegroundProperty, value);
    }

    public object Icon
    {
        get => GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public ICommand CloseCommand
    {
        get => (ICommand)GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }
}
