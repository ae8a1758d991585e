/*
 * Builds the hint text for an enum-valued property as a table listing each member's integer value
 * and converter text.
 */
using System;
using Vallalia.ComponentModel;

namespace Vallalia.Import.Csv
{
	/// <summary>
	/// Represents a enum property type
	/// </summary>
	public class PropertyTypeEnum : PropertyType
	{
		public PropertyTypeEnum(Type enumType, string enumBezeichnung)
			: base(enumType, string.Empty)
		{
			String infoText = "Eigenschaft erwartet " + enumBezeichnung + ":" + Environment.NewLine + Environment.NewLine
				+ "Wert\tBedeutung" + Environment.NewLine
				+ "-----\t--------" + Environment.NewLine;
			DescriptiveEnumConverter conv = new DescriptiveEnumConverter(enumType);
			foreach (object enumValue in Enum.GetValues(enumType))
			{
				// Convert.ToInt32 throws OverflowException for a member whose value lies outside
				// the Int32 range.
				infoText += Convert.ToInt32(enumValue) + "\t" + conv.ConvertToString(enumValue) + Environment.NewLine;
			}
			base.InfoText = infoText;
		}
	}
}
