using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Umsatzsteuersätze der Länder (<see cref="UmsatzsteuerLand"/>).
    /// </summary>
    /// <remarks>Gebraucht von <see cref="LandManager"/>.LoadUmsatzsteuerList.</remarks>
    public class UmsatzsteuerLandManager : ManagerBase<UmsatzsteuerLand>
    {
        public UmsatzsteuerLandManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UmsatzsteuerLandManager(ManagerPool pool)
            : base(pool)
        {
        }

        public UmsatzsteuerLandManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Umsatzsteuersätze des Landes, nach Gültig-ab geordnet.</summary>
        public List<UmsatzsteuerLand> LoadByLand(long landId)
        {
            return LoadWhere("landid = @LandId", landId).Values.OrderBy(u => u.GueltigAb).ToList();
        }
    }
}
