/*
 * Checks page behaviour through what the phone prints before its screen. Contact taps must print
 * dialer, mail and browser lines. Offline, opening a page prints the Thai no-connection alert
 * first, and tapping the more-info link opens no browser. The announcement page must show the
 * configured address in its web view. The home page opens attendance and, after back, the savings
 * page, whose web view reloads once on a sleep and resume.
 */
using Xunit;

namespace DraveVo.Tests
{
    public class PageTests
    {
        [Fact]
        public void ContactTapsOpenTheDialerMailAndBrowser()
        {
            var phone = Campus.Phone();
            phone.Run("open ติดต่อโรงเรียน");

            Assert.StartsWith("[dialer] 000-555000\n", phone.Run("tap 000-555000"));
            Assert.StartsWith("[mail] to webmaster@school.example: ติดต่อโรงเรียน\n", phone.Run("tap webmaster"));
            Assert.StartsWith("[browser] http://www.campus.example/\n", phone.Run("tap เพิ่มเติม"));
        }

        [Fact]
        public void PagesOpenedOfflineAlertInsteadOfLoading()
        {
            var phone = Campus.Phone();
            phone.Run("offline");
            const string alert = "[alert] ไม่สามารถเชื่อมต่อได้: กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง [OK]";

            Assert.StartsWith(alert, phone.Run("open การแจ้งเตือน"));
            Assert.StartsWith(alert, phone.Run("open ติดต่อโรงเรียน"));
            Assert.DoesNotContain("[browser]", phone.Run("tap เพิ่มเติม"));
        }

        [Fact]
        public void AnnouncementPageShowsTheConfiguredAddress()
        {
            Assert.EndsWith("web https://www.campus.example/announcements", Campus.Phone().Run("open ประชาสัมพันธ์"));
        }

        [Fact]
        public void HomePageOpensAttendanceAndTheSavingsPageWhichReloadsOnResume()
        {
            var phone = Campus.Phone();

            Assert.StartsWith("== เข้า/ออก โรงเรียน ==", phone.Run("tap เข้า/ออก โรงเรียน"));
            Assert.StartsWith("== บันทึกการออม ==", phone.Run("back", "tap บันทึกการออม"));
            Assert.EndsWith("web http://savings.example/ (reloaded 1x)", phone.Run("resume"));
        }
    }
}
