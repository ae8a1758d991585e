// Aus dem Aufrufer abgeleitet (BausteinKuerzelGesellschafter): Auswahl zur Laufzeit.
using System.Collections.Generic;
using Vallalia.Beratung.Objects;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Lässt die Gesellschafter wählen, die der Baustein ausgibt (Nummer und Name je Zeile).
    /// </summary>
    internal class FormGesellschafter : FormAuswahl<BausteinGesellschafter>
    {
        public FormGesellschafter(IEnumerable<BausteinGesellschafter> liste)
            : base("Gesellschafter auswählen", liste, item => item.Nummer + " " + item.Name)
        {
        }
    }
}
