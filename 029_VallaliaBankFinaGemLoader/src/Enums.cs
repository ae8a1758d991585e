/*
 * Declares two enums, one for settings categories and one for import kinds, whose values are
 * numbered explicitly from NotSet = 0.
 */
namespace Vallalia.BankFinaGem.Loader {
    public enum EinstellungenTypes {
        None,
        Allgemein,
        Anredeschluessel,
        Spalten
    }

    public enum ImportArten {
        NotSet = 0,
        Gemeinden = 1,
        Hebesaetze = 2,
        Banken = 3,
        Finanzaemter = 4,
        OFD = 5
    }
}
