/*
 * Watches every assembly loaded into the current AppDomain after construction and, when the exact
 * Vallalia.Connector identity appears, looks up ReleaseOleDbPool(bool) on its
 * VallaliaConnectionPool type by reflection. Dispose later calls that method with true. If the
 * connector never loads, or loads before this instance subscribes, Dispose does nothing.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Vallalia.Interop
{
    /// <summary>
    /// DbConnectionManager merkt sich beim Laden von Vallalia.Connector die Freigabemethode des
    /// DB-Verbindungspools und gibt den Pool frei, sobald der IPC-Server beendet wird.
    /// </summary>
    internal sealed class DbConnectionManager : IDisposable
    {
        /// <summary>
        /// Stays null until the matching connector loads and exposes the method; Dispose skips the
        /// release while it is null.
        /// </summary>
        private MethodInfo release;

        internal DbConnectionManager()
        {
            // Because subscription happens here, assemblies loaded before construction are never
            // examined.
            AppDomain.CurrentDomain.AssemblyLoad += OnAssemblyLoad;
        }

        #region interner Code

        #region Ereignisse

        private void OnAssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            // Reflection-only loads cannot run code, so they are ignored.
            if (args.LoadedAssembly.ReflectionOnly)
                return;

            // Ordinal comparison of the full strong name; any other version or key token is
            // skipped without a trace message.
            if (string.Equals(args.LoadedAssembly.FullName, "Vallalia.Connector, Version=1.0.0.0, Culture=neutral, PublicKeyToken=096a1cc959974f57"))
            {
                var connectionPoolType = args.LoadedAssembly.GetType("Vallalia.Data.VallaliaConnectionPool", false);
                if (connectionPoolType == null)
                {
                    Trace.TraceError("Unbekannte Version von Vallalia.Connector.dll.");
                    return;
                }
                // Matches only a public overload with a single bool parameter; otherwise GetMethod
                // returns null.
                release = connectionPoolType.GetMethod("ReleaseOleDbPool", new Type[] { typeof(bool) });
                if (release == null)
                    Trace.TraceError("Unbekannte Version von Vallalia.Connector.dll.");
            }
        }

        #endregion

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (release != null)
            {
                try
                {
                    // Invoked with no target instance; any exception, including a reflection
                    // failure, is only traced, so Dispose does not throw from here.
                    release.Invoke(null, new object[] { true });
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Fehler beim Beenden der Datenbankverbindungen: {0}", ex);
                }
            }
        }

        #endregion
    }
}
