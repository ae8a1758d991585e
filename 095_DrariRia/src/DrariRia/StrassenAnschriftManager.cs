using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Straßenanschriften (Tabelle <c>anschrift</c>, wie <see cref="AnschriftManager"/>).
    /// </summary>
    public class StrassenAnschriftManager : ManagerBase<StrassenAnschrift>
    {
        public StrassenAnschriftManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public StrassenAnschriftManager(ManagerPool pool)
            : base(pool)
        {
        }

        public StrassenAnschriftManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt das Land der Anschrift.
        /// </summary>
        public void LoadLand(StrassenAnschrift anschrift)
        {
            GetManager<AnschriftManager>().LoadLand<Land>(new Anschrift[] { anschrift }, null);
        }

        /// <summary>
        /// Lädt das Land der Anschrift; ist es schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadLand(Anschrift anschrift, bool reload)
        {
            if (anschrift == null)
                throw new System.ArgumentNullException(nameof(anschrift));
            if (anschrift.LandLoaded && !reload)
                return;
            GetManager<AnschriftManager>().LoadLand<Land>(new[] { anschrift }, null);
        }
    }
}
