using System.Collections.Generic;
using System.Globalization;

namespace Vallalia.Stamm
{
    /// <summary>Picks a cost centre (<see cref="KostenstellenAuswahl"/>).</summary>
    public class KostenstellenAuswahlForm : StammAuswahlForm<Kostenstelle>
    {
        public KostenstellenAuswahlForm(IEnumerable<Kostenstelle> kostenstellen, Kostenstelle selected)
            : base("Kostenstelle auswählen", kostenstellen, selected,
                k => k.Nummer.ToString(CultureInfo.CurrentCulture), k => k.Bezeichnung)
        {
        }

        public Kostenstelle SelectedKostenstelle
        {
            get { return Selected; }
        }
    }
}
