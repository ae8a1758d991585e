using System.Collections.Generic;
using System.Globalization;

namespace Vallalia.Stamm
{
    /// <summary>Picks a cost unit (<see cref="KostentraegerAuswahl"/>).</summary>
    public class KostentraegerAuswahlForm : StammAuswahlForm<Kostentraeger>
    {
        public KostentraegerAuswahlForm(IEnumerable<Kostentraeger> kostentraeger, Kostentraeger selected)
            : base("Kostenträger auswählen", kostentraeger, selected,
                k => k.Kostentraegernummer.ToString(CultureInfo.CurrentCulture), k => k.Bezeichnung)
        {
        }

        public Kostentraeger SelectedKostentraeger
        {
            get { return Selected; }
        }
    }
}
