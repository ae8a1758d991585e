/*
 * Loads allowed firms as a list and allowed mandants keyed by long id.
 */
#region

using System;
using System.Collections.Generic;
using DrariRia;

#endregion

namespace Vallalia.Data.Faktura.Repositories
{
    public interface IPrivilegRepository : IRepository, IDisposable
    {
        List<Firma> LoadAllowedFirmen();

        Dictionary<long, Mandant> LoadAllowedMandanten();
    }
}
