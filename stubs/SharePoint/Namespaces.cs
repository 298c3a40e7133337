// The project names these SharePoint namespaces in using directives only; the stand-in declares them.
namespace Microsoft.SharePoint.Utilities { internal static class NamespacePlaceholder { } }
namespace Microsoft.SharePoint.Administration { internal static class NamespacePlaceholder { } }
