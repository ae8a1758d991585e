/*
 * Shows a vector graphic picked by name. IconName is an application resource key, and the
 * DataTemplate found under that key becomes the ContentTemplate of the template part named
 * PART_IconPath. OnApplyTemplate finds that part and loads the current name. Later changes to
 * IconName reload the graphic through the change callback, which does nothing until the part has
 * been found.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Core.UI.Controls.CustomControls;

[TemplatePart(Name = "PART_IconPath", Type = typeof(System.Windows.Shapes.Path))]
public class VallaliaIcon : Control
{
    public ContentControl IconContentControl { get; private set; }

    public static readonly DependencyProperty IconNameProperty = DependencyProperty.Register(
        nameof(IconName),
        typeof(string),
        typeof(VallaliaIcon),
        new FrameworkPropertyMetadata(default(string),
            OnIconNameChanged));

    public string IconName
    {
        get => (string) GetValue(IconNameProperty);
        set => SetValue(IconNameProperty, value);
    }

    private static void OnIconNameChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
        var icon = o as VallaliaIcon;
        // Before the template is applied the part is null, so the change is skipped here and
        // OnApplyTemplate picks up the current value instead.
        if (icon?.IconContentControl != null)
        {
            // A null new value leaves the previous graphic in place.
            if (e.NewValue != null && e.NewValue is string path)
            {
                SetIcon(icon.IconContentControl, path);
            }
        }
    }

    static VallaliaIcon()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(VallaliaIcon),
            new FrameworkPropertyMetadata(typeof(VallaliaIcon)));
    }

    /// <inheritdoc />
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        if (Template != null)
        {
            IconContentControl = Template.FindName("PART_IconPath", this) as ContentControl;
        }

        SetIcon(IconContentControl, IconName);
    }

    private static void SetIcon(ContentControl? iconContentControl, string? pathKey)
    {
        if (iconContentControl != null)
        {
            iconContentControl.ContentTemplate = GetVectorGraphicByResourceKey(pathKey);
        }
    }

    private static DataTemplate? GetVectorGraphicByResourceKey(string? resourceKey)
    {
        // A null or empty key, or no running Application, yields null, which clears the graphic.
        // Otherwise a missing key makes FindResource throw, and a resource that is not a
        // DataTemplate fails the cast.
        return Application.Current != null && !string.IsNullOrEmpty(resourceKey)
            ? (DataTemplate) Application.Current.FindResource(resourceKey!)
            : default;
    }
}
