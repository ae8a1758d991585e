using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Banken (Tabelle der öffentlichen Einrichtungen).
    /// </summary>
    public class BankManager : ManagerBase<Bank>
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
    }
}
