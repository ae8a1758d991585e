/*
 * Converts BaseObject references for editing in a property grid. Typed search text is looked up
 * through the data layer and becomes a picked or newly created object, and null references show a
 * placeholder text. The class also builds the filtered, ordered property lists the grid and list
 * views show. The static constructor registers converters, an editor and search-text descriptions
 * for several DrariRia types with TypeDescriptor before the class is first used. The property
 * lists are filtered by descriptor type, related values are loaded through a DataLayerService from
 * the context, and sorting follows a PropertyDisplayOrderAttribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms.Design;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Enthält Methoden, die für den Editor verwendet werden.
	/// </summary>
	public class BaseObjectConverter : TypeConverter
	{
		/// <summary>
		/// Per-type table of property name orders, created lazily under syncRoot by
		/// GetPropertyOrder.
		/// </summary>
		private static Hashtable propertyOrders;

		// Ich nutze hier absichtlich ein Object für die Synchronisierung, damit nicht die selben Locks benutzt wird, die ansonsten für die DALC verwendet werden
		private static readonly object syncRoot = new object();

		/// <summary>
		/// Names of every public instance property of BaseObject, used by name to keep base-class
		/// members out of the lists built here.
		/// </summary>
		private static readonly List<string> baseObjectPropNames;

		/// <summary>
		/// Runs once before the first use of this class, so these runtime registrations only take
		/// effect after the class has been touched. TypeDescriptor.AddAttributes adds the
		/// attributes without changing the types' declarations.
		/// </summary>
		static BaseObjectConverter()
		{
			baseObjectPropNames = typeof(BaseObject).GetProperties(BindingFlags.Instance | BindingFlags.Public)
				.Select(x => x.Name).ToList();

			// Kontakt gets the plain UITypeEditor, whose default edit style opens no drop-down or
			// dialog. RefreshProperties.All makes the grid re-read all properties after a change,
			// and KontaktConverter handles conversion.
			TypeDescriptor.AddAttributes(
				typeof(DrariRia.Kontakt),
				new EditorAttribute(typeof(System.Drawing.Design.UITypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
				new RefreshPropertiesAttribute(RefreshProperties.All),
				new TypeConverterAttribute(typeof(KontaktConverter)));

			TypeDescriptor.AddAttributes(typeof(DrariRia.Beziehungsart),
				new TypeConverterAttribute(typeof(BeziehungsartConverter)));

			TypeDescriptor.AddAttributes(typeof(DrariRia.Land),
				new TypeConverterAttribute(typeof(LandConverter)));

			TypeDescriptor.AddAttributes(typeof(Vallalia.Steuern.Steuerpflicht),
				new TypeConverterAttribute(typeof(SteuerpflichtConverter)));

			// ConvertTo reads a SearchTextDescriptionAttribute from the property descriptor and
			// shows its text as the placeholder for an empty searchable reference.
			TypeDescriptor.AddAttributes(typeof(DrariRia.Bank),
				new SearchTextDescriptionAttribute("<Suchen nach Bankleitzahl oder Bankname>"));

			TypeDescriptor.AddAttributes(typeof(DrariRia.Gemeinde),
				new SearchTextDescriptionAttribute("<Suchen nach amtliche Nummer oder Gemeindename>"));

			TypeDescriptor.AddAttributes(typeof(DrariRia.Finanzamt),
				new SearchTextDescriptionAttribute("<Suchen nach Finanzamtsnummer oder Finanzamtsname>"));

			TypeDescriptor.AddAttributes(typeof(DrariRia.Bundesland),
				new SearchTextDescriptionAttribute("<Suchen nach Bundesland-Nummer, Kürzel oder Name>"));
		}

		/// <summary>
		/// Gibt an, ob das Konvertieren vom angegebenen Typ in den Typ dieses
		/// <see cref="System.ComponentModel.TypeConverter"/> unterstützt wird.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// String input is accepted only when the context supplies both instance and property
			// and its DataLayerService reports the property as searchable. Otherwise the base
			// TypeConverter decides.
			if (sourceType == typeof(string) && context != null && context.Instance != null && context.PropertyDescriptor != null)
			{
				DataLayerService srv = context.GetService(typeof(DataLayerService)) as DataLayerService;
				if (srv != null && srv.SupportsSearch(context.Instance as BaseObject, context.PropertyDescriptor))
					return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Konvertiert den angegebenen Wert in den Typ dieses
		/// Konverters.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// A true result from CanConvertFrom for strings implies a non-null context, so
			// GetService can be called here. Without a BaseObjectDesignerHost the typed string is
			// returned unchanged instead of an object.
			if (value is string && this.CanConvertFrom(context, typeof(string)))
			{
				BaseObjectDesignerHost host = context.GetService(typeof(BaseObjectDesignerHost)) as BaseObjectDesignerHost;
				if (host == null)
					return value;

				return this.FindOrCreate(host, context, value as string);
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Gibt an, ob das Konvertieren vom Typ dieses <see cref="System.ComponentModel.TypeConverter"/>
		/// in den angegebenen Typ unterstützt wird.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Any value converts to string when the context supplies an instance and a property,
			// which lets ConvertTo produce placeholder text for null values.
			if (context != null && context.PropertyDescriptor != null && context.Instance != null && destinationType == typeof(string))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Konvertiert den angegebenen Wert in den angegebenen Typ.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A null reference shows the property's search hint if the property is searchable, and
			// the fixed prompt "<bitte auswählen>" otherwise. Non-null values go to the base
			// converter.
			if (value == null && destinationType == typeof(string)
				&& context != null && context.Instance != null && context.PropertyDescriptor != null)
			{
				if (CanConvertFrom(context, typeof(string)))
				{
					SearchTextDescriptionAttribute attrib = (SearchTextDescriptionAttribute)context.PropertyDescriptor.Attributes[typeof(SearchTextDescriptionAttribute)];
					return attrib.Description;
				}
				else
					return "<bitte auswählen>";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Searches ids matching the text and loads those objects. With no match it opens the
		/// editor to create a new object of the property type; with matches it opens a selection
		/// dialog over them. The created or chosen object is the converted value, and null is
		/// returned if the property is not searchable.
		/// </summary>
		private BaseObject FindOrCreate(BaseObjectDesignerHost host, ITypeDescriptorContext context, string searchText)
		{
			BaseObject instance = context.Instance as BaseObject;
			Type type = context.PropertyDescriptor.PropertyType;

			if (!host.DataService.SupportsSearch(instance, context.PropertyDescriptor))
				return null;

			IList list;
			// The worker status is held only while searching and loading, so it ends before any
			// dialog opens.
			using (host.GetWorkerStatus())
			{
				// Find results are copied into a list so their count can be checked. With no ids,
				// GetList is skipped and list stays null.
				List<long> ids = new List<long>(host.DataService.Find(instance, context.PropertyDescriptor, searchText));
				list = ids.Count > 0 ? host.DataService.GetList(type, ids) : null;
			}

			// The non-public SetCommitError(short) of the grid's editor service is looked up by
			// reflection. If found, it is set to 2 before the dialogs and back to 1 in the finally
			// block, so the reset also happens when a dialog throws.
			IWindowsFormsEditorService srv = context.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			MethodInfo mi = null;
			if (srv != null)
				mi = srv.GetType().GetMethod("SetCommitError", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(short) }, null);

			if (mi != null)
			{
				mi.Invoke(srv, new object[]
				{
							(short)2 // Cancel is the only valid value 
				});
			}

			try
			{
				if (list == null || list.Count == 0)
				{
					return DrariRia.Editor.Create(type, host, true);
				}
				else
				{
					// The title is the property's display name followed by " auswählen". The
					// result stays null unless the dialog assigns it through the ref parameter.
					string title = context.PropertyDescriptor.DisplayName + " auswählen";
					BaseObject result = null;
					DrariRia.Selector.ShowDialog(type, list, title, null, ref result, host);
					return result;
				}
			}
			finally
			{
				if (mi != null)
				{
					mi.Invoke(srv, new object[]
					{
								(short)1 // OK is the only valid value
					});
				}
			}
		}

		/// <summary>
		/// Gibt an, ob Eigenschaften für eine Reihe von Werten unterstützt werden.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// True whenever the context's instance is a BaseObject, whatever the type of the value
			// being expanded.
			if (context != null && context.Instance is BaseObject)
				return true;

			return base.GetPropertiesSupported(context);
		}

		/// <summary>
		/// Gibt eine Auflistung der Eigenschaften für ein bestimmtes Wertobjekt unter Verwendung
		/// angegebener Attribute durch die Verwendung dieses Typkonverters zurück.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// BaseObject values go to the static overload that filters and sorts; other values get
			// the base implementation's result.
			BaseObject baseObject = value as BaseObject;
			if (baseObject != null)
				return GetProperties(context, baseObject, attributes);

			return base.GetProperties(context, value, attributes);
		}

		public static PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, BaseObject baseObject, Attribute[] attributes)
		{
			// Passing true ignores any ICustomTypeDescriptor the object implements, so the
			// reflected properties are what gets filtered.
			PropertyDescriptorCollection allProperties = TypeDescriptor.GetProperties(baseObject, attributes, true);
			if (baseObject == null)
			{
				return allProperties;
			}

			List<PropertyDescriptor> filtered = new List<PropertyDescriptor>(allProperties.Count);

			Type objectType = baseObject.GetType();

			// Detected by type name: inside DataLayerService's nested SaveContext, required
			// Stichtag properties are kept as one descriptor instead of being flattened.
			bool caller = context != null && string.Equals(context.GetType().FullName, "Vallalia.ComponentModel.DataLayerService+SaveContext");

			DataLayerService loader = null;
			if (context != null)
				loader = (DataLayerService)context.GetService(typeof(DataLayerService));

			// Without a DataLayerService in the context, no values are loaded and descriptors are
			// only filtered.
			bool canLoadPropertyValue = loader != null;

			foreach (PropertyDescriptor descriptor in allProperties)
			{
				// Properties whose ParentPropertyAttribute differs from its default value are
				// hidden.
				if (!((ParentPropertyAttribute)descriptor.Attributes[typeof(ParentPropertyAttribute)]).IsDefaultAttribute())
					continue;

				if (typeof(IStichtagZuordnung).IsAssignableFrom(descriptor.PropertyType))
				{
					// Only optional assignments of stored objects (Id not 0) are loaded here;
					// required ones are read directly with GetValue below.
					bool required = IsRequiredProperty(descriptor);
					// Wert nachladen
					if (canLoadPropertyValue && !required && baseObject.Id != 0)
						loader.LoadPropertyValue(baseObject, descriptor, skipIfChached: false);

					// A required assignment outside the save context is replaced by its inner
					// descriptors from StichtagZuordnungConverter, minus GueltigkeitDescriptor
					// entries. For example, three inner descriptors, one of them a
					// GueltigkeitDescriptor, add two entries.
					if (required && !caller)
					{
						IStichtagZuordnung zuordnung = (IStichtagZuordnung)descriptor.GetValue(baseObject);
						PropertyDescriptorCollection typeDescriptors = StichtagZuordnungConverter.GetProperties(context, descriptor, zuordnung, attributes);

						foreach (PropertyDescriptor propertyDescriptor in typeDescriptors)
						{
							if (propertyDescriptor is GueltigkeitDescriptor)
								continue;

							filtered.Add(propertyDescriptor);
						}
						continue;
					}

					filtered.Add(descriptor);
				}
				else if (typeof(IStichtagZuordnungCollection).IsAssignableFrom(descriptor.PropertyType))
				{
					// Auflistung nachladen
					if (canLoadPropertyValue && baseObject.Id != 0)
						loader.LoadPropertyValue(baseObject, descriptor, skipIfChached: false);

					filtered.Add(descriptor);
				}
				else if (typeof(BaseObject).IsAssignableFrom(descriptor.PropertyType))
				{
					// Objekt nachladen
					if (canLoadPropertyValue && baseObject.Id != 0)
						loader.LoadPropertyValue(baseObject, descriptor, skipIfChached: false);

					filtered.Add(descriptor);
				}
				else
				{
					// Remaining properties are listed only if writable and not named like a
					// BaseObject member. A read-only property, or one sharing a BaseObject
					// member's name, is hidden.
					if (!descriptor.IsReadOnly && !baseObjectPropNames.Contains(descriptor.Name))
						filtered.Add(descriptor);
				}
			}

			SortPropertyList(objectType, filtered);

			return new PropertyDescriptorCollection(filtered.ToArray(), readOnly: true);
		}

		/// <summary>
		/// Ermittelt die mit <see cref="System.ComponentModel.BindableAttribute.No"/> versehenen Eigenschaften einer Klasse.
		/// </summary>
		/// <param name="objectType">Vom <see cref="Vallalia.BaseObject"/> abgeleiteter Typ, dessen Eigenschaft ermittelt werden sollen.</param>
		public static PropertyDescriptorCollection GetListProperties(Type objectType)
		{
			// Only browsable, list-browsable properties are considered. For BaseObject types these
			// are further limited to those marked Bindable.No that are not BaseObject members,
			// then sorted. Other types get the browsable set unsorted.
			if (objectType == null)
				throw new ArgumentNullException("objectType");

			PropertyDescriptorCollection allProperties = TypeDescriptor.GetProperties(
				objectType,
				new Attribute[] { BrowsableAttribute.Yes, ListBrowsableAttribute.Yes });

			if (!typeof(BaseObject).IsAssignableFrom(objectType))
				return allProperties;

			List<PropertyDescriptor> filtered = new List<PropertyDescriptor>(allProperties.Count);

			foreach (PropertyDescriptor descriptor in allProperties)
			{
				if (
					descriptor.Attributes.Contains(System.ComponentModel.BindableAttribute.No) &&
					!baseObjectPropNames.Contains(descriptor.Name)
					)
				{
					filtered.Add(descriptor);
				}
			}

			SortPropertyList(objectType, filtered);

			return new PropertyDescriptorCollection(filtered.ToArray(), readOnly: true);
		}

		/// <summary>
		/// Looks the name up in the instance's full descriptor set and throws
		/// MissingMemberException instead of returning null.
		/// </summary>
		internal static PropertyDescriptor GetProperty(BaseObject instance, string propertyName)
		{
			if (instance == null)
				throw new ArgumentNullException("instance");
			if (string.IsNullOrEmpty(propertyName))
				throw new ArgumentException("Kein Eigenschaftenname angegeben.", "propertyName");

			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(instance)[propertyName];
			if (descriptor == null)
				throw new MissingMemberException(instance.GetType().Name, propertyName);

			return descriptor;
		}

		public static bool IsRequiredProperty(PropertyDescriptor property)
		{
			if (property == null)
				throw new ArgumentNullException("property");

			return property.Attributes.Contains(RequiredAttribute.Yes);
		}

		public static bool IsFlattenedProperty(PropertyDescriptor property)
		{
			return property is FlattenedPropertyDescriptor;
		}

		public static bool UseCategories(Type objectType)
		{
			if (objectType == null)
				throw new ArgumentNullException("objectType");

			// Only attributes declared on the type itself count. None or more than one gives
			// false; exactly one gives true only if it equals UseCategoriesAttribute.Yes.
			object[] attributes = objectType.GetCustomAttributes(typeof(UseCategoriesAttribute), inherit: false);
			if (attributes == null || attributes.Length != 1)
				return false; // Default

			return UseCategoriesAttribute.Yes.Equals(attributes[0]);
		}

		public static bool UseCategories(BaseObject instance)
		{
			if (instance == null)
				throw new ArgumentNullException("instance");

			return UseCategories(instance.GetType());
		}

		public static string GetDisplayName(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			// Uses an inherited DisplayNameAttribute with non-empty text, otherwise the plain type
			// Name.
			DisplayNameAttribute displayNameAttrib = GetCustomAttribute<DisplayNameAttribute>(type);
			if (displayNameAttrib != null && !string.IsNullOrEmpty(displayNameAttrib.DisplayName))
			{
				return displayNameAttrib.DisplayName;
			}
			return type.Name;
		}

		public static T GetCustomAttribute<T>(Type type) where T : Attribute
		{
			if (type == null)
				throw new ArgumentNullException("type");

			object[] attributes = type.GetCustomAttributes(typeof(T), inherit: true);
			// Returns the first matching attribute, including inherited ones, or null when there
			// is none.
			return attributes.Length == 0 ? default(T) : (attributes[0] as T);
		}

		private static void SortPropertyList(Type objectType, List<PropertyDescriptor> properties)
		{
			List<string> order = GetPropertyOrder(objectType);
			// The sort key is the position in the type's order list, and ties are broken by Name
			// with culture-sensitive String.Compare. Example: for order {B, A}, properties A, C, B
			// sort as B (0), A (1), C (Int32.MaxValue).
			properties.Sort(
					delegate (PropertyDescriptor x, PropertyDescriptor y)
					{
						int result = GetOrdinal(x, order).CompareTo(GetOrdinal(y, order));
						if (result != 0)
							return result;

						return String.Compare(x.Name, y.Name);
					});
		}

		private static int GetOrdinal(PropertyDescriptor descriptor, List<string> order)
		{
			// GueltigkeitDescriptor entries get -1, so they sort before every listed property.
			if (descriptor is GueltigkeitDescriptor)
				return -1;

			int index;
			// Flattened descriptors are matched by FullName, so an order list can name an inner
			// property by its combined name.
			FlattenedPropertyDescriptor flatProp = descriptor as FlattenedPropertyDescriptor;
			if (flatProp != null)
			{
				// Versuche den verbundenen Namen zu finden
				index = order.IndexOf(flatProp.FullName);
			}
			else
			{
				index = order.IndexOf(descriptor.Name);
			}

			if (index != -1)
				return index;
			// Unlisted properties get Int32.MaxValue, placing them after all listed ones and
			// sorting them by name among themselves.
			return Int32.MaxValue;
		}

		private static List<string> GetPropertyOrder(Type type)
		{
			// Double-checked creation, so concurrent first calls share one table.
			if (propertyOrders == null)
			{
				lock (syncRoot)
				{
					if (propertyOrders == null)
						propertyOrders = new Hashtable();
				}
			}

			// When the table has no entry, a new list is built from the
			// PropertyDisplayOrderAttribute declared directly on the type. With none, or more than
			// one, the list stays empty and properties sort by name only.
			List<string> order = (List<string>)propertyOrders[type];
			if (order == null)
			{
				order = new List<string>();

				object[] attribs = type.GetCustomAttributes(typeof(PropertyDisplayOrderAttribute), false);
				if (attribs.Length == 1)
				{
					PropertyDisplayOrderAttribute orderAttrib = (PropertyDisplayOrderAttribute)attribs[0];
					order.AddRange(orderAttrib.PropertyNames);
				}
			}

			return order;
		}

		internal static string GetFirstCategory(IEnumerable<PropertyDescriptor> descriptors)
		{
			// Returns the first non-empty category in enumeration order, or null for an empty
			// sequence or when no descriptor has a category.
			foreach (PropertyDescriptor descriptor in descriptors)
			{
				if (!string.IsNullOrEmpty(descriptor.Category))
					return descriptor.Category;
			}

			return null;
		}
	}
}
