/*
 * Loads the school calendar once, at construction, and builds a calendar event collection grouped
 * by calendar day. Entries without StartDateTime first get one parsed from their StartDate text.
 * The class also exposes bindable month state and a helper that formats a date through
 * DateTimeThaiConverter.
 */
using DraveVo.Helpers;
using DraveVo.Models;
using DraveVo.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Plugin.Calendar.Models;

namespace DraveVo.ViewModels
{
	public class GoogleCalendarViewModel : BaseViewModel
	{
		DateTime _monthYear = DateTime.Today;
		string _testt = "";
		string _monthThaiText = "AAAA";

		public GoogleCalendarViewModel()
		{
			Events = SetUpCalendarEvents();
		}

		public DateTime MonthYear
		{
			get { return _monthYear; }
			set
			{
				SetProperty(ref _monthYear, value);			
			}
		}

		public string Testt
		{
			get { return _testt; }
			set
			{
				SetProperty(ref _testt, value);
			}
		}
		public string MonthThaiText
		{
			get { return _monthThaiText; }
			set
			{ 
				SetProperty(ref _monthThaiText, value);
			}
		}

		public EventCollection Events
		{ get; }


		private EventCollection SetUpCalendarEvents()
		{
			var events = new EventCollection();
			var calItems = CalendarApi.GetSchoolGoogleCalendar();
			if (calItems != null && calItems.Count > 0)
			{
				foreach (var item in calItems)
				{
					if (item.StartDateTime == null)
					{
						// Parsing uses yyyy-MM-dd with the en-US culture. If it fails, parsedDate
						// is DateTime.MinValue and the entry is filed on that day.
						DateTime.TryParseExact(item.StartDate, "yyyy-MM-dd", new System.Globalization.CultureInfo("en-US"),
									  System.Globalization.DateTimeStyles.None, out DateTime parsedDate);
						item.StartDateTime = parsedDate;
					}
				}
				// Groups on .Date, so the time part is ignored. For example, entries at 08:00 and
				// 14:00 on one day form a single entry with two EventModels.
				var groups = calItems.GroupBy(g => g.StartDateTime.Value.Date).Select(s => s.First()).ToList();
				foreach (var item in groups)
				{
					var evnt = new CalendarEvent { EventDate = item.StartDateTime };
					var dayItems = calItems.Where(w => w.StartDateTime.Value.Date == item.StartDateTime.Value.Date);
					var dayEvents = new List<EventModel>();
					foreach (var evntItem in dayItems)
					{						
						dayEvents.Add(new EventModel() { Name = evntItem.EventName, Description = evntItem.EventDescription});
					}
					evnt.DayEvents = new System.Collections.ObjectModel.ObservableCollection<EventModel>(dayEvents);
					// The key is the first entry's StartDateTime, including its time of day.
					events.Add(evnt.EventDate.Value, evnt.DayEvents);
				}
			}
			return events;
		}
		public string GetThaiMonthYear(DateTime dt)
		{
			return DateTimeThaiConverter.ConvertToThaiMonthString(dt);
		}
	}
}
