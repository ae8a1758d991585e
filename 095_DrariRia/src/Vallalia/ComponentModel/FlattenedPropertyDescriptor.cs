/*
 * Lets a property grid show and edit a property of the object assigned to an IStichtagZuordnung as
 * if it belonged to the owning property. It also turns Gemeinde keys into a Bundesland assignment.
 * FlattenedPropertyDescriptor reads and writes values on the zuordnung's Eigenschaft captured at
 * construction and ignores the component the grid passes. When that Eigenschaft already has an Id,
 * a write first asks the UI service whether to change it in place or create a new copy.
 * GemeindeNummerAnschriftConverter parses the key through its base converter and, as a side
 * effect, sets the Gemeinde's Bundesland from the key's Bundesland part.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Vallalia;
using Vallalia.ComponentModel.Design;

namespace Vallalia.ComponentModel {
	/// <summary>
	/// Beschreibt eine Eigenschaft min einem SammlungsElement-Descriptor als Elternelement. Der Wert
	/// der Eigenschaft stammt jedoch von einem anderen Objekt, nämlich der Eigenschaft des zugeordneten Elements.
	/// So haben die als Eigenschaften definierten Objekte für das Grid nicht den Namen der Eigenschaft selbst, sondern den
	/// der übergeordneten Eigenschaften. Da die Eigenschaften der IStichtagZuordnungA innerhalb des Grids nicht zeilenweise anzeigbar sein könnten,
	/// muss es mehrere IStichtagZuordnungA oder mehrere Eigenschaften geben. Das BaseObjectConverter könnte zwar
	/// die Kette verfolgen, so daß eine BaseObject mit IStichtagZuordnungA im Grid angeordnet nur einfache Werte zeigt
	/// je nach Stichtag, <see cref="FlattenedPropertyDescriptor">vgl.</see>.
	/// 
	/// </summary>
	[DebuggerDisplay("{Name} ReadOnly: {IsReadOnly}, Type: {PropertyType}")]
	internal class FlattenedPropertyDescriptor : PropertyDescriptor {
		
		#region Ctor
		
		/// <summary>
		/// The base call copies the name and attributes from property and adds NotifyParentProperty
		/// and RefreshProperties.All, so the grid updates the parent row and requeries all
		/// properties after a change. An owner that is a StichtagZuordnungDescriptor marks this
		/// descriptor as a collection entry; for any other owner, the required flag is taken from
		/// the owner property. FullName joins both names: owner A and property B give "A.B".
		/// </summary>
		internal FlattenedPropertyDescriptor(ITypeDescriptorContext context, PropertyDescriptor property, IStichtagZuordnung zuordnung, PropertyDescriptor ownerProperty) : base(property, new Attribute[] {NotifyParentPropertyAttribute.Yes, RefreshPropertiesAttribute.All}) {
			if (zuordnung == null) throw new ArgumentNullException("zuordnung");
			if (ownerProperty == null) throw new ArgumentNullException("ownerProperty");
			this.baseDescriptor = property;
			this.context = context;
			this.zuordnung = zuordnung;
			this.ownerProperty = ownerProperty;
			this.propertyOwner = zuordnung.Eigenschaft;
			if (ownerProperty is StichtagZuordnungDescriptor) this.inCollection = true;
			else this.parentRequired = BaseObjectConverter.IsRequiredProperty(ownerProperty);
			this.fullName = ownerProperty.Name +"."+ property.Name;
			if (context != null)
				this.uiService = (BaseObjectUIService)context.GetService(typeof(BaseObjectUIService));
		}
		#endregion

		#region Overrides
		public override object GetValue(object component) {
			return this.baseDescriptor.GetValue(propertyOwner);
		}

		public override void SetValue(object component, object value) {
			// The dialog is shown only when a UI service was found and the Eigenschaft is already
			// stored (Id not 0). New objects are written directly at the end.
			if (this.uiService != null && this.Zuordnung.Eigenschaft.Id != 0) {
				ZeitraumAngabe zeitraum;
				if (this.inCollection) zeitraum = new ZeitraumAngabe();
				else zeitraum = (ZeitraumAngabe)this.zuordnung;
				// Ignore and No break out to the in-place write at the end, and Yes writes to a
				// copy instead. Any other answer leaves the value unchanged.
				switch (this.uiService.AskChangeOrNew(zuordnung, zeitraum)) {
					case DialogResult.Ignore:
					case DialogResult.No:
					break;
				case DialogResult.Yes:
					// The copy gets Id 0, so it counts as a new object. In a collection it is
					// added as a further entry with the zeitraum passed to the dialog. Otherwise
					// it replaces the Eigenschaft, and the zuordnung itself is also reset to Id 0.
					BaseObject clone = this.zuordnung.Eigenschaft.Clone(false);
					clone.Id = 0;
					this.baseDescriptor.SetValue(clone, value);
					if (this.inCollection) {
						StichtagZuordnungDescriptor descriptor = (StichtagZuordnungDescriptor)this.ownerProperty;
						StichtagZuordnungEditor.AddValue(descriptor.CollectionOwner, descriptor.ParentProperty.Name, clone, zeitraum);
					} else {
						this.zuordnung.Eigenschaft = clone;
						((BaseObject)this.zuordnung).Id = 0;
					}
					return;
				default:
					return;
				}
			}
			this.baseDescriptor.SetValue(this.propertyOwner, value);
		}

		/// <summary>
		/// Only BaseObject values expand into child properties. Anything else, including null,
		/// yields an empty collection.
		/// </summary>
		public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter) {
			BaseObject bo = instance as BaseObject;
			return (bo == null) ? PropertyDescriptorCollection.Empty : BaseObjectConverter.GetProperties(this.context, bo, filter);
		}

		public override bool CanResetValue(object component) {
			return this.baseDescriptor.Attributes[typeof(DefaultValueAttribute)] != null;
		}

		/// <summary>
		/// The reset goes through SetValue, so resetting a stored Eigenschaft asks the same
		/// change-or-new question.
		/// </summary>
		public override void ResetValue(object component) {
			DefaultValueAttribute defattr = (DefaultValueAttribute)this.baseDescriptor.Attributes[typeof(DefaultValueAttribute)];
			if (defattr != null)
				this.SetValue(component, defattr.Value);
		}

		public override Type ComponentType {
			get { return this.baseDescriptor.ComponentType; }
		}

		public override bool IsReadOnly {
			get { return this.baseDescriptor.IsReadOnly; }
		}

		public override Type PropertyType {
			get { return this.baseDescriptor.PropertyType; }
		}

		public override bool ShouldSerializeValue(object component) {
			DefaultValueAttribute defattr = (DefaultValueAttribute)this.baseDescriptor.Attributes[typeof(DefaultValueAttribute)];
			return (defattr == null) || !object.Equals(defattr.Value, this.GetValue(component)); // kein Default gesetzt oder unterschiedlich
		}

		public string FullName {
			get { return fullName; }
		}

		public bool ParentRequired {
			get { return this.parentRequired; }
		}

		public PropertyDescriptor ParentProperty {
			get { return this.ownerProperty; }
		}

		public IStichtagZuordnung Zuordnung {
			get { return this.zuordnung; }
		}


		#region Equalability

		/// <summary>
		/// The zuordnung is compared by reference. Two descriptors for the same property on
		/// different zuordnungen are therefore unequal, even when their values match.
		/// </summary>
		public override bool Equals(object obj) {
			if (object.ReferenceEquals(this, obj)) return true;
			FlattenedPropertyDescriptor that = obj as FlattenedPropertyDescriptor;
			if (that == null) return false;
			return
				base.Equals(that)
				&& this.baseDescriptor.Equals(that.baseDescriptor)
				&& this.ownerProperty.Equals(that.ownerProperty)
				&& object.ReferenceEquals(this.zuordnung, that.zuordnung);
		}

		public override int GetHashCode() {
			return base.GetHashCode() ^ this.zuordnung.GetHashCode() ^ this.ownerProperty.GetHashCode();
		}
		#endregion
		#endregion

		#region Private fields
		private readonly ITypeDescriptorContext context;
		private readonly PropertyDescriptor baseDescriptor;
		private readonly IStichtagZuordnung zuordnung;
		private readonly PropertyDescriptor ownerProperty;
		private readonly BaseObject propertyOwner;
		private readonly bool parentRequired;
		private readonly string fullName;
		private readonly BaseObjectUIService uiService;
		private readonly bool inCollection;
		
		#endregion
	}

	#region Gemeindeschlüssel-Zerlegung

	internal class GemeindeNummerAnschriftConverter : GemeindeNummerConverter {
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			int schluessel = (int)base.ConvertFrom(context, culture, value);
			// The lookup runs only for a positive key with a known property descriptor. The key
			// itself is returned unchanged in every case.
			if (schluessel > 0 && context != null && context.PropertyDescriptor != null) { // Sonderlocke
				var gemeinde = context.Instance as Stammdaten.Gemeinde;
				var service = context.GetService(typeof(DataLayerService)) as DataLayerService;
				if (gemeinde != null && service != null) {
					int bundesland, postleitzahl, gemeindekennziffer;
					GemeindeNummerConverter.SplitSchluessel(schluessel, out bundesland, out postleitzahl, out gemeindekennziffer, false);
					// If the Bundesland part is 0 or no Bundesland matches, the Gemeinde keeps its
					// current Bundesland.
					if (bundesland > 0) {
						Stammdaten.Bundesland bl = ((SearchProviders.BundeslandSearchProvider)service.GetSearchProvider(typeof(SearchProviders.BundeslandSearchProvider))).FindBundesland(bundesland);
						if (bl != null)
							((Stammdaten.OeffEinrichtung)gemeinde).Bundesland = bl;
					}
				}
			}
			return schluessel;
		}
	}

	#endregion
}
