/*
 * Selects a set of general-ledger account properties as bit flags, edited with a flags editor. The
 * flags cover names, main and consolidation account, cost centre, account assignments, tax and
 * fixed-asset accounts.
 */
using System.ComponentModel;
namespace Vallalia
{
	/// <summary>
	/// Flags, each member one bit, from 1 up to 536870912 (bit 29). Combine with |, for example
	/// BezeichnungFibu | Solmerex gives 33.
	/// </summary>
	[System.Flags]
	[Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
	[Description("Sachkontodaten Eigenschaften")]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum DisconnectedSachkontodatenProperties
	{
		/// <summary>
		/// None (0) is the empty selection. HasFlag(None) is true for every value, so test for it
		/// with == None.
		/// </summary>
		None = 0,
		/// <summary>
		/// The three name flags together, BezeichnungFibu | BezeichnungJAB | BezeichnungFremd, give
		/// 7.
		/// </summary>
		[Description("Bezeichnung Fibu")]
		BezeichnungFibu = 1,
		[Description("Bezeichnung Abschluss")]
		BezeichnungJAB = 2,
		[Description("Bezeichnung Fremd Fibu")]
		BezeichnungFremd = 4,
		[Description("Hauptkonto")]
		HauptKonto = 8,
		[Description("Konsolidierungskonto")]
		KonsoKonto = 16,
		[Description("Kostenstelle")]
		Solmerex = 32,
		[Description("Kostenträger")]
		Ktr = 64,
		Saldenkontrolle = 128,
		[Description("Kontenuordnung Abschluss")]
		BilanzGuv = 256,
		[Description("Kontenzuordnung Fibu")]
		BilanzGuv43 = 512,
		Jahreswechsel = 1024,
		[Description("Konto Eb-Wert")]
		EbKonto = 2048,
		[Description("Zinskonto")]
		ZinsKonto = 4096,
		Privatkonto = 8192,
		Steuerbereich = 16384,
		[Description("Steuerschlüssel")]
		Steuerschluessel = 32768,
		KAMKonto = 65536,
		[Description("e-Bilanz")]
		EBilanz = 131072,
		[Description("Davon-Positionen")]
		DavonPositionen = 262144,
		[Description("Konto automatische Umbuchung")]
		KontoAutoUmb = 524288,
		[Description("Konto lfd. AfA")]
		KontoLfdAfA = 1048576,
		[Description("Konto Sonder AfA")]
		KontoSonderAfA = 2097152,
		[Description("Konto Fördermittel")]
		KontoFoerdermittel = 4194304,
		Interimskonto = 8388608,
		Xbrl = 16777216,
		[Description("Umbuchungskonto")]
		UmbKonto = 33554432,
		[Description("Umbuchungskonto Prozent")]
		UmbKontoProzent = 67108864,
		[Description("Umbuchungskontotyp")]
		UmbKontoTyp = 134217728,
		[Description("Bezeichnung Fremd Abschluss")]
		BezeichnungFremdJAB = 268435456,
		/// <summary>
		/// Bestandsgruppe (536870912) is bit 29, and all thirty flags together give 1073741823. The
		/// underlying type is int, so bit 30 is the last free bit that still stays positive.
		/// </summary>
		Bestandsgruppe = 536870912
	}
}
