/*
 * Holds an event's name, description and start date, kept both as a string and as a nullable
 * DateTime that nothing keeps in step.
 */
using System;

namespace DraveVo.Models
{
	public class DBCalendarEvent
	{
		public string StartDate { get; set; }
		public DateTime? StartDateTime { get; set; }
		public string EventName { get; set; }
		public string EventDescription { get; set; }
	}
}
