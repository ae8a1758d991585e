/*
 * Base for view models that raise change notifications and track unsaved edits. Derived setters go
 * through SetProperty, which fires PropertyChanging and PropertyChanged only when the value
 * differs. The object listens to its own PropertyChanged and sets IsDirty on every change not
 * excluded by IsDirtyIgnoredAttribute, whose names are gathered by reflection in the constructor.
 * Children from GetChildModels join recursive dirty checks and resets, and Dispose detaches the
 * self-subscription.
 */
using Vallalia.Core.UI.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Vallalia.Core.UI.ViewModels
{
    [Serializable]
    public abstract class Bindable : IDisposable, IBindable, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private bool _isDisposing = false;
        private bool _isDirty = false;

        /// <summary>
        /// Names whose changes never set IsDirty, filled only by InitAttributes; indexers are
        /// stored as their name plus "[]", so events must use that string to match.
        /// </summary>
        private readonly HashSet<string> _isDirtyIgnoredProperties = new HashSet<string>();

        [field: NonSerialized]
        public event PropertyChangingEventHandler? PropertyChanging;

        /// <summary>
        /// The attribute stops the IsDirty change event from re-marking the object; an override of
        /// IsDirty without it would turn every reset to false straight back to true.
        /// </summary>
        [IsDirtyIgnored]
        public virtual bool IsDirty
        {
            get => _isDirty;
            set => SetProperty(ref _isDirty, value);
        }

        public Bindable()
        {
            // GetType returns the runtime derived type here, so attributes on derived properties
            // are read even from this base constructor.
            InitAttributes();

            PropertyChanged += OnPropertyChangedViewModel;
        }

        public bool GetIsDirtyWithChildren()
        {
            // Checks this object first, then children depth-first, stopping at the first dirty
            // one.
            if (IsDirty)
                return true;

            foreach (var childModel in GetChildModels())
            {
                if (childModel.GetIsDirtyWithChildren())
                    return true;
            }

            return false;
        }

        public void ResetIsDirtyWithChildren()
        {
            IsDirty = false;

            foreach (var childModel in GetChildModels())
            {
                childModel.ResetIsDirtyWithChildren();
            }
        }

        /// <summary>
        /// override in a derived class to add child view model IsDirty check
        /// </summary>
        public virtual IEnumerable<IBindable> GetChildModels()
        {
            yield break;
        }

        protected virtual void NotifyPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual bool SetProperty<T>(ref T storage,
                                              T value, out T oldValue,
                                              IEqualityComparer<T> comparer = null,
                                              [CallerMemberName]string propertyName = null)
        {
            // The old value is captured before comparing, so callers get it even when nothing
            // changes and false is returned.
            oldValue = storage;
            comparer ??= EqualityComparer<T>.Default;

            if (comparer.Equals(storage, value))
                return false;

            // Changing fires while storage still holds the old value and Changed after the write,
            // so handlers can see both states.
            NotifyPropertyChanging(propertyName);
            storage = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected bool SetProperty<T>(ref T storage,
                                      T value,
                                      IEqualityComparer<T> comparer = null,
                                      [CallerMemberName]string? propertyName = null)
        {
            return SetProperty(ref storage, value, out _, comparer, propertyName);
        }

        protected virtual bool SetProperty<T>(ref WeakReference<T>? storage,
                                              T? value, out T? oldValue,
                                              IEqualityComparer<T?>? comparer = null,
                                              [CallerMemberName]string? propertyName = null) where T : class
        {
            // Compares against the current target, null when storage is null; a null value stores
            // a null reference rather than a WeakReference to nothing.
            oldValue = storage?.TargetOrDefault();
            comparer ??= EqualityComparer<T?>.Default;

            if (comparer.Equals(oldValue, value))
                return false;

            NotifyPropertyChanging(propertyName);
            storage = value is null ? null : new WeakReference<T>(value);
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected bool SetProperty<T>(ref WeakReference<T>? storage,
                                      T? value,
                                      IEqualityComparer<T>? comparer = null,
                                      [CallerMemberName]string? propertyName = null) where T : class
        {
            return SetProperty(ref storage, value, out _, comparer, propertyName);
        }

        protected void OnPropertyChangedViewModel(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty name, meaning all properties changed, is never ignored and marks the
            // object dirty.
            if (e is not null &&
                !string.IsNullOrEmpty(e.PropertyName) &&
                _isDirtyIgnoredProperties.Contains(e.PropertyName))
                return;

            IsDirty = true;
        }

        private void InitAttributes()
        {
            // Records, per property name seen at a more derived level, whether base levels may
            // still decide it: false ends the search, true lets it continue.
            Dictionary<string, bool> properties = new Dictionary<string, bool>();

            // Walks from the runtime type down to object; DeclaredOnly lists only each level's own
            // properties, so an override is met first at its most derived level.
            for (Type? type = GetType(); type is not null; type = type.BaseType)
            {
                PropertyInfo[] propertyInfos = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

                foreach (PropertyInfo pi in propertyInfos)
                {
                    object[] attributes = pi.GetCustomAttributes(false);
                    string propertyName = pi.Name;

                    // Indexer property?
                    if (pi.GetIndexParameters().Any())
                        propertyName += "[]";

                    // Property with the same name already processed (property is overridden)?
                    if (properties.ContainsKey(propertyName) && !properties[propertyName])
                        continue;

                    // Get IsDirtyIgnoredAttribute of property (attribute on property has precedence over attribute on property base)
                    IEnumerable<IsDirtyIgnoredAttribute> isDirtyIgnoredAttributes = attributes.OfType<IsDirtyIgnoredAttribute>();
                    // SingleOrDefault throws if one property carries more than one
                    // IsDirtyIgnoredAttribute.
                    IsDirtyIgnoredAttribute? isDirtyIgnoredAttribute = isDirtyIgnoredAttributes.SingleOrDefault();

                    if (isDirtyIgnoredAttribute is not null)
                    {
                        // With InheritAttributes set, this level defers to base declarations;
                        // otherwise the name is ignored. Example: an override without the
                        // attribute records false, so a base attribute on it is skipped and its
                        // changes mark dirty.
                        if (isDirtyIgnoredAttribute.InheritAttributes)
                        {
                            properties[propertyName] = true;
                        }
                        else
                        {
                            _isDirtyIgnoredProperties.Add(propertyName);
                        }
                    }
                    else
                    {
                        properties[propertyName] = false;
                    }
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls no-ops; the self-handler is removed only on explicit
            // disposal, not from the finalizer.
            if (!_isDisposing)
            {
                if (disposing)
                {
                    PropertyChanged -= OnPropertyChangedViewModel;
                }

                _isDisposing = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~Bindable()
        {
            Dispose(false);
        }
    }
}
