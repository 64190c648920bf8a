/*
 * Saves what ScreenReader captured. Each captured DataTable is named by a page_id, and that page's
 * page_table_name in the page info DataSet chooses the target table. Each row becomes an insert or
 * an update built from its own column names, and all of them run on one connection in one
 * transaction. Any exception rolls everything back, keeps the message in ErrorMessage and returns
 * false. ReplaceVariables substitutes keys such as those loadAppVariables fills into a text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Writes captured page data into the pages' tables.
/// </summary>
public class Master
{
    /// <summary>
    /// Only a failure writes this, and a success does not clear it, so a reused instance can still
    /// hold an earlier message.
    /// </summary>
    public string ErrorMessage = "";

    /// <summary>
    /// Inserts or updates (by af_row_id) each captured table into its page's page_table_name, all in one transaction.
    /// </summary>
    public bool ProcessOperation(DataSet pageInfo, DataSet data, string operation)
    {
        using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["dbcon"].ConnectionString))
        {
            cn.Open();
            SqlTransaction tr = cn.BeginTransaction();
            try
            {
                foreach (DataTable dt in data.Tables)
                {
                    // Quotes are doubled because the page_id sits inside a quoted DataTable.Select
                    // filter. When no page matches, Select gives an empty array and [0] throws
                    // inside the try, so everything is rolled back.
                    string table = pageInfo.Tables["Page"].Select("page_id = '" + dt.TableName.Replace("'", "''") + "'")[0]["page_table_name"].ToString();
                    foreach (DataRow dr in dt.Rows)
                    {
                        SqlCommand cmd = new SqlCommand("", cn, tr);
                        List<string> columns = new List<string>();
                        foreach (DataColumn dc in dt.Columns)
                        {
                            columns.Add(dc.ColumnName);
                            // Parameter names follow the column names. Columns af_row_id and name
                            // give "insert into T (af_row_id, name) values (@af_row_id, @name)" or
                            // "update T set af_row_id = @af_row_id, name = @name where af_row_id =
                            // @af_row_id".
                            cmd.Parameters.AddWithValue("@" + dc.ColumnName, dr[dc]);
                        }
                        // Only the exact text "INSERT" inserts; any other operation updates. An
                        // update needs an af_row_id column to supply @af_row_id.
                        cmd.CommandText = operation == "INSERT"
                            ? "insert into " + table + " (" + string.Join(", ", columns) + ") values (@" + string.Join(", @", columns) + ")"
                            : "update " + table + " set " + string.Join(", ", columns.ConvertAll(c => c + " = @" + c)) + " where af_row_id = @af_row_id";
                        cmd.ExecuteNonQuery();
                    }
                }
                tr.Commit();
                return true;
            }
            catch (Exception ex)
            {
                tr.Rollback();
                ErrorMessage = ex.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// Replaces each key of ht found in text by its value.
    /// </summary>
    public string ReplaceVariables(string text, ref Hashtable ht)
    {
        foreach (DictionaryEntry de in ht)
        {
            // Each replacement works on the text left by the earlier ones, and Hashtable order is
            // not defined, so keys that contain one another can give order-dependent results.
            text = text.Replace(de.Key.ToString(), de.Value.ToString());
        }
        return text;
    }
}
