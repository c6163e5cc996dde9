/*
 * Accepts a request to send one outgoing (MT) message, checks it step by step, pushes it through
 * MIDENO_APIBC.pushMT, and records the outcome whatever it was. Each failed check sets retString
 * and param.MTStatus to the same code. Afterwards the MO status is updated through MIDENO_APIDAC
 * and an MT log row is written, plus an exception row for any status other than 200. The reply is
 * a three-field line: msisdn, MT ID and status on success, or two empty fields and the code
 * otherwise.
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
using Business.Entities;
using MIDENO.Business.Components;

namespace MIDENO.API
{
    public partial class SendMT : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //skip whitelist setting
            string skipWhitelist = ConfigurationManager.AppSettings["skipWhitelist"];

            String logpath = System.Web.HttpContext.Current.Request.PhysicalApplicationPath + "\\Log\\";
            
            // This is the default reply. It stays "500" when an exception is caught, and on the
            // push path also when the logging steps below do not complete.
            String retString = "500";

            try
            {
                //check userid/password/type/Msisdn/msg/shortcode/telcoID/keyword/seckey/mo id
                APIparam param = new APIparam();
                MIDENO_APIBC pageBC = new MIDENO_APIBC();
                MIDENO_APIDAC pageDAC = new MIDENO_APIDAC();

                param.MTUser = Request.Params["userid"];        //userid
                param.MTPass = Request.Params["password"];      // password     - send to API Class to validate, send to push api to validate
                param.MTType = Request.Params["type"];          // type         - just to get 
                param.Msisdn = Request.Params["msisdn"];        // msisdn       - push api
                param.MTmsg = Request.Params["text"];           // mt msg       - push api (push param No.3)
                param.Shortcode = Request.Params["shortcode"];  // shortcode    - push api
                param.TelcoID = Request.Params["telcoid"];      // telcoid      - push api param No.8
                param.Keyword = Request.Params["keyword"];              // keyword      - push api (push param No 9)
                param.SecKey = Request.Params["secKey"];                // seckey       - just to get 
                param.MTcharge = Request.Params["charge"];     // mt chare     - push api (push param No.5-Pay Sms,push param No 11-numberKeyword)

                param.MOID = Request.Params["moid"];
                param.MTPrice = Request.Params["price"];
                param.MOStatus = Request.Params["valid"];

                // Every value read above except secKey must be non-empty. Any gap gives 400, and
                // so does a valid value other than "0" or "1".
                if (param.MTUser != "" && param.MTUser != null && param.MTPass != "" && param.MTPass != null && param.MTType != "" &&
                    param.MTType != null && param.Msisdn != "" && param.Msisdn != null && param.MTmsg != "" && param.MTmsg != null && param.Shortcode != "" &&
                    param.Shortcode != null && param.TelcoID != "" && param.TelcoID != null && param.Keyword != "" && param.Keyword != null && param.MTcharge != "" &&
                    param.MTcharge != null && param.MOID != "" && param.MOID != null && param.MTPrice != "" && param.MTPrice != null && param.MOStatus != "" &&
                    param.MOStatus != null )
                {
                    if (param.MOStatus == "0" || param.MOStatus == "1")
                    {
                        // Credentials are checked twice: first by chkSendMTUserPass (logged as
                        // "config"), then, once getKeyID has succeeded, by getMISUserPass (logged
                        // as "db"). Either credential failure gives 401, while a failed getKeyID
                        // gives 400.
                        if (pageBC.chkSendMTUserPass(param.MTUser, param.MTPass))
                        {
                            if (pageDAC.getKeyID(param))
                            {
                                
                                if (pageBC.getMISUserPass(param))
                                {
                                    Boolean flagToPassWL = true;
                                    if (!string.IsNullOrEmpty(skipWhitelist) &&
                                        skipWhitelist == "0")
                                    {
                                        flagToPassWL = pageBC.CheckWhitelist(param.Msisdn);
                                    }
                                    if (flagToPassWL)
                                    {
                                        // This path sets neither retString nor MTStatus. The
                                        // status and MTID read by the logging below are whatever
                                        // pushMT leaves in param.
                                        pageBC.pushMT(param);
                                    }
                                    else
                                    {
                                          CommonLogger.LogErrorLine("WhitelistError.txt", logpath, DateTime.Now.ToString() + " " + param.Msisdn + " Not Whitelisted.");
                                          retString = "417";
                                          param.MTStatus = "417";
                                    }    
                                }
                                else
                                {
                                    CommonLogger.LogErrorLine("InvalidPass.txt", logpath, System.DateTime.Now.ToString() + "db");
                                    retString = "401";
                                    param.MTStatus = "401";
                                }

                            }
                            else
                            {
                                retString = "400";
                                param.MTStatus = "400";

                            }
                        }
                        else
                        {
                            CommonLogger.LogErrorLine("InvalidPass.txt", logpath, System.DateTime.Now.ToString()+"config");
                            retString = "401";
                            param.MTStatus = "401";
                        }
                    }
                    else
                    {
                        retString = "400";
                        param.MTStatus = "400";
                    }
                }
                else
                {
                    retString = "400";
                    param.MTStatus = "400";
                }

                // This runs for every request that got this far, rejected or sent, so failures are
                // recorded too. If the MO update fails, nothing is logged and the bare code is
                // returned.
                if (pageDAC.updateMOStatus(param))
                {
                    if (!string.IsNullOrEmpty(param.MTmsg))
                    {
                        // Single quotes are doubled for the log insert. This happens after pushMT,
                        // so the sent text keeps its original quotes.
                        param.MTmsg = param.MTmsg.Replace("'", "''");
                    }
                    // Called again because a request rejected before the earlier getKeyID check
                    // has not had its key looked up yet.
                    pageDAC.getKeyID(param);

                    InputValidator validator = new InputValidator();
                    // A price that IsNumeric rejects is replaced by "0" before logging, so the MT
                    // log always receives a number.
                    if (!validator.IsNumeric(param.MTPrice))
                    {
                        param.MTPrice = "0";
                    }
                    if (pageDAC.insertMTlog(param))
                    {
                        if (param.MTStatus != "200")
                        {
                            // The ",,code" reply is built only when the exception row is written.
                            // Otherwise retString keeps the bare code and the final line adds the
                            // commas.
                            if (pageDAC.insertExceptionlog(param))
                            {
                                retString = ",," + param.MTStatus;

                            }
                        }
                        else
                        {
                            retString = param.Msisdn + "," + param.MTID + "," + param.MTStatus;
                        }
                    }
                }

                
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("SendMT.txt", ex);
            }
            // Prefixes ",," to bare codes, so "401" goes out as ",,401", while a success line such
            // as msisdn,MTID,200 is sent unchanged.
            Response.Write(retString.Contains(",") ? retString : ",," + retString);
        }
    }
}
