// Starts the app on the phone stand-in. Settings: CAMPUS_API (base URL of the campus API; unset: the
// campus API stand-in is started here on a free loopback port with its sample data), DEVICE_ID (the push
// id; unset: the sample's registered device) and NETWORK (none: offline). Then one command a line.

var api = Environment.GetEnvironmentVariable("CAMPUS_API");
if (string.IsNullOrEmpty(api))
    api = CampusServer.Start(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-data.json")), "http://127.0.0.1:0").Urls.First();
Phone.PointServicesAt(api);
var phone = new Phone(Environment.GetEnvironmentVariable("DEVICE_ID") ?? "demo-device-1", Environment.GetEnvironmentVariable("NETWORK") != "none");
Console.WriteLine(phone.Screen());
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    if (line.Trim().Length == 0) continue;
    Console.WriteLine("> " + line);
    try { Console.WriteLine(phone.Do(line.Trim())); }
    catch (Exception e) { Console.WriteLine("(error: " + e.GetBaseException().Message + ")"); }
}
