using System;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="ElsterPoolLog"/> (die Protokolle eines ElsterPools).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class ElsterPoolLogManager : ManagerBase<ElsterPoolLog>
    {
        public ElsterPoolLogManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ElsterPoolLogManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ElsterPoolLogManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt den ElsterPool nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadElsterPool(ElsterPoolLog item, bool reload)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if ((item.ElsterPool != null && !reload) || item.ElsterPoolId <= 0)
                return;
            GetManager<ElsterPoolManager>().LoadList(new[] { item.ElsterPoolId }).TryGetValue(item.ElsterPoolId, out ElsterPool value);
            if (value == null)
                return;
            bool changed = item.Changed;
            item.ElsterPool = value;
            item.Changed = changed;
        }
    }
}
