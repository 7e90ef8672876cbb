// Stand-in for RallerexExcel.exe, the outside program that ShareStock.ExportWebStock (Page_Class/ShareStock.cs)
// starts to write the stock sheet. It takes the argument line the caller builds, separated by backquotes:
// where-condition (spaces as *), file name, stock type, user seq, currency, final-calculation flag, start, end (-1: no
// end), sort, form name, download flag, in-mail flag. It reads the stones as the site's own stock exports do
// (ManageStock.GetWebStockDataSet through the WebConnectionString of its App.config) and writes them with the user's
// grid columns and captions (COLUMN_LIST, CAPTION) as <file name> in StockFolder (the site's ~/Files/Stock/).
using System;
using System.Configuration;
using System.Data;
using System.IO;
using OfficeOpenXml;

static class Program
{
    static int Main(string[] args)
    {
        string[] a = string.Join(" ", args).Split('`');
        DataSet ds = MainWebsite.ManageStock.GetWebStockDataSet(a[9], a[3], a[4], a[2], a[0].Replace("*", " "), a[6], (a[7] == "-1") ? "0" : a[7], a[8], Convert.ToInt32(a[5]));
        DataTable stones = ds.Tables[0];
        string[] names = Convert.ToString(ds.Tables[1].Rows[0]["COLUMN_LIST"]).Split(',');
        string[] captions = Convert.ToString(ds.Tables[1].Rows[0]["CAPTION"]).Split(',');
        using (ExcelPackage pkg = new ExcelPackage())
        {
            ExcelWorksheet ws = pkg.Workbook.Worksheets.Add("Stock");
            int col = 0;
            for (int i = 0; i < names.Length; i++)
            {
                if (!stones.Columns.Contains(names[i])) { continue; }
                col++;
                ws.Cells[1, col].Value = (i < captions.Length) ? captions[i] : names[i];
                ws.Cells[1, col].Style.Font.Bold = true;
                for (int r = 0; r < stones.Rows.Count; r++)
                {
                    object v = stones.Rows[r][names[i]];
                    ws.Cells[r + 2, col].Value = (v == DBNull.Value) ? null : v;
                    if (v is DateTime) { ws.Cells[r + 2, col].Style.Numberformat.Format = "yyyy-mm-dd hh:mm"; }
                }
            }
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["StockFolder"]);
            Directory.CreateDirectory(dir);
            pkg.SaveAs(new FileInfo(Path.Combine(dir, a[1])));
        }
        return 0;
    }
}
