<%@ Control Language="C#" AutoEventWireup="true" Inherits="Login.User_Registration.User_RegistrationUserControl" %>
<table class="ms-formtable">
    <tr><td colspan="2"><asp:Label ID="lblMessage" runat="server" CssClass="message" /></td></tr>
    <tr>
        <td class="ms-formlabel">Email Address *</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtEmailAddress" runat="server" MaxLength="256" OnTextChanged="txtEmailAddress_TextChanged" />
            <asp:ImageButton ID="imbCheckAvailability" runat="server" ImageUrl="~/_layouts/images/Login/checkavailability.gif" AlternateText="Check Availability" ToolTip="Check Availability" CausesValidation="false" OnClick="imbCheckAvailability_Click" />
            <asp:Label ID="lblChkAvailabilityMessage" runat="server" />
            <asp:RequiredFieldValidator ID="rfvEmailAddress" runat="server" ControlToValidate="txtEmailAddress" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please enter your email address." />
            <asp:RegularExpressionValidator ID="revEmailAddress" runat="server" ControlToValidate="txtEmailAddress" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Please enter a valid email address." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">Password *</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" MaxLength="128" />
            <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please enter a password." />
            <asp:RegularExpressionValidator ID="revPassword" runat="server" ControlToValidate="txtPassword" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ValidationExpression="[^,\s]{6,128}" ErrorMessage="The password must have at least 6 characters, with no spaces or commas." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">Confirm Password *</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" MaxLength="128" />
            <asp:RequiredFieldValidator ID="rfvConfirmPassword" runat="server" ControlToValidate="txtConfirmPassword" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please confirm the password." />
            <asp:CompareValidator ID="cvConfirmPassword" runat="server" ControlToValidate="txtConfirmPassword" ControlToCompare="txtPassword" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="The passwords do not match." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">Secret Question *</td>
        <td class="ms-formbody">
            <asp:DropDownList ID="ddlQuestion" runat="server" />
            <asp:RequiredFieldValidator ID="rfvQuestion" runat="server" ControlToValidate="ddlQuestion" InitialValue="0" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please select a secret question." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">Answer *</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtAnswer" runat="server" MaxLength="128" />
            <asp:RequiredFieldValidator ID="rfvAnswer" runat="server" ControlToValidate="txtAnswer" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ErrorMessage="Please enter the answer." />
            <asp:RegularExpressionValidator ID="revAnswer" runat="server" ControlToValidate="txtAnswer" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ValidationExpression="[^,]{1,128}" ErrorMessage="The answer may not contain commas." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">Alternate Email Address</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtAltEmailAddress" runat="server" MaxLength="256" />
            <asp:RegularExpressionValidator ID="revAltEmailAddress" runat="server" ControlToValidate="txtAltEmailAddress" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Please enter a valid email address." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">First Name</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtFirstName" runat="server" MaxLength="50" />
            <asp:RegularExpressionValidator ID="revFirstName" runat="server" ControlToValidate="txtFirstName" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ValidationExpression="[a-zA-Z' \-]{1,50}" ErrorMessage="Please enter letters only." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">Last Name</td>
        <td class="ms-formbody">
            <asp:TextBox ID="txtLastName" runat="server" MaxLength="50" />
            <asp:RegularExpressionValidator ID="revLastName" runat="server" ControlToValidate="txtLastName" ValidationGroup="Register" Display="Dynamic" CssClass="ms-formvalidation" ValidationExpression="[a-zA-Z' \-]{1,50}" ErrorMessage="Please enter letters only." />
        </td>
    </tr>
    <tr>
        <td class="ms-formlabel">Country</td>
        <td class="ms-formbody"><asp:DropDownList ID="ddlCountry" runat="server" /></td>
    </tr>
    <tr>
        <td class="ms-formlabel">What is the total? *</td>
        <td class="ms-formbody">
            <asp:Image ID="imgCaptcha" runat="server" ImageUrl="~/_layouts/Captcha/Captcha.aspx" AlternateText="Sum to add up" />
            <asp:TextBox ID="txtCaptchaText" runat="server" MaxLength="3" autocomplete="off" />
        </td>
    </tr>
    <tr>
        <td colspan="2"><asp:CheckBox ID="chkAccept" runat="server" Text="I Accept" /></td>
    </tr>
    <tr><td colspan="2"><asp:Label ID="lblErrorMessage" runat="server" CssClass="ms-formvalidation" /></td></tr>
    <tr>
        <td colspan="2">
            <asp:ImageButton ID="imbSubmit" runat="server" ImageUrl="~/_layouts/images/Login/submit.gif" AlternateText="Submit" ToolTip="Submit" ValidationGroup="Register" OnClick="imbSubmit_Click" />
            <asp:ImageButton ID="imbCancel" runat="server" ImageUrl="~/_layouts/images/Login/cancel.gif" AlternateText="Cancel" ToolTip="Cancel" CausesValidation="false" OnClick="imbCancel_Click" />
        </td>
    </tr>
</table>
