using System.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// DISCLAIMER: An dieser Stelle wird die originale ELSTER-Tabelle ignoriert.
	/// Diese ist ohnehin nur für eine Übergangsphase gedacht.
	/// Ab dem 01.01.2027 bilden Quartale und Voranmeldungszeiträume der Umsatzsteuer semantisch gesehen eine einheitliche Auswahl.
	/// </summary>
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum EinspruchZeitraum
	{
		/// <summary>
		/// Quarters use 41 to 44 so they never collide with the months 1 to 12, which keeps both in
		/// one list.
		/// </summary>
		[Description("Kein Zeitraum")]
		None = 0,

		/// <summary>
		/// Q1 to Q4 are listed before the months, so display order differs from numeric order.
		/// </summary>
		[Description("1. Quartal")]
		Q1 = 41,

		[Description("2. Quartal")]
		Q2 = 42,

		[Description("3. Quartal")]
		Q3 = 43,

		[Description("4. Quartal")]
		Q4 = 44,

		/// <summary>
		/// Months keep their calendar number, so (int)Maerz == 3.
		/// </summary>
		[Description("Januar")]
		Januar = 1,

		[Description("Februar")]
		Februar = 2,

		[Description("März")]
		Maerz = 3,

		[Description("April")]
		April = 4,

		[Description("Mai")]
		Mai = 5,

		[Description("Juni")]
		Juni = 6,

		[Description("Juli")]
		Juli = 7,

		[Description("August")]
		August = 8,

		[Description("September")]
		September = 9,

		[Description("Oktober")]
		Oktober = 10,

		[Description("November")]
		November = 11,

		[Description("Dezember")]
		Dezember = 12
	}
}
