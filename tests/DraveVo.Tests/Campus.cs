using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraveVo.Tests
{
    // The campus API stand-in, started once on the sample data with its check-ins moved into this month
    // (the attendance page asks for DateTime.Now's month), and phones pointed at it.
    static class Campus
    {
        static readonly Lazy<string> started = new Lazy<string>(() =>
        {
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-data.json")));
            // The shift takes month 12 of 2026 onto the current month. Today in month 3 of 2027
            // gives (2027-2026)*12 + 3 - 12 = 3. A today earlier than that month gives a negative
            // shift, which moves check-ins back.
            var months = (DateTime.Today.Year - 2026) * 12 + DateTime.Today.Month - 12;
            foreach (var checkIn in data["checkIns"].AsArray())
                checkIn["CheckedDate"] = ((DateTime)checkIn["CheckedDate"]).AddMonths(months);
            // Port 0 lets the system pick a free port. The address is read after Start so that it
            // carries the bound port.
            var url = CampusServer.Start(data.ToJsonString(), "http://127.0.0.1:0").Urls.First();
            global::Phone.PointServicesAt(url);
            return url;
        });

        /// <summary>
        /// Reading Value is what starts the server; the result is not needed here.
        /// </summary>
        public static void Start() => _ = started.Value;

        public static global::Phone Phone(string deviceId = "demo-device-1")
        {
            Start();
            return new global::Phone(deviceId, true);
        }

        // What the phone prints (dialogs, dialer, mail, browser) and then its screen, after a command.
        public static string Run(this global::Phone phone, params string[] commands)
        {
            // What the stubs print during the commands is captured. The finally restores the
            // console even when a command throws, so later tests still write to the real output.
            var screen = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                // Every command runs in order, but only the last command's screen is returned. All
                // printed text comes before that screen.
                var last = commands.Select(phone.Do).ToList().Last();
                return printed + last;
            }
            finally
            {
                Console.SetOut(screen);
            }
        }

        /// <summary>
        /// The day must exist in the current month; 31 throws in a 30-day month.
        /// </summary>
        public static string ThisMonth(int day) => new DateTime(DateTime.Today.Year, DateTime.Today.Month, day).ToString("yyyy-MM-dd");
    }
}
