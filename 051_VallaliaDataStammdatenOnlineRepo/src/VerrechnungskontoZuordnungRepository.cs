/*
 * Online implementation of IVerrechnungskontoZuordnungRepository on OnlineRepositoryBase; its
 * constructor only passes the OnlineDataFactory to the base class.
 */
using Vallalia.Data.Interfaces;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;


namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public partial class VerrechnungskontoZuordnungRepository : OnlineRepositoryBase, IVerrechnungskontoZuordnungRepository
    {
        public VerrechnungskontoZuordnungRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }
    }
}
