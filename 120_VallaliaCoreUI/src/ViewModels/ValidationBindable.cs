/*
 * Keeps a view model's validation results in four stores keyed by property name (type-conversion
 * errors, field errors, entity errors and warnings) and exposes them through INotifyDataErrorInfo
 * so bound views can show them. Set methods replace or remove a property's entry, Clear methods
 * drop entries, and each change raises ErrorsChanged for the affected names between
 * NotifyPropertyChanging and NotifyPropertyChanged calls for HasErrors or the warning flags. The
 * WithChildren variants recurse through the models returned by GetChildModels that implement
 * IValidationBindable and combine their results with this model's own.
 * ValidatePropertyByFieldValidation runs data-annotation attributes for one property and routes
 * the results into the field store. The stores are not serialized, and OnDeserialization rebuilds
 * them empty.
 */
namespace Vallalia.Core.UI.ViewModels
{
    using Vallalia.Core.UI.Attributes;
    using Vallalia.Core.UI.Validations.Entities;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///     Abstract base class for a model, which can be bound to views with validation
    /// </summary>
    [Serializable]
    public abstract class ValidationBindable : Bindable, IValidationBindable, INotifyDataErrorInfo, IDeserializationCallback
    {
        #region boolean flags

        /// <summary>
        /// Backing field for IgnoreValidation, written only through SetProperty so a change raises
        /// the usual property notifications.
        /// </summary>
        private bool _ignoreValidation;

        #endregion boolean flags

        #region Errors and warnings

        /// <summary>
        /// Errors from converting input into the property's type. All four stores are
        /// NonSerialized, so their contents are never persisted and OnDeserialization has to
        /// recreate them.
        /// </summary>
        [NonSerialized]
        protected Dictionary<string, List<ValidationResult>> _typeConvertErrors = new();
        /// <summary>
        /// Field errors, keyed by the first member name of each result or by the name passed to the
        /// string overloads.
        /// </summary>
        [NonSerialized]
        protected Dictionary<string, List<ValidationResult>> _fieldErrors = new();
        /// <summary>
        /// Entity errors held as read-only collections. The ValidationResult overload of
        /// SetEntityValidationErrors stores exactly one result per member name.
        /// </summary>
        [NonSerialized]
        protected Dictionary<string, IReadOnlyCollection<ValidationResult>> _entityErrors = new();
        /// <summary>
        /// Warnings are kept apart from errors: they count toward HasWarnings and
        /// HasErrorsAndWarnings but never toward HasErrors.
        /// </summary>
        [NonSerialized]
        protected Dictionary<string, IReadOnlyCollection<ValidationResult>> _warningValidations = new();

        /// <summary>
        /// True when any of the three error stores holds a key. The Set methods only keep non-empty
        /// collections, so a key means at least one error.
        /// </summary>
        [IsDirtyIgnored]
        public virtual bool HasErrors => _fieldErrors.Count > 0 || _entityErrors.Count > 0 || _typeConvertErrors.Count > 0;

        [IsDirtyIgnored]
        public virtual bool HasErrorsAndWarnings => _fieldErrors.Count > 0 || _entityErrors.Count > 0 || _typeConvertErrors.Count > 0 || _warningValidations.Count > 0;

        [IsDirtyIgnored]
        public virtual bool HasWarnings => _warningValidations.Count > 0;

        /// <summary>
        /// Checks this model first and only walks children when it has no errors. Any() stops at
        /// the first child subtree that reports errors.
        /// </summary>
        public virtual bool GetHasErrorsWithChildren() => HasErrors || GetChildModels().OfType<IValidationBindable>().Any(model => model.GetHasErrorsWithChildren());

        public virtual bool HasErrorsAndWarningsWithChildren() => HasErrorsAndWarnings || GetChildModels().OfType<IValidationBindable>().Any(model => model.HasErrorsAndWarningsWithChildren());

        public virtual bool HasWarningsWithChildren() => HasWarnings || GetChildModels().OfType<IValidationBindable>().Any(model => model.HasWarningsWithChildren());

