/*
 * Builds the app's Shell and decides whether its flyout menu is available. The constructor forces
 * the light theme and keeps it light on every OS theme change. Only when the device has internet
 * access does it look up student cards for the device ID stored in preferences. A non-empty result
 * makes the first card the shell's binding context, stores the registered flag in preferences and
 * enables the flyout. No network, a null list or an empty list leave the flyout disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Newtonsoft.Json;
using DraveVo.Models;
using DraveVo.Services;
using DraveVo.ViewModels;
using DraveVo.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DraveVo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Xamarin.Forms.Shell
    {
        public AppShell()
        {
            InitializeComponent();
            Device.SetFlags(new string[] { "AppTheme_Experimental" });
            Application.Current.UserAppTheme = OSAppTheme.Light;
            Application.Current.RequestedThemeChanged += Current_RequestedThemeChanged;

            // Stays false when offline, so the flyout is disabled and the stored registered
            // preference is not updated.
            bool registered = false;

            if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                string deviceID = Preferences.Get("device_id", "");
                registered = GetParentVirCard(deviceID);
                Preferences.Set("registered", registered);
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
            }

            if (registered)
            {
                this.FlyoutBehavior = FlyoutBehavior.Flyout;
            }
            else
            {
                this.FlyoutBehavior = FlyoutBehavior.Disabled;
            }
        }

        /// <summary>
        /// Every branch sets Light, so an OS switch to dark or unspecified never changes the app's
        /// appearance.
        /// </summary>
        private void Current_RequestedThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
            if (e.RequestedTheme == OSAppTheme.Unspecified)
            {
                Application.Current.UserAppTheme = OSAppTheme.Light;
            }
            else if (e.RequestedTheme == OSAppTheme.Dark)
            {
                Application.Current.UserAppTheme = OSAppTheme.Light;
            }
            else
            {
                Application.Current.UserAppTheme = OSAppTheme.Light;
            }
        }

        private void GetData()
        {
            string deviceID;
            if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                deviceID = Preferences.Get("device_id", "");
                GetParentVirCard(deviceID);
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
            }
        }

        /// <summary>
        /// Returns true only when the API gives a non-null, non-empty list. It also binds the shell
        /// to the first card, so the shell's bindings read that card. GetData calls it but ignores
        /// the result.
        /// </summary>
        private bool GetParentVirCard(string deviceID)
        {
            bool registered = false;
            List<ParentVirtualCard> list = StudentInfoApi.GetStudents(deviceID);
            if (list != null)
            {
                if (list.Count() > 0)
                {
                    BindingContext = list.FirstOrDefault();
                    registered = true;
                }
                else
                {
                    registered = false;
                }
            }

            return registered;
        }
    }
}
