/*
 * Turns the Closed event of a COM object into add and remove operations on .NET delegates. Init
 * resolves the event's connection point from a weakly held IConnectionPointContainer. add_Closed
 * calls Init on demand, then advises a new sink helper for each delegate. remove_Closed unadvises
 * the first helper whose delegate matches; if it was the only one, it releases the connection
 * point and resets state for a fresh Init.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Vallalia.Interop.VBClasses
{
    internal sealed partial class __PbMain_EventProvider : __PbMain_Event, IDisposable
    {
        private System.WeakReference m_wkConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Non-null only between the first add_Closed and the removal of the last handler.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            IConnectionPoint tmp = null;
            // The 16-byte interface ID of the outgoing interface requested from the container.
            Guid guidCP = new Guid(new byte[] {
            41, 
            120, 
            139, 
            84, 
            93, 
            254, 
            46, 
            75, 
            172, 
            171, 
            94, 
            242, 
            83, 
            137, 
            7, 
            28});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref guidCP, out tmp);
            m_ConnectionPoint = tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public void add_Closed(__PbMain_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                __PbMain_SinkHelper Helper = (new __PbMain_SinkHelper());
                int cookie = 0;
                // Registers the helper as the event sink; the returned cookie is what Unadvise
                // needs later.
                m_ConnectionPoint.Advise(Helper, out cookie);
                Helper.m_dwCookie = cookie;
                Helper.m_ClosedDelegate = A_1;
                m_aEventSinkHelpers.Add(Helper);
            }
        }
        public void remove_Closed(__PbMain_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        __PbMain_SinkHelper Helper = ((__PbMain_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Delegate.Equals compares targets and methods, so a different delegate
                        // instance for the same method on the same target still matches.
                        if (((Helper.m_ClosedDelegate != null) && ((Helper.m_ClosedDelegate.Equals(A_1) == true))))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(Helper.m_dwCookie);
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
        public __PbMain_EventProvider(object A_1)
        {
            // The weak reference lets the COM object be collected even while this provider exists.
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
