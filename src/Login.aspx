<%-- Stand-in for the sign-in service: checks the user id and password against sy_usr. --%>
<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Login.aspx.cs" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body>
    <form id="Form1" runat="server">
        <asp:Label ID="lblMessage" runat="server" ForeColor="#a00000"></asp:Label>
        <table>
            <tr><td>User id</td><td><asp:TextBox ID="txtUserId" runat="server"></asp:TextBox></td></tr>
            <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password"></asp:TextBox></td></tr>
            <tr><td></td><td><asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" /></td></tr>
        </table>
    </form>
</body>
</html>
