/*
 * Lets .NET code subscribe to the Closed event of a COM object through the COM connection-point
 * mechanism. Subscriptions are kept as sink helpers in an ArrayList, each carrying a delegate and
 * its Advise cookie. Init obtains the connection point lazily on the first add_Closed. When
 * remove_Closed takes out the final helper, the connection point is released and the list is set
 * to null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Vallalia.Interop.VBClasses
{
    internal sealed partial class __Auftragsmanager_EventProvider : __Auftragsmanager_Event, IDisposable
    {
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// One sink helper per add_Closed call; null before the first add and again once the last
        /// handler is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            IConnectionPoint tmp = null;
            Guid guidCP = new Guid(new byte[] {
            219, 
            178, 
            170, 
            229, 
            148, 
            4, 
            199, 
            67, 
            146, 
            9, 
            75, 
            193, 
            222, 
            141, 
            150, 
            206});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref guidCP, out tmp);
            m_ConnectionPoint = tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public void add_Closed(__Auftragsmanager_ClosedEventHandler A_1)
        {
            // Locks the provider itself so add and remove never change the list and the connection
            // point at the same time.
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                __Auftragsmanager_SinkHelper Helper = (new __Auftragsmanager_SinkHelper());
                int cookie = 0;
                m_ConnectionPoint.Advise(Helper, out cookie);
                // The cookie is stored on the helper so remove_Closed can Unadvise exactly this
                // connection.
                Helper.m_dwCookie = cookie;
                Helper.m_ClosedDelegate = A_1;
                m_aEventSinkHelpers.Add(Helper);
            }
        }

        public void remove_Closed(__Auftragsmanager_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        __Auftragsmanager_SinkHelper Helper = ((__Auftragsmanager_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((Helper.m_ClosedDelegate != null) && ((Helper.m_ClosedDelegate.Equals(A_1) == true))))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(Helper.m_dwCookie);
                            // count was read before RemoveAt, so 1 means the list has just become
                            // empty; for example, one add followed by one remove releases the
                            // connection point.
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
        public __Auftragsmanager_EventProvider(object A_1)
        {
            // The cast runs here, so an object that is not an IConnectionPointContainer fails at
            // construction rather than on the first subscription.
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
