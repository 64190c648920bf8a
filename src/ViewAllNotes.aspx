<%@ Page Language="C#" MasterPageFile="~/app-frame.master" AutoEventWireup="true" CodeFile="ViewAllNotes.aspx.cs" Inherits="ViewAllNotes" Title="Untitled Page" %>
<asp:Content ID="Content3" ContentPlaceHolderID="ContentPlaceHolder3" Runat="Server">
    <asp:Label ID="lblmessage" runat="server" CssClass="controlfont"></asp:Label>
    <table id="tblcontrols" runat="server" width="100%" border="0" cellpadding="0" cellspacing="0">
        <tr>
            <td>
                </td>
        </tr>
        <tr>
        <td class="pgform_title">
        <table width="100%" cellpadding="0" cellspacing="0" border="0"><tr><td style="width:45%" align="left" class="pgform_title"> <asp:Label ID="lblheader" runat="server" Text="Expanded Notes"></asp:Label></td><td style="width:55%" align="left"><asp:Label ID="td_cancelheader" runat="server"></asp:Label></td></tr></table>
        </td>
        </tr>
        <tr>
        <td align="center" style="height:15px">
            <br />
            </td>
        </tr>
        <tr>
        <td id="td_viewallnotes" runat="server">
            </td>
        </tr>
        <tr>
        <td><br /></td>
        </tr>
        <tr>
        <td>
        <table width="100%" cellpadding="0" cellspacing="0" border="0">
        <tr>
        <td style="width:45%" class="Grid_FooterAddNew"></td>
        <td style="width:55%" id="td_cancelbottom" runat="server" align="left" class="Grid_FooterAddNew"></td>
        </tr></table>
        </td>
        </tr>
    </table>
</asp:Content>
