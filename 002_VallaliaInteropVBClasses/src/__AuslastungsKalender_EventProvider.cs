/*
 * Forwards the Closed event of a COM object to .NET handlers. Only a weak reference to the
 * object's IConnectionPointContainer is kept. Init runs whenever no connection point is held; it
 * finds the event's connection point and starts an empty sink list. Each add_Closed advises a new
 * sink helper holding one delegate, and remove_Closed unadvises the first matching one, dropping
 * the connection point when none remain.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Vallalia.Interop.VBClasses
{
    internal sealed partial class __AuslastungsKalender_EventProvider : __AuslastungsKalender_Event, IDisposable
    {
        private System.WeakReference m_wkConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Also serves as the lazy-setup flag: while it is null, add_Closed calls Init before
        /// advising.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            IConnectionPoint tmp = null;
            // The GUID is built from its 16-byte form and names the source interface to connect
            // to.
            Guid guidCP = new Guid(new byte[] {
            194, 
            125, 
            131, 
            240, 
            26, 
            89, 
            35, 
            64, 
            128, 
            189, 
            14, 
            228, 
            37, 
            110, 
            57, 
            245});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref guidCP, out tmp);
            m_ConnectionPoint = tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public void add_Closed(__AuslastungsKalender_ClosedEventHandler A_1)
        {
            lock (this)
            {
                // True on the first subscription, and again after the last handler has been
                // removed.
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                __AuslastungsKalender_SinkHelper Helper = (new __AuslastungsKalender_SinkHelper());
                int cookie = 0;
                m_ConnectionPoint.Advise(Helper, out cookie);
                Helper.m_dwCookie = cookie;
                Helper.m_ClosedDelegate = A_1;
                m_aEventSinkHelpers.Add(Helper);
            }
        }

        public void remove_Closed(__AuslastungsKalender_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        __AuslastungsKalender_SinkHelper Helper = ((__AuslastungsKalender_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((Helper.m_ClosedDelegate != null) && ((Helper.m_ClosedDelegate.Equals(A_1) == true))))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(Helper.m_dwCookie);
                            if ((count == 1))
                            {
                                // ReleaseComObject drops the runtime wrapper's hold on the
                                // connection point; both fields are then nulled so the next
                                // add_Closed rebuilds them through Init.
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
        public __AuslastungsKalender_EventProvider(object A_1)
        {
            // trackResurrection is false, so Target becomes null as soon as the container is
            // collected.
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
