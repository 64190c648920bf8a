/*
 * Builds, for each page in the page info DataSet, a one-row DataTable named by the page's page_id.
 * Each control found in the form under the id "page_id_control_id" adds a column holding its
 * HTML-encoded value. Validation only sets errormessage, and values are stored even when they
 * fail. On insert, an empty af_row_id gets a new key, and created_at and created_by are set.
 * Master.ProcessOperation writes the result, and CommonFunctions.decodeData reverses the encoding
 * when the data is read back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Reads what the user entered into a page set's controls.
/// </summary>
public class ScreenReader
{
    /// <summary>
    /// Starts empty and is only ever overwritten, so after a capture it names the last control that
    /// failed.
    /// </summary>
    public string errormessage = "";

    /// <summary>
    /// One table per page, named by page_id, with one row read from the form's
    /// "page_id_control_id" controls; errormessage tells of a value that does not fit its control.
    /// </summary>
    public DataSet CaptureData(string pgs_id, HtmlForm form, DataSet pageInfo, bool isInsert)
    {
        DataSet ds = new DataSet();
        foreach (DataRow page in pageInfo.Tables["Page"].Rows)
        {
            DataTable dt = ds.Tables.Add(page["page_id"].ToString());
            DataRow row = dt.NewRow();
            dt.Rows.Add(row);
            // Controls link to their page by holding the page's af_row_id in page_id, the same
            // link PageInfoLoad's subquery uses.
            foreach (DataRow ctrl in pageInfo.Tables["Control"].Select("page_id = '" + page["af_row_id"].ToString().Replace("'", "''") + "'"))
            {
                // A page "EMP" with a control "name" is looked up as "EMP_name".
                Control input = FindControl(form, page["page_id"] + "_" + ctrl["control_id"]);
                if (input == null)
                {
                    // A control that is not found gets no column, so the later insert or update
                    // leaves that column out.
                    continue;
                }
                // Anything that is neither a TextBox nor a HiddenField is cast to ListControl, and
                // any other control type throws here.
                string value = input is TextBox ? ((TextBox)input).Text
                    : input is HiddenField ? ((HiddenField)input).Value
                    : ((ListControl)input).SelectedValue;
                string type = ctrl["control_attrib_type"].ToString().ToUpper();
                double number;
                DateTime date;
                // A blank or whitespace-only value skips the NU, DA and DT checks, but it is still
                // stored as entered.
                if (value.Trim() == "")
                {
                    if (ctrl["is_mandatory"].ToString() == "1")
                    {
                        errormessage = ctrl["control_name"] + " is mandatory.";
                    }
                }
                else if (type == "NU" && !double.TryParse(value, out number))
                {
                    errormessage = ctrl["control_name"] + " must be a number.";
                }
                else if ((type == "DA" || type == "DT") && !DateTime.TryParse(value, out date))
                {
                    errormessage = ctrl["control_name"] + " must be a date.";
                }
                // Two controls of one page with the same control_id would throw here, because a
                // column name can be added only once.
                dt.Columns.Add(ctrl["control_id"].ToString());
                // The value is stored encoded, so "a<b" is saved as "a&lt;b".
                row[ctrl["control_id"].ToString()] = HttpUtility.HtmlEncode(value);
            }
            if (isInsert)
            {
                // A new key is made only when the page has an af_row_id control and it was left
                // blank.
                if (dt.Columns.Contains("af_row_id") && row["af_row_id"].ToString() == "")
                {
                    row["af_row_id"] = getHashKey();
                }
                // SetColumn adds the column when it is missing and otherwise overwrites it, so
                // values entered for these two columns are replaced.
                SetColumn(row, "created_at", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                SetColumn(row, "created_by", HttpContext.Current.Session["user_afrowid"].ToString());
            }
        }
        return ds;
    }

    /// <summary>
    /// A new unique key.
    /// </summary>
    public string getHashKey()
    {
        // The "N" format gives 32 hex digits with no hyphens.
        return Guid.NewGuid().ToString("N");
    }

    private static void SetColumn(DataRow row, string column, string value)
    {
        if (!row.Table.Columns.Contains(column))
        {
            row.Table.Columns.Add(column);
        }
        row[column] = value;
    }

    private static Control FindControl(Control parent, string id)
    {
        foreach (Control child in parent.Controls)
        {
            // Searches depth-first by server ID and returns the first match. Unlike
            // Control.FindControl, it also descends into nested naming containers.
            Control found = child.ID == id ? child : FindControl(child, id);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
