/*
 * Shows a dated-assignment collection in the property grid as a count summary and expands it into
 * one row per non-deleted assignment, followed by an add row. ConvertTo builds its text from
 * NonDeletedCount. GetProperties makes a StichtagZuordnungDescriptor for each remaining entry and
 * gathers the stored objects of entries with a positive Id. When the context offers a
 * DataLayerService, it asks that service to load their browsable properties in one call before the
 * rows are returned.
 */
using Vallalia;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System;
using System.Linq;
using System.ComponentModel.Design;

namespace Vallalia.ComponentModel {
	internal class StichtagZuordnungCollectionConverter : TypeConverter {
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			if (destinationType == typeof(String)) {
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType) {
			if (destinationType == typeof(String) && value != null) {
				IStichtagZuordnungCollection collection = value as IStichtagZuordnungCollection;
				if (collection != null) {
					String propertyName;
					if (context != null && context.PropertyDescriptor != null) {
						propertyName = context.PropertyDescriptor.DisplayName;
						if (String.IsNullOrEmpty(propertyName)) {
							propertyName = context.PropertyDescriptor.Name;
						}
					} else {
						// Fallback label used when no property descriptor is available.
						propertyName = " Elemente";
					}
					Int32 cnt = collection.NonDeletedCount;
					if (cnt == 0) {
						return "keine " + propertyName;
					} else if (cnt == 1) {
						// For a single entry the label becomes the element type's name: its
						// DisplayNameAttribute if exactly one is found, otherwise the type name.
						// This requires the collection's type to be generic.
						Type rType = value.GetType().GetGenericArguments()[0];

						var attributes = rType.GetCustomAttributes(typeof(DisplayNameAttribute), true);
						if (attributes.Length == 1) {
							propertyName = ((DisplayNameAttribute)attributes[0]).DisplayName;
						} else {
							propertyName = rType.Name;
						}

						return "Ein(e) " + propertyName;
					} else {
						// For example, 3 non-deleted entries under display name X give "3 X".
						return cnt + " " + propertyName;
					}
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}


		public override bool GetPropertiesSupported(
			ITypeDescriptorContext context) {
			// Expandable only while the property's current value on the instance is a collection;
			// the value is read again on every call.
			return context != null && context.PropertyDescriptor != null &&
				context.Instance != null && context.PropertyDescriptor.
				GetValue(context.Instance) is IStichtagZuordnungCollection;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
			Object value, Attribute[] attributes) {

			IStichtagZuordnungCollection collection = value as IStichtagZuordnungCollection;
			if (collection != null && context != null && context.PropertyDescriptor != null &&
				context.Instance != null) {
				BaseObject owner = context.Instance as BaseObject;
				Int32 col = 0;
				List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>(collection.Count);
				DataLayerService dataLayerService = context.GetService(typeof(DataLayerService)) as DataLayerService;

				List<BaseObject> objects = null;
				if (dataLayerService != null) {
					objects = new List<BaseObject>(collection.Count);
				}
				foreach (IStichtagZuordnung zuordnung in collection) {
					if (zuordnung.Geloescht)
						continue;

					// col is incremented only after the deleted check, so the entries that remain
					// are numbered 0, 1, 2 with no gaps.
					StichtagZuordnungDescriptor descriptor = new StichtagZuordnungDescriptor(owner,
						context.PropertyDescriptor, collection, zuordnung, col++);
					// Only entries with a positive Id are added to the batch load.
					if (dataLayerService != null && zuordnung.Id > 0) {
						objects.Add(zuordnung.Eigenschaft);
					}
					descriptors.Add(descriptor);
				}

				if (dataLayerService != null) {
					dataLayerService.LoadListBrowsableProperties(objects);
				}

				// The add row always comes last.
				descriptors.Add(new NewCollectionElementDescriptor(context.PropertyDescriptor, owner));
				return new PropertyDescriptorCollection(descriptors.ToArray());
			}

			return base.GetProperties(context, value, attributes);
		}
	}
}
