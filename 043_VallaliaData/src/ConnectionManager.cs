/*
 * Tracks open connections by hash code and disposes connections on a worker thread. DisposeAsync
 * queues a connection and starts the worker if none is registered. The worker dequeues until the
 * queue is empty, disposes each base connection and drops it from tracking if it was open. It then
 * clears disposeThread under the queue lock, so a later call starts a new worker. PerformDispose
 * waits briefly for that worker or starts one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Data.Common;

namespace Vallalia.Data
{
    /// <summary>
    /// Provides connection related functionalities independant from database type.
    /// </summary>
    internal static class ConnectionManager
    {
        internal const int MaximumAllowedOpenConnections = 48;
        /// <summary>
        /// Maximum allowed difference of length between connection pool and queue. 
        /// </summary>
        internal const int MaximumQueueLength = 13;
        /// <summary>
        /// Upper bound in milliseconds for the Join in PerformDispose; after it the caller
        /// continues even if the worker is still disposing.
        /// </summary>
        internal const int MillisecondsToWait = 200;

        /// <summary>
        /// Pending connections for the worker; also the lock object that guards disposeThread, so
        /// registering and clearing the worker are serialized with enqueues.
        /// </summary>
        private static Queue<VallaliaDbConnection> queue;
        private static Dictionary<int, ConnectionDebugInfo> openConnections;
        private static volatile System.Threading.Thread disposeThread;

        static ConnectionManager()
        {
            queue = new Queue<VallaliaDbConnection>();
            openConnections = new Dictionary<int, ConnectionDebugInfo>();
        }

        internal static void AddConnection(VallaliaDbConnection connection)
        {
            ConnectionDebugInfo debugInfo = new ConnectionDebugInfo(connection);
            lock (openConnections)
            {
                // Dictionary.Add throws ArgumentException if a connection with the same hash code
                // is already tracked.
                openConnections.Add(debugInfo.GetHashCode(), debugInfo);
            }
        }

        internal static void RemoveConnection(VallaliaDbConnection connection)
        {
            lock (openConnections)
            {
                ConnectionDebugInfo debugInfo = new ConnectionDebugInfo(connection);
                openConnections.Remove(debugInfo.GetHashCode());
            }
        }

        /// <summary>
        /// Erstellt einen asynchronen dispose-thread, welcher die Datenbankverbindungen im Hintergrund disposed
        /// </summary>
        internal static void DisposeAsync(VallaliaDbConnection con)
        {
            lock (queue)
            {
                queue.Enqueue(con);
                // A new worker is started only when none is registered; a running worker picks the
                // connection up in its dequeue loop.
                if (disposeThread == null)
                {
                    StartThread();
                }
            }
        }

        internal static void PerformDispose()
        {
            try
            {
                if (disposeThread != null)
                {
                    disposeThread.Join(MillisecondsToWait);
                }
                else
                {
                    StartThread();
                }
            }
            catch
            {
                // Ignore
            }
        }

        internal static int QueueLength
        {
            get
            {
                // Waits up to 10 ms for the lock but reads Count either way, so under contention
                // the value is read without the lock; Exit runs only if the lock was taken.
                bool lockTaken = Monitor.TryEnter(queue, 10);
                int length = queue.Count;
                if (lockTaken)
                {
                    Monitor.Exit(queue);
                }
                return length;
            }
        }

        internal static int OpenConnectionCount
        {
            get
            {
                bool lockTaken = Monitor.TryEnter(openConnections, 20);
                int length = openConnections.Count;
                if (lockTaken)
                {
                    Monitor.Exit(openConnections);
                }
                return length;
            }
        }

        private static void StartThread()
        {
            // IsBackground is left false, so the process stays alive until this thread has drained
            // the queue.
            disposeThread = new Thread(new ThreadStart(DisposeThreadProc));
            disposeThread.Name = "Connection disposer";
            disposeThread.Start();
        }

        private static void DisposeThreadProc()
        {
            try
            {
                while (true)
                {
                    VallaliaDbConnection con;
                    lock (queue)
                    {
                        if (queue.Count > 0)
                        {
                            con = queue.Dequeue();
                        }
                        else
                        {
                            // Thread endet, wenn Queue leer ist
                            break;
                        }
                    }
                    // Disposal runs outside the queue lock so callers of DisposeAsync are not
                    // blocked while a connection closes.
                    DbConnection baseConnection = con.BaseConnection;
                    // State is read before Dispose; only a connection that was open at that moment
                    // is looked up and removed in openConnections.
                    bool needsRemoval = baseConnection.State == ConnectionState.Open;
                    baseConnection.Dispose();
                    baseConnection = null;
                    if (needsRemoval)
                    {
                        RemoveConnection(con);
                    }
                    con = null;
                }
            }
            catch
            {
                // Abfangen aller evtl. auftretenden Exceptions,
                // ansonsten stirbt das Programm unkontrolliert
            }
            finally
            {
                // Clearing the field under the queue lock lets the next DisposeAsync see null and
                // start a new worker, also after an exception ended this one.
                lock (queue)
                {
                    disposeThread = null;
                }
            }
        }
    }
}
