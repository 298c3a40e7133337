<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login.Layouts.AddUsers.Add_Users" Title="Add Users" MasterPageFile="~/_layouts/application.master" %>
<%@ Register TagPrefix="Login" TagName="AddUsers" Src="~/_CONTROLTEMPLATES/Login/Add Users/Add UsersUserControl.ascx" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <Login:AddUsers ID="ucAddUsers" runat="server" />
</asp:Content>
