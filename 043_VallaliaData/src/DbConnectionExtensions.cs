/*
 * Provides PostgreSQL-aware helpers on connections and transactions: parametrised query shortcuts
 * that forward to VallaliaDataConnector, checks for server extensions and for the levenshtein
 * function, and command factories. The extension checks accept a bare NpgsqlConnection or a
 * VallaliaDbConnection whose BaseConnection is one, and answer false for other providers. Every
 * command factory returns null for a null connection or transaction. The cancellable variant
 * unwraps to the Npgsql connection and wraps the new command in an AutoCancelCommand.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using Npgsql;

namespace Vallalia.Data
{
    public static class DbConnectionExtensions
    {
        /// <summary>Führt eine parametrisierte Abfrage aus (Platzhalter @Name, Werte der Reihe nach).</summary>
        public static DbDataReader ExecuteReader(this DbConnection connection, string parametrizedCommandText, params object[] parameters)
        {
            return VallaliaDataConnector.ExecuteReader(connection, parametrizedCommandText, parameters);
        }

        /// <summary>Führt eine parametrisierte Abfrage mit dem angegebenen <see cref="CommandBehavior"/> aus.</summary>
        public static DbDataReader ExecuteReader(this DbConnection connection, CommandBehavior behaviour, string parametrizedCommandText, params object[] parameters)
        {
            return VallaliaDataConnector.ExecuteReader(connection, behaviour, parametrizedCommandText, parameters);
        }

        /// <summary>Führt eine parametrisierte Abfrage mit einem int-Ergebnis aus; keine Zeile oder NULL gibt 0.</summary>
        public static int ExecuteScalarInt(this DbConnection connection, string parametrizedCommandText, params object[] parameters)
        {
            return VallaliaDataConnector.ExecuteScalarInt(connection, parametrizedCommandText, parameters);
        }

        /// <summary>Führt eine parametrisierte Abfrage mit einem long-Ergebnis aus; keine Zeile oder NULL gibt 0.</summary>
        public static long ExecuteScalarLong(this DbConnection connection, string parametrizedCommandText, params object[] parameters)
        {
            return VallaliaDataConnector.ExecuteScalarLong(connection, parametrizedCommandText, parameters);
        }

        #region Extension methods.

        public static bool SupportsCreateExtension(this DbConnection connection)
        {
            if (connection is NpgsqlConnection npgsqlConnection)
            {
                // The static type NpgsqlConnection makes this call bind to the private overload
                // below rather than back to this method.
                return SupportsCreateExtension(npgsqlConnection);
            }

            if (connection is VallaliaDbConnection vallaliaConnection && vallaliaConnection.BaseConnection is NpgsqlConnection baseNpgsqlConnection)
            {
                return SupportsCreateExtension(baseNpgsqlConnection);
            }

            return false;
        }

        private static bool SupportsCreateExtension(NpgsqlConnection connection)
        {
            // CREATE EXTENSION and the pg_extension catalogue exist from PostgreSQL 9.1 on, so a
            // 9.0 server compares below the threshold and reports false, while 9.6 passes.
            return connection?.PostgreSqlVersion >= new Version(9, 1);
        }

        public static bool IsExtensionInstalled(this DbConnection connection, string extensionName)
        {
            if (connection is NpgsqlConnection npgsqlConnection)
            {
                return IsExtensionInstalled(npgsqlConnection, extensionName);
            }

            if (connection is VallaliaDbConnection vallaliaConnection && vallaliaConnection.BaseConnection is NpgsqlConnection baseNpgsqlConnection)
            {
                return IsExtensionInstalled(baseNpgsqlConnection, extensionName);
            }

            return false;
        }

        private static bool IsExtensionInstalled(NpgsqlConnection connection, string extensionName)
        {
            // Checking the version first keeps the query away from servers that lack pg_extension.
            if (!SupportsCreateExtension(connection))
            {
                return false;
            }

            using (var command = connection.CreateCommand(@"SELECT EXISTS (SELECT 1 FROM pg_extension WHERE extname = @name)"))
            {
                // The parameter is named "name" without the @ and is matched to @name in the text;
                // because a name is given, AddParameter generates none.
                var parameter = command.AddParameter(DbType.String, "name");
                parameter.Value = extensionName;
                // ExecuteScalar returns the boxed EXISTS result, and only a boxed true counts, so
                // null or DBNull yield false.
                return Equals(command.ExecuteScalar(), true);
            }
        }

        #endregion

        #region Command extension methods.

        public static DbCommand CreateCommand(
            this DbConnection connection,
            string            commandText,
            CommandType       commandType = CommandType.Text)
        {
            if (connection == null)
            {
                return null;
            }

            var command = connection.CreateCommand();
            // A null or empty text leaves CommandText as the provider created it, so the caller
            // can set it later.
            if (!string.IsNullOrEmpty(commandText)) command.CommandText = commandText;
            command.CommandType = commandType;
            return command;
        }

        public static DbCommand CreateCommand(
            this DbTransaction transaction,
            string             commandText,
            CommandType        commandType = CommandType.Text)
        {
            if (transaction == null)
            {
                return null;
            }

            // The command is created on the transaction's own connection and then assigned the
            // transaction, so its statements run inside it.
            var command = CreateCommand(transaction.Connection, commandText, commandType);
            command.Transaction = transaction;
            return command;
        }

        public static DbCommand CreateCommand(
            this DbConnection  connection,
            string             commandText,
            CommandType        commandType,
            CancellationToken  cancellationToken = default(CancellationToken))
        {
            if (connection == null)
            {
                return null;
            }

            // A VallaliaDbConnection is replaced by its BaseConnection before the type check, so
            // only the underlying provider decides whether cancellation is supported.
            if (connection is VallaliaDbConnection vallaliaConnection) connection = vallaliaConnection.BaseConnection;
            if (!(connection is NpgsqlConnection))
            {
                throw new NotSupportedException("Abbrechen wird nur von NpgsqlConnection Verbindungen unterstützt.");
            }

            // Both CreateCommand overloads fit this two-argument call, but C# prefers the
            // candidate that needs no default filled in, so this call binds to the overload
            // without a token instead of recursing.
            var command = connection.CreateCommand(commandText, commandType);
            return new AutoCancelCommand(command, cancellationToken);
        }

        public static bool SupportsLevenshtein(this DbConnection connection)
        {
            if (connection == null) return false;

            // The match requires both the function name and its exact two-argument signature in
            // proargtypes, so other levenshtein overloads do not count; as in the extension check,
            // only a boxed true result returns true.
            using (var cmd = connection.CreateCommand(@"SELECT EXISTS(SELECT 1 FROM pg_proc WHERE proname = 'levenshtein' AND proargtypes='25 25')"))
            {
                return Equals(cmd.ExecuteScalar(), true);
            }
        }

        #endregion
    }
}
