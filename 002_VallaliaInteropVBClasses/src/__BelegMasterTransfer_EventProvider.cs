/*
 * Lets .NET handlers subscribe to the StatusChanged, InitProgress and IncrementProgress events of
 * a COM connection point container. The connection point is looked up only when the first handler
 * is added. Each subscription is its own sink helper with its own Advise cookie, kept in a list
 * shared by the three events. Removing the last helper of any event releases the connection point
 * and clears the list, and the next add reconnects. A lock on the provider serializes all adds and
 * removes.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Interop.VBClasses
{
    [ComVisible( false ), EditorBrowsable( EditorBrowsableState.Never )]
    internal sealed partial class __BelegMasterTransfer_EventProvider : __BelegMasterTransfer_Event, System.IDisposable
    {
        /// <summary>
        /// Holds the container weakly, so this provider does not extend its lifetime; a collected
        /// container makes Init fail.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;

        /// <summary>
        /// Shared by all three events; null means no live subscription.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null until the first add and again after the last remove.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds the connection point for the fixed event interface GUID and resets the helper
        /// list. It is called only while holding the lock and only when the connection point is
        /// null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            System.Guid guid;
            guid = new System.Guid( new byte[] {0x87, 0x83, 0xf9, 0x5b, 0xc1, 0xed, 0x43, 0x42, 0x98, 0x58, 0x05, 0x63, 0xd3, 0x64, 0x7d, 0x5c} );
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint( ref guid, out tmp );
            m_ConnectionPoint = ( System.Runtime.InteropServices.ComTypes.IConnectionPoint ) tmp;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// A new helper and cookie per call, so duplicate delegates give duplicate registrations.
        /// </summary>
        public void add_StatusChanged( __BelegMasterTransfer_StatusChangedEventHandler A_1 )
        {
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __BelegMasterTransfer_SinkHelper helper;
                helper = new __BelegMasterTransfer_SinkHelper();
                int cookie = 0;
                // If Advise throws, the helper is never added and the delegate is not subscribed.
                m_ConnectionPoint.Advise( helper, out cookie );
                helper.m_dwCookie = cookie;
                helper.m_StatusChangedDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Removes one matching registration at most; an unknown delegate or a null list is a
        /// no-op.
        /// </summary>
        public void remove_StatusChanged( __BelegMasterTransfer_StatusChangedEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                // Counts helpers of every event. Once the match is removed, the loop breaks, so
                // the snapshot is never used for further indexing.
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__BelegMasterTransfer_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (helper.m_StatusChangedDelegate != null && helper.m_StatusChangedDelegate.Equals(A_1))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // Example: one StatusChanged and one InitProgress helper give a count of
                        // 2, so removing StatusChanged keeps the connection. Removing InitProgress
                        // afterwards sees a count of 1 and releases it.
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
        /// Same steps as add_StatusChanged, filling the InitProgress slot of the new helper.
        /// </summary>
        public void add_InitProgress( __BelegMasterTransfer_InitProgressEventHandler A_1 )
        {
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __BelegMasterTransfer_SinkHelper helper;
                helper = new __BelegMasterTransfer_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise( helper, out cookie );
                helper.m_dwCookie = cookie;
                helper.m_InitProgressDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Helpers for other events carry a null InitProgress delegate and never match here.
        /// </summary>
        public void remove_InitProgress( __BelegMasterTransfer_InitProgressEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__BelegMasterTransfer_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (helper.m_InitProgressDelegate != null && helper.m_InitProgressDelegate.Equals(A_1))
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
        /// Registers an IncrementProgress sink and stores its cookie for the later Unadvise.
        /// </summary>
        public void add_IncrementProgress( __BelegMasterTransfer_IncrementProgressEventHandler A_1 )
        {
            lock( this )
            {
                if( m_ConnectionPoint == null )
                    Init();

                __BelegMasterTransfer_SinkHelper helper;
                helper = new __BelegMasterTransfer_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise( helper, out cookie );
                helper.m_dwCookie = cookie;
                helper.m_IncrementProgressDelegate = A_1;
                this.m_aEventSinkHelpers.Add( helper );
            }
        }

        /// <summary>
        /// Unadvises the first helper with an equal IncrementProgress delegate and releases the
        /// connection point if it was the last helper.
        /// </summary>
        public void remove_IncrementProgress( __BelegMasterTransfer_IncrementProgressEventHandler A_1 )
        {
            lock( this )
            {
                if( this.m_aEventSinkHelpers == null )
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; ++index)
                {
                    var helper = (__BelegMasterTransfer_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (helper.m_IncrementProgressDelegate != null && helper.m_IncrementProgressDelegate.Equals(A_1))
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
        /// Casting here makes a non-container argument fail at once with InvalidCastException.
        /// </summary>
        public __BelegMasterTransfer_EventProvider( object A_1 )
        {
            m_wkConnectionPointContainer = new WeakReference( (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) A_1 );
        }
   
        /// <summary>
        /// Calls Finalize itself and then tells the garbage collector to skip finalization.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
