/*
 * Pairs a student ID with a card status, both held as plain strings.
 */
namespace DraveVo.Models
{
	public class StudentCardStatus
	{
		public string StudentID { get; set; }
		public string CardStatus { get; set; }
	}
}
