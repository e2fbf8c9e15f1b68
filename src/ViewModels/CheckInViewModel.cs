/*
 * Turns one student's monthly check-in records into a calendar event collection, grouped by
 * check-in date. Student lookup and record fetching are passed through to the service classes.
 * MonthYear, MonthText and CurrentStudentId are bindable state. SetUpCalendarEvents takes its
 * month and student as arguments instead of reading them from that state.
 */
using Com.OneSignal;
using DraveVo.Helpers;
using DraveVo.Models;
using DraveVo.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Plugin.Calendar.Models;

namespace DraveVo.ViewModels
{
	public class CheckInViewModel : BaseViewModel
	{
		DateTime _monthYear = DateTime.Today;
		string _monthText = "";
		string _studentId = "";
		public CheckInViewModel()
		{
		}

		public DateTime MonthYear
		{
			get { return _monthYear; }
			set {
				SetProperty(ref _monthYear, value);
			}
		}

		public string MonthText
		{
			get { return _monthText; }
			set
			{
				SetProperty(ref _monthText, value);
			}
		}

		public string CurrentStudentId
		{
			get { return _studentId; }
			set
			{
				SetProperty(ref _studentId, value);
			}
		}

		public EventCollection Events
		{ get; }

		public List<ParentVirtualCard> GetStudents(string deviceId)
		{
			return StudentInfoApi.GetStudents(deviceId);
		}

		public List<StudentCheckedInView> GetCheckedInData(DateTime dateTimeCurrentMonth,string studentId)
		{
			return CheckInApi.GetCheckedInData(dateTimeCurrentMonth, studentId);
		}

		public EventCollection SetUpCalendarEvents(DateTime dt, string studentId)
		{
			var events = new EventCollection();
			var checkedInData = GetCheckedInData(dt, studentId);
			// If the result is null or empty, the collection is returned with no entries.
			if (checkedInData != null && checkedInData.Count > 0)
			{
				// Keeps one record per distinct CheckedDate value, so each date is added only
				// once. For example, three records on two dates give two entries, one of them
				// holding two EventModels.
				var groups = checkedInData.GroupBy(g => g.CheckedDate).Select(s => s.First()).ToList();
				foreach (var item in groups)
				{
					var evnt = new CalendarEvent { EventDate = item.CheckedDate };
					// Scans the full list again for each date and collects every record that
					// shares it.
					var dayItems = checkedInData.Where(w => w.CheckedDate == item.CheckedDate);
					var dayEvents = new List<EventModel>();
					foreach (var evntItem in dayItems)
					{
						dayEvents.Add(new EventModel() { Name = evntItem.EventName, Description = evntItem.EventDescription });
					}
					evnt.DayEvents = new System.Collections.ObjectModel.ObservableCollection<EventModel>(dayEvents);
					events.Add(evnt.EventDate.Value, evnt.DayEvents);
				}
			}
			return events;
		}
	}
}
