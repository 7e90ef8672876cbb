/*
 * Builds fixed-width HTML header and footer fragments from company data. Both methods first get a
 * Company_MasterEntity, either from a caller-supplied table that has rows or from the default
 * location row that GetCompanyInfo loads itself. The header uses only the company's WEBSITE value
 * to point at its images. The footer also reads the session to choose between a salesman signature
 * and a company-only signature. Each method returns a self-contained fragment that starts with a
 * line break.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;

namespace MainWebsite
{
    /// <summary>
    /// Holds no state; each call creates its own entity objects, so one instance can be reused
    /// across any number of calls.
    /// </summary>
    public class Common_Cls
    {

        //***********  Start  Header,Footer,DeliveryNote********

        public string EmaiHeader(DataTable objDT=null)
        {
            // This fresh entity only serves to call GetCompanyInfo, which returns a separate
            // populated object that replaces it.
            Company_MasterEntity objCompMas = new Company_MasterEntity();
            // An empty table is treated like no table. Passing it on would make GetCompanyInfo
            // skip its own query and return an object with every field unset, so only a table with
            // at least one row is forwarded.
            if (objDT != null && objDT.Rows.Count > 0)
            {
                objCompMas = objCompMas.GetCompanyInfo(objDT);
            }
            else
            {
                objCompMas = objCompMas.GetCompanyInfo();
            }
           
            string Logo = string.Empty;
            string strHeader = "<br/>" +
                             "<div style='width: 800px; background-image: url(http://" + objCompMas.WEBSITE + "/Images/bg_top.png); background-repeat: repeat-x; float: left;'> " + Environment.NewLine +
                             "<table width='800px' style='height: 100px;'>" + Environment.NewLine +
                                  "<tr>" + Environment.NewLine +
                                        "<td align='center'><img src='http://" + objCompMas.WEBSITE + "/Images/logo.png' height='80px' /></td>" + Environment.NewLine +
                                  "</tr>" + Environment.NewLine +
                            "</table>" + Environment.NewLine +
                           "</div>";
            return strHeader;
        }

        /// <summary>
        /// Returns a signature table whose content depends on the session. A salesman whose user
        /// record is visible gets their own name, email and mobile around the company details;
        /// everyone else gets company details only. All three branches end with the same inventory
        /// line and logo row.
        /// </summary>
        public string EmailFooter(DataTable objDT=null)
        {
            Company_MasterEntity objCompMas = new Company_MasterEntity();
            if (objDT != null && objDT.Rows.Count > 0)
            {
                 objCompMas = objCompMas.GetCompanyInfo(objDT);
            }
            else
            {
                 objCompMas = objCompMas.GetCompanyInfo();
            }

            string strDelNote = string.Empty;
            // Convert.ToString turns a missing USER_TYPE entry into an empty string, so requests
            // without it fall through to the company-only branch instead of throwing.
            if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) == "SALESMAN")
            {
                User_MasEntity objUserMas = new User_MasEntity();
                // USER_ID is read from the session and appended to the filter, so a SALESMAN
                // session must also carry USER_ID. The SHOW_TO_USER=1 condition means a user not
                // flagged for display gets the company signature instead.
                DataTable dtUser = objUserMas.GetUserDetails("DISPLAY_NAME,EMAIL_ID,MOBILE_NO", " AND SHOW_TO_USER=1 AND USER_ID=" + HttpContext.Current.Session["USER_ID"].ToString());
                // Only the first returned row is used, even if the filter matches more.
                if (dtUser != null && dtUser.Rows.Count > 0)
                {
                    // Salesman layout, in order: display name, company name, salesman email,
                    // trimmed salesman mobile, company PHONE_NO_1, PHONE_NO_2 under the Fax label,
                    // and ADDRESS_1.
                    strDelNote = "<br/>" +
                                        "<div  style='width: 800px;'>" +
                                        Environment.NewLine +
                                         "<table align='left' style='margin-top:25px;width: 800px; font-family:Verdana, Geneva, Tahoma, sans-serif; font-size: 14px; float: left;color:#000000'>" +
                                                 Environment.NewLine +
                                                    "<tr><td><strong>" + dtUser.Rows[0]["DISPLAY_NAME"].ToString() + "</strong><br/></td></tr> " +
                                                    Environment.NewLine +
                                                    "<tr><td><strong>" + objCompMas.COMPNAME + "</strong><br/></td></tr> " +
                                                    Environment.NewLine +
                                                    "<tr><td align='left'><a href='" + dtUser.Rows[0]["EMAIL_ID"].ToString() + "'>" + dtUser.Rows[0]["EMAIL_ID"].ToString() + "</a></td></tr> " +
                                                    "<tr><td align='left'>Contact No:" + dtUser.Rows[0]["MOBILE_NO"].ToString().Trim() + "</td></tr>" +
                                                    "<tr><td align='left'>Tel:" + objCompMas.PHONE_NO_1 + "</td></tr>" +
                                                    "<tr><td align='left'>Fax:" + objCompMas.PHONE_NO_2.Trim() + "</td></tr>" +
                                                    "<tr><td align='left'>" + objCompMas.ADDRESS_1 + "</td></tr>" +
                                                 Environment.NewLine +

                                                "<tr><td>Please log onto www.gemstock.example to check our inventory<td></tr>";
                    // The closing rows are appended separately and are identical in all three
                    // branches, so a change to the logo or table end must be made three times.
                    strDelNote = strDelNote + "<tr>" + Environment.NewLine +
                                                    "<td align='left'><img src='http://gemstock.example/Images/logo.png' height='80px' /></td>" + Environment.NewLine +
                                                "</tr>" + Environment.NewLine +
                                            "</table>" + Environment.NewLine +
                                        "</div>" + Environment.NewLine;
                        
                }
                else
                {
                    // Used when the salesman has no visible record; same layout as the
                    // non-salesman branch, with the company email in place of the salesman's.
                    strDelNote = "<br/>" +
                                        "<div  style='width: 800px;'>" +
                                        Environment.NewLine +
                                         "<table align='left' style='margin-top:25px;width: 800px; font-family:Verdana, Geneva, Tahoma, sans-serif; font-size: 14px; float: left;color:#000000'>" +
                                                 Environment.NewLine +
                                                    "<tr><td><strong>" + objCompMas.COMPNAME + "</strong><br/></td></tr> " +
                                                    Environment.NewLine +
                                                    "<tr><td align='left'><a href='" + objCompMas.EMAIL_ID + "'>" + objCompMas.EMAIL_ID + "</a></td></tr> " +
                                                    "<tr><td align='left'>Tel:" + objCompMas.PHONE_NO_1 + "</td></tr>" +
                                                    "<tr><td align='left'>Fax:" + objCompMas.PHONE_NO_2.Trim() + "</td></tr>" +
                                                    "<tr><td align='left'>" + objCompMas.ADDRESS_1 + "</td></tr>" +
                                                 Environment.NewLine +
                                                   "<tr><td>Please log onto www.gemstock.example to check our inventory<td></tr>";

                    strDelNote = strDelNote + "<tr>" + Environment.NewLine +
                                                    "<td align='left'><img src='http://gemstock.example/Images/logo.png' height='80px' /></td>" + Environment.NewLine +
                                                "</tr>" + Environment.NewLine +
                                            "</table>" + Environment.NewLine +
                                        "</div>" + Environment.NewLine;
                }

                
            }
            else
            {
                // Default signature for any other user type: company name, company email,
                // PHONE_NO_1, PHONE_NO_2 under the Fax label, and ADDRESS_1.
                strDelNote = "<br/>" +
                                     "<div  style='width: 800px;'>" +
                                     Environment.NewLine +
                                         "<table align='left' style='margin-top:25px;width: 800px; font-family:Verdana, Geneva, Tahoma, sans-serif; font-size: 14px; float: left;color:#000000'>" +
                                          Environment.NewLine +

                                                    "<tr><td><strong>" + objCompMas.COMPNAME + "</strong><br/></td></tr> " +
                                                    Environment.NewLine +
                                                    "<tr><td align='left'><a href='" + objCompMas.EMAIL_ID + "'>" + objCompMas.EMAIL_ID + "</a></td></tr> " +
                                                    "<tr><td align='left'>Tel:" + objCompMas.PHONE_NO_1 + "</td></tr>" +
                                                    "<tr><td align='left'>Fax:" + objCompMas.PHONE_NO_2.Trim() + "</td></tr>" +
                                                    "<tr><td align='left'>" + objCompMas.ADDRESS_1 + "</td></tr>" +
                                                 Environment.NewLine +
                                          "<tr><td>Please log onto www.gemstock.example to check our inventory<td></tr>";
                strDelNote = strDelNote + "<tr>" + Environment.NewLine +
                                                    "<td align='left'><img src='http://gemstock.example/Images/logo.png' height='80px' /></td>" + Environment.NewLine +
                                                "</tr>" + Environment.NewLine +
                                            "</table>" + Environment.NewLine +
                                        "</div>" + Environment.NewLine;
            }
            

            // Never empty, since every branch assigns a complete block.
            return strDelNote;
        }

    }
}
