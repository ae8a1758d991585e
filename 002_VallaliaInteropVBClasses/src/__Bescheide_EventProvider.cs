/*
 * Bridges the ListClosed event of a COM connection point container to .NET delegates. The first
 * add looks up the connection point through a weakly held container, and every add registers its
 * own sink helper with a distinct Advise cookie. A remove unregisters the first helper whose
 * delegate matches. Once no helpers remain, the connection point is released and both fields are
 * reset, so a later add connects again.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Interop.VBClasses
{
    [ComVisible( false ), EditorBrowsable( EditorBrowsableState.Never )]
    internal sealed partial class __Bescheide_EventProvider : __Bescheide_Event, System.IDisposable
    {
        private System.WeakReference m_wkConnectionPointContainer;

        private System.Collections.ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Connects on demand using the fixed event interface GUID. It throws if the weakly held
        /// container is already gone.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            System.Guid guid;
            guid = new System.Guid( new byte[] {0xe3, 0xc8, 0x2d, 0x74, 0xd6, 0x9d, 0x25, 0x4d, 0x8d, 0x32, 0xe8, 0x80, 0xee, 0x86, 0x53, 0x28} );
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint( ref guid, out tmp );
            m_ConnectionPoint = ( System.Runtime.InteropServices.ComTypes.IConnectionPoint ) tmp;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Adding the same delegate twice registers two sinks; the lock keeps the lazy connect and
        /// the list update together.
        /// </summary>
        public void add_ListClosed( __Bescheide_ListClosedEventHandler A_1 )
        {
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __Bescheide_SinkHelper helper;
                helper = new __Bescheide_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise( helper, out cookie );
                helper.m_dwCookie = cookie;
                helper.m_ListClosedDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Removes one registration per call; nothing happens if none is live or none matches.
        /// </summary>
        public void remove_ListClosed( __Bescheide_ListClosedEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                // Since this provider has only one event, the count equals the number of
                // ListClosed registrations.
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__Bescheide_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (helper.m_ListClosedDelegate != null && helper.m_ListClosedDelegate.Equals(A_1))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // A count of 1 means the list is now empty, so the connection point is
                        // released and the next add calls Init again.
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
        /// Fails with InvalidCastException if the argument is not a connection point container.
        /// </summary>
        public __Bescheide_EventProvider( object A_1 )
        {
            m_wkConnectionPointContainer = new WeakReference( (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) A_1 );
        }
   
        /// <summary>
        /// Runs Finalize now and suppresses the later finalizer call.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
