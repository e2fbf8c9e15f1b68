// Stand-in for Xamarin.Plugin.Calendar (not served here): the calendar control and its event collection.
// The header and footer are made from their templates with the calendar as BindingContext; the selected
// day's events are shown through EventTemplate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Models;

namespace Xamarin.Plugin.Calendar.Models
{
    public class EventCollection : Dictionary<DateTime, ICollection> { }
}

namespace Xamarin.Plugin.Calendar.Controls
{
    public class Calendar : View
    {
        EventCollection events = new EventCollection();
        DateTime selectedDate = DateTime.Today;
        DateTime monthYear = DateTime.Today;
        string selectedDateText;
        DataTemplate eventTemplate;
        Element header, footer;
        List<Element> dayEvents = new List<Element>();

        /// <summary>
        /// Here these are plain properties, not bindable ones as in the plugin. Setting any of
        /// these three rebuilds the selected day's event views at once.
        /// </summary>
        public EventCollection Events { get => events; set { events = value; ShowDay(); } }
        public DateTime SelectedDate { get => selectedDate; set { selectedDate = value; ShowDay(); } }
        public DataTemplate EventTemplate { get => eventTemplate; set { eventTemplate = value; ShowDay(); } }
        public ICommand DayTappedCommand { get; set; }
        public string MonthText => MonthYear.ToString("MMMM");

        public string SelectedDateText
        {
            get => selectedDateText;
            set { selectedDateText = value; OnPropertyChanged(); }
        }

        public DateTime MonthYear
        {
            get => monthYear;
            set { monthYear = value; OnPropertyChanged(); OnPropertyChanged(nameof(MonthText)); }
        }

        /// <summary>
        /// Unlike the plugin's bindable template properties, these two can only be set here and
        /// cannot be read back.
        /// </summary>
        public DataTemplate HeaderSectionTemplate { set => header = Realize(value, this); }
        public DataTemplate FooterSectionTemplate { set => footer = Realize(value, this); }

        // For the phone: the user taps a day.
        public void TapDay(DateTime day)
        {
            MonthYear = day;
            SelectedDate = day;
            DayTappedCommand?.Execute(day);
        }

        void ShowDay()
        {
            var day = events?.FirstOrDefault(e => e.Key.Date == selectedDate.Date).Value;
            dayEvents = eventTemplate == null || day == null
                ? new List<Element>()
                : day.Cast<object>().Select(item => Realize(eventTemplate, item)).ToList();
        }

        protected override IEnumerable<Element> ChildElements() =>
            base.ChildElements().Append(header).Concat(dayEvents).Append(footer);
    }
}
