using System.Collections.Generic;
using System.Globalization;

namespace Vallalia.Stamm
{
    /// <summary>Picks a tax key (<see cref="SteuerschluesselAuswahl"/>).</summary>
    public class SteuerschluesselAuswahlForm : StammAuswahlForm<Steuerschluessel>
    {
        public SteuerschluesselAuswahlForm(IEnumerable<Steuerschluessel> steuerschluessel, Steuerschluessel selected)
            : base("Steuerschlüssel auswählen", steuerschluessel, selected,
                s => s.Nummer.ToString(CultureInfo.CurrentCulture), s => s.Bezeichnung)
        {
        }

        public Steuerschluessel SelectedSteuerschluessel
        {
            get { return Selected; }
        }
    }
}
