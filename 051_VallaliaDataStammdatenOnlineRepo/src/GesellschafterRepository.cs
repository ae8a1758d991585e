/*
 * Repository for Gesellschafter data in the online data layer. It derives from
 * OnlineRepositoryBase, passes its OnlineDataFactory straight to the base constructor and keeps no
 * fields of its own.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;
using System;
using System.Collections.Generic;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class GesellschafterRepository : OnlineRepositoryBase, IGesellschafterRepository
    {
        public GesellschafterRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        { }

        public void CreateNewBilanzMandant(Bilanzart bilanz, Mandant mandant, Gesellschafter gesellschafter)
        {
            throw new NotImplementedException();
        }

        public Dictionary<long, T> LoadList<T>(IEnumerable<long> ids) where T : GesellschafterBase, new()
        {
            throw new NotImplementedException();            
        }
    }
}
