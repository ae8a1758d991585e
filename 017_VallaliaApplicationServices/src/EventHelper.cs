/*
 * Raises an event by calling each handler in a delegate's invocation list. A handler whose target
 * implements ISynchronizeInvoke runs on that target's thread, either waiting or not as the async
 * flag says; any other handler runs directly on the calling thread. Handlers on disposed or
 * handle-less controls, and handlers that throw, are logged and skipped, so one bad subscriber
 * doesn't stop the rest.
 */
namespace Vallalia.ApplicationServices
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Diagnostics;

    internal static class EventHelper
    {
        #region Helper methods 
        /// <summary>
        /// Löst einen Event aus indem alle registrierten EventHandlerDelegates aufgerufen werden.
        /// </summary>
        /// <param name="sender">Die auslösende Instanz die die entsprechende Eigenschaft oder Liste enthält. Die Instanz kann auch null sein.</param>
        /// <param name="eventHandler">Der EventHandlerDelegate oder Null.</param>
        /// <param name="e">Die Ereignisargumente die überg	eben werden.</param>
        internal static void InvokeEventHandler(object sender, Delegate eventHandler, EventArgs e, bool async)
        {
            if (eventHandler == null) return;
            // GetInvocationList returns a separate array, so reassigning eventHandler inside the
            // loop doesn't change which handlers are visited.
            foreach (Delegate eventHandlerInst in eventHandler.GetInvocationList())
            {
                try
                {
                    ISynchronizeInvoke eventHandlerTarget = eventHandlerInst.Target as ISynchronizeInvoke;
                    // When a sender is given, a handler whose target is the sender itself is
                    // skipped, so an object isn't called for its own event.
                    if (sender == null || (sender != eventHandlerInst.Target))
                    {
                        if (eventHandlerTarget != null)
                        {
                            Control control = eventHandlerTarget as Control;
                            // Invoke or BeginInvoke cannot marshal to a control that is disposed
                            // or has no window handle, so such a handler is logged and skipped.
                            if (control != null && (control.IsDisposed || !control.IsHandleCreated))
                            {
                                Trace.TraceError("Target {0} of event handler {1} is disposed. Removing event handler from invocation list of {2}.",
                                    eventHandlerInst.Target, eventHandlerInst.Method, eventHandler);
                                eventHandler = Delegate.Remove(eventHandler, eventHandlerInst);
                                continue;
                            }

                            // BeginInvoke queues the call on the target's thread and returns at
                            // once, so the handler's exceptions don't reach the catch below.
                            // Invoke waits for the handler to finish.
                            if (async == true)
                                eventHandlerTarget.BeginInvoke(eventHandlerInst, new object[] { sender, e });
                            else
                                eventHandlerTarget.Invoke(eventHandlerInst, new object[] { sender, e });
                        }
                        else
                        {
                            // Runs through reflection on the current thread regardless of async;
                            // static handlers have a null Target and take this path.
                            eventHandlerInst.Method.Invoke(eventHandlerInst.Target, new object[] { sender, e });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged and the loop goes on with the next handler.
                    Trace.TraceError("Event handler {0} on {1} caused an error: {2}\r\nRemoving event handler from invocation list of {3}.",
                        eventHandlerInst.Method, eventHandlerInst.Target, ex.Message, eventHandler);
                    eventHandler = Delegate.Remove(eventHandler, eventHandlerInst);
                }
            }
        }
        #endregion
    }
}
