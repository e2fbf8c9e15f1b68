/*
 * Builds day-grouped card transactions for a student. LoadData has PaymentApi load the data, then
 * turns each returned item into a group holding the transactions of its date, and hands back a new
 * view model rather than filling this one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DraveVo.Services;
using DraveVo.Models;

namespace DraveVo.ViewModels
{
	public class TransactionViewModel : INotifyPropertyChanged
	{
		public long CardUId { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;
		void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		ObservableCollection<CardTransactionGroup> _cardTransgroup;
		public ObservableCollection<CardTransactionGroup> TransactionGroups
		{
			get { return this._cardTransgroup; }
			set
			{
				if (this._cardTransgroup != value)
				{
					this._cardTransgroup = value;
				}
				// Notification is raised even when the same collection is assigned again.
				OnPropertyChanged();
			}
		}

		public async Task<TransactionViewModel> LoadData(string studentID)
		{
			// Callers must bind to the returned instance, since this object's TransactionGroups is
			// left unchanged.
			TransactionViewModel tVm = new TransactionViewModel();
			// Loading must finish first, because the getters below read what it stored.
			await PaymentApi.LoadTransactionData(studentID);
			var item = PaymentApi.GetCardTransactions();
			var tGroups = new List<CardTransactionGroup>();
			foreach (var tItem in item)
			{
				var tGroup = new CardTransactionGroup();
				// The group's label comes from TransDate, but its contents are looked up by
				// CreatedDate's date part.
				tGroup.TransDate = tItem.TransDate;
				var trans = PaymentApi.GetCardTransactionsByDate(tItem.CreatedDate.Date);
				tGroup.CardTransItems = new ObservableCollection<TransactionDetails>(trans);
				tGroups.Add(tGroup);
			}
			tVm.TransactionGroups = new ObservableCollection<CardTransactionGroup>(tGroups);
			return tVm;
		}
	}
}
