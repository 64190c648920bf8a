/// <summary>The rules and error paths the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Each call signs in anew as ann, fills the query and parameter fields of an empty editor,
    /// clicks Check and returns the message text.
    /// </summary>
    static string Check(string sql, string parameters = "") =>
        Browser.SignIn("ann").Get(Browser.Editor).Click("btnCheck",
            ("p_sy_report_sql_report_base_sql", sql), ("p_sy_report_sql_report_base_param", parameters)).Message;

    /// <summary>
    /// EndsWith allows for text before the message. A query not starting with select gets the
    /// select error, while forbidden keywords elsewhere, even after a first select statement, are
    /// named in their own message.
    /// </summary>
    [Theory]
    [InlineData(" ", "", "Please input a query.")]
    [InlineData("delete from sy_obj", "", "The SQL should be a select statement.")]
    [InlineData("insert into t select * from sy_obj", "", "insert statements are not allowed.")]
    [InlineData("update t set a = (select 1)", "", "update statements are not allowed.")]
    [InlineData("delete from t where a in (select 1)", "", "delete statements are not allowed.")]
    [InlineData("truncate table t select", "", "truncate statements are not allowed.")]
    [InlineData("alter table t select", "", "alter statements are not allowed.")]
    [InlineData("drop table t select", "", "drop statements are not allowed.")]
    [InlineData("select * from sy_obj; delete from sy_notes", "", "delete statements are not allowed.")]
    [InlineData("select * from sy_obj where object_id = $p$", "parameters p[sy_obj.object_id]", "Parameters not defined properly.")]
    [InlineData("select * from sy_obj where object_id = $p$", "parameters [p][sy_obj].[object_id]", "Parameters not defined properly.")]
    [InlineData("select * from sy_obj", "parameters [p][sy_obj.object_id]", "Parameters not used in the SQL Query.")]
    [InlineData("select 1", "", "The query contains no 'from' clause. Please check the syntax.")]
    public void ValidateSql_Refuses(string sql, string parameters, string message)
    {
        Assert.EndsWith(message, Check(sql, parameters));
    }

    /// <summary>
    /// Variables are replaced before the query runs, so the error's table name shows the value
    /// used, e.g. [t$p$] with {!company} fails as tAcme.
    /// </summary>
    [Theory]
    [InlineData("select * from [sy_obj$a$#b#]", "", "Command(s) completed successfully.")]
    [InlineData("select * from [t$p$]", "[p][sy_report_sql.report_base_id]", "no such table: t0")]
    [InlineData("select * from [t$p$]", "parameters [p][sy_obj.object_name]={!company}", "no such table: tAcme")]
    [InlineData("select * from [t$p$]", "parameters [p][sy_obj.object_name]={!user_count}", "no such table: t4")]
    [InlineData("select * from [t$p$]", "parameters [p][sy_obj.object_name]={@region}", "no such table: tNorth")]
    [InlineData("select * from sy_obj where object_name = '$a$ #b", "", "Please check the syntax")]
    [InlineData("select * from missing_table", "", "no such table: missing_table")]
    public void CheckSql_ReplacesVariablesAndShowsDatabaseErrors(string sql, string parameters, string message)
    {
        Assert.Contains(message, Check(sql, parameters));
    }

    [Fact]
    public void CheckSql_ReplacesCurrentDate()
    {
        // CurrentDate() is replaced by a date, which must contain the current year.
        Assert.Matches("no such table: t.*" + DateTime.Now.Year, Check("select * from [t$p$]", "parameters [p][sy_obj.object_name]=CurrentDate()"));
    }

    [Theory]
    [InlineData("p_sy_report_sql_report_base_name", "", "Report Name is mandatory.")]
    [InlineData("p_sy_report_sql_report_base_id", "twelve", "Report Id must be a number.")]
    [InlineData("p_sy_report_sql_created_at", "someday", "Created At must be a date.")]
    public void Capture_RefusesBadValues(string field, string value, string message)
    {
        // Only the one field is changed; all others keep r1's loaded values.
        var page = Browser.SignIn("ann").Get(Browser.Editor + "&PK=r1").Click("btnUpdate", (field, value));
        Assert.Equal("Data Update not successful. Error: " + message, page.Message);
    }

    /// <summary>
    /// admin sees both records, carl and ann only r1, and dave neither.
    /// </summary>
    [Theory]
    [InlineData("admin", true, true)]
    [InlineData("carl", true, false)]
    [InlineData("ann", true, false)]
    [InlineData("dave", false, false)]
    public void Grid_ShowsOnlyTheRowsTheUserMaySee(string user, bool seesAnns, bool seesAdmins)
    {
        var grid = Browser.SignIn(user).Html;
        // The closing quote keeps e.g. a PK=r10 link from counting as r1.
        Assert.Equal(seesAnns, grid.Contains("PK=r1\""));
        Assert.Equal(seesAdmins, grid.Contains("PK=r2\""));
    }

    [Fact]
    public void Notes_CancelSkipsARepeatedVisit()
    {
        var page = Browser.SignIn("ann");
        // Opening the notes page twice in a row must not make the second visit the target of
        // cancel; the grid from sign-in stays the page to return to.
        page.Get("ViewAllNotes.aspx?PK=r1&pgs_id=ps_report_sql&mn=mnu_report_sql").Get("ViewAllNotes.aspx?PK=r1&pgs_id=ps_report_sql&mn=mnu_report_sql");
        Assert.Contains("window.location.href=&#39;http://127.0.0.1:8080/DisplayGrid.aspx", page.Html);
    }
}
