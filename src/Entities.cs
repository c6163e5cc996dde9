/*
 * Plain property bags passed between the pages, the business components and the data-access code;
 * every value, including ids, prices and statuses, is held as a string.
 */
namespace Business.Entities
{
    /// <summary>
    /// Carries one message exchange: retrieveMO fills the MO fields, pushMT sends the MT fields and
    /// writes MTID and MTStatus back, and the log inserts then read those results.
    /// </summary>
    public class APIparam
    {
        public string MTUser { get; set; }
        public string MTPass { get; set; }
        public string MTType { get; set; }
        public string Msisdn { get; set; }
        public string MTmsg { get; set; }
        public string Shortcode { get; set; }
        public string TelcoID { get; set; }
        public string Keyword { get; set; }
        public string KeyID { get; set; }
        public string SecKey { get; set; }
        public string MTcharge { get; set; }
        public string MTPrice { get; set; }
        public string MTID { get; set; }
        public string MTStatus { get; set; }
        public string MOID { get; set; }
        public string MOmsg { get; set; }
        public string MOdate { get; set; }
        public string MOStatus { get; set; }
    }

    /// <summary>
    /// Holds one bulk push request. ProcessBulkSMS requires UserID, Password, Msisdn, ShortCode and
    /// Text and forwards Keyword; the remaining fields are only copied into bulklog.
    /// </summary>
    public class MIDENO_PushAPI
    {
        public string UserID { get; set; }
        public string Password { get; set; }
        public string Msisdn { get; set; }
        public string ShortCode { get; set; }
        public string Text { get; set; }
        public string Type { get; set; }
        public string CampaignID { get; set; }
        public string DeptCode { get; set; }
        public string Keyword { get; set; }
        public string Priority { get; set; }
        public string GroupID { get; set; }
    }
}
