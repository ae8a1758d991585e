/*
 * Turns COM connection-point events into .NET events for six event-source types, each with its own
 * provider class built the same way. A provider keeps a weak reference to the source's
 * IConnectionPointContainer. On the first handler add it looks up the connection point. Each added
 * handler gets its own sink helper, advised separately, and the helper is stored in a list with
 * its cookie. Removing a handler unadvises its helper; removing the last helper releases the
 * connection point and clears the list, so the next add starts over. Add and remove lock on the
 * provider instance, and Dispose runs Finalize and then suppresses finalization.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace Vallalia.Interop.VBClasses
{
	internal sealed partial class __AuftragJahr_EventProvider : __AuftragJahr_Event, IDisposable
	{
		/// <summary>
		/// Weak so the provider does not keep the event source alive. It is read only in Init, so
		/// the source must still be alive when the first handler is added; otherwise Target is null
		/// and the call on it throws.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		/// <summary>
		/// Holds one sink helper per added handler, each carrying its Advise cookie. It is null
		/// before the first add and again after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null means not connected. The add accessor uses this to decide when Init must run, and
		/// the remove accessor sets it back to null after the last subscription is released.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Every add makes its own sink and its own Advise call. Adding the same handler twice
		/// therefore creates two subscriptions, and each needs its own remove.
		/// </summary>
		public event __AuftragJahr_ClosedEventHandler Closed
		{
			add
			{
				__AuftragJahr_SinkHelper sinkHelper = default(__AuftragJahr_SinkHelper);
				int cookie = 0;
				checked
				{
					// Locking on the instance serializes add and remove, which both change the
					// connection point and the helper list.
					Monitor.Enter(this);
					try
					{
						if (m_ConnectionPoint == null)
						{
							// Init sets both the connection point and the list, and remove clears
							// both together, so testing only m_ConnectionPoint is enough to know
							// the list exists.
							Init();
						}
						sinkHelper = new __AuftragJahr_SinkHelper();
						// Advise hands the sink to the COM source and returns the cookie Unadvise
						// needs later. If Advise throws, the helper is never stored, and the
						// finally block still releases the lock.
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
						sinkHelper.m_ClosedDelegate = value;
						// The helper is recorded only after Advise succeeded, so every listed
						// helper has a valid cookie.
						m_aEventSinkHelpers.Add(sinkHelper);
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
			remove
			{
				checked
				{
					Monitor.Enter(this);
					try
					{
						// Removing before any add, or after the last remove, finds a null list and
						// does nothing.
						if (m_aEventSinkHelpers != null)
						{
							// count is read before RemoveAt, so the count <= 1 test below means
							// the list has just become empty.
							int count = m_aEventSinkHelpers.Count;
							int index = 0;
							if (0 < count)
							{
								do
								{
									__AuftragJahr_SinkHelper sinkHelper = (__AuftragJahr_SinkHelper)m_aEventSinkHelpers[index];
									// Delegate equality compares target and method, so a separate
									// delegate instance for the same method and object still
									// matches. Because of the break, only the first matching
									// helper is removed. A handler that was never added leaves
									// everything unchanged.
									if (sinkHelper.m_ClosedDelegate != null && sinkHelper.m_ClosedDelegate.Equals(value))
									{
										m_aEventSinkHelpers.RemoveAt(index);
										m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
										// Example: with two handlers added, the first remove sees
										// count 2 and keeps the connection. The second sees count
										// 1, releases the COM connection point and nulls both
										// fields, so a later add runs Init again.
										if (count <= 1)
										{
											Marshal.ReleaseComObject(m_ConnectionPoint);
											m_ConnectionPoint = null;
											m_aEventSinkHelpers = null;
										}
										break;
									}
									index++;
								}
								while (index < count);
							}
						}
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Asks the source's container for the connection point of the outgoing interface whose IID
		/// is built from the bytes below, then creates an empty helper list. It is called only from
		/// add, while the lock is held.
		/// </summary>
		private void Init()
		{
			IConnectionPoint ppCP = null;
			Guid riid = new Guid(new byte[16]
			{
				162,
				73,
				5,
				157,
				23,
				97,
				45,
				66,
				145,
				149,
				99,
				63,
				75,
				129,
				75,
				2
			});
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out ppCP);
			// If FindConnectionPoint throws, this assignment and the list creation are skipped, so
			// both fields stay null and the next add tries Init again.
			m_ConnectionPoint = ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// The cast throws InvalidCastException when eventSource does not implement
		/// IConnectionPointContainer, so an unsuitable source fails here rather than on the first
		/// add.
		/// </summary>
		public __AuftragJahr_EventProvider(object eventSource)
		{
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)eventSource);
		}

		/// <summary>
		/// Runs the finalizer logic directly; SuppressFinalize then stops the garbage collector
		/// from running it a second time.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
	internal sealed partial class __ArchivsystemLight_EventProvider : __ArchivsystemLight_Event, IDisposable
	{
		/// <summary>
		/// Same role as in the other providers: a weak hold on the source's connection-point
		/// container, read only when Init runs.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Works like the other Closed events here: one sink helper and one cookie per added
		/// handler, all guarded by the instance lock.
		/// </summary>
		public event __ArchivsystemLight_ClosedEventHandler Closed
		{
			add
			{
				__ArchivsystemLight_SinkHelper sinkHelper = default(__ArchivsystemLight_SinkHelper);
				int cookie = 0;
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_ConnectionPoint == null)
						{
							Init();
						}
						sinkHelper = new __ArchivsystemLight_SinkHelper();
						// The cookie returned here is the only way to cancel this subscription, so
						// it is stored on the helper before the helper is listed.
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
						sinkHelper.m_ClosedDelegate = value;
						m_aEventSinkHelpers.Add(sinkHelper);
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
			remove
			{
				checked
				{
					Monitor.Enter(this);
					try
					{
						// A null list means nothing is subscribed, so the remove is a no-op.
						if (m_aEventSinkHelpers != null)
						{
							int count = m_aEventSinkHelpers.Count;
							int index = 0;
							if (0 < count)
							{
								do
								{
									__ArchivsystemLight_SinkHelper sinkHelper = (__ArchivsystemLight_SinkHelper)m_aEventSinkHelpers[index];
									if (sinkHelper.m_ClosedDelegate != null && sinkHelper.m_ClosedDelegate.Equals(value))
									{
										m_aEventSinkHelpers.RemoveAt(index);
										m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
										if (count <= 1)
										{
											// Releasing the runtime wrapper of the connection
											// point happens only when the last helper goes;
											// earlier removes keep the connection for the
											// remaining handlers.
											Marshal.ReleaseComObject(m_ConnectionPoint);
											m_ConnectionPoint = null;
											m_aEventSinkHelpers = null;
										}
										break;
									}
									index++;
								}
								while (index < count);
							}
						}
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same lookup as the other Init methods, but with the IID for this source's outgoing
		/// interface.
		/// </summary>
		private void Init()
		{
			IConnectionPoint ppCP = null;
			Guid riid = new Guid(new byte[16]
			{
				244,
				27,
				19,
				61,
				96,
				254,
				69,
				74,
				180,
				89,
				171,
				231,
				88,
				92,
				20,
				22
			});
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		public __ArchivsystemLight_EventProvider(object eventSource)
		{
			// Only a weak reference is kept; the caller must keep the source alive for as long as
			// handlers are to be added.
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)eventSource);
		}

		public void Dispose()
		{
			// Explicit cleanup followed by SuppressFinalize, as in the other providers.
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
	internal sealed partial class __CLStarter_EventProvider : __CLStarter_Event, IDisposable
	{
		private WeakReference m_wkConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Each handler added here becomes a separate COM subscription; removing one handler does
		/// not affect the others.
		/// </summary>
		public event __CLStarter_ClosedEventHandler Closed
		{
			add
			{
				__CLStarter_SinkHelper sinkHelper = default(__CLStarter_SinkHelper);
				int cookie = 0;
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_ConnectionPoint == null)
						{
							Init();
						}
						sinkHelper = new __CLStarter_SinkHelper();
						// Advise may raise COM errors from the source; the finally block below
						// still releases the lock in that case.
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
						sinkHelper.m_ClosedDelegate = value;
						m_aEventSinkHelpers.Add(sinkHelper);
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
			remove
			{
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_aEventSinkHelpers != null)
						{
							int count = m_aEventSinkHelpers.Count;
							int index = 0;
							if (0 < count)
							{
								do
								{
									__CLStarter_SinkHelper sinkHelper = (__CLStarter_SinkHelper)m_aEventSinkHelpers[index];
									if (sinkHelper.m_ClosedDelegate != null && sinkHelper.m_ClosedDelegate.Equals(value))
									{
										m_aEventSinkHelpers.RemoveAt(index);
										// Unadvise is called after the helper has left the list,
										// using the cookie saved at add time.
										m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
										if (count <= 1)
										{
											Marshal.ReleaseComObject(m_ConnectionPoint);
											m_ConnectionPoint = null;
											m_aEventSinkHelpers = null;
										}
										break;
									}
									index++;
								}
								while (index < count);
							}
						}
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
		}

		private void Init()
		{
			IConnectionPoint ppCP = null;
			// The bytes form the IID passed to FindConnectionPoint; Init runs again after every
			// full unsubscribe.
			Guid riid = new Guid(new byte[16]
			{
				36,
				77,
				249,
				76,
				153,
				42,
				132,
				69,
				151,
				26,
				193,
				0,
				89,
				130,
				105,
				150
			});
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		public __CLStarter_EventProvider(object eventSource)
		{
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)eventSource);
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
	internal sealed partial class __Fibu_EventProvider : __Fibu_Event, IDisposable
	{
		private WeakReference m_wkConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Same subscribe and unsubscribe pattern as the other providers, for this source's Closed
		/// event.
		/// </summary>
		public event __Fibu_ClosedEventHandler Closed
		{
			add
			{
				__Fibu_SinkHelper sinkHelper = default(__Fibu_SinkHelper);
				int cookie = 0;
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_ConnectionPoint == null)
						{
							Init();
						}
						sinkHelper = new __Fibu_SinkHelper();
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
						sinkHelper.m_ClosedDelegate = value;
						m_aEventSinkHelpers.Add(sinkHelper);
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
			remove
			{
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_aEventSinkHelpers != null)
						{
							// Example: with three handlers, removing the middle one finds it at
							// index 1, removes it and stops. count was 3, so the connection point
							// stays.
							int count = m_aEventSinkHelpers.Count;
							int index = 0;
							if (0 < count)
							{
								do
								{
									__Fibu_SinkHelper sinkHelper = (__Fibu_SinkHelper)m_aEventSinkHelpers[index];
									if (sinkHelper.m_ClosedDelegate != null && sinkHelper.m_ClosedDelegate.Equals(value))
									{
										m_aEventSinkHelpers.RemoveAt(index);
										m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
										if (count <= 1)
										{
											// After this, m_ConnectionPoint is null, so the next
											// add reconnects through Init.
											Marshal.ReleaseComObject(m_ConnectionPoint);
											m_ConnectionPoint = null;
											m_aEventSinkHelpers = null;
										}
										break;
									}
									index++;
								}
								while (index < count);
							}
						}
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
		}

		private void Init()
		{
			IConnectionPoint ppCP = null;
			Guid riid = new Guid(new byte[16]
			{
				94,
				222,
				91,
				141,
				2,
				42,
				158,
				69,
				148,
				244,
				65,
				128,
				59,
				247,
				55,
				35
			});
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		public __Fibu_EventProvider(object eventSource)
		{
			// A source that is not a connection-point container is rejected here by the cast.
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)eventSource);
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
	internal sealed partial class __VorgSchnell_EventProvider : __VorgSchnell_Event, IDisposable
	{
		private WeakReference m_wkConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Same pattern as the other providers; duplicate adds give duplicate subscriptions.
		/// </summary>
		public event __VorgSchnell_ClosedEventHandler Closed
		{
			add
			{
				__VorgSchnell_SinkHelper sinkHelper = default(__VorgSchnell_SinkHelper);
				int cookie = 0;
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_ConnectionPoint == null)
						{
							Init();
						}
						sinkHelper = new __VorgSchnell_SinkHelper();
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
						sinkHelper.m_ClosedDelegate = value;
						m_aEventSinkHelpers.Add(sinkHelper);
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
			remove
			{
				checked
				{
					Monitor.Enter(this);
					try
					{
						// Without this test, a remove before the first add would index into a null
						// list.
						if (m_aEventSinkHelpers != null)
						{
							int count = m_aEventSinkHelpers.Count;
							int index = 0;
							if (0 < count)
							{
								do
								{
									__VorgSchnell_SinkHelper sinkHelper = (__VorgSchnell_SinkHelper)m_aEventSinkHelpers[index];
									if (sinkHelper.m_ClosedDelegate != null && sinkHelper.m_ClosedDelegate.Equals(value))
									{
										m_aEventSinkHelpers.RemoveAt(index);
										m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
										if (count <= 1)
										{
											Marshal.ReleaseComObject(m_ConnectionPoint);
											m_ConnectionPoint = null;
											// Clearing the list together with the connection point
											// keeps the rule that both are null or both are set.
											m_aEventSinkHelpers = null;
										}
										break;
									}
									index++;
								}
								while (index < count);
							}
						}
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
		}

		private void Init()
		{
			IConnectionPoint ppCP = null;
			Guid riid = new Guid(new byte[16]
			{
				84,
				234,
				126,
				149,
				151,
				206,
				29,
				79,
				168,
				50,
				242,
				109,
				217,
				228,
				21,
				128
			});
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		public __VorgSchnell_EventProvider(object eventSource)
		{
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)eventSource);
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
	internal sealed partial class __Rechnung_EventProvider : __Rechnung_Event, IDisposable
	{
		/// <summary>
		/// Shared by all three events of this source, like the other fields.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		/// <summary>
		/// Holds helpers for all three events in one list. A helper's event is known only from
		/// which delegate field the add accessor filled in.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// One connection point serves all three events, so it is looked up once, on the first add
		/// to any of them.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Each of the three events advises its own helper and sets only its own delegate field on
		/// it, while sharing the list, the connection point and the lock.
		/// </summary>
		public event __Rechnung_MainClosedEventHandler MainClosed
		{
			add
			{
				__Rechnung_SinkHelper sinkHelper = default(__Rechnung_SinkHelper);
				int cookie = 0;
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_ConnectionPoint == null)
						{
							Init();
						}
						sinkHelper = new __Rechnung_SinkHelper();
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
						sinkHelper.m_MainClosedDelegate = value;
						m_aEventSinkHelpers.Add(sinkHelper);
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
			remove
			{
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_aEventSinkHelpers != null)
						{
							int count = m_aEventSinkHelpers.Count;
							int index = 0;
							if (0 < count)
							{
								do
								{
									__Rechnung_SinkHelper sinkHelper = (__Rechnung_SinkHelper)m_aEventSinkHelpers[index];
									// Only helpers whose MainClosed delegate equals the handler
									// can match, so handlers registered through the other two
									// events are not touched.
									if (sinkHelper.m_MainClosedDelegate != null && sinkHelper.m_MainClosedDelegate.Equals(value))
									{
										m_aEventSinkHelpers.RemoveAt(index);
										m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
										// count includes helpers of all three events, so the
										// connection point is released only when the last helper
										// of any kind goes. Example: with one MainClosed and one
										// JournalClosed handler, removing MainClosed sees count 2
										// and keeps the connection.
										if (count <= 1)
										{
											Marshal.ReleaseComObject(m_ConnectionPoint);
											m_ConnectionPoint = null;
											m_aEventSinkHelpers = null;
										}
										break;
									}
									index++;
								}
								while (index < count);
							}
						}
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same accessors as MainClosed, working on the PauschalenClosed delegate field of the sink
		/// helper.
		/// </summary>
		public event __Rechnung_PauschalenClosedEventHandler PauschalenClosed
		{
			add
			{
				__Rechnung_SinkHelper sinkHelper = default(__Rechnung_SinkHelper);
				int cookie = 0;
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_ConnectionPoint == null)
						{
							Init();
						}
						sinkHelper = new __Rechnung_SinkHelper();
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
						// This field is also the one the remove accessor below checks when it
						// searches for the handler.
						sinkHelper.m_PauschalenClosedDelegate = value;
						m_aEventSinkHelpers.Add(sinkHelper);
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
			remove
			{
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_aEventSinkHelpers != null)
						{
							int count = m_aEventSinkHelpers.Count;
							int index = 0;
							if (0 < count)
							{
								do
								{
									__Rechnung_SinkHelper sinkHelper = (__Rechnung_SinkHelper)m_aEventSinkHelpers[index];
									if (sinkHelper.m_PauschalenClosedDelegate != null && sinkHelper.m_PauschalenClosedDelegate.Equals(value))
									{
										m_aEventSinkHelpers.RemoveAt(index);
										m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
										if (count <= 1)
										{
											Marshal.ReleaseComObject(m_ConnectionPoint);
											m_ConnectionPoint = null;
											m_aEventSinkHelpers = null;
										}
										break;
									}
									index++;
								}
								while (index < count);
							}
						}
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same accessors again, for the JournalClosed delegate field.
		/// </summary>
		public event __Rechnung_JournalClosedEventHandler JournalClosed
		{
			add
			{
				__Rechnung_SinkHelper sinkHelper = default(__Rechnung_SinkHelper);
				int cookie = 0;
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_ConnectionPoint == null)
						{
							Init();
						}
						sinkHelper = new __Rechnung_SinkHelper();
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
						sinkHelper.m_JournalClosedDelegate = value;
						m_aEventSinkHelpers.Add(sinkHelper);
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
			remove
			{
				checked
				{
					Monitor.Enter(this);
					try
					{
						if (m_aEventSinkHelpers != null)
						{
							int count = m_aEventSinkHelpers.Count;
							int index = 0;
							if (0 < count)
							{
								do
								{
									__Rechnung_SinkHelper sinkHelper = (__Rechnung_SinkHelper)m_aEventSinkHelpers[index];
									// A JournalClosed handler matches only helpers created through
									// this event's add accessor.
									if (sinkHelper.m_JournalClosedDelegate != null && sinkHelper.m_JournalClosedDelegate.Equals(value))
									{
										m_aEventSinkHelpers.RemoveAt(index);
										m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
										if (count <= 1)
										{
											// Reached only when the removed helper was the last
											// one in the shared list, whichever of the three
											// events it belonged to.
											Marshal.ReleaseComObject(m_ConnectionPoint);
											m_ConnectionPoint = null;
											m_aEventSinkHelpers = null;
										}
										break;
									}
									index++;
								}
								while (index < count);
							}
						}
					}
					finally
					{
						Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Looks up the single connection point shared by all three events of this source; which
		/// event a call belongs to is handled by the sink helper.
		/// </summary>
		private void Init()
		{
			IConnectionPoint ppCP = null;
			Guid riid = new Guid(new byte[16]
			{
				242,
				252,
				177,
				37,
				131,
				79,
				69,
				75,
				182,
				44,
				205,
				219,
				144,
				76,
				94,
				194
			});
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		public __Rechnung_EventProvider(object eventSource)
		{
			// As with the other providers, only a weak reference to the container is kept.
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)eventSource);
		}

		public void Dispose()
		{
			// Same explicit cleanup as the other providers, before finalization is suppressed.
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
