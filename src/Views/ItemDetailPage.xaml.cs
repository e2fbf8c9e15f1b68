/*
 * Builds a detail page whose content is bound only when the device reports internet access;
 * otherwise it shows an alert and leaves the page unbound. One constructor binds a supplied view
 * model. The other marks a notification read through NotificationApi, binds the view that call
 * returns and loads a cached background image.
 */
using Acr.UserDialogs;
using DraveVo.ViewModels;
using DraveVo.Models;
using System;
using DraveVo.Services;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace DraveVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class ItemDetailPage : ContentPage
    {
        /// <summary>
        /// Set only by the view-model constructor, and only when online; otherwise it stays null.
        /// </summary>
        ItemDetailViewModel viewModel;
        public ItemDetailPage(ItemDetailViewModel viewModel)
        {

            InitializeComponent();
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                BindingContext = this.viewModel = viewModel;
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง",
                "ไม่สามารถเชื่อมต่อได้",
                "OK");
                // This only ends the constructor: the caller still gets a page, just with no
                // binding context.
                return;
            }
        }
        public ItemDetailPage(string notifyId)
        {

            InitializeComponent();
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Runs synchronously inside the constructor, so page creation waits for this call
                // to return.
                PushNotificationView view = NotificationApi.SetHasRead(notifyId);
                this.BindingContext = view;
                // CachingEnabled lets later openings reuse the downloaded image.
                imgBackground.Source = new UriImageSource { Uri = new Uri("https://services.school.example/sales_bg_ann_detail.png"), CachingEnabled = true };
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง",
                "ไม่สามารถเชื่อมต่อได้",
                "OK");
                return;
            }
        }
     }
}
