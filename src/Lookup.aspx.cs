/*
 * Runs as the pop-up that AddSearchLink opens, once the user has read right on the object. It
 * lists every row of the object's table from sy_obj as key and display field, ordered by the
 * display field. Clicking an item writes the key and value into the opener's hidden field and text
 * box, whose client ids arrive as hid and txt, then closes the window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;

/// <summary>
/// Pop-up listing an object's rows; a click puts the row's key and display value into the opener's fields.
/// </summary>
public partial class Lookup : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        security s = new security();
        if (Session["userid"] == null || Session["userid"].ToString() == "")
        {
            // A single-argument Redirect ends the response, so the rest of the method does not
            // run.
            Response.Redirect(s.SessionExpiryURL);
        }
        string objectId = Request.QueryString["obj"];
        if (!s.getObjectRightsForUser(objectId, "read"))
        {
            lblMessage.Text = "You do not have sufficient access permission.";
            return;
        }
        HDDatabase db = new HDDatabase();
        DataTable obj = db.GetDataTable("select object_table, display_field from sy_obj where object_id = @obj", new SqlParameter("@obj", objectId));
        string field = obj.Rows[0]["display_field"].ToString();
        DataTable rows = db.GetDataTable("select af_row_id, " + field + " from " + obj.Rows[0]["object_table"] + " order by " + field);
        // The ids go inside single-quoted JavaScript strings, so they are JavaScript-encoded. The
        // whole script is HTML-attribute-encoded below because it sits inside a double-quoted
        // onclick attribute.
        string hid = HttpUtility.JavaScriptStringEncode(Request.QueryString["hid"]);
        string txt = HttpUtility.JavaScriptStringEncode(Request.QueryString["txt"]);
        StringBuilder html = new StringBuilder("<ul>");
        foreach (DataRow row in rows.Rows)
        {
            string key = HttpUtility.JavaScriptStringEncode(row["af_row_id"].ToString());
            // The raw value is encoded twice in different ways: JavaScript-encoded inside the
            // script and HTML-encoded as the link text.
            string value = row[field].ToString();
            html.Append("<li><a href=\"#\" onclick=\"" + HttpUtility.HtmlAttributeEncode(
                "window.opener.document.getElementById('" + hid + "').value='" + key + "';" +
                "window.opener.document.getElementById('" + txt + "').value='" + HttpUtility.JavaScriptStringEncode(value) + "';" +
                "window.close(); return false;") + "\">" + HttpUtility.HtmlEncode(value) + "</a></li>");
        }
        // With no rows an empty list is written.
        ltrRows.Text = html.Append("</ul>").ToString();
    }
}
