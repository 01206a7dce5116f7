/*
 * Walks a parent through the admission site with Parent and Browser. The steps are a password sent
 * by SMS, login, the class 11 form with its post-backs and uploads, and the fee step, where the
 * gateway posts to TransactionStatus.aspx. Results are checked in the returned HTML, redirect
 * locations, the SMS outbox file and the application rows read through Database. A separate
 * HttpClient reaches the payment service directly, but only to capture a payment.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class ParentTests
{
    /// <summary>
    /// It has no cookies and sits outside any Browser session. Its one use is capturing a payment
    /// so that the status post-back then sees it as paid.
    /// </summary>
    static readonly HttpClient PaymentService = new HttpClient(new HttpClientHandler { UseProxy = false }) { BaseAddress = new Uri("http://127.0.0.1:5052/") };

    [Fact]
    public async Task GetPasswordSendsAnEightCharacterPasswordBySmsAndNotInThePage()
    {
        var parent = await new Parent().GetPassword();
        Assert.Contains("Password has been sent on your Mobile Number", parent.Browser.Html);
        // The password read back from the outbox must be exactly eight characters from this set.
        Assert.Matches("^[345679k]{8}$", parent.Password);
        // The view state is base64, and decoding it shows that the password text is not carried
        // back to the browser inside it.
        string viewState = Regex.Match(parent.Browser.Html, "name=\"__VIEWSTATE\" id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
        Assert.DoesNotContain(parent.Password, Encoding.UTF8.GetString(Convert.FromBase64String(viewState)));

        // This parent posts with an empty email, so no SMS may be written and the outbox text must
        // stay unchanged.
        var nobody = new Parent();
        string before = Parent.Outbox;
        await (await nobody.Browser.Get("Default.aspx")).Post(new() { ["txtmotmobileno"] = nobody.Mobile, ["txtnewUserName"] = "", ["btnLogin"] = "Get Password" });
        Assert.DoesNotContain("Password has been sent", nobody.Browser.Html);
        Assert.Equal(before, Parent.Outbox);
    }

    [Fact]
    public async Task LoginTakesOnlyTheLatestPasswordAndGoesToTheForm()
    {
        var parent = await new Parent().GetPassword();
        string first = parent.Password;
        Assert.Contains("Invalid Email ID or Password", (await parent.Login("wrong")).Html);
        await parent.GetPassword();
        // Two requests can give the same password by chance, so the first is expected to fail only
        // when the two differ.
        if (first != parent.Password)
            Assert.Contains("Invalid Email ID or Password", (await parent.Login(first)).Html);
        Assert.Equal("/OnlineForm.aspx", (await parent.Login()).Location);
    }

    [Fact]
    public async Task FormListsTheStreamsSubjectsSavesOnceAndAsksForTheFee()
    {
        var parent = await new Parent().GetPassword();
        await parent.Login();
        var browser = await parent.Browser.Get("OnlineForm.aspx");
        Assert.DoesNotContain("name=\"txtStream\"", browser.Html);
        // Choosing class 11 and then a stream are post-backs that rebuild the page, so each one
        // posts the earlier choices again.
        await browser.PostBack("ddlApplicationfor", new() { ["ddlApplicationfor"] = "11" });
        await browser.PostBack("txtStream", new() { ["ddlApplicationfor"] = "11", ["txtStream"] = "Science (PCB)" });
        // The compulsory subjects of this stream must appear in exactly this order.
        Assert.Matches("<select name=\"ddlSubject\"[^>]*>\\s*<option[^>]*>English</option>\\s*<option[^>]*>Physics</option>\\s*<option[^>]*>Chemistry</option>\\s*<option[^>]*>Biology</option>\\s*</select>", browser.Html);
        Assert.Contains(">Mathematics</option>", Regex.Match(browser.Html, "<select name=\"ddlOptionalSubject\".*?</select>", RegexOptions.Singleline).Value);
        // The bus stop field appears only once transport is set to Yes.
        Assert.DoesNotContain("name=\"txtbusstop\"", browser.Html);
        await browser.PostBack("ddltransport", new() { ["ddlApplicationfor"] = "11", ["txtStream"] = "Science (PCB)", ["ddltransport"] = "Yes" });
        Assert.Contains("name=\"txtbusstop\"", browser.Html);

        var form = Parent.Form("Asha Rao");
        form["txtStream"] = "Science (PCB)";
        // The option value for Mathematics is read from the page rather than assumed.
        form["ddlOptionalSubject"] = Regex.Match(browser.Html, "<option value=\"(\\d+)\">Mathematics</option>").Groups[1].Value;
        form["txtEnglishObt"] = "78.5";
        var uploads = Parent.Uploads();
        // A .jpg name uploads Browser.Photograph, so the stored photo can be compared byte for
        // byte below.
        uploads["fu"] = "photo.jpg";
        await parent.Save(form, uploads);
        Assert.Contains("<div class=\"checkout\">", browser.Html);
        // The photo is fetched without a login from Application/Doc, under the file name stored in
        // PicOne.
        Assert.Equal(Browser.Photograph, await (await new Browser().Get("Application/Doc/" + parent.Saved<string>("PicOne"))).Response.Content.ReadAsByteArrayAsync());
        // Subjects holds the stream's subjects followed by the optional one, separated by commas.
        Assert.Equal("English,Physics,Chemistry,Biology,Mathematics", parent.Saved<string>("Subjects"));
        Assert.Equal(78.5m, parent.Saved<decimal>("EngMarks"));
        string saved = parent.Saved<string>("Doc7th");
        // The 7th upload is stored under a name beginning with 7th_ and holds the PDF stub that
        // Browser sends.
        Assert.StartsWith("7th_", saved);
        Assert.Equal("%PDF-1.4 test", (await new Browser().Get("Doc/" + saved)).Html);

        // A second save from the same login gets an alert and leaves exactly one row.
        await parent.Save(Parent.Form("Asha Rao Again"), Parent.Uploads());
        Assert.Contains("alert('An application has already been saved from this login.')", browser.Html);
        Assert.Equal(1, parent.Saved<int>("COUNT(*)"));

        // Without a login the form page redirects to the start page.
        Assert.Equal("/default.aspx", (await new Browser().Get("OnlineForm.aspx")).Location);
    }

    [Fact]
    public async Task FormWithoutTheRequiredUploadsIsNotSaved()
    {
        var parent = await new Parent().GetPassword();
        await parent.Login();
        var uploads = Parent.Uploads();
        // An empty file name sends an empty part, which the form must treat as no upload.
        uploads["fu7th"] = "";
        await parent.Save(Parent.Form("Asha Rao"), uploads);
        Assert.DoesNotContain("checkout", parent.Browser.Html);
        // Browser still sends PDF bytes and a PDF content type for this name, so the refusal rests
        // on the file name alone.
        uploads["fu7th"] = "marks.exe";
        await parent.Save(Parent.Form("Asha Rao"), uploads);
        Assert.DoesNotContain("checkout", parent.Browser.Html);
        Assert.Equal(0, parent.Saved<int>("COUNT(*)"));
    }

    [Fact]
    public async Task FeeIsTakenOnlyWhenThePaymentIsCaptured()
    {
        await new Parent().GetPassword(); // a parent who never applies: this one's id is not their application number
        var parent = new Parent();
        int applicant = await parent.Apply("Bina Paid");
        string payment = parent.PaymentId;
        var gateway = new Browser();
        // A payment that exists but is not captured, and a cancellation reported through the error
        // fields, both lead to Failed.aspx and leave IsSubmit at 0.
        Assert.Equal("/Failed.aspx", (await gateway.Post(new() { ["razorpay_payment_id"] = payment }, url: "TransactionStatus.aspx")).Location);
        Assert.Equal("/Failed.aspx", (await gateway.Post(new() { ["error[code]"] = "PAYMENT_CANCELLED", ["error[metadata]"] = "{\"payment_id\":\"" + payment + "\"}" }, url: "TransactionStatus.aspx")).Location);
        Assert.Equal(0, Database.Scalar<int>("SELECT IsSubmit FROM XITbl WHERE ApplicantID = @p", applicant));

        // After the failed attempts, logging in lands on the checkout page again.
        await parent.Login();
        Assert.Contains("<div class=\"checkout\">", parent.Browser.Html);

        (await PaymentService.PostAsync("payments/" + parent.PaymentId + "/capture", null)).EnsureSuccessStatusCode();
        // With the payment captured, the same gateway post-back now redirects to this applicant's
        // report.
        await gateway.Post(new() { ["razorpay_payment_id"] = parent.PaymentId }, url: "TransactionStatus.aspx");
        Assert.Equal("/XIReport.aspx?applicant=" + applicant, gateway.Location);
        var report = await parent.Browser.Get(gateway.Location);
        Assert.Matches("Payment Status\\s+True", report.Text);
        Assert.Matches("Transaction ID\\s+order_\\d+", report.Text);

        // Once the fee is paid, both login and the form page redirect to the report. The expected
        // locations differ in letter case, and each one is matched exactly.
        Assert.Equal("/XIReport.ASPX?applicant=" + applicant, (await parent.Login()).Location);
        Assert.Equal("/xireport.aspx?applicant=" + applicant, (await parent.Browser.Get("OnlineForm.aspx")).Location);
        Assert.Contains("Name BINA PAID", Regex.Replace((await parent.Browser.Get(parent.Browser.Location)).Text, "\\s+", " "));
    }

    [Fact]
    public async Task UnknownPaymentStaysOnTheStatusPage()
    {
        // An unknown payment id gets a 200 page with no Location header, rather than a redirect.
        var gateway = await new Browser().Post(new() { ["razorpay_payment_id"] = "pay_unknown" }, url: "TransactionStatus.aspx");
        Assert.Equal(HttpStatusCode.OK, gateway.Response.StatusCode);
        Assert.Null(gateway.Location);
    }

    [Fact]
    public async Task ReportShowsTheSavedApplication()
    {
        var parent = new Parent();
        int applicant = await parent.Apply("Asha Rao");
        // Without the owner's login, the report redirects to the start page.
        Assert.Equal("/default.aspx", (await new Browser().Get("xireport.aspx?applicant=" + applicant)).Location);
        var report = await parent.Browser.Get("xireport.aspx?applicant=" + applicant);
        // Tags become spaces and runs of whitespace collapse, so a label and its value in separate
        // cells read as one spaced phrase.
        string text = Regex.Replace(report.Text, "\\s+", " ");
        // Text fields appear in upper case. The birth date shows with day and month swapped
        // relative to the form's entry, and Present Address matches the form's txtCAddress field.
        foreach (var shown in new[] { "Form No. " + applicant, "Registration for Class 11", "Stream COMMERCE", "Name ASHA RAO", "Date of Birth 03/02/2009",
            "Father's Name RAVI RAO", "Mother's Occupation BUSINESS", "Annual Income 600000", "Present Address 14 LAKE ROAD", "Category OBC", "Payment Status False" })
            Assert.Contains(shown, text);
        // No photo was uploaded, so the report shows the placeholder image.
        Assert.Contains("src=\"/ProfileImages/noPhoto.gif\"", report.Html);
    }

    [Fact]
    public async Task SuccessPageNamesTheApplicant()
    {
        var parent = new Parent();
        int applicant = await parent.Apply("Kiran Das");
        // Without the owner's login, the success page finds no record, just as it does for an
        // unknown applicant number.
        Assert.Contains("No Record Found!", (await new Browser().Get("XISuccess.aspx?applicant=" + applicant)).Html);
        var page = await parent.Browser.Get("XISuccess.aspx?applicant=" + applicant);
        Assert.Contains("Kiran Das", page.Html);
        Assert.Contains("Print Form", page.Html);
        Assert.Equal("/XIReport.aspx?applicant=" + applicant, (await page.Post(new() { ["btnPrint"] = "Print Form" })).Location);
        Assert.Contains("No Record Found!", (await page.Get("XISuccess.aspx?applicant=999999")).Html);
    }

    [Fact]
    public async Task SuccessWithoutAPaymentLeavesTheApplicationUnpaid()
    {
        var parent = new Parent();
        int applicant = await parent.Apply();
        // Opening Success.aspx directly, with no gateway payment, redirects to Failed.aspx and
        // leaves IsSubmit at 0.
        Assert.Equal("/Failed.aspx", (await parent.Browser.Get("Success.aspx")).Location);
        Assert.Equal(0, Database.Scalar<int>("SELECT IsSubmit FROM XITbl WHERE ApplicantID = @p", applicant));
    }
}
