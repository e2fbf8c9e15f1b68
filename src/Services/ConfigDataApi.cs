/*
 * Reads three configuration values from sub-paths of one endpoint: the daily OTP limit as an
 * integer, a logo string and an announcement URL. Each call creates its own client and disposes it
 * afterwards.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace DraveVo.Services
{
	public class ConfigDataApi
	{
		internal static string UriService = "https://services.campus.example/v2/mobile/api/configurations/";
		public async Task<int> RequestMaxOTPperDay()
		{
			var httpClient = new HttpClient();
			var url = UriService + "maxotp";
			var response = "";
			try
			{

				response = await httpClient.GetStringAsync(url);
			}
			catch (Exception)
			{
				// Unlike the other two calls, a failed request reaches the caller instead of
				// returning a default.
				throw;
			}
			finally
			{
				httpClient.Dispose();
			}
			// The response body must be a bare JSON number.
			return JsonConvert.DeserializeObject<int>(response);
		}

		public async Task<string> GetSchoolLogo()
		{
			var httpClient = new HttpClient();
			var url = UriService + "schoollogo";
			var response = "";
			try
			{
				response = await httpClient.GetStringAsync(url);
			}
			catch (Exception)
			{
			}
			finally
			{
				httpClient.Dispose();
			}
			// If the request failed, this is the empty string.
			return response;
		}

		public string GetAnnouncementUrl()
		{
			var urlString = "";
			var httpClient = new HttpClient();
			var url = UriService + "announcementurl";
			try
			{

				urlString = httpClient.GetStringAsync(url).Result;
			}
			catch (Exception)
			{
			}
			finally
			{
				httpClient.Dispose();
			}
			// If the request failed, this is the empty string.
			return urlString;
		}
	}
}
