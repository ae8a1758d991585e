using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.ComponentModel;
using System.Security.Permissions;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Resources;

namespace Vallalia.Common.Controls
{
	#region interface of Acrobat Viewer 4

	/// <summary>
	/// Interface of Acrobat Viewer 4
	/// </summary>
	[
#if DEBUG && PUBLISH
	ComVisibleAttribute(true) ,
#endif
	ComImport,
	Guid("CA8A9781-280D-11CF-A24D-444553540000"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)
	]
	internal interface IPdfOcx4 // adobe
	{
		[DispId(1)]
		string src { get; set; }

		[DispId(2), PreserveSig]
		bool LoadFile([MarshalAs(UnmanagedType.BStr)] string fileName);

		[DispId(3), PreserveSig]
		void setShowToolbar(bool On);

		[DispId(4), PreserveSig]
		void gotoFirstPage();

		[DispId(5), PreserveSig]
		void gotoLastPage();

		[DispId(6), PreserveSig]
		void gotoNextPage();

		[DispId(7), PreserveSig]
		void gotoPreviousPage();

		[DispId(8), PreserveSig]
		void setCurrentPage(int n);

		[DispId(9), PreserveSig]
		void goForwardStack();

		[DispId(10), PreserveSig]
		void goBackwardStack();

		[DispId(11), PreserveSig]
		void setPageMode([MarshalAs(UnmanagedType.BStr)] string pageMode);

		[DispId(12), PreserveSig]
		void setLayoutMode([MarshalAs(UnmanagedType.BStr)] string layoutMode);

		[DispId(13), PreserveSig]
		void setNamedDest([MarshalAs(UnmanagedType.BStr)] string namedDest);

		[DispId(14), PreserveSig]
		void Print();

		[DispId(15), PreserveSig]
		void printWithDialog();

		[DispId(16), PreserveSig]
		void setZoom(float percent);

		[DispId(17), PreserveSig]
		void setZoomScroll(float percent, float left, float top);

		[DispId(18), PreserveSig]
		void setView([MarshalAs(UnmanagedType.BStr)] string viewMode);

		[DispId(19), PreserveSig]
		void setViewScroll([MarshalAs(UnmanagedType.BStr)] string viewMode, float offset);

		[DispId(20), PreserveSig]
		void setViewRect(float left, float top, float width, float height);

		[DispId(21), PreserveSig]
		void printPages(int from, int to);

		[DispId(22), PreserveSig]
		void printPagesFit(int from, int to, bool shrinkToFit);

		[DispId(23), PreserveSig]
		void printAll();

		[DispId(24), PreserveSig]
		void printAllFit(bool shrinkToFit);

		[DispId(25), PreserveSig]
		void setShowScrollbars(bool On);

		[DispId(-552), PreserveSig]
		void AboutBox();
	}

	#endregion

	#region connection point interfaces

