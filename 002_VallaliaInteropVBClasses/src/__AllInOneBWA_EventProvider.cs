/*
 * Bridges a COM object's Closed event to .NET delegates. The constructor stores the object weakly
 * as an IConnectionPointContainer. The first add_Closed runs Init to fetch the connection point,
 * and each added handler is wrapped in its own sink helper advised on that connection point.
 * remove_Closed detaches one matching helper; after the last one goes, the connection point is
 * released so the next add_Closed calls Init again.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Vallalia.Interop.VBClasses
{
    internal sealed partial class __AllInOneBWA_EventProvider : __AllInOneBWA_Event, IDisposable
    {
        /// <summary>
        /// Held weakly so the provider does not keep the COM object alive, yet Init needs that
        /// object to still exist when it runs.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            IConnectionPoint tmp = null;
            // These 16 bytes are the interface ID of the event interface whose connection point is
            // looked up.
            Guid guidCP = new Guid(new byte[] {
            7, 
            74, 
            94, 
            209, 
            154, 
            245, 
            124, 
            78, 
            177, 
            83, 
            130, 
            253, 
            111, 
            81, 
            86, 
            58});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref guidCP, out tmp);
            m_ConnectionPoint = tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public void add_Closed(__AllInOneBWA_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                __AllInOneBWA_SinkHelper Helper = (new __AllInOneBWA_SinkHelper());
                int cookie = 0;
                // Advise returns a cookie identifying this helper's connection; remove_Closed
                // later passes it to Unadvise.
                m_ConnectionPoint.Advise(Helper, out cookie);
                Helper.m_dwCookie = cookie;
                Helper.m_ClosedDelegate = A_1;
                m_aEventSinkHelpers.Add(Helper);
            }
        }
        public void remove_Closed(__AllInOneBWA_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        __AllInOneBWA_SinkHelper Helper = ((__AllInOneBWA_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Only the first helper whose delegate equals A_1 is removed, so a handler
                        // added twice needs two removals, and an unknown handler changes nothing.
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
        public __AllInOneBWA_EventProvider(object A_1)
        {
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        public void Dispose()
        {
            // Calls Finalize at once, then tells the runtime not to finalize this object a second
            // time.
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
