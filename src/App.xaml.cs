/*
 * Sets up the app at launch. It registers a mock data store, forces en-US culture and a light
 * theme, and starts OneSignal push notifications with handlers for received and opened
 * notifications. The IdsAvailable callback saves the push user ID as "device_id" in Preferences,
 * and the constructor reads that stored value to look up students for the device. The starting
 * page depends on network access: the shell when online, otherwise a page asking the user to check
 * the connection. Opening a notification picks a page from its "page" data value.
 */
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using DraveVo.Models;
using DraveVo.Services;
using DraveVo.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DraveVo
{

    public partial class App : Application
    {
        /// <summary>
        /// Raised from OnResume with a null sender, so subscribers can react when the app comes
        /// back to the foreground.
        /// </summary>
        public EventHandler OnResumeHandler;
        public App()
        {
            InitializeComponent();

            DependencyService.Register<MockDataStore>();

            // Both culture settings affect only the current thread, fixing number and date
            // formatting to en-US whatever the device locale is.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");

            
            Device.SetFlags(new List<string> { "AppTheme_Experimental"});
            // Forces the light theme even if the system uses dark mode.
            Application.Current.UserAppTheme = OSAppTheme.Light;
            OneSignal.Current.SetLogLevel(LOG_LEVEL.VERBOSE, LOG_LEVEL.NONE);
            Preferences.Set("application_id", "YOUR_ONESIGNAL_APP_ID");

            // The settings turn off the automatic permission prompt and the in-app opening of
            // launch URLs. The builder chain takes effect at EndInit.
            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").Settings(new Dictionary<string, bool>(){{"kOSSettingsKeyAutoPrompt", false}, {"kOSSettingsKeyInAppLaunchURL", false}}).InFocusDisplaying(OSInFocusDisplayOption.Notification).HandleNotificationReceived(HandleNotificationReceived).HandleNotificationOpened(HandleNotificationOpened).EndInit();

            OneSignal.Current.RegisterForPushNotifications();

            // Saves the IDs when OneSignal reports them. If that has not happened yet, the
            // device_id lookup below falls back to an empty string.
            OneSignal.Current.IdsAvailable(IdsAvailable);
            
            if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet) 
            {
                var deviceID = Preferences.Get("device_id", "");
                bool isRegistered = Preferences.Get("registered", false);

                // The non-short-circuit & always calls GetParentVirCard, so its side effects
                // (BindingContext and mobile_num) happen even when isRegistered is false.
                if (GetParentVirCard(deviceID) & isRegistered)
                {
                    MainPage = new AppShell();
                }
                else
                {
                    MainPage = new AppShell();
                }
            }
            else 
            {
                 MainPage = new NavigationPage(new CheckInternetPage());
            }

        }

        private void IdsAvailable(string userID, string pushToken)
        {
            Preferences.Set("push_token",pushToken);
            Preferences.Set("device_id",userID);
        }


        /// <summary>
        /// Without a "page" key nothing happens. "timestamp" replaces the whole navigation stack
        /// with the class attendance page. "transaction" and "information" push onto the current
        /// stack. Any other value resets to the main menu.
        /// </summary>
        static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            var payload = result.notification.payload;
            var additionalData = payload.additionalData;
            
            var message = payload.body;

            var pageName = string.Empty;

            if (additionalData != null)
            {


            if (additionalData.ContainsKey("page"))
                {
                    pageName = additionalData["page"].ToString();
                    if (pageName == "timestamp")
                    {
                        Application.Current.MainPage = new NavigationPage(new AttendClassPage());
                    }
                    else if (pageName == "transaction")
                    {
                        Application.Current.MainPage.Navigation.PushAsync(new TransactionPage());
                    }
                    else if (pageName == "information")
                    {
                        Application.Current.MainPage.Navigation.PushAsync(new AnnouncementPage());

                    }
                    else
                    {
                        Application.Current.MainPage = new NavigationPage(new MainMenuPage());
                    }
            }
            }
                
        }

        private void HandleNotificationReceived(OSNotification notification)
        {
            var payload = notification.payload;
            var message = payload.body;
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
           
            // Sends empty event args and does nothing when no handler is attached.
            OnResumeHandler?.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// Returns true only when the API returns at least one student for the device ID. A null or
        /// empty result means not registered. The first record becomes the BindingContext.
        /// </summary>
        private bool GetParentVirCard(string deviceID)
        {
            bool _isRegistered = false;

            var pCard = StudentInfoApi.GetStudents(deviceID);
            if (pCard != null)
            {
                if (pCard.Count() > 0)
                {
                    BindingContext = pCard.FirstOrDefault();
                    _isRegistered = true;

                    // Fills mobile_num only when it is missing, so a stored number is never
                    // overwritten.
                    if(string.IsNullOrEmpty(Preferences.Get("mobile_num","")))
                    {
                        Preferences.Set("mobile_num", pCard.FirstOrDefault().ParentMobileNumber);
                    }
                    
                }
                else
                {
                    _isRegistered = false;
                }
            }
            return _isRegistered;

        }



    }
}
