/*
 * Supplies the DisplayName or Description attribute text of the property named by a path on a
 * target element's DataContext. ResolveTrueSource walks the path to find the object and property
 * that own the last segment, and Convert reports that property's attribute while ignoring the
 * bound value. When an intermediate value is still null, the converter subscribes to changes of
 * the first path segment on the DataContext and retries then. A DataContextChanged handler
 * rebuilds all of this state. Source and target are held through weak references, so they report
 * null once collected.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace Vallalia.Core.Wpf.Converters {
	internal class PropertyBindingAttributeConverter : IValueConverter {
		private PropertyAttributeMarkupAttributeTypes _attributeType;
		private System.Collections.Generic.IEnumerable<PropertyInfo> _propertyResolution;
		private WeakReference _source;
		private WeakReference _target;
		private WeakReference _subscribedSource;
		private PropertyChangedEventHandler _sourceChangedHandler;
		private PropertyChangingEventHandler _sourceChangingHandler;

		protected virtual object Source {
			get => _source == null ? null : (_source.IsAlive ? _source.Target : null);
			private set => _source = new WeakReference(value);
		}

		/// <summary>
		/// Unlike Source and Target, this auto-property holds the DataContext strongly, and
		/// ResolveTrueSource always starts its walk from it.
		/// </summary>
		protected virtual object DataContext { get; private set; }
		protected FrameworkElement Target {
			get => _target.IsAlive ? _target.Target as FrameworkElement : null;
			private set => _target = new WeakReference(value);
		}

		protected string Path { get; }

		protected PropertyInfo Property { get; private set; }

		public PropertyBindingAttributeConverter(FrameworkElement target, string path, PropertyAttributeMarkupAttributeTypes attributeType) {
			_attributeType = attributeType;
			Target = target;
			Path = path;

			DataContext = Target.DataContext;
			if(Target.DataContext != null) {
				Source = Target.DataContext;

				_propertyResolution = Target.DataContext.GetType().ResolvePathPropertyInfo(path);

				// False means some value along the path was null, so Source and Property were not
				// set by the walk.
				if(!ResolveTrueSource()) {
					Source = Target.DataContext;

					PropertyInfo first = _propertyResolution.FirstOrDefault();
					// Subscribing needs the DataContext's exact runtime type to declare the first
					// segment, so a segment declared on a base type of the DataContext leads to no
					// subscription.
					if(first != null && Source.GetType() == first.DeclaringType && Source is INotifyPropertyChanged) {
						_subscribedSource = new WeakReference(Source);
						if (Source is INotifyPropertyChanging) {
							// Retrying on PropertyChanging as well as PropertyChanged re-walks the
							// path both before and after the first segment changes.
							_sourceChangingHandler = delegate (object s, PropertyChangingEventArgs e) {
								if(e.PropertyName == _propertyResolution.First().Name) {
									ResolveTrueSource();
								}
							};
							((INotifyPropertyChanging)Source).PropertyChanging += _sourceChangingHandler;
						}
						_sourceChangedHandler = delegate (object s, PropertyChangedEventArgs e) {
							if(e.PropertyName == _propertyResolution.First().Name) {
								ResolveTrueSource();
							}
						};
						((INotifyPropertyChanged)Source).PropertyChanged += _sourceChangedHandler;
					}

					// GetProperty takes the whole path string as one name, so this finds a
					// property only when the path is a single name; a dotted path leaves Property
					// null.
					Property = GetPropertyInfoFromTypeAndNullableType(Source, path);
				}
			}

			Target.DataContextChanged += delegate (object s, DependencyPropertyChangedEventArgs e) {
				// A DataContext that becomes null is ignored, keeping the previous Source,
				// Property and subscriptions.
				if(Target?.DataContext == null) return;
				// Handlers on the previous source are removed before new ones are added, so an old
				// DataContext no longer triggers re-resolution.
				if(_subscribedSource?.Target is INotifyPropertyChanged previous && _sourceChangedHandler != null)
					previous.PropertyChanged -= _sourceChangedHandler;
				if(_subscribedSource?.Target is INotifyPropertyChanging previousChanging && _sourceChangingHandler != null)
					previousChanging.PropertyChanging -= _sourceChangingHandler;
				_subscribedSource = null;
				_sourceChangedHandler = null;
				_sourceChangingHandler = null;
				DataContext = Target.DataContext;
				Source = Target.DataContext;

				_propertyResolution = Target.DataContext.GetType().ResolvePathPropertyInfo(path);
				if(!ResolveTrueSource()) {
					PropertyInfo first = _propertyResolution.FirstOrDefault();

					// Unlike the constructor, this path subscribes only to PropertyChanged, not
					// PropertyChanging.
					if(first != null && Source.GetType() == first.DeclaringType && Source is INotifyPropertyChanged source) {
						_sourceChangedHandler = delegate (object __, PropertyChangedEventArgs args) {
							if(args.PropertyName == _propertyResolution.First().Name) {
								ResolveTrueSource();
							}
						};
						_subscribedSource = new WeakReference(source);
						source.PropertyChanged += _sourceChangedHandler;
					}

					Property = GetPropertyInfoFromTypeAndNullableType(Source, path);
				}
			};
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// The result depends only on the Property state computed earlier; value, parameter and
			// culture are unused.
			return GetAttributeValue(Property, _attributeType);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}

		private string GetAttributeValue(PropertyInfo propertyInfo, PropertyAttributeMarkupAttributeTypes attributeType) {
			// No property, or a property with no attributes, gives an empty string. A property
			// with attributes but none of the requested kind gives null.
			if(propertyInfo == null) return string.Empty;
			object[] objs = propertyInfo.GetCustomAttributes(false);
			if(objs.Length == 0) return string.Empty;
			// Any attribute type other than DisplayName falls through to Description.
			if(attributeType == PropertyAttributeMarkupAttributeTypes.DisplayName)
				return objs.OfType<DisplayNameAttribute>().FirstOrDefault()?.DisplayName;
			return objs.OfType<DescriptionAttribute>().FirstOrDefault()?.Description;
		}

		/// <summary>
		/// Walks the resolved path from DataContext, reading every segment except the last. For
		/// "Customer.Address.Street" it reads Customer and then Address, sets Source to the Address
		/// object and Property to Street. If Customer is null it returns false and leaves both
		/// unchanged. An empty resolution keeps Source as the DataContext and sets Property to
		/// null.
		/// </summary>
		protected bool ResolveTrueSource() {
			if(_propertyResolution == null) return false;
			object source = DataContext;
			PropertyInfo validProperty = null;
			foreach(PropertyInfo property in _propertyResolution){
				// The last segment is only recorded, never read, because its attributes are wanted
				// and not its value.
				if(property != _propertyResolution.Last())
					source = property.GetValue(source);

				if(source == null) {
					break;
				}
				else {
					validProperty = property;
				}
			}

			if(source == null) return false;

			Source = source;
			Property = validProperty;

			return true;
		}

		private PropertyInfo GetPropertyInfoFromTypeAndNullableType(object objectToGetAttribute, string propertyPath) {
			PropertyInfo propertyInfo = objectToGetAttribute.GetType().GetProperty(propertyPath);
			return propertyInfo;
		}
	}
}
