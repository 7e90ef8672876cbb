using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

public partial class FILERENAME : System.Web.UI.Page
{
    /// <summary>
    /// Copies every PDF in each subfolder of the Downloads folder into that subfolder's FILERENAME
    /// folder as "DB " plus the text before the first underscore.
    /// </summary>
    protected void Page_Load (object sender, EventArgs e)
    {
        String[] arr = Directory.GetDirectories (Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["DownloadsFolder"]));
        int i = 0;

        try 
        {
            // Any exception, such as a missing FILERENAME folder, ends the whole run here with
            // its message on the page, and later folders are not processed.
            foreach (string directory in arr) 
            {
                var fileNames = Directory.GetFiles (directory, "*.pdf").Select (Path.GetFileName);

                var dirInfo = new DirectoryInfo (directory);
                var files = dirInfo.GetFiles ("*.pdf");
                foreach (var file in fileNames) 
                {
                    i++;
                    Console.WriteLine ("The number of the file being renamed is: {0}", i);
                    // A file is copied only when its name with the parentheses removed also exists
                    // in the folder, so a name with no parentheses always qualifies.
                    if (File.Exists(Path.Combine (directory, file.ToString ().Replace ("(", "").Replace (")", "")))) 
                    {
                        string hyphen = Path.GetExtension (file.ToString ());
                        string extension = file.ToString ().Substring (0, file.ToString ().Length - hyphen.Length);
                        // "ABC_12_x.pdf" gives "ABC", then "DB ABC.pdf"; a name without an
                        // underscore keeps its whole stem.
                        String str = extension.Split ('_')[0].ToString ();
                        str = "DB "+ str + hyphen;

                        // Two files with the same text before the underscore map to the same
                        // target, and the later copy replaces the earlier one.
                        File.Copy (Path.Combine (directory, file), Path.Combine (directory + "\\FILERENAME", str), true);
                    }
                }
            }
        }
        catch (Exception ex) 
        {
            Response.Write(HttpUtility.HtmlEncode(ex.Message));
        }
    }
}
