/*
 * Fetches a student's card transactions over HTTP, keeps them in a static cache, and builds
 * per-day and per-transaction views from that cache. LoadTransactionData must run first, because
 * the three synchronous getters read TransactionsData, and LINQ calls on a list that was never
 * loaded throw. A failed request or parse leaves an empty list instead of raising an error.
 * GetCardSummary makes its own request and leaves the cache untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DraveVo.Models;

namespace DraveVo.Services
{
    public static class PaymentApi
    {
        internal static string UriService = "https://api.campus.example/v2/mobile/api/studentcardtransactions/";
        /// <summary>
        /// Shared cache that every call to LoadTransactionData overwrites and that all the getters
        /// below read.
        /// </summary>
        private static List<TransactionDetails> TransactionsData { get; set; }
        public static async Task<List<TransactionDetails>> LoadTransactionData(string studentID)
        {
            HttpClient client = new HttpClient();
            var requestUrl = UriService + studentID;

            try
            {
                TransactionsData = JsonConvert.DeserializeObject<List<TransactionDetails>>(await client.GetStringAsync(requestUrl));
            }
            catch (Exception)
            {
                // Any network or JSON failure becomes an empty list, so callers cannot tell it
                // apart from a student with no transactions.
                TransactionsData = new List<TransactionDetails>();
            }
            finally
            {
                client.Dispose();
            }

            return TransactionsData;
        }
        public static async Task<List<CardSummary>> GetCardSummary(string deviceId)
        {
            var card = new List<CardSummary>();

            HttpClient client = new HttpClient();
            var requestUrl = UriService + "summary/" + deviceId;

            try
            {
                var response = JsonConvert.DeserializeObject<List<CardSummary>>(await client.GetStringAsync(requestUrl));

                if (response != null)
                {
                    // Only the first summary per StudentID is kept, in server order, so repeated
                    // rows for one student collapse to a single entry.
                    card = response.GroupBy(g => g.StudentID).Select(s => s.First()).ToList();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                client.Dispose();
            }

            return card;
        }
        public static List<TransactionDetails> GetCardTransactions()
        {
            // Returns one representative transaction per calendar day, newest day first; for
            // example, three purchases on one day give a single entry.
            return TransactionsData.GroupBy(p => p.CreatedDate.Date).Select(g => g.First()).OrderByDescending(o => o.CreatedDate.Date).ToList();
        }
        public static List<TransactionDetails> GetCardTransactionsByDate(DateTime createDate)
        {
            // The filter matches on the date part only, so createDate must be a midnight value.
            // Rows with the exact same CreatedDate timestamp collapse to the first one.
            var data = TransactionsData.Where(w => w.CreatedDate.Date == createDate).GroupBy(p => p.CreatedDate).Select(g => g.First()).ToList();
            // Each iteration writes only its own item's fields while every iteration reads the
            // shared cache.
            Parallel.ForEach(data, (item) =>
            {
                // For types T, R and V the merchant shown is the source party; for any other type
                // it is the target party.
                if (item.TransactionTypeID == "T" || item.TransactionTypeID == "R" || item.TransactionTypeID == "V")
                {
                    item.MerchantName = item.SourceName;
                }
                else
                {
                    item.MerchantName = item.TargetName;
                }

                // Gathers every cached row that shares this row's CardTransactionID.
                var query = TransactionsData.Where(w => w.CardTransactionID == item.CardTransactionID).ToList();

                if (query.Count > 0)
                {
                    item.SaleDetails = new System.Collections.ObjectModel.ObservableCollection<TransactionDetails>(query);
                }
                else
                {
                    item.SaleDetails = null;
                }
            });

            return data;
        }
        public static List<TransactionDetails> GetSaleDetails(Guid cardTransactionID)
        {
            // Same lookup used for SaleDetails above, but without the date filter.
            return TransactionsData.Where(w => w.CardTransactionID == cardTransactionID).ToList();
        }
    }
}
