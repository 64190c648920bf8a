using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class DynamicDisplayI
{
    /// <summary>
    /// Disables every input and button under page.
    /// </summary>
    public void disableControls(Control page)
    {
        foreach (Control c in page.Controls)
        {
            if (c is WebControl)
            {
                ((WebControl)c).Enabled = false;
            }
            else if (c is HtmlInputControl || c is HtmlButton)
            {
                ((HtmlControl)c).Disabled = true;
            }
            disableControls(c);
        }
    }
}
