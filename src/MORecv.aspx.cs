/*
 * Hands out one incoming (MO) message record per call to an authenticated client. After the
 * credentials pass MIDENO_APIBC.chkMORetriavalUserPass, MIDENO_APIDAC.retrieveMO fills an APIparam
 * with a record and updateMOProcessedFlag marks it. Only when both succeed is the record written
 * as a single comma-separated line.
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
    public partial class MORecv : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            String retString;

            String userid = Request.Params["userid"];
            String password = Request.Params["password"];
            MIDENO_APIBC infoBC = new MIDENO_APIBC();
            // Missing or empty credentials give 400, rejected ones 401, no record -1, and a failed
            // flag update 500, each sent as ",,code".
            if (userid != "" && userid != null && password != "" && password != null)
            {
                if (infoBC.chkMORetriavalUserPass(userid, password))
                {
                    APIparam info = new APIparam();
                    MIDENO_APIDAC infoDAC = new MIDENO_APIDAC();
                    if (infoDAC.retrieveMO(info))
                    {
                        if (infoDAC.updateMOProcessedFlag(info))
                        {
                            // The stored date text is parsed and rewritten as yyyy-MM-dd HH:mm:ss
                            // so every reply uses one format. An unparsable value throws out of
                            // Page_Load.
                            info.MOdate = Convert.ToDateTime(info.MOdate).ToString("yyyy-MM-dd HH:mm:ss");
                            retString = info.Msisdn + "," +info.MOmsg + "," + info.MOdate + "," + info.Shortcode+","+info.MOID+","+info.TelcoID;
                        }
                        else
                        {
                            retString = ",,500";
                        }
                    }
                    else
                    {
                        //retrieve fail - no record
                        retString = ",,-1";
                    }
                }
                else
                {
                    retString = ",,401";
                }
            }
            else
            {
                retString = ",,400";
            }
            Response.Write(retString);
        }
    }
}
