using System.Configuration;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Reads from the database named by the connection string "dbcon".
/// Errors go to the caller.
/// </summary>
public class HDDatabase
{
    private string connectionString = ConfigurationManager.ConnectionStrings["dbcon"].ConnectionString;

    public DataTable GetDataTable(string sql, params SqlParameter[] parameters)
    {
        DataTable dt = new DataTable();
        using (SqlConnection cn = new SqlConnection(connectionString))
        using (SqlCommand cmd = new SqlCommand(sql, cn))
        {
            cmd.Parameters.AddRange(parameters);
            new SqlDataAdapter(cmd).Fill(dt);
        }
        return dt;
    }

    /// <summary>
    /// First cell of the result as text, "" when there is none.
    /// </summary>
    public string GetColumnValue(string sql, params SqlParameter[] parameters)
    {
        DataTable dt = GetDataTable(sql, parameters);
        return dt.Rows.Count > 0 && dt.Columns.Count > 0 ? dt.Rows[0][0].ToString() : "";
    }

    public DataSet GetDataset(string sql)
    {
        DataSet ds = new DataSet();
        using (SqlConnection cn = new SqlConnection(connectionString))
        {
            new SqlDataAdapter(sql, cn).Fill(ds);
        }
        return ds;
    }
}
