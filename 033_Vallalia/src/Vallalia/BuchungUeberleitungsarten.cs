using System.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Values are explicit; WertanUmgl stands for both an adjustment and a regrouping, as one
	/// value, not a flag combination.
	/// </summary>
	[Description("Überleitungsarten")]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

	public enum BuchungUeberleitungsarten
	{
		Undefiniert = 0,
		Umbuchung = 1,
		Wertanpassung = 2,
		Umgliederung = 3,
		[Description("Wertanpassung u. Umgliederung")]
		WertanUmgl = 4,
        // Names of other versions of this enum that callers use (appended by the merge; see README).
        AnfangsbilanzEroeffungsbilanz = 5
    }
}
