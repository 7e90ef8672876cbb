/*
 * Holds one location master record as settable properties and reads or writes the LOCATION_MAS
 * table through PribevioSqlDB. GetLocationMas and FillCountry build SQL text and return the
 * resulting DataTable. PopulateRecord sends every property as an input parameter to the
 * SP_LOCATION_MAS stored procedure, so callers must set the properties, including TRANS_TYPE,
 * before calling it. Each method creates its own PribevioSqlDB instance, so no connection is
 * shared between calls.
 */
using System;
using System.Data;


namespace MainWebsite
{
    /// <summary>
    /// Pairs an untyped Mid with an integer Count; nothing in this class reads or creates it.
    /// </summary>
    internal class PairPacketsCount
    {
        public object Mid { get; set; }
        public Int32 Count { get; set; }
     
        public PairPacketsCount()
        { }
    }
    public class MainLocationMasEntity
    {
        private Int32 _SrNo;
        public Int32 SrNo
        {
            get { return _SrNo; }
            set { _SrNo = value; }
        }
        private string _Location;
        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }

        private string _Contact_Name;
        public string Contact_Name
        {
            get { return _Contact_Name; }
            set { _Contact_Name = value; }
        }
        
        private string _Comp_Name;
        public string Comp_Name
        {
            get { return _Comp_Name; }
            set { _Comp_Name = value; }
        }

        private string _Address;
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        private string _Phone_No_1;
        public string Phone_No_1
        {
            get { return _Phone_No_1; }
            set { _Phone_No_1 = value; }
        }

        private string _Phone_No_2;
        public string Phone_No_2
        {
            get { return _Phone_No_2; }
            set { _Phone_No_2 = value; }
        }

        private string _Mobile_No;
        public string Mobile_No
        {
            get { return _Mobile_No; }
            set { _Mobile_No = value; }
        }

        private string _Email_Id;
        public string Email_Id
        {
            get { return _Email_Id; }
            set { _Email_Id = value; }
        }

        private string _Website;
        public string Website
        {
            get { return _Website; }
            set { _Website = value; }
        }

        private string _Skype_Id;
        public string Skype_Id
        {
            get { return _Skype_Id; }
            set { _Skype_Id = value; }
        }

        private Int32 _Status;
        public Int32 Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        private Int32 _Trans_Type;
        /// <summary>
        /// Backed by _Trans_Type but exposed and sent as TRANS_TYPE; what its values select inside
        /// the stored procedure isn't visible here.
        /// </summary>
        public Int32 TRANS_TYPE
        {
            get { return _Trans_Type; }
            set { _Trans_Type = value; }
        }

        /// <summary>
        /// The Website argument is not used. WhereCondition is appended verbatim after the base
        /// filter, so it must be empty or begin with a connective such as AND.
        /// </summary>
        public DataTable GetLocationMas(string Website, string WhereCondition)
        {
            PribevioSqlDB objfssdb = new PribevioSqlDB();

            try
            {
                string strQuery = string.Empty;

                // The always-true 1=1 keeps the SQL valid when WhereCondition is empty; for
                // example, " AND STATUS=1" yields SELECT * FROM LOCATION_MAS WHERE 1=1 AND
                // STATUS=1.
                strQuery = "SELECT * FROM LOCATION_MAS WHERE 1=1 " + WhereCondition;
                DataTable dtItem = new DataTable();
                dtItem = objfssdb.GetData(strQuery);
                return dtItem;
            }
            catch (Exception)
            {
                // Rethrowing keeps the original stack trace, and the finally block still closes
                // the connection.
                throw;
            }
            finally
            {
                objfssdb.CloseCon();
            }
        }

        /// <summary>
        /// WebsiteName is not used. On success the method always returns an empty string, and any
        /// database error reaches the caller through the rethrow.
        /// </summary>
        public string PopulateRecord(string WebsiteName)
        {
            PribevioSqlDB objfssdb = new PribevioSqlDB();

            try
            {
                objfssdb.Prepare("SP_LOCATION_MAS", CType.StoredProcedure);

                // Each current property value is bound as an input parameter, so a record must be
                // fully populated before this call.
                objfssdb.AddCmdParameter("@SRNO", DType.Int, SrNo, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@LOCATION", DType.Varchar, Location, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@CONTACT_NAME", DType.Varchar, Contact_Name, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@COMP_NAME", DType.Varchar, Comp_Name , ParaDirection.In, false);
                objfssdb.AddCmdParameter("@ADDRESS", DType.Varchar, Address, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@PHONE_NO_1", DType.Varchar, Phone_No_1, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@PHONE_NO_2", DType.Varchar, Phone_No_2, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@MOBILE_NO", DType.Varchar, Mobile_No, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@EMAIL_ID", DType.Varchar, Email_Id, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@WEBSITE", DType.Varchar, Website , ParaDirection.In, false);
                objfssdb.AddCmdParameter("@SKYPE_ID", DType.Varchar, Skype_Id, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@STATUS", DType.Int, Status, ParaDirection.In, false);
                objfssdb.AddCmdParameter("@TRANS_TYPE", DType.Int, TRANS_TYPE, ParaDirection.In, false);

                // The command runs without reading any output, and no affected-row count is
                // checked.
                objfssdb.ExecuteCommand();

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objfssdb.CloseCon();
            }
            return "";
        }      

        public DataTable FillCountry(string WebsiteName , string WhereCondition)
        {
            string strQuery = string.Empty;

            // Only this one website name gets a bare LOCATION column. Every other name also gets a
            // constant SRNO column of 1.
            if (WebsiteName == "www.gemstore.example")
            {
                strQuery = "SELECT  DISTINCT  LOCATION FROM LOCATION_MAS WHERE STATUS=1 ";
            }
            else
            {
                // GROUP BY LOCATION together with DISTINCT returns one row per active location,
                // each row carrying SRNO = 1.
                strQuery = "SELECT  DISTINCT  LOCATION,1 AS SRNO FROM LOCATION_MAS WHERE STATUS=1 GROUP BY LOCATION";
            }
            DataTable dtItem = new DataTable();
            PribevioSqlDB objfssdb = new PribevioSqlDB();
            dtItem = objfssdb.GetData(strQuery);
            return dtItem;

        }
    }
}
