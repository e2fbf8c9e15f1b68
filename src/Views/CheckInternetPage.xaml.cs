/*
 * Shows a connection-failure dialog and waits for the app to come back online. On appearing, the
 * page subscribes to the App's resume event, then shows a confirm dialog on the main thread. On
 * Android either answer kills the process; on iOS either answer aborts the current thread. On
 * resume, if there is internet access the main page becomes AppShell; otherwise an alert is shown
 * again. The subscription lasts only while the page is displayed.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Xamarin.Essentials;
using static Acr.UserDialogs.UserDialogs;
using DraveVo.ViewModels;
using DraveVo.Models;
using System.Diagnostics;

namespace DraveVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckInternetPage : ContentPage
    {
        public CheckInternetPage()
        {
       
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            (Application.Current as App).OnResumeHandler += Handle_OnResumeHandler;
            // The awaited dialog is queued on the main thread, so OnAppearing returns at once
            // instead of blocking on the user's answer.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if(DeviceInfo.Platform == DevicePlatform.Android)
                {
                    var isOk = await UserDialogs.Instance.ConfirmAsync("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
                    if (isOk)
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                    else
                    {
                       Process.GetCurrentProcess().Kill();
                    }
                }
                else if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    var isOk = await UserDialogs.Instance.ConfirmAsync("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
                    if (isOk)
                    {
                        Thread.CurrentThread.Abort();
                    }
                    else
                    {
                        Thread.CurrentThread.Abort();
                    }
                }
            });
         
      
        }

        protected override void OnDisappearing()
        {
            (Application.Current as App).OnResumeHandler -= Handle_OnResumeHandler;
            base.OnDisappearing();
        }

        private void Handle_OnResumeHandler(object sender, EventArgs e)
        {
            if(Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                Application.Current.MainPage = new AppShell();
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
                UserDialogs.Instance.HideLoading();
            }
         
        }

      
    }
}
