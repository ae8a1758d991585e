/*
 * Attaches .NET handlers to a COM object's Closed event by advising sink helpers on the object's
 * connection point. The object is held only through a weak reference to its
 * IConnectionPointContainer. add_Closed lazily calls Init to obtain the connection point and the
 * helper list, then advises one helper per handler. remove_Closed unadvises a matching helper and
 * tears the connection down after the last one.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Vallalia.Interop.VBClasses
{
    internal sealed partial class __Vorgangsverwaltung_EventProvider : __Vorgangsverwaltung_Event, IDisposable
    {
        /// <summary>
        /// A weak reference does not prevent collection of the COM object, which Init still
        /// requires.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            IConnectionPoint tmp = null;
            // The interface ID in byte form; it selects which connection point FindConnectionPoint
            // returns.
            Guid guidCP = new Guid(new byte[] {
            232, 74, 253, 105, 228, 252, 123, 72, 169, 176, 17, 90, 194, 102, 158, 250});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref guidCP, out tmp);
            m_ConnectionPoint = tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public void add_Closed(__Vorgangsverwaltung_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                __Vorgangsverwaltung_SinkHelper Helper = (new __Vorgangsverwaltung_SinkHelper());
                int cookie = 0;
                m_ConnectionPoint.Advise(Helper, out cookie);
                Helper.m_dwCookie = cookie;
                // Each helper holds one delegate alongside its cookie, which is how remove_Closed
                // pairs a handler with its connection.
                Helper.m_ClosedDelegate = A_1;
                m_aEventSinkHelpers.Add(Helper);
            }
        }

        public void remove_Closed(__Vorgangsverwaltung_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        __Vorgangsverwaltung_SinkHelper Helper = ((__Vorgangsverwaltung_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((Helper.m_ClosedDelegate != null) && ((Helper.m_ClosedDelegate.Equals(A_1) == true))))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(Helper.m_dwCookie);
                            // Reached when the removed helper was the sole entry; the connection
                            // point is then released and both fields are reset.
                            if ((count == 1))
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = (default(IConnectionPoint));
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        public __Vorgangsverwaltung_EventProvider(object A_1)
        {
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        public void Dispose()
        {
            // Calls Finalize directly, then SuppressFinalize so the runtime does not call it
            // again.
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
