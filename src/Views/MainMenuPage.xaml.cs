/*
 * Menu page code-behind in which each click handler pushes a newly built AttendClassPage or
 * MagazinePage onto the navigation stack, so every click adds another page.
 */
using System;
using Xamarin.Forms;

namespace DraveVo.Views
{
    public partial class MainMenuPage : ContentPage
    {
        public MainMenuPage()
        {
            InitializeComponent();
        }

        async void AttendClassButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AttendClassPage());
        }

        async void MagazineButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MagazinePage());
        }
    }
}
