/*
 * Shows one dated assignment in the property grid as the display text of its Eigenschaft. The
 * expandable variant also opens into the Eigenschaft's own properties, each wrapped as a
 * FlattenedPropertyDescriptor, with a validity row in front. Two shared instances, Expandable and
 * Flat, are created on first access under double-checked locking. The public constructor taking a
 * Type always yields an expandable instance. The internal static GetProperties does the flattening
 * and can be called without a converter instance.
 */
using DrariRia;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

namespace Vallalia.ComponentModel {
	/// <summary>
	/// Typkonverter zur Darstellung einer Zuordnung im Eigenschaftenfenster.
	/// </summary>
	public class StichtagZuordnungConverter : TypeConverter {
		// Wird die liste der StichtagsZuordnungCollection Expandiert dargestellt?
		private readonly Boolean isExpandable;

		/// <summary>
		/// Erstellt eine neue Instanz zur verwendung in der
		/// <see cref="TypeDescriptor.AddProvider(TypeDescriptionProvider, Type)"/> Methode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StichtagZuordnungConverter(Type type)
			: this(true) {
		}

		private StichtagZuordnungConverter(Boolean expandable) {
			isExpandable = expandable;
		}

		public static StichtagZuordnungConverter Expandable {
			get {
				// The outer check avoids taking the lock once the instance exists; the inner check
				// stops two threads from each creating one.
				if (expandable == null) {
					lock (syncRoot) {
						if (expandable == null) {
							expandable = new StichtagZuordnungConverter(true);
						}
					}
				}
				return expandable;
			}
		}

		public static StichtagZuordnungConverter Flat {
			get {
				if (flat == null) {
					lock (syncRoot) {
						if (flat == null) {
							flat = new StichtagZuordnungConverter(false);
						}
					}
				}
				return flat;
			}
		}

		public override Boolean CanConvertTo(ITypeDescriptorContext context,	Type destinationType) {
			// Reports string support whenever the grid instance is itself an assignment,
			// regardless of what the base converter supports.
			if (destinationType == typeof(String) && context != null && context.Instance is IStichtagZuordnung) {
				// Verhindert problem beim kopieren in das Zwischenlager
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override Object ConvertTo(ITypeDescriptorContext context,
			CultureInfo culture, Object value, Type destinationType) {
			IStichtagZuordnung zuordnung = value as IStichtagZuordnung;
			// Uses the context's runtime class name to tell whether the call comes from a
			// property-grid row. Only there is an assignment without Eigenschaft shown as a
			// prompt; elsewhere it becomes empty text.
			Boolean s = context != null && String.Equals(context.GetType().Name, "PropertyDescriptorGridEntry");
			if (destinationType == typeof(String) && zuordnung != null) {
				if (zuordnung.Eigenschaft == null) {
					return s ? "<bitte auswählen>" : String.Empty;
				} 
				// Delegates to the Eigenschaft's own converter, so the text matches how that
				// object is shown on its own.
				return TypeDescriptor.GetConverter(zuordnung.Eigenschaft).ConvertToString(context, zuordnung.Eigenschaft);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		///<inherits />
		public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
			if (context == null || context.Instance == null || context.PropertyDescriptor == null)
				return false;

			IStichtagZuordnung zuordung = context.PropertyDescriptor.
				GetValue(context.Instance) as IStichtagZuordnung;
			// Flat instances never expand; expandable ones expand only while the current value has
			// an Eigenschaft.
			return isExpandable && zuordung != null && zuordung.Eigenschaft != null;
		}

		///<inherits />
		public override PropertyDescriptorCollection GetProperties(
			ITypeDescriptorContext context, Object value, Attribute[] attributes) {
			if (isExpandable && context != null && context.PropertyDescriptor != null) {
				IStichtagZuordnung zuordnung = value as IStichtagZuordnung;

				if (zuordnung != null && zuordnung.Eigenschaft != null) {
					return GetProperties(context, context.PropertyDescriptor, zuordnung, attributes);
				}
			}
			// Every other case returns an empty collection, not the base result.
			return PropertyDescriptorCollection.Empty;
		}

		internal static PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, PropertyDescriptor ownerProperty, IStichtagZuordnung zuordnung, Attribute[] attributes) {
			if (ownerProperty == null)
				throw new ArgumentNullException("ownerProperty");
			if (zuordnung == null)
				throw new ArgumentNullException("zuordnung");

			if (zuordnung.Eigenschaft == null)
				return PropertyDescriptorCollection.Empty;

			PropertyDescriptorCollection pdc;
			// Passing true makes the converter lookup ignore any custom type descriptor on the
			// object.
			TypeConverter converter = TypeDescriptor.GetConverter(zuordnung.Eigenschaft, true);
			if (converter.GetPropertiesSupported(context)) {
				pdc = converter.GetProperties(context, zuordnung.Eigenschaft, attributes);
			} else {
				// Falls back to BaseObjectConverter's property list when the object's own
				// converter does not expand.
				pdc = BaseObjectConverter.GetProperties(context, zuordnung.Eigenschaft, attributes);
			}

			// Capacity is one more than the count, to leave room for the validity row.
			var copy = new System.Collections.Generic.List<PropertyDescriptor>(pdc.Count + 1);
			foreach (PropertyDescriptor pd in pdc) {
				copy.Add(new FlattenedPropertyDescriptor(context, pd, zuordnung, ownerProperty));
			}
			// The validity row takes the category of the first flattened property, so it is
			// grouped with them.
			GueltigkeitDescriptor gdsc = new GueltigkeitDescriptor(new Gueltigkeit(zuordnung), ownerProperty, BaseObjectConverter.GetFirstCategory(copy));
			var g = gdsc;
			// Inserting at index 0 puts the validity row first.
			copy.Insert(0, g);
			pdc = new PropertyDescriptorCollection(copy.ToArray());

			return pdc;
		}


		/// <summary>
		/// One lock shared by both lazily created instances.
		/// </summary>
		private static readonly Object syncRoot = new Object();

		/// <summary>
		/// Editort für <see cref="IStichtagZuordnung{BaseObject}"/>.<see cref="IStichtagZuordnung.Eigenschaft"/> Eigenschaften.
		/// </summary>
		private static StichtagZuordnungConverter flat;

		/// <summary>
		/// Editort für <see cref="IStichtagZuordnungCollection{BaseObject}"/>.<see cref="IStichtagZuordnung.Eigenschaft"/> Eigenschaften.
		/// </summary>
		private static StichtagZuordnungConverter expandable;
	}

}
