using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Vallalia.Core.UI.Controls.CustomControls;

/// <summary>
/// Window of the Vallalia.Core.UI dialogs. It carries its own id, the overlay in which dialogs are
/// embedded, and the title bar settings (visibility, colours, minimise/maximise buttons, close
/// command, support and hotline menu entries) that its template and the dialog service read.
/// </summary>
public class VallaliaWindow : Window, IVallaliaWindow
{
    public static readonly DependencyProperty CloseCommandProperty = DependencyProperty.Register(
        nameof(CloseCommand), typeof(ICommand), typeof(VallaliaWindow), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty TitlebarVisibilityProperty = DependencyProperty.Register(
        nameof(TitlebarVisibility), typeof(Visibility), typeof(VallaliaWindow), new FrameworkPropertyMetadata(Visibility.Visible));

    public static readonly DependencyProperty TitleBackgroundProperty = DependencyProperty.Register(
        nameof(TitleBackground), typeof(Brush), typeof(VallaliaWindow), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty TitleForegroundProperty = DependencyProperty.Register(
        nameof(TitleForeground), typeof(Brush), typeof(VallaliaWindow), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty CanMinimizeProperty = DependencyProperty.Register(
        nameof(CanMinimize), typeof(bool), typeof(VallaliaWindow), new FrameworkPropertyMetadata(true));

    public static readonly DependencyProperty CanMaximizeProperty = DependencyProperty.Register(
        nameof(CanMaximize), typeof(bool), typeof(VallaliaWindow), new FrameworkPropertyMetadata(true));

    public static readonly DependencyProperty IsSupportModeAllowedProperty = DependencyProperty.Register(
        nameof(IsSupportModeAllowed), typeof(bool), typeof(VallaliaWindow), new FrameworkPropertyMetadata(true));

    public static readonly DependencyProperty IsHotlineModeAllowedProperty = DependencyProperty.Register(
        nameof(IsHotlineModeAllowed), typeof(bool), typeof(VallaliaWindow), new FrameworkPropertyMetadata(true));

    /// <summary>
    /// Unique id of this window; the dialog service finds owners by it.
    /// </summary>
    public Guid WindowId { get; } = Guid.NewGuid();

    /// <summary>
    /// The overlay that shows an embedded dialog over the window content (null until a dialog is embedded).
    /// </summary>
    public OverlayAdornerControl OverlayAdorner { get; set; }

    /// <summary>
    /// Command of the title bar's close button; its parameter is the window. Without one the button closes the window.
    /// </summary>
    public ICommand CloseCommand
    {
        get => (ICommand)GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }

    public Visibility TitlebarVisibility
    {
        get => (Visibility)GetValue(TitlebarVisibilityProperty);
        set => SetValue(TitlebarVisibilityProperty, value);
    }

    public Brush TitleBackground
    {
        get => (Brush)GetValue(TitleBackgroundProperty);
        set => SetValue(TitleBackgroundProperty, value);
    }

    public Brush TitleForeground
    {
        get => (Brush)GetValue(TitleForegroundProperty);
        set => SetValue(TitleForegroundProperty, value);
    }

    public bool CanMinimize
    {
        get => (bool)GetValue(CanMinimizeProperty);
        set => SetValue(CanMinimizeProperty, value);
    }

    public bool CanMaximize
    {
        get => (bool)GetValue(CanMaximizeProperty);
        set => SetValue(CanMaximizeProperty, value);
    }

    public bool IsSupportModeAllowed
    {
        get => (bool)GetValue(IsSupportModeAllowedProperty);
        set => SetValue(IsSupportModeAllowedProperty, value);
    }

    public bool IsHotlineModeAllowed
    {
        get => (bool)GetValue(IsHotlineModeAllowedProperty);
        set => SetValue(IsHotlineModeAllowedProperty, value);
    }

    /// <summary>
    /// Whether the stored window position is applied when the window opens.
    /// </summary>
    public bool RestorePosition { get; set; } = true;

    /// <summary>
    /// Whether the stored window size is applied when the window opens.
    /// </summary>
    public bool RestoreSize { get; set; } = true;

}
