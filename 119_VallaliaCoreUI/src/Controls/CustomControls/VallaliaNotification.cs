/*
 * Declares a templated notification control that holds an icon resource key, a message text and a
 * notification kind as dependency properties. None of them has a change callback and the class has
 * no other logic, so their values reach the screen only through whatever the control's template
 * binds to them.
 */
using System.Windows;
using System.Windows.Controls;
using Vallalia.Core.UI.Dialogs.Enums;

namespace Vallalia.Core.UI.Controls.CustomControls;

[TemplatePart(Name = "PART_IconPath", Type = typeof(System.Windows.Shapes.Path))]
[TemplatePart(Name = "PART_Content", Type = typeof(string))]
public class VallaliaNotification : Control
{
    /// <summary>
    /// Unlike the icon control, nothing here resolves the key into a resource; the template must do
    /// that itself.
    /// </summary>
    public static readonly DependencyProperty IconNameProperty = DependencyProperty.Register(
        nameof(IconName),
        typeof(string),
        typeof(VallaliaNotification),
        new FrameworkPropertyMetadata(default(string)));

    public string IconName
    {
        get => (string) GetValue(IconNameProperty);
        set => SetValue(IconNameProperty, value);
    }

    public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
        nameof(Message),
        typeof(string),
        typeof(VallaliaNotification),
        new FrameworkPropertyMetadata(default(string)));

    public string Message
    {
        get => (string) GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    /// <summary>
    /// With no value set, the kind is the enum's zero value.
    /// </summary>
    public static readonly DependencyProperty NotificationTypeProperty = DependencyProperty.Register(
        nameof(NotificationType),
        typeof(VallaliaNotificationType),
        typeof(VallaliaNotification),
        new FrameworkPropertyMetadata(default(VallaliaNotificationType)));

    public VallaliaNotificationType NotificationType
    {
        get => (VallaliaNotificationType) GetValue(NotificationTypeProperty);
        set => SetValue(NotificationTypeProperty, value);
    }
}
