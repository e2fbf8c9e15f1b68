/*
 * Groups an observable list of TransactionDetails under one date kept as a string.
 */
using System.Collections.ObjectModel;

namespace DraveVo.Models
{
	public class CardTransactionGroup
	{
		public string TransDate { get; set; }
		public ObservableCollection<TransactionDetails> CardTransItems { get; set; }
	}
}
