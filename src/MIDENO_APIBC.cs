/*
 * Business rules for the SMS gateway: credential checks against app settings or the apiuser table,
 * a whitelist lookup, and posting an MT to the configured push URL. ProcessBulkSMS validates a
 * bulk request, authenticates it in the database and maps it to an APIparam. It then pushes the
 * message through pushMT and logs it with insertBulkLog. The outcome becomes a comma-separated
 * reply of msisdn, MT id and status, or two empty fields followed by the status.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;
using Business.Entities;
using MIDENO.Business.Data;

namespace MIDENO.Business.Components
{
    public class MIDENO_APIBC
    {
        public Boolean chkMORetriavalUserPass(String user, String pass)
        {
            return user == ConfigurationManager.AppSettings["MOUser"] && pass == ConfigurationManager.AppSettings["MOPass"];
        }

        public Boolean chkSendMTUserPass(String user, String pass)
        {
            return user == ConfigurationManager.AppSettings["MTUser"] && pass == ConfigurationManager.AppSettings["MTPass"];
        }

        public Boolean getMISUserPass(APIparam param)
        {
            return new MIDENO_PushAPIDAC().getMIDENOUserPass(param.MTUser, param.MTPass);
        }

        public Boolean CheckWhitelist(String msisdn)
        {
            // Any matching row gives a non-null value and true; no row gives null and false.
            return MIDENO_APIDAC.ExecuteScalar("select 1 from whitelist where msisdn = @p0", msisdn) != null;
        }

        public void pushMT(APIparam param)
        {
            NameValueCollection values = new NameValueCollection();
            values.Add("userid", param.MTUser);
            values.Add("password", param.MTPass);
            values.Add("msisdn", param.Msisdn);
            values.Add("text", param.MTmsg);
            values.Add("shortcode", param.Shortcode);
            values.Add("charge", param.MTcharge);
            values.Add("telcoid", param.TelcoID);
            values.Add("keyword", param.Keyword);
            using (WebClient client = new WebClient())
            {
                try
                {
                    // The response body, decoded as UTF-8, is taken as the MT id, and any answer
                    // without an HTTP error counts as status 200.
                    param.MTID = Encoding.UTF8.GetString(client.UploadValues(ConfigurationManager.AppSettings["pushURL"], values));
                    param.MTStatus = "200";
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // An HTTP error such as 404 becomes "404" and MTID keeps its earlier value. A
                    // WebException without a response, or any other exception, is not caught and
                    // reaches the caller.
                    param.MTStatus = ((int)((HttpWebResponse)ex.Response).StatusCode).ToString();
                }
            }
        }
    }

    public class MIDENO_PushAPIBC
    {
        public String ProcessBulkSMS(MIDENO_PushAPI info)
        {
            if (String.IsNullOrEmpty(info.UserID) || String.IsNullOrEmpty(info.Password) || String.IsNullOrEmpty(info.Msisdn)
                || String.IsNullOrEmpty(info.ShortCode) || String.IsNullOrEmpty(info.Text))
            {
                // Example: a missing Text gives ",,400" before the database is touched.
                return ",,400";
            }
            MIDENO_PushAPIDAC infoDAC = new MIDENO_PushAPIDAC();
            if (!infoDAC.getMIDENOUserPass(info.UserID, info.Password))
            {
                return ",,401";
            }
            APIparam param = new APIparam { MTUser = info.UserID, MTPass = info.Password, Msisdn = info.Msisdn, MTmsg = info.Text, Shortcode = info.ShortCode, Keyword = info.Keyword };
            // pushMT fills MTID and MTStatus, which insertBulkLog and the reply below read; the
            // log row is written whatever the status.
            new MIDENO_APIBC().pushMT(param);
            infoDAC.insertBulkLog(info, param);
            // Example: success for 60123456789 with MT id 77 gives "60123456789,77,200", while a
            // 500 from the push URL gives ",,500".
            return param.MTStatus == "200" ? info.Msisdn + "," + param.MTID + "," + param.MTStatus : ",," + param.MTStatus;
        }
    }
}
