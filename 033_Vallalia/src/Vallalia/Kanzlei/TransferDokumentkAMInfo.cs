using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Enthaelt die Informationen und den Inhalt der KAM-Buchung, ueber die ein Transferdokument erzeugt wurde.
	/// </summary>
	[Serializable]
	public sealed class TransferDokumentKAMInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TransferDokumentKAMInfo"/> class.
		/// </summary>
		public TransferDokumentKAMInfo()
		{
			// empty ctor for db handling
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TransferDokumentKAMInfo"/> class.
		/// </summary>
		/// <param name="erstelltAm">Erstellungsdatum der Quelle.</param>
		/// <param name="erstelltVonPlaintext">Der Name des Erstellers der Quelle.</param>
		/// <param name="kamBuchungId">Die Primärschlüssel-Eigenschaft des KAM-Quelldatensatzes.</param>
		/// <param name="geloescht">Markiert, ob der Datensatz geloescht wurde.</param>
		/// <param name="datum">Datum der Buchung.</param>
		/// <param name="betrag">Buchungsbetrag.</param>
		/// <param name="sollHaben">Sollhaben-Kennzeichen der Bank.</param>
		/// <param name="verwendungszweck">Verwendungszweck.</param>
		/// <param name="kontoBezeichnung">Buchungskonto.</param>
		public TransferDokumentKAMInfo(DateTime erstelltAm, string erstelltVonPlaintext, long kamBuchungId, bool geloescht,
			DateTime datum, decimal betrag, SollHabenKennzeichen sollHaben, string verwendungszweck, string kontoBezeichnung)
		{
			// Every property is get-only, so an instance cannot change after it is built;
			// CreateFrom is the only way to derive a variant.
			ErstelltAm = erstelltAm;
			ErstelltVonPlaintext = erstelltVonPlaintext;
			// KamBuchungId can be 0 when no source record is linked, so callers must not treat 0
			// as a valid key.
			KamBuchungId = kamBuchungId;
			Geloescht = geloescht;

			Datum = datum;
			Betrag = betrag;
			SollHaben = sollHaben;
			Verwendungszweck = verwendungszweck;
			KontoBezeichnung = kontoBezeichnung;
		}

		/// <summary>
		/// Gibt das Erstellungsdatum der Quelle zurück.
		/// </summary>
		public DateTime ErstelltAm { get; }

		/// <summary>
		/// Gibt den Namen des Erstellers der Quelle als Zeichenfolge zurück.
		/// </summary>
		public string ErstelltVonPlaintext { get; }

		/// <summary>
		/// Gibt den Wert des zugehörigen KAM-Datensatzes zurück (evtl. 0).
		/// </summary>
		public long KamBuchungId { get; }

		/// <summary>
		/// Liefert, ob der KAM-Datensatz geloescht wurde.
		/// </summary>
		public bool Geloescht { get; }


		/// <summary>Gibt das Buchungsdatum zurück.</summary>
		public DateTime Datum { get; }

		/// <summary>Gibt den Buchungsbetrag zurück.</summary>
		public decimal Betrag { get; }

		/// <summary>Gibt das Soll-Haben-Kennzeichen zurück.</summary>
		public SollHabenKennzeichen SollHaben { get; }


		/// <summary>Gibt den Verwendungszweck zurück.</summary>
		public string Verwendungszweck { get; }


		/// <summary>
		/// Gibt den Wert des Buchungskontos als Zeichenfolge zurück.
		/// </summary>
		public string KontoBezeichnung { get; }
		
		/// <summary>
		/// Create a new <see cref="TransferDokumentKAMInfo"/> instance by replacing <see cref="ErstelltVonPlaintext"/>
		/// with the parameter <paramref name="erstelltVonPlaintext"/>.
		/// </summary>
		/// <param name="kamInfo">The <see cref="TransferDokumentKAMInfo"/> info to clone and replace the value of <see cref="ErstelltVonPlaintext"/>.</param>
		/// <param name="erstelltVonPlaintext">The new value for <see cref="ErstelltVonPlaintext"/>.</param>
		/// <returns>A new <see cref="TransferDokumentKAMInfo"/> instance.</returns>
		internal static TransferDokumentKAMInfo CreateFrom(TransferDokumentKAMInfo kamInfo, string erstelltVonPlaintext)
		{
			// Only the creator name is replaced; every other value, including Geloescht and the
			// amount, is copied from kamInfo unchanged.
			if (kamInfo == null)
				throw new ArgumentNullException("kamInfo");

			return new TransferDokumentKAMInfo(kamInfo.ErstelltAm, erstelltVonPlaintext, kamInfo.KamBuchungId, kamInfo.Geloescht,
				kamInfo.Datum, kamInfo.Betrag, kamInfo.SollHaben, kamInfo.Verwendungszweck, kamInfo.KontoBezeichnung);
		}
	}
}
