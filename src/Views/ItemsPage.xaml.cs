/*
 * Shows the device's push notifications in a list and opens a detail page when an entry is tapped.
 * Each time the page appears, it subscribes to the app's resume event and loads the data. When it
 * disappears, it unsubscribes, so reloads on resume happen only while the page is showing. Both
 * loading and navigation first check for internet access and show an alert instead when offline.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using DraveVo.Models;
using DraveVo.Services;
using DraveVo.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DraveVo.Views
{
    [DesignTimeVisible(false)]
    public partial class ItemsPage : ContentPage
    {
        public ItemsPage()
        {
            InitializeComponent();
        }

        private async void OnItemSelected(object sender, EventArgs args)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var layout = sender as StackLayout;
                // The tapped StackLayout must contain a Label named NotifyID, and that label's
                // text is the id handed to the detail page.
                string notifyID = layout.FindByName<Label>("NotifyID").Text;
                await Navigation.PushAsync(new ItemDetailPage(notifyID));
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
            }
        }

        protected override void OnAppearing()
        {
            ((App)Xamarin.Forms.Application.Current).OnResumeHandler += Handle_OnResumeHandler;
            this.GetData();
        }

        private List<PushNotificationView> GetPushNotifications(string deviceID)
        {
            return NotificationApi.GetPushNotifications(deviceID);
        }

        private List<ParentVirtualCard> GetStudents(string deviceId)
        {
            return StudentInfoApi.GetStudents(deviceId);
        }

        private void GetData()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Falls back to an empty string when no device id has been stored.
                var deviceID = Preferences.Get("device_id", "");
                // The list comes back from a synchronous call, so binding waits until the fetch
                // returns.
                var list = this.GetPushNotifications(deviceID);
                this.collectNotify.ItemsSource = list;
                // Caching is off, so the background image is downloaded again on every load.
                imgBackground.Source = new UriImageSource
                {
                    Uri = new Uri("https://services.school.example/sales_bg_ann.png"),
                    CachingEnabled = false
                };
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
                // Closes any loading indicator that is still open, since no load follows.
                UserDialogs.Instance.HideLoading();
            }
        }

        private void Handle_OnResumeHandler(object sender, EventArgs e)
        {
            this.GetData();
        }

        /// <summary>
        /// Removing the handler here balances the subscription in OnAppearing, so repeated
        /// appearances don't stack duplicate reloads.
        /// </summary>
        protected override void OnDisappearing()
        {
            ((App)Xamarin.Forms.Application.Current).OnResumeHandler -= Handle_OnResumeHandler;
            base.OnDisappearing();
        }
    }
}
