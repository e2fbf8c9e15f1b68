/*
 * Holds five settable string properties about a student and a parent, with no logic or checks.
 */
namespace DraveVo.Models
{
	public class ParentVirtualCard
	{
		public string StudentID { get; set; }
		public string StudentFirstNameThai { get; set; }
		public string StudentFullNameThai { get; set; }
		public string ParentNameThai { get; set; }
		public string ParentMobileNumber { get; set; }
	}
}
