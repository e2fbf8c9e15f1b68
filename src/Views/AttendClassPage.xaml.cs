/*
 * Shows a carousel of the device's students and a calendar of events for the selected student.
 * GetData runs on each appearance and on app resume. It loads students by the stored device_id,
 * binds them to the carousel and fills the calendar for the first student around the current date.
 * Changing the carousel item repeats the calendar setup for that student and records its ID on the
 * view model. Both paths rebuild the day-tapped command, so the selected-date text follows taps in
 * the short Thai format.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DraveVo.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Models;

namespace DraveVo.Views
{
    public partial class AttendClassPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and shared by every handler; CurrentStudentId persists
        /// on it across carousel changes.
        /// </summary>
        CheckInViewModel vm;

        public AttendClassPage()
        {
            InitializeComponent();
            vm = new CheckInViewModel();
        }
        private void collectStudents_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            UserDialogs.Instance.ShowLoading("", MaskType.Clear);
            if (Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                // If the item is not a ParentVirtualCard, conv and studentId are null, and null is
                // passed to the view model and calendar setup.
                var conv = e.CurrentItem as Models.ParentVirtualCard;
                var studentId = conv?.StudentID;
                // SET CURRENT ID TO VM
                vm.CurrentStudentId = studentId;
                // GET DATA
                CalendarCtrl.Events = vm.SetUpCalendarEvents(DateTime.Now,studentId);
                // (1)ตั้ง Text ของ Calendar
                CalendarCtrl.SelectedDateText = Helpers.DateTimeThaiConverter.ConvertToThaiStringShort(CalendarCtrl.SelectedDate);
                // (2) Tap on date 
                CalendarCtrl.DayTappedCommand = new Command(() =>
                {
                    CalendarCtrl.SelectedDateText = Helpers.DateTimeThaiConverter.ConvertToThaiStringShort(CalendarCtrl.SelectedDate);
                });
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                // Without internet only the alert is shown; the calendar events and the stored
                // student ID keep their previous values.
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
            }
        }
        protected override void OnAppearing()
        {
            ((App)Application.Current).OnResumeHandler += Handle_OnResumeHandler;
            // Runs on every appearance, so returning to the page reloads the list and resets the
            // calendar to the first student.
            GetData();
        }

        void GetData()
        {
            var isRegister = Preferences.Get("registered", false);
            if (Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                var deviceId = Preferences.Get("device_id", "");
                // A missing or empty device_id skips loading without any alert, leaving earlier
                // bindings in place.
                if (!string.IsNullOrEmpty(deviceId))
                {
                    // GET STUDENTS LIST:
                    var students = vm.GetStudents(deviceId);
                    collectStudents.ItemsSource = students;
                    // GET DATA:
                    var studentId = students.Select(s => s.StudentID).FirstOrDefault();
                    CalendarCtrl.Events = vm.SetUpCalendarEvents(DateTime.Now,studentId);
                    // (1)ตั้ง Text ของ Calendar
                    CalendarCtrl.SelectedDateText = Helpers.DateTimeThaiConverter.ConvertToThaiStringShort(CalendarCtrl.SelectedDate);
                    // (2) Tap on date 
                    CalendarCtrl.DayTappedCommand = new Command(() =>
                    {
                        CalendarCtrl.SelectedDateText = Helpers.DateTimeThaiConverter.ConvertToThaiStringShort(CalendarCtrl.SelectedDate);
                    });
                    var availableDate = new List<string>();
                    foreach (var student in students)
                    {
                        var studentAvailableDate = string.Format("{0} {1}", student.StudentID, student.StudentFirstNameThai);
                        availableDate.Add(studentAvailableDate);
                    }
                }
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาเชื่อมต่อ 3G/4G หรือ WiFi จากนั้นลองใหม่อีกครั้ง", "ไม่สามารถเชื่อมต่อได้", "OK");
            }
        }
        /// <summary>
        /// Reloads students and calendar when the app resumes while this page is subscribed.
        /// </summary>
        void Handle_OnResumeHandler(object sender, EventArgs e)
        {
            GetData();
        }
        protected override void OnDisappearing()
        {
            ((App)Application.Current).OnResumeHandler -= Handle_OnResumeHandler;
            // Unsubscribe, or memory leaks (e.g. new events being hooked up each time this Page is needed)
            base.OnDisappearing();
        }
    }
}
