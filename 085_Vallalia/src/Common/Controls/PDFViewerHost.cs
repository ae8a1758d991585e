/*
 * Hosts a PDF viewer ActiveX control in Windows Forms through AxHost. Once the control exists,
 * AttachInterfaces casts its COM object to a version-7 and a version-4 interface. Each shared
 * wrapper tries ocx7 first, then ocx4, and throws InvalidActiveXStateException when neither was
 * obtained. CreateSink connects an AxPdfEventMulticaster to the control's connection point, which
 * passes the control's error and message callbacks to the viewer's OnError and OnMessage handlers.
 * Members in the last wrapper region need one specific interface and do not fall back.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
	#region interop. definitions

	// This attribute prevents the compiler from automatically generating IDispatch. 
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
	class AxPdfEventMulticaster: IPdfEvents7, IPdfEvents4
	{
		/// <summary>
		/// The viewer whose Raise methods receive every forwarded callback; it is fixed for the
		/// multicaster's lifetime.
		/// </summary>
		private readonly AxPdfViewer parent;
		
		public AxPdfEventMulticaster(AxPdfViewer parent)
		{
			this.parent = parent;
		}
		
		/// <summary>
		/// Invoked by the control through the connection point. The viewer is passed as sender, not
		/// the multicaster, so handlers see the hosting control.
		/// </summary>
		public virtual void OnError()
		{
			parent.RaiseOnOnError(parent, new EventArgs());
		}
		
		/// <summary>
		/// Same forwarding as OnError, but into the message handlers; new EventArgs carry no data,
		/// so handlers learn only that a message occurred.
		/// </summary>
		public virtual void OnMessage()
		{
			parent.RaiseOnOnMessage(parent, new EventArgs());
		}
	}
	
	#endregion
	
	/// <summary>
	/// Wrapper class for the PDF viewer ActiveX control.
	/// </summary>
	[AxHost.Clsid("{ca8a9780-280d-11cf-a24d-444553540000}")]
	[DesignerCategory("Code")]
	class AxPdfViewer : AxHost
	{
		/// <summary>
		/// Set by CreateSink and used by DetachSink to disconnect. It stays null when neither
		/// interface was obtained or when creating the connection failed.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie;                // For event hookup
		private AxPdfEventMulticaster eventMulticaster = null;      // For event hookup
		/// <summary>
		/// Assigned in AttachInterfaces. Both ocx7 and ocx4 can be non-null when the object
		/// implements both interfaces; in that case every fallback wrapper uses ocx7.
		/// </summary>
		private IPdfOcx7 ocx7 = null;                               // The active ActiveX control - in this case the PDF viewer
		private IPdfOcx4 ocx4 = null;                               // The active ActiveX control for older (i.e. version 4) installations
		/// <summary>
		/// Backing delegates for the internal OnMessage and OnError events, invoked only through
		/// RaiseOnOnMessage and RaiseOnOnError.
		/// </summary>
		private EventHandler onMessage = null;
		private EventHandler onError = null;
		
		/// Supplies the CLSID of the ActiveX control.
		public AxPdfViewer()
			: base("ca8a9780-280d-11cf-a24d-444553540000")
		{
		}
		
		#region AxPdfViewer Property Wrappers
		/// <summary>
		/// The getter returns the first interface found, so when both are present the version-7
		/// value is read and written.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(1)]
		public string Src {
			get {
				if (ocx7 != null) return ocx7.src;
				if (ocx4 != null) return ocx4.src;
				throw new AxHost.InvalidActiveXStateException("src", AxHost.ActiveXInvokeKind.PropertyGet);
			}
			set {
				if (ocx7 != null) ocx7.src = value;
				else if (ocx4 != null) ocx4.src = value;
				else throw new AxHost.InvalidActiveXStateException("src", AxHost.ActiveXInvokeKind.PropertySet);
			}
		}
		#endregion
		
		#region AxPdfViewer AvailabilityCheck
		/// <summary>
		/// True once AttachInterfaces obtained at least one interface. Checking it first lets
		/// callers avoid the InvalidActiveXStateException every wrapper throws otherwise.
		/// </summary>
		public bool Available {
			get { return ocx7 != null || ocx4 != null; }
		}
		#endregion
		
		#region AxPdfViewer Method Wrappers
		/// <summary>
		/// Each wrapper in this region uses the same order: ocx7, then ocx4, then an exception
		/// whose string only names the member in the error.
		/// </summary>
		public void GoBackwardStack() {
			if (ocx7 != null) ocx7.goBackwardStack();
			else if (ocx4 != null) ocx4.goBackwardStack();
			else throw new AxHost.InvalidActiveXStateException("GoBackwardStack", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void GoForwardStack() {
			if (ocx7 != null) ocx7.goForwardStack();
			else if (ocx4 != null) ocx4.goForwardStack();
			else throw new AxHost.InvalidActiveXStateException("GoForwardStack", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void GotoFirstPage() {
			if (ocx7 != null) ocx7.gotoFirstPage();
			else if (ocx4 != null) ocx4.gotoFirstPage();
			else throw new AxHost.InvalidActiveXStateException("GotoFirstPage", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void GotoLastPage() {
			if (ocx7 != null) ocx7.gotoLastPage();
			else if (ocx4 != null) ocx4.gotoLastPage();
			else throw new AxHost.InvalidActiveXStateException("GotoLastPage", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void GotoNextPage() {
			if (ocx7 != null) ocx7.gotoNextPage();
			else if (ocx4 != null) ocx4.gotoNextPage();
			else throw new AxHost.InvalidActiveXStateException("GotoNextPage", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void GotoPreviousPage() {
			if (ocx7 != null) ocx7.gotoPreviousPage();
			else if (ocx4 != null) ocx4.gotoPreviousPage();
			else throw new AxHost.InvalidActiveXStateException("GotoPreviousPage", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		/// <summary>
		/// Returns the control's own result. The throw is reached only when both interfaces are
		/// null, because each branch returns.
		/// </summary>
		public bool LoadFile(string fileName)
		{
			if (ocx7 != null) return ocx7.LoadFile(fileName);
			else if (ocx4 != null) return ocx4.LoadFile(fileName);
			throw new AxHost.InvalidActiveXStateException("LoadFile", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void Print() {
			if (ocx7 != null) ocx7.Print();
			else if (ocx4 != null) ocx4.Print();
			else throw new AxHost.InvalidActiveXStateException("Print", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
			
		public void PrintAll() {
			if (ocx7 != null) ocx7.printAll();
			else if (ocx4 != null) ocx4.printAll();
			else throw new AxHost.InvalidActiveXStateException("printAll", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		/// <summary>
		/// This overload goes to printAllFit rather than printAll, so PrintAll(false) and
		/// PrintAll() call different control methods.
		/// </summary>
		public void PrintAll(bool shrinkToFit) {
			if (ocx7 != null) ocx7.printAllFit(shrinkToFit);
			else if (ocx4 != null) ocx4.printAllFit(shrinkToFit);
			else throw new AxHost.InvalidActiveXStateException("PrintAll", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		/// <summary>
		/// from and to are passed through unchanged. Nothing here checks their range, so page
		/// numbering and bounds are left to the control.
		/// </summary>
		public void PrintPages(int from, int to) {
			if (ocx7 != null) ocx7.printPages(from, to);
			else if (ocx4 != null) ocx4.printPages(from, to);
			else throw new AxHost.InvalidActiveXStateException("PrintPages", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void PrintPages(int from, int to, bool shrinkToFit) {
			if (ocx7 != null) ocx7.printPagesFit(from, to, shrinkToFit);
			else if (ocx4 != null) ocx4.printPagesFit(from, to, shrinkToFit);
			else throw new AxHost.InvalidActiveXStateException("PrintPages", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void PrintWithDialog() {
			if (ocx7 != null) ocx7.printWithDialog();
			else if (ocx4 != null) ocx4.printWithDialog();
			else throw new AxHost.InvalidActiveXStateException("PrintWithDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		/// <summary>
		/// The page number is forwarded as is; whether it counts from zero or one is decided by the
		/// control.
		/// </summary>
		public void SetCurrentPage(int pageNumber) {
			if (ocx7 != null) ocx7.setCurrentPage(pageNumber);
			else if (ocx4 != null) ocx4.setCurrentPage(pageNumber);
			else throw new AxHost.InvalidActiveXStateException("SetCurrentPage", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		/// <summary>
		/// The mode string is not validated here; which values are accepted is decided by the
		/// control.
		/// </summary>
		public void SetLayoutMode(string layoutMode) {
			if (ocx7 != null) ocx7.setLayoutMode(layoutMode);
			else if (ocx4 != null) ocx4.setLayoutMode(layoutMode);
			else throw new AxHost.InvalidActiveXStateException("SetLayoutMode", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void SetNamedDest(string namedDest) {
			if (ocx7 != null) ocx7.setNamedDest(namedDest);
			else if (ocx4 != null) ocx4.setNamedDest(namedDest);
			else throw new AxHost.InvalidActiveXStateException("SetNamedDest", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void SetPageMode(string pageMode) {
			if (ocx7 != null) ocx7.setPageMode(pageMode);
			else if (ocx4 != null) ocx4.setPageMode(pageMode);
			else throw new AxHost.InvalidActiveXStateException("SetPageMode", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void SetShowScrollbars(bool on) {
			if (ocx7 != null) ocx7.setShowScrollbars(on);
			else if (ocx4 != null) ocx4.setShowScrollbars(on);
			else throw new AxHost.InvalidActiveXStateException("SetShowScrollbars", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void SetShowToolbar(bool on) {
			if (ocx7 != null) ocx7.setShowToolbar(on);
			else if (ocx4 != null) ocx4.setShowToolbar(on);
			else throw new AxHost.InvalidActiveXStateException("SetShowToolbar", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void SetView(string viewMode) {
			if (ocx7 != null) ocx7.setView(viewMode);
			else if (ocx4 != null) ocx4.setView(viewMode);
			else throw new AxHost.InvalidActiveXStateException("SetView", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		/// <summary>
		/// The four Single values go to the control unchanged; their unit and valid range are
		/// decided by the control.
		/// </summary>
		public void SetViewRect(Single left, Single top, Single width, Single height) {
			if (ocx7 != null) ocx7.setViewRect(left, top, width, height);
			else if (ocx4 != null) ocx4.setViewRect(left, top, width, height);
			else throw new AxHost.InvalidActiveXStateException("SetViewRect", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void SetViewScroll(string viewMode, Single offset) {
			if (ocx7 != null) ocx7.setViewScroll(viewMode, offset);
			else if (ocx4 != null) ocx4.setViewScroll(viewMode, offset);
			else throw new AxHost.InvalidActiveXStateException("SetViewScroll", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void SetZoom(Single percent) {
			if (ocx7 != null) ocx7.setZoom(percent);
			else if (ocx4 != null) ocx4.setZoom(percent);
			else throw new AxHost.InvalidActiveXStateException("SetZoom", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		
		public void SetZoomScroll(Single percent, Single left, Single top) {
			if (ocx7 != null) ocx7.setZoomScroll(percent, left, top);
			else if (ocx4 != null) ocx4.setZoomScroll(percent, left, top);
			else throw new AxHost.InvalidActiveXStateException("SetZoomScroll", AxHost.ActiveXInvokeKind.MethodInvoke);
		}
		#endregion
		
		/// <summary>
		/// Handlers are kept in the onError field, not in AxHost's event storage, and CreateSink
		/// and DetachSink never touch that field, so subscriptions outlast sink changes.
		/// </summary>
		internal event EventHandler OnError {
			add { onError += value; }
			remove { onError -= value; }
		}
		
		internal event EventHandler OnMessage {
			add { onMessage += value; }
			remove { onMessage -= value; }
		}
		
		#region Event Hookup
		/// <summary>
		/// Called by the multicaster; it does nothing when no handler is attached.
		/// </summary>
		internal void RaiseOnOnError(object sender, EventArgs e) {
			if (onError != null) onError(sender, e);
		}
		
		internal void RaiseOnOnMessage(object sender, EventArgs e) {
			if (onMessage != null) onMessage(sender, e);
		}
		#endregion

		#region AttachInterfaces, CreateSink, DetachSink

		/// Called after the ActiveX control is instantiated.
		/// Use this function to perform extra initialization.
		protected override void AttachInterfaces() {
			try {
				// GetOcx returns the created COM object. A failed "as" cast gives null rather than
				// an exception, so an object with only one interface leaves the other field null.
				// If GetOcx throws, the catch swallows the error, both fields keep their earlier
				// values and the viewer can stay unavailable.
				object interfaceObj = GetOcx();
				ocx7 = interfaceObj as IPdfOcx7;
				ocx4 = interfaceObj as IPdfOcx4;
			}
			catch (Exception) {
			}
		}

		/// Creates a connection point between the control and the client.
		/// Hook up events here.
		protected override void CreateSink() {
			// Relies on the fields set by AttachInterfaces. Version 7 wins when both are present.
			// If neither is present, no cookie is created, although the multicaster is still
			// allocated. Connection errors are swallowed, so events may simply never arrive.
			try {
				// Create an instance of the sink class
				eventMulticaster = new AxPdfEventMulticaster(this);
				
				// Create the sink
				if (ocx7 != null)
					cookie = new AxHost.ConnectionPointCookie(ocx7, eventMulticaster, typeof(IPdfEvents7));
				else if (ocx4 != null)
					cookie = new AxHost.ConnectionPointCookie(ocx4, eventMulticaster, typeof(IPdfEvents4));
			}
			catch (Exception) {
			}
		}

		/// Disconnects from the connection point.
		/// Unhook events here.
		protected override void DetachSink() {
			try {
				// If CreateSink never set cookie, calling Disconnect on null throws and the catch
				// swallows it. The field keeps its old value after disconnecting.
				cookie.Disconnect();
			}
			catch (Exception) {
			}
		}
		
		protected override object CreateInstanceCore(Guid clsid)
		{
			try {
				// A failure in base creation is rethrown with its original stack trace.
				return base.CreateInstanceCore(clsid);
			}
			catch (Exception) {
				throw;
			}
		}
		#endregion
		
		#region AxPdfViewer Method Wrappers
		internal virtual void AboutBox() {
			// AboutBox exists only on the version-4 interface, so this throws when only ocx7 was
			// obtained.
			if (ocx4 == null) throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx4.AboutBox();
		}
		
		internal object GetVersions() {
			// Version 7 only, with no ocx4 fallback.
			if (ocx7 == null) throw new AxHost.InvalidActiveXStateException("GetVersions", AxHost.ActiveXInvokeKind.MethodInvoke);
			return ocx7.GetVersions();
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(30)]
		internal object MessageHandler {
			// Both the getter and the setter need ocx7; the value is passed to and from the
			// control as an untyped object.
			get {
				if (ocx7 == null) throw new AxHost.InvalidActiveXStateException("messageHandler", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx7.messageHandler;
			}
			set {
				if (ocx7 == null) throw new AxHost.InvalidActiveXStateException("messageHandler", AxHost.ActiveXInvokeKind.PropertySet);
				ocx7.messageHandler = value;
			}
		}
		
		/// <summary>
		/// strArray is forwarded as an object unchanged; its required shape is defined by the
		/// control.
		/// </summary>
		internal void PostMessage(object strArray) {
			if (ocx7 == null) throw new AxHost.InvalidActiveXStateException("PostMessage", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx7.postMessage(strArray);
		}
		
		/// <summary>
		/// This method and SetCurrentHightlight each pass the four integers unchanged to the
		/// interface member spelled the same way; both need ocx7.
		/// </summary>
		internal void SetCurrentHighlight(int a, int b, int c, int d) {
			if (ocx7 == null) throw new AxHost.InvalidActiveXStateException("SetCurrentHighlight", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx7.setCurrentHighlight(a, b, c, d);
		}

		internal void SetCurrentHightlight(int a, int b, int c, int d) {
			if (ocx7 == null) throw new AxHost.InvalidActiveXStateException("SetCurrentHightlight", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx7.setCurrentHightlight(a, b, c, d);
		}
		#endregion
	}
}
