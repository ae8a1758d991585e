namespace Vallalia.Common.Ui.Themes;

using System;
using System.ComponentModel;
using System.Windows;

/// <summary>
/// Designtime-verwendung fr <see cref="SharedResourceDictionary"/>
/// </summary>
public sealed class DesignTimeResourceDictionary : ResourceDictionary
{
    /// <summary>
    /// Cached once per process; design mode does not change while it runs.
    /// </summary>
    private static bool? _isInDesignMode;

    private Uri _designTimeSource;

    /// <summary>
    /// Die Source fr den Designer
    /// </summary>
    /// <value>The sources.</value>
    public Uri DesignTimeSource
    {
        get => _designTimeSource;
        set
        {
            _designTimeSource = value;
            // Resources load only inside the designer; at runtime this dictionary stays empty.
            if (IsInDesignMode)
                base.Source = _designTimeSource;
        }
    }

    /// <summary>
    /// Die Source fr den Designer
    /// </summary>
    /// <value>The sources.</value>
    public new Uri Source
    {
        // Reading Source yields DesignTimeSource; setting it always throws, so XAML must set
        // DesignTimeSource instead.
        get => _designTimeSource;
        set => throw new NotSupportedException("DesignTimeSource verwenden - Nase");
    }

    // <summary>
    // Returns whether the control is in design mode (running in Blend or Visual Studio).
    // </summary>
    private static bool IsInDesignMode
    {
        get
        {
            bool actualValue;
            return (bool)(_isInDesignMode ??= actualValue = DesignerProperties.GetIsInDesignMode(new DependencyObject()));
        }
    }
}
