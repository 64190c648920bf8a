using System.Data.SqlClient;
using System.Web;

/// <summary>
/// Where-clause fragments limiting rows to those the signed-in user may see.
/// </summary>
public class SecurityFilter
{
    private HDDatabase db = new HDDatabase();
    private string userKey = HttpContext.Current.Session["user_afrowid"].ToString();

    private bool isAdmin;

    public SecurityFilter()
    {
        isAdmin = db.GetColumnValue("select role_id from sy_usr where af_row_id = @usr", new SqlParameter("@usr", userKey)) == "admin";
    }

    private string QuotedKey
    {
        get { return "'" + userKey.Replace("'", "''") + "'"; }
    }

    /// <summary>
    /// "" for an admin, else the user's own rows.
    /// </summary>
    public string QueryForAFAdmin()
    {
        return isAdmin ? "" : "owner_id = " + QuotedKey;
    }

    /// <summary>
    /// "" for an admin or a user who looks after nobody, else the rows of the users looked after.
    /// </summary>
    public string QueryForCustodianFilter()
    {
        if (isAdmin || db.GetColumnValue("select count(*) from sy_usr where custodian_id = @usr", new SqlParameter("@usr", userKey)) == "0")
        {
            return "";
        }
        return "or owner_id in (select af_row_id from sy_usr where custodian_id = " + QuotedKey + ")";
    }
}
