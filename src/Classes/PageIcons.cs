using System.Data.SqlClient;

public class PageIcons
{
    public static string strdefaulticon = "Images/default_icon.gif";

    /// <summary>
    /// An img tag of the page set's icon: kind 1 small, 2 large; the default icon when it has none.
    /// </summary>
    public string geticontextfrompageset(string pgs_id, int kind)
    {
        string icon = new HDDatabase().GetColumnValue("select " + (kind == 1 ? "small_icon" : "large_icon") + " from sy_pgs where page_set_id = @pgs",
            new SqlParameter("@pgs", pgs_id));
        return "<img src=\"" + (icon == "" ? strdefaulticon : icon) + "\" alt=\"\"></img>";
    }
}
