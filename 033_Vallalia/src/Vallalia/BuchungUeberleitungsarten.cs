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
        Bilanz = 6, // guess: appended for 015 AfaBuchungBilanzManager.Iab.cs
        Buchung = 7, // guess: appended for 015 AfaBuchungBilanzFibuManager.MinderungRbwFibu.cs
        Handelsbilanz = 8, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungKonto.cs
        Handelsrechtlich = 9, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungSolmeRex.cs
        Hb = 10, // guess: appended for 015 AfaBuchungBilanzManager.JaAbschreibung.cs
        Logisch = 11, // guess: appended for 015 AfaBuchungBilanzManager.Iab.cs
        Nicht = 12, // guess: appended for 015 AfaBuchungBilanzFibuManager.AfaFibuSolmeRex.cs
        StSb = 13, // guess: appended for 015 AfaBuchungBilanzManager.JaAbschreibung.cs
        Steuerbilanz = 14, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungKonto.cs
        Steuerrechtlich = 15, // guess: appended for 015 AfaBuchungBilanzManager.AbschreibungSolmeRex.cs
        Ueberleitet = 16, // guess: appended for 015 AfaBuchungBilanzFibuManager.CreateAfaFibu.cs
        Unveraendert = 17, // guess: appended for 015 AfaBuchungBilanzManager.WgTransfer.cs
        ohneUeberleitung = 18, // guess: appended for 015 AfaBuchungBilanzManager.ManuelleAfaKorrektur.cs
        vollstaendig = 19, // guess: appended for 015 AfaBuchungBilanzManager.ManuelleAfaKorrektur.cs
        Bestandskonten = 20, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        AutoUeberleitung = 21, // guess: appended for 088 BuchungBilanzManager.Rueckstellungen.cs
        KeinUeberleiten = 22, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
        EBilanz = 23, // guess: appended for 015 AfaBuchungBilanzManager.MoveWirtschaftsgut.cs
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
