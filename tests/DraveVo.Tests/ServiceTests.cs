using System;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using DraveVo.Services;
using Xunit;

namespace DraveVo.Tests
{
    public class ServiceTests
    {
        public ServiceTests() => Campus.Start();

        [Fact]
        public async Task ConfigurationCallsAnswerTheCampusSettings()
        {
            var config = new ConfigDataApi();
            Assert.Equal(5, await config.RequestMaxOTPperDay());
            Assert.Equal("https://services.school.example/logo.png", await config.GetSchoolLogo());
            Assert.Equal("https://www.campus.example/announcements", config.GetAnnouncementUrl());

            var campus = ConfigDataApi.UriService;
            ConfigDataApi.UriService = "http://127.0.0.1:9/v2/mobile/api/configurations/";
            try
            {
                await Assert.ThrowsAsync<HttpRequestException>(config.RequestMaxOTPperDay);
            }
            finally
            {
                ConfigDataApi.UriService = campus;
            }
        }

        [Fact]
        public void StudentsComeOneCardPerStudentOfTheDeviceWithTheirCardStatus()
        {
            Assert.Equal(new[] { "S0001", "S0002" }, StudentInfoApi.GetStudents("demo-device-1").Select(s => s.StudentID));
            Assert.Empty(StudentInfoApi.GetStudents("unknown-device"));
            Assert.Equal("Blocked", StudentInfoApi.GetCardStatus("S0002").CardStatus);
        }

        [Fact]
        public async Task EveryServiceCallClosesItsConnection()
        {
            CalendarApi.GetSchoolGoogleCalendar();
            NotificationApi.GetPushNotifications("demo-device-1");
            NotificationApi.SetHasRead("102");
            var config = new ConfigDataApi();
            await config.RequestMaxOTPperDay();
            await config.GetSchoolLogo();
            config.GetAnnouncementUrl();
            CheckInApi.GetCheckedInData(DateTime.Today, "S0001");
            await PaymentApi.LoadTransactionData("S0001");
            await PaymentApi.GetCardSummary("demo-device-1");
            StudentInfoApi.GetStudents("demo-device-1");
            StudentInfoApi.GetCardStatus("S0001");

            // PointServicesAt gave every service the same base address, so the calendar service's
            // port is the port of every call above.
            var port = new Uri(CalendarApi.UriService).Port;
            Assert.DoesNotContain(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections(),
                c => c.RemoteEndPoint.Port == port && c.State == TcpState.Established);
        }
    }
}
