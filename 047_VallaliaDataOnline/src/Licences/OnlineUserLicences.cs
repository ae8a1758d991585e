/*
 * Carries one yes/no flag per licensed program feature; all flags start false, so a new instance
 * grants nothing, and only code in this assembly can set them.
 */
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Data.Online.Licences
{
	/// <summary>Gets the license status of the program features based on the licence data from the online system.</summary>
	public sealed class OnlineUserLicences
	{
		public bool Faktura { get; internal set; }
		public bool Search { get; internal set; }
        public bool Fibu { get; internal set; }
        public bool Auswertung { get; internal set; }
        public bool Kontoblatt { get; internal set; }
        public bool Zahlungsverkehr { get; internal set; }
        public bool Opos { get; internal set; }
        public bool Kasse { get; internal set; }
        public bool Workflow { get; internal set; }

        /// <summary>
        /// ToString joins one ja/nein segment per feature with " | ", so with only Faktura set the
        /// text starts "vallalia.faktura = ja | vallalia.fibu = nein | ...".
        /// </summary>
        [SuppressMessage("Maintainability", "CA1520:Erwägen Sie die Verwendung einer Zeichenfolgeninterpolation \"$\".")]
		public override string ToString() =>
            "vallalia.faktura = " + (Faktura ? "ja" : "nein") +
				" | vallalia.fibu = " + (Fibu ? "ja" : "nein") +
				" | vallalia.zahlungsverkehr = " + (Zahlungsverkehr ? "ja" : "nein") + 
				" | vallalia.opos = " + (Opos ? "ja" : "nein") + 
				" | vallalia.auswertung = " + (Auswertung ? "ja" : "nein") + 
				" | vallalia.kontoblatt " + (Kontoblatt ? "ja" : "nein") + 
				" | vallalia.kasse = " + (Kasse ? "ja" : "nein") + 
				" | vallalia.search = " + (Search ? "ja" : "nein") + 
				" | vallalia.workflow = " + (Workflow ? "ja" : "nein");
	}
}
