<%@ Page Language="C#" MasterPageFile="~/_layouts/application.master" Title="Sign In" %>
<%-- Stand-in for SharePoint's forms sign-in page: members sign in through the membership
     provider, the host administrator through the forms credentials of web.config. --%>
<script runat="server">
    protected void btnSignIn_Click(object sender, EventArgs e)
    {
        if (Membership.ValidateUser(txtUserName.Text, txtPassword.Text) || FormsAuthentication.Authenticate(txtUserName.Text, txtPassword.Text))
            FormsAuthentication.RedirectFromLoginPage(txtUserName.Text, false);
        else
            lblError.Text = "The server could not sign you in. Make sure your user name and password are correct, and then try again.";
    }
</script>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <asp:Label ID="lblError" runat="server" CssClass="ms-formvalidation" />
    <table>
        <tr><td>User name</td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
        <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
    </table>
    <asp:Button ID="btnSignIn" runat="server" Text="Sign In" OnClick="btnSignIn_Click" />
    <p>
        <a href="/_layouts/ForGotPasswordZalbelia/Forgot_Password.aspx">Forgot your password?</a> |
        <a href="/_layouts/FBAUserRegistration/UserRegistration.aspx">Register</a>
    </p>
</asp:Content>
