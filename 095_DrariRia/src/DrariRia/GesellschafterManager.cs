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
    }
}
