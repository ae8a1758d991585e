using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Warenwirtschaft
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="FakturaRechnungsBase"/> (die Faktura-Rechnungen).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class FakturaRechnungsBaseManager : ManagerBase<FakturaRechnungsBase>
    {
        public FakturaRechnungsBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FakturaRechnungsBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public FakturaRechnungsBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt den Mandanten nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(FakturaRechnungsBase item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
