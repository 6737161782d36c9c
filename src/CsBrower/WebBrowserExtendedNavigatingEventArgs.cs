using System.ComponentModel;

namespace CsBrower
{
    /// <summary>
    /// A page is opening a new window at Url; setting Cancel stops that window.
    /// </summary>
    public class WebBrowserExtendedNavigatingEventArgs : CancelEventArgs
    {
        private string url;

        public WebBrowserExtendedNavigatingEventArgs(string url)
        {
            this.url = url;
        }

        public string Url
        {
            get { return url; }
        }
    }
}
