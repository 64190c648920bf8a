using System.Data.SqlClient;

public class GenerateGrid
{
    /// <summary>
    /// The edit page of the menu mn.
    /// </summary>
    public string getEditPage(HDDatabase db, string mn)
    {
        return db.GetColumnValue("select edit_page from sy_mnu where af_row_id = @mn", new SqlParameter("@mn", mn));
    }
}
