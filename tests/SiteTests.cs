using System.Net.Http;
using Xunit;

// Calls the site that ../start.sh test has started, on its fresh database with the schema's sample rows.
public class SiteTests
{
    static readonly HttpClient Client = new HttpClient { BaseAddress = new System.Uri("http://127.0.0.1:8080/") };
    const string User = "userid=mideno&password=mideno123";

    static string Get(string page, string query) => Client.GetStringAsync(page + "?" + query).Result;

    [Fact]
    public void DefaultAnswersWithItsForm()
    {
        HttpResponseMessage response = Client.GetAsync("Default.aspx").Result;
        Assert.Equal(200, (int)response.StatusCode);
        Assert.Contains("id=\"form1\"", response.Content.ReadAsStringAsync().Result);
    }
}
