/*
 * Calls each subscriber of a multicast delegate with the sender and the event args, marshalling
 * the call to the subscriber's thread where the target allows it.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Portal.Connection
{
    static class EventHelper
    {
        internal static void InvokeEventHandler(object sender, Delegate eventHandler, EventArgs e, bool async)
        {
            // Handles each subscriber separately, so one failing handler, whose exception is
            // caught and ignored, does not stop the rest. eventHandler must not be null, because
            // this call sits outside the try.
            foreach (Delegate del in eventHandler.GetInvocationList())
            {
                try
                {
                    ISynchronizeInvoke synchInvokeTarget = del.Target as ISynchronizeInvoke;
                    // Skips handlers whose target is the sender itself.
                    if (sender != del.Target)
                    {
                        // Targets implementing ISynchronizeInvoke, such as Windows Forms controls,
                        // run the handler on their own thread. The call is queued when async is
                        // true and waited for otherwise; other targets are invoked by reflection
                        // on the current thread.
                        if (synchInvokeTarget != null)
                        {
                            if (async)
                            {
                                synchInvokeTarget.BeginInvoke(del, new object[] { sender, e });
                            }
                            else
                            {
                                synchInvokeTarget.Invoke(del, new object[] { sender, e });
                            }
                        }
                        else
                        {
                            del.Method.Invoke(del.Target, new object[] { sender, e });
                        }
                    }
                }
                catch
                {

                }
            }
        }
    }
}
