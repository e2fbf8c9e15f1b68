/*
 * Checks how the app starts and what it stores. A registered device gets the shell with an enabled
 * flyout showing the parent. Its device id, OneSignal push token and registered flag must land in
 * Preferences. An unknown device gets the flyout disabled, so opening an item is refused. An
 * offline start shows the no-internet page, and resuming once online swaps in the shell. A dark OS
 * theme is turned back to light, and the item store must add, update, delete and get.
 */
using System.Linq;
using System.Threading.Tasks;
using Com.OneSignal;
using DraveVo.Models;
using DraveVo.ViewModels;
using DraveVo.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DraveVo.Tests
{
    public class StartTests
    {
        [Fact]
        public void RegisteredDeviceGetsTheShellWithTheParentInTheFlyout()
        {
            var phone = Campus.Phone();

            var shell = Assert.IsType<AppShell>(phone.App.MainPage);
            Assert.Equal(FlyoutBehavior.Flyout, shell.FlyoutBehavior);
            Assert.Contains("flyout enabled: สวัสดี นายสมศักดิ์ ใจดี 080-000-1111", phone.Screen());
            Assert.Equal("demo-device-1", Preferences.Get("device_id", ""));
            Assert.Equal(OneSignal.Current.PushToken, Preferences.Get("push_token", ""));
            Assert.True(Preferences.Get("registered", false));
        }

        [Fact]
        public void UnknownDeviceGetsTheFlyoutDisabled()
        {
            var phone = Campus.Phone("unknown-device");

            Assert.Equal(FlyoutBehavior.Disabled, ((Shell)phone.App.MainPage).FlyoutBehavior);
            Assert.Contains("(the flyout is disabled)", phone.Run("open ติดต่อโรงเรียน"));
        }

        [Fact]
        public void OfflineStartShowsTheNoInternetPageAndResumingOnlineOpensTheShell()
        {
            // Not through the phone: it would run the page's posted dialog, which ends the process on Android.
            Campus.Start();
            OneSignal.Current.DeviceId = "demo-device-1";
            Connectivity.NetworkAccess = NetworkAccess.None;
            var app = new App();

            Assert.IsType<CheckInternetPage>(((NavigationPage)app.MainPage).CurrentPage);

            Connectivity.NetworkAccess = NetworkAccess.Internet;
            app.SendResume();

            Assert.IsType<AppShell>(app.MainPage);
        }

        [Fact]
        public void DarkOsThemeIsForcedBackToLight()
        {
            var phone = Campus.Phone();
            // The app theme is set to dark first, so a printed Light can only come from the app
            // handling the OS theme change.
            phone.App.UserAppTheme = OSAppTheme.Dark;

            Assert.Contains("theme Light", phone.Run("theme dark"));
        }

        [Fact]
        public async Task ItemStoreAddsUpdatesDeletesAndGets()
        {
            Campus.Phone();
            var store = new ItemDetailViewModel().DataStore;

            await store.AddItemAsync(new Item { Id = "n1", Text = "new" });
            await store.UpdateItemAsync(new Item { Id = "n1", Text = "changed" });
            Assert.Equal("changed", (await store.GetItemAsync("n1")).Text);

            await store.DeleteItemAsync("n1");
            Assert.Null(await store.GetItemAsync("n1"));
            Assert.Equal(6, (await store.GetItemsAsync()).Count());
        }
    }
}
