/*
 * Code-behind that only builds the page from its XAML and adds no behaviour.
 */
using Xamarin.Forms;

namespace DraveVo.Views
{
    public partial class TopUpPage : ContentPage
    {
        public TopUpPage()
        {
            InitializeComponent();
        }
    }
}
