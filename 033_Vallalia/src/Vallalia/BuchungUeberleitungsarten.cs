using System.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Values are explicit; WertanUmgl stands for both an adjustment and a regrouping, as one
	/// value, not a flag combination.
	/// </summary>
	[Description("Überleitungsarten")]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

	public enum BuchungUeberleitungsarten
	{
		Undefiniert = 0,
		Umbuchung = 1,
		Wertanpassung = 2,
		Umgliederung = 3,
		[Description("Wertanpassung u. Umgliederung")]
		WertanUmgl = 4,
        // Names of other versions of this enum that callers use (appended by the merge; see README).
        AnfangsbilanzEroeffungsbilanz = 5,
        Bilanz = 6, // guess: appended for 015 AfaBuchungBilanzManager.6.cs
        Buchung = 7, // guess: appended for 015 AfaBuchungBilanzFibuManager.8.cs
        Handelsbilanz = 8, // guess: appended for 015 AfaBuchungBilanzManager.2.cs
        Handelsrechtlich = 9, // guess: appended for 015 AfaBuchungBilanzManager.3.cs
        Hb = 10, // guess: appended for 015 AfaBuchungBilanzManager.4.cs
        Logisch = 11, // guess: appended for 015 AfaBuchungBilanzManager.6.cs
        Nicht = 12, // guess: appended for 015 AfaBuchungBilanzFibuManager.6.cs
        StSb = 13, // guess: appended for 015 AfaBuchungBilanzManager.4.cs
        Steuerbilanz = 14, // guess: appended for 015 AfaBuchungBilanzManager.2.cs
        Steuerrechtlich = 15, // guess: appended for 015 AfaBuchungBilanzManager.3.cs
        Ueberleitet = 16, // guess: appended for 015 AfaBuchungBilanzFibuManager.7.cs
        Unveraendert = 17, // guess: appended for 015 AfaBuchungBilanzManager.9.cs
        ohneUeberleitung = 18, // guess: appended for 015 AfaBuchungBilanzManager.5.cs
        vollstaendig = 19, // guess: appended for 015 AfaBuchungBilanzManager.5.cs
        Bestandskonten = 20, // guess: appended for 088 BuchungBilanzManager.18.cs
        AutoUeberleitung = 21, // guess: appended for 088 BuchungBilanzManager.19.cs
        KeinUeberleiten = 22, // guess: appended for 088 BuchungBilanzManager.9.cs
        EBilanz = 23, // guess: appended for 015 AfaBuchungBilanzManager.7.cs
        ErgebnisOrtungErsatzbuchung = 24, // guess: appended for 087 UeberleitungsManager
        FachlicheKonsolidierung = 25, // guess: appended for 087 UeberleitungsManager
        Abschlusszeile = 26, // guess: appended for 088 ExternBuchungManager (a new JVZ balance-sheet posting)
        FIBU = 27, // guess: appended for 090 BuchungBaseManagement
        Pflicht = 28, // guess: appended for 090 BuchungMaskeBaseManagement (SB export on)
        Wahlrecht = 29, // guess: appended for 090 BuchungMaskeBaseManagement (SB export off)
        Aktivkonto = 30, // guess: appended for 090 BuchungMaskeControl (opening-balance choice)
        Passivkonto = 31, // guess: appended for 090 BuchungMaskeControl (opening-balance and tax-audit choice)
        Aufwand = 32, // guess: appended for 090 BuchungMaskeControl (tax-audit choice)
        Ertrag = 33, // guess: appended for 090 BuchungMaskeControl (tax-audit choice)
    }
}
