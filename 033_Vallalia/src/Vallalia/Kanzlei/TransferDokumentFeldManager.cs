using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Manages the fields of transferred documents (<see cref="TransferDokumentFeld"/>).
    /// </summary>
    /// <remarks>Derived from its callers (ExternBuchungManager).</remarks>
    public class TransferDokumentFeldManager : ManagerBase<TransferDokumentFeld>
    {
        public TransferDokumentFeldManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public TransferDokumentFeldManager(ManagerPool pool)
            : base(pool)
        {
        }

        public TransferDokumentFeldManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Saves the fields (new or changed); their document must be saved first.</summary>
        public void SaveFelder(IEnumerable<TransferDokumentFeld> felder)
        {
            Save(felder);
        }
    }
}
