/*
 * Renders a Reporting Services report as a PDF for one campaign, department and day, saves it to a
 * configured folder, and answers with a status code only. Requests pass three gates in order,
 * tracked by isValid so that exactly one code is written: required parameters (400), credentials
 * via MIDENO_PushAPIDAC.getMIDENOUserPass (401), then rendering. The report server address,
 * service account, report path and output folder all come from appSettings. Any exception,
 * including a report server failure, is logged to a daily file and answered with ",,500".
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common.Business.Components;
using MIDENO.Business.Data;
using MIDENO.API.RS;
using System.IO;
using System.Net;

namespace MIDENO.API
{
    public partial class EmailNotif : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //for report viewer
            try
            {
                Boolean isValid = true;

                // The length check keeps the three Substring calls below in range. Characters past
                // the eighth are ignored for the report but are kept in the file name.
                if (string.IsNullOrEmpty(Request.Params["userid"]) || string.IsNullOrEmpty(Request.Params["password"]) || string.IsNullOrEmpty(Request.Params["date"])
                    || string.IsNullOrEmpty(Request.Params["campaignID"]) || string.IsNullOrEmpty(Request.Params["deptCode"]) || Request.Params["date"].Length < 8)
                {
                    Response.Write(",,400");
                    isValid = false;
                }

                MIDENO_PushAPIDAC pageDAC = new MIDENO_PushAPIDAC();
                if (isValid)
                {
                    if (!pageDAC.getMIDENOUserPass(Request.Params["userid"], Request.Params["password"]))
                    {
                        Response.Write(",,401");
                        isValid = false;
                    }

                }
                if (isValid)
                {
                    ReportExecutionService rsExec = new ReportExecutionService();
                    // The report service is called with the configured account, not the identity
                    // of the web request.
                    rsExec.Credentials = new System.Net.NetworkCredential(ConfigurationManager.AppSettings["reportingUser"], ConfigurationManager.AppSettings["reportingPassword"], ConfigurationManager.AppSettings["reportingDomain"]);

                    rsExec.Url = ConfigurationManager.AppSettings["reportingURL"];

                    // Render arguments 
                    string reportPath = ConfigurationManager.AppSettings["reportPath"];
                    //report path in reporting server

                    string format = "PDF";
                    string devInfo = @"<DeviceInfo><Toolbar>False</Toolbar></DeviceInfo>";

                    // Prepare report parameter. 
                    string historyID = null;
                    string[] streamIDs = null;
                    string mimeType = null;
                    string encoding = null;
                    string extension = null;
                    Warning[] warnings = null;

                    // The four names must match the parameters defined on the report, and each
                    // Value is a string, so the dates are built as text.
                    ParameterValue[] parameters = new ParameterValue[4];
                    parameters[0] = new ParameterValue();
                    parameters[0].Name = "campaign";
                    parameters[0].Value = Request.Params["campaignID"];

                    parameters[1] = new ParameterValue();
                    parameters[1].Name = "deptCode";
                    parameters[1].Value = Request.Params["deptCode"];

                    parameters[2] = new ParameterValue();
                    parameters[2].Name = "StartMTDate";

                    // The date is read as DDMMYYYY: the first two characters are the day, the next
                    // two the month and the last four the year. They are reassembled as YYYY-MM-DD
                    // with start and end times that span the whole day.
                    string givenDate = Request.Params["date"];
                    string dateString = givenDate.Substring(0, 2);
                    string monthString = givenDate.Substring(2, 2);
                    string yearString = givenDate.Substring(4, 4);

                    parameters[2].Value = yearString + "-" + monthString + "-"+ dateString+ " 00:00:00.000";
                    parameters[3] = new ParameterValue();
                    parameters[3].Name = "EndMTDate";

                    parameters[3].Value = yearString + "-" + monthString + "-" + dateString + " 23:59:59.000";

                    // Load the selected report. 
                    ExecutionHeader eh = new ExecutionHeader();

                    // The header is attached before LoadReport, which fills in the execution ID.
                    // That ID ties the following SetExecutionParameters and Render calls to the
                    // same report execution.
                    rsExec.ExecutionHeaderValue = eh;
                    rsExec.LoadReport(reportPath, historyID);

                    rsExec.SetExecutionParameters(parameters, "en-us");

                    // Render the report. 
                    byte[] results = rsExec.Render(format, devInfo, out extension, out encoding, out mimeType, out warnings, out streamIDs);

                    // Path.GetInvalidFileNameChars includes the directory separators, so a date,
                    // campaign or department containing a slash is answered with 400 and no file
                    // is written.
                    string fileName = givenDate + "_" + Request.Params["campaignID"] + "_" + Request.Params["deptCode"] + ".pdf";
                    if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    {
                        Response.Write(",,400");
                    }
                    else
                    {
                        // The folder setting is concatenated directly, so it must end with a path
                        // separator. File.Create overwrites an existing file, so a repeat request
                        // for the same date, campaign and department replaces the earlier PDF.
                        FileStream stream = File.Create(ConfigurationManager.AppSettings["emailNotify_bin"] + fileName);
                        stream.Write(results, 0, results.Length);
                        stream.Close();

                        Response.Write(",,200");
                    }
                }
            }
            catch (Exception ex)
            {
                DateTime dt = DateTime.Now;
                CommonLogger.LogToFile("MIDENO_EmailNotif" + dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString() + ".txt", ex);
                Response.Write(",,500");
            }
        }
    }
}
