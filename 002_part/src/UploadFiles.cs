/*
 * Exposes SOAP web methods that write uploaded bytes to a file under the application root and
 * report whether a file exists there. FileExists and UploadFile both pass the client's name
 * through ResolvePath, which rejects any path that normalizes outside the root. UploadFile also
 * refuses extensions that the server executes or treats as configuration.
 */
using System;
using System.Web;
using System.Web.Services;
using System.IO;

[WebService(Namespace = "http://stonetrade.example/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class UploadFiles : System.Web.Services.WebService
{
    public UploadFiles()
    {
    }

    [WebMethod]
    public string HelloWorld()
    {
        return "Hello World";
    }
    [WebMethod]

    //-----Check For File Exist Or not
    public bool FileExists(string FileName)
    {
        FileName = ResolvePath(FileName);
        return File.Exists(FileName);
    }

    /// <summary>
    /// MapPath followed by GetFullPath collapses segments such as "..". The trailing separator
    /// makes the prefix test match whole folder names, so a root of C:\site\ does not accept
    /// C:\site2\a.txt.
    /// </summary>
    private string ResolvePath(string FileName)
    {
        string basePath = Path.GetFullPath(Server.MapPath("~/"));
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            basePath += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(Server.MapPath("~/" + FileName));
        if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
        {
            throw new UnauthorizedAccessException("The path is outside the application folder.");
        }
        return fullPath;
    }

    //-----Upload File
    [WebMethod]
    public string UploadFile(byte[] FileBytes, string FileName)
    {
        string Msg = string.Empty;
        try
        {
            string fullPath = ResolvePath(FileName);
            if (IsServerFile(fullPath))
            {
                throw new UnauthorizedAccessException("This file type cannot be uploaded.");
            }
            MemoryStream ms = new MemoryStream(FileBytes);
            // FileMode.Create overwrites any existing file with the same name.
            FileStream fs = new FileStream(fullPath, FileMode.Create);
            ms.WriteTo(fs);
            ms.Close();
            fs.Close();
            // Returns "True" only when the file is found after writing. Otherwise it returns an
            // empty string, or the exception message on any error.
            if (FileExists(FileName) == true)
            {
                Msg = "True";
            }
        }
        catch (Exception ex)
        {
            Msg = ex.Message.ToString();
        }
        return Msg;
    }

    private static readonly string[] ServerExtensions = { ".aspx", ".asmx", ".ashx", ".asax", ".ascx", ".asp", ".axd", ".config", ".cshtml", ".vbhtml", ".master", ".svc", ".soap", ".rem", ".dll", ".exe", ".cs", ".vb", ".php", ".cer", ".shtml", ".shtm", ".stm", ".browser", ".skin", ".sitemap", ".resx", ".licx" };

    private static bool IsServerFile(string path)
    {
        // Trailing dots and spaces are trimmed first, so "a.aspx. " is still seen as .aspx and
        // refused.
        string ext = (Path.GetExtension(path.TrimEnd('.', ' ')) ?? string.Empty).ToLowerInvariant();
        return Array.IndexOf(ServerExtensions, ext) >= 0;
    }
}
