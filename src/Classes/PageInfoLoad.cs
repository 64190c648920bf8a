using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Loads the description of a page set: its pages and their controls.
/// </summary>
public class PageInfoLoad
{
    /// <summary>
    /// DataSet with table "Page" (the sy_pg rows of the page set) and table "Control" (their sy_pg_ctr rows).
    /// </summary>
    public DataSet GetPageSetPageCtrlInfo(string pgs_id)
    {
        HDDatabase db = new HDDatabase();
        DataSet ds = new DataSet();
        DataTable page = db.GetDataTable("select * from sy_pg where page_set_id = @pgs", new SqlParameter("@pgs", pgs_id));
        page.TableName = "Page";
        ds.Tables.Add(page);
        DataTable control = db.GetDataTable("select * from sy_pg_ctr where page_id in (select af_row_id from sy_pg where page_set_id = @pgs)",
            new SqlParameter("@pgs", pgs_id));
        control.TableName = "Control";
        ds.Tables.Add(control);
        return ds;
    }
}
