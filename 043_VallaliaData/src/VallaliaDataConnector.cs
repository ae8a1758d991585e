/*
 * Static helpers that run SQL through commands made by VallaliaConnection.CreateCommand from
 * parameterized text: filling DataSets and returning readers, scalars and affected-row counts,
 * plus a COM-based remote query and a per-server last-identity lookup. Most helpers use a
 * connection owned by the caller and dispose only their command and adapter. The exception is the
 * obsolete GetDataSet chain, which gets its own connection and closes it in finally. The overloads
 * marked Obsolete with error set to true make any calling code fail to compile.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Vallalia.Data
{
  /// <summary>
  /// Encapsulation layer for particular db drivers.
  /// Back-On implementation for VallaliaDatabaseConnection.
  /// </summary>
  public static class VallaliaDataConnector
  {
    #region GetDataSet overrides

    /// <summary>
    /// These overloads forward to one another: a string token and an enum are converted through
    /// VallaliaDbDefinition, and a missing MandantVorgang becomes 0U.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Überladung mit Laufwerk verwenden.", true)]
    public static DataSet GetDataSet(VallaliaDbTypEnum DbTyp, string SQL)
    {
      return GetDataSet(DbTyp, 0U, SQL);
    }

    [CLSCompliant(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Überladung mit Laufwerk verwenden.", true)]
    public static DataSet GetDataSet(VallaliaDbTypEnum DbTyp, uint MandantVorgang, string SQL)
    {
      return GetDataSet(VallaliaDbDefinition.GetDbToken(DbTyp), MandantVorgang, SQL);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Überladung mit Laufwerk verwenden.", true)]
    public static DataSet GetDataSet(string DbTyp, string SQL)
    {
      return GetDataSet(DbTyp, 0U, SQL);
    }

    [CLSCompliant(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Überladung mit Laufwerk verwenden.", true)]
    public static DataSet GetDataSet(string dbTyp, uint mandantVorgang, string sqlQuery, params object[] parameters)
    {
      return GetDataSet(VallaliaDbDefinition.GetDbTyp(dbTyp), mandantVorgang, sqlQuery, parameters);
    }

    [CLSCompliant(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Überladung mit Laufwerk verwenden.", true)]
    public static DataSet GetDataSet(VallaliaDbTypEnum dbTyp, uint mandantVorgang, string sqlQuery, params object[] parameters)
    {
      // The connection comes from VallaliaConnection and is closed in finally whether Fill
      // succeeds or throws; the adapter is built for cmd.Connection.
      var conn = VallaliaConnection.GetConnection(dbTyp, mandantVorgang);
      try {
        using (var cmd = VallaliaConnection.CreateCommand(conn, sqlQuery, parameters)) {
          using (var adapt = VallaliaConnection.GetDataAdapter(cmd.Connection)) {
            var ds = new DataSet();
            adapt.SelectCommand = cmd;
            adapt.Fill(ds);
            return ds;
          }
        }
      }
      catch {
        throw;
      }
      finally {
        conn.Close();
      }
    }

    public static DataSet GetDataSet(VallaliaDbConnection conn, string sqlQuery, params object[] parameters)
    {
      // The caller's connection is left as it was; DbDataAdapter.Fill opens a closed connection
      // itself and closes it again afterwards.
      using (var cmd = VallaliaConnection.CreateCommand(conn, sqlQuery, parameters)) {
        using (var adapt = VallaliaConnection.GetDataAdapter(conn)) {
          var ds = new DataSet();
          adapt.SelectCommand = cmd;
          adapt.Fill(ds);
          return ds;
        }
      }
    }

    #endregion GetDataSet overrides

    #region ExecuteReader

    public static DbDataReader ExecuteReader(DbConnection connection, string parametrizedCommandText, params object[] parameters)
    {
      return ExecuteReader(connection, CommandBehavior.Default, parametrizedCommandText, parameters);
    }

    /// <summary>
    /// The command is disposed when the method returns, but the reader is handed back and the
    /// caller must dispose it; passing CommandBehavior.CloseConnection also closes the connection
    /// along with the reader.
    /// </summary>
    public static DbDataReader ExecuteReader(DbConnection connection, CommandBehavior behaviour, string parametrizedCommandText, params object[] parameters)
    {
      using (DbCommand command = VallaliaConnection.CreateCommand(connection, parametrizedCommandText, parameters)) {
        return command.ExecuteReader(behaviour);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("ExecuteReader(DbConnection, CommandBehavior, string, params object[]) verwenden.", true)]
    public static DbDataReader ExecuteReader(DbConnection connection, string parametrizedCommandText, CommandBehavior behaviour, params object[] parameters)
    {
      return VallaliaConnection.CreateCommand(connection, parametrizedCommandText, parameters).ExecuteReader(behaviour);
    }

    #endregion ExecuteReader

    #region ExecuteScalar

    public static object ExecuteScalar(DbConnection connection, string parametrizedCommandText, params object[] parameters)
    {
      return ExecuteScalar(connection, null, parametrizedCommandText, parameters);
    }

    /// <summary>
    /// A null transaction leaves the command's Transaction unset. The raw value of the first column
    /// of the first row is returned, or null if there is no row.
    /// </summary>
    public static object ExecuteScalar(DbConnection connection, DbTransaction transaction, string parametrizedCommandText, params object[] parameters)
    {
      using (DbCommand command = VallaliaConnection.CreateCommand(connection, parametrizedCommandText, parameters)) {
        if (transaction != null) {
          command.Transaction = transaction;
        }

        return command.ExecuteScalar();
      }
    }

    #endregion ExecuteScalar

    #region ExecuteScalar Int

    //
    // Methoden zum Ausführen eines parametrisierten Befehls mit einem Ergebnis und Übergabe der Parameter als Parameterarray.
    //

    public static int ExecuteScalarInt(VallaliaDbConnection connection, string parametrizedCommandText, params object[] parameters)
    {
      using (DbCommand command = VallaliaConnection.CreateCommand(connection, parametrizedCommandText, parameters)) {
        object scalar = command.ExecuteScalar();
        // No row (null) and SQL NULL (DBNull) both give 0, so a result of 0 cannot be told apart
        // from a real zero. Convert.ToInt32 throws on non-numeric values and on values that do not
        // fit, for example an OverflowException for a value above int.MaxValue.
        if ((scalar != null) && !(scalar is DBNull)) {
          return Convert.ToInt32(scalar);
        }

        return 0;
      }
    }

    public static int ExecuteScalarInt(DbConnection connection, string parametrizedCommandText, params object[] parameters)
    {
      using (DbCommand command = VallaliaConnection.CreateCommand(connection, parametrizedCommandText, parameters)) {
        object scalar = command.ExecuteScalar();
        // Same rules as the VallaliaDbConnection overload: no row or NULL gives 0.
        if ((scalar != null) && !(scalar is DBNull)) {
          return Convert.ToInt32(scalar);
        }

        return 0;
      }
    }

    /// <summary>
    /// Same rules with Convert.ToInt64, so values above int.MaxValue, for example 3000000000, are
    /// returned without overflow.
    /// </summary>
    public static long ExecuteScalarLong(DbConnection connection, string parametrizedCommandText, params object[] parameters)
    {
      using (DbCommand command = VallaliaConnection.CreateCommand(connection, parametrizedCommandText, parameters)) {
        object scalar = command.ExecuteScalar();
        if ((scalar != null) && !(scalar is DBNull)) {
          return Convert.ToInt64(scalar);
        }

        return 0L;
      }
    }

    #endregion ExecuteScalar Int

    #region ExecuteNonQuery

    /// <summary>
    /// Ausführung eines parametrisierten SQL-Befehls ohne Ergebnis.
    /// </summary>
    /// <returns>Anzahl der betroffenen Datensätze.</returns>
    public static int ExecuteNonQuery(DbConnection connection, string parametrizedCommandText, params object[] parameters)
    {
      using (DbCommand command = VallaliaConnection.CreateCommand(connection, parametrizedCommandText, parameters)) {
        return command.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Ausführung eines parametrisierten SQL-Befehls ohne Ergebnis.
    /// </summary>
    /// <returns>Anzahl der betroffenen Datensätze.</returns>
    public static int ExecuteNonQuery(DbTransaction transaction, string parametrizedCommandText, params object[] parameters)
    {
      if (transaction == null) {
        throw new ArgumentNullException(nameof(transaction));
      }

      // Taking the connection from the transaction means the command always runs on the connection
      // that owns the transaction.
      using (DbCommand command = VallaliaConnection.CreateCommand(transaction.Connection, parametrizedCommandText, parameters)) {
        command.Transaction = transaction;
        return command.ExecuteNonQuery();
      }
    }

    #endregion ExecuteNonQuery

    #region Remote Data Access

    public static DataTable ExecuteRemoteQuery(string serverName, string remoteDbName, string query)
    {
      if (String.IsNullOrEmpty(serverName)) {
        throw new ArgumentException("Kein Servername angegeben.", nameof(serverName));
      }

      if (String.IsNullOrEmpty(remoteDbName)) {
        throw new ArgumentException("Kein Datenbankname angegeben.", nameof(remoteDbName));
      }

      if (String.IsNullOrEmpty(query)) {
        throw new ArgumentException("Keine Abfrage angegeben.", nameof(query));
      }

      // The ProgID is looked up on the machine named serverName. Both a missing registration here
      // and a failed activation below return null instead of throwing; other errors reach the
      // caller.
      Type remoteQueriyingType = Type.GetTypeFromProgID("VallaliaRemoteConnection.DbServer", serverName);
      if (remoteQueriyingType == null) {
        // Remote query not available...
        return null;
      }

      object remoteQueryObject;
      try {
        remoteQueryObject = Activator.CreateInstance(remoteQueriyingType);
      }
      catch (COMException) {
        // Die Class Factory der ProgID ist auf dem Zielrechner nicht registriert.
        return null;
      }

      try {
        // ExecuteQuery is called late-bound with the database name and the query. Its result goes
        // to OleDbDataAdapter.Fill(DataTable, object), which reads an ADO Recordset.
        object rs = remoteQueriyingType.InvokeMember("ExecuteQuery", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null,
            remoteQueryObject, new object[] { remoteDbName, query });
        try {
          var result = new DataTable();
          using (var adapter = new OleDbDataAdapter()) {
            adapter.Fill(result, rs);
          }

          return result;
        }
        finally {
          // Both COM objects are released in nested finally blocks, the result first and then the
          // server object, even when Fill throws.
          Marshal.ReleaseComObject(rs);
        }
      }
      finally {
        Marshal.ReleaseComObject(remoteQueryObject);
      }
    }

    #endregion Remote Data Access

    #region Letzter AutoID Wert abfragen

    public static int GetLastAutoIdValue(VallaliaDbConnection connection)
    {
      if (connection == null) {
        throw new ArgumentNullException(nameof(connection));
      }

      string sqlCmd;
      // Each query returns the last id generated on the current session, so this must run on the
      // same connection right after the insert. The value goes through ExecuteScalarInt, so a NULL
      // result gives 0 and a value above int.MaxValue throws.
      switch (connection.ServerType) {
        case ServerTypes.Access:
        case ServerTypes.MSSQL:
          sqlCmd = "SELECT @@IDENTITY";
          break;
        case ServerTypes.MySQL:
          sqlCmd = "SELECT LAST_INSERT_ID()";
          break;
        case ServerTypes.PostgreSQL:
          sqlCmd = "SELECT lastval()";
          break;
        default:
          throw new NotSupportedException(String.Format("Datenbanktyp {0} wird nicht unterstützt.", connection.ServerType));
      }

      return ExecuteScalarInt(connection, sqlCmd);
    }

    #endregion Letzter AutoID Wert abfragen
  }
}
