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
    }
}
