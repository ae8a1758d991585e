using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Manages the municipalities' tax rates (Hebesätze, table <c>hebesatz</c>); their assignment to the municipalities with
    /// period of validity is kept by the GemeindeManager.
    /// </summary>
    /// <remarks>Derived from its caller (098 Updater.UpdateGemHebesaetze: LoadList, InsertNew,
    /// UpdateExisting of the base manager).</remarks>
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
