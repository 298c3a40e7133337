<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login.Layouts.FBAUserRegistration.User_Registration" Title="User Registration" MasterPageFile="~/_layouts/application.master" %>
<%@ Register TagPrefix="Login" TagName="UserRegistration" Src="~/_CONTROLTEMPLATES/Login/User Registration/User RegistrationUserControl.ascx" %>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <Login:UserRegistration ID="ucUserRegistration" runat="server" />
</asp:Content>
