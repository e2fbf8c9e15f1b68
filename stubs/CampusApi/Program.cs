// Starts the campus API stand-in: dotnet run --project stubs/CampusApi -- <data file> [url]
var app = CampusServer.Start(File.ReadAllText(args[0]), args.Length > 1 ? args[1] : "http://127.0.0.1:5080");
Console.WriteLine("Campus API stand-in on " + string.Join(", ", app.Urls));
app.WaitForShutdown();
