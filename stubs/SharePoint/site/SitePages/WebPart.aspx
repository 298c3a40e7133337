<%@ Page Language="C#" MasterPageFile="~/_layouts/application.master" %>
<%-- Stand-in for a SharePoint web part page: its zone shows the web part named by ?part=. --%>
<%@ Register TagPrefix="WebPartPages" Namespace="Microsoft.SharePoint.WebPartPages" Assembly="SharePoint.StandIn" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e) { Title = Request.QueryString["part"]; }
</script>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
    <WebPartPages:WebPartZone ID="Zone" runat="server" />
</asp:Content>
