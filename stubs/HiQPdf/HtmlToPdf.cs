// Stands in for the commercial HiQPdf library (only the members the certificate pages use): converts HTML to PDF
// with wkhtmltopdf (Debian package wkhtmltopdf). Page size, orientation and margins are applied; Debian's
// wkhtmltopdf (unpatched Qt) lays the page out at its own width and shrinks wider content to fit, so BrowserWidth,
// BrowserHeight and FitPageHeight are kept for the callers but have no effect.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace HiQPdf
{
    public enum PdfPageSize { A4 }

    public enum PdfPageOrientation { Portrait, Landscape }

    // Page margins in points (1/72 inch), in HiQPdf's order: left, right, top, bottom.
    public class PdfMargins
    {
        public float Left, Right, Top, Bottom;
        public PdfMargins(float left, float right, float top, float bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
    }

    public class PdfDocumentControl
    {
        public PdfPageSize PageSize = PdfPageSize.A4;
        public PdfPageOrientation PageOrientation = PdfPageOrientation.Portrait;
        public PdfMargins Margins = new PdfMargins(0, 0, 0, 0);
        public bool FitPageHeight;
    }

    public class HtmlToPdf
    {
        public int BrowserWidth = 1200, BrowserHeight;
        public int HtmlLoadedTimeout = 120, WaitBeforeConvert; // seconds
        public PdfDocumentControl Document = new PdfDocumentControl();

        static readonly System.Collections.Generic.Dictionary<string, bool> hosts = new System.Collections.Generic.Dictionary<string, bool>();

        static bool Resolves(string host)
        {
            lock (hosts)
            {
                if (!hosts.ContainsKey(host))
                    try { hosts[host] = System.Net.Dns.GetHostAddresses(host).Length > 0; } catch { hosts[host] = false; }
                return hosts[host];
            }
        }

        public byte[] ConvertHtmlToMemory(string html, string baseUrl)
        {
            string stem = Path.Combine(Path.GetTempPath(), "hiqpdf_" + Guid.NewGuid().ToString("N"));
            string htmlFile = stem + ".html", pdfFile = stem + ".pdf";
            html = html ?? "";
            // Debian's wkhtmltopdf (Qt) now and then hangs when several requests fail on a host name that does not
            // resolve (no outside network): such hosts go to a closed local port, which fails at once.
            html = Regex.Replace(html, @"https?://([\w.-]+)", u => Resolves(u.Groups[1].Value) ? u.Value : "http://127.0.0.1:9");
            if (!string.IsNullOrEmpty(baseUrl))
            {
                string tag = "<base href=\"" + baseUrl.Replace("\"", "&quot;") + "\">";
                Match head = Regex.Match(html, "<head[^>]*>", RegexOptions.IgnoreCase);
                html = head.Success ? html.Insert(head.Index + head.Length, tag) : tag + html;
            }
            try
            {
                File.WriteAllText(htmlFile, html, new UTF8Encoding(false));
                PdfMargins m = Document.Margins ?? new PdfMargins(0, 0, 0, 0);
                // The wait lets the page's scripts run; a page without scripts is done once loaded.
                int delay = html.IndexOf("<script", StringComparison.OrdinalIgnoreCase) >= 0 ? Math.Max(0, WaitBeforeConvert) : 0;
                Func<float, string> pt = v => v.ToString(CultureInfo.InvariantCulture) + "pt";
                string args = string.Format("--log-level error --encoding utf-8 --enable-local-file-access --load-error-handling ignore --load-media-error-handling ignore --page-size {0} --orientation {1} -L {2} -R {3} -T {4} -B {5} --javascript-delay {6} \"{7}\" \"{8}\"",
                    Document.PageSize, Document.PageOrientation, pt(m.Left), pt(m.Right), pt(m.Top), pt(m.Bottom), delay * 1000, htmlFile, pdfFile);
                var psi = new ProcessStartInfo("wkhtmltopdf", args) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true, CreateNoWindow = true };
                using (Process p = Process.Start(psi))
                {
                    var stderr = p.StandardError.ReadToEndAsync();
                    p.StandardOutput.ReadToEndAsync();
                    if (!p.WaitForExit((Math.Max(1, HtmlLoadedTimeout) + delay) * 1000))
                    {
                        try { p.Kill(); } catch { }
                        throw new Exception("HTML to PDF conversion timed out after " + HtmlLoadedTimeout + " s");
                    }
                    p.WaitForExit();
                    // wkhtmltopdf exits with 1 when some image could not be loaded but still writes the PDF
                    if (!File.Exists(pdfFile) || new FileInfo(pdfFile).Length == 0)
                        throw new Exception("HTML to PDF conversion failed (wkhtmltopdf exit code " + p.ExitCode + "): " + stderr.Result.Trim());
                }
                return File.ReadAllBytes(pdfFile);
            }
            finally
            {
                try { File.Delete(htmlFile); } catch { }
                try { File.Delete(pdfFile); } catch { }
            }
        }
    }
}
