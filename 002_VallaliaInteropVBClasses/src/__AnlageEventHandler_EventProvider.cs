/*
 * Lets .NET code subscribe delegates to the four events of a COM object that exposes connection
 * points. The provider holds the COM object only through a weak reference, and it asks for the
 * connection point the first time a handler is added. Each add creates a new sink helper,
 * registers it with Advise, and stores the delegate and cookie in that helper. Each remove finds
 * the first helper whose matching delegate equals the argument, unregisters it, and releases the
 * connection point once no helpers remain. All four events share one helper list and one
 * connection point, guarded by a lock on the provider.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Interop.VBClasses
{
    [ComVisible( false ), EditorBrowsable( EditorBrowsableState.Never )]
    internal sealed partial class __AnlageEventHandler_EventProvider : __AnlageEventHandler_Event, System.IDisposable
    {
        /// <summary>
        /// Weak reference to the COM object passed to the constructor, so the provider does not
        /// keep that object alive; Init reads Target each time it connects.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;

        /// <summary>
        /// Sink helpers for all four events together. It is null until Init runs and set back to
        /// null when the last helper is removed, so a null list means nothing is subscribed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Connection point on the source object. Null means not yet connected or already released;
        /// the add methods test this field to decide whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Connects lazily: asks the container for the connection point of the fixed interface GUID
        /// and starts an empty helper list. If the weakly held container has been collected, Target
        /// is null and the call throws before any field changes.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            System.Guid guid;
            // The 16 bytes form the interface ID of the event interface requested from the
            // container.
            guid = new System.Guid( new byte[] {0xcd, 0x7d, 0x29, 0x91, 0x9a, 0xa1, 0x39, 0x42, 0xb4, 0x06, 0x1f, 0x85, 0x81, 0x7f, 0x2f, 0x3a} );
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint( ref guid, out tmp );
            m_ConnectionPoint = ( System.Runtime.InteropServices.ComTypes.IConnectionPoint ) tmp;
            // Always a fresh list, so helpers from an earlier, released connection never carry
            // over.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each call registers a separate sink, even for a delegate that is already subscribed.
        /// Adding the same handler twice gives two helpers and two cookies, and it takes two
        /// removes to drop both.
        /// </summary>
        public void add_OnProgress( __AnlageEventHandler_OnProgressEventHandler A_1 )
        {
            // The lock covers the lazy Init, Advise and the list update, so concurrent adds cannot
            // create two connection points or lose a helper.
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __AnlageEventHandler_SinkHelper helper;
                helper = new __AnlageEventHandler_SinkHelper();
                int cookie = 0;
                // Advise runs before the helper goes into the list. If it throws, the list stays
                // unchanged, though a connection set up by Init just now stays in place.
                m_ConnectionPoint.Advise( helper, out cookie );
                // The cookie is the only handle for Unadvise later, so each helper keeps its own.
                helper.m_dwCookie = cookie;
                helper.m_OnProgressDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Removes at most one subscription per call. A delegate that is not found, or a provider
        /// that was never connected, leaves everything unchanged.
        /// </summary>
        public void remove_OnProgress( __AnlageEventHandler_OnProgressEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                // The count covers helpers of all four events, not just OnProgress subscribers. It
                // is read once; the loop breaks right after RemoveAt, so the stale count is never
                // used to index past the end.
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__AnlageEventHandler_SinkHelper) this.m_aEventSinkHelpers[index];
                    // Helpers created for the other events have a null OnProgress delegate and are
                    // skipped. The match uses delegate equality, so an equal delegate instance
                    // removes the first matching registration.
                    if (helper.m_OnProgressDelegate != null && helper.m_OnProgressDelegate.Equals(A_1))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // The count was taken before RemoveAt. A count of 1 means the removed
                        // helper was the last, so the connection point is released and both fields
                        // are reset. The next add then calls Init again. With a count of 3, the
                        // connection stays open for the remaining 2 helpers.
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
        /// Same registration steps as OnProgress, storing the delegate in the OnStatus slot of a
        /// new helper.
        /// </summary>
        public void add_OnStatus( __AnlageEventHandler_OnStatusEventHandler A_1 )
        {
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __AnlageEventHandler_SinkHelper helper;
                helper = new __AnlageEventHandler_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise( helper, out cookie );
                helper.m_dwCookie = cookie;
                helper.m_OnStatusDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Same search and release rules as remove_OnProgress, matching on the OnStatus delegate.
        /// </summary>
        public void remove_OnStatus( __AnlageEventHandler_OnStatusEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__AnlageEventHandler_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (helper.m_OnStatusDelegate != null && helper.m_OnStatusDelegate.Equals(A_1))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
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
        /// Registers an OnRefresh sink with its own cookie; the connection point is created on
        /// first use.
        /// </summary>
        public void add_OnRefresh( __AnlageEventHandler_OnRefreshEventHandler A_1 )
        {
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __AnlageEventHandler_SinkHelper helper;
                helper = new __AnlageEventHandler_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise( helper, out cookie );
                helper.m_dwCookie = cookie;
                helper.m_OnRefreshDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Removes the first helper with an equal OnRefresh delegate. The connection point is
        /// released only if that helper was the last one of any event.
        /// </summary>
        public void remove_OnRefresh( __AnlageEventHandler_OnRefreshEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__AnlageEventHandler_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (helper.m_OnRefreshDelegate != null && helper.m_OnRefreshDelegate.Equals(A_1))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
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
        /// Registers an OnClosed sink in the shared list.
        /// </summary>
        public void add_OnClosed( __AnlageEventHandler_OnClosedEventHandler A_1 )
        {
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __AnlageEventHandler_SinkHelper helper;
                helper = new __AnlageEventHandler_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise( helper, out cookie );
                helper.m_dwCookie = cookie;
                helper.m_OnClosedDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Removes one OnClosed subscription and disconnects completely once the shared list would
        /// be empty.
        /// </summary>
        public void remove_OnClosed( __AnlageEventHandler_OnClosedEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__AnlageEventHandler_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (helper.m_OnClosedDelegate != null && helper.m_OnClosedDelegate.Equals(A_1))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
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
        /// The cast runs here, so an argument that is not a connection point container throws
        /// InvalidCastException at construction rather than at the first add. No connection is made
        /// until a handler is added.
        /// </summary>
        public __AnlageEventHandler_EventProvider( object A_1 )
        {
            m_wkConnectionPointContainer = new WeakReference( (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) A_1 );
        }
   
        /// <summary>
        /// Runs Finalize directly, then suppresses finalization so the garbage collector does not
        /// run it a second time for this object.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
