/*
 * Each time the page appears, it loads the announcement address from ConfigDataApi into its web
 * view if the phone has internet. Otherwise it shows a Thai no-connection alert and leaves the
 * view as it was.
 */
using Acr.UserDialogs;
using DraveVo.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DraveVo.Views
{
    public partial class AnnouncementPage : ContentPage
    {
        public AnnouncementPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                Browser1.Source = new ConfigDataApi().GetAnnouncementUrl();
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
            }
        }
    }
}
