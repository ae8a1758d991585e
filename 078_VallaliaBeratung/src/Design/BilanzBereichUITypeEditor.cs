using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Auswahl des Bilanzbereichs (Aktiva, Passiva, Ertrag, Aufwand) im Bausteindesigner.
    /// </summary>
    internal class BilanzBereichUITypeEditor : DescriptiveEnumUITypeEditor
    {
        // guess: the undefined area (None) is not offered, every defined area is
        protected override bool GetStandardEnumValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        protected override IEnumerable<Enum> GetStandardEnumValues(ITypeDescriptorContext context)
        {
            foreach (Vallalia.Bilanz.Auswertung2.BilanzBereich bereich in Enum.GetValues(typeof(Vallalia.Bilanz.Auswertung2.BilanzBereich)))
            {
                if (bereich != Vallalia.Bilanz.Auswertung2.BilanzBereich.None)
                    yield return bereich;
            }
        }
    }
}
