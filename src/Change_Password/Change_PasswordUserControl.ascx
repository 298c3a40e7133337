<%@ Control Language="C#" AutoEventWireup="true" Inherits="Login.Change_Password.Change_PasswordUserControl" %>
<asp:UpdatePanel ID="upnlChangePassword" runat="server">
<ContentTemplate>
<table class="ms-formtable">
    <tr><td colspan="2"><asp:Label ID="lblMessage" runat="server" /></td></tr>
    <tr>
        <td class="ms-formlabel">Old Password *</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" MaxLength="128" />
            <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please enter your old password." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">New Password *</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtChangePassword" runat="server" TextMode="Password" MaxLength="128" />
            <asp:RequiredFieldValidator ID="rfvChangePassword" runat="server" ControlToValidate="txtChangePassword" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please enter a new password." />
            <asp:RegularExpressionValidator ID="revChangePassword" runat="server" ControlToValidate="txtChangePassword" Display="Dynamic" CssClass="ms-formvalidation" ValidationExpression="[^,\s]{6,128}" ErrorMessage="The password must have at least 6 characters, with no spaces or commas." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">Confirm Password *</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" MaxLength="128" />
            <asp:RequiredFieldValidator ID="rfvConfirmPassword" runat="server" ControlToValidate="txtConfirmPassword" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please confirm the new password." />
            <asp:CompareValidator ID="cvConfirmPassword" runat="server" ControlToValidate="txtConfirmPassword" ControlToCompare="txtChangePassword" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="The passwords do not match." />
        </td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:HiddenField ID="hdnFldUserID" runat="server" />
            <asp:ImageButton ID="imbChangePassword" runat="server" ImageUrl="~/_layouts/images/Login/changepassword.gif" AlternateText="Change Password" ToolTip="Change Password" OnClick="imbChangePassword_Click" />
            <asp:ImageButton ID="imbCancel" runat="server" ImageUrl="~/_layouts/images/Login/cancel.gif" AlternateText="Cancel" ToolTip="Cancel" CausesValidation="false" OnClick="imbCancel_Click" />
        </td>
    </tr>
</table>
</ContentTemplate>
</asp:UpdatePanel>
