/*
 * Application page that hosts the approve-users control; its empty Page_Load leaves all work to
 * that control.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;

namespace Login.Layouts.AdminManageUsers
{
    public partial class Approve_Users : LayoutsPageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
