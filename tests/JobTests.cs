/*
 * Each test signs in as a named user through Browser and works the report-query pages: the editor,
 * the grid it returns to, the owner lookup and the notes page. Assertions read the resulting URL,
 * the field values Browser would post, the page message or the raw HTML. Some tests save rows or
 * update record r1 on the shared server, so the copy test counts rows before and after instead of
 * expecting a fixed total.
 */
using System.Text.RegularExpressions;

/// <summary>One test for each job of the program, through its pages.</summary>
public class JobTests
{
    /// <summary>
    /// Exact text the server renders when a page or record is refused.
    /// </summary>
    const string Denied = "You do not have sufficient access permission.";
    /// <summary>
    /// The grid page: where a successful sign-in lands and where Save and Update redirect.
    /// </summary>
    const string Grid = "DisplayGrid.aspx?pgs_id=ps_report_sql&mn=mnu_report_sql";

    [Fact]
    public void SessionCheck_SendsToSignIn_AndSignInReachesStartPage()
    {
        // Without a session cookie the editor request ends on the login page.
        Assert.EndsWith("/Login.aspx", new Browser().Get(Browser.Editor).Url);
        Assert.Contains("Wrong user id or password.", Browser.SignIn("ann", "nope").Html);
        Assert.EndsWith(Grid, Browser.SignIn("ann").Url);
    }

