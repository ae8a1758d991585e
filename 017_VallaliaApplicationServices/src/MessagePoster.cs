/*
 * Broadcasts notifications from this process to other windows. PostMessage resolves the sender's
 * window handle and queues DoWork on the thread pool. DoWork serializes the message, then asks
 * each enumerated window except the sender whether it wants this message id, and sends the bytes
 * by WM_COPYDATA only to windows that acknowledge. The static ready event starts signaled; each
 * worker waits on it, resets it while sending and sets it again when done, and
 * WaitForPendingMessages waits on the same event. PostWindowMessage posts a plain window message
 * to the same windows without waiting for them.
 */
namespace Vallalia.ApplicationServices
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Vallalia.Win32;
    using NativeMethods = Vallalia.Interop.NativeMethods;
    using NativeTypes = Vallalia.Win32.NativeTypes;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Threading.Tasks;

    internal class MessagePoster
    {
        /// <summary>
        /// Licence cache for the reminder module: 0 means not yet checked, 1 means licensed, and -1
        /// means unlicensed, missing or failed. Once it is -1, StartErgModul returns false at once.
        /// </summary>
        static int ergLicence;
        static ManualResetEvent ready;

        internal static void PostMessage(IWin32Window sender, NotifyMessage message, bool overNetwork)
        {
            // Created signaled, so the first worker doesn't block.
            if (ready == null) ready = new ManualResetEvent(true);
            MessagePoster messagePoster = new MessagePoster();
            messagePoster.Start(sender, message, overNetwork);
        }

        internal static bool WaitForPendingMessages(int timeout)
        {
            // If nothing was ever posted, this counts as idle. Otherwise it waits up to timeout
            // milliseconds and returns false if a broadcast is still running.
            if (ready == null) return true;
            return ready.WaitOne(timeout);
        }

        internal static Task PostWindowMessage(IWin32Window sender, int message, int wParam, int lParam)
        {
            // The handle is resolved before the task starts, so the loop only compares handles.
            var senderHWnd = GetHandle(sender);
            return Task.Run(() =>
            {
                foreach (var windowHandle in WindowEnumerator.EnumWindows())
                {
                    // Unlike DoWork, this path neither waits on ready nor serializes anything, and
                    // PostMessage returns without waiting for the receiver.
                    if (windowHandle != senderHWnd)
                        Interop.UnsafeNativeMethods.PostMessage(windowHandle, message, wParam, lParam);
                }
            });
        }

        MessagePoster()
        { }

        void Start(IWin32Window sender, NotifyMessage message, bool overNetwork)
        {
            IntPtr senderHWnd = GetHandle(sender);

            // DoWork receives the handle and arguments as one object array, in the order
            // senderHWnd, message, overNetwork.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.DoWork), new object[] { senderHWnd, message, overNetwork });
        }

        static IntPtr GetHandle(IWin32Window sender)
        {
            IntPtr senderHWnd = IntPtr.Zero;
            try
            {
                ISynchronizeInvoke syncInvoker = sender as ISynchronizeInvoke;
                if (syncInvoker != null)
                {
                    // A control's Handle must be read on its owning thread, so Invoke marshals the
                    // read and blocks until it completes.
                    if (syncInvoker.InvokeRequired)
                    {
                        syncInvoker.Invoke(new Action(() => senderHWnd = sender.Handle), null);
                    }
                    else
                    {
                        senderHWnd = sender.Handle;
                    }

                }
                else
                {
                    senderHWnd = sender?.Handle ?? IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and IntPtr.Zero is returned, so the broadcast still
                // proceeds.
                Trace.TraceWarning("Das Handle des Nachrichtensenders konnte nicht ermittelt werden: {0}", ex);
            }

            return senderHWnd;
        }

        /// <summary>
        /// Asynchrone (parallele) Ausführungsfunktion, die die Nachrichten versendet.
        /// </summary>
        /// <param name="args">0: senderHWnd, 1: NotifyMessage message, 2: bool overNetwork (Object[]).</param>
        void DoWork(object args)
        {
            try
            {
                // Waits for the previous broadcast and marks this one as running; the finally
                // block sets the event again.
                ready.WaitOne();
                ready.Reset();

                Object[] param = (Object[])args;                
                IntPtr senderHWnd = (IntPtr)param[0];
                NotifyMessage message = (NotifyMessage)param[1];
                bool overNetwork = (bool)param[2];
                // Network delivery first tries to start the reminder module; its result is ignored
                // here.
                if (overNetwork) StartErgModul();

                byte[] serializedMessage = message.Serialize();

                // The announce message carries the message id in wParam and, in lParam, 1 or 0 for
                // overNetwork.
                IntPtr wParam = new IntPtr((int)message.MessageId);
                IntPtr lParam = new IntPtr(overNetwork ? 1 : 0);

                var windowList = WindowEnumerator.EnumWindows();
                foreach (IntPtr windowHandle in windowList)
                {
                    if (windowHandle == senderHWnd)
                        continue;

                    {
                        HandleRef windowHandleRef = new HandleRef(this, windowHandle);
                        IntPtr response;
                        // First step: ask the window whether it takes this broadcast. Block keeps
                        // this thread waiting, AbortIfHung gives up on a hung window, and
                        // message.Timeout bounds the wait. Data is sent only when the result is
                        // nonzero and the response is the acknowledge value.
                        if (NativeMethods.SendMessageTimeout(
                            windowHandleRef, NotificationListenerForm.VBM_WANTS_BROADCAST_MSG, wParam, lParam,
                            NativeTypes.SendMessageTimeoutFlags.Block | NativeTypes.SendMessageTimeoutFlags.AbortIfHung, message.Timeout,
                            out response) != IntPtr.Zero &&
                            response.ToInt32() == (int)MessageResponses.VBM_ACKNOWLEDGE_AND_PROCESS)
                        {
                            IntPtr ptr = IntPtr.Zero;
                            IntPtr copyDataStructureHandle = IntPtr.Zero;
                            try
                            {
                                // WM_COPYDATA needs both the data and its COPYDATASTRUCT in
                                // unmanaged memory. Both blocks are freed in finally, once the
                                // synchronous send has returned.
                                ptr = Marshal.AllocHGlobal(serializedMessage.Length);
                                copyDataStructureHandle = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeTypes.COPYDATASTRUCT)));

                                NativeTypes.COPYDATASTRUCT copyDataStruct = new NativeTypes.COPYDATASTRUCT();
                                // dwData repeats the message id; for example, id 7 gives dwData 7.
                                copyDataStruct.dwData = new UIntPtr((uint)(int)message.MessageId);
                                copyDataStruct.cbData = serializedMessage.Length;
                                copyDataStruct.lpData = ptr;

                                Marshal.Copy(serializedMessage, 0, ptr, copyDataStruct.cbData);
                                // false: the freshly allocated block holds no old structure to
                                // release.
                                Marshal.StructureToPtr(copyDataStruct, copyDataStructureHandle, false);
                                IntPtr response2;
                                // wParam carries the sender's window handle, as WM_COPYDATA
                                // expects.
                                IntPtr result =
                                    NativeMethods.SendMessageTimeout(windowHandleRef, (int)Win32Message.WM_COPYDATA, senderHWnd, copyDataStructureHandle,
                                        NativeTypes.SendMessageTimeoutFlags.Block | NativeTypes.SendMessageTimeoutFlags.AbortIfHung, message.Timeout, out response2);
                                // A missing acknowledgement is only logged. A nonzero result means
                                // delivered but not acknowledged, a zero result with ERROR_TIMEOUT
                                // means a timeout, and anything else means not processed.
                                if (response2.ToInt32() != (int)MessageResponses.VBM_ACKNOWLEDGE_AND_PROCESS)
                                {
                                    if (result != IntPtr.Zero)
                                    {
                                        Trace.TraceError("Message {0} sent, but not processed by {1:X}, {2}",
                                            message, windowHandle.ToInt32(),
                                            NativeMethods.GetWindowText(windowHandle));
                                    }
                                    else if (Marshal.GetLastWin32Error() == (int)Win32Exceptions.ERROR_TIMEOUT)
                                    {
                                        Trace.TraceWarning("Message {0} timed out by {1:X}, {2}", message,
                                            windowHandle.ToInt32(), NativeMethods.GetWindowText(windowHandle));
                                    }
                                    else
                                    {
                                        Trace.TraceWarning("Message {0} not processed by {1:X}, {2}", message,
                                            windowHandle.ToInt32(), NativeMethods.GetWindowText(windowHandle));
                                    }
                                }

                            }
                            finally
                            {
                                if (copyDataStructureHandle != IntPtr.Zero)
                                    Marshal.FreeHGlobal(copyDataStructureHandle);
                                if (ptr != IntPtr.Zero)
                                    Marshal.FreeHGlobal(ptr);
                            }
                        }
                    }
                }
                // Keeps these values reachable until every window has been handled.
                GC.KeepAlive(serializedMessage);
                GC.KeepAlive(wParam);
                GC.KeepAlive(lParam);
                GC.KeepAlive(senderHWnd);
            }
            catch (ThreadAbortException)
            { }
            finally
            {
                // Always sets ready, so a failed or aborted broadcast doesn't block later ones or
                // WaitForPendingMessages.
                ready.Set();
            }
        }

        /// <summary>
        /// Startet die ERG-Signalisierung.
        /// </summary>
        /// <returns>true, wenn das Erinnerungsmodul gestartet wurde, sonst false.</returns>
        static bool StartErgModul()
        {
            // A cached -1 skips the reflection lookup entirely.
            if (ergLicence == -1) return false;

            try
            {
                // throwOnError is false, so a missing assembly or type gives null, which sets the
                // cache to -1 below.
                Type type = Type.GetType("Vallalia.Kanzlei.Erinnerungsmodul, Vallalia", false);

                if (type != null)
                {
                    // The licence is checked only once, against the central drive setting; later
                    // calls go straight to Start.
                    if (ergLicence == 0)
                    {
                        if ((bool)type.InvokeMember(
                            "LicenseOk",
                            BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
                            null,
                            null,
                            new object[] {RegistrySettings.ZentralesLaufwerk},
                            CultureInfo.InvariantCulture))
                        {
                            ergLicence = 1;
                        }
                        else
                        {
                            ergLicence = -1;
                            return false;
                        }
                    }

                    // Once the licence is confirmed, Start runs on every network broadcast and its
                    // bool result is returned.
                    return (bool)type.InvokeMember(
                        "Start",
                        BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
                        null,
                        null,
                        new object[] { RegistrySettings.ZentralesLaufwerk, true, 20 },
                        CultureInfo.InvariantCulture);
                }
                else
                {
                    ergLicence = -1;
                }
            }
            catch (Exception ex)
            {
                // Any reflection or module error turns off further attempts on later calls.
                ergLicence = -1;
                Trace.TraceWarning("Erinnerungsmodul konnte nicht gestartet werden: {0}", ex);
            }
            return false;
        }

    }

}
