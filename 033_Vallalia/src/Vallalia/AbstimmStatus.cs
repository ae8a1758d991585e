using System.ComponentModel;

namespace Vallalia {
	/// <summary>Abstimmstatus einer einzelnen Buchung.</summary>
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum AbstimmStatus {
		/// <summary>Nicht abgestimmt.</summary>
		[Description("Nicht abgestimmt")]
		NichtAbgestimmt = 0,
		/// <summary>Abgestimmt.</summary>
		Abgestimmt = 1,
		/// <summary>Saldo in Ordnung abgestimmt.</summary>
		[Description("Saldo in Ordnung abgestimmt")]
		SaldoInOrdnung = 2,
		/// <summary>Zeitraumübergreifend abgestimmt.</summary>
		[Description("Zeitraumübergreifend abgestimmt")]
		ZeitraumUebergreifend = 3,
		// Named by the account sheet (074); the numbers are guesses.
		[Description("Keine Abstimmung")]
		KeineAbstimmung = 4,
		[Description("Abweichend")]
		Abweichend = 5,
		[Description("Unvollständig")]
		Unvollstaendig = 6,
	}
}
