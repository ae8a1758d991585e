/*
 * Bridges a COM connection point to .NET handlers for the LoggedInUserChanged event. The
 * constructor keeps the given object as an IConnectionPointContainer. The first add looks up the
 * connection point and creates the sink list. Each added handler then gets its own sink helper,
 * advised on that point, with its cookie kept for later. Removing the last handler releases the
 * connection point so a later add starts over, and Dispose and the finalizer unadvise whatever
 * sinks remain; every one of these paths locks on the instance.
 */
using System;
using System.Runtime.InteropServices;
namespace Vallalia.Security.Interop
{
    internal sealed partial class __AuthAgent_EventProvider : Vallalia.Security.Interop.__AuthAgent_Event, System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink helper per added handler, in add order; null until the first add and again
        /// after the last remove or cleanup.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not yet connected; add and Cleanup both test this field to decide whether to
        /// act.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp_connectionPoint = null;
            // Interface ID of the event source interface whose connection point is requested from
            // the container.
            System.Guid tmp_guid = new System.Guid(new byte[] { 0x89, 0x00, 0x5E, 0xDC, 0xFF, 0x5B, 0xC0, 0x40, 0xA4, 0x9C, 0xFC, 0x13, 0x6A, 0x56, 0x5F, 0xD2 });

            m_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out tmp_connectionPoint);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tmp_connectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public void add_LoggedInUserChanged(Vallalia.Security.Interop.__AuthAgent_LoggedInUserChangedEventHandler tmp_EventHandler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Lazy setup, so the connection point is only looked up once a handler is actually
                // added.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                Vallalia.Security.Interop.__AuthAgent_SinkHelper tmp_SinkHelper = new Vallalia.Security.Interop.__AuthAgent_SinkHelper();
                int dwCookie = 0;

                m_ConnectionPoint.Advise(tmp_SinkHelper, out dwCookie);
                // The cookie from Advise is the only way to detach this sink later, so it is
                // stored on the helper.
                tmp_SinkHelper.m_dwCookie = dwCookie;
                tmp_SinkHelper.m_LoggedInUserChangedDelegate = tmp_EventHandler;
                m_aEventSinkHelpers.Add(tmp_SinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        public void remove_LoggedInUserChanged(Vallalia.Security.Interop.__AuthAgent_LoggedInUserChangedEventHandler tmp_EventHandler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int Count = m_aEventSinkHelpers.Count;
                    for (int Index = 0; Index < Count; Index++)
                    {
                        Vallalia.Security.Interop.__AuthAgent_SinkHelper tmp_SinkHelper = (Vallalia.Security.Interop.__AuthAgent_SinkHelper)m_aEventSinkHelpers[Index];
                        // Matches by delegate equality and removes only the first match, so a
                        // handler added twice needs two removes.
                        if (tmp_SinkHelper.m_LoggedInUserChangedDelegate != null &&
                            tmp_SinkHelper.m_LoggedInUserChangedDelegate.Equals(tmp_EventHandler))
                        {
                            // Removal happens before Unadvise, so if Unadvise throws the helper is
                            // already gone from the list.
                            m_aEventSinkHelpers.RemoveAt(Index);
                            m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                            // Count was read before RemoveAt, so 1 here means the list is now
                            // empty, for example after one add and one remove.
                            if (Count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        public __AuthAgent_EventProvider(object tmp_connectionPointContainer)
        {
            // Throws InvalidCastException if the object does not implement
            // IConnectionPointContainer.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)tmp_connectionPointContainer;
        }
        // Methods
        ~__AuthAgent_EventProvider()
        {
            Cleanup();
        }
        public void Dispose()
        {
            Cleanup();
            // Cleanup has already run, so the finalizer would have nothing left to do.
            System.GC.SuppressFinalize(this);
        }
        // Detaches every sink and releases the connection point (what the finalizer does).
        private void Cleanup()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Any exception thrown while unadvising or releasing is swallowed below, which
                // keeps the finalizer from throwing.
                if (m_ConnectionPoint != null)
                {
                    foreach (Vallalia.Security.Interop.__AuthAgent_SinkHelper tmp_SinkHelper in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
