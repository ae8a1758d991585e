using System;
using System.Data.Common;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Anschriften (Straßen- und Postfachanschriften, beide in der Tabelle <c>anschrift</c>).
    /// </summary>
    public class AnschriftManager : ManagerBase<Anschrift>
    {
        public AnschriftManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AnschriftManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AnschriftManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Eine Postfachanschrift für Zeilen mit Postfach, sonst eine Straßenanschrift.
        /// </summary>
        protected override Anschrift CreateObject(DbDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (string.Equals(reader.GetName(i), "postfach", StringComparison.OrdinalIgnoreCase))
                    return reader.IsDBNull(i) ? (Anschrift)new StrassenAnschrift() : new PostfachAnschrift();
            }
            return new StrassenAnschrift();
        }
    }
}
