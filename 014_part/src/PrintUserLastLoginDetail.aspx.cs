/*
 * Builds a printable HTML report of every user's contact details and latest login time and shows
 * it on the page. Page_Load calls printFunction, which runs two queries through objDB, puts a
 * company header from COMP_MAS above a table with one row per user, and stores the markup in the
 * printPage field. Page_Load then copies that markup into the printSec element and wires the print
 * button to client script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using MainWebsite;

public partial class PrintUserLastLoginDetail : System.Web.UI.Page
{
    /// <summary>
    /// Holds the report markup. It is empty until printFunction runs, so anything that reads it
    /// must run after that call.
    /// </summary>
    string printPage = string.Empty;
    /// <summary>
    /// Filled by printFunction with one row per user that has at least one login record.
    /// </summary>
    DataTable printDataTable = new DataTable();
    /// <summary>
    /// Filled from COMP_MAS. Only its first row is read, for the report header.
    /// </summary>
    DataTable compDataTable = new DataTable();
    PribevioSqlDB objDB = new PribevioSqlDB();
    CompMas objCompMasEntity = new CompMas();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The IDs query string value is only HTML-encoded and displayed. It plays no part in
        // either query, so the report always lists all users.
        lblUI.Text = HttpUtility.HtmlEncode(Request.QueryString["IDs"]);
        printFunction();
        // This must follow printFunction, because printPage holds only an empty string until that
        // method fills it.
        printSec.InnerHtml = printPage;
        // The button calls the client-side getPrint function with the id of the element that holds
        // the report.
        btnClick.Attributes.Add("Onclick", "getPrint('printSec');");
    }

    protected void printFunction()
    {
        string SQL = string.Empty;
        int k = 0;

        // The inner join on USER_ID with GROUP BY per user makes MAX(LOGIN_TIME) each user's
        // latest login, and it leaves out users with no USER_LOG rows. ISNULL turns each missing
        // name or address part into an empty string so the whole concatenation does not become
        // NULL. For example, first name A, no middle name and last name B give "A  B", with two
        // spaces. SRNO numbers the grouped users 1..n in USER_ID order, so sorting by SRNO keeps
        // that order. CONVERT style 0 formats the date as text such as "Jan  1 2020 10:30AM".
        SQL = @"SELECT row_number() over (order by U.USER_ID) as SRNO,
                U.USER_NAME AS UserName, 
                ISNULL(U.FIRST_NAME,'') +' '+ ISNULL(U.MIDDLE_NAME,'') +' '+ ISNULL(U.LAST_NAME,'') as Name,
                ISNULL(U.ADDRESS_1,'') +' '+ ISNULL(U.ADDRESS_2,'')+' '+ ISNULL(U.ADDRESS_3,'')+' '+ISNULL(U.CITY,'')+' '+ISNULL(U.STATE,'')+'' as UserAddress,
                U.MOBILE_NO as MobileNo,U.STD_CODE as StdCode, U.PHONE_NO_1 as PhoneNo,U.EMAIL_ID as EmailID,
                
                CONVERT(VARCHAR,MAX(L.LOGIN_TIME),0)  AS DATE1
                FROM USER_MAS U,USER_LOG L 
                WHERE  U.USER_ID=L.USER_ID
                GROUP BY U.USER_ID, U.USER_NAME,U.FIRST_NAME,U.MIDDLE_NAME,U.LAST_NAME,U.ADDRESS_1,U.ADDRESS_2,U.ADDRESS_3,U.CITY,
                         U.STATE,U.MOBILE_NO,U.STD_CODE,U.PHONE_NO_1,U.EMAIL_ID,U.MOBILE_NO               
                order by SRNO,date1";
        printDataTable = objDB.GetData(SQL);

        // Only Rows[0] of this result is used below. If COMP_MAS returns no rows, that indexer
        // throws and the page fails before any markup is built.
        string SQL2 = "SELECT *FROM COMP_MAS";
        compDataTable = objDB.GetData(SQL2);

        // The header reads the company name, address, city and both phone numbers from the first
        // company row, then opens the nine-column user table with its heading row.
        printPage = @"<div style='border-style: solid; border-width: 1; width: 100%;'> " + Environment.NewLine +
                   @"<table width='750' align='center'>" + Environment.NewLine +
                   @"<tr align='center' style='font-weight: bold; font-family: verdana; font-size: 16px;text-decoration: underline;'>" + Environment.NewLine +
                   @"<td> " + compDataTable.Rows[0]["COMP_NAME"].ToString() + "</td>" + Environment.NewLine +
                   @"</tr>" + Environment.NewLine +
                   @"<tr align='center' style='font-family: verdana; font-size: 11px;'>" + Environment.NewLine +
                   @"<td> " + compDataTable.Rows[0]["ADDRESS_1"].ToString() + "&nbsp" + compDataTable.Rows[0]["ADDRESS_2"].ToString() + "&nbsp" +
                                compDataTable.Rows[0]["CITY"].ToString() + @" </td> " + Environment.NewLine +
                   @"</tr>" + Environment.NewLine +
                   @"<tr align='center' style='font-family: verdana; font-size: 11px;'>" + Environment.NewLine +
                   @"<td> Phone No:" + compDataTable.Rows[0]["PHONE_NO_1"].ToString() + ", " + compDataTable.Rows[0]["PHONE_NO_2"].ToString() + " </td>" + Environment.NewLine +
                   @"</tr>" + Environment.NewLine +
                   @"</table>" + Environment.NewLine +
                   @"<table width='750' align='center'>" + Environment.NewLine +
                   @"<tr style='font-weight: bold; font-family: Calibri; font-size: 16px;' align='center'>" + Environment.NewLine +
                   @"<td><u>Customer Registration Details:</u></td>" + Environment.NewLine +
                   @"</tr>" + Environment.NewLine +
                   @"</table>" + Environment.NewLine +
                   @"<table width='100%' align='center' border='0px'>" + Environment.NewLine +
                   @"<tr>" + Environment.NewLine +
                   @"<td><table border='1px' style='border-style:solid;font-family: Verdana; font-size: 12px;' cellspacing='0' cellpadding='0' width='100%'>" + Environment.NewLine +
                   @"<tr>" + Environment.NewLine +

                   @"<td style='font-weight:bold;' align='center' width='200px'>Sr NO.</td>" + Environment.NewLine +
                   @"<td style='font-weight:bold;' align='center'>UserName</td>" + Environment.NewLine +
                   @"<td style='font-weight:bold;' align='center'>Name</td>" + Environment.NewLine +
                   @"<td style='font-weight:bold;' align='center' width='140px'>UserAddress</td>" + Environment.NewLine +
                   @"<td style='font-weight:bold;' align='center' width='150px'>MobileNo</td>" + Environment.NewLine +
                   @"<td style='font-weight:bold;' align='center' width='100px'>StdCode</td>" + Environment.NewLine +
                   @"<td style='font-weight:bold;' align='center' width='100px'>PhoneNo</td>" + Environment.NewLine +
                   @"<td style='font-weight:bold;' align='center' width='100px'>EmailID</td>" + Environment.NewLine +
                   @"<td style='font-weight:bold;' align='center' width='150px'>Last Login Date</td>" + Environment.NewLine +
                   @"</tr>";
    

        // Each user adds nine cells that end in a closing row tag. Every value is HtmlEncoded, so
        // characters such as < or & in user data show as text and are not read as markup. With
        // zero users, only the heading row appears.
        for (k = 0; k < printDataTable.Rows.Count; k++)
        {
            printPage = printPage + @"<td  align='center' width='200px'>" + HttpUtility.HtmlEncode(printDataTable.Rows[k]["SRNO"].ToString()) + "</td>" + Environment.NewLine +
                                    @"<td  width='170px' align='center' >" + HttpUtility.HtmlEncode(printDataTable.Rows[k]["UserName"].ToString()) + @"</td>" + Environment.NewLine +
                                    @"<td  width='170px' align='center' >" + HttpUtility.HtmlEncode(printDataTable.Rows[k]["Name"].ToString()) + @"</td>" + Environment.NewLine +
                                    @"<td  align='center'>" + HttpUtility.HtmlEncode(printDataTable.Rows[k]["UserAddress"].ToString()) + @"</td>" + Environment.NewLine +
                                    @"<td  width='150px' align='center'>" + HttpUtility.HtmlEncode(printDataTable.Rows[k]["MobileNo"].ToString()) + @"</td>" + Environment.NewLine +
                                    @"<td  width='150px' align='center'>" + HttpUtility.HtmlEncode(printDataTable.Rows[k]["StdCode"].ToString()) + @"</td>" + Environment.NewLine +
                                    @"<td  width='150px' align='center'>" + HttpUtility.HtmlEncode(printDataTable.Rows[k]["PhoneNo"].ToString()) + @"</td>" + Environment.NewLine +
                                    @"<td  width='150px' align='center'>" + HttpUtility.HtmlEncode(printDataTable.Rows[k]["EmailID"].ToString()) + @"</td>" + Environment.NewLine +
                                    @"<td  align='center' width='100px'>" + HttpUtility.HtmlEncode(printDataTable.Rows[k]["DATE1"].ToString()) + "</td></tr>\n" + Environment.NewLine;
        }

        // The closing markup is appended after all rows to end the nested tables and the bordered
        // div opened at the start.
        printPage = printPage + @"<table>" + Environment.NewLine +
                   @"</td>" + Environment.NewLine +
                   @"</tr>" + Environment.NewLine +
                   @"</table>" + Environment.NewLine +
                   @"</div>";
    }
}
