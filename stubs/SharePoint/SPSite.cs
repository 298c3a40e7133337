// Stand-in for SharePoint's SPSite: a site collection known by its URL.
using System;

namespace Microsoft.SharePoint
{
    public class SPSite : IDisposable
    {
        public SPSite(string url)
        {
            Url = url.TrimEnd('/');
        }

        public string Url { get; private set; }

        public SPWeb OpenWeb()
        {
            return new SPWeb(Url);
        }

        public void Dispose()
        {
        }
    }
}
