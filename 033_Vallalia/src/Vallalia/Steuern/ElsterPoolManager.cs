using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="ElsterPool"/> (die ElsterPools der Mandanten).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class ElsterPoolManager : ManagerBase<ElsterPool>
    {
        public ElsterPoolManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ElsterPoolManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ElsterPoolManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt den Mandanten nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(ElsterPool item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
