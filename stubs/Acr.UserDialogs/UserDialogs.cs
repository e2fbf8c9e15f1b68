// Stand-in for Acr.UserDialogs (not served here): dialogs are printed; a confirm answers OK.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType { Black, Gradient, Clear, None }

    public class UserDialogs
    {
        bool loading;
        /// <summary>
        /// Usable at once with no setup, unlike the library on Android, where UserDialogs.Init must
        /// be called before Instance works.
        /// </summary>
        public static UserDialogs Instance { get; } = new UserDialogs();

        public void Alert(string message, string title = null, string okText = null) =>
            Console.WriteLine("[alert] " + title + ": " + message + " [" + okText + "]");

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            Console.WriteLine("[confirm] " + title + ": " + message + " [" + okText + "]");
            return Task.FromResult(true);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            loading = true;
            Console.WriteLine("[loading] " + title);
        }

        public void HideLoading()
        {
            if (loading) Console.WriteLine("[loaded]");
            loading = false;
        }
    }
}