	/// <summary>
	/// call back interface of Adobe Viewer 7
	/// </summary>
	[
#if DEBUG && PUBLISH
	ComVisibleAttribute(true) ,
#endif
	ComImport,
	Guid("E790E1D1-9DE8-4853-8AC6-933D4FD9C927"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	TypeLibType(TypeLibTypeFlags.FDispatchable)
	]
	interface IPdfEvents7
	{
		[DispId(1), PreserveSig]
		void OnError();
		[DispId(2), PreserveSig]
		void OnMessage();
	}

	#endregion

	#region AxPdfEventMulticaster - call back interface adapter

	/// <summary>
	/// AxPdfEventMulticaster
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	class AxPdfEventMulticaster : IPdfEvents7, IPdfEvents4
	{

		private AxPdfViewer parent;

		public AxPdfEventMulticaster( AxPdfViewer parent )
		{
			this.parent = parent;
		}

		/// <summary>
		/// Call back function
		/// </summary>
		public virtual void OnError()
		{
			EventArgs e = new EventArgs();
			this.parent.RaiseOnOnError( this.parent, e ); 
		}

		/// <summary>
		/// Call back function
		/// </summary>
		public virtual void OnMessage()
		{
			EventArgs e = new EventArgs();
			this.parent.RaiseOnOnMessage( this.parent, e );
		}

	}

	#endregion

	#region adapter for the All Acrobat interface

	/// <summary>
	/// The adapter wrapper class for the Acrobat Viewer interface
	/// </summary>
#if !DEBUG
	[ ClassInterface(ClassInterfaceType.AutoDispatch) ]
#endif
	[ DesignerCategory("Code") ]
	[ AxHost.ClsidAttribute( "{ca8a9780-280d-11cf-a24d-444553540000}" ) ]
	internal class AxPdfViewer : AxHost
	{
		private AxHost.ConnectionPointCookie cookie;
		private AxPdfEventMulticaster eventMulticaster;

		private IPdfOcx7 ocx7;
		private IPdfOcx4 ocx4;
		private EventHandler onMessage;
		private EventHandler onError;

		/// <summary>
		/// instantiation
		/// </summary>
		public AxPdfViewer() : base("ca8a9780-280d-11cf-a24d-444553540000")
		{}

		#region properties

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.src"
		/// </summary>
		[ DispId(1) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public string Src
		{
			get
			{
				if (this.ocx7 != null)
					return this.ocx7.src;
				if (this.ocx4 != null)
					return ocx4.src;
				throw new InvalidActiveXStateException("src", ActiveXInvokeKind.PropertyGet);
			}
			set
			{
				if (this.ocx7 != null)
					this.ocx7.src = value ;
				else if (this.ocx4 != null)
					this.ocx4.src = value ;
				else
					throw new InvalidActiveXStateException("src", ActiveXInvokeKind.PropertySet);
			}
		}

		/// <summary>
		/// Is true if an Acrobat Reader interface is available
		/// </summary>
		public bool Available 
		{
			get
			{
				return this.ocx7 != null || this.ocx4 != null;
			}
		}

		#endregion
		
		#region methods

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.goBackwardStack()"
		/// </summary>
		public void GoBackwardStack()
		{
			if (this.ocx7 != null)
				this.ocx7.goBackwardStack();
			else if (this.ocx4 != null)
				this.ocx4.goBackwardStack();
			else
				throw new InvalidActiveXStateException("GoBackwardStack", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.goForwardStack()"
		/// </summary>
		public void GoForwardStack()
		{
			if (this.ocx7 != null)
				this.ocx7.goForwardStack();
			else if (this.ocx4 != null)
				this.ocx4.goForwardStack();
			else
				throw new InvalidActiveXStateException("GoForwardStack", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.gotoFirstPage()"
		/// </summary>
		public void GotoFirstPage()
		{
			if (this.ocx7 != null)
				this.ocx7.gotoFirstPage();
			else if (this.ocx4 != null)
				this.ocx4.gotoFirstPage();
			else
				throw new InvalidActiveXStateException("GotoFirstPage", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.gotoLastPage()"
		/// </summary>
		public void GotoLastPage()
		{
			if (this.ocx7 != null)
				this.ocx7.gotoLastPage();
			else if (this.ocx4 != null)
				this.ocx4.gotoLastPage();
			else
				throw new InvalidActiveXStateException("GotoLastPage", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.gotoNextPage()"
		/// </summary>
		public void GotoNextPage()
		{
			if (this.ocx7 != null)
				this.ocx7.gotoNextPage();
			else if (this.ocx4 != null)
				this.ocx4.gotoNextPage();
			else
				throw new InvalidActiveXStateException("GotoNextPage", ActiveXInvokeKind.MethodInvoke);
		}
		
		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.gotoPreviousPage()"
		/// </summary>
		public void GotoPreviousPage()
		{
			if (this.ocx7 != null)
				this.ocx7.gotoPreviousPage();
			else if (this.ocx4 != null)
				this.ocx4.gotoPreviousPage();
			else
				throw new InvalidActiveXStateException("GotoPreviousPage", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.LoadFile(fileName)"
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public bool LoadFile(string fileName)
		{
			if (this.ocx7 != null)
				return this.ocx7.LoadFile(fileName);
			if (this.ocx4 != null)
				return this.ocx4.LoadFile(fileName);
			throw new InvalidActiveXStateException("LoadFile", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.Print()"
		/// </summary>
		public void Print()
		{
			if (this.ocx7 != null)
				this.ocx7.Print() ; 
			else if (this.ocx4 != null)
				this.ocx4.Print() ; 
			else
				throw new InvalidActiveXStateException("Print", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.printAll()"
		/// </summary>
		public void PrintAll()
		{
			if (this.ocx7 != null)
				this.ocx7.printAll();
			else if (this.ocx4 != null)
				this.ocx4.printAll() ;
			else
				throw new InvalidActiveXStateException("printAll", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.printAllFit(shrinkToFit)"
		/// </summary>
		/// <param name="shrinkToFit"></param>
		public void PrintAll(bool shrinkToFit)
		{
			if (this.ocx7 != null)
				this.ocx7.printAllFit(shrinkToFit);
			else if (this.ocx4 != null)
				this.ocx4.printAllFit(shrinkToFit);
			else
				throw new InvalidActiveXStateException("PrintAll", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.printPages(from,to)"
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		public void PrintPages(int from, int to)
		{
			if (this.ocx7 != null)
				this.ocx7.printPages(from, to);
			else if (this.ocx4 != null)
				this.ocx4.printPages(from, to);
			else
				throw new InvalidActiveXStateException("PrintPages", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.PrintPagesFit(from, to, shrinkToFit)"
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="shrinkToFit"></param>
		public void PrintPages(int from, int to, bool shrinkToFit)
		{
			if (this.ocx7 != null)
				this.ocx7.printPagesFit(from, to, shrinkToFit);
			else if (this.ocx4 != null)
				this.ocx4.printPagesFit(from, to, shrinkToFit);
			else
				throw new InvalidActiveXStateException("PrintPages", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.PrintWithDialog()"
		/// </summary>
		public void PrintWithDialog()
		{
			if (this.ocx7 != null)
				this.ocx7.printWithDialog();
			else if (this.ocx4 != null)
				this.ocx4.printWithDialog();
			else
				throw new InvalidActiveXStateException("PrintWithDialog", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setCurrentPage(n)"
		/// </summary>
		/// <param name="pageNumber"></param>
		public void SetCurrentPage(int pageNumber)
		{
			if (this.ocx7 != null)
				this.ocx7.setCurrentPage(pageNumber);
			else if (this.ocx4 != null)
				this.ocx4.setCurrentPage(pageNumber);
			else
				throw new InvalidActiveXStateException("SetCurrentPage", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setLayoutMode(layoutMode)"
		/// </summary>
		/// <param name="layoutMode"></param>
		public void SetLayoutMode(string layoutMode)
		{
			if (this.ocx7 != null)
				this.ocx7.setLayoutMode(layoutMode);
			else if (this.ocx4 != null)
				this.ocx4.setLayoutMode(layoutMode);
			else
				throw new InvalidActiveXStateException("SetLayoutMode", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setNamedDest(namedDest)"
		/// </summary>
		/// <param name="namedDest"></param>
		public void SetNamedDest(string namedDest)
		{
			if (this.ocx7 != null)
				this.ocx7.setNamedDest(namedDest);
			else if (this.ocx4 != null)
				this.ocx4.setNamedDest(namedDest);
			else
				throw new InvalidActiveXStateException("SetNamedDest", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setPageMode(pageMode)"
		/// </summary>
		/// <param name="pageMode"></param>
		public void SetPageMode(string pageMode)
		{
			if (this.ocx7 != null)
				this.ocx7.setPageMode(pageMode);
			else if (this.ocx4 != null)
				this.ocx4.setPageMode(pageMode);
			else
				throw new InvalidActiveXStateException("SetPageMode", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setShowScrollbars(on)"
		/// </summary>
		/// <param name="on"></param>
		public void SetShowScrollbars(bool on)
		{
			if (this.ocx7 != null)
				this.ocx7.setShowScrollbars(on);
			else if (this.ocx4 != null)
				this.ocx4.setShowScrollbars(on);
			else
				throw new InvalidActiveXStateException("SetShowScrollbars", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setShowToolbar(on)"
		/// </summary>
		/// <param name="on"></param>
		public void SetShowToolbar(bool on)
		{
			if (this.ocx7 != null)
				this.ocx7.setShowToolbar(on);
			else if (this.ocx4 != null)
				this.ocx4.setShowToolbar(on);
			else
				throw new InvalidActiveXStateException("SetShowToolbar", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setView(viewMode)"
		/// </summary>
		/// <param name="viewMode"></param>
		public void SetView(string viewMode)
		{
			if (this.ocx7 != null)
				this.ocx7.setView(viewMode);
			else if (this.ocx4 != null)
				this.ocx4.setView(viewMode);
			else
				throw new InvalidActiveXStateException("SetView", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setViewRect(left, top, width, height)"
		/// </summary>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		public void SetViewRect(float left, float top, float width, float height)
		{
			if (this.ocx7 != null)
				this.ocx7.setViewRect(left, top, width, height);
			else if (this.ocx4 != null)
				this.ocx4.setViewRect(left, top, width, height);
			else
				throw new InvalidActiveXStateException("SetViewRect", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setViewScroll(viewMode, offset)"
		/// </summary>
		/// <param name="viewMode"></param>
		/// <param name="offset"></param>
		public void SetViewScroll(string viewMode, float offset)
		{
			if (this.ocx7 != null)
				this.ocx7.setViewScroll(viewMode, offset);
			else if (this.ocx4 != null)
				this.ocx4.setViewScroll(viewMode, offset);
			else
				throw new InvalidActiveXStateException("SetViewScroll", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setZoom(percent)"
		/// </summary>
		/// <param name="percent"></param>
		public void SetZoom(float percent)
		{
			if (this.ocx7 != null)
				this.ocx7.setZoom(percent);
			else if (this.ocx4 != null)
				this.ocx4.setZoom(percent);
			else
				throw new InvalidActiveXStateException("SetZoom", ActiveXInvokeKind.MethodInvoke);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.setZoomScroll(zoom, left, top)"
		/// </summary>
		/// <param name="percent"></param>
		/// <param name="left"></param>
		/// <param name="top"></param>
		public void SetZoomScroll(float percent, float left, float top)
		{
			if (this.ocx7 != null)
				this.ocx7.setZoomScroll(percent, left, top);
			else if (this.ocx4 != null)
				this.ocx4.setZoomScroll(percent, left, top);
			else
				throw new InvalidActiveXStateException("SetZoomScroll", ActiveXInvokeKind.MethodInvoke);
		}
		
		#endregion

		#region completely uninteresting but working and necessary code

		internal void RaiseOnOnError(object sender, EventArgs e)
		{
			if (onError != null) 
				onError(sender, e);
		}

		internal void RaiseOnOnMessage(object sender, EventArgs e)
		{
			if (onMessage != null) 
				onMessage(sender, e);
		}

		/// <summary>
		/// Attach all Acrobat Viewer COM interfaces to the Acrobat ActiveX objekt to allow function wrapping
		/// </summary>
		protected override void AttachInterfaces()
		{
			try 
			{
				object ocx = this.GetOcx();
				this.ocx7 = ocx as IPdfOcx7;
				this.ocx4 = ocx as IPdfOcx4;
				Debug.Print("PDF Viewer initialized. Interface version {0}", 
					this.ocx7 == null ? (this.ocx4 == null ? "none" : "4") : "7");
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Attach the Connection points for Acrobat Viewer to get to all call back functions
		/// </summary>
		protected override void CreateSink()
		{
			try 
			{
				this.eventMulticaster = new AxPdfEventMulticaster(this);
				if (this.ocx7 != null)
				{
					cookie = new AxHost.ConnectionPointCookie(this.ocx7, this.eventMulticaster, typeof(IPdfEvents7));
				}
				else if (this.ocx4 != null)
				{
					cookie = new AxHost.ConnectionPointCookie(this.ocx4, this.eventMulticaster, typeof(IPdfEvents4));
				}
			}
			catch (Exception)
			{
			}
		}
        
		/// <summary>
		/// Detatch all Connection points for Acrobat Viewer to get to all call back functions
		/// </summary>
		protected override void DetachSink()
		{
			try 
			{
				this.cookie.Disconnect() ;
			}
			catch (Exception)
			{
			}
		}
        
		/// <summary>
		/// Create instance of the Acrobat ActiveX object
		/// </summary>
		/// <param name="clsid"></param>
		/// <returns></returns>
		protected override object CreateInstanceCore(Guid clsid)
		{
			try 
			{
				return base.CreateInstanceCore(clsid);
			}
			catch (Exception e)
			{
				Debug.Print("PDF Viewer instance can not be created: {0}", e.ToString());
				throw;
			}
		}

		#endregion

		#region ocx7 and ocx4 interfaces

		/// <summary>
		/// Wrapper for the interface "PdfOcx4.AboutBox()"
		/// </summary>
		internal virtual void AboutBox()
		{
			if (ocx4 == null)
				throw new InvalidActiveXStateException("AboutBox", ActiveXInvokeKind.MethodInvoke);
			this.ocx4.AboutBox() ;
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx7.GetVersions()"
		/// !NOTE: in Acrobat Viewer 4 no GetVersion() interfaces is being exposed!
		/// </summary>
		/// <returns></returns>
		internal object GetVersions()
		{
			if (ocx7 == null)
				throw new InvalidActiveXStateException("GetVersions", ActiveXInvokeKind.MethodInvoke);
			return this.ocx7.GetVersions() ;
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx7.messageHandler" - the GET and SET message handler
		/// </summary>
		[ DispId(30) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		internal object MessageHandler
		{
			get
			{
				if (ocx7 == null)
					throw new InvalidActiveXStateException("messageHandler", ActiveXInvokeKind.PropertyGet);
				return this.ocx7.messageHandler;
			}
			set
			{
				if (ocx7 == null)
					throw new InvalidActiveXStateException("messageHandler", ActiveXInvokeKind.PropertySet);
				ocx7.messageHandler = value ;
			}
		}

		/// <summary>
		/// Wrapper for the call back "OnError()"
		/// </summary>
		internal event EventHandler OnError
		{
			add { this.onError += value ; }
			remove { this.onError -= value ; }
		}

		/// <summary>
		/// Wrapper for the call back "OnMessage()"
		/// </summary>
		internal event EventHandler OnMessage
		{
			add { this.onMessage += value ; }
			remove { this.onMessage -= value ; }
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx7.postMessage()"
		/// </summary>
		/// <param name="strArray"></param>
		internal void PostMessage(object strArray)
		{
			if (ocx7 == null)
				throw new InvalidActiveXStateException("PostMessage", ActiveXInvokeKind.MethodInvoke);
			this.ocx7.postMessage(strArray) ;
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx7.setCurrentHighlight(a, b, c, d)"
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="c"></param>
		/// <param name="d"></param>
		internal void SetCurrentHighlight(int a, int b, int c, int d)
		{
			if (ocx7 == null)
				throw new InvalidActiveXStateException("SetCurrentHighlight", ActiveXInvokeKind.MethodInvoke);
			this.ocx7.setCurrentHighlight(a, b, c, d) ;
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx7.setCurrentHightlight(a, b, c, d)"
		/// 
		/// Spellation error!
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="c"></param>
		/// <param name="d"></param>
		internal void SetCurrentHightlight(int a, int b, int c, int d)
		{
			if (ocx7 == null)
				throw new InvalidActiveXStateException("SetCurrentHightlight", ActiveXInvokeKind.MethodInvoke);
			this.ocx7.setCurrentHightlight(a, b, c, d) ;
		}

		#endregion
	}

	#endregion

	#region implementation of the PdfViewer UserControl

	/// <summary>
	/// A wrapper that combines the COM interfaces of Acrobat Version 4 to 8 for maximum
	/// backward compatibility and a very polite fallback on non Acrobat PCs.
	/// </summary>
	[ ToolboxBitmap(typeof(PdfViewer), "PdfViewer.png") ]
	[ Description("Zeigt PDF-Dateien mit Hilfe von Acrobat Reader Version 4 bis 8 an.") ]
	[ DefaultProperty("Available") ]
	public class PdfViewer : UserControl
	{
		private AxPdfViewer axPdf;
		private bool created;
		private Label unavailableLabel;
		private bool showToolbar;
		private string unavailableText;

		/// <summary>
		/// Ctor
		/// </summary>
		public PdfViewer()
		{
			this.showToolbar = true;
			this.unavailableText = "Adobe Acrobat Reader nicht gefunden";
		}

		/// <summary>
		/// Ctor that adds the viewer to the given container
		/// </summary>
		public PdfViewer(IContainer container)
			: this()
		{
			if (container == null)
				throw new ArgumentNullException("container");
			container.Add(this);
		}

		/// <summary>
		/// ShowToolbar - to show or hide the Acrobat Reader Toolbar
		/// </summary>
		[ Category("Behavior") ]
		[ Description("Gibt an, ob die Werkzeugleiste angezeigt werden soll.") ]
		[ DefaultValue(true) ]
		public bool ShowToolbar
		{
			get { return this.showToolbar; }
			set
			{
				if (value != this.showToolbar)
				{
					this.showToolbar = value;
					if (axPdf != null)
						axPdf.SetShowToolbar(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the text to show if Acrobat Reader is not available
		/// </summary>
		[Category("Appearance")]
		[Description 	("Gibt den Text an der angezeigt wird, wenn Acrobat Reader nicht gefunden wurde.")	]
		[DefaultValue ("Adobe Acrobat Reader nicht gefunden")]
		[Editor ("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",typeof(System.Drawing.Design.UITypeEditor))]
		public string UnavailableText
		{
			get { return this.unavailableText;  }
			set { this.unavailableText = value;  }
		}

		/// <summary>
		/// Gets a value to indicate if Acrobat Reader was found 
		/// </summary>
		[Browsable(false)]
		public bool Available
		{
			get 
			{
				if (this.DesignMode)
					return true;
				return this.CreateAxPdf(false);
			}
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.LoadFile(fileName)"
		/// </summary>
		/// <param name="fileName"></param>
		public void LoadFile(string fileName)
		{
			this.CreateAxPdf(true);
			this.axPdf.LoadFile(fileName);
		}

		/// <summary>
		/// Wrapper for the interface "PdfOcx4|PdfOcx7.PrintWithDialog()"
		/// </summary>
		public void ShowPrintDialog()
		{
			CreateAxPdf(true);
			axPdf.PrintWithDialog();
		}

		protected override void Dispose(bool disposing)
		{
			if ( (disposing) && (axPdf != null) )
			{
				axPdf.Dispose();
				axPdf = null;
			}
			base.Dispose(disposing);
		}

		private bool CreateAxPdf(bool throwOnError)
		{
			if (axPdf != null)
				return true;
			if (!this.created)
			{
				this.created = true;

				this.SuspendLayout();
				try 
				{
					axPdf = new AxPdfViewer();
					((System.ComponentModel.ISupportInitialize)(axPdf)).BeginInit();
					axPdf.Enabled = true;
					axPdf.Location = new System.Drawing.Point(0, 0);
					axPdf.Dock = DockStyle.Fill;
					this.Controls.Add(axPdf);
					((System.ComponentModel.ISupportInitialize)(axPdf)).EndInit();
					IntPtr handle = axPdf.Handle; // creates the ActiveX object also while the form is not yet shown
					axPdf.SetShowToolbar(this.showToolbar);
				}
				catch
				{
					try
					{
						if (axPdf != null)
						{
							axPdf.Dispose();
						}
					}
					catch{}// ignore unloading exception

					axPdf = null;

					if (unavailableLabel == null)
					{
						unavailableLabel = new Label();
						unavailableLabel.Location = new System.Drawing.Point(0, 0);
						unavailableLabel.Dock = DockStyle.Fill;
						unavailableLabel.Text = unavailableText;
						unavailableLabel.TextAlign = ContentAlignment.MiddleCenter;
						this.Controls.Add(unavailableLabel);
					}
				}
				this.ResumeLayout(true);
			}
			if (axPdf == null)
			{
				if (throwOnError)
					throw new InvalidOperationException("Adobe Acrobat Reader konnte nicht initialisiert werden.");
				return false;
			}
			return true;
		}
	}

	#endregion

	#region common wrapper interfaces

	/// <summary>
	/// Methods shared by all Acrobat Viewer versions
	/// </summary>
	internal interface IAxPdf
	{
		void goBackwardStack();
		void goForwardStack();
		void gotoFirstPage();
		void gotoLastPage();
		void gotoNextPage();
		void gotoPreviousPage();
		bool LoadFile(string fileName);
		void Print();
		void printAll();
		void printAllFit(bool shrinkToFit);
		void printPages(int from, int to);
		void printPagesFit(int from, int to, bool shrinkToFit);
		void printWithDialog();
		void setCurrentPage(int n);
		void setLayoutMode(string layoutMode);
		void setNamedDest(string namedDest);
		void setPageMode(string pageMode);
		void setShowScrollbars(bool on);
		void setShowToolbar(bool on);
		void setView(string viewMode);
		void setViewRect(float left, float top, float width, float height);
		void setViewScroll(string viewMode, float offset);
		void setZoom(float percent);
		void setZoomScroll(float percent, float left, float top);
		string src { get; set; }
	}

	/// <summary>
	/// Methods of Acrobat Viewer 4
	/// </summary>
	internal interface IAxPdf4 : IAxPdf
	{
		void AboutBox();
	}

	/// <summary>
	/// Methods of Acrobat Viewer 7
	/// </summary>
	internal interface IAxPdf7 : IAxPdf
	{
		event EventHandler OnError;
		event EventHandler OnMessage;
		object GetVersions();
		object messageHandler { get; set; }
		void postMessage(object strArray);
		void setCurrentHighlight(int a, int b, int c, int d);
		void setCurrentHightlight(int a, int b, int c, int d);
	}

	#endregion
}
