/*
 * Exposes a COM object's Closed event to .NET code through connection points. The constructor
 * keeps only a weak reference to the object's IConnectionPointContainer. Init is called from
 * add_Closed whenever no connection point is held; it finds the connection point and creates the
 * helper list. Each subscription is a sink helper advised with its own cookie. remove_Closed
 * reverses one subscription and releases everything when the last one goes.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace Vallalia.Interop.VBClasses
{
    internal sealed partial class __Vorjahresvergleich_EventProvider : __Vorjahresvergleich_Event, IDisposable
    {
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Entries are only sink helpers, cast back in remove_Closed; the field is null whenever no
        /// handler is subscribed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            IConnectionPoint tmp = null;
            Guid guidCP = new Guid(new byte[] {
            82, 
            30, 
            106, 
            12, 
            219, 
            59, 
            3, 
            79, 
            136, 
            59, 
            147, 
            199, 
            125, 
            60, 
            16, 
            79});
            ((IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref guidCP, out tmp);
            // If FindConnectionPoint throws, m_ConnectionPoint stays null and the next add_Closed
            // tries Init again.
            m_ConnectionPoint = tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public void add_Closed(__Vorjahresvergleich_ClosedEventHandler A_1)
        {
            // Both accessors lock on this instance, keeping the helper list and the connection
            // point in step.
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                __Vorjahresvergleich_SinkHelper Helper = (new __Vorjahresvergleich_SinkHelper());
                int cookie = 0;
                m_ConnectionPoint.Advise(Helper, out cookie);
                Helper.m_dwCookie = cookie;
                Helper.m_ClosedDelegate = A_1;
                m_aEventSinkHelpers.Add(Helper);
            }
        }

        public void remove_Closed(__Vorjahresvergleich_ClosedEventHandler A_1)
        {
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1))
                    {
                        __Vorjahresvergleich_SinkHelper Helper = ((__Vorjahresvergleich_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((Helper.m_ClosedDelegate != null) && ((Helper.m_ClosedDelegate.Equals(A_1) == true))))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise with the stored cookie disconnects only this helper; other
                            // handlers stay connected.
                            m_ConnectionPoint.Unadvise(Helper.m_dwCookie);
                            if ((count == 1))
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = (default(IConnectionPoint));
                                // Leaving the list null makes a later remove_Closed a no-op until
                                // add_Closed runs Init again.
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        public __Vorjahresvergleich_EventProvider(object A_1)
        {
            // Casting first means a non-container argument throws at construction; with
            // trackResurrection false, the target is released normally when collected.
            m_wkConnectionPointContainer = new System.WeakReference(((IConnectionPointContainer)(A_1)), false);
        }
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
