using System.Collections.Generic;
using System.Configuration;
using System.Web;

/// <summary>
/// Keeps the trail of pages visited in the session.
/// </summary>
public class Navigator
{
    private static List<string> Trail
    {
        get
        {
            List<string> trail = HttpContext.Current.Session["navigator_trail"] as List<string>;
            if (trail == null)
            {
                trail = new List<string>();
                HttpContext.Current.Session["navigator_trail"] = trail;
            }
            return trail;
        }
    }

    /// <summary>
    /// Adds url to the trail, unless it is a postback, a pop-up or a repeat of the last; newTrail starts the trail again.
    /// </summary>
    public static void storeURL(string url, bool isPostBack, bool newTrail, bool isPopup)
    {
        if (isPostBack || isPopup)
        {
            return;
        }
        List<string> trail = Trail;
        if (newTrail)
        {
            trail.Clear();
        }
        if (trail.Count == 0 || trail[trail.Count - 1] != url)
        {
            trail.Add(url);
        }
    }

    /// <summary>
    /// The page before url on the trail, else the start page.
    /// </summary>
    public static string getURL(string url)
    {
        int i = Trail.LastIndexOf(url);
        return i > 0 ? Trail[i - 1] : ConfigurationManager.AppSettings["StartPage"];
    }
}
