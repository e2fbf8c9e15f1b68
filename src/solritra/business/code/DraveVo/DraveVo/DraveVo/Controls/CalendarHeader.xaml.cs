using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DraveVo.Service;
using System.IO.IsolatedStorage;
using System.Net.Http;
using Newtonsoft.Json;
using DraveVo.Model;
using static DraveVo.AppConstants;
using DraveVo.Resource;
using Com.OneSignal;

namespace DraveVo.Controls
{
    public partial class CalendarHeader : DataTemplate
    {
        public CalendarHeader()
        {
            InitializeComponent();
        }
    }
}
