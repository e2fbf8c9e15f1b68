using System.Linq;
using DraveVo.Services;
using DraveVo.Views;
using Xamarin.Forms;
using Xunit;

namespace DraveVo.Tests
{
    public class NotificationTests
    {
        [Fact]
        public void ListShowsTheDevicesNotificationsOnly()
        {
            var screen = Campus.Phone().Run("open การแจ้งเตือน");

            // Each list item's first line starts with "- ", and its further lines are indented two
            // spaces.
            Assert.Contains("- image announce.png\n  ส่งการบ้าน\n  9 ธ.ค.\n  ส่งการบ้านคณิตศาสตร์วันศุกร์\n  ยังไม่อ่าน", screen);
            Assert.Contains("ยอดเงินคงเหลือต่ำ", screen);
            Assert.DoesNotContain("ประชุมผู้ปกครอง", screen);
        }

        [Fact]
        public void TappingANotificationMarksItReadAndShowsIt()
        {
            var phone = Campus.Phone();

            var screen = phone.Run("open การแจ้งเตือน", "tap ประกาศหยุดเรียน");

            Assert.StartsWith("== รายละเอียด แจ้งเตือน ==", screen);
            Assert.Contains("ประกาศหยุดเรียน\n8 ธ.ค. 2569 09:00\nโรงเรียนหยุดเรียนวันที่ 15 ธันวาคม", screen);
            // This reads back through the service, so it checks that the server stored the read
            // state and not only the screen. The state stays set on the shared server for later
            // tests.
            Assert.Equal("อ่านแล้ว", NotificationApi.GetPushNotifications("demo-device-1").Single(n => n.ID == "101").HasReadStr);
            Assert.StartsWith("== การแจ้งเตือน ==", phone.Run("back"));
        }

        [Fact]
        public void OpenedPushNotificationsRouteByTheirPage()
        {
            var phone = Campus.Phone();

            // Each push is sent to the same phone, so each route starts from the page the previous
            // push left.
            phone.Run("push transaction");
            Assert.IsType<TransactionPage>(phone.CurrentPage);
            phone.Run("push information");
            Assert.IsType<AnnouncementPage>(phone.CurrentPage);
            phone.Run("push timestamp");
            // The cast fails unless these routes left a NavigationPage as MainPage.
            Assert.IsType<AttendClassPage>(((NavigationPage)phone.App.MainPage).CurrentPage);
            phone.Run("push other");
            Assert.IsType<MainMenuPage>(((NavigationPage)phone.App.MainPage).CurrentPage);
        }
    }
}
