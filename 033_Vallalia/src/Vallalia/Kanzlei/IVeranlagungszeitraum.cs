using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Zeitraum der Veranlagung (Jahr, Quartal, Monat oder Tag), wie ihn
	/// <see cref="Veranlagungszeitraum"/> und <see cref="Vallalia.Stamm.Kanzlei.MonatJahr"/> darstellen.
	/// </summary>
	public interface IVeranlagungszeitraum
	{
		int Jahr { get; }
		int Monat { get; }
		bool IsEmpty { get; }
		DateTime FirstDay { get; }
		DateTime LastDay { get; }
	}
}
