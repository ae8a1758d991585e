using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Einträge der Listen eines Mandantenbestands (Zinsintervalle, Sondertilgungen, Sicherheiten,
    /// Versicherungen, Erfassungskorrekturen, Kostenstellen): Tabelle des Eintragstyps, Verweis auf den Bestand in der
    /// Spalte bestandbaseid.
    /// </summary>
    public class MdBestandPositionManager<T> : ManagerBase<T> where T : BaseObject
    {
        public MdBestandPositionManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MdBestandPositionManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die nicht gelöschten Einträge des Bestands, nach Id.</summary>
        public List<T> LoadBestand(long bestandId)
        {
            return LoadWhere("bestandbaseid = @BestandId", bestandId).Values.OrderBy(p => p.Id).ToList();
        }
    }
}
