/*
 * Forwards the Closed event of a COM connection point container to .NET delegates. The container
 * is held weakly, and its connection point is looked up on the first add. Each add becomes a
 * separate sink helper registered with Advise, whose cookie is kept for Unadvise. When a remove
 * drops the last helper, the connection point is released, and the next add goes through Init
 * again.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Interop.VBClasses
{
    [ComVisible( false ), EditorBrowsable( EditorBrowsableState.Never )]
    internal sealed partial class __Fristverlaengerungen_EventProvider : __Fristverlaengerungen_Event, System.IDisposable
    {
        private System.WeakReference m_wkConnectionPointContainer;

        private System.Collections.ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the fixed interface GUID; it throws if the container
        /// has been collected.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            System.Guid guid;
            guid = new System.Guid( new byte[] {0x43, 0xe9, 0x1e, 0x79, 0x41, 0x37, 0x25, 0x4f, 0xb6, 0x11, 0xd2, 0x4a, 0x45, 0xa8, 0x45, 0xa5} );
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint( ref guid, out tmp );
            m_ConnectionPoint = ( System.Runtime.InteropServices.ComTypes.IConnectionPoint ) tmp;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each call adds one more sink, so the same delegate added twice is called twice per
        /// event.
        /// </summary>
        public void add_Closed( __Fristverlaengerungen_ClosedEventHandler A_1 )
        {
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __Fristverlaengerungen_SinkHelper helper;
                helper = new __Fristverlaengerungen_SinkHelper();
                int cookie = 0;
                // Advise must succeed before the helper is stored; a failure leaves the list
                // unchanged.
                m_ConnectionPoint.Advise( helper, out cookie );
                helper.m_dwCookie = cookie;
                helper.m_ClosedDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Removes only the first helper whose Closed delegate equals the argument.
        /// </summary>
        public void remove_Closed( __Fristverlaengerungen_ClosedEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                // The loop stops right after removing, so shrinking the list never puts the loop
                // past its end.
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__Fristverlaengerungen_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (helper.m_ClosedDelegate != null && helper.m_ClosedDelegate.Equals(A_1))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // Example: with two subscriptions, the first remove sees a count of 2 and
                        // keeps the connection, and the second sees 1 and releases it.
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The container is cast here and kept only through a weak reference.
        /// </summary>
        public __Fristverlaengerungen_EventProvider( object A_1 )
        {
            m_wkConnectionPointContainer = new WeakReference( (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) A_1 );
        }
   
        /// <summary>
        /// Finalize runs directly, then finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
