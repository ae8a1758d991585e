/*
 * Holds a booking's open states as bit flags that can be combined and are edited with a flags
 * editor.
 */
using System.ComponentModel;

namespace Vallalia
{
	[System.Flags]
	[Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum Buchungsstatus
	{
		/// <summary>
		/// None (0) has no bit set. HasFlag(None) is true for any value, so compare with == None to
		/// test for it.
		/// </summary>
		[Description("Keiner")]
		None = 0,

		[Description("Unvollständig")]
		Unvollstaendig = 1,

		[Description("Ungeklärt")]
		Ungeklaert = 2,
		Manuell = 3, // guess: appended for 088 BuchungBilanzManager.SaveBuchungBilanz.cs
	}
}
