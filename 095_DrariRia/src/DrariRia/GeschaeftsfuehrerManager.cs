using System;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Manages the managing directors of the clients (table <c>geschaeftsfuehrerbase</c>); their term at the client is a
    /// dated assignment of the client (see <see cref="MandantManager.LoadGeschaeftsfuehrer"/>).
    /// </summary>
    public class GeschaeftsfuehrerManager : ManagerBase<GeschaeftsfuehrerBase>
    {
        public GeschaeftsfuehrerManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GeschaeftsfuehrerManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GeschaeftsfuehrerManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Creates a new (not yet saved) managing director of the client; it registers itself with the client as an open-ended
        /// assignment (caller: EditMandantControl.GeschaeftsfuehrerAdd). The client's directors are loaded first, so the new one
        /// joins them.
        /// </summary>
        public Geschaeftsfuehrer CreateNewGeschaeftsfuehrer(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (!mandant.GeschaeftsfuehrerLoaded)
                GetManager<MandantManager>().LoadGeschaeftsfuehrer(mandant);
            return new Geschaeftsfuehrer(mandant);
        }
    }
}
