using System;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="ElsterBescheid"/> (die zurückübermittelten Bescheiddaten einer Steuerberechnung).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class ElsterBescheidManager : ManagerBase<ElsterBescheid>
    {
        public ElsterBescheidManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ElsterBescheidManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ElsterBescheidManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Steuerberechnung nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadBerechnung(ElsterBescheid item, bool reload)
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
