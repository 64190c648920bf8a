using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public class PageCommonFunctions
{
    /// <summary>
    /// Adds to td a link that opens the lookup of objectId in a pop-up, which fills
    /// the hidden field (key) and the text box (display value) named.
    /// </summary>
    public void AddSearchLink(ref HtmlTableCell td, string field, string hiddenId, string textId, string objectId)
    {
        Control container = td.NamingContainer;
        string url = "Lookup.aspx?obj=" + HttpUtility.UrlEncode(objectId) +
            "&hid=" + HttpUtility.UrlEncode(container.FindControl(hiddenId).ClientID) +
            "&txt=" + HttpUtility.UrlEncode(container.FindControl(textId).ClientID);
        HtmlAnchor link = new HtmlAnchor();
        link.ID = "lnk_search_" + field;
        link.HRef = "javascript:void(0);";
        link.InnerText = "Search";
        link.Attributes.Add("onclick", "window.open('" + url + "', 'lookup', 'width=400,height=400,scrollbars=yes');");
        td.Controls.Add(link);
    }
}
