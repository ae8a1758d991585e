/*
 * Validates a bound value against its source entity while passing the value through unchanged in
 * both directions. Each conversion refreshes Source and Property, runs the entity validation
 * service for that property, and then takes one of two paths. Either it records the property's
 * errors in _resultsList, or, once the property is clean, it clears what was recorded and raises
 * change notifications for the members involved. HasErrors reports whether any recorded errors
 * remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Windows;
using Vallalia.Core.UI.Validations.Entities;

namespace Vallalia.Core.UI.Controls.Validations
{
    internal class EntityValidationConverter : ValidatonConverter
    {
        /// <summary>
        /// Holds the errors this converter has recorded for its property across calls, so they can
        /// be cleared once the property validates cleanly.
        /// </summary>
        private List<ValidationResult> _resultsList = new List<ValidationResult>();

        public override bool HasErrors => _resultsList.Any();

        public EntityValidationConverter(FrameworkElement target, string path, bool useValidationOnLoading)
            : base(target, path, useValidationOnLoading)
        {
        }

        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // With useValidationOnLoading false, the first Convert only passes the value through
            // and flips the flag, so every later call validates. The initially loaded value is
            // therefore not flagged.
            if (!_useValidationOnLoading)
            {
                _useValidationOnLoading = true;
                return value;
            }

            UpdateValidation(value);

            return value;
        }


        public override object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            UpdateValidation(value);

            return value;
        }

        private void UpdateValidation(object value)
        {
           UpdatePropertyAndSource();

            if (Source != null)
            {
                // The entity's error list is read before Validate runs and is used below to clear
                // errors that name this property.
                IList<ValidationResult> validationResults = new List<ValidationResult>();

                if (Source is IValidationBindable entitaetBindable)
                {
                    validationResults = entitaetBindable.GetEntitaetsErrors;
                }

                if (Source is IValidationBindable validationBindable)
                {
                    // With no validation service set, the null-conditional call skips validation,
                    // and only errors already on the entity are considered.
                    EntityValidationService?.Validate(validationBindable, Property.Name, value);

                    if (validationBindable.GetEntityErrors(Property.Name).Count <= 0)
                    {
                        if (_resultsList.Any())
                        {
                            // Clears every member name of the recorded results in a single call,
                            // so an error spanning several members is removed from all of them.
                            var members = _resultsList.SelectMany(x => x.MemberNames).ToArray();
                            (Source as IValidationBindable)?.ClearEntityValidationErrors(members);

                            foreach (var result in _resultsList)
                            {
                                foreach (var member in result.MemberNames)
                                {
                                    _resultsList.ForEach(x => (Source as IValidationBindable)?.NotifyErrorsChanged(member));
                                }
                            }
                            _resultsList.Clear();
                        }
                        else
                        {
                            // When this converter has recorded nothing, errors naming this
                            // property are cleared, together with every other member those results
                            // name.
                            foreach (var result in validationResults
                                .Where(x => x.MemberNames.Any(y => y == Property.Name)))
                            {
                                foreach (var memberName in result.MemberNames)
                                {
                                    (Source as IValidationBindable)?.ClearEntityValidationErrors(memberName);
                                }
                            }
                        }

                    }
                    else
                    {
                        // With IgnoreValidation set, current errors are not recorded, so HasErrors
                        // keeps its previous value.
                        if (!(Source as IValidationBindable).IgnoreValidation)
                        {
                            foreach (var error in validationBindable.GetEntityErrors(Property.Name))
                            {
                                // Avoids adding the same error again; MemberNames is compared by
                                // content.
                                if (_resultsList.All(x => x.ErrorMessage != error.ErrorMessage || !x.MemberNames.SequenceEqual(error.MemberNames)))
                                    _resultsList.Add(error);
                            }
                        }
                       
                    }
                }
            }
        }
    }
}
