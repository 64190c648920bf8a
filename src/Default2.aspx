<%@ Page Language="C#" MasterPageFile="~/app-frame.master" AutoEventWireup="true" CodeBehind="Default2.aspx.cs" Inherits="app_frame_Default2" %>
<asp:Content ID="Content3" ContentPlaceHolderID="ContentPlaceHolder3" runat="Server">
    <asp:Label ID="lblMessage" runat="server" CssClass="controlfont"></asp:Label>
    <div class="pgform_title"><asp:Label ID="lblHeader" runat="server" Text="Query for Report"></asp:Label></div>
    <table id="TABLE1" runat="server" width="100%" border="0" cellpadding="2" cellspacing="0" class="controlfont">
        <tr>
            <td id="td_Page_ToopTip" runat="server" colspan="2"></td>
        </tr>
        <tr>
            <td><asp:Label ID="lbl_id" runat="server" Text="Report Id"></asp:Label></td>
            <td><asp:TextBox ID="p_sy_report_sql_report_base_id" runat="server" Width="80px"></asp:TextBox></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label2" runat="server" Text="Report Name *"></asp:Label></td>
            <td><asp:TextBox ID="p_sy_report_sql_report_base_name" runat="server" Width="300px"></asp:TextBox></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label1" runat="server" Text="Description"></asp:Label></td>
            <td><asp:TextBox ID="p_sy_report_sql_report_base_desc" runat="server" Width="300px"></asp:TextBox></td>
        </tr>
        <tr>
            <td><asp:Label ID="primary_object_id" runat="server" Text="Primary Object"></asp:Label></td>
            <td><asp:DropDownList ID="p_sy_report_sql_primary_object_id" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label5" runat="server" Text="Parameters"></asp:Label></td>
            <td><asp:TextBox ID="p_sy_report_sql_report_base_param" runat="server" Width="500px"></asp:TextBox>
                <asp:Label ID="lblP" runat="server" Text="e.g. parameters [p][table.field]=value"></asp:Label></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label3" runat="server" Text="Query *"></asp:Label></td>
            <td><asp:TextBox ID="p_sy_report_sql_report_base_sql" runat="server" TextMode="MultiLine" Rows="8" Width="500px"></asp:TextBox>
                <asp:Label ID="lblQ" runat="server" Text="$name$ and #name# mark variables"></asp:Label></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label4" runat="server" Text="Owner"></asp:Label></td>
            <td id="tdownerid" runat="server">
                <asp:DropDownList ID="p_sy_report_sql_owner_id_dd" runat="server" Visible="false"></asp:DropDownList>
                <asp:TextBox ID="txt_p_sy_report_sql_owner_id" runat="server"></asp:TextBox>
            </td>
        </tr>
        <tr>
            <td></td>
            <td>
                <asp:Button ID="btnCheck" runat="server" Text="Check SQL" OnClick="btnCheck_Click" />
                <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
                <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
                <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
            </td>
        </tr>
    </table>
    <asp:HiddenField ID="p_sy_report_sql_af_row_id" runat="server" />
    <asp:HiddenField ID="p_sy_report_sql_created_at" runat="server" />
    <asp:HiddenField ID="p_sy_report_sql_created_by" runat="server" />
    <asp:HiddenField ID="p_sy_report_sql_owner_id" runat="server" />
</asp:Content>
