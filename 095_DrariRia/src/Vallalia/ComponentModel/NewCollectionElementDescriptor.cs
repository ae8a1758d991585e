/*
 * Describes the extra "add" row shown below the entries of a dated-assignment collection in the
 * property grid. The row always shows a fixed prompt, its type is the first generic argument of
 * the collection type, and its editor is a NewCollectionElementEditor bound to the owner. If the
 * element type's converter accepts strings, a value of that type set on the row is added to the
 * owner through StichtagZuordnungEditor.AddValue. Otherwise the value is kept only if it already
 * is an IStichtagZuordnung. Callers read the result from CreatedValue.
 */
using Vallalia;
using Vallalia.ComponentModel.Design;
using System;
using System.ComponentModel;

namespace Vallalia.ComponentModel {
	internal class NewCollectionElementDescriptor : PropertyDescriptor {
		internal NewCollectionElementDescriptor(PropertyDescriptor collectionDescriptor, BaseObject owner)
			: base(collectionDescriptor.Name,
			new Attribute[] { BrowsableAttribute.Yes, RefreshPropertiesAttribute.All, NotifyParentPropertyAttribute.Yes }) {
			if (owner == null)
				throw new ArgumentNullException("owner");
			if (collectionDescriptor == null)
				throw new ArgumentNullException("collectionDescriptor");

			this.collectionDescriptor = collectionDescriptor;
			this.owner = owner;
			this.componentType = owner.GetType();
			// The collection property type must be generic; its first type argument becomes this
			// row's PropertyType and the source of its converter.
			this.elementType = collectionDescriptor.PropertyType.GetGenericArguments()[0];
			this.converter = TypeDescriptor.GetConverter(this.elementType);
			this.canConvertFromString = converter.CanConvertFrom(typeof(String));
			String elementName = BaseObjectConverter.GetDisplayName(this.elementType);
			// The prompt and help text depend on whether the user can type search text into the
			// row or must open the editor by clicking.
			if (canConvertFromString) {
				this.standardValue = "<bitte eingeben>";
				this.description = "Geben Sie hier ein Suchtext ein, um nach " + elementName + " zu suchen und der Auflistung hinzuzufügen.";
			} else {
				this.standardValue = "bitte klicken --->";
				this.description = "Fügen Sie ein neues Element der Auflistung hinzu.";
			}

			this.displayName = elementName + " hinzufügen";
		}

		public override PropertyDescriptorCollection GetChildProperties(
			Object instance, Attribute[] filter) {
			return PropertyDescriptorCollection.Empty;
		}


		public override Boolean CanResetValue(Object component) {
			return false;
		}

		public override Type ComponentType {
			get {
				return componentType;
			}
		}

		private readonly BaseObject owner;
		private readonly Type componentType;
		private readonly Type elementType;
		private readonly Boolean canConvertFromString;
		private readonly String standardValue;
		private readonly TypeConverter converter;
		private readonly String displayName;
		private readonly String description;
		private readonly PropertyDescriptor collectionDescriptor;

		public override string DisplayName {
			get {
				return displayName;
			}
		}

		public override String Description {
			get {
				return description;
			}
		}

		public override Object GetValue(Object component) {
			// The row always shows its prompt, never a stored value.
			return standardValue;
		}

		public override Boolean IsReadOnly {
			get {
				return false;
			}
		}

		public override Type PropertyType {
			get {
				return this.elementType;
			}
		}

		public override void ResetValue(Object component) {
		}

		private NewCollectionElementEditor editor;
		private IStichtagZuordnung createdValue;

		public override void SetValue(Object component, Object value) {
			// A value of the element type, such as one converted from typed search text, is passed
			// as BaseObject. It is added to the owner's collection named by this.Name, with a new
			// ZeitraumAngabe as its period.
			if (canConvertFromString && value != null && elementType.IsAssignableFrom(value.GetType())) {
				this.createdValue = StichtagZuordnungEditor.AddValue(owner, this.Name, value as BaseObject, new ZeitraumAngabe());
			} else {
				// Any other value, including null, is kept only if it is an IStichtagZuordnung,
				// and otherwise clears CreatedValue.
				this.createdValue = value as IStichtagZuordnung;
			}
		}

		public override Boolean ShouldSerializeValue(Object component) {
			return false;
		}

		public override TypeConverter Converter {
			get {
				return this.converter;
			}
		}

		public override Object GetEditor(Type editorBaseType) {
			// The editor is created on the first request and returned for every editor base type
			// after that.
			if (editor == null) {
				editor = new NewCollectionElementEditor(this.owner);
			}
			return editor;
		}

		public IStichtagZuordnung CreatedValue {
			get {
				return this.createdValue;
			}
		}

		#region Equality and hash code
		public override Int32 GetHashCode() {
			// Combines the base hash with owner and collection descriptor, the same fields that
			// Equals compares, so equal descriptors hash alike.
			return base.GetHashCode()
				^ owner.GetHashCode()
				^ collectionDescriptor.GetHashCode();
		}

		public override Boolean Equals(Object obj) {
			if (this == obj) {
				return true;
			}
			NewCollectionElementDescriptor other = obj as NewCollectionElementDescriptor;
			if (other == null) {
				return false;
			}
			// The owner is compared by reference; the collection descriptor is compared through
			// its own Equals.
			return base.Equals(obj)
				&& this.owner == other.owner
				&& this.collectionDescriptor.Equals(other.collectionDescriptor);
		}
		#endregion
	}
}
