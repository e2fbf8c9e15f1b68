/*
 * Fetches one student's check-in records for a given month from a path built from the date and the
 * student id, blocking until the response arrives.
 */
using Newtonsoft.Json;
using DraveVo.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace DraveVo.Services
{
	public static class CheckInApi
	{
		internal static string UriService = "https://services.campus.example/v2/mobile/api/studentcheckedinviews/";

		public static List<StudentCheckedInView> GetCheckedInData(DateTime selectMonth, string studentId)
		{
			var httpClient = new HttpClient();
			// The format is yyyy-MM-dd, so the full day of selectMonth is sent, not only its
			// month.
			string date = selectMonth.ToString("yyyy-MM-dd");
			var url = UriService + date + "/" + studentId;
			List<StudentCheckedInView> result = new List<StudentCheckedInView>();
			try
			{
				// Any failure returns the empty list.
				result = JsonConvert.DeserializeObject <List<StudentCheckedInView>>(httpClient.GetStringAsync(url).Result);
			}
			catch (Exception)
			{
			}
			finally
			{
				httpClient.Dispose();
			}
			return result;
		}

	}
}
