/*
 * Connects .NET delegates to the TextMailClosed event of a COM connection point container. The
 * connection point is found lazily on the first add, and each add registers its own sink helper
 * whose Advise cookie is stored for removal. A remove unadvises the first helper with an equal
 * delegate, and releases the connection point and clears the list when that helper was the last. A
 * lock on the provider keeps these steps from interleaving.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Interop.VBClasses
{
    [ComVisible( false ), EditorBrowsable( EditorBrowsableState.Never )]
    internal sealed partial class __Serienbrief_EventProvider : __Serienbrief_Event, System.IDisposable
    {
        private System.WeakReference m_wkConnectionPointContainer;

        private System.Collections.ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Uses the fixed event interface GUID. If the weakly referenced container no longer
        /// exists, this throws before any state is set.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            System.Guid guid;
            guid = new System.Guid( new byte[] {0x4b, 0x62, 0x22, 0x14, 0xed, 0x8d, 0x96, 0x4f, 0xb1, 0x85, 0xe9, 0x70, 0x4c, 0xc9, 0x77, 0x71} );
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint( ref guid, out tmp );
            m_ConnectionPoint = ( System.Runtime.InteropServices.ComTypes.IConnectionPoint ) tmp;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Duplicate delegates are not detected; each add gives a new helper and cookie.
        /// </summary>
        public void add_TextMailClosed( __Serienbrief_TextMailClosedEventHandler A_1 )
        {
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __Serienbrief_SinkHelper helper;
                helper = new __Serienbrief_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise( helper, out cookie );
                helper.m_dwCookie = cookie;
                helper.m_TextMailClosedDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Removes a single matching registration; with no list or no match, it returns without
        /// change.
        /// </summary>
        public void remove_TextMailClosed( __Serienbrief_TextMailClosedEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                // The count is read once, and the break right after RemoveAt keeps that stale
                // count from being used for indexing.
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__Serienbrief_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (helper.m_TextMailClosedDelegate != null && helper.m_TextMailClosedDelegate.Equals(A_1))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // A count of 1 means the only subscriber was removed, so the connection
                        // point is released and the fields are reset for a later Init.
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
        /// A non-container argument throws InvalidCastException here; a valid one is held only
        /// weakly.
        /// </summary>
        public __Serienbrief_EventProvider( object A_1 )
        {
            m_wkConnectionPointContainer = new WeakReference( (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) A_1 );
        }
   
        /// <summary>
        /// Calls Finalize and then prevents the garbage collector from finalizing this object
        /// again.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
