using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

using Vallalia.Data;
using DrariRia;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Stellt eine Preisgruppe dar für die dritte Preisebene.
    /// </summary>
    public class Preisgruppe
    {
        /// <summary>
        /// Ruft die ID ab oder legt diese fest.
        /// </summary>
        [System.CLSCompliant(false)]
        public uint Id { get; set; }

        /// <summary>
        /// Ruft die Bezeichnung ab oder legt diese fest.
        /// </summary>
        public string Bezeichnung { get; set; }
    }

    /// <summary>
    /// Verwaltung von Preisgruppenobjekten.
    /// </summary>
    public class PreisgruppenManager
    {
        /// <summary>
        /// Lädt alle vorhandenen Preisgruppen.
        /// </summary>
        [CLSCompliant(false)]
        public static List<T> LoadPreisgruppen<T>(string laufwerk)
            where T : Preisgruppe, new()
        {
            // The list is filled before the connection is disposed. Returning the lazy sequence
            // directly would read from a closed connection.
            using (VallaliaDbConnection adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vcfg, true))
            {
                return new List<T>(LoadPreisgruppen<T>(adr));
            }
        }

        /// <summary>
        /// Lädt alle vorhandenen Preisgruppen.
        /// </summary>
        public static IEnumerable<T> LoadPreisgruppen<T>(VallaliaDbConnection vcfg)
            where T : Preisgruppe, new()
        {
            const string Sql =
                "SELECT " +
                "ID, " +
                "Bezeichnung " +
                "FROM Preisgruppen" +
                " ORDER BY ID ASC";

            // The query runs lazily on first enumeration. The reader stays open until enumeration
            // ends or the enumerator is disposed, so vcfg must stay open until then.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vcfg, Sql))
            {
                while (reader.Read())
                {
                    T result = new T();
                    result.Id = VallaliaSQLValues.GetUInt(reader, 0);
                    result.Bezeichnung = VallaliaSQLValues.GetString(reader, 1);
                    yield return result;
                }
            }
        }
    }
}
