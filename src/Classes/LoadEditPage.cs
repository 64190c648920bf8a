/*
 * Gives the user_id of the sy_usr row with this key, or "" when no row matches.
 */
using System.Data.SqlClient;

public class LoadEditPage
{
    public string GetUserIDFromAfrowid(string afrowid)
    {
        return new HDDatabase().GetColumnValue("select user_id from sy_usr where af_row_id = @key", new SqlParameter("@key", afrowid));
    }
}
