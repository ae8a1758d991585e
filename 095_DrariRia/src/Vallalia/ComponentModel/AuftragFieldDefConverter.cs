/*
 * Hides editor properties that do not apply to an amount field. For field type Betrag, the
 * Required and AllowedValues entries are removed from the base converter's list and a new
 * read-only collection is returned. All other cases return the base list unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Kanzlei;

namespace Vallalia.ComponentModel
{
	public class AuftragFieldDefConverter : BaseObjectConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);
			// Values that are not an AuftragFieldDef, and field types missing from the switch,
			// fall through to the unchanged base list.
			if (value is AuftragFieldDef fieldDef)
			{
				switch (fieldDef.FieldType)
				{
					case AuftragFieldType.Text:
					case AuftragFieldType.Ganzzahl:
					case AuftragFieldType.Datum:
					case AuftragFieldType.MonatJahr:
					case AuftragFieldType.Jahr:
					case AuftragFieldType.CheckBox:
						break;
					case AuftragFieldType.Betrag:
						List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>(properties.Cast<PropertyDescriptor>());
						descriptors.Remove(properties["Required"]);
						descriptors.Remove(properties["AllowedValues"]);
						return new PropertyDescriptorCollection(descriptors.ToArray(), readOnly: true);
				}
			}
			return properties;
		}
	}
}
