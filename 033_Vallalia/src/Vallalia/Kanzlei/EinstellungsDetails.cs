using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei
{
	/// <inheritdoc />
	[Serializable]
	[TypeConverter(typeof(PropertySorterTypeConverter))]
	public class EinstellungsDetails : DmEinstellungsDetails
	{
		/// <inheritdoc />
		public EinstellungsDetails()
		{
		}

		/// <summary>
		/// Konstruktor für Default-Werte beim erstellen aus Klasse DatabaseDefaultValues[] heraus.
		/// </summary>
		/// <param name="vorlageId">Die VorlageID.</param>
		/// <param name="gruppenId">Die ID der EinstellungsGruppe.</param>
		/// <param name="konsolidiert">Grundeinstellung: Bei 'True' wird der DruckZeitraum typisch Konsolidiert geschaltet.</param>
		/// <param name="handelsbilanz">Grundeinstellung: Bei 'True' wird der DruckZeitraum typisch Handelsbilanz geschaltet.</param>
		/// <param name="steuerbilanz">Grundeinstellung: Bei 'True' wird der DruckZeitraum typisch Steuerbilanz geschaltet.</param>
		/// <param name="gwgVerd">Grundeinstellung: Bei 'True' wird der DruckZeitraum typisch GwgVerdichtung geschaltet.</param>
		/// <param name="gwgPoolVerd">Grundeinstellung: Bei 'True' wird der DruckZeitraum typisch GwgPoolVerdichtung geschaltet.</param>
		public EinstellungsDetails(
			long vorlageId,
			long gruppenId,
			bool konsolidiert,
			bool handelsbilanz,
			bool steuerbilanz,
			int druckansicht,
			bool hilfslinien,
			int zusatztext,
			int wgVon,
			int wgBis,
			string kontoVon,
			string kontoBis,
			int buchungen,
			string printerName,
			int copies,
			int duplex,
			bool landscape,
			int paperSource,
			int paperSize,
			bool gwgVerd,
			bool gwgPoolVerd,
			int seitenzahl,
			int seitenzahlAnsicht
		)
		{
			// The values are assigned in the order of the parameters. Several parameters are named
			// differently from their properties, for example gwgVerd goes to GwgVerdichtung and
			// buchungen to Buchungen.
			VorlageId = vorlageId;
			GruppeId = gruppenId;
			Konsolidiert = konsolidiert;
			Handelsbilanz = handelsbilanz;
			Steuerbilanz = steuerbilanz;
			Druckansicht = druckansicht;
			Hilfslinien = hilfslinien;
			Zusatztext = zusatztext;
			WgVon = wgVon;
			WgBis = wgBis;
			KontoVon = kontoVon;
			KontoBis = kontoBis;
			Buchungen = buchungen;
			PrinterName = printerName;
			Copies = copies;
			Duplex = duplex;
			Landscape = landscape;
			PaperSource = paperSource;
			PaperSize = paperSize;
			GwgVerdichtung = gwgVerd;
			GwgPoolVerdichtung = gwgPoolVerd;
			Seitenzahl = seitenzahl;
			SeitenzahlAnsicht = seitenzahlAnsicht;
		}

		#region Properties

		/// <summary>
		/// Set by EinstellungsDetailsCollection when the item is inserted. It stays null for
		/// details that are not in a collection.
		/// </summary>
		[Browsable(false)]
		public EinstellungsDetailsCollection Collection { get; internal set; }

		#endregion

		#region PropertyGrid Overrides

		/// <inheritdoc />
		[Browsable(false)]
		public override DmEinstellungsGruppe Gruppe
		{
			// Inside a collection, the group always comes from the collection that owns this
			// entry.
			get => Collection != null ? Collection.Gruppe : base.Gruppe;
			set => base.Gruppe = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		[ReadOnly(true)]
		public new long GruppeId
		{
			get => Collection != null
				? Collection.Gruppe.Id
				: base.GruppeId; // Ansonsten geht GruppeId bei Hinzufügen auf 0, obwohl Gruppe != null
			set => base.GruppeId = value;
		}

		#endregion
	}
}
