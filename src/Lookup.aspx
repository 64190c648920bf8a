<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Lookup.aspx.cs" Inherits="Lookup" %>
<!DOCTYPE html>
<html>
<head><title>Lookup</title></head>
<body>
    <form id="Form1" runat="server">
        <asp:Label ID="lblMessage" runat="server"></asp:Label>
        <asp:Literal ID="ltrRows" runat="server"></asp:Literal>
    </form>
</body>
</html>
