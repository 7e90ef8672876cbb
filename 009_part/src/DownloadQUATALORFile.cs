/*
 * Serves a download request for one or more stock items. For each comma-separated pid in the query
 * string, it checks which media files exist in an S3 bucket, copies the matching ones over HTTP
 * into the site's ~/Download folder, and then returns either one file or a zip of the whole
 * folder. The downloadfile parameter chooses which media kinds are fetched. A few exact values of
 * downloadfile, combined with a single pid, send that one file at once through
 * DownLoadFileFromServer. Every request shares ~/Download, so Page_Load holds a static lock for
 * its whole run and empties the folder after sending or on failure.
 */
using System;
using System.IO;
using System.Web;

public class DownloadQUATALORFile : System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
  /// <summary>
  /// Built in Page_Load from the key pair and s3Config, and used only for the Exists checks on
  /// S3FileInfo objects. The files themselves are fetched with WebClient from plain urls3
  /// addresses, with no S3 credentials.
  /// </summary>
  private Amazon.S3.AmazonS3Client S3Client;
	private MainWebsite.PribevioSqlDB db= new MainWebsite.PribevioSqlDB();
	private string accessKey = "YOUR_AWS_ACCESS_KEY";
	private string secretAccessKey = "YOUR_AWS_SECRET_KEY";
	private string filePath = "C:\\viewer3";
	private string  s3Bucket = "rallerexgroup";
	private string serviceUrl = "https://s3.ap-south-1.amazonaws.com";
	/// <summary>
	/// Public base address of the bucket; each download URL is this prefix plus a folder and key,
	/// for example urls3 + "HeartImages/" + pid + ".jpg".
	/// </summary>
	private string urls3 = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/";
    private Amazon.S3.AmazonS3Config s3Config = new Amazon.S3.AmazonS3Config();
	
    private System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
	// Every download is gathered in the one ~/Download folder, zipped and then emptied, so one runs at a time.
	static readonly object DownloadFolderLock = new object();

	/// <summary>
	/// Runs one whole request inside DownloadFolderLock: it gathers files into ~/Download, then
	/// sends them and clears the folder. If flName does not map to an existing directory, or no
	/// files were gathered, it redirects to the referrer's path instead.
	/// </summary>
	protected void Page_Load(object sender, System.EventArgs e){
		var flName = Request.QueryString["flName"];
		var items = string.Empty;
		db.DnaLink();		
		s3Config.ServiceURL = serviceUrl;
		S3Client = new Amazon.S3.AmazonS3Client(accessKey, secretAccessKey, s3Config);
		// di is the shared ~/Download folder; it is zipped at the end and emptied on both the
		// success and the failure path.
		System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.Web.HttpContext.Current.Server.MapPath("~/Download/"));
		var StockType = Request.QueryString["StockType"];
		// Entered before the try so that the finally block only ever exits a lock that is held;
		// Exit in finally also runs when Response.End aborts the thread.
		System.Threading.Monitor.Enter(DownloadFolderLock);
		try{
			using (Ionic.Zip.ZipFile result = new Ionic.Zip.ZipFile())
			{
				// Entry names that the default zip encoding cannot hold are written with the
				// alternate encoding instead.
				result.AlternateEncodingUsage = Ionic.Zip.ZipOption.AsNecessary;
				 
				// flName is only a gate: it must map to an existing directory on the server, but
				// the zip is built from ~/Download, not from this folder.
				System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(System.Web.HttpContext.Current.Server.MapPath(flName));
				if (d.Exists)
				{
					var pid= Request.QueryString["pid"];
					// With no pid, nothing is fetched, the folder normally stays empty, and the
					// request ends in the redirect below.
					if(pid !="" && pid != null){
						// Each element is used as the key for S3 lookups, e.g. pid "A1,B2" gives
						// two passes with val "A1" and then "B2".
						string[] pidArr = pid.Split(',');;
						int pidarrlength = pidArr.Length;
						for(int i=0;i<pidArr.Length;i++){
							string val=pidArr[i].ToString();
							
							// The report number keys the certificate PDFs and the preferred
							// plotting image; the other lookups use val.
							string packet_no = MainWebsite.DataClass.DataQuery.GetReportNo(val);
							// These objects only build the keys to probe. Each Exists below makes
							// a request to S3, so only the objects actually tested cost a call.
							Amazon.S3.IO.S3FileInfo gobjS3Stock = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/viewer3/RealImages", val + ".jpg");
							Amazon.S3.IO.S3FileInfo gobjS3RealT = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/RealImages", val + ".jpg");
							Amazon.S3.IO.S3FileInfo gobjS3RealR = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/viewer4/RealImages", val + ".jpg");
							Amazon.S3.IO.S3FileInfo gobjS3Heart = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/HeartImages", val + ".jpg");
							Amazon.S3.IO.S3FileInfo gobjS3Arrow = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/ArrowImages", val + ".jpg");
							Amazon.S3.IO.S3FileInfo gobjS3Assetscope = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/AssetScopeImages", val + ".jpg");
							Amazon.S3.IO.S3FileInfo gobjS3PlateT = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/PlottingImages", val + ".gif");
							Amazon.S3.IO.S3FileInfo gobjS3PlateC = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/PlottingImages", packet_no + ".gif");
							Amazon.S3.IO.S3FileInfo gobjS3VideoT = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/Mov", val + ".mp4");
							Amazon.S3.IO.S3FileInfo gobjS3VideoTR = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/viewer4/MP4_Videos", val + ".mp4");
							Amazon.S3.IO.S3FileInfo gobjS3VideoR = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/viewer3/MP4_Videos", val + ".mp4");
							
							// Joins the item's STOCK columns with spaces, using '-' for each NULL
							// grade column; single quotes in val are doubled so the pid stays
							// inside the literal. Convert.ToString turns a null or DBNull result
							// into an empty string.
							String DESCRIPTION = Convert.ToString(db.ExecuteMyScalar("SELECT (REPORT_NO + ' '+ DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) +' '+ CAST(CTS AS VARCHAR(10)) + ' '+ ISNULL(COLOR,'-') + ' ' + ISNULL(PURITY,'-') + ' ' + ISNULL(CUT,'-') +' ' +  ISNULL(POLISH,'-')  + ' ' + ISNULL(SYMM,'-') + ' ' + ISNULL(FLS,'-') + ' '+ ISNULL(LAB,'-')) AS DESCRIPTION FROM STOCK WHERE PACKET_NO='" + val.Replace("'", "''") + "'"));
							// summry becomes part of every saved file name, e.g. "P1 X 1.00 - -"
							// becomes "P1_X_1.00_-_-".
							var summry=DESCRIPTION.Replace(" ", "_");
							MainWebsite.Page_Class.ShareStock shareStock= new MainWebsite.Page_Class.ShareStock();
							
							// The if/else chain below takes the first match in order. A value
							// containing "images" or equal to "all" takes the first branch, even
							// if it also contains a comma. If downloadfile is absent,
							// Convert.ToString returns null, the first Contains throws, and the
							// outer catch empties the folder.
							using (System.Net.WebClient client = new System.Net.WebClient())
							{
								if(Convert.ToString(Request.QueryString["downloadfile"]).Contains("images") || Convert.ToString(Request.QueryString["downloadfile"]) == "all"){
									if (gobjS3RealT.Exists){
										shareStock.DownloadImage(client, urls3 + "RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real");
									}else if (gobjS3RealR.Exists){
										shareStock.DownloadImage(client, urls3 + "viewer4/RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real");
									}
									// The plotting image stored under the report number is
									// preferred; the one stored under the pid is the fallback.
									if (gobjS3PlateC.Exists){
										shareStock.DownloadImage(client, urls3 + "PlottingImages/" + packet_no + ".gif", summry, DESCRIPTION, "Plotting");
									}else if (gobjS3PlateT.Exists){
										shareStock.DownloadImage(client, urls3 + "PlottingImages/" + val + ".gif", summry, DESCRIPTION, "Plotting");
									}
									if(gobjS3Arrow.Exists)
									{
										shareStock.DownloadImage(client, urls3 + "ArrowImages/" + val + ".jpg", summry, DESCRIPTION, "Arrow");
									}
									if(gobjS3Heart.Exists)
									{
										shareStock.DownloadImage(client, urls3 + "HeartImages/" + val + ".jpg", summry, DESCRIPTION, "Heart");
									}
									if(gobjS3Assetscope.Exists)
									{
										shareStock.DownloadImage(client, urls3 + "AssetScopeImages/" + val + ".jpg", summry, DESCRIPTION, "Asset");
									}
								}else if(Convert.ToString(Request.QueryString["downloadfile"]) == "Real"){
									if (gobjS3RealT.Exists){
										shareStock.DownloadImage(client, urls3 + "RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real");
									}else if (gobjS3RealR.Exists){
										shareStock.DownloadImage(client, urls3 + "viewer4/RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real");
									}
									if(pidarrlength==1){
										// Sends one file only when a single pid was given. The
										// path assumes that ShareStock.DownloadImage saved the
										// image as Quatalor_Real_<summary>.jpg for the "Real" tag.
										DownLoadFileFromServer("Quatalor_Real_" + summry + ".jpg", System.Web.HttpContext.Current.Server.MapPath("~/Download/" + "Quatalor_Real_" + summry + ".jpg"));
									}
								}else if (Convert.ToString(Request.QueryString["downloadfile"]) == "RealImage1"){
									if (gobjS3RealT.Exists){
										shareStock.DownloadImage(client, urls3 + "RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real");
									}else if (gobjS3RealR.Exists){
										shareStock.DownloadImage(client, urls3 + "viewer4/RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real");
									}
								}else if (Convert.ToString(Request.QueryString["downloadfile"]) == "RealImage2"){
									// RealImage2 reads the viewer3 copy and tags it "Real_R", so
									// it is kept apart from the RealImage1 file.
									if (gobjS3Stock.Exists){
										shareStock.DownloadImage(client, urls3 + "viewer3/RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real_R");
									}
								}else if(Convert.ToString(Request.QueryString["downloadfile"]).ToLower() == "heart" || Convert.ToString(Request.QueryString["downloadfile"]).ToLower() == "arrow"){
									if(gobjS3Heart.Exists)
									{
										shareStock.DownloadImage(client, urls3 + "HeartImages/" + val + ".jpg", summry, DESCRIPTION, "Heart");
									}
									if(gobjS3Arrow.Exists)
									{
										shareStock.DownloadImage(client, urls3 + "ArrowImages/" + val + ".jpg", summry, DESCRIPTION, "Arrow");
									}
								}else if (Convert.ToString(Request.QueryString["downloadfile"]) == "AssetScope"){
									if (gobjS3Assetscope.Exists){
										shareStock.DownloadImage(client, urls3 + "AssetScopeImages/" + val + ".jpg", summry, DESCRIPTION, "AssetScope");
									}
									if(pidarrlength==1){
										DownLoadFileFromServer("Quatalor_AssetScope_" + summry + ".jpg", System.Web.HttpContext.Current.Server.MapPath("~/Download/" + "Quatalor_AssetScope_" + summry + ".jpg"));
									}
								}else if (Convert.ToString(Request.QueryString["downloadfile"]) == "Ploating"){
									// Only the exact value "Ploating" reaches this branch; the
									// same spelling is matched inside comma lists.
									if (gobjS3PlateC.Exists){
										shareStock.DownloadImage(client, urls3 + "PlottingImages/" + packet_no + ".gif", summry, DESCRIPTION, "Plotting");
									}else if (gobjS3PlateT.Exists){
										shareStock.DownloadImage(client, urls3 + "PlottingImages/" + val + ".gif", summry, DESCRIPTION, "Plotting");
									}
									if(pidarrlength==1){
										DownLoadFileFromServer("Quatalor_Plotting_" + summry + ".gif", System.Web.HttpContext.Current.Server.MapPath("~/Download/" + "Quatalor_Plotting_" + summry + ".gif"));
									}
								}else if (Convert.ToString(Request.QueryString["downloadfile"]).Contains(",")){
									// Example: "Heart,VideoTrader" fetches the heart and arrow
									// images, then the trader video from Mov, or from viewer4 if
									// Mov lacks it. The names stock, video, certi and images are
									// skipped here because later blocks handle them.
									string[] select = Convert.ToString(Request.QueryString["downloadfile"]).Split(',');
									var excludestring = new[] { "stock", "video","certi","images"};
									for (int j = 0; j < select.Length; j++){
										try{
											if (Array.IndexOf(excludestring, select[j]) == -1){
												if (Convert.ToString(select[j]) == "Ploating"){
													if (gobjS3PlateC.Exists){
														shareStock.DownloadImage(client, urls3 + "PlottingImages/" + packet_no + ".gif", summry, DESCRIPTION, "Plotting");
													}else if (gobjS3PlateT.Exists){
														shareStock.DownloadImage(client, urls3 + "PlottingImages/" + val + ".gif", summry, DESCRIPTION, "Plotting");
													}
												}else if(Convert.ToString(select[j]).Contains("Heart")){
													if(gobjS3Heart.Exists)
													{
														shareStock.DownloadImage(client, urls3 + "HeartImages/" + val + ".jpg", summry, DESCRIPTION, "Heart");
													}
													if(gobjS3Arrow.Exists)
													{
														shareStock.DownloadImage(client, urls3 + "ArrowImages/" + val + ".jpg", summry, DESCRIPTION, "Arrow");
													}
												}else if(Convert.ToString(select[j]).Contains("RealTrader") || Convert.ToString(select[j]).Contains("RealImage1")){
													if (gobjS3RealT.Exists){
														shareStock.DownloadImage(client, urls3 + "RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real");
													}else if (gobjS3RealR.Exists){
														shareStock.DownloadImage(client, urls3 + "viewer4/RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real");
													}
												}else if(Convert.ToString(select[j]).Contains("RealRetail") || Convert.ToString(select[j]).Contains("RealImage2")){
													if (gobjS3Stock.Exists){
														shareStock.DownloadImage(client, urls3 + "viewer3/RealImages/" + val + ".jpg", summry, DESCRIPTION, "Real_R");
													}
												}else if(Convert.ToString(select[j]).Contains("VideoTrader")){
													if (gobjS3VideoT.Exists){
														client.DownloadFile(urls3 + "Mov/" + val + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_VideoT_" + summry + ".mp4"));
													}else if (gobjS3VideoTR.Exists){
														client.DownloadFile(urls3 + "viewer4/MP4_Videos/" + val + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_VideoT_" + summry + ".mp4"));
													}
												}else if(Convert.ToString(select[j]).Contains("VideoRetail")){
													if (gobjS3VideoR.Exists){
														client.DownloadFile(urls3 + "viewer3/MP4_Videos/" + val + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_VideoR_" + summry + ".mp4"));
													}
												}else{
													// Any other name is treated as a folder prefix: "X"
													// probes <bucket>/XImages/<pid>.jpg and tags the
													// saved file "X".
													Amazon.S3.IO.S3FileInfo gobjS3Stocks = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/" + select[j] + "Images", val + ".jpg");
													if(gobjS3Stocks.Exists)
													{
														shareStock.DownloadImage(client, urls3 + select[j] + "Images/" + val + ".jpg", summry, DESCRIPTION, select[j]);
													}
												}
											}
										}catch (System.Exception){
										}
									}
								}
								// Certificates are keyed by the report number. "certiAll" fetches
								// both the TYPE_IIA and the CertiImages PDF; "certi1" fetches the
								// TYPE_IIA one; the exact value "certi" (any case) fetches the
								// CertiImages one.
								if(Convert.ToString(Request.QueryString["downloadfile"]).Contains("certi") || Convert.ToString(Request.QueryString["downloadfile"]) == "all" || Convert.ToString(Request.QueryString["downloadfile"]).Contains("certiAll")){//Downloading Certificates and others..
									try{
										Amazon.S3.IO.S3FileInfo gobjS3CertiR = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/CertiImages", packet_no + ".pdf");
										Amazon.S3.IO.S3FileInfo gobjS3CertiN = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/TYPE_IIA", packet_no + ".pdf");
										Amazon.S3.IO.S3FileInfo gobjS3CertiD = new Amazon.S3.IO.S3FileInfo(S3Client, s3Bucket + "/IIDGR_CERTI", packet_no + ".pdf");
										// An empty report number skips the certificate lookups for
										// this pid.
										if (packet_no.Length > 0){
											//Certi Download
											if(Convert.ToString(Request.QueryString["downloadfile"]).Contains("certiAll")){
												if(gobjS3CertiN.Exists){
													client.DownloadFile(urls3 + "TYPE_IIA/" + packet_no + ".pdf", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_CertiIIA_" + summry + ".pdf"));
												}
												if(gobjS3CertiR.Exists){
													client.DownloadFile(urls3 + "CertiImages/" + packet_no + ".pdf", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_Certi_" + summry + ".pdf"));
												}
											}else{
												if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("certi1")){
													if (gobjS3CertiN.Exists){
														client.DownloadFile(urls3 + "TYPE_IIA/" + packet_no + ".pdf", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_CertiIIA_" + summry + ".pdf"));
														// Sends the TYPE_IIA PDF on its own only for the
														// exact value "certi1" with one pid; pidarrlength<2
														// means the same as ==1 here, because a non-empty
														// pid splits into at least one element.
														if (Convert.ToString(Request.QueryString["downloadfile"]) == "certi1" && pidarrlength<2){
															DownLoadFileFromServer("Quatalor_CertiIIA_" + summry + ".pdf", System.Web.HttpContext.Current.Server.MapPath("~/Download/" + "Quatalor_CertiIIA_" + summry + ".pdf"));
														}
													}
												}
												if (Convert.ToString(Request.QueryString["downloadfile"]).ToLower() == "certi"){
													if (gobjS3CertiR.Exists){
														client.DownloadFile(urls3 + "CertiImages/" + packet_no + ".pdf", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_Certi_" + summry + ".pdf"));
													}
													// The file on disk is Quatalor_Certi_<summary>.pdf,
													// but the browser is offered the name <summary>.pdf.
													if (Convert.ToString(Request.QueryString["downloadfile"]) == "certi" && pidarrlength == 1){
														DownLoadFileFromServer(summry + ".pdf", System.Web.HttpContext.Current.Server.MapPath("~/Download/" + "Quatalor_Certi_" + summry + ".pdf"));
													}
												}
											}
										}
									}catch (Exception){
										// Any failure in the certificate step skips the video step
										// below for this pid and moves on to the next one.
										continue;
                                    }
                                }
								// The ToLower test also matches "VideoTrader" and "VideoRetail".
								// Comma lists are excluded because the comma branch above has
								// already fetched their videos.
								if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("video") ||Convert.ToString(Request.QueryString["downloadfile"]) == "all" || Convert.ToString(Request.QueryString["downloadfile"]).ToLower().Contains("video")){
									if(!Convert.ToString(Request.QueryString["downloadfile"]).Contains(",")){ 
										try{
											// videoJson and VideoRetail fetch only the viewer3
											// retail video; it is sent on its own when exactly one
											// pid was given.
											if (Convert.ToString(Request.QueryString["downloadfile"]) == "videoJson" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoRetail"){
												try{
													var isRedion=false;
													if (gobjS3VideoR.Exists){
														isRedion =true;
														client.DownloadFile(urls3 + "viewer3/MP4_Videos/" + val + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_VideoR_" + summry + ".mp4"));
													}
													
													if ((isRedion) && pidarrlength == 1){
														if (Convert.ToString(Request.QueryString["downloadfile"]) == "videoJson" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoRetail"){
															DownLoadFileFromServer(summry + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/" + "Quatalor_VideoR_" + summry + ".mp4"));
														}
													}
												}catch (Exception){
												}
											}else{
												// Other video values try the trader video from Mov,
												// then viewer4, then fall back to the viewer3 retail
												// video saved under the VideoR name. Only "video" or
												// "VideoTrader" with one pid sends the result
												// directly.
												var isTrader = false;
												if (gobjS3VideoT.Exists){
													isTrader=true;
													client.DownloadFile(urls3 + "Mov/" + val + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_VideoT_" + summry + ".mp4"));
													if (pidarrlength == 1 && (Convert.ToString(Request.QueryString["downloadfile"]) == "video" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoTrader")){
														if ((isTrader)){
															DownLoadFileFromServer(summry + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/" + "Quatalor_VideoT_" + summry + ".mp4"));
														}
													}
												}else if (gobjS3VideoTR.Exists){
													isTrader=true;
													client.DownloadFile(urls3 + "viewer4/MP4_Videos/" + val + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_VideoT_" + summry + ".mp4"));
													if (pidarrlength == 1 && (Convert.ToString(Request.QueryString["downloadfile"]) == "video" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoTrader")){
														if ((isTrader)){
															DownLoadFileFromServer(summry + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/" + "Quatalor_VideoT_" + summry + ".mp4"));
														}
													}
												}else if (gobjS3VideoR.Exists){
													isTrader=true;
													client.DownloadFile(urls3 + "viewer3/MP4_Videos/" + val + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/Quatalor_VideoR_" + summry + ".mp4"));
													if (pidarrlength == 1){
														if (Convert.ToString(Request.QueryString["downloadfile"]) == "video" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoTrader"){
															if ((isTrader)){
																DownLoadFileFromServer(summry + ".mp4", System.Web.HttpContext.Current.Server.MapPath("~/Download/" + "Quatalor_VideoR_" + summry + ".mp4"));
															}
														}
													}
												}
											}
										}catch (System.Exception){
										}
									}
								}
							}
						}
						// Runs once after every pid is handled, so one stock sheet covers all of
						// them.
						if(Convert.ToString(Request.QueryString["downloadfile"]).Contains("STOCK") || Convert.ToString(Request.QueryString["downloadfile"]).Contains("stock")|| Convert.ToString(Request.QueryString["downloadfile"]) == "all"){
							try{
								// If the session has no USER_ID, a fixed id is passed to
								// EmailStock instead.
								var userID= HttpContext.Current.Session["USER_ID"]!=null? HttpContext.Current.Session["USER_ID"].ToString():"15";
								
								// Example: pid "A1,B2" gives Mix_Stock "'A1,B2'", and the next
								// line turns that into " AND S.PACKET_NO IN (''A1'',''B2'')", with
								// the quotes doubled.
								var Mix_Stock = "'" + string.Join(",", Array.ConvertAll(pidArr, p => p.Replace("'", "''''"))) + "'";
								var stk = " AND S.PACKET_NO IN ('" + Mix_Stock.Replace(",","'',''") + "')";
								var file=MainWebsite.Page_Class.EmailUtility.EmailStock(userID, "", stk, "");
								// EmailStock's result may end in commas; these are trimmed before
								// the file path is checked.
								var filePath = file.TrimEnd(',');
								if (File.Exists(filePath)){
									var currentFileName = filePath.Split('\\');
									// The copy is read from ~/Stock using only the last path
									// segment of the returned path, so the file must also be
									// present there under that name.
									File.Copy(System.Web.HttpContext.Current.Server.MapPath("~/Stock")+"\\"+currentFileName[currentFileName.Length-1].ToString(), System.Web.HttpContext.Current.Server.MapPath("~/Download/" + currentFileName[currentFileName.Length-1].ToString()));
									// Only the exact lower-case "stock" sends the sheet on its
									// own; "STOCK" or "all" leave it in the folder for the zip.
									if (Convert.ToString(Request.QueryString["downloadfile"]) == "stock"){
										DownLoadFileFromServer(currentFileName[currentFileName.Length-1].ToString(), System.Web.HttpContext.Current.Server.MapPath("~/Download/" + currentFileName[currentFileName.Length-1].ToString()));
									}
								}
							}catch{
							}
						}		
					}
					// A single-file send has already emptied the folder of files, so normally only
					// multi-file requests reach the zip step.
					if(System.IO.Directory.GetFiles(System.Web.HttpContext.Current.Server.MapPath("~/Download/")).Length!=0){
						// The whole ~/Download folder goes into the archive under a top-level
						// folder named after it.
						result.AddDirectory(di.FullName, di.Name);
						Response.Clear();
						// With buffering off, the zip is streamed straight to the client as it is
						// written.
						Response.BufferOutput = false;				
						string zipName = string.Format("Zip_{0}.zip", "RallerexInventory");
						Response.ContentType = "application/zip";
						Response.AddHeader("content-disposition", "attachment; filename=" + zipName);
						result.Save(Response.OutputStream);
						// The folder is cleared only after Save, because the zip reads the files
						// while it writes.
						foreach (System.IO.FileInfo fi in di.GetFiles()){
							fi.Delete();
						}
						foreach (System.IO.DirectoryInfo subDirectories in di.GetDirectories()){
							subDirectories.Delete(true);
						}
						Response.Flush();
						Response.End();
					}else{
						// Passing false to Redirect does not end the request here; the finally
						// block still releases the lock.
						Response.Redirect(Request.UrlReferrer != null ? Request.UrlReferrer.AbsolutePath : "~/", false);
					}
				}else{
					Response.Redirect(Request.UrlReferrer != null ? Request.UrlReferrer.AbsolutePath : "~/", false);
				}
			}
		}
		catch (Exception){
			// On any failure, files and subfolders in ~/Download are removed so that the next
			// request starts from an empty folder.
			foreach (System.IO.FileInfo fi in di.GetFiles()){
                fi.Delete();
            }
            foreach (System.IO.DirectoryInfo subDirectories in di.GetDirectories()){
                subDirectories.Delete(true);
            }
		}
		finally{
			System.Threading.Monitor.Exit(DownloadFolderLock);
		}
	}
	 
	//Downloading & Delete code
	public void DownLoadFileFromServer(string fileName, string FilePath){
		// Replaces whatever has been buffered with the one file at FilePath, offered under
		// fileName, then closes the response and clears ~/Download. Page_Load keeps running
		// afterwards and finds the folder empty.
		try{
			System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.Web.HttpContext.Current.Server.MapPath("~/Download/"));
            Response.Clear();
            // fileName is only the name the browser shows; the file that is read comes from
            // FilePath.
            Response.AppendHeader("content-disposition", "attachment; filename=" + fileName);
            Response.ContentType = "application/octet-stream";
            Response.WriteFile(FilePath);
            Response.Flush();
            Response.Close();
            // Removes every file the request gathered, including the one just sent, so no zip is
            // built later.
            DeleteFileFromServer();
		} catch (Exception){
            // If sending fails, the files are still removed, but subfolders are left in place.
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.Web.HttpContext.Current.Server.MapPath("~/Download/"));
            foreach (System.IO.FileInfo fi in di.GetFiles()){
                fi.Delete();
            }
		}
	}
	
	/// <summary>
	/// Deletes the files directly in ~/Download; subfolders and their contents are kept.
	/// </summary>
	public void DeleteFileFromServer(){
		try {
			System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.Web.HttpContext.Current.Server.MapPath("~/Download/"));
			foreach (System.IO.FileInfo fi in di.GetFiles()){
				fi.Delete();
			}
		} catch (Exception){
			// Retries the same deletion once; an exception here goes back to the caller's catch.
			System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.Web.HttpContext.Current.Server.MapPath("~/Download/"));
			foreach (System.IO.FileInfo fi in di.GetFiles()){
				fi.Delete();
			}
		}
	}
}
