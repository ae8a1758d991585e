using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Vallalia.Core.UI.Controls.MarkupExtensions;

/// <summary>
/// Base of markup extensions that build on a <see cref="System.Windows.Data.Binding"/>: the settings
/// given on the extension go to the wrapped binding, which the derived extension completes and provides.
/// </summary>
public abstract class BindingMarkupExtensionBase : MarkupExtension
{
    /// <summary>
    /// The wrapped binding.
    /// </summary>
    public Binding Binding { get; } = new Binding();

    public PropertyPath Path
    {
        get => Binding.Path;
        set => Binding.Path = value;
    }

    public IValueConverter Converter
    {
        get => Binding.Converter;
        set => Binding.Converter = value;
    }

    /// <summary>
    /// The converter when it is written as element content.
    /// </summary>
    public IValueConverter ConverterInstance
    {
        get => Converter;
        set => Converter = value;
    }

    public object ConverterParameter
    {
        get => Binding.ConverterParameter;
        set => Binding.ConverterParameter = value;
    }

    public BindingMode Mode
    {
        get => Binding.Mode;
        set => Binding.Mode = value;
    }

    public UpdateSourceTrigger UpdateSourceTrigger
    {
        get => Binding.UpdateSourceTrigger;
        set => Binding.UpdateSourceTrigger = value;
    }

    public string StringFormat
    {
        get => Binding.StringFormat;
        set => Binding.StringFormat = value;
    }

    /// <summary>
    /// Whether the last target was a dependency property of an element, where the binding is applied;
    /// otherwise (style setters, shared templates) the binding is handed on as it is.
    /// </summary>
    protected bool IsVisual { get; private set; }

    /// <summary>
    /// Reads the target: without one it answers UnsetValue; for a dependency property it answers this
    /// extension, leaving the binding unsealed for the derived extension; else the plain binding.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (serviceProvider?.GetService(typeof(IProvideValueTarget)) is not IProvideValueTarget target)
        {
            IsVisual = false;
            return DependencyProperty.UnsetValue;
        }

        IsVisual = target.TargetObject is DependencyObject && target.TargetProperty is DependencyProperty;
        return IsVisual ? this : Binding.ProvideValue(serviceProvider);
    }
}
