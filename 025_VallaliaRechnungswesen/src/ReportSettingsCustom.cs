using System;
using System.ComponentModel;


namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Benutzerdefinierte Einstellungen
	/// </summary>
	[Serializable]
	public class ReportSettingsCustom : ReportSettingsBase
	{
		/// <summary>
		/// Initialisiert die Einstellungen.
		/// </summary>
		public ReportSettingsCustom()
		{
		}


		/// <summary>
		/// Diese Angabe gilt immer für diesen Type.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override Vallalia.DokumentHerkunft AuswertungHerkunft => DokumentHerkunft.BenutzerdefiniertundExtern;


		/// <summary>
		/// Legt fest, welche Auswertungstyp der Auswertung im VALLALIA-Mandanten zugewiesen wird, wenn die Auswertungseinrichtung von VALLALIA-Mandanten aus aufgerufen wird und die Auswertung vorhandenen Auswertungen im VALLALIA-Mandanten zugewiesen werden soll.
		/// Einzige Ausnahme: Statusbericht kann nicht mit VALLALIA-Mandanten verknüpft werden.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override Vallalia.Kanzlei.ProzAuswertungstyp VallaliaMandantAuswertungstyp => Vallalia.Kanzlei.ProzAuswertungstyp.None;


		/// <summary>
		/// Gibt an, ob Konto aus Verdichtungskonto oder echtem Konto verwendet wird.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool UseVerdichtungskonto
		{
			// Always false for custom settings, whatever is assigned.
			get
			{
				return false;
			}

			// Assignments are discarded, so a set value is never read back.
			set
			{
				// nicht verwendet
			}
		}


		/// <summary>
		/// Gibt zurück ob es möglich ist einen Titel und Kopfzeile und/oder Fußzeile zu hinterlegen.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override bool CanSetHeaderFooter => this.CanSetHeaderFooterEx;


		/// <summary>
		/// Gibt zurück ob es möglich ist einen Titel und Kopfzeile und/oder Fußzeile zu hinterlegen.
		/// </summary>
		public virtual bool CanSetHeaderFooterEx { get; set; } = false;


		/// <summary>
		/// Legt den Reporttype fest.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override ReportTypes Type => ReportTypes.None;


		/// <summary>
		/// Legt eine Wertherkunft auf die Buchungen fest.<br/>
		/// Wenn "nicht verwendet" werden berufsbezogene Werte für die Auswertung verwendet.<br/>
		/// Wenn eine andere Wertherkunft (Buchhaltungstype) gesetzt wird, werden diese verwendet.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override BuchungBilanzTypen WertHerkunft { get; set; } = BuchungBilanzTypen.Undefiniert;


		/// <summary>
		/// Erstellt einen String mit geerbten Einstellungen.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override string CreateInheritedSettings()
		{
			// Custom settings keep no inherited part, so the stored text is always empty and
			// ParseInheritedSettings has nothing to read.
			return string.Empty;
		}


		/// <summary>
		/// Teilt den angegebenen String in geerbte Einstellungen auf.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void ParseInheritedSettings(string inhString)
		{
			
		}

	}
}
