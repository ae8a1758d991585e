using System;
using System.Diagnostics;

namespace Vallalia
{
    /// <summary>
    /// Setzt und prüft die gespeicherten Sperren (<see cref="ObjectLock"/>, Tabelle objectlock) eines Objekts.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (AfaMandantManager, AccessBuchungManager, FibuDTSTransferManager,
    /// UStVASecondMigrationManager, EditMandantControl, Korrespondenz).</remarks>
    public static class ObjectLockController
    {
        /// <summary>
        /// Ob auf dem Objekt eine Sperre der Art besteht; <paramref name="objectLock"/> ist dann die bestehende Sperre.
        /// </summary>
        public static bool IsLocked(ManagerPool pool, long objectId, ObjectLockType lockType, out ObjectLock objectLock)
        {
            objectLock = pool.GetManager<ObjectLockManager>().LoadLock(lockType, objectId);
            return objectLock != null;
        }

        /// <summary>
        /// Setzt die Sperre der Art auf dem Objekt für den Anwender und gibt sie zurück. Hält dieser Rechner in dieser Sitzung
        /// die Sperre schon, kommt sie zurück; mit <paramref name="allowRecover"/> übernimmt derselbe Anwender auch eine
        /// Sperre, die er anderswo hinterlassen hat. Hält ein anderer die Sperre, ist das Ergebnis <c>null</c>.
        /// </summary>
        public static ObjectLock GetLock(ManagerPool pool, long objectId, ObjectLockType lockType, string userName, bool allowRecover = false)
        {
            var manager = pool.GetManager<ObjectLockManager>();
            int sessionId = Process.GetCurrentProcess().SessionId;
            ObjectLock existing = manager.LoadLock(lockType, objectId);
            if (existing != null)
            {
                if (existing.IsOwn)
                    return existing;
                if (!allowRecover || !string.Equals(existing.UserName, userName, StringComparison.OrdinalIgnoreCase))
                    return null;
                existing.MachineName = Environment.MachineName;
                existing.SessionId = sessionId;
                existing.Laufwerk = pool.Laufwerk;
                manager.UpdateExisting(existing);
                return existing;
            }

            var objectLock = new ObjectLock
            {
                LockType = lockType,
                ObjectId = objectId,
                UserName = userName,
                MachineName = Environment.MachineName,
                SessionId = sessionId,
                Laufwerk = pool.Laufwerk,
            };
            manager.InsertNew(objectLock);
            return objectLock;
        }
    }
}
