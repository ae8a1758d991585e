using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgGebDaten"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgGebDatenManager : ManagerBase<WgGebDaten>
    {
        public WgGebDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgGebDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgGebDatenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Jede gespeicherte Fassung bleibt in der Historientabelle (die Versionsliste der Anlagenbuchhaltung liest sie).</summary>
        protected override bool WritesHistory
        {
            get { return true; }
        }

        /// <summary>Lädt das Grundbuchamt (nach <see cref="WgGebDaten.GrundbuchamtId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadGrundbuchamt(WgGebDaten daten, bool reload = false)
        {
            if (daten == null || (daten.GrundbuchamtLoaded && !reload))
                return;
            bool changed = daten.Changed;
            if (daten.GrundbuchamtId > 0 && GetManager<DrariRia.GrundbuchamtManager>().LoadList(new[] { daten.GrundbuchamtId }).TryGetValue(daten.GrundbuchamtId, out DrariRia.Grundbuchamt amt))
                daten.Grundbuchamt = amt;
            daten.GrundbuchamtLoaded = true;
            daten.Changed = changed;
        }
    }
}
