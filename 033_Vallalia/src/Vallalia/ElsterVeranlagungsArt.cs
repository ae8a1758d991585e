using System.ComponentModel;
namespace Vallalia
{
	/// <summary>
	/// Beschreibt die Veranlagungsart bei Persönlichen Steuern 
	/// (Einkommensteuer, Körperschaftsteuer)
	/// </summary>
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum ElsterVeranlagungsArt
	{
		/// <summary>
		/// getrennt = 3 is its own value, not einzel | zusammen; this enum is not a flags set.
		/// </summary>
		[Description("unbekannt")]
		unbekannt = 0,
		[Description("Einzel-VA")]
		einzel = 0x1,
		[Description("Zusammen-VA")]
		zusammen = 0x2,
		[Description("getrennte VA")]
		getrennt = 0x3
	}

}
