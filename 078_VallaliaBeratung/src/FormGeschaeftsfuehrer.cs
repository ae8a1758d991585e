// Aus dem Aufrufer abgeleitet (BausteinKuerzelGeschaeftsfuehrer): Auswahl zur Laufzeit.
using System.Collections.Generic;
using Vallalia.Beratung.Objects;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Lässt die Geschäftsführer wählen, die der Baustein ausgibt (Nummer und Name je Zeile).
    /// </summary>
    internal class FormGeschaeftsfuehrer : FormAuswahl<BausteinGeschaeftsfuehrer>
    {
        public FormGeschaeftsfuehrer(IEnumerable<BausteinGeschaeftsfuehrer> liste)
            : base("Geschäftsführer auswählen", liste, item => item.Nummer + " " + item.Name)
        {
        }
    }
}