    [Fact]
    public void NewReportQuery_ShowsNextIdObjectsOwnerAndHeader()
    {
        var page = Browser.SignIn("ann").Get(Browser.Editor);
        // A new record is offered an id, read from the field that would be posted, which must
        // exceed 2.
        Assert.True(int.Parse(page.Field("p_sy_report_sql_report_base_id")) > 2);
        Assert.Contains("<option value=\"o_obj\">Objects</option>", page.Html);
        // ann's object list offers o_obj, and o_usr appears nowhere on the page.
        Assert.DoesNotContain("o_usr", page.Html);
        Assert.Equal("u_ann", page.Field("p_sy_report_sql_owner_id"));
        // The owner field holds the id u_ann while the visible text box next to it shows "ann".
        Assert.Matches("<input[^>]*value=\"ann\"[^>]*txt_p_sy_report_sql_owner_id", page.Html);
        Assert.Contains("Images/report_large.gif", page.Html);
        Assert.Contains("<div id=\"page_tooltip_div\"", page.Html);
        // The menu click is logged to app.log, found four folders above the test output folder.
        Assert.Contains("Menu click: user ann, menu mnu_report_sql",
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../src/App_Data/app.log")));
    }

    [Fact]
    public void CheckSql_RunsTheQuery()
    {
        var page = Browser.SignIn("ann").Get(Browser.Editor).Click("btnCheck", ("p_sy_report_sql_report_base_sql", "select * from sy_obj"));
        Assert.Contains("Command(s) completed successfully.", page.Message);
        // Click returns the same Browser, so page now holds this second result.
        page.Click("btnCheck", ("p_sy_report_sql_report_base_sql", "select * from sy_obj; create table made_by_check (a)"));
        Assert.Contains("Command(s) completed successfully.", page.Message);
        // The third check finds no made_by_check table, so the create statement sent along with
        // the select was not kept.
        Assert.Contains("no such table: made_by_check", page.Click("btnCheck", ("p_sy_report_sql_report_base_sql", "select * from made_by_check")).Message);
    }

    [Fact]
    public void Save_AddsTheRowToTheGrid()
    {
        // The "&" in the name checks that the grid shows it HTML-encoded as "&amp;".
        var page = Browser.SignIn("ann").Get(Browser.Editor).Click("btnSave",
            ("p_sy_report_sql_report_base_name", "Saved & listed"), ("p_sy_report_sql_report_base_sql", "select * from sy_usr"));
        Assert.EndsWith(Grid, page.Url);
        Assert.Contains("<td>Saved &amp; listed</td>", page.Html);
    }

    [Fact]
    public void EditAndUpdate_LoadsAndStoresTheRecord()
    {
        var page = Browser.SignIn("ann").Get(Browser.Editor + "&PK=r1");
        Assert.Equal("All objects", page.Field("p_sy_report_sql_report_base_name"));
        Assert.Equal("select * from sy_obj", page.Field("p_sy_report_sql_report_base_sql"));
        Assert.Equal("o_obj", page.Field("p_sy_report_sql_primary_object_id"));
        // Other fields keep the values loaded from r1; only the description changes.
        page.Click("btnUpdate", ("p_sy_report_sql_report_base_desc", "Updated description"));
        Assert.EndsWith(Grid, page.Url);
        // Reloading r1 confirms the new description was stored.
        Assert.Equal("Updated description", page.Get(Browser.Editor + "&PK=r1").Field("p_sy_report_sql_report_base_desc"));
    }

    [Fact]
    public void Copy_LoadsTheRecordAsANewOne()
    {
        // CPY=0 loads r1 as a copy for carl: same name, but a new row id and report id, and carl
        // as owner.
        var page = Browser.SignIn("carl").Get(Browser.Editor + "&PK=r1&CPY=0");
        Assert.Equal("All objects", page.Field("p_sy_report_sql_report_base_name"));
        Assert.NotEqual("r1", page.Field("p_sy_report_sql_af_row_id"));
        Assert.NotEqual("1", page.Field("p_sy_report_sql_report_base_id"));
        Assert.Equal("u_carl", page.Field("p_sy_report_sql_owner_id"));
        // Counting first makes the check hold however many rows named "All objects" already exist.
        int copies = Regex.Matches(page.Get(Grid).Html, "<td>All objects</td>").Count;
        page.Get(Browser.Editor + "&PK=r1&CPY=0").Click("btnSave");
        // page.Html is the grid that Save redirected to.
        Assert.Equal(copies + 1, Regex.Matches(page.Html, "<td>All objects</td>").Count);
    }

    [Fact]
    public void View_DisablesEveryControl()
    {
        var page = Browser.SignIn("ann").Get(Browser.Editor + "&PK=r1&VMODE=1");
        Assert.Matches("<textarea[^>]*disabled", page.Html);
        // Fails on any input or select that is neither hidden nor disabled; both lookaheads scan
        // the whole tag.
        Assert.DoesNotMatch("<(input|select)(?![^>]*type=\"hidden\")(?![^>]*disabled)[^>]*>", page.Html);
    }

    [Fact]
    public void Reset_ReturnsToAnEmptyEditPage()
    {
        // Reset leaves an editor URL without PK, with an empty name.
        var page = Browser.SignIn("ann").Get(Browser.Editor + "&PK=r1").Click("btnReset");
        Assert.EndsWith(Browser.Editor, page.Url);
        Assert.Equal("", page.Field("p_sy_report_sql_report_base_name"));
    }

    [Fact]
    public void ChangeOwner_OnlyWithTheRight_PicksAUserFromTheLookup()
    {
        // ann may not change the owner: her owner text box is rendered disabled.
        Assert.Matches("<input[^>]*disabled[^>]*txt_p_sy_report_sql_owner_id", Browser.SignIn("ann").Get(Browser.Editor).Html);

        var admin = Browser.SignIn("admin").Get(Browser.Editor);
        // Takes the Lookup.aspx URL with three query parameters out of the window.open script and
        // turns "&amp;" back into "&".
        string link = Regex.Match(admin.Html, "window.open\\(&#39;(Lookup.aspx[^&]*&amp;[^&]*&amp;[^&]*)&#39;").Groups[1].Value.Replace("&amp;", "&");
        // A second session opens the lookup, so admin stays on the editor page for the postback
        // below.
        var lookup = Browser.SignIn("admin").Get(link);
        Assert.Contains("getElementById(&#39;ctl00_ContentPlaceHolder3_p_sy_report_sql_owner_id&#39;).value=&#39;u_carl&#39;", lookup.Html);
        // Posts both the owner id and the visible name, as picking carl in the lookup would set
        // them.
        admin.Click("btnSave", ("p_sy_report_sql_report_base_name", "Given to carl"), ("p_sy_report_sql_report_base_sql", "select * from sy_obj"),
            ("p_sy_report_sql_owner_id", "u_carl"), ("txt_p_sy_report_sql_owner_id", "carl"));
        // The saved row shows on carl's grid and not on ann's, so rows follow their owner.
        Assert.Contains("<td>Given to carl</td>", Browser.SignIn("carl").Html);
        Assert.DoesNotContain("<td>Given to carl</td>", Browser.SignIn("ann").Html);
    }

    /// <summary>
    /// dave sees no rows and ann does not see r2 (see the grid test); the last two URLs drop pgs_id
    /// or reorder the query string.
    /// </summary>
    [Theory]
    [InlineData("dave", Browser.Editor)]
    [InlineData("ann", Browser.Editor + "&PK=r2")]
    [InlineData("dave", "ViewAllNotes.aspx?PK=r1&pgs_id=ps_report_sql&mn=mnu_report_sql")]
    [InlineData("ann", "ViewAllNotes.aspx?PK=r2&pgs_id=ps_report_sql&mn=mnu_report_sql")]
    [InlineData("ann", "Default2.aspx?mn=mnu_report_sql&PK=r2")]
    [InlineData("ann", "ViewAllNotes.aspx?PK=r2&mn=mnu_report_sql")]
    public void AccessRefused_ForMenuWithoutReadRightOrRecordOutsideUsersRows(string user, string url)
    {
        var page = Browser.SignIn(user).Get(url);
        Assert.Contains(Denied, page.Html);
        // The refusal replaces the page: neither the query field nor the cancel button is
        // rendered.
        Assert.DoesNotContain("p_sy_report_sql_report_base_sql", page.Html);
        Assert.DoesNotContain("btn_cancel", page.Html);
    }

    [Fact]
    public void ExpandedNotes_ListsTheNotes_AndCancelReturnsToThePageBefore()
    {
        var page = Browser.SignIn("ann").Get("ViewAllNotes.aspx?PK=r1&pgs_id=ps_report_sql&mn=mnu_report_sql");
        Assert.Contains("First draft of the objects report.", page.Html);
        Assert.Contains("Checked against the object list.", page.Html);
        // Cancel on the notes page goes back to the grid, the page visited before, with the URL
        // HTML-encoded inside the script.
        Assert.Contains("window.location.href=&#39;http://127.0.0.1:8080/" + Grid.Replace("&", "&amp;") + "&#39;", page.Html);
    }
}
