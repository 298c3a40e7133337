<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login.Layouts.ForGotPasswordZalbelia.Forgot_Password" Title="Forgot Password" MasterPageFile="~/_layouts/application.master" %>
<%@ Register TagPrefix="Login" TagName="ForgotPassword" Src="~/_CONTROLTEMPLATES/Login/Forgot Password/Forgot PasswordUserControl.ascx" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <Login:ForgotPassword ID="UserControlForgotPassword" runat="server" />
</asp:Content>
