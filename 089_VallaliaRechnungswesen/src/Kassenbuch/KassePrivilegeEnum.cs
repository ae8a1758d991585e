namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Bit flags with no zero member. A value of 0 therefore means no privilege and has no name.
    /// </summary>
    [System.Flags]
    public enum KassePrivilegeEnum
    {
        StartKasse = 0x1,
        StartAnfangsbestaende = 0x2,
        StartEinstellungen = 0x4,
        // Guess: value not known; KassenHauptForm compares for equality (may open cash accounts, not the settings).
        Kassenkonto = 0x8
    }

}
