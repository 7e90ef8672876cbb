/*
 * Lists stock packets whose images or videos are missing from an S3 bucket, writes that list to an
 * Excel workbook, emails the workbook and then deletes it. ExportToExcel_Click reads packets with
 * a non-zero status and checks the expected S3 objects for each one. It keeps only packets with at
 * least one gap in a DataTable. GenerateExcel turns that table into a styled sheet, saves it and
 * mails it as an attachment. DeleteFileFromServer then removes the file, so nothing stays on disk
 * after the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MainWebsite;
using HiQPdf;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Data.OleDb;
using Amazon;
using Amazon.S3;
using Amazon.S3.IO;
using Amazon.S3.Model;
using System.Data.SqlClient;
using OfficeOpenXml;
using System.Drawing;

public partial class CheckVideoStatus : System.Web.UI.Page
{
    /// <summary>
    /// Supplies the packet query through GetData; ASP.NET creates a new page instance per request,
    /// so these fields start fresh on each click.
    /// </summary>
    PribevioSqlDB objDB = new PribevioSqlDB();
    DataTable PacketDataTable = new DataTable();

    string strQue = string.Empty;
    string DownLink = string.Empty;
    string accessKey = "YOUR_AWS_ACCESS_KEY";
    string secretAccessKey = "YOUR_AWS_SECRET_KEY";
    string filePath = "C:\\viewer3";
    string s3Bucket = "rallerexgroup";
    /// <summary>
    /// ServiceURL is filled from serviceUrl in the click handler, and S3Client stays null until
    /// that handler builds it.
    /// </summary>
    AmazonS3Config s3Config = new AmazonS3Config();
    string serviceUrl = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
    private string S3_Access_Path = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/";
    AmazonS3Client S3Client;


    protected void Page_Load(object sender, EventArgs e)
    {
        
    }

    protected void ExportToExcel_Click(object sender, EventArgs e)
    {
        // One row per packet that has at least one gap; a cell holds the packet number when that
        // item is missing and "-" when it is present or not required.
        DataTable dtNotexists = new DataTable();
        dtNotexists.Columns.Add("Real Image");
        dtNotexists.Columns.Add("Heart Image");
        dtNotexists.Columns.Add("Arrow Image");
        dtNotexists.Columns.Add("Asset Scope Image");
        dtNotexists.Columns.Add("Plotting Image");
        dtNotexists.Columns.Add("B2B Video");

        try
        {
            // The service URL is set before the client is constructed so the client is built with
            // that endpoint.
            s3Config.ServiceURL = serviceUrl;
            S3Client = new AmazonS3Client(accessKey, secretAccessKey, s3Config);

            string filename = Request.ApplicationPath + "/NotFound.jpg";
            DownLink = objDB.DnaLink();
            // Columns are read by position 0 to 3 below, so this column order must stay PACKET_NO,
            // CTS, SHAPE, PURITY.
            strQue = "select PACKET_NO,CTS,SHAPE,PURITY from stock where status <> 0";
            PacketDataTable = objDB.GetData(strQue);
            // The trailing slash matters because the file name is appended to this path by plain
            // string concatenation.
            string filePath = System.Web.HttpContext.Current.Server.MapPath("/Files/Download/");
            string ExcelFileName = "Image_Video_Status_Summary_" + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss") + ".xlsx";

            for (int i = 0; i < PacketDataTable.Rows.Count; i++)
            {
                string packetNo = Convert.ToString(PacketDataTable.Rows[i][0]);
                // A null or non-numeric CTS throws here, which ends the whole loop in the outer
                // catch, with no report built.
                decimal cts = Convert.ToDecimal(PacketDataTable.Rows[i][1]);
                string shape = Convert.ToString(PacketDataTable.Rows[i][2]);
                string purity = Convert.ToString(PacketDataTable.Rows[i][3]);

                // Each image is looked up by packet number plus extension in its own folder;
                // plotting images use .gif, the rest .jpg.
                S3FileInfo s3RealImageFile = new S3FileInfo(S3Client, s3Bucket + "/RealImages", packetNo + ".jpg");
                S3FileInfo s3HeartImageFile = new S3FileInfo(S3Client, s3Bucket + "/HeartImages", packetNo + ".jpg");
                S3FileInfo s3ArrowImageFile = new S3FileInfo(S3Client, s3Bucket + "/ArrowImages", packetNo + ".jpg");
                S3FileInfo s3AssetScopeImageFile = new S3FileInfo(S3Client, s3Bucket + "/AssetScopeImages", packetNo + ".jpg");
                S3FileInfo s3PlottingImageFile = new S3FileInfo(S3Client, s3Bucket + "/PlottingImages", packetNo + ".gif");
                // The video counts as present if a folder for the packet exists under either
                // Viewer or Viewer1.
                S3DirectoryInfo ViewerVideoFile = new S3DirectoryInfo(S3Client, "rallerexgroup", "Viewer/imaged/" + packetNo);
                S3DirectoryInfo Viewer1VideoFile = new S3DirectoryInfo(S3Client, "rallerexgroup", "Viewer1/imaged/" + packetNo);

                DataRow dRow = dtNotexists.NewRow();
                // Any missing required item sets this flag, so packets with everything in place
                // are left out of the report.
                Boolean IsRowInsert = false;

                if (!s3RealImageFile.Exists)
                {
                    dRow["Real Image"] = packetNo;
                    IsRowInsert = true;
                }
                else
                {
                    dRow["Real Image"] = "-";
                }
                
                // Heart and arrow images are only required for shape "BR"; other shapes get "-"
                // without an S3 lookup.
                if (shape == "BR")
                {
                    if (!s3HeartImageFile.Exists)
                    {
                        dRow["Heart Image"] = packetNo;
                        IsRowInsert = true;
                    }
                    else
                    {
                        dRow["Heart Image"] = "-";
                    }

                    if (!s3ArrowImageFile.Exists)
                    {
                        dRow["Arrow Image"] = packetNo;
                        IsRowInsert = true;
                    }
                    else
                    {
                        dRow["Arrow Image"] = "-";
                    }
                }
                else
                {
                    dRow["Heart Image"] = "-";
                    dRow["Arrow Image"] = "-";
                }

                if (!s3AssetScopeImageFile.Exists)
                {
                    dRow["Asset Scope Image"] = packetNo;
                    IsRowInsert = true;
                }
                else
                {
                    dRow["Asset Scope Image"] = "-";
                }

                // Exists is checked first, so S3 is queried for every packet, but a gap is only
                // reported above 0.99 ct, e.g. 0.99 gives "-" and 1.00 with no .gif gives the
                // packet number.
                if (!s3PlottingImageFile.Exists && cts > Convert.ToDecimal(0.99))
                {
                    dRow["Plotting Image"] = packetNo;
                    IsRowInsert = true;
                }
                else
                {
                    dRow["Plotting Image"] = "-";
                }
                
                // Example: a 1.20 ct VS1 packet with neither viewer folder is reported, while a
                // 1.20 ct IF packet or a 0.80 ct packet gets "-".
                if(cts > Convert.ToDecimal(0.99) && purity != "FL" && purity != "IF")
                {
                    if (!ViewerVideoFile.Exists && !Viewer1VideoFile.Exists)
                    {
                        dRow["B2B Video"] = packetNo;
                        IsRowInsert = true;
                    }
                    else
                    {
                        dRow["B2B Video"] = "-";
                    }
                }
                else
                {
                    dRow["B2B Video"] = "-";
                }

                if(IsRowInsert)
                {
                    dtNotexists.Rows.Add(dRow);
                }
            }

            // The workbook and the email are only produced when at least one packet has a gap.
            if (dtNotexists.Rows.Count > 0)
                GenerateExcel(dtNotexists, filePath, ExcelFileName);

            // Runs after GenerateExcel has already sent the mail synchronously; when no workbook
            // was written the existence check makes this a no-op.
            DeleteFileFromServer(filePath + ExcelFileName);

        }
        catch (Exception ex)
        {

        }
    }

    /// <summary>
    /// Saves Dt to outputDir + FileName, then mails that saved file; outputDir must end with a
    /// separator.
    /// </summary>
    public void GenerateExcel(DataTable Dt, string outputDir, string FileName)
    {
        try
        {

            FileInfo newFile = new FileInfo(outputDir + FileName);
            using (ExcelPackage xlPackage = new ExcelPackage(newFile))
            {
                // ToShortDateString follows the server culture, so the sheet name's date format
                // depends on it.
                ExcelWorksheet ws = xlPackage.Workbook.Worksheets.Add("Packet_No_List_" + System.DateTime.Now.ToShortDateString());
                ws.Row(1).Height = 20;
                ws.Row(2).Height = 18;

                ws.Cells[1, 1].Value = "Rallerex Jewellery & Diamonds Pvt. Ltd.";
                // Rows 1 and 2 are merged title banners across columns A to F, row 3 is left
                // blank, and row 4 holds the headers.
                using (var r = ws.Cells[1, 1, 1, 6])
                {
                    r.Style.Font.Bold = true;
                    r.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.Black);
                    r.Style.Font.Color.SetColor(Color.WhiteSmoke);
                    r.Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                    r.Merge = true;
                }

                ws.Cells[2, 1].Value = "Images & Videos (Packet No List) Not Available On Amazon S3 Server";
                using (var r = ws.Cells[2, 1, 2, 6])
                {
                    r.Style.Font.Bold = true;
                    r.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.Black);
                    r.Style.Font.Color.SetColor(Color.WhiteSmoke);
                    r.Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                    r.Merge = true;
                }

                int RowCount = 4;
                ws.Cells[RowCount, 1].Value = "Real Image";
                ws.Cells[RowCount, 2].Value = "Heart Image";
                ws.Cells[RowCount, 3].Value = "Arrow Image";
                ws.Cells[RowCount, 4].Value = "Asset Scope Image";
                ws.Cells[RowCount, 5].Value = "Plotting Image";
                ws.Cells[RowCount, 6].Value = "B2B Video";
                // Freezing at row 5, column 7 keeps the banners and headers, rows 1 to 4, and
                // columns A to F fixed while scrolling.
                ws.View.FreezePanes(5, 7);

                using (var r = ws.Cells[4, 1, 4, 6])
                {
                    r.Style.Font.Bold = true;
                    r.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    r.Style.Fill.BackgroundColor.SetColor(Color.Black);
                    r.Style.Font.Color.SetColor(Color.WhiteSmoke);
                    r.Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                    r.Style.ShrinkToFit = false;
                    // Adds filter buttons to the header row; AutoFitColumns(22) fits the columns
                    // with 22 as the minimum width.
                    r.AutoFilter = true;
                    r.AutoFitColumns(22);
                }

                // Data starts at row 5 and is read by column name, so Dt must carry exactly the
                // six columns built in ExportToExcel_Click.
                RowCount = RowCount + 1;
                foreach (DataRow row in Dt.Rows)
                {
                    ws.Cells[RowCount, 1].Value = row["Real Image"];
                    ws.Cells[RowCount, 2].Value = row["Heart Image"];
                    ws.Cells[RowCount, 3].Value = row["Arrow Image"];
                    ws.Cells[RowCount, 4].Value = row["Asset Scope Image"];
                    ws.Cells[RowCount, 5].Value = row["Plotting Image"];
                    ws.Cells[RowCount, 6].Value = row["B2B Video"];
                    using (var r = ws.Cells[RowCount, 1, RowCount, 6])
                    {
                        r.Style.Font.Bold = false;
                        r.Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                        r.Style.ShrinkToFit = false;
                        r.AutoFitColumns(22);
                    }
                    RowCount = RowCount + 1;

                }
                // The file must be saved before the email, because the attachment reads it from
                // disk.
                xlPackage.Save();
            }
            // A failed send is caught here and does not reach the outer handler; the caller still
            // deletes the file afterwards.
            try
            {
                System.Net.Mail.MailMessage mailMessage = new System.Net.Mail.MailMessage();
                // SMTP host, port and the sender's password all come from AppSettings; SSL is
                // turned on before sending.
                System.Net.Mail.SmtpClient sMail = new System.Net.Mail.SmtpClient(System.Configuration.ConfigurationManager.AppSettings["SmtpHost"]);
                mailMessage.From = new System.Net.Mail.MailAddress("reports@mailer.example");
                mailMessage.CC.Add(Convert.ToString("reports@mailer.example"));
                mailMessage.Priority = System.Net.Mail.MailPriority.High;
                mailMessage.IsBodyHtml = true;
                mailMessage.Subject = "Images & Videos Not Uploaded On Amaazon S3 Server";
                mailMessage.Body = "Dear Hello, <br/> We have attached the excel sheet. Please view it. <br/> This file contains Packet List which defines Images and Videos are not uploaded on Amaazon S3 Server.";
                System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(outputDir + FileName);
                mailMessage.Attachments.Add(attachment);
                sMail.Port = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["SmtpPort"]);
                sMail.Credentials = new System.Net.NetworkCredential("reports@mailer.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.reports@mailer.example"]);
                sMail.EnableSsl = true;
                sMail.Send(mailMessage);
            }
            catch (Exception ex)
            {

            }
        }
        catch (Exception ex)
        {

        }
    }

    /// <summary>
    /// Removes the file only if it exists; any error during deletion is ignored, so the caller
    /// never sees a failure.
    /// </summary>
    public void DeleteFileFromServer(string FilePath)
    {
        try
        {
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }
        catch (Exception ex)
        {

        }
    }
}
