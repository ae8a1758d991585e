using System;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="ElsterLog"/> (die Elster-Übertragungen einer Steuerberechnung).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class ElsterLogManager : ManagerBase<ElsterLog>
    {
        public ElsterLogManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ElsterLogManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ElsterLogManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Steuerberechnung nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadBerechnung(ElsterLog item, bool reload)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if ((item.Berechnung != null && !reload) || item.BerechnungId <= 0)
                return;
            GetManager<SteuerBerechnungManager>().LoadList(new[] { item.BerechnungId }).TryGetValue(item.BerechnungId, out SteuerBerechnung value);
            if (value == null)
                return;
            bool changed = item.Changed;
            item.Berechnung = value;
            item.Changed = changed;
        }
    }
}