        [IsDirtyIgnored]
        public bool IgnoreValidation
        {
            get => _ignoreValidation;
            set => SetProperty(ref _ignoreValidation, value);
        }

        /// <summary>
        /// Flattens the entity errors of all properties into a new list on each read, so callers
        /// cannot change the store through it.
        /// </summary>
        [IsDirtyIgnored]
        public IList<ValidationResult> GetEntitaetsErrors
        {
            get
            {
                return _entityErrors.SelectMany(x => x.Value).ToList();
            }
        }

        /// <summary>
        /// Lazy iterator: nothing is computed until enumeration, and every error in the model tree
        /// is yielded before any warning.
        /// </summary>
        public virtual IEnumerable<ValidationResult> GetAllErrorsAndWarningsWithChildren()
        {
            foreach (var error in GetAllErrorsWithChildren())
            {
                yield return error;
            }
            foreach(var warning in GetAllWarningsWithChildren())
            {
                yield return warning;
            }
        }

        /// <summary>
        /// This model's errors come first, in the order GetErrors builds them: type-conversion,
        /// then field, then entity.
        /// </summary>
        public virtual IEnumerable<ValidationResult> GetAllErrorsWithChildren()
        {
            foreach (var error in GetErrors())
            {
                yield return error;
            }
            // Children are walked recursively and their combined results deduplicated with
            // ValidationResultEqualityComparer. This model's own errors are not compared against
            // them, so a result equal to one in a child is yielded twice, while the same result
            // reported by two children appears once.
            var errors = GetChildModels().OfType<IValidationBindable>()
                    .SelectMany(model => model.GetAllErrorsWithChildren()).Distinct(new ValidationResultEqualityComparer()).ToList();
            foreach (var error in errors)
            {
                yield return error;
            }
        }

        public virtual IEnumerable<ValidationResult> GetAllWarningsWithChildren()
        {
            foreach (var warning in GetWarnings())
            {
                yield return warning;
            }
            // Same scheme as for errors: child warnings are gathered recursively and deduplicated
            // among themselves, but not against this model's warnings.
            var warnings = GetChildModels().OfType<IValidationBindable>()
                    .SelectMany(model => model.GetAllWarningsWithChildren()).Distinct(new ValidationResultEqualityComparer()).ToList();
            
            foreach (var warning in warnings)
            {
                yield return warning;
            }
        }

        #endregion Errors and warnings

        #region INotifyDataErrorInfo members

