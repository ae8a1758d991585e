/*
 * Contract for the online back end: session registration, keep-alive and teardown, logout, file
 * locks keyed by file name, and licence retrieval.
 */
using System;
using Vallalia.Lizenzen;

namespace Vallalia.Data.Online
{
    public interface IOnlineService
    {
        bool RegisterSession(Guid sessionId);

        void KeepAlive(Guid sessionId);

        void DestroySession(Guid sessionId);

        void Logout();

        Tuple<bool, string> CreateLock(string fileName, string programName);

        void RemoveLock(string fileName);

        UserLizenzCollection GetLizenzen();
    }
}
