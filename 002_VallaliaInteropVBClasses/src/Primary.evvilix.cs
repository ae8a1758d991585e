/*
 * Subscribes .NET delegates to COM events through connection points, with one provider class per
 * COM event source, each built over a runtime callable wrapper passed to its constructor. A
 * provider holds the wrapper only weakly. The first handler added looks up the connection point
 * and creates the list of sink helpers, and every later add advises a fresh sink helper that
 * carries its cookie and the one delegate it forwards. Removing a handler unadvises the first
 * helper whose delegate matches; when the list's last helper goes, the connection point is
 * released and the state cleared, so the next add starts over. All events of one provider share
 * that connection point and list, and every add and remove locks the provider instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Vallalia.Interop.VBClasses
{
    internal sealed partial class __Anlagen_EventProvider : __Anlagen_Event, IDisposable
    {
        /// <summary>
        /// Weak so that the provider does not keep the wrapped COM object alive; Init reads it only
        /// on the first add after construction or after a full release.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// One sink helper per added handler, in add order; it is null before the first add and
        /// again after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value doubles as the "not initialised" flag: each add calls Init when it is null,
        /// and the remove that empties the list resets it to null.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Must run under the instance lock, as both add accessors ensure, so two first adds cannot
        /// each create a connection point and a list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;
            // These bytes form the IID of the source interface whose connection point is
            // requested; the container matches it against the event interfaces it supports.
            Guid iid = new Guid(new byte[] { 128, 139, 59, 111, 240, 112, 54, 77, 148, 55, 189, 119, 246, 215, 251, 85 });
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out pCP);
            m_ConnectionPoint = (IConnectionPoint)pCP;
            // Replacing the list here is harmless because Init runs only when the connection point
            // is null, which happens only while the list is null too.
            m_aEventSinkHelpers = new ArrayList();
        }

        public event __Anlagen_ClosedEventHandler Closed
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    // Each handler gets its own sink and its own Advise, so adding the same
                    // delegate twice yields two helpers, two cookies and two deliveries of each
                    // event.
                    __Anlagen_SinkHelper tmp_EventSinkHelper = new __Anlagen_SinkHelper();
                    int dwCookieTmp = 0;
                    // Advise runs before the helper is stored, so if it throws, nothing is added
                    // to the list and the handler stays unsubscribed.
                    m_ConnectionPoint.Advise(tmp_EventSinkHelper, out dwCookieTmp);
                    // The cookie is kept on the helper because Unadvise in the remove accessor
                    // needs exactly this value to detach that one sink.
                    tmp_EventSinkHelper.m_dwCookie = dwCookieTmp;
                    tmp_EventSinkHelper.m_ClosedDelegate = value;
                    m_aEventSinkHelpers.Add(tmp_EventSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    // A remove before any add, or after the last handler was removed, finds no
                    // list and does nothing.
                    if (m_aEventSinkHelpers == null)
                    {
                        return;
                    }
                    // The count is taken before any removal, so nCount == 1 further down means the
                    // removed helper was the only one left.
                    int nCount = m_aEventSinkHelpers.Count;
                    int nEventSinkHelper = 0;
                    if (0 < nCount)
                    {
                        do
                        {
                            __Anlagen_SinkHelper pEventSinkHelper = (__Anlagen_SinkHelper)m_aEventSinkHelpers[nEventSinkHelper];
                            // Delegate equality compares target and method, so only the same
                            // handler instance or an equivalent one matches; a value that matches
                            // no helper leaves the loop having changed nothing.
                            if (pEventSinkHelper.m_ClosedDelegate != null && pEventSinkHelper.m_ClosedDelegate.Equals(value))
                            {
                                // Only the first matching helper goes; for a handler added twice,
                                // one remove detaches one of its two sinks.
                                m_aEventSinkHelpers.RemoveAt(nEventSinkHelper);
                                m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
                                // Worked case: with one helper listed, nCount is 1, so after the
                                // unadvise the connection point is released and both fields are
                                // nulled, and the next add calls Init again.
                                if (nCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stops after one match because the list was just shortened and
                                // the loop bound nCount no longer fits it.
                                break;
                            }
                            nEventSinkHelper = nEventSinkHelper + 1;
                        } while (nEventSinkHelper < nCount);
                    }
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer, so a provider cannot be built over an object without
        /// connection points.
        /// </summary>
        public __Anlagen_EventProvider(object RCWIn)
        {
            m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)RCWIn);
        }

        /// <summary>
        /// Runs Finalize directly, then tells the runtime not to run it again from the finalizer
        /// queue.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class __VorgangAnlagenCreator_EventProvider : __VorgangAnlagenCreator_Event, IDisposable
    {
        private WeakReference m_wkConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Same lookup as the first provider, but with this source interface's IID, and used by
        /// both of its events.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;
            Guid iid = new Guid(new byte[] { 196, 186, 120, 201, 250, 176, 228, 75, 169, 175, 241, 97, 151, 226, 2, 185 });
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out pCP);
            m_ConnectionPoint = (IConnectionPoint)pCP;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Status and Progress handlers share one connection point and one helper list, and each
        /// add advises its own sink with only one of the two delegate fields set.
        /// </summary>
        public event __VorgangAnlagenCreator_StatusEventHandler Status
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    __VorgangAnlagenCreator_SinkHelper tmp_EventSinkHelper = new __VorgangAnlagenCreator_SinkHelper();
                    int dwCookieTmp = 0;
                    m_ConnectionPoint.Advise(tmp_EventSinkHelper, out dwCookieTmp);
                    tmp_EventSinkHelper.m_dwCookie = dwCookieTmp;
                    tmp_EventSinkHelper.m_StatusDelegate = value;
                    m_aEventSinkHelpers.Add(tmp_EventSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null)
                    {
                        return;
                    }
                    int nCount = m_aEventSinkHelpers.Count;
                    int nEventSinkHelper = 0;
                    if (0 < nCount)
                    {
                        do
                        {
                            __VorgangAnlagenCreator_SinkHelper pEventSinkHelper = (__VorgangAnlagenCreator_SinkHelper)m_aEventSinkHelpers[nEventSinkHelper];
                            // Helpers created for Progress have a null Status delegate, so this
                            // test skips them and only a Status subscription can match.
                            if (pEventSinkHelper.m_StatusDelegate != null && pEventSinkHelper.m_StatusDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(nEventSinkHelper);
                                m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
                                // nCount counts helpers of both events: with one Status and one
                                // Progress handler, removing Status sees 2 and keeps the
                                // connection point, and removing Progress then sees 1 and releases
                                // it.
                                if (nCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            nEventSinkHelper = nEventSinkHelper + 1;
                        } while (nEventSinkHelper < nCount);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same add and remove steps as Status, locking the same instance, so adds and
        /// removes of the two events do not interleave.
        /// </summary>
        public event __VorgangAnlagenCreator_ProgressEventHandler Progress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    __VorgangAnlagenCreator_SinkHelper tmp_EventSinkHelper = new __VorgangAnlagenCreator_SinkHelper();
                    int dwCookieTmp = 0;
                    m_ConnectionPoint.Advise(tmp_EventSinkHelper, out dwCookieTmp);
                    tmp_EventSinkHelper.m_dwCookie = dwCookieTmp;
                    tmp_EventSinkHelper.m_ProgressDelegate = value;
                    m_aEventSinkHelpers.Add(tmp_EventSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null)
                    {
                        return;
                    }
                    int nCount = m_aEventSinkHelpers.Count;
                    int nEventSinkHelper = 0;
                    if (0 < nCount)
                    {
                        do
                        {
                            __VorgangAnlagenCreator_SinkHelper pEventSinkHelper = (__VorgangAnlagenCreator_SinkHelper)m_aEventSinkHelpers[nEventSinkHelper];
                            // Only Progress helpers can match here, because a helper added for
                            // Status leaves its Progress delegate null.
                            if (pEventSinkHelper.m_ProgressDelegate != null && pEventSinkHelper.m_ProgressDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(nEventSinkHelper);
                                m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
                                if (nCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            nEventSinkHelper = nEventSinkHelper + 1;
                        } while (nEventSinkHelper < nCount);
                    }
                }
            }
        }

        /// <summary>
        /// Stores only the weak reference; the connection point is not looked up until the first
        /// handler is added to either event.
        /// </summary>
        public __VorgangAnlagenCreator_EventProvider(object RCWIn)
        {
            m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)RCWIn);
        }

        /// <summary>
        /// Same order as the other providers: Finalize first, then finalization is suppressed for
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class __MandantenAnlagen_EventProvider : __MandantenAnlagen_Event, IDisposable
    {
        private WeakReference m_wkConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// The lookup for this provider's own event interface, shared by its Progress and Status
        /// events.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;
            Guid iid = new Guid(new byte[] { 50, 27, 197, 224, 217, 28, 34, 71, 155, 199, 91, 150, 252, 93, 182, 135 });
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out pCP);
            m_ConnectionPoint = (IConnectionPoint)pCP;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Its helpers have only the Progress delegate set, and they share the list with Status
        /// helpers.
        /// </summary>
        public event __MandantenAnlagen_ProgressEventHandler Progress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    __MandantenAnlagen_SinkHelper tmp_EventSinkHelper = new __MandantenAnlagen_SinkHelper();
                    int dwCookieTmp = 0;
                    m_ConnectionPoint.Advise(tmp_EventSinkHelper, out dwCookieTmp);
                    tmp_EventSinkHelper.m_dwCookie = dwCookieTmp;
                    tmp_EventSinkHelper.m_ProgressDelegate = value;
                    m_aEventSinkHelpers.Add(tmp_EventSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null)
                    {
                        return;
                    }
                    int nCount = m_aEventSinkHelpers.Count;
                    int nEventSinkHelper = 0;
                    if (0 < nCount)
                    {
                        do
                        {
                            __MandantenAnlagen_SinkHelper pEventSinkHelper = (__MandantenAnlagen_SinkHelper)m_aEventSinkHelpers[nEventSinkHelper];
                            // Skips helpers whose Progress delegate is null, which is the case for
                            // every helper added through Status.
                            if (pEventSinkHelper.m_ProgressDelegate != null && pEventSinkHelper.m_ProgressDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(nEventSinkHelper);
                                m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
                                if (nCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            nEventSinkHelper = nEventSinkHelper + 1;
                        } while (nEventSinkHelper < nCount);
                    }
                }
            }
        }

        /// <summary>
        /// A Status add after the last handler of either event was removed runs Init again, because
        /// that remove nulled the connection point.
        /// </summary>
        public event __MandantenAnlagen_StatusEventHandler Status
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    __MandantenAnlagen_SinkHelper tmp_EventSinkHelper = new __MandantenAnlagen_SinkHelper();
                    int dwCookieTmp = 0;
                    m_ConnectionPoint.Advise(tmp_EventSinkHelper, out dwCookieTmp);
                    tmp_EventSinkHelper.m_dwCookie = dwCookieTmp;
                    tmp_EventSinkHelper.m_StatusDelegate = value;
                    m_aEventSinkHelpers.Add(tmp_EventSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null)
                    {
                        return;
                    }
                    int nCount = m_aEventSinkHelpers.Count;
                    int nEventSinkHelper = 0;
                    if (0 < nCount)
                    {
                        do
                        {
                            __MandantenAnlagen_SinkHelper pEventSinkHelper = (__MandantenAnlagen_SinkHelper)m_aEventSinkHelpers[nEventSinkHelper];
                            if (pEventSinkHelper.m_StatusDelegate != null && pEventSinkHelper.m_StatusDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(nEventSinkHelper);
                                m_ConnectionPoint.Unadvise(pEventSinkHelper.m_dwCookie);
                                // As in the other providers, only removing the last helper of both
                                // events together releases the connection point.
                                if (nCount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            nEventSinkHelper = nEventSinkHelper + 1;
                        } while (nEventSinkHelper < nCount);
                    }
                }
            }
        }
        /// <summary>
        /// As in the other providers, the cast checks that the wrapper exposes connection points
        /// before it is stored, and nothing else is set up here.
        /// </summary>
        public __MandantenAnlagen_EventProvider(object RCWIn)
        {
            m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)RCWIn);
        }
        /// <summary>
        /// Finalize runs first, then the runtime is told to skip it at collection time.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
