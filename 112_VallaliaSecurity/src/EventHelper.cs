using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

namespace Vallalia.Security
{
    /// <summary>
    /// Defines helper methods to raise events safely.
    /// </summary>
    /// <remarks>
    /// This helper class is based on a MSDN article on http://msdn.microsoft.com/en-us/library/ee622466%28VS.90%29.aspx.
    /// </remarks>
    static class EventHelper
    {
        /// <summary>
        /// Triggers an event safely. Forms, WPF Controls and other components that implements the <see cref="ISynchronizeInvoke"/> interface are marshaled if necessary.
        /// </summary>
        /// <param name="eventHandler">The name of the event you want to raise.</param>
        /// <param name="sender">The object to send as the source of the event.</param>
        /// <param name="e">An <see cref="EventArgs"/> object that contains information about the event.</param>
        /// <param name="async"><c>true</c> to invoke event asynchronously, <c>false</c> for synchronous invocation of the <paramref name="eventHandler"/>.</param>
        internal static void RaiseEvent(Delegate eventHandler, object sender, EventArgs e, bool async)
        {
            // Safely handle null event
            if (eventHandler == null) return;

            // Move through the chain of multi-cast delegates
            // So that we can call each one, safely
            foreach (Delegate handler in eventHandler.GetInvocationList())
            {
                // Each handler runs in its own try, so one failing subscriber doesn't stop the
                // rest.
                try
                {
                    // If a WPF Dispatcher or a Win32 ISynchronizeInvoke target
                    // Then use it to make thread safe call on UI thread
                    var synch = handler.Target as ISynchronizeInvoke;
                    // Targets that don't need marshalling, including static handlers with a null
                    // Target, are called on the current thread.
                    if (synch != null && synch.InvokeRequired)
                    {
                        // With async, BeginInvoke returns at once; exceptions from that handler
                        // then occur on the UI thread and are not caught here.
                        if (async)
                            synch.BeginInvoke(handler, new[] { sender, e });
                        else
                            synch.Invoke(handler, new[] { sender, e });
                    }
                    else
                    {
                        // DynamicInvoke wraps handler exceptions in TargetInvocationException, so
                        // the inner exception is the one logged.
                        handler.DynamicInvoke(new[] { sender, e });
                    }
                }
                catch (TargetInvocationException x)
                {
                    Trace.TraceWarning("EventHandler {0} raised an exception: {1}",
                        handler.Target, x.InnerException);
                }
                catch (Exception x)
                {
                    // Catches failures from Invoke or marshalling itself, such as a disposed
                    // target.
                    Trace.TraceWarning("EventHandler {0} raised an exception: {1}",
                        handler.Target, x.Message);
                }
            }
        }
    }
}
