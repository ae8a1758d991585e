using System;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Plain numbered values without Flags, so only one date kind applies at a time.
    /// </summary>
    [Serializable()]
    public enum KontenDatesTypes
    {
        None = 0,
        LoadingDate = 1,
        LastErstelltGeaendertAm = 2,
        StichtagZeitraumsdaten = 3,
        DbLastload = 4, // guess: appended for 015 AfaMandantManager.cs
        Angelegt = 5, // guess: appended for 087 GliederungCalculator
        Anzeige = 6, // guess: appended for 087 GliederungCalculator
        LetztesCheckdatumVorgabekonten = 7, // guess: appended for 087 GliederungCalculator
        Debitor, // guess: appended for 025
        Kreditor, // guess: appended for 025
    }
}
