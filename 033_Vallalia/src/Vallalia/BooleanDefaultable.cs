using System.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// replaces the nullable bool for Booleans used in lists/tables
	/// e.g. SideInfoData
	/// </summary>
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum BooleanDefaultable
	{
		/// <summary>
		/// standard behavior
		/// </summary>
		[Description("Standard")]
		Default = 0,

		/// <summary>
		/// true
		/// </summary>
		[Description("Ja")]
		True,

		/// <summary>
		/// false
		/// </summary>
		[Description("Nein")]
		False,
		Equal = 3, // guess: appended for 088 BuchungBilanzManager.SqlGrouping.cs
		Greater = 4, // guess: appended for 088 BuchungBilanzManager.SqlGrouping.cs
		Less = 5, // guess: appended for 088 BuchungBilanzManager.SqlGrouping.cs
		BilRUG, // guess: appended for 025
		IstRUG, // guess: appended for 025
	}
}
