// Stand-in for SharePoint's SPContext: the site and web of the current request.
using System.Web;

namespace Microsoft.SharePoint
{
    public class SPContext
    {
        public static SPContext Current
        {
            get { return HttpContext.Current == null ? null : new SPContext(); }
        }

        public SPSite Site
        {
            get { return new SPSite(HttpContext.Current.Request.Url.GetLeftPart(System.UriPartial.Authority)); }
        }

        public SPWeb Web
        {
            get { return Site.OpenWeb(); }
        }
    }
}
