using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Loads the outlines (table gliederungbase) as <see cref="GliederungBase"/>, their header data
    /// only, without positions. Written from its caller, the latent-tax placeholder, which reads
    /// an outline's number by id.
    /// </summary>
    public class GliederungBaseManager : ManagerBase<GliederungBase>
    {
        public GliederungBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GliederungBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GliederungBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
