/*
 * Shows a web page in Browser1 while the page is visible, loading it on appear and reloading it
 * when the app resumes, but only when internet access is reported; otherwise it shows an alert.
 */
using System;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DraveVo.Views
{
    public partial class MagazinePage : ContentPage
    {
        public MagazinePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            (Application.Current as App).OnResumeHandler += Handle_OnResumeHandler;

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                Browser1.Source = "http://savings.example/";
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
            }
        }

        /// <summary>
        /// Reload keeps the current page rather than resetting Source.
        /// </summary>
        void Handle_OnResumeHandler(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                Browser1.Reload();
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Detaching here pairs with the attach in OnAppearing; without it, each appearance would
        /// add another handler.
        /// </summary>
        protected override void OnDisappearing()
        {
            (Application.Current as App).OnResumeHandler -= Handle_OnResumeHandler;

            base.OnDisappearing();
        }
    }
}
