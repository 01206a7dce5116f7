/*
 * Drives the administration pages through Browser as a logged-in administrator. It covers the
 * login check, paging of the applicant list, the print and delete links, and the spreadsheet
 * export. The administrator account and the extra rows are written straight into the database, and
 * links are followed by pulling their post-back targets out of the rendered HTML.
 */
using System.IO.Compression;
using System.Text.RegularExpressions;
using Xunit;

public class AdminTests
{
    static async Task<Browser> Administrator(string password = "secret")
    {
        // Seeds an administrator only when the user table is empty, so an existing account is kept
        // as it is.
        Database.Scalar<int>("INSERT INTO MIRMUserSection (USERID, PASSWORD, USERTYPE) SELECT 'admin', 'secret', 1 WHERE NOT EXISTS (SELECT 1 FROM MIRMUserSection)");
        var browser = await new Browser().Get("Login.aspx");
        return await browser.Post(new() { ["txtusername"] = "admin", ["txtpassword"] = password, ["btnlogin"] = "Login" });
    }

    /// <summary>
    /// Finds the link whose visible text is exactly the given text and returns the control name
    /// inside its __doPostBack call, whose quotes arrive HTML-encoded as &amp;#39;. It returns an
    /// empty string when no such link is on the page.
    /// </summary>
    static string Target(Browser browser, string link) => Regex.Match(browser.Html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + link + "<").Groups[1].Value;

    /// <summary>
    /// Applicant numbers of the listed rows, in page order, taken from each table row whose first
    /// cell holds only digits.
    /// </summary>
    static List<string> Listed(Browser browser) => Regex.Matches(browser.Html, "<tr>\\s*<td>(\\d+)</td>").Select(m => m.Groups[1].Value).ToList();

    [Fact]
    public async Task LoginGuardsTheAdministration()
    {
        Assert.Contains("alert('Please enter valid Username and Password')", (await Administrator("wrong")).Html);
        Assert.Equal("/Admin/Admin.aspx", (await Administrator()).Location);
        Assert.Equal("/Login.aspx", (await new Browser().Get("Admin/Admin.aspx")).Location);
    }

    [Fact]
    public async Task ListPagesPrintsDeletesAndExports()
    {
        int applicant = await new Parent().Apply("Export Me");
        // Ten extra rows make the list long enough to fill a first page of ten rows and still need
        // a second page.
        for (int i = 0; i < 10; i++)
            Database.Scalar<int>("INSERT INTO XITbl (ParentFk, Name, CreateDate) VALUES (0, @p, '2026-01-01 00:00:00.000')", "Listed " + i);
        var admin = await Administrator();
        await admin.Get("Admin/Admin.aspx");
        var first = Listed(admin);
        Assert.Equal(10, first.Count);
        await admin.PostBack(Target(admin, "2"));
        var second = Listed(admin);
        Assert.NotEmpty(second);
        Assert.Empty(second.Intersect(first));

        await admin.Get("Admin/Admin.aspx");
        await admin.PostBack(Target(admin, "Print"));
        Assert.Equal("/XIReport.ASPX?applicant=" + first[0], admin.Location);
        Assert.Contains("Form No. " + first[0], Regex.Replace((await admin.Get(admin.Location)).Text, "\\s+", " "));

        await admin.Get("Admin/Admin.aspx");
        // The row to delete must not be the freshly applied one, because the export check below
        // still looks for it.
        string deleted = first.First(id => id != applicant.ToString());
        // The non-greedy Singleline match runs from the row's number cell to the nearest following
        // delete link, so the target belongs to that row.
        await admin.PostBack(Regex.Match(admin.Html, "<td>" + deleted + "</td>.*?__doPostBack\\(&#39;([^&]+lnkDelete)", RegexOptions.Singleline).Groups[1].Value);
        Assert.DoesNotContain(deleted, Listed(admin));
        Assert.Equal(0, Database.Scalar<int>("SELECT COUNT(*) FROM XITbl WHERE ApplicantID = @p", int.Parse(deleted)));

        await admin.Get("Admin/Admin.aspx");
        await admin.Post(new() { ["Button1"] = "Export to Excel" });
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", admin.Response.Content.Headers.ContentType.MediaType);
        // An xlsx workbook is a zip archive, so its parts are read as XML text.
        using var workbook = new ZipArchive(await admin.Response.Content.ReadAsStreamAsync());
        string strings = new StreamReader(workbook.GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd();
        string sheet = new StreamReader(workbook.GetEntry("xl/worksheets/sheet1.xml").Open()).ReadToEnd();
        Assert.Contains("Export Me", strings);
        Assert.Contains("Submitted_Date", strings);
        // Both the shared strings and the sheet are searched, since a cell can hold its text in
        // either place.
        Assert.Contains("2026-01-01 12:30:00", strings + sheet);
    }
}
