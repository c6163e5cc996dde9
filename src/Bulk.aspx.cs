/*
 * Accepts a bulk SMS request over HTTP. It copies the request values into a MIDENO_PushAPI object,
 * hands that object to MIDENO_PushAPIBC.ProcessBulkSMS, and writes whatever string that returns as
 * the response body. Any exception is written to a daily log file and answered with ",,500", the
 * same two-empty-fields-then-status shape the other endpoints use for failures.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common.Business.Components;
using MIDENO.Business.Data;
using Business.Entities;
using MIDENO.Business.Components;

namespace MIDENO.API
{
    public partial class Bulk : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                MIDENO_PushAPI info = new MIDENO_PushAPI();
                MIDENO_PushAPIBC infoBC;
                try
                {
                    // Request.Params searches the query string, form, cookies and server
                    // variables, so each field may arrive by GET or POST. Absent fields stay null
                    // and are passed on without any check on this page.
                    info.UserID = Request.Params["userid"];
                    info.Password = Request.Params["password"];

                    info.Msisdn = Request.Params["msisdn"];
                    info.ShortCode = Request.Params["shortcode"];
                    info.Text = Request.Params["text"];

                    info.Type = Request.Params["type"];
                    info.CampaignID = Request.Params["campaignID"];
                    info.DeptCode = Request.Params["deptCode"];
                    info.Keyword = Request.Params["keyword"];
                    info.Priority = Request.Params["priority"];
                    info.GroupID = Request.Params["group"];
                }
                catch (Exception ex)
                {
                    DateTime dt = DateTime.Now;

                    CommonLogger.LogToFile("MIDENO_PushAPI" + dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString(), ex);
                    Response.Write(",,500");
                    return;
                }
                infoBC = new MIDENO_PushAPIBC();
                Response.Write(infoBC.ProcessBulkSMS(info));
            }
            catch (Exception ex)
            {
                DateTime dt = DateTime.Now;
                CommonLogger.LogToFile("MIDENO_PushAPI" + dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString() + ".txt", ex);
                Response.Write(",,500");
            }
        }
    }
}
