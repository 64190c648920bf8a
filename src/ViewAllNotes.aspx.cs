/*
 * Shows every note of one record on a single page, after checking the session and the user's
 * access. The theme is applied from the session in PreInit. Page_Load redirects when there is no
 * user id and shows an error message, hiding the controls, when a menu or record check fails.
 * Otherwise it records the URL with Navigator and, for a PK, adds two Cancel buttons and lets
 * AdditionalPageInfo fill td_viewallnotes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ViewAllNotes : System.Web.UI.Page
{
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Theme can only be assigned during PreInit, so the session value is applied here before
        // any controls are built.
        Theme = Session["theme"].ToString();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        security s = new security();
        // A missing and an empty user id are both treated as an expired session.
        if (Session["userid"] == null)
        {
            Response.Redirect(s.SessionExpiryURL); 
        }

        if (Session["userid"].ToString() == "")
        {
            Response.Redirect(s.SessionExpiryURL);
        }

        // The menu check runs only when mn is present; without it the page goes straight to the
        // record check.
        if (Request.QueryString["mn"] != null)
        {
            if (!s.checkObjectMenuAccess(Request.QueryString["mn"]))
            {
                tblcontrols.Visible = false;
                lblmessage.Text = wrapItAsMessage("<img src=\"Images/info.gif\" alt=\"\"></img>&nbsp;You do not have sufficient access permission.", true);
                return;
            }
        }
        if (Request.QueryString["PK"] != null)
        {
            // When pgs_id is absent, an empty string is passed instead.
            if (!s.checkRecordAccess(Request.QueryString["PK"].ToString(), Request.QueryString["pgs_id"] ?? ""))
            {
                tblcontrols.Visible = false;
                lblmessage.Text = wrapItAsMessage("<img src=\"Images/info.gif\" alt=\"\"></img>&nbsp;You do not have sufficient access permission.", true);
                return;
            }
        }

        Navigator.storeURL(Request.Url.ToString(), IsPostBack, false, false);

        if (Request.QueryString["PK"] != null)
        {
            AddCancelButtons();

            AdditionalPageInfo api = new AdditionalPageInfo();
            try
            {
                // A failure here is only logged, so the page still renders with its Cancel buttons
                // but no notes.
                api.CreateExpandedNotesSection(ref td_viewallnotes,
                                                Request.QueryString["PK"].ToString());
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog("Error: CreateExpandedNotesSection : " + ex.Message);
            }
            finally
            {
                api = null;
            }
        }
    }

    void AddCancelButtons()
    {
        try
        {
            string navURL = Navigator.getURL(Request.Url.ToString());

            // top
            HtmlInputButton btn_cancel = new HtmlInputButton();
            btn_cancel.ID = "btn_cancel_top";
            btn_cancel.Value = "Cancel";
            // The script disables both buttons by client id and then navigates to the URL from
            // Navigator; the ids must match those generated under the content placeholder.
            btn_cancel.Attributes.Add("onclick", "javascript:disableThis('ctl00_ContentPlaceHolder3_btn_cancel_top','Cancelling...');" +
                                                         " disableThis('ctl00_ContentPlaceHolder3_btn_cancel','Cancelling...');" +
                                                         " window.location.href='" + navURL + "'");
            td_cancelheader.Controls.Add(btn_cancel);

            // bottom
            btn_cancel = new HtmlInputButton();
            btn_cancel.ID = "btn_cancel";
            btn_cancel.Value = "Cancel";
            btn_cancel.Attributes.Add("onclick", "javascript:disableThis('ctl00_ContentPlaceHolder3_btn_cancel_top','Cancelling...');" +
                                                         " disableThis('ctl00_ContentPlaceHolder3_btn_cancel','Cancelling...');" +
                                                         " window.location.href='" + navURL + "'");
            td_cancelbottom.Controls.Add(btn_cancel);

        }
        catch (Exception e)
        {
            LogWriter.WriteLog("Error: AddCancelButtons : " + e.Message);
        }
    }

    private string wrapItAsMessage(string msg, bool isError)
    {
        // isError only selects the CSS class; msg is inserted as raw HTML, which is what lets the
        // caller embed an img tag.
        return "<div class=\"" + (isError ? "mbErrorMessage" : "mbMessage") + "\">" + msg + "</div>";
    }
}
