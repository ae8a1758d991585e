using System;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Manager of the table <see cref="ElsterPoolLog"/> (the logs of an ElsterPool).
    /// </summary>
    /// <remarks>Derived from its callers (073 DokumentReflector).</remarks>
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
        /// Loads the ElsterPool by its Id; a reference already loaded only with <paramref name="reload"/>. The Changed state is kept.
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
