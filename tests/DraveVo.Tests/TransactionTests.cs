using System.Linq;
using DraveVo.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace DraveVo.Tests
{
    public class TransactionTests
    {
        [Fact]
        public void SpendingIsGroupedByDayNewestFirstWithMerchantsAndSaleLines()
        {
            var screen = Campus.Phone().Run("open การใช้บัตร");

            Assert.Contains("- image profile.png\n  รหัส S0001\n  ด.ช. สมชาย ใจดี\n  ป.4/1\n  ยอดเงินคงเหลือ\n  1,250.00 บาท", screen);
            // IndexOf finds where each day heading first appears, so 9 December must come before 8
            // December, and 8 December before 7 December.
            Assert.True(screen.IndexOf("9 ธ.ค. 2569") < screen.IndexOf("8 ธ.ค. 2569") && screen.IndexOf("8 ธ.ค. 2569") < screen.IndexOf("7 ธ.ค. 2569"));
            Assert.Contains("- 07:45\n    เติมเงินเคาน์เตอร์\n    500.00", screen);
            Assert.Contains("- 10:15\n    ร้านเครื่องเขียน\n    30.00", screen);
            Assert.Contains("- 12:30\n    บัตรกำนัลโรงเรียน\n    100.00", screen);
            Assert.Contains("- 12:05\n    ร้านอาหารป้าแดง\n    65.00\n    - ข้าวผัดกะเพรา\n      45.00\n    - น้ำส้ม\n      20.00", screen);
            Assert.Contains("1,234.50", screen);
        }

        [Fact]
        public void StudentWithNoSpendingGetsTheMessage()
        {
            var phone = Campus.Phone();
            phone.Run("open การใช้บัตร");

            var screen = phone.Run("swipe 2");

            Assert.EndsWith("ไม่มีรายการใช้จ่ายล่าสุด", screen);
            Assert.DoesNotContain("รายการวันที่", screen);
        }

        [Fact]
        public void FailedOrEmptyAnswerShowsTheMessageNotTheLastStudentsSpending()
        {
            var phone = Campus.Phone();
            phone.Run("open การใช้บัตร");
            var campus = PaymentApi.UriService;
            using var nullServer = WebApplication.Create();
            nullServer.Urls.Add("http://127.0.0.1:0");
            nullServer.MapGet("{**path}", () => Results.Text("null"));
            nullServer.Start();
            try
            {
                // Loopback port 1 is expected to refuse, covering a failed request. The second
                // server answers every path with the text null, covering an empty answer.
                PaymentApi.UriService = "http://127.0.0.1:1/";
                Assert.EndsWith("ไม่มีรายการใช้จ่ายล่าสุด", phone.Run("swipe 2"));
                PaymentApi.UriService = nullServer.Urls.First() + "/";
                Assert.EndsWith("ไม่มีรายการใช้จ่ายล่าสุด", phone.Run("swipe 1"));
            }
            finally
            {
                PaymentApi.UriService = campus;
            }
        }
    }
}
