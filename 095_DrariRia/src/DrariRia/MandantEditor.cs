using System;
using System.Windows.Forms;
using Vallalia;
using DrariRia.Design;

namespace DrariRia
{
    /// <summary>
    /// Öffnet einen Mandanten in einem eigenen Bearbeitungsfenster (<see cref="MandantForm"/>), wie <see cref="PersonEditor"/>
    /// es für Personen tut. Für diesen Build aus den Aufrufern in EditMandantControl geschrieben (Sonder-, Ergänzungs- und
    /// negative Kapitalkonten-Mandanten der Gesellschafter).
    /// </summary>
    public static class MandantEditor
    {
        /// <summary>
        /// Bearbeitet <paramref name="mandant"/>; nach OK wird er neu geladen, <paramref name="mandant"/> hält dann den gespeicherten Stand.
        /// </summary>
        /// <returns><c>true</c>, wenn mit OK gespeichert wurde.</returns>
        public static bool Edit(IWin32Window owner, string laufwerk, ref Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            using (var form = new MandantForm(laufwerk, mandant.Id))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
            }
            if (mandant.Id > 0)
            {
                using (var pool = new ManagerPool(laufwerk))
                    mandant = pool.GetManager<MandantManager>().LoadFull<Mandant>(mandant.Id);
            }
            return true;
        }
    }
}
