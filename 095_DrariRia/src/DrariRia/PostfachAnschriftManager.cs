using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Postfachanschriften (Tabelle <c>anschrift</c>, wie <see cref="AnschriftManager"/>).
    /// </summary>
    public class PostfachAnschriftManager : ManagerBase<PostfachAnschrift>
    {
        public PostfachAnschriftManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public PostfachAnschriftManager(ManagerPool pool)
            : base(pool)
        {
        }

        public PostfachAnschriftManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt das Land der Anschrift.
        /// </summary>
        public void LoadLand(PostfachAnschrift anschrift)
        {
            GetManager<AnschriftManager>().LoadLand<Land>(new Anschrift[] { anschrift }, null);
        }
    }
}
