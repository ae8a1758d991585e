using System.Linq;
using Vallalia.Data;

namespace Vallalia
{
    /// <summary>
    /// Liest die gespeicherten Sperren (<see cref="ObjectLock"/>).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (VallaliaFibuAktivChecker).</remarks>
    public class ObjectLockManager : ManagerBase<ObjectLock>
    {
        public ObjectLockManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ObjectLockManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ObjectLockManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die älteste bestehende Sperre der Art auf dem Objekt; <c>null</c>, wenn keine besteht.</summary>
        public ObjectLock LoadLock(ObjectLockType lockType, long objectId)
        {
            return LoadWhere("locktype = @LockType AND objectid = @ObjectId", (int)lockType, objectId)
                .Values.OrderBy(l => l.ErstelltAm).ThenBy(l => l.Id).FirstOrDefault();
        }
    }
}
