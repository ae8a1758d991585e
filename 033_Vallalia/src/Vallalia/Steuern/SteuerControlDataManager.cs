using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="SteuerControlData"/> (die Berechnungsdokumente je Mandant, Jahr und Bereich).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class SteuerControlDataManager : ManagerBase<SteuerControlData>
    {
        public SteuerControlDataManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public SteuerControlDataManager(ManagerPool pool)
            : base(pool)
        {
        }

        public SteuerControlDataManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt den Mandanten nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(SteuerControlData item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
