using System.Collections.Generic;
using System.Globalization;

namespace Vallalia.Stamm
{
    /// <summary>Picks an account of the predecessor program (<see cref="KontoAuswahl"/>).</summary>
    public class KontoAuswahlForm : StammAuswahlForm<Konto>
    {
        public KontoAuswahlForm(IEnumerable<Konto> konten)
            : base("Konto auswählen", konten, null,
                k => k.Nummer.ToString(CultureInfo.CurrentCulture), k => k.BezeichnungFibu)
        {
        }

        public Konto SelectedKonto
        {
            get { return Selected; }
        }
    }
}
