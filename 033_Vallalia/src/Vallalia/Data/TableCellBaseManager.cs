using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Data
{
    /// <summary>
    /// Verwaltungsklasse für die gespeicherten Zellen einer Tabelle (<see cref="TableCellBase"/>).
    /// </summary>
    public class TableCellBaseManager : ManagerBase<TableCellBase>
    {
        public TableCellBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public TableCellBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TableCellBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt die nicht gelöschten Einträge der Tabelle.</summary>
        public Dictionary<long, TableCellBase> LoadByTabelle(long tabelleId)
        {
            return LoadWhere("tabelleid = @TabelleId", tabelleId);
        }

        /// <summary>Markiert die Einträge der Tabelle als gelöscht, deren Id nicht in <paramref name="keepIds"/> steht.</summary>
        public void RemoveOthers(long tabelleId, IEnumerable<long> keepIds)
        {
            var keep = new HashSet<long>(keepIds);
            foreach (long id in LoadByTabelle(tabelleId).Keys.Where(id => !keep.Contains(id)).ToList())
                RemoveExisting(id);
        }
    }
}
