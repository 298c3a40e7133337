<%@ Control Language="C#" AutoEventWireup="true" Inherits="Login.Reset_Password.Reset_PasswordUserControl" %>
<table class="ms-formtable">
    <tr><td colspan="2"><asp:Label ID="lblMessage" runat="server" /></td></tr>
    <tr>
        <td class="ms-formlabel">Secret Question</td>
        <td class="ms-formbody"><asp:Label ID="lblQuestion" runat="server" /></td>
    </tr>
    <tr>
        <td class="ms-formlabel">Answer *</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtAnswer" runat="server" MaxLength="128" />
            <asp:RequiredFieldValidator ID="rfvAnswer" runat="server" ControlToValidate="txtAnswer" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please enter the answer." />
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
            <asp:ImageButton ID="imbChangePassword" runat="server" AlternateText="Change Password" ToolTip="Change Password" OnClick="imbChangePassword_Click" />
            <asp:ImageButton ID="imbCancel" runat="server" ImageUrl="~/_layouts/images/Login/cancel.gif" AlternateText="Cancel" ToolTip="Cancel" CausesValidation="false" OnClientClick="window.location.replace('/_forms/default.aspx'); return false;" />
        </td>
    </tr>
</table>
