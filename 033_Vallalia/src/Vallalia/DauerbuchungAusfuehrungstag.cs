using System.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Intervallende is 0, so an unset execution day falls on the interval end.
	/// </summary>
	[Description("Ausführungstag der Dauerbuchung")]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum DauerbuchungAusfuehrungstag
	{
		Intervallende = 0,
		Intervallbeginn = 1,
		Manuell = 2,
		Monatsmitte = 3 // guess: appended for 090 RechnungsabgrenzungDetailControl (quarterly accruals are executed mid-month)
	}
}
