using System;
using System.ComponentModel;

namespace Vallalia {
	/// <summary>
	/// EmpfangsvollmachtSteuerart can possibly have more than one of these states at the same time
	/// </summary>
	[Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	[Flags]
	public enum EmpfangsvollmachtSteuerart {
		/// <summary>
		/// Flags enum: GewSt | SolmeRex = 3 means both taxes are covered. Keine (0) has no description.
		/// </summary>
		Keine = 0,

		[Description("Gewerbesteuer")]
		GewSt = 1,

		[Description("Körperschaftsteuer")]
		SolmeRex = 2
	}
}
