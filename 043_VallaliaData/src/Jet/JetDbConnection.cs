using System;
using System.Data;
using System.Data.Common;

namespace Vallalia.Data.Jet
{
    /// <summary>
    /// Schreibgeschützter Lesezugriff auf eine zentrale Datenbank. Führt Abfragen über die Verbindung aus, die
    /// <see cref="VallaliaDbConnection"/> für die Datenbank öffnet (Access-Datei oder Weiterleitung auf den Server).
    /// </summary>
    public sealed class JetDbConnection : IDisposable
    {
        private VallaliaDbConnection connection;

        [CLSCompliant(false)]
        public JetDbConnection(string laufwerk, VallaliaDbTypEnum dbTyp)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            connection = new VallaliaDbConnection(laufwerk, dbTyp, 0U, true);
        }

        /// <summary>
        /// Führt die Abfrage aus. Der Aufrufer gibt den Reader frei.
        /// </summary>
        public DbDataReader ExecuteReader(string sql, params object[] parameters)
        {
            if (connection == null)
                throw new ObjectDisposedException(nameof(JetDbConnection));
            return VallaliaDataConnector.ExecuteReader(connection, CommandBehavior.Default, sql, parameters);
        }

        public void Dispose()
        {
            connection?.Dispose();
            connection = null;
        }
    }
}
