// Runs the stand-ins of stubs/ in one process on 127.0.0.1.
// Usage: Server <database file> <schema file> <SMS outbox file> <SQL port> <SMS gateway port> <payment service port>
// The database file is made from the schema file when it does not exist yet.
var server = new TdsServer(args[0], args[1]);
await Task.WhenAny(
    server.RunAsync(int.Parse(args[3])),
    SmsGateway.RunAsync(int.Parse(args[4]), args[2]),
    PaymentService.RunAsync(int.Parse(args[5])));
