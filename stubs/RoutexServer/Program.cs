// Stands in for the open-banking service (the Routex API): starts the stand-in server from the command line.
//   dotnet run --project stubs/RoutexServer -- --url http://127.0.0.1:5080/ --data bank.json
using RoutexServer;

string? url = null, data = null;
for (var i = 0; i + 1 < args.Length; i += 2)
{
    switch (args[i])
    {
        case "--url": url = args[i + 1]; break;
        case "--data": data = args[i + 1]; break;
    }
}
if (url == null || data == null)
{
    Console.Error.WriteLine("RoutexServer --url http://127.0.0.1:<port>/ --data <bank data.json>");
    return 2;
}

using var server = RoutexStandIn.FromFile(data);
server.Start(url);
Console.WriteLine($"Routex stand-in listens on {server.Url} (Ctrl+C ends it).");

var stopped = new TaskCompletionSource();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stopped.TrySetResult(); };
await stopped.Task;
return 0;
