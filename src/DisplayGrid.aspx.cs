/*
 * Checks the session and the user's read right on the menu, then reads every row of the page set's
 * first page table that the security filter lets the user see. It writes them into ltrGrid as an
 * HTML table with one column per control except af_row_id. The Edit, Copy (CPY=0) and View
 * (VMODE=1) links all open the menu's edit page with the row's PK, and Add New opens it with no
 * PK. The navigation trail is started afresh with this grid's URL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;

/// <summary>
/// Lists the rows of a page set that the user may see, with links to edit, copy, view and read the notes of each.
/// </summary>
public partial class DisplayGrid : System.Web.UI.Page
{
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // ASP.NET allows a Theme to be set only in or before PreInit.
        Theme = Session["theme"].ToString();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        security s = new security();
        if (Session["userid"] == null || Session["userid"].ToString() == "")
        {
            // Redirect with a single argument ends the response, so nothing below runs for an
            // expired session.
            Response.Redirect(s.SessionExpiryURL);
        }
        string pgs_id = Request.QueryString["pgs_id"], mn = Request.QueryString["mn"];
        if (!s.checkObjectMenuAccess(mn))
        {
            lblMessage.Text = "<div class=\"mbErrorMessage\"><img src=\"Images/info.gif\" alt=\"\"></img>&nbsp;You do not have sufficient access permission.</div>";
            return;
        }
        Navigator.storeURL(Request.Url.ToString(), IsPostBack, true, false);

        HDDatabase db = new HDDatabase();
        DataSet pageInfo = new PageInfoLoad().GetPageSetPageCtrlInfo(pgs_id);
        SecurityFilter filter = new SecurityFilter();
        string where = filter.QueryForAFAdmin();
        // For user key k who looks after others this gives " where (owner_id = 'k' or owner_id in
        // (select af_row_id from sy_usr where custodian_id = 'k'))". For one who looks after
        // nobody it gives " where (owner_id = 'k' )". An admin gets no where clause.
        if (where != "")
        {
            where = " where (" + where + " " + filter.QueryForCustodianFilter() + ")";
        }
        DataSet rows = new DataSet();
        rows.Tables.Add(db.GetDataTable("select * from " + pageInfo.Tables["Page"].Rows[0]["page_table_name"] + where));
        // Undoes the encoding ScreenReader applied when saving; cells are encoded again on output,
        // so they show exactly as typed.
        CommonFunctions.decodeData(rows);

        string query = "?pgs_id=" + HttpUtility.UrlEncode(pgs_id) + "&mn=" + HttpUtility.UrlEncode(mn);
        string editPage = new GenerateGrid().getEditPage(db, mn) + query;
        // Columns follow the order of the control rows' own keys. The af_row_id control has no
        // column but still supplies each row's PK.
        DataRow[] controls = pageInfo.Tables["Control"].Select("control_id <> 'af_row_id'", "af_row_id");
        StringBuilder html = new StringBuilder("<div class=\"pgform_title\">" +
            new PageIcons().geticontextfrompageset(pgs_id, 1) + "&nbsp;" + HttpUtility.HtmlEncode(pageInfo.Tables["Page"].Rows[0]["page_desc"]) + "</div>");
        html.Append("<table class=\"Grid\"><tr class=\"Grid_Header\"><th></th>");
        foreach (DataRow control in controls)
        {
            html.Append("<th>" + HttpUtility.HtmlEncode(control["control_name"]) + "</th>");
        }
        html.Append("</tr>");
        foreach (DataRow row in rows.Tables[0].Rows)
        {
            // editPage already carries "?pgs_id=…&mn=…", so the key is appended with "&", for
            // example "Edit.aspx?pgs_id=P1&mn=M1&PK=abc".
            string pk = "&PK=" + HttpUtility.UrlEncode(row["af_row_id"].ToString());
            html.Append("<tr class=\"Grid_Row\"><td><a href=\"" + editPage + pk + "\">Edit</a> <a href=\"" + editPage + pk + "&CPY=0\">Copy</a> " +
                "<a href=\"" + editPage + pk + "&VMODE=1\">View</a> <a href=\"ViewAllNotes.aspx" + query + pk + "\">Notes</a></td>");
            foreach (DataRow control in controls)
            {
                // Every control_id must be a column of the table, or this indexing throws.
                html.Append("<td>" + HttpUtility.HtmlEncode(row[control["control_id"].ToString()]) + "</td>");
            }
            html.Append("</tr>");
        }
        html.Append("</table><div class=\"Grid_FooterAddNew\"><a href=\"" + editPage + "\">Add New</a></div>");
        ltrGrid.Text = html.ToString();
    }
}
