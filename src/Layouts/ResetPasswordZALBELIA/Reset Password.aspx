<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login.Layouts.ResetPasswordZALBELIA.Reset_Password" Title="Reset Password" MasterPageFile="~/_layouts/application.master" %>
<%@ Register TagPrefix="Login" TagName="ResetPassword" Src="~/_CONTROLTEMPLATES/Login/Reset Password/Reset PasswordUserControl.ascx" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <Login:ResetPassword ID="UserControlResetPassword" runat="server" />
</asp:Content>
