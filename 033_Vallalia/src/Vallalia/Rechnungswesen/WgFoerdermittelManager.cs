using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgFoerdermittel"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgFoerdermittelManager : ManagerBase<WgFoerdermittel>
    {
        public WgFoerdermittelManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgFoerdermittelManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgFoerdermittelManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt den Förderer (nach <see cref="WgFoerdermittel.FoerdererId"/>); schon geladen nur mit <paramref name="reload"/>.</summary>
        public void LoadFoerderer(WgFoerdermittel foerdermittel, bool reload = false)
        {
            if (foerdermittel == null || (foerdermittel.FoerdererLoaded && !reload))
                return;
            bool changed = foerdermittel.Changed;
            if (foerdermittel.FoerdererId > 0 && GetManager<DrariRia.PersonManager>().LoadPersonen(new[] { foerdermittel.FoerdererId }, false).TryGetValue(foerdermittel.FoerdererId, out DrariRia.Person person))
                foerdermittel.Foerderer = person;
            foerdermittel.FoerdererLoaded = true;
            foerdermittel.Changed = changed;
        }
    }
}
