using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Liest die Aktivierung der vallalia.fibu je Mandant (<see cref="MandantFibuAktiv"/>).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (VallaliaFibuAktivChecker).</remarks>
    public class MandantFibuAktivManager : ManagerBase<MandantFibuAktiv>
    {
        public MandantFibuAktivManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantFibuAktivManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MandantFibuAktivManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Aktivierung des Mandanten; <c>null</c>, wenn er nicht aktiviert ist.</summary>
        public MandantFibuAktiv LoadMandantFibuAktiv(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(a => a.Id).FirstOrDefault();
        }
    }
}
