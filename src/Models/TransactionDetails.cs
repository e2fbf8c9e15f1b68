/*
 * Carries one card transaction: its id, creation time, date and time as preformatted strings, the
 * parties, the amount with a display colour and a product line. SaleDetails nests rows of this
 * same type, so a sale can carry its own product lines.
 */
using System;
using System.Collections.ObjectModel;

namespace DraveVo.Models
{
	public class TransactionDetails
	{
		public Guid CardTransactionID { get; set; }
		public DateTime CreatedDate { get; set; }
		public string TransDate { get; set; }
		public string TransactionTime { get; set; }
		public string TransactionTypeID { get; set; }
		public string SourceName { get; set; }
		public string TargetName { get; set; }
		public string MerchantName { get; set; }
		public decimal TotalAmount { get; set; }
		public string AmountColor { get; set; }
		public string ProductNameStr { get; set; }
		public decimal ProductAmount { get; set; }
		public ObservableCollection<TransactionDetails> SaleDetails { get; set; }
	}
}
