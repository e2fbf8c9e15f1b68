/*
 * Loads a web contact map and picks a background image when the device reports internet access,
 * using the remote picture only if a HEAD request on it returns OK and a local file otherwise;
 * taps dial the phone label's number or open a mail draft.
 */
using System;
using System.ComponentModel;
using System.Net;
using DraveVo.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DraveVo.Views
{
    [DesignTimeVisible(false)]
    public partial class ContactPage : ContentPage
    {
        public ContactPage()
        {
            InitializeComponent();
            // Without internet access, neither the map source nor the background image is set
            // here.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                wvSchoolMap.Source = "https://services.school.example/app_contact_map.html";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://services.school.example/sales_bg_contact.png");
                request.Timeout = 5000;
                // HEAD fetches only status and headers, so the image is checked without
                // downloading it.
                request.Method = "HEAD";
                try
                {
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // With caching disabled, each page load fetches the image again.
                            imgBackground.Source = new UriImageSource()
                            {
                                Uri = new Uri("https://services.school.example/sales_bg_contact.png"),
                                CachingEnabled = false
                            };
                        }
                        else
                        {
                            imgBackground.Source = "cydavik_bg_contact.png";
                        }
                    }
                }
                catch (WebException)
                {
                    // GetResponse also throws WebException for non-success statuses and timeouts,
                    // so those land here too.
                    imgBackground.Source = "cydavik_bg_contact.png";
                }
            }
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Removing the fixed leading word from the label's text and trimming leaves only the
            // number for the dialer.
            PhoneDialer.Open((sender as Label).FormattedText.ToString().Replace("โทรศัพท์", "").Trim());
        }

        void EmailTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            Email.ComposeAsync(new EmailMessage("ติดต่อโรงเรียน", "", new string[] { "webmaster@school.example" }));
        }
    }
}
