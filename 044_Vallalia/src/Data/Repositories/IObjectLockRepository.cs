/*
 * Object lock queries keyed by object id and ObjectLockType that return IObjectLock instances.
 */
using Vallalia.Data.IO;
using System;

namespace Vallalia.Data.Repositories {
    public interface IObjectLockRepository : IRepository, IDisposable {
        bool IsLocked(long objectId, ObjectLockType type, out IObjectLock objectLock);

        /// <summary>
        /// The arguments here are type then objectId, the reverse of IsLocked.
        /// </summary>
        IObjectLock GetLock(ObjectLockType type, long objectId, bool allowRecover);
    }
}
