/*
 * Builds WPF bindings from XAML that pass the bound value through a chain of validation converters
 * and add a numeric type check. ProvideValue records which field, entity and warning validations
 * are switched on, puts one converter per switch into a ValidationPipeline, inserts an optional
 * user converter at ConverterPosition and sets the pipeline as the binding's converter.
 * SetDataContext adds a NumericValidationRule once the data context resolves the path's source
 * object. Each validation converter resolves that source itself, and the pipeline stops after the
 * first one reporting errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Vallalia.Core.UI.Controls.MarkupExtensions;
using Vallalia.Core.UI.Validations;
using Vallalia.Core.UI.Validations.Entities;
using Vallalia.Core.UI.Validations.Services;
using Vallalia.Environments;

#nullable enable

namespace Vallalia.Core.UI.Controls.Validations;

/// <summary>
/// Lets a converter written as element content in XAML be assigned to ConverterInstance.
/// </summary>
[ContentProperty("ConverterInstance")]
public class ValidationBindingMarkupExtension : BindingMarkupExtensionBase
{
    #region Properties

    public IServiceProvider ServiceProvider { get; protected set; }

    /// <summary>
    /// Each of the three flags adds its converter; in the pipeline the order is always field,
    /// entity, warning, whatever order they are set in XAML.
    /// </summary>
    public bool FieldValidation { get; set; }

    public bool EntityValidation { get; set; }

    public bool WarningValidation { get; set; }

    /// <summary>
    /// Index in the converter chain at which Converter is inserted. 0 puts it before all validation
    /// converters, a value at or past the count appends it, and a negative value makes List.Insert
    /// throw.
    /// </summary>
    [SuppressMessage("Style", "IDE1006", Justification = "Markup External Object")]
    public int ConverterPosition { get; set; } = 0;

    /// <summary>
    /// Passed to each validation converter; for the warning converter, false makes the first
    /// forward conversion skip validation.
    /// </summary>
    public bool UseValidationOnLoading { get; set; }
    #endregion

    #region Fields

    /// <summary>
    /// Filled by ProvideValue in field, entity, warning order and read when the pipeline is built.
    /// </summary>
    private List<ValidationType> _validations = new List<ValidationType>();

    #endregion

    #region Construktor

    public ValidationBindingMarkupExtension() : this(string.Empty)
    {
    }

    public ValidationBindingMarkupExtension(string path)
    {
        Path = new PropertyPath(path);
        // Makes the binding show errors that the source reports through INotifyDataErrorInfo.
        Binding.ValidatesOnNotifyDataErrors = true;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns null when no IProvideValueTarget service exists. It defers to the base binding in
    /// design mode or when the base gives UnsetValue. Otherwise it builds the pipeline only for a
    /// FrameworkElement target.
    /// </summary>
    [SuppressMessage("Style", "IDE0046:In bedingten Ausdruck konvertieren", Justification = "Sicherstellung des null-Rückgabewertes notwendig")]
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (serviceProvider.GetService(typeof(IProvideValueTarget)) is not IProvideValueTarget) return null;
        if (DesignerProperties.GetIsInDesignMode(new DependencyObject())) return base.ProvideValue(serviceProvider);

        if (base.ProvideValue(serviceProvider) == DependencyProperty.UnsetValue) return base.ProvideValue(serviceProvider);

        //encapsuling logic for standard controls
        if (FieldValidation) AddValidationKey(ValidationType.FieldValidation);
        if (EntityValidation) AddValidationKey(ValidationType.EntityValidation);
        if (WarningValidation) AddValidationKey(ValidationType.WarningValidation);

        base.ProvideValue(serviceProvider);

        // If IsVisual is false the extension supplies no value at all.
        if (!IsVisual) return DependencyProperty.UnsetValue;

        // The target comes from casting the provider itself, not from the service looked up above.
        // When the provider does not implement IProvideValueTarget, target is null and the method
        // ends with UnsetValue.
        var target = serviceProvider as IProvideValueTarget;

        if (target?.TargetObject is FrameworkElement element)
        {
            //Create PipeLine Binding
            var valPipe = new ValidationPipeline();

            // Each converter gets the element and the binding path so it can find the source
            // object by reflection itself.
            foreach (var validation in _validations)
            {
                switch (validation)
                {
                    case ValidationType.FieldValidation:
                        valPipe.AddConverter(new FieldValidationConverter(element, Binding.Path.Path, UseValidationOnLoading));
                        break;
                    case ValidationType.EntityValidation:
                        valPipe.AddConverter(new EntityValidationConverter(element, Binding.Path.Path, UseValidationOnLoading));
                        break;
                    case ValidationType.WarningValidation:
                        valPipe.AddConverter(new WarningValidationConverter(element, Binding.Path.Path, UseValidationOnLoading));
                        break;
                }
            }
            //User defined converter should be last in list
            if (Converter != null)
            {
                // Insert clamps the position to the current count: with field and warning
                // validation on, a position of 5 lands at index 2, after both.
                valPipe.AddConverter(ConverterPosition, Converter);
            }

            //set up internal validation
            SetDataContext(element, Binding.Path.Path);

            // Replaces any converter on the binding with the pipeline; a user converter only runs
            // as a member of the pipeline.
            Binding.Converter = valPipe;

            return Binding.ProvideValue(serviceProvider);
        }
        return DependencyProperty.UnsetValue;
    }

    private void AddValidationKey(ValidationType? key)
    {
        if (key.HasValue)
        {
            _validations.Add(key.Value);
        }
    }

    /// <summary>
    /// Adds the numeric type rule once the path resolves to a source object and property. If the
    /// context already resolves it, the rule is added now. If the source is still null and the
    /// context implements INotifyPropertyChanged, a handler retries whenever the path's first
    /// segment changes, such as "Customer" for "Customer.Age". The same steps run again on each
    /// DataContextChanged with a non-null context.
    /// </summary>
    private void SetDataContext(FrameworkElement target, string path)
    {
        PropertyInfo propertyInfo = null;
        object source = null;

        if (target != null)
        {
            if (target.DataContext != null)
            {
                source = target.DataContext.GetSourceByReflection(path);
                propertyInfo = source.GetPropertyInfoByReflection(path);
                // Spaces are removed before splitting, so "Customer . Age" still yields "Customer"
                // as the first segment.
                List<string> propertyResolution = path.Replace(" ", "").Split('.').ToList();

                if (source == null)
                {
                    if (target.DataContext is INotifyPropertyChanged)
                    {
                        //Listener only needed if the source is not instantiated
                        ((INotifyPropertyChanged)target.DataContext).PropertyChanged += (sender, args) =>
                        {
                            if (args.PropertyName == propertyResolution?.FirstOrDefault())
                            {
                                source = target.DataContext.GetSourceByReflection(path);
                                propertyInfo = source.GetPropertyInfoByReflection(path);
                                SetNumericTypeConverter(propertyInfo, source);
                            }
                        };
                    }
                }
                else
                {
                    SetNumericTypeConverter(propertyInfo, source);
                }
            }

            // Registered even when the context is null at this point, so a context assigned later
            // still gets the rule.
            target.DataContextChanged += (s, e) =>
            {
                if (target?.DataContext == null) return;
                source = target.DataContext.GetSourceByReflection(path);
                propertyInfo = source.GetPropertyInfoByReflection(path);
                List<string> propertyResolution = path.Replace(" ", "").Split('.').ToList();
                if (source == null)
                {
                    if (target.DataContext is INotifyPropertyChanged)
                    {
                        //Listener only needed if the source is not instantiated
                        (target.DataContext as INotifyPropertyChanged).PropertyChanged += (i, args) =>
                        {
                            if (args.PropertyName == propertyResolution?.FirstOrDefault())
                            {
                                source = target.DataContext.GetSourceByReflection(path);
                                propertyInfo = source.GetPropertyInfoByReflection(path);
                                SetNumericTypeConverter(propertyInfo, source);
                            }
                        };
                    }
                }
                else
                {
                    SetNumericTypeConverter(propertyInfo, source);
                }
            };
        }
    }

    /// <summary>
    /// Adds at most one NumericValidationRule per binding, typed from the resolved property. The
    /// source must be IValidationBindable; any other source throws InvalidCastException.
    /// </summary>
    [SuppressMessage("Style", "CA1716:Bezeichner dürfen nicht mit einem reservierten Schlüsselwort in Konflikt stehen", Justification = "Methoden und Eigenschaften als Namen zur besseren Unterscheidung erwünscht")]
    private void SetNumericTypeConverter(PropertyInfo propertyInfo, object source)
    {
        //Validate if property and source are available
        if (propertyInfo == null || source == null) return;
        // This check stops repeated context or property changes from stacking rules; the first
        // resolved property type is kept.
        if (!Binding.ValidationRules.Any(x => x is NumericValidationRule))
        {
            if (source is IValidationBindable validationBindable)
            {
                Binding.ValidationRules.Add(new NumericValidationRule(propertyInfo.PropertyType, propertyInfo.Name, validationBindable));
            }
            else
            {
                throw new InvalidCastException($"Das Objekt {source} konnte nicht in den Typ {nameof(IValidationBindable)} gecastet werden.");
            }
        }
    }
    #endregion
}

#region Internal Converter and Pipeline

/// <summary>
/// Chains converters in insertion order, feeding each one's output into the next.
/// </summary>
internal class ValidationPipeline : IValueConverter
{
    private List<IValueConverter> _converters = new List<IValueConverter>();

    public void AddConverter(IValueConverter converter)
    {
        _converters.Add(converter);
    }

    public void AddConverter(int position, IValueConverter converter)
    {
        _converters.Insert(Math.Min(_converters.Count, position), converter);
    }

    /// <summary>
    /// Stops right after a validation converter that reports HasErrors and returns that converter's
    /// output, so later converters, including a user converter behind it, do not run. Converters
    /// that are not ValidatonConverter never stop the chain.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        foreach (var conv in _converters)
        {
            value = conv.Convert(value, targetType, parameter, culture);
            if ((conv as ValidatonConverter)?.HasErrors ?? false)
            {
                Debug.WriteLine($"Interrupting Validation Pipeline@{conv}");
                break;
            }
        }

        return value;
    }

    /// <summary>
    /// Runs in the same forward order as Convert, not reversed, and stops in the same way.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        foreach (var conv in _converters)
        {
            value = conv.ConvertBack(value, targetType, parameter, culture);
            if ((conv as ValidatonConverter)?.HasErrors ?? false)
            {
                Debug.WriteLine($"Interrupting Validation Pipeline@{conv}");
                break;
            }
        }

        return value;
    }
}

/// <summary>
/// Base for the validation converters. It holds the element and its source object by weak
/// reference, resolves the source and property from the path, and gets the validation services for
/// the data context.
/// </summary>
internal abstract class ValidatonConverter : IValueConverter
{

    /// <summary>
    /// Shared with subclasses, which read and flip it; DataContextChanged resets it to false.
    /// </summary>
    protected bool _useValidationOnLoading;

    /// <summary>
    /// Read by ValidationPipeline after each conversion to decide whether to stop the chain.
    /// </summary>
    public abstract bool HasErrors { get; }

    public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

    public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

    #region Properties

    protected virtual object? DataContext { [SuppressMessage("Style", "IDE1006", Justification = "Weak Reference property handling")]
        get; private set; }

    protected string? Path { get; private set; }

    protected PropertyInfo Property { get; private set; }

    /// <summary>
    /// Returns null when nothing was stored or the object has been collected, so subclasses must
    /// check it on each use.
    /// </summary>
    protected virtual object? Source { [SuppressMessage("Style", "IDE1006", Justification = "Weak Reference property handling")]
        get => _source == null ? null : _source.IsAlive ? _source.Target : null;
        private set => _source = new WeakReference(value);
    }

    /// <summary>
    /// Held weakly so the converter does not keep the element alive; it is null once the element is
    /// collected.
    /// </summary>
    [SuppressMessage("Style", "IDE1006", Justification = "Weak Reference property handling")]
    protected FrameworkElement? Target { get => _target.IsAlive ? _target.Target as FrameworkElement : null; private set => _target = new WeakReference(value); }

    /// <summary>
    /// Neccessary for access to IEntityValidationService and IFieldValidationService via GenericGetServiceValueConverter in Design Mode
    /// </summary>
    public IServiceProvider ServiceProvider { get; set; }

    public IEntityValidationService EntityValidationService { get; set; }

    public IFieldValidationService FieldValidationService { get; set; }

    public IWarningValidationService WarningValidationService { get; set; }

    #endregion

    #region Fields

    private WeakReference? _source;

    private WeakReference _target;

    #endregion

    #region Construktor
    /// <summary>
    /// Needed to identify the current source by refection
    /// </summary>
    /// <param name="target"></param>
    /// <param name="path"></param>
    public ValidatonConverter(FrameworkElement target, string path, bool useValidationOnLoading)
    {
        _useValidationOnLoading = useValidationOnLoading;
        // Must be set before anything reads Target, because its getter dereferences _target; a
        // null target makes the DataContext access below throw.
        Target = target;
        Path = path;
        //we try to access the path immediatelly
        DataContext = Target.DataContext;
        // With a context present the source is resolved now. If it is still null and the context
        // notifies, a handler resolves it again when the path's first segment changes.
        if (Target.DataContext != null)
        {
            Source = Target.DataContext.GetSourceByReflection(Path);
            Property = Source.GetPropertyInfoByReflection(Path);

            List<string> propertyResolution = path.Replace(" ", "").Split('.').ToList();

            if (Source == null)
            {
                if (DataContext is INotifyPropertyChanged)
                {
                    //Listener only needed if the source is not instantiated
                    ((INotifyPropertyChanged)DataContext).PropertyChanged += (source, args) =>
                    {
                        if (args.PropertyName == propertyResolution?.FirstOrDefault())
                        {
                            Source = Target.DataContext.GetSourceByReflection(Path);
                            Property = Source.GetPropertyInfoByReflection(Path);
                        }
                    };
                }
            }

            // Services are only fetched when a data context exists, because the entity and warning
            // services are created for that context.
            SetValidationServices(Target.DataContext);
        }

        //if datacontext is set later we listen to the changes
        Target.DataContextChanged += (s, e) =>
        {
            if (Target?.DataContext == null) return;
            // Resetting the flag makes the warning converter skip validation on the first forward
            // conversion after the context changes.
            _useValidationOnLoading = false;
            //update the source information and validation rules

            DataContext = Target.DataContext;
            Source = Target.DataContext.GetSourceByReflection(Path);
            Property = Source.GetPropertyInfoByReflection(Path);

            List<string> propertyResolution = path.Replace(" ", "").Split('.').ToList();

            if (Source == null)
            {
                if (DataContext is INotifyPropertyChanged)
                {
                    //Listener only needed if the source is not instantiated
                    ((INotifyPropertyChanged)DataContext).PropertyChanged += (source, args) =>
                    {
                        if (args.PropertyName == propertyResolution?.FirstOrDefault())
                        {
                            Source = Target.DataContext.GetSourceByReflection(Path);
                            Property = Source.GetPropertyInfoByReflection(Path);
                        }
                    };
                }
            }
            // SetValidationServices returns early once all three services exist, so a new context
            // keeps the services created for the first one.
            SetValidationServices(DataContext);
        };
    }

    #endregion

    #region Methods

    /// <summary>
    /// Looks the services up in VallaliaEnvironment; the entity and warning services come from
    /// factories called with the data context. A missing registration leaves that service null, so
    /// the early check fails and the lookup is tried again on the next call.
    /// </summary>
    private void SetValidationServices(object dataContext)
    {
        if (EntityValidationService != null && FieldValidationService != null && WarningValidationService != null) return;
        var fieldValidationService = VallaliaEnvironment.GetService<IFieldValidationService>();
        var entityProvider = VallaliaEnvironment.GetService<Func<object, IEntityValidationService>>();
        var warningProvider = VallaliaEnvironment.GetService<Func<object, IWarningValidationService>>();

        EntityValidationService = entityProvider?.Invoke(dataContext);
        FieldValidationService = fieldValidationService;
        WarningValidationService = warningProvider?.Invoke(dataContext);
    }

    /// <summary>
    /// Resolves Source and Property again before each validation. When the source is still null,
    /// each call adds another PropertyChanged handler on the stored DataContext.
    /// </summary>
    protected void UpdatePropertyAndSource()
    {
        if (Target.DataContext != null)
        {
            Source = Target.DataContext.GetSourceByReflection(Path);
            Property = Source.GetPropertyInfoByReflection(Path);

            List<string> propertyResolution = Path.Replace(" ", "").Split('.').ToList();

            if (Source == null)
            {
                if (DataContext is INotifyPropertyChanged)
                {
                    //Listener only needed if the source is not instantiated
                    ((INotifyPropertyChanged)DataContext).PropertyChanged += (source, args) =>
                    {
                        if (args.PropertyName == propertyResolution?.FirstOrDefault())
                        {
                            Source = Target.DataContext.GetSourceByReflection(Path);
                            Property = Source.GetPropertyInfoByReflection(Path);
                        }
                    };
                }
            }
        }
    }

    #endregion

}

[SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Kapselung der einzelnen Validierungsschritte bei EntityValidationConverter.ConvertBack zwingend notwendig")]
internal class WarningValidationConverter : ValidatonConverter
{
    /// <summary>
    /// Warnings this converter has recorded and will clear once the property has none left. While
    /// it is not empty, HasErrors is true and the pipeline stops here.
    /// </summary>
    private List<System.ComponentModel.DataAnnotations.ValidationResult> _resultsList = new List<System.ComponentModel.DataAnnotations.ValidationResult>();

    public override bool HasErrors => _resultsList.Any();

    public WarningValidationConverter(FrameworkElement target, string path, bool useValidationOnLoading) : base(target, path, useValidationOnLoading)
    {

    }


    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {

        // With the flag false, the first forward conversion passes the value through without
        // validation and then sets the flag, so only later conversions validate.
        if (!_useValidationOnLoading)
        {
            _useValidationOnLoading = true;
            return value;
        }
        else UpdateValidation(value);

        return value;
    }

    public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {

        // Conversions back from the control always validate.
        UpdateValidation(value);

        return value;
    }

    /// <summary>
    /// Runs the warning service for the property and value. It then records the property's new
    /// warnings or, when none remain, clears the ones it recorded earlier.
    /// </summary>
    private void UpdateValidation(object value)
    {
        UpdatePropertyAndSource();
        if (Source != null)
        {
            IList<System.ComponentModel.DataAnnotations.ValidationResult> errors = new List<System.ComponentModel.DataAnnotations.ValidationResult>();

            if (Source is IValidationBindable iVal)
            {
                // Entity errors are read before validation and only used when there are neither
                // new nor recorded warnings.
                errors = iVal.GetEntitaetsErrors;
            }
            //current validation
            if (Source is IValidationBindable val)
            {
                WarningValidationService?.Validate(val, Property.Name, value);

                if (val.GetWarnings(Property.Name).Count > 0)
                {
                    // IgnoreValidation stops recording but not the service call above. A warning
                    // is added only if no recorded entry has the same message or the same
                    // MemberNames instance, and MemberNames is compared by reference, not by
                    // content.
                    if (!val.IgnoreValidation)
                    {
                        //provide own error messages at first
                        foreach (var error in val.GetWarnings(Property.Name))
                        {
                            //verify that we only alter the original present ones
                            if (_resultsList.All(x => x.ErrorMessage != error.ErrorMessage && x.MemberNames != error.MemberNames))
                                _resultsList.Add(error);
                        }
                    }
                }
                else
                {
                    //we process the validations that already present
                    if (_resultsList.Any())
                    {
                        // Member names of all recorded warnings are cleared in one call.
                        var members = _resultsList.SelectMany(x => x.MemberNames).ToArray();
                        ((IValidationBindable)Source)?.ClearWarnings(members);

                        foreach (var item in _resultsList)
                        {
                            foreach (var member in item.MemberNames)
                            {
                                // The inner ForEach notifies the same member once per recorded
                                // entry, so two recorded warnings with one member each give four
                                // notifications.
                                _resultsList.ForEach(x =>
                                {
                                    ((IValidationBindable)Source)?.NotifyErrorsChanged(member);
                                });
                            }
                        }

                        // Emptying the list sets HasErrors back to false, so the pipeline
                        // continues past this converter again.
                        _resultsList.Clear();
                        //UI is notified to show the attached errors of ValidationResults
                    }
                    else
                    {
                        // With nothing recorded, warnings are cleared on every member of the
                        // entity errors that name this property.
                        foreach (var item in errors.Where(x => x.MemberNames.Any(y => y == Property.Name)))
                        {
                            foreach (var member in item.MemberNames)
                                ((IValidationBindable)Source)?.ClearWarnings(member);
                        }
                    }

                }
            }
        }
    }
}
#endregion
