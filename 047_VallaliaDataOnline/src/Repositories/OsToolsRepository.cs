/*
 * Turns a file lock request into an OnlineLockContainer via the Stammdaten service.
 */
using Vallalia.Data.IO;
using Vallalia.Data.Online.IO;
using Vallalia.Data.Repositories;
using WebStamm = Vallalia.Data.Online.WebStamm;

namespace Vallalia.Data.Online.Repositories
{
    /// <summary>Repository class for accessing the process handling functions of OsTools.</summary>
    public sealed class OsToolsRepository : OnlineRepositoryBase, IOsToolsRepository
    {
        public OsToolsRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

        public ILockContainer GetLock(string fileName, string programName)
        {
            var service = ResolveWebservice<WebStamm.StammdatenServiceClient>();
            // Item1 of the returned tuple becomes IsLocked and Item2 becomes LockedText; the
            // container frees the lock by the same file name when disposed.
            var lockStatus = service.CreateLock(fileName, programName);
            return new OnlineLockContainer(fileName, lockStatus.Item1, lockStatus.Item2);
        }
    }
}
