/*
 * Browser keeps its cookies and last response and replays ASP.NET WebForms posts. Parent builds a
 * unique applicant and runs the SMS password, login and form steps through its own Browser.
 * Database reads and writes the site's SQLite file directly. The site address and data folder come
 * from SITE_URL and DATA, with local defaults. Tests run one at a time because they share one
 * site, one database and one outbox file.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A browser on the running site: GET a page, POST its form back with its hidden fields, no redirects followed.
sealed class Browser
{
    public static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/";
    public static readonly string Data = Environment.GetEnvironmentVariable("DATA") ?? "../.data";
    /// <summary>
    /// A cookie container of its own gives each Browser its own session.
    /// </summary>
    readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site) };
    /// <summary>
    /// Response and Html always describe the latest request.
    /// </summary>
    public HttpResponseMessage Response;
    public string Html;
    string path;

    /// <summary>
    /// This is null when there is no Location header, and the raw string keeps the site's letter
    /// case and relative form.
    /// </summary>
    public string Location => Response.Headers.Location?.OriginalString;
    /// <summary>
    /// Tags become spaces before entities are decoded, so text from adjacent cells stays apart.
    /// </summary>
    public string Text => WebUtility.HtmlDecode(Regex.Replace(Html, "<[^>]+>", " "));

    public async Task<Browser> Get(string url)
    {
        // The path is remembered so that a later Post with no url returns to this page, as a
        // post-back does.
        path = url;
        Response = await http.GetAsync(url);
        Html = await Response.Content.ReadAsStringAsync();
        return this;
    }

    // Posts the current page's form: its hidden fields, then the given fields; files make it multipart.
    public async Task<Browser> Post(Dictionary<string, string> fields, Dictionary<string, string> files = null, string url = null)
    {
        var values = new Dictionary<string, string>();
        // Only hidden inputs written in exactly name, id, value order are picked up, such as
        // __VIEWSTATE, and their values are entity-decoded. A Browser that has fetched nothing yet
        // posts no hidden fields.
        foreach (Match input in Regex.Matches(Html ?? "", "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            values[input.Groups[1].Value] = WebUtility.HtmlDecode(input.Groups[2].Value);
        // Given fields override hidden ones of the same name, such as __EVENTTARGET from PostBack.
        foreach (var field in fields) values[field.Key] = field.Value;
        HttpContent content = new FormUrlEncodedContent(values);
        if (files != null)
        {
            var multipart = new MultipartFormDataContent();
            // In multipart form, every field, hidden or given, becomes its own string part ahead
            // of the files.
            foreach (var value in values) multipart.Add(new StringContent(value.Value), value.Key);
            foreach (var file in files)
            {
                // The bytes depend only on the file name. A .jpg sends Photograph as image/jpeg,
                // an empty name sends zero bytes, and any other name sends a short PDF stub as
                // application/pdf.
                bool photograph = file.Value.EndsWith(".jpg");
                var part = new ByteArrayContent(file.Value == "" ? Array.Empty<byte>() : photograph ? Photograph : "%PDF-1.4 test"u8.ToArray());
                part.Headers.ContentType = new MediaTypeHeaderValue(photograph ? "image/jpeg" : "application/pdf");
                part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"" + file.Key + "\"", FileName = "\"" + file.Value + "\"" };
                multipart.Add(part);
            }
            content = multipart;
        }
        Response = await http.PostAsync(url ?? path, content);
        Html = await Response.Content.ReadAsStringAsync();
        return this;
    }

    // What a .jpg file uploads: a photograph's realistic size, more than nginx keeps in memory by default.
    public static readonly byte[] Photograph = Enumerable.Range(0, 150 * 1024).Select(i => (byte)i).ToArray();

    /// <summary>
    /// This copies the caller's fields, so their dictionary is left unchanged, and names the
    /// control in __EVENTTARGET, which WebForms reads to tell which control raised the post-back.
    /// </summary>
    public Task<Browser> PostBack(string target, Dictionary<string, string> fields = null)
        => Post(new Dictionary<string, string>(fields ?? new()) { ["__EVENTTARGET"] = target });
}

// A parent: gets a password by SMS, logs in, fills in and saves the application form.
sealed class Parent
{
    /// <summary>
    /// This counter is shared by every Parent, and Interlocked keeps the numbers distinct.
    /// </summary>
    static int next;
    public readonly Browser Browser = new Browser();
    public readonly string Email, Mobile;
    public string Password;

    public Parent()
    {
        int n = Interlocked.Increment(ref next);
        // The counter plus a random GUID fragment keeps emails unique, even across runs against
        // the same database.
        Email = "parent" + n + "." + Guid.NewGuid().ToString("N")[..8] + "@example.com";
        // The suffix is drawn from 100000000 up to 999999998, so the number is always 9 followed
        // by nine digits.
        Mobile = "9" + Random.Shared.NextInt64(100000000, 999999999);
    }

    /// <summary>
    /// Returns the outbox file under Data, or an empty string before any SMS has been written.
    /// </summary>
    public static string Outbox => File.Exists(Path.Combine(Browser.Data, "sms-outbox.txt")) ? File.ReadAllText(Path.Combine(Browser.Data, "sms-outbox.txt")) : "";

    public async Task<Parent> GetPassword()
    {
        await (await Browser.Get("Default.aspx")).Post(new() { ["txtmotmobileno"] = Mobile, ["txtnewUserName"] = Email, ["btnLogin"] = "Get Password" });
        // Each outbox line is the mobile, SCHSMS and the message, separated by tabs. The last
        // match for this mobile is taken, so a repeated request yields the newest password. Last
        // throws if no SMS reached this mobile.
        Password = Regex.Matches(Outbox, "^" + Mobile + "\tSCHSMS\tDear Parent,(\\w+) is the password", RegexOptions.Multiline).Last().Groups[1].Value;
        return this;
    }

    public async Task<Browser> Login(string password = null)
    {
        await Browser.Get("Default.aspx");
        // A null password falls back to the one last received, and tests pass a wrong one to check
        // refusals.
        return await Browser.Post(new() { ["txtUserName"] = Email, ["txtPassword"] = password ?? Password, ["btnproceed"] = "Login" });
    }

    /// <summary>
    /// A complete set of valid values, of which callers replace a few before saving.
    /// </summary>
    public static Dictionary<string, string> Form(string name) => new()
    {
        ["ddlApplicationfor"] = "11", ["txtStream"] = "Commerce", ["ddlOptionalSubject"] = "19", ["txtApplicantName"] = name, ["txtDOB"] = "02/03/2009",
        ["txtdobinwords"] = "Second March Two Thousand Nine", ["txtNationality"] = "Indian", ["txtaadharNo"] = "123412341234", ["drpGender"] = "Female",
        ["drpCategory"] = "OBC", ["ddltransport"] = "No", ["drpSailEmp"] = "None", ["ddlurbn"] = "Urban", ["txtPAddress"] = "12 Main Road",
        ["txtMobile"] = "9876543210", ["txtEmail"] = "asha@example.com", ["txtCAddress"] = "14 Lake Road", ["txtFatherName"] = "Ravi Rao",
        ["txtMotherName"] = "Meena Rao", ["txtFEduationQualification"] = "B.Com", ["txtMEduationQualification"] = "B.A.", ["ddlFOccupation"] = "Service",
        ["ddlMOccupation"] = "Business", ["txtFOPhone"] = "0651234567", ["txtMOPhone"] = "0651234568", ["txtAnuualIncome"] = "600000",
        ["txtLastSchoolAddress"] = "City Public School", ["txtBoard"] = "CBSE", ["txtPassingYear"] = "2025", ["drpSibling"] = "N", ["drpAlumni"] = "N",
        ["ddlPerGarde"] = "Percentage", ["txtExamMedium"] = "English", ["btnSave"] = "Save and Pay"
    };

    /// <summary>
    /// Each upload field maps to a file name, and an empty name sends an empty part. By default
    /// only the birth and 7th documents are filled.
    /// </summary>
    public static Dictionary<string, string> Uploads() => new()
    {
        ["fu"] = "", ["fu1st"] = "birth.pdf", ["fu6th"] = "", ["fu7th"] = "marks.pdf", ["fu8th"] = "", ["fu9th"] = "", ["fu10th"] = ""
    };

    // On the form page: class XI and its stream by post-back, then the form posted with the fields that the page shows.
    public async Task<Browser> Save(Dictionary<string, string> form, Dictionary<string, string> uploads)
    {
        await Browser.Get("OnlineForm.aspx");
        await Browser.PostBack("ddlApplicationfor", new() { ["ddlApplicationfor"] = "11" });
        await Browser.PostBack("txtStream", new() { ["ddlApplicationfor"] = "11", ["txtStream"] = form["txtStream"] });
        // A field counts as shown when its name attribute appears anywhere in the HTML. Uploads
        // are always sent.
        var shown = form.Where(f => Browser.Html.Contains("name=\"" + f.Key + "\"")).ToDictionary(f => f.Key, f => f.Value);
        return await Browser.Post(shown, uploads);
    }

    public async Task<int> Apply(string name = "Asha Rao")
    {
        await GetPassword();
        await Login();
        await Save(Form(name), Uploads());
        // Returns the new application's number, read from the row joined to this parent's email,
        // or 0 when the save made no row.
        return Saved<int>("ApplicantID");
    }

    // A value of this parent's saved application, read from the database.
    public T Saved<T>(string value) => Database.Scalar<T>("SELECT " + value + " FROM XITbl JOIN ParentTbl ON ParentTbl.ID = XITbl.ParentFk WHERE ParentTbl.EmailID = @p", Email);

    /// <summary>
    /// Reads the payment id from the checkout page's hidden field, and is empty when the page has
    /// none.
    /// </summary>
    public string PaymentId => Regex.Match(Browser.Html, "name=\"razorpay_payment_id\" value=\"([^\"]+)\"").Groups[1].Value;
}

// The stand-in's SQLite file, for what no page can set: an administrator account, many rows, a payment's state.
static class Database
{
    public static T Scalar<T>(string sql, params object[] values)
    {
        using var connection = new SqliteConnection("Data Source=" + Path.Combine(Browser.Data, "CommonXIAdmission.db"));
        connection.Open();
        using var command = new SqliteCommand(sql, connection);
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue(i == 0 ? "@p" : "@p" + i, values[i]);
        var result = command.ExecuteScalar();
        return result == null || result is DBNull ? default : (T)Convert.ChangeType(result, typeof(T));
    }
}
