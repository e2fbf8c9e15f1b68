/*
 * Fetches the school calendar events from a fixed endpoint and deserializes them into a list,
 * blocking until the response arrives.
 */
using Newtonsoft.Json;
using DraveVo.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace DraveVo.Services
{
	public static class CalendarApi
	{
		internal static string UriService = "https://services.campus.example/v2/mobile/api/calendars/";

		public static List<DBCalendarEvent> GetSchoolGoogleCalendar()
		{
			List<DBCalendarEvent> result = new List<DBCalendarEvent>();
			var httpClient = new HttpClient();
			try
			{
				// Any failure keeps the empty list, but a JSON null body returns null.
				result = JsonConvert.DeserializeObject<List<DBCalendarEvent>>(httpClient.GetStringAsync(UriService).Result);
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
