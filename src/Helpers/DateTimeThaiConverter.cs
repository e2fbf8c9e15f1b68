/*
 * Formats a DateTime as display text from fixed month-name tables indexed by Month - 1, so January
 * picks entry 0, with the year shown plus 543.
 */
using System;

namespace DraveVo.Helpers
{
	public static class DateTimeThaiConverter
	{
		static readonly string[] thaiMonths = { "มกราคม", "กุมภาพันธ์", "มีนาคม", "เมษายน", "พฤษภาคม", "มิถุนายน", "กรกฎาคม", "สิงหาคม", "กันยายน", "ตุลาคม", "พฤศจิกายน", "ธันวาคม" };
		static readonly string[] thaiShortMonths = { "ม.ค.", "ก.พ.", "มี.ค.", "เม.ย.", "พ.ค.", "มิ.ย.", "ก.ค.", "ส.ค.", "ก.ย.", "ต.ค.", "พ.ย.", "ธ.ค." };
		/// <summary>
		/// This is added to DateTime.Year, so year 2000 prints as 2543.
		/// </summary>
		const int buddhistEraOffset = 543;

		public static string ConvertToThaiMonthString(DateTime dt)
		{
			return thaiMonths[dt.Month - 1] + " " + (dt.Year + buddhistEraOffset);
		}

		public static string ConvertToThaiStringShort(DateTime dt)
		{
			return dt.Day + " " + thaiShortMonths[dt.Month - 1] + " " + (dt.Year + buddhistEraOffset);
		}
	}
}
