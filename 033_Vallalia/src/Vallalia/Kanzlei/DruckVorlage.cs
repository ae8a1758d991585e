/*
 * Models a print template with its columns, layout flags, filter ranges and printer settings, plus
 * display texts derived from them. The template creates and owns its column collection and passes
 * itself to it, so columns can resolve their template. Nummernschluessel combines the archive,
 * area and id, and for loaded Mandant templates also the client number, into one numeric key.
 */
using System;
using System.Drawing.Printing;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei
{
	/// <inheritdoc />
	[Serializable]
	public class DruckVorlage : DmDruckVorlage
	{
		#region declarations for private fields

		private readonly DruckSpalteCollection spalten;
		private Sachbearbeiter erstelltVonSB;
		private Sachbearbeiter geaendertVonSB;
		private bool konsolidiert;
		private bool blockansicht;
		private bool handelsrecht;
		private bool steuerrecht;
		private bool rasterlinien;
		private bool sachbearbeiter;
		private bool uhrzeit;
		private int anzahlKopien;
		private int buchungsart;
		private int wgVon;
		private int wgBis;
		private int kontoVon;
		private int kontoBis;
		private bool gwgVerd;
		private bool gwgPoolVerd;
		private int seitenzahl;
		private int seitenzahlAnsicht;
		private Wirtschaftsjahr aktuellesWJ;
		private DateTime aktuellerStichtag;
		private PrinterSettings printerSetting;

		#endregion

		/// <inheritdoc />
		public DruckVorlage()
		{
			// The collection is created first and tied to this instance; Changed is cleared last
			// so the initial assignments leave the new template unflagged.
			spalten = new DruckSpalteCollection(this);
			VorlageGuid = Guid.NewGuid();
			AnzahlKopien = 0;
			Changed = false;
		}

		/// <inheritdoc />
		public override string ToString()
		{
			string s = string.Empty;
			// Example: Bezeichnung "Anlagen" in the Kanzlei archive, with no Drucktitel and no
			// category, gives "Anlagen [Archiv: Kanzlei]"; the optional parts are appended only
			// when present.
			s += Bezeichnung + " [Archiv: " + ArchivKennzeichen + "]";

			if (!string.IsNullOrEmpty(Drucktitel))
				s += " [Drucktitel: " + Drucktitel + "]";

			if (VorlagenKategorie != null)
				s += " [Kategorie: " + VorlagenKategorie.Bezeichnung + "]";

			return s;
		}

		#region Custom Properties

		public string BilanzTyp => Handelsbilanz ? "Handels-/Steuerbilanz" : "Steuerbilanz";

		public string Ausrichtung => Querformat ? "Querformat" : "Hochformat";

		public DruckSpalteCollection Spalten => spalten;

		/// <summary>
		/// Built by joining digits: archive digit (VALLALIA 1, Kanzlei 2, Mandant 3), Bereich as
		/// three digits, Id as at least four digits, and the client number as eight digits for
		/// Mandant when loaded. Example: Kanzlei, Bereich 5, Id 42 gives 20050042. Mandant with
		/// client number 123 gives 3005004200000123.
		/// </summary>
		public long Nummernschluessel
		{
			get
			{
				string archivZiffer = "";
				string bereichZiffern = "000";
				string mandantZiffern = "";


				// An archive value outside the three cases leaves the leading digit empty, so the
				// key then starts with the area digits.
				switch (ArchivKennzeichen)
				{
					case DmArchivKennzeichen.VALLALIA:
						archivZiffer = "1";
						break;
					case DmArchivKennzeichen.Kanzlei:
						archivZiffer = "2";
						break;
					case DmArchivKennzeichen.Mandant:
						archivZiffer = "3";
						break;
				}

				var bereich = Convert.ToInt32(Bereich);
				bereichZiffern = bereich.ToString("000");
				// The Id is padded to at least four digits but can be longer (e.g. Id 12345 adds
				// five); if the joined string exceeds the range of long, Convert.ToInt64 throws
				// OverflowException.
				var idZiffern = Id.ToString("0000");
				// The client digits are added only once the client is loaded, so the same Mandant
				// template yields a shorter key before loading.
				if (ArchivKennzeichen == DmArchivKennzeichen.Mandant && MandantLoaded)
					mandantZiffern = Mandant.Nummer.ToString("00000000");
				return Convert.ToInt64(archivZiffer + bereichZiffern + idZiffern + mandantZiffern);
			}
		}

		public Sachbearbeiter ErstelltVonSB
		{
			get => erstelltVonSB;
			protected internal set => erstelltVonSB = value;
		}

		public Sachbearbeiter GeaendertVonSB
		{
			get => geaendertVonSB;
			protected internal set => geaendertVonSB = value;
		}

		public bool Konsolidiert
		{
			get => konsolidiert;
			set => konsolidiert = value;
		}

		public bool Blockansicht
		{
			get => blockansicht;
			set => blockansicht = value;
		}

		public bool Handelsrecht
		{
			get => handelsrecht;
			set => handelsrecht = value;
		}

		public bool Steuerrecht
		{
			get => steuerrecht;
			set => steuerrecht = value;
		}

		public bool Rasterlinien
		{
			get => rasterlinien;
			set => rasterlinien = value;
		}

		public bool Sachbearbeiter
		{
			get => sachbearbeiter;
			set => sachbearbeiter = value;
		}

		public bool Uhrzeit
		{
			get => uhrzeit;
			set => uhrzeit = value;
		}

		public int AnzahlKopien
		{
			get => anzahlKopien;
			set => anzahlKopien = value;
		}

		public int Buchungsart
		{
			get => buchungsart;
			set => buchungsart = value;
		}

		public int WgVon
		{
			get => wgVon;
			set => wgVon = value;
		}

		public int WgBis
		{
			get => wgBis;
			set => wgBis = value;
		}

		public int KontoVon
		{
			get => kontoVon;
			set => kontoVon = value;
		}

		public int KontoBis
		{
			get => kontoBis;
			set => kontoBis = value;
		}

		public bool GwgVerd
		{
			get => gwgVerd;
			set => gwgVerd = value;
		}

		public bool GwgPoolVerd
		{
			get => gwgPoolVerd;
			set => gwgPoolVerd = value;
		}

		public int Seitenzahl
		{
			get => seitenzahl;
			set => seitenzahl = value;
		}

		public int SeitenzahlAnsicht
		{
			get => seitenzahlAnsicht;
			set => seitenzahlAnsicht = value;
		}

		public Wirtschaftsjahr AktuellesWJ
		{
			get => aktuellesWJ;
			set => aktuellesWJ = value;
		}

		public DateTime AktuellerStichtag
		{
			get => aktuellerStichtag;
			set => aktuellerStichtag = value;
		}


		public PrinterSettings PrinterSetting
		{
			get => printerSetting;
			set => printerSetting = value;
		}

		/// <summary>
		/// Shows the clerk as number and initials joined by " - ", or "-" when no clerk is set.
		/// </summary>
		public string ErstelltVonSBText => erstelltVonSB != null
			? erstelltVonSB.SBNummer + " - " + erstelltVonSB.Initialen
			: "-";

		public string GeaendertVonSBText => geaendertVonSB != null
			? geaendertVonSB.SBNummer + " - " + geaendertVonSB.Initialen
			: "-";

		/// <summary>
		/// DateTime.MinValue marks an unset date and is shown as "-"; other dates use the current
		/// culture's default format.
		/// </summary>
		public string GeaendertAmText => GeaendertAm != DateTime.MinValue ? GeaendertAm.ToString() : "-";

		public string ErstelltAmText => ErstelltAm != DateTime.MinValue ? ErstelltAm.ToString() : "-";


		/// <inheritdoc />
		[DisplayFormat("0.")]
		public new PaperKind PapierFormat
		{
			// The base stores the paper kind as a short, and the enum value is converted in both
			// directions; e.g. PaperKind.A4 is stored as 9.
			get => (PaperKind)base.PapierFormat;
			set => base.PapierFormat = Convert.ToInt16(value);
		}

		#endregion
	}
}
