using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgPositionAfaArt"/>.
    /// </summary>
    public class WgPositionAfaArtManager : ManagerBase<WgPositionAfaArt>
    {
        public WgPositionAfaArtManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgPositionAfaArtManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgPositionAfaArtManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
