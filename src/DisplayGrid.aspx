<%@ Page Language="C#" MasterPageFile="~/app-frame.master" AutoEventWireup="true" CodeFile="DisplayGrid.aspx.cs" Inherits="DisplayGrid" %>
<asp:Content ID="Content3" ContentPlaceHolderID="ContentPlaceHolder3" runat="Server">
    <asp:Label ID="lblMessage" runat="server" CssClass="controlfont"></asp:Label>
    <asp:Literal ID="ltrGrid" runat="server" EnableViewState="false"></asp:Literal>
</asp:Content>
