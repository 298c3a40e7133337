<%@ Control Language="C#" AutoEventWireup="true" Inherits="Login.Approve_Users.Approve_UsersUserControl" %>
<asp:UpdatePanel ID="upnlApproveUsers" runat="server">
<ContentTemplate>
    <asp:Label ID="lblMessage" runat="server" />
    <div>
        User Name: <asp:TextBox ID="txtSearch" runat="server" MaxLength="256" />
        <asp:ImageButton ID="imbSearch" runat="server" ImageUrl="~/_layouts/images/Login/search.gif" AlternateText="Search" ToolTip="Search" OnClick="imbSearch_Click" />
    </div>
    <asp:GridView ID="grdUsers" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" AllowSorting="true"
        OnPageIndexChanging="grdUsers_PageIndexChanging" OnSorting="grdUsers_Sorting" CssClass="ms-listviewtable" EmptyDataText="No users found.">
        <Columns>
            <asp:BoundField DataField="UserName" HeaderText="User Name" SortExpression="UserName" />
            <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
            <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
            <asp:TemplateField HeaderText="Status" SortExpression="IsApproved">
                <ItemTemplate><%# GetStatus((bool)Eval("IsApproved")) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Action">
                <ItemTemplate>
                    <asp:LinkButton ID="lnkAction" runat="server" CommandName="Select" OnCommand="lnkAction_Click"
                        CommandArgument='<%# Eval("UserId") + "," + Eval("IsApproved") + "," + Eval("UserName") %>'
                        Text='<%# GetActionText((bool)Eval("IsApproved")) %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</ContentTemplate>
</asp:UpdatePanel>
