<%@ Page Language="C#" MasterPageFile="~/_layouts/application.master" Title="Home" %>
<%-- Stand-in for the site's home page: who is signed in, and where the project's pages and web parts are. --%>
<script runat="server">
    protected void btnSignOut_Click(object sender, EventArgs e)
    {
        FormsAuthentication.SignOut();
        Response.Redirect("/");
    }
</script>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <p>
        <% if (Request.IsAuthenticated) { %>Signed in as <%= HttpUtility.HtmlEncode(User.Identity.Name) %>.
        <asp:Button ID="btnSignOut" runat="server" Text="Sign Out" OnClick="btnSignOut_Click" />
        <% } else { %><a href="/_forms/default.aspx?ReturnUrl=%2f">Sign in</a><% } %>
    </p>
    <h3>Application pages</h3>
    <ul>
        <li><a href="/_layouts/FBAUserRegistration/UserRegistration.aspx">User Registration</a></li>
        <li><a href="/_layouts/AddUsers/Add_Users.aspx">Add Users</a></li>
        <li><a href="/_layouts/AdminManageUsers/Approve_Users.aspx">Approve Users</a></li>
        <li><a href="/_layouts/ChangePassword/Change_Password.aspx">Change Password</a></li>
        <li><a href="/_layouts/ForGotPasswordZalbelia/Forgot_Password.aspx">Forgot Password</a></li>
    </ul>
    <h3>Web parts</h3>
    <ul>
        <li><a href="/SitePages/WebPart.aspx?part=User_Registration">User Registration</a></li>
        <li><a href="/SitePages/WebPart.aspx?part=Add_Users">Add Users</a></li>
        <li><a href="/SitePages/WebPart.aspx?part=Approve_Users">Approve Users</a></li>
        <li><a href="/SitePages/WebPart.aspx?part=Change_Password">Change Password</a></li>
        <li><a href="/SitePages/WebPart.aspx?part=Forgot_Password">Forgot Password</a></li>
    </ul>
</asp:Content>
