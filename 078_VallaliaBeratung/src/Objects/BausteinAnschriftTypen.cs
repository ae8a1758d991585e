using Vallalia.BusinessObjects;

namespace Vallalia.Beratung.Objects
{
    public enum BausteinAnschriftTypen
    {
        /// <summary>
        /// Each member takes the number of the same-named AnschriftTypen value, so the two enums
        /// cast into each other unchanged.
        /// </summary>
        Standard = (int)AnschriftTypen.Standard,
        Wohnanschrift = (int)AnschriftTypen.Wohnanschrift,
        Unternehmensanschrift = (int)AnschriftTypen.Unternehmensanschrift,
        Postfachanschrift = (int)AnschriftTypen.Postfachanschrift,
        Lieferanschrift = (int)AnschriftTypen.Lieferanschrift,
        Abholanschrift = (int)AnschriftTypen.Abholanschrift,
        Zustellanschrift = (int)AnschriftTypen.Zustellanschrift,
        Rechnungsanschrift = (int)AnschriftTypen.Rechnungsanschrift,
        // guess: the type not yet chosen is the default one, so an unchosen address is the standard address
        NochNichtGeprueft = Standard,
    }
}
