using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// WebBrowser that also raises NewWindow3 (DWebBrowserEvents2, which the framework control does not pass on), so a
    /// preview can see the address of a window the page opens.
    /// </summary>
    public class ExtendedWebBrowser : WebBrowser
    {
        private AxHost.ConnectionPointCookie cookie;
        private EventSink sink;

        public event EventHandler<NewWindow3EventArgs> NewWindow3;

        protected virtual void OnNewWindow3(NewWindow3EventArgs e)
        {
            EventHandler<NewWindow3EventArgs> handler = NewWindow3;
            if (handler != null)
                handler(this, e);
        }

        protected override void CreateSink()
        {
            base.CreateSink();
            if (ActiveXInstance == null)
                return;
            sink = new EventSink(this);
            cookie = new AxHost.ConnectionPointCookie(ActiveXInstance, sink, typeof(DWebBrowserEvents2));
        }

        protected override void DetachSink()
        {
            if (cookie != null)
            {
                cookie.Disconnect();
                cookie = null;
            }
            sink = null;
            base.DetachSink();
        }

        private static Uri ToUri(string url)
        {
            Uri uri;
            return Uri.TryCreate(url ?? string.Empty, UriKind.RelativeOrAbsolute, out uri) ? uri : new Uri(string.Empty, UriKind.Relative);
        }

        /// <summary>The browser's event interface, NewWindow3 only (events are dispatched by DISPID).</summary>
        [ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden)]
        public interface DWebBrowserEvents2
        {
            [DispId(273)]
            void NewWindow3([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool cancel, [In] uint flags, [In, MarshalAs(UnmanagedType.BStr)] string urlContext, [In, MarshalAs(UnmanagedType.BStr)] string url);
        }

        [ClassInterface(ClassInterfaceType.None)]
        private sealed class EventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private readonly ExtendedWebBrowser browser;

            public EventSink(ExtendedWebBrowser browser)
            {
                this.browser = browser;
            }

            public void NewWindow3(ref object ppDisp, ref bool cancel, uint flags, string urlContext, string url)
            {
                NewWindow3EventArgs e = new NewWindow3EventArgs(ToUri(url), ToUri(urlContext), (int)flags);
                e.Cancel = cancel;
                browser.OnNewWindow3(e);
                cancel = e.Cancel;
            }
        }
    }
}
