// Stand-in for the sign-in service: checks the user id and password against sy_usr.
using System;
using System.Configuration;
using System.Data.SqlClient;

public partial class Login : System.Web.UI.Page
{
    /// <summary>
    /// Looks up the row key of the user whose id and password both match. Session["user_afrowid"]
    /// holds that key, which security and SecurityFilter read on later pages.
    /// </summary>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string key = new HDDatabase().GetColumnValue("select af_row_id from sy_usr where user_id = @user and user_password = @password",
            new SqlParameter("@user", txtUserId.Text), new SqlParameter("@password", txtPassword.Text));
        // GetColumnValue gives "" when no row matches, so "" means the sign-in failed.
        if (key == "")
        {
            lblMessage.Text = "Wrong user id or password.";
            return;
        }
        Session["userid"] = txtUserId.Text;
        Session["user_afrowid"] = key;
        Session["dbcon"] = ConfigurationManager.ConnectionStrings["dbcon"].ConnectionString;
        Response.Redirect(ConfigurationManager.AppSettings["StartPage"]);
    }
}
