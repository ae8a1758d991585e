/*
 * Wraps a COM connection object that a DbServer component, created on the named server, hands out;
 * all its members are called through reflection. The constructor asks the server object for a
 * connection to the given database and then releases the server object. ExecuteQuery runs SQL
 * remotely and copies the returned ADO recordset into a DataTable. Dispose or the finalizer
 * releases the connection, after which ExecuteQuery raises ObjectDisposedException.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Vallalia.Data
{
    /// <summary>
    /// Wraps a COM connection obtained from the VallaliaRemoteConnection.DbServer ProgID on
    /// serverName. All calls are late-bound.
    /// </summary>
    [DebuggerDisplay("{database} on {serverName}")]
    public class RemoteConnection : MarshalByRefObject, IDisposable
    {
        private const string dbServerProgId = "VallaliaRemoteConnection.DbServer";

        private object remoteConn;

        private readonly string serverName;
        private readonly string database;

        internal RemoteConnection(string serverName, string database)
        {
            // throwOnError makes a ProgID that is not registered on serverName fail here instead
            // of returning null.
            var t = Type.GetTypeFromProgID(RemoteConnection.dbServerProgId, serverName, throwOnError: true);
            var dbServer = Activator.CreateInstance(t);

            try
            {
                this.remoteConn = t.InvokeMember("GetRemoteConnection",
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod,
                    null, dbServer, new object[] { database });
                this.serverName = serverName;
                this.database = database;
            }
            catch (TargetInvocationException tiex)
            {
                if (tiex.InnerException != null)
                {
                    Logger.LogWarning("Can't use Remote Connection for {0} on {1}: {2}", database, serverName, tiex.InnerException.Message);
                    // After logging, the COM method's own exception is rethrown in place of the
                    // reflection wrapper, so callers see the real cause.
                    throw tiex.InnerException;
                }
                throw;
            }
            finally
            {
                // The server object is needed only to hand out the connection, so its COM
                // reference is released whether the call succeeds or fails.
                Marshal.ReleaseComObject(dbServer);
            }
        }

        ~RemoteConnection()
        {
            this.Dispose(false);
        }

        public DataTable ExecuteQuery(string query)
        {
            if (string.IsNullOrEmpty(query)) { throw new ArgumentException("Keine Abfrage angegeben."); }
            CheckState();

            try
            {
                var adoRecordset = this.remoteConn.GetType().InvokeMember("ExecuteQuery", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, this.remoteConn, new object[] { query });
                DataTable result = null;
                try
                {
                    result = new DataTable();
                    using (var da = new OleDbDataAdapter())
                    {
                        // The Fill overload taking an object reads an ADO Recordset into the
                        // table.
                        da.Fill(result, adoRecordset);
                    }
                    return result;
                }
                catch
                {
                    // A partly filled table is disposed before the error propagates. The recordset
                    // is released in every case.
                    result?.Dispose();
                    throw;
                }
                finally
                {
                    Marshal.ReleaseComObject(adoRecordset);
                }
            }
            catch (TargetInvocationException tiex)
            {
                // Unwraps reflection errors from the remote ExecuteQuery the same way as the
                // constructor does, but without logging.
                throw tiex.InnerException;
            }
        }

        private void CheckState()
        {
            if (this.remoteConn == null) { throw new ObjectDisposedException("RemoteConnection"); }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The null check makes repeated Dispose calls, and the finalizer after Dispose, do
            // nothing.
            if (this.remoteConn != null)
            {
                Marshal.ReleaseComObject(this.remoteConn);
                this.remoteConn = null;
            }
        }
    }
}
