/*
 * Manages subscriptions to a COM object's Closed event via IConnectionPoint. Construction only
 * records the object weakly; connecting waits until add_Closed finds no connection point and calls
 * Init. From then on each handler is advised through a separate sink helper that remembers its
 * cookie. remove_Closed undoes one such advice, freeing the connection point and the list when the
 * last handler leaves.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Vallalia.Interop.VBClasses
{
    internal sealed partial class __CLDirectStarter_EventProvider : __CLDirectStarter_Event, IDisposable
    {
        /// <summary>
        /// Init reads the container through Target each time it runs, so the container must still
        /// be alive at that point.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            IConnectionPoint tmp = null;
            Guid guidCP = new Guid(new byte[] {
            134, 
            12, 
            88, 
            179, 
            204, 
            82, 
            125, 
            71, 
            176, 
            65, 
            129, 
            251, 
            18, 
            154, 
            9, 
            146});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref guidCP, out tmp);
            m_ConnectionPoint = tmp;
            // Created together with the connection point; remove_Closed treats a null list as
            // having no subscriptions.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public void add_Closed(__CLDirectStarter_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                // A fresh helper is made on every call, so adding the same delegate twice yields
                // two separate connections with two cookies.
                __CLDirectStarter_SinkHelper Helper = (new __CLDirectStarter_SinkHelper());
                int cookie = 0;
                m_ConnectionPoint.Advise(Helper, out cookie);
                Helper.m_dwCookie = cookie;
                Helper.m_ClosedDelegate = A_1;
                m_aEventSinkHelpers.Add(Helper);
            }
        }

        public void remove_Closed(__CLDirectStarter_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        __CLDirectStarter_SinkHelper Helper = ((__CLDirectStarter_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((Helper.m_ClosedDelegate != null) && ((Helper.m_ClosedDelegate.Equals(A_1) == true))))
                        {
                            // The helper leaves the list before Unadvise, and the loop breaks
                            // right after, so the captured count is never used to index the
                            // shortened list.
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
        public __CLDirectStarter_EventProvider(object A_1)
        {
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        public void Dispose()
        {
            // SuppressFinalize after the explicit Finalize call keeps the runtime from running the
            // finalizer again.
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
