/*
 * Runs field-level validation for a bound property and passes the value through unchanged, keeping
 * an entry per source object in _errorValues while that source's field has errors. Convert
 * validates the source value unless the source ignores validation. ConvertBack always validates
 * the value coming from the control.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Core.UI.Validations.Entities;


namespace Vallalia.Core.UI.Controls.Validations
{
    internal class FieldValidationConverter : ValidatonConverter
    {
        /// <summary>
        /// Keyed by source object, so an entry for one source survives while another source is
        /// bound. Convert stores the field error collection and ConvertBack stores the rejected
        /// value; only key presence matters to HasErrors.
        /// </summary>
        private Dictionary<object, object> _errorValues = new Dictionary<object, object>();

        public override bool HasErrors => _errorValues.Any();

        public FieldValidationConverter(FrameworkElement target, string path, bool useValidationOnLoading)
            : base(target, path, useValidationOnLoading)
        {
        }

        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (!_useValidationOnLoading)
            {
                _useValidationOnLoading = true;
                return value;
            }

            UpdatePropertyAndSource();

            if (Source == null)
            {
                return value;
            }

            if (!(Source as IValidationBindable).IgnoreValidation)
            {

                (Source as IValidationBindable)?.ClearEntityValidationErrors(Property.Name);
                // Entity errors for the property are cleared first and field validation runs
                // afterwards. With a null FieldValidationService, the property is left with no
                // entity errors and its existing field errors.
                FieldValidationService?.Validate(Source as IValidationBindable, Property.Name, value);

                if ((Source as IValidationBindable)?.GetFieldErrors(Property.Name).Count > 0)
                {
                    _errorValues[Source] = (Source as IValidationBindable).GetFieldErrors(Property.Name);
                }
                else
                {
                    _errorValues.Remove(Source);
                }

            }

            if (Source != null && _errorValues.ContainsKey(Source))
            {
                return value;
            }

            _errorValues.Remove(Source);

            return value;
        }

        public override object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            UpdatePropertyAndSource();

            if (Source == null)
            {
                return value;
            }

            (Source as IValidationBindable)?.ClearEntityValidationErrors(Property.Name);
            FieldValidationService?.Validate(Source as IValidationBindable, Property.Name, value);

            if ((Source as IValidationBindable)?.GetFieldErrors(Property.Name).Count > 0)
            {
                // The control's value itself is stored, so a rejected entry such as "abc" stays
                // under the source until a later value passes and removes it.
                _errorValues[Source] = value;
                return value;
            }
            _errorValues.Remove(Source);
            return value;
        }
    }
}
