using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die SEPA-Lastschriftmandate der Bankverbindungen (Tabelle <c>sepamandat</c>).
    /// </summary>
    public class SepaMandatManager : ManagerBase<SepaMandat>
    {
        public SepaMandatManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public SepaMandatManager(ManagerPool pool)
            : base(pool)
        {
        }

        public SepaMandatManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
