// Stand-in for a zone of a SharePoint web part page: it holds the web part named by the
// query string ("part", the class name of one of the project's web parts) and renders the
// part's child controls, since Mono's WebPart cannot render itself.
using System;
using System.Web.Compilation;
using System.Web.UI;

namespace Microsoft.SharePoint.WebPartPages
{
    public class WebPartZone : Control, INamingContainer
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            string part = Page.Request.QueryString["part"];
            Type type = BuildManager.GetType("Login." + part + "." + part, true);
            Controls.Add((Control)Activator.CreateInstance(type));
        }

        protected override void Render(HtmlTextWriter writer)
        {
            foreach (Control part in Controls)
                foreach (Control child in part.Controls)
                    child.RenderControl(writer);
        }
    }
}
