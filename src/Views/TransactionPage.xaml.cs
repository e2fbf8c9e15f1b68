/*
 * Shows the student cards linked to this device and the recent transactions of the selected
 * student. When the page appears, and on each app resume while it is visible, GetStudent reads the
 * stored device_id, fetches card summaries off the UI thread, binds them to collectStudents and
 * selects the first student. The selection handler keeps studentID current and calls
 * GetCardTransactions, which loads a TransactionViewModel in the background and then, on the main
 * thread, either shows the list or shows the info panel. Each network path first checks
 * connectivity and alerts when offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DraveVo.Models;
using DraveVo.Services;
using DraveVo.ViewModels;

namespace DraveVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionPage : ContentPage
    {
        /// <summary>
        /// Set to false after the first GetCardTransactions call and not reset here, so only that
        /// first load waits for its data.
        /// </summary>
        bool isFirstLoad = true;
        /// <summary>
        /// Selected student, shared by GetStudent, the selection handler and the transaction load;
        /// an unrecognised selection keeps the previous value.
        /// </summary>
        string studentID = string.Empty;

        public TransactionPage ()
        {
            InitializeComponent ();

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                stkDisplayInfo.IsVisible = false;
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาตรวจสอบการเชื่อมต่ออินเทอร์เน็ต และลองใหม่อีกครั้ง", "", "OK");
            }
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisappearing limits resume reloads to when the
        /// page is shown and avoids a second subscription when it reappears.
        /// </summary>
        protected override void OnAppearing()
        {
            (Application.Current as App).OnResumeHandler += Handle_OnResumeHandler;

            GetStudent();
        }

        private void Handle_OnResumeHandler(object sender, EventArgs e)
        {
            GetStudent();
        }

        protected override void OnDisappearing()
        {
            (Application.Current as App).OnResumeHandler -= Handle_OnResumeHandler;
            base.OnDisappearing();
        }

        void collectStudents_CurrentItemChanged(System.Object sender, Xamarin.Forms.CurrentItemChangedEventArgs e)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // A null argument means the call came from GetStudent, which has already set
                // studentID from the first summary.
                if (e == null)
                {
                    if (string.IsNullOrEmpty(this.studentID))
                    {
                        UserDialogs.Instance.Alert("ไม่มีข้อมูลการออกบัตรนักเรียน", "", "OK");
                        ListViewTrans.BindingContext = null;
                    }
                }
                else
                {
                    var data = e.CurrentItem as CardSummary;

                    if (data != null)
                    {
                        this.studentID = data.StudentID;
                    }
                }
                // Runs in both branches, including after the alert for an empty ID.
                GetCardTransactions(this.studentID);
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาตรวจสอบการเชื่อมต่ออินเทอร์เน็ต และลองใหม่อีกครั้ง", "", "OK");
                ListViewTrans.BindingContext = null;
            }                
        }

        private void GetStudent()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var deviceID = Preferences.Get("device_id", "");

                if (!string.IsNullOrEmpty(deviceID))
                {
                    List<CardSummary> cardSummary = new List<CardSummary>();

                    // If GetCardSummary throws, .Result throws inside the task, cardSummary stays
                    // the empty list, and the continuation still runs and binds that empty list.
                    Task.Run(() =>
                    {
                        cardSummary = GetCardSummary(deviceID).Result;

                    }).ContinueWith(task =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            collectStudents.ItemsSource = cardSummary;
                        });

                        // This check and the handler call run on the continuation's thread, not
                        // inside the main-thread block above.
                        var firstItem = cardSummary.FirstOrDefault();
                        if (firstItem != null)
                        {
                            this.studentID = firstItem.StudentID;
                            // Passing null sends the handler down its e == null branch, which
                            // loads transactions for the studentID just set.
                            collectStudents_CurrentItemChanged(null, null);
                        }
                    });
                }
            }
            else
            {
                UserDialogs.Instance.Alert("กรุณาตรวจสอบการเชื่อมต่ออินเทอร์เน็ต และลองใหม่อีกครั้ง", "", "OK");
            }
        }

        private void GetCardTransactions(string studentID)
        {
            TransactionViewModel data = null;

            var load = Task.Run(async () =>
            {
                var viewModel = new TransactionViewModel();
                // If LoadData throws, data stays null and the continuation still runs.
                data = await viewModel.LoadData(studentID);

            }).ContinueWith(result =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ListViewTrans.BindingContext = data;

                    // With null data, the null-conditional yields null, the comparison is false,
                    // and the empty-message branch runs.
                    if (data?.TransactionGroups.Count > 0)
                    {
                        ListViewTrans.BindingContext = data;
                        ListViewTrans.IsVisible = true;
                        stkDisplayInfo.IsVisible = false;
                    }
                    else
                    {
                        lblDisplayInfo.Text = "ไม่มีรายการใช้จ่ายล่าสุด";
                        ListViewTrans.IsVisible = false;
                        stkDisplayInfo.IsVisible = true;
                    }

                    UserDialogs.Instance.HideLoading();
                });
            });

            //wait for result from main thread to prevent displaying empty datagrid

            if (this.isFirstLoad)
            {
                // Keeps the calling thread busy until data is assigned or the load task finishes.
                while (data == null && !load.IsCompleted) { }
            }

            this.isFirstLoad = false;
        }

        /// <summary>
        /// Runs the synchronous PaymentApi call on a pool thread so it can be awaited.
        /// </summary>
        public async Task<List<CardSummary>> GetCardSummary(string deviceId)
        {
            return await Task.Run(() =>
            {
                return PaymentApi.GetCardSummary(deviceId);
            });
        }
    }
}
