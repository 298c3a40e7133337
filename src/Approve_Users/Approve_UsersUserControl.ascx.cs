/*
 * Lets site administrators list membership users, search them, sort and page the grid, and switch
 * each user between approved and pending. Page_Load checks rights through LoginUtility and binds
 * the grid on the first request only. Every bind stores the fetched DataTable in
 * Session["UsersTable"], which the paging and sorting handlers reuse without a new query.
 * lnkAction_Click parses the row's command argument, copies profile fields, flips the status
 * through LoginUtility, then reloads the data and reapplies the sort that grdUsers_Sorting saved
 * in ViewState.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Microsoft.SharePoint;
using System.IO;

namespace Login.Approve_Users
{
    public partial class Approve_UsersUserControl : UserControl
    {
        /// <summary>
        /// A new LoginUtility is created in each handler that needs one, because a control instance
        /// does not outlive its request.
        /// </summary>
        LoginUtility objLoginUtility;

        protected void Page_Load(object sender, EventArgs e)
        {
            objLoginUtility = new LoginUtility();

            // Only administrators get a bound grid; anyone else sees a red message and the grid
            // stays empty.
            if (objLoginUtility.IsSiteAdministrator())
            {
                // Postbacks skip this bind, so the grid is refreshed only by the search, action,
                // paging and sorting handlers.
                if (!this.IsPostBack)
                    BindUsersGrid();
            }
            else
            {
                lblMessage.Text = "You do not have sufficient privileges. Please contact System Administrator.";
                lblMessage.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Shows msg as a browser alert by adding a label that holds a script block to the end of
        /// the page's controls.
        /// </summary>
        private void MessageBox(string msg)
        {
            Label lbl = new Label();
            lbl.Text = "<script language='javascript'>" + Environment.NewLine + "window.alert('" + msg + "')</script>";
            Page.Controls.Add(lbl);
        }

        protected void imbSearch_Click(object sender, ImageClickEventArgs e)
        {
            objLoginUtility = new LoginUtility();

            if (objLoginUtility.IsSiteAdministrator())
            {
                // An empty search box lists all users; any other text goes to the filtered
                // overload.
                if (txtSearch.Text == "")
                    BindUsersGrid();
                else
                    BindUsersGrid(txtSearch.Text);
            }
            else
            {
                MessageBox("You do not have sufficient privileges. Please contact System Administrator.");
            }
        }

        /// <summary>
        /// Fetches every user and caches the table in Session for paging and sorting; on any
        /// exception the grid keeps its previous rows.
        /// </summary>
        protected void BindUsersGrid()
        {
            DataTable dtUsers = new DataTable();
            objLoginUtility = new LoginUtility();

            try
            {
                dtUsers = objLoginUtility.GetUsersData();
                Session["UsersTable"] = dtUsers;
                grdUsers.DataSource = dtUsers;
                grdUsers.DataBind();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same flow as the unfiltered overload, but the rows come from GetUsersData(searchText).
        /// </summary>
        protected void BindUsersGrid(string searchText)
        {
            DataTable dtUsers = new DataTable();
            objLoginUtility = new LoginUtility();

            try
            {
                dtUsers = objLoginUtility.GetUsersData(searchText);
                Session["UsersTable"] = dtUsers;
                grdUsers.DataSource = dtUsers;
                grdUsers.DataBind();
            }
            catch (Exception)
            {
            }
        }

        protected string GetStatus(bool status)
        {
            if (status)
                return "Approved";
            else
                return "Pending";
        }

        /// <summary>
        /// The action is the opposite of the current status: approved rows offer Reject, pending
        /// rows offer Approve.
        /// </summary>
        protected string GetActionText(bool status)
        {
            if (status)
                return "Reject";
            else
                return "Approve";
        }

        protected void lnkAction_Click(Object sender, CommandEventArgs e)
        {
            objLoginUtility = new LoginUtility();
            DataTable dt = new DataTable();

            try
            {

                if (e.CommandName == "Select" && objLoginUtility.IsSiteAdministrator())
                {
                    string UserName = string.Empty;
                    string FirstName = string.Empty;
                    string LastName = string.Empty;
                    string Country = string.Empty;
                    string AltEmail = string.Empty;

                    // The argument is split on commas: item 0 is the user's Guid, item 1 the
                    // current approval flag, item 2 the user name.
                    string sCommandArg = e.CommandArgument.ToString();
                    string[] args = sCommandArg.Split(',');

                    // A malformed Guid or flag throws here, and the outer catch ends the handler
                    // without a message.
                    Guid guid = new Guid(args[0]);
                    bool prmStatus = Convert.ToBoolean(args[1]);

                    UserName = args[2];

                    // A missing profile property leaves its field empty, and a failing profile
                    // lookup is ignored so the status change still goes ahead.
                    try
                    {
                        ProfileBase newUserProfile = ProfileBase.Create(UserName);
                        if (newUserProfile.GetPropertyValue("FirstName") != null)
                            FirstName = newUserProfile.GetPropertyValue("FirstName").ToString();

                        if (newUserProfile.GetPropertyValue("LastName") != null)
                            LastName = newUserProfile.GetPropertyValue("LastName").ToString();

                        if (newUserProfile.GetPropertyValue("Country") != null)
                            Country = newUserProfile.GetPropertyValue("Country").ToString();

                        if (newUserProfile.GetPropertyValue("AlternateEmailID") != null)
                            AltEmail = newUserProfile.GetPropertyValue("AlternateEmailID").ToString();
                    }
                    catch { }

                    objLoginUtility = new LoginUtility();

                    // A profile is created only on approval, that is when the current flag is
                    // false.
                    if (prmStatus == false)
                    {
                        objLoginUtility.CreateUserProfile(UserName, FirstName, LastName, Country, AltEmail);
                    }

                    // Stores the inverted flag, so each click toggles the user: false becomes
                    // approved, true becomes pending.
                    objLoginUtility.ActivateUser(guid, !prmStatus);

                    // The reload uses the current search text, so the grid keeps the same filter
                    // after the action.
                    if (txtSearch.Text == "")
                        dt = objLoginUtility.GetUsersData();
                    else
                        dt = objLoginUtility.GetUsersData(txtSearch.Text);
                    Session["UsersTable"] = dt;

                    // The freshly loaded table has no sort of its own, so the one saved by
                    // grdUsers_Sorting is applied again.
                    if (this.ViewState["Sort"] != null)
                        dt.DefaultView.Sort = this.ViewState["Sort"].ToString();

                    grdUsers.DataSource = dt;
                    grdUsers.DataBind();
                }
            }
            catch
            {
            }
        }

        protected void grdUsers_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdUsers.PageIndex = e.NewPageIndex;
            grdUsers.DataSource = Session["UsersTable"];
            grdUsers.DataBind();
        }
        protected void grdUsers_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Sorts the cached table's DefaultView, which the grid shows when bound to the table,
            // and saves the sort string in ViewState for lnkAction_Click.
            DataTable dt = Session["UsersTable"] as DataTable;

            if (dt != null)
            {
                // For a column X, the first click gives "X ASC", a second click on X gives "X
                // DESC", and a third gives "X ASC" again.
                dt.DefaultView.Sort = e.SortExpression + " " + GetSortDirection(e.SortExpression);
                this.ViewState["Sort"] = dt.DefaultView.Sort;
                grdUsers.DataSource = Session["UsersTable"];
                grdUsers.DataBind();
            }
        }

        /// <summary>
        /// Returns DESC only when the same column was last sorted ascending; a new column or a
        /// previous DESC yields ASC.
        /// </summary>
        private string GetSortDirection(string column)
        {
            // By default, set the sort direction to ascending.
            string sortDirection = "ASC";

            // Retrieve the last column that was sorted.
            string sortExpression = ViewState["SortExpression"] as string;

            if (sortExpression != null)
            {
                // Check if the same column is being sorted.
                // Otherwise, the default value can be returned.
                if (sortExpression == column)
                {
                    string lastDirection = ViewState["SortDirection"] as string;
                    if ((lastDirection != null) && (lastDirection == "ASC"))
                    {
                        sortDirection = "DESC";
                    }
                }
            }

            // Save new values in ViewState.
            ViewState["SortDirection"] = sortDirection;
            // Both values are stored before returning, so the next call compares against this
            // click.
            ViewState["SortExpression"] = column;

            return sortDirection;
        }
    }
}
