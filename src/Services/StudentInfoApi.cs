/*
 * Synchronously fetches a parent device's student cards and a single student's card status from
 * two endpoints, blocking on each request with .Result. Errors are swallowed, so callers receive
 * an empty list or a default status object instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using DraveVo.Models;

namespace DraveVo.Services
{
    public static class StudentInfoApi
    {
        internal static string UriService = "https://api.campus.example/v2/mobile/api/parentvirtualcards/";
        internal static string UriCardStatusService = "https://api.campus.example/v2/mobile/api/studentcardstatus/";
        public static List<ParentVirtualCard> GetStudents(string deviceId)
        {
            var students = new List<ParentVirtualCard>();

            HttpClient client = new HttpClient();
            var requestUrl = UriService + deviceId;

            try
            {
                var response = JsonConvert.DeserializeObject<List<ParentVirtualCard>>(client.GetStringAsync(requestUrl).Result);

                if (response != null)
                {
                    // Only the first card per StudentID is kept, so duplicate rows for one student
                    // collapse to one entry.
                    students = response.GroupBy(p => p.StudentID).Select(g => g.First()).ToList();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                client.Dispose();
            }

            return students;
        }

        public static StudentCardStatus GetCardStatus(string studentId)
        {
            var card = new StudentCardStatus();

            HttpClient client = new HttpClient();
            var requestUrl = UriCardStatusService + studentId;

            try
            {

                var response = JsonConvert.DeserializeObject<List<StudentCardStatus>>(client.GetStringAsync(requestUrl).Result);

                if (response != null)
                {
                    // FirstOrDefault yields null for an empty JSON array, so the method can return
                    // null even though card starts as a new object.
                    card = response.FirstOrDefault();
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
    }
}
