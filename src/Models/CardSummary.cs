/*
 * Holds five settable string properties with no logic of its own; nothing checks or converts them.
 */
namespace DraveVo.Models
{
	public class CardSummary
	{
		public string StudentID { get; set; }
		public string StudentIDStr { get; set; }
		public string StudentFullNameNoID { get; set; }
		public string ClassNameTitle { get; set; }
		public string RemainingAmountStr { get; set; }
	}
}
