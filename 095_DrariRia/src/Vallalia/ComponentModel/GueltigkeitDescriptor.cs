/*
 * Describes a grid row that shows one Gueltigkeit object next to the property it restricts. The
 * row is read-only as text and is changed only through the GueltigkeitEditor. Its value is always
 * the Gueltigkeit given at construction, whatever component the grid passes. Reset and
 * serialization both follow that object's Restricted state.
 */
using System;
using System.ComponentModel;

namespace Vallalia.ComponentModel {
	/// <summary>
	/// Kapselt das Anzeigen einer Property mit <see cref="NotifyParentPropertyAttribute">NotifyParentAttributes</see>.
	/// Der Wert im PropertyGrid ist wie ein Tooltip textuell angezeigt, der ReadOnly-Flag ist stets true,
	/// bearbeitet wird über den Editor.
	/// </summary>
	internal class GueltigkeitDescriptor : PropertyDescriptor {
		private readonly Gueltigkeit instance;
		private readonly PropertyDescriptor ownerProperty;
		/// <summary>
		/// The internal name is the owner's name plus "Gueltigkeit", so "Adresse" becomes
		/// "AdresseGueltigkeit", while the displayed name is always "Gültigkeit".
		/// </summary>
		internal GueltigkeitDescriptor(Gueltigkeit instance, PropertyDescriptor ownerProperty, string category) : 
			base(ownerProperty.Name +"Gueltigkeit", new Attribute[] {new CategoryAttribute(category), new ParenthesizePropertyNameAttribute(true), NotifyParentPropertyAttribute.Yes}) {
			this.instance = instance;
			this.ownerProperty = ownerProperty;
		}

		public override object GetEditor(Type editorBaseType) {
			return new Vallalia.ComponentModel.Design.GueltigkeitEditor();
		}

		public override string Description {
			get { return Vallalia.Properties.Resources.GueltigkeitDescription; }
		}

		public override string DisplayName {
			get { return "Gültigkeit"; }
		}

		public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter) {
			return PropertyDescriptorCollection.Empty;
		}

		public override object GetValue(object component) {
			return this.instance;
		}

		public override void SetValue(object component, object value) {
			//use a UITypeEditor
		}

		public override bool SupportsChangeEvents {
			get { return false; }
		}

		public override bool IsReadOnly {
			get { return true; }
		}

		protected override object GetInvocationTarget(Type type, object instance) {
			return base.GetInvocationTarget(type, instance);
		}

		public override Type PropertyType {
			get { return typeof(Gueltigkeit); }
		}

		public override bool CanResetValue(object component) {
			return true;
		}

		public override Type ComponentType {
			get { return this.ownerProperty.PropertyType; }
		}

		/// <summary>
		/// Clears both dates on the Gueltigkeit's working copy. The original range changes only
		/// once EndEdit runs.
		/// </summary>
		public override void ResetValue(object component) {
			this.instance.Unrestricted = true;
		}

		/// <summary>
		/// A restricted range counts as changed, so the grid shows it in bold.
		/// </summary>
		public override bool ShouldSerializeValue(object component) {
			return this.instance.Restricted;
		}

		#region Eqatability

		public override int GetHashCode() {
			return base.GetHashCode() ^ this.ownerProperty.GetHashCode();
		}

		/// <summary>
		/// The Gueltigkeit instance is not compared; base equality plus the owner property decide.
		/// </summary>
		public override bool Equals(object obj) {
			if (object.ReferenceEquals(this, obj)) return true;
			GueltigkeitDescriptor that = obj as GueltigkeitDescriptor;
			if (that == null) return false;
			return base.Equals(obj) && this.ownerProperty.Equals(that.ownerProperty);
		}

		#endregion
	}
}
