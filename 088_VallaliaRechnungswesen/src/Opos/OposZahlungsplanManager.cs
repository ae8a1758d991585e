using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Verwaltet die Zahlungspläne der offenen Posten (Tabelle oposzahlungsplan).</summary>
    /// <remarks>Für diesen Build geschrieben; gebraucht vom <see cref="OposBuchungManager"/>.</remarks>
    public class OposZahlungsplanManager : ManagerBase<OposZahlungsplan>
    {
        public OposZahlungsplanManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public OposZahlungsplanManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die Zahlungspläne des Belegs, nach Id geordnet.</summary>
        public List<OposZahlungsplan> LoadByBeleg(long oposBelegId)
        {
            return LoadWhere("oposbelegid = @OposBelegId", oposBelegId).Values.OrderBy(z => z.Id).ToList();
        }
    }
}
