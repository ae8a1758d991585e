using System;

namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// The fields of a work record (Leistungserfassung) that a notification of a created Vorgang
	/// carries from the record to the windows that show it.
	/// </summary>
	[CLSCompliant(false)]
	public interface ILeaErfassung
	{
		/// <summary>Die ID des Vorgangs.</summary>
		int VorgangId { get; }

		string Adresscode { get; }

		string Auftragscode { get; }

		/// <summary>Der Veranlagungszeitraum.</summary>
		decimal VZR { get; }

		string Status { get; }

		string ArtikelNr { get; }

		DateTime BeginnDatum { get; }

		int Leistungsnummer { get; }

		/// <summary>Die Nummer des Sachbearbeiters.</summary>
		int SbNummer { get; }

		TimeSpan Zeit { get; }

		decimal Aufwand { get; }

		int ForRgFirma { get; }

		int ForRgNummer { get; }

		byte ForRgStatus { get; }

		string Text { get; }

		int KategorieId { get; }

		string Gespraechspartner { get; }

		int TerminId { get; }

		int AufgabeId { get; }

		DateTime EndeDatum { get; }

		decimal Menge { get; }

		decimal SbSatz { get; }

		decimal Gegenstandswert { get; }

		UInt64 Kostenstelle { get; }

		UInt64 Kostentraeger { get; }

		uint Kanzleigruppe { get; }

		decimal Einzelbetrag { get; }

		string Zehntel { get; }
	}
}
