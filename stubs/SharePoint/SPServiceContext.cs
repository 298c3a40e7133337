// Stand-in for SharePoint's SPServiceContext: the service applications of a site.
namespace Microsoft.SharePoint
{
    public class SPServiceContext
    {
        private SPServiceContext()
        {
        }

        public static SPServiceContext GetContext(SPSite site)
        {
            return new SPServiceContext();
        }
    }
}
