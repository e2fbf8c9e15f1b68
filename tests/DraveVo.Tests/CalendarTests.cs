using Xunit;

namespace DraveVo.Tests
{
    public class CalendarTests
    {
        [Fact]
        public void SchoolCalendarShowsEachDaysEventsAndItsThaiDate()
        {
            var phone = Campus.Phone();
            phone.Run("open ปฏิทินกิจกรรม");

            Assert.Contains("กีฬาสี\nพิธีเปิดที่สนามกีฬา\nประชุมผู้ปกครอง\nห้องประชุมใหญ่\n15 ธ.ค. 2569", phone.Run("day 2026-12-15"));
            Assert.Contains("วันพ่อแห่งชาติ\nหยุดเรียนทั้งวัน\n5 ธ.ค. 2569", phone.Run("day 2026-12-05"));
            // Nothing appears between the month name and the date, so 16 December has no events.
            Assert.EndsWith("December\n16 ธ.ค. 2569", phone.Run("day 2026-12-16"));
        }

        [Fact]
        public void AttendanceShowsTheFirstStudentsCheckInsThenTheSwipedStudents()
        {
            var phone = Campus.Phone();
            var screen = phone.Run("tap เข้า/ออก โรงเรียน", "day " + Campus.ThisMonth(1));

            Assert.Contains("- image profile.png\n  S0002\n  ด.ญ. สมหญิง ใจดี", screen);
            Assert.Contains("เข้าโรงเรียน\n07:32\nออกจากโรงเรียน\n15:40", screen);
            Assert.Contains("เข้าโรงเรียน\n07:28", phone.Run("day " + Campus.ThisMonth(10)));
            Assert.Contains("เข้าโรงเรียน\n07:50", phone.Run("swipe 2"));
            // Campus shifted every sample check-in by whole months to match December 2026 to this
            // month, so after swiping back, a day in last month must not show 07:35.
            Assert.DoesNotContain("07:35", phone.Run("swipe 1", "day " + System.DateTime.Today.AddMonths(-1).ToString("yyyy-MM-20")));
        }
    }
}
