<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login.Layouts.AdminManageUsers.Approve_Users" Title="Approve Users" MasterPageFile="~/_layouts/application.master" %>
<%@ Register TagPrefix="Login" TagName="ApproveUsers" Src="~/_CONTROLTEMPLATES/Login/Approve Users/Approve UsersUserControl.ascx" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <Login:ApproveUsers ID="ucApproveUsers" runat="server" />
</asp:Content>
