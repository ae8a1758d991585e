using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Auswahl der Verdichtungsform einer Auswertung im Bausteindesigner.
    /// </summary>
    internal class VerdichtungsformUITypeEditor : DescriptiveEnumUITypeEditor
    {
        // guess: the undefined form (Undefiniert) is not offered, every defined form is
        protected override bool GetStandardEnumValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        protected override IEnumerable<Enum> GetStandardEnumValues(ITypeDescriptorContext context)
        {
            foreach (Vallalia.Bilanz.Auswertung2.AuswertungsVerdichtung form in Enum.GetValues(typeof(Vallalia.Bilanz.Auswertung2.AuswertungsVerdichtung)))
            {
                if (form != Vallalia.Bilanz.Auswertung2.AuswertungsVerdichtung.Undefiniert)
                    yield return form;
            }
        }
    }
}
