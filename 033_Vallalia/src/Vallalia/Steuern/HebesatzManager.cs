using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltet die Hebesätze der Gemeinden (Tabelle <c>hebesatz</c>); ihre Zuordnung zu den Gemeinden mit
    /// Gültigkeitszeitraum hält der GemeindeManager.
    /// </summary>
    /// <remarks>Für diesen Build aus dem Aufrufer geschrieben (098 Updater.UpdateGemHebesaetze: LoadList, InsertNew,
    /// UpdateExisting des Basismanagers).</remarks>
    public class HebesatzManager : ManagerBase<Hebesatz>
    {
        public HebesatzManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public HebesatzManager(ManagerPool pool)
            : base(pool)
        {
        }

        public HebesatzManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
