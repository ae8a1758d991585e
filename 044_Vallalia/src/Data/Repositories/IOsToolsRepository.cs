/*
 * Gets an ILockContainer for a given file name and program name.
 */
using Vallalia.Data.IO;
using System;

namespace Vallalia.Data.Repositories {
    public interface IOsToolsRepository : IRepository, IDisposable {
        ILockContainer GetLock(string fileName, string programName);
    }
}
