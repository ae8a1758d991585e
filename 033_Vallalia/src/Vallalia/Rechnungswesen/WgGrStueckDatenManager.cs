using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgGrStueckDaten"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgGrStueckDatenManager : ManagerBase<WgGrStueckDaten>
    {
        public WgGrStueckDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgGrStueckDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgGrStueckDatenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Jede gespeicherte Fassung bleibt in der Historientabelle (die Versionsliste der Anlagenbuchhaltung liest sie).</summary>
        protected override bool WritesHistory
        {
            get { return true; }
        }

        /// <summary>Lädt das Grundbuchamt (nach <see cref="WgGrStueckDaten.GrundbuchamtId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadGrundbuchamt(WgGrStueckDaten daten, bool reload = false)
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
