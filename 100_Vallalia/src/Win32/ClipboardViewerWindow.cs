using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vallalia.Interop;
using System;

namespace Vallalia.Win32
{
	/// <summary>
	/// Window that is part of the clipboard viewer chain
	/// </summary>
	[System.ComponentModel.DesignerCategory("Code")]
	internal class ClipboardViewerWindow : Control
	{
		/// <summary>
		/// Next window in the clipboard viewer chain. Every WM_DRAWCLIPBOARD and WM_CHANGECBCHAIN
		/// this window receives must be passed on to it, or later viewers stop hearing about
		/// changes.
		/// </summary>
		private IntPtr nextViewer;

		internal event ClipboardChangedCallback ClipboardChanged;

		internal ClipboardViewerWindow()
		{
			// Create handle, but don't make it visible so it won't show up on the TaskBar
			CreateHandle();
		}

		internal bool HasCallbacks
		{
			get { return ClipboardChanged != null; }
		}

		// Create an invisible HWND_MESSAGE window. This is the recommended way for clipboard viewers to
		// listen for clipboard changes!
		protected override CreateParams CreateParams
		{
			get
			{
				var createParams = base.CreateParams;
				createParams.Parent = NativeMethods.HWND_MESSAGE;
				return createParams;
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// register the window with the Win32 clipboard viewer chain
			nextViewer = NativeMethods.SetClipboardViewer(new HandleRef(this, Handle));
			// A zero result is normal when this is the first viewer in the chain. Only a nonzero
			// last error means registration actually failed.
			if (nextViewer == IntPtr.Zero)
			{
				var lastError = Marshal.GetLastWin32Error();
				if (lastError != NativeConstants.ERROR_SUCCESS)
				{
					Trace.TraceWarning("Clipboard Chain broken: {0}", new Win32Exception(lastError));
				}
			}
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			// remove this window from the Win32 clipboard viewer chain
			NativeMethods.ChangeClipboardChain(new HandleRef(this, Handle), nextViewer);
			base.OnHandleDestroyed(e);
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case NativeConstants.WM_DRAWCLIPBOARD:
					// WM_DRAWCLIPBOARD
					FireClipboardChanged();

					// Posted instead of sent, so a hung viewer further along the chain cannot
					// block this window's message loop.
					NativeMethods.PostMessage(nextViewer, m.Msg, IntPtr.Zero, IntPtr.Zero);
					break;

				case NativeConstants.WM_CHANGECBCHAIN:
					// WM_CHANGECBCHAIN
					if ((nextViewer != m.WParam) && (nextViewer != IntPtr.Zero))
					{
						NativeMethods.SendMessage(nextViewer, m.Msg, m.WParam, m.LParam);
					}
					// Only when the next viewer itself is leaving does the window after it
					// become our new successor.
					if (nextViewer == m.WParam)
					{
						nextViewer = m.LParam;
					}
					m.Result = IntPtr.Zero;
					break;

				default:
					base.WndProc(ref m);
					break;
			}
		}

		private void FireClipboardChanged()
		{
			var handler = ClipboardChanged;

			if (handler != null)
			{
				foreach (ClipboardChangedCallback callback in handler.GetInvocationList())
				{
					try
					{
						// Callbacks whose target is a control are queued onto that control's
						// thread rather than run on this window's thread.
						var syncInvoker = callback.Target as ISynchronizeInvoke;
						if (syncInvoker != null)
						{
							syncInvoker.BeginInvoke(callback, null);
						}
						else
						{
							callback();
						}
					}
					catch (Exception ex)
					{
						Trace.TraceError("Clipboard changed callback {0}.{1} caused an error:\r\n{2}", callback.Target, callback.Method, ex);
					}
				}
			}
		}
	}
}
