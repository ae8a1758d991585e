/*
 * Checks that a bound text value parses as a number that fits the type in ValidationType, and
 * reports the result to an IValidationBindable source. WPF calls the public Validate, which runs
 * the private range check and then copies the result into Source under PropertyName. On success
 * the property's type-conversion errors are cleared; on failure they are replaced with the new
 * message. ValidationType, PropertyName and Source must all be set before the first validation,
 * either by the three-argument constructor or by assigning them after the parameterless one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Controls;
using Vallalia.Core.UI.Validations.Entities;

#nullable enable

namespace Vallalia.Core.UI.Controls.Validations;

/// <summary>
/// WPF validation rule whose result goes both to the binding and to the data object, so the
/// object's own error list matches what the control shows.
/// </summary>
[SuppressMessage("Style", "IDE0046:In bedingten Ausdruck konvertieren", Justification = "Dynamic Parser is not under our control")]
public class NumericValidationRule : ValidationRule
{

    #region Properties

    /// <summary>
    /// Gets the clear and set calls for PropertyName; it is dereferenced on every validation, so it
    /// must be assigned before the rule runs.
    /// </summary>
    public IValidationBindable Source { get; set; }

    /// <summary>
    /// Only its Name is read: Byte, Int16, Int32, Int64 and Double get a range check, and every
    /// other type passes.
    /// </summary>
    public Type ValidationType { get; set; }

    /// <summary>
    /// Member name under which failures are stored in Source and whose earlier type-conversion
    /// errors are cleared.
    /// </summary>
    public string PropertyName { get; set; }

    #endregion
    #region Contructor

    /// <summary>
    /// 
    /// Needed while this<see cref="ValidationRule"/> class is self used by WPF
    /// </summary>
    public NumericValidationRule()
    {
        ValidationType = null!;
        PropertyName = string.Empty;
        Source = null!;
    }

    /// <summary>
    /// Both source and propertyName must be set, and a null or empty one throws. The parameterless
    /// constructor does not chain here, so WPF can create the rule and set the properties afterwards.
    /// </summary>
    public NumericValidationRule(Type validationType, string propertyName, IValidationBindable source)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (string.IsNullOrEmpty(propertyName)) throw new ArgumentNullException(nameof(propertyName));
        // validationType itself is not checked here; a null value only fails later, when Validate
        // reads its Name.
        ValidationType = validationType;
        PropertyName = propertyName;
        Source = source;
    }

    #endregion

    #region Methods

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        ValidationResult validationResult = Validate(value);
        SetValidationToEntity(validationResult);
        return validationResult;
    }

    /// <summary>
    /// Parses the text as a double with the current culture and compares it to the bounds of the
    /// target type. A failed parse leaves parserValue at 0, which lies inside every range, so it
    /// gives the generic invalid-number message. A parsed value outside the range gets a too-small
    /// or too-large message instead. For Byte, "300" gives the too-large message with 255, "-1" the
    /// too-small message with 0, and "abc" the generic message.
    /// </summary>
    private ValidationResult Validate(dynamic value)
    {
        double parserValue = 0;
        const string validateMessage = "Bitte geben Sie einen gültigen numerischen Wert ein.";
        var validateResult = new ValidationResult(false, validateMessage);
        bool passedValidation = false;
        string valueToValidate = Convert.ToString(value);

        // Matching is on the simple type name, so a nullable int property (name Nullable`1) falls
        // to the default branch and is not checked.
        switch (ValidationType.Name)
        {
            case "Byte":
                parserValue = 0;
                passedValidation = double.TryParse(valueToValidate, out parserValue);
                if (parserValue <= byte.MaxValue && parserValue >= byte.MinValue)
                {
                    validateResult = passedValidation ? new ValidationResult(true, null) : new ValidationResult(false, validateMessage);
                }
                else
                {
                    validateResult = parserValue < byte.MinValue ? new ValidationResult(false, $"Der Eingabewert ist zu klein (<{byte.MinValue}).") : new ValidationResult(false, $"Der Eingabewert ist zu groß (>{byte.MaxValue}).");
                    passedValidation = false;
                }
                break;

            case "Int16":
                parserValue = 0;
                passedValidation = double.TryParse(valueToValidate, out parserValue);
                if (parserValue <= short.MaxValue && parserValue >= short.MinValue)
                {
                    validateResult = passedValidation ? new ValidationResult(true, null) : new ValidationResult(false, validateMessage);
                }
                else
                {
                    validateResult = parserValue < short.MinValue ? new ValidationResult(false, $"Der Eingabewert ist zu klein (<{short.MinValue}).") : new ValidationResult(false, $"Der Eingabewert ist zu groß (>{short.MaxValue}).");
                    passedValidation = false;
                }
                break;

            case "Int32":
                parserValue = 0;
                passedValidation = double.TryParse(valueToValidate, out parserValue);
                if (parserValue <= int.MaxValue && parserValue >= int.MinValue)
                {
                    validateResult = passedValidation ? new ValidationResult(true, null) : new ValidationResult(false, validateMessage);
                }
                else
                {
                    validateResult = parserValue < int.MinValue ? new ValidationResult(false, $"Der Eingabewert ist zu klein (<{int.MinValue}).") : new ValidationResult(false, $"Der Eingabewert ist zu groß (>{int.MaxValue}).");
                    passedValidation = false;
                }
                break;

            case "Double":
                parserValue = 0;
                passedValidation = double.TryParse(valueToValidate, out parserValue);
                // Any finite parsed double lies between MinValue and MaxValue, so this case mostly
                // separates parsable from unparsable text.
                if (parserValue <= double.MaxValue && parserValue >= double.MinValue)
                {
                    validateResult = passedValidation ? new ValidationResult(true, null) : new ValidationResult(false, validateMessage);
                }
                else
                {
                    validateResult = parserValue < double.MinValue ? new ValidationResult(false, $"Der Eingabewert ist zu klein (<{double.MinValue}).") : new ValidationResult(false, $"Der Eingabewert ist zu groß (>{double.MaxValue}).");
                    passedValidation = false;
                }
                break;

            case "Int64":
                parserValue = 0;
                passedValidation = double.TryParse(valueToValidate, out parserValue);
                if (parserValue <= long.MaxValue && parserValue >= long.MinValue)
                {
                    validateResult = passedValidation ? new ValidationResult(true, null) : new ValidationResult(false, validateMessage);
                }
                else
                {
                    validateResult = parserValue < long.MinValue ? new ValidationResult(false, $"Der Eingabewert ist zu klein (<{long.MinValue}).") : new ValidationResult(false, $"Der Eingabewert ist zu groß (>{long.MaxValue}).");
                    passedValidation = false;
                }
                break;

            // Types without a case, such as float and decimal, are accepted without parsing.
            default:
                validateResult = new ValidationResult(true, null);
                passedValidation = true;
                break;
        }
        return validateResult;
    }

    /// <summary>
    /// A valid result clears the property's type-conversion errors; an invalid one wraps the
    /// message in a DataAnnotations result that names PropertyName.
    /// </summary>
    private void SetValidationToEntity(ValidationResult validationResult)
    {
        if (validationResult.IsValid)
        {
            Source.ClearTypeValidationErrors(PropertyName);
        }
        else
        {
            var message = validationResult.ErrorContent.ToString();
            var result = new System.ComponentModel.DataAnnotations.ValidationResult(message, new List<string>() { PropertyName });
            // Earlier type-conversion errors for this property are removed before the new one is
            // handed over.
            Source.ClearTypeValidationErrors(PropertyName);
            Source.SetTypeConvertValidationErrors(new List<System.ComponentModel.DataAnnotations.ValidationResult>() { result });
        }
    }
    #endregion
}
