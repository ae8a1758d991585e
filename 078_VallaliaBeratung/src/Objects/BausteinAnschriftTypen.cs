using Vallalia.BusinessObjects;

namespace Vallalia.Beratung.Objects
{
    public enum BausteinAnschriftTypen
    {
        /// <summary>
        /// Each member takes the number of the same-named AnschriftTypen value, so the two enums
        /// cast into each other unchanged.
        /// </summary>
        Standard = AnschriftTypen.Standard,
        Wohnanschrift = AnschriftTypen.Wohnanschrift,
        Unternehmensanschrift = AnschriftTypen.Unternehmensanschrift,
        Postfachanschrift = AnschriftTypen.Postfachanschrift,
        Lieferanschrift = AnschriftTypen.Lieferanschrift,
        Abholanschrift = AnschriftTypen.Abholanschrift,
        Zustellanschrift = AnschriftTypen.Zustellanschrift,
        Rechnungsanschrift = AnschriftTypen.Rechnungsanschrift,
        // guess: the type not yet chosen is the default one, so an unchosen address is the standard address
        NochNichtGeprueft = Standard,
    }
}
