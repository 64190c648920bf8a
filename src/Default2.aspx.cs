/*
 * Backs a form that creates, edits, copies and test-runs a stored report query kept in
 * sy_report_sql, made of a name, description, SQL text, optional parameter list and primary
 * object. Page_Load gates each request on the session user, menu access and record access. On
 * first load it fills the object list and owner, and given a PK it loads the record through
 * getData and setData. Save, Update and Check all pass through validateSQL, which screens the
 * text, and checkSQL, which runs the query in a transaction and then rolls it back. Only after
 * both succeed do SaveData or UpdateData hand the captured form to Master.ProcessOperation.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections;
using System.Text.RegularExpressions;


public partial class app_frame_Default2 : System.Web.UI.Page
{
    /// <summary>
    /// Page set id that keys the page metadata load in Page_Load, the per-record access check and
    /// the form capture in SaveData and UpdateData.
    /// </summary>
    private string strPageSetId = "ps_report_sql";
    /// <summary>
    /// Holds the stored record that getData reads on an edit load, or the form data captured by
    /// SaveData or UpdateData on a postback; each request starts with an empty set.
    /// </summary>
    DataSet dseInputInfo = new DataSet(); //Data Source for the User Entered Data
    /// <summary>
    /// Page and control metadata for strPageSetId. It is reloaded on every request because form
    /// capture, the insert or update, and getData all read it.
    /// </summary>
    DataSet dsePageInfo = new DataSet(); //Data Source for Page component 
    /// <summary>
    /// The master page's Form1, passed unchanged to ScreenReader.CaptureData; it stays null when
    /// the master has no control by that name.
    /// </summary>
    private HtmlForm frmObj;
    /// <summary>
    /// Created at the start of Page_Load. loadPrimaryObjectsCombo and getData both use it, so
    /// neither may run before that point.
    /// </summary>
    private security hdds;
    /// <summary>
    /// The theme must be applied in PreInit, before the controls are built. This runs ahead of
    /// Page_Load's session check, so it depends on Session["theme"] already being present.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        Theme = Session["theme"].ToString();
        Title = "MaxBlox";
    }
    /// <summary>
    /// Runs the access gates first, then builds the page. A failed gate either redirects or returns
    /// early, leaving only the denial message on show.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        hdds = new security();
        
        //page level security

        if (Session["userid"] == null)
        {
            // Response.Redirect ends the request here, so nothing below runs when there is no
            // session user.
            Response.Redirect(hdds.SessionExpiryURL);

        }
        else
        {
            if (Session["userid"].ToString() == "")
            {
                // An empty user id is handled the same way as a missing one.
                Response.Redirect(hdds.SessionExpiryURL);

            }
        }

        if (Request.QueryString["mn"] != null)
        {
            // logMenuClick is called before the access check, so it also runs for requests that
            // are then denied.
            hdds.logMenuClick(Request.QueryString["mn"].ToString());
            if (!hdds.checkObjectMenuAccess(Request.QueryString["mn"]))
            {
                // On denial the header and the form table are hidden and loading stops. Nothing
                // below runs, including the page metadata load.
                lblMessage.Text = wrapItAsMessage("<img src=\"Images/info.gif\" alt=\"\"></img>&nbsp;" + 
                    "You do not have sufficient access permission.", true);
                lblHeader.Visible = false;
                TABLE1.Visible = false;
                
                return;
                
            }
        }

        // When a PK is present the record itself is checked against this page set. This covers
        // edit, copy and view requests alike.
        if (Request.QueryString["PK"] != null)
        {
            //MRU page security check
            if (!(hdds.checkRecordAccess(Request.QueryString["PK"].ToString(), strPageSetId)))
            {
                lblMessage.Text = wrapItAsMessage("<img src=\"Images/info.gif\" alt=\"\"></img>&nbsp;" + 
                    "You do not have sufficient access permission.", true);
                lblHeader.Visible = false;
                TABLE1.Visible = false;
                return;

            }
        }

        #region "form handling when masterpage and content pages are used"
        // frmObj stays null when the master page has no Form1.
        if (Master.FindControl("Form1") != null)
        {
            frmObj = (HtmlForm)Master.FindControl("Form1");
        }
        #endregion "form handling when masterpage and content pages are used"

        
        // Postbacks keep what the user entered, so the object list and owner defaults are set on
        // the first load only.
        if (!IsPostBack)
        {
            
            loadPrimaryObjectsCombo();
            
            //load default owner id, use the existing id during edit operation
            loadOwneridDropDown();
            

            // A new record gets the next numeric report id at once. Edits keep their stored id,
            // and copies get a new one in setData.
            if (Request.QueryString["PK"] == null)
            {
                p_sy_report_sql_report_base_id.Text = getSQLId();
            }
        }
        
        // Loaded on postbacks too, because SaveData, UpdateData and getData all need dsePageInfo.
        PageInfoLoad pageInfo = new PageInfoLoad();
        dsePageInfo = pageInfo.GetPageSetPageCtrlInfo(strPageSetId);
        //change owner check
        CheckForChangeOwner();
        // Must follow the metadata load because getData walks its page rows. It must also come
        // before getpageicons, which puts the icon in front of the header text set here.
        // CheckForChangeOwner, just above, runs on every request because the search link it adds
        // is a dynamic control.
        checkEditOperation();
        p_sy_report_sql_report_base_name.Focus();
        if (!Page.IsPostBack)
        {
            // Runs after checkEditOperation, so the icon ends up in front of the Edit or Copy
            // header text instead of being overwritten by it.
            getpageicons();
        }
        // Uses the first row of the page table. The resulting header reads page icon, title, then
        // tooltip icon.
        AddPageToolTip(dsePageInfo.Tables["Page"].Rows[0], ref lblHeader);
        // Comes last so that view mode can disable every control after all other setup has run.
        isViewMode();
    }

    /// <summary>
    /// Only the exact value 1 turns on view mode; any other VMODE value leaves the form editable.
    /// </summary>
    private void isViewMode()
    {
        //if in view mode disable all fields...
        if (Context.Request.QueryString["VMODE"] != null)
        {
            if (Context.Request.QueryString["VMODE"] == "1")
            {
                DynamicDisplayI disOp = new DynamicDisplayI();
                disOp.disableControls(this);
                disOp = null;
            }
        }
    }
    /// <summary>
    /// Fills the primary object list from sy_obj after the custodian filter is applied, keeping
    /// only the objects the user may read. Each item shows object_name and carries af_row_id as its
    /// value. The first item has an empty value and stands for no selection. A failure is logged
    /// and leaves whatever items were added up to that point.
    /// </summary>
    private void loadPrimaryObjectsCombo()
    {
        HDDatabase db = new HDDatabase();
        DataTable dt = new DataTable();
        try
        {
            string sql = "Select * from sy_obj";
            sql = applysecurity(sql);
            dt = db.GetDataTable(sql);
            p_sy_report_sql_primary_object_id.Items.Clear();
            p_sy_report_sql_primary_object_id.Items.Add(new ListItem("--Select a Object--", ""));
            
            // DataTable.Select with an empty filter returns every row, here ordered by
            // object_name.
            foreach (DataRow myrow in dt.Select("", "object_name asc"))
            {
                /*security check for each object id*/
                if (hdds.getObjectRightsForUser(myrow["object_id"].ToString(), "read"))
                {
                    ListItem item = new ListItem(myrow["object_name"].ToString(), myrow["af_row_id"].ToString());
                    p_sy_report_sql_primary_object_id.Items.Add(item);
                }
            }
        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("loadPrimaryObjectsCombo : Error : " + ex.Message);
        }
        finally
        {
            dt.Dispose();
        }
    }

    /// <summary>
    /// Turns the admin and custodian filters from SecurityFilter into a where clause. A custodian
    /// filter that begins with or is joined inside parentheses: admin text X and filter "or
    /// owner=Y" give "(X or owner=Y) ". Any other filter is joined with and. Any exception returns
    /// the query unchanged.
    /// </summary>
    private string applysecurity(string sql)
    {
        try
        {
            SecurityFilter oSecurityFilter = new SecurityFilter();
            string strAFAdmin = oSecurityFilter.QueryForAFAdmin();
            string strCustody = oSecurityFilter.QueryForCustodianFilter();

            // A blank custodian filter leaves the admin filter as it is.
            if (strCustody.Trim() != "")
            {
                if (!strCustody.StartsWith("or"))
                {
                    strAFAdmin = strAFAdmin + " and " + strCustody;
                }
                else
                {
                    strAFAdmin = "(" + strAFAdmin + " " + strCustody + ") ";
                }
            }

            //if already where is there add to the where else create where
            if (sql.Contains("order by"))
            {

                //insert the where condition before the order by
                if (strAFAdmin.Trim() != "")
                {
                    // String.Replace swaps every occurrence of "order by", and the match is
                    // case-sensitive.
                    sql = sql.Replace("order by", "where " + strAFAdmin + " order by");
                }
            }
            else
            {
                if (strAFAdmin.Trim() != "")
                {
                    sql = sql + " where " + strAFAdmin;
                }
            }
        }
        catch
        {
        }

        return sql;
    }

    /// <summary>
    /// Wraps the text in a div whose CSS class marks it as an error or as a plain message.
    /// </summary>
    private string wrapItAsMessage(string msg, bool isError)
    {
        return "<div class=\"" + ((isError == true) ? "mbErrorMessage" : "mbMessage") +
                    "\">" + msg + "</div>";
    }
    /// <summary>
    /// The query must pass validateSQL's text checks and then checkSQL's trial run before the
    /// insert happens. checkSQL and SaveData write their own messages, so only validateSQL's
    /// message is shown here. After a successful insert the user goes back to the grid whenever
    /// getRefURL can build its URL.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {

        #region validate SQL
       string strMsg = validateSQL();
       
        if (strMsg == "")
        {
            if (checkSQL())
            {
                if (SaveData())
                {
                    string refURL = getRefURL();
                    if (refURL.Length > 0) { Response.Redirect(refURL); }
                }
            }
        }
        else
        {
            lblMessage.Text = wrapItAsMessage(strMsg, true);
        }



        #endregion
        
    }

    /// <summary>
    /// Same pipeline as btnSave_Click, ending in UpdateData instead of SaveData.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {

        #region validate SQL
       string strMsg = validateSQL();
       
        if (strMsg == "")
        {
            if (checkSQL())
            {
                if (UpdateData())
                {
                    string refURL = getRefURL();
                    if (refURL.Length > 0) { Response.Redirect(refURL); }
                }
            }
        }
        else
        {
            lblMessage.Text = wrapItAsMessage(strMsg, true);
        }
        #endregion
    }
    /// <summary>
    /// Captures the form through ScreenReader for this page set (CaptureData gets true here and
    /// false in UpdateData) and passes the result to Master.ProcessOperation as an INSERT. A
    /// capture error stops before anything is written. The success message is only seen when
    /// btnSave_Click does not redirect.
    /// </summary>
    private bool SaveData()
    {
        bool isSuccess = true;
        //Read Input Data
        ScreenReader scr = new ScreenReader();
        dseInputInfo = scr.CaptureData(strPageSetId, frmObj, dsePageInfo, true);
        if (scr.errormessage != "")
        {
            lblMessage.Text = wrapItAsMessage("<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;" + 
                "Data Insert not successful. Error: " + scr.errormessage, true);
            return false;
        }

        //transaction strats here
        Master oMaster = new Master();
        isSuccess = oMaster.ProcessOperation(dsePageInfo, dseInputInfo, "INSERT");
        if (!isSuccess)
        {
            lblMessage.Text = wrapItAsMessage("<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;" + 
                "Data Insert not successful. Error: " + oMaster.ErrorMessage, true);
        }
        else
        {
            lblMessage.Text = wrapItAsMessage("&nbsp;<img src='Images/info.gif' border='0'>&nbsp;Data Inserted Successfully.", false);

        }

        
        return isSuccess;

    }
    /// <summary>
    /// Returns the refering url to the grid page
    /// </summary>
    /// <returns></returns>
    private string getRefURL()
    {
        // Needs both pgs_id and mn in the query string. If either is missing, ToString throws, the
        // empty result comes back, and the caller stays on this page.
        try
        {
            //for grid
            string strURL = "DisplayGrid.aspx?pgs_id=" + Request.QueryString["pgs_id"].ToString() +
                "&mn=" + Request.QueryString["mn"].ToString();


            return strURL;

        }
        catch
        {
            return "";
        }
    }



    /// <summary>
    /// The next report id is the largest report_base_id, read as an integer, plus one; for example,
    /// 41 gives "42". An empty result, as with no rows, gives "1". Any exception is logged and also
    /// gives "1".
    /// </summary>
    private string getSQLId()
    {
        string rtnVal = "1";
        HDDatabase db = new HDDatabase();

        try
        {
            string sql = "Select max(convert(int,report_base_id)) from sy_report_sql";

            string tempresult = db.GetColumnValue(sql);

            if (tempresult != "")
            {
                rtnVal = Convert.ToString(Convert.ToInt32(tempresult) + 1);
            }

        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("getSQLId : Error : " + ex.Message);
            return "1";
        }

        return rtnVal;
    }

    #region handle edit operation
    /// <summary>
    /// Locks the name, description and SQL fields and both write buttons. getData calls it when the
    /// user may not read one of the page's objects.
    /// </summary>
    private void disableControls()
    {

        p_sy_report_sql_report_base_name.Enabled = false;
        p_sy_report_sql_report_base_desc.Enabled = false;
        p_sy_report_sql_report_base_sql.Enabled = false;
        btnSave.Enabled = false;
        btnUpdate.Enabled = false;

    }


    /// <summary>
    /// Loads the record named by the PK query value. The hidden row id takes the PK, report_base_id
    /// is looked up by af_row_id, and then each page row's table is read by that report_base_id. A
    /// page row whose object the user cannot read disables the form and makes the result false, so
    /// setData is skipped. Any exception is logged and also gives false.
    /// </summary>
    private bool getData()
    {
        bool ret_value = true;

        try
        {
            #region set original edit and post data
            //Retrieve Data
            HDDatabase db = new HDDatabase();
            string rec_id = Request.QueryString["PK"].ToString();
            // Set before the lookup, so the hidden field holds the PK even if later steps fail.
            p_sy_report_sql_af_row_id.Value = rec_id;
            // Single quotes are doubled because the id is embedded directly in the SQL text.
            rec_id = db.GetColumnValue("select report_base_id from sy_report_sql where af_row_id = '" + rec_id.Replace("'", "''") + "'");

            foreach (DataRow pagedr in dsePageInfo.Tables["page"].Rows)
            {
                string page_table_name = pagedr["page_table_name"].ToString();
                if (hdds.getObjectRightsForUser(pagedr["object_id"].ToString(), "read"))
                {
                    // The table name comes from the page metadata row, and the key is compared as
                    // a quoted string.
                    string sql = "select * from " + page_table_name + " where report_base_id = '" + rec_id.Replace("'", "''") + "'";

                    DataTable dtable = db.GetDataTable(sql);

                    //set the parent table name
                    dtable.TableName = pagedr["page_id"].ToString();

                    // The table is stored under its page_id, which is the name setData reads as
                    // p_sy_report_sql. Two page rows with the same page_id would make Add throw
                    // and end in the catch.
                    dseInputInfo.Tables.Add(dtable.Copy());
                    //Call Common Decode Function
                    CommonFunctions.decodeData(dseInputInfo);
                }
                else
                {
                    disableControls();
                    ret_value = false;
                }
            }


            #endregion
        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("Error : " + ex.Message);
            return false;
        }

        return ret_value;
    }

    /// <summary>
    /// Displayes the data retirved based on condition
    /// </summary>
    /// <param name="IsEdit"> if true displays input data else original dataset </param>
    private void setData(bool IsEdit)
    {

        //Call Common Decode Function
        CommonFunctions.decodeData(dseInputInfo);
        
            

        // Nothing is shown unless getData produced a p_sy_report_sql table with at least one row,
        // and only its first row is used.
        if (dseInputInfo.Tables["p_sy_report_sql"] != null)
        {
            if (dseInputInfo.Tables["p_sy_report_sql"].Rows.Count > 0)
            {

                if (IsEdit)
                {


                    // For a copy, any CPY value gives the form a fresh row key from
                    // ScreenReader.getHashKey, the current user as owner and a new report id, so
                    // saving creates a separate record. Name, SQL and the other content still come
                    // from the source row below.
                    if (Request.QueryString["CPY"] != null)
                    {
                        ScreenReader scr = new ScreenReader();
                        p_sy_report_sql_af_row_id.Value = scr.getHashKey();
                        scr = null;
                        p_sy_report_sql_owner_id_dd.SelectedValue = Session["user_afrowid"].ToString();
                        p_sy_report_sql_owner_id.Value = Session["user_afrowid"].ToString();
                        txt_p_sy_report_sql_owner_id.Text = Session["userid"].ToString();
                        p_sy_report_sql_report_base_id.Text = getSQLId();
                    }
                    else
                    {
                        // For an edit, the row key and owner come from the stored row, and the
                        // owner's user id text is looked up from its af_row_id.
                        p_sy_report_sql_af_row_id.Value = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["af_row_id"].ToString();
                        p_sy_report_sql_owner_id_dd.SelectedValue = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["owner_id"].ToString();
                        p_sy_report_sql_owner_id.Value = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["owner_id"].ToString();

                        LoadEditPage lrpObj = new LoadEditPage();
                        txt_p_sy_report_sql_owner_id.Text = lrpObj.GetUserIDFromAfrowid(dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["owner_id"].ToString());
                        lrpObj = null;
                        p_sy_report_sql_report_base_id.Text = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["report_base_id"].ToString();

                    }
                    // The creation fields are carried over for both edit and copy, so a copy holds
                    // the source row's created_at and created_by in its hidden fields.
                    p_sy_report_sql_created_at.Value = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["created_at"].ToString();
                    p_sy_report_sql_created_by.Value = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["created_by"].ToString();
                    
                }
                else
                {
                    ScreenReader scr = new ScreenReader();
                    p_sy_report_sql_af_row_id.Value = scr.getHashKey();
                    p_sy_report_sql_report_base_id.Text= getSQLId();
                    p_sy_report_sql_owner_id_dd.SelectedValue = Session["user_afrowid"].ToString();
                    p_sy_report_sql_owner_id.Value = Session["user_afrowid"].ToString();
                    txt_p_sy_report_sql_owner_id.Text = Session["userid"].ToString();
                    
                }
                p_sy_report_sql_report_base_name.Text = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["report_base_name"].ToString();
                p_sy_report_sql_report_base_desc.Text = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["report_base_desc"].ToString();

                //query section of the file
                p_sy_report_sql_report_base_sql.Text = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["report_base_sql"].ToString();
                p_sy_report_sql_report_base_param.Text = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["report_base_param"].ToString();
                // SelectedValue must match one of the items added by loadPrimaryObjectsCombo
                // earlier in Page_Load, and that list holds only objects the user can read.
                p_sy_report_sql_primary_object_id.SelectedValue = dseInputInfo.Tables["p_sy_report_sql"].Rows[0]["primary_object_id"].ToString();
            }
        }

    }

    /// <summary>
    /// On first load, decides the header and which write button is shown. A PK means edit and shows
    /// Update; CPY=0 relabels the header as Copy and shows Save; a plain new record shows Save.
    /// Postbacks change nothing, and the return value is always true.
    /// </summary>
    private bool checkEditOperation()
    {
        bool IsEdit = false;
        if (!IsPostBack)
        {
            if (Request.QueryString["PK"] != null)
            {
                //Edit Operation
                lblHeader.Text = "Query for Report - Edit";
                IsEdit = true;

                // setData only runs when getData succeeded. Otherwise the record's fields are left
                // unfilled, though the header still says Edit.
                if (getData())
                {
                    // IsEdit will decide whether the data displayed is original or input
                    setData(IsEdit);
                }
            }

            //Copy functionality
            if (Request.QueryString["CPY"] != null)
            {
                // This check sits after the edit branch, so CPY=0 overrides IsEdit and switches a
                // loaded copy to the Save button.
                if (Request.QueryString["CPY"] == "0")
                {
                    lblHeader.Text = "Query for Report - Copy";
                    IsEdit = false;

                }
            }
            if (IsEdit)
            {
                btnSave.Visible = false;
                btnUpdate.Visible = true;
            }
            else
            {
                btnUpdate.Visible = false;
                btnSave.Visible = true;

            }
        }
        return true;

    }

    /// <summary>
    /// Mirror of SaveData: it captures the form and runs an UPDATE through Master.ProcessOperation,
    /// then reports the outcome in lblMessage.
    /// </summary>
    private bool UpdateData()
    {
        bool isSuccess = true;
        //Read Input Data
        ScreenReader scr = new ScreenReader();
        dseInputInfo = scr.CaptureData(strPageSetId, frmObj, dsePageInfo, false);
        if (scr.errormessage != "")
        {
            lblMessage.Text = wrapItAsMessage("<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;" +
                "Data Update not successful. Error: " + scr.errormessage, true);
            return false;
        }
        //transaction strats here
        Master oMaster = new Master();
        isSuccess = oMaster.ProcessOperation(dsePageInfo, dseInputInfo, "UPDATE");
        if (!isSuccess)
        {
            lblMessage.Text = wrapItAsMessage("<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;" + 
                "Data Update not successful. Error: " + oMaster.ErrorMessage, true);
        }
        else
        {
            lblMessage.Text = wrapItAsMessage("&nbsp;<img src='Images/info.gif' border='0'>&nbsp;Data Updated Successfully.", false);
        }
        return isSuccess;

    }
    #endregion handle edit operation

    /// <summary>
    /// Resets the form by redirecting to the edit page that GenerateGrid.getEditPage returns for
    /// the menu, passing only pgs_id and mn, so the page reloads as a new record. Both values must
    /// be in the query string.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        string strPgsId = Request.QueryString["pgs_id"].ToString();
        string strMNUId = Request.QueryString["mn"].ToString();
        HDDatabase db = new HDDatabase();
        GenerateGrid ggrid = new GenerateGrid();
        string strPageName = ggrid.getEditPage(db, strMNUId);

        string ru =  strPageName + "?pgs_id=" + strPgsId + "&mn=" + strMNUId;
        Response.Redirect(ru);

    }

    #region check SQL
    /// <summary>
    /// Screens the query and parameter list as text only and returns an HTML error message, or an
    /// empty string when all checks pass. The checks run in order and stop at the first failure.
    /// They reject a blank query, a query with no select anywhere, and any forbidden statement
    /// keyword. After that come the parameter list rules or, when there are no parameters, a check
    /// that from is present.
    /// </summary>
    private string validateSQL()
    {
        string strmsg = "";
        try
        {

            //check for blank sql
            if (p_sy_report_sql_report_base_sql.Text.Trim() == "")
            {
                strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;Please input a query.";
                return strmsg;
            }

            //check for select statement
            if (!p_sy_report_sql_report_base_sql.Text.Trim().ToLower().Contains("select"))
            {
                strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;The SQL should be a select statement.";
                return strmsg;
            }
            //check for insert
            if (Regex.IsMatch(p_sy_report_sql_report_base_sql.Text, @"(^|;)\s*insert", RegexOptions.IgnoreCase))
            {
                strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;insert statements are not allowed.";
                return strmsg;
            }

            //check for update
            if (Regex.IsMatch(p_sy_report_sql_report_base_sql.Text, @"(^|;)\s*update", RegexOptions.IgnoreCase))
            {
                strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;update statements are not allowed.";
                return strmsg;
            }

            //check for delete
            if (Regex.IsMatch(p_sy_report_sql_report_base_sql.Text, @"(^|;)\s*delete", RegexOptions.IgnoreCase))
            {
                strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;delete statements are not allowed.";
                return strmsg;
            }

            //check for truncate
            if (Regex.IsMatch(p_sy_report_sql_report_base_sql.Text, @"(^|;)\s*truncate", RegexOptions.IgnoreCase))
            {
                strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;truncate statements are not allowed.";
                return strmsg;
            }

            //check for alter
            if (Regex.IsMatch(p_sy_report_sql_report_base_sql.Text, @"(^|;)\s*alter", RegexOptions.IgnoreCase))
            {
                strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;alter statements are not allowed.";
                return strmsg;
            }

            //check for drop
            if (Regex.IsMatch(p_sy_report_sql_report_base_sql.Text, @"(^|;)\s*drop", RegexOptions.IgnoreCase))
            {
                strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;drop statements are not allowed.";
                return strmsg;
            }
            //query parameters error check
            if (p_sy_report_sql_report_base_param.Text.Trim() != "")
            {
                // The list is lower-cased and every "parameters" is removed before splitting on
                // commas, so the name checks and the usage check below ignore case.
                string rtvstr = p_sy_report_sql_report_base_param.Text.ToLower().Replace("parameters", "").Trim();
                string[] arypar = rtvstr.Split(',');
                string parNameStr = "";//name of the parameter
                string parNameStr1 = "";//nmae of the parameter with enclosing # symbol
                string[] partnam;
                
                // Each entry must have the form [name][table.field]. For example,
                // "[cust][orders.customer_id]" gives the name "[cust]" and the remainder
                // "[orders.customer_id]", which splits on the dot into "[orders" and
                // "customer_id]" and passes. The query must then contain $cust$ or #cust#. The
                // first bad entry breaks the loop with its message.
                foreach (string sVal in arypar)
                {
                    // Empty pieces, such as the one after a trailing comma, are skipped.
                    if (sVal.Trim() != "")
                    {
                        if (sVal.IndexOf(".") == -1)
                        {
                            strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;Parameters not defined properly.";
                            break;
                        }
                        // The name is everything up to and including the first ]. With no ] at
                        // all, Substring(0, 0) gives an empty name, which fails the bracket test.
                        parNameStr = sVal.Substring(0, sVal.IndexOf("]") + 1).Trim();
                        parNameStr1 = parNameStr;
                        if (!parNameStr.StartsWith("[") || !parNameStr.EndsWith("]"))
                        {
                            strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;Parameters not defined properly.";
                            break;
                        }

                        //get the part of the field name without the parameter name 
                        string strTemp = sVal.Replace(parNameStr, "");
                        // A dot that sits only inside the name, as in "[a.b]", leaves an empty
                        // remainder and a single piece, which the length check below rejects.
                        partnam = strTemp.Split('.');

                        //replace square brackets of the main parameter
                        parNameStr = parNameStr.Replace("[", "$").Replace("]", "$");
                        // Both variable spellings are built from the name, so "[cust]" becomes
                        // "$cust$" and "#cust#".
                        parNameStr1 = parNameStr1.Replace("[", "#").Replace("]", "#");

                        //Check the Second part of the field name
                        if (partnam.Length < 2)
                        {
                            strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;Parameters not defined properly.";
                            break;
                        }

                        // The table part must open with [ and the field part must contain ]. A
                        // form such as "[orders].[customer_id]", where the table closes its own
                        // bracket and the field opens one, fails the next test.
                        if (!partnam[0].Trim().StartsWith("[") || !partnam[1].Trim().Contains("]"))
                        {
                            strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;Parameters not defined properly.";
                            break;
                        }
                        else
                        {
                            //First part of the Second portion of the parameter name
                            if (partnam[0].Trim().EndsWith("]") && partnam[1].Trim().StartsWith("["))
                            {
                                strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;Parameters not defined properly.";
                                break;
                            }
                        }

                        //Used Or Not
                        if (p_sy_report_sql_report_base_sql.Text.ToLower().IndexOf(parNameStr.ToLower()) == -1
                            && p_sy_report_sql_report_base_sql.Text.ToLower().IndexOf(parNameStr1.ToLower()) == -1)
                        {
                            strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;Parameters not used in the SQL Query.";
                            break;
                        }
                    }
                }
            }
            else
            {
                // The from check applies only when no parameter list is given.
                if (!p_sy_report_sql_report_base_sql.Text.ToLower().Contains("from"))
                {
                    strmsg = "<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;The query contains no 'from' clause. Please check the syntax.";
                    return strmsg;
                }
            }
        }
        catch (Exception ex)
        {
            // The bare exception text is returned, and the callers wrap it as an error.
            return ex.Message ;
        }
        return strmsg;
    }

    /// <summary>
    /// Trial-runs the query on the session's connection string inside a transaction that is rolled
    /// back after ExecuteNonQuery. Any error goes to lblMessage and the result is false. What runs
    /// depends on the input. With no $, # or parameter list, the query runs as typed. With $ or #
    /// but no list, the variable tokens are cut out first. With a list, each $name$ and #name# is
    /// replaced by its value.
    /// </summary>
    private bool checkSQL()
    {
        SqlConnection cn = null;
        SqlCommand cmd = null;
        // Rewrites the parameter box itself, so "[cust][orders.customer_id]" becomes "parameters
        // [cust][orders.customer_id]" for the rest of the request. A blank box is left alone.
        if (!p_sy_report_sql_report_base_param.Text.Trim().ToLower().StartsWith("parameters"))
        {
            if (p_sy_report_sql_report_base_param.Text.Trim() != "")
                p_sy_report_sql_report_base_param.Text = "parameters " + p_sy_report_sql_report_base_param.Text;
        }

        string strQry = p_sy_report_sql_report_base_sql.Text;

        try
        {
            // Any $ or # anywhere in the text counts as a variable marker.
            if (!strQry.Contains("$") && !strQry.Contains("#") && p_sy_report_sql_report_base_param.Text.Trim() == "")
            {
                //query without any variables
                lblMessage.Text = "";
                cn = new SqlConnection(Session["dbcon"].ToString());
                cn.Open();
                // The command is enlisted in the connection's transaction, which is rolled back
                // right after the run. Only whether the statement succeeds or raises an error
                // matters here.
                cmd = new SqlCommand(strQry, cn, cn.BeginTransaction());
                cmd.ExecuteNonQuery();
                cmd.Transaction.Rollback();
                cn.Close();
                cmd.Dispose();
                cn.Dispose();
                cmd = null;
                cn = null;
            }
            else if ((strQry.Contains("$") || strQry.Contains("#")) && p_sy_report_sql_report_base_param.Text.Trim() == "")
            {
                //variables used without parameter definitions
                if (!checkVariables("$"))
                {
                    return false;
                }
                if (!checkVariables("#"))
                {
                    return false;
                }
                // getParameters gathers each $...$ and #...# token as a key. Each token is then
                // removed from a copy of the query before the run, so "select * from t where a = 1
                // $extra$" runs as "select * from t where a = 1 ".
                Hashtable hsVars = new Hashtable();
                getParameters("$", ref hsVars);
                getParameters("#", ref hsVars);

                string strTestQry = strQry;
                foreach (string varName in hsVars.Keys)
                {
                    strTestQry = strTestQry.Replace(varName, "");
                }

                cn = new SqlConnection(Session["dbcon"].ToString());
                cn.Open();
                cmd = new SqlCommand(strTestQry, cn, cn.BeginTransaction());
                cmd.ExecuteNonQuery();
                cmd.Transaction.Rollback();
                cn.Close();
                cmd.Dispose();
                cn.Dispose();
                cmd = null;
                cn = null;
                hsVars = null;
            }
            else if (p_sy_report_sql_report_base_param.Text.Trim() != "")
            {
                // Builds name-to-value pairs from the list. An entry with = takes the text after
                // the first = as its value, so "[cust][orders.customer_id]=5" maps to "5". An
                // entry without = gets a type-based value from getDefaultValue for the part after
                // its first ]. A repeated key makes Hashtable.Add throw, which ends in the catch
                // below.
                Hashtable hsParam = new Hashtable();
                string rtran = p_sy_report_sql_report_base_param.Text;
                //remove the parameters key word
                if (p_sy_report_sql_report_base_param.Text.ToLower().StartsWith("parameters"))
                {
                    // Removes every "parameters" in the text, not only the leading one, ignoring
                    // case.
                    rtran = Regex.Replace(p_sy_report_sql_report_base_param.Text, "parameters", "", RegexOptions.IgnoreCase);
                }

                foreach (string object_id in rtran.Split(','))
                {
                    if (object_id.Trim() != "")
                    {
                        if (object_id.IndexOf("=") == -1)
                        {
                            hsParam.Add(object_id.Trim(), getDefaultValue(object_id.Substring(object_id.IndexOf("]") + 1).Trim()));
                        }
                        else
                        {
                            hsParam.Add(object_id.Substring(0, object_id.IndexOf("=")).Trim(), object_id.Substring(object_id.IndexOf("=") + 1).Trim());
                        }
                    }
                }
                // Values written as {!name}, {@name} or CurrentDate() are resolved before they are
                // placed into the query.
                ReplaceSysVariables(ref hsParam);
                foreach (string colname in hsParam.Keys)
                {
                    // The variable name is the key up to its last [, with brackets removed, so
                    // "[cust][orders.customer_id]" gives "$cust$" here and "#cust#" below.
                    string parName = "$" + colname.Substring(0, colname.LastIndexOf("[")).Replace("[", "").Replace("]", "") + "$";

                    //check for single quote
                    string parvalue = checkSingleQuote(parName, hsParam[colname].ToString(), strQry);

                    // Replace is case-sensitive and swaps every occurrence. The $ spelling is
                    // replaced first, then the # spelling in the already updated text.
                    strQry = strQry.Replace(parName, parvalue);

                    parName = "#" + colname.Substring(0, colname.LastIndexOf("[")).Replace("[", "").Replace("]", "") + "#";

                    //check for single quote
                    parvalue = checkSingleQuote(parName, hsParam[colname].ToString(), strQry);

                    strQry = strQry.Replace(parName, parvalue);
                }

                cn = new SqlConnection(Session["dbcon"].ToString());
                cn.Open();
                cmd = new SqlCommand(strQry, cn, cn.BeginTransaction());
                cmd.ExecuteNonQuery();
                cmd.Transaction.Rollback();
                cn.Close();
                cmd.Dispose();
                cn.Dispose();
                cmd = null;
                cn = null;
                hsParam = null;
            }
        }
        catch (SqlException ex)
        {
            lblMessage.Text = wrapItAsMessage(ex.Message, true);
            return false;
        }
        catch (Exception ex)
        {
            lblMessage.Text = wrapItAsMessage(ex.Message, true);
            return false;
        }
        finally
        {
            // Closes a connection left open when the run threw before reaching its own Close. Its
            // transaction was never committed, and closing the connection rolls it back.
            if (cn != null)
            {
                cn.Close();
                cn.Dispose();
                cmd = null;
            }
            if (cmd != null)
            {
                cmd.Dispose();
                cn = null;
            }

        }
        return true;
    }

    /// <summary>
    /// This function handles the variable values
    /// if the variable value is enclosed in "'%", then 
    /// this fucntion will remove the enclosed singe quote 
    /// </summary>
    /// <param name="parName">first parameter name like first$ or @first </param>
    /// <param name="inputVal">input value which may contain single quote </param>
    /// <param name="qry">query to determine where to remove</param>
    /// <returns></returns>
    private string checkSingleQuote(string parName, string inputVal, string qry)
    {
        string rtnstr = inputVal;

        try
        {

            // Looks at the three characters before the variable's first occurrence together with
            // the variable itself. For the query "like '%$n$%'" and the value "'abc'", the window
            // "'%$n$" holds both % and ', so the value becomes abc and the query reads like
            // '%abc%'.
            if (qry.IndexOf(parName) != -1)
            {
                // A variable fewer than three characters from the start makes Substring throw; the
                // error is logged and the value is returned unchanged.
                string Qstr = qry.Substring(qry.IndexOf(parName) - 3, 3 + parName.Length);

                //find pattern in query which should contain the par name , if it contains then only remove the 
                //dingle quote
                if ((Qstr.Contains("%") || Qstr.Contains("'")))
                {
                    // TrimStart and TrimEnd drop every leading and trailing quote, so the default
                    // "''" becomes empty and fits inside quotes already in the query.
                    rtnstr = inputVal.TrimStart('\'').TrimEnd('\'');
                }
            }
        }

        catch (Exception ex)
        {
            LogWriter.WriteLog("checkSingleQuote:Error:" + ex.Message);

        }

        return rtnstr;
    }

    /// <summary>
    /// Picks a test value for a parameter that has no =, based on the field's control type in the
    /// page metadata. TX gives '', DA or DT gives the current short date in quotes, and any other
    /// type gives 0. No matching row, or any error, leaves ''.
    /// </summary>
    private string getDefaultValue(string object_field_id)
    {
        string dval = "''";
        try
        {
            // For "[orders.customer_id]" the table is "orders", taken up to the dot after the [ is
            // removed, and the field is "customer_id".
            string table_name = object_field_id.Replace("[", "").Substring(0, object_field_id.Replace("[", "").IndexOf("."));
            string field_name = object_field_id.Substring(object_field_id.IndexOf(".") + 1).Replace("]", "");

            HDDatabase dbobj = new HDDatabase();

            DataTable dctrl = dbobj.GetDataTable("select control_attrib_type from sy_pg_ctr where control_id='" + field_name.Replace("'", "''") + "' and page_id=(select af_row_id from sy_pg where page_table_name='" + table_name.Replace("'", "''") + "')");
            if (dctrl.Rows.Count > 0)
            {

                //handles varchar types
                if (dctrl.Rows[0]["control_attrib_type"].ToString().ToUpper() == "TX")
                {
                    dval = "''";
                }
                else
                {
                    //handles date types
                    if (dctrl.Rows[0]["control_attrib_type"].ToString().ToUpper() == "DA" || dctrl.Rows[0]["control_attrib_type"].ToString().ToUpper() == "DT")
                    {
                        dval = "'" + DateTime.Now.ToShortDateString() + "'";
                    }
                    else
                    {
                        dval = "0";
                    }
                }
            }
            dctrl = null;
            dbobj = null;
        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("getDefaultValue : Error : " + ex.Message);
        }
        return dval;
    }

    /// <summary>
    /// Adds every token delimited by sChar in the trimmed query to hsParam with an empty value,
    /// skips keys that are already there, and returns the same table. Each pass finds an opening
    /// mark and takes the text through the next mark inclusive, or to the end of the text if there
    /// is none. It then resumes after the closing mark. For "a=$x$ and b=$y$" it adds "$x$" and
    /// "$y$".
    /// </summary>
    private Hashtable getParameters(string sChar, ref Hashtable hsParam)
    {
        try
        {


            string qry = p_sy_report_sql_report_base_sql.Text.Trim();
            int lnpos = 0;
            while (lnpos < qry.Length & lnpos != -1)
            {
                string Compstr = "";
                lnpos = qry.IndexOf(sChar, lnpos);
                if (lnpos != -1)
                {
                    int fpos = qry.IndexOf(sChar, lnpos + 1);
                    if (fpos == -1)
                    {
                        // With no closing mark the token runs to the end of the text, and the next
                        // position then equals the length, which ends the loop.
                        fpos = qry.Length - lnpos;
                    }
                    else
                    {
                        // This length includes both marks: for marks at 2 and 4 it is 4 - (2 - 1)
                        // = 3 characters.
                        fpos = fpos - (lnpos - 1);
                    }
                    Compstr = qry.Substring(lnpos, fpos);
                    // Quotes after the token are trimmed off; these can be present when the token
                    // runs to the end of the text.
                    Compstr = Compstr.TrimEnd('\'');
                    if (!hsParam.Contains(Compstr))
                    {
                        hsParam.Add(Compstr, "");
                    }
                    lnpos = lnpos + fpos;
                }
            }
        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("getParameters : Error : " + ex.Message);
        }
        return hsParam;
    }


    /// <summary>
    /// Confirms that every sChar has a partner by scanning opening marks and failing when one has
    /// no later closing mark; "$a$ and $b" fails at the third $. On failure it writes its own
    /// syntax message to lblMessage. An exception is logged and also gives false.
    /// </summary>
    private bool checkVariables(string sChar)
    {
        try
        {
            int lnpos = 0;
            string qry = p_sy_report_sql_report_base_sql.Text;
            while (lnpos < qry.Length & lnpos != -1)
            {
                lnpos = qry.IndexOf(sChar, lnpos);
                if (lnpos != -1)
                {
                    int epos = qry.IndexOf(sChar, lnpos + 1);
                    // IndexOf from lnpos + 1 returns either -1 or a later position, so this is
                    // true only when there is no closing mark.
                    if (epos < lnpos)
                    {
                        lblMessage.Text = wrapItAsMessage("<img src=\"Images/error.gif\" alt=\"Error\"></img>&nbsp;" +
                            "Please check the syntax", true);
                        return false;
                    }
                    lnpos = epos + 1;
                }
            }
        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("checkVariables : Error : " + ex.Message);
            return false;
        }
        return true;
    }
    #endregion check SQL

    /// <summary>
    /// Runs the same validateSQL and checkSQL steps as saving but writes nothing to the record.
    /// Success is reported here, and checkSQL reports its own failures.
    /// </summary>
    protected void btnCheck_Click(object sender, EventArgs e)
    {
        #region validate SQL
       string strMsg = validateSQL();
       
        if (strMsg == "")
        {
            if (checkSQL())
            {

                lblMessage.Text = wrapItAsMessage("&nbsp;<img src='Images/tick4.gif' border='0'>" +
                    "&nbsp;Command(s) completed successfully.", false);
            }
        }
        else
        {
            lblMessage.Text = wrapItAsMessage(strMsg, true);

        }
        #endregion
    }

    /// <summary>
    /// Puts the page set's icon text from PageIcons in front of the header. Any failure, including
    /// a missing pgs_id, is logged and falls back to the default icon.
    /// </summary>
    private void getpageicons()
    {

        PageIcons picon = new PageIcons();
        HDDatabase db = new HDDatabase();

        #region  "Get Page Level Image"
        try
        {
            string pgs_id = Request.QueryString["pgs_id"].ToString();
            lblHeader.Text = "&nbsp;" + picon.geticontextfrompageset(pgs_id, 2) + "&nbsp;" + lblHeader.Text;
        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("Error :getpageicons() " + ex.Message);
            lblHeader.Text = "<img src=" + PageIcons.strdefaulticon + "></img>&nbsp;" +
                            lblHeader.Text;
        }
        finally
        {
            picon = null;
        }
        #endregion
    }

    /// <summary>
    /// Sets the owner to the current user for a new record and for a copy (a PK together with CPY).
    /// A plain edit leaves the owner for setData to fill.
    /// </summary>
    private void loadOwneridDropDown()
    {
        HDDatabase objHDDb = new HDDatabase();
        BindControl oCtrlSelect = new BindControl();

        try
        {
            if (Request.QueryString["PK"] == null)
            {
                p_sy_report_sql_owner_id.Value = Session["user_afrowid"].ToString();
                txt_p_sy_report_sql_owner_id.Text = Session["userid"].ToString();
            }

            if (Request.QueryString["PK"] != null && Request.QueryString["CPY"] != null)
            {
                p_sy_report_sql_owner_id.Value = Session["user_afrowid"].ToString();
                txt_p_sy_report_sql_owner_id.Text = Session["userid"].ToString();
            }

        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("Error : loadOwneridDropDown :" + ex.Message);
        }

    }

    /// <summary>
    /// Without the change_owner right for this page set, the owner text box is disabled. With it,
    /// an owner search link is added to the tdownerid cell. Exceptions, including one from a
    /// missing pgs_id, are swallowed, so in that case neither effect applies.
    /// </summary>
    private void CheckForChangeOwner()
    {
        try
        {
            security sec = new security();
            bool bchangeownerRole = false;
            bchangeownerRole = sec.getRightsForMRUObjects(HttpContext.Current.Request.QueryString["pgs_id"].ToString(), "change_owner");
            if (!bchangeownerRole)
            {
                txt_p_sy_report_sql_owner_id.Enabled = false;
            }
            else
            {
                PageCommonFunctions oPgCommonFns = new PageCommonFunctions();
                oPgCommonFns.AddSearchLink(
                    ref tdownerid,
                    "owner_id", 
                    "p_sy_report_sql_owner_id",
                    "txt_p_sy_report_sql_owner_id",
                    "92");
                oPgCommonFns = null;
            }
            sec = null;

        }
        catch
        {
        }
    }

    /// <summary>
    /// The ref parameter shadows the lblHeader field, and Page_Load passes that same field. The
    /// icon is appended on the first load only because the header text is kept across postbacks.
    /// The tooltip literal is a dynamic control, so it is added on every request.
    /// </summary>
    private void AddPageToolTip(DataRow drpage, ref Label lblHeader)
    {
        if (drpage != null)
        {
            if (!Page.IsPostBack) { lblHeader.Text = lblHeader.Text + getTooltipIcon(drpage); }

            Literal ltr = new Literal();
            ltr.Text = getTooltipContent(drpage);
            td_Page_ToopTip.Controls.Add(ltr);
        }

    }
    /// <summary>
    /// Returns the clickable tooltip icon markup only when the page row has a non-blank page_desc.
    /// A missing column, a blank value or any error gives an empty string.
    /// </summary>
    private string getTooltipIcon(DataRow droPage)
    {
        try
        {
            if (!droPage.Table.Columns.Contains("page_desc"))
            {
                return "";
            }
            else
            {
                if (droPage["page_desc"].ToString().Trim() == "")
                {
                    return "";
                }
                else
                {
                    return "&nbsp;<img id=\"page_tooltip_img\" style=\"cursor:pointer;\" src=\"Images/collapse3.gif\" " +
                        "onClick=\"javascript:showHideTooltipDIV();\" border=\"0\"></img>";
                }
            }
        }
        catch (Exception)
        {
            return "";
        }
    }

    /// <summary>
    /// Inserts page_desc into the &lt;&lt;content&gt;&gt; slot of scripts\pagetooltipcontent.txt,
    /// found under the physical folder of the current request. Without a description the result is
    /// empty, and a missing template also gives empty text because getContent returns "".
    /// </summary>
    private string getTooltipContent(DataRow droPage)
    {
        if (!droPage.Table.Columns.Contains("page_desc"))
        {
            return "";
        }
        else
        {
            if (droPage["page_desc"].ToString().Trim() == "")
            {
                return "";
            }
            else
            {
                return getContent(Server.MapPath("") + "\\scripts\\pagetooltipcontent.txt").Replace("<<content>>", droPage["page_desc"].ToString());
            }
        }
    }





    /// <summary>
    /// Reads the whole file as text. A missing file or any read error returns an empty string.
    /// </summary>
    private string getContent(string fileName)
    {
        try
        {
            if (!System.IO.File.Exists(fileName))
            {
                return "";
            }
            else
            {
                string ret = "";
                System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
                ret = sr.ReadToEnd();
                sr.Close();
                sr = null;
                return ret;
            }
        }
        catch (Exception)
        {
            return "";
        }
    }

    private void ReplaceSysVariables(ref Hashtable hsParam)
    {
        try
        {

            // The keys are copied first because assigning hsParam[key] while enumerating Keys
            // would invalidate the enumerator and throw.
            ArrayList arylstkeys = new ArrayList();

            //added the collection to an array
            foreach (string paramKey in hsParam.Keys)
            {
                arylstkeys.Add(paramKey);
            }

            foreach (string key in arylstkeys)
            {
                #region Replace System Variables

                //replace system variables [body of the form]
                if (hsParam[key].ToString().StartsWith("{!") && hsParam[key].ToString().EndsWith("}"))
                {
                    Hashtable htSysVar = new Hashtable();
                    // The system variable table is built once and reused for as long as
                    // Session["sysvar"] holds it.
                    if (HttpContext.Current.Session["sysvar"] == null)
                    {
                        loadSystemVariables(ref htSysVar);
                        HttpContext.Current.Session["sysvar"] = htSysVar;
                    }
                    else
                    {
                        htSysVar = (Hashtable)HttpContext.Current.Session["sysvar"];
                    }
                    if (htSysVar.Contains(hsParam[key].ToString()))
                    {
                        hsParam[key] = htSysVar[hsParam[key].ToString()].ToString();
                    }
                }
                #endregion Replace System Variables


                #region Replace defined Variables
                //Replace Apllication Variables
                else if (hsParam[key].ToString().StartsWith("{@") && hsParam[key].ToString().EndsWith("}"))
                {
                    // Application variables are loaded again for every {@...} value, unlike the
                    // cached system variables.
                    security hdsec = new security();
                    Hashtable htpValue = new Hashtable();
                    hdsec.loadAppVariables(ref htpValue);
                    hdsec = null;
                    if (htpValue.Contains(hsParam[key].ToString()))
                    {
                        hsParam[key] = htpValue[hsParam[key].ToString()].ToString();
                    }
                }
                #endregion Replace defined Variables

                //get current date string
                else if (hsParam[key].ToString() == "CurrentDate()")
                {
                    hsParam[key] = DateTime.Now.ToShortDateString();
                }


            }


        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("Error in ReportSQL:ReplaceSysVariables: " + ex.Message);
        }
    }

    /// <summary>
    /// Fills sysVar from the rows of sy_var, each keyed as {!name}. A DQ row holds a query: the
    /// variables gathered so far are put into it through Master.ReplaceVariables, and the result of
    /// db.GetColumnValue on it becomes the variable, so a DQ row can use variables from earlier
    /// rows. A CO row takes sy_var_value, or sy_var_defaultvalue when the value is empty. Other
    /// types are ignored.
    /// </summary>
    private void loadSystemVariables(ref Hashtable sysVar)
    {
        Master mstp = new Master();
        try
        {
            DataSet dsetsvar = new DataSet();
            string value = "";
            HDDatabase db = new HDDatabase();
            dsetsvar = db.GetDataset("select * from sy_var");
            if (dsetsvar.Tables.Count > 0)
            {
                foreach (DataRow dr in dsetsvar.Tables[0].Rows)
                {
                    switch (dr["sy_var_type"].ToString())
                    {
                        case "DQ":
                            value = db.GetColumnValue(mstp.ReplaceVariables(dr["sy_var_value"].ToString(), ref sysVar));
                            if (sysVar.Contains("{!" + dr["sy_var_name"].ToString() + "}"))
                            {
                                // An existing entry is overwritten only by a non-blank result that
                                // differs from it. The lower-cased result is compared with the
                                // trimmed stored value.
                                if (value.ToLower() != sysVar["{!" + dr["sy_var_name"].ToString() + "}"].ToString().Trim() && value.Trim() != "")
                                    sysVar["{!" + dr["sy_var_name"].ToString() + "}"] = value;
                            }
                            else
                            {
                                sysVar.Add("{!" + dr["sy_var_name"].ToString() + "}", value);
                            }
                            break;
                        case "CO":
                            if (dr["sy_var_value"].ToString().Length > 0)
                            {
                                // Add throws on a name that is already present; the loop then
                                // stops, the error is logged, and later rows are not loaded.
                                sysVar.Add("{!" + dr["sy_var_name"].ToString() + "}", dr["sy_var_value"]);
                            }
                            else
                            {
                                sysVar.Add("{!" + dr["sy_var_name"].ToString() + "}", dr["sy_var_defaultvalue"]);
                            }
                            break;
                    }
                }
            }
            dsetsvar = null;
            db = null;
        }
        catch (Exception ex)
        {
            LogWriter.WriteLog("Error in ReportSQL:loadSystemVariables: " + ex.Message);
        }
        finally
        {
            mstp = null;
        }
    }
}
