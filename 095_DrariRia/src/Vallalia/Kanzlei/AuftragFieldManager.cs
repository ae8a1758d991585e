using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Verwaltet die Definitionen der eigenen Eingabefelder der Aufträge (Tabelle der <see cref="AuftragFieldDefBase"/>).
    /// Geschrieben nach den Aufrufern (<see cref="AuftragFieldDefDialog"/>); im ersten Stand nicht enthalten.
    /// </summary>
    public class AuftragFieldManager : ManagerBase<AuftragFieldDefBase>
    {
        public AuftragFieldManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AuftragFieldManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AuftragFieldManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Speichert die Felddefinitionen: neue werden angelegt, geänderte zurückgeschrieben, gelöschte als gelöscht markiert.
        /// </summary>
        public void SaveFieldDefs(IEnumerable<AuftragFieldDef> fieldDefs)
        {
            foreach (AuftragFieldDef def in new List<AuftragFieldDef>(fieldDefs))
                Save(def);
        }
    }
}
