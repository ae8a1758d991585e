using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Die datierten Daten der Steuerschlüssel (Tabelle steuerschluesseldaten), für <see cref="SteuerschluesselManager"/>.</summary>
    public class SteuerschluesseldatenManager : ManagerBase<Steuerschluesseldaten>
    {
        public SteuerschluesseldatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        internal List<Steuerschluesseldaten> LoadBySteuerschluessel(long[] ids)
        {
            return LoadWhere("steuerschluesselid IN (" + SachkontenManager.Placeholders("s", ids.Length) + ")", ids.Cast<object>().ToArray()).Values.ToList();
        }
    }
}
