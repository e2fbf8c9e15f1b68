/*
 * Shows events from a GoogleCalendarViewModel in a calendar control, with the selected date as a
 * short Thai string. Data loads when the page appears and again on each app resume while it is
 * visible; without internet an alert appears instead.
 */
using Acr.UserDialogs;
using DraveVo.Helpers;
using DraveVo.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DraveVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ContentPage
    {
        public CalendarPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Subscribing here, paired with the removal in OnDisappearing, limits resume reloads to
        /// while the page is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            (Application.Current as App).OnResumeHandler += Handle_OnResumeHandler;
            GetData();
        }
        private void GetData()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var viewModel = new GoogleCalendarViewModel();
                CalendarCtrl.Events = viewModel.Events;
                CalendarCtrl.SelectedDateText = DateTimeThaiConverter.ConvertToThaiStringShort(CalendarCtrl.SelectedDate);
                // Tapping a day rewrites the label from the control's current SelectedDate.
                CalendarCtrl.DayTappedCommand = new Command(() =>
                {
                    CalendarCtrl.SelectedDateText = DateTimeThaiConverter.ConvertToThaiStringShort(CalendarCtrl.SelectedDate);
                });
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาตรวจสอบการเชื่อมต่ออินเทอร์เน็ต และลองใหม่อีกครั้ง", "", "OK");
            }
        }
        private void Handle_OnResumeHandler(object sender, EventArgs e)
        {
            GetData();
        }

        /// <summary>
        /// Unsubscribing keeps a later OnAppearing from attaching the handler twice.
        /// </summary>
        protected override void OnDisappearing()
        {
            (Application.Current as App).OnResumeHandler -= Handle_OnResumeHandler;
            base.OnDisappearing();
        }
    }
}
