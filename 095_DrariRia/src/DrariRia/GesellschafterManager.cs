using System;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Gesellschafter der Mandanten (Tabelle <c>gesellschafterbase</c>); ihre Beteiligung am Mandanten
    /// ist eine datierte Zuordnung des Mandanten (siehe <see cref="MandantManager.LoadGesellschafter"/>).
    /// </summary>
    public class GesellschafterManager : ManagerBase<GesellschafterBase>
    {
        public GesellschafterManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GesellschafterManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GesellschafterManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Legt einen neuen (noch nicht gespeicherten) Gesellschafter des Mandanten an, mit der nächsten Nummer nach der
        /// höchsten seiner Gesellschafter (auch der gelöschten).
        /// </summary>
        public Gesellschafter CreateNewGesellschafter(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (!mandant.GesellschafterLoaded)
                GetManager<MandantManager>().LoadGesellschafter(mandant);
            int nummer = 0;
            foreach (StichtagZuordnung<GesellschafterBase> zuordnung in mandant.Gesellschafter)
            {
                if (zuordnung.Eigenschaft != null && zuordnung.Eigenschaft.Nummer > nummer)
                    nummer = zuordnung.Eigenschaft.Nummer;
            }
            return new Gesellschafter(mandant, nummer + 1);
        }

        /// <summary>
        /// Lädt die Person des Gesellschafters mit ihren Daten; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadPerson(GesellschafterBase gesellschafter, bool reload)
        {
            if (gesellschafter == null)
                throw new ArgumentNullException(nameof(gesellschafter));
            if (gesellschafter.PersonLoaded && !reload && (gesellschafter.Person != null || gesellschafter.PersonId == 0))
                return;
            Person person = gesellschafter.PersonId == 0 ? null : GetManager<PersonManager>().LoadPerson(gesellschafter.PersonId);
            gesellschafter.SetPerson(person, true);
            gesellschafter.PersonLoaded = true;
        }
    }
}
