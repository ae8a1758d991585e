using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Freigaben der Mandanten für die Firmen.
    /// </summary>
    public class MandantFirmenManager : ManagerBase<MandantFirmen>
    {
        public MandantFirmenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantFirmenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MandantFirmenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Einträge des Mandanten, in der Reihenfolge ihrer Ids.
        /// </summary>
        internal List<MandantFirmen> LoadByMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(x => x.Id).ToList();
        }

        /// <summary>Die (nicht gelöschten) Einträge, die einen Mandanten in seiner Firma unter der Nummer führen.</summary>
        internal List<MandantFirmen> LoadByMdNrFirma(int mdNrFirma)
        {
            return LoadWhere("mdnrfirma = @mdnrfirma", mdNrFirma).Values.OrderBy(x => x.Id).ToList();
        }

        /// <summary>
        /// Ob ein anderer Mandant als <paramref name="mandantId"/> die Mandantennummer in der Firma führt; gelöschte Einträge
        /// zählen nur mit <paramref name="mitGeloeschten"/>.
        /// </summary>
        public bool MandantennummerExists(int mdNrFirma, long firmaId, long mandantId, bool mitGeloeschten)
        {
            return LoadWhere<MandantFirmen>(mitGeloeschten, "mdnrfirma = @mdnrfirma AND firmaid = @firmaid AND mandantid <> @mandantid", mdNrFirma, firmaId, mandantId).Count > 0;
        }
    }
}
