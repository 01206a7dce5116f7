// Stand-in for the SMS gateway that Default.aspx.cs sends the parent's password through. The site reaches it as its
// http_proxy, so the gateway URL written in the code stays as it is. GET .../api/mt/SendSMS appends the number, the
// sender id and the text to the outbox file, one message a line separated by tabs; any other request gets 404.
static class SmsGateway
{
    static readonly object OutboxLock = new object();

    public static Task RunAsync(int port, string outbox)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.MapGet("/api/mt/SendSMS", (string number, string senderid, string text) =>
        {
            lock (OutboxLock)
            {
                File.AppendAllText(outbox, number + "\t" + senderid + "\t" + text + "\n");
            }
            return Results.Json(new { ErrorCode = "000", ErrorMessage = "Done", JobId = Guid.NewGuid().ToString("N") });
        });
        return app.RunAsync("http://127.0.0.1:" + port);
    }
}
