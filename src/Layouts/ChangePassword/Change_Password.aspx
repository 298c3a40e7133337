<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login.Layouts.ChangePassword.Change_Password" Title="Change Password" MasterPageFile="~/_layouts/application.master" %>
<%@ Register TagPrefix="Login" TagName="ChangePassword" Src="~/_CONTROLTEMPLATES/Login/Change Password/Change PasswordUserControl.ascx" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <Login:ChangePassword ID="UserControlChangePassword" runat="server" />
</asp:Content>
