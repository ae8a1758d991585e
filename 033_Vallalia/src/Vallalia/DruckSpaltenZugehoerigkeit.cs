/*
 * Flags enum marking which print groups a print column belongs to; each value is a single bit, so
 * a column can belong to several groups at once.
 */
using System;
using System.ComponentModel;

namespace Vallalia {
	/// <summary>
	/// The Editor attribute names its UITypeEditor by an assembly-qualified string, so the editor
	/// type is looked up by that name at design time. For example, anlag | umb is 1 + 4 = 5.
	/// </summary>
	[Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	[Description("Zuordnung einer DruckSpalte")]
	[Flags]
	public enum DruckSpaltenZugehoerigkeit {
		/// <summary>
		/// None (0) is the empty combination; HasFlag(None) is true for every value, so test for
		/// None with equality instead.
		/// </summary>
		[Description("keine")]
		None = 0,

		[Description("anlag")]
		anlag = 1,

		[Description("HÜ")]
		hue = 2,

		[Description("Umbuchung")]
		umb = 4,

		[Description("anlag ST-Anlage")]
		anlagSTAnlage = 8

	}
}
