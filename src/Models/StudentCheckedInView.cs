/*
 * Holds a check-in DateTime with the event's name and description.
 */
using System;

namespace DraveVo.Models
{
	public class StudentCheckedInView
	{
		public DateTime CheckedDate { get; set; }
		public string EventName { get; set; }
		public string EventDescription { get; set; }
	}
}
