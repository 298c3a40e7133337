<%@ Page Language="C#" AutoEventWireup="true" ClientTarget="downlevel" Inherits="Login.Layouts.ResetPasswordZALBELIA.Reset_Password" Title="Reset Password" MasterPageFile="~/_layouts/application.master" %>
<%@ Register TagPrefix="Login" TagName="ResetPassword" Src="~/_CONTROLTEMPLATES/Login/Reset Password/Reset PasswordUserControl.ascx" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <Login:ResetPassword ID="UserControlResetPassword" runat="server" />
</asp:Content>
<%-- Downlevel rendering: for up-level browsers Mono adds a __PREVIOUSPAGE field holding this page's
     escaped path, which no longer matches the path once a space is in the name, so post-backs were lost. --%>
