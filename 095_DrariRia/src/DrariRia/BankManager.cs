using System.Collections.Generic;
using System.Data.Common;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Banken (Tabelle der öffentlichen Einrichtungen).
    /// </summary>
    public class BankManager : OeffEinrichtungManager
    {
        public BankManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BankManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BankManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Zeilen dieses Managers sind Objekte vom Typ <see cref="Bank"/>.</summary>
        protected override OeffEinrichtung CreateObject(DbDataReader reader)
        {
            return new Bank();
        }

        /// <summary>
        /// Lädt die Bank-Objekte mit den <paramref name="ids"/> (keine: alle nicht gelöschten).
        /// </summary>
        public new Dictionary<long, Bank> LoadList(IEnumerable<long> ids)
        {
            return LoadList<Bank>(ids);
        }
    }
}
