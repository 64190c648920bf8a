/*
 * Reads the notes of one record, oldest first, with each author's user id, and appends them to the
 * cell as one HTML grid inside a Literal. Every value is HTML-encoded before it is written.
 * Because of the left join, a note whose author is not in sy_usr still shows, with an empty
 * author. With no notes, only the header row is written.
 */
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class AdditionalPageInfo
{
    /// <summary>
    /// Puts the notes of record pk (author, date, text) into td as a table.
    /// </summary>
    public void CreateExpandedNotesSection(ref HtmlTableCell td, string pk)
    {
        DataTable dt = new HDDatabase().GetDataTable("select u.user_id, n.created_at, n.note_text from sy_notes n" +
            " left join sy_usr u on u.af_row_id = n.created_by where n.record_id = @pk order by n.created_at",
            new SqlParameter("@pk", pk));
        StringBuilder html = new StringBuilder("<table class=\"Grid\" width=\"100%\"><tr class=\"Grid_Header\"><th>Author</th><th>Date</th><th>Note</th></tr>");
        foreach (DataRow dr in dt.Rows)
        {
            html.Append("<tr class=\"Grid_Row\"><td>" + HttpUtility.HtmlEncode(dr["user_id"].ToString()) + "</td><td>" +
                HttpUtility.HtmlEncode(dr["created_at"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dr["note_text"].ToString()) + "</td></tr>");
        }
        td.Controls.Add(new Literal { Text = html.Append("</table>").ToString() });
    }
}
