/*
 * Fills the object lock repository contract for the online data factory; both IsLocked and GetLock
 * throw NotImplementedException on every call, so online callers get no object locks from it.
 */
using System;
using Vallalia.Data.Repositories;

namespace Vallalia.Data.Online.Repositories
{
	/// <summary>Repository class for accessing the ObjectLock from OsTools.</summary>
	public sealed class ObjectLockRepository : OnlineRepositoryBase, IObjectLockRepository
	{
		public ObjectLockRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

		public bool IsLocked(long objectId, ObjectLockType type, out IObjectLock objectLock)
		{
			throw new NotImplementedException();
		}

		public IObjectLock GetLock(ObjectLockType type, long objectId, bool allowRecover)
		{
			throw new NotImplementedException();
		}
    }
}
