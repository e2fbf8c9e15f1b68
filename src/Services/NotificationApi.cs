/*
 * Calls the push-notification endpoint with an id as the last path segment. It lists the
 * notifications for a device and posts a read mark for one notification, both blocking on the
 * async calls.
 */
using Newtonsoft.Json;
using DraveVo.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace DraveVo.Services
{
	public static class NotificationApi
	{
		internal static string UriService = "https://services.campus.example/v2/mobile/api/pushnotifications/";
		public static List<PushNotificationView> GetPushNotifications(string deviceID)
		{
			using (var httpClient = new HttpClient())
			{
				var url = UriService + deviceID;

				// No errors are caught here, so failures reach the caller.
				return JsonConvert.DeserializeObject<List<PushNotificationView>>(httpClient.GetStringAsync(url).Result);
			}
		}

		public static PushNotificationView SetHasRead(string notifyID)
		{
			PushNotificationView result = null;
			using (var httpClient = new HttpClient())
			{
				var uri = UriService + notifyID;
				// The body is the id again, serialized as a JSON string.
				var json = JsonConvert.SerializeObject(notifyID);
				var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
				using (var response = httpClient.PostAsync(uri, httpContent).Result)
				{
					// A non-success status leaves result null, so callers must handle null.
					if (response.IsSuccessStatusCode)
					{
						result = JsonConvert.DeserializeObject<PushNotificationView>(response.Content.ReadAsStringAsync().Result);
					}
				}
			}
			return result;
		}
	}
}