        /// <summary>
        /// The backing delegate is NonSerialized so subscribers such as views are not serialized
        /// with the model.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// With a null or empty name, only field errors across all properties are returned, not
        /// type-conversion or entity errors. For a given name the stores are tried in the order
        /// type-conversion, field, entity and the first hit wins. A property holding both a
        /// conversion error and a field error therefore reports only the conversion error. The
        /// stored collection itself is returned, not a copy.
        /// </summary>
        public virtual IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return _fieldErrors.SelectMany(kvp => kvp.Value);
            }
            else if (_typeConvertErrors.ContainsKey(propertyName))
            {
                return !_typeConvertErrors.TryGetValue(propertyName, out List<ValidationResult> errors) ? Enumerable.Empty<object>() : errors;
            }
            else if (_fieldErrors.ContainsKey(propertyName))
            {
                return !_fieldErrors.TryGetValue(propertyName, out List<ValidationResult> errors) ? Enumerable.Empty<object>() : errors;
            }
            else if (_entityErrors.ContainsKey(propertyName))
            {
                return !_entityErrors.TryGetValue(propertyName, out IReadOnlyCollection<ValidationResult> errors) ? Enumerable.Empty<object>() : errors;
            }
            return Enumerable.Empty<object>();
        }

        /// <summary>
        /// Builds a new list on each call in the order type-conversion, field, entity. Warnings are
        /// excluded.
        /// </summary>
        public virtual List<ValidationResult> GetErrors()
        {
            var errors = new List<ValidationResult>();
            errors.AddRange(_typeConvertErrors.SelectMany(kvp => kvp.Value));
            errors.AddRange(_fieldErrors.SelectMany(kvp => kvp.Value));
            errors.AddRange(_entityErrors.SelectMany(kvp => kvp.Value));
            return errors;
        }

        /// <summary>
        /// True when the name is a key in any of the three error stores, or when it equals the
        /// ErrorMessage of some stored entity error.
        /// </summary>
        public virtual bool HasErrorsByPropertyName(string propertyName)
        {
            if (_typeConvertErrors.ContainsKey(propertyName))
            {
                return true;
            }
            else if (_fieldErrors.ContainsKey(propertyName))
            {
                return true;
            }
            else if (_entityErrors.ContainsKey(propertyName))
            {
                return true;
            }
            else if (_entityErrors.Any(x => x.Value.Any(y => y.ErrorMessage == propertyName))){
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same checks as HasErrorsByPropertyName, extended to the warning store by key and by
        /// message text.
        /// </summary>
        public virtual bool HasErrorsAndWarningsByPropertyName(string propertyName)
        {
            if (_typeConvertErrors.ContainsKey(propertyName))
            {
                return true;
            }
            else if (_fieldErrors.ContainsKey(propertyName))
            {
                return true;
            }
            else if (_entityErrors.ContainsKey(propertyName))
            {
                return true;
            }
            else if (_entityErrors.Any(x => x.Value.Any(y => y.ErrorMessage == propertyName)))
            {
                return true;
            }
            else if (_warningValidations.ContainsKey(propertyName))
            {
                return true;
            }
            else if (_warningValidations.Any(x => x.Value.Any(y => y.ErrorMessage == propertyName)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Warning-only counterpart of the checks above, matching either a warning key or a
        /// warning's ErrorMessage.
        /// </summary>
        public virtual bool HasWarningsByPropertyName(string propertyName)
        {
            if (_warningValidations.ContainsKey(propertyName))
            {
                return true;
            }
            else if (_warningValidations.Any(x => x.Value.Any(y => y.ErrorMessage == propertyName)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks this model first, then recurses into children that implement IValidationBindable,
        /// stopping at the first match.
        /// </summary>
        public virtual bool GetHasErrorsByPropertyNameWithChildren(string propertyName) => HasErrorsByPropertyName(propertyName) || GetChildModels().OfType<IValidationBindable>().Any(model => model.GetHasErrorsByPropertyNameWithChildren(propertyName));

        public virtual bool HasErrorsAndWarningsByPropertyNameWithChildren(string propertyName) => HasErrorsAndWarningsByPropertyName(propertyName) || GetChildModels().OfType<IValidationBindable>().Any(model => model.HasErrorsAndWarningsByPropertyNameWithChildren(propertyName));

        /// <summary>
        /// The name defaults to the calling member through CallerMemberName. The event is skipped
        /// when nothing is subscribed.
        /// </summary>
        public virtual void NotifyErrorsChanged([CallerMemberName] string propertyName = null)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public virtual bool HasWarningsByPropertyNameWithChildren(string propertyName) => HasWarningsByPropertyName(propertyName) || GetChildModels().OfType<IValidationBindable>().Any(model => model.HasWarningsByPropertyNameWithChildren(propertyName));

        #endregion INotifyDataErrorInfo members

        #region Error and warning methods

        /// <summary>
        /// Null input returns without raising any notification. Each result is filed under every
        /// one of its member names as a one-item collection and replaces whatever entry was there.
        /// For example, R1 naming A and B followed by R2 naming B leaves A holding R1 and B holding
        /// R2. Results without member names are not stored, and entries for names absent from the
        /// batch stay untouched.
        /// </summary>
        public virtual void SetEntityValidationErrors(IEnumerable<ValidationResult>? errors)
        {
            if (errors == null)
            {
                return;
            }

            NotifyPropertyChanging(nameof(HasErrors));
            foreach (var error in errors)
            {
                foreach (var propertyName in error.MemberNames)
                {
                    _entityErrors[propertyName] = new List<ValidationResult> { error }.AsReadOnly();
                    NotifyErrorsChanged(propertyName);
                }
            }
            NotifyPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// The name defaults to the caller, and an empty name throws. A non-empty message list
        /// replaces the property's entry. A null or empty list removes the entry, raising
        /// notifications only if an entry existed.
        /// </summary>
        public virtual void SetEntityValidationErrors(IEnumerable<string> errors, [CallerMemberName] string propertyName = null)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            if (errors != null && errors.Any())
            {
                NotifyPropertyChanging(nameof(HasErrors));
                // Each message becomes a ValidationResult whose only member name is this property.
                _entityErrors[propertyName] = errors.Select(x => new ValidationResult(x, new List<string> { propertyName })).ToList().AsReadOnly();
                NotifyErrorsChanged(propertyName);
                NotifyPropertyChanged(nameof(HasErrors));
            }
            else if (_entityErrors.ContainsKey(propertyName))
            {
                NotifyPropertyChanging(nameof(HasErrors));
                _entityErrors.Remove(propertyName);
                NotifyErrorsChanged(propertyName);
                NotifyPropertyChanged(nameof(HasErrors));
            }
        }

        /// <summary>
        /// Results are grouped by their first member name, and each group replaces that property's
        /// entry. A result with no member names makes First() throw. Names not in the batch keep
        /// their old errors, which is why ValidatePropertyByFieldValidation clears the property
        /// first. An empty batch changes nothing but still raises the HasErrors notifications.
        /// </summary>
        public virtual void SetFieldValidationErrors(IEnumerable<ValidationResult>? errors)
        {
            if (errors == null)
            {
                return;
            }

            NotifyPropertyChanging(nameof(HasErrors));
            foreach (var grouping in errors.GroupBy(x => x.MemberNames.First()))
            {
                var propertyName = grouping.Key;
                _fieldErrors[propertyName] = grouping.ToList();
                NotifyErrorsChanged(propertyName);
            }
            
            NotifyPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// Same replace-or-remove rule as the string overload for entity errors, applied to the
        /// field store. Entries are kept as mutable lists rather than read-only wrappers.
        /// </summary>
        public virtual void SetFieldValidationErrors(IEnumerable<string> errors, [CallerMemberName] string? propertyName = null)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            if (errors != null && errors.Any())
            {
                NotifyPropertyChanging(nameof(HasErrors));
                _fieldErrors[propertyName] = errors
                    .Select(x => new ValidationResult(x,new List<string> { propertyName})).ToList();

                NotifyErrorsChanged(propertyName);
                NotifyPropertyChanged(nameof(HasErrors));
            }
            else if (_fieldErrors.ContainsKey(propertyName))
            {
                NotifyPropertyChanging(nameof(HasErrors));
                _fieldErrors.Remove(propertyName);
                NotifyErrorsChanged(propertyName);
                NotifyPropertyChanged(nameof(HasErrors));
            }
        }

        /// <summary>
        /// Replace-or-remove for conversion errors: non-empty messages replace the property's
        /// entry, and null or empty removes it if present.
        /// </summary>
        public virtual void SetTypeConvertValidationErrors(IEnumerable<string> errors, [CallerMemberName] string? propertyName = null)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            if (errors != null && errors.Any())
            {
                NotifyPropertyChanging(nameof(HasErrors));
                _typeConvertErrors[propertyName] = errors
                    .Select(x => new ValidationResult(x, new List<string> { propertyName })).ToList();
                
                NotifyErrorsChanged(propertyName);
                NotifyPropertyChanged(nameof(HasErrors));
            }
            else if (_typeConvertErrors.ContainsKey(propertyName))
            {
                NotifyPropertyChanging(nameof(HasErrors));
                _typeConvertErrors.Remove(propertyName);
                NotifyErrorsChanged(propertyName);
                NotifyPropertyChanged(nameof(HasErrors));
            }
        }

        /// <summary>
        /// Grouped by first member name like the field overload, with the same rules: First()
        /// throws on a result without member names, and properties not in the batch keep their
        /// entries.
        /// </summary>
        public virtual void SetTypeConvertValidationErrors(IEnumerable<ValidationResult>? errors)
        {
            if (errors == null)
            {
                return;
            }

            NotifyPropertyChanging(nameof(HasErrors));
            foreach (var grouping in errors.GroupBy(x => x.MemberNames.First()))
            {
                var propertyName = grouping.Key;
                _typeConvertErrors[propertyName] = grouping.ToList();
                NotifyErrorsChanged(propertyName);
            }
            
            NotifyPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// Works like the ValidationResult overload of SetEntityValidationErrors: one-item entries
        /// per member name, with a later result winning. Both HasWarnings and HasErrorsAndWarnings
        /// are bracketed because warnings change both flags.
        /// </summary>
        public virtual void SetWarnings(IEnumerable<ValidationResult>? errors)
        {
            if (errors == null)
            {
                return;
            }

            NotifyPropertyChanging(nameof(HasWarnings));
            NotifyPropertyChanging(nameof(HasErrorsAndWarnings));
            foreach (var error in errors)
            {
                foreach (var propertyName in error.MemberNames)
                {
                    _warningValidations[propertyName] = new List<ValidationResult> { error }.AsReadOnly();
                    NotifyErrorsChanged(propertyName);
                }
            }
            NotifyPropertyChanged(nameof(HasWarnings));
            NotifyPropertyChanged(nameof(HasErrorsAndWarnings));
        }

        /// <summary>
        /// Replace-or-remove for warnings under the caller's property name, with notifications for
        /// both warning flags.
        /// </summary>
        public virtual void SetWarnings(IEnumerable<string> errors, [CallerMemberName] string? propertyName = null)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            if (errors != null && errors.Any())
            {
                NotifyPropertyChanging(nameof(HasWarnings));
                NotifyPropertyChanging(nameof(HasErrorsAndWarnings));
                _warningValidations[propertyName] = errors.Select(x => new ValidationResult(x, new List<string> { propertyName })).ToList().AsReadOnly();
                NotifyErrorsChanged(propertyName);
                NotifyPropertyChanged(nameof(HasWarnings));
                NotifyPropertyChanged(nameof(HasErrorsAndWarnings));
            }
            else if (_warningValidations.ContainsKey(propertyName))
            {
                NotifyPropertyChanging(nameof(HasWarnings));
                NotifyPropertyChanging(nameof(HasErrorsAndWarnings));
                _warningValidations.Remove(propertyName);
                NotifyErrorsChanged(propertyName);
                NotifyPropertyChanged(nameof(HasWarnings));
                NotifyPropertyChanged(nameof(HasErrorsAndWarnings));
            }
        }

        /// <summary>
        /// The names are collected before clearing so that every previously flagged property still
        /// receives ErrorsChanged and its bound view re-queries the now empty stores.
        /// </summary>
        public void ClearAllErrorsAndWarnings()
        {
            var names = _fieldErrors.Select(x => x.Key)
                .Union(_typeConvertErrors.Select(x => x.Key))
                .Union(_entityErrors.Select(x => x.Key))
                .Union(_warningValidations.Select(x => x.Key)).ToList();

            _typeConvertErrors.Clear();
            _fieldErrors.Clear();
            _entityErrors.Clear();
            _warningValidations.Clear();
            NotifyPropertyChanging(nameof(HasErrorsAndWarnings));
            foreach (var name in names)
            {
                NotifyErrorsChanged(name);
            }
            NotifyPropertyChanged(nameof(HasErrorsAndWarnings));
        }

        /// <summary>
        /// Warnings survive this call. Warning keys are still included in the notified names, so a
        /// property that has only warnings also gets ErrorsChanged.
        /// </summary>
        public void ClearAllErrors()
        {
            var names = _fieldErrors.Select(x => x.Key)
                .Union(_typeConvertErrors.Select(x => x.Key))
                .Union(_entityErrors.Select(x => x.Key))
                .Union(_warningValidations.Select(x => x.Key)).ToList();

            _fieldErrors.Clear();
            _entityErrors.Clear();
            _typeConvertErrors.Clear();
            NotifyPropertyChanging(nameof(HasErrors));
            foreach (var name in names)
            {
                NotifyErrorsChanged(name);
            }
            NotifyPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// Notifies names from the field, entity and warning stores. Properties that had only
        /// type-conversion errors are not notified.
        /// </summary>
        public void ClearAllWarnings()
        {
            var names = _fieldErrors.Select(x => x.Key)
                .Union(_entityErrors.Select(x => x.Key))
                .Union(_warningValidations.Select(x => x.Key)).ToList();

            _warningValidations.Clear();
            NotifyPropertyChanging(nameof(HasWarnings));
            NotifyPropertyChanging(nameof(HasErrorsAndWarnings));
            foreach (var name in names)
            {
                NotifyErrorsChanged(name);
            }
            NotifyPropertyChanged(nameof(HasWarnings));
            NotifyPropertyChanged(nameof(HasErrorsAndWarnings));
        }

        /// <summary>
        /// With no names given, all entity errors are cleared and ErrorsChanged is raised for every
        /// name found in the field and entity stores. With names, each is removed and notified
        /// whether or not it had an entry.
        /// </summary>
        public void ClearEntityValidationErrors(params string[] propertyNames)
        {
            NotifyPropertyChanging(nameof(HasErrors));
            if (propertyNames.Length == 0)
            {
                propertyNames = _fieldErrors.Select(x => x.Key).Union(_entityErrors.Select(x => x.Key)).ToArray();
                _entityErrors.Clear();
            }

            foreach (var propertyName in propertyNames)
            {
                _entityErrors.Remove(propertyName);
                NotifyErrorsChanged(propertyName);
            }
            NotifyPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// With no names given, the field store is emptied and names from the field, entity and
        /// warning stores are notified. With names, each is removed and notified even if it had no
        /// entry.
        /// </summary>
        public void ClearFieldValidationErrors(params string[] propertyNames)
        {
            NotifyPropertyChanging(nameof(HasErrors));
            if (propertyNames.Length == 0)
            {
                propertyNames = _fieldErrors.Select(x => x.Key).Union(_entityErrors.Select(x => x.Key)).Union(_warningValidations.Select(x => x.Key)).ToArray();
                _fieldErrors.Clear();
            }

            foreach (var propertyName in propertyNames)
            {
                _fieldErrors.Remove(propertyName);
                NotifyErrorsChanged(propertyName);
            }
            NotifyPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// With no names given, all conversion errors are dropped and their former keys notified.
        /// Otherwise each listed name is removed and notified.
        /// </summary>
        public void ClearTypeValidationErrors(params string[] propertyNames)
        {
            NotifyPropertyChanging(nameof(HasErrors));
            if (propertyNames.Length == 0)
            {
                propertyNames = _typeConvertErrors.Select(x => x.Key).Union(_typeConvertErrors.Select(x => x.Key)).ToArray();
                _typeConvertErrors.Clear();
            }

            foreach (var propertyName in propertyNames)
            {
                _typeConvertErrors.Remove(propertyName);
                NotifyErrorsChanged(propertyName);
            }
            NotifyPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// With no names given, all warnings are dropped and names from the field and warning
        /// stores are notified. Both warning flags are bracketed around the change.
        /// </summary>
        public void ClearWarnings(params string[] propertyNames)
        {
            NotifyPropertyChanging(nameof(HasWarnings));
            NotifyPropertyChanging(nameof(HasErrorsAndWarnings));
            if (propertyNames.Length == 0)
            {
                propertyNames = _fieldErrors.Select(x => x.Key).Union(_warningValidations.Select(x => x.Key)).ToArray();
                _warningValidations.Clear();
            }

            foreach (var propertyName in propertyNames)
            {
                _warningValidations.Remove(propertyName);
                NotifyErrorsChanged(propertyName);
            }
            NotifyPropertyChanged(nameof(HasWarnings));
            NotifyPropertyChanged(nameof(HasErrorsAndWarnings));
        }

        /// <summary>
        /// An empty name gives a new flattened list. A stored name returns the store's own list, so
        /// changing it changes this model's errors. An unknown name gives a new empty list.
        /// </summary>
        public virtual List<ValidationResult> GetFieldErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return _fieldErrors.SelectMany(kvp => kvp.Value).ToList();
            }
            else if (_fieldErrors.ContainsKey(propertyName))
            {
                return _fieldErrors.TryGetValue(propertyName, out List<ValidationResult> errors) ? errors : new List<ValidationResult>();
            }
            return new List<ValidationResult>();
        }

        /// <summary>
        /// Always returns a copy. The empty-name case flattens the entity errors of all properties.
        /// </summary>
        public virtual List<ValidationResult> GetEntityErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return _entityErrors.SelectMany(kvp => kvp.Value).ToList();
            }
            else if (_entityErrors.ContainsKey(propertyName))
            {
                return _entityErrors.TryGetValue(propertyName, out IReadOnlyCollection<ValidationResult> errors) ? errors.ToList() : new List<ValidationResult>();
            }
            return new List<ValidationResult>();
        }

        /// <summary>
        /// Returns a copy: all warnings for an empty name, the property's warnings for a stored
        /// name, and an empty list otherwise.
        /// </summary>
        public virtual List<ValidationResult> GetWarnings(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return _warningValidations.SelectMany(kvp => kvp.Value).ToList();
            }
            else if (_warningValidations.ContainsKey(propertyName))
            {
                return _warningValidations.TryGetValue(propertyName, out IReadOnlyCollection<ValidationResult> errors) ? errors.ToList() : new List<ValidationResult>();
            }
            return new List<ValidationResult>();
        }

        /// <summary>
        /// Parameterless form used by GetAllWarningsWithChildren; it flattens every property's
        /// warnings into a new list.
        /// </summary>
        public IList<ValidationResult> GetWarnings()
        {
            return _warningValidations.SelectMany(x => x.Value).ToList();
        }

        #endregion Error and warning methods

        #region methods accessed by observable subclasses (PropertyChanged/PropertyChanging)

        /// <summary>
        ///     Validates a property via FieldValidation and adds it to FieldValidationErrors
        ///     Old Errors will be cleared
        /// </summary>
        /// <param name="value">the validated value of the PropertyName</param>
        protected void ValidatePropertyByFieldValidation(object? value, [CallerMemberName] string propertyName = null!)
        {
            // For example, a Required attribute on Name with an empty string yields one result
            // naming Name, which ends up as the only entry under Name in the field store.
            var errors = ValidateProperty(this, propertyName, value);
            // Clearing first removes stale errors for this property, because the grouped Set call
            // below only touches properties that appear in the new results. It also raises
            // ErrorsChanged even when no error existed.
            ClearFieldValidationErrors(propertyName);
            // When validation passed, the list is empty and the property is left with no
            // field-error entry.
            SetFieldValidationErrors(errors);
        }

        #endregion methods accessed by observable subclasses (PropertyChanged/PropertyChanging)

        #region validate property

        /// <summary>
        /// Validator.TryValidateProperty checks the value against the validation attributes on the
        /// named property of the entity's type and appends each failure to the list. The context's
        /// MemberName selects that property and becomes the member name of each result.
        /// </summary>
        private IList<ValidationResult> ValidateProperty<T>(T entity, string propertyName, object? value) where T : class
        {
            var errors = new List<ValidationResult>();
            var validationContext = new ValidationContext(entity, null, null) { MemberName = propertyName };
            Validator.TryValidateProperty(value, validationContext, errors);
            return errors;
        }

        /// <summary>
        /// Deserializers that skip constructors and field initializers would leave the
        /// NonSerialized stores null. Recreating them here keeps HasErrors and the other members
        /// usable. No results are restored, so a deserialized model starts with no errors or
        /// warnings until it is validated again.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            _fieldErrors = new Dictionary<string, List<ValidationResult>>();
            _entityErrors = new Dictionary<string, IReadOnlyCollection<ValidationResult>>();
            _typeConvertErrors = new Dictionary<string, List<ValidationResult>>();
            _warningValidations = new Dictionary<string, IReadOnlyCollection<ValidationResult>>();
        }

        #endregion validate property
    }
}
