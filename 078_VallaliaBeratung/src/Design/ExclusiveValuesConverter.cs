using System.ComponentModel;

namespace Vallalia.Beratung.Design
{
	/// <summary>
	/// Base Klasse fuer TypeConverter mit exklusiven Werten
	/// </summary>
    class ExclusiveValuesConverter : TypeConverter 
    {
		/// <summary>
		/// Gibt an, ob die Standardwerte exklusiv sind
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// True limits the grid to the standard values, so free text cannot be typed in.
			return true;
		}
    }
}
