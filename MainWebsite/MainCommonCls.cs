/*
 * Turns selections in ASP.NET CheckBoxList and DropDownList controls into SQL filter fragments,
 * ORDER BY lists or search-summary text. It can also restore those selections from saved
 * comma-separated strings. A list item with value "-1" is the catch-all option that FillLocation
 * inserts at position 0, and most methods skip it or select it when nothing else applies.
 * GetColumnSettings loads visible grid columns, first per user and then per group, through
 * MainColumnSettingEntity. The email helpers wrap company details from MainCompanyMasterEntity in
 * fixed-width HTML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;


namespace MainWebsite
{
    public class MainCommonCls
    {
        /// <summary>
        /// Per-instance helpers: objLoc feeds FillLocation, and objColumnEnti runs the reader
        /// queries in GetColumnSettings.
        /// </summary>
        private MainLocationMasEntity objLoc = new MainLocationMasEntity();
        MainColumnSettingEntity objColumnEnti = new MainColumnSettingEntity();

        /// <summary>
        /// Same quote-doubling as in MainColumnSettingEntity, used on every list value embedded in
        /// a SQL literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds " AND ColName IN ( ... )" from the checked items other than "-1". Each value is
        /// quoted and prepended, so selecting A then B gives " AND COL IN ( 'B','A' )". A non-empty
        /// StrType passed in is kept after the new values as given, without quoting. With nothing
        /// checked, the result is an empty string.
        /// </summary>
        public string GetCheckBoxValue(CheckBoxList ChkType, string StrType, string ColName)
        {
            string Str = string.Empty;

            foreach (ListItem lst in ChkType.Items)
            {
                if (lst.Selected == true && lst.Value != "-1")
                {
                    if (StrType == "")
                    {
                        StrType = "'" + EscapeSql(lst.Value) + "'";
                    }
                    else
                    {
                        StrType = "'" + EscapeSql(lst.Value) + "'" + "," + StrType;
                    }
                    // Str is rebuilt from the whole list on every match, so the last assignment
                    // holds all selected values.
                    Str = " AND " + ColName + " IN ( " + StrType + " )";
                }
            }
            return Str;
        }

        /// <summary>
        /// Builds display or state text from the checked items other than "-1". Type picks the
        /// format: 1 joins item texts, 2 joins values, 3 records item positions, and 4 prefixes the
        /// values with "ColName:". Any other Type returns an empty string.
        /// </summary>
        public string GetSearchFilterValue(CheckBoxList ChkType, string StrType, string ColName, int Type)
        {
            string Str = string.Empty;
            int j = 0;
            string strIndex = string.Empty;
            foreach (ListItem lst in ChkType.Items)
            {
                if (lst.Selected == true && lst.Value != "-1")
                {

                    // For Type 1, texts are appended in list order. The final string is built only
                    // after the loop.
                    if (Type == 1)
                    {
                        if (StrType == "")
                        {
                            StrType = lst.Text;
                        }
                        else
                        {
                            StrType = StrType + ',' + lst.Text;
                        }
                    }
                    else if (Type == 2)
                    {
                        // Both branches below give Str the same value, so SHAPE makes no
                        // difference for Type 2. For example, values 3 and 7 give "3,7".
                        if (StrType == "")
                        {
                            StrType = lst.Value;
                        }
                        else
                        {
                            StrType = StrType + ',' + lst.Value;
                        }
                        if (ColName != "SHAPE")
                        {
                            Str = StrType;
                        }
                        else
                        {
                            Str = StrType;
                        }
                    }
                    else if (Type == 3)
                    {
                        // For Type 3, positions come from IndexOf and the incoming StrType is
                        // ignored. Checking items 0 and 2 of a list named SIZE gives "SIZE:0,2".
                        j = ChkType.Items.IndexOf(lst);
                        if (strIndex == "")
                        {
                            strIndex = Convert.ToString(j);
                        }
                        else
                        {
                            strIndex = strIndex + ',' + Convert.ToString(j);
                        }
                        j++;

                        Str = ColName + ":" + strIndex;
                    }
                    else if (Type == 4)
                    { 
                        // For Type 4, values 3 and 7 give "COLOR:3,7". When ColName is "SHAPE",
                        // the result is just "3,7".
                        if (StrType == "")
                        {
                            StrType = lst.Value;
                        }
                        else
                        {
                            StrType = StrType + ',' + lst.Value;
                        }

                        if (ColName != "SHAPE")
                        {
                            Str = ColName + ":" + StrType;
                        }
                        else
                        {
                            Str = StrType;
                        }
                    }
                }
            }
            // Type 1 always returns a value, even with nothing checked. Texts "Red" and "Blue"
            // give "COLOR = [Red,Blue]", and no selection with an empty StrType gives "COLOR =
            // []".
            if (Type == 1 )
            {
                Str = ColName + " = [" + StrType + "]";
            }
            return Str;
        }

        /// <summary>
        /// Works like GetCheckBoxValue but quotes the item Text instead of the Value. If nothing is
        /// checked (SelectedIndex is -1), the loop is skipped and an empty string is returned.
        /// </summary>
        public string GetCheckBoxLocationValue(CheckBoxList ChkType, string StrType, string ColName)
        {
            string Str = string.Empty;
            if (ChkType.SelectedIndex > -1)
            {
                foreach (ListItem lst in ChkType.Items)
                {
                    if (lst.Selected == true && lst.Value != "-1")
                    {
                        if (StrType == "")
                        {
                            StrType = "'" + EscapeSql(lst.Text) + "'";
                        }
                        else
                        {
                            StrType = "'" + EscapeSql(lst.Text) + "'" + "," + StrType;
                        }
                        Str = " AND " + ColName + " IN ( " + StrType + " )";
                    }
                }
            }
            return Str;
        }

        /// <summary>
        /// Splits the items other than "-1" into checked and unchecked value lists, each built by
        /// prepending, then picks a filter from which lists are non-empty. StrType is not read. If
        /// nothing is checked, both lists stay empty and no filter is produced.
        /// </summary>
        public string GetCheckBoxLABValue(CheckBoxList ChkType, string StrType, string ColName)
        {
            string Str = string.Empty;

            string strSelect = string.Empty;
            string strUnSelect = string.Empty;

            if (ChkType.SelectedIndex > -1)
            {
                foreach (ListItem lst in ChkType.Items)
                {
                    if (lst.Selected == true)
                    {
                        if (lst.Value != "-1")
                        {
                            if (strSelect == "")
                            {
                                strSelect = "'" + EscapeSql(lst.Value) + "'";
                            }
                            else
                            {
                                strSelect = "'" + EscapeSql(lst.Value) + "'" + "," + strSelect;
                            }
                        }
                    }
                    else
                    {
                        if (lst.Value != "-1")
                        {
                            if (strUnSelect == "")
                            {
                                strUnSelect = "'" + EscapeSql(lst.Value) + "'";
                            }
                            else
                            {
                                strUnSelect = "'" + EscapeSql(lst.Value) + "'" + "," + strUnSelect;
                            }
                        }
                    }
                }
            }

            // Example: items -1, X, Y, Z with only X checked give " AND COL NOT IN ( 'Z','Y' )
            // AND COL IN ( 'X' )". If all real items are checked, only the IN part is returned. If
            // only "-1" is checked, an empty string is returned.
            if (strSelect != "" && strUnSelect != "")
            {
                Str = " AND " + ColName + " NOT IN ( " + strUnSelect + " )" + " " + " AND " + ColName + " IN ( " + strSelect + " )";
            }
            else if (strSelect == "" && strUnSelect != "")
            {
                Str = string.Empty;
            }
            else if (strSelect != "" && strUnSelect == "")
            {
                Str = "  AND " + ColName + " IN ( " + strSelect + " )";
            }      
            else if (strSelect == "" && strUnSelect == "")
            {
                Str = string.Empty;
            }

            return Str;
        }

        /// <summary>
        /// Prepends the selected value to the running ORDER BY list with a comma. Picking PRICE
        /// with "WEIGHT" already present gives "PRICE,WEIGHT". A "-1" selection returns the list
        /// unchanged.
        /// </summary>
        public string DropDownSortValue(DropDownList ddlSortNM, string StrOrderBy)
        {
            if (ddlSortNM.SelectedItem.Value != "-1")
            {
                if (StrOrderBy == "")
                {
                    StrOrderBy = ddlSortNM.SelectedItem.Value;
                }
                else
                {
                    StrOrderBy = ddlSortNM.SelectedItem.Value + ',' + StrOrderBy;
                }
                return StrOrderBy;
            }
            else
            {
                return StrOrderBy;
            }
        }

        /// <summary>
        /// Checks every item whose value appears in the comma-separated StrValue, ignoring spaces
        /// around entries. It never unchecks anything. An empty string checks the "-1" item
        /// instead, if the list has one.
        /// </summary>
        public void SetCheckBoxValueNoAny(string StrValue, CheckBoxList ChkBox)
        {
            if (StrValue != string.Empty)
            {
                foreach (ListItem lst in ChkBox.Items)
                {
                    // Matching is exact on the trimmed value. "2, 5" checks the items valued "2"
                    // and "5" but not "25".
                    if (StrValue.Split(',').Select(s => s.Trim()).Contains(lst.Value))
                    {
                        lst.Selected = true;
                    }
                }
            }
            else
            {
                ListItem anyItem = ChkBox.Items.FindByValue("-1");
                if (anyItem != null)
                {
                    anyItem.Selected = true;
                }
            }
        }

        /// <summary>
        /// Same matching as SetCheckBoxValueNoAny. When at least one item matches, item 0 is also
        /// unchecked afterwards.
        /// </summary>
        public void SetCheckBoxValue(string StrValue, CheckBoxList ChkBox)
        {
            bool AnyStatus = false;
            if (StrValue != string.Empty)
            {
                foreach (ListItem lst in ChkBox.Items)
                {
                    if (StrValue.Split(',').Select(s => s.Trim()).Contains(lst.Value))
                    {
                        lst.Selected = true;
                        AnyStatus = true;
                    }
                }

            }
            else
            {
                ListItem anyItem = ChkBox.Items.FindByValue("-1");
                if (anyItem != null)
                {
                    anyItem.Selected = true;
                }
            }
            // This treats item 0 as the catch-all option, so a list must have its "-1" item first
            // for this to clear the right checkbox.
            if (AnyStatus == true)
            {
                ChkBox.Items[0].Selected = false;
            }
        }

        /// <summary>
        /// Checks the items at positions startValue through endValue inclusive, then unchecks item
        /// 0. An index past the end of the list throws ArgumentOutOfRangeException. If startValue
        /// is greater than endValue, nothing changes.
        /// </summary>
        public void SetCheckBoxMultiValue(int startValue, int endValue, CheckBoxList ChkBox)
        {
            bool AnyStatus = false;
            // Equal bounds mean "up to this position". (3,3) becomes 0..3, and after item 0 is
            // cleared, items 1 to 3 stay checked. (2,4) checks items 2, 3 and 4.
            if(startValue == endValue)
            {
                startValue = 0;
            }
            for (int i = startValue; i < endValue + 1; i++)
            {
                ChkBox.Items[i].Selected = true;
                AnyStatus = true;
            }
            if (AnyStatus == true)
            {
                ChkBox.Items[0].Selected = false;
            }
        }

        /// <summary>
        /// Parses a saved sort entry into the column and direction dropdowns. ASC and DESC are
        /// stripped, the result is trimmed, and its last character is dropped. "PRICE, DESC"
        /// becomes "PRICE," and then "PRICE", and DESC is selected in ddlSort_Order.
        /// </summary>
        public void SetddlSortValue(string strValue, DropDownList ddlSort, DropDownList ddlSort_Order)
        {
            string str = strValue.Replace("ASC", "").Replace("DESC", "").Trim();
            // This needs at least one character left after stripping and trimming, or Remove
            // throws ArgumentOutOfRangeException. If no item has the resulting value, FindByValue
            // returns null and IndexOf yields -1.
            str = str.Remove(str.Length - 1, 1);
            ddlSort.SelectedIndex = ddlSort.Items.IndexOf(ddlSort.Items.FindByValue(str));

            if (strValue.Contains("ASC") == true)
            {
                ddlSort_Order.SelectedIndex = ddlSort_Order.Items.IndexOf(ddlSort_Order.Items.FindByText("ASC"));
            }
            else if (strValue.Contains("DESC") == true)
            {
                ddlSort_Order.SelectedIndex = ddlSort_Order.Items.IndexOf(ddlSort_Order.Items.FindByText("DESC"));
            }
        }

        /// <summary>
        /// Clears the list and refills it with one item per location row from objLoc.FillCountry,
        /// then inserts the "-1" catch-all item at position 0. This matches what SetCheckBoxValue
        /// and the filter builders expect.
        /// </summary>
        public void FillLocation(string WebsiteName, CheckBoxList ChkLocation)
        {
            ChkLocation.Items.Clear();

            DataTable Dt = new DataTable();

            Dt = objLoc.FillCountry(WebsiteName, string.Empty);
            for (int i = 0; i < Dt.Rows.Count; i++)
            {
                // For one particular website name, item values are 1-based row positions rather
                // than SRNO. Row 0 gets "1", row 1 gets "2", and so on. Saved selections for that
                // site therefore refer to positions.
                if (WebsiteName == "www.shopfront-b.example")
                {
                    int j = i + 1;
                    ListItem lst = new ListItem(Dt.Rows[i]["LOCATION"].ToString(), Convert.ToString(j));
                    ChkLocation.Items.Add(lst);
                }
                else
                {
                    ListItem lst = new ListItem(Dt.Rows[i]["LOCATION"].ToString(), Dt.Rows[i]["SRNO"].ToString());
                    ChkLocation.Items.Add(lst);
                }
            }

            ChkLocation.DataTextField = "LOCATION";
            ChkLocation.DataValueField = "SRNO";
            // Only the caption of the catch-all item depends on the site: "All" for one site and
            // "ANY" for the rest. Its value is always "-1".
            if (WebsiteName == "www.shopfront-a.example")
            {
                ChkLocation.Items.Insert(0, new ListItem("All", "-1"));
            }
            else
            {
                ChkLocation.Items.Insert(0, new ListItem("ANY", "-1"));
            }
        }

        /// <summary>
        /// Returns the master-visible columns other than POINTER. A non-empty form_name reads that
        /// form's rows directly. Otherwise the user's CUSTOM_USER_SETTING rows are read, and if
        /// there are none, the rows of the user's group are used. Column types differ between the
        /// paths: the form path returns SHOW_IN_MAST as stored, while the reader paths return
        /// 'True' or 'False' text.
        /// </summary>
        public DataTable GetColumnSettings(string User_Id, string form_name = null)
        {
            DataTable dt = new DataTable();
            PribevioSqlDB ObjOutSql = new PribevioSqlDB();
            if (form_name != null && form_name != "")
            {
                // This path, like the group path, is ordered by SORT_ORDER.
                dt = ObjOutSql.GetData("SELECT SRNO,COLUMN_NAME,CAPTION,SORT_ORDER,FORM_NAME,SHOW_IN_MAST,SHOW_IN_DET ,USER_ID " +
                                 " FROM COLUMN_SETTING WHERE FORM_NAME='" + EscapeSql(form_name) + "' AND SHOW_IN_MAST=1 " +
                                    "AND COLUMN_NAME NOT IN ('POINTER') ORDER BY SORT_ORDER");
            }
            else
            {

                SqlDataReader dr;
                string WhereCondition = string.Empty;
                // Unlike the other two queries, this condition has no ORDER BY, so user-level rows
                // come back in database order.
                WhereCondition = " AND USER_ID ='" + EscapeSql(User_Id) + "' AND FORM_NAME='CUSTOM_USER_SETTING'  AND SHOW_IN_MAST=1  AND COLUMN_NAME NOT IN ('POINTER')";
                dr = objColumnEnti.GetColumnSetting_Reader(WhereCondition);
                dt.Load(dr);
                dr.Close();
                // dt.Load appends to the table. It is empty at this point, so the result holds
                // only the group rows. The fragment supplies the C/U join that
                // GetColumnSettingByGroup_Id leaves out.
                if (dt.Rows.Count == 0)
                {
                    string WhereCondition1 = string.Empty;
                    WhereCondition1 = " AND  U.GROUP_ID=C.GROUP_ID AND  U.USER_ID='" + EscapeSql(User_Id) + "'" +
                        " AND  C.SHOW_IN_MAST=1" +
                        " AND C.COLUMN_NAME NOT IN ('POINTER') ORDER BY C.SORT_ORDER";
                    dr = objColumnEnti.GetColumnSettingByGroup_Id(WhereCondition1);
                    dt.Load(dr);
                    dr.Close();
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns a fixed host name string and reads no configuration.
        /// </summary>
        public static string WebsiteName()
        {
            return "www.shopfront-a.example";
        }

        public string EmaiHeader(string Websitename)
        {
            MainCompanyMasterEntity ObjCom = new MainCompanyMasterEntity();
            ObjCom = ObjCom.GetCompanyInfo();


            string Body = "<div style='width: 800px;  background-color: #232323;float: left;'> " + Environment.NewLine +
                   "<table width='800px' style='height: 100px;'>" + Environment.NewLine +
                   "<tr>" + Environment.NewLine +
                   "<td align='center'><img src='http://" + ObjCom.WEBSITE + "/Images/logo.png' height='80px' /></td>" + Environment.NewLine +
                    "</tr>" + Environment.NewLine +
                    "</table>" + Environment.NewLine +
                    "</div>";

            return Body;
        }

        /// <summary>
        /// Returns a sign-off with the upper-cased company name, followed by an address, phone, fax
        /// and email block from the company record. COMPNAME must be non-null because ToUpper is
        /// called on it. The background image URL is built from WEBSITE in the same way as the
        /// header's logo.
        /// </summary>
        public string EmailFooter(string Websitename)
        {
            MainCompanyMasterEntity ObjCom = new MainCompanyMasterEntity();
            ObjCom = ObjCom.GetCompanyInfo();


            string BODY = "<div  style='width: 800px'> " + Environment.NewLine +

                   "<table align = 'left' style='width: 800px; font-family: Georgia; font-weight: bold; font-size: 15px; font-style: italic;float: left;color:#000000' >" + Environment.NewLine +
                  "<tr><td>Thank You.</td></tr>" + Environment.NewLine +
                  "<tr><td>" + ObjCom.COMPNAME.ToUpper() + "<br/><br/></td></tr> " + Environment.NewLine +
                    "</table>" + Environment.NewLine +
                 "</div>" + Environment.NewLine +
                   "<div style='width: 800px'>  " + Environment.NewLine +

                  "<table width='800px' style='width: 800px; background-image: url(http://" + ObjCom.WEBSITE + "/Images/bg_top.png); background-repeat: repeat-x;font-family: Arial; font-size: 13px; float: left;color:#D3AC98'>" + Environment.NewLine +
                  "<tr><td align = 'center'>" + ObjCom.ADDRESS_1 + ObjCom.ADDRESS_2 + ObjCom.CITY + "-" + ObjCom.PIN_CODE + "," + ObjCom.STATE + "," + ObjCom.COUNTRY + "  </td></tr>" + Environment.NewLine +
                  "<tr><td align = 'center'>Tel:-" + ObjCom.PHONE_NO_1 + ", " + ObjCom.PHONE_NO_2 + ", Fax:- " + ObjCom.FAX_NO + " </td></tr> " + Environment.NewLine +
                  "<tr><td align = 'center'>Email:-" + ObjCom.EMAIL_ID + "</td></tr> " + Environment.NewLine +
                  "</table>" + Environment.NewLine +
                "</div>";
            return BODY;
        }
    }
}
