<%@ Control Language="C#" AutoEventWireup="true" Inherits="Login.Forgot_Password.Forgot_PasswordUserControl" %>
<table class="ms-formtable">
    <tr><td colspan="2"><asp:Label ID="lblMessage" runat="server" /></td></tr>
    <tr>
        <td class="ms-formlabel">Email Address *</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtEmail" runat="server" MaxLength="256" />
            <asp:RequiredFieldValidator ID="rfvEmail" runat="server" ControlToValidate="txtEmail" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please enter your email address." />
            <asp:RegularExpressionValidator ID="revEmail" runat="server" ControlToValidate="txtEmail" Display="Dynamic" CssClass="ms-formvalidation" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Please enter a valid email address." />
        </td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:ImageButton ID="imbSubmit" runat="server" ImageUrl="~/_layouts/images/Login/submit.gif" AlternateText="Submit" ToolTip="Submit" OnClick="imbSubmit_Click" />
            <asp:ImageButton ID="imbCancel" runat="server" ImageUrl="~/_layouts/images/Login/cancel.gif" AlternateText="Cancel" ToolTip="Cancel" CausesValidation="false" OnClientClick="window.location.replace('/_forms/default.aspx'); return false;" />
        </td>
    </tr>
</table>
