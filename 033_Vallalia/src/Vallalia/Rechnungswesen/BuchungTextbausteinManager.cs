using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Buchungstextbausteine der Mandanten (Tabelle buchungtextbaustein).
    /// </summary>
    public class BuchungTextbausteinManager : ManagerBase<BuchungTextbaustein>
    {
        public BuchungTextbausteinManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungTextbausteinManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die nicht gelöschten Textbausteine des Mandanten, nach Id.</summary>
        public List<BuchungTextbaustein> LoadBausteineMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(b => b.Id).ToList();
        }

        /// <summary>Speichert den Textbaustein: neu, geändert oder zum Löschen markiert.</summary>
        public void SaveBaustein(BuchungTextbaustein baustein)
        {
            Save(baustein);
        }
    }
}
