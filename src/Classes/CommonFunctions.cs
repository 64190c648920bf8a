/*
 * Walks every cell of every table in the DataSet and HTML-decodes, in place, each cell that holds
 * a string. DBNull and non-string cells stay as they are; for example "a&amp;b" becomes "a&b".
 */
using System.Data;
using System.Web;

public class CommonFunctions
{
    /// <summary>
    /// HTML-decodes every text cell, undoing what ScreenReader encoded.
    /// </summary>
    public static void decodeData(DataSet ds)
    {
        foreach (DataTable dt in ds.Tables)
        {
            foreach (DataRow dr in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dr[dc] is string)
                    {
                        dr[dc] = HttpUtility.HtmlDecode((string)dr[dc]);
                    }
                }
            }
        }
    }
}
