/*
 * Holds a company's KYC registration details and saves them, together with a list of owners, in
 * one database transaction. The company row goes in first through the SP_KYC_INFO stored
 * procedure. The sequence number read back from that call becomes the parent number of each owner
 * written through SP_KYC_OWNER. On success everything is committed and that number comes back as a
 * string; on any exception the transaction is rolled back and the exception's message comes back
 * instead. Every property is sent as a parameter of the company call, so each must be set before
 * saving for its value to be stored.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace MainWebsite.KYCRegiInfo
{
    public class KYCInfo
    {
        public int SEQ_NO { get; set; }
        public string KYC_TYPE { get; set; }
        public string COMP_NAME { get; set; }
        public string ADDRESS_1 { get; set; }
        public string ADDRESS_2 { get; set; }
        public string COUNTRY { get; set; }
        public string CITY { get; set; }
        public string PIN_CODE { get; set; }
        public string CONTACT_PERSON { get; set; }
        public string TEL_NO { get; set; }
        public string FAX_NO { get; set; }
        public string EMAIL_ID { get; set; }
        public string WEBSITE { get; set; }
        public string COMP_TYPE { get; set; }
        /// <summary>
        /// Kept and sent as text (Varchar), so the date reaches the database in whatever format the
        /// caller put in.
        /// </summary>
        public string COMP_REG_DATE { get; set; }
        public string COMP_REG_NO { get; set; }
        public string PAN_NO { get; set; }
        public string VAT_NO { get; set; }
        public string IEC_NO { get; set; }
        public string RCMC_NO { get; set; }
        public string STATUS_HOUSE { get; set; }
        public string BANKER_NAME { get; set; }
        public string BANKER_ADDRESS { get; set; }
        public string BANKER_AC_TYPE { get; set; }
        public string BANKER_AC_NO { get; set; }
        public string IFS_CODE { get; set; }
        public string SWIFT_CODE { get; set; }
        public string SIGHT_HOLDER { get; set; }
        public string BPP { get; set; }
        public string USE_KPC { get; set; }
        public string REG_PROOF { get; set; }
        public string PAN_CARD_PROOF { get; set; }
        public string REG_CERTI_PROOF { get; set; }
        public string ADDRESS_PROOF { get; set; }
        public string ID_PROOF { get; set; }
        public string GST_NO { get; set; }
        /// <summary>
        /// Returns either the new company sequence number as text, such as "42", or an exception
        /// message, both as a plain string, so a caller has to tell the two apart by content. One
        /// PribevioSqlDB object carries the transaction across both stored procedures.
        /// </summary>
        public string FineKYCSubmit(List<KYCOwer> ListKYCOwner)
        {
            PribevioSqlDB pribevioSqlDB = new PribevioSqlDB();
            try
            {
                pribevioSqlDB.BeginTransection(true);
                // The company insert has to run before the owner loop, because the number it
                // returns is what links every owner row to this company.
                pribevioSqlDB.Prepare("SP_KYC_INFO", CType.StoredProcedure);

                // Declared as output so the value can be read back by this name after execution;
                // the property's current value is what goes in.
                pribevioSqlDB.AddCmdParameter("@SEQ_NO", DType.Int, SEQ_NO, ParaDirection.Out);
                pribevioSqlDB.AddCmdParameter("@KYC_TYPE", DType.Varchar, KYC_TYPE, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@COMP_NAME", DType.Varchar, COMP_NAME, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@ADDRESS_1", DType.Varchar, ADDRESS_1, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@ADDRESS_2", DType.Varchar, ADDRESS_2, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@CITY", DType.Varchar, CITY, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@COUNTRY", DType.Varchar, COUNTRY, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@PIN_CODE", DType.Varchar, PIN_CODE, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@CONTACT_PERSON", DType.Varchar, CONTACT_PERSON, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@TEL_NO", DType.Varchar, TEL_NO, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@FAX_NO", DType.Varchar, FAX_NO, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@EMAIL_ID", DType.Varchar, EMAIL_ID, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@WEBSITE", DType.Varchar, WEBSITE, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@COMP_TYPE", DType.Varchar, COMP_TYPE, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@COMP_REG_DATE", DType.Varchar, COMP_REG_DATE, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@COMP_REG_NO", DType.Varchar, COMP_REG_NO, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@PAN_NO", DType.Varchar, PAN_NO, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@VAT_NO", DType.Varchar, VAT_NO, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@IEC_NO", DType.Varchar, IEC_NO, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@RCMC_NO", DType.Varchar, RCMC_NO, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@STATUS_HOUSE", DType.Varchar, STATUS_HOUSE, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@BANKER_NAME", DType.Varchar, BANKER_NAME, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@BANKER_ADDRESS", DType.Varchar, BANKER_ADDRESS, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@BANKER_AC_TYPE", DType.Varchar, BANKER_AC_TYPE, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@BANKER_AC_NO", DType.Varchar, BANKER_AC_NO, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@IFS_CODE", DType.Varchar, IFS_CODE, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@SWIFT_CODE", DType.Varchar, SWIFT_CODE, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@SIGHT_HOLDER", DType.Varchar, SIGHT_HOLDER, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@BPP", DType.Varchar, BPP, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@USE_KPC", DType.Varchar, USE_KPC, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@REG_PROOF", DType.Varchar, REG_PROOF, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@PAN_CARD_PROOF", DType.Varchar, PAN_CARD_PROOF, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@REG_CERTI_PROOF", DType.Varchar, REG_CERTI_PROOF, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@ADDRESS_PROOF", DType.Varchar, ADDRESS_PROOF, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@ID_PROOF", DType.Varchar, ID_PROOF, ParaDirection.In);
                pribevioSqlDB.AddCmdParameter("@GST_NO", DType.Varchar, GST_NO, ParaDirection.In);

                // retSeqNo is the value read from @SEQ_NO after the call, for example 42; the same
                // value is reused for every owner and as the method's result.
                int retSeqNo = pribevioSqlDB.ExecuteCommandReturn("@SEQ_NO");

                // A null list or a failed owner throws inside the try and comes back as its message,
                // and the company row is rolled back with it. An empty list stores the company alone.
                foreach (KYCOwer KYC in ListKYCOwner)
                {
                    // Prepare is called again for each owner before that owner's parameters are
                    // added.
                    pribevioSqlDB.Prepare("SP_KYC_OWNER", CType.StoredProcedure);

                    pribevioSqlDB.AddCmdParameter("@SEQ_NO", DType.Int, KYC.SEQ_NO, ParaDirection.In);
                    // The parent number is always retSeqNo; the owner's own P_SEQ_NO property is
                    // never read, so any value a caller sets there has no effect.
                    pribevioSqlDB.AddCmdParameter("@P_SEQ_NO", DType.Int, retSeqNo, ParaDirection.In);
                    pribevioSqlDB.AddCmdParameter("@OWNER_NAME", DType.Varchar, KYC.OWNER_NAME, ParaDirection.In);
                    pribevioSqlDB.AddCmdParameter("@PHONE_NO", DType.Varchar, KYC.PHONE_NO, ParaDirection.In);
                    pribevioSqlDB.AddCmdParameter("@EMAIL_ID", DType.Varchar, KYC.EMAIL_ID, ParaDirection.In);
                    pribevioSqlDB.AddCmdParameter("@ID_CARD", DType.Varchar, KYC.ID_CARD, ParaDirection.In);
                    pribevioSqlDB.ExecuteCommand();
                }

                // The commit comes only after every owner call has succeeded, so a company with
                // only some of its owners saved is never committed.
                pribevioSqlDB.CommitTransection(true);
                return Convert.ToString(retSeqNo);
            }
            catch (Exception ex)
            {
                // The flag passed to the rollback is true only when SqlTr is non-null.
                pribevioSqlDB.RollBackTransection(pribevioSqlDB.SqlTr != null);
                // Only the message is returned; the exception object and its stack trace go no
                // further.
                return ex.Message;
            }
            
        }
        public static List<KYCInfo> GetKYCByEmail(string WebSite, string Email)
        {
            List<KYCInfo> ListKYC = new List<KYCInfo>();
            PribevioSqlDB pribevioSqlDB = new PribevioSqlDB();
            return ListKYC;
        }
    }
}
