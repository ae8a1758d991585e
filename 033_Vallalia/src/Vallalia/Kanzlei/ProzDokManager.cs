using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Reads and writes the documents of the processes (table <c>prozdok</c>).
    /// </summary>
    public class ProzDokManager : ManagerBase<ProzDok>
    {
        public ProzDokManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ProzDokManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ProzDokManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
