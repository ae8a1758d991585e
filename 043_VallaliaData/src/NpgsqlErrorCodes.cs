using System;
using Npgsql;

namespace Vallalia.Data
{
    /// <summary>
    /// Auswertung der SQLSTATE-Codes von PostgreSQL.
    /// </summary>
    internal static class NpgsqlErrorCodes
    {
        /// <summary>
        /// Die Fehlerklasse: die ersten beiden Zeichen des SQLSTATE, z. B. "28" für Autorisierungsfehler.
        /// </summary>
        internal static string GetErrorClass(PostgresException ex)
        {
            if (ex == null)
                throw new ArgumentNullException(nameof(ex));
            string state = ex.SqlState;
            return state != null && state.Length >= 2 ? state.Substring(0, 2) : state;
        }
    }
}
