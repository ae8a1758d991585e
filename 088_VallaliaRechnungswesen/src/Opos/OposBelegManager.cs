using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Verwaltet die offenen Posten (Belege) eines Kontos (Tabelle oposbeleg).</summary>
    /// <remarks>Gebraucht vom <see cref="OposBuchungManager"/>.</remarks>
    public class OposBelegManager : ManagerBase<OposBeleg>
    {
        public OposBelegManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public OposBelegManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Der Beleg des Mandanten zum Konto mit der Belegnummer (ohne Beachtung der Groß-/Kleinschreibung), sonst null.</summary>
        public OposBeleg FindBeleg(long mandantId, long kontoId, string belegnummer)
        {
            return LoadWhere("mandantid = @MandantId AND kontoid = @KontoId AND LOWER(belegnummer) = LOWER(@Belegnummer)",
                mandantId, kontoId, belegnummer ?? string.Empty).Values.OrderBy(b => b.Id).FirstOrDefault();
        }
    }
}
