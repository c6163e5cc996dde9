/*
 * Integration tests that call the running site over HTTP and check both its comma-separated
 * replies and the rows it writes, querying and editing the PostgreSQL database directly. They rely
 * on the sample data: apiuser mideno with password mideno123, and one waiting MO with id 1 from
 * 60123456789 on shortcode 32123 and telco 1. Several tests consume or change that shared data, so
 * the expected values assume the rows as these tests leave them.
 */
using System.IO;
using System.Net.Http;
using System.Text;
using Npgsql;
using Xunit;

// Calls the site that ../start.sh test has started, on its fresh database with the schema's sample rows.
public class SiteTests
{
    static readonly HttpClient Client = new HttpClient { BaseAddress = new System.Uri("http://127.0.0.1:8080/") };
    const string User = "userid=mideno&password=mideno123";
    /// <summary>
    /// The Theory below swaps one fragment at a time with Replace, so each replaced fragment must
    /// appear exactly once in this text.
    /// </summary>
    const string MT = User + "&type=1&msisdn=60123456789&text=Hi&shortcode=32123&telcoid=1&keyword=INFO&secKey=k&charge=0&price=1&moid=1&valid=1";
    const string BulkSMS = User + "&msisdn=60123456789&shortcode=32123&text=Promo&campaignID=C1&deptCode=D1&keyword=INFO&type=1&priority=1&group=G1";
    /// <summary>
    /// date is in ddMMyyyy form; 13122026 is the day whose start and end the report test looks for.
    /// </summary>
    const string Report = User + "&date=13122026&campaignID=C1&deptCode=D1";
    const string ReportFolder = "/var/tmp/emailNotify/"; // Web.config's emailNotify_bin

    /// <summary>
    /// GetStringAsync throws on a non-success status, so pages must answer 200 even when their text
    /// reports 400 or 401.
    /// </summary>
    static string Get(string page, string query) => Client.GetStringAsync(page + "?" + query).Result;

    /// <summary>
    /// Opens a connection for each call and returns the first column of the first row, or null when
    /// no row is returned.
    /// </summary>
    static object Sql(string sql)
    {
        using var conn = new NpgsqlConnection("Host=127.0.0.1;Database=mideno;Username=mideno;Password=mideno");
        conn.Open();
        return new NpgsqlCommand(sql, conn).ExecuteScalar();
    }

    [Fact]
    public void DefaultAnswersWithItsForm()
    {
        HttpResponseMessage response = Client.GetAsync("Default.aspx").Result;
        Assert.Equal(200, (int)response.StatusCode);
        Assert.Contains("id=\"form1\"", response.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void MORecvHandsOnTheWaitingMOThenNone()
    {
        // The first call takes the sample MO, so the second finds none and gets ",,-1"; the
        // inserted row then comes back with its generated id.
        Assert.Matches(@"^60123456789,INFO today,\d{4}-\d\d-\d\d \d\d:\d\d:\d\d,32123,1,1$", Get("MORecv.aspx", User));
        Assert.Equal(",,-1", Get("MORecv.aspx", User));
        Sql("insert into mo (msisdn, msg, modate, shortcode, telcoid) values ('60123456789', 'PM', '2026-12-13 15:04:05', '32123', '1')");
        Assert.Matches(@"^60123456789,PM,2026-12-13 15:04:05,32123,\d+,1$", Get("MORecv.aspx", User));
        Assert.Equal(",,401", Get("MORecv.aspx", "userid=mideno&password=wrong"));
        Assert.Equal(",,400", Get("MORecv.aspx", "userid=mideno"));
    }

    [Fact]
    public void SendMTRepliesToTheMO()
    {
        string[] answer = Get("SendMT.aspx", MT).Split(',');
        Assert.Equal(new[] { "60123456789", "200" }, new[] { answer[0], answer[2] });
        // The reply's middle field is the MT id used to find the mtlog row; a non-null keyid shows
        // that the keyword lookup succeeded.
        Assert.Equal("200", Sql("select status from mtlog where mtid = '" + answer[1] + "' and keyid is not null"));
        // Replying to MO 1 sets its status to 1 and copies the push status into mtstatus.
        Assert.Equal("200", Sql("select mtstatus from mo where id = 1 and status = '1'"));
    }

    [Theory]
    [InlineData("&text=Hi", "&text=", ",,400")]
    [InlineData("password=mideno123", "password=wrong", ",,401")]
    [InlineData("msisdn=60123456789", "msisdn=60100000000", ",,417")]
    [InlineData("valid=1", "valid=2", ",,400")]
    [InlineData("keyword=INFO", "keyword=NONE", ",,400")]
    public void SendMTRefusesAndLogsTheException(string field, string replacement, string expected)
    {
        Assert.Equal(expected, Get("SendMT.aspx", MT.Replace(field, replacement)));
        // Substring(2) drops the leading commas, so ",,417" expects status 417 in the newest
        // exceptionlog row.
        Assert.Equal(expected.Substring(2), Sql("select status from exceptionlog order by id desc limit 1"));
    }

    [Fact]
    public void BulkPushesTheCampaignSMS()
    {
        string[] answer = Get("Bulk.aspx", BulkSMS).Split(',');
        Assert.Equal(new[] { "60123456789", "200" }, new[] { answer[0], answer[2] });
        Assert.Equal("C1", Sql("select campaign from bulklog where mtid = '" + answer[1] + "' and groupid = 'G1'"));
        Assert.Equal(",,400", Get("Bulk.aspx", BulkSMS.Replace("&text=Promo", "")));
        Assert.Equal(",,401", Get("Bulk.aspx", BulkSMS.Replace("mideno123", "wrong")));
    }

    [Fact]
    public void ThePasswordIsCheckedInTheDatabase()
    {
        // The page must refuse once only the table row changes, which shows that credentials are
        // read from apiuser; the finally block restores the sample password for the other tests.
        Sql("update apiuser set password = 'changed'");
        try
        {
            Assert.Equal(",,401", Get("SendMT.aspx", MT));
        }
        finally
        {
            Sql("update apiuser set password = 'mideno123'");
        }
    }

    [Fact]
    public void EmailNotifRendersTheDailyReport()
    {
        string file = ReportFolder + "13122026_C1_D1.pdf";
        // Deleting the file first makes sure the file asserted below was written by this call.
        File.Delete(file);
        Assert.Equal(",,200", Get("EmailNotif.aspx", Report));
        // Latin-1 maps each byte to one character, so the PDF bytes can be searched as text.
        string pdf = Encoding.Latin1.GetString(File.ReadAllBytes(file));
        Assert.StartsWith("%PDF", pdf);
        Assert.Contains("campaign: C1", pdf);
        // The report's parameters span the whole requested day, from 00:00:00.000 to 23:59:59.000.
        Assert.Contains("2026-12-13 00:00:00.000", pdf);
        Assert.Contains("2026-12-13 23:59:59.000", pdf);
        Assert.Equal(",,400", Get("EmailNotif.aspx", Report.Replace("&deptCode=D1", "")));
        Assert.Equal(",,401", Get("EmailNotif.aspx", Report.Replace("mideno123", "wrong")));
    }
}
