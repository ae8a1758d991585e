/*
 * Supplies the default keyboard shortcuts of the booking mask as virtual properties. Each returns
 * a fixed WinForms Keys value and carries a Description label, and a subclass can override one
 * property to rebind one action. Values are not unique: Add, F3, F4, F6 and F7 each serve several
 * actions.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
	public class BuchungMaskeKeys
	{
		[System.ComponentModel.Description("Betrag: Kennzeichen Soll")]
		public virtual Keys BetragKzSoll { get { return Keys.Return; } }

		[System.ComponentModel.Description("Betrag: Kennzeichen Haben")]
		public virtual Keys BetragKzHaben { get { return Keys.Add; } }

		[System.ComponentModel.Description("Betrag: Buchung bearbeiten")]
		public virtual Keys BetragEditBuchung { get { return Keys.F6; } }

		[System.ComponentModel.Description("Auswahldialoge (StS, Konten, SolmeRex, ...)")]
		public virtual Keys Selection { get { return Keys.F5; } }

		[System.ComponentModel.Description("Konto/G-Konto: direkt zur Verrechnungskonten Auswahl")]
		public virtual Keys SelectionVk { get { return Keys.M | Keys.Control; } }

		[System.ComponentModel.Description("Buchung löschen")]
		public virtual Keys RemoveBuchung { get { return Keys.L | Keys.Control; } }

		[System.ComponentModel.Description("Kurzbuchung")]
		public virtual Keys Kurzbuchung { get { return Keys.Add; } }

		/// <summary>
		/// Character counterpart of Kurzbuchung's Keys.Add; it is a separate override, so rebinding
		/// the key needs this changed too.
		/// </summary>
		public virtual char KurzbuchungAsChar { get { return '+'; } }

		[System.ComponentModel.Description("Bearbeitung abbrechen")]
		public virtual Keys CancelBuchung { get { return Keys.F9; } }

		[System.ComponentModel.Description("Betrag: Bearbeitung abbrechen und Eingabefelder komplett leeren")]
		public virtual Keys BetragCancelBuchungAndClear { get { return Keys.F4; } }

		[System.ComponentModel.Description("Betrag: Fremdwährung")]
		public virtual Keys Fremdwaehrung { get { return Keys.F3; } }

		[System.ComponentModel.Description("zum vorherigem Eingabefeld springen")]
		public virtual Keys SprungZurueck { get { return Keys.F7; } }

		[System.ComponentModel.Description("zum vorherigem Eingabefeld springen")]
		public virtual Keys SprungZurueck2 { get { return Keys.F7; } }

		[System.ComponentModel.Description("zum nächsten Eingabefeld springen")]
		public virtual Keys SprungVor { get { return Keys.F8; } }

		[System.ComponentModel.Description("direkt zum Feld Konto springen")]
		public virtual Keys SprungKonto { get { return Keys.F2; } }

		[System.ComponentModel.Description("direkt zum Feld Erfassungstext springen")]
		public virtual Keys SprungErfassungstext { get { return Keys.Multiply; } }

		[System.ComponentModel.Description("StS: Bruttohochrechnung")]
		public virtual Keys StSBruttoHochrechnung { get { return Keys.F3; } }

		[System.ComponentModel.Description("direkt zum Feld Kostenstelle springen (außer Betrag- und Erfassungstextfeld)")]
		public virtual Keys SprungKostenstelle { get { return Keys.F4; } }

		[System.ComponentModel.Description("Buchungstext:  Auswahl eines Erfassungstextes von bestehenden Buchungen laut Konto")]
		public virtual Keys TextListeErfassungstexte { get { return Keys.F4; } }

		[System.ComponentModel.Description("Konto/G-Konto: Sucht nach einer Kontobezeichnung im Konto oder Gegenkonto")]
		public virtual Keys SearchKontoBez { get { return Keys.F5 | Keys.Shift; } }

		[System.ComponentModel.Description("Skonto manuell")]
		public virtual Keys SkontoManuell { get { return Keys.F6; } }

		[System.ComponentModel.Description("OPOS Beleg Suche")]
		public virtual Keys SearchOpos { get { return Keys.F10; } }

		[System.ComponentModel.Description("Kommentare")]
		public virtual Keys Kommentare { get { return Keys.LButton | Keys.RButton | Keys.MButton | Keys.Back | Keys.ShiftKey | Keys.Space | Keys.F17 | Keys.Control; } }

		/// <summary>
		/// Character paired with Kommentare, overridden separately from it.
		/// </summary>
		public virtual char KommentareAsChar { get { return '\x1C'; } }
	}
}
