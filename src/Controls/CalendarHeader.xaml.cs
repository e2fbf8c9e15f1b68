/*
 * Code-behind for a data template whose layout is declared in the paired XAML, which the
 * constructor loads.
 */
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DraveVo.Services;
using System.IO.IsolatedStorage;
using System.Net.Http;
using Newtonsoft.Json;
using DraveVo.Models;
using Com.OneSignal;

namespace DraveVo.Controls
{
    public partial class CalendarHeader : DataTemplate
    {
        public CalendarHeader()
        {
            // Generated from the XAML; without this call the template is built with none of its
            // declared content.
            InitializeComponent();
        }
    }
}
