/*
 * Drives the running web application the way a browser would, for the tests. One HttpClient with a
 * cookie container carries the session from request to request, and every Get or Post records the
 * final URL after redirects and the returned HTML. Post rebuilds the form from the current Html
 * through Fields and then overlays the changed values, so a postback also carries the hidden
 * fields the page rendered. Click puts the content placeholder prefix before the button and field
 * ids. Test parallelization is off for the assembly, so tests that change stored reports on the
 * one server run one at a time.
 */
using System.Net;
using System.Text.RegularExpressions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A browser session on the running program (http://127.0.0.1:8080): keeps the session cookie
/// and posts Web Forms postbacks with every field of the page.
/// </summary>
public class Browser
{
    /// <summary>
    /// Naming-container prefix of content-page controls, e.g. "btnCheck" is posted as
    /// "ctl00$ContentPlaceHolder3$btnCheck".
    /// </summary>
    public const string Prefix = "ctl00$ContentPlaceHolder3$";
    public const string Editor = "Default2.aspx?pgs_id=ps_report_sql&mn=mnu_report_sql";
    readonly HttpClient client = new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    public string Url { get; private set; }
    public string Html { get; private set; }

    /// <summary>
    /// A null password falls back to the user id, so SignIn("ann") posts "ann" twice; the result is
    /// the browser on whatever page the login leads to.
    /// </summary>
    public static Browser SignIn(string user, string password = null)
    {
        // The login page must be loaded first, because Post builds its fields from Html and posts
        // to Url.
        var browser = new Browser().Get("Login.aspx");
        return browser.Post(new() { ["txtUserId"] = user, ["txtPassword"] = password ?? user, ["btnLogin"] = "Sign in" });
    }

    public Browser Get(string url) => Send(new HttpRequestMessage(HttpMethod.Get, url));

    /// <summary>Clicks a button of the content page after changing the given fields (ids without prefix).</summary>
    public Browser Click(string button, params (string Id, string Value)[] edits)
    {
        // A submit button is posted as a name with a value, so only the named button counts as
        // clicked; Fields leaves all submit and button inputs out.
        var fields = new Dictionary<string, string> { [Prefix + button] = "x" };
        // Later edits to the same id overwrite earlier ones.
        foreach (var (id, value) in edits) fields[Prefix + id] = value;
        return Post(fields);
    }

    Browser Post(Dictionary<string, string> changes)
    {
        var fields = Fields();
        foreach (var change in changes) fields[change.Key] = change.Value;
        return Send(new HttpRequestMessage(HttpMethod.Post, Url) { Content = new FormUrlEncodedContent(fields) });
    }

    Browser Send(HttpRequestMessage request)
    {
        // HttpClientHandler follows redirects by default, so RequestUri is the last URL reached,
        // which tests check with EndsWith.
        var response = client.Send(request);
        Url = response.RequestMessage.RequestUri.ToString();
        Html = response.Content.ReadAsStringAsync().Result;
        return this;
    }

    /// <summary>What the browser would post: enabled inputs, text areas and selected options.</summary>
    public Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
        {
            string name = Attribute(m.Value, "name"), type = Attribute(m.Value, "type");
            // Any tag containing "disabled" is skipped, and an input without a value attribute
            // posts an empty string.
            if (name != null && type != "submit" && type != "button" && !m.Value.Contains("disabled")) fields[name] = Attribute(m.Value, "value") ?? "";
        }
        foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            fields[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value).TrimStart('\r', '\n').Trim('\t');
        foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            fields[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(Regex.Match(m.Groups[2].Value, "selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value);
        return fields;
    }

    /// <summary>
    /// Gives null when the page has no field named Prefix plus id.
    /// </summary>
    public string Field(string id) => Fields().GetValueOrDefault(Prefix + id);

    /// <summary>The text of the page's message, without its markup.</summary>
    public string Message => WebUtility.HtmlDecode(Regex.Replace(Regex.Match(Html, "lblMessage\"[^>]*>(.*?)</span>", RegexOptions.Singleline).Groups[1].Value, "<[^>]+>", "")).Trim();

    static string Attribute(string tag, string name)
    {
        // The leading whitespace keeps e.g. "value" from matching inside a longer attribute name;
        // only double-quoted values are found, and a missing attribute gives null.
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }
}
