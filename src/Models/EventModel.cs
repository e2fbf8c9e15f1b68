/*
 * Plain data holder pairing an event name with its description text.
 */
namespace DraveVo.Models
{
	public class EventModel
	{
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
