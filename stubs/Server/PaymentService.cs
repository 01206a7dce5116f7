// Stand-in for the payment service that MI.CommonRazorPay talks to (billing is not rebuilt here). It keeps orders and
// their payments in memory, and every payment is "created", that is unpaid.
// POST /payments/{id}/capture marks a payment "captured": it is there for the tests alone, and no start command,
// setting, page or other stand-in calls it.
using System.Collections.Concurrent;

static class PaymentService
{
    record Order(string receipt, decimal amount, string productCode, string customerCode, string description, string name, string phone, string email);

    class Payment
    {
        public string Id, OrderId, ReceiptNo, Status = "created";
        public decimal Amount;
    }

    public static Task RunAsync(int port)
    {
        var payments = new ConcurrentDictionary<string, Payment>();
        int next = 0;
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.MapPost("/orders", (Order order) =>
        {
            int n = Interlocked.Increment(ref next);
            var payment = new Payment { Id = "pay_" + n, OrderId = "order_" + n, ReceiptNo = order.receipt, Amount = order.amount };
            payments[payment.Id] = payment;
            return Results.Json(new { orderId = payment.OrderId, paymentId = payment.Id });
        });
        app.MapGet("/payments/{id}", (string id) => payments.TryGetValue(id, out var p)
            ? Results.Json(new { receiptNo = p.ReceiptNo, amount = p.Amount, status = p.Status, orderId = p.OrderId })
            : Results.NotFound());
        app.MapPost("/payments/{id}/capture", (string id) =>
        {
            if (!payments.TryGetValue(id, out var p)) return Results.NotFound();
            p.Status = "captured";
            return Results.Ok();
        });
        return app.RunAsync("http://127.0.0.1:" + port);
    }
}
