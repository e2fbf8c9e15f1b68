/*
 * Holds an optional date and the observable list of EventModel items for that day.
 */
using System;
using System.Collections.ObjectModel;

namespace DraveVo.Models
{
	public class CalendarEvent
	{
		public DateTime? EventDate { get; set; }
		public ObservableCollection<EventModel> DayEvents { get; set; }
	}
}
