/*
 * A DataTemplate whose content is loaded from its companion XAML.
 */
using Xamarin.Forms;

namespace DraveVo.Controls
{    
    public partial class CalendarFooter : DataTemplate
    {
        public CalendarFooter()
        {
            // Builds the template from the XAML markup.
            InitializeComponent();
        }
    }
}
