// Stand-in for the school's campus API servers (services.campus.example and api.campus.example), which
// are out of reach here: serves every route the app's services call under /v2/mobile/api/ from a JSON
// data file, filtered by device, student and month, on loopback only.
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;

public static class CampusServer
{
    public static WebApplication Start(string dataJson, string url)
    {
        var data = JsonNode.Parse(dataJson)!;
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping);
        var app = builder.Build();
        app.Urls.Add(url);

        JsonArray Rows(string table, Func<JsonNode, bool> keep)
        {
            lock (data) return new JsonArray(data[table]!.AsArray().Where(r => keep(r!)).Select(r => r!.DeepClone()).ToArray());
        }
        JsonArray RowsOf(string table, string key, string value) => Rows(table, r => (string?)r[key] == value);
        JsonNode WithReadState(JsonNode n)
        {
            var read = (bool)n["HasRead"]!;
            n["HasReadStr"] = read ? "อ่านแล้ว" : "ยังไม่อ่าน";
            n["HasReadColor"] = read ? "Gray" : "Red";
            return n;
        }

        var api = app.MapGroup("/v2/mobile/api");
        api.MapGet("parentvirtualcards/{deviceId}", (string deviceId) => RowsOf("parentVirtualCards", "DeviceID", deviceId));
        api.MapGet("studentcardstatus/{studentId}", (string studentId) => RowsOf("studentCardStatus", "StudentID", studentId));
        api.MapGet("studentcardtransactions/{studentId}", (string studentId) => RowsOf("transactions", "StudentID", studentId));
        api.MapGet("studentcardtransactions/summary/{deviceId}", (string deviceId) => RowsOf("cardSummaries", "DeviceID", deviceId));
        api.MapGet("pushnotifications/{deviceId}", (string deviceId) =>
            new JsonArray(RowsOf("pushNotifications", "DeviceID", deviceId).Select(n => WithReadState(n!.DeepClone())).ToArray()));
        api.MapPost("pushnotifications/{id}", (string id) =>
        {
            lock (data)
            {
                var n = data["pushNotifications"]!.AsArray().FirstOrDefault(r => (string?)r!["ID"] == id);
                if (n == null) return Results.NotFound();
                n["HasRead"] = true;
                return Results.Json(WithReadState(n.DeepClone()));
            }
        });
        api.MapGet("calendars", () => Rows("calendars", r => true));
        api.MapGet("studentcheckedinviews/{month}/{studentId}", (DateTime month, string studentId) =>
            Rows("checkIns", r => (string?)r["StudentID"] == studentId
                && ((DateTime)r["CheckedDate"]!).Year == month.Year && ((DateTime)r["CheckedDate"]!).Month == month.Month));
        api.MapGet("configurations/{name}", (string name) =>
            data["configurations"]![name] is JsonNode value ? Results.Text(value.ToString()) : Results.NotFound());

        app.Start();
        return app;
    }
}
