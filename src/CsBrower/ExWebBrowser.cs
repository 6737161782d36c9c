using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CsBrower
{
    /// <summary>
    /// A WebBrowser that tells, through BeforeNewWindow, the address a page opens a new window at,
    /// which the managed NewWindow event does not carry. It listens to the browser engine's
    /// NewWindow3 event (DWebBrowserEvents2), so it needs the Windows browser engine.
    /// </summary>
    public class ExWebBrowser : WebBrowser
    {
        private AxHost.ConnectionPointCookie cookie;
        private WebBrowserEventSink sink;

        /// <summary>
        /// Raised with a WebBrowserExtendedNavigatingEventArgs; Cancel stops the new window.
        /// </summary>
        public event EventHandler BeforeNewWindow;

        protected override void CreateSink()
        {
            base.CreateSink();
            sink = new WebBrowserEventSink(this);
            cookie = new AxHost.ConnectionPointCookie(this.ActiveXInstance, sink, typeof(DWebBrowserEvents2));
        }

        protected override void DetachSink()
        {
            if (cookie != null)
            {
                cookie.Disconnect();
                cookie = null;
            }
            base.DetachSink();
        }

        protected void OnBeforeNewWindow(string url, out bool cancel)
        {
            WebBrowserExtendedNavigatingEventArgs args = new WebBrowserExtendedNavigatingEventArgs(url);
            if (BeforeNewWindow != null)
                BeforeNewWindow(this, args);
            cancel = args.Cancel;
        }

        [ClassInterface(ClassInterfaceType.None)]
        private class WebBrowserEventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private ExWebBrowser browser;

            public WebBrowserEventSink(ExWebBrowser browser)
            {
                this.browser = browser;
            }

            public void NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
            {
                browser.OnBeforeNewWindow(bstrUrl, out Cancel);
            }
        }
    }

    /// <summary>
    /// The browser engine's event interface; only NewWindow3 is listened to.
    /// </summary>
    [ComImport]
    [Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface DWebBrowserEvents2
    {
        [DispId(273)]
        void NewWindow3([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp,
            [In, Out] ref bool Cancel,
            [In] uint dwFlags,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrUrlContext,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
    }
}
