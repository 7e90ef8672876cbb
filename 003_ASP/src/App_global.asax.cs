/*
 * Configures a web application at startup: it loads the web connection string, creates the shared
 * data-access object, starts five repeating background timers that each call a notification or
 * status routine, and registers the Web API controller filter and route. Each request then sets
 * its thread culture from a cookie or falls back to en-US. Session events keep an application-wide
 * visitor counter and check that a session carries LOG_ID and USER_ID. A session that ends with
 * both values present records a log entry.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Routing;
using System.Web.Http;
using System.Web.Http.WebHost;
using System.Timers;
using System.Web.Configuration;
using System.Configuration;




using MainWebsite.DataClass;






namespace ASP
{
    [System.Runtime.CompilerServices.CompilerGlobalScope]
    public class global_asax : System.Web.HttpApplication
    {
        protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)((object)this.Context.Profile); } }






















        /// <summary>
        /// Instance field, so each HttpApplication instance the runtime creates builds its own
        /// database object.
        /// </summary>
        MainWebsite.PribevioSqlDB pribevioSqlDB = new MainWebsite.PribevioSqlDB();
        /// <summary>
        /// Static, so every application instance and request shares the one DataContent created in
        /// Application_Start.
        /// </summary>
        public static iDataContent iData;


        void Application_Start(object sender, EventArgs e)
        {
            // Code that runs on application startup
            Application["NoOfVisitors"] = 0;

            // The connection string is stored in a static field before DataContent is constructed
            // on the next line.
            MainWebsite.DataClass.DataContent.WebConnString = System.Convert.ToString(System.Configuration.ConfigurationManager.ConnectionStrings["WebConnectionString"]);
            iData = new DataContent();


            // 1 CHECK QUOTE STATUS
            System.Timers.Timer newTimer = new System.Timers.Timer();
            // 2 minutes gives 120000 ms, and AutoReset repeats the event at that interval until
            // the timer is disabled.
            newTimer.Interval = System.TimeSpan.FromMinutes(2).TotalMilliseconds;
            newTimer.AutoReset = true;
            var c = HttpContext.Current;
            newTimer.Elapsed += delegate
            {
                // Elapsed runs on a thread-pool thread with no HttpContext, so the context
                // captured at startup is put back for code that reads HttpContext.Current.
                HttpContext.Current = c;
                MainWebsite.BuyBidAndQuote.CheckQuoteSTATUS();
            };
            newTimer.Enabled = true;



            // 2 UN HOLD STONE
            System.Timers.Timer newTimer1 = new System.Timers.Timer();
            // Fires every 60000 ms without restoring HttpContext.Current, unlike the quote-status
            // timer.
            newTimer1.Interval = System.TimeSpan.FromMinutes(1).TotalMilliseconds;
            newTimer1.AutoReset = true;
            newTimer1.Elapsed += delegate
            {                
                MainWebsite.HoldStone.checkunholdstone();
            };
            newTimer1.Enabled = true;


            // 3 PENDING STONES NOTIFICATION TO SALES PERSON
            System.Timers.Timer newTimer2 = new System.Timers.Timer();
            newTimer2.Interval = System.TimeSpan.FromMinutes(5).TotalMilliseconds;
            newTimer2.AutoReset = true;
            newTimer2.Elapsed += delegate
            {
                MainWebsite.QuameVikEvveMexStoneNotification.SendNotification_For_Pending_Stones_ToSalesPerson();
            };
            newTimer2.Enabled = true;


            // 4 CONSIGNMENT STONES CROSS ESTI. TIME AND NOTIFICATION
            System.Timers.Timer newTimer3 = new System.Timers.Timer();
            // 24 hours is 86400000 ms, so the first run comes a full day after startup, not at
            // startup.
            newTimer3.Interval = System.TimeSpan.FromHours(24).TotalMilliseconds;
            newTimer3.AutoReset = true;
            newTimer3.Elapsed += delegate
            {
                MainWebsite.Consignment_List_Notification.Consignment_Stones_Cross_Estimate_Time_ToSalesPerson();
            };
            newTimer3.Enabled = true;




            // 5 SEND EXCLUSIVE STONES LIST
            System.Timers.Timer newTimer4 = new System.Timers.Timer();
            newTimer4.Interval = System.TimeSpan.FromHours(24).TotalMilliseconds;
            newTimer4.AutoReset = true;
            newTimer4.Elapsed += delegate
            {
                MainWebsite.ExclusiveStonesNotification.SendExclusiveStonesList();
            };
            newTimer4.Enabled = true;





            // Web API only treats a type as a controller if it is non-abstract, implements
            // IHttpController and has a name ending in "Controller".
            GlobalConfiguration.Configuration.Services.Replace(typeof(System.Web.Http.Dispatcher.IHttpControllerTypeResolver), new System.Web.Http.Dispatcher.DefaultHttpControllerTypeResolver(t => t.Name.EndsWith("Controller") && !t.IsAbstract && typeof(System.Web.Http.Controllers.IHttpController).IsAssignableFrom(t)));
            // The action is part of the URL, so a path of the form api/X/Y resolves with id
            // omitted.
            RouteTable.Routes.MapHttpRoute(
            name: "DefaultApi",
            routeTemplate: "api/{controller}/{action}/{id}",
            defaults: new { id = System.Web.Http.RouteParameter.Optional }
        );
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {           

            // CHECK AND SET LANGUAGE 
            if (Request.Cookies["CultureInfo"] != null && Request.Cookies["CultureInfo"].Value != null)
            {
                // The cookie must hold a culture name such as fr-FR; the same value sets both UI
                // resources and number and date formatting.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(System.Convert.ToString(Request.Cookies["CultureInfo"].Value));
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(System.Convert.ToString(Request.Cookies["CultureInfo"].Value));
            }
            else
            {
                // With no cookie, or a cookie with no value, both cultures fall back to en-US.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            }
        }



        /// <summary>
        /// Application state holds the counter as a boxed int, so the cast relies on
        /// Application_Start having set it to 0.
        /// </summary>
        void Session_Start(object sender, EventArgs e)
        {
            // Code that runs when a new session is started
            Application["NoOfVisitors"] = (int)Application["NoOfVisitors"] + 1;

            // A session missing either login key while the forms-auth cookie still authenticates
            // the user is treated as stale.
            if (Session["LOG_ID"] == null || Session["USER_ID"] == null)
            {               
                if (HttpContext.Current.Request.IsAuthenticated)
                {
                    // Clearing the auth cookie first stops the redirected request from being seen
                    // as authenticated again.
                    FormsAuthentication.SignOut();                 
                    FormsAuthentication.RedirectToLoginPage("login.aspx");
                    // Ends the response at once so nothing else runs for this request after the
                    // redirect.
                    HttpContext.Current.Response.End();
                }
            }
        }

        void Session_End(object sender, EventArgs e)
        {
            // Code that runs when a session ends.
            // Note: The Session_End event is raised only when the sessionstate mode
            // is set to InProc in the Web.config file. If session mode is set to StateServer
            // or SQLServer, the event is not raised.

            MainWebsite.Entity.UserLogInfo _userLogInfo = new MainWebsite.Entity.UserLogInfo();
            // Logs only when both keys exist; LOG_ID becomes the record's SrNo.
            if (Session["LOG_ID"] != null && Session["USER_ID"] != null)
            {
                _userLogInfo.SrNo = System.Convert.ToInt64(Session["LOG_ID"]);
                _userLogInfo.User_Log(1, "WEBSITE");
            }

            // Lock keeps other requests from writing Application state during the reset.
            Application.Lock();
            Application["NoOfVisitors"] = 0;
            Application.UnLock();
        }

        void Application_End(object sender, EventArgs e)
        {
            //  Code that runs on application shutdown
            WebHttpJsonBehavior.CloseAll();
            // Runs after CloseAll, resetting the counter under the same lock as Session_End.
            Application.Lock();
            Application["NoOfVisitors"] = 0;
            Application.UnLock();
        }

        void Application_Error(object sender, EventArgs e)
        {
            // Code that runs when an unhandled error occurs

        }
    }
}
