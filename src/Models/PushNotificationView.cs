/*
 * Display model for one notification in which every field is a plain string, including the read
 * state and its colour, with no logic.
 */
namespace DraveVo.Models
{
	public class PushNotificationView
	{
		public string ID { get; set; }
		public string Header { get; set; }
		public string Message { get; set; }
		public string PushDate { get; set; }
		public string PushDateDetail { get; set; }
		public string HasReadStr { get; set; }
		public string HasReadColor { get; set; }
	}
}
