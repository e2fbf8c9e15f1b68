/*
 * Sets up the contact page only when internet access is reported. Otherwise it shows an alert and
 * leaves Title empty and OpenWebCommand null.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DraveVo.ViewModels
{
	public class AboutViewModel : BaseViewModel
	{
		public AboutViewModel()
		{
			var current = Connectivity.NetworkAccess;
			if (current == NetworkAccess.Internet)
			{
				Title = "Contact";
				OpenWebCommand = new Command(async () => {
					await Browser.OpenAsync("http://www.campus.example/");
				});
			}
			else
			{
				UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
			}
		}

		/// <summary>
		/// Get-only, so it can be assigned only in the constructor.
		/// </summary>
		public ICommand OpenWebCommand { get; }
	}
}
