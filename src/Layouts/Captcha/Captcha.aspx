<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login.Layouts.Captcha.Captcha" %>
