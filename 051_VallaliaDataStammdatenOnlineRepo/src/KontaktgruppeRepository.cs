/*
 * Online repository type for Kontaktgruppe records, declared against IKontaktgruppeRepository,
 * whose members cover loading, saving, searching and name-existence checks for contact groups. The
 * constructor forwards the OnlineDataFactory to OnlineRepositoryBase, and the class holds no state
 * of its own.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;
using System;
using System.Collections.Generic;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    /// <summary>
    /// With the Obsolete error flag set to true, any source that refers to this type is rejected by
    /// the compiler, so none of its members can be called from compiled code.
    /// </summary>
    [Obsolete("Nicht implementiert.", true)]
    public class KontaktgruppeRepository : OnlineRepositoryBase, IKontaktgruppeRepository
    {
        public KontaktgruppeRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        { }

        public Kontaktgruppe LoadKontaktgruppe(long id)
        {
            throw new NotImplementedException();
        }

        public Dictionary<long, Kontaktgruppe> LoadKontaktgruppen()
        {
            throw new NotImplementedException();
        }

        public void SaveKontaktgruppen(IEnumerable<Kontaktgruppe> kontaktgruppen)
        {
            throw new NotImplementedException();
        }

        public void SaveKontaktgruppe(Kontaktgruppe kontaktgruppe)
        {
            throw new NotImplementedException();
        }

        public bool KontaktgruppeExists(string bezeichnung, long excludeId = 0)
        {
            throw new NotImplementedException();
        }

        public Dictionary<long, Kontaktgruppe> SearchKontaktgruppenWith(string searchtext)
        {
            throw new NotImplementedException();
        }
    }
}
