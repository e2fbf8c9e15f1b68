/*
 * Page code-behind that only loads its XAML layout and has no handlers of its own.
 */
using Xamarin.Forms;

namespace DraveVo.Views
{
    public partial class PaymentPage : ContentPage
    {
        public PaymentPage()
        {
            InitializeComponent();
        }
    }
}
