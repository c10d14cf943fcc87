// Starts the replacement service: dotnet run --project stubs/LoanService -- --urls http://127.0.0.1:5080
using MellaLio.LoanService;

var urls = args.SkipWhile(a => a != "--urls").Skip(1).FirstOrDefault() ?? "http://127.0.0.1:5080";
var server = await LoanServer.StartAsync(urls, Path.Combine(AppContext.BaseDirectory, "data.json"));
Console.WriteLine($"LoanService listening on {server.Url}");
await server.App.WaitForShutdownAsync();
