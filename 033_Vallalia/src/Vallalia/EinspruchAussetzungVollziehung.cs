/*
 * Exclusive answer to whether suspension of enforcement is requested in an objection; the values
 * run from 0 to 3 and are not flags.
 */
using System;
using System.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Enum von Aussetzung der Vollziehung
	/// </summary>
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum EinspruchAussetzungVollziehung
	{
		/// <summary>
		/// None (0) means no answer was given, which is distinct from Keine (1), an explicit answer
		/// that no request is made.
		/// </summary>
		[Description("Keine Angabe")]
		None = 0,

		[Description("Kein Antrag auf Aussetzung der Vollziehung")]
		Keine = 1,

		[Description("Antrag auf vollumfängliche Aussetzung der Vollziehung")]
		Vollumfaenglich = 2,

		[Description("Antrag auf teilweise Aussetzung der Vollziehung")]
		Teilweise = 3
	}
}
