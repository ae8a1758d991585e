namespace DrariRia
{
    public enum DarlehenItemTyp
    {
        /// <summary>
        /// Darlehen is 0, so it is the default value of an uninitialised item type.
        /// </summary>
        Darlehen = 0,
        GeneratedDarlehen,
        Disagio,
        Zins,
        Tilgung,
        Rate,
        Sondertilgung,
        // guess: appended for 113 AnnuitaetendarlehenCollection (the opening-balance entry, always listed first)
        Anfangsbestand
    }
}
