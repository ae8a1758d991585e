/*
 * Hosts an ActiveX control through AxHost, using a fixed class id, and exposes its document
 * loading, page navigation, view, print and event features as ordinary .NET members. After AxHost
 * creates the COM instance, AttachInterfaces casts it to two interfaces held in ocx7 and ocx4.
 * Most wrappers call ocx7 when it is present, fall back to ocx4, and throw
 * InvalidActiveXStateException when neither was attached. A few members work through only one of
 * the two interfaces. CreateSink connects an event multicaster to the event interface that matches
 * the attached interface, and the OnError and OnMessage events are fired through the internal
 * RaiseOnOn methods.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
	[DesignerCategory("Code")]
	[AxHost.Clsid("CA8A9780-280D-11CF-A24D-444553540000")]
	internal class AxPdfViewer : AxHost
	{
		/// <summary>
		/// Connection created in CreateSink and disconnected in DetachSink; it stays null when
		/// neither interface was attached or connecting threw.
		/// </summary>
		private ConnectionPointCookie cookie;
		/// <summary>
		/// Sink object handed to the connection point; it is constructed with this control
		/// instance.
		/// </summary>
		private AxPdfEventMulticaster eventMulticaster;

		/// <summary>
		/// Passes the same class id as the AxHost.Clsid attribute, and AxHost creates the COM
		/// instance from it.
		/// </summary>
		public AxPdfViewer() : 
                base("CA8A9780-280D-11CF-A24D-444553540000")
		{
		}
                              
        /// <summary>
        /// Hidden keeps the designer from serializing this value, which lives in the COM control
        /// rather than in this wrapper.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
		public string Src
		{ 
			get
			{
				// The ocx7-first, ocx4-fallback pattern used here and by most methods below; when
				// AttachInterfaces found neither interface, the access throws
				// InvalidActiveXStateException instead of failing with a NullReferenceException.
				if (ocx7 == null)
				{
					if (ocx4 == null)
					{
						throw new AxHost.InvalidActiveXStateException("src", AxHost.ActiveXInvokeKind.PropertyGet);
					}
					return ocx4.src;
				}
				else
				{
					return ocx7.src;
				}
			}
			set
			{
				if (ocx7 == null)
				{
					if (ocx4 == null)
					{
						throw new AxHost.InvalidActiveXStateException("src", AxHost.ActiveXInvokeKind.PropertySet);
					}
					ocx4.src = value; 
				}
				else
				{
					ocx7.src = value; 
				}
			}
		}


		/// <summary>
		/// True once AttachInterfaces has found at least one interface, so callers can test it
		/// before calling members that would otherwise throw InvalidActiveXStateException.
		/// </summary>
		public bool Available
		{
			get
			{
				return ocx7 != null || ocx4 != null;
			}
		}
		public void GoBackwardStack()
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("GoBackwardStack", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.goBackwardStack();
			}
			else
			{
				ocx7.goBackwardStack();
			}
		}
		public void GoForwardStack()
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("GoForwardStack", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.goForwardStack();
			}
			else
			{
				ocx7.goForwardStack();
			}
		}
		public void GotoFirstPage()
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("GotoFirstPage", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.gotoFirstPage();
			}
			else
			{
				ocx7.gotoFirstPage();
			}
		}
		public void GotoLastPage()
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("GotoLastPage", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.gotoLastPage();
			}
			else
			{
				ocx7.gotoLastPage();
			}
		}
		public void GotoNextPage()
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("GotoNextPage", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.gotoNextPage();
			}
			else
			{
				ocx7.gotoNextPage();
			}
		}
		public void GotoPreviousPage()
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("GotoPreviousPage", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.gotoPreviousPage();
			}
			else
			{
				ocx7.gotoPreviousPage();
			}
		}
		/// <summary>
		/// Returns the control's own boolean result unchanged; this wrapper adds no file check of
		/// its own.
		/// </summary>
		public bool LoadFile(string fileName)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("LoadFile", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				return ocx4.LoadFile(fileName);
			}
			else
			{
				return ocx7.LoadFile(fileName);
			}
		}
		public void Print()
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("Print", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.Print();
			}
			else
			{
				ocx7.Print();
			}
		}
		/// <summary>
		/// The parameterless overload maps to printAll, and the overload with shrinkToFit maps to
		/// printAllFit.
		/// </summary>
		public void PrintAll()
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("printAll", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.printAll();
			}
			else
			{
				ocx7.printAll();
			}
		}
		public void PrintAll(bool shrinkToFit)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintAll", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.printAllFit(shrinkToFit);
			}
			else
			{
				ocx7.printAllFit(shrinkToFit);
			}
		}
		/// <summary>
		/// The page numbers are passed through as given, with no range check here, so any
		/// validation is left to the control; the three-argument overload calls printPagesFit
		/// instead.
		/// </summary>
		public void PrintPages(int from, int to)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintPages", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.printPages(from, to);
			}
			else
			{
				ocx7.printPages(from, to);
			}
		}
		public void PrintPages(int from, int to, bool shrinkToFit)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintPages", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.printPagesFit(from, to, shrinkToFit);
			}
			else
			{
				ocx7.printPagesFit(from, to, shrinkToFit);
			}
		}
		public void PrintWithDialog()
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("PrintWithDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.printWithDialog();
			}
			else
			{
				ocx7.printWithDialog();
			}
		}
        
		public void SetCurrentPage(int pageNumber)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetCurrentPage", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setCurrentPage(pageNumber);
			}
			else
			{
				ocx7.setCurrentPage(pageNumber);
			}
		}
		public void SetLayoutMode(string layoutMode)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetLayoutMode", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setLayoutMode(layoutMode);
			}
			else
			{
				ocx7.setLayoutMode(layoutMode);
			}
		}
		public void SetNamedDest(string namedDest)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetNamedDest", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setNamedDest(namedDest);
			}
			else
			{
				ocx7.setNamedDest(namedDest);
			}
		}
		public void SetPageMode(string pageMode)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetPageMode", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setPageMode(pageMode);
			}
			else
			{
				ocx7.setPageMode(pageMode);
			}
		}
		public void SetShowScrollbars(bool on)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetShowScrollbars", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setShowScrollbars(on);
			}
			else
			{
				ocx7.setShowScrollbars(on);
			}
		}
		public void SetShowToolbar(bool on)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetShowToolbar", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setShowToolbar(on);
			}
			else
			{
				ocx7.setShowToolbar(on);
			}
		}
		public void SetView(string viewMode)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetView", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setView(viewMode);
			}
			else
			{
				ocx7.setView(viewMode);
			}
		}
		public void SetViewRect(float left, float top, float width, float height)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetViewRect", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setViewRect(left, top, width, height);
			}
			else
			{
				ocx7.setViewRect(left, top, width, height);
			}
		}
		public void SetViewScroll(string viewMode, float offset)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetViewScroll", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setViewScroll(viewMode, offset);
			}
			else
			{
				ocx7.setViewScroll(viewMode, offset);
			}
		}
		public void SetZoom(float percent)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetZoom", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setZoom(percent);
			}
			else
			{
				ocx7.setZoom(percent);
			}
		}
		public void SetZoomScroll(float percent, float left, float top)
		{
			if (ocx7 == null)
			{
				if (ocx4 == null)
				{
					throw new AxHost.InvalidActiveXStateException("SetZoomScroll", AxHost.ActiveXInvokeKind.MethodInvoke);
				}
				ocx4.setZoomScroll(percent, left, top);
			}
			else
			{
				ocx7.setZoomScroll(percent, left, top);
			}
		}
		/// <summary>
		/// Fires OnError with the caller's sender and arguments; the null check makes this a no-op
		/// when no handler is attached.
		/// </summary>
		internal void RaiseOnOnError(object sender, EventArgs e)
		{
			if (onError != null)
			{
				onError(sender, e);
			}
		}
		/// <summary>
		/// Same as RaiseOnOnError, but for OnMessage.
		/// </summary>
		internal void RaiseOnOnMessage(object sender, EventArgs e)
		{
			if (onMessage != null)
			{
				onMessage(sender, e);
			}
		}
		/// <summary>
		/// AxHost override that runs once the COM instance exists. The casts use 'as', so each
		/// field is null when the object lacks that interface. Any exception is swallowed and
		/// leaves the fields as they were, so later calls throw InvalidActiveXStateException.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				// Both casts are applied to the same object, so both fields can be set at once;
				// the wrappers then use ocx7.
				object ocx = GetOcx();
				ocx7 = ocx as IPdfOcx7;
				ocx4 = ocx as IPdfOcx4;
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Connects only one event interface, chosen with the same ocx7-over-ocx4 order as the
		/// wrappers. Exceptions are swallowed, so a failed connection means the events never fire,
		/// but no error is raised.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxPdfEventMulticaster(this);
				if (ocx7 != null)
				{
					cookie = new ConnectionPointCookie(ocx7, eventMulticaster, typeof(IPdfEvents7));
				}
				else
				{
					if (ocx4 != null)
					{
						cookie = new ConnectionPointCookie(ocx4, eventMulticaster, typeof(IPdfEvents4));
					}
				}
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Any exception from disconnecting is caught and ignored, including the case where
		/// CreateSink never assigned cookie.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Delegates to AxHost. The bare 'throw;' rethrows with the original stack trace, so a
		/// failure to create the COM instance still reaches the caller.
		/// </summary>
		protected override object CreateInstanceCore(Guid clsid)
		{
			try
			{
				return base.CreateInstanceCore(clsid);
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// Works only through ocx4 and throws when ocx4 is null, even if ocx7 is attached.
		/// </summary>
		internal virtual void AboutBox()
		{
			if (ocx4 == null)
			{
				throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx4.AboutBox();
		}
		/// <summary>
		/// Works only through ocx7, with no ocx4 fallback; the returned object is passed back
		/// unchanged.
		/// </summary>
		internal object GetVersions()
		{
			if (ocx7 == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetVersions", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx7.GetVersions();
		}
        /// <summary>
        /// Read and write both require ocx7; Hidden keeps the designer from serializing the value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(30)]
		internal object MessageHandler
		{
			get
			{
				if (ocx7 == null)
				{
					throw new AxHost.InvalidActiveXStateException("messageHandler", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx7.messageHandler;
			}
			set
			{
				if (ocx7 == null)
				{
					throw new AxHost.InvalidActiveXStateException("messageHandler", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx7.messageHandler = value;
			}
		}
		/// <summary>
		/// The explicit accessors store handlers in the private onError field. Removing the last
		/// handler sets the field back to null, which is the case RaiseOnOnError checks for.
		/// </summary>
		internal event EventHandler OnError
		{
			add
			{
				onError = (EventHandler)Delegate.Combine(onError, value);
			}
			remove
			{
				onError = (EventHandler)Delegate.Remove(onError, value);
			}
		}
		internal event EventHandler OnMessage
		{
			add
			{
				onMessage = (EventHandler)Delegate.Combine(onMessage, value);
			}
			remove
			{
				onMessage = (EventHandler)Delegate.Remove(onMessage, value);
			}
		}
		/// <summary>
		/// Forwards the argument unchanged to ocx7 and has no ocx4 fallback.
		/// </summary>
		internal void PostMessage(object strArray)
		{
			if (ocx7 == null)
			{
				throw new AxHost.InvalidActiveXStateException("PostMessage", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx7.postMessage(strArray);
		}
		/// <summary>
		/// This method and the next both forward four integers unchanged to two separate ocx7
		/// members with nearly identical names; neither has an ocx4 fallback.
		/// </summary>
		internal void SetCurrentHighlight(int a, int b, int c, int d)
		{
			if (ocx7 == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetCurrentHighlight", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx7.setCurrentHighlight(a, b, c, d);
		}
		internal void SetCurrentHightlight(int a, int b, int c, int d)
		{
			if (ocx7 == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetCurrentHightlight", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx7.setCurrentHightlight(a, b, c, d);
		}
		/// <summary>
		/// Set only by AttachInterfaces; a null value means the hosted object does not expose that
		/// interface or attaching failed.
		/// </summary>
		private IPdfOcx7 ocx7;
		private IPdfOcx4 ocx4;
		/// <summary>
		/// Backing delegates for the OnMessage and OnError events; each is null while no handler is
		/// attached.
		/// </summary>
		private EventHandler onMessage;
		private EventHandler onError;
	}
}
