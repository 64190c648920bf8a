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
                if (c is ListControl)
                {
                    // Mono renders a disabled drop-down with a class only
                    ((WebControl)c).Attributes["disabled"] = "disabled";
                }
            }
            else if (c is HtmlInputControl || c is HtmlButton)
            {
                ((HtmlControl)c).Disabled = true;
            }
            disableControls(c);
        }
    }
}
