/*
 * Adjusts the grid properties of a Steuerpflicht. New collection elements get no properties, and
 * Steuerart gets RefreshProperties.All so the grid requeries the list after it changes. Gemeinde
 * and Kassenzeichen are dropped while HasGemeinde is false. Other values keep the base converter's
 * list unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Steuern;

namespace Vallalia.ComponentModel {
	internal class SteuerpflichtConverter : BaseObjectConverter {

		public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
			if (context != null && context.PropertyDescriptor is NewCollectionElementDescriptor)
				return false;
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
			PropertyDescriptorCollection descrs = base.GetProperties(context, value, attributes);
			var st = value as Steuerpflicht;
			if (st != null) {
				bool condition = !st.HasGemeinde;
				var props = new List<PropertyDescriptor>(descrs.Count);
				foreach (PropertyDescriptor descr in descrs) {
					switch (descr.Name) {
						case "Steuerart":
							// The attribute array is copied with one extra slot, so the existing
							// attributes are kept and the refresh attribute is appended last.
							Attribute[] atts = new Attribute[descr.Attributes.Count + 1];
							descr.Attributes.CopyTo(atts, 0);
							atts[atts.Length - 1] = RefreshPropertiesAttribute.All;
							PropertyDescriptor prop = TypeDescriptor.CreateProperty(descr.ComponentType, descr, atts);
							props.Add(prop);
							break;
						case "Gemeinde":
						case "Kassenzeichen":
							if (condition) continue;
							props.Add(descr);
							break;
						default:
							props.Add(descr);
							break;
					}
				}
				descrs = new PropertyDescriptorCollection(props.ToArray());
			}
			return descrs;
		}
	}
}
