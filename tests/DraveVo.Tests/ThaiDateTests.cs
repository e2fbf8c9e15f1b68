/*
 * Checks DateTimeThaiConverter: month strings use the full Thai month name and short strings the
 * abbreviated one. Both give the Buddhist year, the Gregorian year plus 543, so 2026 becomes 2569.
 */
using System;
using DraveVo.Helpers;
using Xunit;

namespace DraveVo.Tests
{
    public class ThaiDateTests
    {
        [Fact]
        public void CalendarDatesAreWrittenInThaiWithTheBuddhistYear()
        {
            Assert.Equal("ธันวาคม 2569", DateTimeThaiConverter.ConvertToThaiMonthString(new DateTime(2026, 12, 10)));
            Assert.Equal("10 ธ.ค. 2569", DateTimeThaiConverter.ConvertToThaiStringShort(new DateTime(2026, 12, 10)));
            Assert.Equal("มกราคม 2568", DateTimeThaiConverter.ConvertToThaiMonthString(new DateTime(2025, 1, 31)));
            Assert.Equal("31 ม.ค. 2568", DateTimeThaiConverter.ConvertToThaiStringShort(new DateTime(2025, 1, 31)));
        }
    }
}
