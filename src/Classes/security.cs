using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;

/// <summary>
/// Page, menu, record and right checks for the signed-in user.
/// </summary>
public class security
{
    public string SessionExpiryURL = "~/Login.aspx";
    private HDDatabase db = new HDDatabase();

    private string UserKey
    {
        get { return HttpContext.Current.Session["user_afrowid"].ToString(); }
    }

    public void logMenuClick(string mn)
    {
        LogWriter.WriteLog("Menu click: user " + HttpContext.Current.Session["userid"] + ", menu " + mn);
    }

    /// <summary>
    /// The menu exists and the user may read its page set's object.
    /// </summary>
    public bool checkObjectMenuAccess(string mn)
    {
        string objectId = db.GetColumnValue("select p.object_id from sy_mnu m join sy_pgs p on p.page_set_id = m.page_set_id where m.af_row_id = @mn",
            new SqlParameter("@mn", mn));
        return objectId != "" && getObjectRightsForUser(objectId, "read");
    }

    /// <summary>
    /// The record is in the page set's table, within the rows the security filter lets the user see.
    /// </summary>
    public bool checkRecordAccess(string pk, string pgs_id)
    {
        string table = db.GetColumnValue("select page_table_name from sy_pg where page_set_id = @pgs", new SqlParameter("@pgs", pgs_id));
        if (table == "")
        {
            return false;
        }
        SecurityFilter filter = new SecurityFilter();
        string where = filter.QueryForAFAdmin();
        if (where != "")
        {
            where = " and (" + where + " " + filter.QueryForCustodianFilter() + ")";
        }
        return db.GetColumnValue("select count(*) from " + table + " where af_row_id = @pk" + where, new SqlParameter("@pk", pk)) != "0";
    }

    public bool getObjectRightsForUser(string object_id, string right)
    {
        return db.GetColumnValue("select count(*) from sy_role_obj where object_id = @obj and right_name = @right" +
            " and role_id = (select role_id from sy_usr where af_row_id = @usr)",
            new SqlParameter("@obj", object_id), new SqlParameter("@right", right), new SqlParameter("@usr", UserKey)) != "0";
    }

    public bool getRightsForMRUObjects(string pgs_id, string right)
    {
        return getObjectRightsForUser(db.GetColumnValue("select object_id from sy_pgs where page_set_id = @pgs", new SqlParameter("@pgs", pgs_id)), right);
    }

    /// <summary>
    /// Adds {@name} = value for each application variable.
    /// </summary>
    public void loadAppVariables(ref Hashtable ht)
    {
        foreach (DataRow dr in db.GetDataTable("select app_var_name, app_var_value from sy_app_var").Rows)
        {
            ht["{@" + dr["app_var_name"] + "}"] = dr["app_var_value"].ToString();
        }
    }
}
