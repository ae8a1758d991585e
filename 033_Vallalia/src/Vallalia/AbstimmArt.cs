using System.ComponentModel;

namespace Vallalia {
	/// <summary>Gibt an, wie eine automatische Abstimmung funktioniert.</summary>
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum AbstimmArt {
		/// <summary>Gibt an, dass es eine manuelle Abstimmung ist</summary>
		Manuell = 0,
		/// <summary>Gibt an, dass es sich um eine automatische Abstimmung über den Erfassungsbetrag handelt. (FunktionID = 1)</summary>
		[Description("Autom. Abstimmung über den Erfassungsbetrag")]
		AutoAbstimmungBetrag = 1,
		/// <summary>Gibt an, dass es sich um eine automatische Abstimmung über ein ganzes Konto handelt. (FunktionID = 3)</summary>
		[Description("Autom. Abstimmung über ein ganzes Konto")]
		AutoAbstimmungGanzesKonto = 2,
		/// <summary>Gibt an, dass es sich um eine automatische Abstimmung über die Belegnummer handelt. (FunktionID = 2)</summary>
		[Description("Autom. Abstimmung über die Belegnummer")]
		AutoAbstimmungBeleg = 3,
		/// <summary>Gibt an, dass es sich um eine automatische Abstimmung über die Erfassungstext handelt. (FunktionID = 4)</summary>
		[Description("Autom. Abstimmung über den Erfassungstext")]
		AutoAbstimmungErfText = 4,
	}
}
