/*
 * FusionRepository is internal, so only this assembly can create it. It implements
 * IFusionRepository for loading, inserting, removing and updating a Fusion, and all four methods
 * throw NotImplementedException.
 */
using System;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	internal class FusionRepository: OnlineRepositoryBase, IFusionRepository
	{
		public FusionRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}
		public Fusion LoadFusioniertePerson(long mandId)
		{
			throw new NotImplementedException();
		}

		public void InsertNew(Fusion fusion)
		{
			throw new NotImplementedException();
		}

		public bool RemoveExisting(Fusion fusion)
		{
			throw new NotImplementedException();
		}

		public void UpdateExisting(Fusion fusion)
		{
			throw new NotImplementedException();
		}
	}
}
